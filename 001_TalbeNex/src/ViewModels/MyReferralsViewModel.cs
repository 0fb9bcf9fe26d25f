/*
 * Loads the customer's referrals page by page with a GetMLMInfoRQ request. Each lower-level
 * customer becomes a ReferralInfo whose name, status text, campaign code and date come from the
 * customer's dynamic fields. Results accumulate in the static ReferralComplete cache and the
 * static offset initLimit, which are shared by every instance. The constructor starts Init, which
 * requests a page only when the cache is empty and then shows the cache. ItemsTresholdReached
 * appends the next page, and Reload clears everything and fetches the first page again.
 */
using TalbeNex.Configuration;
using TalbeNex.Extension;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using Xamarin.Forms;

using System;
using System.Collections.Generic;
using System.Windows.Input;
using TalbeNex.Utility;
using System.Threading.Tasks;

namespace TalbeNex.ViewModels
{
    public class MyReferralsViewModel : BaseViewModel
    {
        #region variables

        /// <summary>
        /// Display row for one referral. Status and Code stay null when their field is absent, and
        /// Date stays DateTime.MinValue when the date field is absent or unparsable.
        /// </summary>
        public class ReferralInfo{
            public string Name { get; set; }
            public string Status { get; set; }
            public string Code { get; set; }
            public DateTime Date { get; set; }
        }
        /// <summary>
        /// Static so the pages already fetched survive a new instance; Init shows them without a
        /// new request.
        /// </summary>
        public static List<ReferralInfo> ReferralComplete { get; set; } = new List<ReferralInfo>();

        /// <summary>
        /// Offset of the next page. It advances by shift only after a successful response.
        /// </summary>
        public static int initLimit = 0;
        // Static like initLimit, so a new instance keeps loading the pages left.
        private static int _itemTreshold = -1;
        private bool noInfo = false;
        private bool isRefreshing = false;
        /// <summary>
        /// Rows requested per page, sent as RowCount and added to initLimit after each success.
        /// </summary>
        private int shift = 20;
        /// <summary>
        /// Maps the status field's numeric value to its display text; a value not listed here
        /// leaves the status empty.
        /// </summary>
        private readonly Dictionary<long, string> StatusName = new Dictionary<long, string>
        {
            {889, "Efectivo" },
            {890, "No Efectivo" },
            {891, "Pendiente" }
        };

        #endregion

        #region properties

        public ICommand ReloadCommand { get; }
        public ICommand ItemTresholdReachedCommand { get; }

        public RangeObservableCollection<ReferralInfo> ReferralList { get; set; } = new RangeObservableCollection<ReferralInfo>();


        public int ItemTreshold
        {
            get { return _itemTreshold; }
            set
            {
                _itemTreshold = value;
                OnPropertyChanged(nameof(ItemTreshold));
            }
        }

        public bool ShowNoInfo
        {
            get { return noInfo; }
            set
            {
                noInfo = value;
                OnPropertyChanged(nameof(ShowNoInfo));
            }
        }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                SetProperty(ref isRefreshing, value);
            }
        }

        #endregion

        public MyReferralsViewModel()
        {
            // Init is async void and not awaited, so the constructor carries on as soon as Init
            // first awaits, with IsBusy still true.
            Init();
            ReloadCommand = new Command(Reload);
            ItemTresholdReachedCommand = new Command(async () => await ItemsTresholdReached());
        }

        public async void Init()
        {
            IsBusy = true;

            if (ReferralComplete.Count == 0)
                await GetReferrals();

            // No Clear here: a new instance starts with an empty ReferralList, so the cache is
            // copied in once.
            ReferralList.AddRange(ReferralComplete);

            ShowNoInfo = ReferralList.Count == 0;
            IsBusy = false;
        }


        async Task<List<ReferralInfo>> GetReferrals(){

            if (initLimit == 0)
            {
                // The first page turns the threshold on with 1, undoing a -1 left by an earlier
                // full load.
                ItemTreshold = 1;
            }

            // The session token is read from LocalSave, and the pagination carries the shared
            // offset and page size.
            var resReferrals = await new GetMLMInfoRQ
            {
                Session = LocalSave.Get("Session"),
                Pagination = new Pagination
                {
                    InitLimit = initLimit,
                    RowCount = shift
                }
            }.Send();

            // A failed request leaves the offset and cache unchanged, so the next call retries the
            // same page.
            if (!resReferrals.Success)
            {
                return new List<ReferralInfo>();
            }

            initLimit += shift;


            // With RecordsTotal 25, the first page leaves initLimit at 20 and 25 < 20 fails. The
            // second page leaves it at 40, and 25 < 40 sets the threshold to -1.
            if (resReferrals.Pagination.RecordsTotal < initLimit)
            {
                ItemTreshold = -1;
            }

            var referralListNew = new List<ReferralInfo>();

            foreach (CustomerMLNInfo item in resReferrals.InferiorLevelCustomers)
            {
                // A null surname leaves the name followed by a single trailing space.
                ReferralInfo referral = new ReferralInfo {
                    Name = item.Name + " " + (item.Surname ?? ""),
                };

                // Field ids are strings, so the configured numeric ids are converted with ToString
                // before comparing.
                CustomerLoginDynamicFields statusDynamicValue = item.DynamicFields.Find(it => it.Id == Config.Shared.StatusReferredDynamicId.ToString());
                if(statusDynamicValue != null)
                {
                    // A non-numeric or unlisted value leaves the status empty.
                    referral.Status = long.TryParse(statusDynamicValue.Value, out long status) && StatusName.TryGetValue(status, out string name) ? name : null;
                }

                CustomerLoginDynamicFields codeDynamicValue = item.DynamicFields.Find(it => it.Id == Config.Shared.CampaignDynamicId.ToString());
                if (codeDynamicValue != null) {
                    // The campaign value gets a "C" prefix: a value of 12 is shown as "C12".
                    referral.Code = "C" + codeDynamicValue.Value;
                }

                CustomerLoginDynamicFields dateDynamicValue = item.DynamicFields.Find(it => it.Id == Config.Shared.DateDynamicId.ToString());
                if (dateDynamicValue != null)
                {
                    // The date must be exactly day/month/year. When parsing fails, the out value
                    // is default(DateTime), so Date ends up as DateTime.MinValue, the same as when
                    // the field is missing.
                    DateTime.TryParseExact(dateDynamicValue.Value, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime dateTime);
                    referral.Date = dateTime;
                }
                referralListNew.Add(referral);
            }

            ReferralComplete.AddRange(referralListNew);

            return referralListNew;
        }

        async void Reload()
        {

            // A load still running would append its page after the reset and move the offset again.
            if (IsBusy) { IsRefreshing = false; return; }
            IsBusy = true;

            //Limpiar la lista completa y volver a buscar la primera página
            initLimit = 0;
            ReferralComplete.Clear();
            ReferralList.Clear();
            // Cleared before the fetch so the refresh indicator closes while IsBusy covers the
            // load.
            IsRefreshing = false;

            await GetReferrals();

            ReferralList.AddRange(ReferralComplete);


            ShowNoInfo = ReferralList.Count == 0;
            IsBusy = false;
        }

        /// <summary>
        /// Appends only the next page to the list. It returns at once while another load holds
        /// IsBusy.
        /// </summary>
        async Task ItemsTresholdReached()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            ReferralList.AddRange(await GetReferrals());

            IsBusy = false;
        }
    }
}
