/*
 * Base for every back-office request: it points them at the shared back-office URL and holds the
 * session ID their envelopes embed. It also gives Send one recovery pass. When the first reply
 * carries answer code 998, it runs a synchro request, logs in with the session that returns,
 * adopts that session and sends once more. A second 998 is returned as is.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Net.Http.Headers;
using WSClient.BackOffice.Response;
using WSClient.BackOffice.Request;

namespace WSClient.BackOffice
{
    public abstract class BackOfficeRQ<T> : WSClient.Request<T> where T : WSClient.Response, new()
    {
        public string SessionID { get; set; }

        public BackOfficeRQ() : base() { }

        protected override string Url()
        {
            return Settings.Shared.BACK_OFFICE_URL;
        }

        protected override int SuccessCode()
        {
            return 0;
        }

        public async Task<T> Send()
        {
            T rp = await base.Send();
            if(rp.AnswerCode == 998)
            {
                SynchroRP synchroBackOfficeRP = await new SynchroRQ().Send();                
                if(synchroBackOfficeRP.Success)
                {                    
                    LoginRQ rq = new LoginRQ();
                    rq.SessionID = synchroBackOfficeRP.SessionID;
                    await rq.Send();
                    // Stored on this request because the subclass Body methods here embed
                    // SessionID in the envelope.
                    SessionID = synchroBackOfficeRP.SessionID;
                }                
                // This resend also runs when synchro failed, and then uses the unchanged
                // SessionID.
                rp = await base.Send();
            }
            return rp;
        }
    }
}
