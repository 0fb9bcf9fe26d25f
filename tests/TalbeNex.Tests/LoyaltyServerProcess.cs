/*
 * Starts the loyalty server from stubs/LoyaltyServer as a child dotnet process on a loopback port.
 * The constructor picks the port, exports the server URL and login key and IV as environment
 * variables, launches the newest built LoyaltyServer.dll (optionally with a --data file from
 * DataWith) and blocks until the port accepts connections. Dispose kills the process tree. Root is
 * found by walking up from the test binaries.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TalbeNex.Tests
{
    /// <summary>
    /// Starts the loyalty server stand-in (stubs/LoyaltyServer) on a free loopback port, with its own
    /// state, and points WSClient and the app at it through the README's variables.
    /// </summary>
    public sealed class LoyaltyServerProcess : IDisposable
    {
        /// <summary>
        /// These values are handed to WSClient and the app through TALBENEX_LOGIN_KEY and
        /// TALBENEX_LOGIN_IV.
        /// </summary>
        public const string LoginKey = "TalbeNexSampleKey-0123456789abcd", LoginIV = "TalbeNexSampleIV";
        readonly Process process;
        public string Url { get; }
        public static string Root { get; } = FindRoot();

        /// <summary>A copy of the stand-in's data.json with one text replaced, for the server's --data.</summary>
        public static string DataWith(string text, string replacement)
        {
            // Each call writes into a new temporary directory, so edited data files never
            // overwrite each other.
            string file = Path.Combine(Directory.CreateTempSubdirectory("talbenex").FullName, "data.json");
            File.WriteAllText(file, File.ReadAllText(Path.Combine(Root, "stubs", "LoyaltyServer", "data.json")).Replace(text, replacement));
            return file;
        }

        public LoyaltyServerProcess(string dataFile = null)
        {
            // Binding to port 0 lets the OS choose a free port. The listener is stopped again so
            // the server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = $"http://127.0.0.1:{port}";
            Environment.SetEnvironmentVariable("TALBENEX_SERVER", Url);
            Environment.SetEnvironmentVariable("TALBENEX_LOGIN_KEY", LoginKey);
            Environment.SetEnvironmentVariable("TALBENEX_LOGIN_IV", LoginIV);
            // The most recently written LoyaltyServer.dll under bin is used, whatever build
            // configuration produced it.
            string dll = Directory.GetFiles(Path.Combine(Root, "stubs", "LoyaltyServer", "bin"), "LoyaltyServer.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTimeUtc).First();
            var start = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true };
            foreach (var arg in new[] { dll, "--urls", Url }.Concat(dataFile == null ? new string[0] : new[] { "--data", dataFile }))
                start.ArgumentList.Add(arg);
            process = Process.Start(start);
            // Standard output is redirected and read continuously so the child cannot block on a
            // full pipe.
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            // Tries to connect every 100 ms. The filter swallows SocketException only while under
            // 60 seconds and while the process is still alive, so after that the failure
            // propagates.
            for (var until = DateTime.UtcNow.AddSeconds(60); ; Thread.Sleep(100))
            {
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) when (DateTime.UtcNow < until && !process.HasExited) { }
            }
        }

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test output directory to the first folder that contains
            // stubs/LoyaltyServer.
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "LoyaltyServer")))
                dir = dir.Parent;
            return dir.FullName;
        }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree. InvalidOperationException, thrown when the
            // process has already exited, is ignored.
            try { process.Kill(true); } catch (InvalidOperationException) { }
            process.Dispose();
        }
    }
}
