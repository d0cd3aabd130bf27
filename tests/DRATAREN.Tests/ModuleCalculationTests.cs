/*
 * Runs module calculations through the shared app and checks the types, lists and values the
 * engine returns, with one session per test. Each test loads a module with the calc GET and
 * changes inputs with Patch on the latest controls answer. It reads results through Results, which
 * also asserts that there is no fatal error, or picks cells out of the Mx matrix directly. Each Mx
 * row is a list of cells whose Text1 holds the shown text, with the legend in column 0.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using static DRATAREN.Tests.DratarenAppTests;

namespace DRATAREN.Tests;

/// <summary>
/// Module calculations on their default inputs, as the front end drives them: selection by
/// capacity, a chosen type, and the values the engine works out.
/// </summary>
public class ModuleCalculationTests
{
    // The type named in the first results row (type and motor code).
    private static string ResultType(JsonElement results) =>
        results.GetProperty("Output").GetProperty("Mx")[0][1].GetProperty("Text1").GetString()!;

    /// <summary>
    /// The default LH request is the large case, with at least 9 of cooling capacity. Lowering the
    /// requested capacity to 3 must pick a different type whose capacity still reaches 3 and stays
    /// at least 0.1 below the large one.
    /// </summary>
    [Fact]
    public async Task Selection_by_capacity_takes_the_type_that_meets_the_requested_capacity()
    {
        var client = Client("by-capacity");
        var calc = await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc?mod=LH"));
        var large = await Results(client, "LH");
        // Patch takes the first calc answer here; no earlier patch has refreshed the element list,
        // so the index still holds.
        await Patch(client, "LH", calc, "Capacity", 1, "3");
        var small = await Results(client, "LH");

        Assert.True(ResultValue(large, "Cooling capacity") >= 9);
        Assert.InRange(ResultValue(small, "Cooling capacity"), 3, ResultValue(large, "Cooling capacity") - 0.1);
        Assert.NotEqual(ResultType(large), ResultType(small));
    }

    /// <summary>
    /// Turning on selection by type (field 0) fills the type list in field 1, which must include
    /// S4T-5.2. The last choice is then set, and the first results cell must start with it, since
    /// that cell shows the type followed by its motor code.
    /// </summary>
    [Fact]
    public async Task A_chosen_type_is_calculated()
    {
        var client = Client("by-type");
        var calc = await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc?mod=SHK"));
        var byType = await Patch(client, "SHK", calc, "ComprType", 0, "true");
        var types = Choices(Element(byType, "ComprType"), 1);
        Assert.Contains("S4T-5.2", types);
        var chosen = types.Last();
        // The type is sent quoted, as a JSON string, and Patch gets byType because that answer
        // holds the filled list.
        await Patch(client, "SHK", byType, "ComprType", 1, $"\"{chosen}\"");
        var results = await Results(client, "SHK");

        Assert.StartsWith(chosen, ResultType(results));
        Assert.True(ResultValue(results, "Cooling capacity") > 0);
    }

    [Fact]
    public async Task Co2_selection_by_type_takes_the_first_medium_stage_compressor_from_the_variable_speed_series()
    {
        var client = Client("co2-by-type");
        var calc = await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc?mod=CO2"));
        // Precondition: field 2 of the second inverter row starts on FIExternal.
        Assert.Equal("FIExternal", Element(calc, "CO2FreqInv2").GetProperty("Fields")[2].GetProperty("Value").GetString());

        var byType = await Patch(client, "CO2", calc, "CO2SelectComprType", 0, "true");

        // Field 2 of the first type row: the medium stage's first compressor.
        Assert.Equal(new[] { "4MTC-10F" }, Choices(Element(byType, "AddInput_CO2_CompressorType"), 2));
    }

    [Fact]
    public async Task Velvora_operating_mode_refreshes_the_capacity_steps()
    {
        var client = Client("velvora-opmode");
        var calc = await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc?mod=VELVORA"));
        // Each Patch takes the previous answer, so every index is counted on the refreshed list.
        calc = await Patch(client, "VELVORA", calc, "Refrigerant", 1, "\"R404A\"");
        calc = await Patch(client, "VELVORA", calc, "ComprType", 0, "true");
        // With R404A and selection by type, the default operating mode offers the steps 100 and 50
        // in field 1; switching to VELVORA_VaricSLB must leave only 100.
        Assert.Equal(new[] { "100", "50" }, Choices(Element(calc, "SteppedPowerControl"), 1));

        // R404A offers reduced steps only in the automatic and SLA modes.
        calc = await Patch(client, "VELVORA", calc, "OpMode", 1, "\"VELVORA_VaricSLB\"");

        Assert.Equal(new[] { "100" }, Choices(Element(calc, "SteppedPowerControl"), 1));
    }

    [Fact]
    public async Task Parallel_compound_with_frequency_inverter_shows_the_compressor_frequency_in_hertz()
    {
        var client = Client("par-frequency");
        await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc?mod=VELVORA"));
        await DratarenAppTests.Json(await client.GetAsync("/api/v1/ActionButtons/ParallelCompound"));
        // After the parallel-compound button, this GET with resetSession=false returns the
        // controls the session now shows, and the CapacityDropDown index is counted on them.
        var calc = await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc?mod=VELVORA&resetSession=false"));
        await Patch(client, "VELVORA", calc, "CapacityDropDown", 1, "\"FIExternal\"");
        // Results also asserts that the inverter setup calculates without a fatal error.
        await Results(client, "VELVORA");

        // Opens the compressor columns of operating point A in the detail view.
        await client.GetAsync("/api/v1/calc/UpdateCalcResultList?resultIdx=0");
        // resultView=RESDET asks for the detail view; column 2 of the frequency row must end in
        // Hz, and First throws if no such row is listed.
        var details = await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc/Results?mod=VELVORA&resultView=RESDET"));

        var frequency = details.GetProperty("Output").GetProperty("Mx").EnumerateArray().First(r => r[0].GetProperty("Text1").GetString() == "Compressor frequency");
        Assert.EndsWith(" Hz", frequency[2].GetProperty("Text1").GetString());
    }

    [Fact]
    public async Task Net_cooling_capacity_counts_only_the_useful_superheat()
    {
        var client = Client("net");
        var calc = await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc?mod=HS"));
        // The checkbox (field 0) is set before its value (field 1), and the second patch uses the
        // first patch's answer. With 50 set, the net capacity must be at least 0.1 and at least
        // 0.1 below the gross capacity.
        calc = await Patch(client, "HS", calc, "TempUseSuperheat", 0, "true");
        await Patch(client, "HS", calc, "TempUseSuperheat", 1, "50");
        var results = await Results(client, "HS");

        Assert.InRange(ResultValue(results, "Cooling capacity (net)"), 0.1, ResultValue(results, "Cooling capacity") - 0.1);
    }

    [Fact]
    public async Task Water_cooled_condenser_in_volume_flow_mode_works_out_the_outlet_temperature()
    {
        var client = Client("wv-flow");
        var calc = await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc?mod=WV"));
        // Selection by type switches the water side to volume-flow mode.
        calc = await Patch(client, "WV", calc, "ComprType", 0, "true");
        // The inlet temperature is read after the patch, as an invariant-culture string, and the
        // TWA row must come out higher than it.
        var inlet = double.Parse(Element(calc, "WaterInTemp").GetProperty("Fields")[1].GetProperty("Value").GetString()!, CultureInfo.InvariantCulture);
        var results = await Results(client, "WV");

        Assert.True(ResultValue(results, "TWA") > inlet);
    }

    [Fact]
    public async Task Evaporator_selection_follows_the_requested_capacity()
    {
        var client = Client("sqd");
        var calc = await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc?mod=SQD"));
        var before = await Results(client, "SQD");
        // With the default request, row 2, column 1 reads 500. After the patch sets 130, the same
        // cell must read exactly 130, so the listed model's capacity follows the request.
        await Patch(client, "SQD", calc, "EvaporatorCapacity", 1, "130");
        var after = await Results(client, "SQD");

        // Row 2 of the evaporator results is the capacity of each listed model.
        var capacity = (JsonElement r) => double.Parse(r.GetProperty("Output").GetProperty("Mx")[2][1].GetProperty("Text1").GetString()!.Replace(',', '.'), CultureInfo.InvariantCulture);
        Assert.Equal(500, capacity(before));
        Assert.Equal(130, capacity(after));
    }

    [Fact]
    public async Task A_model_chosen_from_the_evaporator_results_is_the_one_calculated()
    {
        var client = Client("sqd-chosen");
        await client.GetAsync("/api/v1/calc?mod=SQD");
        // Column 2 of the first results row is a model name that is also its own link.
        var header = (await Results(client, "SQD")).GetProperty("Output").GetProperty("Mx")[0];
        var chosen = header[2].GetProperty("Text1").GetString()!;
        Assert.Equal(chosen, header[2].GetProperty("Link").GetString());

        // Asking for that model through PredefinedModuleInputs returns controls and results
        // together; the ShellSize value must be contained in the model name.
        var calc = await DratarenAppTests.Json(await client.GetAsync($"/api/v1/calc/PredefinedModuleInputs?mod=SQD&type={chosen}"));

        // One model column between the legend and the download cell: the chosen one.
        var models = calc.GetProperty("Results").GetProperty("Output").GetProperty("Mx")[0];
        Assert.Equal(3, models.GetArrayLength());
        Assert.Equal(chosen, models[1].GetProperty("Text1").GetString());
        Assert.Contains(Element(calc, "ShellSize").GetProperty("Fields")[1].GetProperty("Value").GetString()!, chosen);
    }

    [Fact]
    public async Task Cs_in_ip_units_names_the_us_norm_of_the_standard_mode()
    {
        var client = Client("cs-ip");
        var options = JsonNode.Parse(await client.GetStringAsync("/api/v1/Options"))!;
        options["Options"]!.AsArray().First(o => (string?)o!["Id"] == "UnitSystem")!["Value"] = "IP";
        // The options are edited as in the options job test, and IP is posted before the CS module
        // loads; the results must then list exactly one norm text.
        await DratarenAppTests.Json(await client.PostAsync("/api/v1/Options", Body(options.ToJsonString())));
        await client.GetAsync("/api/v1/calc?mod=CS");

        var norms = (await Results(client, "CS")).GetProperty("Output").GetProperty("NormTxt");

        Assert.Equal("Norm1 US", Assert.Single(norms.EnumerateArray()).GetString());
    }

    [Fact]
    public async Task Sqd_distributor_after_the_customer_distributors_stays_chosen_when_an_earlier_input_changes()
    {
        var client = Client("sqd-distributor");
        // The SQD user group lists the distributors 6042 to 6048 after the customer ones.
        await DratarenAppTests.Json(await client.PostAsync("/api/v1/Options", Body("""{"Options":[],"UserPermissions":{"Usergroup_SQD":true}}""")));
        var calc = await DratarenAppTests.Json(await client.GetAsync("/api/v1/calc?mod=SQD"));
        // 6042 is sent as a JSON string, and the next patch takes this answer.
        calc = await Patch(client, "SQD", calc, "Distributor", 1, "\"6042\"");

        // The baffle count precedes the distributor, so its change refills the distributor list.
        calc = await Patch(client, "SQD", calc, "NumberOfBaffle", 1, "\"9\"");

        // Read from the last answer, field 1 shows whether the refilled list has kept the earlier
        // choice.
        Assert.Equal("6042", Element(calc, "Distributor").GetProperty("Fields")[1].GetProperty("Value").GetString());
    }
}
