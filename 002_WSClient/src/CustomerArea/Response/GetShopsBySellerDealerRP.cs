/*
 * Result listing the shops tied to a seller or dealer, without any pagination data.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetShopsBySellerDealerRP : WSClient.Response
    {
        public List<Shop> Shops { get; set; }
        public GetShopsBySellerDealerRP() : base(true)
        {
        }
    }
}
