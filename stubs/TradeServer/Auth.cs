// Stand-in for Quavelio's trading service, which cannot be had: sign-in, accounts and sites, staff,
// the sign-up page that Join_Url opens, and the update server's path.
// An account (user_id) signs up on /join without a site; POST /join/pc makes it the admin of a new
// site named after it; POST /auth/pc joins an account to an existing site. A site's name is the
// user_id the client sends where it asks for a site.
using System.Net;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using static TradeServer.Api;

namespace TradeServer;

public static class Auth
{
    static readonly Regex IdRule = new("^[A-Za-z0-9_]{4,20}$");

    public static void Map(WebApplication app, Store db, string latest, string? build)
    {
        app.MapGet("/", () => Results.Text("Quavelio trading-service stand-in"));

        // 아이디 로그인: 200 with a token, 402 when the account has no site yet.
        app.MapPost("/auth/pc3", async (HttpContext c) =>
        {
            var b = await Body(c);
            var user = Account(db, S(b["user_id"]), S(b["user_pass"]));
            if (user == null) return Fail("아이디 또는 비밀번호가 일치하지 않습니다.");
            if (db.SiteById(S(user["site_id"])) == null) return Fail("사용할 사이트를 선택해주세요.", "402");
            return Ok(new { jwt_token = db.Token(user) });
        });

        // 사이트 로그인, and joining a site (/auth/pc) for an account that has none.
        app.MapPost("/pc_auth", async Task<IResult> (HttpContext c) =>
            SiteLogin(db, await Body(c), "site_name", "user_id", "user_pass", false));
        app.MapPost("/auth/pc", async Task<IResult> (HttpContext c) =>
            SiteLogin(db, await Body(c), "user_id", "pu_id", "pu_pass", true));

        app.MapGet("/auth/pc3/find_id", (HttpContext c) =>
        {
            var user = db.Users.Find(u => S(u["user_id"]) != "" && Digits(S(u["phone_no"])) == Digits(Q(c, "phone_no"))
                && (S(u["co_name"]) == Q(c, "co_name") || S(db.SiteById(S(u["site_id"]))?["co_name"]) == Q(c, "co_name")));
            return user == null ? Fail("일치하는 아이디가 없습니다.") : Ok(new { user_id = S(user["user_id"]) });
        });

        app.MapPost("/auth/pc3/temp_pass", async (HttpContext c) =>
        {
            var user = db.UserById(S((await Body(c))["user_id"]));
            if (user == null) return Fail("등록되지 않은 아이디입니다.");
            var phone = S(user["phone_no"]);
            if (phone == "") return Fail("등록된 휴대전화번호가 없습니다.");
            var pass = Random.Shared.Next(10000000, 99999999).ToString();
            user["user_pass"] = pass;
            Sms(phone, $"임시 비밀번호는 {pass} 입니다.");
            return Ok(msg: new { phone_no = phone });
        });

        // Site lookup before joining: a site of that name, or an account that has no site yet.
        app.MapGet("/join/pc", (HttpContext c) =>
        {
            var id = Q(c, "user_id");
            if (db.SiteByName(id) is { } site) return Ok(new { co_name = S(site["co_name"]), is_pc_admin = true });
            if (db.UserById(id) is { } user) return Ok(new { co_name = S(user["co_name"]), is_pc_admin = false });
            return Fail("등록되지 않은 아이디입니다.");
        });

        // New site with its admin: {user_id} of the account (created here with user_pass if it does not
        // exist yet; a given user_pass is checked), optional site_name (default user_id), co_name and site fields.
        app.MapPost("/join/pc", async (HttpContext c) =>
        {
            var b = await Body(c);
            var id = S(b["user_id"]);
            var user = db.UserById(id);
            if (user == null)
            {
                var err = NewAccount(db, b, "");
                if (err != null) return Fail(err);
                user = db.UserById(id)!;
            }
            else if (S(b["user_pass"]) != "" && S(user["user_pass"]) != S(b["user_pass"])) return Fail("비밀번호가 일치하지 않습니다.");
            if (db.SiteById(S(user["site_id"])) != null) return Fail("이미 사이트가 있는 아이디입니다.");
            var name = S(b["site_name"]) is { Length: > 0 } n ? n : id;
            if (db.SiteByName(name) != null) return Fail("이미 사용중인 사이트명입니다.");
            var site = Pick(b, Store.SiteKeys);
            site["site_id"] = db.NextId();
            site["site_name"] = name;
            if (S(site["co_name"]) == "") site["co_name"] = S(user["co_name"]);
            site["is_active"] = "1";
            site["imei_credit"] = Store.NewSiteCredit;
            db.Sites.Add(site);
            user["site_id"] = site["site_id"]!.DeepClone();
            user["is_admin"] = 1;
            return Ok(new { site_id = S(site["site_id"]), site_name = name });
        });

        app.MapGet("/pc/{site}", (HttpContext c) => Ok(new { site = db.SiteOut(Me(c).Site) }));

        app.MapPut("/pc/{site}", async (HttpContext c) =>
        {
            var b = await Body(c);
            var site = Me(c).Site;
            foreach (var k in Store.SiteKeys.Skip(2).SkipLast(3).Where(b.ContainsKey)) site[k] = S(b[k]);
            return Ok(new { updated_cnt = 1 });
        });

        // Staff (회원(직원)정보 관리): list, register, send a join code.
        app.MapGet("/pc/{site}/users", (HttpContext c) =>
            Ok(new { users = Arr(db.Users.Where(u => S(u["site_id"]) == Me(c).SiteId).Select(Store.UserOut)) }));

        // UserData has no password: one is made up and sent to the new staff member's phone.
        app.MapPost("/pc/{site}/users", async (HttpContext c) =>
        {
            var (b, site) = (await Body(c), Me(c).Site);
            b["user_pass"] = Random.Shared.Next(10000000, 99999999).ToString();
            b["co_name"] = S(site["co_name"]);
            var err = NewAccount(db, b, Me(c).SiteId);
            if (err != null) return Fail(err);
            Sms(S(b["phone_no"]), $"{S(site["co_name"])} 직원 아이디 {S(b["user_id"])}, 비밀번호 {S(b["user_pass"])}");
            return Ok(new { user = Store.UserOut(db.UserById(S(b["user_id"]))!) });
        });

        // A join code is kept as an invited row of the staff list until that phone's account joins.
        app.MapPost("/pc/{site}/users/code", async (HttpContext c) =>
        {
            var (phone, site) = (S((await Body(c))["phone_no"]), Me(c).Site);
            if (Digits(phone).Length < 10) return Fail("휴대전화번호를 확인해주세요.");
            var code = Random.Shared.Next(100000, 999999).ToString();
            var invite = Pick(new JsonObject { ["puid"] = db.NextId(), ["site_id"] = Me(c).SiteId, ["inv_code"] = code,
                ["inv_phone_no"] = phone, ["inv_status_text"] = "초대중", ["created_at"] = Dt(DateTime.Now) }, Store.UserKeys);
            invite["is_admin"] = 0;
            db.Users.Add(invite);
            Sms(phone, $"{S(site["co_name"])} 사이트명 {S(site["site_name"])} 참여코드 {code}");
            return Ok(new { inv_code = code });
        });

        // The sign-up page Join_Url opens in the client's browser window.
        app.MapGet("/join", () => Page(""));
        app.MapPost("/join", async (HttpContext c) =>
        {
            var f = await c.Request.ReadFormAsync();
            var b = new JsonObject();
            foreach (var (k, _) in Form) b[k] = f[k].ToString().Trim();
            var err = NewAccount(db, b, "");
            if (err != null) return Page(err);
            var id = S(b["user_id"]);
            return Results.Content($"<html><head><meta charset=\"utf-8\"></head><body><p>{id} 가입이 완료되었습니다.</p>" +
                $"<script>try {{ window.external.CompleteFromScript('{id}'); }} catch (e) {{ }}</script></body></html>", "text/html; charset=utf-8");
        });

        // Update server: VersionData for the version asked, against the latest one this server was started with.
        app.MapGet("/v3/update/pc/{version}", (HttpContext c, string version) =>
        {
            var host = $"{c.Request.Scheme}://{c.Request.Host}";
            var parsed = Version.TryParse(version, out var asked) & Version.TryParse(latest, out var last);
            var newer = parsed ? asked < last : version != latest;
            var file = build == null ? "" : Path.GetFileName(build);
            return Ok(new
            {
                has_latest_app = newer && file != "",
                latest_app_ver = latest,
                forcing_update = newer && parsed && asked!.Major < last!.Major,
                data_ver = latest,
                api_url = host,
                join_url = host + "/join",
                home_url = host + "/",
                down_url = file == "" ? "" : $"{host}/download/",
                file_name = file
            });
        });

        app.MapGet("/download/{name}", (string name) => build != null && name == Path.GetFileName(build) && File.Exists(build)
            ? Results.File(build, "application/octet-stream", name)
            : Fail("업데이트 파일이 없습니다.", "404"));
    }

