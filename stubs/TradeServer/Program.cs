// Stand-in for Quavelio's trading service and update server, which cannot be had. It answers every
// request the client builds, from state kept in memory, in the reply shape the client reads:
// {status, msg, resp}, status "200" on success, the message in msg otherwise.
// Start: dotnet run --project stubs/TradeServer -- [port=5080] [latest app version=1.0.0] [full path of the new build]
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using TradeServer;

var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
var latest = args.Length > 1 ? args[1] : "1.0.0";
var build = args.Length > 2 ? Path.GetFullPath(args[2]) : null;

var builder = WebApplication.CreateBuilder();
builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
var db = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));

// One request at a time: the state is plain lists and dictionaries.
var gate = new SemaphoreSlim(1);
app.Use(async (c, next) =>
{
    await gate.WaitAsync();
    try { await Api.Guard(c, db, next); }
    catch (Exception e) when (!c.Response.HasStarted)
    {
        Console.WriteLine(e);
        await Api.Fail("서버 오류가 발생했습니다.", "500").ExecuteAsync(c);
    }
    finally { gate.Release(); }
});
Auth.Map(app, db, latest, build);
Settings.Map(app, db);
Goods.Map(app, db);
app.MapFallback(() => Api.Fail("지원하지 않는 요청입니다.", "404"));

Console.WriteLine($"Trading-service stand-in on http://127.0.0.1:{port}, latest app version {latest}"
    + (build == null ? "" : File.Exists(build) ? $", serving {build}" : $", build file {build} not found"));
app.Run();

namespace TradeServer
{
    // Reply shapes, request reading and the token check shared by every route.
    public static class Api
    {
        static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        // Paths the client calls without a token; every other call must carry a valid Bearer token.
        static readonly string[] Open = { "/pc_auth", "/auth/pc", "/join", "/v3/update/", "/download/" };

        public static IResult Ok(object? resp = null, object? msg = null) =>
            Results.Json(new { status = "200", msg = msg ?? "", resp = resp ?? new { } }, Json);

        public static IResult Fail(string msg, string status = "400") =>
            Results.Json(new { status, msg, resp = new { } }, Json);

        public static async Task Guard(HttpContext c, Store db, RequestDelegate next)
        {
            var path = c.Request.Path.Value ?? "/";
            if (path != "/" && !Open.Any(path.StartsWith))
            {
                var auth = c.Request.Headers.Authorization.ToString();
                var who = auth.StartsWith("Bearer ") ? db.Verify(auth[7..].Trim()) : null;
                if (who == null)
                {
                    await Fail("로그인 정보가 만료되었습니다. 다시 로그인해주세요.", "401").ExecuteAsync(c);
                    return;
                }
                c.Items["who"] = who;
            }
            await next(c);
        }

        public static Who Me(HttpContext c) => (Who)c.Items["who"]!;

        public static string Q(HttpContext c, string key) => c.Request.Query[key].ToString().Trim();

        // The JSON body with every key in lower case: the client sends snake_case from
        // Hashtables and anonymous objects but PascalCase_snake from some model classes.
        public static async Task<JsonObject> Body(HttpContext c)
        {
            try { return Lower(await JsonNode.ParseAsync(c.Request.Body)) as JsonObject ?? new(); }
            catch (JsonException) { return new(); }
        }

        static JsonNode? Lower(JsonNode? n)
        {
            if (n is JsonArray a) return new JsonArray(a.Select(Lower).ToArray());
            if (n is not JsonObject o) return n?.DeepClone();
            var r = new JsonObject();
            foreach (var p in o) r[p.Key.ToLowerInvariant()] = Lower(p.Value);
            return r;
        }

        public static string S(JsonNode? n) => n is JsonValue v
            ? (v.TryGetValue<string>(out var s) ? s : v.ToJsonString().Trim('"'))
            : "";

        public static int I(JsonNode? n) => int.TryParse(S(n), out var i) ? i : 0;

        public static bool B(JsonNode? n) => S(n).Equals("true", StringComparison.OrdinalIgnoreCase);

        // A new object holding the named keys of src as strings ("" where missing).
        public static JsonObject Pick(JsonObject? src, IEnumerable<string> keys)
        {
            var o = new JsonObject();
            foreach (var k in keys) o[k] = S(src?[k]);
            return o;
        }

        public static JsonArray Arr(IEnumerable<JsonNode?> items) => new(items.Select(i => i?.DeepClone()).ToArray());

        public static string Dt(DateTime d) => d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

        public static bool Date(string s, out DateTime d) =>
            DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);

        // "between:a,b" as [a, b]; with dates, b counts as the whole day.
        public static bool Between(string s, out string lo, out string hi)
        {
            var parts = s.StartsWith("between:") ? s[8..].Split(',') : Array.Empty<string>();
            lo = parts.Length == 2 ? parts[0].Trim() : "";
            hi = parts.Length == 2 ? parts[1].Trim() : "";
            return parts.Length == 2;
        }

        public static bool InDays(DateTime d, string range) =>
            Between(range, out var lo, out var hi) && Date(lo, out var a) && Date(hi, out var b)
            && d >= a.Date && d < b.Date.AddDays(1);

        // The stand-in for the SMS the service would send: it is printed on the console.
        public static void Sms(string phone, string text) => Console.WriteLine($"[SMS to {phone}] {text}");
    }
}
