/*
 * Extends the web-service PrizeExchangeCode model with a code, an image path, a local time and an
 * expansion flag.
 */
using System;
using WSClient.Model;

namespace TalbeNex.Models
{
    public class PrizeExchange : PrizeExchangeCode
    {
        public string Code { get; set; }
        public string PathImage { get; set; }
        public DateTime LocalTime { get; set; }
        public bool IsExpanded { get; set; }
    }
}
