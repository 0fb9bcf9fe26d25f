// Stand-in for Xamarin.CommunityToolkit: the app only imports this namespace, so this type just makes it exist.
namespace Xamarin.CommunityToolkit.Extensions
{
    internal static class NamespaceMarker
    {
    }
}
