// Stand-in for the HELICOM performance server: the request and response bodies of
// POST /api/v1/compressors/helicom/performance, named exactly as 005's HelicomApiClient writes
// the request (explicit names, no naming policy) and reads the response (snake_case).
// Request members are nullable so that a missing field can be reported instead of defaulted.

using System.Text.Json.Serialization;

namespace HelicomApiStub;

public record PerformanceRequest
{
    [JsonPropertyName("operatingPoint")]
    public OperatingPointDto? OperatingPoint { get; init; }

    [JsonPropertyName("semiEmpiricalParameters")]
    public SemiEmpiricalParametersDto? SemiEmpiricalParameters { get; init; }
}

public record OperatingPointDto
{
    [JsonPropertyName("fluid")] public string? Fluid { get; init; }
    [JsonPropertyName("suctionDewPointTemperatureC")] public double? SuctionDewPointTemperatureC { get; init; }
    [JsonPropertyName("suctionSuperheatC")] public double? SuctionSuperheatC { get; init; }
    [JsonPropertyName("dischargeDewPointTemperatureC")] public double? DischargeDewPointTemperatureC { get; init; }
    [JsonPropertyName("compressorSpeedRpm")] public double? CompressorSpeedRpm { get; init; }
    [JsonPropertyName("ambientTemperatureK")] public double? AmbientTemperatureK { get; init; }
}

/// <summary>
/// Units as this stand-in reads them: V_s swept volume per revolution [m³], AU_* conductances
/// [W/K], mDotN nominal mass flow [kg/s], Beta exponent of the conductance on (m/mDotN),
/// A_leak leakage area [m²], rvIn built-in volume ratio [-], Alpha load-dependent loss fraction
/// of the internal power [-], W_dot_loss_0 constant loss [W], C_loss friction torque [N·m],
/// Eta motor efficiency [-], dEx discharge port diameter [m], Motor nominal motor power [kW].
/// bendingParam is accepted and not used.
/// </summary>
public record SemiEmpiricalParametersDto
{
    [JsonPropertyName("V_s")] public double? V_s { get; init; }
    [JsonPropertyName("Beta")] public double? Beta { get; init; }
    [JsonPropertyName("AU_su_n")] public double? AU_su_n { get; init; }
    [JsonPropertyName("AU_ex_n")] public double? AU_ex_n { get; init; }
    [JsonPropertyName("AU_amb")] public double? AU_amb { get; init; }
    [JsonPropertyName("mDotN")] public double? mDotN { get; init; }
    [JsonPropertyName("A_leak")] public double? A_leak { get; init; }
    [JsonPropertyName("bendingParam")] public double? bendingParam { get; init; }
    [JsonPropertyName("rvIn")] public double? rvIn { get; init; }
    [JsonPropertyName("Alpha")] public double? Alpha { get; init; }
    [JsonPropertyName("W_dot_loss_0")] public double? W_dot_loss_0 { get; init; }
    [JsonPropertyName("C_loss")] public double? C_loss { get; init; }
    [JsonPropertyName("Eta")] public double? Eta { get; init; }
    [JsonPropertyName("dEx")] public double? dEx { get; init; }
    [JsonPropertyName("Motor")] public double? Motor { get; init; }
}

/// <summary>Written with the snake_case policy: MassFlowKgPerS is sent as mass_flow_kg_per_s.</summary>
public record PerformanceResponse
{
    public double MassFlowKgPerS { get; init; }
    public double PowerConsumptionW { get; init; }
    public double OutletPressurePa { get; init; }
    public double OutletTemperatureK { get; init; }
    public double OutletEnthalpyJPerKg { get; init; }
    public double WallTemperatureK { get; init; }
    public double CompressorSpeedRpm { get; init; }
    public double IsentropicEfficiency { get; init; }
    public double VolumetricEfficiency { get; init; }
    public double CondenserHeatFlowW { get; init; }
    public Diagnostics Diagnostics { get; init; } = new();
    public LossBreakdown LossBreakdown { get; init; } = new();
}

public record Diagnostics
{
    public double SuctionPressureDropPa { get; init; }
    public double InternalDischargePressurePa { get; init; }
    public double SuctionDensityKgPerM3 { get; init; }
    public double CompressionChamberDensityKgPerM3 { get; init; }
}

public record LossBreakdown
{
    public double FrictionW { get; init; }
    public double ConstantW { get; init; }
    public double BearingsW { get; init; }
    public double MotorW { get; init; }
    public double CompressionW { get; init; }
    public double DisplacementW { get; init; }
}
