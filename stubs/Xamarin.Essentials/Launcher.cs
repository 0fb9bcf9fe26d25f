// Stand-in for Xamarin.Essentials: Launcher, which writes out and keeps each address as a device hands it to its dialler or mail app.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        /// <summary>
        /// Every address opened, in order.
        /// </summary>
        public static List<string> Opened { get; } = new List<string>();

        public static Task OpenAsync(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
                throw new ArgumentNullException(nameof(uri));
            var address = new Uri(uri).OriginalString;
            lock (Opened)
                Opened.Add(address);
            Console.WriteLine($"launcher: {address}");
            return Task.CompletedTask;
        }
    }
}
