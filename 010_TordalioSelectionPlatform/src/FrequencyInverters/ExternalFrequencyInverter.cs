/*
 * Computes the current an externally driven asynchronous motor draws at a target power, using a
 * per-phase equivalent circuit. GetCurrentConsumption builds the circuit impedances from the motor
 * coefficients and the inverter frequency. It then searches for the slip at which the circuit's
 * computed power matches the target, first with secant steps and, if those end too far off, with
 * bisection. CalculateCircuitDiagram evaluates the circuit for each trial slip in both searches.
 * The current found is finally checked against the compressor's current limit.
 */
using System.Numerics;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Results;
using Tordalio.Selection.Platform.Utils;
using Domain.Exceptions;
using Domain.Models.SharedEntities;
using Domain.Models;

namespace Tordalio.Selection.Platform.FrequencyInverters;

public static class ExternalFrequencyInverter
{
    /// <summary>
    /// Absolute tolerance on the power residual (computed power minus target); both searches stop
    /// as soon as the residual is within it.
    /// </summary>
    private const double MAX_CURRENT_ERROR_PERCENTAGE = 0.0001;
    /// <summary>
    /// Looser bound applied once the iteration limit is reached: as an absolute residual in the
    /// secant fallback test, but as a fraction of the target power (0.1 × target) in bisection.
    /// </summary>
    private const double MAX_CURRENT_ERROR_PERCENTAGE_GUESS = 0.1;

    public static Result<double> GetCurrentConsumption(string refrigerantCode, FrequencyInverterConfig frequencyInverter, CompressorData compressor, string productName, double powerConsumption, AsyncMotorWithInverterData asyncMotorCoefficient, ElectricityGrid electricityGrid)
    {
        if (asyncMotorCoefficient is null)
        {
            // Without motor coefficients no circuit can be built, so 1 is returned as the current.
            return 1;
        }

        var complexNumber = new AsyncMotorWithInverter
        {
            Voltage = GetVoltageAppliedToMotor(frequencyInverter, electricityGrid),
            PowerConsumption = powerConsumption * 0.001,
            Stator = new Complex(asyncMotorCoefficient.Rs, CalcReactance(asyncMotorCoefficient.Ls, frequencyInverter.Frequency)),
            AirGap = new Complex(0, CalcReactance(asyncMotorCoefficient.Lag, frequencyInverter.Frequency)),
            FerritCore = new Complex(CalcReactance(asyncMotorCoefficient.Rfe, frequencyInverter.Frequency), 0),

            RotorReactance = CalcReactance(asyncMotorCoefficient.Lr, frequencyInverter.Frequency)
        };

        // Fm and Ffmm combine FerritCore and AirGap in parallel as R·jX / (R + jX); the rotor
        // branch is later placed in parallel with this combination.
        complexNumber.Fm = new Complex(0, complexNumber.FerritCore.Real * complexNumber.AirGap.Imaginary);
        complexNumber.Ffmm = complexNumber.Fm / (complexNumber.FerritCore + complexNumber.AirGap);

        // Rr is passed separately because the rotor resistance term is divided by each trial slip.
        var result = GetCurrentBySlipToGainTargetPower(complexNumber, asyncMotorCoefficient.Rr);
        if (result.IsFailure)
        {
            return result.Error;
        }

        // Only a successful search reaches the limit check; exceeding the limit turns the result
        // into MaxCurrentExceededInFiError.
        if (CompressorCurrentUtility.IsMaxCurrentExceeded(refrigerantCode, productName, compressor, electricityGrid, result.Value))
        {
            return new MaxCurrentExceededInFiError();
        }

        return result;
    }

    public static double GetVoltageAppliedToMotor(FrequencyInverterConfig frequencyInverter, ElectricityGrid electricityGrid)
    {
        // At or below grid frequency the voltage scales linearly with frequency; above it, the
        // voltage stays at grid voltage. Example: a 400 V, 50 Hz grid with a 35 Hz inverter gives
        // 400 / 50 × 35 = 280 V, while 60 Hz stays at 400 V.
        return frequencyInverter.Frequency <= (int)electricityGrid.Frequency ? (double)electricityGrid.Voltage / (int)electricityGrid.Frequency * frequencyInverter.Frequency : electricityGrid.Voltage;
    }

    private static double CalcReactance(double inductivity, double frequency)
    {
        // Reactance 2πfL; for example, 0.01 at 50 Hz gives about 3.14.
        return inductivity * 2 * Math.PI * frequency;
    }

    private static Result<double> GetCurrentBySlipToGainTargetPower(AsyncMotorWithInverter externalMotorInverter, double rr)
    {
        // reinsertNeeded marks the secant result as unusable, so the bracketed bisection runs from
        // scratch instead.
        var (current, reinsertNeeded) = IterationPerSecant(externalMotorInverter, rr);

        return reinsertNeeded ? IterationPerBisection(externalMotorInverter, rr) : current;
    }

