/*
 * Returns a fixed compressor output whatever the input: every numeric field is 1, and the name
 * comes from the product. Task.FromResult hands back an already completed task that always
 * succeeds, so callers never see a failure from this compressor.
 */
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Compressor
{
    public class ScrewCompressorOpenDrive(Product product) : ICompressor<CompressorSystemInput>
    {
        public Product Product { get; init; } = product;

        public Task<Result<CompressorOutput>> Run(CompressorSystemInput input)
        {
            return Task.FromResult(Result.Success<CompressorOutput>(new CompressorOutput()
            {
                OutletTemperature = 1,
                CurrentConsumption = 1,
                EnthalpyAtCompressorInlet = 1,
                IdealVolumeFlow = 1,
                MassFlow = 1,
                PowerConsumption = 1,
                EnthalpyAtCompressorOutlet = 1,
                CosPhi = 1,
                CompressorName = Product.ProductName,
                Frequency = 1,
            }));
        }
    }
}
