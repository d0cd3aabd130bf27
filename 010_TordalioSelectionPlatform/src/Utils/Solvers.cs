using Domain.Exceptions;
using Domain.Results;

namespace Tordalio.Selection.Platform.Utils;

public static class Solvers
{
    /// <summary>
    /// Solve an implicit root-finding problem by bisection of the given interval.
    /// </summary>
    /// <param name="func">The function that we want to find a root for</param>
    /// <param name="lowerBound">The lower bound of the interval we want to look for a root in</param>
    /// <param name="upperBound">The upper bound of the interval we want to look for a root in</param>
    /// <param name="tolerance">How close to the precise root does the estimate value have to be?</param>
    /// <param name="maxIterations">How many iterations do we allow?</param>
    /// <returns></returns>
    public static async Task<Result<double>> BrentRootFindingAsync(Func<double, Task<Result<double>>> func, double lowerBound, double upperBound, double tolerance,
        int maxIterations)
    {
        var resultAtLowerBound = await func(lowerBound);
        if (resultAtLowerBound.IsFailure) return resultAtLowerBound;
        var resultAtUpperBound = await func(upperBound);
        if (resultAtUpperBound.IsFailure) return resultAtUpperBound;

        if (resultAtLowerBound.Value * resultAtUpperBound.Value > 0)
            throw new ArgumentException("Root is not bracketed in [lower, upper].");

        for (var i = 0; i < maxIterations; i++)
        {
            var midpoint = (lowerBound + upperBound) / 2.0;
            var resultAtMidpoint = await func(midpoint);
            if (resultAtMidpoint.IsFailure) return resultAtMidpoint;

            // Converges on the function value, not the interval width; a midpoint whose value is
            // below tolerance in magnitude is returned.
            if (Math.Abs(resultAtMidpoint.Value) < tolerance) return midpoint;

            // A sign change between the lower bound and the midpoint keeps the lower half;
            // otherwise the upper half is kept.
            if (resultAtLowerBound.Value * resultAtMidpoint.Value < 0)
            {
                upperBound = midpoint;
                resultAtUpperBound = resultAtMidpoint;
            }
            else
            {
                lowerBound = midpoint;
                resultAtLowerBound = resultAtMidpoint;
            }
        }

        // Reaching maxIterations without meeting tolerance returns an error result rather than
        // throwing.
        return new IterationRangeExceededError();
    }
}
