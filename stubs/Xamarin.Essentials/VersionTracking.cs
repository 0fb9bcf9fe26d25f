// Stand-in for Xamarin.Essentials: VersionTracking, with the version the platform project (the host) declares.
namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        const string versionsKey = "VersionTracking.Versions";

        /// <summary>
        /// The installed app's version; the host sets it from its own assembly version.
        /// </summary>
        public static string CurrentVersion { get; set; }

        /// <summary>
        /// Adds the current version to the versions kept in Preferences, once.
        /// </summary>
        public static void Track()
        {
            var versions = Preferences.Get(versionsKey, "");
            if (!("|" + versions + "|").Contains("|" + CurrentVersion + "|"))
                Preferences.Set(versionsKey, versions.Length == 0 ? CurrentVersion : versions + "|" + CurrentVersion);
        }
    }
}
