/*
 * Turns an operating point and operating conditions into system conditions. The norm variant also
 * takes a unit system and takes the first two arguments in the opposite order.
 */
using Tordalio.Selection.Platform.CompressorSystem;
using Domain.Models;
using Domain.Records;

namespace Tordalio.Selection.Platform.InputsProcessors
{
    public interface IOperatingConditionsProcessor
    {
        SystemConditions GetSystemConditions(OperatingPoint operatingPoint, OperatingConditions operatingConditions);
        SystemConditions GetNormSystemConditions(OperatingConditions operatingConditions, OperatingPoint operatingPoint,
            UnitSystem unitSystem);
    }
}
