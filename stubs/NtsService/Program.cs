// Stand-in for the notice-to-skippers (NTS) map server and its token service that the plug-in's
// StartGetNtsMessages calls (the real servers can't be had here). The sign-in is not rebuilt: any
// user name and password get a token. The notice layers' features come from the data file
// nts-data.json and are answered as ArcGIS REST JSON in S-JTSK.
// Start: dotnet run --project stubs/NtsService --urls http://127.0.0.1:8734
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

var layers = Notices.Load(Path.Combine(AppContext.BaseDirectory, "nts-data.json"));
var tokens = new ConcurrentDictionary<string, DateTimeOffset>();
var app = WebApplication.CreateBuilder(args).Build();

// request=getToken&username=..&password=..&expiration=<minutes>: a new token as plain text.
app.MapPost("/arcgis/tokens/", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    var minutes = int.TryParse(form["expiration"], out var expiration) ? expiration : 60;
    var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
    tokens[token] = DateTimeOffset.UtcNow.AddMinutes(minutes);
    return Results.Text(token);
});

// Every feature of the layer: the plug-in asks only where=1=1 and outFields=*.
app.MapGet("/arcgis/rest/services/notices/MapServer/{layer}/query", (string layer, string? token) =>
{
    if (token == null || !tokens.TryGetValue(token, out var expires) || expires < DateTimeOffset.UtcNow)
        return Notices.Error(498, "Invalid token.");
    return layers[layer] is JsonObject data ? Results.Text(Notices.Answer(data).ToJsonString(), "application/json") : Notices.Error(400, "Invalid layer.");
});

app.Run();

static class Notices
{
    private static readonly (string Name, string Type)[] Fields =
    {
        ("LOC_NM", "esriFieldTypeString"),
        ("contents", "esriFieldTypeString"),
        ("reason", "esriFieldTypeString"),
        ("validity_start", "esriFieldTypeDate"),
        ("validity_end", "esriFieldTypeDate"),
        ("number_notice", "esriFieldTypeSmallInteger"),
        ("year_notice", "esriFieldTypeSmallInteger"),
        ("id_skupina", "esriFieldTypeInteger")
    };

    /// <summary>
    /// The layers of the data file by id, with the dates turned into epoch milliseconds.
    /// </summary>
    public static JsonObject Load(string path)
    {
        var layers = JsonNode.Parse(File.ReadAllText(path))!.AsObject();
        foreach (var attributes in layers.SelectMany(layer => layer.Value!["features"]!.AsArray()).Select(feature => feature!["attributes"]!))
        {
            foreach (var field in Fields.Where(f => f.Type == "esriFieldTypeDate" && attributes[f.Name] != null))
                attributes[field.Name] = DateTimeOffset.Parse((string) attributes[field.Name]!).ToUnixTimeMilliseconds();
        }
        return layers;
    }

    public static JsonObject Answer(JsonObject layer) => new()
    {
        ["geometryType"] = (string?) layer["geometryType"],
        ["spatialReference"] = new JsonObject { ["wkid"] = 5514 },
        ["fields"] = new JsonArray(Fields.Select(f => (JsonNode) new JsonObject { ["name"] = f.Name, ["type"] = f.Type }).ToArray()),
        ["features"] = layer["features"]!.DeepClone()
    };

    public static IResult Error(int code, string message) =>
        Results.Json(new { error = new { code, message, details = Array.Empty<string>() } });
}