    static JsonObject? Account(Store db, string userId, string pass) =>
        db.UserById(userId) is { } u && S(u["user_pass"]) == pass && pass != "" ? u : null;

    static IResult SiteLogin(Store db, JsonObject b, string siteKey, string idKey, string passKey, bool join)
    {
        var site = db.SiteByName(S(b[siteKey]));
        if (site == null) return Fail("등록되지 않은 사이트입니다.");
        var user = Account(db, S(b[idKey]), S(b[passKey]));
        if (user == null) return Fail("아이디 또는 비밀번호가 일치하지 않습니다.");
        if (S(user["site_id"]) != S(site["site_id"]))
        {
            if (!join || db.SiteById(S(user["site_id"])) != null) return Fail("해당 사이트의 사용자가 아닙니다.");
            user["site_id"] = S(site["site_id"]);
            user["is_admin"] = 0;
            // A join code sent to this account's phone is used up by the join.
            if (db.Users.Find(u => S(u["site_id"]) == S(site["site_id"]) && S(u["user_id"]) == ""
                    && Digits(S(u["inv_phone_no"])) == Digits(S(user["phone_no"]))) is { } invite && db.Users.Remove(invite))
                (user["inv_code"], user["inv_status_text"]) = (S(invite["inv_code"]), "참여완료");
        }
        return Ok(new { jwt_token = db.Token(user) });
    }

