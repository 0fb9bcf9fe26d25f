using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Headless;
using TalbeNex.CustomControl;
using Xamarin.Forms;

namespace TalbeNex.Tests
{
    /// <summary>
    /// A test that runs the app as a user does: the headless host of the README's start, a fresh data
    /// folder, the server stand-in with its own state, and the user's input delivered to the real pages.
    /// </summary>
    [Xunit.Collection("App")]
    public abstract class AppDriver : IDisposable
    {
        protected readonly LoyaltyServerProcess Server;

        protected AppDriver(string dataFile = null)
        {
            Server = new LoyaltyServerProcess(dataFile);
            Environment.SetEnvironmentVariable("TALBENEX_DATA", Directory.CreateTempSubdirectory("talbenex").FullName);
            HeadlessHost.Start();
        }

        /// <summary>
        /// Logs out as the flyout's item does, so the next test's user starts from the login page.
        /// </summary>
        public virtual void Dispose()
        {
            if (HeadlessHost.App.MainPage is AppShell shell)
                HeadlessHost.Run(async () => shell.LogOutCommand.Execute(null)).Wait();
            Server.Dispose();
        }

        protected static Page Page => HeadlessHost.CurrentPage;

        protected static AppShell Shell => (AppShell)HeadlessHost.App.MainPage;

        protected static string Location => HeadlessHost.Invoke(() => Shell.CurrentState.Location.ToString());

        /// <summary>
        /// A tap on a flyout row, as the flyout's renderer reports it.
        /// </summary>
        protected static Task Flyout(string title) => HeadlessHost.Run(async () => ((IShellController)Shell).OnFlyoutItemSelected(
            ((IShellController)Shell).GenerateFlyoutGrouping().SelectMany(g => g).OfType<BaseShellItem>().First(i => i.Title == title)));

        /// <summary>
        /// An item of a CollectionView as its renderer realises it: the template with the item as context.
        /// </summary>
        protected static View Realise(ItemsView list, object item) => HeadlessHost.Invoke(() =>
        {
            var view = (View)list.ItemTemplate.CreateContent();
            view.BindingContext = item;
            list.AddLogicalChild(view);
            return view;
        });

        /// <summary>
        /// Every element of the shown page (or of the given root) of type T that matches.
        /// </summary>
        protected static List<T> All<T>(Func<T, bool> match = null, Element root = null) where T : Element => HeadlessHost.Invoke(() =>
        {
            var found = new List<T>();
            void Walk(Element e)
            {
                if (e is T t && (match == null || match(t)))
                    found.Add(t);
                foreach (var child in ((IElementController)e).LogicalChildren.ToList())
                    Walk(child);
            }
            Walk(root ?? Page);
            return found;
        });

        protected static T Find<T>(Func<T, bool> match = null, Element root = null) where T : Element => All(match, root).First();

        protected static Label Text(string text, Element root = null) => Find<Label>(l => l.Text == text || l.FormattedText?.Spans.Any(s => s.Text == text) == true, root);

        protected static Task Type(Entry entry, string text) => HeadlessHost.Run(async () => entry.Text = text);

        /// <summary>
        /// A tap as a device delivers it: nothing when the view or a parent is disabled.
        /// </summary>
        protected static Task Tap(View view) => HeadlessHost.Run(async () =>
        {
            for (Element e = view; e != null; e = e.Parent)
                if (e is VisualElement visual && !visual.IsEnabled)
                    return;
            if (view is IButtonController button)
                button.SendClicked();
            else
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                    tap.SendTapped(view);
        });

        protected static Task TapText(string text) => HeadlessHost.Run(async () =>
        {
            var label = Text(text);
            var span = label.FormattedText?.Spans.FirstOrDefault(s => s.Text == text);
            foreach (var tap in (span?.GestureRecognizers ?? label.GestureRecognizers).OfType<TapGestureRecognizer>())
                tap.SendTapped(label);
        });

        protected static Task TapButton(string text) => Tap(HeadlessHost.Invoke(() =>
            (View)All<OkayButton>(b => b.Text == text).FirstOrDefault() ?? Find<Button>(b => b.Text == text)));

        /// <summary>
        /// Types the number and password on the login page and taps Ingresar.
        /// </summary>
        protected static async Task LogIn(string number, string password)
        {
            var entries = All<CustomEntry>();
            if (entries[0].IsEnabled)
                await Type(entries[0], number);
            await Type(entries[1], password);
            await TapButton("Ingresar");
        }
    }
}
