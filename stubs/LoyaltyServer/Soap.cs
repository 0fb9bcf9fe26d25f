// Stand-in for the loyalty programme's servers: the SOAP operations the app calls, each computed from
// the request and the state in Data.
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;

/// <summary>A business error: the reply carries only this answerCode.</summary>
class Fail(int code) : Exception
{
    public int Code { get; } = code;
}

class Soap
{
    public static readonly XNamespace Env = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Ca = "http://GarrotorNET3_CustomerArea_01_66_00.Local";
    static readonly XNamespace T1 = "http://GarrotorNET3_WS_01_62_00.Local";
    static readonly XNamespace T2 = "http://GarrotorNET3_SW_01_62_00";
    static readonly XNamespace Al = "https://alliances.example/apis/core/2_6/AlliancesWS.php";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly string[] Rights = { "canDoNewCard", "canChargeCredits", "canDischargeCredits", "canChargePoints",
        "canDischargePoints", "canDoSale", "canApplyDiscount", "canAcceptVouchers", "canDeliverPromotions", "canLockCard",
        "canUnlockCard", "canReplaceCard", "canSearchCustomer", "canExchangePrizes", "canDeliverPrizes",
        "canExtendExpirationDate", "canModifyCategory", "canDeliverStatusPoints", "canRequestPoints", "canCancelTransaction",
        "canTransferPoints", "canCancelOtherTerminalTransactions", "canCancelTransactionById", "canLockCustomers",
        "canUnlockCustomers", "canModifyCustomer", "canDoCheckIn", "canDoCheckOut" };
    static readonly string[] OperatorRights = { "canSearchCustomer", "canExchangePrizes", "canDeliverPrizes", "canCancelTransaction", "canCancelTransactionById" };
    static readonly Dictionary<string, Func<Prize, IComparable>> PrizeColumns = new()
    {
        ["PRIZE_NAME"] = p => p.Name, ["PRIZE_POINTS"] = p => p.UnitPoints, ["PRIZE_ID"] = p => p.Id
    };

    readonly Data d;
    readonly Dictionary<XName, Func<XElement, object>> ops;
    /// <summary>Scheme and host of the request being answered: the image server of pathImageAbsolute.</summary>
    string baseUrl;

    public Soap(Data data)
    {
        d = data;
        ops = new()
        {
            [Ca + "SynchroRequest"] = Synchro, [Ca + "LoginRequest"] = Login, [Ca + "SendPlayerIdRequest"] = SendPlayerId,
            [Ca + "GetCustomerRequest"] = rq => CustomerXml(Me(rq)), [Ca + "ModifyCustomerRequest"] = ModifyCustomer,
            [Ca + "GetWishlistRequest"] = GetWishlist, [Ca + "WishlistRequest"] = Wishlist,
            [Ca + "GetCatalogsByCustomerRequest"] = GetCatalogsByCustomer, [Ca + "GetPrizesCategoriesRequest"] = GetPrizesCategories,
            [Ca + "GetPrizesByCustomerRequest"] = GetPrizesByCustomer, [Ca + "GetPrizesRequest"] = GetPrizes,
            [Ca + "PrizeSeenRequest"] = PrizeSeen, [Ca + "ExchangePrizesRequest"] = ExchangePrizes,
            [Ca + "GetExchangeCodesRequest"] = GetExchangeCodes, [Ca + "GetMovementsRequest"] = GetMovements,
            [Ca + "GetNewsRequest"] = GetNews, [Ca + "ReadNewsRequest"] = ReadNews,
            [Ca + "GetMessageSendPushRequest"] = GetMessageSendPush, [Ca + "ReadPushRequest"] = ReadPush,
            [Ca + "GetDynamicFieldsRequest"] = GetDynamicFields, [Ca + "GetGeoLevelsRequest"] = GetGeoLevels,
            [Ca + "GetMLMInfoRequest"] = GetMLMInfo,
            [T1 + "SynchroAndLoginRequest"] = SynchroAndLogin, [T1 + "GetInfoRequest"] = GetInfo,
        };
    }

