/*
 * Renders a footer tab bar that highlights the tab for the current page name. The constructor
 * binds Current and IsBussy to the shared FooterViewModel instance, so every footer follows the
 * same state. When Current changes, the static callback first resets all five tab icons to
 * inactive and hides all five shadows. It then picks at most one tab by matching the page name
 * against fixed name lists, swapping in that tab's active icon and showing its shadow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace TalbeNex.Templates
{
    public partial class FooterTemplate : ContentView
    {
        /// <summary>
        /// Changes flow one way from the view model, and each change runs CurrentPropertyChanged.
        /// </summary>
        public static BindableProperty CurrentProperty = BindableProperty.Create(
nameof(Current), typeof(string), typeof(FooterTemplate), default(string), BindingMode.OneWay, propertyChanged: CurrentPropertyChanged);

        public static BindableProperty IsBussyProperty = BindableProperty.Create("IsBussyProperty", typeof(bool), typeof(FooterTemplate), null, BindingMode.TwoWay);

        public FooterTemplate()
        {
            InitializeComponent();
            BindingContext = FooterViewModel.Shared;
            // Paths resolve against FooterViewModel.Shared, so every footer shows the page name
            // held there.
            this.SetBinding(CurrentProperty, nameof(FooterViewModel.Current));
            this.SetBinding(IsBussyProperty, nameof(FooterViewModel.IsBussy));
        }

        public string Current
        {
            get => (string)GetValue(CurrentProperty);
            set => SetValue(CurrentProperty, value);
        }

        static void CurrentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            FooterTemplate footer = (FooterTemplate)bindable;
            var newVal = (string)newValue;

            // Resetting first ensures a previously active tab never stays highlighted after a
            // switch.
            footer.homeImage.Source = "icon_home";
            footer.catalogImage.Source = "icon_incentivos";
            footer.cartImage.Source = "icon_carroCompras";
            footer.newsImage.Source = "icon_noticias";
            footer.wishImage.Source = "icon_listaDeseos";

            footer.homeShadow.IsVisible = footer.catalogShadow.IsVisible = footer.cartShadow.IsVisible = footer.newsShadow.IsVisible = footer.wishShadow.IsVisible = false;

            // Several account-related pages map to the home tab; for example "ContactPage" sets
            // icon_home_active and shows homeShadow.
            if (new List<string>() { "HomePage", "MyAccountPage", "MyPrizesPage", "NotificationPage", "NotificacionDetailPage", "ContactPage" }.Contains(newVal))
            {
                footer.homeImage.Source = "icon_home_active";
                footer.homeShadow.IsVisible = true;
            }
            else if (new List<string>() { "PrizesCatalogPage" }.Contains(newVal))
            {
                footer.catalogImage.Source = "icon_incentivos_active";
                footer.catalogShadow.IsVisible = true;
            }
            else if (new List<string>() { "PrizeCartPage" }.Contains(newVal))
            {
                footer.cartImage.Source = "icon_carroCompras_active";
                footer.cartShadow.IsVisible = true;
            }
            else if (new List<string>() { "NewsPage", "NewsDetailPage" }.Contains(newVal))
            {
                footer.newsImage.Source = "icon_noticias_active";
                footer.newsShadow.IsVisible = true;
            }
            else if (new List<string>() { "MyWishListPage" }.Contains(newVal))
            {
                footer.wishImage.Source = "icon_listaDeseos_active";
                footer.wishShadow.IsVisible = true;
            }
            else
            {
                // Any unlisted name, including null, reaches here with every shadow hidden and the
                // home icon source replaced.
                footer.homeImage.Source = "";
            }
        }

        /// <summary>
        /// The two-way binding lets a value set here flow back to FooterViewModel.IsBussy.
        /// </summary>
        public bool IsBussy
        {
            get => (bool)GetValue(IsBussyProperty);
            set => SetValue(IsBussyProperty, value);
        }
    }
}
