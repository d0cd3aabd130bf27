/*
 * Creates a processor chosen from the given operating conditions and operating mode.
 */
namespace Tordalio.Selection.Platform.Abstractions.OperatingConditionsProcessors;

using CompressorSystem;
using Domain.Models;

public interface IOperatingConditionsProcessorFactory
{
    IOperatingConditionsProcessor Create(
        OperatingConditions operatingConditions,
        OperatingMode operatingMode
    );
}
