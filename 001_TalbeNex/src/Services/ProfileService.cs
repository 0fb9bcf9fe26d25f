/*
 * Reads the logged-in customer's profile, changes the password and updates email and contact
 * details. Each method wraps the session stored at login in a customer-area request and returns
 * the awaited response.
 */
using System;
using System.Threading.Tasks;
using TalbeNex.Utility;

namespace TalbeNex.Services
{
    public class ProfileService : IProfileService
    {
        readonly ISessionService sessionService;

        public ProfileService()
        {
            sessionService = Xamarin.Forms.DependencyService.Get<ISessionService>();
        }

        //WSClient.CustomerArea.Request.GetCustomerRQ, WSClient.CustomerArea.Response.GetCustomerRP.SP_MOB_E_CUST_GET_CUSTOMERS
        public async Task<WSClient.CustomerArea.Response.GetCustomerRP> GetCustomer()
        {
            // Only the stored session identifies the customer; no id is passed.
            var request = new WSClient.CustomerArea.Request.GetCustomerRQ()
            {
                Session = Utility.LocalSave.Get("Session")
            };
            return await request.Send();
        }

        //WSClient.CustomerArea.Request.ChangePasswordRQ, WSClient.CustomerArea.Response.ChangePasswordRP.SP_MOB_E_CUST_CHANGE_PASSWORD
        public async Task<WSClient.CustomerArea.Response.ChangePasswordRP> ChangePassword(string password)
        {
            // Only the new password is sent with the session, not the current one.
            var request = new WSClient.CustomerArea.Request.ChangePasswordRQ()
            {
                Session = Utility.LocalSave.Get("Session"),
                Password = password
            };
            return await request.Send();
        }

        //WSClient.CustomerArea.Request.ModifyCustomerRQ, WSClient.CustomerArea.Response.ModifyCustomerRP.SP_MOB_E_CUST_MO_CUST_EMAI_CONT_INFO
        public async Task<WSClient.CustomerArea.Response.ModifyCustomerRP> ModifyEmailContactInfo(WSClient.Model.Customer customer)
        {
            // The whole customer object is sent as given.
            var request = new WSClient.CustomerArea.Request.ModifyCustomerRQ()
            {
                Session = Utility.LocalSave.Get("Session"),
                Customer = customer
            };
            return await request.Send();
        }
    }
}
