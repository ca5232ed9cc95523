// Stand-in for the product's servers (CISO asset API, EchoLock API, ELP gateway and services): it keeps what it is sent and answers from that and from data.json.
using System.Data;
using System.Net;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml.Serialization;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))!.AsObject();
var state = new JsonObject();
var tokens = new Dictionary<string, DateTime>();
var gate = new object();
var names = new JsonSerializerOptions { PropertyNamingPolicy = null };

JsonArray Kept(string kind) { lock (gate) return (state[kind] ??= new JsonArray()).AsArray(); }
void Keep(string kind, JsonNode record) { lock (gate) Kept(kind).Add(record?.DeepClone()); }
bool Same(JsonNode a, string b) => string.Equals((string)a, b, StringComparison.OrdinalIgnoreCase);
JsonNode User(string account, string domain = null) => data["users"]!.AsArray().FirstOrDefault(u =>
    Same(u["UserAccount"], account) && (domain == null || string.IsNullOrEmpty((string)u["UserDomain"]) || Same(u["UserDomain"], domain)));
JsonNode Of(JsonNode user, string part) => user?[part]?.DeepClone();

// Tokens are random, live for tokenSeconds, and are checked on the routes that take one.
(string Token, DateTime Expiry) Issue()
{
    string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
    DateTime expiry = DateTime.UtcNow.AddSeconds((double)data["tokenSeconds"]!);
    lock (gate) tokens[token] = expiry;
    return (token, expiry);
}
bool Authorized(HttpRequest req)
{
    string header = req.Headers.Authorization.ToString();
    string token = header.StartsWith("Bearer ") ? header.Substring(7).Trim() : "";
    lock (gate) return tokens.TryGetValue(token, out var expiry) && expiry > DateTime.UtcNow;
}
IResult Json(object value) => Results.Json(value, names);
IResult Guarded(HttpRequest req, Func<IResult> answer) => Authorized(req) ? answer() : Results.Unauthorized();
IResult Insert(HttpRequest req, string kind, JsonNode record, params string[] accounts) => Guarded(req, () =>
{
    if (accounts.Any(a => User(a) == null)) return Json("User Not Found");
    Keep(kind, record);
    return Json("Success");
});

app.MapGet("/_state", () => Results.Text(state.ToJsonString(), "application/json"));

// CISO asset API
var ciso = app.MapGroup("/ciso/api/AssetActivities");
ciso.MapGet("GetUserConfiguration", (string NTUserName) => Of(User(NTUserName), "ciso") is JsonNode c ? Json(c) : Results.NotFound());
ciso.MapGet("GetCISOUserConfigInfo", (string NTUserName) => Of(User(NTUserName), "ciso") is JsonNode c ? Json(c) : Results.NotFound());
ciso.MapGet("ReviewConnection", () => Json("Success"));
ciso.MapPost("UpdateUserDeviceData", (JsonNode body) =>
{
    if (User((string)body["DeviceInfo"]?["UserAccount"]) == null) return Json(false);
    Keep("UpdateUserDeviceData", body);
    return Json(true);
});
ciso.MapPost("UpdatePingResponseInfo", (JsonNode body) => { Keep("UpdatePingResponseInfo", body); return Results.Ok(); });
ciso.MapPost("UpdateInternetSpeedInfo", (JsonNode body) => { Keep("UpdateInternetSpeedInfo", body); return Json("Success"); });
ciso.MapPost("CISOSpeedTestResultUpdate", (JsonNode body) => { Keep("CISOSpeedTestResultUpdate", body); return Json("Success"); });
ciso.MapPost("ErrorLog", (JsonNode body) => { Keep("ErrorLog", body); return Results.Ok(); });
ciso.MapGet("DownloadTest", () => Results.Bytes(RandomNumberGenerator.GetBytes((int)data["downloadTestBytes"]!)));
ciso.MapPost("UploadTest", async (HttpRequest req) =>
{
    var buffer = new MemoryStream();
    await req.Body.CopyToAsync(buffer);
    return Json(buffer.Length);
});
app.MapPost("/ciso/Home/UploadEventLogs", async (HttpRequest req) =>
{
    var form = await req.ReadFormAsync();
    // The client encodes the XML once and the form encoding does it again: the form reader undoes one.
    string xml = WebUtility.UrlDecode(form["xmlData"].ToString());
    var table = (DataTable)new XmlSerializer(typeof(DataTable)).Deserialize(new StringReader(xml))!;
    var rows = new JsonArray();
    foreach (DataRow row in table.Rows)
    {
        var fields = new JsonObject();
        foreach (DataColumn column in table.Columns) fields[column.ColumnName] = row[column]?.ToString();
        foreach (var field in form.Where(f => f.Key != "xmlData")) fields[field.Key] = field.Value.ToString();
        rows.Add(fields);
        Keep("UploadEventLogs", fields);
    }
    return Results.Text("Success " + rows.Count);
});

