// Stand-in for the loyalty programme's servers: the state, loaded from data.json and then kept in memory.
using System.Text.Json;

/// <summary>The whole state. Dates in data.json are days before today, so the data never ages.</summary>
class Data
{
    public Campaign Campaign;
    public List<Terminal> Terminals;
    public Operator Operator;
    public Alliance Alliance;
    public Dictionary<string, StaticContent> StaticContents;
    public List<Catalog> Catalogs;
    public List<Category> Categories;
    public List<Prize> Prizes;
    public List<DynField> DynamicFields;
    public List<Geo> GeoLevels;
    public List<NewsItem> News;
    public List<Customer> Customers;

    // Sessions: customer area (bound to a customer once logged in), terminal and alliances.
    public Dictionary<string, Customer> CaSessions = new();
    public HashSet<string> TerminalSessions = new();
    public HashSet<string> AllianceTokens = new();
    long lastId;

    public static Data Load(string path)
    {
        var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(path),
            new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true });
        DateTime today = DateTime.Today.AddHours(10);
        foreach (var p in data.Prizes)
            p.Seen = p.SeenDaysAgo.Select(d => today.AddDays(-d)).ToList();
        foreach (var n in data.News)
        {
            n.Issued = today.AddDays(-n.DaysAgo);
            n.Expires = today.AddDays(n.ExpiresIn);
            n.Reads = n.ReadDaysAgo.ToDictionary(r => long.Parse(r.Key), r => today.AddDays(-r.Value));
        }
        foreach (var c in data.Customers)
        {
            c.Movements.ForEach(m => m.At = today.AddDays(-m.DaysAgo));
            c.Pushes.ForEach(m => m.At = today.AddDays(-m.DaysAgo));
            foreach (var e in c.ExchangeCodes)
            {
                e.At = today.AddDays(-e.DaysAgo);
                e.Items.ForEach(i => i.DeliveredAt = i.Delivered == null ? null : today.AddDays(-i.Delivered.Value));
            }
        }
        data.lastId = data.Customers.SelectMany(c => c.Movements.Select(m => m.Id)
            .Concat(c.ExchangeCodes.SelectMany(e => e.Items.Select(i => i.Id).Append(e.Id)))).Max();
        return data;
    }

    public long NextId() => ++lastId;

    public Prize Prize(long id) => Prizes.Find(p => p.Id == id);
    public Category Category(long id) => Categories.Find(c => c.Id == id);

    /// <summary>Every exchanged line of every customer: what "redeemed" counts are made of.</summary>
    public IEnumerable<(long Prize, DateTime At, int Quantity)> Redemptions() =>
        Customers.SelectMany(c => c.ExchangeCodes).SelectMany(e => e.Items.Select(i => (i.Prize, e.At, i.Quantity)));
}

class Campaign { public long Id; public string Kind, Code, Name, PointsTag, CreditsTag, Period; public int AmountLastMovements, AmountPrizes, AmountDayNewsPrizes, Terminal; }
class Terminal { public string Serial, User, Password; }
class Operator { public int Id, Language; public string Username, Name, Surname; }
class Alliance { public int Channel; public long Program; public string Operator, Password, Terms, Privacy; }
class StaticContent { public string Type, Status, Body; }
class Catalog { public long Id; public string Description; public bool Enable, Validate; }
class Category { public long Id, IdFather; public string Description, ImageFile; public int Order; public bool Enabled; }
class Promotion { public long Id; public double Value; }
class DynOption { public string Id, Value; public bool Default; }
class DynField { public long Id; public string Name; public short Order, DataType; public int Length; public List<DynOption> Options = new(); }
class Geo { public long Id, Father; public int Level; public string Name; }

class Prize
{
    public long Id, Category, Catalog, Stock;
    public string Code, Name, Description, Image, Issued;
    public double Points, Money;
    public int MaxToExchange;
    public bool Enabled, Outstanding, Seasonal;
    public Promotion Promotion;
    public List<int> SeenDaysAgo = new();
    public List<DateTime> Seen;

    /// <summary>Points one unit costs: a promotion below 1 is a discount rate, otherwise the new price.</summary>
    public double UnitPoints => Promotion == null ? Points
        : Math.Round(Promotion.Value < 1 ? Points - Points * Promotion.Value : Promotion.Value);
}

class NewsItem
{
    public long Id, Category;
    public string Title, Summary, Text, Image, CategoryName;
    public int DaysAgo, ExpiresIn;
    public Dictionary<string, int> ReadDaysAgo = new();
    public DateTime Issued, Expires;
    public Dictionary<long, DateTime> Reads;
}

class Customer
{
    public long Id, Country, GeoLevel1, GeoLevel2, GeoLevel3, GeoLevel4, GeoLevel5;
    public string Number, Card, Password, UserName, Birthdate, Name, Surname, Gender, IdentityCard, Notes,
        Mail, Mobile, Telephone, Fax, Address, AddressNumber, AddressPrefix, Zip, PlayerId;
    public double Points, PointsToExpire, GeoLat, GeoLong;
    public int Device;
    public bool UsedForPromotions = true, UsedForStatistics = true, UsedByOthers;
    public List<DynValue> DynamicFields = new();
    public List<Move> Movements = new();
    public List<ExCode> ExchangeCodes = new();
    public List<Wish> Wishlist = new();
    public List<Push> Pushes = new();
    public List<Referral> Referrals = new();

    public double Charged => Movements.Sum(m => m.Charged);
    public double Used => Movements.Sum(m => m.Discharged);
    public int ExchangedPrizes => ExchangeCodes.SelectMany(e => e.Items).Sum(i => i.Quantity);
}

class DynValue { public string Id, Value; }
class Move { public long Id; public int Kind, DaysAgo; public double Charged, Discharged; public string Notes; public DateTime At; }
class ExItem { public long Id, Prize; public int Quantity; public double Points; public int? Delivered; public string Company, Tracking; public DateTime? DeliveredAt; }
class ExCode { public long Id; public string Code, Shipping; public int DaysAgo; public List<ExItem> Items = new(); public DateTime At; }
class Wish { public long Id, CatalogId; public string Code; public int Status; }
class Push { public long Id, PromotionId, NewId; public string Subject, Body; public short Status; public int DaysAgo; public DateTime At; }
class Referral { public long Id, Status; public string Name, Surname, Campaign, Date; }
