using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;
using Domain.Collections;
using Domain.Enums;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Compressor
{
    /// <summary>
    /// Runs several compressors on the same input and combines their outputs into one.
    /// </summary>
    public class ParallelCompoundCompressor(
        ICompressor<CompressorSystemInput>[] compressors,
        IEnumerable<Product> products) : ICompressor<CompressorSystemInput>
    {
        public ICompressor<CompressorSystemInput>[] Compressors { get; init; } = compressors;
        /// <summary>
        /// Module and name are the member values joined with "|" under a "Composite:" prefix.
        /// Displacement is the sum. Series is null, so no series-specific rule applies.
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
            // All members run concurrently. The first failure in member order is returned, and all
            // successful outputs are then discarded.
            Result<CompressorOutput>[] results = await Task.WhenAll(Compressors
                .Select(compressor => compressor.Run(input)));

            if (results.Any(result => result.IsFailure))
            {
                return results.First(result => result.IsFailure);
            }

            return GetTotalCompressorOutput(results.Select(result => result.Value).ToArray())!;
        }

        /// <summary>
        /// Every numeric field is summed, including temperatures, enthalpies and cos phi, which
        /// gives totals rather than averages. Frequency and name are left unset.
        /// </summary>
        public static CompressorOutput GetTotalCompressorOutput(CompressorOutput[] compressorOutputs)
        {
            var output = new CompressorOutput();
            
            foreach (CompressorOutput compressorOutput in compressorOutputs)
            {
                output.MassFlow += compressorOutput.MassFlow;
                output.PowerConsumption += compressorOutput.PowerConsumption;
                output.EnthalpyAtCompressorOutlet += compressorOutput.EnthalpyAtCompressorOutlet;
                output.EnthalpyAtCompressorInlet += compressorOutput.EnthalpyAtCompressorInlet;
                output.IdealVolumeFlow += compressorOutput.IdealVolumeFlow;
                output.OutletTemperature += compressorOutput.OutletTemperature;
                output.CurrentConsumption += compressorOutput.CurrentConsumption;
                output.CosPhi += compressorOutput.CosPhi;
            }

            output.CompressorOutputs = compressorOutputs;

            return output;
        }
    }
}
