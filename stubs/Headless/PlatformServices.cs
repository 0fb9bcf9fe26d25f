// Stand-in for the platform's part of Xamarin.Forms (what Forms.Init installs): device services, screen, timers, resources, storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Headless
{
    sealed class PlatformServices : IPlatformServices
    {
        readonly UiThread ui;
        readonly HashSet<Timer> timers = new HashSet<Timer>();

        public PlatformServices(UiThread ui)
        {
            this.ui = ui;
        }

        public bool IsInvokeRequired => !ui.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always light here, whereas Android reports whether the device is in dark or light mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => ui.Post(_ => action(), null);

        public Ticker CreateTicker() => new UiTicker(this);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input)));

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        /// <summary>
        /// Android's sizes in device-independent units.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Images are not drawn headless, so none is fetched.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);

        /// <summary>
        /// Here the store is a plain folder under the app data directory, whereas Android uses the
        /// application's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "store"));

        /// <summary>
        /// Here the link is only printed, whereas Android opens it in another app.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"open: {uri.OriginalString}");

        /// <summary>
        /// Ticks run on the UI thread until the callback returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            var stopped = false;
            timer = new Timer(_ => ui.PostTick(() =>
            {
                if (stopped || callback())
                    return;
                stopped = true;
                lock (timers)
                    timers.Remove(timer);
                timer.Dispose();
            }), null, Timeout.Infinite, Timeout.Infinite);
            lock (timers)
                timers.Add(timer);
            timer.Change(interval, interval);
        }

        public void QuitApplication() => Environment.Exit(0);

        /// <summary>
        /// Nothing is measured headless; a control asks for one line of text.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 20)));

        /// <summary>
        /// Drives animations at about 60 frames a second while any is running.
        /// </summary>
        sealed class UiTicker : Ticker
        {
            readonly PlatformServices platform;
            int run;

            public UiTicker(PlatformServices platform)
            {
                this.platform = platform;
            }

            protected override void EnableTimer()
            {
                var current = ++run;
                platform.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (current != run)
                        return false;
                    SendSignals(-1);
                    return true;
                });
            }

            protected override void DisableTimer() => run++;
        }
    }

    sealed class ScreenInfo : Xamarin.Forms.Internals.DeviceInfo
    {
        /// <summary>
        /// The screen is fixed here at 1080 by 1920 pixels with a factor of 3, giving 360 by 640
        /// units, whereas Android reads these values from the real display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    sealed class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// The dictionary is empty here, so Device.Styles keys find nothing, whereas Android fills
        /// it with its text styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Application.Properties start empty each run and are not kept.
    /// </summary>
    sealed class PropertiesDeserializer : IDeserializer
    {
        public Task<IDictionary<string, object>> DeserializePropertiesAsync() => Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>());

        public Task SerializePropertiesAsync(IDictionary<string, object> properties) => Task.CompletedTask;
    }

    /// <summary>
    /// The app's own store (image cache) as a folder in the app's data folder.
    /// </summary>
    sealed class FolderStore : IIsolatedStorageFile
    {
        readonly string root;

        public FolderStore(string root)
        {
            this.root = root;
            Directory.CreateDirectory(root);
        }

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
