/*
 * Internal contract for handing a fluid file location to an implementation.
 */
namespace Tordalio.FluidData
{
    internal interface IAserepSetPath
    {
        public void SetFluidPath(string fluidPath);
    }
}
