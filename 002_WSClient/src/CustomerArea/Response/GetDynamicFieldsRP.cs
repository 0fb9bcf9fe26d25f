/*
 * Paged result of a dynamic-field lookup. It holds the list of DynamicField entries and the
 * Pagination data for the page.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;
namespace WSClient.CustomerArea.Response
{
    public class GetDynamicFieldsRP : WSClient.Response
    {
        public List<DynamicField> DynamicFields { get; set; }
        public Pagination Pagination { get; set; }
        public GetDynamicFieldsRP() : base(true)
        {
        }
    }
}
