/*
 * Computes a compressor's operating point with economizer injection. It first runs the wrapped
 * base compressor, then corrects those results for vapour fed in at the economizer port. When the
 * economizer mass flow is zero or negative, the base values are copied over unchanged. Otherwise a
 * damped fixed-point loop settles the economizer pressure from coefficient polynomials and adjusts
 * the inlet and outlet mass flows for backflow. The extra compression power, inverter current,
 * power factor and a mass-weighted discharge temperature follow from that pressure. Run updates
 * the shared Inlet, Outlet and EcoInlet points in place, so WriteOutput reports meaningful values
 * only after a successful Run.
 */
using Domain.Exceptions;
using Domain.Models.BriroLixEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients;
using Domain.Results;
using Domain.Utils;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.FrequencyInverters;

namespace Tordalio.Selection.Platform.CS.Compressor;

/// <summary>
/// The primary constructor sets only the three init properties. Inlet, Outlet and EcoInlet stay
/// null until they are assigned through the other constructor or their setters, and Run
/// dereferences all three.
/// </summary>
public class EcoCompressorCSH1(ProductRefrigerant productRefrigerant, CSCompressor compressor, IFluidData fluidData)
    : IEcoCompressor<CompressorSystemInput, CompressorSystemOutput, CSCompressor>
{
    /// <summary>
    /// Bounds the economizer pressure loop. Because the loop test is inclusive, up to MaxIterations
    /// + 1 passes run before the solver reports failure.
    /// </summary>
    private const int MaxIterations = 10000;

    public ProductRefrigerant ProductRefrigerant { get; init; } = productRefrigerant;
    public CSCompressor BaseCompressor { get; init; } = compressor;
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
    /// Use this constructor when the caller already holds the refrigerant points. Run then updates
    /// these same point objects in place.
    /// </summary>
    public EcoCompressorCSH1(ProductRefrigerant productRefrigerant, CSCompressor compressor, IFluidData fluidData,
        IRefrigerantPoint inlet, IRefrigerantPoint outlet, IRefrigerantPoint ecoInlet)
        : this(productRefrigerant, compressor, fluidData)
    {
        Inlet = inlet;
        Outlet = outlet;
        EcoInlet = ecoInlet;
    }

    public async Task<Result> Run(CompressorSystemInput input)
    {
        // A missing coefficient set throws instead of returning a failed Result, so callers must
        // handle both outcomes.
        var coefficients = ProductRefrigerant.Coefficients ?? throw new NotImplementedException("Coefficients missing");
        var ecoCoefficients = coefficients.LiEcoCoefficient;

        // This returns before the base compressor runs, so Frequency and the other output
        // properties keep their previous values.
        if (ecoCoefficients is null)
        {
            return new NoEcoDataAvailableError();
        }

        var frequencyInverter = input.FrequencyInverter;
        var compressorData = input.CompressorData;
        var electricGrid = input.ElectricGrid;
        var refrigerant = input.Refrigerant;

        // Compressor without ECO
        var compressorResult = await BaseCompressor.Run(input);
        // A base compressor failure is passed through unchanged, and no property of this object
        // has been written yet.
        if (compressorResult.IsFailure)
        {
            return compressorResult.Error;
        }

        // Frequency and displacement come from the base run, and neither branch changes them
        // afterwards.
        Frequency = BaseCompressor.Frequency;
        GeometricDisplacement = BaseCompressor.GeometricDisplacement;

        // Economizer off
        if (EcoInlet.MassFlow <= 0)
        {
            // With the economizer off, mass flows and electrical values are copied from the base
            // run, and the outlet state is rebuilt from the base discharge temperature and
            // pressure. Inlet keeps its own thermodynamic state and receives only the base mass
            // flow.
            Outlet.MassFlow = BaseCompressor.Outlet.MassFlow;
            Inlet.MassFlow = BaseCompressor.Inlet.MassFlow;
            PowerConsumption = BaseCompressor.PowerConsumption;
            CurrentConsumption = BaseCompressor.CurrentConsumption;
            CosPhi = BaseCompressor.CosPhi;
            Outlet.UpdateByTemperatureAndPressure(BaseCompressor.Outlet.Temperature, BaseCompressor.Outlet.Pressure);
            return Result.Success();
        }

        // Economizer on
        var ecoPressureResult = SolveEcoPressure(BaseCompressor, ecoCoefficients, Inlet, EcoInlet, Outlet);
        // SolveEcoPressure has already rewritten Inlet.MassFlow, Outlet.MassFlow and the EcoInlet
        // state when it returns, even on failure.
        if (ecoPressureResult.IsFailure)
        {
            return ecoPressureResult.Error;
        }

        // Calculation eco outlet
        var ecoOutletIsentropic = new RefrigerantPoint(new VaporFluidFunctions(FluidData))
            { MassFlow = EcoInlet.MassFlow };
        // The isentropic end point is taken at the discharge pressure and the economizer inlet
        // entropy, so the injected vapour is compressed all the way to Outlet.Pressure.
        ecoOutletIsentropic.UpdateByPressureAndEntropy(Outlet.Pressure, EcoInlet.Entropy);

        // Backflow is recomputed from the final EcoInlet pressure. Inside the loop it was
        // evaluated before the last pressure update, so the loop's value can belong to an older
        // pressure.
        var massFlowBackFlow = CalcBackFlow(ecoCoefficients, EcoInlet.Pressure, Inlet.Pressure);
        var massFlowEcoCompressionInKgPerHour = CalcEcoCompressionMassflowInKgPerHour(EcoInlet.MassFlow, massFlowBackFlow);
        
        var isentropicEfficiencyEco = CalcIsentropicEfficiencyEco(ecoCoefficients, massFlowEcoCompressionInKgPerHour);

        var ecoOutletWithLosses = CalcEcoOutletWithLosses(FluidData, EcoInlet, ecoOutletIsentropic, isentropicEfficiencyEco);
        // This extra power covers only the injected vapour. It is added to the base power to form
        // PowerConsumption, and the inverter current and power factor are derived from that sum.
        var powerConsumptionToCompressEcoMassflow =
            CalcPowerConsumptionToCompressEcoMassflow(EcoInlet, ecoOutletIsentropic, isentropicEfficiencyEco);

        // Power
        PowerConsumption = BaseCompressor.PowerConsumption + powerConsumptionToCompressEcoMassflow;

        // Current is computed for the combined power. A failure here returns after
        // PowerConsumption has already been overwritten.
        var currResult =
            FrequencyInverter.GetCurrentConsumption(refrigerant.Code, frequencyInverter, compressorData,
                ProductRefrigerant.Product.ProductName, PowerConsumption, coefficients.CurrentCoefficient,
                coefficients.AsyncMotorWithInverter, electricGrid);
        if (currResult.IsFailure)
        {
            return currResult.Error;
        }

        CurrentConsumption = currResult.Value;
        // The power factor needs the current and power set just above, so it must come after both.
        CosPhi = FrequencyInverter.GetCosPhi(frequencyInverter.Type, electricGrid, CurrentConsumption, PowerConsumption);

        // Calc mass, volume, entropy, enthalpy
        UpdateMixedOutletTemperature(BaseCompressor, ecoOutletWithLosses, Outlet);

        return Result.Success();
    }

    /// <summary>
    /// Damped fixed-point search for the economizer port pressure. The allowed band keeps one
    /// percent of the lift away from each end: suction 2 and discharge 12 give a margin of 0.1 and
    /// a band of 2.1 to 11.9. Each pass derives backflow from the current eco pressure and rewrites
    /// the mass flows. It then predicts a new pressure from the net injected flow and clamps,
    /// accepts or relaxes it.
    /// </summary>
    private static Result SolveEcoPressure(CSCompressor baseCompressor, LiEcoCoefficient ecoCoefficients, 
        IRefrigerantPoint inlet, IRefrigerantPoint ecoInlet, IRefrigerantPoint outlet)
    {
        // Initialize ECO pressure
        var pressureEcoBoundary = 0.01 * (outlet.Pressure - inlet.Pressure);
        // The start pressure is reset only when the incoming EcoInlet pressure lies outside the
        // band, so an earlier in-band value serves as the first guess.
        InitializeEcoPressure(inlet, ecoInlet, outlet, pressureEcoBoundary);

        // Outlet gains the injected flow minus backflow, and inlet loses the backflow. For
        // example, base flows of 0.5, eco 0.1 and backflow 0.02 give outlet 0.58 and inlet 0.48.
        for (var iterator = 0; iterator <= MaxIterations; iterator++)
        {
            // Backflow ECO massflow
            var massFlowBackFlow = CalcBackFlow(ecoCoefficients, ecoInlet.Pressure, inlet.Pressure);

            // Total massflow ECO
            outlet.MassFlow = baseCompressor.Outlet.MassFlow + ecoInlet.MassFlow - massFlowBackFlow;

            // Massflow in Compressor
            inlet.MassFlow = baseCompressor.Inlet.MassFlow - massFlowBackFlow;

            // ECO compression
            var massFlowEcoCompressionInKgPerHour = CalcEcoCompressionMassflowInKgPerHour(ecoInlet.MassFlow, massFlowBackFlow);

            // Calc ECO pressure
            var pressureEcoOld = ecoInlet.Pressure;
            var pressureEcoNew = CalcNewEcoPressure(ecoCoefficients, inlet, massFlowEcoCompressionInKgPerHour);

            // Check boundary conditions, set pressure
            if (IsPressureBoundaryExceeded(inlet, ecoInlet, outlet, pressureEcoBoundary, pressureEcoNew))
            {
                // Hitting a bound ends the search as a success, with EcoInlet already moved to
                // that bound.
                return Result.Success();
            }

            // Calc convergence criteria
            if (Math.Abs(pressureEcoOld - pressureEcoNew) < 1)
            {
                // The search has converged when successive pressures differ by less than 1 in the
                // fluid data's pressure unit. The unrelaxed new pressure is then kept.
                ecoInlet.UpdateByPressureAndSuperheating(pressureEcoNew, 10);
                return Result.Success();
            }

            // Under-relaxation weights the old pressure twice: old 6 and new 9 give (12 + 9) / 3 =
            // 7, which shortens each step.
            var pressureUpdated = (2 * pressureEcoOld + pressureEcoNew) / 3;
            ecoInlet.UpdateByPressureAndSuperheating(pressureUpdated, 10);
        }

        return new EcoCalculationFailedError();
    }

    /// <summary>
    /// A start outside the band is replaced by the midpoint of suction and discharge pressure; 2
    /// and 12 give 7.
    /// </summary>
    private static void InitializeEcoPressure(IRefrigerantPoint inlet, IRefrigerantPoint ecoInlet, IRefrigerantPoint outlet, double boundaryOffsetPressure)
    {
        if (ecoInlet.Pressure < inlet.Pressure + boundaryOffsetPressure || ecoInlet.Pressure > outlet.Pressure - boundaryOffsetPressure)
        {
            var pressureInitial = inlet.Pressure + ((outlet.Pressure - inlet.Pressure) * 0.5);
            ecoInlet.UpdateByPressureAndSuperheating(pressureInitial, 10);
        }
    }

    /// <summary>
    /// When the candidate falls outside the band, this sets EcoInlet to the nearer bound before
    /// returning true. Within the band it changes nothing.
    /// </summary>
    private static bool IsPressureBoundaryExceeded(IRefrigerantPoint inlet, IRefrigerantPoint ecoInlet, IRefrigerantPoint outlet, double boundaryOffsetPressure, double pressureEcoNew)
    {
        var pressureBoundaryInlet = inlet.Pressure + boundaryOffsetPressure;
        var pressureBoundaryOutlet = outlet.Pressure - boundaryOffsetPressure;

        if (pressureEcoNew < pressureBoundaryInlet)
        {
            ecoInlet.UpdateByPressureAndSuperheating(pressureBoundaryInlet, 10);
            return true;
        }

        if (pressureEcoNew > pressureBoundaryOutlet)
        {
            ecoInlet.UpdateByPressureAndSuperheating(pressureBoundaryOutlet, 10);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Backflow is C6 times the eco-to-suction pressure difference plus C7 times its square. The
    /// sum is read as kg/h, converted to kg/s and floored at zero.
    /// </summary>
    private static double CalcBackFlow(LiEcoCoefficient ecoCoefficients, double ecoInletPressure, double compressorSuctionPressure)
    {
        return Math.Max(
            UnitConverter.KgPerHourToKgPerSecond(
                ecoCoefficients.C6 * (ecoInletPressure - compressorSuctionPressure)
                + ecoCoefficients.C7 * Math.Pow(ecoInletPressure - compressorSuctionPressure, 2)), 0);
    }

    /// <summary>
    /// Net flow compressed from the eco port is floored at zero when backflow exceeds the injected
    /// flow. It is returned in kg/h for the coefficient formulas.
    /// </summary>
    private static double CalcEcoCompressionMassflowInKgPerHour(double ecoMassflow, double massFlowBackFlow)
    {
        return UnitConverter.KgPerSecondToKgPerHour(Math.Max(ecoMassflow - massFlowBackFlow, 0));
    }

    /// <summary>
    /// Efficiency falls with the square root of the net flow and is clamped to 0.1..1. For example,
    /// C5 0.05 and 100 kg/h give 1 − 0.05 × 10 = 0.5. The floor keeps the later divisions by
    /// efficiency finite.
    /// </summary>
    private static double CalcIsentropicEfficiencyEco(LiEcoCoefficient ecoCoefficients, double massflowEcoCompressionInKgPerHour)
    {
        return Math.Min(Math.Max(1 - (ecoCoefficients.C5 * Math.Sqrt(massflowEcoCompressionInKgPerHour)), 0.1), 1);
    }

    /// <summary>
    /// The real end enthalpy divides the isentropic rise by efficiency. For example, inlet 400,
    /// isentropic 430 and efficiency 0.5 give 400 + 30 / 0.5 = 460, evaluated at the isentropic
    /// point's pressure.
    /// </summary>
    private static IRefrigerantPoint CalcEcoOutletWithLosses(IFluidData fluidData, IRefrigerantPoint ecoInlet, IRefrigerantPoint ecoOutletIsentropic, double isentropicEfficiencyEco)
    {
        var ecoOutletWithLosses = new RefrigerantPoint(new VaporFluidFunctions(fluidData))
            { MassFlow = ecoInlet.MassFlow };
        var ecoOutletEnthalpy = ecoInlet.Enthalpy +
                                (ecoOutletIsentropic.Enthalpy - ecoInlet.Enthalpy) / isentropicEfficiencyEco;
        ecoOutletWithLosses.UpdateByPressureAndEnthalpy(ecoOutletIsentropic.Pressure, ecoOutletEnthalpy);
        return ecoOutletWithLosses;
    }

    /// <summary>
    /// Computes kappa/(kappa − 1) · p · v · ((p_out/p_in)^((kappa − 1)/kappa) − 1), floors it at
    /// zero, then multiplies by eco mass flow and divides by efficiency. Kappa must differ from 1.
    /// </summary>
    private static double CalcPowerConsumptionToCompressEcoMassflow(IRefrigerantPoint ecoInlet, IRefrigerantPoint ecoOutletIsentropic, double isentropicEfficiencyEco)
    {
        return Math.Max(1 / ((ecoInlet.Kappa - 1) / ecoInlet.Kappa) * ecoInlet.Pressure *
                        ecoInlet.Volume *
                        (
                            Math.Pow(ecoOutletIsentropic.Pressure / ecoInlet.Pressure,
                                (ecoInlet.Kappa - 1) / ecoInlet.Kappa) - 1
                        ), 0) * ecoInlet.MassFlow /
                        isentropicEfficiencyEco;
    }

    /// <summary>
    /// Averages temperatures, not enthalpies, weighted by base inlet flow and eco flow. For
    /// example, 0.5 at 80 and 0.1 at 60 give 46 / 0.6 ≈ 76.7, and the outlet pressure is kept.
    /// </summary>
    private static void UpdateMixedOutletTemperature(CSCompressor baseCompressor, IRefrigerantPoint ecoOutletWithLosses, IRefrigerantPoint outlet)
    {
        var mixingTemperature = ((baseCompressor.Inlet.MassFlow * baseCompressor.Outlet.Temperature) +
                                 (ecoOutletWithLosses.MassFlow * ecoOutletWithLosses.Temperature)) /
                                (baseCompressor.Inlet.MassFlow + ecoOutletWithLosses.MassFlow);

        outlet.UpdateByTemperatureAndPressure(mixingTemperature, outlet.Pressure);
    }

    /// <summary>
    /// The base pressure is C1 + C2 · suction pressure. C3 and C4 add a quadratic in net eco flow
    /// (kg/h), and the result never drops below that base.
    /// </summary>
    private static double CalcNewEcoPressure(LiEcoCoefficient ecoCoefficients, IRefrigerantPoint inlet, double massflowEcoCompressionInKgPerHour)
    {
        var pressureEcoSaturation = ecoCoefficients.C1 + (ecoCoefficients.C2 * inlet.Pressure);
        return Math.Max(pressureEcoSaturation + (ecoCoefficients.C3 * massflowEcoCompressionInKgPerHour) +
                        (ecoCoefficients.C4 * Math.Pow(massflowEcoCompressionInKgPerHour, 2)),
            pressureEcoSaturation);
    }

    /// <summary>
    /// Copies the state left by Run. DGT is the outlet temperature, the bubble temperature comes
    /// from EcoInlet, and oil flow and capacity regulation come straight from the base compressor.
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
