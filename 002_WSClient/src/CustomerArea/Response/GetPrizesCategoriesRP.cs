/*
 * Result listing prize categories as PrizeCategory entries, without pagination, next to the
 * inherited answer members.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetPrizesCategoriesRP : WSClient.Response
    {
        public List<PrizeCategory> CategoryList { get; set; }
        public GetPrizesCategoriesRP() : base(true)
        {
        }
    }
}
