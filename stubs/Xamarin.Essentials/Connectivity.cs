// Stand-in for Xamarin.Essentials: Connectivity, read from this machine's network interfaces.
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        /// <summary>
        /// The servers the app is pointed at run on this machine, so an interface that is up,
        /// loopback included, counts as access.
        /// </summary>
        public static NetworkAccess NetworkAccess =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up)
                ? NetworkAccess.Internet
                : NetworkAccess.None;
    }
}
