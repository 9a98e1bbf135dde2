// Stand-in for Quavelio's trading service, which cannot be had: stock items, the stock events that
// change them (kept as each item's history), IMEI lookups, and receiving and shipping slips whose
// counts and sums are computed from the items on them.
using System.Text.Json.Nodes;
using static TradeServer.Api;

namespace TradeServer;

public static class Goods
{
    static readonly string[] Strs = { "stock_uuid", "stock_status", "stock_status_text", "model_id", "model_no",
        "model_name_kor", "imei_no", "serial_no", "phone_cap", "phone_color", "phone_cond", "phone_memo", "gr_id",
        "gr_text", "recv_id", "ship_id", "vendor_cus_id", "vendor_name", "buyer_cus_id", "buyer_name" };
    static readonly string[] Prices = { "recv_price_base", "recv_price_adj", "recv_price_final",
        "ship_price_base", "ship_price_adj", "ship_price_final" };
    // What event 101 may change; status, slips and prices change through their own events.
    static readonly string[] Editable = { "model_id", "imei_no", "serial_no", "phone_cap", "phone_color", "phone_cond",
        "phone_memo", "gr_id" };
    static readonly Dictionary<int, string> Names = new()
    {
        [100] = "입고등록", [101] = "정보수정", [109] = "입고취소", [110] = "가격수정", [111] = "매입가수정",
        [112] = "출고가수정", [300] = "재입고", [310] = "출고", [311] = "출고취소", [400] = "입고보류",
        [401] = "입고보류해제", [402] = "반품완료", [410] = "출고보류", [411] = "출고보류해제", [500] = "분실조회"
    };
    // The states an event may start from (unlisted: any) and the state it leaves.
    static readonly Dictionary<int, string> From = new()
    {
        [109] = "125", [300] = "34", [310] = "2", [311] = "34", [400] = "2", [401] = "5", [402] = "25", [410] = "3", [411] = "4"
    };
    static readonly Dictionary<int, string> To = new()
    {
        [300] = "2", [310] = "3", [311] = "2", [400] = "5", [401] = "2", [402] = "6", [410] = "4", [411] = "3"
    };

