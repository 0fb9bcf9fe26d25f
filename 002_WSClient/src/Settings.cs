/*
 * Holds the endpoint, namespace and login values for the services as one shared instance. Init
 * stores the test flag and builds that instance. The constructor lets the field initializers run,
 * then overwrites the customer-area and terminal values through SetConfigPer and redirects three
 * URLs through OnServer. SetConfigCol and SetConfigEcu write the same seven fields for other
 * setups and can be called on Shared afterwards, but they do not pass their URLs through OnServer.
 */
namespace WSClient
{
	public class Settings
	{
		//------------------------- Customer Area WS -------------------------------//
		public string /* Urls */ CUSTOMER_AREA_URL = "https://test-loyalty.example/webservices/interfaces";
		public string /* Namespace */ CUSTOMER_AREA_NS = "http://GarrotorNET3_CustomerArea_01_66_00.Local";
		public string /* Kind key */ CustomerAreaKind = "3";
		public long CustomerAreaCampaignID = 523;

		//------------------------- Terminal de pruebas -------------------------------//
		public string /* Urls */ TERMINAL_URL = "https://test-loyalty.example/webservices/interfaces";
		/// <summary>
		/// Terminal envelopes bind the fid prefix to this namespace, and the reply parsers read
		/// answerCode in it.
		/// </summary>
		public string /* Namespace */ TERMINAL_AREA_NS = "http://GarrotorNET3_WS_01_62_00.Local";
		/// <summary>
		/// Namespace of nested data elements in terminal replies, such as category and customer
		/// fields; the categories envelope also binds fid1 to it.
		/// </summary>
		public string /* Namespace2 */ TERMINAL_AREA_NS2 = "http://GarrotorNET3_SW_01_62_00";
		public string TerminalSerialNumber = "4266";
		public string TerminalUserName = "<terminal-user-1>";
		public string TerminalPassword = "<terminal-password-1>";


		//------------------------- Back offices -------------------------------//
		public string /* Urls */ BACK_OFFICE_URL = "";
		public string /* Namespace */ BACK_OFFICE_NS = "";
		public string /* Namespace2 */ BACK_OFFICE_NS2 = "";
		public string /* Kind key */ BackOfficeKind = "";
		public string BackOfficeUsername = "";
		public string BackOfficePassword = "";
		public string AlianzasOperadorWS = "";
		public string AlianzasContrasenia = "";



		//------------------------- Alianzas Service -------------------------------//
		public static bool IsTest;
		public string ALIANZAS_URL = "https://alliances.example/apis/core/2_6/AlliancesWS.php";
		public string ALIANZAS_NS = "https://alliances.example/apis/core/2_6/AlliancesWS.php";
		/// <summary>
		/// Nothing in this class sets these two, so they stay 0 unless a caller assigns them.
		/// </summary>
		public int AlianzasIdCanal;
		public long AlianzasIdPrograma;
		// Constantes de Alianzas
		public long AlianzasIdUsuario = 54067;

		//------------------------- External Transfers Service -------------------------------//
		public string /* Urls */ EXTERNAL_TRANSFERS_URL = "";
		public string /* Namespace */ EXTERNAL_TRANSFERS_NS = "";
		public string /* Namespace2 */ EXTERNAL_TRANSFERS_NS2 = "";
		public string /* Kind key */ ExternalTransferKind = "";
		public string ExternalTransferUsername = "";
		public string ExternalTransferPassword = "";

		/// <summary>
		/// IsTest must already be set, since SetConfigPer reads it, and Init guarantees that order.
		/// For Init(true) the terminal serial number ends as 4247 and for Init(false) as 4266,
		/// replacing the initializer.
		/// </summary>
		private Settings ()
		{
			this.SetConfigPer ();
			CUSTOMER_AREA_URL = OnServer (CUSTOMER_AREA_URL);
			TERMINAL_URL = OnServer (TERMINAL_URL);
			ALIANZAS_URL = OnServer (ALIANZAS_URL);
		}

		/// <summary>
		/// With TALBENEX_SERVER set (e.g. http://127.0.0.1:5080), the address keeps its path and
		/// takes that scheme and host; unset, it stays as it is.
		/// </summary>
		public static string OnServer(string url)
		{
			string server = System.Environment.GetEnvironmentVariable ("TALBENEX_SERVER");
			return string.IsNullOrEmpty (server) ? url : server.TrimEnd ('/') + new System.Uri (url).PathAndQuery;
		}

