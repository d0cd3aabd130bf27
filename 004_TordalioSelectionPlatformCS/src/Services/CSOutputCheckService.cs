/*
 * Validates a calculated CS output by chaining two checks onto a successful Result with Then. The
 * first check requires that the subcooler outlet temperature is not below the eco dew temperature.
 * The second requires that MT and GST compressors keep their discharge temperature without cooling
 * under a fixed limit. Each failing check yields its own specific error result.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.SystemConditions;
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Results;

namespace Tordalio.Selection.Platform.CS.Services;

public class CSOutputCheckService : IOutputCheckService
{
    public async Task<Result> ValidateOutputs(
        ProductRefrigerant productRefrigerant, CompressorSystemInput input, CompressorSystemOutput output)
    {
        return Result.Success()
            .Then(() => ValidateLiquidSubcoolerTemperatureAndEcoDewTemperature(input, output))
            .Then(() => ValidateMaxDgtForCompressorsWithNoAdditionalCooling(input.CompressorData.Series, output.DGTWithoutCooling));
    }

    private static Result ValidateLiquidSubcoolerTemperatureAndEcoDewTemperature(
        CompressorSystemInput input, CompressorSystemOutput output)
    {
        // Only eco system conditions are checked. A null subcooler outlet, outlet temperature or
        // eco dew temperature makes the lifted comparison false, so the check passes.
        if (input.SystemConditions is EcoSystemConditions systemConditions
            && systemConditions.SubcoolerOutlet?.Temperature < output.EcoDewTemperature)
        {
            return new LiquidSubcoolerTemperatureBeyondTolerableRange();
        }

        return Result.Success();
    }

    public static Result ValidateMaxDgtForCompressorsWithNoAdditionalCooling(
        Series productSeries, double? dgtWithoutCooling)
    {
        bool isPotentiallyOutOfAppRange = productSeries is Series.MT or Series.GST;

        if (isPotentiallyOutOfAppRange)
        {
            // The limit is 383.15 K plus 0.5 K, which is 110 °C with a half-kelvin margin. A null
            // DGT compares false and passes.
            const double dgtMaxThresholdKelvin = 383.15 + 0.5;
            if (dgtWithoutCooling >= dgtMaxThresholdKelvin)
            {
                return new OutOfApplicationRangeDgtTooHigh();
            }
        }

        return Result.Success();
    }
}