    public static void Map(WebApplication app, Store db)
    {
        app.MapPost("/stock", async (HttpContext c) =>
        {
            var w = Me(c);
            var b = await Body(c);
            var type = I(b["event_type"]);
            if (!Names.ContainsKey(type)) return Fail($"알 수 없는 이벤트입니다. ({type})");
            var payloads = type == 402
                ? new List<JsonObject> { new() { ["stock_uuid"] = S(b["stock_uuid"]), ["payload"] = b["payload"]?.DeepClone() } }
                : (b["payloads"] as JsonArray ?? new()).OfType<JsonObject>().ToList();
            if (payloads.Count == 0) return Fail("처리할 제품이 없습니다.");
            // Every payload is checked before any is applied, so a post changes all its items or none.
            var todo = new List<Action>();
            var uuids = new HashSet<string>();
            foreach (var p in payloads)
            {
                var err = uuids.Add(S(p["stock_uuid"])) ? (type == 100 ? Create(db, w, p, todo) : Change(db, w, type, p, todo))
                    : $"같은 재고번호가 두 번 있습니다. ({S(p["stock_uuid"])})";
                if (err != null) return Fail(err);
            }
            todo.ForEach(t => t());
            return Ok(new { updated_cnt = payloads.Count });
        });

        app.MapGet("/stock", (HttpContext c) =>
        {
            var items = db.SiteItems(Me(c).SiteId).Where(i => !B(i.D["is_canceled"]));
            if (Q(c, "search_no") is { Length: > 0 } no)
                items = items.Where(i => S(i.D["stock_uuid"]) == no || S(i.D["imei_no"]) == no);
            if (Q(c, "stock_status") is { Length: > 0 } st)
            {
                var set = (st.StartsWith("in:") ? st[3..] : st).Split(',').Select(x => x.Trim()).ToHashSet();
                items = items.Where(i => set.Contains(S(i.D["stock_status"])));
            }
            foreach (var key in new[] { "vendor_cus_id", "model_id" })
                if (Q(c, key) is { Length: > 0 } v) items = items.Where(i => S(i.D[key]) == v);
            if (Q(c, "stocked_at") is { Length: > 0 } at)
                items = items.Where(i => Date(S(i.D["stocked_at"]), out var d) && InDays(d, at));
            if (Between(Q(c, "phone_cap"), out var lo, out var hi))
                items = items.Where(i => int.TryParse(S(i.D["phone_cap"]), out var cap)
                    && cap >= (int.TryParse(lo, out var l) ? l : 0) && cap <= (int.TryParse(hi, out var h) ? h : int.MaxValue));
            return Ok(new { stocks = Arr(items.OrderByDescending(i => S(i.D["stocked_at"])).Select(db.ItemOut)) });
        });

        app.MapGet("/stock/{uuid}", (HttpContext c, string uuid) =>
            db.Items.TryGetValue((Me(c).SiteId, uuid), out var it) ? Ok(new { stock = db.ItemOut(it) }) : NoItem(uuid));

        app.MapGet("/stock/{uuid}/events", (HttpContext c, string uuid) =>
            db.Items.TryGetValue((Me(c).SiteId, uuid), out var it) ? Ok(new { events = Arr(it.Events) }) : NoItem(uuid));

        app.MapGet("/stock/{uuid}/events/{id}", (HttpContext c, string uuid, string id) =>
            db.Items.TryGetValue((Me(c).SiteId, uuid), out var it) && it.Events.Find(e => S(e["cmd_id"]) == id) is { } ev
                ? Ok(ev.DeepClone()) : Fail("이벤트를 찾을 수 없습니다.", "404"));

        app.MapGet("/pc/{site}/stock_uuid", (HttpContext c) =>
            db.SiteItems(Me(c).SiteId).FirstOrDefault(i => !B(i.D["is_canceled"]) && S(i.D["imei_no"]) == Q(c, "imei_no")) is { } it
                ? Ok(new { stock_uuid = S(it.D["stock_uuid"]) }) : Fail("등록된 IMEI가 아닙니다.", "404"));

        // IMEI check: each check uses one of the site's imei_credit.
        app.MapGet("/pc/{site}/imei", (HttpContext c) =>
        {
            var site = Me(c).Site;
            var credit = I(site["imei_credit"]);
            if (credit <= 0) return Fail("IMEI 조회 가능 건수가 없습니다.", "403");
            site["imei_credit"] = credit - 1;
            return Ok(new { is_valid_imei = ImeiValid(Q(c, "imei_no")), imei_credit = credit - 1 });
        });

        SlipRoutes(app, db, "R", "receiving", "recv", "recvs", "stocked_at");
        SlipRoutes(app, db, "S", "shipping", "ship", "ships", "shipped_at");

        // 입고 전표: the signed-in user's open slip takes the supplier, date and memo, and with
        // is_issuing_slip the user's pending items (status 1) go into stock on it.
        app.MapPost("/receiving/slip", async (HttpContext c) =>
        {
            var w = Me(c);
            var b = await Body(c);
            if (db.Customer(w.SiteId, S(b["cus_id"])) == null) return Fail("매입처를 선택하세요");
            if (!Date(S(b["recv_date"]), out var date)) return Fail("입고일자를 확인해주세요.");
            var slip = db.Slips.Find(s => s.Kind == "R" && s.Site == w.SiteId && !s.Issued && s.Puid == w.Puid);
            var pending = db.SiteItems(w.SiteId).Where(i => i.Puid == w.Puid && S(i.D["stock_status"]) == "1"
                && !B(i.D["is_canceled"]) && (S(i.D["recv_id"]) == "" || S(i.D["recv_id"]) == slip?.Id)).ToList();
            var issue = B(b["is_issuing_slip"]);
            if (issue && pending.Count == 0) return Fail("입고할 제품이 없습니다.");
            if (slip == null) db.Slips.Add(slip = new Slip { Id = db.NextId(), Kind = "R", Site = w.SiteId, Puid = w.Puid });
            slip.CusId = S(b["cus_id"]);
            slip.Date = date;
            slip.Memo = S(b["recv_memo"]);
            slip.Issued = issue;
            foreach (var i in pending) OnReceipt(i, slip);
            return Ok(new { recv_id = slip.Id });
        });

        app.MapPost("/shipping/slip", async (HttpContext c) =>
        {
            var w = Me(c);
            var b = await Body(c);
            if (db.Customer(w.SiteId, S(b["cus_id"])) == null) return Fail("출고처를 선택하세요");
            if (!Date(S(b["ship_date"]), out var date)) return Fail("출고일자를 확인해주세요.");
            var slip = new Slip { Id = db.NextId(), Kind = "S", Site = w.SiteId, Puid = w.Puid, CusId = S(b["cus_id"]),
                Date = date, Memo = S(b["ship_memo"]), Issued = true };
            db.Slips.Add(slip);
            return Ok(new { ship_id = slip.Id });
        });

        // 출고등록 대기리스트: the items on the site's shipping slips not yet issued, by day and buyer when given.
        app.MapGet("/shipping/temp", (HttpContext c) =>
        {
            var site = Me(c).SiteId;
            var slips = db.Slips.Where(s => s.Kind == "S" && s.Site == site && !s.Issued
                && (Q(c, "ship_date") == "" || (Date(Q(c, "ship_date"), out var d) && s.Date.Date == d.Date))
                && (Q(c, "cus_id") == "" || s.CusId == Q(c, "cus_id")));
            return Ok(new { stocks = Arr(slips.SelectMany(s => On(db, s, false)).Select(db.ItemOut)) });
        });
    }

