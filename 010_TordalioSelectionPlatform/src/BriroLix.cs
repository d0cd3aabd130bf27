using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FinalFilter;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.OperatorGenerator;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.PostProcessor;
using Tordalio.Selection.Platform.Abstractions.SearchAlgorithm;
using Tordalio.Selection.Platform.Abstractions.SearchFocus;
using Domain.Results;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform;

/// <summary>
/// Runs one selection request end to end: initialise fluid data and search focus, generate
/// operators, search, then filter, post-process and add hints in standard mode only. The module
/// registers it and every collaborator under its Id; each collaborator is resolved with the key
/// this instance was resolved with ([FromKeyedServices] inherits the key).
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
        [FromKeyedServices] ISearchFocus searchFocus,
        [FromKeyedServices] IOperatorGenerator<T> operatorGenerator,
        [FromKeyedServices] ISearchAlgorithm searchAlgorithm,
        [FromKeyedServices] IFinalFilter finalFilter,
        [FromKeyedServices] IPostProcessor postProcessor,
        [FromKeyedServices] IHintService hintService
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
        _fluidData.Initialize(apiInputs.RefrigerantData.Code);
        _searchFocus.Initialize(apiInputs.SystemConfig.SystemMode, apiInputs.FrequencyInverterConfig.Type);
        var operators = await _operatorGenerator.GenerateOperators(apiInputs);

        var operatorReportPairs = await _searchAlgorithm.SearchOperators(operators, apiInputs.CalculationConfig.CapacityRequest);
        IList<Result<ISystemReport>> reports = operatorReportPairs.Select(pair => pair.Item2).ToList();

        // Final filtering and post-processing apply only in standard calculation mode; other modes
        // return the raw search reports, still with hints.
        if (apiInputs.CalculationConfig.CalculationMode == Domain.Models.CalculationMode.CapacitySpecification)
        {
            reports = _finalFilter.DoFinalFiltering(reports, apiInputs.CalculationConfig.CapacityRequest);
            // The post processor recalculates through each kept report's own operator.
            reports = await _postProcessor.PostProcess(reports
                .Select(report => (operatorReportPairs.FirstOrDefault(pair => ReferenceEquals(pair.Item2, report)).Operator, report))
                .ToList(), _searchFocus);
        }

        // Hints are assigned concurrently and only to successful reports, but each receives the
        // total report count, including failures and filtered entries.
        await Task.WhenAll(reports
            .Where(res => res.IsSuccess)
            .Select(async res => { await _hintService.CheckAndAssignHints(res.Value, reports.Count); }));
        return reports;
    }
}
