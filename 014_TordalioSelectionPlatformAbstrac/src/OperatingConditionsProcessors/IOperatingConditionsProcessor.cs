/*
 * Combines one operating point with operating conditions to produce system conditions.
 */
namespace Tordalio.Selection.Platform.Abstractions.OperatingConditionsProcessors;

using CompressorSystem;
using SystemConditions;
using Domain.Records;

public interface IOperatingConditionsProcessor
{
    ISystemConditions GetSystemConditions(
        OperatingPoint operatingPoint,
        OperatingConditions operatingConditions
    );
}
