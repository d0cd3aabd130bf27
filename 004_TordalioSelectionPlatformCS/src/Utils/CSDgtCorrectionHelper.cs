/*
 * Corrects a system's DGT: when liquid injection or oil cooling is active it starts from the DGT
 * without cooling, otherwise from the plain DGT, then subtracts a fixed offset chosen by
 * refrigerant code.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Models;

namespace Tordalio.Selection.Platform.CS.Utils {
    internal static class CSDgtCorrectionHelper {
        internal static double GetCorrectedDgt ( CompressorSystemOutput output, string refrigerantCode ) {
            var correctionFactor = output.AdditionalCoolingMode switch {
                AdditionalCoolingMode.LiquidInjection => output.DGTWithoutCooling.Value,
                AdditionalCoolingMode.OilCooling => output.DGTWithoutCooling.Value,
                _ => output.DGT
            };

            // Codes must match exactly, so an unlisted code subtracts nothing. Example: R22 with a
            // base of 100 gives 97.
            var dgtCorrection = refrigerantCode switch {
                "R22" => 3,
                "R404A" or "R507A" or "R407A" or "R407F" => 2,
                "R407C" => 1,
                _ => 0
            };

            return correctionFactor - dgtCorrection;
        }
    }
}
