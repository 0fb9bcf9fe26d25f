/*
 * Supplies a session id or token, each as a Task<string>, for five WSClient areas: customer area,
 * terminal, back office, Alianzas and external transfers.
 */
using System.Threading.Tasks;
using WSClient.Common;
using WSClient.CustomerArea.Response;
using WSClient.Terminal.Response;
using WSClient.BackOffice.Response;
using WSClient.Alianzas.Response;
using WSClient.ExternalTransfers.Response;

namespace TalbeNex.Services
{
    public interface ISessionService
    {
        Task<string> CustomerAreaSession();
        Task<string> TerminalSessionID();
        Task<string> BackOfficeToken();
        Task<string> AlianzasToken();
        Task<string> ExternalTransfersSessionID();
    }
}
