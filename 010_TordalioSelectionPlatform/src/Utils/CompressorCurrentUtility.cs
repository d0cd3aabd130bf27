/*
 * Finds the maximum current a compressor may draw and whether a given current exceeds it. Listed
 * products use fixed table values scaled by 400 divided by the grid voltage. Any other product
 * falls back to motor data from BNP_Integration, reduced by a factor that depends on the
 * refrigerant.
 */
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.LegacyCode.LegacyIntegration;

namespace Tordalio.Selection.Platform.Utils;

public static class CompressorCurrentUtility
{
    /// <summary>
    /// Keys match regardless of case.
    /// </summary>
    private static readonly Dictionary<string, double> CompressorCurrentMap = new(StringComparer.OrdinalIgnoreCase)
    {
        { "4VE-6", 14.8 },
        { "4VES-6", 14.8 },
        { "4TE-8", 17.6 },
        { "4TES-8", 17.6 },
        { "4PE-10", 21.0 },
        { "4PES-10", 21.0 },
        { "4NE-12", 25.2 },
        { "4NES-12", 25.2 },
        { "4JE-13", 28.6 },
        { "4HE-15", 32.5 },
        { "4GE-20", 38.1 },
        { "4FE-25", 46.6 },
        { "6JE-22", 42.4 },
        { "6HE-25", 48.2 },
        { "6GE-30", 58.4 },
        { "6FE-40", 75.5 }
    };

    private static double GetSpecificCompressorMaxCurrent(string productName, int voltage)
    {
        // At 230 V, 4TE-8 gives 17.6 × 400 / 230 ≈ 30.6; an unlisted name returns 0, which sends
        // the caller to the fallback.
        double voltageFactor = 400.0 / voltage;
        if (CompressorCurrentMap.TryGetValue(productName, out var ampere)) return ampere * voltageFactor;

        return 0;
    }

    public static double GetMaxCurrentConsumption(
        string refrigerantCode,
        string productName,
        CompressorData compressor,
        ElectricityGrid electricGrid)
    {
        var maxAmpere = GetSpecificCompressorMaxCurrent(productName, electricGrid.Voltage);
        var testingFactor = GetMaxCurrentConsumptionSafetyFactor(refrigerantCode);

        // Zero or below means the table did not apply. Only the fallback value is multiplied by
        // the factor; table values are returned without it.
        if (maxAmpere <= 0)
        {
            var bnp_result = BNP_Integration.GetMotorTechData(productName, compressor, electricGrid);
            maxAmpere = bnp_result.o_WC * testingFactor;
            return maxAmpere;
        }

        return maxAmpere;
    }

    private static double GetMaxCurrentConsumptionSafetyFactor(string refrigerantCode)
    {
        // 0.95 for CO2Code and 0.9 for every other refrigerant.
        if (refrigerantCode == RefrigerantConstants.CO2Code)
            return 0.95;

        return 0.9;
    }

    public static bool IsMaxCurrentExceeded(
        string refrigerantCode,
        string productName,
        CompressorData compressor,
        ElectricityGrid electricGrid,
        double compressorCurrent)
    {
        var maxCurrentConsumption =
            GetMaxCurrentConsumption(refrigerantCode, productName, compressor, electricGrid);
        // A current equal to the maximum does not count as exceeded.
        return compressorCurrent > maxCurrentConsumption;
    }
}
