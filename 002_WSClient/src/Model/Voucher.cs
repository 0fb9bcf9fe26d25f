/*
 * Voucher data with code, kind, value, flags and an expiration date; Kind and Value are strings
 * and are not parsed anywhere here.
 */
using System;
using Newtonsoft.Json;

namespace WSClient.Model
{
    public class Voucher
    {
        private string _urlImageWS;

        public long Id { get; set; }

        public string Title { get; set; }

        public string VoucherCode { get; set; }

        public string Kind { get; set; }

        public string Value { get; set; }

        public string Description { get; set; }

        public bool IsByProduct { get; set; }

        public bool CanUseVoucherOnlyInNet { get; set; }

        public Boolean Nominal { get; set; }

        public DateTime ExpirationDate { get; set; }

        
        public string UrlImageWS
        {
            get
            {
                return this._urlImageWS;
            }
            set
            {
                // Null becomes "img_promo_home_2.png", as in Promotion.UrlImage; before any set,
                // the getter still returns null.
                this._urlImageWS = value ?? "img_promo_home_2.png";
            }
        }
    }
}
