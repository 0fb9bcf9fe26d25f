/*
 * Paged voucher result, holding a list of Voucher entries and the Pagination data for the current
 * page.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetVoucherListRP : WSClient.Response
    {
        public List < Voucher > Vouchers { get; set; }
        public Pagination Pagination { get; set; }
        public GetVoucherListRP() : base(true)
        {
        }
    }
}
