using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TalbeNex.Models;
using System.Threading.Tasks;
using TalbeNex.Extension;
using TalbeNex.ViewModels;
using TalbeNex.Utility;
using TalbeNex.Services;
using Xamarin.Forms;
using Acr.UserDialogs;
using WSClient.Model;

namespace TalbeNex.ViewModels
{
    public class PrizesViewModel : BaseViewModel
    {
        /// <summary>
        /// Filter keys shared through the static StaticFilter. PrizeType is matched against fixed
        /// strings. Order and OrderPoints take "asc" or "desc", and null means that key is not
        /// sorted.
        /// </summary>
        public class Filter
        {
            public string PrizeType { get; set; }
            public string Order { get; set; }
            public string OrderPoints { get; set; }

        }
        
        /// <summary>
        /// Single instance; the constructor is private, so all screens share this one state.
        /// </summary>
        public static PrizesViewModel Current { get; } = new PrizesViewModel();
        public List<PrizeCategoryRO> PrizeCategoryList { get; set; } = new List<PrizeCategoryRO>();
        public RangeObservableCollection<PrizeRO> PrizeList { get; set; } = new RangeObservableCollection<PrizeRO>();
        public static Filter StaticFilter { get; set; } = new Filter();
        private PrizeCategoryRO prizeCategorySelected;

        private string searchText;
        private bool showNoInfo;
        public PrizeCategoryRO PrizeCategorySelected
        {
            get { return this.prizeCategorySelected; }
            set
            {
                this.prizeCategorySelected = value;
                OnPropertyChanged("PrizeCategorySelected");
                // Every change of category refilters the shared prize list at once, using the
                // current SearchText and StaticFilter.
                ApplyFilter(PrizesHolder.Shared.Prizes);
            }
        }

        public string SearchText
        {
            get { return this.searchText; }
            set
            {
                this.searchText = value;
                OnPropertyChanged("SearchText");
            }
        }

        public bool ShowNoInfo
        {
            get => showNoInfo;
            set
            {
                showNoInfo = value;
                OnPropertyChanged("ShowNoInfo");
            }
        }

        
        private readonly LocalDataBase localDB;
        private readonly IPrizesService prizesService;

        private bool visibleSearchBar;

        public bool VisibleSearchBar
        {
            get => visibleSearchBar;
            set => SetProperty(ref visibleSearchBar, value);
        }

        public Command ShowSearchBarCommand { get; }
        public Command SearchCommand { get; }
        public Command ThresholdReachedCommand { get; }
        public Command AddToWhistCommand { get; }

        
        private PrizesViewModel()
        {
            this.prizesService = DependencyService.Get<IPrizesService>();

            this.localDB = new LocalDataBase();
            
            this.AddToWhistCommand = new Command<PrizeRO>(async p => await this.AddToWishListEvent(p));

            // Alert Showed when success
            Application.Current.Resources.TryGetValue("Secondary", out object color);
            ToastConfig.DefaultBackgroundColor = (System.Drawing.Color)(Color)color;

            // Only toggles visibility; searching is a separate command.
            this.ShowSearchBarCommand = new Command(() => { this.VisibleSearchBar = !VisibleSearchBar; });
            // The command parameter is ignored; the filter uses the SearchText already set.
            this.SearchCommand = new Command(_ => this.ApplyFilter(PrizesHolder.Shared.Prizes));
        }

        /// <summary>
        /// Loads only while PrizeList is empty, so a last filter that matched nothing also leads to
        /// a reload on the next call.
        /// </summary>
        public void Init()
        {
            if (PrizeList.Count > 0) return;
            GetPrizes();
        }

        private async void GetPrizes()
        {
            IsBusy = true;

            if (PrizesHolder.Shared.Prizes.Count == 0)
            {
                await PrizesHolder.Shared.SearchPrizes();
            }
            // Points ascending is set before the category is selected, because that selection runs
            // the first filter.
            StaticFilter.OrderPoints = "asc";
            PrizeCategoryList.Clear();
            PrizeCategoryList.Add(new PrizeCategoryRO { Description = "Todos", Id = 0 });

            PrizeCategorySelected = PrizeCategoryList[0];
            PrizeCategoryList[0].Selected = true;
            PrizeCategoryList.AddRange(PrizesHolder.Shared.PrizeCategories);

            IsBusy = false;
        }

