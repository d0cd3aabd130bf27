/*
 * Finds, among operators sorted by nominal displacement, the few whose reports bracket a target
 * value of the search variable, while calculating as few reports as possible. Reports are
 * calculated lazily into an array that is indexed like the sorted operator list, where a null slot
 * means not yet calculated, and every helper reads and fills that shared array. SearchOperators
 * first fixes the lowest and highest successful reports and returns early when the target lies
 * outside them. It then bisects, with each probe moved to the nearest successful report. Once the
 * bracket narrows to adjacent slots, one more neighbour on each side is calculated and all
 * calculated slots are returned.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.Abstractions.SearchFocus;
using Domain.Results;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.SearchAlgorithm;

public class BinarySearchCapacity : Abstractions.SearchAlgorithm.ISearchAlgorithm
{
    private readonly ISearchFocus _searchFocus;
    /// <summary>
    /// Caps both the bisection loop and each walk over failed reports in FindSuccessReportAtIndex.
    /// </summary>
    private const int maxIteration = 1000;

    public BinarySearchCapacity([FromKeyedServices] ISearchFocus searchFocus)
    {
        _searchFocus = searchFocus;
    }
    
    public async Task<IList<(IOperator Operator, Result<ISystemReport>)>> SearchOperators(
        IEnumerable<Result<IOperator>> inputOperators, double searchTarget)
    {
        var successOperators = inputOperators.Where(o => o.IsSuccess).ToList();

        // With no successful input, one failure per input is returned, each with a null operator;
        // an empty input yields an empty list.
        if (successOperators.Count == 0)
        {
            List<(IOperator Operator, Result<ISystemReport>)> errorReports = [];
            errorReports.AddRange(inputOperators.Select(res => ((IOperator)null!, Result.Failure<ISystemReport>(res.Error))));
            return errorReports;
        }
        
        // Bind hands the successful operators to SortOperators, so slots run by ascending
        // displacement with displacement failures at the end; the same index addresses an operator
        // and its report.
        var operators = successOperators.Bind(SortOperators).ToList();
        var reportResults = new Result<ISystemReport>[operators.Count];
        
        int lowerBound = 0;
        int upperBound = operators.Count - 1;
        
        lowerBound = await FindSuccessReportAtIndex(lowerBound, lowerBound, upperBound, operators, reportResults, 1);

        // If even the first successful search ends on a failure, all slots are returned as they
        // stand, each paired with its operator.
        if (reportResults[lowerBound].IsFailure)
        {
            return WithOperators(operators, reportResults);
        }
        
        //Target is smaller than the smallest value
        var lowestSearchValue = _searchFocus.GetSearchVariable(reportResults[lowerBound].Value);
        // A zero value (SearchFocus maps a missing max capacity to 0) skips this early return.
        // Example: lowest value 10 and target 8 return only that operator and report.
        if (lowestSearchValue != 0 && searchTarget < lowestSearchValue)
        {
            return [(OperatorAt(operators, lowerBound), reportResults[lowerBound])];
        }

        // Walks down from the last slot, past the displacement failures, to the highest successful
        // report.
        upperBound = await FindSuccessReportAtIndex(upperBound, lowerBound, upperBound, operators, reportResults, -1);

        if (reportResults[upperBound].IsFailure)
        {
            return WithOperators(operators, reportResults);
        }
        
        //If search target is bigger than the biggest value, all values are smaller
        var highestSearchValue = _searchFocus.GetSearchVariable(reportResults[upperBound].Value);
        if (highestSearchValue != 0 && searchTarget > highestSearchValue)
        {
            return [(OperatorAt(operators, upperBound), reportResults[upperBound])];
        }

        // Overflow-safe midpoint; the probe then moves up to the nearest successful report,
        // turning back at upperBound.
        int middle = lowerBound + (upperBound - lowerBound) / 2;
        middle = await FindSuccessReportAtIndex(middle, lowerBound, upperBound, operators, reportResults, 1);

        //Find value that is smaller than search target
        bool stop = false;
        int binarySearchIteration = 0;
        // Ends when the stop check finds an adjacent bracket, after maxIteration rounds, or once
        // every slot is calculated.
        while (!stop && binarySearchIteration++ < maxIteration && !reportResults.All(IsCalculated))
        {
            // A target below the middle value pulls upperBound down to middle, otherwise
            // lowerBound moves up. Example: bounds 0 and 4, middle 2, and a target below its value
            // give bounds 0 and 2 and a new middle of 1.
            if (searchTarget < _searchFocus.GetSearchVariable(reportResults[middle].Value))
            {
                upperBound = middle;
            }
            else
            {
                lowerBound = middle;
            }

            middle = lowerBound + (upperBound - lowerBound) / 2;

            middle = await FindSuccessReportAtIndex(middle, lowerBound, upperBound, operators, reportResults, 1);
            // Example continued: with upperBound 2 and middle 1, a target at or above slot 1's
            // value stops the loop and also calculates slots 3 and 0.
            stop = await CheckStopCriteriaAndAddSurroundingCandidatesWhenFinished(middle, lowerBound, upperBound, searchTarget, operators, reportResults);
        }

        // Only calculated slots are returned, successes ordered by search variable with failures
        // appended after them, each with the operator that calculated it.
        var calculated = Enumerable.Range(0, operators.Count).Where(i => IsCalculated(reportResults[i])).ToList();
        List<(IOperator Operator, Result<ISystemReport>)> result = [];
        result.AddRange(calculated.Where(i => reportResults[i].IsSuccess)
            .OrderBy(i => _searchFocus.GetSearchVariable(reportResults[i].Value))
            .Select(i => (OperatorAt(operators, i), reportResults[i])));
        result.AddRange(calculated.Where(i => reportResults[i].IsFailure).Select(i => (OperatorAt(operators, i), reportResults[i])));
        return result;
    }

    /// <summary>
    /// Stops when middle sits one below upperBound with the target at or above its value, or one
    /// above lowerBound with the target at or below it. In that case the slot beyond the bracket on
    /// each side is calculated as well.
    /// </summary>
    private async Task<bool> CheckStopCriteriaAndAddSurroundingCandidatesWhenFinished(int middle, int lowerBound,
        int upperBound, double searchTarget, List<Result<IOperator>> operators,
        Result<ISystemReport>[] reports)
    {
        bool stop = false;
        int topCandidateToAdd = operators.Count - 1;
        int lowerCandidateToAdd = 0;

        double middleValue = _searchFocus.GetSearchVariable(reports[middle].Value);
        if (upperBound - middle == 1 && searchTarget >= middleValue)
        {
            topCandidateToAdd = upperBound + 1;
            lowerCandidateToAdd = middle - 1;
            stop = true;
        }
        else if (middle - lowerBound == 1 && searchTarget <= middleValue)
        {
            topCandidateToAdd = middle + 1;
            lowerCandidateToAdd = lowerBound - 1;
            stop = true;
        }

        //Add bigger candidate for summation
        //Add smaller candidate for summation
        if (stop)
        {
            // Bounds here span the whole list, so a candidate past either end is clamped to the
            // first or last slot and then moved to a successful neighbour.
            await FindSuccessReportAtIndex(topCandidateToAdd, 0, operators.Count - 1, operators, reports, 1);
            await FindSuccessReportAtIndex(lowerCandidateToAdd, 0, operators.Count - 1, operators, reports, -1);
        }

        return stop;
    }
    
    private IEnumerable<Result<ISystemReport>> FilterAndSortReports(IEnumerable<ISystemReport> reports) 
        => reports.OrderBy(_searchFocus.GetSearchVariable).Select(Result.Success);
    
    /// <summary>
    /// Operators with non-positive total nominal displacement become failures placed after the
    /// successes, which are sorted by ascending displacement.
    /// </summary>
    private static IEnumerable<Result<IOperator>> SortOperators(IEnumerable<IOperator> operators)
    {
        var operatorsFailed = operators
            .Where(o => o.SystemInfo.TotalNominalDisplacement <= 0)
            .Select(_ => Result.Failure<IOperator>(new Exception("Displacement not calculated correctly")));
        
        var operatorsSuccess = operators
            .Where(o => o.SystemInfo.TotalNominalDisplacement > 0)
            .OrderBy(o => o.SystemInfo.TotalNominalDisplacement)
            .Select(Result.Success);
        
        
        return operatorsSuccess.Concat(operatorsFailed);
    }
    
    /// <summary>
    /// Returns the slot of the nearest successful report from index and calculates only slots that
    /// are still null. The index is clamped first. The walk then steps in directionOfSearch and
    /// reverses at a bound, for up to maxIteration steps. If no success is found, the last visited
    /// slot is returned holding a failure. Failed operator slots get the operator's error instead
    /// of a calculation.
    /// </summary>
    private static async Task<int> FindSuccessReportAtIndex(int index, int lowerBound, int upperBound, List<Result<IOperator>> operators, Result<ISystemReport>[] reports, int directionOfSearch)
    {
        (index, directionOfSearch) = LimitIndexAndUpdateDirection(index, lowerBound, upperBound, directionOfSearch);
        
        //If this value was not yet calculated, calculate it
        if (!IsCalculated(reports[index]))
        {
            reports[index] = operators[index].IsSuccess
                ? await operators[index].Value.CalculateReport()
                : Result.Failure<ISystemReport>(operators[index].Error);
            
            //If this value has a successful report, return successful report
            //If operators only has one entry break => report is likely not successful but need to calculate additional required values (e.g. Class, MCS,...) 
            if (reports[index].IsSuccess || operators.Count == 1)
            {
                return index;
            }
        }
        
        //Otherwise, search for a successful report
        int iterations = 0;
        while (!IsSuccessful(reports[index]) && iterations++ < maxIteration)
        {
            index += directionOfSearch;
            (index, directionOfSearch) = LimitIndexAndUpdateDirection(index, lowerBound, upperBound, directionOfSearch);
            
            if (!IsCalculated(reports[index]))
            {
                reports[index] = operators[index].IsSuccess
                    ? await operators[index].Value.CalculateReport()
                    : Result.Failure<ISystemReport>(operators[index].Error);
            }
        }

        return index;
    }
    
    /// <summary>
    /// Clamps index into the bounds: at or past upperBound the direction turns down, and at or
    /// below lowerBound it turns up. Example: index 5 with bounds 0 and 4 gives index 4 and
    /// direction -1.
    /// </summary>
    private static (int index, int direction) LimitIndexAndUpdateDirection(int index, int lowerBound, int upperBound, int direction)
    {
        //Change direction if necessary
        if (index >= upperBound)
        {
            direction = -1;
            index = upperBound;
        }
        else if (index <= lowerBound)
        {
            direction = 1;
            index = lowerBound;
        }

        return (index, direction);
    }
    
    /// <summary>
    /// Failed operator slots have no operator, so null is paired with their report.
    /// </summary>
    private static IOperator OperatorAt(List<Result<IOperator>> operators, int index) =>
        operators[index].IsSuccess ? operators[index].Value : null!;

    private static List<(IOperator Operator, Result<ISystemReport>)> WithOperators(List<Result<IOperator>> operators, Result<ISystemReport>[] reports) =>
        reports.Select((report, index) => (OperatorAt(operators, index), report)).ToList();

    /// <summary>
    /// A null slot means its report has not been calculated yet.
    /// </summary>
    private static bool IsCalculated(Result<ISystemReport> report) => report != null;
    
    private static bool IsSuccessful(Result<ISystemReport> report) => report is { IsSuccess: true };
}
