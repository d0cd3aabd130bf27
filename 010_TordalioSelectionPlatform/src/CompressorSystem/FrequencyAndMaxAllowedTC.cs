/*
 * Pairs a frequency with its maximum allowed TC, and orders the pairs by frequency alone.
 */
using System;

namespace Tordalio.Selection.Platform.CompressorSystem;

public readonly record struct FrequencyAndMaxAllowedTC(int Frequency, double MaxAllowedTC) : IComparable<FrequencyAndMaxAllowedTC>
{
    public int CompareTo(FrequencyAndMaxAllowedTC other)
    {
        // MaxAllowedTC is ignored, so equal frequencies compare as 0.
        return Frequency.CompareTo(other.Frequency);
    }
}
