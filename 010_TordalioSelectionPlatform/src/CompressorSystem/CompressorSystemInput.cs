/*
 * Bundles the init-only inputs of one compressor-system calculation: all seven settings are
 * required at initialisation, and the operating point is derived from the system conditions.
 */
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;

namespace Tordalio.Selection.Platform.CompressorSystem;

/// <summary>
/// Input of simulate
/// </summary>
public record CompressorSystemInput : IRefrigerantSystemInput
{
    /// <inheritdoc />
    public required SystemConfig SystemConfig { get; init; }

    /// <inheritdoc />
    public required Refrigerant Refrigerant { get; init; }

    /// <inheritdoc />
    public required CompressorData CompressorData { get; init; }

    /// <inheritdoc />
    public required FrequencyInverterConfig FrequencyInverter { get; init; }

    /// <inheritdoc />
    public required SystemConditions SystemConditions { get; init; }

    /// <inheritdoc />
    public required ElectricityGrid ElectricGrid { get; init; }

    /// <inheritdoc />
    public required Settings Settings { get; init; }

    /// <summary>
    /// Built anew on each read from the evaporating and condensing temperatures, in that argument
    /// order, so it is never cached.
    /// </summary>
    public OperatingPoint OperatingPoint => new(SystemConditions.EvaporatingTemperature, SystemConditions.CondensingTemperature);
}
