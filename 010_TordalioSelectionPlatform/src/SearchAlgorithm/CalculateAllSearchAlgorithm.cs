using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Results;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.SearchAlgorithm;

internal class CalculateAllSearchAlgorithm : ISearchAlgorithm
{
    /// <summary>
    /// Calculates every successful operator concurrently; failed ones keep their error, and the
    /// output order matches the input order.
    /// </summary>
    public async Task<IList<Result<ISystemReport>>> SearchOperators(
        IEnumerable<Result<IOperator>> operators, double searchTarget) => await Task.WhenAll(operators.Select(
        async op => op is { IsSuccess: true }
            ? await op.Value.CalculateReport()
            : Result.Failure<ISystemReport>(op.Error)));
}
