/*
 * Plain data holder for one lower-level customer in GetMLMInfoRP. It has ids, card, status, code
 * and names, a nested CustomerInformationToExpired and a list of dynamic fields. It contains no
 * logic.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class CustomerMLNInfo
    {
        public long Id { get; set; }
        public long CampaignId { get; set; }
        public string Card { get; set; }
        public short Status { get; set; }
        public string GarrotorCode { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public CustomerInformationToExpired CustomerInformationToExpired { get; set; }
        public List<CustomerLoginDynamicFields> DynamicFields { get; set; }
    }
}
