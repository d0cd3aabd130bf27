/*
 * Searches operators toward a numeric target, taking possibly failed operator results and
 * returning operators paired with their report results.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Domain.Results;

namespace Tordalio.Selection.Platform.Abstractions.SearchAlgorithm;

public interface ISearchAlgorithm
{
    Task<IList<(IOperator Operator, Result<ISystemReport>)>> SearchOperators(
        IEnumerable<Result<IOperator>> operators,
        double searchTarget
    );
}
