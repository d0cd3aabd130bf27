/*
 * Runs one selection request end to end. The fluid data and search focus services are set up from
 * the request's refrigerant, system mode and inverter type, and then operators are generated and
 * searched against the capacity request. In capacity specification mode the search results then go
 * through the final filter and the post-processor, each taking the list the previous stage
 * produced. Hint checks then run concurrently on the successful reports before the list is
 * returned.
 */
using Tordalio.FluidData;
using Tordalio.Selection.Platform.Utils;
using Tordalio.Selection.Platform.Constants;
using Tordalio.Selection.Platform.Extensions;
using Tordalio.Selection.Platform.FluidDataService;
using Tordalio.Selection.Platform.FinalFilter;
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.OperatorGenerator;
using Tordalio.Selection.Platform.PostProcessor;
using Tordalio.Selection.Platform.SearchAlgorithm;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;
using Domain.Models;
using Microsoft.Extensions.DependencyInjection;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.Operator;

namespace Tordalio.Selection.Platform
{
    public class BriroLix
    {
        private readonly IFluidData _fluidData;
        private readonly ISearchFocus _searchFocus;
        private readonly IOperatorGenerator _operatorGenerator;
        private readonly ISearchAlgorithm _searchAlgorithm;
        private readonly IFinalFilter _finalFilter;
        private readonly IPostProcessor _postProcessor;
        private readonly IHintService _hintService;
        
        /// <summary>
        /// Every dependency except the fluid data is resolved by its registered key, so the keyed
        /// registrations decide which search focus, algorithm, filter, post-processor and hint
        /// service this pipeline uses.
        /// </summary>
        public BriroLix(IFluidData fluidData, [FromKeyedServices(KeyedServicesNames.AllZoneSearchFocusKeyName)] ISearchFocus searchFocus, [FromKeyedServices(KeyedServicesNames.OperatorGeneratorKeyName)] IOperatorGenerator operatorGenerator, [FromKeyedServices(KeyedServicesNames.AllZoneSearchAlgorithmKeyName)] ISearchAlgorithm searchAlgorithm,
        [FromKeyedServices(KeyedServicesNames.ClassicFinalFilterKeyName)] IFinalFilter finalFilter,
        [FromKeyedServices(KeyedServicesNames.ClassicPostProcessingKeyName)] IPostProcessor postProcessor,
        [FromKeyedServices(KeyedServicesNames.HintServiceKeyName)] IHintService hintService)
        {
            _fluidData = fluidData;
            _searchFocus = searchFocus;
            _operatorGenerator = operatorGenerator;
            _searchAlgorithm = searchAlgorithm;
            _finalFilter = finalFilter;
            _postProcessor = postProcessor;
            _hintService = hintService;
        }

        public async Task<IList<Result<ISystemReport>>> Run(APIinput apiInputs)
        {
            // These two services get the refrigerant code, system mode and inverter type only
            // through these Initialize calls, which run before any operator is generated or
            // searched.
            _fluidData.Initialize(apiInputs.Refrigerant.Code); 
            _searchFocus.Initialize(apiInputs.SystemConfig.SystemMode, apiInputs.FrequencyInverterConfig.Type);
            
            var operators = await _operatorGenerator.GenerateOperators(apiInputs);
            var results = await _searchAlgorithm.SearchOperators(operators, apiInputs.CalculationConfig.CapacityRequest);
            
            // The reports list starts as the raw search results and is replaced stage by stage
            // below.
            IList<Result<ISystemReport>> reports = results;

            // Final filtering and post-processing run only in standard (capacity specification) mode;
            // in every other mode the raw search results are returned with hints attached.
            if (apiInputs.CalculationConfig.CalculationMode == CalculationMode.CapacitySpecification)
            {
                reports = _finalFilter.DoFinalFiltering(reports, apiInputs.CalculationConfig.CapacityRequest);

                results = await _postProcessor.PostProcess(reports);
                reports = results;
            }

            // Failed results get no hint check, but the reports.Count passed to each check counts
            // every report, failures included; the checks run concurrently and Run waits for all
            // of them.
            await Task.WhenAll(reports.Where(res => res.IsSuccess).Select(async res => {
                await _hintService.CheckAndAssignHints(res.Value, reports.Count);
            }));
            
            return reports;
        }
    }
}
