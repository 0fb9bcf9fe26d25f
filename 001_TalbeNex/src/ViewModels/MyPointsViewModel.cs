/*
 * Loads a user's point movements from IMovementsService in pages of SHIFT records and turns each
 * one into a Transaction for the list. The offset (initLimit), the threshold and the AcquiredTotal
 * cache are static, so every instance shares them. A new instance shows the cached rows and only
 * calls the service when the cache is empty. Reaching the threshold appends the next page, and
 * Reload clears everything and starts again from offset zero. IsBusy keeps the threshold load and
 * Reload from running while another load is in progress.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using TalbeNex.Extension;
using TalbeNex.Services;
using WSClient;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalbeNex.ViewModels
{
    public class MyPointsViewModel : BaseViewModel
    {
        /// <summary>
        /// Page size: each service call asks for SHIFT records starting at initLimit, and a
        /// successful call advances initLimit by the same amount.
        /// </summary>
        int SHIFT = 20;
        /// <summary>
        /// Zero means the next call fetches the first page, which also turns loading on again by
        /// setting the threshold to 1.
        /// </summary>
        public static int initLimit = 0;
        readonly IMovementsService movementsService;

        private bool noInfo;
        private bool isRefreshing;

        // Static like the offset and the cache, so a new instance keeps loading the pages left.
        static int _itemTreshold = -1;
        public ICommand ReloadCommand { get; }
        public ICommand ItemTresholdReachedCommand { get; }
        public int ItemTreshold
        {
            get => _itemTreshold;
            set
            {
                _itemTreshold = value;
                OnPropertyChanged("ItemTreshold");
            }
        }

        public bool ShowNoInfo
        {
            get { return noInfo; }
            set
            {
                noInfo = value;
                OnPropertyChanged("ShowNoInfo");
            }
        }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }

        public RangeObservableCollection<Transaction> AcquiredPoints { get; set; }
            = new RangeObservableCollection<Transaction>();

        /// <summary>
        /// Holds every page mapped so far, so InitView can rebuild the list without calling the
        /// service.
        /// </summary>
        public static List<Transaction> AcquiredTotal { get; set; }
            = new List<Transaction>();


        public MyPointsViewModel()
        {
            movementsService = DependencyService.Get<IMovementsService>();
            ReloadCommand = new Command(Reload);
            ItemTresholdReachedCommand = new Command(async () => await ItemsTresholdReached());
            InitView();
        }

        /// <summary>
        /// Fetches the first page only when the shared cache is empty; otherwise it redisplays the
        /// cached rows.
        /// </summary>
        private async void InitView()
        {
            IsBusy = true;
            if (AcquiredTotal.Count == 0)
            {
                await SearchMovements();
            }
            AcquiredPoints.Clear();
            AcquiredPoints.AddRange(AcquiredTotal);
            ShowNoInfo = AcquiredPoints.Count == 0;
            IsBusy = false;
        }

        /// <summary>
        /// Appends only the page just fetched, because AcquiredPoints already holds the earlier
        /// ones.
        /// </summary>
        async Task ItemsTresholdReached()
        {
            if (IsBusy) return;
            IsBusy = true;
            AcquiredPoints.AddRange(await CallService());
            IsBusy = false;
        }

        async void Reload()
        {
            // A load still running would append its page after the reset and move the offset again.
            if (IsBusy) { IsRefreshing = false; return; }
            IsBusy = true;
            // Resetting the offset makes CallService start at the first page and set the threshold
            // back to 1.
            initLimit = 0;
            AcquiredTotal.Clear();
            AcquiredPoints.Clear();
            IsRefreshing = false;
            await SearchMovements();
            AcquiredPoints.AddRange(AcquiredTotal);
            ShowNoInfo = AcquiredPoints.Count == 0;
            IsBusy = false;
        }

        /// <summary>
        /// The returned list is discarded; callers read the new rows from AcquiredTotal, which
        /// CallService has already extended.
        /// </summary>
        public async Task SearchMovements()
        {
            await CallService();
        }

        public async Task<List<Transaction>> CallService()
        {
            if (initLimit == 0)
            {
                ItemTreshold = 1;
            }
            var result = await movementsService.GetMovementsAccumulation(initLimit, SHIFT);
            // On a nonzero answer code, initLimit is left unchanged, so the next call requests the
            // same page again.
            if (result.AnswerCode != 0)
            {
                return new List<Transaction>();
            }
            initLimit += SHIFT;
            // Example with RecordsTotal 40: after the second call initLimit is 40, and 40 < 40 is
            // false, so a third call at offset 40 runs; that call moves initLimit to 60, and -1
            // then stops further threshold loads.
            if (result.Pagination.RecordsTotal < initLimit)
            {
                ItemTreshold = -1;
            }
            var listTransaction = new List<Transaction>();
            // Kinds 7 and 37 are dropped after the offset has advanced, so a page can add fewer
            // than SHIFT rows.
            foreach (var element in result.Movements.FindAll(it => it.Kind != 7 && it.Kind != 37))
            {
                var transaction = new Transaction()
                { Description = element.MovementDescription, Code = "C" + element.ForeignPeriodId, ChargedPoints = element.ChargedPoints, DischargedPoints = element.DischargedPoints, Date = element.DateTime, Note = element.Notes };
                listTransaction.Add(transaction);
            }
            AcquiredTotal.AddRange(listTransaction);
            return listTransaction;
        }

        public class Transaction
        {
            public string Description { get; set; }
            public double ChargedPoints { get; set; }
            public double DischargedPoints { get; set; }
            public DateTime Date { get; set; }
            public string Note { get; set; }
            public string Code { get; set; }
            public string Movement
            {
                get
                {
                    // Any positive ChargedPoints selects the accumulated label; otherwise
                    // DischargedPoints is shown. The #,##0 format rounds to a whole number with
                    // group separators.
                    if (ChargedPoints > 0) return $"Puntos acumulados: {ChargedPoints:#,##0}";
                    return $"Puntos descargados: {DischargedPoints:#,##0}";
                }
            }
        }
    }
}
