/*
 * Decides whether a requested capacity regulation falls below the lowest step allowed for a
 * compressor's cylinder count and series.
 */
using Domain.Models;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Abstractions.Operator;

namespace Tordalio.Selection.Platform.Utils;

public static class CRUtils
{
    public static bool IsCapacityRegulationLow(int numberOfCylinders, UserMode userMode, Series? series,
        int capacityRegulation)
    {
        var isExpertMode = userMode == UserMode.OEM;
        var isNotStandard4Or6 =
            !(numberOfCylinders == 4 || numberOfCylinders == 6);

        if (isExpertMode || isNotStandard4Or6)
            return false;

        // OEM mode and cylinder counts other than 4 or 6 are never flagged. Any other or null
        // series gets 100, so anything below 100 is flagged. A 6-cylinder S6 gets 17, so 10 is low
        // and 17 is not.
        var low = (numberOfCylinders, series) switch
        {
            (4, Series.V) => 50,
            (4, Series.S6) => 25,
            (4, Series.W) => 50,
            (6, Series.V) => 33,
            (6, Series.S6) => 17,
            (6, Series.W) => 33,
            _ => 100
        };
        return low > capacityRegulation;
    }
}
