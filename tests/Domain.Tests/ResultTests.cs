/*
 * Tests the Result type: implicit conversion from a value or an error, accessors that throw on the
 * wrong side, Then chains that stop at the first failure, and Bind over a sequence of results.
 */
using Domain.Exceptions;
using Domain.Results;

namespace Domain.Tests;

public class ResultTests
{
    [Fact]
    public void Failure_HidesValue_AndSuccessHidesError()
    {
        // Both assignments use implicit conversions: the error makes a failure and the int makes a
        // success.
        Result<int> failure = new UnhandledError("x");
        Result<int> success = 5;

        Assert.True(failure.IsFailure);
        Assert.IsType<UnhandledError>(failure.Error);
        Assert.Throws<InvalidOperationException>(() => failure.Value);
        Assert.Equal(5, success.Value);
        Assert.Throws<InvalidOperationException>(() => success.Error);
    }

    [Fact]
    public async Task Then_StopsAtFirstFailure()
    {
        var calls = 0;
        var firstError = new InvalidRefrigerantError();

        // The first lambda returns an error, which turns into a failed Result, so the later Then
        // and ThenAsync never run, calls stays at 1, and the same error instance comes through.
        var result = await Result.Success()
            .Then(() => { calls++; return firstError; })
            .Then(() => { calls++; return Result.Success(); })
            .ThenAsync(() => { calls++; return Task.FromResult(Result.Success()); });

        Assert.Equal(1, calls);
        Assert.Same(firstError, result.Error);
    }

    [Fact]
    public void Bind_OnList_PassesOnlySuccesses_AndKeepsFailuresAfterThem()
    {
        Result<int>[] input = [1, new UnhandledError("a"), 2];

        // The selector gets only the values 1 and 2 and turns them into 10 and 20; the failure is
        // placed after them, at index 2.
        var output = input.Bind(values => values.Select(v => Result.Success(v * 10))).ToList();

        Assert.Equal([10, 20], output.Take(2).Select(r => r.Value));
        Assert.True(output[2].IsFailure);
    }
}
