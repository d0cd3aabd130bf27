/*
 * Wraps a compressor refrigerant system whose output type is CompressorSystemOutput, together with
 * its inputs, conditions, fluid data and services, into a CompressorSystemOperator with the same
 * input type. ToOperator passes every argument unchanged, in the same order, to ToDefaultOperator.
 * ToDefaultOperator hands them straight to the operator's constructor. Neither method checks,
 * copies or changes any argument.
 */
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using System.Collections.Generic;

namespace Tordalio.Selection.Platform.Operator;

public static class OperatorExtensions
{
    /// <summary>
    /// Both methods share the same TIn constraint to CompressorSystemInput, so the system and its
    /// inputs pass through without conversion.
    /// </summary>
    public static CompressorSystemOperator<TIn> ToOperator<TIn>(
        this ICompressorRefrigerantSystem<TIn, CompressorSystemOutput> system,
        APIinput apiInput,
        SystemConditionsOperatingMode[] conditionsAndModes,
        IEnumerable<TIn> compressorSystemInput,
        IEnumerable<ISystemConditions> normSystemConditionsPerOP,
        IFluidData fluidData,
        ILimitsService limitsService,
        IProductsRepository productsRepository,
        IInputCheckService inputCheckService,
        IOutputCheckService outputCheckService) where TIn : CompressorSystemInput =>
        ToDefaultOperator(system, apiInput, conditionsAndModes, compressorSystemInput, normSystemConditionsPerOP,
            fluidData, limitsService, productsRepository, inputCheckService, outputCheckService);

    /// <summary>
    /// The target-typed new builds CompressorSystemOperator&lt;TIn&gt; from the return type. It
    /// receives the input and output check services in addition to the arguments the Operator base
    /// constructor takes.
    /// </summary>
    public static CompressorSystemOperator<TIn> ToDefaultOperator<TIn>(
        this ICompressorRefrigerantSystem<TIn, CompressorSystemOutput> defaultSystem,
        APIinput apiInput,
        SystemConditionsOperatingMode[] conditionsAndModes,
        IEnumerable<TIn> compressorSystemInput,
        IEnumerable<ISystemConditions> normSystemConditionsPerOP,
        IFluidData fluidData,
        ILimitsService limitsService,
        IProductsRepository productsRepository,
        IInputCheckService inputCheckService,
        IOutputCheckService outputCheckService) where TIn : CompressorSystemInput =>
        new(defaultSystem, apiInput, conditionsAndModes, compressorSystemInput,
            normSystemConditionsPerOP, fluidData, limitsService, productsRepository, inputCheckService, outputCheckService);
}
