/*
 * Result of GetNewsCategories, which declares no fields beyond the inherited ones.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class GetNewsCategoriesRP : WSClient.Response
    {
        public GetNewsCategoriesRP() : base(true)
        {
        }
    }
}
