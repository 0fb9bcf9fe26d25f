/*
 * Result listing Shop entries, without pagination, next to the inherited answer members.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetShopsRP : WSClient.Response
    {
        public List<Shop> Shops { get; set; }
        public GetShopsRP() : base(true)
        {
        }
    }
}
