/*
 * Drives the running app over HTTP: each test makes its own client with Client, starts a
 * calculation for a module, may patch inputs through Patch, and then calls the tab, accessory or
 * download routes on that same client. Client, Json, Patch, Results, ResultValue and App come from
 * DratarenAppTests through the static using. The order matters in every test: the calculation
 * comes first, and the tab, CSV and sheet requests that read its result come after it. Numbers in
 * the JSON are compared as strings or parsed with the invariant culture.
 */
using System.Globalization;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using static DRATAREN.Tests.DratarenAppTests;

namespace DRATAREN.Tests;

/// <summary>
/// The tabs, downloads and accessory data of a result, through DRATAREN's routes (VELVORA results come
/// from the platform API that the shared start runs).
/// </summary>
public class ResultTabsTests
{
    /// <summary>
    /// Awaits the parsed body of the calc request so the calculation has finished, then returns the
    /// results of the same module through Results.
    /// </summary>
    private static async Task<JsonElement> Calculate(HttpClient client, string module)
    {
        await DratarenAppTests.Json(await client.GetAsync($"/api/v1/calc?mod={module}"));
        return await Results(client, module);
    }

    // The first value of the tech data row with the given legend.
    private static string TechValue(JsonElement techData, string legend) =>
        techData.GetProperty("TechDataResultList").EnumerateArray().SelectMany(g => g.EnumerateArray())
            .First(r => r.GetProperty("Legend").GetString() == legend).GetProperty("Value")[0].GetString()!;

    [Fact]
    public async Task Velvora_result_tabs_follow_the_selected_compressor()
    {
        var client = Client("tabs");
        await Calculate(client, "VELVORA");

        // Both tech data requests read the one calculation of this client and differ only in
        // comprName, so the tab follows the type asked for: 48.0 for VX4-48 and 99.0 for VX6-99.
        var small = await DratarenAppTests.Json(await client.GetAsync("/api/v1/CalculationTabs/TechData?comprName=VX4-48"));
        var large = await DratarenAppTests.Json(await client.GetAsync("/api/v1/CalculationTabs/TechData?comprName=VX6-99"));
        var documentation = await DratarenAppTests.Json(await client.GetAsync("/api/v1/CalculationTabs/Documentation"));
        var dimensions = await DratarenAppTests.Json(await client.GetAsync("/api/v1/CalculationTabs/Dimensions?comprName=VX6-99"));

        Assert.Equal("48.0", TechValue(small, "Displacement (50 Hz)"));
        Assert.Equal("99.0", TechValue(large, "Displacement (50 Hz)"));
        Assert.Equal("360-440V Y-3-50Hz", TechValue(large, "Motor voltage"));
        // The values come with a dot as decimal separator, as 48.0 shows, so they are parsed with
        // the invariant culture; the larger type must have the higher current.
        Assert.True(double.Parse(TechValue(large, "Max. operating current"), CultureInfo.InvariantCulture) > double.Parse(TechValue(small, "Max. operating current"), CultureInfo.InvariantCulture));
        Assert.Contains("kt-velvora-2-ml", documentation.ToString());
        Assert.EndsWith("/img/drawings/D_6FE.jpg", dimensions.GetProperty("DimensionsImg").GetString());
        // The Dimensions tab for VX6-99 must give exactly two CAD links.
        Assert.Equal(2, dimensions.GetProperty("CADDownloadLinks").GetArrayLength());
    }

    [Fact]
    public async Task Cad_link_of_the_dimensions_tab_is_the_file_the_download_resolves()
    {
        var client = Client("cad");
        await Calculate(client, "HS");

        var dimensions = await DratarenAppTests.Json(await client.GetAsync("/api/v1/CalculationTabs/Dimensions"));
        var cad = dimensions.GetProperty("CADDownloadLinks")[0];
        // A separate client with automatic redirects off, at the app's base address, so the
        // redirect status and its Location header can be read instead of being followed; the CAD
        // id is sent in lower case.
        var download = await new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = App.Value }
            .GetAsync($"/Download.aspx?cadid={cad.GetProperty("Id").GetString()!.ToLower()}");

