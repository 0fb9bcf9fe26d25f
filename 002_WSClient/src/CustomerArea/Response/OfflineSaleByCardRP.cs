/*
 * Result of an offline sale by card, adding the points charged to the customer as a double.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class OfflineSaleByCardRP : WSClient.Response
    {
        public double Customer_PointsCharged { get; set; }
        public OfflineSaleByCardRP() : base(true)
        {
        }
    }
}
