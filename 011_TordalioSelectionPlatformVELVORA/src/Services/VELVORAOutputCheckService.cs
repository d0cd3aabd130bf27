using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Domain.Models.BriroLixEntities;
using Domain.Results;

namespace Tordalio.Selection.Platform.VELVORA.Services
{
    /// <summary>
    /// Service that validates the output for a VELVORA system and filters out invalid configuration.
    /// </summary>
    public class VELVORAOutputCheckService : IOutputCheckService
    {
        /// <inheritdoc />
        public async Task<Result> ValidateOutputs(ProductRefrigerant productRefrigerant, CompressorSystemInput input, CompressorSystemOutput output)
        {
            // No series-specific checks exist yet, so every output passes.
            return Result.Success();
        }
    }
}
