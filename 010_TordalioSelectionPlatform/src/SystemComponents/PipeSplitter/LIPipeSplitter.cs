/*
 * Splits one refrigerant stream at the inlet state into a main outlet and a compressor branch,
 * leaving the main outlet whatever mass flow the branch does not take.
 */
using Tordalio.Selection.Platform.Abstractions.SystemComponents.PipeSplitter;
using Tordalio.FluidData;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.FluidData.RefrigerantPoint;

namespace Tordalio.Selection.Platform.SystemComponents.PipeSplitter;

public class LIPipeSplitter : IPipeSplitter
{
    public IRefrigerantPoint Inlet { get; set; }
    public IRefrigerantPoint Outlet { get; set; }
    public IRefrigerantPoint OutletCompressor { get; set; }

    public LIPipeSplitter(IRefrigerantPoint inlet, IRefrigerantPoint outlet, IRefrigerantPoint outletCompressor)
    {
        Inlet = inlet;
        Outlet = outlet;
        OutletCompressor = outletCompressor;
    }

    public void Run()
    {
        // Outlet is updated first because the branch update reads Outlet.Temperature.
        Outlet.UpdateByTemperatureAndPressure(Inlet.Temperature, Inlet.Pressure);
        OutletCompressor.UpdateByTemperatureAndPressure(Outlet.Temperature, Inlet.Pressure);

        // The branch mass flow must be set before Run. For example, 1.0 in with 0.1 to the
        // compressor leaves 0.9.
        Outlet.MassFlow = Inlet.MassFlow - OutletCompressor.MassFlow;
    }
}
