// Stand-in for Acr.UserDialogs: a toast is written to the console and kept as LastToast.
using System;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>
        /// The text of the last toast shown.
        /// </summary>
        public string LastToast { get; private set; }

        public void Toast(string message)
        {
            LastToast = message;
            Console.WriteLine($"Toast: {message}");
        }
    }

    public class ToastConfig
    {
        public static System.Drawing.Color DefaultBackgroundColor { get; set; }
    }
}
