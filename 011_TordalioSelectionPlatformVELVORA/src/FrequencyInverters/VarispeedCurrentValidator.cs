/*
 * Checks whether a compressor's current, scaled to the inverter input side at a given frequency,
 * exceeds the maximum input current of the varispeed type read from the compressor name. The
 * scaled current is compared against a fixed per-type table.
 */
using Domain.Models;

namespace Tordalio.Selection.Platform.VELVORA.FrequencyInverters;

public static class VarispeedCurrentValidator
{
    private static readonly Dictionary<VarispeedType, double> MaximumInputCurrent = new()
    {
        { VarispeedType.F1, 17.8 },
        { VarispeedType.F3, 26.7 },
        { VarispeedType.F4, 44 }
    };
    
    public static bool IsMaxCurrentExceeded(string compressorName, double compressorCurrent, double frequency)
    {
        var type = GetVarispeedTypeFromCompressorName(compressorName);
        // F1 scales by voltage and frequency, so 10 A at 50 Hz gives 10*400/230*50/50 ≈ 17.39,
        // under 17.8. Other types use 4f+24, so 10 A at 50 Hz gives 4000/224 ≈ 17.86.
        double correctedCurrent = type == VarispeedType.F1 ?
            compressorCurrent * 400 / 230 * 50 / frequency :
            compressorCurrent * 400 / (4 * frequency + 24);
        var maxAllowedCurrent = GetCurrentLimit(type);
        
        return correctedCurrent > maxAllowedCurrent;
    }
    
    private static double GetCurrentLimit(VarispeedType varispeedType)
    {
        // A type missing from the table leaves the limit at 0, so any positive current counts as
        // exceeded.
        MaximumInputCurrent.TryGetValue(varispeedType, out var maximumInputCurrent);
        return maximumInputCurrent;
    }

    private static VarispeedType GetVarispeedTypeFromCompressorName(string compressorName)
    {
        // Takes the second dash-separated segment, then its second dot-separated part, then the
        // first two characters. Too few parts throws, and so does a code that is not an enum
        // member.
        var typeInTheName = compressorName.Split('-')[1].Split('.')[1][..2];
        return Enum.Parse<VarispeedType>(typeInTheName);
    }
}
