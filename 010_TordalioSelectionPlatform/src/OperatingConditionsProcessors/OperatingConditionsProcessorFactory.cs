using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.OperatingConditionsProcessors;
using Tordalio.Selection.Platform.InputsProcessors;
using Tordalio.Selection.Platform.Utils;
using Domain.Models;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.OperatingConditionsProcessors;

/// <summary>
/// Makes the processor that turns a module's operating points and operating conditions into
/// system conditions. A module registers it under its Id; the mean temperature converter it
/// hands on is the one registered under the same Id.
/// </summary>
public class OperatingConditionsProcessorFactory : IOperatingConditionsProcessorFactory
{
    private readonly IFluidData _fluidData;
    private readonly string _moduleId;
    private readonly MeanTemperatureConverter _meanTemperatureConverter;

    public OperatingConditionsProcessorFactory(IFluidData fluidData, [ServiceKey] string moduleId, [FromKeyedServices] MeanTemperatureConverter meanTemperatureConverter)
    {
        _fluidData = fluidData;
        _moduleId = moduleId;
        _meanTemperatureConverter = meanTemperatureConverter;
    }

    /// <summary>
    /// A transcritical operating mode gets transcritical conditions (gas cooler instead of
    /// condenser); every other mode the subcritical ones.
    /// </summary>
    public IOperatingConditionsProcessor Create(OperatingConditions operatingConditions, OperatingMode operatingMode) =>
        operatingMode == OperatingMode.TRANSCRITICAL
            ? new TranscriticalOperatingConditionsProcessor(_fluidData)
            : new OperatingConditionsProcessor(_fluidData, _moduleId, _meanTemperatureConverter);
}