    // The routes both slip kinds share: list, sum, detail, memo, delete, memo by date and client.
    static void SlipRoutes(WebApplication app, Store db, string kind, string path, string pre, string listKey, string sumKey)
    {
        IEnumerable<Slip> Issued(HttpContext c) => db.Slips.Where(s => s.Kind == kind && s.Site == Me(c).SiteId && s.Issued);
        Slip? Find(HttpContext c, string id) => Issued(c).FirstOrDefault(s => s.Id == id);
        // A slip not yet issued (입고 임시저장) can be opened too.
        Slip? Open(HttpContext c, string id) => db.Slips.FirstOrDefault(s => s.Kind == kind && s.Site == Me(c).SiteId && s.Id == id);

        IResult List(HttpContext c, string range) => Ok(new Dictionary<string, JsonArray> { [listKey] = Rows(db, Issued(c)
            .Where(s => (Q(c, range) == "" || InDays(s.Date, Q(c, range))) && (Q(c, "cus_id") is "" || Q(c, "cus_id") == s.CusId))) });
        app.MapGet($"/{path}/slip", (HttpContext c) => List(c, pre + "_date"));
        app.MapGet($"/{path}/sum", (HttpContext c) => List(c, sumKey));

        app.MapGet($"/{path}/slip/{{id}}", (HttpContext c, string id) =>
        {
            if (Open(c, id) is not { } slip) return NoSlip();
            var o = Header(db, slip);
            o["stocks"] = Arr(On(db, slip, true).Select(i =>
            {
                var g = db.ItemOut(i);
                // On a shipping slip an item shipped back off it (311, 300) is listed as canceled.
                if (kind == "S") g["is_canceled"] = S(i.D["ship_id"]) != slip.Id;
                return g;
            }));
            return Ok(o);
        });

        app.MapPut($"/{path}/slip/{{id}}", async (HttpContext c, string id) =>
        {
            if (Find(c, id) is not { } slip) return NoSlip();
            slip.Memo = S((await Body(c))[pre + "_memo"]);
            return Ok(new { updated_cnt = 1 });
        });

        // Deleting a receiving slip removes its items; a shipping slip puts its items back in stock.
        app.MapDelete($"/{path}/slip/{{id}}", (HttpContext c, string id) =>
        {
            if (Find(c, id) is not { } slip) return NoSlip();
            var items = On(db, slip, false).ToList();
            if (kind == "R" && items.Any(i => !B(i.D["is_canceled"]) && "346".Contains(S(i.D["stock_status"]))))
                return Fail("출고 또는 반품된 제품이 있어 삭제할 수 없습니다.");
            foreach (var i in items)
            {
                if (kind == "R") db.Items.Remove((i.Site, S(i.D["stock_uuid"])));
                else { Apply(db, i, 311, new JsonObject(), null); Log(db, i, 311, Me(c), new JsonObject { ["ship_id"] = slip.Id }); }
            }
            db.Slips.Remove(slip);
            return Ok(new { deleted_cnt = 1 });
        });

        app.MapPost($"/{path}/{{date}}/{{client}}", async (HttpContext c, string date, string client) =>
        {
            var b = await Body(c);
            if (!Date(date, out var day)) return Fail("날짜를 확인해주세요.");
            var slips = Issued(c).Where(s => s.Date.Date == day.Date && (s.CusId == client || db.CusName(s.Site, s.CusId) == client)).ToList();
            if (b.ContainsKey(pre + "_memo")) slips.ForEach(s => s.Memo = S(b[pre + "_memo"]));
            return Ok(new { updated_cnt = slips.Count });
        });
    }

