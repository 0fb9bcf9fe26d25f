/*
 * Paged news result, holding a list of News items and the Pagination data for the page.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetNewsRP : WSClient.Response
    {
        public List<News> News { get; set; }
        public Pagination Pagination { get; set; }
        public GetNewsRP() : base(true)
        {
        }
    }
}
