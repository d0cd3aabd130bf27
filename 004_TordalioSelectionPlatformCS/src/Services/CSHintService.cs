/*
 * Computes advisory flag sets for a compressor system report and stores them on the report.
 * CheckAndAssignHints is the entry point. It builds an empty Hints value and passes it through a
 * fixed chain of steps, each of which ORs flag values into Hint1, Hint2 or Hint3 and hands the
 * value back, before assigning the result to report.Hints. Some steps ask the limits service
 * whether any operating point falls in a named region, or read a stored product hint from the
 * repository. The rest test series, refrigerant code, motor version and per-point outputs. Because
 * flags are only ever ORed in, a step can add bits but never clear those set by an earlier step.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Tordalio.Selection.Platform.Abstractions.SearchFocus;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.CS.Utils;
using Tordalio.Selection.Platform.Utils;
using static Domain.Limits.RegionType;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Utils;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.CS.Services;

/// <summary>
/// Service class to assigns three types of Hints, Hint1, Hint2 and Hint3.
/// 
/// ========== HINT 1: Similar to warnings. Direct explanation to the user ==========
/// HINTS: 
///     32768     // Minimum discharge gas temperature
///
/// ========== HINT 2: Probably less relevant for the user ==========
/// HINTS:
///     16        // Flammable refrigerant
///     
/// ========== HINT 3 ==========
/// HINTS:
///     64        // Confirm motor protection module for high TC
/// </summary>
public class CSHintService : IHintService
{
    // Private fields that are injected through constructor
    private readonly ILimitsService _limitsService;
    private readonly IHintsRepository _hintsRepository;
    private readonly ISearchFocus _searchFocus;

    /// <summary>
    /// Each dependency is resolved from the container by its CS key, so services registered under
    /// other keys are not used here.
    /// </summary>
    public CSHintService([FromKeyedServices(ServiceKeys.CSLimits)] ILimitsService limitsService
        , [FromKeyedServices(ServiceKeys.CSHints)] IHintsRepository hintsRepository
        , [FromKeyedServices(ServiceKeys.CSSearchFocus)] ISearchFocus searchFocus
        )
    {
        _limitsService = limitsService;
        _hintsRepository = hintsRepository;
        _searchFocus = searchFocus;
    }

    /// <summary>
    /// Main method for CS products.
    /// Calculation functions can differ between CS and CSModulating, so publicly implemented CS class will be used for both.
    /// </summary>
    public async Task CheckAndAssignHints(ISystemReport systemReport, int numOfReports)
    {
        // Reports of any other type are left untouched and receive no hints.
        if (systemReport is not CompressorSystemReport report) return;

        Hints hints = new();
        ProductRefrigerant productRefrigerant = report.ProductRefrigerant;
        var inputs = report.APIinput;
        // Captured once up front; in this class only the sizing step compares the capacity request
        // against this value.
        var capacityRequestOutput = _searchFocus.GetSearchVariable(report);

        // Steps run in sequence on one Hints value. Since each only ORs bits in and none reads the
        // flags, the order decides which awaits happen first but not the final flags.
        hints = await GetAdditionalCoolingHint(report, productRefrigerant, hints);
        hints = AssignMinimumDischargeGasTemperatureHint(report, productRefrigerant, hints);
        hints = AssignTentativeDataHint(productRefrigerant, hints);
        hints = AssignIndividualAgreementHint(productRefrigerant.RefrigerantCode, hints);
        hints = await AssignAsercomHints(report, productRefrigerant, hints);
        hints = AssignHigherOilVolumeFlowHint(productRefrigerant.RefrigerantCode, hints);
        hints = AssignAdditionalOilHint(report, hints);
        hints = AssignFlammableRefrigerantHint(productRefrigerant.RefrigerantCode, hints);
        hints = AssignHighTcMotorProtectionHint(report, hints);
        hints = AssignCompressorSizingHint(inputs, capacityRequestOutput, numOfReports, hints);
        hints = await AssignBSE170Hint(systemReport.APIinput, productRefrigerant, hints);

        // The report receives the accumulated flags only after every step has completed, so an
        // exception in any step leaves report.Hints as it was.
        report.Hints = hints;
    }

    private async Task<Hints> AssignBSE170Hint(Abstractions.Inputs.APIinput apInput, ProductRefrigerant productRefrigerant, Hints hints)
    {
        // Asks whether any operating point lies in the BSE170 region for the given capacity
        // regulation and user mode. A true result sets the Hint2 flag below; a false one leaves
        // hints unchanged.
        var anyOutside = await _limitsService.IsAnyOperatingPointInside<BSE170>(
                apInput.OperatingPoints,
                productRefrigerant,
                apInput.CompressorData.CapacityRegulation,
                apInput.Settings.UserMode);

        if (anyOutside) hints.Hint2 |= 1073741824;

        return hints;
    }

    private async Task<Hints> AssignAsercomHints(CompressorSystemReport report, ProductRefrigerant productRefrigerant, Hints hints)
    {
        var input = report.APIinput;

        // The product's stored hint applies only to type-specification runs at capacity regulation
        // 100 with a standard motor. Any other combination returns hints unchanged without
        // querying the repository.
        if (input.CalculationConfig.CalculationMode == CalculationMode.TypeSpecification
            && input.CompressorData.CapacityRegulation == 100
            && MotorHelper.IsMotorStandard(input))
        {
            var hintsForProduct = await _hintsRepository.GetFirstPositionHint(productRefrigerant.ProductId, productRefrigerant.RefrigerantCode);
            // The repository result may be null, and so may its AsercomHint; either case adds
            // nothing. The stored value is ORed into Hint1 as-is, so it may carry several flags at
            // once.
            var asercomHint = hintsForProduct?.AsercomHint;

            if (asercomHint != null)
            {
                hints.Hint1 |= (int)asercomHint;
            }
        }
        return hints;

    }

    /// <summary>
    /// 2:      Additional cooling applied or any operating point inside an additional cooling region
    /// </summary>
    private async Task<Hints> GetAdditionalCoolingHint(CompressorSystemReport report, ProductRefrigerant productRefrigerant, Hints hints)
    {
        var apiInput = report.APIinput;
        // Only single-product inputs are checked. With zero or several products no flag is added
        // and the limits service is never queried.
        if (apiInput.Products.Count != 1) return hints;

        // Cooling counts as applied only when an output's active mode has positive capacity for
        // that mode.
        bool isAdditionalCoolingApplied = report.Outputs.Any(IsAdditionalCoolingApplied);
        // The three region queries are awaited one after another, and all of them run even when an
        // earlier check has already decided the flag.
        bool isInsideAdditionalCoolingRegion = await _limitsService.IsAnyOperatingPointInside<LiquidInjection>(apiInput.OperatingPoints, productRefrigerant, apiInput.CompressorData.CapacityRegulation, apiInput.Settings.UserMode);
        bool isInsideSuctionGasTemperatureRegion = await _limitsService.IsAnyOperatingPointInside<OilCooling>(apiInput.OperatingPoints, productRefrigerant, apiInput.CompressorData.CapacityRegulation, apiInput.Settings.UserMode);
        bool isInsideSuctionGasSuperheatRegion = await _limitsService.IsAnyOperatingPointInside<SuperheatLessThan>(apiInput.OperatingPoints, productRefrigerant, apiInput.CompressorData.CapacityRegulation, apiInput.Settings.UserMode);

        // Any one of the four conditions is enough to set flag 2 in Hint1.
        if (isAdditionalCoolingApplied || isInsideAdditionalCoolingRegion || isInsideSuctionGasTemperatureRegion || isInsideSuctionGasSuperheatRegion)
        {
            hints.Hint1 |= 2;
        }
        return hints;
    }

    /// <summary>
    /// 
    /// (CSHP, CSH2T)      
    /// 32768:          DGT < TC + 10
    ///
    /// Without additional cooling:
    /// (DGTCSWGroup                    CSW2 & CSH)
    /// 262144 (Hint2): DGT < TC + 15
    /// 
    /// (DGTFirstGroup)
    /// 32768:          DGT < TC + 20
    /// 
    /// (CS & CSH                   Refrigerant R407C)
    /// 131072:         DGT < TC + 30
    /// 
    /// (CS                         Refrigerant R22)
    /// 131072:         DGT < TC + 30
    /// </summary>
    private static Hints AssignMinimumDischargeGasTemperatureHint(CompressorSystemReport report, ProductRefrigerant productRefrigerant, Hints hints)
    {
        // CSHP and CSH2T use their own 10-degree margin and skip the group logic below entirely.
        if (productRefrigerant.Product.Series == Series.CSHP || productRefrigerant.Product.Series == Series.CSH2T)
        {
            return AssignCshpCsh2tMinimumDischargeGasTemperatureHint(report, productRefrigerant.RefrigerantCode, hints);
        }

        Product product = productRefrigerant.Product;
        string refrigerantCode = productRefrigerant.RefrigerantCode;

        // A CSW2 or CSH product with a listed refrigerant belongs to the CSW group. The first
        // group is only considered when that does not apply, so a product is never in both.
        var isDgtCswGroup = ((product.Series == Series.CSW2 || product.Series == Series.CSH) &&
                            RefrigerantConstants.MinDgtCswGroupRefrigerants.Contains(refrigerantCode));

        var isDgtFirstGroup = !isDgtCswGroup && RefrigerantConstants.MinDgtFirstGroupRefrigerants.Contains(refrigerantCode);

        var isMinDgtCombination = IsMinimumDischargeGasTemperatureCombination(product.Series, refrigerantCode);

        var operatingPoints = report.APIinput.OperatingPoints;
        var outputs = report.Outputs;

        // Output i is paired with operating point i, and the loop stops at the shorter of the two
        // lists.
        for (var outputIndex = 0; outputIndex < outputs.Length && outputIndex < operatingPoints.Count; outputIndex++)
        {
            var output = outputs[outputIndex];
            // True when the output's mode is neither liquid injection nor oil cooling; all three
            // checks below require this.
            var isAdditionalCoolingNotCalculated = output.AdditionalCoolingMode is not
                (AdditionalCoolingMode.LiquidInjection or AdditionalCoolingMode.OilCooling);
            var correctedDischargeGasTemperature = GetCorrectedDischargeGasTemperature(output, refrigerantCode);

            // For each point the checks run in order: CSW group, then first group, then the series
            // and refrigerant combination. The method returns on the first match, so at most one
            // of the three flags is set. For example, a first-group product without cooling, with
            // TC 318.15 and corrected DGT 330, gives 330 < 338.15. That sets 32768 in Hint1, and
            // later points are not examined.
            if (isDgtCswGroup && isAdditionalCoolingNotCalculated &&
                correctedDischargeGasTemperature < operatingPoints[outputIndex].TC + 15)
            {
                hints.Hint2 |= 262144;
                return hints;
            }

            if (isDgtFirstGroup && isAdditionalCoolingNotCalculated &&
                correctedDischargeGasTemperature < operatingPoints[outputIndex].TC + 20)
            {
                hints.Hint1 |= 32768;
                return hints;
            }
            if (isMinDgtCombination && isAdditionalCoolingNotCalculated &&
                correctedDischargeGasTemperature < operatingPoints[outputIndex].TC + 30)
            {
                hints.Hint1 |= 131072;
                return hints;
            }
        }

        // Reached when no paired point falls below its margin, or when either list is empty.
        return hints;
    }

    private static Hints AssignCshpCsh2tMinimumDischargeGasTemperatureHint(CompressorSystemReport report, string refrigerantCode, Hints hints)
    {
        var operatingPoints = report.APIinput.OperatingPoints;
        var outputs = report.Outputs;

        // Uses the same pairing as the general method. The first point whose corrected DGT is
        // below TC plus 10 sets 32768 in Hint1 and ends the scan.
        for (var outputIndex = 0; outputIndex < outputs.Length && outputIndex < operatingPoints.Count; outputIndex++)
        {
            var correctedDischargeGasTemperature = GetCorrectedDischargeGasTemperature(outputs[outputIndex], refrigerantCode);

            if (correctedDischargeGasTemperature < operatingPoints[outputIndex].TC + 10)
            {
                hints.Hint1 |= 32768;
                return hints;
            }
        }

        return hints;
    }

    private static bool IsMinimumDischargeGasTemperatureCombination(Series series, string refrigerantCode)
    {
        // The is-pattern binds before &&, so this matches CS with either R22 or R407C. CSH
        // qualifies only with R407C.
        if (series == Series.CS && refrigerantCode is "R22" or "R407C")
        {
            return true;
        }

        return series == Series.CSH && refrigerantCode == "R407C";
    }

    private static double GetCorrectedDischargeGasTemperature(Abstractions.CompressorSystem.CompressorSystemOutput output,string refrigerantCode)
    {
        // The threshold comparisons use the helper's corrected discharge gas temperature for the
        // given refrigerant rather than a raw output value.
        return CSDgtCorrectionHelper.GetCorrectedDgt(output, refrigerantCode);
    }

    private static bool IsAdditionalCoolingApplied(Abstractions.CompressorSystem.CompressorSystemOutput output)
    {
        // A cooling mode that is set but has zero capacity counts as not applied, and any other
        // mode yields false.
        return output.AdditionalCoolingMode switch
        {
            AdditionalCoolingMode.LiquidInjection => output.LICoolingCapacity > 0,
            AdditionalCoolingMode.OilCooling => output.OilCoolerCapacity > 0,
            _ => false
        };
    }

    /// <summary>
    /// 1:      R515B           Series.CS, MotorVersion = Motor2
    /// 1:      R515B, R1234ze  Series.CS, MotorVersion = Motor1
    /// 1:      Series.CSHP, HSD, CSH2T           
    /// 
    /// NOTE that the code cannot check only the refrigerant due to the other series using R1234, or R515B. 
    /// Therefore the Series and Motor version are specifically checked here.
    /// </summary>
    private static Hints AssignTentativeDataHint(ProductRefrigerant productRefrigerant, Hints hints)
    {
        Product product = productRefrigerant.Product;
        string refrigerant = productRefrigerant.RefrigerantCode;

        // The three checks are independent, so several may match; setting flag 1 again has no
        // further effect.
        if (refrigerant == "R515B" && product.Series == Series.CS && product.MotorVersion == 2)
        {
            hints.Hint1 |= 1;
        }
        if ((refrigerant == "R515B" || refrigerant == "R1234ze(E)") && product.Series == Series.CS && product.MotorVersion == 1)
        {
            hints.Hint1 |= 1;
        }
        // These series get the flag for every refrigerant and motor version.
        if (product.Series is Series.CSHP or Series.HSD or Series.CSH2T)
        {
            hints.Hint1 |= 1;
        }
        return hints;
    }

    /// <summary>
    /// 128:            Individual agreement refrigerants
    /// </summary>
    private static Hints AssignIndividualAgreementHint(string refrigerant, Hints hints)
    {
        if (RefrigerantConstants.IndividualAgreementRefrigerants.Contains(refrigerant))
        {
            hints.Hint1 |= 128;
        }

        return hints;
    }

    /// <summary>
    /// 512:        CapacityRequest > Output
    /// 256:        CapacityRequest < Output
    /// </summary>
    private static Hints AssignCompressorSizingHint(
        Abstractions.Inputs.APIinput apiInput,
        double capacityRequestOutput,
        int numOfReports,
        Hints hints)
    {
        // Sizing is only judged for a single report in capacity-specification mode. For example, a
        // request of 50 against a result of 45 sets 512, and against 55 it sets 256. Exact
        // equality sets neither.
        var isCalculate = apiInput.CalculationConfig.CalculationMode == CalculationMode.CapacitySpecification;
        if (numOfReports > 1 || !isCalculate) return hints;

        if (apiInput.CalculationConfig.CapacityRequest > capacityRequestOutput)
        {
            hints.Hint1 |= 512;
        }

        else if (apiInput.CalculationConfig.CapacityRequest < capacityRequestOutput)
        {
            hints.Hint1 |= 256;
        }


        return hints;
    }
    /// <summary>
    /// 8388608:    R404A, R507A, R407A, R407F
    /// </summary>
    private static Hints AssignHigherOilVolumeFlowHint(string refrigerant, Hints hints)
    {
        // Plain string equality is ordinal and case-sensitive, so other spellings of these codes
        // add nothing.
        if (refrigerant == "R404A" || refrigerant == "R507A" || refrigerant == "R407A" || refrigerant == "R407F")
        {
            hints.Hint1 |= 8388608;
        }
        return hints;
    }

    private static Hints AssignFlammableRefrigerantHint(string refrigerant, Hints hints)
    {
        if (RefrigerantConstants.FlammableRefrigerants.Contains(refrigerant))
        {
            hints.Hint2 |= 16;
        }
        return hints;
    }

    private static Hints AssignHighTcMotorProtectionHint(CompressorSystemReport report, Hints hints)
    {
        // Guards run in order: internal inverters, non-CS series, series codes other than CS2019,
        // and refrigerants other than R1234ze(E) and R515B all return hints unchanged.
        if (report.APIinput.FrequencyInverterConfig.Type == FrequencyInverterType.INTERNAL) return hints;
        if (report.ProductRefrigerant.Product.Series != Series.CS) return hints;
        if (report.ProductRefrigerant.Product.SeriesCode != "CS2019") return hints;
        if (report.ProductRefrigerant.RefrigerantCode is not ("R1234ze(E)" or "R515B")) return hints;

        var operatingPoints = report.APIinput.OperatingPoints;
        // TC is compared in Kelvin, so the 80 °C limit is converted to 353.15 K first. TC must
        // exceed it strictly, so a point at exactly 353.15 K does not set the Hint3 flag.
        var highTcThresholdKelvin = UnitConverter.CelsiusToKelvin((double)80);
        var hasHighTcOperatingPoint = operatingPoints.Any(x => x.TC > highTcThresholdKelvin);

        if (hasHighTcOperatingPoint)
        {
            hints.Hint3 |= 64;
        }

        return hints;
    }

    private static Hints AssignAdditionalOilHint(
        CompressorSystemReport report,
        Hints hints)
    {
        if (ShouldIncreaseOilVolumeFlow(report))
        {
            hints.Hint2 |= 524288;
        }

        return hints;
    }

    private static bool ShouldIncreaseOilVolumeFlow(CompressorSystemReport report)
    {
        // Only the first output is inspected, and First throws if Outputs is empty.
        var output = report.Outputs.First();

        // Both oil-cooling mode and the output's increased-flow flag are required before the
        // series is checked.
        if (output.AdditionalCoolingMode != AdditionalCoolingMode.OilCooling)
            return false;

        if (!output.OilVolumeFlowIncreasedForExternalCooling)
            return false;

        return IsOilVolumeFlowIncreaseCapableSeries(report.ProductRefrigerant.Product);
    }

    private static bool IsOilVolumeFlowIncreaseCapableSeries(Product product)
    {
        // CS qualifies only with series code CS2019, CSHP and CSH2T always qualify, and every
        // other series does not.
        return product.Series switch
        {
            Series.CS => product.SeriesCode == "CS2019",
            Series.CSHP or Series.CSH2T => true,
            _ => false,
        };
    }
}
