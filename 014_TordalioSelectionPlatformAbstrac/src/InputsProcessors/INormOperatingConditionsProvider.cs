/*
 * Declares a provider that turns given operating conditions into norm operating conditions, taking
 * the unit system into account.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.InputsProcessors;
public interface INormOperatingConditionsProvider
{
    OperatingConditions GetNormOperatingConditions(OperatingConditions operatingConditions, UnitSystem unitSystem);
}
