/*
 * Base for requests to the external transfers URL, with answer code 0 as success; on answer code
 * 998, Send logs in through SynchroAndLoginRQ, keeps the new SessionID and sends once more,
 * returning that second reply whatever its code.
 */
using System;
using System.Threading.Tasks;

namespace WSClient.ExternalTransfers
{
    public abstract class ExternalTransfersRQ<T> : WSClient.Request<T> where T : WSClient.Response, new()
    {
        public string SessionID { get; set; }
        
        public ExternalTransfersRQ()
        {
        }

        protected override String Url()
        {
            return Settings.Shared.EXTERNAL_TRANSFERS_URL;
        }

        protected override int SuccessCode()
        {
            return 0;
        }

        /// <summary>
        /// Hides rather than overrides the base Send, so calls made through a
        /// WSClient.Request&lt;T&gt; reference skip this retry.
        /// </summary>
        public async new Task<T> Send()
        {
            var response = await base.Send();
            if (response.AnswerCode == 998)
            {
                //SessionID caducada
                var syncroAndLoginResponse = await new ExternalTransfers.Request.SynchroAndLoginRQ().Send();
                SessionID = syncroAndLoginResponse.SessionID;
                response = await base.Send();
            }
            return response;
        }
    }
}
