// Stand-in for Quavelio's trading service, which cannot be had: the state it keeps, in memory only,
// seeded from seed.json beside this project (one site, its admin, the phone catalogue, the grades).
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using JWT.Algorithms;
using JWT.Builder;
using static TradeServer.Api;

namespace TradeServer;

// The signed-in user and site a Bearer token names.
public record Who(JsonObject User, JsonObject Site)
{
    public string SiteId => S(Site["site_id"]);
    public string Puid => S(User["puid"]);
}

// A site-owned record: customer or option.
public class Row { public string Site = ""; public JsonObject D = new(); }

// A stock item: its fields as the client reads them, who entered it, and its events.
public class Item : Row { public string Puid = ""; public List<JsonObject> Events = new(); }

// A receiving ("R") or shipping ("S") slip. Items lists what was ever shipped on an S slip.
public class Slip
{
    public string Id = "", Site = "", Kind = "", CusId = "", Memo = "", Puid = "";
    public DateTime Date;
    public bool Issued;
    public List<string> Items = new();
}

public class Store
{
    // IMEI checks a site created through POST /join/pc starts with.
    public const int NewSiteCredit = 100;

    public static readonly string[] SiteKeys = { "site_id", "site_name", "co_name", "co_area", "co_manager", "co_email",
        "co_contact1", "co_contact2", "co_addr", "bank_name", "bank_acc_no", "bank_acc_holder", "tax_no", "tax_co_name",
        "tax_co_repr", "tax_co_info1", "tax_co_info2", "last_grade_date", "last_opt_date", "is_active" };
    public static readonly string[] UserKeys = { "puid", "site_id", "user_id", "user_pass", "pu_name", "phone_no", "co_name",
        "user_nick", "user_memo", "perm", "inv_code", "inv_phone_no", "inv_status_text", "created_at" };
    public static readonly Dictionary<string, string> StatusText = new()
    {
        ["1"] = "입고대기", ["2"] = "재고", ["3"] = "출고완료", ["4"] = "출고보류", ["5"] = "입고보류", ["6"] = "반품완료"
    };

    public List<JsonObject> Sites = new(), Users = new(), Phones = new(), Grades = new();
    public List<Row> Customers = new(), Options = new();
    public Dictionary<(string Site, string Uuid), Item> Items = new();
    public List<Slip> Slips = new();
    public Dictionary<(string Site, string Maker), HashSet<string>> MakerOpts = new();
    public Dictionary<(string Site, string Day, string Model, string Cap, string Gr), int> GradePrices = new();
    public Dictionary<(string Site, string Day, string Model, string Opt), int> OptPrices = new();

    int next = 1000;
    readonly byte[] secret = RandomNumberGenerator.GetBytes(32);

    public string NextId() => (next++).ToString();

    public static Store Load(string path)
    {
        var seed = JsonNode.Parse(File.ReadAllText(path))!.AsObject();
        var db = new Store();
        foreach (var s in seed["sites"]!.AsArray())
        {
            var site = Pick(s!.AsObject(), SiteKeys);
            site["imei_credit"] = I(s["imei_credit"]);
            site["is_active"] = "1";
            db.Sites.Add(site);
        }
        foreach (var u in seed["users"]!.AsArray())
        {
            var user = Pick(u!.AsObject(), UserKeys);
            user["is_admin"] = I(u["is_admin"]);
            user["created_at"] = Dt(DateTime.Now);
            db.Users.Add(user);
        }
        db.Phones.AddRange(seed["phones"]!.AsArray().Select(p => p!.AsObject()));
        db.Grades.AddRange(seed["grades"]!.AsArray().Select(g => g!.AsObject()));
        return db;
    }

    public string Token(JsonObject user) => Jwt().AddClaim("exp", DateTimeOffset.UtcNow.AddHours(12).ToUnixTimeSeconds())
        .AddClaim("puid", S(user["puid"])).AddClaim("site_id", S(user["site_id"])).AddClaim("user_id", S(user["user_id"])).Encode();

    // The user and site of a valid, unexpired token; null for anything else.
    public Who? Verify(string token)
    {
        try
        {
            var claims = JsonNode.Parse(Jwt().MustVerifySignature().Decode(token))!;
            var user = Users.Find(u => S(u["puid"]) == S(claims["puid"]) && S(u["site_id"]) == S(claims["site_id"]));
            var site = SiteById(S(claims["site_id"]));
            return user == null || site == null ? null : new Who(user, site);
        }
        catch (Exception) { return null; }
    }

    // HS256, as the client's decoder expects; the library marks HMAC obsolete for new designs.
#pragma warning disable CS0618
    JwtBuilder Jwt() => JwtBuilder.Create().WithAlgorithm(new HMACSHA256Algorithm()).WithSecret(secret);
#pragma warning restore CS0618

    public JsonObject? SiteById(string id) => Sites.Find(s => S(s["site_id"]) == id);
    public JsonObject? SiteByName(string name) => Sites.Find(s => S(s["site_name"]) == name);
    public JsonObject? UserById(string userId) => userId == "" ? null : Users.Find(u => S(u["user_id"]) == userId);
    public JsonObject? Model(string modelId) => Phones.Find(m => S(m["model_id"]) == modelId);
    public Row? Customer(string site, string id) => Customers.Find(r => r.Site == site && S(r.D["cus_id"]) == id);
    public string CusName(string site, string id) => Customer(site, id) is { } r ? S(r.D["cus_name"]) : "";
    public Row? Option(string site, string id) => Options.Find(r => r.Site == site && S(r.D["opt_id"]) == id);

    // The site record as SiteData reads it; the last price dates come from the stored prices.
    public JsonObject SiteOut(JsonObject site)
    {
        var o = (JsonObject)site.DeepClone();
        var id = S(site["site_id"]);
        o["last_grade_date"] = GradePrices.Keys.Where(k => k.Site == id).Select(k => k.Day).DefaultIfEmpty("").Max();
        o["last_opt_date"] = OptPrices.Keys.Where(k => k.Site == id).Select(k => k.Day).DefaultIfEmpty("").Max();
        return o;
    }

    // A user as UserData reads it (no password).
    public static JsonObject UserOut(JsonObject user)
    {
        var o = (JsonObject)user.DeepClone();
        o.Remove("user_pass");
        return o;
    }

    // A stock item as GoodsData reads it, with the current names of its vendor and buyer.
    public JsonObject ItemOut(Item it)
    {
        var o = (JsonObject)it.D.DeepClone();
        o["vendor_name"] = CusName(it.Site, S(o["vendor_cus_id"]));
        o["buyer_name"] = CusName(it.Site, S(o["buyer_cus_id"]));
        return o;
    }

    public IEnumerable<Item> SiteItems(string site) => Items.Values.Where(i => i.Site == site);
}
