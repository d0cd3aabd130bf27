/*
 * Bind variants that run a function only on successful values and pass failures through unchanged
 * as typed failures.
 */
namespace Domain.Results;

public static class ResultAdapters
{
    public static Result<TOut> Bind<TIn, TOut>(this Result<TIn> input, Func<TIn, Result<TOut>> func) =>
        input.IsFailure
            ? Result.Failure<TOut>(input.Error)
            : func(input.Value);
    
    public static IEnumerable<Result<TOut>> Bind<TIn, TOut>(this IEnumerable<Result<TIn>> input, Func<IEnumerable<TIn>, IEnumerable<Result<TOut>>> func)
    {
        // Results are split once by success; the function receives all successful values as one
        // sequence, and its output is followed by the input failures in their original order.
        var lookup = input.ToLookup(result => result.IsSuccess);
        var successfulResults = lookup[true].Select(res => res.Value);
        var failedResults = lookup[false].Select(res => Result.Failure<TOut>(res.Error));
        
        return func(successfulResults).Concat(failedResults);
    }
}
