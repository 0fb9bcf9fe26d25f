/*
 * Compares the installed app version with the one the server reports and sets a shared flag asking
 * for an update when they differ.
 */
using System;
using System.Threading.Tasks;
using WSClient.Terminal.Response;
using WSClient.Terminal.Request;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalbeNex.Utility
{
    public class AppVersion
    {
        private AppVersion()
        {
        }

        public static AppVersion Shared { get; } = new AppVersion();

        public bool ShowUpdateMessage { get; set; }

        public async Task CheckVersion()
        {
            var response = await new SynchroAndLoginRQ().Send();

            if (response.AnswerCode != 0)
                return;

            // The surname carries semicolon-separated versions, e.g. "2.1;2.3": iOS compares
            // against "2.3", other platforms against "2.1". With fewer than two entries, or a
            // nonzero AnswerCode, the flag keeps its previous value.
            var versionsShops = response.Operator.Surname.Split(';');

            VersionTracking.Track();

            if (versionsShops.Length >= 2)
            {
                short index = Device.RuntimePlatform == "iOS" ? (short)1 : (short)0;
                ShowUpdateMessage = versionsShops[index] != VersionTracking.CurrentVersion;
            }
        }
    }
}
