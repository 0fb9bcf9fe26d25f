/*
 * Reply whose SessionID ExternalTransfersRQ.Send copies before sending again, plus an Operator.
 */
using WSClient.Model;

namespace WSClient.ExternalTransfers.Response
{
    public class SynchroAndLoginRP : WSClient.Response
    {
        public string SessionID { get; set; }
        public Operator Operator { get; set; }
        public SynchroAndLoginRP() : base(true)
        {
        }
    }
}
