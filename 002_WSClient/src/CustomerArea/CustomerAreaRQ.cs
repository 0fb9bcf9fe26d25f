using System;
using System.Threading.Tasks;
using WSClient.CustomerArea.Request;

namespace WSClient.CustomerArea
{
    /// <summary>
    /// Base for customer-area requests: shared URL, success code 0 and session renewal.
    /// </summary>
    public abstract class CustomerAreaRQ<T> : WSClient.Request<T> where T : WSClient.Response, new()
    {
        /// <summary>
        /// Session token sent in each request body; replaced when a re-sync happens.
        /// </summary>
        public String Session { get; set; }

        public CustomerAreaRQ()
        {
        }

        protected override string Url()
        {
            return Settings.Shared.CUSTOMER_AREA_URL;
        }

        protected override int SuccessCode()
        {
            // Answer code 0 means success for this service.
            return 0;
        }

        /// <summary>
        /// Envia un sincro de Customer Area (usado por 998) y en caso de que
        /// este sea satisfactorio iguala la propiedad CustomerArea de las request
        /// al valor obtenido por el sincro, y fuerza un reenvio.
        /// </summary>
        /// <returns></returns>
        public new async Task<T> Send()
        {
            T response = await base.Send();
            // Code 998 triggers a fresh sync; any other code is returned as is.
            if (response.AnswerCode == 998)
            {
                // Sincro customer area info
                var syncro = await new SynchroRQ().Send();
                // The new session must be stored before resending, because Body() reads Session
                // when the request is rebuilt.
                Session = syncro.Session;
                // Only one retry: if the resend also returns 998, that response is returned.
                response = await base.Send();
            }
            return response;
        }
    }
}
