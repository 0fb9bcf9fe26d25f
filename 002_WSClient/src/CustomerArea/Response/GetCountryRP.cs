/*
 * Paged result of a country lookup, holding the list of countries and the Pagination data that
 * goes with it.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetCountryRP : WSClient.Response
    {
        public List<Country> Countries { get; set; }
        public Pagination Pagination { get; set; }
        public GetCountryRP() : base(true)
        {
        }
    }
}
