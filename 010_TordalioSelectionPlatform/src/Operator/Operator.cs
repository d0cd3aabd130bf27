using Tordalio.FluidData;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.DbContexts;
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.Repositories;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.Services;

namespace Tordalio.Selection.Platform.Operator;

/// <summary>
/// Base for operators that run a refrigerant system over its inputs and turn the paired inputs and
/// outputs into one system report.
/// </summary>
public abstract class Operator<TInput, TOutput>(

    IRefrigerantSystem<TInput, TOutput> refrigerantSystem,
    APIinput apiInput,
    SystemConditionsOperatingMode[] conditionsAndModes,
    IEnumerable<CompressorSystemInput> compressorSystemInput,
    IEnumerable<SystemConditions> normSystemConditionsPerOP,
    IFluidData fluidData,
    IDbContext dbContext,
    RefrigerantSystemInfo systemInfo) : IOperator
    where TInput : IRefrigerantSystemInput where TOutput : IRefrigerantSystemOutput
{
    /// <summary>
    /// These two fields are not set by the primary constructor, so they stay null unless a derived
    /// class assigns them.
    /// </summary>
    public ILimitsService LimitsService;
    public IProductsRepository ProductsRepository;
    public IRefrigerantSystem<TInput, TOutput> RefrigerantSystem { get; init; } = refrigerantSystem;
    public APIinput APIinput { get; set; } = apiInput;
    public SystemConditionsOperatingMode[] ConditionsAndModes { get; init; } = conditionsAndModes;
    public IEnumerable<CompressorSystemInput> CompressorSystemInputs { get; init; } = compressorSystemInput;
    public IEnumerable<SystemConditions> NormSystemConditionsPerOP { get; set; } = normSystemConditionsPerOP;
    public IFluidData FluidData { get; init; } = fluidData;
    public IDbContext DbContext { get; init; } = dbContext;
    /// <summary>
    /// Being required, every object initializer must set SystemInfo again, replacing the
    /// constructor value.
    /// </summary>
    public required RefrigerantSystemInfo SystemInfo { get; init; } = systemInfo;
    public abstract Task<Result<ISystemReport>> CalculateReport();
    /// <summary>
    /// Each tuple pairs one input with the output the refrigerant system produced for it.
    /// </summary>
    protected abstract Task<Result<ISystemReport>> BuildReport(
        IList<(TInput InputData, TOutput OutputResult)> results);

}
