/*
 * Holds the results of a compressor system calculation in settable properties, exposed through
 * IRefrigerantSystemOutput. Nullable members stay null until assigned, so a missing result stays
 * distinct from zero. Non-nullable numbers default to zero, enums to their zero value and booleans
 * to false, so for these an unset value looks the same as a computed zero or false.
 */
using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

/// <summary>
/// Represents the results any refrigerant system calculation
/// </summary>
public class CompressorSystemOutput : IRefrigerantSystemOutput
{
  public double EvaporatorCapacity { get; set; }
  public double EvaporatingCapacity { get; set; }
  public double CondenserCapacity { get; set; }
  public double CondenserCapacityWithRadiation { get; set; }
  public double CondensingCapacity { get; set; }
  public double? NormEvaporatingCapacity { get; set; }
  public double PowerConsumption { get; set; }
  public double? NormPowerConsumption { get; set; }
  public double CurrentConsumption { get; set; }
  public double MaxCurrent { get; set; }
  public double CosPhi { get; set; }
  public double VoltageRange { get; set; }
  public double? MotorVoltage { get; set; }
  /// <summary>
  /// Has no initializer, so it stays null until set, unlike CompressorName, which starts as an
  /// empty string.
  /// </summary>
  public string VoltageRangeText { get; set; }
  public double COP { get; set; }
  public double NormCOP { get; set; }
  public double GeometricDisplacement { get; set; }
  public double CondenserMassFlow { get; set; }
  public double EvaporatorMassFlow { get; set; }
  public double DGT { get; set; }
  public double? DGTWithoutCooling { get; set; }
  public double? OilVolumeFlow { get; set; }
  public string CompressorName { get; set; } = string.Empty;
  /// <summary>
  /// Holds the enum's zero value when never assigned.
  /// </summary>
  public OperatingMode OperatingMode { get; set; }
  /// <summary>
  /// Always holds a number, zero if never set, while the bounds below are nullable and can stay
  /// null.
  /// </summary>
  public double Frequency { get; set; }
  public double? MinFrequency { get; set; }
  public double? MaxFrequency { get; set; }
  public double OptimumHighPressure { get; set; }
  public double? MinEvaporatorCapacity { get; set; }
  public double? MaxEvaporatorCapacity { get; set; }
  public double? MinCondenserCapacity { get; set; }
  public double? MaxCondenserCapacity { get; set; }
  public double? EconomiserMassFlow { get; set; }
  public double? LiquidInjectionMassflow { get; set; }
  public double? LiquidInjectionPressure { get; set; }
  public double? LiquidInjectionTemperature { get; set; }
  public double? LiquidInjectionDewTemperature { get; set; }
  public double? LiquidInjectionBubbleTemperature { get; set; }
  public double? EcoPressure { get; set; }
  public double? EcoDewTemperature { get; set; }
  public double? EcoBubbleTemperature { get; set; }
  public double LiquidTemperatureAfterCondenser { get; set; }
  public double? LiquidTemperatureAfterSubcooler { get; set; }
  public double? SubcoolerCapacity { get; set; }
  /// <summary>
  /// Like the other flags here, reads false unless set.
  /// </summary>
  public bool IsCapacityRegulationLow { get; set; }
  public AdditionalCoolingMode AdditionalCoolingMode { get; set; }
  public double? OilCoolerOutletTemperature { get; set; }
  public double? OilCoolerCapacity { get; set; }
  public bool OilVolumeFlowIncreasedForExternalCooling { get; set; }
  public double? LICoolingCapacity { get; set; }
  /// <summary>
  /// Nullable, so an unset value stays null rather than reading as zero.
  /// </summary>
  public double? CapacityRegulation { get; set; }

}
