/*
 * Paged movement history, made up of a list of Movement entries and the Pagination data that
 * describes the page.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetMovementsRP : WSClient.Response
    {
        public List<Movement> Movements { get; set; }
        public Pagination Pagination { get; set; }
        public GetMovementsRP() : base(true)
        {
        }
    }
}
