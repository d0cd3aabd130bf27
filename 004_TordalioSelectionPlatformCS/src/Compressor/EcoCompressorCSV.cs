/*
 * Adds an economizer injection stream on top of a wrapped CSV compressor and reports the combined
 * result. Run awaits the base compressor, then either copies its values when there is no eco mass
 * flow, or reads CSV economizer data, solves the eco inlet pressure with a Brent root search, and
 * adds the eco compression power. It then recomputes current and cosφ through the frequency
 * inverter and sets the outlet temperature from mixing the two streams. Inlet, Outlet and EcoInlet
 * are point objects changed in place, and WriteOutput reads them, so it must run after Run.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.Utils;
using Domain.Exceptions;
using Domain.Models.BriroLixEntities;
using Domain.Results;
using Domain.Utils;
using MathNet.Numerics.RootFinding;

namespace Tordalio.Selection.Platform.CS.Compressor;

public class EcoCompressorCSV : IEcoCompressor<CompressorSystemInput, CompressorSystemOutput, CSVCompressor>
{
    /// <summary>
    /// The wrapped compressor that Run starts from; its outlet state, mass flows, power, oil volume
    /// flow and capacity regulation are read after its own Run completes.
    /// </summary>
    public CSVCompressor BaseCompressor { get; init; } = null!;

    public ProductRefrigerant ProductRefrigerant { get; init; } = null!;

    public IFluidData FluidData { get; init; } = null!;

    public double Frequency { get; set; }

    public double GeometricDisplacement { get; set; }

    public double PowerConsumption { get; set; }

    public double CurrentConsumption { get; set; }

    public double CosPhi { get; set; }

    /// <summary>
    /// The economizer injection point; the pressure solver overwrites its state for each trial
    /// pressure, so after Run it holds the state of the last evaluation or of the fallback.
    /// </summary>
    public IRefrigerantPoint EcoInlet { get; set; } = null!;

    public IRefrigerantPoint Inlet { get; set; } = null!;

    public IRefrigerantPoint Outlet { get; set; } = null!;

    public EcoCompressorCSV(CSVCompressor baseCompressor, IFluidData fluidData,
        IRefrigerantPoint inlet, IRefrigerantPoint outlet, IRefrigerantPoint ecoInlet)
    {
        BaseCompressor = baseCompressor;
        ProductRefrigerant = baseCompressor.ProductRefrigerant;
        FluidData = fluidData;
        Inlet = inlet;
        Outlet = outlet;
        EcoInlet = ecoInlet;
    }

    /// <summary>
    /// Fixed array handed unchanged to the expansion loss coefficient calculation on every solver
    /// evaluation.
    /// </summary>
    private static readonly double[] LossCoefficients = [0.68499, -0.10345, -0.017318, -0.33837, 0, 0, 0];

    public async Task<Result> Run(CompressorSystemInput input)
    {
        // Checked before the base run, so missing coefficients throw an exception instead of
        // returning a failure result, and the base compressor is never run.
        var coefficients = BaseCompressor.ProductRefrigerant.Coefficients ?? throw new NotImplementedException("Coefficients missing"); ;
        var result = await BaseCompressor.Run(input);
        if (result.IsFailure)
        {
            return result.Error;
        }

        Frequency = BaseCompressor.Frequency;
        GeometricDisplacement = BaseCompressor.GeometricDisplacement;

        //Use regular Compressor Calculation
        if (EcoInlet.MassFlow <= 0)
        {
            // A zero or negative eco mass flow falls back to the base compressor: mass flows,
            // power, current, cosφ and outlet state are copied, and the displacement keeps the
            // base value set above.
            Outlet.MassFlow = BaseCompressor.Outlet.MassFlow;
            Inlet.MassFlow = BaseCompressor.Inlet.MassFlow;
            PowerConsumption = BaseCompressor.PowerConsumption;
            CurrentConsumption = BaseCompressor.CurrentConsumption;
            CosPhi = BaseCompressor.CosPhi;
            Outlet.UpdateByTemperatureAndPressure(BaseCompressor.Outlet.Temperature, BaseCompressor.Outlet.Pressure);
            return Result.Success();
        }

        // Only the first CSV-typed entry of the product's economizer data is used; a null list or
        // no entry of that type returns an error.
        var economizerData = ProductRefrigerant.Product.EconomizerData?.OfType<CSVEconomizerData>().FirstOrDefault();
        if (economizerData == null)
        {
            return new UnhandledError("No csv economizer data found for Product: " + ProductRefrigerant.Product.ProductName);
        }
        var pressureRatio = input.SystemConditions.HighPressure / input.SystemConditions.LowPressure;
        // The pressure ratio selects the low- or high-ratio values, and a ratio equal to the
        // threshold takes the high-ratio ones. Example: 15e5 over 3e5 gives 5, so with a threshold
        // of 4 both the internal volumetric ratio and the power coefficient come from the
        // high-ratio fields.
        var internalVolumetricRatio = pressureRatio < economizerData.PressureRatio ? economizerData.InternalVolumetricRatioForLowPressureRatio : economizerData.InternalVolumetricRatioForHighPressureRatio;
        var coefficientPowerConsumption = pressureRatio < economizerData.PressureRatio ? economizerData.PowerConsumptionCoefficientForLowPressureRatio : economizerData.PowerConsumptionCoefficientForHighPressureRatio;
        var volumetricRatioEco = economizerData.EcoVolumetricRatio;
        var crossSectionAreaMuffler = TordalioMath.CircleCrossSectionArea(economizerData.MufflerDiameter);
        // The eco flow area is one bore's area times the bore count, so three bores give three
        // times the area of one.
        var crossSectionAreaEco = economizerData.EcoBoreCount * TordalioMath.CircleCrossSectionArea(economizerData.EcoBoreDiameter);

        // Inlet mass flow must be set before the solver and the power step, because both divide by
        // it to get the eco-to-suction mass flow ratio.
        Outlet.MassFlow = BaseCompressor.Outlet.MassFlow + EcoInlet.MassFlow;
        Inlet.MassFlow = BaseCompressor.Inlet.MassFlow;

        // This fails only when the root search uses up its iteration budget; other solver
        // exceptions are absorbed inside it with a fallback eco pressure.
        var ecoPressureResult = SolveEcoPressureIteration(volumetricRatioEco, crossSectionAreaMuffler, crossSectionAreaEco);
        if (ecoPressureResult.IsFailure)
        {
            return ecoPressureResult.Error;
        }

        var outletEntropyWithoutLosses = EcoInlet.Kappa;
        var outletIsentropic = EcoCalculationsUtil.GetEcoOutletIsentropic(FluidData, Outlet.Pressure, EcoInlet.MassFlow, EcoInlet.Entropy);

        var powerConsumptionEco = EcoCalculationsUtil.CalcPowerConsumptionToCompressEcoMassflow(coefficientPowerConsumption, BaseCompressor.GeometricDisplacement, Inlet.Pressure, EcoInlet.Kappa, EcoInlet.MassFlow / Inlet.MassFlow, internalVolumetricRatio, volumetricRatioEco);
        var ecoIsentropicEfficiency = EcoCalculationsUtil.CalcIsentropicEfficiency(Outlet.Pressure, powerConsumptionEco, EcoInlet.Volume, EcoInlet.MassFlow, EcoInlet.Pressure, outletEntropyWithoutLosses);
        // Total power is the base power plus the power for compressing the eco mass flow; the
        // current lookup below takes this sum converted to kilowatts.
        PowerConsumption = BaseCompressor.PowerConsumption + powerConsumptionEco;
        var ecoOutletRefrigerantPoint = EcoCalculationsUtil.CalcEcoOutletWithLosses(FluidData, EcoInlet.MassFlow, EcoInlet.Enthalpy, outletIsentropic.Enthalpy, Outlet.Pressure, ecoIsentropicEfficiency);

        // The inverter and grid inputs are used with null-forgiving operators, so this path
        // expects both to be set on the input.
        var currentResult = FrequencyInverters.FrequencyInverter.GetCurrentConsumption(
            input.Refrigerant.Code,
            input.FrequencyInverter!,
            input.CompressorData,
            ProductRefrigerant.Product.ProductName,
            UnitConverter.WattToKiloWatt(PowerConsumption),
            coefficients.CurrentCoefficient,
            coefficients.AsyncMotorWithInverter,
            input.ElectricGrid!);

        if (currentResult.IsFailure)
        {
            return currentResult.Error;
        }

        CurrentConsumption = currentResult.Value;

        CosPhi = FrequencyInverters.FrequencyInverter.GetCosPhi(input.FrequencyInverter!.Type, input.ElectricGrid!, CurrentConsumption, PowerConsumption);
        // On the eco path only, the reported displacement is replaced by the maximum ideal volume
        // flow at the run frequency.
        GeometricDisplacement = BaseCompressor.GetMaxIdealVolumeFlowCR100(Frequency);
        // The outlet temperature comes from mixing the base outlet stream with the eco outlet
        // stream computed with losses.
        EcoCalculationsUtil.UpdateMixedOutletTemperature(BaseCompressor.Inlet, BaseCompressor.Outlet, EcoInlet,
            ecoOutletRefrigerantPoint, Outlet);

        return Result.Success();
    }

    /// <summary>
    /// Uses Brent's method to find the eco inlet pressure between suction and discharge pressure,
    /// to within 0.1 and with at most 1000 iterations. The root itself is discarded; EcoInlet keeps
    /// the state written by the final evaluation.
    /// </summary>
    private Result SolveEcoPressureIteration(double volumetricRatioEco, double crossSectionAreaMuffler,
        double crossSectionAreaEco)
    {
        var iterationCounter = 0;
        try
        {
            Brent.FindRoot(
                pressure =>
                {
                    // Counted so the catch below can tell an exhausted iteration budget apart from
                    // other failures.
                    iterationCounter++;
                    EcoInlet.UpdateByPressureAndSuperheating(pressure, 10);
                    var pressureBeforeExpansion = Inlet.Pressure * Math.Pow(volumetricRatioEco, Inlet.Kappa);

                    // The target is the mean of pressureBeforeExpansion and that value scaled by
                    // (1 + mass flow ratio), which equals pressureBeforeExpansion × (1 + ratio /
                    // 2). Example: 4e5 with ratio 0.2 gives (4.8e5 + 4e5) / 2 = 4.4e5.
                    var ecoEnthalpy = (pressureBeforeExpansion * (1 + (EcoInlet.MassFlow / Inlet.MassFlow)) +
                                       pressureBeforeExpansion) / 2;

                    var expansionLossCoef =
                        EcoCalculationsUtil.CalcExpansionLossCoef(
                            ecoEnthalpy,
                            EcoInlet.Pressure,
                            LossCoefficients,
                            false);
                    var muffler = EcoCalculationsUtil.CalcEcoBoreExpansion(
                        FluidData,
                        EcoInlet,
                        crossSectionAreaMuffler,
                        expansionLossCoef);
                    // The second expansion starts from the muffler result, so the order, muffler
                    // first and bores second, matters.
                    var pressureAfterEcoBoreExpansion = EcoCalculationsUtil.CalcEcoBoreExpansion(
                        FluidData,
                        muffler,
                        crossSectionAreaEco,
                        expansionLossCoef);
                    // The residual is zero when the pressure after both expansions meets the
                    // target.
                    return pressureAfterEcoBoreExpansion.Pressure - ecoEnthalpy;
                },
                Inlet.Pressure,
                Outlet.Pressure,
                1e-1,
                maxIterations: 1000);
        }
        catch (MathNet.Numerics.NonConvergenceException) when (iterationCounter >= 1000)
        {
            return new EcoCalculationFailedError(new IterationRangeExceededError());
        }
        catch
        {
            // Any other exception still lets Run succeed, with the eco inlet set 95% of the way
            // from suction to discharge pressure. Example: 3e5 and 15e5 give 3e5 + 0.95 × 12e5 =
            // 14.4e5.
            var pressure = Inlet.Pressure + ((Outlet.Pressure - Inlet.Pressure) * 0.95);
            EcoInlet.UpdateByPressureAndSuperheating(pressure, 10);
        }

        return Result.Success();
    }

    /// <summary>
    /// Reads state set by Run, so call it afterwards; oil volume flow and capacity regulation come
    /// from the base compressor.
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
        output.EcoBubbleTemperature = UnitConverter.CelsiusToKelvin(0);
    }
}
