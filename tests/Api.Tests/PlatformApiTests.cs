using System.Diagnostics;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;

namespace Api.Tests;

/// <summary>
/// The platform API as Program.cs joins it (Development, SQLite database copied to the output),
/// with the HELICOM server stand-in (the built stubs/helicom-api) started as a child process on the
/// port that HelicomApi:BaseUrl names, and stopped at the end.
/// </summary>
public sealed class PlatformFixture : IDisposable
{
    /// <summary>
    /// Used both for the child's --urls and for the platform's HelicomApi:BaseUrl, so the two
    /// always meet on the same address.
    /// </summary>
    private const int HelicomPort = 5081;
    /// <summary>
    /// Stays null when the port already answered at construction; the fixture then neither starts
    /// nor kills a server and uses whatever is listening.
    /// </summary>
    private readonly Process? _helicomServer;
    private readonly WebApplicationFactory<Program> _factory;

    public HttpClient Client { get; }

    public PlatformFixture()
    {
        if (!PortAnswers())
        {
            string dll = typeof(PlatformFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .Single(a => a.Key == "HelicomApiStub").Value!;
            // The dll is run by the host named in DOTNET_HOST_PATH, or by the name dotnet when
            // that variable is unset.
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                WorkingDirectory = Path.GetDirectoryName(dll)!,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            foreach (string arg in new[] { dll, "--urls", $"http://127.0.0.1:{HelicomPort}" }) start.ArgumentList.Add(arg);
            _helicomServer = Process.Start(start)!;
            // Both streams are redirected and read asynchronously by handlers that discard each
            // line, so the child's pipes keep draining and it cannot stall on a full buffer.
            _helicomServer.OutputDataReceived += (_, _) => { };
            _helicomServer.ErrorDataReceived += (_, _) => { };
            _helicomServer.BeginOutputReadLine();
            _helicomServer.BeginErrorReadLine();
            // Polls every 200 ms for at most 30 seconds, and gives up early once the child has
            // exited.
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (!PortAnswers())
            {
                if (_helicomServer.HasExited || DateTime.UtcNow > deadline)
                {
                    // A constructor that throws yields no instance for xUnit to dispose, so the
                    // child is killed here; _factory is still null at this point, which Dispose
                    // tolerates.
                    Dispose();
                    throw new InvalidOperationException($"The HELICOM server stand-in did not start on port {HelicomPort}.");
                }
                Thread.Sleep(200);
            }
        }

        string database = Path.Combine(AppContext.BaseDirectory, "App_Data", "platform.db");
        _factory = new WebApplicationFactory<Program>().WithWebHostBuilder(b => b
            .UseEnvironment("Development")
            .UseSetting("ConnectionStrings:DefaultConnection", $"Data Source={database}")
            .UseSetting("HelicomApi:BaseUrl", $"http://127.0.0.1:{HelicomPort}"));
        Client = _factory.CreateClient();
    }

    /// <summary>
    /// Readiness means only that a TCP connect succeeds; a refused connection raises
    /// SocketException and counts as not ready.
    /// </summary>
    private static bool PortAnswers()
    {
        try
        {
            using var client = new TcpClient();
            client.Connect("127.0.0.1", HelicomPort);
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    /// <summary>
    /// The factory goes first, then a still running child is killed together with its process tree
    /// and awaited for up to 10 seconds.
    /// </summary>
    public void Dispose()
    {
        _factory?.Dispose();
        if (_helicomServer is { HasExited: false })
        {
            _helicomServer.Kill(entireProcessTree: true);
            _helicomServer.WaitForExit(10_000);
        }
        _helicomServer?.Dispose();
    }
}

public class PlatformApiTests(PlatformFixture fixture) : IClassFixture<PlatformFixture>
{
    /// <summary>
    /// Each base request is a comma-separated member list without braces, so Post can wrap it and
    /// append override members.
    /// </summary>
    private const string Cs = """ "i_NET":100,"i_DS":1,"i_OV":400,"i_FCOF":50,"i_OP":1,"i_TOL":120,"i_Serie":1,"i_TS":10,"i_TOC":0,"i_Q":40,"i_CR":100,"i_Ref":"R404A","i_T0":-10,"i_TC":40 """;
    private const string Velvora = """ "i_NET":100,"i_DS":1,"i_OV":400,"i_FCOF":50,"i_FCF":50,"i_OP":1,"i_Serie":0,"i_TS":10,"i_Q":20,"i_CR":100,"i_Ref":"R404A","i_T0":-10,"i_TC":40 """;
    private const string Helicom = """ "i_Flags":20,"i_Typ":"HX805","i_Ref":"R134a","i_T0":5,"i_TC":40,"i_TS":5,"i_Frequency":50,"i_Slider":0,"i_ViSetup":2,"i_MotorVersion":0,"i_VolumeDisplacement":0 """;

    /// <summary>Posts the route's base request with the given fields overriding it (later keys win).</summary>
    private async Task<JsonElement> Post(string route, string baseFields, string fields = "")
    {
        // Post("/HELICOM", Helicom, "\"i_TC\":50") sends a body in which i_TC appears twice, first
        // as 40 and then as 50.
        string body = fields.Length == 0 ? $"{{{baseFields}}}" : $"{{{baseFields},{fields}}}";
        using var response = await fixture.Client.PostAsync(route, new StringContent(body, Encoding.UTF8, "application/json"));
        // The body is parsed whatever the status code, so every answer checked here must be JSON.
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
    }

    private static double D(JsonElement output, string name) => output.GetProperty(name).GetDouble();

    /// <summary>A computed result: no error, capacity, power and mass flow, COP = useful cooling capacity / power (refrigeration).</summary>
    private static void AssertComputed(JsonElement output, string product)
    {
        Assert.Equal(0, output.GetProperty("result").GetInt32());
        Assert.Equal(product, output.GetProperty("o_T1").GetString());
        Assert.True(D(output, "o_Q1") > 0 && D(output, "output_1") > 0 && D(output, "o_M1") > 0);
        // COP is compared to o_QU1 / output_1 within an absolute tolerance of 1e-9.
        Assert.Equal(D(output, "o_QU1") / D(output, "output_1"), D(output, "o_E1"), 1e-9);
    }

    [Fact]
    public async Task Cs_selects_the_compressors_around_the_capacity_and_computes_them_at_the_operating_point()
    {
        // The same base request is evaluated at condensing 40 and 50 °C and at a requested
        // capacity of 60 in place of 40.
        var atTc40 = await Post("/CS", Cs, "\"i_Flags\":22");
        var atTc50 = await Post("/CS", Cs, "\"i_Flags\":22,\"i_TC\":50");
        var larger = await Post("/CS", Cs, "\"i_Flags\":22,\"i_Q\":60");

        AssertComputed(atTc40, "CSX84Y");
        AssertComputed(atTc50, "CSX84Y");
        Assert.True(D(atTc50, "o_Q1") < D(atTc40, "o_Q1"));
        Assert.True(D(atTc50, "output_1") > D(atTc40, "output_1"));
        // The nearest compressor below the requested capacity comes first, the nearest above second.
        AssertComputed(larger, "CSX84Y");
        Assert.Equal("CSX165Y", larger.GetProperty("o_T2").GetString());
        Assert.True(D(larger, "o_Q1") < 60 && D(larger, "o_Q2") >= 60);
        // Without economiser or injection the evaporator mass flow of each compressor is its mass flow.
        Assert.Equal(D(larger, "o_M1"), D(larger, "o_ML1"), 9);
        Assert.Equal(D(larger, "o_M2"), D(larger, "o_ML2"), 9);
    }

    [Fact]
    public async Task Velvora_computes_the_given_compressor_at_full_load_and_at_a_capacity_step()
    {
        var fullLoad = await Post("/VELVORA", Velvora, "\"i_Flags\":20,\"i_ProductTypes\":[\"VX4-48\"]");
        var halfLoad = await Post("/VELVORA", Velvora, "\"i_Flags\":20,\"i_ProductTypes\":[\"VX4-48\"],\"i_CR\":50");

        AssertComputed(fullLoad, "VX4-48Y");
        Assert.Equal(0, halfLoad.GetProperty("result").GetInt32());
        // Halving i_CR must leave between 30 % and 70 % of the full-load capacity.
        Assert.InRange(D(halfLoad, "o_Q1") / D(fullLoad, "o_Q1"), 0.3, 0.7);
    }

    [Fact]
    public async Task Helicom_computes_the_performance_through_the_helicom_server()
    {
        var atTc40 = await Post("/HELICOM", Helicom);
        var atTc50 = await Post("/HELICOM", Helicom, "\"i_TC\":50");
        // With all else equal, displacement 5 instead of 0 must raise the mass flow.
        var largerDisplacement = await Post("/HELICOM", Helicom, "\"i_VolumeDisplacement\":5");

        AssertComputed(atTc40, "HX805");
        AssertComputed(atTc50, "HX805");
        Assert.True(D(atTc50, "o_Q1") < D(atTc40, "o_Q1"));
        Assert.True(D(atTc50, "output_1") > D(atTc40, "output_1"));
        Assert.True(D(largerDisplacement, "o_M1") > D(atTc40, "o_M1"));
    }

    [Theory]
    [InlineData("/CS_TechData", "CSX84Y", 32000)]
    [InlineData("/VELVORA_TechData", "VX4-48Y", 18000)]
    public async Task TechData_gives_the_maximum_power_of_the_product_named_with_its_oil_suffix(string route, string type, double power)
    {
        var output = await Post(route, $"\"i_Typ\":\"{type}\",\"i_Net\":100");

        Assert.Equal(0, output.GetProperty("result").GetInt32());
        // The maximum power is compared exactly, with no tolerance.
        Assert.Equal(power, D(output, "o_PC"));
        Assert.Equal(1, output.GetProperty("o_Mult").GetInt32());
    }

    [Theory]
    [InlineData("\"i_T0\":20,\"i_TC\":10", -33)]   // evaporating above condensing temperature
    [InlineData("\"i_T0\":-10,\"i_TC\":70", -30)]  // condensing temperature above the limits envelope
    [InlineData("\"i_T0\":-60,\"i_TC\":40", -31)]  // evaporating temperature below the limits envelope
    public async Task Cs_refuses_an_operating_point_outside_the_limits_envelope(string point, int error)
    {
        var output = await Post("/CS", Cs, "\"i_Flags\":22," + point);

        Assert.Equal(error, output.GetProperty("result").GetInt32());
        // A refused point still answers with o_T1 present, as an empty string.
        Assert.Equal("", output.GetProperty("o_T1").GetString());
    }

    [Theory]
    [InlineData("/CS", Cs, "\"i_Flags\":22,\"i_Ref\":\"R999\"", -12)]                       // unknown refrigerant
    [InlineData("/CS", Cs, "\"i_Flags\":20,\"i_ProductTypes\":[\"CSX999\"]", -11)]         // unknown product
    [InlineData("/CS_TechData", "\"i_Typ\":\"CSX999Y\",\"i_Net\":100", "", -11)]            // unknown product
    [InlineData("/VELVORA", Velvora, "\"i_Flags\":20,\"i_ProductTypes\":[\"VX4-48\"],\"i_CR\":37", -59)] // CR step not offered
    [InlineData("/CS", Cs, "\"i_Flags\":22,\"i_TOC\":2,\"i_TOL\":80,\"i_T0\":-30,\"i_TC\":50", -148)] // oil cooling, product without oil cooler data
    [InlineData("/HELICOM", Helicom, "\"i_T0\":45", -9)]                                       // the HELICOM server refuses the point
    public async Task A_request_the_input_checks_refuse_gets_their_error(string route, string baseFields, string fields, int error)
    {
        // In the HELICOM case the suction point of 45 °C lies above the 40 °C condensing point of
        // the base request, so the error comes back through the HELICOM server.
        var output = await Post(route, baseFields, fields);

        Assert.Equal(error, output.GetProperty("result").GetInt32());
    }

    [Fact]
    public async Task Cs_names_the_allowed_suction_gas_superheat_as_a_span_when_it_is_exceeded()
    {
        var output = await Post("/CS", Cs, "\"i_Flags\":22,\"i_TS\":25");

        Assert.Equal(-44, output.GetProperty("result").GetInt32());
        // The span is compared as exact text, including its decimal comma and unit.
        Assert.Equal("20,0 °C", output.GetProperty("o_Err").GetString());
    }

    [Fact]
    public async Task An_empty_body_gets_the_unhandled_error()
    {
        // An empty body is not valid JSON; the route must still answer with a JSON body carrying
        // result -9.
        using var response = await fixture.Client.PostAsync("/CS", new StringContent("", Encoding.UTF8, "application/json"));

        Assert.Equal(-9, JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("result").GetInt32());
    }
}
