/*
 * Paged wishlist result, made up of PrizeWishList entries and the Pagination data for the current
 * page.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetWishlistRP : WSClient.Response
    {
        public List<PrizeWishList> PrizeList { get; set; }
        public Pagination Pagination { get; set; }
        public GetWishlistRP() : base(true)
        {
        }
    }
}
