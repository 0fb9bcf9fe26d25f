/*
 * Builds the app's Shell: it registers push routes for detail pages, fills the flyout with menu
 * items whose commands navigate by route string, and reports each screen reached to Firebase
 * Analytics by mapping the last route segment to a screen name. The constructor is private, so
 * instances come only from InitShell, which stores one in Shared; the shell binds to itself so its
 * XAML can reach its commands. Both logout paths use the same teardown order: clear the customer,
 * the cached catalog and prizes, and the static view-model lists and counters, end session
 * tracking, then put a login page inside a new NavigationPage as the main page.
 */
using System;
using System.Windows.Input;
using TalbeNex.Configuration;
using TalbeNex.Models;
using TalbeNex.Models.Session;
using TalbeNex.Resx;
using TalbeNex.Services;
using TalbeNex.Utility;
using TalbeNex.ViewModels;
using TalbeNex.Views;
using MonkeyCache.FileStore;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;

namespace TalbeNex
{
    public partial class AppShell : Shell
    {

        /// <summary>
        /// Describes one flyout entry. RegisterDynamicMenu reads it to build the MenuItem, and
        /// MenuTemplate reads it to draw the entry; HasLine adds a divider under it.
        /// </summary>
        public class MenuItemInfo
        {
            public string Label { get; set; }
            public string  Route { get; set; }
            public string  Image { get; set; }
            public bool HasLine { get; set; }
        }

        /// <summary>
        /// Each read builds a new Command. Its string parameter is the route passed to
        /// GoToCommandExecute.
        /// </summary>
        public ICommand GoToCommand => new Command<string>(GoToCommandExecute);

        /// <summary>
        /// Opens the address stored under the UrlPrivacy key in LocalSave in the system browser;
        /// the command parameter is ignored.
        /// </summary>
        public ICommand UrlCommand => new Command<string>(async(s) => { await Browser.OpenAsync(LocalSave.Get("UrlPrivacy")); });

        /// <summary>
        /// Runs LogOutCommandAction. Unlike the flyout's Logout item, this neither closes the
        /// flyout nor trims the navigation stack.
        /// </summary>
        public ICommand LogOutCommand => new Command(LogOutCommandAction);

        MenuItem Logout { get; set; }

        static public AppShell Shared { get; set; }

        /// <summary>
        /// Shared stays null until this runs. Each call creates a new shell, which registers its
        /// routes and builds its menu again.
        /// </summary>
        static public void InitShell() 
        {
            Shared = new AppShell();
        }

        /// <summary>
        /// Maps the last segment of a shell location to the screen name sent to analytics.
        /// PrizesCatalogPage and PrizesPage report the same name, and a segment not listed here is
        /// not reported.
        /// </summary>
        private Dictionary<string, string> Views = new Dictionary<string, string>
                          {{ "HomePage", "V20XZZ.-HOME"},
                            {"PrizesCatalogPage", "V21XLT.-CATALOGO"},
                            {"PrizesPage", "V21XLT.-CATALOGO"},
                            {"PrizeDetailPage", "V21XDT.-DETALLE INCENTIVO"},
                            {"MyPrizesPage", "V90XLX.-MIS_PREMIOS"},
                            {"MyPointsPage", "V93XLX.-MIS PUNTOS"},
                            {"MyReferralsPage", "V95XLX.-MIS REFERIDOS (listado)"},
                            {"MyWishListPage", "V22XLT.-LISTA DE DESEOS"},
                            { "MyAccountPage", "V10XFM.-MI CUENTA"},
                            { "NewsPage", "V25XLT.-NOTICIAS-LISTADO"},
                            { "NotificationPage", "V24XLT.-NOTIFICACIONES"},
                            { "NewsDetailPage", "V25XDT.-NOTICIAS-DETALLE"},
                            { "NotificacionDetailPage", "V24XDT.-DETALLE NOTIFICACIONES"},
                            { "ContactPage", "V29XFM.-CONTACTO"},
                            { "LoginPage", "LOGIN-PRINCIPAL"}
};

