/*
 * Holds the computed result of one compressor run, or of several runs merged into one.
 * CompressorOutputs holds the individual outputs behind a merged result and is empty by default.
 */
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Compressor
{
    public class CompressorOutput
    {
        public CompressorOutput[] CompressorOutputs { get; set; } = [];
        public double OutletTemperature { get; set; }
        public double MassFlow { get; set; }
        public int Frequency { get; set; }
        public double PowerConsumption { get; set; }
        public double EnthalpyAtCompressorInlet { get; set; }
        public double CurrentConsumption { get; set; }
        public double IdealVolumeFlow { get; set; }
        public double EnthalpyAtCompressorOutlet { get; set; }
        /// <summary>
        /// When outputs are merged this is averaged by current, not summed.
        /// </summary>
        public double CosPhi { get; set; }
        public string? CompressorName { get; set; }
        public bool IsRefrigerantCO2 { get; set; }
        public CRProductInformation? CRProductInformation { get; set; }
    }
}
