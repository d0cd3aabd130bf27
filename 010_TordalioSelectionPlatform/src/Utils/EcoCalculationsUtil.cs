using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.FluidData.RefrigerantPoint;
using Domain.Utils;
using MathNet.Numerics.RootFinding;

namespace Tordalio.Selection.Platform.Utils;

/// <summary>
/// Stateless helpers for the ECO (economizer) expansion-valve and supplementary-compressor
/// calculations.
/// </summary>
public static class EcoCalculationsUtil
{
    /// <summary>
    /// Pressure drop coefficient over the ECO expansion-valve nozzle as a polynomial in the
    /// pressure ratio (chamber pressure to ECO inlet pressure).
    ///
    /// <para>When <paramref name="clamp"/> is true, the pressure ratio is clamped to [0.15, 0.95]
    /// before evaluating the polynomial.</para>
    /// </summary>
    public static double CalcExpansionLossCoef(
        double chamberPressure,
        double ecoInletPressure,
        double[] coefficients,
        bool clamp = true)
    {
        // Zero ecoInletPressure gives an infinite or NaN ratio; with clamping on, infinity is
        // clamped to 0.95, but NaN passes through Math.Clamp unchanged.
        double ratio = chamberPressure / ecoInletPressure;

        if (clamp)
        {
            // Clamping keeps the polynomial inside [0.15, 0.95]; for example, a ratio of 0.05 is
            // evaluated as 0.15.
            ratio = System.Math.Clamp(ratio, 0.15, 0.95);
        }

        return TordalioMath.Polynomial(coefficients, ratio);
    }

    /// <summary>
    /// Maximum number of iterations allowed by the nozzle-outlet bisection root finder.
    /// </summary>
    public const int MaxIterations = 1000;

    /// <summary>
    /// Calculates the ECO nozzle outlet state by bisecting on chamber pressure until the isentropic
    /// outlet temperature equals the temperature determined by the enthalpy-corrected
    /// (orifice-limited) outlet state. Uses a tolerance of 0.001 and at most
    /// <see cref="MaxIterations"/> iterations.
    ///
    /// <para>If bisection fails to converge (degenerate inputs), the outlet is calculated at the
    /// minimum expansion pressure as a safe fallback.</para>
    /// </summary>
    public static RefrigerantPoint CalcEcoBoreExpansion(
        IFluidData fluidData,
        IRefrigerantPoint nozzleInlet,
        double nozzleCrossSectionArea,
        double lossFactor)
    {
        const double tolerance = 1e-3;

        // The upper bound stays 1.0 below the inlet pressure, so the search never tests a chamber
        // at zero pressure drop.
        double upperBound = nozzleInlet.Pressure - 1.0;
        double lowerBound = GetMinExpansionPressure(fluidData, nozzleInlet);

        RefrigerantPoint nozzleOutlet = new(new VaporFluidFunctions(fluidData))
        {
            MassFlow = nozzleInlet.MassFlow,
        };

        double chamberPressure;
        try
        {
            // Bisection needs the objective to have opposite signs at the two bounds; if it does
            // not, or if it fails to converge, the catch below is taken.
            chamberPressure = MathNet.Numerics.RootFinding.Bisection.FindRoot(
                pressure => SolveTemperatureEqual(
                    fluidData,
                    nozzleInlet,
                    nozzleOutlet,
                    lossFactor,
                    nozzleCrossSectionArea,
                    pressure),
                lowerBound,
                upperBound,
                tolerance,
                MaxIterations);
        }
        catch (System.Exception)
        {
            // Fallback: outlet at minimum expansion pressure.
            chamberPressure = lowerBound;
        }

        // The final outlet keeps the inlet enthalpy (isenthalpic); the kinetic-energy correction
        // is only used to locate the pressure.
        nozzleOutlet.UpdateByPressureAndEnthalpy(chamberPressure, nozzleInlet.Enthalpy);

        return nozzleOutlet;
    }

