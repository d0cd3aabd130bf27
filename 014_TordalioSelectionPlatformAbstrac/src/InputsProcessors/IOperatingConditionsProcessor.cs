/*
 * Declares a processor that combines an operating point with operating conditions to produce
 * system conditions; instances come from IOperatingConditionsProcessorFactory, keyed on the same
 * operating conditions.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Domain.Records;

namespace Tordalio.Selection.Platform.Abstractions.InputsProcessors;
public interface IOperatingConditionsProcessor
{
    ISystemConditions GetSystemConditions(OperatingPoint operatingPoint, OperatingConditions operatingConditions);
}
