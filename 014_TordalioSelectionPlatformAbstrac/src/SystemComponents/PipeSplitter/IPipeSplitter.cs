/*
 * Splitter contract adding a third point, OutletCompressor, beside the inherited inlet and outlet.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;

namespace Tordalio.Selection.Platform.Abstractions.SystemComponents.PipeSplitter;

public interface IPipeSplitter : IComponent
{
    IRefrigerantPoint OutletCompressor { get; set; }
    void Run();
}
