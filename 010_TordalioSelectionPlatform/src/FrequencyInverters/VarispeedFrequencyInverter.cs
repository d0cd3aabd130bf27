/*
 * Computes the current of a compressor with an internal inverter from a polynomial in power,
 * normalised to grid voltage. The current is rejected when a frequency-adjusted value exceeds the
 * limit for the inverter size, which is read from the product name.
 */
using Domain.Utils;
using System.Collections.Immutable;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Results;
using Tordalio.Selection.Platform.Utils;
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.SharedEntities;

namespace Tordalio.Selection.Platform.FrequencyInverters;

public static class VarispeedFrequencyInverter
{
    /// <summary>
    /// Current limits per size; a size not listed gets limit 0 from TryGetValue, so any positive
    /// current counts as exceeded.
    /// </summary>
    private static readonly Dictionary<VarispeedType, double> MaximumInputCurrent = new()
    {
        { VarispeedType.F1, 17.8d },
        { VarispeedType.F3, 26.7d },
        { VarispeedType.F4, 44d }
    };

    public static Result<double> GetCurrentConsumption(FrequencyInverterConfig frequencyInverter, string productName, double powerConsumption, CurrentCoefficient currentCoefficients, ElectricityGrid electricityGrid)
    {
        // Scaled by 400 / grid voltage, for example about ×1.74 at 230 V.
        double compressorCurrent = TordalioMath.Polynomial(
                        [
                            currentCoefficients.C1,
                            currentCoefficients.C2,
                            currentCoefficients.C3,
                            currentCoefficients.C4,
                            currentCoefficients.C5,
                        ],
                        powerConsumption) * 400 / electricityGrid.Voltage;

        return IsMaxCurrentExceeded(productName, compressorCurrent, frequencyInverter.Frequency) 
            ? new MaxCurrentExceededInFiError() 
            : compressorCurrent;
    }

    public static bool IsMaxCurrentExceeded(string compressorName, double compressorCurrent, double frequency)
    {
        // F1 example: 10 at 50 Hz gives 10 × 400 / 230 ≈ 17.39, which is under 17.8. Other sizes
        // at 50 Hz: 10 × 400 / 224 ≈ 17.86.
        double converted = GetVarispeedTypeFromCompressorName(compressorName) == VarispeedType.F1
            ? compressorCurrent * 400 / 230 * 50 / frequency
            : compressorCurrent * 400 / ((4 * frequency) + 24);

        return converted > GetCurrentLimit(compressorName);
    }

    private static double GetCurrentLimit(string CompressorName)
    {
        MaximumInputCurrent.TryGetValue(GetVarispeedTypeFromCompressorName(CompressorName), out double currentLimit);

        return currentLimit;
    }

    private static VarispeedType GetVarispeedTypeFromCompressorName(string compressorName)
    {
        // Takes the first two characters after the first '.' in the second '-' part, so
        // "AB-12.F3X" gives F3. Too few parts throw index errors, and an unknown code makes
        // Enum.Parse throw.
        return Enum.Parse<VarispeedType>(compressorName.Split('-')[1].Split('.')[1].Substring(0, 2));
    }
}
