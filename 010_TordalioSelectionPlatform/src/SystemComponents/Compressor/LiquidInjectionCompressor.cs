/*
 * Wraps a base CSCompressor and models liquid injection when the base discharge temperature
 * exceeds MaximumOutletTemperature by more than 0.5. Condenser liquid is expanded to an injection
 * pressure and the discharge is pinned at the limit temperature. The injected mass flow needed to
 * absorb the resulting enthalpy drop is then added to the outlet flow. Inlet, Outlet and
 * LiquidInjectionInlet must be set by the caller before Run.
 */
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.SystemComponents.ExpansionValves;
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients;

namespace Tordalio.Selection.Platform.SystemComponents.Compressor;

public class LiquidInjectionCompressor : ICompressor<CompressorSystemInput, CompressorSystemOutput> {
    #region Dependencies

    public required Product Product { get; init; }
    public required CSCompressor Compressor { get; init; }
    /// <summary>
    /// Limit compared directly with the base outlet temperature, and injection starts only above
    /// this value plus 0.5.
    /// </summary>
    private double MaximumOutletTemperature { get; init; } = 125.0;

    #endregion

    #region Public Outputs

    public double Frequency { get; set; }
    public double GeometricDisplacement { get; set; }
    public double PowerConsumption { get; set; }
    public double CurrentConsumption { get; set; }
    public double CosPhi { get; set; }
    public IRefrigerantPoint? LiquidInjectionInlet { get; set; }
    public IRefrigerantPoint? Inlet { get; set; }
    public IRefrigerantPoint? Outlet { get; set; }
    /// <summary>
    /// These three are set only on the injection path, so WriteOutput reports them as null until
    /// that path has run.
    /// </summary>
    private double? LiTemperature { get; set; }
    private double? LiPressure { get; set; }
    private double? LiMassFlow { get; set; }
    public double? LICoolingCapacity { get; set; }

    #endregion

    #region Run

    public async Task<Result> Run(CompressorSystemInput inputs) {
        Result baseResult = await Compressor.Run(inputs);
        if (baseResult.IsFailure)
            return baseResult;
        Frequency = Compressor.Frequency;
        GeometricDisplacement = Compressor.GeometricDisplacement;
        PowerConsumption = Compressor.PowerConsumption;
        CurrentConsumption = Compressor.CurrentConsumption;
        CosPhi = Compressor.CosPhi;

        Inlet!.MassFlow = Compressor.Inlet.MassFlow;
        // Without injection, the wrapper's outlet mirrors the base outlet state and flow.
        Outlet!.UpdateByPressureAndEnthalpy(Compressor.Outlet.Pressure, Compressor.Outlet.Enthalpy);
        Outlet.MassFlow = Compressor.Outlet.MassFlow;

        if (Compressor.Outlet.Temperature > MaximumOutletTemperature + 0.5)
            return await CalculateWithLiquidInjection(inputs);

        return Result.Success();
    }

    // Start method of finding calculation for Liquid Injection system

