/*
 * Post-processes operator reports, all pairs at once. A failed report is returned unchanged. A
 * successful report is passed to the derived class's adjustment only when its API input asks for
 * capacity specification and has a frequency inverter. Every other report is returned unchanged.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.Abstractions.PostProcessor;
using Tordalio.Selection.Platform.Abstractions.SearchFocus;
using Domain.Models;
using Domain.Results;

namespace Tordalio.Selection.Platform.PostProcessor;

public abstract class BasePostProcessor : IPostProcessor
{
    public async Task<IList<Result<ISystemReport>>> PostProcess(IList<(IOperator Operator, Result<ISystemReport>)> operatorReportPairs, ISearchFocus searchFocus)
    {
        // Task.WhenAll runs all pairs concurrently and returns the results in the order of
        // operatorReportPairs.
        return await Task.WhenAll(operatorReportPairs.Select(async pair =>
        {
            if (pair.Item2.IsFailure)
            {
                return pair.Item2;
            }
            
            var apiInput = pair.Item2.Value.APIinput;
            // Adjustment needs both the capacity-specification mode and an inverter type other
            // than WITHOUT.
            if (apiInput.CalculationConfig.CalculationMode == CalculationMode.CapacitySpecification &&
                apiInput.FrequencyInverterConfig.Type != FrequencyInverterType.WITHOUT)
            {
                return await AdjustCapacityRegulationToMatchCapacityRequest(pair.Item2.Value, pair.Operator, searchFocus);
            }
            
            return pair.Item2;
        }));
    }
    
    /// <summary>
    /// Receives only successful reports and the operator that produced each one.
    /// </summary>
    protected abstract Task<Result<ISystemReport>> AdjustCapacityRegulationToMatchCapacityRequest(ISystemReport report, Abstractions.Operator.IOperator op, ISearchFocus searchFocus);
}
