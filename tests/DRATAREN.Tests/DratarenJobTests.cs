/*
 * Drives DRATAREN's jobs over HTTP against the one shared app that DratarenAppTests starts, each
 * test under its own x-session-id so that sessions stay apart. Most tests first open a module with
 * the calc GET, and every later call goes through the same client, so it acts on that session's
 * state. Inputs change through Patch, which counts element indexes in the controls answer it is
 * given, so each Patch takes the newest answer. Json asserts a 200 status before parsing, and
 * ResultValue picks a results row by its legend.
 */
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Tordalio;
using static DRATAREN.Tests.DratarenAppTests;

namespace DRATAREN.Tests;

/// <summary>
/// One test per DRATAREN job the front end reaches besides the controls, the results, the limits
/// diagram and the dimensions drawing; through the same app start as <see cref="DratarenAppTests"/>.
/// Modules that calculate without the platform API (HS, CO2).
/// </summary>
public class DratarenJobTests
{
    // Named here, as the namespace Json (of the JSON Patch package) hides the imported one.
    private static Task<JsonElement> Json(HttpResponseMessage response) => DratarenAppTests.Json(response);

    /// <summary>
    /// Reads the label text of the first entry in the inverter accessory block; it throws if the
    /// group, the block or that array entry is missing.
    /// </summary>
    private static string InverterType(JsonElement accessories) =>
        accessories.GetProperty("VaripackEFIGroup").GetProperty("UcAccBlockEFI").GetProperty("allTrAccCompr")[0]
            .GetProperty("ResultLabel").GetProperty("Text").GetString()!;

    /// <summary>
    /// Order matters: the capacity patch, the power-control patch and a results request all come
    /// before the accessories GET, so that GET already sees a calculated compressor. The PUT then
    /// changes the protection class and must return a different inverter label that ends with the
    /// new class.
    /// </summary>
    [Fact]
    public async Task Accessories_put_changes_the_frequency_inverter()
    {
        var client = Client("accessories");
        var calc = await Json(await client.GetAsync("/api/v1/calc?mod=HS"));
        // A capacity whose compressor's current an inverter covers.
        calc = await Patch(client, "HS", calc, "Capacity", 1, "50");
        // Field 0 of the power-control row is its checkbox. Patch gets the answer of the capacity
        // patch, so the index is counted on the refreshed element list.
        await Patch(client, "HS", calc, "VaripackPowerControl", 0, "true");
        await Json(await client.GetAsync("/api/v1/calc/Results?mod=HS"));
        // This answer, taken before the PUT, is the baseline for the inverter comparison.
        var before = await Json(await client.GetAsync("/api/v1/Accessories?shouldToggle=true"));

        // The body names only the changed dropdown and its new value, under fetchBodyType.
        var after = await Json(await client.PutAsync("/api/v1/Accessories", Body("{\"fetchBodyType\":{\"ddlAccEFIProtCl\":\"IP20\"}}")));

        Assert.True(after.GetProperty("VaripackEFIGroup").GetProperty("Visible").GetBoolean());
        Assert.Equal("IP20", after.GetProperty("VaripackEFIGroup").GetProperty("ddlAccEFIProtCl").GetProperty("Value").GetString());
        Assert.NotEqual(InverterType(before), InverterType(after));
        Assert.EndsWith("IP20", InverterType(after));
    }

    /// <summary>
    /// The option list must offer bar_psi, and posting 10 with it must return a bare number. 10 bar
    /// is about 10 × 14.504 = 145.04 psi, and the two values are compared after rounding to one
    /// decimal place.
    /// </summary>
    [Fact]
    public async Task Unit_conversion_converts_into_the_chosen_unit()
    {
        var client = Client("units");
        var units = await Json(await client.GetAsync("/api/v1/UnitConversion"));
        Assert.Contains("bar_psi", units.GetProperty("UnitOptions").EnumerateArray().Select(u => u.GetProperty("Value").GetString()));

        var psi = await Json(await client.PostAsync("/api/v1/UnitConversion", Body("{\"Value\":\"bar_psi\",\"From\":10}")));

        Assert.Equal(145.04, psi.GetDouble(), 1);
    }

    /// <summary>
    /// Each action button answers with the whole input. The final calc GET with resetSession=false
    /// must show ModePAR and ModeEER both set, so the second button call has not cleared the first
    /// one's mode.
    /// </summary>
    [Fact]
    public async Task Action_buttons_switch_parallel_compound_and_seasonal_mode()
    {
        var client = Client("actions");
        await Json(await client.GetAsync("/api/v1/calc?mod=HS"));

        var parallel = (await Json(await client.GetAsync("/api/v1/ActionButtons/ParallelCompound"))).GetProperty("Input");
        var seasonal = (await Json(await client.GetAsync("/api/v1/ActionButtons/SeasonalCalculation"))).GetProperty("Input");
        var stored = (await Json(await client.GetAsync("/api/v1/calc?mod=HS&resetSession=false"))).GetProperty("Input");

        Assert.True(parallel.GetProperty("ModePAR").GetBoolean());
        Assert.True(parallel.GetProperty("DriveIndiv").GetBoolean());
        Assert.True(seasonal.GetProperty("ModeEER").GetBoolean());
        Assert.True(stored.GetProperty("ModePAR").GetBoolean() && stored.GetProperty("ModeEER").GetBoolean());
    }

