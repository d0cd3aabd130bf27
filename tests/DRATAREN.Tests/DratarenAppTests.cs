using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using DRATAREN.Utils;

// The app is one process with global engine state: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DRATAREN.Tests;

/// <summary>
/// DRATAREN's jobs through its own Main, started as its start command does (desktop mode from its
/// appsettings.json, App_Data and appsettings.json copied next to the tests) with its --port option.
/// Main's option parser refuses the host arguments a WebApplicationFactory would pass
/// (--environment, --contentRoot, --applicationName) and then never runs the app.
/// </summary>
public class DratarenAppTests
{
    // One app for all tests (the engine keeps global state); each test uses its own session.
    internal static readonly Lazy<Uri> App = new(Start);

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // A program this project builds (its path in the assembly metadata under the key), as a child
    // process on a free port, stopped when the tests end; its address once the port answers.
    private static string StartBuilt(string key, params string[] args)
    {
        var dll = typeof(DratarenAppTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == key).Value!;
        var port = FreePort();
        var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        {
            WorkingDirectory = Path.GetDirectoryName(dll)!,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        foreach (var arg in new[] { dll, "--urls", $"http://127.0.0.1:{port}" }.Concat(args)) start.ArgumentList.Add(arg);
        var process = Process.Start(start)!;
        process.OutputDataReceived += (_, _) => { };
        process.ErrorDataReceived += (_, _) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        AppDomain.CurrentDomain.ProcessExit += (_, _) => process.Kill(entireProcessTree: true);

        for (var i = 0; !PortAnswers(port); i++)
        {
            if (process.HasExited || i > 150)
                throw new InvalidOperationException($"{key} did not start");
            Thread.Sleep(200);
        }
        return $"http://127.0.0.1:{port}";
    }

    private static bool PortAnswers(int port)
    {
        try
        {
            using var client = new TcpClient();
            client.Connect("127.0.0.1", port);
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    private static Uri Start()
    {
        // The platform API (the built 008_api, its VELVORA results) and the Azure DevOps server
        // stand-in (the admin pipeline routes), named to DRATAREN through its settings' environment.
        Environment.SetEnvironmentVariable("Platform__AppServiceUrl", StartBuilt("PlatformApi", "--environment", "Development"));
        Environment.SetEnvironmentVariable("AzureDevops__ProjectUrl", StartBuilt("AzureDevOpsServerStub"));

        var port = FreePort();
        var main = typeof(ProgramArgs).Assembly.EntryPoint!;
        // Run alone, the host takes its application name (where MVC finds the controllers) from
        // the entry assembly; here that is the test host.
        Environment.SetEnvironmentVariable("ASPNETCORE_APPLICATIONNAME", main.DeclaringType!.Assembly.GetName().Name);
        new Thread(() => main.Invoke(null, new object[] { new[] { "--port", port.ToString() } })) { IsBackground = true }.Start();

        var uri = new Uri($"http://localhost:{port}");
        using var probe = new HttpClient { BaseAddress = uri };
        for (var i = 0; i < 120; i++)
        {
            try
            {
                if (probe.GetAsync("/api/v1/Diagnostics").Result.IsSuccessStatusCode)
                    return uri;
            }
            catch (AggregateException) { }
            Thread.Sleep(250);
        }
        throw new TimeoutException("DRATAREN did not start");
    }

    internal static HttpClient Client(string? session = null)
    {
        var client = new HttpClient { BaseAddress = App.Value };
        if (session != null)
            client.DefaultRequestHeaders.Add("x-session-id", session);
        return client;
    }

    internal static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
    }

    internal static StringContent Body(string json) => new(json, Encoding.UTF8, "application/json");

    // Sets one field of the named input element (value as JSON) through the PATCH the front end sends.
    internal static async Task<JsonElement> Patch(HttpClient client, string mod, JsonElement calc, string name, int field, string value)
    {
        var index = Elements(calc.GetProperty("Controls")).FindIndex(e => e.GetProperty("ElementName").GetString() == name);
        return await Json(await client.PatchAsync($"/api/v1/calc?mod={mod}", Body($"[{{\"op\":\"replace\",\"path\":\"/{index}/{field}\",\"value\":{value}}}]")));
    }

    // The results of the module's calculation, which must have no fatal error.
    internal static async Task<JsonElement> Results(HttpClient client, string mod)
    {
        var results = await Json(await client.GetAsync($"/api/v1/calc/Results?mod={mod}"));
        Assert.Equal(0, results.GetProperty("Output").GetProperty("FatalErrorNr").GetInt32());
        return results;
    }

    // Depth-first list of the input elements, as the PATCH paths count them.
    internal static List<JsonElement> Elements(JsonElement controls)
    {
        var list = new List<JsonElement>();
        foreach (var control in controls.EnumerateArray())
        {
            if (control.TryGetProperty("ElementName", out _))
                list.Add(control);
            list.AddRange(Elements(control.GetProperty("Children")));
        }
        return list;
    }

    internal static JsonElement Element(JsonElement calc, string name) =>
        Elements(calc.GetProperty("Controls")).First(e => e.GetProperty("ElementName").GetString() == name);

    internal static List<string> Choices(JsonElement element, int field) =>
        element.GetProperty("Fields")[field].GetProperty("Elements").EnumerateArray()
            .Select(e => e.GetProperty("Value") is var v && v.ValueKind == JsonValueKind.Object ? v.GetProperty("type").GetString()! : v.ToString())
            .ToList();

    // The results matrix row whose legend is the given text; its first value as a number.
    internal static double ResultValue(JsonElement results, string legend)
    {
        var row = results.GetProperty("Output").GetProperty("Mx").EnumerateArray()
            .First(r => r[0].GetProperty("Text1").GetString() == legend);
        return double.Parse(row[1].GetProperty("Text1").GetString()!.Replace(',', '.'), CultureInfo.InvariantCulture);
    }

    [Fact]
    public async Task Diagnostics_answers()
    {
        var response = await Client().GetAsync("/api/v1/Diagnostics");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
    }

    [Fact]
    public async Task Calc_returns_the_input_controls_from_the_data_set()
    {
        var client = Client("controls");
        var calc = await Json(await client.GetAsync("/api/v1/calc?mod=VELVORA"));
        // The type list is filled once selection by type is chosen (field 0 of the type row).
        var byType = await Patch(client, "VELVORA", calc, "ComprType", 0, "true");

        Assert.Contains("R134a", Choices(Element(calc, "Refrigerant"), 1));
        Assert.Contains("R744", Choices(Element(calc, "Refrigerant"), 1));
        Assert.Contains("VX4-48", Choices(Element(byType, "ComprType"), 1));
        Assert.Contains("VX6-99", Choices(Element(byType, "ComprType"), 1));
    }

    [Fact]
    public async Task Co2_calc_shares_each_stage_evenly_among_its_compressors()
    {
        var calc = await Json(await Client("co2").GetAsync("/api/v1/calc?mod=CO2"));

        // Row i of the compressor shares is the element AddInput_CO2_CompressorCapacity + i.
        var count = Element(calc, "CO2CompressorCount").GetProperty("Fields")[1].GetProperty("Value").GetInt32();
        var first = (int)Tordalio.UILogicBase.InputID.AddInput_CO2_CompressorCapacity;
        Assert.True(count > 1);
        for (var i = 0; i < count; i++)
        {
            var share = Element(calc, ((Tordalio.UILogicBase.InputID)(first + i)).ToString()).GetProperty("Fields")[1].GetProperty("Value").GetString()!;
            Assert.Equal(100.0 / count, double.Parse(share.Replace(',', '.'), CultureInfo.InvariantCulture), 3);
        }
    }

    [Fact]
    public async Task Results_follow_the_condensing_temperature()
    {
        var client = Client("results");
        var calc = await Json(await client.GetAsync("/api/v1/calc?mod=HS"));
        var before = await Json(await client.GetAsync("/api/v1/calc/Results?mod=HS"));

        // Raise the condensing temperature by 10 K through the PATCH the front end sends.
        var tc = double.Parse(Element(calc, "TempCond").GetProperty("Fields")[1].GetProperty("Value").GetString()!, CultureInfo.InvariantCulture);
        var patched = await Patch(client, "HS", calc, "TempCond", 1, (tc + 10).ToString(CultureInfo.InvariantCulture));
        Assert.Equal((tc + 10).ToString(CultureInfo.InvariantCulture), Element(patched, "TempCond").GetProperty("Fields")[1].GetProperty("Value").GetString());
        var after = await Json(await client.GetAsync("/api/v1/calc/Results?mod=HS"));

        Assert.Equal(0, before.GetProperty("Output").GetProperty("FatalErrorNr").GetInt32());
        Assert.True(ResultValue(before, "Cooling capacity") > 0);
        Assert.True(ResultValue(after, "Cooling capacity") < ResultValue(before, "Cooling capacity"));
        Assert.True(ResultValue(after, "Power input") > ResultValue(before, "Power input"));
    }

    [Fact]
    public async Task Dimensions_tab_shows_the_products_drawing()
    {
        var client = Client("dimensions");
        await Json(await client.GetAsync("/api/v1/calc?mod=VELVORA"));

        var dimensions = await Json(await client.GetAsync("/api/v1/CalculationTabs/Dimensions?comprName=VX4-48"));

        var drawing = new Uri(dimensions.GetProperty("DimensionsImg").GetString()!);
        Assert.EndsWith("/img/drawings/D_4EC.jpg", drawing.AbsolutePath);
        Assert.Equal("image/jpeg", (await client.GetAsync(drawing.AbsolutePath)).Content.Headers.ContentType?.MediaType);
    }

    [Fact]
    public async Task Limit_diagram_is_drawn_as_png_in_the_asked_size()
    {
        var client = Client("limits");
        await Json(await client.GetAsync("/api/v1/calc?mod=HS"));

        var response = await client.GetAsync("/api/v1/Diagram/Limit/?t=li&f=HS_R404A&w=565&h=315&tomin=-45&tomax=10&tcmin=20&tcmax=55&to0=-10&tc0=45");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("image/png", response.Content.Headers.ContentType?.MediaType);
        var png = await response.Content.ReadAsByteArrayAsync();
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
        // The IHDR width and height: the drawn diagram, not the 450x250 error canvas.
        Assert.Equal(565, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
        Assert.Equal(315, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
    }
}