    /// <summary>
    /// Bisection objective: computes both the isentropic outlet temperature and the
    /// enthalpy-corrected orifice-limited outlet temperature at the candidate chamber pressure;
    /// returns the corrected temperature minus the isentropic one. The root of this function is
    /// the chamber pressure at which the nozzle is at its physical limit.
    /// </summary>
    private static double SolveTemperatureEqual(
        IFluidData fluidData,
        IRefrigerantPoint nozzleInlet,
        IRefrigerantPoint nozzleOutlet,
        double lossFactor,
        double nozzleCrossSectionArea,
        double pressure)
    {
        // This call overwrites the shared nozzleOutlet state on every evaluation; the caller
        // resets it after the root is found.
        nozzleOutlet.UpdateByPressureAndEntropy(pressure, nozzleInlet.Entropy);
        double temperatureOutlet = nozzleOutlet.Temperature;

        // Velocity is m·v/(lossFactor·A), and the kinetic energy per unit mass is v²/2. A zero
        // lossFactor or area divides by zero.
        double kineticEnergy = System.Math.Pow(
            (nozzleInlet.MassFlow * nozzleOutlet.Volume) / (lossFactor * nozzleCrossSectionArea),
            2.0) / 2.0;
        double enthalpyAtT = nozzleInlet.Enthalpy - kineticEnergy;

        double saturationTemperatureAtPressure = fluidData.T_D_p(pressure);
        double saturatedLiquidEnthalpy = fluidData.h_D_T(saturationTemperatureAtPressure);

        double corrected;
        // When the kinetic-energy-reduced enthalpy falls at or below saturated liquid, the state
        // at that pressure is not queried; the saturation temperature is used instead.
        if (enthalpyAtT <= saturatedLiquidEnthalpy)
        {
            corrected = saturationTemperatureAtPressure;
        }
        else
        {
            nozzleOutlet.UpdateByPressureAndEnthalpy(pressure, enthalpyAtT);
            corrected = nozzleOutlet.Temperature;
        }

        return corrected - temperatureOutlet;
    }

    /// <summary>
    /// Minimum allowable chamber pressure for ECO expansion: the higher of 10 above the saturation
    /// pressure at the inlet entropy and 75 percent of the way from that saturation pressure to
    /// the critical flow pressure below inlet pressure.
    /// </summary>
    private static double GetMinExpansionPressure(IFluidData fluidData, IRefrigerantPoint nozzleInlet)
    {
        double criticalTemperature = fluidData.T_D_s(nozzleInlet.Entropy);
        double saturationPressure = fluidData.p_D_T(criticalTemperature);
        // This is the critical (choked) pressure p·(2/(κ+1))^(κ/(κ−1)). For example, κ = 1.3 gives
        // about 0.546·p.
        double pressureDifferenceToCritical = nozzleInlet.Pressure
            * System.Math.Pow(2.0 / (nozzleInlet.Kappa + 1.0), nozzleInlet.Kappa / (nozzleInlet.Kappa - 1.0));

        // Example: saturation pressure 100 and critical pressure 500 give max(110, 100 + 300) =
        // 400. The +10 floor applies when the critical pressure is close to the saturation
        // pressure.
        return System.Math.Max(
            saturationPressure + 10.0,
            saturationPressure + ((pressureDifferenceToCritical - saturationPressure) * 3.0 / 4.0));
    }

    /// <summary>
    /// Calculates the additional power the ECO compressor consumes to lift its refrigerant
    /// from ECO inlet pressure to the condensing pressure, as opposed to the main compressor's
    /// own compression work.
    /// </summary>
    public static double CalcPowerConsumptionToCompressEcoMassflow(
        double coefficientPowerConsumption,
        double geometricDisplacement,
        double inletPressure,
        double kappa,
        double massFlowRatio,
        double volumetricRatio,
        double volumetricRatioEco)
    {
        // Exponentiation happens before the surrounding products and divisions. The final /10.0 is
        // a fixed scale factor applied to the whole result.
        return coefficientPowerConsumption * geometricDisplacement * inletPressure / (1.0 + kappa) * massFlowRatio *
            (System.Math.Pow(volumetricRatio, kappa + 1.0) - System.Math.Pow(volumetricRatioEco, kappa + 1.0)) / 10.0;
    }