        /// <summary>
        /// InitializeComponent runs before the menu code, which adds items to ContentShell.
        /// </summary>
        private AppShell()
        {
            InitializeComponent();

            RegisterRoute();
            RegisterDynamicMenu();

            BindingContext = this;
        }

        /// <summary>
        /// Registers pages that relative routes push on top of the current shell item. The
        /// MyAccountPage route name resolves to the MyAccountPeru type, so navigating to
        /// MyAccountPage shows that page.
        /// </summary>
        void RegisterRoute()
        {
            Routing.RegisterRoute(nameof(NewsDetailPage), typeof(NewsDetailPage));
            Routing.RegisterRoute(nameof(TermsPage), typeof(TermsPage));
            Routing.RegisterRoute(nameof(MyAccountPage), typeof(MyAccountPeru));
            Routing.RegisterRoute(nameof(PrivacyPage), typeof(PrivacyPage));
            Routing.RegisterRoute(nameof(MyPrizesPage), typeof(MyPrizesPage));
            Routing.RegisterRoute(nameof(NotificationPage), typeof(NotificationPage));
            Routing.RegisterRoute(nameof(NotificacionDetailPage), typeof(NotificacionDetailPage));
            Routing.RegisterRoute(nameof(ContactPage), typeof(ContactPage));
            Routing.RegisterRoute(nameof(BannersPage), typeof(BannersPage));
            Routing.RegisterRoute(nameof(WishListModalPage), typeof(WishListModalPage));
            Routing.RegisterRoute(nameof(PrizesPage), typeof(PrizesPage));
            Routing.RegisterRoute(nameof(PrizeDetailPage), typeof(PrizeDetailPage));
            Routing.RegisterRoute(nameof(MyPointsPage), typeof(MyPointsPage));
            Routing.RegisterRoute(nameof(MyReferralsPage), typeof(MyReferralsPage));
            Routing.RegisterRoute(nameof(ConfirmModalPage), typeof(ConfirmModalPage));
        }

        public void RegisterViews()
        {

            // ToString gives the namespace-qualified type name, so this route is not the bare
            // HomePage segment used by the menu's //HomePage/... routes.
            var itemHomePage = new FlyoutItem { Title = "HOME", Route= typeof(HomePage).ToString(), Icon= "ico_nav_home.png" };
          
            itemHomePage.Items.Add(new ShellContent
            {
                
                Content = new HomePage()
            });

            ContentShell.Items.Add(itemHomePage);

        }

