/*
 * Supplies norm operating conditions built from the unit system and the refrigerant in use. In
 * transcritical mode, the caller's subcooling mode temperature is carried over.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.OperatingConditionsProcessors;
using Domain.Models;

namespace Tordalio.Selection.Platform.VELVORA.InputsProcessors;

/// <summary>
/// Class used to take care of VELVORA norm operating conditions calculator
/// </summary>
public class VELVORANormOperatingConditionsProvider(IFluidData fluidData) : INormOperatingConditionsProvider
{
    /// <inheritdoc />
    public OperatingConditions GetNormOperatingConditions(OperatingConditions operatingConditions, UnitSystem unitSystem,
        OperatingMode operatingMode)
    {
        VELVORANormConditions velvoraNormConditions = new(unitSystem, fluidData.Refrigerant);
        // Only SubcoolingModeTemperature is taken from the incoming conditions. All other values
        // stay at their norm defaults.
        if (operatingMode == OperatingMode.TRANSCRITICAL)
            return velvoraNormConditions with { SubcoolingModeTemperature = operatingConditions.SubcoolingModeTemperature};
        
        return velvoraNormConditions;
    }
}
