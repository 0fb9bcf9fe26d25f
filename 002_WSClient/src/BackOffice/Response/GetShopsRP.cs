/*
 * Result of GetShopsRQ: AnswerCode plus the shops parsed from netsAndShops elements.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.BackOffice.Response
{
    public class GetShopsRP : WSClient.Response
    {
        public List<Shop> Shops { get; set; }

        public GetShopsRP() : base(true) { }
    }
}
