/*
 * Holds the app-wide settings in one shared instance that Init creates; Shared stays null until
 * Init runs. The private constructor first loads every default through SetConfigPer. It then
 * passes the three server URLs through WSClient.Settings.OnServer, and two environment variables
 * may replace the login key and IV. All instance settings are public, writable fields.
 */
using WSClient.Model.Enum;
using Xamarin.Forms;

namespace TalbeNex.Configuration
{
    public class Config
    {
        /// <summary>
        /// Has a public setter, but because the constructor is private, only Init can build an
        /// instance; other code can only reassign an existing instance or null.
        /// </summary>
        public static Config Shared { get; set; }
        public static bool IsTest { get; set; }
        public bool UseApiLogin { get; } = true;
        public DeviceType DeviceType;

        /// <summary>
        /// Each call replaces Shared with a fresh instance, so a second Init discards any fields
        /// changed on the earlier one.
        /// </summary>
        public static void Init(bool isTest)
        {
            IsTest = isTest;
            Shared = new Config();
        }

        private Config()
        {
            // Must run first, because the next lines take the endpoint, CMS URL, server URL, key
            // and IV values it assigns as their inputs.
            SetConfigPer();
            LOGIN_SERVICE_ENDPOINT = WSClient.Settings.OnServer(LOGIN_SERVICE_ENDPOINT);
            CMS_URL = WSClient.Settings.OnServer(CMS_URL);
            UrlServer = WSClient.Settings.OnServer(UrlServer);
            // The ?? keeps the SetConfigPer value whenever GetEnvironmentVariable returns null
            // because the variable is unset.
            LOGIN_SERVICE_KEY = System.Environment.GetEnvironmentVariable("TALBENEX_LOGIN_KEY") ?? LOGIN_SERVICE_KEY;
            LOGIN_SERVICE_IV = System.Environment.GetEnvironmentVariable("TALBENEX_LOGIN_IV") ?? LOGIN_SERVICE_IV;
        }

        public string LOGIN_SERVICE_ENDPOINT;
        public string LOGIN_SERVICE_USERNAME;
        public string LOGIN_SERVICE_PASSWORD;
        public string LOGIN_SERVICE_KEY;
        public string LOGIN_SERVICE_IV;

        public string ErrorBody;

        public string UrlServer;
        public string OneSignalAppId;

        public int CAStatusInactive;
        public int CAStatusActive;
        public int CAStatusLocked;

        public int CAKindScores;
        public int CAKindText;
        public int CAKindUniqueOption;
        public int CAKindMultipleChoice;

        public long CACategoryGiftCard;
        public long CACategoryRecharge;

        public int ErrorUserAndPassword;
        public int ErrorConection;

        public int NumberAttemptsAllowed;

        public long SubRedId;
        public long OfficeSubRedId;

        public string EncryptionPassword;

        public string CardPrefix;

        public int LevelDynamicId;
        public int StatusReferredDynamicId;
        public int CampaignDynamicId;
        public int DateDynamicId;

        public string CMS_URL;
        public string CMS_PASSWORD;
        public string CMS_USERNAME;

        public string MenuLateral;
        public string MenuHome;
        public string TermsID;
        public string TermsIDAlianzas;
        public string TermsIDStars;

        public string URL_JOIN;

        public string CultureInfo;
        public string AppStoreURL;
        public string PlayStoreURL;

        /// <summary>
        /// It is public, so it can run again after construction. Doing so resets every field it
        /// assigns, returning the three URLs to their raw values and the key and IV to defaults,
        /// which undoes the constructor's later steps.
        /// </summary>
        public void SetConfigPer()
        {
            // Only iOS maps to DeviceType.IOS; every other runtime platform falls to ANDROID.
            DeviceType = Device.RuntimePlatform == Device.iOS ? DeviceType.IOS : DeviceType.ANDROID;

            LOGIN_SERVICE_ENDPOINT = "https://login.example/pe/app/apiauth/apiauth.php";
            LOGIN_SERVICE_USERNAME = "YOUR_LOGIN_SERVICE_USERNAME";
            LOGIN_SERVICE_PASSWORD = "YOUR_LOGIN_SERVICE_PASSWORD";
            LOGIN_SERVICE_KEY = "YOUR_LOGIN_SERVICE_KEY";
            LOGIN_SERVICE_IV = "YOUR_LOGIN_SERVICE_IV";

            ErrorBody = "Para mayor información llama al 0800 00000";

            UrlServer = "https://api.example/";
            OneSignalAppId = "YOUR_ONESIGNAL_APP_ID";

            CAStatusInactive = 0;
            CAStatusActive = 1;
            CAStatusLocked = 5;

            CAKindScores = 1;
            CAKindText = 2;
            CAKindUniqueOption = 3;
            CAKindMultipleChoice = 4;

            CACategoryGiftCard = 412L;
            CACategoryRecharge = 532L;

            ErrorUserAndPassword = 95;
            ErrorConection = 1111;

            NumberAttemptsAllowed = 3;

            SubRedId = 38124L;
            OfficeSubRedId = 37084L;

            EncryptionPassword = "YOUR_ENCRYPTION_PASSWORD";

            CardPrefix = "7";

            LevelDynamicId = 790;
            StatusReferredDynamicId = 428;
            CampaignDynamicId = 426;
            DateDynamicId = 427;

            CMS_URL = "https://cms.example/acms/api/";
            CMS_PASSWORD = "YOUR_CMS_PASSWORD";
            CMS_USERNAME = "YOUR_CMS_USERNAME";

            MenuLateral = "";
            MenuHome = "";
            TermsID = "28";

            URL_JOIN = "https://join.example";

            CultureInfo = "es-PE";
            AppStoreURL = "https://apps.apple.com/us/app/example-app/id0000000000";
            PlayStoreURL = "https://play.google.com/store/apps/details?id=com.example.app";
        }
    }
}
