/*
 * Synchro result. CustomerAreaRQ.Send copies its Session into the request after a 998 answer and
 * then resends.
 */
using System;
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    /*
     * Respuesta del servicio de sincro.
     */
    public class SynchroRP : WSClient.Response
    {
        public String Session { get; set; }

        public SynchroRP() : base(true)
        {
        }
    }

}