    static IResult NoItem(string uuid) => Fail($"재고번호 {uuid}를 찾을 수 없습니다.", "404");
    static IResult NoSlip() => Fail("전표를 찾을 수 없습니다.", "404");

    // Items on a slip; withCanceled adds the canceled ones and those shipped back off it.
    static IEnumerable<Item> On(Store db, Slip slip, bool withCanceled) => slip.Kind == "R"
        ? db.SiteItems(slip.Site).Where(i => S(i.D["recv_id"]) == slip.Id && (withCanceled || !B(i.D["is_canceled"])))
        : slip.Items.Select(u => db.Items.GetValueOrDefault((slip.Site, u)))
            .OfType<Item>().Where(i => withCanceled || S(i.D["ship_id"]) == slip.Id);

    static JsonObject Header(Store db, Slip s) => s.Kind == "R"
        ? new() { ["recv_id"] = s.Id, ["recv_date"] = Dt(s.Date), ["vendor_cus_id"] = s.CusId,
            ["vendor_name"] = db.CusName(s.Site, s.CusId), ["recv_memo"] = s.Memo }
        : new() { ["ship_id"] = s.Id, ["ship_date"] = Dt(s.Date), ["buyer_cus_id"] = s.CusId,
            ["buyer_name"] = db.CusName(s.Site, s.CusId), ["ship_memo"] = s.Memo };