    /// <summary>
    /// PredefinedModuleInputs opens HS with the given type as ComprType. The PDF modal must offer
    /// Output_Pages3, which the download then asks for; the file name must carry the type, and the
    /// body must begin with the %PDF signature.
    /// </summary>
    [Fact]
    public async Task Pdf_download_names_the_selected_type()
    {
        var client = Client("pdf");
        var selected = await Json(await client.GetAsync("/api/v1/calc/PredefinedModuleInputs?mod=HS&type=HSK7471-75"));
        Assert.Equal("HSK7471-75", selected.GetProperty("Input").GetProperty("ComprType").GetString());
        var modal = await Json(await client.GetAsync("/api/v1/ActionButtons/PdfModal"));
        Assert.Contains("Output_Pages3", modal.GetProperty("PdfInputs").EnumerateArray().Select(i => i.GetProperty("InputName").GetString()));

        var response = await client.PostAsync("/api/v1/ActionButtons/DownloadPdf", Body("{\"PdfParams\":{\"Output_Pages3\":true},\"modeAcc\":false}"));

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("application/pdf", response.Content.Headers.ContentType?.MediaType);
        Assert.Contains("HSK7471-75", response.Content.Headers.ContentDisposition?.FileName);
        Assert.Equal("%PDF", Encoding.ASCII.GetString((await response.Content.ReadAsByteArrayAsync())[..4]));
    }