// EchoLock API
var echolock = app.MapGroup("/echolock/api");
echolock.MapGet("Common/GetBreakReasonLookup", () => Json(data["breakReasons"]));
echolock.MapGet("Token/GetAccessToken", () => { var t = Issue(); return Json(new { AccessToken = t.Token, ExpiresOn = t.Expiry }); });
echolock.MapPost("LockEvents/Insert", (HttpRequest req, JsonNode body) => (int)body["EventTypeId"]! < 0
    ? Guarded(req, () => Json("Unknown event type " + body["EventTypeId"]))
    : Insert(req, "LockEvents", body, (string)body["UserAccount"]));
echolock.MapPost("AppWatch/Insert", (HttpRequest req, JsonNode body) => Insert(req, "AppWatch", body, (string)body["UserAccount"]));
echolock.MapPost("AppWatch/InsertConsolidated", (HttpRequest req, JsonArray body) =>
    Insert(req, "AppWatchConsolidated", body, body.Select(r => (string)r?["UserAccount"]).ToArray()));
echolock.MapPost("ErrorLogs/Insert", (HttpRequest req, JsonNode body) => Insert(req, "ErrorLogs", body, (string)body["UserAccount"]));
echolock.MapGet("Common/GetBreakReasonDetails", (HttpRequest req) => Guarded(req, () =>
    Json(new { LookupBreakReason = data["breakReasons"]!.AsArray().Where(r => (bool)r!["IsActive"]!).Select(r => r.DeepClone()) })));
echolock.MapGet("UserDetails/GetUserConfig", (HttpRequest req, string UserAccount, string UserDomain) => Guarded(req, () =>
    Of(User(UserAccount, UserDomain), "echolock") is JsonNode c ? Json(c) : Results.NotFound()));
// Per computer, the user's latest start event (logon 1, unlock 3, console 5 or remote 14 connect)
// that no logoff (0), denied logon (4) or turn-off (16) followed.
echolock.MapGet("LockEvents/GetActiveSession", (HttpRequest req, string UserAccount, string UserDomain) => Guarded(req, () =>
{
    int[] starts = { 1, 3, 5, 14 }, ends = { 0, 4, 16 };
    var events = Kept("LockEvents").Where(e => Same(e!["UserAccount"], UserAccount)
        && (string.IsNullOrEmpty(UserDomain) || Same(e["UserDomain"], UserDomain))).ToList();
    var active = events.GroupBy(e => ((string)e!["ComputerName"])?.ToUpperInvariant()).Select(computer =>
    {
        var ordered = computer.OrderBy(e => (DateTime)e!["EventTime"]!).ToList();
        int start = ordered.FindLastIndex(e => starts.Contains((int)e!["EventTypeId"]!));
        return start < 0 || ordered.Skip(start).Any(e => ends.Contains((int)e!["EventTypeId"]!)) ? null : ordered[start]!.DeepClone();
    }).Where(e => e != null);
    return Json(active);
}));

// ELP gateway
var gateway = app.MapGroup("/ELPGatewayService/api/Authenticate");
gateway.MapGet("Connection", () => Results.Ok());
gateway.MapPost("Token", (JsonNode body) =>
{
    if ((string)body["ClientId"] != (string)data["gateway"]!["ClientId"] || (string)body["Password"] != (string)data["gateway"]!["Password"])
        return Results.Unauthorized();
    var t = Issue();
    return Json(new { token = t.Token, tokenID = Guid.NewGuid().ToString(), tokenExpire = t.Expiry });
});

// ELP services: every service answers api/Identity under its own base path.
app.MapPost("/{service}/api/Identity", (string service, JsonNode body) =>
{
    bool known = data["services"]!.AsArray().Any(s => Same(s!["ServiceName"], (string)body["ServiceName"]) && Same(s["ServiceID"], (string)body["ServiceID"]));
    if (!known) return Results.Unauthorized();
    var t = Issue();
    return Json(new { Token = t.Token, Expiry = t.Expiry, ExpiryInSeconds = (int)(t.Expiry - DateTime.UtcNow).TotalSeconds });
});
var configuration = app.MapGroup("/ELPConfigurationAppService/api/Configuration");
JsonNode Elp(JsonNode body, string part) => Of(User((string)body["UserAccount"]), "elp")?[part]?.DeepClone() ?? new JsonArray();
configuration.MapPost("GetAppRunInfo", (HttpRequest req, JsonNode body) => Guarded(req, () => Json(Elp(body, "RunConfigurations"))));
configuration.MapPost("GetServiceTimers", (HttpRequest req, JsonNode body) => Guarded(req, () => Json(Elp(body, "ServiceTimers"))));
configuration.MapPost("GetReconfiguration", (HttpRequest req, JsonNode body) => Guarded(req, () =>
    Json(Of(User((string)body["UserAccount"]), "elp") ?? new JsonObject())));
configuration.MapGet("GetConfigInfo", (HttpRequest req, string UserAccount, string ConfigInfo) => Guarded(req, () =>
    Json(Of(User(UserAccount), "configInfo")?[ConfigInfo]?.DeepClone() ?? new JsonArray())));
var log = app.MapGroup("/ELPLogService/api/Log");
log.MapGet("Connection", () => Results.Text("Success"));
log.MapPost("PushErrorLog", (HttpRequest req, JsonNode body) => Guarded(req, () =>
{
    if (User((string)body["UserAccount"]) == null) return Json(false);
    Keep("PushErrorLog", body);
    return Json(true);
}));

app.Run();
