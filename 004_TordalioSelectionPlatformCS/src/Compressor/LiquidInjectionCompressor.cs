/*
 * Caps a wrapped CS compressor's discharge temperature by injecting liquid refrigerant. Run awaits
 * the base compressor, copies its electrical values, suction mass flow and outlet state, and sizes
 * an injection stream only when the base discharge temperature exceeds the maximum by more than
 * 0.5 K. Sizing picks an injection pressure, expands condenser outlet liquid to it, pins the
 * outlet at the maximum temperature, and derives the injected mass flow from the removed enthalpy.
 * A load that is not below 30% of a suction-based reference fails with an oil cooling error.
 * WriteOutput reports the stored values and must follow Run.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.SystemComponents.ExpansionValves;
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Models.BriroLixEntities.ProductCoefficients;
using Domain.Results;

namespace Tordalio.Selection.Platform.CS.Compressor;

public class LiquidInjectionCompressor : ICompressor<CompressorSystemInput, CompressorSystemOutput>
{
    public ProductRefrigerant ProductRefrigerant { get; init; } = null!;

    /// <summary>
    /// The wrapped compressor; its outlet temperature is also reported as the discharge temperature
    /// without cooling.
    /// </summary>
    public CSCompressor Compressor { get; init; } = null!;
    public double Frequency { get; set; }

    public double GeometricDisplacement { get; set; }

    public double PowerConsumption { get; set; }

    public double CurrentConsumption { get; set; }

    public double CosPhi { get; set; }

    public IRefrigerantPoint LiquidInjectionInlet { get; set; } = null!;

    public IRefrigerantPoint Inlet { get; set; } = null!;

    public IRefrigerantPoint Outlet { get; set; } = null!;

    /// <summary>
    /// Discharge temperature limit in the same units as the compressor outlet temperature; it is
    /// compared with a 0.5 tolerance.
    /// </summary>
    private double MaximumOutletTemperature { get; init; }

    /// <summary>
    /// These three stay null unless injection was sized, so WriteOutput then reports nulls for
    /// them.
    /// </summary>
    private double? LiTemperature { get; set; }

    private double? LiPressure { get; set; }

    private double? LiMassFlow { get; set; }

    public double? LICoolingCapacity { get; set; }

    public LiquidInjectionCompressor(ProductRefrigerant productRefrigerant, CSCompressor compressor,
        double maximumOutletTemperature, IRefrigerantPoint inlet, IRefrigerantPoint outlet,
        IRefrigerantPoint liquidInjectionInlet)
    {
        ProductRefrigerant = productRefrigerant;
        Compressor = compressor;
        MaximumOutletTemperature = maximumOutletTemperature;
        Inlet = inlet;
        Outlet = outlet;
        LiquidInjectionInlet = liquidInjectionInlet;
    }

    public async Task<Result> Run(CompressorSystemInput inputs)
    {
        // The base run is awaited, and its values are copied only when it succeeds.
        var baseResult = await Compressor.Run(inputs);
        if (!baseResult.IsSuccess)
        {
            return baseResult;
        }

        Frequency = Compressor.Frequency;
        GeometricDisplacement = Compressor.GeometricDisplacement;
        PowerConsumption = Compressor.PowerConsumption;
        CurrentConsumption = Compressor.CurrentConsumption;
        CosPhi = Compressor.CosPhi;
        Inlet.MassFlow = Compressor.Inlet.MassFlow;
        Outlet.UpdateByPressureAndEnthalpy(Compressor.Outlet.Pressure, Compressor.Outlet.Enthalpy);
        Outlet.MassFlow = Compressor.Outlet.MassFlow;

        // Base discharge temperatures up to the limit plus 0.5 keep the copied base outlet and
        // need no injection.
        if (Compressor.Outlet.Temperature > MaximumOutletTemperature + 0.5)
        {
            return await CalculateWithLiquidInjection(inputs);
        }

        return Result.Success();
    }

    private Task<Result> CalculateWithLiquidInjection(CompressorSystemInput inputs)
    {
        // Saved before Outlet is changed, because the cooling load is the drop from this uncooled
        // enthalpy.
        var outletEnthalpyWithoutLICooling = Compressor.Outlet.Enthalpy;

        var liCoefficient = ProductRefrigerant.Coefficients?.LiEcoCoefficient;

        // The injection point gets its pressure first, and the expansion valve then fills in the
        // state of the flashed liquid at that pressure.
        var liquidInjectionPressure = GetLiquidInjectionPressure(inputs.SystemConditions.HighPressure, liCoefficient);
        LiquidInjectionInlet.SetPressureBoundaryCondition(liquidInjectionPressure);

        var expansion = new ExpansionValve(inputs.SystemConditions.CondenserOutlet, LiquidInjectionInlet);
        expansion.Run();
        // Outlet is pinned at the maximum temperature at the base discharge pressure, and this
        // fixes the enthalpy the injection must reach.
        Outlet.UpdateByTemperatureAndPressure(MaximumOutletTemperature, Compressor.Outlet.Pressure);

        // Cooling load is suction mass flow times the enthalpy drop. Example: 1 × 30000 gives
        // 30000.
        LICoolingCapacity = Compressor.Inlet.MassFlow * (outletEnthalpyWithoutLICooling - Outlet.Enthalpy);
        // Injected mass flow is the load over the enthalpy rise from the expanded liquid to the
        // capped outlet. Example: 30000 / 300000 = 0.1, so the outlet mass flow below becomes 1.1.
        LiquidInjectionInlet.MassFlow =
            LICoolingCapacity / (Outlet.Enthalpy - expansion.Outlet.Enthalpy) ?? LiquidInjectionInlet.MassFlow;
        Outlet.MassFlow = Compressor.Inlet.MassFlow + LiquidInjectionInlet.MassFlow;

        // Stored before the sufficiency check, so these values are still reported when the check
        // fails.
        LiTemperature = LiquidInjectionInlet.Temperature;
        LiPressure = LiquidInjectionInlet.Pressure;
        LiMassFlow = LiquidInjectionInlet.MassFlow;

        return IsLiquidInjectionCoolingSufficient(inputs.SystemConditions.CondenserOutlet.Enthalpy);
    }

    /// <summary>
    /// With coefficients, the pressure is linear in suction pressure plus 3e4. Example: C1 = 1e5,
    /// C2 = 1.5 and suction 2e5 give 4.3e5. Without coefficients, it is the condensing pressure
    /// minus 2e5.
    /// </summary>
    private double GetLiquidInjectionPressure(double condensingPressure,
        LiEcoCoefficient? liCoefficient)
    {
        if (liCoefficient != null)
        {
            return liCoefficient.C1 + (liCoefficient.C2 * Inlet.Pressure) + 3 * Math.Pow(10, 4);
        }

        return condensingPressure - (2 * Math.Pow(10, 5));
    }

    private Task<Result> IsLiquidInjectionCoolingSufficient(double evaporatorInletEnthalpy)
    {
        // The reference is suction mass flow times the enthalpy difference between suction and the
        // enthalpy passed in, which callers take from the condenser outlet.
        var liqRefrigerantCoolMin = Compressor.Inlet.MassFlow * (Compressor.Inlet.Enthalpy - evaporatorInletEnthalpy);
        var oilCoolerCapacityMin = liqRefrigerantCoolMin * 0.3;
        // Injection is accepted only while its load stays below 30% of the reference. Example: a
        // reference of 150000 gives 45000, so a load of 30000 succeeds; a null load compares false
        // and fails.
        return Task.FromResult(LICoolingCapacity < oilCoolerCapacityMin
            ? Result.Success()
            : Result.Failure(new OilCoolingRequiredException()));
    }

    #region WriteCompressorData

    /// <summary>
    /// Reads state set by Run and labels the mode as liquid injection even when no injection was
    /// needed.
    /// </summary>
    public void WriteOutput(CompressorSystemOutput output)
    {
        output.CompressorName = ProductRefrigerant.Product.ProductName;
        output.Frequency = Frequency;
        output.EvaporatorMassFlow = Inlet.MassFlow;
        output.CondenserMassFlow = Outlet.MassFlow;
        output.DGT = Outlet.Temperature;
        output.DGTWithoutCooling = Compressor.Outlet.Temperature;
        output.GeometricDisplacement = GeometricDisplacement;
        output.PowerConsumption = PowerConsumption;
        output.CurrentConsumption = CurrentConsumption;
        output.CosPhi = CosPhi;
        output.OilVolumeFlow = Compressor.OilVolumeFlow;
        output.CapacityRegulation = Compressor.CapacityRegulation;
        output.LICoolingCapacity = LICoolingCapacity;
        output.LiquidInjectionTemperature = LiTemperature;
        output.LiquidInjectionPressure = LiPressure;
        output.LiquidInjectionMassflow = LiMassFlow;
        output.AdditionalCoolingMode = AdditionalCoolingMode.LiquidInjection;
    }

    #endregion
}
