// Stand-in for Quavelio's trading service, which cannot be had: customers (거래처), the phone
// catalogue, condition and colour options with the makers that use them, and grade and option
// prices kept per date.
using System.Text.Json.Nodes;
using static TradeServer.Api;

namespace TradeServer;

public static class Settings
{
    static readonly string[] OptKeys = { "opt_id", "opt_type", "opt_name" };
    static readonly string[] CusKeys = { "cus_id", "cus_name", "cus_manager", "cus_email", "cus_addr", "cus_contact1",
        "cus_contact2", "bank_name", "bank_acc_no", "bank_acc_holder", "tax_no", "tax_co_name", "tax_co_repr",
        "tax_co_info1", "tax_co_info2", "cus_memo", "cus_area" };

    public static void Map(WebApplication app, Store db)
    {
        Row? Cus(HttpContext c, string id) => db.Customer(Me(c).SiteId, id);

        app.MapGet("/customers", (HttpContext c) =>
            Ok(new { customers = Arr(db.Customers.Where(r => r.Site == Me(c).SiteId).Select(r => r.D)) }));

        app.MapGet("/customers/{id}", (HttpContext c, string id) =>
            Cus(c, id) is { } r ? Ok(new { customer = r.D.DeepClone() }) : NoCustomer());

        app.MapPost("/customers", async (HttpContext c) =>
        {
            var d = Pick(await Body(c), CusKeys);
            if (S(d["cus_name"]).Trim() == "") return Fail("거래처명을 입력해주세요");
            d["cus_id"] = db.NextId();
            db.Customers.Add(new Row { Site = Me(c).SiteId, D = d });
            return Ok(new { customer = d.DeepClone() });
        });

        app.MapPut("/customers/{id}", async (HttpContext c, string id) =>
        {
            if (Cus(c, id) is not { } r) return NoCustomer();
            var d = Pick(await Body(c), CusKeys);
            if (S(d["cus_name"]).Trim() == "") return Fail("거래처명을 입력해주세요");
            d["cus_id"] = id;
            r.D = d;
            return Ok(new { customer = d.DeepClone() });
        });

        app.MapDelete("/customers/{id}", (HttpContext c, string id) =>
            Cus(c, id) is { } r && db.Customers.Remove(r) ? Ok(new { deleted_cnt = 1 }) : NoCustomer());

        app.MapGet("/data/phones", () => Ok(new
        {
            phones = Arr(db.Phones.Select(m =>
            {
                var o = Pick(m, new[] { "model_id", "maker_kor", "maker_id", "model_no", "model_name_pre", "model_name_eng", "model_name_kor" });
                o["model_cap"] = string.Join(",", Caps(m));
                return o;
            }))
        }));

        // Options: "O" condition (상태), "C" colour.
        app.MapGet("/settings/cond", (HttpContext c) =>
            Ok(new { opts = Arr(db.Options.Where(r => r.Site == Me(c).SiteId).Select(r => r.D)) }));

        app.MapPost("/settings/cond", async (HttpContext c) =>
        {
            var d = Pick(await Body(c), OptKeys);
            var err = CheckOption(db, Me(c).SiteId, d, "");
            if (err != null) return Fail(err);
            d["opt_id"] = db.NextId();
            db.Options.Add(new Row { Site = Me(c).SiteId, D = d });
            return Ok(new { opt = d.DeepClone() });
        });

        app.MapPut("/settings/cond/{id}", async (HttpContext c, string id) =>
        {
            if (db.Option(Me(c).SiteId, id) is not { } r) return Ok(new { updated_cnt = 0 });
            var d = Pick(await Body(c), OptKeys);
            var err = CheckOption(db, Me(c).SiteId, d, id);
            if (err != null) return Fail(err);
            (d["opt_id"], r.D) = (id, d);
            return Ok(new { updated_cnt = 1 });
        });

        // Deleting an option also takes it off every maker and out of the stored option prices.
        app.MapDelete("/settings/cond/{id}", (HttpContext c, string id) =>
        {
            var site = Me(c).SiteId;
            if (db.Option(site, id) is not { } r) return Fail("옵션을 찾을 수 없습니다.", "404");
            db.Options.Remove(r);
            foreach (var (k, set) in db.MakerOpts) if (k.Site == site) set.Remove(id);
            foreach (var k in db.OptPrices.Keys.Where(k => k.Site == site && k.Opt == id).ToList()) db.OptPrices.Remove(k);
            return Ok(new { deleted_cnt = 1 });
        });

        // Each maker of the catalogue with the options it uses.
        app.MapGet("/settings/phones2", (HttpContext c) =>
        {
            var site = Me(c).SiteId;
            return Ok(new
            {
                makers = Arr(db.Phones.GroupBy(m => S(m["maker_id"])).Select(g => new JsonObject
                {
                    ["maker_id"] = g.Key,
                    ["maker_kor"] = S(g.First()["maker_kor"]),
                    ["opts"] = Arr(db.Options.Where(r => r.Site == site && Used(db, site, g.Key).Contains(S(r.D["opt_id"]))).Select(r => r.D))
                }))
            });
        });

        // The options of one type each maker uses, replaced as a whole: {opt_type, phones:[{maker_id or model_id, opts}]}.
        app.MapPost("/settings/phones", async (HttpContext c) =>
        {
            var site = Me(c).SiteId;
            var b = await Body(c);
            var type = S(b["opt_type"]);
            if (type != "O" && type != "C") return Fail("옵션 종류를 확인해주세요.");
            var chosen = new List<(string Maker, string Opt)>();
            foreach (var ph in (b["phones"] as JsonArray ?? new()).OfType<JsonObject>())
            {
                var maker = S(ph["maker_id"]) is { Length: > 0 } mk ? mk : S(db.Model(S(ph["model_id"]))?["maker_id"]);
                if (!db.Phones.Any(m => S(m["maker_id"]) == maker)) return Fail("제조사를 찾을 수 없습니다.");
                foreach (var o in (ph["opts"] as JsonArray ?? new()).OfType<JsonObject>())
                {
                    if (db.Option(site, S(o["opt_id"])) is not { } r || S(r.D["opt_type"]) != type) return Fail("옵션을 찾을 수 없습니다.");
                    chosen.Add((maker, S(o["opt_id"])));
                }
            }
            foreach (var maker in db.Phones.Select(m => S(m["maker_id"])).Distinct())
            {
                var set = Used(db, site, maker);
                set.RemoveWhere(id => S(db.Option(site, id)?.D["opt_type"]) == type);
                set.UnionWith(chosen.Where(x => x.Maker == maker).Select(x => x.Opt));
            }
            return Ok(new { updated_cnt = chosen.Count });
        });

        // Grade prices: every model x capacity x grade of the catalogue, 0 where nothing is stored for the day.
        app.MapGet("/prices/grades/{date}", (HttpContext c, string date) =>
        {
            if (!Date(date, out var d)) return BadDay();
            var (site, day) = (Me(c).SiteId, d.ToString("yyyy-MM-dd"));
            return Ok(new
            {
                phones = Arr(db.Phones.Select(m =>
                {
                    var o = Pick(m, new[] { "maker_id", "model_id", "model_no", "model_name_eng", "model_name_kor" });
                    o["caps"] = Arr(Caps(m).Select(cap => new JsonObject
                    {
                        ["cap"] = cap,
                        ["grades"] = Arr(db.Grades.Select(g => new JsonObject
                        {
                            ["gr_id"] = S(g["gr_id"]),
                            ["gr_name"] = S(g["gr_name"]),
                            ["gr_price"] = db.GradePrices.GetValueOrDefault((site, day, S(m["model_id"]), cap, S(g["gr_id"])))
                        }))
                    }));
                    return o;
                }))
            });
        });

        // Only the changed cells are posted; they are merged into that day.
        app.MapPost("/prices/grades/{date}", async (HttpContext c, string date) =>
        {
            if (!Date(date, out var d)) return BadDay();
            var cells = new List<((string, string, string, string, string) Key, int Price)>();
            foreach (var ph in Items(await Body(c), "phones"))
            {
                var model = db.Model(S(ph["model_id"]));
                if (model == null) return Fail("모델을 찾을 수 없습니다.");
                foreach (var cap in Items(ph, "caps"))
                {
                    if (!Caps(model).Contains(S(cap["cap"]))) return Fail($"{S(model["model_name_kor"])}: 없는 용량입니다.");
                    foreach (var g in Items(cap, "grades"))
                    {
                        if (!db.Grades.Any(x => S(x["gr_id"]) == S(g["gr_id"]))) return Fail("등급을 찾을 수 없습니다.");
                        cells.Add(((Me(c).SiteId, d.ToString("yyyy-MM-dd"), S(model["model_id"]), S(cap["cap"]), S(g["gr_id"])), I(g["gr_price"])));
                    }
                }
            }
            cells.ForEach(x => db.GradePrices[x.Key] = x.Price);
            return Ok(new { updated_cnt = cells.Count });
        });

        // Option prices: per model of the catalogue, the options priced on that day.
        app.MapGet("/prices/options/{date}", (HttpContext c, string date) =>
        {
            if (!Date(date, out var d)) return BadDay();
            var (site, day) = (Me(c).SiteId, d.ToString("yyyy-MM-dd"));
            return Ok(new
            {
                phones = Arr(db.Phones.Select(m =>
                {
                    var o = Pick(m, new[] { "maker_id", "model_id", "model_no", "model_name_kor" });
                    o["opts"] = Arr(db.Options.Where(r => r.Site == site).Select(r =>
                        db.OptPrices.TryGetValue((site, day, S(m["model_id"]), S(r.D["opt_id"])), out var price)
                            ? Priced(r.D, price) : null).Where(x => x != null));
                    return o;
                }))
            });
        });

        app.MapPost("/prices/options/{date}", async (HttpContext c, string date) =>
        {
            if (!Date(date, out var d)) return BadDay();
            var site = Me(c).SiteId;
            var cells = new List<((string, string, string, string) Key, int Price)>();
            foreach (var ph in Items(await Body(c), "phones"))
            {
                if (db.Model(S(ph["model_id"])) == null) return Fail("모델을 찾을 수 없습니다.");
                foreach (var o in Items(ph, "opts"))
                {
                    if (db.Option(site, S(o["opt_id"])) == null) return Fail("옵션을 찾을 수 없습니다.");
                    cells.Add(((site, d.ToString("yyyy-MM-dd"), S(ph["model_id"]), S(o["opt_id"])), I(o["opt_price"])));
                }
            }
            cells.ForEach(x => db.OptPrices[x.Key] = x.Price);
            return Ok(new { updated_cnt = cells.Count });
        });

        // The days that have stored prices, newest first.
        app.MapGet("/prices/grades", (HttpContext c) => Ok(new { days = Days(db.GradePrices.Keys.Where(k => k.Site == Me(c).SiteId).Select(k => k.Day)) }));
        app.MapGet("/prices/options", (HttpContext c) => Ok(new { days = Days(db.OptPrices.Keys.Where(k => k.Site == Me(c).SiteId).Select(k => k.Day)) }));
    }