    /// <summary>
    /// Calculates the isentropic efficiency of the ECO compressor at the
    /// operating point.
    /// </summary>
    public static double CalcIsentropicEfficiency(
        double condensingPressure,
        double ecoPowerConsumption,
        double ecoVolume,
        double ecoMassFlow,
        double ecoPressure,
        double kappa)
    {
        // ecoPowerConsumption of zero, or kappa of exactly 1, gives a division by zero, so the
        // result becomes infinite or NaN.
        return ecoVolume * ecoMassFlow * ecoPressure * kappa / ecoPowerConsumption / (kappa - 1.0) *
            (System.Math.Pow(condensingPressure / ecoPressure, 1.0 - 1.0 / kappa) - 1.0);
    }

    /// <summary>
    /// Computes the isentropic outlet refrigerant point for the ECO compressor: pressure equal to
    /// the outlet pressure, entropy equal to the ECO inlet entropy (isentropic compression
    /// along a constant-entropy line).
    /// </summary>
    public static RefrigerantPoint GetEcoOutletIsentropic(
        IFluidData fluidData,
        double outletPressure,
        double ecoMassflow,
        double ecoEntropy)
    {
        RefrigerantPoint outlet = new(new VaporFluidFunctions(fluidData))
        {
            MassFlow = ecoMassflow,
        };

        outlet.UpdateByPressureAndEntropy(outletPressure, ecoEntropy);
        return outlet;
    }

    /// <summary>
    /// Computes the ECO compressor outlet refrigerant point with isentropic efficiency losses
    /// applied: <c>h_out = h_in + (h_out_isentropic - h_in) / etaIs</c>. This is the actual ECO
    /// discharge state, which is then mixed with the main compressor outlet.
    /// </summary>
    public static RefrigerantPoint CalcEcoOutletWithLosses(
        IFluidData fluidData,
        double ecoMassflow,
        double ecoEnthalpy,
        double ecoOutletIsentropicEnthalpy,
        double outletPressure,
        double etaEco)
    {
        RefrigerantPoint outlet = new(new VaporFluidFunctions(fluidData))
        {
            MassFlow = ecoMassflow,
        };

        // Example: inlet 400, isentropic outlet 440, eta 0.8 gives 400 + 40/0.8 = 450. An eta of
        // zero gives infinity.
        double enthalpyWithLosses = ecoEnthalpy + ((ecoOutletIsentropicEnthalpy - ecoEnthalpy) / etaEco);
        outlet.UpdateByPressureAndEnthalpy(outletPressure, enthalpyWithLosses);
        return outlet;
    }

    /// <summary>
    /// Updates the supplied outlet refrigerant point by its own pressure and the mass-flow-weighted
    /// average temperature of the main compressor outlet and the ECO compressor outlet. The
    /// temperatures are weighted by the mass flows of the main compressor inlet and the ECO inlet.
    /// </summary>
    public static void UpdateMixedOutletTemperature(
        IRefrigerantPoint baseCompressorInlet,
        IRefrigerantPoint baseCompressorOutlet,
        IRefrigerantPoint ecoInlet,
        IRefrigerantPoint ecoOutletWithLosses,
        IRefrigerantPoint outlet)
    {
        // The weights are the inlet mass flows, not the outlet flows. If both flows are zero, the
        // result is NaN.
        double totalMassFlow = baseCompressorInlet.MassFlow + ecoInlet.MassFlow;
        double weightedTemperature =
            (baseCompressorInlet.MassFlow * baseCompressorOutlet.Temperature
            + ecoInlet.MassFlow * ecoOutletWithLosses.Temperature) / totalMassFlow;

        // Only the temperature comes from mixing; the outlet keeps its previously set pressure.
        outlet.UpdateByTemperatureAndPressure(weightedTemperature, outlet.Pressure);
    }
}
