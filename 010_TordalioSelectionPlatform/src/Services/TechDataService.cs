/*
 * Looks up a compressor by the product name taken from the input type string and returns its
 * maximum power and a multiplier. An unknown product yields a result holding only the
 * invalid-compressor error code. For inverter products, the power at 50 Hz is scaled by the ratio
 * of the nominal RPM chosen by the frequency code to the 50 Hz RPM. The multiplier is 2 for the
 * Magnification4Motors series and 1 otherwise.
 */
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Domain.Exceptions;
using Domain.Models;
using Domain.Utils;

namespace Tordalio.Selection.Platform.Services;

/// <summary>
///     Service to retrieve compressor technical data.
///     Handles VSD power adjustments based on frequency.
/// </summary>
public class TechDataService(
    IProductsRepository productsRepository,
    double nominalRPMFor50Hz,
    double nominalRPMFor60Hz)
    : ITechDataService
{
    private readonly IProductsRepository _productsRepository = productsRepository;
    private readonly double _nominalRPMFor50Hz = nominalRPMFor50Hz;
    private readonly double _nominalRPMFor60Hz = nominalRPMFor60Hz;

    /// <summary>
    /// A new error instance is created on each access just to read its code.
    /// </summary>
    private static int InvalidCompressorErrorCode => new InvalidCompressorError().ErrorCode;

    /// <summary>
    ///     Retrieves compressor technical data including power consumption and multiplier.
    /// </summary>
    public async Task<TechDataOutputDto> GetTechData(TechDataInputDto techDataInput)
    {
        var productName = ProductUtils.GetProductNameAndOilSuffix(techDataInput.i_Typ).ProductName;
        var product = await _productsRepository.GetProductByName(productName);

        if (product == null)
        {
            return new TechDataOutputDto { result = InvalidCompressorErrorCode };
        }

        // An i_Net of 200 gives code 2, which selects the 60 Hz RPM below.
        var goalFrequency = techDataInput.i_Net / 100;
        var maxPower = product.MaxPowerConsumptionAt50Hz;

        if (product.FIType != FrequencyInverterType.WITHOUT)
        {
            var factor = goalFrequency switch
            {
                1 or 3 => _nominalRPMFor50Hz,
                2 or 4 => _nominalRPMFor60Hz,
                _ => 0
            };

            // Codes 1 and 3 leave the power unchanged; any code outside 1 to 4 makes the factor 0
            // and the power 0.
            maxPower *= factor / _nominalRPMFor50Hz;
        }

        return new TechDataOutputDto
        {
            o_Mult = product.Series == Series.Magnification4Motors ? 2 : 1,
            o_PC = (float)maxPower
        };
    }
}
