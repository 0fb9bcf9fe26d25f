/*
 * Paged result listing lower-level customers as CustomerMLNInfo entries, together with the
 * Pagination data for that page.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetMLMInfoRP : WSClient.Response
    {
        public List<CustomerMLNInfo> InferiorLevelCustomers { get; set; }
        public Pagination Pagination { get; set; }
        public GetMLMInfoRP() : base(true)
        {
        }
    }
}
