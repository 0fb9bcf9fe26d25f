/*
 * Result holding the catalogs returned for a customer as a list, with no pagination data.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetCatalogsByCustomerRP : WSClient.Response
    {
        public List<Catalog> Catalogs { get; set; }
        public GetCatalogsByCustomerRP() : base(true)
        {
        }
    }
}
