/*
 * Shows a label when the add-to-cart handler runs and hides it again about two seconds later with
 * a device timer.
 */
using System;

using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WishListModalTemplate : ContentView
    {
        public WishListModalTemplate()
        {
            InitializeComponent();
        }

        public void AddToCartClicked(object sender, EventArgs e)
        {
            AddToCartLabel.IsVisible = true;

            var timePassed = 0;

            // The first tick at 1s sets the count to 1, so the label stays visible and the timer
            // keeps running; at 2s the count is 2, so the label hides and returning false stops
            // the timer.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                timePassed += 1;
                AddToCartLabel.IsVisible = timePassed < 2;
                return timePassed < 2;
            });
        }
    }
}
