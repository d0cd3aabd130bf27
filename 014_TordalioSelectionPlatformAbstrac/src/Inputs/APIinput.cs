/*
 * Bundles the inputs of one selection calculation into a record with init-only properties. The
 * configuration, refrigerant, operating-condition, compressor, inverter, grid and settings objects
 * must each be set when it is created. Operating points and products start as empty lists.
 */
using System.Collections.Generic;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Models;
using Domain.Records;

namespace Tordalio.Selection.Platform.Abstractions.Inputs;

public record APIinput
{
    public required CalculationConfig CalculationConfig { get; init; }
    public required SystemConfig SystemConfig { get; init; }
    public required RefrigerantData RefrigerantData { get; init; }
    public IList<OperatingPoint> OperatingPoints { get; init; } = new List<OperatingPoint>();
    public required OperatingConditions OperatingConditions { get; init; }
    public List<ProductInfo> Products { get; init; } = [];
    public required CompressorData CompressorData { get; init; }
    public required FrequencyInverterConfig FrequencyInverterConfig { get; init; }
    public required ElectricityGrid ElectricGrid { get; init; }
    public required Settings Settings { get; init; }
    /// <summary>
    /// Flags is the only member that stays null when not set, so callers must check it before
    /// reading it.
    /// </summary>
    public Flags? Flags { get; init; }
}
