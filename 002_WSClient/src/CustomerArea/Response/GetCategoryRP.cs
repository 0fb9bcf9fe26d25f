/*
 * Result carrying one Model.Category, qualified to avoid clashing with any other Category name.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class GetCategoryRP : WSClient.Response
    {
        public Model.Category Category { get; set; }
        public GetCategoryRP() : base(true)
        {
        }
    }
}
