/*
 * Builds the SOAP envelope for a prize exchange and parses the service's reply. Body turns each
 * requested prize and the optional shipping address into fid: elements in the customer-area
 * namespace, escaping the free text. HandleResonde finds the ExchangePrizesResponse element
 * anywhere in the reply. It maps that element's answer code, first movement and first exchange
 * code into the response object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.Common;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Exchanges prizes for the session's customer and sends them to the shipping address; the
    /// reply carries the movement and the exchange code of the exchange.
    /// </summary>
    public class ExchangePrizesRQ : CustomerAreaRQ<ExchangePrizesRP>
    {
        /// <summary>
        /// Each entry becomes one exchangeablePrizes element, in list order. An empty list sends
        /// none, leaving only the session and any shipping block.
        /// </summary>
        public List<ExchangeablePrize> ExchangeablePrizes { get; set; } = new List<ExchangeablePrize>();
        public ShippingInformation ShippingInformation { get; set; }

        public ExchangePrizesRQ() : base() { }

        /// <summary>
        /// Ids, quantity, shop and catalogue are interpolated as they are, while the amounts go
        /// through Provider. Only PrizeCode, the session and the shipping strings are escaped.
        /// </summary>
        protected override string Body()
        {
            // A null PointUse or MoneyUse drops its element; amounts use Provider (es-MX), so the
            // decimal separator is a point.
            string prizes = "";
            // For one prize with PointUse 1500.5 and no MoneyUse, the block holds a pointUse of
            // 1500.5 and no moneyUse element at all.
            foreach (ExchangeablePrize prize in ExchangeablePrizes)
            {
                prizes += $@"<fid:exchangeablePrizes>
                                    <fid:prizeId>{prize.PrizeId}</fid:prizeId>
                                    <fid:prizeCode>{SecurityElement.Escape(prize.PrizeCode)}</fid:prizeCode>
                                    <fid:quantity>{prize.Quantity}</fid:quantity>
                                    <fid:shopId>{prize.ShopId}</fid:shopId>
                                    <fid:catalogId>{prize.CatalogId}</fid:catalogId>
                                    {(prize.PointUse.HasValue ? $"<fid:pointUse>{prize.PointUse.Value.ToString(Provider)}</fid:pointUse>" : "")}
                                    {(prize.MoneyUse.HasValue ? $"<fid:moneyUse>{prize.MoneyUse.Value.ToString(Provider)}</fid:moneyUse>" : "")}
                                </fid:exchangeablePrizes>";
            }

            // The shipping block is left out when no address is given.
            ShippingInformation s = ShippingInformation;
            // A shipping object with null fields still writes every element, just empty. This is
            // because SecurityElement.Escape returns null for null, and interpolation prints null
            // as nothing.
            string shipping = s == null ? "" : $@"<fid:shippingInformation>
                                    <fid:address1>{SecurityElement.Escape(s.Address1)}</fid:address1>
                                    <fid:address2>{SecurityElement.Escape(s.Address2)}</fid:address2>
                                    <fid:address3>{SecurityElement.Escape(s.Address3)}</fid:address3>
                                    <fid:zip>{SecurityElement.Escape(s.Zip)}</fid:zip>
                                    <fid:contactTelephone>{SecurityElement.Escape(s.ContactTelephone)}</fid:contactTelephone>
                                    <fid:contactName>{SecurityElement.Escape(s.ContactName)}</fid:contactName>
                                    <fid:visitHour>{SecurityElement.Escape(s.VisitHour)}</fid:visitHour>
                                    <fid:note>{SecurityElement.Escape(s.Note)}</fid:note>
                                    <fid:foreignShipping>{SecurityElement.Escape(s.ForeignShipping)}</fid:foreignShipping>
                                </fid:shippingInformation>";

            // The prizes and shipping strings are already-built XML, so they are inserted without
            // escaping; escaping them again would turn their tags into text.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/>
                        <soapenv:Body>
                            <fid:ExchangePrizesRequest>
                                <fid:session>{SecurityElement.Escape(Session)}</fid:session>
                                {prizes}
                                {shipping}
                            </fid:ExchangePrizesRequest>
                        </soapenv:Body>
                    </soapenv:Envelope>";
        }

        /// <summary>
        /// Movement and exchangeCode are direct children of the response and may be absent (null);
        /// when present, every field read with .Value must be there.
        /// </summary>
        protected override ExchangePrizesRP HandleResonde(string responseString)
        {
            // Parse throws on malformed XML. The response element is matched by local name at any
            // depth, so envelope prefixes do not matter, but its children must be in the
            // customer-area namespace.
            var doc = XDocument.Parse(responseString);
            // This is the XName string form {uri}, so ns + "answerCode" selects only the
            // namespaced child; an unqualified answerCode would not match.
            var ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";
            // First throws when the reply has no ExchangePrizesResponse, for example a SOAP fault.
            // A missing required child makes .Value throw on null, and non-numeric text makes
            // Parse throw, so either failure fails the whole parse. Notes is the only optional
            // movement field. Only the first movement, exchange code and flags element are kept.
            // Enabled and RetiredAllPrizes are true only for the exact text "true", so "True" or
            // "1" gives false. A code with no prize elements gets an empty PrizeList.
            return doc.Descendants().Where(x => x.Name.LocalName == "ExchangePrizesResponse").Select(x => new ExchangePrizesRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                Movement = x.Elements(ns + "movement").Select(x1 => new Movement
                {
                    Id = long.Parse(x1.Element(ns + "id").Value),
                    Campaign = long.Parse(x1.Element(ns + "campaign").Value),
                    Terminal = int.Parse(x1.Element(ns + "terminal").Value),
                    Card = x1.Element(ns + "card").Value,
                    Kind = int.Parse(x1.Element(ns + "kind").Value),
                    MovementDescription = MovementDictionary.Map[int.Parse(x1.Element(ns + "kind").Value)],
                    Customer = x1.Element(ns + "customer").Value,
                    DateTime = Utilities.ParseDate(x1.Element(ns + "dateTime").Value),
                    LocalTime = Utilities.ParseDate(x1.Element(ns + "localTime").Value),
                    DischargedPoints = Utilities.ConvertDouble(x1.Element(ns + "dischargedPoints").Value),
                    Notes = x1.Element(ns + "notes")?.Value
                }).FirstOrDefault(),
                ExchangeCode = x.Elements(ns + "exchangeCode").Select(x1 => new ExchangeCode
                {
                    Id = long.Parse(x1.Element(ns + "id").Value),
                    Code = x1.Element(ns + "code").Value,
                    Flag = x1.Elements(ns + "flags").Select(x2 => new ExchangeFlag
                    {
                        Flags = int.Parse(x2.Element(ns + "flags").Value),
                        Enabled = x2.Element(ns + "enabled").Value == "true",
                        RetiredAllPrizes = x2.Element(ns + "retiredAllPrizes").Value == "true"
                    }).FirstOrDefault(),
                    PrizeList = x1.Elements(ns + "prize").Select(x2 => new PrizeExchangeCode
                    {
                        Id = long.Parse(x2.Element(ns + "id").Value),
                        ExchangeDate = Utilities.ParseDate(x2.Element(ns + "exchangeDate").Value),
                        Points = Utilities.ConvertDouble(x2.Element(ns + "points").Value),
                        MoneyUsed = Utilities.ConvertDouble(x2.Element(ns + "moneyUsed").Value),
                        Quantity = int.Parse(x2.Element(ns + "quantity").Value),
                        Name = x2.Element(ns + "name").Value
                    }).ToList()
                }).FirstOrDefault()
            }).First();
        }
    }
}