        // The link must end with "/" plus the file name, and the download must redirect to exactly
        // that link.
        Assert.EndsWith("/" + cad.GetProperty("Fname").GetString(), cad.GetProperty("Link").GetString());
        Assert.Equal(HttpStatusCode.Redirect, download.StatusCode);
        Assert.Equal(cad.GetProperty("Link").GetString(), download.Headers.Location!.ToString());
    }

    [Fact]
    public async Task Velvora_calculates_a_chosen_type()
    {
        var client = Client("chosen");
        // The calc body is passed to each Patch call; element 0 of ComprType is set to true before
        // element 1 gets the type name.
        var calc = await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc?mod=VELVORA"));
        await Patch(client, "VELVORA", calc, "ComprType", 0, "true");
        // The value is JSON text, so a string keeps its quotes while true goes bare.
        await Patch(client, "VELVORA", calc, "ComprType", 1, "\"VX6-99\"");

        var results = await Results(client, "VELVORA");

        // Row 0 of Mx lists the calculated types; its element 1 must start with the chosen VX6-99,
        // and the result must have a positive cooling capacity.
        var types = results.GetProperty("Output").GetProperty("Mx")[0];
        Assert.StartsWith("VX6-99", types[1].GetProperty("Text1").GetString());
        Assert.True(ResultValue(results, "Cooling capacity") > 0);
    }

    [Fact]
    public async Task Accessory_mode_tech_data_lists_the_chosen_accessory()
    {
        var client = Client("accessory");
        await Calculate(client, "HS");
        // The accessory toggle runs after the calculation and before the tech data request, which
        // then asks with modeAcc=true and a comprName of x.
        await DratarenAppTests.Json(await client.GetAsync("/api/v1/Accessories?shouldToggle=true"));

        var techData = await DratarenAppTests.Json(await client.GetAsync("/api/v1/CalculationTabs/TechData?comprName=x&modeAcc=true"));

        Assert.StartsWith("OCW", techData.GetProperty("InputElement").GetProperty("Fields")[0].GetProperty("Value").GetString());
        Assert.EndsWith(" kW", TechValue(techData, "Cooling capacity"));
    }

    [Fact]
    public async Task Result_csv_has_no_raw_token_keys()
    {
        var client = Client("csv");
        await Calculate(client, "HS");

        // The CSV download of the results, read as text; clientDate is sent with the request.
        var csv = await (await client.GetAsync("/api/v1/Download?cont=rescsv&clientDate=2026-01-01")).Content.ReadAsStringAsync();

        Assert.Contains("Default cooling", csv);
        // No token wrapped in double asterisks, such as **Name**, may be left in the CSV.
        Assert.DoesNotMatch(@"\*\*\w+\*\*", csv);
    }

    [Fact]
    public async Task Lh_lot_link_gives_the_lot_sheet()
    {
        var client = Client("lot");
        // Refrigerant R404A and the fixed type LH64/4EC-4.2 are patched before the results are
        // fetched directly, so that their ActionButtons array can be searched.
        var calc = await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc?mod=LH"));
        await Patch(client, "LH", calc, "Refrigerant", 1, "\"R404A\"");
        await Patch(client, "LH", calc, "ComprType", 0, "true");
        await Patch(client, "LH", calc, "ComprType", 1, "\"LH64/4EC-4.2\"");
        var results = await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc/Results?mod=LH"));
        // Picks the first button whose serialized JSON contains cont=lot; First throws if there is
        // none, which fails the test.
        var lot = results.GetProperty("ActionButtons").EnumerateArray().First(b => b.ToString().Contains("cont=lot"));

        // The button holds an absolute URL; only its path and query are requested through the test
        // client.
        var sheet = await client.GetAsync(new Uri(lot.GetProperty("Value").GetString()!).PathAndQuery);
        // PdfPig opens the bytes and reads the text of page 1 of the sheet.
        var text = UglyToad.PdfPig.PdfDocument.Open(await sheet.Content.ReadAsByteArrayAsync()).GetPage(1).Text;

        Assert.True(lot.GetProperty("Enabled").GetBoolean());
        Assert.Equal("application/pdf", sheet.Content.Headers.ContentType?.MediaType);
        // The cooling capacities at -10 °C of the rating points A to E, each at its own ambient.
        Assert.Equal(5, Regex.Matches(text, @"CoolCapP[A-E](\d+[,.]\d\d)").Select(m => m.Groups[1].Value).Distinct().Count());
    }
}