		/// <summary>
		/// Call this before any request, because every request body and URL reads Settings.Shared,
		/// which stays null until this runs. Calling it again builds a fresh instance and discards
		/// changes made to the previous one.
		/// </summary>
		public static void Init(bool isTest)
		{
			IsTest = isTest;
			Settings.Shared = new Settings ();
		}
        public static Settings Shared {
            get;
            set;
        }

        /// <summary>
        /// The test and production branches here differ only in the two URLs.
        /// </summary>
        public void SetConfigCol()
		{
			if (Settings.IsTest) {
				//------------------------- Customer Area WS -------------------------------//
				this.CUSTOMER_AREA_URL = "https://test-loyalty.example/webservices/interfaces";
				this.CustomerAreaKind = "3";
				this.CustomerAreaCampaignID = 563;
				//------------------------- Terminal de pruebas -------------------------------//
				this.TERMINAL_URL = "https://test-loyalty.example/webservices/interfaces";
				this.TerminalSerialNumber = "4246";
				this.TerminalUserName = "<terminal-user-2>";
				this.TerminalPassword = "<terminal-password-2>";
			} else {
				//------------------------- Customer Area WS -------------------------------//
				this.CUSTOMER_AREA_URL = "https://loyalty.example/webservices/interfaces";
				this.CustomerAreaKind = "3";
				this.CustomerAreaCampaignID = 563;
				//------------------------- Terminal -------------------------------//
				this.TERMINAL_URL = "https://loyalty.example/webservices/interfaces";
				this.TerminalSerialNumber = "4246";
				this.TerminalUserName = "<terminal-user-2>";
				this.TerminalPassword = "<terminal-password-2>";
			}
		}

		/// <summary>
		/// Here the branches differ in the URLs, the serial number and the terminal login.
		/// </summary>
		public void SetConfigEcu()
		{
			if (Settings.IsTest) {
				//------------------------- Customer Area WS -------------------------------//
				this.CUSTOMER_AREA_URL = "https://test-loyalty.example/webservices/interfaces";
				this.CustomerAreaKind = "3";
				this.CustomerAreaCampaignID = 503;
				//------------------------- Terminal de pruebas -------------------------------//
				this.TERMINAL_URL = "https://test-loyalty.example/webservices/interfaces";
				this.TerminalSerialNumber = "4267";
				this.TerminalUserName = "<terminal-user-3>";
				this.TerminalPassword = "<terminal-password-3>";
			}else {
				//------------------------- Customer Area WS -------------------------------//
				this.CUSTOMER_AREA_URL = "https://loyalty.example/webservices/interfaces";
				this.CustomerAreaKind = "3";
				this.CustomerAreaCampaignID = 503;
				//------------------------- Terminal -------------------------------//
				this.TERMINAL_URL = "https://loyalty.example/webservices/interfaces";
				this.TerminalSerialNumber = "5030101";
				this.TerminalUserName = "<terminal-user-4>";
				this.TerminalPassword = "<terminal-password-4>";
			}
		}

			/// <summary>
			/// The constructor calls this. Its branches differ in the URLs and the serial number,
			/// and its campaign ID of 523 matches the initializer.
			/// </summary>
			public void SetConfigPer()
			{
				if (Settings.IsTest) {
					//------------------------- Customer Area WS -------------------------------//
					this.CUSTOMER_AREA_URL = "https://test-loyalty.example/webservices/interfaces";
					this.CustomerAreaKind = "3";
					this.CustomerAreaCampaignID = 523;
					//------------------------- Terminal de pruebas -------------------------------//
					this.TERMINAL_URL = "https://test-loyalty.example/webservices/interfaces";
					this.TerminalSerialNumber = "4247";
					this.TerminalUserName = "<terminal-user-1>";
					this.TerminalPassword = "<terminal-password-1>";
				}else {
					//------------------------- Customer Area WS -------------------------------//
					this.CUSTOMER_AREA_URL = "https://loyalty.example/webservices/interfaces";
					this.CustomerAreaKind = "3";
					this.CustomerAreaCampaignID = 523;
					//------------------------- Terminal -------------------------------//
					this.TERMINAL_URL = "https://loyalty.example/webservices/interfaces";
					this.TerminalSerialNumber = "4266";
					this.TerminalUserName = "<terminal-user-1>";
					this.TerminalPassword = "<terminal-password-1>";
				}
			}
		}
}
