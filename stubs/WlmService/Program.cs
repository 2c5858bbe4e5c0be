// Stand-in for the water-level (WLM) SOAP service that the plug-in's LoadCorrectionData calls
// (the real server can't be had here). It answers the one operation the plug-in uses,
// wlmBySection, as a SOAP 1.1 endpoint for basicHttpBinding, from the data file wlm-data.csv.
// Start: dotnet run --project stubs/WlmService --urls http://127.0.0.1:8733
using System.Globalization;
using System.Xml;
using System.Xml.Linq;

var corrections = WaterLevelCorrections.Load(Path.Combine(AppContext.BaseDirectory, "wlm-data.csv"));
var app = WebApplication.CreateBuilder(args).Build();

app.MapPost("/wlm-service", async (HttpRequest request) =>
{
    var envelope = await XDocument.LoadAsync(request.Body, LoadOptions.None, CancellationToken.None);
    var call = envelope.Root?.Element(Soap.Envelope + "Body")?.Element(Soap.Wlm + "wlmBySection");
    if (call == null)
        return Soap.Reply(Soap.Fault("soap:Client", "The stand-in answers wlmBySection only."), StatusCodes.Status500InternalServerError);

    var waterway = (string?) call.Element(Soap.Ienc + "wtw_s") ?? "";
    var start = (decimal) call.Element(Soap.Wlm + "section_start")!;
    var end = (decimal) call.Element(Soap.Wlm + "section_end")!;
    var requestTime = (DateTimeOffset) call.Element(Soap.Wlm + "request_time")!;
    return Soap.Reply(Soap.WlmBySectionResponse(waterway, requestTime, corrections.Find(waterway, start, end)), StatusCodes.Status200OK);
});

app.Run();

/// <summary>
/// The rows of the data file: waterway code; section km; correction in cm.
/// </summary>
record WaterLevelCorrections(List<(string Waterway, decimal Section, decimal Correction)> Rows)
{
    public static WaterLevelCorrections Load(string path) => new(File.ReadLines(path)
        .Where(line => line.Length > 0 && !line.StartsWith('#'))
        .Select(line => line.Split(';'))
        .Select(f => (f[0], decimal.Parse(f[1], CultureInfo.InvariantCulture), decimal.Parse(f[2], CultureInfo.InvariantCulture)))
        .ToList());

    /// <summary>
    /// The waterway's rows whose section lies within [start, end], from the highest section
    /// down, the order in which the plug-in pairs each row with the one before it.
    /// </summary>
    public List<(decimal Section, decimal Correction)> Find(string waterway, decimal start, decimal end) => Rows
        .Where(r => r.Waterway == waterway && r.Section >= start && r.Section <= end)
        .OrderByDescending(r => r.Section)
        .Select(r => (r.Section, r.Correction))
        .ToList();
}

/// <summary>
/// The SOAP messages, with the element names and namespaces of the plug-in's generated
/// (XmlSerializer) message and data classes.
/// </summary>
static class Soap
{
    public static readonly XNamespace Envelope = "http://schemas.xmlsoap.org/soap/envelope/";
    public static readonly XNamespace Wlm = "http://via-donau.org/wlm-service/";
    public static readonly XNamespace Ienc = "http://ienc.openecdis.org/";

    public static IResult Reply(XElement body, int statusCode) => Results.Text(
        new XElement(Envelope + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Envelope), new XElement(Envelope + "Body", body)).ToString(SaveOptions.DisableFormatting),
        "text/xml; charset=utf-8", statusCode: statusCode);

    public static XElement Fault(string code, string text) =>
        new(Envelope + "Fault", new XElement("faultcode", code), new XElement("faultstring", text));

    /// <summary>
    /// One water-level file with a time instant holding every row, or, with no rows,
    /// no_match_in_location and no files.
    /// </summary>
    public static XElement WlmBySectionResponse(string waterway, DateTimeOffset requestTime, List<(decimal Section, decimal Correction)> rows)
    {
        var files = new XElement(Wlm + "wlm_file_list");
        if (rows.Count > 0)
        {
            files.Add(new XElement(Ienc + "wlc",
                new XElement(Ienc + "header",
                    new XElement(Ienc + "wtw_s", waterway),
                    new XElement(Ienc + "prod_time", Time(DateTimeOffset.Now)),
                    new XElement(Ienc + "next", Time(requestTime.AddHours(1))),
                    new XElement(Ienc + "units", new XElement(Ienc + "wlunits", "cm"))),
                new XElement(Ienc + "wtw_section",
                    new XElement(Ienc + "wtw_s", waterway),
                    new XElement(Ienc + "ti_s",
                        new XElement(Ienc + "ti", Time(requestTime)),
                        rows.Select(r => new XElement(Ienc + "t", new XAttribute("w", r.Correction), r.Section))))));
        }
        return new XElement(Wlm + "wlmBySectionResponse",
            new XElement(Wlm + "wlm_status_code", rows.Count > 0 ? "wlm_file_identified" : "no_match_in_location"),
            files);
    }

    private static string Time(DateTimeOffset time) => XmlConvert.ToString(time);
}
