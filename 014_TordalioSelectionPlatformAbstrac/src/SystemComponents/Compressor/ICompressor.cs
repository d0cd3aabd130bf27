/*
 * Generic compressor contract limited to refrigerant system input and output types: Run takes a
 * typed input asynchronously and returns a Result, and WriteOutput takes the typed output.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Models.BriroLixEntities;
using Domain.Results;

namespace Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;

public interface ICompressor<TIn, TOut> : IComponent
    where TIn : IRefrigerantSystemInput
    where TOut : IRefrigerantSystemOutput
{
    double Frequency { get; set; }
    double GeometricDisplacement { get; set; }
    /// <summary>
    /// The only read-only property here, so it cannot be replaced through this interface.
    /// </summary>
    ProductRefrigerant ProductRefrigerant { get; }
    double PowerConsumption { get; set; }
    double CurrentConsumption { get; set; }
    double CosPhi { get; set; }

    Task<Result> Run(TIn inputs);
    void WriteOutput(TOut output);
}
