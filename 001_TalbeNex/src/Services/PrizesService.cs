/*
 * Wraps the prize catalogue requests: categories, the customer's enabled prizes, seen marks,
 * wishlist updates, gift-card catalogues and point transfers. The customer-area calls read the
 * session stored at login. GetGiftCard instead opens its own external-transfers session through
 * the session service. Every method returns the awaited response without checking it.
 */
using System;
using System.Threading.Tasks;
using TalbeNex.Models;
using TalbeNex.Rest;
using TalbeNex.Models.Rest;
using Xamarin.Forms;
using TalbeNex.Configuration;
using TalbeNex.Utility;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Collections.Generic;
using WSClient.Model;
using WSClient.Model.Enum;
using WSClient;
using WSClient.CustomerArea.Request;

namespace TalbeNex.Services
{
    public class PrizesService : IPrizesService
    {
        /// <summary>
        /// Only GetGiftCard uses this field.
        /// </summary>
        readonly ISessionService sessionService;

        public PrizesService()
        {
            sessionService = Xamarin.Forms.DependencyService.Get<ISessionService>();
        }

        //WSClient.CustomerArea.Request.GetPrizesCategoriesRQ, WSClient.CustomerArea.Response.GetPrizesCategoriesRP.SP_MOB_E_GET_PRIZE_CATEG
        public async Task<WSClient.CustomerArea.Response.GetPrizesCategoriesRP> GetPrizesCategories()
        {
            //FIXED: Se seteo valos maximos para traer mas articulos durante experiencia de guardar campana gratis
            var request = new WSClient.CustomerArea.Request.GetPrizesCategoriesRQ()
            {
                Session = Utility.LocalSave.Get("Session"),
                Pagination = new WSClient.Model.Pagination()
                {
                    InitLimit = 0,
                    RowCount = 300
                }
            };
            // Categories come from a fixed window of 300 rows starting at InitLimit 0, so any
            // beyond that are not returned.
            return await request.Send();
        }

        //WSClient.CustomerArea.Request.GetPrizesByCustomerRQ, WSClient.CustomerArea.Response.GetPrizesByCustomerRP.SP_MOB_E_GET_PRIZES_FOR_USER
        public async Task<WSClient.CustomerArea.Response.GetPrizesByCustomerRP> GetPrizesByCustomer(int initLimit, int shift)
        {
            // PrizeEnabled is always true here. initLimit and shift become InitLimit and RowCount,
            // and rows are ordered by PRIZE_NAME with Criterial true.
            var request = new WSClient.CustomerArea.Request.GetPrizesByCustomerRQ()
            {
                Session = Utility.LocalSave.Get("Session"),
                PrizeEnabled = true,
                Pagination = new WSClient.Model.Pagination()
                {
                    InitLimit = initLimit,
                    RowCount = shift,
                    Orders = new List<WSClient.Model.Order>()
                    {
                        new Order()
                        {
                            ColumnName = "PRIZE_NAME",
                            Criterial = true
                        }
                    }
                }
            };
            return await request.Send();
        }

        public async Task<WSClient.CustomerArea.Response.PrizeSeenRP> PrizeSeen(long prizeId, string prizeCode, long catalogId)
        {
            // Marks a prize as viewed, identified by its id, code and catalog id together.
            var request = new WSClient.CustomerArea.Request.PrizeSeenRQ()
            {
                Session = Utility.LocalSave.Get("Session"),
                PrizeId = prizeId,
                PrizeCode = prizeCode,
                CatalogId = catalogId,
            };
            return await request.Send();
        }

        public async Task<WSClient.CustomerArea.Response.WishlistRP> UpdateWishlist(string customerId, List<WSClient.Model.Prize> prizes)
        {
            // Sends the full prize list with the customer id given by the caller, alongside the
            // stored session.
            var request = new WSClient.CustomerArea.Request.WishlistRQ()//SP_MOB_E_UPDATE_WISHLIST
            {
                Session = Utility.LocalSave.Get("Session"),
                CustomerId = customerId,
                prizes = prizes,
            };

            return await request.Send();
        }

      

        //WSClient.ExternalTransfers.Request.GetCatalogsRQ, WSClient.ExternalTransfers.Response.GetCatalogsRP
        public async Task<WSClient.ExternalTransfers.Response.GetCatalogsRP> GetGiftCard()
        {
            // A new external-transfers session is opened on each call. If that step fails, the
            // session is empty and the catalogue request is still sent with it.
            var sessionID = await sessionService.ExternalTransfersSessionID();
            var request = new WSClient.ExternalTransfers.Request.GetCatalogsRQ()
            {
                SessionID = sessionID
            };
            return await request.Send();
        }

        //WSClient.CustomerArea.Request.ExchangeExternalTransferRQ, WSClient.CustomerArea.Response.ExchangeExternalTransferRP.SP_MOB_E_ADD_CUST_EXC_EXT_TRANS
        public async Task<WSClient.CustomerArea.Response.ExchangeExternalTransferRP> Disperse(int catalogId, double points)
        {
            // catalogId and points are passed through without checks. Note that points is a double
            // while the catalog id is an int.
            var request = new WSClient.CustomerArea.Request.ExchangeExternalTransferRQ()
            {
                Session = Utility.LocalSave.Get("Session"),
                CatalogId = catalogId,
                Points = points
            };
             return await request.Send();
        }
    }
}
