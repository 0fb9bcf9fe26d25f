/*
 * Detail page that takes its back-button label from the navigation query and hands appearing and
 * clicks to the bound prize view model.
 */
using TalbeNex.ViewModels;

using System;
using Xamarin.Forms;

namespace TalbeNex.Views
{
    [QueryProperty(nameof(BackText), "backText")]
    public partial class PrizeDetailPage : ContentPage
    {
        public string BackText
        {
            set
            {
                // Query values arrive URL-escaped, so "Back%20Home" shows as "Back Home".
                ButtonBack.Text = System.Uri.UnescapeDataString(value);
            }
        }

        public PrizeDetailPage()
        {
            InitializeComponent();
           
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
          ((PrizeDetailViewModel)BindingContext).InitPrizeDetail();
        }

        /// <summary>
        /// Does nothing if the context or the command is null.
        /// </summary>
        void ButtonClicked(object sender, EventArgs e)
        {
           ((PrizeDetailViewModel)BindingContext)?.AddToCartCommand?.Execute(null);
        }
    }
}
