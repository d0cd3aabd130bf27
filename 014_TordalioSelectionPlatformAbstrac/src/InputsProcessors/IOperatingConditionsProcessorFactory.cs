/*
 * Declares a factory that creates an operating-conditions processor for the given operating
 * conditions.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;

namespace Tordalio.Selection.Platform.Abstractions.InputsProcessors;
public interface IOperatingConditionsProcessorFactory
{
    IOperatingConditionsProcessor Create(OperatingConditions operatingConditions);
}
