using Domain.Models;

namespace Tordalio.Selection.Platform.CompressorSystem;

/// <summary>
/// Output of simulate
/// </summary>
public class CompressorSystemOutput : IRefrigerantSystemOutput
{
    /// <inheritdoc />
    /// <remarks><b>[W]</b></remarks>
    public double EvaporatorCapacity { get; set; }

    /// <inheritdoc />
    /// <remarks><b>[W]</b></remarks>
    public double EvaporatingCapacity { get; set; }

    /// <inheritdoc />
    /// <remarks><b>[W]</b></remarks>
    public double CondenserCapacity { get; set; }

    /// <summary>
    /// Condenser capacity with radiation [W]
    /// </summary>
    /// <remarks><b>[W]</b></remarks>
    public double CondenserCapacityWithRadiation { get; set; }

    /// <inheritdoc />
    /// <remarks><b>[W]</b></remarks>
    public double CondensingCapacity { get; set; }

    /// <summary>
    /// Null when no norm-rated capacity is worked out for the run.
    /// </summary>
    public double? NormEvaporatingCapacity { get; set; }

    /// <inheritdoc />
    /// <remarks><b>[W]</b></remarks>
    public double PowerConsumption { get; set; }

    /// <summary>
    /// The current consumption of the compressor.
    /// </summary>
    /// <remarks><b>[A]</b></remarks>
    public double CurrentConsumption { get; set; }

    /// <summary>
    /// The maximum current of the compressor.
    /// </summary>
    /// <remarks><b>[A]</b></remarks>
    public double MaxCurrent { get; set; }

    /// <summary>
    /// Gets or sets the cos ph of the compressor.
    /// </summary>
    public double CosPhi { get; set; }

    /// <summary>
    /// Gets or Sets the voltage range of the compressor.
    /// </summary>
    public double VoltageRange { get; set; }

    /// <inheritdoc />
    public double COP { get; set; }

    /// <summary>
    /// Counterpart of COP at norm conditions, read with NormEvaporatingCapacity.
    /// </summary>
    public double NormCOP { get; set; }

    /// <summary>
    /// The geometric displacement  of the compressor.
    /// </summary>
    /// <remarks><b>[m³/h]</b></remarks>
    public double GeometricDisplacement { get; set; }

    /// <summary>
    /// The calculated mass flow of the system.
    /// </summary>
    /// <remarks><b>[kg/h]</b></remarks>
    public double MassFlow { get; set; }

    /// <summary>
    /// The discharge gas temperature.
    /// </summary>
    /// <remarks><b>[K]</b></remarks>
    public double DGT { get; set; }

    /// <summary>
    /// Gets or sets the dgt without cooling.
    /// </summary>
    public double? DGTWithoutCooling { get; set; }

    /// <summary>
    /// Gets or sets the oil volume flow in m³/h
    /// </summary>
    public double? OilVolumeFlow { get; set; }

    /// <inheritdoc />
    public OperatingMode OperatingMode { get; set; }

    /// <summary>
    /// Empty rather than null until a compressor is assigned.
    /// </summary>
    public string CompressorName { get; set; } = string.Empty;

    public double Frequency { get; set; }

    /// <summary>
    /// Limits are nullable so that a fixed-speed unit can leave them unset.
    /// </summary>
    public double? MinFrequency { get; set; }

    public double? MaxFrequency { get; set; }

    /// <summary>
    /// Plain double, so an unset value reads as 0.
    /// </summary>
    public double OptimumHighPressure { get; set; }

    /// <summary>
    /// The optional capacity ranges are null when not evaluated, which is distinct from a zero
    /// limit.
    /// </summary>
    public double? MinEvaporatorCapacity { get; set; }

    public double? MaxEvaporatorCapacity { get; set; }

    public double? MinCondenserCapacity { get; set; }

    public double? MaxCondenserCapacity { get; set; }

    /// <summary>
    /// The economiser and liquid injection values stay null when those circuits are not in use.
    /// </summary>
    public double? EconomiserMassFlow { get; set; }

    public double? LiquidInjectionMassflow { get; set; }

    public double? LiquidInjectionPressure { get; set; }

    public double? LiquidInjectionTemperature { get; set; }

    public double? EcoPressure { get; set; }

    public double? EcoDewTemperature { get; set; }

    public double LiquidTemperatureAfterCondenser { get; set; }

    public double? LiquidTemperatureAfterSubcooler { get; set; }

    public double? SubcoolerCapacity { get; set; }

    /// <summary>
    /// Set by the simulator when the regulation position falls below an allowed level.
    /// </summary>
    public bool IsCapacityRegulationLow { get; set; }

    public AdditionalCoolingMode AdditionalCoolingMode { get; set; }

    public double? OilCoolerOutletTemperature { get; set; }

    public double? OilCoolerCapacity { get; set; }

    public double? LICoolingCapacity { get; set; }
}
