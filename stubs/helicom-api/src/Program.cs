// Stand-in for the HELICOM performance server that 005's HelicomApiClient posts to
// (HelicomApi:BaseUrl + POST /api/v1/compressors/helicom/performance). It listens on 127.0.0.1
// (Urls in appsettings.json, or --urls), reads the request as the client writes it, computes the
// performance with ScrewCompressorModel and answers in snake_case; a request it cannot compute
// gets 400 with a problem body.

using System.Text.Json;
using HelicomApiStub;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower);
builder.Services.AddProblemDetails();
var app = builder.Build();

// The client writes explicit names with no naming policy; names are matched exactly.
var requestOptions = new JsonSerializerOptions { PropertyNamingPolicy = null, PropertyNameCaseInsensitive = false };

app.MapPost("/api/v1/compressors/helicom/performance", async (HttpRequest http, ILogger<PerformanceRequest> logger) =>
{
    PerformanceRequest? request;
    try
    {
        request = await JsonSerializer.DeserializeAsync<PerformanceRequest>(http.Body, requestOptions);
    }
    catch (JsonException ex)
    {
        return Results.Problem(title: "Malformed request body.", detail: ex.Message, statusCode: StatusCodes.Status400BadRequest);
    }

    var missing = MissingFields(request);
    if (missing.Count > 0)
    {
        return Results.ValidationProblem(missing, title: "Required fields are missing.");
    }

    try
    {
        var response = ScrewCompressorModel.Compute(request!.OperatingPoint!, request.SemiEmpiricalParameters!);
        logger.LogInformation("{Fluid} {Te} °C / {Tc} °C, {Rpm} rpm, rvIn {RvIn}: {MassFlow:F4} kg/s, {Power:F0} W",
            request.OperatingPoint!.Fluid, request.OperatingPoint.SuctionDewPointTemperatureC,
            request.OperatingPoint.DischargeDewPointTemperatureC, request.OperatingPoint.CompressorSpeedRpm,
            request.SemiEmpiricalParameters!.rvIn, response.MassFlowKgPerS, response.PowerConsumptionW);
        return Results.Ok(response);
    }
    catch (PerformanceException ex)
    {
        return Results.Problem(title: "The performance cannot be computed for this request.", detail: ex.Message, statusCode: StatusCodes.Status400BadRequest);
    }
});

app.Run();

// The fields the client always sends (its required members); the others have defaults.
static Dictionary<string, string[]> MissingFields(PerformanceRequest? request)
{
    var op = request?.OperatingPoint;
    var p = request?.SemiEmpiricalParameters;
    var fields = new (string Name, object? Value, bool Parent)[]
    {
        ("operatingPoint", op, true),
        ("operatingPoint.fluid", string.IsNullOrWhiteSpace(op?.Fluid) ? null : op.Fluid, op != null),
        ("operatingPoint.suctionDewPointTemperatureC", op?.SuctionDewPointTemperatureC, op != null),
        ("operatingPoint.dischargeDewPointTemperatureC", op?.DischargeDewPointTemperatureC, op != null),
        ("operatingPoint.compressorSpeedRpm", op?.CompressorSpeedRpm, op != null),
        ("semiEmpiricalParameters", p, true),
        ("semiEmpiricalParameters.V_s", p?.V_s, p != null),
        ("semiEmpiricalParameters.Beta", p?.Beta, p != null),
        ("semiEmpiricalParameters.AU_su_n", p?.AU_su_n, p != null),
        ("semiEmpiricalParameters.AU_ex_n", p?.AU_ex_n, p != null),
        ("semiEmpiricalParameters.AU_amb", p?.AU_amb, p != null),
        ("semiEmpiricalParameters.mDotN", p?.mDotN, p != null),
        ("semiEmpiricalParameters.A_leak", p?.A_leak, p != null),
        ("semiEmpiricalParameters.rvIn", p?.rvIn, p != null),
        ("semiEmpiricalParameters.Alpha", p?.Alpha, p != null),
        ("semiEmpiricalParameters.W_dot_loss_0", p?.W_dot_loss_0, p != null),
        ("semiEmpiricalParameters.C_loss", p?.C_loss, p != null),
        ("semiEmpiricalParameters.Eta", p?.Eta, p != null),
        ("semiEmpiricalParameters.dEx", p?.dEx, p != null),
    };
    // A field inside a missing object is not listed again: the object itself is.
    return fields.Where(f => f.Parent && f.Value is null)
                 .ToDictionary(f => f.Name, f => new[] { $"The field '{f.Name}' is required." });
}
