/*
 * Login-related contract covering sign-in, customer lookup, recovery code and password change by
 * phone, banners, wish list and policy. It also registers a player id for a username. Most members
 * are async.
 */
using System.Threading.Tasks;
using WSClient.Common;
using WSClient.Alianzas.Request;
using WSClient.Alianzas.Response;
using WSClient.Alianzas.response;
using WSClient.Model;
using WSClient.Model.Enum;
using Response = WSClient.Response;
using Utilities = WSClient.Common.Utilities;
using WSClient.CustomerArea.Response;
using WSClient.Terminal.Response;
using WSClient.Terminal.Request;
using WSClient.CustomerArea.Request;

namespace TalbeNex.Services
{
    public interface ILoginService
    {
        /// <summary>
        /// Answers synchronously with a bool, unlike Login, which returns a LoginRP task for the
        /// same two arguments.
        /// </summary>
        bool LoginAPI(string numberClient, string password);
        Task<LoginRP> Login(string numberClient, string password);
        Task<GetInfoRP> SearchCustomer(string numberClient);
        Task<Response> SendRecoverCode(int status, string phone);
        Task<Response> ChangePassword(string phone, string code, string password);
        Task<RegresaBannersRP> GetBanners();
        Task<GetWishlistRP> GetWishList();
        Task<LoginWSRP> GetPolicy();
        void SendPlayerID(string username, string playerID);
    }
}
