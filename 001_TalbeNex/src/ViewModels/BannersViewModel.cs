/*
 * Loads banner items stored locally as JSON into a bindable collection while the view model is
 * being built, and trims a path prefix from each banner's file field before adding it.
 */
using TalbeNex.Configuration;
using TalbeNex.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using WSClient.Model;



namespace TalbeNex.ViewModels
{
    public class BannersViewModel:BaseViewModel
    {

        public ObservableCollection<BannerItem> BannerList { get; set; }

        public Command AddEventCommand { get; }
        public Command RemoveEventCommand { get; }

        


        public BannersViewModel()
        {
            
            BannerList = new ObservableCollection<BannerItem>();
            // Runs synchronously inside the constructor, so the collection is already filled
            // before any binding reads it.
            GetBannerList();
        }

        private void GetBannerList()
        {
            var json = LocalSave.Get("Banners");


            // With none stored the text is empty and deserializes to null: no banners.
            var banners = JsonConvert.DeserializeObject<List<BannerItem>>(json) ?? new List<BannerItem>();

            foreach (var banner in banners)
            {
                // Replace removes every occurrence of "media/", not only a leading one; for
                // example "media/a.png" becomes "a.png".
                banner.Archivo = banner.Archivo.Replace("media/", string.Empty);
                BannerList.Add(banner);
            }
        }

        private async void ModalCloseEvent(object sender, EventArgs e)
        {
            // The ".." route pops back one level in Shell navigation.
            await Shell.Current.GoToAsync("..");
        }

    }
}
