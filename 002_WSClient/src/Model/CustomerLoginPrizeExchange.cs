/*
 * Models prize exchanges in layers. ExchangeCode and ExchangePrize each hold a flag object and a
 * list of exchange lines, and each line points to an ExchangePrize2 with its category and flags,
 * plus shipping cost and tracking data. ExchangeablePrize is a separate flat shape keyed by prize
 * id or code. Only TrackingSend has logic, a computed text for the shipping date; lists and nested
 * objects stay null until assigned.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class ExchangeablePrize
    {
        public long PrizeId { get; set; }
        public string PrizeCode { get; set; }
        public int Quantity { get; set; }
        public long ShopId { get; set; }
        public long CatalogId { get; set; }
        /// <summary>
        /// PointUse and MoneyUse are nullable, so null can be told apart from zero.
        /// </summary>
        public double? PointUse { get; set; }
        public double? MoneyUse { get; set; }
    }

    public class ExchangeCode
    {
        public long Id { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// This is named Flag here but Flags on ExchangePrize, though both hold an ExchangeFlag, so
        /// code handling both classes has to use each name.
        /// </summary>
        public ExchangeFlag Flag { get; set; }
        public List<PrizeExchangeCode> PrizeList { get; set; }
    }

    /// <summary>
    /// Has the same properties as PrizeExchangePrize, except MovementDeliver and PollsDeliver,
    /// which only that class has.
    /// </summary>
    public class PrizeExchangeCode
    {
        public long Id { get; set; }
        /// <summary>
        /// ExchangeDate and DeliverDate are non-nullable, so a missing date reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime ExchangeDate { get; set; }
        public DateTime DeliverDate { get; set; }
        public PrizeExchangeFlag Flags { get; set; }
        public double Points { get; set; }
        public double MoneyUsed { get; set; }
        public int Quantity { get; set; }
        public ExchangePrize2 Prize { get; set; }
        public string Name { get; set; }
        public ShippingCost ShippingCost { get; set; }
        public TrackingSend TrackingSend { get; set; }
    }

    public class ExchangePrize
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public ExchangeFlag Flags { get; set; }
        public List<PrizeExchangePrize> PrizeList { get; set; }
    }

    public class PrizeExchangePrize
    {
        public long Id { get; set; }
        public DateTime ExchangeDate { get; set; }
        public DateTime DeliverDate { get; set; }
        public PrizeExchangeFlag Flags { get; set; }
        public double Points { get; set; }
        public double MoneyUsed { get; set; }
        public int Quantity { get; set; }
        public ExchangePrize2 Prize { get; set; }
        public string Name { get; set; }
        public ShippingCost ShippingCost { get; set; }
        public TrackingSend TrackingSend { get; set; }
        public Movement MovementDeliver { get; set; }
        public Poll PollsDeliver { get; set; }
    }

    public class ExchangePrize2
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double Points { get; set; }
        public double MoneyValue { get; set; }
        public int Stock { get; set; }
        public int MaxToExchange { get; set; }
        public string PrizeCode { get; set; }
        public PrizeExchangeCategory Category { get; set; }
        /// <summary>
        /// PrizeExchangeFlag1 carries only booleans, unlike PrizeExchangeFlag, which also keeps a
        /// raw int.
        /// </summary>
        public PrizeExchangeFlag1 Flags { get; set; }
        public string PathImage { get; set; }
        public DateTime IssueDate { get; set; }
        public double ForeignId { get; set; }
        public long IdCatalog { get; set; }
        public double MinimunPointsEP { get; set; }
        public double ShippingCostLocal { get; set; }
        public double ShippingCostForeign { get; set; }
        public double SuggestedRetailPrice { get; set; }
        public long CurrencyId { get; set; }
        public string CurrencySymbol { get; set; }
        public int CountSee { get; set; }
        public int CountRedention { get; set; }
    }

    public class PrizeExchangeCategory
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public int IdFather { get; set; }
        public int Order { get; set; }
        public string ImageFile { get; set; }
    }

    public class ExchangeFlag
    {
        /// <summary>
        /// The raw int and the booleans are separate properties, and nothing here keeps them in
        /// step.
        /// </summary>
        public int Flags { get; set; }
        public bool Enabled { get; set; }
        public bool RetiredAllPrizes { get; set; }
    }

    public class PrizeExchangeFlag
    {
        /// <summary>
        /// Nine status booleans sit beside this int. None of them is computed, so several may be
        /// true at once.
        /// </summary>
        public int Flags { get; set; }
        public bool AvailableForRetirement { get; set; }
        public bool Ordered { get; set; }
        public bool Retired { get; set; }
        public bool SentToShop { get; set; }
        public bool InStock { get; set; }
        public bool Confirmed { get; set; }
        public bool ReturnedForDamage { get; set; }
        public bool NotDeliveredCustomerMissing { get; set; }
        public bool InTransit { get; set; }
    }

    public class PrizeExchangeFlag1
    {
        public bool Enabled { get; set; }
        public bool MixedPayment { get; set; }
        public bool OnlyMoneyToPay { get; set; }
        public bool OutstandingPrize { get; set; }
    }

    public class ShippingCost
    {
        public double ShippingCostValue { get; set; }
        public double ShippingTaxes { get; set; }
    }

    public class TrackingSend
    {
        public string ShippingDocumentNbr { get; set; }
        public string SendingCompany { get; set; }
        public string TrackingNumber { get; set; }
        /// <summary>
        /// Nullable; null is the state that ShippingDateText reports with fixed text instead of a
        /// date.
        /// </summary>
        public DateTime? ShippingDate { get; set; }

        /// <summary>
        /// Read-only text built on each read. With no ShippingDate it returns the fixed placeholder
        /// string. Otherwise it formats the date as a two-digit day, the full month name and a
        /// four-digit year joined by hyphens, and drops the time part. ToString gets no format
        /// provider, so the month name comes from the current culture, and the same date can render
        /// differently under different thread cultures.
        /// </summary>
        public string ShippingDateText
        {
            get
            {
                if (!ShippingDate.HasValue)
                {
                    return "Procesando solicitud";
                }

                return ShippingDate.Value.ToString("dd-MMMM-yyyy");
            }
        }
    }
}
