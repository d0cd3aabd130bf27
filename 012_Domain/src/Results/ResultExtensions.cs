/*
 * Chains untyped result steps: each next step runs only if the previous result succeeded,
 * otherwise the same failed instance is returned and next is never invoked. The Task overloads
 * await the earlier step first.
 */
namespace Domain.Results;

public static class ResultExtensions
{
    public static Result Then(this Result result, Func<Result> next)
    {
        return result.IsFailure ? result : next();
    }

    public static async Task<Result> ThenAsync(this Result result, Func<Task<Result>> next)
    {
        return result.IsFailure ? result : await next();
    }

    public static async Task<Result> Then(this Task<Result> resultTask, Func<Result> next)
    {
        var result = await resultTask;
        return result.IsFailure ? result : next();
    }

    public static async Task<Result> ThenAsync(this Task<Result> resultTask, Func<Task<Result>> next)
    {
        var result = await resultTask;
        return result.IsFailure ? result : await next();
    }
}
