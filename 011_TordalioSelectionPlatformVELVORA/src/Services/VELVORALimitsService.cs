using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Data;
using Tordalio.Selection.Platform.Services;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.VELVORA.Services;

/// <summary>
/// Provides methods to interpolate the limits for VELVORA compressors 50Hz and the different FI. 
/// As a parameter, additionally it is required to know whether the system is 1Comp or tandem
/// </summary>
public class VELVORALimitsService : LimitsServiceBase
{
    /// <inheritdoc />
    public override CompressorSystemInput UpdateInputWithNewFiFrequency(CompressorSystemInput input, int newFrequency)
    {
        // Only the inverter frequency is replaced; the rest of the input and inverter settings are
        // copied unchanged by the record "with" expressions.
        return input with { FrequencyInverter = input.FrequencyInverter  with {Frequency = newFrequency} };
    }
    
    /// <inheritdoc />
    public override int GetFiValueFromInput(CompressorSystemInput input)
    {
        return (int)input.FrequencyInverter.Frequency;
    }

    /// <inheritdoc />
    public override int GetMaxFiValueForProduct(Product product)
    {
        // A product without a maximum frequency yields 0 here, not an error.
        return (int)product.MaxFrequency.GetValueOrDefault();
    }
    
    /// <inheritdoc />
    protected override int GetMinRegionConstraintBasedOnTC(SortedSet<LimitConstraintAndMaxTc> limitConstraintAndMaxTcSet, double tcInCelsius, int? minFrequency)
    {
        // If TC is below a given limit set we need to take the constraints for next TC and much with frequency
        LimitConstraintAndMaxTc previousPoint = limitConstraintAndMaxTcSet.LastOrDefault(x => x.MaxTc < tcInCelsius);
        // Points are ordered by MaxTc, so previousPoint is the last one below TC and
        // followingPoint the first at or above it.
        LimitConstraintAndMaxTc followingPoint = limitConstraintAndMaxTcSet.FirstOrDefault(x => x.MaxTc >= tcInCelsius);
    
        // This happens if we defined a fixed TC limit, and we introduce a higher value
        if (followingPoint.Equals(default(LimitConstraintAndMaxTc)))
        {
            // TC lies above every defined point, so the highest point's constraint is used without
            // extrapolating.
            return previousPoint.LimitConstraint;
        }
        
        // Happens when having a fixed lower limit in all the TC lines
        if (previousPoint.Equals(default(LimitConstraintAndMaxTc)))
        {
            // TC lies at or below the first point; an explicit minimum frequency takes precedence
            // over that point's constraint.
            return minFrequency ?? followingPoint.LimitConstraint;
        }
           
        // Otherwise, the TC would be within two documented values that we need to interpolate
        double gradient = GetTemperatureAndConstraintGradient(previousPoint, followingPoint);
        // Linear interpolation from previousPoint along the gradient between the two neighbouring
        // points.
        return GetInterpolatedMinRegionConstraint(previousPoint, tcInCelsius, gradient);
    }
}