    public static string Envelope(XElement body) => new XElement(Env + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Env),
        new XElement(Env + "Body", body)).ToString(SaveOptions.DisableFormatting);

    public static string Fault(string text) => Envelope(new XElement(Env + "Fault",
        new XElement("faultcode", "soapenv:Client"), new XElement("faultstring", text)));

    /// <summary>
    /// Customer area and terminal: XxxRequest is answered by XxxResponse in the same namespace, with
    /// answerCode first (0, or the code of a Fail). Terminal data goes in the second namespace.
    /// </summary>
    public XElement Interfaces(XElement op, string baseUrl)
    {
        if (!ops.TryGetValue(op.Name, out var handle))
            return null;
        this.baseUrl = baseUrl;
        XNamespace ns = op.Name.Namespace;
        var reply = new XElement(ns + Regex.Replace(op.Name.LocalName, "Request$", "Response"));
        if (ns == T1)
            reply.Add(new XAttribute(XNamespace.Xmlns + "d", T2));
        try
        {
            reply.Add(new XElement(ns + "answerCode", 0), handle(op));
        }
        catch (Fail f)
        {
            reply.RemoveNodes();
            reply.Add(new XElement(ns + "answerCode", f.Code));
        }
        return reply;
    }

    /// <summary>Alliances LoginWS (RPC style, unqualified children): success is 100.</summary>
    public XElement Alliances(XElement op, string baseUrl)
    {
        if (op.Name != Al + "LoginWS")
            return null;
        string V(string n) => op.Element(n)?.Value;
        var a = d.Alliance;
        var reply = new XElement(Al + "LoginWSResponse", new XAttribute(XNamespace.Xmlns + "ns1", Al));
        if (V("idCanal") != a.Channel.ToString() || V("idPrograma") != a.Program.ToString() || V("operadorWS") != a.Operator || V("contrasenia") != a.Password)
            reply.Add(new XElement("answerCode", 95), new XElement("textoError", "Operador o contraseña incorrectos"));
        else if (V("idDispositivo") is not ("2" or "3"))
            reply.Add(new XElement("answerCode", 996), new XElement("textoError", "Dispositivo inválido"));
        else
        {
            string token = Guid.NewGuid().ToString("N");
            d.AllianceTokens.Add(token);
            reply.Add(new XElement("answerCode", 100), new XElement("token", token),
                new XElement("terminosycondiciones", a.Terms), new XElement("avisoPrivacidad", a.Privacy),
                new XElement("urlTerminos", baseUrl + "/alliances/terms"), new XElement("urlPrivacidad", baseUrl + "/alliances/privacy"));
        }
        return reply;
    }

    #region helpers

    static string V(XElement e, string n) => e?.Element(e.Name.Namespace + n)?.Value;
    static long? L(string s) => long.TryParse(s, NumberStyles.Integer, Inv, out var v) ? v : null;
    static bool? B(string s) => bool.TryParse(s, out var v) ? v : null; // also takes "True"/"False"
    static string Dt(DateTime t) => t.ToString("yyyy-MM-ddTHH:mm:ss", Inv);
    static DateTime? Day(string s) => s == null ? null
        : DateTime.TryParseExact(s, "yyyy-MM-dd", Inv, DateTimeStyles.None, out var t) ? t : throw new Fail(996);
    static XElement C(string n, params object[] content) => new(Ca + n, content);
    static XElement D(string n, params object[] content) => new(T2 + n, content);

    /// <summary>The customer logged in on the request's session; 998 when the session is unknown or anonymous.</summary>
    Customer Me(XElement rq)
    {
        string s = V(rq, "session") ?? V(rq, "sessionID");
        return s != null && d.CaSessions.TryGetValue(s, out var c) && c != null ? c : throw new Fail(998);
    }

    /// <summary>
    /// Sorts by the request's orders (criterial true = ascending) on the known columns, then takes
    /// rowCount items from InitLimit; with no pagination, everything. The pagination block follows.
    /// </summary>
    static object[] Page<T>(XElement rq, IEnumerable<T> items, Func<T, XElement> xml, Dictionary<string, Func<T, IComparable>> columns = null)
    {
        var pag = rq.Element(rq.Name.Namespace + "pagination");
        var list = items.ToList();
        IOrderedEnumerable<T> sorted = null;
        foreach (var o in pag?.Elements(rq.Name.Namespace + "orders") ?? [])
        {
            if (columns == null || !columns.TryGetValue(V(o, "columnName") ?? "", out var key))
                continue;
            bool asc = B(V(o, "criterial")) != false;
            sorted = sorted == null ? (asc ? list.OrderBy(key) : list.OrderByDescending(key))
                : (asc ? sorted.ThenBy(key) : sorted.ThenByDescending(key));
        }
        if (sorted != null)
            list = sorted.ToList();
        int total = list.Count;
        int init = (int)(L(V(pag, "InitLimit")) ?? 0), rows = (int)(L(V(pag, "rowCount")) ?? total);
        if (init < 0 || rows < 0)
            throw new Fail(996);
        return new object[]
        {
            list.Skip(init).Take(rows).Select(xml).ToList(),
            C("pagination", C("InitLimit", init), C("rowCount", rows), C("recordsTotal", total),
                C("actualPage", rows > 0 ? init / rows + 1 : 1), C("totalPages", rows > 0 ? (total + rows - 1) / rows : 1))
        };
    }

    #endregion

    #region customer area: session and customer

    object Synchro(XElement rq)
    {
        if (V(rq, "kind") != d.Campaign.Kind)
            throw new Fail(996);
        if (L(V(rq, "campaignId")) != d.Campaign.Id)
            throw new Fail(96);
        string session = Guid.NewGuid().ToString("N");
        d.CaSessions[session] = null;
        return C("session", session);
    }

    /// <summary>Binds the session to the customer whose user name and birth date (dd/MM/yyyy) match.</summary>
    object Login(XElement rq)
    {
        string session = V(rq, "session");
        if (session == null || !d.CaSessions.ContainsKey(session))
            throw new Fail(998);
        var c = d.Customers.Find(x => string.Equals(x.UserName, V(rq, "username"), StringComparison.OrdinalIgnoreCase)
            && DateTime.ParseExact(x.Birthdate, "yyyy-MM-dd", Inv).ToString("dd/MM/yyyy", Inv) == V(rq, "password"))
            ?? throw new Fail(95);
        d.CaSessions[session] = c;
        c.Device = (int)(L(V(rq, "deviceType")) ?? c.Device);
        var k = d.Campaign;
        return new object[]
        {
            CustomerXml(c),
            C("campaign", C("id", k.Id), C("code", k.Code), C("name", k.Name), C("amountLastMovements", k.AmountLastMovements),
                C("pointsTag", k.PointsTag), C("creditsTag", k.CreditsTag), C("amountPrizes", k.AmountPrizes),
                C("amountDayNewsPrizes", k.AmountDayNewsPrizes), C("rights"), C("operativeFlagsDTO"))
        };
    }

    /// <summary>Stores the push player id; a new id records a push-subscription movement (kind 37).</summary>
    object SendPlayerId(XElement rq)
    {
        var c = Me(rq);
        string player = V(rq, "playerId");
        if (string.IsNullOrEmpty(player) || L(V(rq, "device")) is not long device || L(V(rq, "status")) is not long status)
            throw new Fail(996);
        if (status != 0 && player != c.PlayerId)
            c.Movements.Add(new Move { Id = d.NextId(), Kind = 37, At = DateTime.Now, Notes = "Suscripción push" });
        c.PlayerId = status == 0 ? null : player;
        c.Device = (int)device;
        return null;
    }

    /// <summary>The customer as Login, GetCustomer and ModifyCustomer return it (each reads its own subset).</summary>
    XElement CustomerXml(Customer c) => C("customer",
        C("id", c.Id), C("card", c.Card), C("status", 1), C("garrotorCode", c.Number), C("parentCustomerId", 0),
        C("totalExchangedPrizes", c.ExchangedPrizes), C("identityCard", c.IdentityCard), C("category", 1), C("name", c.Name),
        C("surname", c.Surname), C("birthdate", c.Birthdate), C("gender", c.Gender), C("notes", c.Notes), C("userName", c.UserName),
        C("expiration", Dt(DateTime.Today.AddYears(1))), C("flags", C("flags", 0)),
        C("privacy", C("usedByGral", true), C("usedByOthers", c.UsedByOthers), C("usedForPromotions", c.UsedForPromotions),
            C("usedForStatistics", c.UsedForStatistics)),
        C("cardType", 1), C("languageId", 1), C("pointsCharged", c.Charged), C("pointsChargedCount", c.Movements.Count(m => m.Charged > 0)),
        C("pointsUsed", c.Used), C("pointsUsedCount", c.Movements.Count(m => m.Discharged > 0)), C("pointsStatusCharged", 0),
        C("pointsMLMCharged", c.Movements.Where(m => m.Kind == 11).Sum(m => m.Charged)), C("pointsStatusUsed", 0), C("pointsMLMUsed", 0),
        C("creditsCharged", 0), C("creditsUsed", 0), C("creditsGiftCharged", 0),
        C("rechargesCard", c.Movements.Count(m => m.Charged > 0)), C("usesCard", c.Movements.Count(m => m.Discharged > 0)),
        C("lastMovement", Dt(c.Movements.Select(m => m.At).DefaultIfEmpty(DateTime.Today).Max())),
        C("mailContactData", c.Mail), C("mobileContactData", c.Mobile), C("telephoneContactData", c.Telephone),
        C("faxContactData", c.Fax), C("address", c.Address), C("addressNumber", c.AddressNumber), C("addressPrefix", c.AddressPrefix),
        C("zip", c.Zip), C("percentajePointsParentCustomer", 0), C("percentajeCreditsParentCustomer", 0),
        C("geo_lat", c.GeoLat), C("geo_long", c.GeoLong), C("country", c.Country), C("geoLevel1", c.GeoLevel1),
        C("geoLevel2", c.GeoLevel2), C("geoLevel3", c.GeoLevel3), C("geoLevel4", c.GeoLevel4), C("geoLevel5", c.GeoLevel5),
        C("balance_points", c.Points), C("balance_credits", 0), C("balance_gift_credits", 0), C("pointsToExpire", c.PointsToExpire),
        C("expiredPoints", 0), C("customer_area_status", 1), C("totalMoneyInSale", 0), C("paidMoneyInSale", 0),
        C("totalMlmChildren", c.Referrals.Count), C("totalManualDischargedPoints", c.Movements.Where(m => m.Kind == 15).Sum(m => m.Discharged)),
        C("totalDischargedPointsInSale", 0), C("totalDischargedPointsInExchanged", c.Movements.Where(m => m.Kind == 7).Sum(m => m.Discharged)),
        C("totalDischargedPointsInTransfer", 0),
        c.DynamicFields.Select(f => C("customerDynamicFields", C("id", f.Id), C("value", f.Value))),
        C("customerInformationToExpired", C("pointToExpire", c.PointsToExpire), C("periodoForeignid", d.Campaign.Period)),
        C("registration_shop_id", 0), C("registration_net_id", 0), C("registration_shop_foreign_id", 0), C("registration_net_foreign_id", 0));

    /// <summary>Changes the fields the request carries, after checking all of them.</summary>
    object ModifyCustomer(XElement rq)
    {
        var c = Me(rq);
        var x = rq.Element(rq.Name.Namespace + "customer") ?? throw new Fail(996);
        string S(string n) => V(x, n);
        DateTime? birth = S("birthdate") == null ? null
            : DateTime.TryParseExact(S("birthdate"), "yyyy-MM-dd", Inv, DateTimeStyles.None, out var b) ? b : throw new Fail(102);
        string mail = S("mailContactData");
        if (!string.IsNullOrEmpty(mail) && !Regex.IsMatch(mail, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
            throw new Fail(996);
        double? Num(string n) => S(n) == null ? null : double.TryParse(S(n), NumberStyles.Float, Inv, out var v) ? v : throw new Fail(996);
        long? Long(string n) => S(n) == null ? null : L(S(n)) ?? throw new Fail(996);
        var geo = new[] { "country", "geoLevel1", "geoLevel2", "geoLevel3", "geoLevel4", "geoLevel5" }.Select(Long).ToArray();
        double? lat = Num("geo_lat"), lon = Num("geo_long");
        var fields = x.Elements(x.Name.Namespace + "customerDynamicFields").Select(f => (Id: V(f, "id"), Value: V(f, "value"))).ToList();
        if (fields.Any(f => !d.DynamicFields.Any(df => df.Id.ToString() == f.Id)))
            throw new Fail(120);

        void Set(ref string field, string n) { if (S(n) != null) field = S(n); }
        Set(ref c.IdentityCard, "identityCard"); Set(ref c.Name, "name"); Set(ref c.Surname, "surname");
        Set(ref c.Gender, "gender"); Set(ref c.Notes, "notes"); Set(ref c.Mail, "mailContactData");
        Set(ref c.Mobile, "mobileContactData"); Set(ref c.Telephone, "telephoneContactData"); Set(ref c.Fax, "faxContactData");
        Set(ref c.Address, "address"); Set(ref c.AddressNumber, "addressNumber"); Set(ref c.AddressPrefix, "addressPrefix");
        Set(ref c.Zip, "zip");
        if (birth != null) c.Birthdate = birth.Value.ToString("yyyy-MM-dd", Inv);
        c.GeoLat = lat ?? c.GeoLat; c.GeoLong = lon ?? c.GeoLong;
        c.Country = geo[0] ?? c.Country; c.GeoLevel1 = geo[1] ?? c.GeoLevel1; c.GeoLevel2 = geo[2] ?? c.GeoLevel2;
        c.GeoLevel3 = geo[3] ?? c.GeoLevel3; c.GeoLevel4 = geo[4] ?? c.GeoLevel4; c.GeoLevel5 = geo[5] ?? c.GeoLevel5;
        var privacy = x.Element(x.Name.Namespace + "privacy");
        c.UsedForPromotions = B(V(privacy, "usedForPromotions")) ?? c.UsedForPromotions;
        c.UsedForStatistics = B(V(privacy, "usedForStatistics")) ?? c.UsedForStatistics;
        c.UsedByOthers = B(V(privacy, "usedByOthers")) ?? c.UsedByOthers;
        foreach (var f in fields)
        {
            c.DynamicFields.RemoveAll(v => v.Id == f.Id);
            if (!string.IsNullOrEmpty(f.Value))
                c.DynamicFields.Add(new DynValue { Id = f.Id, Value = f.Value });
        }
        return CustomerXml(c);
    }

    #endregion

    #region customer area: catalog, wish list, exchange

    XElement CategoryXml(Category k) => C("category", C("id", k.Id), C("description", k.Description), C("idFather", k.IdFather),
        C("order", k.Order), C("imageFile", k.ImageFile), C("flags", C("enabled", k.Enabled)));

    /// <summary>A prize as GetPrizesByCustomer (prizeList), GetPrizes (prizes) and the exchange codes (prize) read it.</summary>
    XElement PrizeXml(Prize p, string name)
    {
        var category = d.Category(p.Category);
        return C(name, C("id", p.Id), C("name", p.Name), C("description", p.Description), C("points", p.Points),
            C("moneyValue", p.Money), C("stock", p.Stock), C("maxToExchange", p.MaxToExchange),
            category == null ? null : CategoryXml(category), C("prizeCode", p.Code),
            C("flags", C("enabled", p.Enabled), C("mixedPayment", false), C("onlyMoneyToPay", false),
                C("outstandingPrize", p.Outstanding), C("seasonal", p.Seasonal)),
            C("pathImage", p.Image), C("pathImageAbsolute", $"{baseUrl}/{p.Image}"), C("issueDate", p.Issued), C("foreignId", p.Id), C("idCatalog", p.Catalog),
            C("minimunPointsEP", 0), C("shippingCostLocal", 0), C("shippingCostForeign", 0), C("suggestedRetailPrice", 0),
            C("currencyId", 1), C("currencySymbol", "S/"), C("countSee", p.Seen.Count),
            C("countRedention", d.Redemptions().Where(r => r.Prize == p.Id).Sum(r => r.Quantity)),
            p.Promotion == null ? null : C("promotions", C("promotionID", p.Promotion.Id), C("promotionPrizes", C("valuePrize", p.Promotion.Value))));
    }

    /// <summary>The filters GetPrizesByCustomer and GetPrizes share; a category also takes its subcategories.</summary>
    IEnumerable<Prize> Filter(XElement rq)
    {
        IEnumerable<Prize> q = d.Prizes;
        if (L(V(rq, "catalogId")) is long catalog) q = q.Where(p => p.Catalog == catalog);
        if (L(V(rq, "prizeID")) is long id) q = q.Where(p => p.Id == id);
        if (L(V(rq, "categoryId")) is long category) q = q.Where(p => p.Category == category || d.Category(p.Category)?.IdFather == category);
        if (B(V(rq, "prizeEnabled")) is bool enabled) q = q.Where(p => p.Enabled == enabled);
        if (V(rq, "prizeCode") is string code) q = q.Where(p => p.Code == code);
        return q;
    }

    object GetCatalogsByCustomer(XElement rq)
    {
        Me(rq);
        return d.Catalogs.Select(k => C("catalogs", C("id", k.Id), C("description", k.Description),
            C("flags", C("enable", k.Enable), C("validate", k.Validate))));
    }

    object GetPrizesCategories(XElement rq)
    {
        Me(rq);
        return Page(rq, d.Categories, k => C("categoryList", CategoryXml(k).Nodes()));
    }

    object GetPrizesByCustomer(XElement rq)
    {
        var c = Me(rq);
        var q = Filter(rq);
        if (B(V(rq, "useBalanceCustomer")) == true) q = q.Where(p => p.UnitPoints <= c.Points);
        return Page(rq, q, p => PrizeXml(p, "prizeList"), PrizeColumns);
    }

    /// <summary>Adds outstanding and seasonal filters, and filterKindSeenAndRedeemed (1 seen, 2 redeemed) in the last N days, most first.</summary>
    object GetPrizes(XElement rq)
    {
        Me(rq);
        var q = Filter(rq);
        if (B(V(rq, "onlyOutstandingPrize")) == true) q = q.Where(p => p.Outstanding);
        if (B(V(rq, "onlySeasonal")) == true) q = q.Where(p => p.Seasonal);
        if (L(V(rq, "filterKindSeenAndRedeemed")) is long kind)
        {
            DateTime since = L(V(rq, "lastDays")) is long days ? DateTime.Now.AddDays(-days) : DateTime.MinValue;
            Func<Prize, int> count = kind switch
            {
                1 => p => p.Seen.Count(t => t >= since),
                2 => p => d.Redemptions().Where(r => r.Prize == p.Id && r.At >= since).Sum(r => r.Quantity),
                _ => throw new Fail(996)
            };
            q = q.Select(p => (p, n: count(p))).Where(t => t.n > 0).OrderByDescending(t => t.n).Select(t => t.p).ToList();
        }
        return Page(rq, q, p => PrizeXml(p, "prizes"), PrizeColumns);
    }

    object PrizeSeen(XElement rq)
    {
        Me(rq);
        var p = d.Prize(L(V(rq, "prizeId")) ?? 0) ?? throw new Fail(170);
        if (!string.IsNullOrEmpty(V(rq, "prizeCode")) && V(rq, "prizeCode") != p.Code) throw new Fail(414);
        if (L(V(rq, "catalogId")) is long catalog && catalog != 0 && catalog != p.Catalog) throw new Fail(172);
        p.Seen.Add(DateTime.Now);
        return null;
    }

    object GetWishlist(XElement rq)
    {
        var c = Me(rq);
        return Page(rq, c.Wishlist.Select(w => d.Prize(w.Id)).Where(p => p != null), p => C("prizes", C("id", p.Id),
            C("code", p.Code), C("catalogId", p.Catalog), C("name", p.Name), C("description", p.Description),
            C("pathImage", p.Image), C("points", p.UnitPoints), C("moneyValue", p.Money)));
    }

    /// <summary>Replaces the customer's list with the one sent; status 0 drops an entry.</summary>
    object Wishlist(XElement rq)
    {
        var c = Me(rq);
        var list = new List<Wish>();
        foreach (var x in rq.Elements(rq.Name.Namespace + "prizes"))
        {
            var p = d.Prize(L(V(x, "id")) ?? 0) ?? throw new Fail(170);
            int status = (int)(L(V(x, "status")) ?? throw new Fail(996));
            if (status != 0 && !list.Any(w => w.Id == p.Id))
                list.Add(new Wish { Id = p.Id, Code = V(x, "code"), CatalogId = L(V(x, "catalogId")) ?? p.Catalog, Status = status });
        }
        c.Wishlist = list;
        return null;
    }

    /// <summary>
    /// Checks every line (prize, code, catalog, enabled, quantity, stock), then the points, charged
    /// from the prize's own price with its promotion; then takes the points, lowers the stock and
    /// records a kind-7 movement and an exchange code.
    /// </summary>
    object ExchangePrizes(XElement rq)
    {
        var c = Me(rq);
        XNamespace ns = rq.Name.Namespace;
        var lines = new List<(Prize Prize, int Quantity)>();
        foreach (var x in rq.Elements(ns + "exchangeablePrizes"))
        {
            var p = d.Prize(L(V(x, "prizeId")) ?? 0) ?? throw new Fail(170);
            if (!string.IsNullOrEmpty(V(x, "prizeCode")) && V(x, "prizeCode") != p.Code) throw new Fail(414);
            if (L(V(x, "catalogId")) is long catalog && catalog != 0 && catalog != p.Catalog) throw new Fail(172);
            if (!d.Catalogs.Any(k => k.Id == p.Catalog && k.Enable)) throw new Fail(410);
            if (!p.Enabled) throw new Fail(408);
            int quantity = L(V(x, "quantity")) is long n && n > 0 ? (int)n : throw new Fail(996);
            if (quantity > p.MaxToExchange) throw new Fail(128);
            lines.Add((p, quantity));
        }
        if (lines.Count == 0) throw new Fail(996);
        if (lines.GroupBy(l => l.Prize).Any(g => g.Key.Stock < g.Sum(l => l.Quantity))) throw new Fail(124);
        double total = lines.Sum(l => l.Prize.UnitPoints * l.Quantity);
        if (total > c.Points) throw new Fail(67);

        var ship = rq.Element(ns + "shippingInformation");
        var code = new ExCode { Id = d.NextId(), At = DateTime.Now };
        code.Code = "EX-" + code.Id;
        code.Shipping = string.Join(" | ", new[] { "address1", "address2", "address3", "zip" }.Select(n => V(ship, n)).Where(s => !string.IsNullOrWhiteSpace(s)));
        foreach (var (p, quantity) in lines)
        {
            p.Stock -= quantity;
            code.Items.Add(new ExItem { Id = d.NextId(), Prize = p.Id, Quantity = quantity, Points = p.UnitPoints * quantity });
        }
        c.Points -= total;
        c.ExchangeCodes.Add(code);
        var move = new Move { Id = d.NextId(), Kind = 7, At = code.At, Discharged = total, Notes = "Canje " + code.Code };
        c.Movements.Add(move);
        return new object[] { MovementXml(c, move), ExchangeCodeXml(code) };
    }

    XElement ExchangeCodeXml(ExCode e) => C("exchangeCode", C("id", e.Id), C("code", e.Code),
        C("flags", C("flags", 0), C("enabled", true), C("retiredAllPrizes", e.Items.All(i => i.DeliveredAt != null))),
        e.Items.Select(i =>
        {
            var p = d.Prize(i.Prize);
            bool done = i.DeliveredAt != null;
            return C("prize", C("id", i.Id), C("exchangeDate", Dt(e.At)), done ? C("deliverDate", Dt(i.DeliveredAt.Value)) : null,
                C("flags", C("flags", 0), C("availableForRetirement", !done), C("ordered", true), C("retired", done),
                    C("sentToShop", done), C("inStock", true), C("confirmed", true), C("returnedForDamage", false),
                    C("notDeliveredCustomerMissing", false), C("inTransit", false)),
                C("points", i.Points), C("moneyUsed", 0), C("quantity", i.Quantity), PrizeXml(p, "prize"), C("name", p.Name),
                i.Tracking == null ? null : C("trackingSend", C("shippingDate", Dt(i.DeliveredAt ?? e.At)),
                    C("sendingCompany", i.Company), C("trackingNumber", i.Tracking)));
        }));

    object GetExchangeCodes(XElement rq)
    {
        var c = Me(rq);
        return Page(rq, c.ExchangeCodes.OrderByDescending(e => e.At), ExchangeCodeXml,
            new() { ["MOVEMENT_LOCAL_TIME_EXCHANGE_CODE"] = e => e.At, ["EXCHANGE_CODE_ID"] = e => e.Id });
    }

    #endregion

    #region customer area: movements, news, notifications, fields, geo, referrals

    XElement MovementXml(Customer c, Move m) => C("movement", C("id", m.Id), C("campaign", d.Campaign.Id),
        C("terminal", d.Campaign.Terminal), C("card", c.Card), C("cardOld", ""), C("kind", m.Kind), C("customer", c.Id),
        C("operator", d.Operator.Id), C("dateTime", Dt(m.At)), C("localTime", Dt(m.At)), C("chargedCredits", 0),
        C("dischargedCredits", 0), C("chargedGiftCredits", 0), C("dischargedGiftCredits", 0), C("chargedPoints", m.Charged),
        C("dischargedPoints", m.Discharged), C("chargedPointsStatus", 0), C("dischargedPointsStatus", 0),
        C("currencyConversion", 1), C("profitMoneyLocal", 0), C("totalMoney", 0), C("totalBenefits", 0),
        m.Notes == null ? null : C("notes", m.Notes), C("discount", 0), C("kindCharge", 0),
        C("foreignPeriodId", d.Campaign.Period.Substring(4)), C("flags", C("flags", 0), C("canceled", false)));

    /// <summary>Filters by initialDate/finalDate (whole days) and kinds; newest first unless ordered.</summary>
    object GetMovements(XElement rq)
    {
        var c = Me(rq);
        DateTime from = Day(V(rq, "initialDate")) ?? DateTime.MinValue, to = Day(V(rq, "finalDate"))?.AddDays(1) ?? DateTime.MaxValue;
        var kinds = rq.Elements(rq.Name.Namespace + "kind").Select(k => L(k.Value) ?? throw new Fail(996)).ToList();
        var q = c.Movements.Where(m => m.At >= from && m.At < to && (kinds.Count == 0 || kinds.Contains(m.Kind)))
            .OrderByDescending(m => m.At);
        var page = Page(rq, q, m => MovementXml(c, m), new() { ["MOVEMENT_LOCAL_DATE"] = m => m.At, ["MOVEMENT_ID"] = m => m.Id });
        return new object[] { C("movements", page[0]), page[1] };
    }

    /// <summary>News not yet expired; newsSeen filters by whether this customer read it.</summary>
    object GetNews(XElement rq)
    {
        var c = Me(rq);
        var q = d.News.Where(n => n.Expires >= DateTime.Now);
        if (B(V(rq, "newsSeen")) is bool seen) q = q.Where(n => n.Reads.ContainsKey(c.Id) == seen);
        DateTime? Viewed(NewsItem n) => n.Reads.TryGetValue(c.Id, out var t) ? t : null;
        return Page(rq, q.OrderByDescending(n => n.Issued), n => C("news", C("id", n.Id), C("title", n.Title),
                C("summaryText", n.Summary), C("fullText", n.Text), C("image", n.Image), C("issuedDate", Dt(n.Issued)),
                C("expireDate", Dt(n.Expires)), Viewed(n) is DateTime v ? C("viewDate", Dt(v)) : null,
                C("seen", Viewed(n) != null), C("seenCount", n.Reads.Count),
                C("newsCategory", C("ID", n.Category), C("name", n.CategoryName))),
            new() { ["NEWS_VIEW_DATE"] = n => Viewed(n) ?? DateTime.MinValue, ["NEWS_ISSUED_DATE"] = n => n.Issued });
    }

    object ReadNews(XElement rq)
    {
        var c = Me(rq);
        var n = d.News.Find(x => x.Id == L(V(rq, "idNews")) && x.Expires >= DateTime.Now) ?? throw new Fail(996);
        n.Reads.TryAdd(c.Id, DateTime.Now);
        return null;
    }

    /// <summary>The customer's push messages sent between dateFrom and dateTo (whole days), newest first.</summary>
    object GetMessageSendPush(XElement rq)
    {
        var c = Me(rq);
        DateTime from = Day(V(rq, "dateFrom")) ?? DateTime.MinValue, to = Day(V(rq, "dateTo"))?.AddDays(1) ?? DateTime.MaxValue;
        return Page(rq, c.Pushes.Where(m => m.At >= from && m.At < to).OrderByDescending(m => m.At), m => C("messageSend",
            C("id", m.Id), C("subject", m.Subject), C("body", m.Body), C("promotionId", m.PromotionId), C("newId", m.NewId),
            C("status", m.Status), C("sendingDate", Dt(m.At))));
    }

    /// <summary>Marks the message read (status 5); 200 when the customer has no such message.</summary>
    object ReadPush(XElement rq)
    {
        var c = Me(rq);
        var m = c.Pushes.Find(x => x.Id == L(V(rq, "idMessage"))) ?? throw new Fail(200);
        m.Status = 5;
        return null;
    }

    object GetDynamicFields(XElement rq)
    {
        Me(rq);
        return Page(rq, d.DynamicFields.OrderBy(f => f.Order), f => C("dynamicFields", C("id", f.Id), C("campaignID", d.Campaign.Id),
            C("name", f.Name), C("flags", C("flags", 0), C("isEnabled", true), C("isMandatory", false), C("isVisible", true),
                C("chargePoints", false)),
            C("order", f.Order), f.Options.Select(o => C("options", C("id", o.Id), C("value", o.Value), C("useDefaultValue", o.Default))),
            C("representation", f.Options.Count > 0 ? 2 : 1), C("type", C("id", f.DataType), C("dataType", f.DataType), C("length", f.Length))));
    }

    object GetGeoLevels(XElement rq)
    {
        Me(rq);
        long level = L(V(rq, "level")) ?? throw new Fail(996), father = L(V(rq, "fatherId")) ?? throw new Fail(996);
        return Page(rq, d.GeoLevels.Where(g => g.Level == level && g.Father == father).OrderBy(g => g.Name),
            g => C("geoLevel", C("id", g.Id), C("name", g.Name)));
    }

    /// <summary>The customer's referrals, with status (428), campaign (426) and date (427) as dynamic fields.</summary>
    object GetMLMInfo(XElement rq)
    {
        var c = Me(rq);
        return Page(rq, c.Referrals, r => C("inferiorLevelCustomers", C("id", r.Id), C("campaign", d.Campaign.Id), C("status", 1),
            C("name", r.Name), C("surname", r.Surname),
            C("customerDynamicFields", C("id", 428), C("value", r.Status)),
            C("customerDynamicFields", C("id", 426), C("value", r.Campaign)),
            C("customerDynamicFields", C("id", 427), C("value", r.Date))));
    }

    #endregion

    #region terminal

    /// <summary>Opens a terminal session for a known serial (97 otherwise) with its user and password (77 otherwise).</summary>
    object SynchroAndLogin(XElement rq)
    {
        var terminal = d.Terminals.Find(t => t.Serial == V(rq, "serialNumber")) ?? throw new Fail(97);
        if (terminal.User != V(rq, "username") || terminal.Password != V(rq, "password"))
            throw new Fail(77);
        string session = Guid.NewGuid().ToString("N");
        d.TerminalSessions.Add(session);
        var o = d.Operator;
        return new object[]
        {
            new XElement(T1 + "sessionID", session),
            D("operator", D("id", o.Id), D("username", o.Username), D("name", o.Name), D("surname", o.Surname), D("language", o.Language),
                new XElement(T1 + "flags", D("flags", 1), D("isEnabled", true)),
                D("profile", D("rights", 0), Rights.Select(r => D(r, OperatorRights.Contains(r)))))
        };
    }

    /// <summary>The customer with this card, for a terminal session (998 otherwise); 50 when there is none.</summary>
    object GetInfo(XElement rq)
    {
        if (!d.TerminalSessions.Contains(V(rq, "sessionID") ?? ""))
            throw new Fail(998);
        var c = d.Customers.Find(x => x.Card == V(rq, "card")) ?? throw new Fail(50);
        int charges = c.Movements.Count(m => m.Charged > 0), uses = c.Movements.Count(m => m.Discharged > 0);
        return D("customer", D("id", c.Id), D("campaignId", d.Campaign.Id), D("card", c.Card), D("status", 1),
            D("garrotorCode", c.Number), D("parentCustomerId", 0), D("mlmCustomerId", 0), D("zoneId", 0), D("zoneForeignId", 0),
            D("customer_area_status", 1), D("totalExchangedPrizes", c.ExchangedPrizes),
            D("totalManualDischargedPoints", c.Movements.Where(m => m.Kind == 15).Sum(m => m.Discharged)),
            D("totalDischargedPointsInSale", 0), D("totalDischargedPointsInExchanged", c.Movements.Where(m => m.Kind == 7).Sum(m => m.Discharged)),
            D("totalDischargedPointsInTransfer", 0), D("issuedDate", Dt(c.Movements.Select(m => m.At).DefaultIfEmpty(DateTime.Today).Min())),
            D("totalMoneyInSale", 0), D("paidMoneyInSale", 0), D("registration_shop_id", 0), D("registration_net_id", 0),
            D("registration_shop_foreign_id", 0), D("registration_net_foreign_id", 0),
            D("balanceData", D("category", 1), D("status", 1), D("cardType", 1), D("pointsCharged", c.Charged), D("pointsUsed", c.Used),
                D("creditsCharged", 0), D("creditsUsed", 0), D("creditsGiftCharged", 0), D("creditsGiftUsed", 0),
                D("rechargesCard", charges), D("usesCard", uses), D("balance_points", c.Points), D("balance_credits", 0),
                D("balance_gift_credits", 0), D("total_money_in_sale", 0), D("paid_money_in_sale", 0), D("pointsChargedCount", charges),
                D("pointsUsedCount", uses), D("creditsUsedCount", 0), D("creditsGiftUsedCount", 0), D("pointsToExpire", c.PointsToExpire), D("expiredPoints", 0), D("pointsToMoney", 0)),
            D("personalInfo", D("identityCard", c.IdentityCard), D("name", c.Name), D("surname", c.Surname), D("gender", c.Gender),
                D("birthdate", c.Birthdate), D("notes", c.Notes ?? ""), D("userName", c.UserName),
                D("privacy", D("flags", 0), D("usedForPromotions", c.UsedForPromotions), D("usedForStatistics", c.UsedForStatistics),
                    D("usedByOthers", c.UsedByOthers), D("canGetCurrentLocation", false), D("canComunicaVerification", false)),
                D("mailContactData", c.Mail ?? ""), D("mobileContactData", c.Mobile ?? ""), D("telephoneContactData", c.Telephone ?? ""),
                D("faxContactData", c.Fax ?? ""), D("address", c.Address ?? ""), D("addressNumber", c.AddressNumber ?? ""),
                D("addressPrefix", c.AddressPrefix ?? ""), D("zip", c.Zip ?? ""), D("country", c.Country), D("geoLevel1", c.GeoLevel1),
                D("geoLevel2", c.GeoLevel2), D("geoLevel3", c.GeoLevel3), D("geoLevel4", c.GeoLevel4), D("geoLevel5", c.GeoLevel5),
                D("facebookId", ""), D("twitterId", ""), D("instagramId", ""), D("youtubeId", "")),
            D("customerAreaFlags", D("flags", 0), D("useWeb", true), D("useiOS", true), D("useAndroid", true), D("useJME", false), D("useBB", false)));
    }

    #endregion
}
