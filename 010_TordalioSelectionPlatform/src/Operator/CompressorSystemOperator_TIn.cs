/*
 * Runs a compressor refrigerant system over a set of inputs and turns the results into a system
 * report. CalculateReport runs each input in order, stops at the first failure, then pairs each
 * input with its output and passes the pairs to BuildReport. The remaining helpers change existing
 * outputs in place. One re-runs an input under norm system conditions. Another runs the system at
 * the minimum and highest valid inverter frequencies and scales capacities by the ratio of
 * condenser mass flows. Each run goes through the compressor-typed view of the base class's
 * RefrigerantSystem.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Domain.Models;
using Domain.Results;

namespace Tordalio.Selection.Platform.Operator;

public partial class CompressorSystemOperator<TIn> : Operator<TIn, CompressorSystemOutput> where TIn : CompressorSystemInput
{
    private readonly IInputCheckService _inputCheckService;
    private readonly IOutputCheckService _outputCheckService;

    /// <summary>
    /// Casts the base class's RefrigerantSystem to the compressor interface that the constructor
    /// takes. Direct calls through this property then return CompressorSystemOutput results.
    /// </summary>
    public ICompressorRefrigerantSystem<TIn, CompressorSystemOutput> CompressorSystem => (ICompressorRefrigerantSystem<TIn, CompressorSystemOutput>)RefrigerantSystem;

    public CompressorSystemOperator(
        ICompressorRefrigerantSystem<TIn, CompressorSystemOutput> refrigerantSystem,
        APIinput apiInput,
        SystemConditionsOperatingMode[] conditionsAndModes,
        IEnumerable<TIn> compressorSystemInputs,
        IEnumerable<ISystemConditions> normSystemConditionsPerOP,
        IFluidData fluidData,
        ILimitsService limitsService,
        IProductsRepository productsRepository,
        IInputCheckService inputCheckService,
        IOutputCheckService outputCheckService)
        : base(
            refrigerantSystem,
            apiInput,
            conditionsAndModes,
            compressorSystemInputs,
            normSystemConditionsPerOP,
            fluidData,
            limitsService,
            productsRepository)
    {
        // The system's total nominal displacement is taken from the nominal displacement of the
        // refrigerant system's one product.
        SystemInfo = new RefrigerantSystemInfo
        {
            TotalNominalDisplacement = refrigerantSystem.ProductRefrigerant.Product.NominalDisplacement
        };
        _inputCheckService = inputCheckService;
        _outputCheckService = outputCheckService;
    }
    
    public override async Task<Result<ISystemReport>> CalculateReport()
    {
        // Inputs run one after another. The first failed run returns its error as the report
        // failure, and any outputs already gathered are dropped.
        var outputs = new List<Result<CompressorSystemOutput>>();
        foreach (var input in CompressorSystemInputs)
        {
            var output = await RefrigerantSystem.Run(input);
            if (output.IsFailure) return (Result<ISystemReport>)output.Error;
            outputs.Add(output);
        }

        // Zip pairs inputs and outputs by position. Every kept output succeeded, so both sequences
        // have the same length and no input loses its output.
        var inputsAndOutputs = CompressorSystemInputs
            .Zip(outputs.Select(o => o.Value))
            .ToList();

        return await BuildReport(inputsAndOutputs);
    }

    /// <summary>
    /// Appends the input refrigerant's oil suffix to each output's compressor name, changing the
    /// outputs in place. A null suffix leaves the name as it is, and calling this twice appends the
    /// suffix twice.
    /// </summary>
    private static void AppendOilSuffixes(IEnumerable<(TIn Input, CompressorSystemOutput Output)> results)
    {
        foreach (var (input, output) in results)
        {
            if (input.Refrigerant.OilSuffix is { } suffix)
            {
                output.CompressorName += suffix;
            }
        }
    }
    private async Task<CompressorSystemOutput> ProcessNormConditions(
        ((TIn, ISystemConditions), CompressorSystemOutput) inputAndOutput)
    {
        var (input, normSystemConditions) = inputAndOutput.Item1;
        var output = inputAndOutput.Item2;
        // A record with-expression copies the input with only SystemConditions replaced. The copy
        // keeps the input's runtime type, so the cast back to TIn works.
        var normConditionInput = (TIn)(((CompressorSystemInput)input) with { SystemConditions = normSystemConditions });
            
        var normP0EvapResult = await CompressorSystem.Run(normConditionInput);
        
        // Norm values are written only when the run succeeds and the inlet temperature is at least
        // the evaporating temperature. Otherwise both norm fields keep their previous values, and
        // a failed norm run is not reported.
        if (normP0EvapResult.IsSuccess && normConditionInput.SystemConditions.CompressorInlet.Temperature >= normConditionInput.SystemConditions.EvaporatingTemperature)
        {
            output.NormEvaporatingCapacity = normP0EvapResult.Value.EvaporatingCapacity;
            output.NormPowerConsumption = normP0EvapResult.Value.PowerConsumption;
        }
        
        return output;
    }

    private async Task<Result> ProcessFrequencyLimits(CompressorSystemOutput output, TIn minFrequencyInput)
    {
        // Without an inverter there is no frequency range, so both limits are set to zero and no
        // capacity limits are computed.
        if (minFrequencyInput.FrequencyInverter.Type == FrequencyInverterType.WITHOUT)
        {
            output.MinFrequency = 0;
            output.MaxFrequency = 0;
            return Result.Success();
        }

        var compressorOutputMinFrequency = await RunSystemAndGetOutput(minFrequencyInput);
        if (compressorOutputMinFrequency.IsFailure) return (Result)compressorOutputMinFrequency.Error;
        var minMassFlow = compressorOutputMinFrequency.Value.CondenserMassFlow;
        
        output.MinFrequency = LimitsService.GetFiValueFromInput(minFrequencyInput);
                
        // The capacity limits below need both mass flows, so a failure at either frequency stops
        // the method before any capacity limit is written.
        var outputMaxFrequency = await CalcAtHighestValidFrequency(minFrequencyInput);
        if (outputMaxFrequency.IsFailure) return (Result)outputMaxFrequency.Error;
        var maxMassFlow = outputMaxFrequency.Value.CondenserMassFlow;
        
        output.MaxFrequency = outputMaxFrequency.Value.Frequency;
        
        // For CO2 the reference capacity is EvaporatingCapacity; for other refrigerants it is
        // EvaporatorCapacity.
        if (minFrequencyInput.Refrigerant.IsRefrigerantCO2)
        {
            output.MinEvaporatorCapacity = CalculateCapacityForDifferentMassflow(output.EvaporatingCapacity, output.CondenserMassFlow, minMassFlow);
            output.MaxEvaporatorCapacity = CalculateCapacityForDifferentMassflow(output.EvaporatingCapacity, output.CondenserMassFlow, maxMassFlow);
        }
        else
        {
            output.MinEvaporatorCapacity = CalculateCapacityForDifferentMassflow(output.EvaporatorCapacity, output.CondenserMassFlow, minMassFlow);
            output.MaxEvaporatorCapacity = CalculateCapacityForDifferentMassflow(output.EvaporatorCapacity, output.CondenserMassFlow, maxMassFlow);
        }
        
        // Each condenser limit is the scaled evaporator capacity plus the power consumption from
        // the run at that same frequency.
        output.MinCondenserCapacity = 
            output.MinEvaporatorCapacity + 
            compressorOutputMinFrequency.Value.PowerConsumption;
        
        output.MaxCondenserCapacity = 
            output.MaxEvaporatorCapacity + 
            outputMaxFrequency.Value.PowerConsumption;

        return Result.Success();
    }
    
    /// <summary>
    /// Capacity is taken to scale linearly with mass flow. For example, 10 at a reference flow of
    /// 0.05 gives 10 × 0.03 / 0.05 = 6 at a flow of 0.03. A zero reference flow gives infinity or
    /// NaN under double division; it does not throw.
    /// </summary>
    private static double CalculateCapacityForDifferentMassflow(
        double capacityAtReferenceCondition,
        double massFlowAtReferenceCondition,
        double massFlowAtDifferentCondition)
    {
        return capacityAtReferenceCondition * massFlowAtDifferentCondition / massFlowAtReferenceCondition;
    }

    private async Task<Result<CompressorSystemOutput>> RunSystemAndGetOutput(TIn input)
    {
        return await CompressorSystem.Run(input);
    }
    
}
