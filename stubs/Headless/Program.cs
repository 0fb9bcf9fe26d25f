// Stand-in for the phone platform's entry point: starts the app headless and keeps it running until stdin closes.
using System;

namespace Headless
{
    static class Program
    {
        static void Main()
        {
            HeadlessHost.Start();
            while (Console.ReadLine() != null)
            {
            }
            HeadlessHost.Invoke(() => HeadlessHost.App.SendSleep());
        }
    }
}
