/*
 * Splits the condenser liquid between a subcooled stream to the expansion valve and a stream to
 * the compressor by an energy balance, using enthalpies already set on all three points. Run
 * overwrites both outlet mass flows and Capacity.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.AdditionalHeatExchangers;
using Tordalio.FluidData.RefrigerantPoint;

namespace Tordalio.Selection.Platform.SystemComponents.AdditionalHeatExchangers;

public class EcoSubCoolerComposition : ISubCooler
{
    public IRefrigerantPoint InletFromCondenser { get; set; }
    public IRefrigerantPoint OutletToExpansionValve { get; set; }
    public IRefrigerantPoint OutletToCompressor { get; set; }

    public double Capacity { get; set; }

    public EcoSubCoolerComposition(IRefrigerantPoint inletFromCondenser, IRefrigerantPoint outletToExpansionValve,
        IRefrigerantPoint outletToCompressor)
    {
        InletFromCondenser = inletFromCondenser;
        OutletToExpansionValve = outletToExpansionValve;
        OutletToCompressor = outletToCompressor;
    }

    public void Run()
    {
        var h4 = InletFromCondenser.Enthalpy;
        var h5 = OutletToExpansionValve.Enthalpy;
        var h8 = OutletToCompressor.Enthalpy;

        var massFlow = InletFromCondenser.MassFlow;

        // From m8·(h8 − h4) = m5·(h4 − h5), this ratio is m5 / m8. Example: with h4 250, h5 200,
        // h8 400 and a mass flow of 1, the ratio is 3, so m8 is 0.25, m5 is 0.75, and capacity is
        // 0.75 · 50 = 37.5.
        var massFlowRatio = (h8 - h4) / (h4 - h5);

        var massFlow8 = massFlow / (massFlowRatio + 1);
        var massFlow5 = massFlow - massFlow8;

        Capacity = massFlow5 * (InletFromCondenser.Enthalpy - OutletToExpansionValve.Enthalpy);
        OutletToCompressor.MassFlow = massFlow8;
        OutletToExpansionValve.MassFlow = massFlow5;
    }
}
