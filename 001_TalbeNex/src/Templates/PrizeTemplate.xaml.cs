/*
 * Handles a tap on a prize view by saving the bound prize as JSON and navigating to a detail
 * route, ignoring repeat taps until navigation finishes.
 */
using TalbeNex.Models;
using TalbeNex.Utility;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace TalbeNex.Templates
{
    public partial class PrizeTemplate : ContentView
    {
        public bool Blocked { get; set; }

        public PrizeTemplate()
        {
            InitializeComponent();
        }

        async void ButtonClicked(object sender, EventArgs e)
        {
            // The flag guards against double taps queuing duplicate navigations while the await is
            // pending.
            if (Blocked) return;
            Blocked = true;

            // %3C%3C is the percent-encoded form of "<<" for the query string.
            var backText = "%3C%3C Regresar a Mis Incentivos";
            // BindingContext must be a PrizeRO, or the cast throws.
            var prizeStr = JsonConvert.SerializeObject((PrizeRO)BindingContext);
            LocalSave.Set("Prize", prizeStr);

            await Shell.Current.GoToAsync($"PrizeDetailPage?backText={backText}");

            Blocked = false;
        }
    }
}
