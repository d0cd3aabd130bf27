/*
 * Wraps a base CSCompressor and adds an eco connection. The base model runs first, then a
 * fixed-point loop recomputes several values in turn: back-flow through the eco port, the combined
 * inlet and outlet mass flows, the extra power to compress the eco stream, current and cos phi,
 * the mixed discharge temperature and a new eco pressure. The loop stops once the eco pressure
 * moves by less than 1 between passes. Inlet, Outlet and EcoInlet must be assigned by the caller
 * before Run, because they are dereferenced without checks. The helpers share state through these
 * points and through the two scratch points below, so their order inside each pass matters.
 */
using Tordalio.FluidData;
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.FrequencyInverters;
using Tordalio.Selection.Platform.Results;
using Domain;
using Domain.Exceptions;
using Domain.Models.BriroLixEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients;
using Domain.Utils;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.SystemComponents.Compressor;

public class EcoCompressorCSH1 : ICompressor<CompressorSystemInput, CompressorSystemOutput> {
    /// <summary>
    /// The loop runs from 0 to MaxIterations inclusive, so it makes up to 10001 passes before
    /// failing with IterationRangeExceededError.
    /// </summary>
    private const int MaxIterations = 10000;
    /// <summary>
    /// Scratch point that CalcPowerConsumptionToCompressEcoMassflow fills with the isentropic end
    /// state, taken at outlet pressure and eco inlet entropy.
    /// </summary>
    private readonly RefrigerantPoint EcoOutletIsentropic;
    /// <summary>
    /// Set in CalcPowerConsumptionToCompressEcoMassflow and read by UpdateMixedOutletTemperature,
    /// so in each pass the power step has to run before the temperature mix.
    /// </summary>
    private readonly RefrigerantPoint EcoOutletWithLosses;

    #region Props

    #region Dependencies

    public required Product Product { get; init; }
    public required CSCompressor BaseCompressor { get; init; }
    public required IFluidData FluidData { get; init; }

    #endregion

    #region Public Outputs

    public double Frequency { get; set; }
    public double GeometricDisplacement { get; set; }
    public double PowerConsumption { get; set; }
    public double CurrentConsumption { get; set; }
    public double CosPhi { get; set; }
    public IRefrigerantPoint? EcoInlet { get; set; }
    public IRefrigerantPoint? Inlet { get; set; }
    public IRefrigerantPoint? Outlet { get; set; }

    // Private outputs
    private Coefficients? Coefficients { get; set; }

    #endregion

    #endregion

    #region Methods

    #region Run

