using Tordalio.FluidData;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.DbContexts;
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.Repositories;
using Tordalio.Selection.Platform.Services;
using System.Collections.Generic;

namespace Tordalio.Selection.Platform.Operator;

public static class OperatorExtensions
{
    /// <summary>
    /// The input check service is accepted but not passed on, so this gives the same operator as
    /// ToDefaultOperator.
    /// </summary>
    public static CompressorSystemOperator ToOperator(
        this ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput> system,
        APIinput apiInput,
        SystemConditionsOperatingMode[] conditionsAndModes,
        IEnumerable<CompressorSystemInput> compressorSystemInput,
        IEnumerable<SystemConditions> normSystemConditionsPerOP,
        IFluidData fluidData,
        IDbContext dbContext,
        ILimitsService limitsService,
        IProductsRepository productsRepository,
        IInputCheckService inputCheckService) =>
        ToDefaultOperator(system, apiInput, conditionsAndModes, compressorSystemInput, normSystemConditionsPerOP,
            fluidData, dbContext, limitsService, productsRepository);

    /// <summary>
    /// Builds the operator and sets SystemInfo in the initializer, as the required member demands.
    /// The total nominal displacement is the product's nominal displacement alone, so the system is
    /// counted as one product.
    /// </summary>
    public static CompressorSystemOperator ToDefaultOperator(
        this ICompressorRefrigerantSystem<CompressorSystemInput, CompressorSystemOutput> defaultSystem,
        APIinput apiInput,
        SystemConditionsOperatingMode[] conditionsAndModes,
        IEnumerable<CompressorSystemInput> compressorSystemInput,
        IEnumerable<SystemConditions> normSystemConditionsPerOP,
        IFluidData fluidData,
        IDbContext dbContext,
        ILimitsService limitsService,
        IProductsRepository productsRepository) =>
        new CompressorSystemOperator(defaultSystem, apiInput, conditionsAndModes, compressorSystemInput,
            normSystemConditionsPerOP, fluidData, dbContext, limitsService, productsRepository)
        {
            SystemInfo = new RefrigerantSystemInfo()
            {
                TotalNominalDisplacement = defaultSystem.Product.NominalDisplacement
            }
        };
}
