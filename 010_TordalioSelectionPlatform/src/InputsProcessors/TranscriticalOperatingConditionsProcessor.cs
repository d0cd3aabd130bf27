using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.OperatingConditionsProcessors;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Tordalio.Selection.Platform.SystemConditions;
using Domain.Records;
using Domain.Utils;

namespace Tordalio.Selection.Platform.InputsProcessors;

/// <summary>
/// System conditions of a transcritical (CO2) operating point. The point's TC carries the high
/// side pressure in Pa (0: not given, the system then searches the optimum high pressure), and the
/// subcooling temperature (°C) is the gas cooler outlet temperature.
/// </summary>
public class TranscriticalOperatingConditionsProcessor(IFluidData fluidData) : IOperatingConditionsProcessor
{
    public ISystemConditions GetSystemConditions(OperatingPoint operatingPoint, OperatingConditions operatingConditions)
    {
        double lowPressure = fluidData.p_D_T(operatingPoint.T0);
        double highPressure = operatingPoint.TC;

        // The suction side is set as for a subcritical point, from T0 as dew temperature.
        RefrigerantPoint compressorInlet = new(new VaporFluidFunctions(fluidData));
        compressorInlet.SetPressureBoundaryCondition(lowPressure);
        compressorInlet.SetTemperatureBoundaryCondition(
            OperatingConditionsProcessor.CalculateCompressorInletTemperature(operatingPoint.T0, operatingConditions));

        // Above the critical point the gas cooler outlet is fixed by temperature and pressure.
        RefrigerantPoint gasCoolerOutlet = new(new FullRangeFluidFunctions(fluidData));
        gasCoolerOutlet.SetTemperatureBoundaryCondition(UnitConverter.CelsiusToKelvin(operatingConditions.SubcoolingModeTemperature));
        if (highPressure > 0)
        {
            gasCoolerOutlet.SetPressureBoundaryCondition(highPressure);
        }

        return new TranscriticalSystemConditions
        {
            CompressorInlet = compressorInlet,
            CondenserOutlet = gasCoolerOutlet,
            LowPressure = lowPressure,
            HighPressure = highPressure,
            EvaporatingTemperature = operatingPoint.T0,
            UsefulSuperheat = OperatingConditionsProcessor.CalculateUsefulSuperheat(operatingPoint.T0, operatingConditions),
            OptimizeHighPressure = highPressure <= 0
        };
    }
}
