/*
 * Declares a subcooler and its resolver, built from an eco mode, a temperature difference and
 * three points: the inlet from the condenser and the outlets to the expansion valve and to the
 * compressor.
 */
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;
using Domain.Models;

namespace Tordalio.Selection.Platform.SystemComponents
{
    public delegate AdditionalHeatExchangers.ISubCooler SubCoolerResolver(EcoMode ecoMode, double temperatureDifference,
        IRefrigerantPoint inletFromCondenser, IRefrigerantPoint outletToExpansionValve, IRefrigerantPoint outletToCompressor);
}

namespace Tordalio.Selection.Platform.SystemComponents.AdditionalHeatExchangers
{
    /// <summary>
    /// Does not extend IComponent, so it cannot be handled as one.
    /// </summary>
    public interface ISubCooler
    {
        IRefrigerantPoint InletFromCondenser { get; set; }
        IRefrigerantPoint OutletToExpansionValve { get; set; }
        IRefrigerantPoint OutletToCompressor { get; set; }
        double Capacity { get; set; }

        void Run();
    }
}
