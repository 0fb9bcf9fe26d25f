/*
 * Reads the customer's news list and marks single items as read. Both calls use the session stored
 * at login and build the request at call time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalbeNex.Utility;

namespace TalbeNex.Services
{
    public class NewsService : INewsService
    {
        public NewsService()
        {
        }

        //WSClient.CustomerArea.Request.GetNewsRQ, WSClient.CustomerArea.Response.GetNewsRP.SP_MOB_E_GET_CUSTO_NEWS
        public async Task<WSClient.CustomerArea.Response.GetNewsRP> GetNewsRQ(int initLimit = 0, int rowCount = 40)
        {
            // When the caller passes nothing, the defaults ask for 40 rows from InitLimit 0. Rows
            // are ordered by NEWS_VIEW_DATE with Criterial true.
            var request = new WSClient.CustomerArea.Request.GetNewsRQ()
            {
                Session = Utility.LocalSave.Get("Session"),
                Pagination = new WSClient.Model.Pagination()
                {
                    InitLimit = initLimit,
                    RowCount = rowCount,
                    Orders = new List<WSClient.Model.Order>()
                    {
                        new WSClient.Model.Order()
                        {
                            ColumnName = "NEWS_VIEW_DATE",
                            Criterial = true
                        }
                    }
                }
            };
            return await request.Send();
        }

        //WSClient.CustomerArea.Request.ReadNewsRQ, WSClient.CustomerArea.Response.ReadNewsRP.SP_MOB_E_CUST_READ_NEWS
        public async Task ReadNewsRQ(long id)
        {
            // The response is awaited but discarded, so callers can wait for completion but do not
            // learn whether the item was marked as read.
            var request = new WSClient.CustomerArea.Request.ReadNewsRQ()
            {
                Session = Utility.LocalSave.Get("Session"),
                IdNews = id
            };
            await request.Send();
        }
    }
}
