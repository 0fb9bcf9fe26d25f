/*
 * Async registration steps, each returning the shared Response type: verify a mobile update by
 * customer id and phone, verify a code for a CustomerTerminal, and update its profile with a
 * password.
 */
using System.Threading.Tasks;
using WSClient.Common;
using WSClient.Model;
using Response = WSClient.Response;
using Utilities = WSClient.Common.Utilities;
using WSClient.CustomerArea.Request;
using WSClient.Terminal.Response;
using WSClient.Terminal.Request;

namespace TalbeNex.Services
{
    public interface IRegisterService
    {
        Task<Response> VerifyMobileUpdate(long customerID, string phone);
        Task<Response> VerifyCodeByCustomer(CustomerTerminal customer, string code);
        Task<Response> UpdateProfile(CustomerTerminal customer, string password);
    }
}
