/*
 * Wishlist operation result, declaring no members beyond the inherited answer fields.
 */
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class WishlistRP : WSClient.Response
    {

        public WishlistRP() : base(true)
        {
        }
    }
}
