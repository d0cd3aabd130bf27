using Tordalio.FluidData;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;

namespace Tordalio.Selection.Platform.SystemComponents.Evaporators;

public class Evaporator : IEvaporator
{
    public IRefrigerantPoint Inlet { get; set; }
    public IRefrigerantPoint Outlet { get; set; }
    public double Capacity { get; set; }
    
    private readonly RefrigerantPoint.RefrigerantPoint UsefulSuperheatPoint;

    /// <summary>
    /// Mass flow runs backwards here, from outlet to inlet, so the outlet flow has to be known
    /// first.
    /// </summary>
    public void Run(SystemConditions systemConditions)
    {
        Inlet.MassFlow = Outlet.MassFlow;

        UsefulSuperheatPoint.UpdateByTemperatureAndPressure(systemConditions.CompressorInlet.TDew + systemConditions.UsefulSuperheat, Inlet.Pressure);
        // Capacity counts only up to the useful superheat point. For example, 0.1 kg/s times (400
        // − 250) kJ/kg gives 15 kW.
        Capacity = Outlet.MassFlow * (UsefulSuperheatPoint.Enthalpy - Inlet.Enthalpy);
    }

    public void WriteOutput(CompressorSystemOutput output)
    {
        output.EvaporatorCapacity = Capacity;
    }
}