    // Slip rows (IncomingData / OutgoingData), counted and summed from the items on each. Receiving:
    // valid = not sent back (6). Shipping: valid = shipped, not held (3); keys in this order because
    // the client's setters recompute final and profit from sum_recv_price_final.
    static JsonArray Rows(Store db, IEnumerable<Slip> slips) => new(slips.OrderByDescending(s => s.Date).Select(s =>
    {
        var all = On(db, s, false).ToList();
        int N(string st) => all.Count(i => S(i.D["stock_status"]) == st);
        int Sum(string key, bool valid = false) => all.Where(i => !valid || (s.Kind == "R"
            ? S(i.D["stock_status"]) != "6" : S(i.D["stock_status"]) == "3")).Sum(i => I(i.D[key]));
        var o = Header(db, s);
        var valid = s.Kind == "R" ? all.Count - N("6") : N("3");
        var row = s.Kind == "R"
            ? new (string, int)[] { ("recv_qty", all.Count), ("valid_qty", valid), ("valid_amt", Sum("recv_price_final", true)),
                ("send_back_qty", N("6")), ("send_left_qty", valid), ("recv_hold_qty", N("5")), ("sum_recv_qty", all.Count),
                ("sum_recv_price_base", Sum("recv_price_base")), ("sum_recv_price_adj", Sum("recv_price_adj")),
                ("sum_recv_price_final", Sum("recv_price_final")) }
            : new (string, int)[] { ("ship_qty", all.Count), ("valid_qty", valid), ("valid_amt", Sum("ship_price_final", true)),
                ("get_back_qty", s.Items.Count - all.Count), ("get_left_qty", all.Count), ("ship_hold_qty", N("4")),
                ("sum_ship_qty", all.Count), ("sum_recv_price_final", Sum("recv_price_final")),
                ("sum_ship_price_base", Sum("ship_price_base")), ("sum_ship_price_adj", Sum("ship_price_adj")),
                ("sum_ship_price_final", Sum("ship_price_final")), ("profit", Sum("ship_price_final") - Sum("recv_price_final")) };
        foreach (var (k, v) in row) o[k] = v;
        return (JsonNode)o;
    }).ToArray());

    // Event 100: a new item, pending (1) unless it names an issued receiving slip.
    static string? Create(Store db, Who w, JsonObject p, List<Action> todo)
    {
        var uuid = S(p["stock_uuid"]);
        if (uuid == "") return "재고번호가 없습니다.";
        if (db.Items.ContainsKey((w.SiteId, uuid))) return $"이미 등록된 재고번호입니다. ({uuid})";
        if (db.Model(S(p["model_id"])) == null) return "모델을 선택하세요";
        var recv = S(p["recv_id"]);
        var slip = db.Slips.Find(s => s.Kind == "R" && s.Site == w.SiteId && s.Id == recv);
        if (recv != "" && slip == null) return "입고전표를 찾을 수 없습니다.";
        todo.Add(() =>
        {
            var d = Pick(p, Strs);
            foreach (var k in new[] { "ship_id", "buyer_cus_id", "vendor_cus_id" }) d[k] = "";
            foreach (var k in Prices) d[k] = k.StartsWith("ship") ? 0 : I(p[k]);
            if (!p.ContainsKey("recv_price_final")) d["recv_price_final"] = I(p["recv_price_base"]) + I(p["recv_price_adj"]);
            d["profit"] = 0;
            d["stocked_at"] = Dt(Date(S(p["stocked_at"]), out var at) ? at : DateTime.Now);
            d["shipped_at"] = null;
            d["is_canceled"] = false;
            d["stock_status"] = "1";
            var it = new Item { Site = w.SiteId, Puid = w.Puid, D = d };
            Describe(db, it);
            if (slip != null) OnReceipt(it, slip);
            db.Items[(w.SiteId, uuid)] = it;
            Log(db, it, 100, w, p);
        });
        return null;
    }

    static string? Change(Store db, Who w, int type, JsonObject p, List<Action> todo)
    {
        var uuid = S(p["stock_uuid"]);
        if (!db.Items.TryGetValue((w.SiteId, uuid), out var it) || B(it.D["is_canceled"]))
            return $"재고번호 {uuid}를 찾을 수 없습니다.";
        var st = S(it.D["stock_status"]);
        if (From.TryGetValue(type, out var from) && !from.Contains(st))
            return $"{Store.StatusText[st]} 상태의 제품은 {Names[type]}할 수 없습니다. ({uuid})";
        Slip? ship = null;
        if (type == 310 && (ship = db.Slips.Find(s => s.Kind == "S" && s.Site == w.SiteId && s.Id == S(p["ship_id"]))) == null)
            return "출고전표를 찾을 수 없습니다.";
        if (type == 101 && p.ContainsKey("model_id") && db.Model(S(p["model_id"])) == null) return "모델을 찾을 수 없습니다.";
        todo.Add(() => { Apply(db, it, type, p, ship); Log(db, it, type, w, p); });
        return null;
    }

