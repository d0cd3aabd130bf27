/*
 * Produces, from an API input, a sequence of results that each hold an operator or a failure.
 */
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Results;

namespace Tordalio.Selection.Platform.OperatorGenerator
{
    public interface IOperatorGenerator
    {
        Task<IEnumerable<Result<IOperator>>> GenerateOperators(APIinput apIinput);
    }
}
