using Tordalio.Selection.Platform.Abstractions.Repositories;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.Utils;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.VELVORA.Services
{
    /// <summary>
    /// Service that calculates Normal mode attributes for a VELVORA compressor.
    /// </summary>
    public class VELVORAOperatingModeService(
        [FromKeyedServices(ProductLine.XHHK)]IProductsRepository productsRepository,
        [FromKeyedServices(ProductLine.XHHK)]ILimitsService limitsService,
        [FromKeyedServices(ProductLine.XHHK)]MeanTemperatureConverter meanTemperatureConverter)
        : OperatingModeService(productsRepository, limitsService, meanTemperatureConverter);
}
