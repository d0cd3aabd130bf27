/*
 * Supplies inverter-dependent corrections for compressor calculations: power and lambda factors as
 * polynomials in inverter frequency, and power scaling. It also calculates current, dispatching on
 * inverter type to the internal, external or no-inverter path. Type WITHOUT, or missing
 * coefficients, yields neutral factors of 1.
 */
using Domain.Utils;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Results;
using Domain.Models;
using Domain.Models.SharedEntities;

namespace Tordalio.Selection.Platform.FrequencyInverters;

public static class FrequencyInverter
{
    public static double GetPowerConsumption(FrequencyInverterConfig frequencyInverter, double powerConsumption, double idealVolumeFlow, double nominalDisplacement)
    {
        // Without an inverter, power scales by idealVolumeFlow; otherwise it scales by
        // nominalDisplacement divided by 3600, for example 2 × 36 / 3600 = 0.02.
        return frequencyInverter.Type == FrequencyInverterType.WITHOUT ? powerConsumption * idealVolumeFlow : (powerConsumption * nominalDisplacement) / 3600;
    }

    public static double GetPowerConsumptionFactor(FrequencyInverterConfig frequencyInverter, double lowPressure, double highPressure, PowerFICoefficient coefficients, bool isRefrigerantCO2)
    {
        if (coefficients is null || frequencyInverter.Type == FrequencyInverterType.WITHOUT)
        {
            return 1;
        }

        // C8 keeps its sign only for CO2 refrigerant; otherwise it is negated.
        double c8ToUse = isRefrigerantCO2 ? coefficients.C8 : coefficients.C8 * -1;

        // With pressure ratio r = high / low and frequency f, the result is (f·(C1 + r·C2) + r·C3
        // + C4) · (C6 + f·(C7·f + C8')) · C5, where C8' is the sign-adjusted C8.
        return (frequencyInverter.Frequency * (coefficients.C1 + (highPressure / lowPressure * coefficients.C2)) + (highPressure / lowPressure * coefficients.C3) + coefficients.C4) * (coefficients.C6 + frequencyInverter.Frequency * ((coefficients.C7 * frequencyInverter.Frequency) + c8ToUse)) * coefficients.C5;
    }

    public static double GetFILambdaFactor(FrequencyInverterConfig frequencyInverter, LambdaFICoefficient coefficients)
    {
        // Cubic in frequency written in Horner form: C1 + C2·f + C3·f² + C4·f³.
        return frequencyInverter.Type == FrequencyInverterType.WITHOUT ? 1 : coefficients is null ? 1 : coefficients.C1 + frequencyInverter.Frequency * (coefficients.C2 + frequencyInverter.Frequency * (coefficients.C3 + frequencyInverter.Frequency * coefficients.C4));
    }

    public static Result<double> GetCurrentConsumption(string refrigerantCode, FrequencyInverterConfig frequencyInverter, CompressorData compressor, string productName, double powerConsumption, CurrentCoefficient currentCoefficients, AsyncMotorWithInverterData asyncMotorCoefficient, ElectricityGrid electricityGrid)
    {
        // Any type other than INTERNAL or EXTERNAL uses the no-inverter polynomial, whose double
        // converts to a successful result.
        Result<double> currentConsumption = frequencyInverter.Type switch
        {
            FrequencyInverterType.INTERNAL => VarispeedFrequencyInverter.GetCurrentConsumption(frequencyInverter, productName, powerConsumption, currentCoefficients, electricityGrid),
            FrequencyInverterType.EXTERNAL => ExternalFrequencyInverter.GetCurrentConsumption(refrigerantCode, frequencyInverter, compressor, productName, powerConsumption, asyncMotorCoefficient, electricityGrid),
            _ => GetCurrentConsumptionWithoutFrequencyInverter(powerConsumption, electricityGrid, currentCoefficients)
        };

        return currentConsumption;
    }

    public static double GetCosPhi(FrequencyInverterType frequencyInverterType, ElectricityGrid electricityGrid, double currentConsumption, double powerConsumption)
    {
        // Computed only without an inverter and with nonzero current and voltage, otherwise 0.
        // Example: 6928 / (10 × 400 × √3) ≈ 1.0.
        return frequencyInverterType == FrequencyInverterType.WITHOUT
            && currentConsumption != 0
            && electricityGrid.Voltage != 0 ? powerConsumption / (currentConsumption * electricityGrid.Voltage * Math.Sqrt(3)) : 0;
    }

    public static double GetCurrentConsumptionWithoutFrequencyInverter(double powerConsumption, ElectricityGrid electricityGrid, CurrentCoefficient currentCoefficients)
    {
        // Scales power by 1 − (f − 50)/60, which is 1 at 50 Hz and 1 − 10/60 ≈ 0.833 at 60 Hz;
        // power is then divided by 1000 before the polynomial is evaluated.
        powerConsumption *= 1 - (((int)electricityGrid.Frequency - 50) / 60.0);
        powerConsumption /= 1000;

        return TordalioMath.Polynomial([currentCoefficients.C1, currentCoefficients.C2, currentCoefficients.C3, currentCoefficients.C4, currentCoefficients.C5], powerConsumption) * (electricityGrid.CurrentFactor);
    }
}
