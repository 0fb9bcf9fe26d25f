/*
 * Shows HTML terms content for a menu entry: navigation query values set the menu id and header
 * title, and each appearance loads the view model for that id before rendering its content.
 */
using TalbeNex.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace TalbeNex.Views
{
    [QueryProperty(nameof(MenuId), "menuId")]
    [QueryProperty(nameof(TitleHeader), "title")]
    public partial class TermsPage : ContentPage
    {
        string menuId;
        public string MenuId
        {
            get { return menuId; }
            // Query values arrive URL-escaped, so this decodes them and stores null as an empty
            // string.
            set { menuId = Uri.UnescapeDataString(value ?? string.Empty); }
        }

        public string TitleHeader
        {
            set
            {
                title.Title = value;
            }
        }

        public TermsViewModel ViewModel { get; } = new TermsViewModel();

        public TermsPage()
        {
            InitializeComponent();
            BindingContext = ViewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await Init();
        }

        private async System.Threading.Tasks.Task Init()
        {
            await ViewModel.Init(MenuId);
            // Runs only after the awaited load, so the web view gets the content just fetched.
            browser.Source = new HtmlWebViewSource { Html = ViewModel.Content };
        }
    }
}
