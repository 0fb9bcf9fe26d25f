/*
 * Lists the logged-in customer's recent push messages and marks one as read, with the session
 * stored at login.
 */
using System;
using System.Threading.Tasks;
using TalbeNex.Utility;
using Newtonsoft.Json.Linq;

namespace TalbeNex.Services
{
    public class NotificationService : INotificationService
    {
        public NotificationService()
        {
        }

        //WSClient.CustomerArea.Request.GetMessageSendPushRQ, WSClient.CustomerArea.Response.GetMessageSendPushRP.SP_MOB_E_GET_MESSSG_SEND_PUSH
        public async Task<WSClient.CustomerArea.Response.GetMessageSendPushRP> GetNotifications()
        {
            // The window runs from six months ago up to now, in local time, and covers at most 200
            // rows from InitLimit 0. DateTime.Now is read separately for each end.
            var request = new WSClient.CustomerArea.Request.GetMessageSendPushRQ()
            {
                Session = Utility.LocalSave.Get("Session"),
                DateTo = DateTime.Now,
                DateFrom = DateTime.Now.AddMonths(-6),
                Pagination = new WSClient.Model.Pagination()
                {
                    InitLimit = 0,
                    RowCount = 200
                }
            };
            return await request.Send();
        }

        //WSClient.CustomerArea.Request.ReadPushRQ, WSClient.CustomerArea.Response.ReadPushRP.SP_MOB_E_CUST_READ_PUSH
        public async void ReadNotification(long id)
        {
            // As an async void method, it returns to the caller at the first await, and the
            // response is ignored.
            var request = new WSClient.CustomerArea.Request.ReadPushRQ()
            {
                Session = Utility.LocalSave.Get("Session"),
                IdMessage = id
            };

            await request.Send();
        }
    }
}