    // Creates an account (on the given site, or none) from {user_id, user_pass, pu_name, phone_no,
    // co_name, ...UserData}; returns the reason when it cannot.
    static string? NewAccount(Store db, JsonObject b, string site)
    {
        var id = S(b["user_id"]);
        if (!IdRule.IsMatch(id)) return "아이디는 영문, 숫자 4~20자로 입력해주세요.";
        if (db.UserById(id) != null) return "이미 사용중인 아이디입니다.";
        if (S(b["user_pass"]).Length < 4) return "비밀번호는 4자 이상 입력해주세요.";
        var user = Pick(b, Store.UserKeys);
        user["puid"] = db.NextId();
        user["site_id"] = site;
        user["pu_name"] = S(b["pu_name"]) is { Length: > 0 } n ? n : id;
        user["created_at"] = Dt(DateTime.Now);
        user["is_admin"] = 0;
        db.Users.Add(user);
        return null;
    }

    static string Digits(string s) => new(s.Where(char.IsAsciiDigit).ToArray());

    static readonly (string, string)[] Form =
        { ("user_id", "아이디"), ("user_pass", "비밀번호"), ("pu_name", "이름"), ("phone_no", "휴대전화번호"), ("co_name", "업체명") };

    static IResult Page(string error) => Results.Content(
        "<html><head><meta charset=\"utf-8\"><title>회원가입</title></head><body><h3>회원가입</h3>" +
        (error == "" ? "" : $"<p style=\"color:red\">{WebUtility.HtmlEncode(error)}</p>") + "<form method=\"post\" action=\"/join\"><table>" +
        string.Concat(Form.Select(f => $"<tr><td>{f.Item2}</td><td><input name=\"{f.Item1}\"{(f.Item1 == "user_pass" ? " type=\"password\"" : "")}></td></tr>")) +
        "</table><input type=\"submit\" value=\"가입\"></form></body></html>", "text/html; charset=utf-8");
}
