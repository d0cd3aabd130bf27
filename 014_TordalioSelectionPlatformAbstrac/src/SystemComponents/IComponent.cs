/*
 * Base contract giving every component a settable inlet and outlet refrigerant point.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;

namespace Tordalio.Selection.Platform.Abstractions.SystemComponents;

public interface IComponent
{
    IRefrigerantPoint Inlet { get; set; }

    IRefrigerantPoint Outlet { get; set; }
}
