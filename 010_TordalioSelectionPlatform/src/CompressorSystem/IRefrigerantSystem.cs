/*
 * Asynchronous contract that runs a system on a typed input and yields a Result wrapping the typed
 * output.
 */
using System.Threading.Tasks;
using Tordalio.Selection.Platform.Results;

namespace Tordalio.Selection.Platform.CompressorSystem;

public interface IRefrigerantSystem<TIn, TOutput>
    where TIn : IRefrigerantSystemInput
    where TOutput : IRefrigerantSystemOutput
{
    Task<Result<TOutput>> Run(TIn input);
}