    /// <summary>
    /// After the seasonal button, the results matrix holds a cell whose Special is DOWNLD; First
    /// throws if no cell has it. Only the link's path and query are sent, so the request goes
    /// through this client with its session header and the test app's port, whatever host the link
    /// names.
    /// </summary>
    [Fact]
    public async Task Csv_link_of_the_seasonal_results_downloads_the_inputs()
    {
        var client = Client("csv");
        await Json(await client.GetAsync("/api/v1/calc?mod=HS"));
        await Json(await client.GetAsync("/api/v1/ActionButtons/SeasonalCalculation"));
        var results = await Json(await client.GetAsync("/api/v1/calc/Results?mod=HS"));
        var link = results.GetProperty("Output").GetProperty("Mx").EnumerateArray().SelectMany(r => r.EnumerateArray())
            .First(c => c.GetProperty("Special").GetString() == "DOWNLD").GetProperty("Link").GetString()!;

        var response = await client.GetAsync(new Uri(link).PathAndQuery);

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("text/csv", response.Content.Headers.ContentType?.MediaType);
        Assert.Contains(";;;R404A", await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// The info text is HTML rather than JSON, so it is read with GetStringAsync; that call throws
    /// on a non-success status instead of asserting 200.
    /// </summary>
    [Fact]
    public async Task Info_modal_and_footer_give_their_texts()
    {
        var client = Client("info");
        await Json(await client.GetAsync("/api/v1/calc?mod=HS"));

        var info = await client.GetStringAsync("/api/v1/InfoModal/GetInfo?buttonAction=TempUseSuperheat&buttonType=InfoButton");
        var history = await Json(await client.GetAsync("/api/v1/Footer/VersionHistory"));
        var disclaimer = await Json(await client.GetAsync("/api/v1/Footer/Disclaimer"));

        Assert.Contains("<body><p>", info);
        Assert.Contains(history.EnumerateArray(), line => line.GetString()!.Contains("Version"));
        Assert.False(string.IsNullOrEmpty(disclaimer.GetProperty("Heading1").GetString()));
        Assert.NotEmpty(disclaimer.GetProperty("DisclaimerContent1").EnumerateArray());
    }

    /// <summary>
    /// The GET answer is edited as a mutable JsonNode, so the whole option set is posted back with
    /// only UnitSystem changed to IP. First throws if no option has that Id.
    /// </summary>
    [Fact]
    public async Task Options_posted_as_get_gave_them_are_read_back()
    {
        var client = Client("options");
        var options = JsonNode.Parse(await client.GetStringAsync("/api/v1/Options"))!;
        options["Options"]!.AsArray().First(o => (string?)o!["Id"] == "UnitSystem")!["Value"] = "IP";

        await Json(await client.PostAsync("/api/v1/Options", Body(options.ToJsonString())));
        var read = await Json(await client.GetAsync("/api/v1/Options"));

        Assert.Equal("IP", read.GetProperty("Options").EnumerateArray().First(o => o.GetProperty("Id").GetString() == "UnitSystem").GetProperty("Value").GetString());
    }

    /// <summary>
    /// The image URL is absolute; only its path is requested, so the request reaches the test app.
    /// </summary>
    [Fact]
    public async Task Module_list_links_each_module_image()
    {
        var client = Client("modules");
        var modules = (await Json(await client.GetAsync("/api/v1/Module"))).GetProperty("ModuleList").EnumerateArray().ToList();

        Assert.Contains(modules, m => m.GetProperty("Name").GetString() == "HS");
        var image = await client.GetAsync(new Uri(modules.First(m => m.GetProperty("Name").GetString() == "HS").GetProperty("Url").GetString()!).AbsolutePath);
        Assert.Equal("image/png", image.Content.Headers.ContentType?.MediaType);
    }

    /// <summary>
    /// The test walks from the series list, to the first product of the HSK series' first data
    /// entry, to that product fetched by model number, which must report the HSK series. An unknown
    /// series id must answer 404.
    /// </summary>
    [Fact]
    public async Task Catalogue_leads_from_the_series_to_their_products()
    {
        var client = Client("catalogue");
        var series = await Json(await client.GetAsync("/api/v1/Series"));
        Assert.Contains(series.GetProperty("Data").EnumerateArray(), s => s.GetProperty("Id").GetString() == "HSK");

        var products = (await Json(await client.GetAsync("/api/v1/Series/HSK"))).GetProperty("Data")[0].GetProperty("Products");
        var model = products[0].GetProperty("ModelNumber").GetString()!;
        var product = await Json(await client.GetAsync($"/api/v1/Products/{model}"));

        Assert.Equal("HSK", product.GetProperty("SeriesId").GetString());
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/v1/Series/NONE")).StatusCode);
    }

    /// <summary>
    /// Products/{id} is asked with the listed product's Id rather than its model number, and it
    /// must lead to the same product.
    /// </summary>
    [Fact]
    public async Task Product_of_a_series_is_found_by_its_id()
    {
        var client = Client("catalogue-id");
        var listed = (await Json(await client.GetAsync("/api/v1/Series/HSK"))).GetProperty("Data")[0].GetProperty("Products")[0];

        var product = await Json(await client.GetAsync($"/api/v1/Products/{listed.GetProperty("Id").GetString()}"));

        Assert.Equal(listed.GetProperty("ModelNumber").GetString(), product.GetProperty("ModelNumber").GetString());
    }

    /// <summary>
    /// The export is taken from a session with Temp0 patched to -15. It is then posted as a
    /// multipart field named file to a second session, and the imported input and that session's
    /// cooling capacity must match the exporting session's.
    /// </summary>
    [Fact]
    public async Task Project_exported_is_imported_into_a_new_session()
    {
        var client = Client("export");
        var calc = await Json(await client.GetAsync("/api/v1/calc?mod=HS"));
        await Patch(client, "HS", calc, "Temp0", 1, "-15");
        // The export body is read later, after another request; this works because GetAsync
        // buffers the whole response content by default.
        var exported = await client.GetAsync("/api/v1/UserProjects/ExportProject?projectName=store");
        Assert.Equal("store.tordalio", exported.Content.Headers.ContentDisposition?.FileName);
        var exportedResults = await Json(await client.GetAsync("/api/v1/calc/Results?mod=HS"));

        var importer = Client("import");
        var form = new MultipartFormDataContent { { new ByteArrayContent(await exported.Content.ReadAsByteArrayAsync()), "file", "store.tordalio" } };
        var imported = await Json(await importer.PostAsync("/api/v1/UserProjects/ImportProject", form));
        var importedResults = await Json(await importer.GetAsync("/api/v1/calc/Results?mod=HS"));

        Assert.Equal(-15, imported.GetProperty("Input").GetProperty("Temp0").GetDouble());
        Assert.Equal(ResultValue(exportedResults, "Cooling capacity"), ResultValue(importedResults, "Cooling capacity"));
    }

    /// <summary>
    /// Serializable subclass of GlobalOptions declared in this test assembly, so the project file
    /// below holds an options object of a type that is not the app's own.
    /// </summary>
    [Serializable]
    private class OtherOptions : GlobalOptions { }

    [Fact]
    public async Task Project_holding_a_type_outside_the_project_file_is_not_imported()
    {
        var importer = Client("import-other");
        using var file = new MemoryStream();
        // BinaryFormatter records the runtime type, so the file names OtherOptions, and the import
        // of this file must answer with a non-success status.
        new BinaryFormatter().Serialize(file, new TordalioProjectFile(enModulID.HS, new CalculationInput(), new OtherOptions()));
        var form = new MultipartFormDataContent { { new ByteArrayContent(file.ToArray()), "file", "other.tordalio" } };

        var response = await importer.PostAsync("/api/v1/UserProjects/ImportProject", form);

        Assert.False(response.IsSuccessStatusCode);
    }

    [Fact]
    public async Task Co2_schema_link_draws_a_png()
    {
        var client = Client("co2schema");
        await Json(await client.GetAsync("/api/v1/calc?mod=CO2"));
        var results = await Json(await client.GetAsync("/api/v1/calc/Results?mod=CO2"));

        // Only the path and query of the schema URL are sent, so the request uses this client's
        // base address and session header.
        var response = await client.GetAsync(new Uri(results.GetProperty("SchemaImgUrl").GetString()!).PathAndQuery);

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("image/png", response.Content.Headers.ContentType?.MediaType);
        var png = await response.Content.ReadAsByteArrayAsync();
        // The IHDR width: the drawn schema (330), not the 450x250 error canvas.
        Assert.Equal(330, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
    }
}
