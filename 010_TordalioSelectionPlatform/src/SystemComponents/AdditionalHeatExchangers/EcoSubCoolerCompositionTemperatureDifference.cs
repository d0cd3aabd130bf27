/*
 * Splits condenser liquid between the expansion-valve and compressor outlets by an energy balance.
 * Before the split, it fixes the expansion-valve outlet temperature at the compressor outlet's dew
 * temperature plus the constructor's difference, keeping that outlet's existing pressure. Run then
 * overwrites both outlet mass flows and Capacity.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.AdditionalHeatExchangers;
using Tordalio.FluidData.RefrigerantPoint;

namespace Tordalio.Selection.Platform.SystemComponents.AdditionalHeatExchangers;

public class EcoSubCoolerCompositionTemperatureDifference : ISubCooler
{
    private readonly double TemperatureDifference = 7; // Kelvin or degree Celcius

    public IRefrigerantPoint InletFromCondenser { get; set; }
    public IRefrigerantPoint OutletToExpansionValve { get; set; }
    public IRefrigerantPoint OutletToCompressor { get; set; }

    public double Capacity { get; set; }

    public EcoSubCoolerCompositionTemperatureDifference(IRefrigerantPoint inletFromCondenser,
        IRefrigerantPoint outletToExpansionValve, IRefrigerantPoint outletToCompressor, double temperatureDifference)
    {
        InletFromCondenser = inletFromCondenser;
        OutletToExpansionValve = outletToExpansionValve;
        OutletToCompressor = outletToCompressor;
        TemperatureDifference = temperatureDifference;
    }

    public void Run()
    {
        var h4 = InletFromCondenser.Enthalpy;

        // Temperature difference is added above Tbp at eco pressure
        OutletToExpansionValve.UpdateByTemperatureAndPressure(OutletToCompressor.TDew + TemperatureDifference,
            OutletToExpansionValve.Pressure);

        // h5 must be read after the update above, or it would hold the old state's enthalpy.
        // Example: a TDew of 268 K plus a difference of 7 gives 275 K.
        var h5 = OutletToExpansionValve.Enthalpy;
        var h8 = OutletToCompressor.Enthalpy;

        var massFlow = InletFromCondenser.MassFlow;

        // This ratio is m5 / m8. When h4 equals h5 and h8 exceeds h4, the ratio is infinite, m8
        // becomes zero and the whole flow goes to the valve.
        var massFlowRatio = (h8 - h4) / (h4 - h5);

        var massFlow8 = massFlow / (massFlowRatio + 1);
        var massFlow5 = massFlow - massFlow8;

        Capacity = massFlow5 * (InletFromCondenser.Enthalpy - OutletToExpansionValve.Enthalpy);
        OutletToCompressor.MassFlow = massFlow8;
        OutletToExpansionValve.MassFlow = massFlow5;
    }
}
