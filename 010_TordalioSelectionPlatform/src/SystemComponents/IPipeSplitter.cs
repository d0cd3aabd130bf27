/*
 * Declares a splitter component with a second outlet leading to the compressor. Its resolver
 * delegate takes that point third, after the inlet and the main outlet.
 */
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;

namespace Tordalio.Selection.Platform.SystemComponents
{
    public delegate PipeSplitter.IPipeSplitter PipeSplitterResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet, IRefrigerantPoint outletToCompressor);
}

namespace Tordalio.Selection.Platform.SystemComponents.PipeSplitter
{
    public interface IPipeSplitter : IComponent
    {
        IRefrigerantPoint OutletCompressor { get; set; }
        void Run();
    }
}
