using Tordalio.FluidData;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.Results;
using System.Threading.Tasks;

namespace Tordalio.Selection.Platform.Operator
{
    /// <summary>
    /// Represents operation logic of different compressors and system configurations. 
    /// Creates corresponding compressor system based on input and runs simulation and computes report. 
    /// </summary>
    public interface IOperator
    {
        /// <summary>
        /// Settable, unlike FluidData and SystemInfo, which are init-only and fixed once the
        /// operator is created.
        /// </summary>
        APIinput APIinput { get; set; }

        IFluidData FluidData { get; init; }

        RefrigerantSystemInfo SystemInfo { get; init; }

        Task<Result<ISystemReport>> CalculateReport();
    }
}
