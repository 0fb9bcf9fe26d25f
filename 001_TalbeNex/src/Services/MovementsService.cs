/*
 * Fetches one page of the logged-in customer's movements through the customer-area GetMovements
 * request, using the session stored at login.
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
using SkiaSharp;


namespace TalbeNex.Services
{
    public class MovementsService : IMovementsService
    {
        public MovementsService()
        {
        }



        /// <summary>
        /// initLimit and rowCount are passed through unchanged as the pagination window. Rows are
        /// ordered by MOVEMENT_LOCAL_DATE with Criterial false.
        /// ExchangeService.GetMovementsDispersion sends the same request type with no pagination at
        /// all.
        /// </summary>
        public async Task<WSClient.CustomerArea.Response.GetMovementsRP> GetMovementsAccumulation(int initLimit, int rowCount)
        {
            var request = new WSClient.CustomerArea.Request.GetMovementsRQ()
            {
                Session = Utility.LocalSave.Get("Session"),
                Pagination = new WSClient.Model.Pagination()
                {
                    InitLimit = initLimit,
                    RowCount = rowCount,
                    Orders = new System.Collections.Generic.List<WSClient.Model.Order>()
                    {
                        new WSClient.Model.Order()
                        {
                            ColumnName = "MOVEMENT_LOCAL_DATE",
                            Criterial = false
                        }
                    }            
                }
            };

            return await request.Send();
        }

   


    }
}