    static void Apply(Store db, Item it, int type, JsonObject p, Slip? ship)
    {
        var d = it.D;
        switch (type)
        {
            case 101:
                foreach (var k in Editable.Where(p.ContainsKey)) d[k] = S(p[k]);
                Describe(db, it);
                break;
            case 109: d["is_canceled"] = true; break;
            case 110: case 111: case 112:
                foreach (var side in new[] { "recv", "ship" }.Where(s => type == 110 || (type == 111) == (s == "recv")))
                {
                    var keys = Prices.Where(k => k.StartsWith(side) && p.ContainsKey(k)).ToList();
                    keys.ForEach(k => d[k] = I(p[k]));
                    if (keys.Count > 0 && !p.ContainsKey(side + "_price_final"))
                        d[side + "_price_final"] = I(d[side + "_price_base"]) + I(d[side + "_price_adj"]);
                }
                break;
            case 300: case 311:
                d["ship_id"] = "";
                d["buyer_cus_id"] = "";
                d["shipped_at"] = null;
                foreach (var k in Prices.Where(k => k.StartsWith("ship"))) d[k] = 0;
                break;
            case 310:
                d["ship_id"] = ship!.Id;
                d["buyer_cus_id"] = ship.CusId;
                d["shipped_at"] = Dt(ship.Date);
                if (!ship.Items.Contains(S(d["stock_uuid"]))) ship.Items.Add(S(d["stock_uuid"]));
                break;
        }
        if (To.TryGetValue(type, out var to)) d["stock_status"] = to;
        d["stock_status_text"] = Store.StatusText[S(d["stock_status"])];
        d["profit"] = S(d["ship_id"]) == "" ? 0 : I(d["ship_price_final"]) - I(d["recv_price_final"]);
    }

    // Model and grade names from the catalogue and the grade list.
    static void Describe(Store db, Item it)
    {
        var model = db.Model(S(it.D["model_id"]))!;
        it.D["model_no"] = S(model["model_no"]);
        it.D["model_name_kor"] = S(model["model_name_kor"]);
        it.D["gr_text"] = S(db.Grades.Find(g => S(g["gr_id"]) == S(it.D["gr_id"]))?["gr_name"]);
        it.D["stock_status_text"] = Store.StatusText[S(it.D["stock_status"])];
    }

    // An item joins a receiving slip: its supplier and date, and stock (2) once the slip is issued.
    static void OnReceipt(Item it, Slip slip)
    {
        it.D["recv_id"] = slip.Id;
        it.D["vendor_cus_id"] = slip.CusId;
        it.D["stocked_at"] = Dt(slip.Date);
        if (slip.Issued) it.D["stock_status"] = "2";
        it.D["stock_status_text"] = Store.StatusText[S(it.D["stock_status"])];
    }

    // The item's history: event name, resulting state, counterpart, who and when, what was posted.
    static void Log(Store db, Item it, int type, Who w, JsonObject payload)
    {
        var shipped = "34".Contains(S(it.D["stock_status"]));
        it.Events.Add(new JsonObject
        {
            ["cmd_id"] = db.NextId(),
            ["event_type"] = type,
            ["event_text1"] = Names[type],
            ["event_text2"] = S(it.D["stock_status_text"]),
            ["event_text3"] = db.CusName(it.Site, S(it.D[shipped ? "buyer_cus_id" : "vendor_cus_id"])),
            ["stock_uuid"] = S(it.D["stock_uuid"]),
            ["user_id"] = S(w.User["user_id"]),
            ["created_at"] = Dt(DateTime.Now),
            ["payload"] = payload.DeepClone()
        });
    }

    // A 15-digit IMEI whose last digit is its Luhn check digit.
    static bool ImeiValid(string imei) => imei.Length == 15 && imei.All(char.IsAsciiDigit)
        && imei.Select((ch, i) => (ch - '0') * (i % 2 + 1)).Sum(n => n > 9 ? n - 9 : n) % 10 == 0;
}
