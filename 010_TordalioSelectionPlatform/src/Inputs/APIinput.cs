/*
 * Gathers all the configuration objects a selection request carries into one immutable record.
 * Callers must set each required member in an object initializer, while the operating points and
 * products start as empty lists.
 */
using Tordalio.Selection.Platform.CompressorSystem;
using Domain.Models;
using Domain.Records;

namespace Tordalio.Selection.Platform.Inputs {
    public record APIinput
    {
        public required CalculationConfig CalculationConfig { get; init; }
        public required SystemConfig SystemConfig { get; init; }
        public required Refrigerant Refrigerant { get; init; }
        public IList<OperatingPoint> OperatingPoints { get; init; } = new List<OperatingPoint>();
        public required OperatingConditions OperatingConditions { get; init; }
        public List<ProductInfo> Products { get; init; } = new List<ProductInfo>();
        public required CompressorData CompressorData { get; init; }
        public required FrequencyInverterConfig FrequencyInverterConfig { get; init; }
        public required ElectricityGrid ElectricGrid { get; init; }
        public required Settings Settings { get; init; }
        /// <summary>
        /// Flags is not required, so when omitted it keeps its type's default value.
        /// </summary>
        public Flags Flags { get; init; }
            
    }
}
