/*
 * Runs several compressors on the same input and merges their results into one output, so that the
 * group appears as a single compressor. Run starts every compressor at once and awaits them all.
 * If any run fails, the first failure in array order is returned and the successful outputs are
 * dropped. Otherwise GetTotalCompressorOutput combines the outputs and keeps the individual ones
 * in CompressorOutputs, so that later stages can split totals per unit.
 */
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;
using Domain.Collections;
using Domain.Enums;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Compressor
{
    public class ParallelCompoundCompressor(
        ICompressor<CompressorSystemInput>[] compressors,
        IEnumerable<Product> products) : ICompressor<CompressorSystemInput>
    {
        public ICompressor<CompressorSystemInput>[] Compressors { get; init; } = compressors;
        /// <summary>
        /// Products is enumerated several times here, so it must yield the same items on each pass.
        /// Module and name join the parts: modules A and B give "Composite:A|B". Displacement is
        /// the sum of the parts.
        /// </summary>
        public Product Product { get; init; } = new CompositeProduct(products)
        {
            Module = "Composite:" + string.Join("|", products.Select(product => product.Module)),
            ProductName = "Composite:" + string.Join("|", products.Select(product => product.ProductName)),
            Series = null,
            NominalDisplacement = products.Sum(product => product.NominalDisplacement)
        };

        public async Task<Result<CompressorOutput>> Run(CompressorSystemInput input)
        {
            Result<CompressorOutput>[] results = await Task.WhenAll(Compressors
                .Select(compressor => compressor.Run(input)));

            if (results.Any(result => result.IsFailure))
            {
                return results.First(result => result.IsFailure);
            }

            return GetTotalCompressorOutput(results.Select(result => result.Value).ToArray())!;
        }

        /// <summary>
        /// Flows, power and current are summed. Enthalpies and outlet temperature are mass flow
        /// weighted averages, and cos phi is current weighted. Frequency and name are left unset.
        /// </summary>
        public static CompressorOutput GetTotalCompressorOutput(CompressorOutput[] compressorOutputs)
        {
            // Weighted fields first accumulate value × weight and are divided by the total weight
            // afterwards. Mass flows 1 and 3 with outlet temperatures 350 and 370 give (350 +
            // 1110) / 4 = 365. Currents 2 and 6 with cos phi 0.8 and 0.9 give 0.875.
            // CRProductInformation is also left unset.
            var output = new CompressorOutput();
            
            foreach (CompressorOutput compressorOutput in compressorOutputs)
            {
                output.MassFlow += compressorOutput.MassFlow;
                output.PowerConsumption += compressorOutput.PowerConsumption;
                output.EnthalpyAtCompressorOutlet += compressorOutput.EnthalpyAtCompressorOutlet * compressorOutput.MassFlow;
                output.EnthalpyAtCompressorInlet += compressorOutput.EnthalpyAtCompressorInlet * compressorOutput.MassFlow;
                output.IdealVolumeFlow += compressorOutput.IdealVolumeFlow;
                output.OutletTemperature += compressorOutput.OutletTemperature * compressorOutput.MassFlow;
                output.CurrentConsumption += compressorOutput.CurrentConsumption;
                output.CosPhi += compressorOutput.CosPhi * compressorOutput.CurrentConsumption;
                // The merged output is marked CO2 if any unit reports CO2.
                output.IsRefrigerantCO2 |= compressorOutput.IsRefrigerantCO2;
            }

            // When total mass flow or total current is zero, the weighted sums are left undivided
            // instead of dividing by zero. An empty input array yields an all-zero output.
            if (output.MassFlow != 0)
            {
                output.EnthalpyAtCompressorOutlet /= output.MassFlow;
                output.EnthalpyAtCompressorInlet /= output.MassFlow;
                output.OutletTemperature /= output.MassFlow;
            }

            if (output.CurrentConsumption != 0)
            {
                output.CosPhi /= output.CurrentConsumption;
            }

            output.CompressorOutputs = compressorOutputs;

            return output;
        }
    }
}
