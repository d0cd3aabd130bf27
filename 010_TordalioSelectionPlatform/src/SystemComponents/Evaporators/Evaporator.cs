/*
 * Computes evaporator capacity from a mass flow taken from the outlet side and the enthalpy rise
 * up to a useful superheat point, then writes it to the system output. Run must come before
 * WriteOutput.
 */
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;

namespace Tordalio.Selection.Platform.SystemComponents.Evaporators;

public class Evaporator : IEvaporator
{
    public IRefrigerantPoint Inlet { get; set; }
    public IRefrigerantPoint Outlet { get; set; }
    public double Capacity { get; set; }
    
    private readonly RefrigerantPoint UsefulSuperheatPoint;

    public Evaporator(IRefrigerantPoint inlet, IRefrigerantPoint outlet, IFluidData fluidData)
    {
        Inlet = inlet;
        Outlet = outlet;
        // The useful superheat point lies in the vapour range at the evaporator pressure.
        UsefulSuperheatPoint = new RefrigerantPoint(new VaporFluidFunctions(fluidData));
    }

    public void Run(double usefulSuperheat)
    {
        // Mass flow is copied against the flow direction here: the inlet takes the outlet's value,
        // so the outlet mass flow must already be set.
        Inlet.MassFlow = Outlet.MassFlow;

        // The capacity point lies usefulSuperheat above the outlet dew temperature, at the inlet
        // pressure. A dew temperature of −10 with a superheat of 5 gives −5. Outlet.Enthalpy plays
        // no part in the capacity.
        UsefulSuperheatPoint.UpdateByTemperatureAndPressure(Outlet.TDew + usefulSuperheat, Inlet.Pressure);
        Capacity = Outlet.MassFlow * (UsefulSuperheatPoint.Enthalpy - Inlet.Enthalpy);
    }

    public void WriteOutput(CompressorSystemOutput output)
    {
        output.EvaporatorCapacity = Capacity;
    }
}
