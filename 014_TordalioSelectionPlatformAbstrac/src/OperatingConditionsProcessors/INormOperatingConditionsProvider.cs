/*
 * Derives norm operating conditions from given conditions, a unit system and an operating mode.
 */
namespace Tordalio.Selection.Platform.Abstractions.OperatingConditionsProcessors;

using CompressorSystem;
using Domain.Models;

public interface INormOperatingConditionsProvider
{
    OperatingConditions GetNormOperatingConditions(
        OperatingConditions operatingConditions,
        UnitSystem unitSystem,
        OperatingMode operatingMode
    );
}
