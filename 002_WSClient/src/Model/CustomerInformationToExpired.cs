/*
 * Used by Customer and CustomerLogin; an unset DateClose is DateTime.MinValue, not null.
 */
using System;

namespace WSClient.Model
{
    public class CustomerInformationToExpired
    {
        public double PointToExpire { get; set; }
        public string PeriodoForeignId { get; set; }
        public DateTime DateClose { get; set; }
    }
}
