/*
 * Async prize operations: categories, a customer's prizes paged by initLimit and shift, prize
 * seen, wish list update, gift-card catalogs, and dispersing points.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WSClient.Common;
using WSClient.Model;
using WSClient.Model.Enum;
using Utilities = WSClient.Common.Utilities;
using WSClient.CustomerArea.Response;
using WSClient.CustomerArea.Request;
using WSClient.ExternalTransfers.Request;
using WSClient.ExternalTransfers.Response;

namespace TalbeNex.Services
{
    public interface IPrizesService
    {
        Task<GetPrizesCategoriesRP> GetPrizesCategories();
        Task<GetPrizesByCustomerRP> GetPrizesByCustomer(int initLimit, int shift);
        Task<PrizeSeenRP> PrizeSeen(long prizeId, string prizeCode, long catalogId);
        Task<WishlistRP> UpdateWishlist(string customerId, List<Prize> prizes);
        Task<GetCatalogsRP> GetGiftCard();
        /// <summary>
        /// catalogId is an int here but a long in PrizeSeen, so an id used for both calls needs a
        /// narrowing cast.
        /// </summary>
        Task<ExchangeExternalTransferRP> Disperse(int catalogId, double points);
    }
}
