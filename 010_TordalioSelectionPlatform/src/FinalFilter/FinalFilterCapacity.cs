/*
 * Narrows compressor system results to at most two near a requested value, as measured by the
 * injected search focus. When every result failed, one failure is picked by error kind. Otherwise
 * the nearest result below the target and the nearest at or above it are kept, and the lower one
 * is dropped when an inverter is configured and it falls 5% or more short.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Results;
using Tordalio.Selection.Platform.Abstractions.SearchFocus;
using Tordalio.Selection.Platform.Abstractions.FinalFilter;
using Domain.Exceptions;

namespace Tordalio.Selection.Platform.FinalFilter;

using Microsoft.Extensions.DependencyInjection;

public class FinalFilterCapacity : IFinalFilter
{
    private readonly ISearchFocus _searchFocus;

    public FinalFilterCapacity([FromKeyedServices] ISearchFocus searchFocus)
    {
        _searchFocus = searchFocus;
    }

    public IList<Result<ISystemReport>> DoFinalFiltering(IList<Result<ISystemReport>> reports, double filterTarget)
    {
        var capacityRequest = filterTarget;

        if (reports.All(r => r.IsFailure))
        {
            return [SelectAppropriateErrorFromFailures(reports)];
        }

        var successReports = reports.Where(r => r.IsSuccess).OrderBy(r => _searchFocus.GetSearchVariable(r.Value)).ToList();
        // Distances are signed: a negative value means below the request, and zero or positive
        // means at or above it.
        var distances = successReports.Select(r => _searchFocus.GetSearchVariable(r.Value) - capacityRequest).ToArray();
        var distanceReportPair = successReports.Zip(distances, (report, score) => (report, score)).ToArray();

        // For example, target 100 with values 90, 98, 105 and 120 gives distances -10, -2, 5 and
        // 20, so the best value below is 98 and the secondaries are 105 and 120.
        var bestCandidate = distanceReportPair.Where(x => x.score < 0).OrderByDescending(x => x.score).Take(1);
        var secondaryCandidates = distanceReportPair.Where(x => x.score >= 0).OrderBy(x => x.score).Take(2);

        // With nothing below the target, only the nearest value at or above it is returned.
        if (!bestCandidate.Any())
        {
            return secondaryCandidates.Select(x => x.report).Take(1).ToArray();
        }

        if (!secondaryCandidates.Any())
        {
            return bestCandidate.Select(x => x.report).ToArray();
        }

        var result = bestCandidate.First().report.Value;

        if (!AllowSmallerCandidate(filterTarget, _searchFocus.GetSearchVariable(result), result.APIinput.FrequencyInverterConfig.Type))
        {
            bestCandidate = [];
        }


        // A kept smaller candidate comes first, so the example yields 98 and 105, or 105 and 120
        // if 98 is rejected.
        return bestCandidate.Concat(secondaryCandidates).Select(x => x.report).Take(2).ToArray();
    }

    private bool AllowSmallerCandidate(double filterTarget, double smallerCandidateCapacity, Domain.Models.FrequencyInverterType frequencyInverterType)
    {
        if (frequencyInverterType == Domain.Models.FrequencyInverterType.WITHOUT)
        {
            return true;
        }

        // With target 100, a smaller candidate must exceed 95.
        return smallerCandidateCapacity > filterTarget * 0.95;
    }

    private static Result<ISystemReport> SelectAppropriateErrorFromFailures(IList<Result<ISystemReport>> reports)
    {
        //if all the failures are temperature deviations, return the one with the smallest deviation
        if (reports.All(r => r.Error is OperatingPointOutsideOfLimitError))
        {
            return reports.OrderBy(r => ((OperatingPointOutsideOfLimitError)r.Error!).TemperatureDeviation).First();
        }
        // Otherwise the first failure of the highest-ranked kind wins, in the order electric
        // supply, subcooling, superheat, operating limit, and then the first report.
        return reports.FirstOrDefault(r => r.Error is ElectricSupplyError) ?? reports.FirstOrDefault(r => r.Error is SubcoolingError) ?? reports.FirstOrDefault(r => r.Error is SuperheatError) ?? reports.FirstOrDefault(r => r.Error is OperatingPointOutsideOfLimitError) ?? reports.First();
    }
}
