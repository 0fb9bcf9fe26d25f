/*
 * Builds the prize catalog screen as sections of featured, most redeemed, offer and season prizes,
 * reading them from the shared PrizesHolder and WishHolder. The constructor starts GetPrizes
 * without waiting for it, so the lists fill in later. GetPrizes first loads categories and starts
 * the season and most-redeemed sections, then loads prizes if none are held, and only then builds
 * the offer and featured sections. Each section sets its own done flag and calls HideLoading, and
 * the spinner goes away only once all four are done. Search and category taps hand off to the
 * shared PrizesViewModel, and wish-list changes are sent to the server from the local database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using TalbeNex.Configuration;
using TalbeNex.Extension;
using TalbeNex.Models;
using TalbeNex.Resx;
using TalbeNex.Services;
using TalbeNex.Utility;
using TalbeNex.Views;
using Realms;
using WSClient.Model;
using Xamarin.Forms;

namespace TalbeNex.ViewModels
{
    public class PrizesCatalogViewModel : BaseViewModel
    {
        /// <summary>
        /// Most prizes a section holds: each section keeps the first 15 matches, so 40 offers give
        /// a 15-item section.
        /// </summary>
        public const short SHOW_N_ELEMENTS = 15;

        private bool visibleSearchBar;
        private PrizeCategoryRO prizeCategorySelected;

        private string searchText;
        private bool isBusyCatalog;

        private readonly IPrizesService prizesService;
        private readonly LocalDataBase localDB;
        public static bool Update { get; set; } = false;
        

        /// <summary>
        /// Stays false until GetPrizes has made sure the shared prize list is loaded; the
        /// navigation commands do nothing before then.
        /// </summary>
        private bool Ready { get; set; }

        public bool VisibleSearchBar
        {
            get => visibleSearchBar;
            set => SetProperty(ref visibleSearchBar, value);
        }
        public PrizeCategoryRO PrizeCategorySelected
        {
            get => prizeCategorySelected;
            set
            {
                // Sets the field without raising PropertyChanged, so a binding is not told about
                // the change.
                prizeCategorySelected = value;
            }
        }
        /// <summary>
        /// Done flags for the four sections. Each is set once its classifier has run, even when it
        /// adds no section, and none is cleared again.
        /// </summary>
        private bool OutstagingCalled { get; set; } = false;
        private bool SeassonCalled { get; set; } = false;
        private bool MoreRedeemedCalled { get; set; } = false;
        private bool OffersCalled { get; set; } = false;
        public RangeObservableCollection<PrizeCategoryRO> ListCategory { get; } = new RangeObservableCollection<PrizeCategoryRO>();
        public System.Collections.ObjectModel.ObservableCollection<ClassificationPrize> ListContent { get; } = new System.Collections.ObjectModel.ObservableCollection<ClassificationPrize>();
       
        public string SearchText
        {
            get { return this.searchText; }
            set
            {
                this.searchText = value;
                OnPropertyChanged("SearchText");
            }
        }

        private bool showButton = true;
        public bool ShowButton
        {
            get { return this.showButton; }
            set
            {
                this.showButton = value;
                OnPropertyChanged("ShowButton");
            }
        }

        public bool IsBusyCatalog
        {
            get { return this.isBusyCatalog; }
            set
            {
                this.isBusyCatalog = value;
                OnPropertyChanged("IsBusyCatalog");
            }
        }

        public Command ShowSearchBarCommand { get; }
        public Command ShowCategoryPickerCommand { get; }
        public Command AllPrizesCommand { get; }
        public Command AddToWhistCommand { get; }
        public Command SearchCommand { get; }

        
        /// <summary>
        /// Builds the collections, wires the commands and starts loading. GetPrizes is async void,
        /// so FillKart runs as soon as GetPrizes reaches its first await, not after loading ends.
        /// </summary>
        public PrizesCatalogViewModel()
        {
            prizesService = DependencyService.Get<IPrizesService>();
            localDB = new LocalDataBase();
            // Replaces the instances made by the property initializers, so the collections bound
            // to the view are the ones made here.
            ListCategory = new RangeObservableCollection<PrizeCategoryRO>();
            ListContent = new System.Collections.ObjectModel.ObservableCollection<ClassificationPrize>();

            this.AddToWhistCommand = new Command<PrizeRO>(async p => await this.AddToWishListEvent(p));
            this.ShowSearchBarCommand = new Command(async () =>
            {
                // IsBusy stays true while the page is pushed, so a second tap during navigation is
                // ignored.
                if (IsBusy || !Ready)
                    return;
                IsBusy = true;
                var page = new PrizesPage();
                page.ShowSearch = true;
                await Shell.Current.Navigation.PushAsync(page);
                IsBusy= false;
            });
            this.ShowCategoryPickerCommand = new Command(async () =>
            {
                if (IsBusy || !Ready)
                    return;
                IsBusy = true;
                var page = new PrizesPage();
                page.ShowCategoryPicker = true;
                await Shell.Current.Navigation.PushAsync(page);
                IsBusy = false;
            });
            // Unlike the two commands above, this one does not set IsBusy, so fast repeated taps
            // are not blocked once Ready is true.
            this.AllPrizesCommand = new Command(async () =>
            {
                if (IsBusy || !Ready)
                    return;
                await Shell.Current.GoToAsync("PrizesPage");
            });
            // The text runs PrizesViewModel's search over the shared prize list that PrizesPage
            // shows; Init first loads that list once, as the page does.
            this.SearchCommand = new Command<string>(text =>
            {
                PrizesViewModel.Current.SearchText = text;
                PrizesViewModel.Current.Init();
                PrizesViewModel.Current.SearchCommand.Execute(text);
            });

            GetPrizes();
            Cart.Current.FillKart();
        }

        public void OnAppearing()
        {
        }

        private void GetPrizesCategories()
        {

        }

        /// <summary>
        /// Its steps run in a set order. Categories come first, through ClassifyPrize, then prizes,
        /// then the category list, then the sections that read the prize list, and last the
        /// wish-list prompt. ClassifyOffers and ClassifyOutstaging read PrizesHolder.Shared.Prizes,
        /// so they must run after it is filled.
        /// </summary>
        private async void GetPrizes()
        {
            IsBusyCatalog = true;
            ShowButton = false;

            ListCategory.Clear();

            await ClassifyPrize();
            // Prizes are fetched only when the shared holder is empty; Ready is set either way, so
            // an instance made after the holder was filled takes taps too.
            if (PrizesHolder.Shared.Prizes.Count == 0)
            {
                await PrizesHolder.Shared.SearchPrizes();
                PrizesHolder.Shared.SetWistList(WishHolder.Shared.GetWishList());
            }
            Ready = true;

            ListCategory.Add(new PrizeCategoryRO { Description = "Todos", Id = 0 }); ;

            PrizeCategorySelected = ListCategory[0];
            ListCategory.AddRange(PrizesHolder.Shared.PrizeCategories);

            ClassifyOffers();
            ClassifyOutstaging();
            ShowModalWishList();
        }

        /// <summary>
        /// Called by each classifier. Whichever of the four finishes last hides the spinner and
        /// shows the button again, because the season and most-redeemed classifiers are async void
        /// and may finish after the others.
        /// </summary>
        public void HideLoading()
        {
            if (OffersCalled && OutstagingCalled && SeassonCalled && MoreRedeemedCalled)
            {
                IsBusyCatalog = false;
                ShowButton = true;
            }
        }

        /// <summary>
        /// Only the category search is awaited. ClassifySeasson and ClassifyMoreRedeemed are async
        /// void, so this returns while their fetches may still be running.
        /// </summary>
        public async Task ClassifyPrize()
        {
            await PrizesHolder.Shared.SearchCategories();
            ClassifySeasson();
            ClassifyMoreRedeemed();
        }

        /// <summary>
        /// Featured prizes come from the already loaded list, so no fetch is needed. The section
        /// gets Order 0.
        /// </summary>
        private void ClassifyOutstaging()
        {
            List<PrizeRO> outstanding = PrizesHolder.Shared.Prizes.FindAll(it => it.OutstandingPrize);
            if (outstanding.Count > 0)
            {
                ClassificationPrize outstaging = new ClassificationPrize()
                {
                    Name = AppResources.FeaturesPrizes,
                    Prizes = new System.Collections.ObjectModel.ObservableCollection<PrizeRO>(outstanding.Take(SHOW_N_ELEMENTS)),
                    Order = 0
                };
                ListContent.Add(outstaging);
                // The list is re-sorted with ClassificationPrize.CompareTo after each add, because
                // sections arrive in no fixed order.
                ListContent.Sort((a, b) => a.CompareTo(b));

            }

            OutstagingCalled = true;
            HideLoading();
        }

        /// <summary>
        /// Fetches season prizes only when none are held, then marks them against the current wish
        /// list before building the section with Order 3.
        /// </summary>
        private async void ClassifySeasson()
        {
            if (PrizesHolder.Shared.PrizesSeasson.Count == 0)
            {
                await PrizesHolder.Shared.SearchPrizesSeasson();
            }
            PrizesHolder.Shared.SetWistPrizesSeassonList(WishHolder.Shared.GetWishList());
            List<PrizeRO> seasson = PrizesHolder.Shared.PrizesSeasson;
            if (seasson.Count > 0)
            {
                ClassificationPrize season = new ClassificationPrize()
                {
                    Name = AppResources.SeasonPrizes,
                    Prizes = new System.Collections.ObjectModel.ObservableCollection<PrizeRO>(seasson.Take(SHOW_N_ELEMENTS)),
                    Order = 3
                };
                
                ListContent.Add(season);
                ListContent.Sort((a, b) => a.CompareTo(b));
            }
           
            SeassonCalled = true;
            HideLoading();
        }

        /// <summary>
        /// Works the same way as the season section, for the most-redeemed prizes, and gets Order
        /// 1.
        /// </summary>
        private async void ClassifyMoreRedeemed()
        {
            if (PrizesHolder.Shared.PrizesRedeemed.Count == 0)
            {
                await PrizesHolder.Shared.SearchPrizesMoreRedeemed();
            }
            PrizesHolder.Shared.SetWistPrizesRedeemedList(WishHolder.Shared.GetWishList());
            List<PrizeRO> redeemed = PrizesHolder.Shared.PrizesRedeemed;
            if(redeemed.Count > 0)
            {
                ClassificationPrize moreRedeem = new ClassificationPrize
                {
                    Name = AppResources.MoreRedeem,                   
                    Prizes = new System.Collections.ObjectModel.ObservableCollection<PrizeRO>(redeemed.Take(SHOW_N_ELEMENTS)),                    
                    Order = 1
                    
                }; 
                ListContent.Add(moreRedeem);
                ListContent.Sort((a, b) => a.CompareTo(b));

            }
            MoreRedeemedCalled = true;
            HideLoading();
        }

        /// <summary>
        /// Offers are the loaded prizes with HasPromotion set, and the section gets Order 2.
        /// </summary>
        private void ClassifyOffers()
        {
            List<PrizeRO> offers = PrizesHolder.Shared.Prizes.FindAll(it => it.HasPromotion);
            if(offers.Count > 0 )
            {
                ClassificationPrize prizesOffers = new ClassificationPrize
                {
                    Name = "Ofertas",                    
                    Prizes = new System.Collections.ObjectModel.ObservableCollection<PrizeRO>(offers.Take(SHOW_N_ELEMENTS)),
                    Order = 2
                };                
                ListContent.Add(prizesOffers);
                ListContent.Sort((a, b) => a.CompareTo(b));

            }
            OffersCalled = true;
            HideLoading();
        }

        /// <summary>
        /// Opens ConfirmModalPage with a title, the configured error body and a close label. The
        /// interpolated bool becomes "True" in the query.
        /// </summary>
        private async void ShowError(string title)
        {
            var queryString =
               $"title={title}&body={Config.Shared.ErrorBody}&confirm=Cerrar&isError={true}";

            await Shell.Current.GoToAsync($"ConfirmModalPage?{queryString}");
        }

        /// <summary>
        /// Picks the wish-list prizes that exist in the loaded prize list, are not already in the
        /// cart and cost no more than the customer's points. For example, with wish ids 5 and 9 and
        /// prize 5 in the cart, only 9 is checked against the points.
        /// </summary>
        private async void ShowModalWishList()
        {
            
            List<PrizeWishListRO> WishList = WishHolder.Shared.GetWishList();
            List<PrizeRO> WishListPrize = new List<PrizeRO>();
            int i = 0;
            while (i < WishList.Count)
            {
                PrizeRO prize = PrizesHolder.Shared.Prizes.Find((PrizeRO it) => it.Id == WishList[i].Id);
                if (prize != null && Cart.Current.Items.Where((PrizeCart it) => it.Prize.Id == prize.Id).Count() == 0 && WishList[i].Points <= Models.Session.CustomerProfile.Instance.Points)
                {
                    WishListPrize.Add(PrizesHolder.Shared.Prizes.Find((PrizeRO it) => it.Id == WishList[i].Id));
                }
                i++;
            }
            if (WishListPrize.Count > 0)
            {
                var page = new WishListModalPage();
                (page.BindingContext as WishListModalViewModel).WishList.AddRange(WishListPrize);
                // Waits 300 ms before pushing the modal.
                await Task.Delay(300);
            await Shell.Current.Navigation.PushModalAsync(page, true);

            }
        }

        /// <summary>
        /// For a prize already in the wish list, a failed server update rewrites its local row; a
        /// new prize is stored locally first so it is part of the request, and removed again when
        /// the server rejects the update.
        /// </summary>
        private async Task AddToWishListEvent(PrizeRO prize)
        {
            if (prize.IsWishList)
            {
                if (!await UpdateWishlist(prize.Id))
                {
                    this.localDB.RemovePrizeToWishList(prize);
                    this.localDB.AddPrizeToWishList(prize);
                }

            }
            else
            {

                this.localDB.AddPrizeToWishList(prize);
                if (await UpdateWishlist())
                {
                    UserDialogs.Instance.Toast("Incentivo agregado a tu lista de deseos");
                    MyWishListViewModel.Changed = true;
                }
                else
                {
                    this.localDB.RemovePrizeToWishList(prize);
                }
            }


        }
        /// <summary>
        /// Sends every local wish-list row. The row whose Id equals id is marked Selected and the
        /// rest Active. With rows 4 and 7 and id 7, row 4 goes as Active and row 7 as Selected; the
        /// default id 0 marks all rows Active. The result is the service response's Success flag.
        /// </summary>
        private async Task<bool> UpdateWishlist(long id = 0)
        {
            List<Prize> request = new List<Prize>();
            
            foreach (var it in this.localDB.GetWishList())
            {                
                request.Add(new Prize { Id = it.Id, CatalogId = it.CatalogId, Code = it.Code, Status = it.Id == id ? WSEnum.WishListStatus.Selected : WSEnum.WishListStatus.Active });
            
            }


            return (await this.prizesService.UpdateWishlist(Models.Session.CustomerProfile.Instance.Id.ToString(), request)).Success;
        }

        /// <summary>
        /// Only empties ListContent; the list argument is not read.
        /// </summary>
        public void ApplyFilter(List<ClassificationPrize> list)
        {
            this.ListContent.Clear();
        }
    }
}
