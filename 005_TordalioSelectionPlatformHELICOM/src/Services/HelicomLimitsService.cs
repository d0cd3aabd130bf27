/*
 * Adapts the shared limits logic to HELICOM. The inverter frequency is read from and written to
 * the system input, and the product maximum comes from MaxFrequency. The region constraint reduces
 * to the supplied minimum frequency.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Services;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.HELICOM.Services;

public class HelicomLimitsService : LimitsServiceBase
{
    public override CompressorSystemInput UpdateInputWithNewFiFrequency(CompressorSystemInput input, int newFrequency)
    {
        // Nested with-expressions build new records, so the caller's input and its
        // FrequencyInverter keep their old frequency.
        return input with
        {
            FrequencyInverter = input.FrequencyInverter with
            {
                Frequency = newFrequency
            }
        };
    }

    public override int GetFiValueFromInput(CompressorSystemInput input)
    {
        // The cast truncates toward zero, so a frequency of 49.7 becomes 49.
        return (int)input.FrequencyInverter.Frequency;
    }

    public override int GetMaxFiValueForProduct(Product product)
    {
        // A product without MaxFrequency yields 0.
        return (int)product.MaxFrequency.GetValueOrDefault();
    }


    protected override int GetMinRegionConstraintBasedOnTC(SortedSet<LimitConstraintAndMaxTc> limitConstraintAndMaxTcSet, double tcInCelsius, int? minFrequency)
    {
        // The constraint set and condensing temperature are ignored; a null minimum becomes 0.
        return minFrequency ?? 0;
    }
}
