/*
 * Models the condenser step of the refrigerant circuit. Run passes the mass flow from inlet to
 * outlet and derives Capacity from the enthalpy drop. WriteOutput reports that result, so Run must
 * come first.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Condensers;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;

namespace Tordalio.Selection.Platform.SystemComponents.Condensers;

public class Condenser : ICondenser
{
    public IRefrigerantPoint Inlet { get; set; }
    public IRefrigerantPoint Outlet { get; set; }
    public double Capacity { get; set; }

    public Condenser(IRefrigerantPoint inlet, IRefrigerantPoint outlet)
    {
        Inlet = inlet;
        Outlet = outlet;
    }

    public void Run()
    {
        Outlet.MassFlow = Inlet.MassFlow;
        // Capacity is mass flow times (inlet enthalpy minus outlet enthalpy), for example 0.5 ×
        // (450 − 250) = 100. Both points need their enthalpy set before Run.
        Capacity = Inlet.MassFlow * (Inlet.Enthalpy - Outlet.Enthalpy);
    }
    
    public void WriteOutput(CompressorSystemOutput output)
    {
        output.CondenserCapacity = Capacity;
        output.LiquidTemperatureAfterCondenser = Outlet.Temperature;
    }
}