    private Task<Result> CalculateWithLiquidInjection(CompressorSystemInput inputs) {
        // The base discharge enthalpy is captured before Outlet is moved to the limit temperature,
        // because the cooling capacity is the drop from this value.
        double evaporatorOutletEnthalpyOld = Compressor.Outlet.Enthalpy;

        // First throws when no row matches both refrigerant code and operating mode.
        LiEcoCoefficient liquidInjectionCoefficient =
            Product
                .ProductRefrigerants
                .First(x => x.Refrigerant.Code == inputs.Refrigerant.Code
                            && x.OperatingMode == inputs.SystemConfig.OperatingMode)
                .Coefficients
                .LiEcoCoefficient!;

        LiquidInjectionInlet!.SetPressureBoundaryCondition(
            GetLiquidInjectionPressure(inputs.SystemConditions.HighPressure, liquidInjectionCoefficient)
        );

        var liquidExpansionValve = new ExpansionValve(
            inputs.SystemConditions.CondenserOutlet,
            LiquidInjectionInlet
        );

        // The valve takes condenser outlet liquid down to the injection pressure set just above,
        // and its outlet enthalpy feeds the mass balance below.
        liquidExpansionValve.Run();

        // Already kept compressor outlet pressure
        Outlet!.UpdateByTemperatureAndPressure(MaximumOutletTemperature, Compressor.Outlet.Pressure);

        // Example: a base flow of 0.5 and an enthalpy drop of 20000 give a cooling capacity of
        // 10000.
        LICoolingCapacity = Compressor.Inlet.MassFlow * (evaporatorOutletEnthalpyOld - Outlet.Enthalpy);

        // Injected flow is capacity / (outlet enthalpy − injected liquid enthalpy). Continuing the
        // example, a difference of 200000 gives 0.05, so the outlet carries 0.55.
        LiquidInjectionInlet.MassFlow =
            LICoolingCapacity / (Outlet.Enthalpy - liquidExpansionValve.Outlet!.Enthalpy)
            ?? throw new InvalidOperationException("Liquid injection cooling capacity is null");

        // combine of flows. Add liquid injection mass flow into outlet flow
        Outlet.MassFlow = Compressor.Inlet.MassFlow + LiquidInjectionInlet.MassFlow;

        LiTemperature = LiquidInjectionInlet.Temperature;
        LiPressure = LiquidInjectionInlet.Pressure;
        LiMassFlow = LiquidInjectionInlet.MassFlow;

        return IsLiquidInjectionCoolingSufficient(inputs.SystemConditions.CondenserOutlet.Enthalpy);
    }

    /// <summary>
    /// With coefficients the pressure is C1 + C2·inlet pressure + 30000; with a null coefficient it
    /// is the condensing pressure minus 200000.
    /// </summary>
    private double GetLiquidInjectionPressure(
        double condensingPressure,
        LiEcoCoefficient? liCoefficient) {
        if (liCoefficient is not null)
            return liCoefficient.C1 + liCoefficient.C2 * Inlet!.Pressure + 30 * 1000.0;

        return condensingPressure - 200 * 1000;
    }

    /// <summary>
    /// Receives the condenser outlet enthalpy. Succeeds only when the capacity is known and below
    /// 0.3 × base inlet flow × (base inlet enthalpy − that enthalpy); otherwise it fails with
    /// OilCoolingRequiredException.
    /// </summary>
    private Task<Result> IsLiquidInjectionCoolingSufficient(double evaporatorInletEnthalpy) {
        double minimumCoolingCapacity =
            Compressor.Inlet.MassFlow * (Compressor.Inlet.Enthalpy - evaporatorInletEnthalpy) * 0.3;

        return Task.FromResult(LICoolingCapacity < minimumCoolingCapacity && LICoolingCapacity != null
            ? Result.Success()
            : Result.Failure(new OilCoolingRequiredException()));
    }

    #endregion

    #region WriteOutput

    /// <summary>
    /// DGTWithoutCooling reports the base discharge temperature next to the limited one. The
    /// cooling mode is always reported as liquid injection, even when no injection was needed.
    /// </summary>
    public void WriteOutput(CompressorSystemOutput output) {
        output.CompressorName = Product.ProductName;
        output.Frequency = Frequency;
        output.MassFlow = Outlet!.MassFlow;
        output.DGT = Outlet.Temperature;
        output.DGTWithoutCooling = Compressor.Outlet.Temperature;
        output.GeometricDisplacement = GeometricDisplacement;
        output.PowerConsumption = PowerConsumption;
        output.CurrentConsumption = CurrentConsumption;
        output.CosPhi = CosPhi;
        output.OilVolumeFlow = Compressor.OilVolumeFlow;
        output.LICoolingCapacity = LICoolingCapacity;
        output.LiquidInjectionTemperature = LiTemperature;
        output.LiquidInjectionPressure = LiPressure;
        output.LiquidInjectionMassflow = LiMassFlow;
        output.AdditionalCoolingMode = AdditionalCoolingMode.LIQUID_INJECTION;
    }

    #endregion
}
