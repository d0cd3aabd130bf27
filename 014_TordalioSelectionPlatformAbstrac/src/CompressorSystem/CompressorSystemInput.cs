/*
 * Immutable record bundling every input of a refrigerant-system calculation; all members except
 * the two operating points must be set at construction, and the derived operating point is read
 * from the supplied system conditions.
 */
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Domain.Records;

namespace Tordalio.Selection.Platform.Abstractions.CompressorSystem;

/// <summary>
/// The whole input of a refrigerant system
/// </summary>
public record CompressorSystemInput : IRefrigerantSystemInput
{
  public required SystemConfig SystemConfig { get; init; }
  public required RefrigerantData Refrigerant { get; init; }
  public required CompressorData CompressorData { get; init; }
  public required FrequencyInverterConfig FrequencyInverter { get; init; }
  public required ISystemConditions SystemConditions { get; init; }
  public required ElectricityGrid ElectricGrid { get; init; }
  public required Settings Settings { get; init; }
  /// <summary>
  /// Built anew on each read, so it follows SystemConditions: evaporating temperature first,
  /// condensing temperature second.
  /// </summary>
  public OperatingPoint OperatingPoint { get => new(this.SystemConditions.EvaporatingTemperature, this.SystemConditions.CondensingTemperature); }
  public OperatingPoint? UserOperatingPoint { get; init; }

}
