/*
 * Computes an economizer compressor's operating point from the wrapped base compressor and
 * per-product economizer geometry. After the base run, an economizer flow of zero or less just
 * copies the base values. Otherwise the economizer record matching the requested capacity
 * regulation supplies bore and muffler areas and volumetric ratios. A Brent root search finds the
 * eco port pressure at which expansion through the bores matches the intermediate chamber
 * pressure, with a separate single-bore path for the Ws4 series. Pre-compression power, current,
 * power factor and the mixed discharge state follow through EcoCalculationsUtil, written into the
 * shared Inlet, Outlet and EcoInlet points.
 */
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Results;
using Domain.Utils;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.FrequencyInverters;
using Tordalio.Selection.Platform.Utils;
using MathNet.Numerics.RootFinding;

namespace Tordalio.Selection.Platform.CS.Compressor;

/// <summary>
/// The primary constructor leaves Inlet, Outlet and EcoInlet null. Run and the root search
/// dereference them, so they must be set first.
/// </summary>
public class EcoCompressorCSH3_CSW(
    ProductRefrigerant productRefrigerant,
    CSCompressor baseCompressor,
    IFluidData fluidData)
    : IEcoCompressor<CompressorSystemInput, CompressorSystemOutput, CSCompressor>
{
    /// <summary>
    /// Fixed coefficient table passed unchanged to EcoCalculationsUtil.CalcExpansionLossCoef on
    /// each root-search evaluation. It is internal, so other code in the assembly can read it.
    /// </summary>
    internal static readonly double[] LossCoefficients =
    [
        -5.059066, 76.32393, -396.8713, 1049.943, -1493.5, 1085.938, -316.7538
    ];

    public ProductRefrigerant ProductRefrigerant { get; init; } = productRefrigerant;
    public CSCompressor BaseCompressor { get; init; } = baseCompressor;
    public IFluidData FluidData { get; init; } = fluidData;

    public double Frequency { get; set; }
    public double GeometricDisplacement { get; set; }
    public double PowerConsumption { get; set; }
    public double CurrentConsumption { get; set; }
    public double CosPhi { get; set; }
    public IRefrigerantPoint EcoInlet { get; set; }
    public IRefrigerantPoint Inlet { get; set; }
    public IRefrigerantPoint Outlet { get; set; }

    /// <summary>
    /// Takes ProductRefrigerant from the base compressor. The coefficients Run reads through
    /// BaseCompressor and the economizer data it reads through this object then come from the same
    /// instance.
    /// </summary>
    public EcoCompressorCSH3_CSW(CSCompressor baseCompressor, IFluidData fluidData,
        IRefrigerantPoint inlet, IRefrigerantPoint outlet, IRefrigerantPoint ecoInlet)
        : this(baseCompressor.ProductRefrigerant, baseCompressor, fluidData)
    {
        Inlet = inlet;
        Outlet = outlet;
        EcoInlet = ecoInlet;
    }

    /// <summary>
    /// Coefficients are read through BaseCompressor.ProductRefrigerant and throw when absent,
    /// before the base compressor runs. Economizer data is read later through this object's
    /// ProductRefrigerant.
    /// </summary>
    public async Task<Result> Run(CompressorSystemInput input)
    {
        // Get coefficients
        var coefficients = BaseCompressor.ProductRefrigerant.Coefficients ?? throw new NotImplementedException("Coefficients missing");

        ////////////////////////////////////////////////////////////////////////
        // PART 1: Calculate fresh refrigerant point at compressor inlet
        ////////////////////////////////////////////////////////////////////////

        // Compressor without ECO
        var compressorResult = await BaseCompressor.Run(input);
        // A base failure is passed through before any property here is written.
        if (compressorResult.IsFailure)
        {
            return compressorResult.Error;
        }

        Frequency = BaseCompressor.Frequency;
        GeometricDisplacement = BaseCompressor.GeometricDisplacement;

        // Economizer off
        if (EcoInlet.MassFlow <= 0)
        {
            // With the economizer off, base mass flows and electrical values are copied, and the
            // outlet is rebuilt from the base discharge temperature and pressure. Inlet receives
            // only the mass flow.
            Outlet.MassFlow = BaseCompressor.Outlet.MassFlow;
            Inlet.MassFlow = BaseCompressor.Inlet.MassFlow;
            PowerConsumption = BaseCompressor.PowerConsumption;
            CurrentConsumption = BaseCompressor.CurrentConsumption;
            CosPhi = BaseCompressor.CosPhi;

            Outlet.UpdateByTemperatureAndPressure(BaseCompressor.Outlet.Temperature, BaseCompressor.Outlet.Pressure);
            return Result.Success();
        }

        // Get economizer data
        var economizerData = ProductRefrigerant.Product.EconomizerData
            ?.OfType<StandardEconomizerData>()
            .FirstOrDefault(ed => ed.CR == input.CompressorData.CapacityRegulation);

        // The first StandardEconomizerData whose CR equals the requested capacity regulation is
        // used. A missing list or no match gives an UnhandledError, after Frequency and
        // GeometricDisplacement are already set.
        if (economizerData is null)
            return new UnhandledError($"No economizer data found for Product: {ProductRefrigerant.Product.ProductName} and CR: {input.CompressorData.CapacityRegulation}");

        // Materials for economizer
        var volumetricRatioEco = economizerData.EcoVolumetricRatio;
        // Eco flow area is the bore count times one bore's circle area. The muffler area is used
        // only by non-Ws4 series in the root search.
        var crossSectionAreaMuffler = TordalioMath.CircleCrossSectionArea(economizerData.MufflerDiameter);
        var crossSectionAreaEco = economizerData.EcoBoreCount * TordalioMath.CircleCrossSectionArea(economizerData.EcoBoreDiameter);

        ////////////////////////////////////////////////////////////////////////
        // PART 2: Calculate internal pressure at ECO inlet
        ////////////////////////////////////////////////////////////////////////

        Outlet.MassFlow = BaseCompressor.Outlet.MassFlow + EcoInlet.MassFlow;
        // Mass flows are fixed before the root search because each evaluation reads the
        // eco-to-inlet flow ratio. Outlet flow is base flow plus injected flow, with no backflow
        // term.
        Inlet.MassFlow = BaseCompressor.Inlet.MassFlow;

        // Calculate internal pressure (ECO pressure) at economizer inlet port
        var pressureResult = SolveEcoPressureIteration(volumetricRatioEco, crossSectionAreaMuffler, crossSectionAreaEco);
        // On failure, EcoInlet holds whatever state the last evaluation gave it.
        if (pressureResult.IsFailure)
        {
            return pressureResult.Error;
        }

        ////////////////////////////////////////////////////////////////////////
        // PART 3: Calculate Pressures, Mass, Volume at ECO outlet
        ////////////////////////////////////////////////////////////////////////

        var pressureRatio = (input.SystemConditions.HighPressure / input.SystemConditions.LowPressure);
        // Ws4 uses the record's fixed internal ratio. Other series use pressure ratio^(1/kappa),
        // clamped to the record's min and max when both exist, and otherwise the fixed ratio. For
        // example, pressure ratio 8 with kappa 1.5 gives 8^(2/3) = 4 before clamping.
        var internalVolumetricRatio = GetVolumetricRatio(economizerData, pressureRatio, Inlet.Kappa);

        // Adiabatic exponent of compressor in no-eco operation mode
        var adiabaticExponent = ProductRefrigerant.Product.Series == Series.Ws4 ? EcoInlet.Kappa : Inlet.Kappa;

        // Calculate isentropic eco outlet point based on compressor outlet pressure
        var ecoOutletIsentropic = EcoCalculationsUtil.GetEcoOutletIsentropic(
            FluidData, Outlet.Pressure, EcoInlet.MassFlow, EcoInlet.Entropy);

        // Power consumption of pre-compression at ECO inlet massflow
        var powerConsumptionToCompressEcoMassflow = EcoCalculationsUtil.CalcPowerConsumptionToCompressEcoMassflow(
            economizerData.PowerConsumptionCoefficient, GeometricDisplacement, Inlet.Pressure,
            adiabaticExponent, EcoInlet.MassFlow / Inlet.MassFlow, internalVolumetricRatio, volumetricRatioEco);

        // Isentropic efficiency of the compression after pressure ratio has changed
        var isentropicEfficiencyEco = EcoCalculationsUtil.CalcIsentropicEfficiency(
            Outlet.Pressure, powerConsumptionToCompressEcoMassflow, EcoInlet.Volume,
            EcoInlet.MassFlow, EcoInlet.Pressure, adiabaticExponent);

        // Power consumption total
        PowerConsumption = BaseCompressor.PowerConsumption + powerConsumptionToCompressEcoMassflow;

        // Current and power factor use the combined power, so they must follow the
        // PowerConsumption assignment. A failure here returns with PowerConsumption already
        // overwritten.
        var currResult =
            FrequencyInverter.GetCurrentConsumption(input.Refrigerant.Code, input.FrequencyInverter, input.CompressorData,
                ProductRefrigerant.Product.ProductName, PowerConsumption, coefficients.CurrentCoefficient,
                coefficients.AsyncMotorWithInverter, input.ElectricGrid);
        if (currResult.IsFailure)
        {
            return currResult.Error;
        }

        CurrentConsumption = currResult.Value;
        CosPhi = FrequencyInverter.GetCosPhi(input.FrequencyInverter.Type, input.ElectricGrid, CurrentConsumption, PowerConsumption);

        // Eco refrigerant point after compression, including losses
        var ecoOutletWithLosses = EcoCalculationsUtil.CalcEcoOutletWithLosses(FluidData,
            EcoInlet.MassFlow, EcoInlet.Enthalpy, ecoOutletIsentropic.Enthalpy, Outlet.Pressure, isentropicEfficiencyEco);

        ////////////////////////////////////////////////////////////////////////
        // PART 4: Calculate outlet refrigerant point
        ////////////////////////////////////////////////////////////////////////

        EcoCalculationsUtil.UpdateMixedOutletTemperature(BaseCompressor.Inlet, BaseCompressor.Outlet, EcoInlet, ecoOutletWithLosses, Outlet);

        return Result.Success();
    }
    /// <summary>
    /// Brent root search on eco pressure, bracketed by suction and discharge pressure, with
    /// accuracy 0.1 and at most 1000 iterations. The root value is discarded, so EcoInlet keeps the
    /// state of the last trial. A NonConvergenceException after at least 1000 evaluations returns a
    /// failure. Any other exception falls back to 95 percent of the lift; suction 2 and discharge
    /// 12 give 11.5.
    /// </summary>
    private Result SolveEcoPressureIteration(double volumetricRatioEco, double crossSectionAreaMuffler, double crossSectionAreaEco)
    {
        var iterationCounter = 0;

        try
        {
            // Residual is the expanded pressure minus the intermediate pressure. Brent needs its
            // sign to change between the bracket ends.
            _ = Brent.FindRoot(pressure =>
            {
                // Counts evaluations so the catch filter can tell an exhausted iteration limit
                // from other exceptions.
                iterationCounter++;

                // Chamber pressure is suction pressure times the eco volumetric ratio raised to
                // kappa, using eco kappa for Ws4 and inlet kappa otherwise. Intermediate pressure
                // scales it by (2 + eco/inlet flow ratio) / 2; chamber 4 with ratio 0.2 gives 4.4.
                EcoInlet.UpdateByPressureAndSuperheating(pressure, 10);

                // Calculate internal pressure based on volumetric ratio built into economizer
                var pressureExpansionChamberWithVolumeRatioEco = Inlet.Pressure *
                                                                 Math.Pow(volumetricRatioEco,
                                                                     ProductRefrigerant.Product.Series == Series.Ws4
                                                                         ? EcoInlet.Kappa
                                                                         : Inlet.Kappa);

                // Calculate intermediate pressure
                var pressureIntermediate = pressureExpansionChamberWithVolumeRatioEco * (2 + (EcoInlet.MassFlow / Inlet.MassFlow)) / 2;

                // Calculate internal pressure loss because of supply the intermediate pressure
                var pressureLossCoef = EcoCalculationsUtil.CalcExpansionLossCoef(
                    ProductRefrigerant.Product.Series == Series.Ws4
                        ? pressureExpansionChamberWithVolumeRatioEco
                        : pressureIntermediate,
                    EcoInlet.Pressure, LossCoefficients, true);

                // If WS4: calculate internal pressure based on isentropic expansion between tout and EcoInlet
                if (ProductRefrigerant.Product.Series == Series.Ws4)
                {
                    // Calculate refrigerant point on eco inlet
                    var refrigerantPointEcoIn = new RefrigerantPoint(new VaporFluidFunctions(FluidData)) { MassFlow = EcoInlet.MassFlow };
                    // The Ws4 supply pressure is (4.5 · (p_eco + p_int) + 7.5) / 10, so 5 and 4.4
                    // give (42.3 + 7.5) / 10 = 4.98. The new point keeps the eco inlet enthalpy.
                    var pressureSupplyToEcoInlet = ((9d * (EcoInlet.Pressure + pressureIntermediate) / 2d) + 7.5) / 10;
                    refrigerantPointEcoIn.UpdateByPressureAndEnthalpy(pressureSupplyToEcoInlet, EcoInlet.Enthalpy);

                    // The Ws4 residual uses one expansion through the eco bores only. Its loss
                    // coefficient was computed from chamber pressure rather than intermediate
                    // pressure.
                    return EcoCalculationsUtil.CalcEcoBoreExpansion(FluidData,
                        refrigerantPointEcoIn, crossSectionAreaEco, pressureLossCoef).Pressure - pressureIntermediate;
                }

                // For other series: calculate internal pressure levels based on after and before eco hole
                var refrigerantPointMufflerExpansion =
                    EcoCalculationsUtil.CalcEcoBoreExpansion(FluidData, EcoInlet, crossSectionAreaMuffler, pressureLossCoef);

                // Other series expand twice, first through the muffler area and then through the
                // eco bores, both with the loss coefficient based on intermediate pressure.
                return EcoCalculationsUtil.CalcEcoBoreExpansion(FluidData,
                    refrigerantPointMufflerExpansion, crossSectionAreaEco, pressureLossCoef).Pressure - pressureIntermediate;
            }, Inlet.Pressure, Outlet.Pressure, 0.1, 1000);
        }
        catch (MathNet.Numerics.NonConvergenceException) when (iterationCounter >= 1000) // 1000 iterations
        {
            var exception = new IterationRangeExceededError(0);
            return new EcoCalculationFailedError(exception);
        }
        catch
        {
            // Fallback: set pressure to a very high value that yields reasonable results
            var pressureSupplyToEcoInletSaf = Inlet.Pressure + ((Outlet.Pressure - Inlet.Pressure) * 0.95);
            // The fallback sets EcoInlet at 95 percent of the lift with superheating argument 10,
            // and the method then returns success as it does after a found root.
            EcoInlet.UpdateByPressureAndSuperheating(pressureSupplyToEcoInletSaf, 10);
        }

        return Result.Success();
    }
    
    // Get volumetric ratio
    private double GetVolumetricRatio(StandardEconomizerData economizerData,
        double pressureRatio,
        double kappaAtCompressorInlet) =>
        ProductRefrigerant.Product.Series switch
        {
            Series.Ws4 => economizerData.InternalVolumetricRatio,
            _ => economizerData.MinVolumetricRatio is null || economizerData.MaxVolumetricRatio is null
                ? economizerData.InternalVolumetricRatio
                : Math.Clamp(1 / Math.Pow(1 / pressureRatio, 1 / kappaAtCompressorInlet),
                    (double)economizerData.MinVolumetricRatio,
                    (double)economizerData.MaxVolumetricRatio)
        };

    /// <summary>
    /// Copies the state left by Run. DGT is the outlet temperature, the bubble temperature comes
    /// from EcoInlet, and oil flow and capacity regulation come from the base compressor.
    /// </summary>
    public void WriteOutput(CompressorSystemOutput output)
    {
        output.CompressorName = ProductRefrigerant.Product.ProductName;
        output.Frequency = Frequency;
        output.EvaporatorMassFlow = Inlet.MassFlow;
        output.CondenserMassFlow = Outlet.MassFlow;
        output.DGT = Outlet.Temperature;
        output.GeometricDisplacement = GeometricDisplacement;
        output.PowerConsumption = PowerConsumption;
        output.CurrentConsumption = CurrentConsumption;
        output.CosPhi = CosPhi;
        output.OilVolumeFlow = BaseCompressor.OilVolumeFlow;
        output.CapacityRegulation = BaseCompressor.CapacityRegulation;
        output.EcoBubbleTemperature = EcoInlet.TBubble;
    }
}