    private static (double current, bool reinsertNeeded) IterationPerSecant(AsyncMotorWithInverter externalMotorInverter, double rr)
    {
        // The two starting slips give the first secant line; each residual is computed power minus
        // target.
        List<double> standardSlips = [0.000001, 0.02];
        double actualPower;

        double slipOld = standardSlips[0];
        (double current, actualPower) = CalculateCircuitDiagram(slipOld, externalMotorInverter, rr);
        double powerConsumptionOld = actualPower - externalMotorInverter.PowerConsumption;

        double slip = standardSlips[1];
        (current, actualPower) = CalculateCircuitDiagram(slip, externalMotorInverter, rr);
        double powerConsumption = actualPower - externalMotorInverter.PowerConsumption;

        const int NUMBER_OF_ITERATION = 12;
        // index runs from 0 to 12, so at most 13 secant steps follow the two starting evaluations.
        for (int index = 0; index <= NUMBER_OF_ITERATION; index++)
        {
            // Calculate next (current) slip value
            double slipLast = slip - ((slip - slipOld) / (powerConsumption - powerConsumptionOld)) * powerConsumption;
            slipOld = slip;
            slip = slipLast;
            powerConsumptionOld = powerConsumption;

            (current, actualPower) = CalculateCircuitDiagram(slip, externalMotorInverter, rr);
            powerConsumption = actualPower - externalMotorInverter.PowerConsumption;

            // is next level 'found' ... abort loop
            if (Math.Abs(powerConsumption) <= MAX_CURRENT_ERROR_PERCENTAGE)
            {
                return (current, false);
            }
        }

        // After the last step, a residual of 0.1 or more, or an infinite or NaN one, hands over to
        // bisection; a smaller leftover residual is accepted as it is.
        if (Math.Abs(powerConsumption) >= MAX_CURRENT_ERROR_PERCENTAGE_GUESS || double.IsInfinity(powerConsumption) || double.IsNaN(powerConsumption))
        {
            return (current, true);
        }

        return (current, false);
    }

    private static Result<double> IterationPerBisection(AsyncMotorWithInverter externalMotorInverter, double rr)
    {
        var (current, _) = CalculateCircuitDiagram(0.000001, externalMotorInverter, rr);
        double computer = 0, functionOfSlip;
        // slip and slipfractionmax bracket the search (about 0 to 0.02); each halving keeps the
        // half in which the power residual changes sign.
        double slip = 0.000001, slipfractionmax = slip + 0.02;
        // The first trial slip is the bracket midpoint, about 0.01.
        double computerLast = (slip + slipfractionmax) / 2.0;

        const int iterationMax = 12;
        for (int iIteration = 0; iIteration <= iterationMax; iIteration++)
        {
            (current, functionOfSlip) = CalculateCircuitDiagram(computerLast, externalMotorInverter, rr);

            computer = functionOfSlip - externalMotorInverter.PowerConsumption;

            // is next level 'found' ... abort loop
            if (Math.Abs(computer) <= MAX_CURRENT_ERROR_PERCENTAGE)
            {
                return current;
            }

            // A negative residual means too little power, so the lower bound moves up; this relies
            // on power rising with slip inside the bracket.
            if (computer < 0)
            {
                slip = computerLast;
            }
            else
            {
                slipfractionmax = computerLast;
            }

            computerLast = (slip + slipfractionmax) / 2.0;
        }

        // Unlike the secant fallback, this final tolerance is relative: with a target of 5, the
        // residual must stay below 0.5.
        if (Math.Abs(computer) >= (externalMotorInverter.PowerConsumption * MAX_CURRENT_ERROR_PERCENTAGE_GUESS))
        {
            return new IterationRangeExceededError();
        }

        return current;
    }

    /// <summary>
    /// The rotor branch rr/slip + j·RotorReactance is placed in parallel with Ffmm and added to
    /// Stator. cos(atan(X/R)) gives the power factor, the phase current is (V/√3)/|Z|, and power is
    /// 3·(V/√3)·I·cosφ/1000. A tiny slip makes rr/slip huge, so little current flows through the
    /// rotor branch and power is low; a larger slip raises it.
    /// </summary>
    private static (double current, double actualPower) CalculateCircuitDiagram(double slip, AsyncMotorWithInverter externalMotorInverter, double rr)
    {
        var effectiveInhibitor = new Complex(rr / slip, externalMotorInverter.RotorReactance);
        var complexImpedance = externalMotorInverter.Stator + ((externalMotorInverter.Ffmm * effectiveInhibitor) / (externalMotorInverter.Ffmm + effectiveInhibitor));

        double angle = Math.Cos(Math.Atan(complexImpedance.Imaginary / complexImpedance.Real));
        double current = externalMotorInverter.Voltage / Math.Sqrt(3) / Complex.Abs(complexImpedance);
        double powerConsumption = ((externalMotorInverter.Voltage / Math.Sqrt(3) * current * angle) * 0.003);

        return (current, powerConsumption);
    }
}