        public void RegisterDynamicMenu()
        {

            // Entries appear in this order, with the logout item added after them. The //...
            // routes are absolute, while the terms route is relative and carries menuId and title
            // as query values.
            var menuItems = new List<MenuItemInfo>
            {
                new MenuItemInfo
                {
                    Label = "Mi cuenta",
                    Image= "icon_miiCuenta",
                    Route = "//HomePage/MyAccountPage",
                    
                },
                new MenuItemInfo
                {
                    Label = "Mis puntos",
                    Image= "icon_misPuntos",
                    Route = "//HomePage/MyPointsPage"

                },
                new MenuItemInfo
                {
                    Label = AppResources.MyRedeem,
                    Image= "icon_misRedenciones",
                    Route = "//HomePage/MyPrizesPage"
                },
                new MenuItemInfo
                {
                    Label = AppResources.MyReferrals,
                    Image = "icon_misReferidos",
                    Route = "//HomePage/MyReferralsPage"
                },
                new MenuItemInfo
                {
                    Label = "Mi lista de deseos",
                    Image= "icon_miListaDeseos",
                    Route = "//MyWishListPage"

                },
                new MenuItemInfo
                {
                    Label = "Notificaciones",
                    Image= "icon_notificaciones",
                    Route = "//HomePage/NotificationPage"
                },



                new MenuItemInfo
                {
                    Label = "Contáctanos",
                    Image= "icon_contactanos",
                    Route = "//HomePage/ContactPage",
                    HasLine=true
                },
                new MenuItemInfo
                {
                    Label = "Términos y Condiciones",
                    Image= "icon_tyc",
                    Route = "TermsPage?menuId="+Config.Shared.TermsID+"&title="+"Términos y Condiciones",
                    HasLine=true
                }
            };

            foreach (var item in menuItems)
            {
                // CommandParameter holds the route, so tapping the item calls GoToCommandExecute
                // with that string. The template set next replaces the default item look.
                var newItem = new MenuItem()
                {
                    Text = item.Label,
                    IconImageSource = item.Image,
                    Command = GoToCommand,
                    CommandParameter = item.Route
                };
                var dataTemplate =  MenuTemplate(item);
                Shell.SetMenuItemTemplate(newItem, dataTemplate);
                ContentShell.Items.Add(newItem);
            }

            var logOut = new MenuItemInfo
            {
                Label = "Cerrar sesión",
                Image = "icon_logout.png"
            };

            // Built apart from the list because its command tears down the session instead of
            // navigating. It has no route, and its icon appears only through the template.
            Logout = new MenuItem
            {
                Text = logOut.Label,
                Command = new Command<string>((s) =>
                {
                    Shell.Current.FlyoutIsPresented = false;

                    CustomerProfile.Instance.CleanCustomer();

                    // Removes the departing customer's catalog and prizes from both the
                    // MonkeyCache file store and the in-memory holder.
                    Barrel.Current.Empty(key: "CATALOG_KEY");
                    Barrel.Current.Empty(key: "PRIZES_KEY");
                    PrizesHolder.Shared.Clear();
                    MyPrizesViewModel.PrizesComplete.Clear();
                    // Each static list is cleared together with its initLimit counter, which is
                    // reset to 0, so the two stay in step.
                    MyPrizesViewModel.initLimit = 0;
                    MyReferralsViewModel.ReferralComplete.Clear();
                    MyReferralsViewModel.initLimit = 0;
                    MyPointsViewModel.AcquiredTotal.Clear();
                    MyPointsViewModel.initLimit = 0;
                    NotificationsHolder.Shared.Notifications.Clear();
                    NewsViewModel.NewsComplete.Clear();
                    // With the holder cleared above, dropping the category also empties the list.
                    PrizesViewModel.Current.PrizeCategorySelected = null;
                    MyWishListViewModel.Changed = true;
                    SessionManager.Instance.EndTrackSession();
                    var navigation = Shell.Current.Navigation;
                    // count is fixed before the loop, and each pass removes the page just below
                    // the top, so only the root and the top page remain. For example, with stack
                    // [A,B,C,D,E], count is 4 and i runs 1 to 3: the loop removes D, then C, then
                    // B, leaving [A,E]. A stack of two or fewer pages is left as is.
                    for (int count = navigation.NavigationStack.Count - 1, i = 1; i < count; i++)
                    {
                        navigation.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
                    }
                    // Replacing MainPage swaps the whole shell for a login page inside a new
                    // NavigationPage.
                    Application.Current.MainPage = new NavigationPage(new LoginPage());
                })
            };
            var dataTemplateLogin = MenuTemplate(logOut);
            Shell.SetMenuItemTemplate(Logout, dataTemplateLogin);

            ContentShell.Items.Add(Logout);

        }

        /// <summary>
        /// Closes the flyout first, then navigates with the given route through the current shell.
        /// </summary>
        async void GoToCommandExecute(string route)
        {
            Shell.Current.FlyoutIsPresented = false;

            var currentRoute = Shell.Current.CurrentItem.CurrentItem.Route;
            // On iOS, when leaving a location outside HomePage for a HomePage route, the home tab
            // is selected before GoToAsync runs. Both checks are plain substring tests on the
            // route text.
            if(Device.RuntimePlatform == "iOS" && !currentRoute.Contains("HomePage") && route.Contains("HomePage"))
            {
                tabBar.CurrentItem = homeTab;
            }

            await Shell.Current.GoToAsync(route);
        }

