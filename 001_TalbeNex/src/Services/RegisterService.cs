/*
 * Runs the back-office registration steps: sending a mobile verification code, checking that code,
 * and updating the customer's profile and credentials. Each method gets a new back-office token
 * first, so none of them depends on a stored customer session. UpdateProfile chains two requests
 * and stops after the first one if it fails.
 */
using System;
using System.Threading.Tasks;
using TalbeNex.Models;
using WSClient.Model;

namespace TalbeNex.Services
{
    public class RegisterService : IRegisterService
    { 
        readonly ISessionService sessionService;

        public RegisterService()
        {
            sessionService = Xamarin.Forms.DependencyService.Get<ISessionService>();
        }



        //WSClient.BackOffice.Request.GenVerifyCodeByCustomerRQ, WSClient.BackOffice.Response.GenVerifyCodeByCustomerRP.SP_MOB_E_CUST_GEN_PHON_MOB_ALERT
        async public Task<WSClient.Response> VerifyMobileUpdate(long customerID, string phone)
        {
            // The verification code is requested for the given customer id and mobile number
            // together.
            var sessionID = await sessionService.BackOfficeToken();
            var request = new WSClient.BackOffice.Request.GenVerifyCodeByCustomerRQ()
            {
                SessionID = sessionID,
                CustomerID = customerID,
                Mobile = phone
            };
            return await request.Send();
        }

        //WSClient.BackOffice.Request.VerifyCodeByCustomerRQ, WSClient.BackOffice.Response.VerifyCodeByCustomerRP.SP_MOB_E_CUST_VER_CODE_BY_CST
        async public Task<WSClient.Response> VerifyCodeByCustomer(CustomerTerminal customer, string code)
        {
            var sessionID = await sessionService.BackOfficeToken();
            // Only the Id is read from the CustomerTerminal object.
            var request = new WSClient.BackOffice.Request.VerifyCodeByCustomerRQ()
            {
                SessionID = sessionID,
                VerificationCode = code,
                CustomerID = customer.Id
            };

            return await request.Send();
        }


        //WSClient.BackOffice.Request.ModifyCustomerRQ, WSClient.BackOffice.Response.ModifyCustomerRP.SP_MOB_E_CUSTO_MODI_CUST_BY
        //WSClient.BackOffice.Request.ModifyUsernameAndPasswordRQ, WSClient.BackOffice.Response.ModifyUsernameAndPasswordRP.SP_MOB_E_CUST_MO_USR_AND_PWD_BY
        async public Task<WSClient.Response> UpdateProfile(CustomerTerminal customer, string password)
        {
            // One token serves both requests below.
            var sessionID = await sessionService.BackOfficeToken();
            var request = new WSClient.BackOffice.Request.ModifyCustomerRQ()
            {
                SessionID = sessionID,
                Customer = customer
            };

            WSClient.Response result = await request.Send();

            // The credential change runs only if the profile update succeeded. In that case the
            // second response is returned; otherwise the first one is. The username is taken from
            // customer.PersonalInfo.IdentityCard, so PersonalInfo must be non-null when this
            // branch runs.
            if (result.Success)
            {
                var requestPass = new WSClient.BackOffice.Request.ModifyUsernameAndPasswordRQ()
                {
                    SessionID = sessionID,
                    CustomerId = customer.Id,
                    Username = customer.PersonalInfo.IdentityCard,
                    Password = password
                };

                result = await requestPass.Send();
            }

            return result;
        }
    }
}
