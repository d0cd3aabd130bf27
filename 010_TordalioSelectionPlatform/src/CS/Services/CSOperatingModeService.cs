/*
 * Adapts the shared operating mode service to the CS module. It passes the fluid data, products
 * repository, limits service and mean temperature converter unchanged to the base class. It limits
 * the module's valid operating modes to WR alone.
 */
using Tordalio.FluidData;

using Domain.Models;
using Domain.Models.BriroLixEntities;

using Tordalio.Selection.Platform.Cop.Services;
using Tordalio.Selection.Platform.Repositories;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.Utils;

using Microsoft.Extensions.DependencyInjection;
using Domain.Exceptions;

namespace Tordalio.Selection.Platform.CS.Services;

public class CSOperatingModeService: OperatingModeService
{
    public CSOperatingModeService(
        IFluidData fluidData,
        [FromKeyedServices] IProductsRepository productsRepository,
        [FromKeyedServices] ILimitsService limitsService,
        [FromKeyedServices] MeanTemperatureConverter meanTemperatureConverter ) : base
        (
            fluidData,
            productsRepository,
            limitsService,
            meanTemperatureConverter
        ) { }

    /// <summary>
    /// A new array is built on each call, so a caller that changes it does not affect later
    /// results.
    /// </summary>
    public override OperatingMode[] GetValidOperatingModesForModule()
    {
        return new OperatingMode[] { OperatingMode.WR };
    }
}