        protected override void OnNavigated(ShellNavigatedEventArgs args)
        {
            base.OnNavigated(args);
            var from = args.Source.ToString();

            var to = args.Previous != null ? args.Previous.Location.ToString() : string.Empty;

            // When Current is null, the location is empty, and splitting gives one empty segment
            // that matches no key.
            var newview = (args.Current !=null ? args.Current.Location.ToString() : "");

            // For example, "//HomePage/MyPointsPage" splits into "", "", "HomePage" and
            // "MyPointsPage". The last segment is looked up, and its screen name is reported. A
            // location that ends in a query string keeps the query in that segment.
            var route = newview.Split('/').ToList();
             string value;
            Views.TryGetValue(route[route.Count-1], out value);
            // TryGetValue leaves value null on a miss, so unlisted pages send nothing to
            // analytics.
            if(value != null)
                DependencyService.Get<IFirebaseAnalyticsService>().SetCurrentScreen(value);

        }

        /// <summary>
        /// Each time the template is used, it builds a new grid with a 30-unit icon column and a
        /// label column. A 1-unit second row holds the optional divider. menuItem is captured by
        /// the closure, so each template draws only its own entry.
        /// </summary>
        public DataTemplate MenuTemplate(MenuItemInfo menuItem)
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(15, 0, 0, 0),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition{Width = 30},
                        new ColumnDefinition()
                    },
                    RowDefinitions =
                    {
                        new RowDefinition(),
                        new RowDefinition{Height = new GridLength(1)}
                    }
                };
                grid.Children.Add(new Image { Source = menuItem.Image, Margin = new Thickness(0,0,5,0) });
                // If the HeadingBlack3 resource is missing, headingStyle is null and the label
                // gets no style. The bold weight, size 15 and margins set below are local values,
                // so they take precedence over the style either way.
                Application.Current.Resources.TryGetValue("HeadingBlack3", out var headingStyle);
                var label = new Label
                {
                    Text = menuItem.Label,
                    Style = (Style)headingStyle,

                    FontAttributes = FontAttributes.Bold,
                    FontSize = 15,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0, 10, 5, 10)
                };
                Grid.SetColumn(label, 1);
                grid.Children.Add(label);

                // The divider is a black BoxView in the thin second row. It spans both columns, so
                // it runs under the icon and the label.
                if (menuItem.HasLine == true)
                {
                    var line = new BoxView
                    {
                        BackgroundColor = Color.Black,
                        Margin = new Thickness(0, 0, 10, 0)
                    };
                    Grid.SetRow(line, 1);
                    Grid.SetColumnSpan(line, 2);
                    grid.Children.Add(line);
                }

                return grid;
            });
        }
        /// <summary>
        /// Same teardown as the flyout's Logout item, in the same order. It replaces the main page
        /// without closing the flyout or removing pages from the navigation stack.
        /// </summary>
        void LogOutCommandAction()
        {
            CustomerProfile.Instance.CleanCustomer();
            Barrel.Current.Empty(key: "CATALOG_KEY");
            Barrel.Current.Empty(key: "PRIZES_KEY");
            PrizesHolder.Shared.Clear();
            MyPrizesViewModel.PrizesComplete.Clear();
            MyPrizesViewModel.initLimit = 0;
            MyReferralsViewModel.ReferralComplete.Clear();
            MyReferralsViewModel.initLimit = 0;
            MyPointsViewModel.AcquiredTotal.Clear();
            MyPointsViewModel.initLimit = 0;
            NotificationsHolder.Shared.Notifications.Clear();
            NewsViewModel.NewsComplete.Clear();
            PrizesViewModel.Current.PrizeCategorySelected = null;
            MyWishListViewModel.Changed = true;
            SessionManager.Instance.EndTrackSession();
            Application.Current.MainPage = new NavigationPage(new LoginPage());
        }


    }
}
