/*
 * Base contract for system components: a refrigerant point at the inlet and one at the outlet,
 * both replaceable.
 */
using Tordalio.FluidData.RefrigerantPoint;

namespace Tordalio.Selection.Platform.SystemComponents;

public interface IComponent
{
    IRefrigerantPoint Inlet { get; set; }
    IRefrigerantPoint Outlet { get; set; }
}
