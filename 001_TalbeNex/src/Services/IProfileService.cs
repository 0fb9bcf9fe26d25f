/*
 * Async profile access: read the customer, update email contact data from a Customer, and change
 * the password. Unlike the login version, ChangePassword here takes only the new password.
 */
using System.Threading.Tasks;
using WSClient.Common;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using WSClient.Model.Enum;
using Utilities = WSClient.Common.Utilities;
using WSClient.CustomerArea.Request;

namespace TalbeNex.Services
{
    public interface IProfileService
    {
        Task<GetCustomerRP> GetCustomer();
        Task<ModifyCustomerRP> ModifyEmailContactInfo(Customer customer);
        Task<ChangePasswordRP> ChangePassword(string password);
    }
}
