using Tordalio.FluidData;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.FinalFilter;
using Tordalio.Selection.Platform.OperatorGenerator;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.PostProcessor;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.SearchAlgorithm;
using Microsoft.Extensions.DependencyInjection;
using Tordalio.Selection.Platform.Inputs;

namespace Tordalio.Selection.Platform;

/// <summary>
/// Runs one selection request end to end: initialise fluid data and search focus, generate
/// operators, search, then filter, post-process and add hints in standard mode only.
/// </summary>
public class BriroLix<T> where T : APIinput
{
    private readonly IFluidData _fluidData;
    private readonly ISearchFocus _searchFocus;
    private readonly IOperatorGenerator<T> _operatorGenerator;
    private readonly ISearchAlgorithm _searchAlgorithm;
    private readonly IFinalFilter _finalFilter;
    private readonly IPostProcessor _postProcessor;
    private readonly IHintService _hintService;

    public BriroLix(
        IFluidData fluidData,
        [FromKeyedServices("OperatingFirstSearchFocus")] ISearchFocus searchFocus,
        [FromKeyedServices("BasedOnConfiguations")] IOperatorGenerator<T> operatorGenerator,
        [FromKeyedServices("SinglePass")] ISearchAlgorithm searchAlgorithm,
        [FromKeyedServices("FluidVelocityThresholdFinalFilter")] IFinalFilter finalFilter,
        [FromKeyedServices("Overcompression")] IPostProcessor postProcessor,
        [FromKeyedServices("CondensingAndFlankTemperatureHintService")] IHintService hintService
    )
    {
        _fluidData = fluidData;
        _searchFocus = searchFocus;
        _operatorGenerator = operatorGenerator;
        _searchAlgorithm = searchAlgorithm;
        _finalFilter = finalFilter;
        _postProcessor = postProcessor;
        _hintService = hintService;
    }

    public async Task<IList<Result<ISystemReport>>> Run(T apiInputs)
    {
        // Fluid data and search focus hold per-request state, so they must be initialised before
        // operators are generated or searched.
        _fluidData.Initialize(apiInputs.Refrigerant.Code);
        _searchFocus.Initialize(apiInputs.SystemConfig.SystemMode, apiInputs.FrequencyInverterConfig.Type);
        var operators = await _operatorGenerator.GenerateOperators(apiInputs);

        var reports = await _searchAlgorithm.SearchOperators(operators, apiInputs.CalculationConfig.CapacityRequest);

        // Final filtering and post-processing apply only in standard calculation mode; other modes
        // return the raw search reports, still with hints.
        if (apiInputs.CalculationConfig.CalculationMode == Domain.Models.CalculationMode.Standard)
        {
            reports = _finalFilter.DoFinalFiltering(reports, apiInputs.CalculationConfig.CapacityRequest);
            reports = await _postProcessor.PostProcess(reports);
        }

        // Hints are assigned concurrently and only to successful reports, but each receives the
        // total report count, including failures and filtered entries.
        await Task.WhenAll(reports
            .Where(res => res.IsSuccess)
            .Select(async res => { await _hintService.CheckAndAssignHints(res.Value, reports.Count); }));
        return reports;
    }
}
