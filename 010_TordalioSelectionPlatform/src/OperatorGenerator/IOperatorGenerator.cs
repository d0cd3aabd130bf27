/*
 * Asynchronously produces a sequence of operators from an API input of generic type T, with each
 * operator wrapped in a Result.
 */
using System.Collections.Generic;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Results;
using System.Threading.Tasks;

namespace Tordalio.Selection.Platform.OperatorGenerator
{
    public interface IOperatorGenerator<T>
	{
		Task<IEnumerable<Result<IOperator>>> GenerateOperators(T apiInput); 
	}
}
