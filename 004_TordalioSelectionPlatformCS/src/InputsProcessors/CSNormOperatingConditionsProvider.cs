/*
 * Supplies the norm operating conditions for this product line by building CSNormConditions from
 * the unit system and the eco-mode flag.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.OperatingConditionsProcessors;
using Domain.Models;

namespace Tordalio.Selection.Platform.CS.InputsProcessors;

public class CSNormOperatingConditionsProvider : INormOperatingConditionsProvider
{
    public OperatingConditions GetNormOperatingConditions(
        OperatingConditions operatingConditions,
        UnitSystem unitSystem,
        OperatingMode operatingMode)
    {
        // Only the eco-mode flag is read from the given conditions. The other conditions and the
        // operating mode do not affect the result.
        var normConditions = new CSNormConditions(unitSystem, operatingConditions.EcoMode);

        return normConditions;
    }
}
