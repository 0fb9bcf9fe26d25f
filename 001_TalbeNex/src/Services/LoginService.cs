/*
 * Handles customer sign-in, password recovery, banner and policy lookups, push player registration
 * and an HTTP login with encrypted credentials. Login is the step that writes the "Session" key.
 * GetWishList, SendPlayerID and the customer-area calls in the other services read that key, so
 * Login must succeed before they are used. Recovery and password-change calls fetch their own
 * customer-area session instead. Terminal and Alianzas calls get their own session or token from
 * the session service.
 */
using System;
using System.Threading.Tasks;
using TalbeNex.Configuration;
using TalbeNex.Models;
using TalbeNex.Models.Rest;
using TalbeNex.Rest;
using TalbeNex.Utility;
using Newtonsoft.Json.Linq;
using WSClient;
using Response = WSClient.Response;

namespace TalbeNex.Services
{
    public class LoginService : ILoginService
    {
        readonly ISessionService sessionService;

        public LoginService()
        {
            sessionService = Xamarin.Forms.DependencyService.Get<ISessionService>();
        }


        #region CustomerArea

        //WSClient.CustomerArea.Request.LoginRQ, WSClient.CustomerArea.Response.LoginRP.SP_MOB_E_CUST_LOGIN
        public async Task<WSClient.CustomerArea.Response.LoginRP> Login(string numberClient, string password)
        {
            // A fresh customer-area session is requested before logging in, and it is kept only if
            // the server accepts the credentials.
            string session = await sessionService.CustomerAreaSession();

            var request = new WSClient.CustomerArea.Request.LoginRQ()
            {
                Session = session,
                Username = numberClient,
                Password = password,
                DeviceType = Config.Shared.DeviceType
            };

            WSClient.CustomerArea.Response.LoginRP response = await request.Send();

            if (response.Success)
            {
                // Storing the session here is what lets later calls that read "Session" work. On
                // failure, any previously stored value is left as it was.
                LocalSave.Set("Session", session);
            }

            return response;
        }

        //WSClient.Terminal.Request.GetInfoRQ, WSClient.Terminal.Response.GetInfoRP.SP_MOB_E_TERM_GET_INFO
        public async Task<WSClient.Terminal.Response.GetInfoRP> SearchCustomer(string numberClient)
        {
            // Looks a customer up by card number through a terminal session opened for this call
            // only.
            var sessionID = await sessionService.TerminalSessionID();
            var request = new WSClient.Terminal.Request.GetInfoRQ()
            {
                SessionID = sessionID,
                Card = numberClient,
            };

            return await request.Send();

        }
      

        //WSClient.CustomerArea.Request.GenerateRecoveryCodeRQ, WSClient.CustomerArea.Request.ReSendRecoveryCodeToEmailRQ, WSClient.CustomerArea.Response.GenerateRecoveryCodeRP, WSClient.CustomerArea.Response.ReSendRecoveryCodeToEmailRP.SP_MOB_E_CUST_GENER_ADD_RECOV_CODE
        public async Task<WSClient.Response> SendRecoverCode(int status, string phone)
        {
            string session = await sessionService.CustomerAreaSession();

            // The status picks the request. A status equal to the configured locked value re-sends
            // the existing recovery code, and any other status generates a new one. Both requests
            // carry only the session and the mobile number.
            if (status == Config.Shared.CAStatusLocked)
            {
                //This enviroment is locked because client forget the password 3 times
                var request = new WSClient.CustomerArea.Request.ReSendRecoveryCodeToEmailRQ()
                {
                    Session = session,
                    Mobile = phone
                };

                return await request.Send();
            }
            else
            {
                //This evironment gererate the recovery code because the customer was created manual or the customer not has a correct email
                var request = new WSClient.CustomerArea.Request.GenerateRecoveryCodeRQ()
                {
                    Session = session,
                    Mobile = phone
                };

                return await request.Send();
            }

        }

