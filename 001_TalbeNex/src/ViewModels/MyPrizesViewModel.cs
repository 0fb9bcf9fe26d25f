/*
 * Pages through the customer's exchanged prizes from the exchange service and turns every prize
 * inside each exchange code into one display row. The rows collect in the static PrizesComplete
 * cache and are shown through the bindable Prizes collection. Init fetches the first page only
 * when the cache is empty and then shows the whole cache. ItemsTresholdReached appends the next
 * page, and Reload empties the cache and fetches the first page again. The cache, the offset
 * initLimit and the threshold are static, so every instance and every path through GetPrizes
 * advances the same offset.
 */
using FFImageLoading.Forms;
using TalbeNex.Configuration;
using TalbeNex.Extension;
using TalbeNex.Models;
using TalbeNex.Services;
using WSClient.CustomerArea.Response;
using Xamarin.Forms;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TalbeNex.ViewModels
{
    public class MyPrizesViewModel : BaseViewModel
    {
        #region properties

        public RangeObservableCollection<PrizeExchange> Prizes { get; set; } = new RangeObservableCollection<PrizeExchange>();
        private readonly IExchangeService exchangeService;
        private bool isRefreshing= false;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                SetProperty(ref isRefreshing, value);
            }
        }

        private bool noInfo = false;
        public bool ShowNoInfo
        {
            get { return noInfo; }
            set
            {
                noInfo = value;
                OnPropertyChanged(nameof(ShowNoInfo));
            }
        }

        /// <summary>
        /// Static like the cache, so a new instance keeps the paging state. It is set to -1 once
        /// the service reports that no records remain.
        /// </summary>
        private static int _itemTreshold = -1;
        public int ItemTreshold
        {
            get { return _itemTreshold; }
            set
            {
                _itemTreshold = value;
                OnPropertyChanged(nameof(ItemTreshold));
            }
        }

        #endregion

        #region variables
        /// <summary>
        /// Static, so the fetched prizes, the paging offset and the threshold survive new instances
        /// of this view model; Init only calls the service when this list is empty.
        /// </summary>
        public static List<PrizeExchange> PrizesComplete { get; set; } = new List<PrizeExchange>();

        /// <summary>
        /// Offset of the next page to request. It grows by shift only after a successful page and
        /// returns to 0 only in Reload.
        /// </summary>
        public static int initLimit = 0;

        // shift de registros por cada consulta
        private int shift = 20;

        #endregion

        #region Command

        public ICommand ReloadCommand { get; }
        public ICommand ItemTresholdReachedCommand { get; }

        #endregion

        public MyPrizesViewModel()
        {
            exchangeService = DependencyService.Get<IExchangeService>();
            ReloadCommand = new Command(Reload);
            ItemTresholdReachedCommand = new Command(async () => await ItemsTresholdReached());
        }

        /// <summary>
        /// When the cache already holds pages from an earlier visit, no service call is made and
        /// the cached rows are shown again.
        /// </summary>
        public async Task Init()
        {
            IsBusy = true;

            if (PrizesComplete.Count == 0)
                await GetPrizes();

            // Clearing first keeps a repeated Init on the same instance from listing the cache
            // twice.
            Prizes.Clear();
            Prizes.AddRange(PrizesComplete);

            ShowNoInfo = Prizes.Count == 0;
            IsBusy = false;
        }

        async Task<List<PrizeExchange>> GetPrizes()
        {
            // The first page turns the threshold back on with the page size (20), undoing a -1
            // left by an earlier full load.
            if (initLimit == 0)
            {
                ItemTreshold = shift;
            }

            //Prizes obtenidos desde el ws
            GetExchangeCodesRP resPizes = await exchangeService.GetExchangeCodes(initLimit, shift);

            // On failure the offset and cache stay as they were, so the next call asks for the
            // same page again.
            if (!resPizes.Success)
            {
                return new List<PrizeExchange>();
            }

            initLimit += shift;


            // With RecordsTotal 45, the pages fetched at offsets 0, 20 and 40 leave initLimit at
            // 60, and 45 < 60 turns paging off. With a total of 40, the check after the second
            // page compares 40 < 40, which fails, so one more request at offset 40 runs before the
            // threshold becomes -1.
            if (resPizes.Pagination.RecordsTotal < initLimit)
            {
                ItemTreshold = -1;
            }

            // Each exchange code can yield several rows, one per prize, and every row carries the
            // code. A missing tracking record is replaced by "Sin Especificar" for both company
            // and number.
            List<PrizeExchange> prizesNew = new List<PrizeExchange>();
            foreach (var item in resPizes.ExchangeCodeList)
            {
                foreach (var it in item.PrizeList)
                {
                    prizesNew.Add(new PrizeExchange
                    {
                        Name = it.Name,
                        Points = it.Points,
                        Quantity = it.Quantity,
                        Code = item.Code,
                        PathImage = Config.Shared.UrlServer + it.Prize.PathImage,
                        ExchangeDate = it.ExchangeDate,
                        DeliverDate = it.DeliverDate,
                        TrackingSend = it.TrackingSend ?? new WSClient.Model.TrackingSend
                        {
                            SendingCompany = "Sin Especificar",
                            TrackingNumber = "Sin Especificar"
                        }
                    });
                }
            }
            // Only the new rows are returned, but they are also kept in the cache so that a later
            // Init shows every page loaded so far.
            PrizesComplete.AddRange(prizesNew);
            return prizesNew;
        }

        /// <summary>
        /// IsRefreshing is cleared before the fetch, so the pull-to-refresh indicator closes at
        /// once while IsBusy covers the load.
        /// </summary>
        async void Reload()
        {
            IsBusy = true;
            initLimit = 0;
            PrizesComplete.Clear();
            Prizes.Clear();
            IsRefreshing = false;

            await GetPrizes();

            Prizes.AddRange(PrizesComplete);

            ShowNoInfo = Prizes.Count == 0;
            IsBusy = false;
        }

        async Task ItemsTresholdReached()
        {
            // Threshold events that arrive during a load are dropped, so the same offset is not
            // requested twice at once.
            if (IsBusy)
                return;

            IsBusy = true;

            // Prizes already holds the earlier pages, so only the page just fetched is appended.
            Prizes.AddRange(await GetPrizes());

            IsBusy = false;
        }
      }
}
