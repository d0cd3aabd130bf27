/*
 * Throttles refrigerant at constant enthalpy. Run keeps the outlet's own pressure, which must be
 * set beforehand, gives the outlet the inlet enthalpy, then copies the mass flow across.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.ExpansionValves;
using Tordalio.FluidData.RefrigerantPoint;

namespace Tordalio.Selection.Platform.SystemComponents.ExpansionValves;

public class ExpansionValve : IExpansionValve
{
    public IRefrigerantPoint Inlet { get; set; }
    public IRefrigerantPoint Outlet { get; set; }

    public ExpansionValve(IRefrigerantPoint inlet, IRefrigerantPoint outlet)
    {
        Inlet = inlet;
        Outlet = outlet;
    }
    public void Run()
    {
        Outlet.UpdateByPressureAndEnthalpy(Outlet.Pressure, Inlet.Enthalpy);
        Outlet.MassFlow = Inlet.MassFlow;
    }
}
