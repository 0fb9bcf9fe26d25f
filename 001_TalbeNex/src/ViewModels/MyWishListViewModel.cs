/*
 * Shows the wish list stored in the local database, keeping only the entries that match a prize in
 * PrizesHolder's catalogue. The list can delete an entry or open a prize's detail page. GetPrizes
 * rebuilds PrizeList only while the static Changed flag is true and then clears the flag, so
 * setting Changed forces the next call to rebuild. A delete first sends the whole list to the
 * prizes service, and the entry is removed from the view and the local database only when that
 * call succeeds.
 */
using System;
using System.Collections.Generic;

using System.Collections.ObjectModel;

using TalbeNex.Models;
using TalbeNex.Services;
using TalbeNex.Utility;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using WSClient.Model;

namespace TalbeNex.ViewModels
{
    public class MyWishListViewModel : BaseViewModel
    {
        #region properties
        private readonly LocalDataBase localDB;
        private IPrizesService prizesService;
        /// <summary>
        /// Starts true so the first GetPrizes builds the list. Static, so one flag covers every
        /// instance.
        /// </summary>
        public static bool Changed { get; set; } = true;
        /// <summary>
        /// Held during navigation so that repeated taps do not push several detail pages.
        /// </summary>
        public bool Block { get; set; } = false;
        public ObservableCollection<PrizeRO> PrizeList { get; set; } = new ObservableCollection<PrizeRO>();
        private bool noWishList;
        public bool NoWishList
        {
            get { return noWishList; }
            set
            {
                noWishList = value;
                OnPropertyChanged(nameof(NoWishList));
            }
        }
        #endregion

        #region Command
        public Command DeleteCommand { get; }
        public Command OpenDetailCommand { get; }
        #endregion
        public MyWishListViewModel()
        {
            localDB = new LocalDataBase();
            prizesService = DependencyService.Get<IPrizesService>();

            DeleteCommand = new Command<PrizeRO>((p) => DeletePrizeEvent(p));
            OpenDetailCommand = new Command<PrizeRO>((p) => OpenDetailEvent(p));
        }

        public void GetPrizes()
        {
            if (!Changed)
                return;

            PrizeList.Clear();

            foreach (var item in localDB.GetWishList())
            {
                // Wish-list entries whose id has no prize in the catalogue are left out.
                PrizeRO prize = PrizesHolder.Shared.Prizes.Find(it => it.Id == item.Id);
                if (prize != null)
                    PrizeList.Add(prize);
            }
            NoWishList = PrizeList.Count == 0;
            Changed = false;
        }

        async void DeletePrizeEvent(PrizeRO prize)
        {
            IsBusy = true;
            // The update carries every listed prize that WishHolder also knows: the prize being
            // deleted is sent as Selected and all others as Active.
            var prizesUpdate = new List<WSClient.Model.Prize>();
            foreach (PrizeRO item in PrizeList)
            {
                PrizeWishListRO wishPrize = WishHolder.Shared.GetWishList().Find(it => it.Id == item.Id);
                if (wishPrize != null)
                    prizesUpdate.Add(new WSClient.Model.Prize
                    {
                        Id = wishPrize.Id,
                        CatalogId = wishPrize.CatalogId,
                        Code = wishPrize.Code,
                        Status = prize.Id == item.Id ? WSEnum.WishListStatus.Selected : WSEnum.WishListStatus.Active
                    });
            }

            var resWish = await prizesService.UpdateWishlist(Models.Session.CustomerProfile.Instance.Id.ToString(), prizesUpdate);

            // On failure PrizeList is left unchanged, and only NoWishList is recomputed.
            if (resWish.Success)
            {
                PrizeList.Remove(prize);

                // Elimina de la base de datos local
                PrizeWishListRO wishPrize = WishHolder.Shared.GetWishList().Find(it => it.Id == prize.Id);
                localDB.RemoveToWishList(wishPrize);
            }

            NoWishList = PrizeList.Count == 0;
            IsBusy = false;
        }

        async void OpenDetailEvent(PrizeRO prize)
        {
            if (Block)
                return;
            Block = true;
            //Mandar a la página de detalle
            string wishBack = "%3C%3C Regresar a Mi Lista de Deseos";
            // The detail page reads the chosen prize back from LocalSave under the key "Prize",
            // serialized as JSON.
            string prizeJSON = JsonConvert.SerializeObject(prize);
            LocalSave.Set("Prize", prizeJSON);
            // The back-link text is placed as-is in the backText query parameter of the route.
            await Shell.Current.GoToAsync($"PrizeDetailPage?backText={wishBack}");
            // Released only after navigation completes, so taps made during the transition are
            // ignored.
            Block = false;
        }
    }
}
