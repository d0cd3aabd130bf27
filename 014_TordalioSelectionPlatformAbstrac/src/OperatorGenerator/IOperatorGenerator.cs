/*
 * Builds operators from an API input asynchronously, wrapping each in a Result so failed operators
 * can sit alongside successful ones in the returned sequence.
 */
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Domain.Results;

namespace Tordalio.Selection.Platform.Abstractions.OperatorGenerator;

public interface IOperatorGenerator<T> where T : APIinput
{
    /// <summary>
    /// Generates the operators.
    /// </summary>
    /// <returns>IEnumerable&lt;IOperator&gt;.</returns>
    Task<IEnumerable<Result<IOperator>>> GenerateOperators(T apiInput);
}