    public async Task<Result> Run(CompressorSystemInput inputs) {
        // Coefficients are looked up only on the first Run and then cached, so later runs reuse
        // them even if the input refrigerant or operating mode changes.
        Coefficients ??= GetCoefficients(inputs, Product);
        LiEcoCoefficient? ecoCoefficient = Coefficients.LiEcoCoefficient;


        FrequencyInverterConfig frequencyInverter = inputs.FrequencyInverter;
        CompressorData compressorData = inputs.CompressorData;
        ElectricityGrid electricGrid = inputs.ElectricGrid;

        var refrigerantCode = inputs.Refrigerant.Code;

        // The base compressor's flows, power and outlet state are the starting point of every eco
        // pass, and a base failure is returned unchanged.
        Result baseResult = await BaseCompressor.Run(inputs);
        if (baseResult.IsFailure)
            return baseResult;
        Frequency = BaseCompressor.Frequency;
        GeometricDisplacement = BaseCompressor.GeometricDisplacement;

        // No mass has been requested into the eco connection
        if (EcoInlet!.MassFlow == 0) {
            // With zero eco mass flow the wrapper just mirrors the base compressor and skips the
            // loop entirely.
            Outlet!.MassFlow = BaseCompressor.Outlet.MassFlow;
            Inlet!.MassFlow = BaseCompressor.Inlet.MassFlow;
            PowerConsumption = BaseCompressor.PowerConsumption;
            CurrentConsumption = BaseCompressor.CurrentConsumption;
            CosPhi = BaseCompressor.CosPhi;
            Outlet.UpdateByTemperatureAndPressure(BaseCompressor.Outlet.Temperature, BaseCompressor.Outlet.Pressure);

            return Result.Success();
        }

        // Each pass uses the eco pressure left by the previous pass to compute back-flow, flows
        // and power, and then derives a new eco pressure from them.
        for (var iteration = 0; iteration <= MaxIterations; iteration++) {
            // calculate mass-flow through connection

            var massFlowBackFlow = CalcBackFlow(ecoCoefficient);

            //Calculate  new flows

            Outlet!.MassFlow = BaseCompressor.Outlet.MassFlow + EcoInlet.MassFlow - massFlowBackFlow;
            // Back-flow leaves the suction side, so both flows drop by it while the outlet also
            // gains the eco inlet flow. Example: base flows of 1.0, eco 0.2 and back-flow 0.05
            // give outlet 1.15 and inlet 0.95.
            Inlet!.MassFlow = BaseCompressor.Inlet.MassFlow - massFlowBackFlow;

            // This is the eco flow actually compressed, clamped at zero when back-flow exceeds the
            // eco inlet flow, and expressed in kg/h for the coefficient formulas.
            double massflowEcoCompressionInKgPerH = CalcEcoCompressionMassflowInKgPerHour(massFlowBackFlow);

            double powerConsumption = CalcPowerConsumptionToCompressEcoMassflow(
                ecoCoefficient, massflowEcoCompressionInKgPerH);
            // Total power is the base power plus the eco compression power, and current and cos
            // phi are then derived from this total.
            PowerConsumption = BaseCompressor.PowerConsumption + powerConsumption;
            CurrentConsumption = (double)FrequencyInverter.GetCurrentConsumption(refrigerantCode,
                frequencyInverter,
                compressorData,
                Product.ProductName,
                PowerConsumption,
                Coefficients.CurrentCoefficient,
                Coefficients.AsyncMotorWithInverter,
                electricGrid);
            CosPhi = FrequencyInverter.GetCosPhi(frequencyInverter.Type, electricGrid, CurrentConsumption,
                PowerConsumption);

            // Must come after the power step, which refreshes EcoOutletWithLosses.
            UpdateMixedOutletTemperature();

            double oldPressure = EcoInlet.Pressure;
            double newPressure = CalcNewEcoPressure(ecoCoefficient, massflowEcoCompressionInKgPerH);
            // The eco inlet is reset at the new pressure with a superheating of 10, which changes
            // its entropy, volume and kappa for the next pass.
            EcoInlet.UpdateByPressureAndSuperheating(newPressure, 10);

            // Convergence test on the absolute change in eco pressure between two passes.
            if (Math.Abs(oldPressure - newPressure) < 1)
                return Result.Success();
        }

        return Result.Failure(new IterationRangeExceededError());
    }

    #region Helpers

    /// <summary>
    /// Takes the first product refrigerant that matches both refrigerant code and operating mode.
    /// LINQ First throws if none matches, and missing coefficients or eco coefficients raise
    /// NotImplementedException.
    /// </summary>
    private static Coefficients GetCoefficients(CompressorSystemInput inputs, Product product) {
        Coefficients? coefficients = product
                                     .ProductRefrigerants
                                     .First(x => x.Refrigerant.Code == inputs.Refrigerant.Code
                                                 && x.OperatingMode == inputs.SystemConfig.OperatingMode).Coefficients;

        if (coefficients is null) throw new NotImplementedException("Coefficients missing");

        if (coefficients.LiEcoCoefficient is null) throw new NotImplementedException("EcoCoefficients missing");

        return coefficients;
    }

    /// <summary>
    /// With d = eco pressure minus inlet pressure, back-flow is C6·d + C7·d² in kg/h, converted to
    /// kg/s. A negative result adds to the inlet flow instead of removing from it.
    /// </summary>
    private double CalcBackFlow(LiEcoCoefficient? ecoCoefficients) =>
        UnitConverter.KgPerHourToKgPerSecond(
            ecoCoefficients!.C6 * (EcoInlet!.Pressure - Inlet!.Pressure)
            + ecoCoefficients.C7 * Math.Pow(EcoInlet.Pressure - Inlet.Pressure, 2)
        );

    private double CalcEcoCompressionMassflowInKgPerHour(double massFlowBackFlow) => UnitConverter.KgPerSecondToKgPerHour(Math.Max(EcoInlet!.MassFlow - massFlowBackFlow, 0));

