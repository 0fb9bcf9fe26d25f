/*
 * Fetches push messages asynchronously. ReadNotification takes an id and returns void, so callers
 * cannot await it.
 */
using System.Threading.Tasks;
using WSClient.Common;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using Utilities = WSClient.Common.Utilities;

namespace TalbeNex.Services
{
    public interface INotificationService
    {
        Task<GetMessageSendPushRP> GetNotifications();
        void ReadNotification(long id);
    }
}
