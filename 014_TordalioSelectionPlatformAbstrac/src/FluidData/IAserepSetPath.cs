/*
 * Internal single-method contract for setting a fluid path, visible only inside this assembly.
 */
namespace Tordalio.Selection.Platform.Abstractions.FluidData;

internal interface IAserepSetPath
{
    void SetFluidPath(string fluidPath);
}
