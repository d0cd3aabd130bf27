/*
 * Adapts the shared limits service to CS compressors, where the frequency-inverter value is simply
 * the input's capacity regulation with a fixed maximum of 100. The minimum region constraint is
 * picked or interpolated from a sorted set of constraint/max-Tc entries according to the given Tc.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Services;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.CS.Services;

public class CSLimitsService : LimitsServiceBase
{
    public override CompressorSystemInput UpdateInputWithNewFiFrequency(CompressorSystemInput input, int newCrValue)
    {
        return input with { CompressorData = input.CompressorData with { CapacityRegulation = newCrValue } };
    }

    public override int GetFiValueFromInput(CompressorSystemInput input)
    {
        return input.CompressorData.CapacityRegulation;
    }

    public override int GetMaxFiValueForProduct(Product product)
    {
        return 100;
    }

    protected override int GetMinRegionConstraintBasedOnTC(SortedSet<LimitConstraintAndMaxTc> limitConstraintAndMaxTcSet, double tcInCelsius, int? crInput)
    {
        // A single entry applies regardless of Tc.
        if (limitConstraintAndMaxTcSet.Count == 1)
        {
            var entry = limitConstraintAndMaxTcSet.First();
            return entry.LimitConstraint;
        }
        var lowerEntry = limitConstraintAndMaxTcSet.LastOrDefault(x => x.MaxTc < tcInCelsius);
        var upperEntry = limitConstraintAndMaxTcSet.FirstOrDefault(x => x.MaxTc >= tcInCelsius);

        // An entry equal to a new LimitConstraintAndMaxTc marks "not found". When Tc lies above
        // every MaxTc, the last two entries give the gradient, and the result is extrapolated from
        // the second-to-last one.
        if (upperEntry.Equals(new LimitConstraintAndMaxTc()))
        {
            var lastPoints = limitConstraintAndMaxTcSet.TakeLast(2).ToArray();
            var gradientValue = GetTemperatureAndConstraintGradient(lastPoints[1], lastPoints[0]);
            return GetInterpolatedMinRegionConstraint(lastPoints[0], tcInCelsius, gradientValue);
        }
        // When Tc lies below every MaxTc, the first entry is used as is, without interpolation.
        if (lowerEntry.Equals(new LimitConstraintAndMaxTc()))
        {
            return upperEntry.LimitConstraint;
        }
        // Tc lies between the last entry below it and the first entry at or above it, so the
        // result is interpolated from the lower one.
        var gradient = GetTemperatureAndConstraintGradient(lowerEntry, upperEntry);
        return GetInterpolatedMinRegionConstraint(lowerEntry, tcInCelsius, gradient);
    }
}
