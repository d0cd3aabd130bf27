/*
 * Reuses the condenser's inlet and outlet handling for a gas cooler and adds no behaviour beyond
 * also implementing IGasCooler.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.GasCoolers;
using Tordalio.Selection.Platform.SystemComponents.Condensers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Condensers;

namespace Tordalio.Selection.Platform.SystemComponents.GasCoolers;

public class GasCooler : Condenser, IGasCooler
{
    public GasCooler(IRefrigerantPoint inlet, IRefrigerantPoint outlet)
        : base(inlet, outlet)
    {
    }
}
