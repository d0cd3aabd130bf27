/*
 * Declares the expansion valve component, which adds only a parameterless Run to its inlet and
 * outlet points, and its resolver delegate.
 */
using Tordalio.FluidData.RefrigerantPoint;

namespace Tordalio.Selection.Platform.SystemComponents
{
    public delegate ExpansionValves.IExpansionValve ExpansionValveResolver(IRefrigerantPoint inlet, IRefrigerantPoint outlet);
}

namespace Tordalio.Selection.Platform.SystemComponents.ExpansionValves
{
    public interface IExpansionValve : IComponent
    {
        void Run();
    }
}
