/*
 * Contract for a component with one inlet and two outlet refrigerant points, a settable capacity,
 * and a parameterless Run.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;

namespace Tordalio.Selection.Platform.Abstractions.SystemComponents.AdditionalHeatExchangers;

public interface ISubCooler
{
    IRefrigerantPoint InletFromCondenser { get; set; }

    IRefrigerantPoint OutletToExpansionValve { get; set; }

    IRefrigerantPoint OutletToCompressor { get; set; }

    double Capacity { get; set; }

    void Run();
}
