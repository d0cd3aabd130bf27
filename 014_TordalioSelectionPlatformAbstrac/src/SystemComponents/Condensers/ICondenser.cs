/*
 * Condenser contract: a settable capacity, a parameterless Run, and WriteOutput into a
 * CompressorSystemOutput.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;

namespace Tordalio.Selection.Platform.Abstractions.SystemComponents.Condensers;

public interface ICondenser : IComponent
{
    double Capacity { get; set; }

    void Run();
    void WriteOutput(CompressorSystemOutput output);
}
