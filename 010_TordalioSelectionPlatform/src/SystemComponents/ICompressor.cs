/*
 * Defines the compressor component and a resolver delegate that builds one from a product, fluid
 * data, inlet and outlet points, and an optional additional inlet port. The compressor exposes
 * electrical and displacement quantities as settable properties. It runs asynchronously on system
 * input, returns a Result, and writes its values into an output object through WriteOutput.
 */
using System.Threading.Tasks;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.SystemComponents
{
    /// <summary>
    /// additionalInletPort defaults to null, so callers can resolve a compressor without passing
    /// it.
    /// </summary>
    public delegate T CompressorResolver<T>(Product product, Tordalio.FluidData.IFluidData fluidData, IRefrigerantPoint inlet, IRefrigerantPoint outlet,
        IRefrigerantPoint additionalInletPort = null) 
        where T : Compressor.ICompressor<CompressorSystemInput, CompressorSystemOutput>;
}

namespace Tordalio.Selection.Platform.SystemComponents.Compressor
{
    public interface ICompressor<TIn, TOut> : IComponent
        where TIn : IRefrigerantSystemInput 
        where TOut : IRefrigerantSystemOutput
    {
        Product Product { get; }
        double Frequency { set; get; }
        double GeometricDisplacement { set; get; }
        double PowerConsumption { set; get; }
        double CurrentConsumption { set; get; }
        double CosPhi { set; get; }

        Task<Result> Run(TIn inputs);
        void WriteOutput(TOut output);
    }
}