        //WSClient.CustomerArea.Request.ChangePasswordByRecoveryRQ, WSClient.CustomerArea.Response.ChangePasswordByRecoveryRP.SP_MOB_E_CUST_CHANGE_PWD_BY_RECOVERY
        public async Task<WSClient.Response> ChangePassword(string phone, string code, string password)
        {
            // Uses a freshly opened customer-area session rather than the stored one, so it does
            // not depend on a prior Login.
            string session = await sessionService.CustomerAreaSession();
            var request = new WSClient.CustomerArea.Request.ChangePasswordByRecoveryRQ()
            {
                Session = session,
                Mobile = phone,
                VerificationCode = code,
                NewPassword = password,
            };

            return await request.Send();
        }

        //WSClient.Alianzas.Request.RegresaBannersRQ, WSClient.Alianzas.Response.RegresaBannersRP.SP_MOB_E_GET_MAIN_BANNERS
        public async Task<WSClient.Alianzas.Response.RegresaBannersRP> GetBanners()
        {
            // Each banner request gets a new Alianzas token first. The device type enum is cast to
            // its integer value for IdDispositivo.
            var token = await sessionService.AlianzasToken();
            var request = new WSClient.Alianzas.Request.RegresaBannersRQ()
            {
                Token = token,
                IdDispositivo = (int)Config.Shared.DeviceType,
            };

            return await request.Send();
        }

        public async Task<WSClient.CustomerArea.Response.GetWishlistRP> GetWishList()
        {
            var request = new WSClient.CustomerArea.Request.GetWishlistRQ()
            {
                Session = Utility.LocalSave.Get("Session")
            };

            return await request.Send();
        }

        //lo mismo que sessionService.AlianzasToken()
        public async Task<WSClient.Alianzas.response.LoginWSRP> GetPolicy()
        {
            // Sends the same request as the session service's AlianzasToken, but returns the whole
            // response instead of only its token.
            var request = new WSClient.Alianzas.request.LoginWSRQ
            {
                IdDispositivo = (int)Config.Shared.DeviceType,
            };

            return await request.Send();
        }

        /// <summary>
        /// Registers the push player ID for the stored session. Any RuntimePlatform value other
        /// than "iOS" is reported as Android. Being async void, callers cannot await it.
        /// </summary>
        public async void SendPlayerID(string username, string playerID)
        {
            var request = new WSClient.CustomerArea.Request.SendPlayerIdRQ()
            {
                Session = Utility.LocalSave.Get("Session"),
                PlayerId = playerID,
                DeviceType = Xamarin.Forms.Device.RuntimePlatform == "iOS" ? WSClient.Model.Enum.DeviceType.IOS : WSClient.Model.Enum.DeviceType.ANDROID,
                Status = 1

            };

            var sendedSuccess = await request.Send();

            // An answer code of 0 counts as sent. The flag key is "SendedPlayerID" followed by the
            // username, so user "abc" gets "SendedPlayerIDabc" set to "1".
            if (sendedSuccess.AnswerCode == 0)
            {
                LocalSave.Set("SendedPlayerID" + username, "1");
            }

        }
        #endregion

        #region New API

        public bool LoginAPI(string numberClient, string password)
        {
   

            // Runs synchronously, unlike the other methods in this class.
            HttpHelper<LoginRP> http = new HttpHelper<LoginRP>();

            //Encrypt
            string encryptedNumberClient = EncryptionAES256.Encrypt(numberClient, Config.Shared.LOGIN_SERVICE_KEY, Config.Shared.LOGIN_SERVICE_IV);
            // Both values are encrypted with the same configured key and IV and then placed in the
            // request dictionary under userIdDisplay and userIdPass.
            string encryptedPassword = EncryptionAES256.Encrypt(password, Config.Shared.LOGIN_SERVICE_KEY, Config.Shared.LOGIN_SERVICE_IV);

            var request = new System.Collections.Generic.Dictionary<string, string>
            {
                { "userIdDisplay", encryptedNumberClient },
                { "userIdPass",encryptedPassword }
            };

            var result = http.GetRestServiceData(request);

            // Returns true whenever the result's Success is non-null, whatever that value is.
            if (result.Success != null) return true;
            else return false;
        }

        #endregion
    }
}
