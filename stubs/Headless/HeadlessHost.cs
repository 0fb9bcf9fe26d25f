// Stand-in for the phone platform's part in running the app: starts Xamarin.Forms on a UI thread, shows the
// app's pages as renderers would (Shell contents, Appearing/Disappearing, IsPlatformEnabled), answers dialogs
// and writes out what is shown. Program and the tests drive the app through it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Headless
{
    public static class HeadlessHost
    {
        static UiThread ui;
        static readonly object dialogSubscriber = new object();
        static readonly List<string> dialogs = new List<string>();
        static readonly List<Exception> unhandled = new List<Exception>();
        static List<Page> shown = new List<Page>();
        static readonly HashSet<ShellContent> failed = new HashSet<ShellContent>();
        static Page lastMain, currentPage;
        static string lastModals = "", lastLocation = "";

        public static Application App { get; private set; }

        public static FirebaseAnalyticsService Analytics { get; } = new FirebaseAnalyticsService();

        public static BadgeService Badge { get; } = new BadgeService();

        /// <summary>
        /// Each alert or action sheet the app showed, with the answer given.
        /// </summary>
        public static IReadOnlyList<string> Dialogs
        {
            get { lock (dialogs) return dialogs.ToList(); }
        }

        /// <summary>
        /// Exceptions that reached the UI thread's loop (async void handlers, posted work).
        /// </summary>
        public static IReadOnlyList<Exception> Unhandled
        {
            get { lock (unhandled) return unhandled.ToList(); }
        }

        /// <summary>
        /// The page the user sees: the top modal's or MainPage's innermost current page.
        /// </summary>
        public static Page CurrentPage => Invoke(() =>
        {
            Track();
            return currentPage;
        });

        /// <summary>
        /// Starts the UI thread and Forms on the first call; each call then creates a new App, starts it
        /// as a platform does and returns once its start-up work has settled.
        /// </summary>
        public static void Start()
        {
            if (ui == null)
            {
                ui = new UiThread { AfterEach = Track, Unhandled = OnUnhandled };
                ui.Send(_ => Init(), null);
            }
            ui.Send(_ =>
            {
                lock (dialogs) dialogs.Clear();
                lock (unhandled) unhandled.Clear();
                lock (Analytics.Screens) Analytics.Screens.Clear();
                lock (Analytics.Events) Analytics.Events.Clear();
                lock (Browser.Opened) Browser.Opened.Clear();
                lock (Launcher.Opened) Launcher.Opened.Clear();
                Badge.Value = 0;
                App = new TalbeNex.App();
                Track();
                App.SendStart();
            }, null);
            WhenIdle().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs work on the UI thread and completes when it and the UI work it caused have settled.
        /// </summary>
        public static async Task<T> Run<T>(Func<Task<T>> work)
        {
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            // An async Task, not an async void callback, so that the work itself may await WhenIdle.
            async Task Complete()
            {
                try { result.SetResult(await work()); }
                catch (Exception e) { result.SetException(e); }
            }
            ui.Post(_ => _ = Complete(), null);
            var value = await result.Task;
            await WhenIdle();
            return value;
        }

        public static Task Run(Func<Task> work) => Run(async () =>
        {
            await work();
            return true;
        });

        public static T Invoke<T>(Func<T> work)
        {
            T value = default;
            ui.Send(_ => value = work(), null);
            return value;
        }

        public static void Invoke(Action work) => ui.Send(_ => work(), null);

        /// <summary>
        /// Completes when no UI work is queued or running and no async void handler is still awaiting
        /// (timer ticks aside).
        /// </summary>
        public static Task WhenIdle(int timeoutMilliseconds = 30000) => Task.Run(async () =>
        {
            var watch = Stopwatch.StartNew();
            for (var quiet = 0; quiet < 3; quiet = ui.IsIdle ? quiet + 1 : 0)
            {
                if (watch.ElapsedMilliseconds > timeoutMilliseconds)
                    throw new TimeoutException("The UI thread did not settle.");
                await Task.Delay(5);
            }
        });

        /// <summary>
        /// What Forms.Init does on a device, and the platform project's own services.
        /// </summary>
        static void Init()
        {
            // DependencyService looks for [assembly: Dependency] (the XAML loader among them) only in
            // assemblies already loaded when it is first used.
            _ = typeof(Xamarin.Forms.Xaml.Extensions).Assembly;
            Device.PlatformServices = new PlatformServices(ui);
            Device.Info = new ScreenInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, PropertiesDeserializer>();
            DependencyService.RegisterSingleton<TalbeNex.Services.IFirebaseAnalyticsService>(Analytics);
            DependencyService.RegisterSingleton<TalbeNex.Services.IBadgeService>(Badge);
            MessagingCenter.Subscribe<Page, AlertArguments>(dialogSubscriber, "Xamarin.SendAlert", OnAlert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(dialogSubscriber, "Xamarin.ShowActionSheet", OnActionSheet);
            VersionTracking.CurrentVersion = typeof(HeadlessHost).Assembly.GetName().Version.ToString(3);
        }

        /// <summary>
        /// Runs after each piece of UI work, as a platform's next frame: realises what is shown, sends
        /// Disappearing to pages no longer shown and Appearing to newly shown ones, and writes out changes.
        /// A Shell sends these itself to its contents, pushed pages and modals once a content is realised.
        /// </summary>
        static void Track()
        {
            if (App == null)
                return;
            // A platform shows a new MainPage in a new root: the modals shown over the old one go with it.
            if (lastMain != null && App.MainPage != lastMain)
                while (App.MainPage?.Navigation.ModalStack.Count > 0)
                    App.MainPage.Navigation.PopModalAsync(false);
            var modals = App.MainPage?.Navigation.ModalStack ?? new List<Page>();
            var chain = new List<Page>();
            for (var page = App.MainPage is Shell || modals.Count == 0 ? App.MainPage : modals[modals.Count - 1]; page != null; page = Inner(page))
                chain.Add(page);
            var leaf = chain.LastOrDefault() is Shell shell ? modals.LastOrDefault() ?? shell.CurrentPage : chain.LastOrDefault();

            foreach (var page in chain.Append(leaf).Where(p => p != null && !p.IsPlatformEnabled))
            {
                Enable(page);
                page.DescendantAdded += (s, e) => Enable(e.Element);
            }
            var gone = shown.Where(p => !chain.Contains(p)).Reverse().ToList();
            var added = chain.Where(p => !shown.Contains(p)).ToList();
            shown = chain;
            foreach (var page in gone)
                page.SendDisappearing();
            foreach (var page in added)
                page.SendAppearing();

            var names = string.Join(" > ", modals.Select(p => p.GetType().Name));
            var location = (App.MainPage as Shell)?.CurrentState?.Location?.ToString() ?? "";
            if (App.MainPage != lastMain)
                Console.WriteLine($"main: {App.MainPage?.GetType().Name}");
            if (names != lastModals)
                Console.WriteLine($"modal: {(names == "" ? "(none)" : names)}");
            if (location != lastLocation && location != "")
                Console.WriteLine($"shell: {location}");
            if (leaf != currentPage)
                Console.WriteLine($"page: {leaf?.GetType().Name ?? "(none)"}");
            lastMain = App.MainPage;
            lastModals = names;
            lastLocation = location;
            currentPage = leaf;
        }

        /// <summary>
        /// The page a container shows; a Shell's current content page is created here, as its renderer does
        /// (once: a content whose page threw is not tried again).
        /// </summary>
        static Page Inner(Page page)
        {
            switch (page)
            {
                case Shell shell:
                    var content = shell.CurrentItem?.CurrentItem?.CurrentItem;
                    if (content != null && failed.Add(content))
                    {
                        ((IShellContentController)content).GetOrCreateContent();
                        failed.Remove(content);
                    }
                    return null;
                case IPageContainer<Page> container:
                    return container.CurrentPage;
                case FlyoutPage flyout:
                    return flyout.Detail;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Renderers mark each element they render as enabled; until then a page's dialogs stay pending.
        /// </summary>
        static void Enable(Element element)
        {
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Enable(child);
        }

        static void OnAlert(Page page, AlertArguments args)
        {
            var answer = args.Accept ?? args.Cancel;
            AddDialog($"alert: {args.Title} | {args.Message} [{args.Accept}/{args.Cancel}] -> {answer}");
            args.SetResult(args.Accept != null);
        }

        static void OnActionSheet(Page page, ActionSheetArguments args)
        {
            var buttons = (args.Buttons ?? Enumerable.Empty<string>()).ToList();
            var answer = buttons.FirstOrDefault() ?? args.Destruction ?? args.Cancel;
            AddDialog($"action sheet: {args.Title} [{string.Join("/", buttons.Append(args.Destruction).Append(args.Cancel).Where(b => b != null))}] -> {answer}");
            args.SetResult(answer);
        }

        static void AddDialog(string text)
        {
            lock (dialogs)
                dialogs.Add(text);
            Console.WriteLine(text);
        }

        static void OnUnhandled(Exception e)
        {
            lock (unhandled)
                unhandled.Add(e);
            Console.Error.WriteLine($"unhandled: {e}");
        }
    }
}
