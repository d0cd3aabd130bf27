/*
 * Gives the lowest inverter frequency allowed in capacity specification for each inverter type.
 */
using Domain.Models;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Abstractions.Operator;

namespace Tordalio.Selection.Platform.Utils;

public static class MinFrequencyLimitForCapacitySpecification
{
    /// <summary>
    /// WITHOUT gives 0, meaning no lower limit, and any type not listed throws
    /// NotImplementedException.
    /// </summary>
    public static int GetMinFrequencyLimit(FrequencyInverterType frequencyInverterType) => frequencyInverterType switch
    {
        FrequencyInverterType.EXTERNAL => 40,
        FrequencyInverterType.INTERNAL => 55,
        FrequencyInverterType.WITHOUT => 0,
        _ => throw new NotImplementedException($"Frequency inverter type {frequencyInverterType} is not supported.")
    };
}
