// Stand-in for Xamarin.Essentials: Browser, which writes out and keeps each address as a device hands it to its browser.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public static class Browser
    {
        /// <summary>
        /// Every address opened, in order.
        /// </summary>
        public static List<string> Opened { get; } = new List<string>();

        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            var address = new Uri(uri).OriginalString;
            lock (Opened)
                Opened.Add(address);
            Console.WriteLine($"browser ({launchMode}): {address}");
            return Task.CompletedTask;
        }
    }
}
