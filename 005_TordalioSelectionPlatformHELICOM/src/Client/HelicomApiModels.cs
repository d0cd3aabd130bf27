using System.Text.Json.Serialization;

namespace Tordalio.Selection.Platform.HELICOM.Client
{
    /// <summary>
    /// Describes the operating conditions sent to the HELICOM performance service.
    /// </summary>
    public record HelicomPerformanceRequest
    {
        /// <summary>The thermodynamic state used to look up refrigerant properties.</summary>
        [JsonPropertyName("operatingPoint")]
        public required HelicomOperatingPoint OperatingPoint { get; init; }

        /// <summary>Geometric, leakage and loss parameters describing the compressor model.</summary>
        [JsonPropertyName("semiEmpiricalParameters")]
        public required HELICOM.MockData.HelicomTuning SemiEmpiricalParameters { get; init; }
    }

    /// <summary>
    /// Describes a complete thermodynamic operating state that HELICOM solves as one unit.
    /// </summary>
    public record HelicomOperatingPoint
    {
        /// <summary>Selection model refrigerant designation.</summary>
        [JsonPropertyName("fluid")]
        public required string Fluid { get; init; }

        /// <summary>Defines the low-side saturation state by its dew-point temperature.</summary>
        [JsonPropertyName("suctionDewPointTemperatureC")]
        public required double SuctionDewPointTemperatureC { get; init; }

        /// <summary>Additional suction-line temperature above saturation.</summary>
        [JsonPropertyName("suctionSuperheatC")]
        public double SuctionSuperheatC { get; init; }

        /// <summary>Defines the nominal discharge saturation state by its dew-point temperature.</summary>
        [JsonPropertyName("dischargeDewPointTemperatureC")]
        public required double DischargeDewPointTemperatureC { get; init; }

        /// <summary>Operating speed of the compressor.</summary>
        [JsonPropertyName("compressorSpeedRpm")]
        public required double CompressorSpeedRpm { get; init; }

        /// <summary>Temperature of the environment around the compressor shell (293.15 K default).</summary>
        [JsonPropertyName("ambientTemperatureK")]
        public double AmbientTemperatureK { get; init; } = 293.15;
    }

    /// <summary>
    /// Stores the time-average thermodynamic outcome of the HELICOM evaluation.
    /// </summary>
    public record HelicomPerformanceResponse
    {
        /// <summary>
        /// No JsonPropertyName here: the snake_case policy maps MassFlowKgPerS to
        /// mass_flow_kg_per_s, so renaming a property changes the JSON name it reads.
        /// </summary>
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
        /// <summary>
        /// Initialized so that when the response omits diagnostics, callers get an instance with
        /// all zeros instead of null.
        /// </summary>
        public HelicomDiagnostics Diagnostics { get; init; } = new();
        /// <summary>
        /// Same default as Diagnostics: an absent loss_breakdown gives a zero-filled record rather
        /// than null.
        /// </summary>
        public HelicomLossBreakdown LossBreakdown { get; init; } = new();
    }

    /// <summary>Flow and state diagnostics derived from the converged cycle.</summary>
    public record HelicomDiagnostics
    {
        /// <summary>
        /// Diagnostics use the same naming rule as the outer response, such as
        /// suction_pressure_drop_pa.
        /// </summary>
        public double SuctionPressureDropPa { get; init; }
        public double InternalDischargePressurePa { get; init; }
        public double SuctionDensityKgPerM3 { get; init; }
        public double CompressionChamberDensityKgPerM3 { get; init; }
    }

    /// <summary>Component-resolved loss contributions.</summary>
    public record HelicomLossBreakdown
    {
        /// <summary>
        /// A loss the service does not report reads as 0, so a zero cannot be told apart from a
        /// missing value.
        /// </summary>
        public double FrictionW { get; init; }
        public double ConstantW { get; init; }
        public double BearingsW { get; init; }
        public double MotorW { get; init; }
        public double CompressionW { get; init; }
        public double DisplacementW { get; init; }
    }
}
