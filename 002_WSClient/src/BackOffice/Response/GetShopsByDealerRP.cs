/*
 * Result of GetShopsByDealerRQ: the parsed shops plus the paging state the reply reported, on top
 * of AnswerCode.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.BackOffice.Response
{
    public class GetShopsByDealerRP : WSClient.Response
    {
        public List<Shop> Shops { get; set; }
        
        public Pagination Pagination { get; set; }

        public GetShopsByDealerRP() : base(true) { }
    }

}