    /// <summary>
    /// The isentropic work per unit volume from eco inlet to outlet pressure is clamped at zero. It
    /// is scaled by eco mass flow and divided by an efficiency, and the call also updates both
    /// scratch points as a side effect.
    /// </summary>
    private double CalcPowerConsumptionToCompressEcoMassflow(LiEcoCoefficient? ecoCoefficients,
        double massflowEcoCompressionInKgPerHour) {
        // calculate isentropic outlet
        EcoOutletIsentropic.UpdateByPressureAndEntropy(Outlet!.Pressure, EcoInlet!.Entropy);

        // isentropic power
        double powerIsentropic = Math.Max(
            1 / ((EcoInlet.Kappa - 1) / EcoInlet.Kappa) * // 1/(k-1)*k
            EcoInlet.Pressure *
            EcoInlet.Volume *
            (Math.Pow(
                 EcoOutletIsentropic.Pressure / EcoInlet.Pressure,
                 (EcoInlet.Kappa - 1d) / EcoInlet.Kappa
             ) -
             1), 0d);

        // calculate volumetric efficiency
        double volumetricEfficiency = 1 - ecoCoefficients!.C5 * Math.Sqrt(massflowEcoCompressionInKgPerHour);

        //correct volumetric efficiency

        volumetricEfficiency = Math.Max(volumetricEfficiency, 0.1d);
        // Efficiency is 1 − C5·√(flow in kg/h), kept within [0.1, 1]. Example: C5 = 0.01 and 400
        // kg/h give 1 − 0.2 = 0.8, and the lower bound keeps the divisions below bounded.
        volumetricEfficiency = Math.Min(volumetricEfficiency, 1d);

        // calculate Eco power
        double outletEnthalpyWithLoss =
            EcoInlet.Enthalpy + (EcoOutletIsentropic.Enthalpy - EcoInlet.Enthalpy) / volumetricEfficiency;

        // The isentropic enthalpy rise is divided by the efficiency, so at 0.8 a rise of 20
        // becomes 25 for the outlet state with losses.
        EcoOutletWithLosses.UpdateByPressureAndEnthalpy(Outlet.Pressure, outletEnthalpyWithLoss);

        // This multiplies by the full EcoInlet.MassFlow; the clamped compressed flow passed in
        // only enters through the efficiency.
        return powerIsentropic * EcoInlet.MassFlow / volumetricEfficiency;
    }

    //calc Compressor mixed outlet temperature
    private void UpdateMixedOutletTemperature() {
        // outlet temperature

        double newOutletTemperature = (BaseCompressor.Inlet.MassFlow * BaseCompressor.Outlet.Temperature +
                                       EcoInlet!.MassFlow * EcoOutletWithLosses.Temperature)
                                      / (BaseCompressor.Inlet.MassFlow + EcoInlet.MassFlow);

        // Mass-weighted mix of the base outlet temperature, weighted by base inlet flow, and the
        // eco temperature, weighted by eco inlet flow, at unchanged outlet pressure. Example: 1.0
        // at 350 and 0.25 at 330 give (350 + 82.5) / 1.25 = 346.
        Outlet!.UpdateByTemperatureAndPressure(newOutletTemperature, Outlet.Pressure);
    }

    //calc new eco pressure
    private double CalcNewEcoPressure(LiEcoCoefficient? ecoCoefficients,
        double massflowEcoCompressionInKgPerHour) => ecoCoefficients!.C1
                                                     + ecoCoefficients.C2 * Inlet!.Pressure
                                                     + ecoCoefficients.C3 * massflowEcoCompressionInKgPerHour
                                                     + ecoCoefficients.C4 * Math.Pow(massflowEcoCompressionInKgPerHour,
                                                         2);

    #endregion

    #endregion

    #region WriteOutput

    /// <summary>
    /// Mass flow and discharge temperature come from the mixed Outlet, while oil volume flow comes
    /// from the base compressor.
    /// </summary>
    public void WriteOutput(CompressorSystemOutput output) {
        output.CompressorName = Product.ProductName;
        output.Frequency = Frequency;
        output.MassFlow = Outlet!.MassFlow;
        output.DGT = Outlet.Temperature;
        output.GeometricDisplacement = GeometricDisplacement;
        output.PowerConsumption = PowerConsumption;
        output.CurrentConsumption = CurrentConsumption;
        output.CosPhi = CosPhi;
        output.OilVolumeFlow = BaseCompressor.OilVolumeFlow;
    }

    #endregion

    #endregion
}
