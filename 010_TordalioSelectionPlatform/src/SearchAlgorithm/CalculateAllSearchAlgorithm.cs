/*
 * Calculates a report for every successful operator concurrently and returns one entry per input
 * in input order, pairing failed inputs with a null operator and their error; the search target is
 * ignored.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Domain.Results;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.SearchAlgorithm;

internal class CalculateAllSearchAlgorithm : Abstractions.SearchAlgorithm.ISearchAlgorithm
{
    public async Task<IList<(IOperator Operator, Result<ISystemReport>)>> SearchOperators(
        IEnumerable<Result<IOperator>> operators, double searchTarget) => await Task.WhenAll(operators.Select(
        async op => op is { IsSuccess: true }
            ? (op.Value, await op.Value.CalculateReport())
            : ((IOperator)null!, Result.Failure<ISystemReport>(op.Error))));
}
