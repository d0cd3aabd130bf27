/*
 * Computes a capacity-regulation factor for a compressor at a regulation position on a 0–100
 * scale, using piecewise-linear interpolation between fixed anchor points. The public entry point
 * handles the trivial cases first, then picks one private routine by cylinder count and by whether
 * the product's series marks it as a tandem. Anchor values at intermediate positions come from
 * PowerCRCoefficient entries matched by their CapacityRegulation value, each evaluated as a cubic
 * in the evaporating temperature converted from Kelvin to Celsius. The 50 tandem anchor is fixed
 * at 0.5 and the 100 anchor at 1, and most routines also derive a value at position 0 from the
 * specific power consumption. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using static Domain.Utils.UnitConverter;
using Domain.Records;
using Domain.Models.BriroLixEntities.ProductCoefficients.RelationAware;

namespace Tordalio.Selection.Platform.Compressor;
public static class CapacityRegulationFactor
{
    /// <summary>
    /// Returns 1 when no coefficients are given or the position is exactly 0 or 100; otherwise it
    /// dispatches on product.NumberOfCylinders. Two-cylinder products are accepted only as tandems
    /// and eight-cylinder ones only as non-tandems, and any other cylinder count ends in an
    /// ArgumentException. Positions outside 0–100 are not rejected: the interpolating routines
    /// extend their first or last segment to them.
    /// </summary>
    public static double GetCapacityRegulationFactor(double specificPowerConsumption, OperatingPoint operatingPoint, double capacityRegulationPosition, Product product, IEnumerable<PowerCRCoefficient>? coefficients)
    {
        // This check runs before the cylinder switch, so a null coefficient set yields 1 even for
        // cylinder counts that would otherwise throw.
        if (coefficients is null)
            return 1;

        // Tandem status comes only from the series; the cylinder count then selects among the
        // routines.
        bool isTandem = product.Series == Series.ECoPlus;

        // The comparison is exact on doubles, so positions such as 99.9 or 0.1 go on to
        // interpolation instead.
        var noInterpolationNeeded = capacityRegulationPosition == 100 || capacityRegulationPosition == 0;
        if (noInterpolationNeeded)
        {
            return 1;
        }
        switch (product.NumberOfCylinders)
        {
            case 2:
                if (isTandem == true)
                {
                    return GetCRFactor2CylinderTandem(capacityRegulationPosition);
                }
                else
                {
                    throw new ArgumentException("Varistep only for tandem", nameof(isTandem));
                }
            case 4:
                if (isTandem == true)
                {
                    return GetCRFactor4CylinderTandem(specificPowerConsumption, operatingPoint.T0, coefficients, capacityRegulationPosition);
                }
                else
                {
                    return GetCRFactor4Cylinder(specificPowerConsumption, operatingPoint.T0, coefficients, capacityRegulationPosition);
                }
            case 6:
                if (isTandem == true)
                {
                    return GetCRFactor6CylinderTandem(specificPowerConsumption, operatingPoint.T0, coefficients, capacityRegulationPosition);
                }
                else
                {
                    return GetCRFactor6Cylinder(specificPowerConsumption, operatingPoint.T0, coefficients, capacityRegulationPosition);
                }
            case 8:
                if (isTandem == false)
                {
                    return GetCRFactor8Cylinder(operatingPoint.T0, coefficients, capacityRegulationPosition);
                }
                else
                {
                    throw new ArgumentException("Varistep only for single compressor", nameof(isTandem));
                }
        }
        // Reached for any cylinder count other than 2, 4, 6 or 8; the single-argument constructor
        // makes the parameter name the exception message.
        throw new ArgumentException(nameof(isTandem));
    }

    /// <summary>
    /// Only position 50 has a defined value (0.5). Positions 0 and 100 are already answered with 1
    /// by the caller, so every other position, for example 75, yields 0. The coefficients are not
    /// consulted.
    /// </summary>
    private static double GetCRFactor2CylinderTandem(double capacityRegulationPosition)
    {
        if (capacityRegulationPosition == 50)
        {
            return 0.5;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Interpolates linearly through (0, minimum), (25, P25), (50, 0.5), (75, P75) and (100, 1),
    /// where P25 and P75 are the cubics of the entries with CapacityRegulation 25 and 75. First
    /// throws InvalidOperationException if the needed entry is absent, and takes the earliest match
    /// if there are several.
    /// </summary>
    private static double GetCRFactor4CylinderTandem(double specificPowerConsumption, double t0, IEnumerable<PowerCRCoefficient> coefficients, double capacityRegulationPosition)
    {
        // Scales the specific power consumption by 0.001/3600; for example, 360000 becomes 0.1. A
        // zero input gives zero here, which makes the derived minimum infinite.
        var sepConverted = specificPowerConsumption * 0.001 / 3600;
        // The coefficient cubics are evaluated in Celsius, so T0 must arrive in Kelvin.
        var t0Celsius = KelvinToCelsius(t0);

        if (capacityRegulationPosition <= 25)
        {
            var specificElectricPowerInputAt25p_TandemRef = coefficients.First(c => c.CapacityRegulation == 25);

            // Horner form of C1 + C2·t + C3·t² + C4·t³, with t the Celsius temperature; the same
            // expression recurs for every anchor below.
            var specificElectricPowerInputAt25p_Tandem = specificElectricPowerInputAt25p_TandemRef.C1 + t0Celsius * (specificElectricPowerInputAt25p_TandemRef.C2 + t0Celsius * (specificElectricPowerInputAt25p_TandemRef.C3 + t0Celsius * specificElectricPowerInputAt25p_TandemRef.C4));

            // Value at position 0; with sepConverted 0.1 it is 0.03 / 0.1 = 0.3.
            var specificElectricPowerInputMin_TandemSinglePhase = 0.03 / sepConverted;

            // Line from the minimum at 0 to P25 at 25. With minimum 0.3, P25 = 0.4 and position
            // 10, the result is 10 × 0.1 / 25 + 0.3 = 0.34.
            return capacityRegulationPosition * (specificElectricPowerInputAt25p_Tandem - specificElectricPowerInputMin_TandemSinglePhase) / 25 + specificElectricPowerInputMin_TandemSinglePhase;
        }
        else if (capacityRegulationPosition <= 50)
        {
            var specificElectricPowerInputAt25p_TandemRef = coefficients.First(c => c.CapacityRegulation == 25);

            var specificElectricPowerInputAt25p_Tandem = specificElectricPowerInputAt25p_TandemRef.C1 + t0Celsius * (specificElectricPowerInputAt25p_TandemRef.C2 + t0Celsius * (specificElectricPowerInputAt25p_TandemRef.C3 + t0Celsius * specificElectricPowerInputAt25p_TandemRef.C4));

            // Between 25 and 50 the upper anchor is the fixed 0.5, so only the 25 entry is read.
            return ((capacityRegulationPosition - 25) * (0.5 - specificElectricPowerInputAt25p_Tandem)) / 25 + specificElectricPowerInputAt25p_Tandem;
        }
        else if (capacityRegulationPosition <= 75)
        {
            var specificElectricPowerInputAt75p_TandemRef = coefficients.First(c => c.CapacityRegulation == 75);

            var specificElectricPowerInputAt75p_Tandem = specificElectricPowerInputAt75p_TandemRef.C1 + t0Celsius * (specificElectricPowerInputAt75p_TandemRef.C2 + t0Celsius * (specificElectricPowerInputAt75p_TandemRef.C3 + t0Celsius * specificElectricPowerInputAt75p_TandemRef.C4));

            // Between 50 and 75 the lower anchor is the fixed 0.5. With P75 = 0.8 and position 60,
            // the result is 10 × 0.3 / 25 + 0.5 = 0.62.
            return (capacityRegulationPosition - 50) * (specificElectricPowerInputAt75p_Tandem - 0.5) / 25 + 0.5;
        }
        else
        {
            var specificElectricPowerInputAt75p_TandemRef = coefficients.First(c => c.CapacityRegulation == 75);

            var specificElectricPowerInputAt75p_Tandem = specificElectricPowerInputAt75p_TandemRef.C1 + t0Celsius * (specificElectricPowerInputAt75p_TandemRef.C2 + t0Celsius * (specificElectricPowerInputAt75p_TandemRef.C3 + t0Celsius * specificElectricPowerInputAt75p_TandemRef.C4));

            // Ends at 1 for position 100, which matches the value the caller returns for exactly
            // 100; positions above 100 continue along the same line.
            return (capacityRegulationPosition - 75) * (1 - specificElectricPowerInputAt75p_Tandem) / 25 + specificElectricPowerInputAt75p_Tandem;
        }
    }

    /// <summary>
    /// Non-tandem four-cylinder routine with a single coefficient anchor at 50, so no entries for
    /// 25 or 75 are needed.
    /// </summary>
    private static double GetCRFactor4Cylinder(double specificPowerConsumption, double t0, IEnumerable<PowerCRCoefficient> coefficients, double capacityRegulationPosition)
    {
        var sepConverted = specificPowerConsumption * 0.001 / 3600;
        var t0Celsius = KelvinToCelsius(t0);

        // Looked up before branching because both segments use the 50 anchor.
        var specificElectricPowerInputAt50p_SingleRef = coefficients.First(c => c.CapacityRegulation == 50);
        var specificElectricPowerInputAt50p_Single = specificElectricPowerInputAt50p_SingleRef.C1 + t0Celsius * (specificElectricPowerInputAt50p_SingleRef.C2 + t0Celsius * (specificElectricPowerInputAt50p_SingleRef.C3 + t0Celsius * specificElectricPowerInputAt50p_SingleRef.C4));

        if (capacityRegulationPosition < 50)
        {
            // The slope makes the line meet P50 at 50: 50 × (P50/50 − 0.0006/sepConverted) +
            // 0.03/sepConverted = P50, since 50 × 0.0006 = 0.03. At position 0 it gives
            // 0.03/sepConverted, the same minimum form the tandem routines use.
            var tempMin1 = specificElectricPowerInputAt50p_Single / 50 - 0.0006 / sepConverted;
            var tempMin2 = 0.03 / sepConverted;

            return capacityRegulationPosition * tempMin1 + tempMin2;
        }
        else
        {
            // Position 50 itself lands here and returns P50, the same value the lower branch
            // reaches; from there the line rises to 1 at 100. With P50 = 0.6 and position 75, the
            // result is 25 × 0.4 / 50 + 0.6 = 0.8.
            return (capacityRegulationPosition - 50) * (1 - specificElectricPowerInputAt50p_Single) / 50 + specificElectricPowerInputAt50p_Single;
        }
    }

    /// <summary>
    /// Six-cylinder tandem interpolation through (0, minimum), (17, P17), (33, P33), (50, 0.5),
    /// (66, P66), (83, P83) and (100, 1), reading the entries for 17, 33, 66 and 83 as each segment
    /// needs them. A boundary position belongs to the lower segment, whose end value equals the
    /// next segment's start, so the curve stays continuous.
    /// </summary>
    private static double GetCRFactor6CylinderTandem(double specificPowerConsumption, double t0, IEnumerable<PowerCRCoefficient> coefficients, double capacityRegulationPosition)
    {
        var sepConverted = specificPowerConsumption * 0.001 / 3600;
        var t0Celsius = KelvinToCelsius(t0);

        if (capacityRegulationPosition <= 17)
        {
            var specificElectricPowerInputAt17p_TandemRef = coefficients.First(c => c.CapacityRegulation == 17); ;
            var specificElectricPowerInputAt17p_Tandem = specificElectricPowerInputAt17p_TandemRef.C1 + t0Celsius * (specificElectricPowerInputAt17p_TandemRef.C2 + t0Celsius * (specificElectricPowerInputAt17p_TandemRef.C3 + t0Celsius * specificElectricPowerInputAt17p_TandemRef.C4));

            var specificElectricPowerInputMin_TandemSinglePhase = 0.03 / sepConverted;

            // Divides by 17 because this segment spans positions 0 to 17.
            return capacityRegulationPosition * (specificElectricPowerInputAt17p_Tandem - specificElectricPowerInputMin_TandemSinglePhase) / 17 + specificElectricPowerInputMin_TandemSinglePhase;
        }
        else if (capacityRegulationPosition <= 33)
        {
            var specificElectricPowerInputAt33p_TandemRef = coefficients.First(c => c.CapacityRegulation == 33);
            var specificElectricPowerInputAt33p_Tandem = specificElectricPowerInputAt33p_TandemRef.C1 + t0Celsius * (specificElectricPowerInputAt33p_TandemRef.C2 + t0Celsius * (specificElectricPowerInputAt33p_TandemRef.C3 + t0Celsius * specificElectricPowerInputAt33p_TandemRef.C4));

            var specificElectricPowerInputAt17p_TandemRef = coefficients.First(c => c.CapacityRegulation == 17);
            var specificElectricPowerInputAt17p_Tandem = specificElectricPowerInputAt17p_TandemRef.C1 + t0Celsius * (specificElectricPowerInputAt17p_TandemRef.C2 + t0Celsius * (specificElectricPowerInputAt17p_TandemRef.C3 + t0Celsius * specificElectricPowerInputAt17p_TandemRef.C4));

            // Both ends of this segment come from coefficients, so two entries are read; the
            // divisor is 33 − 17 = 16.
            return ((capacityRegulationPosition - 17) * (specificElectricPowerInputAt33p_Tandem - specificElectricPowerInputAt17p_Tandem)) / (33 - 17) + specificElectricPowerInputAt17p_Tandem;
        }
        else if (capacityRegulationPosition <= 50)
        {
            var specificElectricPowerInputAt33p_TandemRef = coefficients.First(c => c.CapacityRegulation == 33);
            var specificElectricPowerInputAt33p_Tandem = specificElectricPowerInputAt33p_TandemRef.C1 + t0Celsius * (specificElectricPowerInputAt33p_TandemRef.C2 + t0Celsius * (specificElectricPowerInputAt33p_TandemRef.C3 + t0Celsius * specificElectricPowerInputAt33p_TandemRef.C4));

            // Rises from P33 to the fixed 0.5 at 50 over 17 positions.
            return (capacityRegulationPosition - 33) * (0.5 - specificElectricPowerInputAt33p_Tandem) / (50 - 33) + specificElectricPowerInputAt33p_Tandem;
        }
        else if (capacityRegulationPosition <= 66)
        {
            var specificElectricPowerInputAt66p_TandemRef = coefficients.First(c => c.CapacityRegulation == 66);
            var specificElectricPowerInputAt66p_Tandem = specificElectricPowerInputAt66p_TandemRef.C1 + t0Celsius * (specificElectricPowerInputAt66p_TandemRef.C2 + t0Celsius * (specificElectricPowerInputAt66p_TandemRef.C3 + t0Celsius * specificElectricPowerInputAt66p_TandemRef.C4));


            // Starts from the fixed 0.5. With P66 = 0.7 and position 58, the result is 8 × 0.2 /
            // 16 + 0.5 = 0.6.
            return (capacityRegulationPosition - 50) * (specificElectricPowerInputAt66p_Tandem - 0.5) / (66 - 50) + 0.5;
        }
        else if (capacityRegulationPosition <= 83)
        {
            var specificElectricPowerInputAt83p_TandemRef = coefficients.First(c => c.CapacityRegulation == 83);
            var specificElectricPowerInputAt83p_Tandem = specificElectricPowerInputAt83p_TandemRef.C1 + t0Celsius * (specificElectricPowerInputAt83p_TandemRef.C2 + t0Celsius * (specificElectricPowerInputAt83p_TandemRef.C3 + t0Celsius * specificElectricPowerInputAt83p_TandemRef.C4));

            var specificElectricPowerInputAt66p_TandemRef = coefficients.First(c => c.CapacityRegulation == 66);
            var specificElectricPowerInputAt66p_Tandem = specificElectricPowerInputAt66p_TandemRef.C1 + t0Celsius * (specificElectricPowerInputAt66p_TandemRef.C2 + t0Celsius * (specificElectricPowerInputAt66p_TandemRef.C3 + t0Celsius * specificElectricPowerInputAt66p_TandemRef.C4));

            return (capacityRegulationPosition - 66) * (specificElectricPowerInputAt83p_Tandem - specificElectricPowerInputAt66p_Tandem) / (83 - 66) + specificElectricPowerInputAt66p_Tandem;
        }
        else
        {
            var specificElectricPowerInputAt83p_TandemRef = coefficients.First(c => c.CapacityRegulation == 83);
            var specificElectricPowerInputAt83p_Tandem = specificElectricPowerInputAt83p_TandemRef.C1 + t0Celsius * (specificElectricPowerInputAt83p_TandemRef.C2 + t0Celsius * (specificElectricPowerInputAt83p_TandemRef.C3 + t0Celsius * specificElectricPowerInputAt83p_TandemRef.C4));

            // The final segment spans 17 positions, from P83 up to 1 at 100.
            return (capacityRegulationPosition - 83) * (1 - specificElectricPowerInputAt83p_Tandem) / (100 - 83) + specificElectricPowerInputAt83p_Tandem;
        }
    }

    /// <summary>
    /// Non-tandem six-cylinder interpolation through (0, minimum), (33, P33), (66, P66) and (100,
    /// 1). Unlike the tandem routines, the first test is strict, so position 33 is served by the
    /// middle segment, which also returns P33 there.
    /// </summary>
    private static double GetCRFactor6Cylinder(double specificPowerConsumption, double t0, IEnumerable<PowerCRCoefficient> coefficients, double capacityRegulationPosition)
    {
        double sepConverted = specificPowerConsumption * 0.001 / 3600;
        double t0Celsius = KelvinToCelsius(t0);

        if (capacityRegulationPosition < 33)
        {
            var specificElectricPowerInputAt33p_SingleRef = coefficients.First(c => c.CapacityRegulation == 33);
            var specificElectricPowerInputAt33p_Single = specificElectricPowerInputAt33p_SingleRef.C1 + t0Celsius * (specificElectricPowerInputAt33p_SingleRef.C2 + t0Celsius * (specificElectricPowerInputAt33p_SingleRef.C3 + t0Celsius * specificElectricPowerInputAt33p_SingleRef.C4));

            // Uses the same minimum form, 0.03 / sepConverted, as the other routines that take the
            // specific power consumption.
            var specificElectricPowerInputMin_Single = 0.03 / sepConverted;

            return capacityRegulationPosition * (specificElectricPowerInputAt33p_Single - specificElectricPowerInputMin_Single) / 33 + specificElectricPowerInputMin_Single;
        }
        else if (capacityRegulationPosition <= 66)
        {
            var specificElectricPowerInputAt66p_SingleRef = coefficients.First(c => c.CapacityRegulation == 66);
            var specificElectricPowerInputAt66p_Single = specificElectricPowerInputAt66p_SingleRef.C1 + t0Celsius * (specificElectricPowerInputAt66p_SingleRef.C2 + t0Celsius * (specificElectricPowerInputAt66p_SingleRef.C3 + t0Celsius * specificElectricPowerInputAt66p_SingleRef.C4));

            var specificElectricPowerInputAt33p_SingleRef = coefficients.First(c => c.CapacityRegulation == 33);
            var specificElectricPowerInputAt33p_Single = specificElectricPowerInputAt33p_SingleRef.C1 + t0Celsius * (specificElectricPowerInputAt33p_SingleRef.C2 + t0Celsius * (specificElectricPowerInputAt33p_SingleRef.C3 + t0Celsius * specificElectricPowerInputAt33p_SingleRef.C4));

            // The segment width 66 − 33 = 33 is written as a constant. With P33 = 0.4, P66 = 0.7
            // and position 44, the result is 11 × 0.3 / 33 + 0.4 = 0.5.
            return (capacityRegulationPosition - 33) * (specificElectricPowerInputAt66p_Single - specificElectricPowerInputAt33p_Single) / 33 + specificElectricPowerInputAt33p_Single;
        }
        else
        {
            var specificElectricPowerInputAt66p_SingleRef = coefficients.First(c => c.CapacityRegulation == 66);
            var specificElectricPowerInputAt66p_Single = specificElectricPowerInputAt66p_SingleRef.C1 + t0Celsius * (specificElectricPowerInputAt66p_SingleRef.C2 + t0Celsius * (specificElectricPowerInputAt66p_SingleRef.C3 + t0Celsius * specificElectricPowerInputAt66p_SingleRef.C4));

            // The last segment spans 34 positions, up to 1 at 100.
            return (capacityRegulationPosition - 66) * (1 - specificElectricPowerInputAt66p_Single) / (100 - 66) + specificElectricPowerInputAt66p_Single;
        }
    }
    /// <summary>
    /// Eight-cylinder routine that ignores the specific power consumption and has no minimum value.
    /// At or below 75 it uses the line through (50, P50) and (75, P75); above 75 it uses the line
    /// from P75 to 1 at 100.
    /// </summary>
    private static double GetCRFactor8Cylinder(double t0, IEnumerable<PowerCRCoefficient> coefficients, double capacityRegulationPosition)
    {
        double t0Celsius = KelvinToCelsius(t0);

        if (capacityRegulationPosition <= 75)
        {
            var specificElectricPowerInputAt75p_SingleRef = coefficients.First(c => c.CapacityRegulation == 75);
            var specificElectricPowerInputAt75p_Single = specificElectricPowerInputAt75p_SingleRef.C1 + t0Celsius * (specificElectricPowerInputAt75p_SingleRef.C2 + t0Celsius * (specificElectricPowerInputAt75p_SingleRef.C3 + t0Celsius * specificElectricPowerInputAt75p_SingleRef.C4));

            var specificElectricPowerInputAt50p_SingleRef = coefficients.First(c => c.CapacityRegulation == 50);
            var specificElectricPowerInputAt50p_Single = specificElectricPowerInputAt50p_SingleRef.C1 + t0Celsius * (specificElectricPowerInputAt50p_SingleRef.C2 + t0Celsius * (specificElectricPowerInputAt50p_SingleRef.C3 + t0Celsius * specificElectricPowerInputAt50p_SingleRef.C4));

            // Below 50 this line is extrapolated, not bounded. With P50 = 0.5 and P75 = 0.7,
            // position 25 gives −25 × 0.2 / 25 + 0.5 = 0.3.
            return (capacityRegulationPosition - 50) * (specificElectricPowerInputAt75p_Single - specificElectricPowerInputAt50p_Single) / 25 + specificElectricPowerInputAt50p_Single;
        }
        else
        {
            var specificElectricPowerInputAt75p_SingleRef = coefficients.First(c => c.CapacityRegulation == 75);
            var specificElectricPowerInputAt75p_Single = specificElectricPowerInputAt75p_SingleRef.C1 + t0Celsius * (specificElectricPowerInputAt75p_SingleRef.C2 + t0Celsius * (specificElectricPowerInputAt75p_SingleRef.C3 + t0Celsius * specificElectricPowerInputAt75p_SingleRef.C4));

            // At position 100 this gives 1, matching the caller's early return.
            return (capacityRegulationPosition - 75) * (1 - specificElectricPowerInputAt75p_Single) / 25 + specificElectricPowerInputAt75p_Single;
        }
    }
}
