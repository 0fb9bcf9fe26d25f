/*
 * Tappable catalog entry that saves its bound category's Id locally, then navigates to the prizes
 * page.
 */
using System;
using Xamarin.Forms;
using TalbeNex.Utility;

namespace TalbeNex.Templates
{
    public partial class PrizesCatalogTemplate : ContentView
    {
        public PrizesCatalogTemplate()
        {
            InitializeComponent();
        }

        async void TapGestureRecognizerTapped(object sender, EventArgs e)
        {
            // The cast throws unless BindingContext is a PrizeCategoryRO, and the Id is stored as
            // text before navigation.
            LocalSave.Set("CatalogIdSelected", $"{((TalbeNex.Models.PrizeCategoryRO)BindingContext).Id}");
            await Shell.Current.GoToAsync($"PrizesPage");
        }
    }
}
