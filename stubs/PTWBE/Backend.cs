// Stand-in of the permit back end (PTWBE), which cannot be had here. Users, permits and the
// latest app version come from the seed file; everything after that lives in memory and changes
// only through the calls below, the ones the MIMENIX app makes.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace PTWBE;

public record User(int UserID, string DomainID, string Password, string UserName, string EmailId, string EmpNo, string Dept)
{
    // "Name (EmpNo)": the creator text on permits and what the directory search gives before "-".
    public string Display => $"{UserName} ({EmpNo})";
}

public static class Backend
{
    const string Closed = "Permit Closed", Cancelled = "Permit Cancelled";
    static readonly string[] ListKeys =
        { "PersonPresents", "MaterialLiftingPhotos", "IsolationEquipment", "HUBLockEmployees", "TBTPhotosModel", "HUBPhotos", "LOTOPhotos" };

    public static WebApplication Build(string url, string seedPath = null)
    {
        string dir = Path.GetDirectoryName(typeof(Backend).Assembly.Location);
        var seed = JsonNode.Parse(File.ReadAllText(seedPath ?? Path.Combine(dir, "seed.json")));
        var users = seed["Users"].Deserialize<List<User>>();
        var permits = seed["Permits"].AsArray().Select(n => n.DeepClone().AsObject()).ToList();
        foreach (var p in permits)
        {
            foreach (var k in ListKeys) if (p[k] is not JsonArray) p[k] = new JsonArray();
            foreach (var k in new[] { "WorkDone", "TBTModelData" }) if (!p.ContainsKey(k)) p[k] = null;
        }
        var version = seed["AppVersion"].DeepClone();
        var images = new ConcurrentDictionary<string, byte[]>();
        foreach (var kv in seed["Images"]?.AsObject() ?? new JsonObject())
            images[kv.Key] = Convert.FromBase64String((string)kv.Value);
        var tokens = new ConcurrentDictionary<string, User>();
        var pushTokens = new ConcurrentDictionary<int, (string Token, string DeviceType)>();
        var engagement = new List<JsonObject>();
        var gate = new object();
        int nextId = permits.SelectMany(Ids).DefaultIfEmpty(0).Max() + 1;

        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = dir });
        builder.WebHost.UseUrls(url);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        var app = builder.Build();

        // One console line per call: method, path, status.
        app.Use(async (ctx, next) =>
        {
            try { await next(); }
            catch (Exception e) { Console.WriteLine($"{ctx.Request.Method} {ctx.Request.Path} 500 {e.Message}"); throw; }
            Console.WriteLine($"{ctx.Request.Method} {ctx.Request.Path} {ctx.Response.StatusCode}");
        });

        var open = app.MapGroup("/Services/PTWBE");
        // Every call in this group needs "Authorization: Bearer <token>" from a sign-in.
        var auth = open.MapGroup("").AddEndpointFilter(async (fc, next) =>
        {
            string h = fc.HttpContext.Request.Headers.Authorization.ToString();
            if (!h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) || !tokens.TryGetValue(h[7..].Trim(), out var u))
                return Results.Unauthorized();
            fc.HttpContext.Items["user"] = u;
            return await next(fc);
        });
        static User Me(HttpContext c) => (User)c.Items["user"];
        static IResult Ok() => Results.Json(new { isSuccess = true });
        static IResult Bad(string message) => Results.BadRequest(new { Message = message });
        static string Now() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
        static bool IsOpen(JsonObject p) => (string)p["Status"] is not (Closed or Cancelled);
        string PermitsJson(IEnumerable<JsonObject> list) => new JsonArray(list.Select(p => p.DeepClone()).ToArray()).ToJsonString();

        open.MapPost("api/Users/Login", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            string id = (string)b?["DomainID"], pw = (string)b?["Password"];
            var u = users.FirstOrDefault(x => string.Equals(x.DomainID, id, StringComparison.OrdinalIgnoreCase) && x.Password == pw);
            if (u == null) return Bad("Invalid Domain ID or password");
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
            tokens[token] = u;
            return Results.Json(new { ContentType = (string)null, Value = token, StatusCode = 200 });
        });

        auth.MapPost("api/Users/FirebaseToken", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            string token = (string)b?["Token"];
            if (string.IsNullOrWhiteSpace(token)) return Bad("Token is required");
            pushTokens[Me(c).UserID] = (token, (string)b["DeviceType"]);
            return Ok();
        });

        auth.MapGet("api/Users/Profile", (HttpContext c) =>
        {
            var u = Me(c);
            return Results.Json(new { u.UserID, DomainId = u.DomainID, u.UserName, u.EmailId });
        });

        auth.MapGet("api/Users/SearchADUser/{text}", (string text) =>
        {
            var found = users.Where(u => new[] { u.UserName, u.DomainID, u.EmpNo }.Any(f => f?.Contains(text, StringComparison.OrdinalIgnoreCase) == true))
                             .Select(u => new { MenuName = $"{u.Display}-{u.Dept}" }).ToList();
            return Results.Json(found.Count > 0 ? found : new() { new { MenuName = "Not found!" } });
        });

        auth.MapGet("api/RequestModels/GetPermitList", (HttpContext c) =>
        {
            lock (gate)
                return Results.Text(PermitsJson(permits.Where(p => (int)p["CreatedBy"] == Me(c).UserID && IsOpen(p))), "application/json");
        });

        auth.MapGet("api/RequestModels/GetPermitHistory", (HttpContext c) =>
        {
            lock (gate)
                return Results.Text(PermitsJson(permits.Where(p => (int)p["CreatedBy"] == Me(c).UserID && !IsOpen(p))
                                                       .OrderByDescending(p => (int)p["RequestID"]).Take(3)), "application/json");
        });

        auth.MapGet("api/AppVersions/Latest", () =>
            Results.Json(new { message = "Latest app version", isSuccess = true, data = version }));

        auth.MapPost("api/RequestModels/SubmitPermit", async (HttpContext c) =>
        {
            var u = Me(c);
            if (await Body(c.Request) is not JsonObject b) return Bad("Permit data is missing");
            int id = (int?)b["RequestID"] ?? 0;
            lock (gate)
            {
                var p = permits.FirstOrDefault(x => (int)x["RequestID"] == id && (int)x["CreatedBy"] == u.UserID);
                if (p == null) return Bad($"Permit {id} is not one of yours");
                if (!IsOpen(p)) return Bad($"Permit {id} is {(string)p["Status"]}");

                // A row sent by the app, filed under this permit: local keys dropped, a server id given.
                JsonObject Row(JsonNode src, string idKey, JsonNode stored = null)
                {
                    var r = src.DeepClone().AsObject();
                    foreach (var k in r.Select(kv => kv.Key).Where(k => k.EndsWith("Indexing")).ToList()) r.Remove(k);
                    if (((int?)r[idKey] ?? 0) <= 0) r[idKey] = (int?)stored?[idKey] ?? nextId++;
                    r["RequestID"] = id;
                    if (((int?)r["CreatedBy"] ?? 0) == 0) r["CreatedBy"] = u.UserID;
                    if ((string)r["CreatedOn"] is not { } on || on.StartsWith("0001-01-01")) r["CreatedOn"] = Now();
                    return r;
                }
                void Rows(string from, string to, string idKey)
                {
                    if (b[from] is JsonArray a) p[to] = new JsonArray(a.OfType<JsonObject>().Select(x => (JsonNode)Row(x, idKey)).ToArray());
                }
                void Photos(string from, string to)
                {
                    if (b[from] is JsonArray a)
                        p[to] = new JsonArray(a.Select(x => (string)x?["FileName"]).Where(f => !string.IsNullOrWhiteSpace(f))
                            .Select(f => (JsonNode)new JsonObject
                            {
                                ["PhotoID"] = nextId++, ["RequestID"] = id, ["FileName"] = f, ["ImagePathName"] = null,
                                ["CreatedBy"] = u.UserID, ["CreatedOn"] = Now(), ["SyncedStatus"] = false
                            }).ToArray());
                }

                var tbt = b["TBTModel"] as JsonObject;
                var work = b["WorkDoneModel"] as JsonObject;
                if (tbt != null) p["TBTModelData"] = Row(tbt, "TBTID", p["TBTModelData"]);
                if (work != null) p["WorkDone"] = Row(work, "WorkDoneID", p["WorkDone"]);
                Rows("HUBLockEmployeeModels", "HUBLockEmployees", "HUBLockEmployeeID");
                Rows("PersonPresentModels", "PersonPresents", "PersonPresentID");
                Rows("IsolationEquipmentModels", "IsolationEquipment", "IsolationEquipmentID");
                Photos("TBTPhotosModel", "TBTPhotosModel");
                Photos("MaterialLiftingPhotosModels", "MaterialLiftingPhotos");
                Photos("HUBPhotos", "HUBPhotos");
                Photos("LOTOPhotos", "LOTOPhotos");

                // The status moves one step per call, as the app moves its own copy.
                bool isSubmit = (bool?)b["IsSubmit"] == true;
                static bool Filled(JsonNode n) => (string)n is { } s && s.Trim() is not ("" or "null");
                string status = (string)p["Status"];
                if (isSubmit)
                {
                    p["Instructions"] = (string)b["Instructions"];
                    if (status == "Work Completed") p["Status"] = "Send For Review";
                }
                else if (status == "TBT Completed, Work Started" && work != null && Filled(work["WTGStartTime"]) && Filled(work["WTGStopTime"]))
                    p["Status"] = "Work Completed";
                else if (status == "Permit Issued To Conduct TBT" && tbt != null)
                    p["Status"] = "TBT Completed, Work Started";
                p["UpdatedBy"] = u.UserID.ToString();
                p["UpdatedByUser"] = u.Display;
                p["UpdatedDate"] = Now();
            }
            return Ok();
        });

        auth.MapPost("api/RequestModels/uploadImage", async (HttpContext c) =>
        {
            if (!c.Request.HasFormContentType) return Bad("No file sent");
            var f = (await c.Request.ReadFormAsync()).Files.GetFile("files");
            string name = Path.GetFileName(f?.FileName ?? "");
            if (f == null || f.Length == 0 || name == "") return Bad("No file sent");
            using var ms = new MemoryStream();
            await f.CopyToAsync(ms);
            images[name] = ms.ToArray();
            return Ok();
        });

        auth.MapPost("api/RequestModels/Cancel/{requestId}/{remark}", (int requestId, string remark, HttpContext c) =>
        {
            if (string.IsNullOrWhiteSpace(remark)) return Bad("A remark is required");
            var u = Me(c);
            lock (gate)
            {
                var p = permits.FirstOrDefault(x => (int)x["RequestID"] == requestId && (int)x["CreatedBy"] == u.UserID);
                if (p == null) return Bad($"Permit {requestId} is not one of yours");
                if (!IsOpen(p)) return Bad($"Permit {requestId} is already {(string)p["Status"]}");
                p["Status"] = Cancelled;
                p["CancelRemark"] = remark;
                p["UpdatedBy"] = u.UserID.ToString();
                p["UpdatedByUser"] = u.Display;
                p["UpdatedDate"] = Now();
            }
            return Ok();
        });

        open.MapGet("Resources/Images/{file}", (string file) =>
            images.TryGetValue(file, out var bytes) ? Results.File(bytes, "image/png") : Results.NotFound());

        // The app posts screen-time rows with a plain client, without a bearer token.
        open.MapPost("api/UserEngagement", async (HttpContext c) =>
        {
            if (await Body(c.Request) is not JsonArray rows || rows.Any(r => r is not JsonObject))
                return Bad("A list of screen-time rows is required");
            lock (gate) engagement.AddRange(rows.Select(r => r.DeepClone().AsObject()));
            Console.WriteLine("screen-time rows: " + string.Join(", ", rows.Select(r => (string)r["ScreenName"])));
            return Ok();
        });

        return app;
    }

    static async Task<JsonNode> Body(HttpRequest r)
    {
        try { return await JsonNode.ParseAsync(r.Body); }
        catch (JsonException) { return null; }
    }

    // Every server id ("...ID", not RequestID) in the seeded permits, so new ids follow them.
    static IEnumerable<int> Ids(JsonNode n) => n switch
    {
        JsonObject o => o.SelectMany(kv =>
            kv.Key.EndsWith("ID") && kv.Key != "RequestID" && kv.Value is JsonValue v && v.TryGetValue<int>(out int i) ? new[] { i }
            : kv.Value is null ? Enumerable.Empty<int>() : Ids(kv.Value)),
        JsonArray a => a.Where(x => x != null).SelectMany(Ids),
        _ => Enumerable.Empty<int>()
    };
}