    static JsonObject Priced(JsonObject opt, int price)
    {
        var o = Pick(opt, OptKeys);
        o["opt_price"] = price;
        return o;
    }

    static IResult NoCustomer() => Fail("거래처를 찾을 수 없습니다.", "404");
    static IResult BadDay() => Fail("날짜를 확인해주세요.");

    static IEnumerable<string> Caps(JsonObject model) =>
        (model["caps"] as JsonArray ?? new()).Select(S).DefaultIfEmpty("0");

    static IEnumerable<JsonObject> Items(JsonObject o, string key) => (o[key] as JsonArray ?? new()).OfType<JsonObject>();

    static HashSet<string> Used(Store db, string site, string maker) =>
        db.MakerOpts.TryGetValue((site, maker), out var set) ? set : db.MakerOpts[(site, maker)] = new();

    static JsonArray Days(IEnumerable<string> days) =>
        Arr(days.Distinct().OrderDescending().Select(d => new JsonObject { ["day"] = d }));

    static string? CheckOption(Store db, string site, JsonObject d, string id)
    {
        var (type, name) = (S(d["opt_type"]), S(d["opt_name"]).Trim());
        if (type != "O" && type != "C") return "옵션 종류를 확인해주세요.";
        if (name == "") return "옵션명을 입력해주세요.";
        if (db.Options.Any(r => r.Site == site && S(r.D["opt_id"]) != id && S(r.D["opt_type"]) == type && S(r.D["opt_name"]) == name))
            return "이미 등록된 옵션입니다.";
        d["opt_name"] = name;
        return null;
    }
}
