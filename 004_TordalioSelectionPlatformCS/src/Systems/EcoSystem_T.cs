/*
 * Solves a refrigerant cycle with an economiser. Injected resolvers build the compressor with its
 * eco inlet, the condenser, a subcooler module tied to the eco port, the expansion valve and the
 * evaporator, and these share refrigerant points. A Brent root search varies the eco mass flow
 * until the compressor's outlet flow equals suction flow plus eco flow. Each trial reruns the
 * components in flow order, and WriteOutput then reads capacities and eco figures from whatever
 * state the last trial left.
 */
using Tordalio.FluidData.RefrigerantPoint;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.SystemComponents;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.AdditionalHeatExchangers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Condensers;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Evaporators;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.ExpansionValves;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Tordalio.Selection.Platform.CS.Compressor;
using Tordalio.Selection.Platform.SystemConditions;
using Tordalio.Selection.Platform.Utils;
using Domain.Exceptions;
using Domain.Models.BriroLixEntities;
using Domain.Results;

namespace Tordalio.Selection.Platform.CS.Systems;

public class EcoSystem<T> : ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput>
    where T : IEcoCompressor<CompressorSystemInput, CompressorSystemOutput>
{
    private readonly ProductRefrigerant _productRefrigerant;
    
    private readonly CompressorResolver<T> _compressorResolver;
    private readonly CondenserResolver _condenserResolver;
    private readonly EvaporatorResolver _evaporatorResolver;
    private readonly ExpansionValveResolver _expansionValveResolver;
    private readonly SubCoolerResolver _subCoolerResolver;
    private readonly IFluidData _fluidData;

    
    /// <summary>
    /// The mass-balance residual must fall within this tolerance; MaxIterations caps the Brent
    /// search.
    /// </summary>
    private const double DeltaMassEquationTolerance = .000001;
    private const int MaxIterations = 1000;

    public EcoSystem(
        ProductRefrigerant productRefrigerant,
        CompressorResolver<T> compressorResolver,
        CondenserResolver condenserResolver, 
        EvaporatorResolver evaporatorResolver,
        ExpansionValveResolver expansionValveResolver, 
        SubCoolerResolver subCoolerResolver,
        IFluidData fluidData)
    {
        _productRefrigerant = productRefrigerant;
        _compressorResolver = compressorResolver;
        _condenserResolver = condenserResolver;
        _evaporatorResolver = evaporatorResolver;
        _expansionValveResolver = expansionValveResolver;
        _subCoolerResolver = subCoolerResolver;
        _fluidData = fluidData;
    }

    public ProductRefrigerant ProductRefrigerant => _productRefrigerant;

    public ICompressor<CompressorSystemInput,CompressorSystemOutput> GetCompressor(ISystemConditions systemConditions)
    {
        // The resolver needs suction and output points before any state is known, so placeholders
        // are made. The suction point is pinned to the high-pressure condition, and the output
        // point sits at the mean of high and low pressure with 10 of superheat: high 20 and low 4
        // give 12.
        var dummySuctionPoint = new RefrigerantPoint(new VaporFluidFunctions(_fluidData));
        dummySuctionPoint.SetPressureBoundaryCondition(systemConditions.HighPressure);
        var dummyOutputPoint = new RefrigerantPoint(new VaporFluidFunctions(_fluidData));
        var dummyPressure = (systemConditions.HighPressure + systemConditions.LowPressure) / 2;
        dummyOutputPoint.UpdateByPressureAndSuperheating(dummyPressure , 10);

        return _compressorResolver.Invoke(_productRefrigerant, _fluidData, systemConditions.CompressorInlet,
            dummySuctionPoint,
            dummyOutputPoint);
    }
    
    public async Task<Result<CompressorSystemOutput>> Run(CompressorSystemInput input)
    {
        // This same point is passed to the expansion valve as its outlet and to the evaporator as
        // its inlet, linking the two.
        var highPressureByCondenserOutput = new RefrigerantPoint(new TwoPhaseFluidFunctions(_fluidData));
        highPressureByCondenserOutput.SetPressureBoundaryCondition(input.SystemConditions.LowPressure);
        // Throws InvalidCastException if the resolver returns a compressor without an eco inlet.
        var ecoCompressor = (IEcoCompressor<CompressorSystemInput, CompressorSystemOutput>)GetCompressor(input.SystemConditions);
        
        var condenser = _condenserResolver(ecoCompressor.Outlet, input.SystemConditions.CondenserOutlet);
        
        // Input conditions must be EcoSystemConditions; any other type throws InvalidCastException
        // here.
        EcoSystemConditions ecoSystemConditions = (EcoSystemConditions)input.SystemConditions;
        // Receives the compressor's EcoInlet point, tying the subcooler to the eco port.
        var ecoSubCoolerModule = _subCoolerResolver(ecoSystemConditions.EcoMode, ecoSystemConditions.EcoTemperatureDifference, input.SystemConditions.CondenserOutlet,
            ecoSystemConditions.SubcoolerOutlet, ecoCompressor.EcoInlet);
        
        var expansionValve = _expansionValveResolver.Invoke(ecoSubCoolerModule.OutletToExpansionValve, highPressureByCondenserOutput);
        var evaporator = _evaporatorResolver.Invoke( highPressureByCondenserOutput, input.SystemConditions.CompressorInlet);
        
        var system = await SolveSystem(input, ecoCompressor, condenser, ecoSubCoolerModule,
            expansionValve, evaporator);
        
        if (system.IsFailure)
        {
            return system.Error;
        }

        return Result.Success(WriteOutput(input, ecoCompressor, condenser, ecoSubCoolerModule, evaporator));
    }

    private static async Task<Result> SolveSystem(
        CompressorSystemInput input, 
        IEcoCompressor<CompressorSystemInput, CompressorSystemOutput> ecoCompressor,
        ICondenser condenser, 
        ISubCooler ecoSubCoolerModule, 
        IExpansionValve expansionValve,
        IEvaporator evaporator)
    {
        // A first pass at zero eco flow sets the compressor's suction mass flow, which fixes the
        // upper bracket. A suction flow of 0.4 gives a search interval of [0, 0.2].
        double lowestMassflow = 0;

        await UpdateSystem(input, ecoCompressor, condenser, ecoSubCoolerModule, expansionValve, evaporator, lowestMassflow);

        var highestMassFlow = ecoCompressor.Inlet.MassFlow * .5;

        // Finds the eco mass flow in that interval at which the residual from UpdateSystem reaches
        // zero within tolerance.
        var massBalance = await Solvers.BrentRootFindingAsync(
            ecoMassFlowLambda => UpdateSystem(input, ecoCompressor, condenser, ecoSubCoolerModule, expansionValve, evaporator, ecoMassFlowLambda),
            lowestMassflow, highestMassFlow, DeltaMassEquationTolerance, MaxIterations);
        
        
        if (massBalance.IsFailure)
        {
            return new EcoCalculationFailedError(massBalance.Error);
        }

        return Result.Success();
    }


    private static async Task<Result<double>> UpdateSystem(
        CompressorSystemInput input,
        IEcoCompressor<CompressorSystemInput, CompressorSystemOutput> ecoCompressor,
        ICondenser condenser,
        ISubCooler ecoSubCoolerModule,
        IExpansionValve expansionValve,
        IEvaporator evaporator,
        double ecoMassFlow)
    {
        // The trial eco flow must be written before the compressor runs so the run uses it.
        ecoCompressor.EcoInlet.MassFlow = ecoMassFlow;
        var compressorResult = await ecoCompressor.Run(input);
        
        if (compressorResult.IsFailure)
        {
            return compressorResult.Error;
        }
        
        // The components run in flow order, each reading points the previous one just updated.
        // Reordering them would feed stale state downstream.
        condenser.Run();
        ecoSubCoolerModule.Run();
        expansionValve.Run();
        evaporator.Run(input.SystemConditions.UsefulSuperheat);
        
        // The residual is zero when mass is conserved. Outlet 0.5, eco 0.1 and suction 0.4 give 0.
        return ecoCompressor.Outlet.MassFlow - ecoCompressor.EcoInlet.MassFlow - ecoCompressor.Inlet.MassFlow;
    }

    private static CompressorSystemOutput WriteOutput(CompressorSystemInput input,
        IEcoCompressor<CompressorSystemInput, CompressorSystemOutput> ecoCompressor,
        ICondenser condenser, ISubCooler ecoSubCoolerModule, IEvaporator evaporator)
    {
        var output = new CompressorSystemOutput();
        // Fields assigned below come after these calls, so they override anything the components
        // wrote to the same fields.
        ecoCompressor.WriteOutput(output);
        condenser.WriteOutput(output);

        evaporator.WriteOutput(output);

        // Suction flow of the base compressor times the enthalpy drop from compressor inlet to
        // condenser outlet, plus subcooler capacity. A flow of 0.4 × (400 − 250) plus 5 gives 65.
        var evapCapacity = ecoCompressor.BaseCompressor.Inlet.MassFlow *
                           (ecoCompressor.Inlet.Enthalpy - condenser.Outlet.Enthalpy) + ecoSubCoolerModule.Capacity;
        
        output.CondenserCapacity = evapCapacity + ecoCompressor.PowerConsumption;
        // Only 95% of compressor power is counted here. Evaporating capacity 65 with power 20
        // gives 84, against 85 for CondenserCapacity.
        var condCapacityWithRadiation = evapCapacity + ecoCompressor.PowerConsumption * 0.95;

        
        output.EconomiserMassFlow = ecoCompressor.EcoInlet.MassFlow;
        output.EcoPressure = ecoCompressor.EcoInlet.Pressure;
        output.EcoDewTemperature = ecoCompressor.EcoInlet.TDew;
        output.EcoBubbleTemperature = ecoCompressor.EcoInlet.TBubble;
        output.SubcoolerCapacity = ecoSubCoolerModule.Capacity;
        
        output.LiquidTemperatureAfterSubcooler = ((EcoSystemConditions)input.SystemConditions).SubcoolerOutlet.Temperature;
        output.CondenserCapacityWithRadiation = condCapacityWithRadiation;
        output.EvaporatingCapacity = evapCapacity;
        output.Frequency = input.FrequencyInverter.Frequency;
        output.OperatingMode = input.SystemConfig.OperatingMode;
        
        return output;
    }
}
