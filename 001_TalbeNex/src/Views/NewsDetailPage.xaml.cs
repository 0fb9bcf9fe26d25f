/*
 * Shell navigation passes the "newsId" query value to this page, which unescapes it and passes it
 * to its view model.
 */
using System;
using TalbeNex.ViewModels;
using Xamarin.Forms;

namespace TalbeNex.Views
{
    [QueryProperty("NewsId", "newsId")]
    public partial class NewsDetailPage : ContentPage
    {
        public NewsDetailPage()
        {
            InitializeComponent();
        }

        public string NewsId
        {
            // A null id becomes an empty string; BindingContext must already hold a
            // NewsDetailViewModel, or the cast fails.
            set => ((NewsDetailViewModel)BindingContext).NewsRequest = Uri.UnescapeDataString(value ?? string.Empty);
        }
    }
}
