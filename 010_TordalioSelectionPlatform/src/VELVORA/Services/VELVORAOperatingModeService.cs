/*
 * Module operating-mode service that hands its keyed dependencies to the shared base and restricts
 * the valid modes to Eva, AC and CO2.
 */
using Tordalio.FluidData;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Repositories;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.Utils;
using Domain.Models;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.VELVORA.Services;

public class VELVORAOperatingModeService : OperatingModeService
{
    public VELVORAOperatingModeService(IFluidData fluidData, [FromKeyedServices] IProductsRepository productsRepository, [FromKeyedServices] ILimitsService limitsService, [FromKeyedServices] MeanTemperatureConverter meanTemperatureConverter)
        : base(fluidData, productsRepository, limitsService, meanTemperatureConverter)
    {
    }

    public override OperatingMode[] GetValidOperatingModesForModule()
    {
        // The collection expression builds a new array on each call.
        return [OperatingMode.Eva, OperatingMode.AC, OperatingMode.CO2];
    }
}