        /// <summary>
        /// A prize already wished is resent as Selected, and a failed send rewrites its local row.
        /// A new prize is saved locally before the sync so it is part of the request, and it is
        /// dropped again if the server rejects it.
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

        private async Task<bool> UpdateWishlist(long id = 0)
        {
            List<Prize> request = new List<Prize>();
            foreach (var it in this.localDB.GetWishList())
            {
                request.Add(new Prize { Id = it.Id, CatalogId = it.CatalogId, Code = it.Code, Status = it.Id == id ? WSEnum.WishListStatus.Selected : WSEnum.WishListStatus.Active });

            }

            return (await this.prizesService.UpdateWishlist(Models.Session.CustomerProfile.Instance.Id.ToString(), request)).Success;
        }

        public void ApplyFilter(List<PrizeRO> list, bool cleanText = false)
        {
            if(cleanText)
            {
                this.SearchText = null;
            }
            if (this.SearchText != null)
            {
                // Every space-separated term must appear in the name, compared in upper case. "tv
                // sony" keeps "Sony TV 40" but not "TV LG". Double spaces give empty terms, which
                // match any name.
                list = list.FindAll(it =>
                {
                    var search = true;

                    var searchTerms = this.SearchText.Split(' ');
                    foreach (var term in searchTerms)
                    {
                        search &= it.Name.ToUpper().Contains(term.ToUpper());
                    }

                    return search;
                });
            }

            if (this.PrizeCategorySelected != null && this.PrizeCategorySelected.Id != 0)
            {
                // A category matches prizes in it and prizes whose category has it as IdFather, so
                // choosing a parent also takes in its direct children.
                list = list.FindAll(it => it.Category != null && (it.Category.Id == this.PrizeCategorySelected.Id || it.Category.IdFather == this.PrizeCategorySelected.Id));
            }

            // Each PrizeType value turns on one test, and "redemed" checks whether the prize is in
            // the held most-redeemed list. Any other value, including null, keeps every prize.
            List<PrizeRO> filterList = list.FindAll(it =>
                 (StaticFilter.PrizeType == "outstandind" ? it.OutstandingPrize : true) &&
                 (StaticFilter.PrizeType == "redemed" ? PrizesHolder.Shared.PrizesRedeemed.Find(redeemed => redeemed.Id == it.Id) != null : true) &&
                 (StaticFilter.PrizeType == "offers" ? it.HasPromotion : true) &&
                 (StaticFilter.PrizeType == "season" ? it.Seasson : true)
                );
            // With both orders set, points decide first and the name only breaks ties; both this
            // branch and the single-key branch compare PointsTotal.
            if (StaticFilter.Order != null && StaticFilter.OrderPoints != null)
            {
                filterList.Sort((a, b) =>
                {

                    // Example with points ascending and name descending: A(100), B(50) and C(100)
                    // sort to B, C, A.
                    var res = (StaticFilter.OrderPoints == "asc") ? a.PointsTotal.CompareTo(b.PointsTotal) : b.PointsTotal.CompareTo(a.PointsTotal);
                    if (res == 0)
                    {
                        return (StaticFilter.Order == "asc") ? a.Name.CompareTo(b.Name) : b.Name.CompareTo(a.Name);
                    }

                    return res;
                });
            }
            else
            {
                // At most one key is set here, so at most one of the sorts below runs.
                if (StaticFilter.Order != null)
                {
                    if (StaticFilter.Order == "asc")
                    {
                        filterList.Sort((a, b) => a.Name.CompareTo(b.Name));
                    }
                    else if(StaticFilter.Order == "desc")
                    {
                        filterList.Sort((a, b) => b.Name.CompareTo(a.Name));
                    }
                }
                if (StaticFilter.OrderPoints != null)
                {
                    if (StaticFilter.OrderPoints == "asc")
                    {
                        filterList.Sort((a, b) => a.PointsTotal.CompareTo(b.PointsTotal));
                    }
                    else if (StaticFilter.OrderPoints == "desc")
                    {
                        filterList.Sort((a, b) => b.PointsTotal.CompareTo(a.PointsTotal));
                    }
                }
            }
            PrizeList.Clear();
            PrizeList.AddRange(filterList);

            // Tells the view to show its empty state when no prize passes the filters.
            ShowNoInfo = PrizeList.Count == 0;

        }
    }
}
