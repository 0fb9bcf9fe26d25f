// Stand-in for Xamarin.Essentials: FileSystem, the app's data folder (TALBENEX_DATA, else the user's local app data).
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>
        /// Created on first use. TALBENEX_DATA lets a run or a test start from an empty folder.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("TALBENEX_DATA");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "TalbeNex");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }
}
