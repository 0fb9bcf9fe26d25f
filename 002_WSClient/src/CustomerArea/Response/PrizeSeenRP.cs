/*
 * Result of PrizeSeen, which declares no members beyond the inherited answer fields.
 */
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class PrizeSeenRP : WSClient.Response
    {
        public PrizeSeenRP() : base(true)
        {
        }
    }
}
