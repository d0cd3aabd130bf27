/*
 * Parses the digit pattern's match in a region type as an int; int.Parse throws when nothing
 * matches.
 */
using Tordalio.Selection.Platform.Utils;
using System.Collections.Immutable;

namespace Tordalio.Selection.Platform.Utils
{
    public static class FrequencyHelper
    {
        public static int GetFrequencyFromRegion(string regionType)
        {
            return int.Parse(RegexPatterns.GetDigitFrom().Match(regionType).Value);
        }
    }
}
