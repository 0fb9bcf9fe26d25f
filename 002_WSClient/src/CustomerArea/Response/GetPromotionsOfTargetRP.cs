/*
 * Result holding the list of Promotion entries for a target, with no pagination data alongside it.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetPromotionsOfTargetRP : WSClient.Response
    {
        public List<Promotion> Promotions { get; set; }
        public GetPromotionsOfTargetRP() : base(true)
        {
        }
    }
}
