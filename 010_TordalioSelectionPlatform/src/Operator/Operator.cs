/*
 * Captures, through the primary constructor, the dependencies an operator needs for one
 * refrigerant system: the API input, the conditions and operating modes, the compressor inputs,
 * the norm conditions per operating point, fluid data, and the limits and products services.
 * Derived operators implement CalculateReport as the entry point and BuildReport to turn paired
 * inputs and outputs into a system report.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Domain.Results;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Tordalio.Selection.Platform.Abstractions.Pipeline;

namespace Tordalio.Selection.Platform.Operator;

/// <summary>
/// The constraints give RefrigerantSystem and CompressorSystemInputs the same TInput, so every
/// input held here can be handed to the held system.
/// </summary>
public abstract class Operator<TInput, TOutput>(

    IRefrigerantSystem<TInput, TOutput> refrigerantSystem,
    APIinput apiInput,
    SystemConditionsOperatingMode[] conditionsAndModes,
    IEnumerable<TInput> compressorSystemInput,
    IEnumerable<ISystemConditions> normSystemConditionsPerOP,
    IFluidData fluidData,
    ILimitsService limitsService,
    IProductsRepository productsRepository) : IOperator
    where TInput : IRefrigerantSystemInput where TOutput : IRefrigerantSystemOutput
{
    public ILimitsService LimitsService = limitsService;
    public IProductsRepository ProductsRepository = productsRepository;
    public IRefrigerantSystem<TInput, TOutput> RefrigerantSystem { get; init; } = refrigerantSystem;
    public APIinput APIinput { get; set; } = apiInput;
    public SystemConditionsOperatingMode[] ConditionsAndModes { get; init; } = conditionsAndModes;
    public IEnumerable<TInput> CompressorSystemInputs { get; init; } = compressorSystemInput;
    public IEnumerable<ISystemConditions> NormSystemConditionsPerOP { get; set; } = normSystemConditionsPerOP;
    public IFluidData FluidData { get; init; } = fluidData;
    /// <summary>
    /// Set by the derived operator's constructor from its system's product.
    /// </summary>
    public RefrigerantSystemInfo SystemInfo { get; init; }
    public abstract Task<Result<ISystemReport>> CalculateReport();
    /// <summary>
    /// Each tuple pairs one input with the output computed from it, so the report can read both for
    /// the same case.
    /// </summary>
    protected abstract Task<Result<ISystemReport>> BuildReport(
        IList<(TInput InputData, TOutput OutputResult)> results);

}
