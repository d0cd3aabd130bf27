/*
 * Gas cooler contract with the same members as ICondenser: capacity, parameterless Run, and
 * WriteOutput.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;

namespace Tordalio.Selection.Platform.Abstractions.SystemComponents.GasCoolers;

public interface IGasCooler : IComponent
{
    double Capacity { get; set; }

    void Run();

    void WriteOutput(CompressorSystemOutput output);
}
