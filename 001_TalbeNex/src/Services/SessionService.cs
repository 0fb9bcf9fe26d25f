/*
 * Opens sessions or tokens for the separate backends the other services call: customer area,
 * terminal, back office, Alianzas and external transfers. Each method sends a new request on every
 * call and keeps nothing. It returns the session string on success and an empty string otherwise,
 * so callers always get a string and a failure only shows up in their next request.
 */
using System;
using System.Threading.Tasks;
using TalbeNex.Configuration;

namespace TalbeNex.Services
{
    public class SessionService : ISessionService
    {
        public SessionService()
        {
        }

        //WSClient.CustomerArea.Request.SynchroRQ
        async public Task<string> CustomerAreaSession()
        {
            // Only a synchro is needed here. The caller decides whether to keep the session, as
            // LoginService.Login does after a successful login.
            var synchroRP = await new WSClient.CustomerArea.Request.SynchroRQ().Send();
            if (synchroRP.Success)
            {
                return synchroRP.Session;
            }
            return string.Empty;
        }

        //WSClient.Terminal.Request.SynchroAndLoginRQ
        async public Task<string> TerminalSessionID()
        {
            var request = new WSClient.Terminal.Request.SynchroAndLoginRQ();
            var loginRP = await request.Send();
            if (loginRP.Success)
            {
                return loginRP.SessionID;
            }
            return string.Empty;
        }

        //WSClient.BackOffice.Request.SynchroRQ, WSClient.BackOffice.Request.LoginRQ
        async public Task<string> BackOfficeToken()
        {
            // This takes two steps: the synchro yields the session id, and the login then runs on
            // that id. The synchro's id is what gets returned.
            var synchroRP = await new WSClient.BackOffice.Request.SynchroRQ().Send();

            if (synchroRP.AnswerCode == 0)
            {
                var loginRQ = new WSClient.BackOffice.Request.LoginRQ()
                {
                    SessionID = synchroRP.SessionID
                };
                var loginRP = await loginRQ.Send();

                // Both steps check for AnswerCode 0 rather than Success, unlike the other methods
                // in this class.
                return loginRP.AnswerCode == 0 ? synchroRP.SessionID : string.Empty;
            }

            return string.Empty;
        }

        //WSClient.Alianzas.request.LoginWSRQ
        async public Task<string> AlianzasToken()
        {
            // The device type enum is cast to int for IdDispositivo, the same way
            // LoginService.GetBanners and GetPolicy do it.
            var request = new WSClient.Alianzas.request.LoginWSRQ
            {
                IdDispositivo = (int)Config.Shared.DeviceType,
            };

            WSClient.Alianzas.response.LoginWSRP result = await request.Send();

            if (result.Success)
            {
                return result.Token;
            }

            return string.Empty;
        }

        //WSClient.ExternalTransfers.Request.SynchroAndLoginRQ
        async public Task<string> ExternalTransfersSessionID()
        {
            // Synchro and login happen in one request here, as they do for the terminal session.
            var login = new WSClient.ExternalTransfers.Request.SynchroAndLoginRQ();
            var loginRP = await login.Send();
            if (loginRP.Success)
            {
                return loginRP.SessionID;
            }
            return string.Empty;
        }

        

    }
}
