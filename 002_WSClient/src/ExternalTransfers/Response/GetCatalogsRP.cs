/*
 * Reply to GetCatalogsRQ: the base Response answer code plus the parsed catalog list.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.ExternalTransfers.Response
{
    public class GetCatalogsRP : WSClient.Response
    {
        public List<CatalogET> CatalogList { get; set; }
        public GetCatalogsRP() :base(true)
        {
        }
    }
}
