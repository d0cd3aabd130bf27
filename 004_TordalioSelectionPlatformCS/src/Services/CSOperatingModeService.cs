/*
 * Provides the CS operating mode service. Its repository, limits service and mean-temperature
 * converter are resolved under the module's keyed DI registration and passed to the base. STANDARD
 * is the only operating mode the module offers as valid.
 */
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.Utils;
using Domain.Models;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.CS.Services;

public class CSOperatingModeService : OperatingModeService
{
    public CSOperatingModeService(
        [FromKeyedServices(ServiceKeys.ModuleKey)]
        IProductsRepository productsRepository,
        [FromKeyedServices(ServiceKeys.ModuleKey)]
        ILimitsService limitsService,
        [FromKeyedServices(ServiceKeys.ModuleKey)]
        MeanTemperatureConverter meanTemperatureConverter
    ) : base(productsRepository, limitsService, meanTemperatureConverter)
    {
    }

    public override OperatingMode[] GetValidOperatingModesForModule()
    {
        return [OperatingMode.STANDARD];
    }
}
