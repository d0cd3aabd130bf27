/*
 * Works out which hint flags a compressor selection report should carry, packs them into the two
 * bitmask fields of a Hints object, and stores that object on the report. CheckAndAssignHints is
 * the only entry point: it unpacks the report and runs a fixed chain of helpers, each of which ORs
 * flags into the same Hints and returns it. Some helpers are static and look only at inputs,
 * refrigerant sets and fluid data. Others await the limits service, which tests operating points
 * against regions, or the hints repository, whose stored flag values are ORed in unchanged. The
 * chain's order matters because the tentative-data helper reads a bit that the capacity-regulation
 * helper sets earlier.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Tordalio.Selection.Platform.Abstractions.SearchFocus;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Utils;
using Domain.Limits;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Models.Enums;
using Domain.Records;
using Domain.Utils;
using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.VELVORA.Services;

public class VELVORAHintService : IHintService
{
    /// <summary>
    /// Answers whether any operating point falls inside a named region, or inside a combination of
    /// regions, for a product and refrigerant.
    /// </summary>
    private readonly ILimitsService _limitsService;
    private readonly ISearchFocus _searchFocus;
    /// <summary>
    /// Supplies stored hint values per product, and per refrigerant for the first-position lookup,
    /// which are ORed in as raw integers.
    /// </summary>
    private readonly IHintsRepository _hintsRepository;
    
    /// <summary>
    /// Each dependency is resolved as a keyed service whose key is the name of the matching VELVORA
    /// implementation type.
    /// </summary>
    public VELVORAHintService([FromKeyedServices(nameof(VELVORALimitsService))]ILimitsService limitsService, 
        [FromKeyedServices(nameof(VELVORASearchFocus))]ISearchFocus searchFocus,
        [FromKeyedServices(nameof(VELVORAHintsRepository))]IHintsRepository hintsRepository)
    {
        _limitsService = limitsService;
        _searchFocus = searchFocus;
        _hintsRepository = hintsRepository;
    }
    
    public async Task CheckAndAssignHints(ISystemReport systemReport, int numOfReports)
    {
        // Any other report type leaves the method without touching the report's Hints.
        if (systemReport is not CompressorSystemReport report) return;
        
        var hints = new Hints();
        
        var inputs = report.APIinput;
        var productRefrigerant = report.ProductRefrigerant;
        var product = productRefrigerant.Product;
        var refrigerant = productRefrigerant.RefrigerantCode;
        
        // Computed in every mode, but only the capacity-sizing hints read it.
        var capacityRequestOutput = _searchFocus.GetSearchVariable(report);

        // First() throws if the report has no outputs, so a report must carry at least one.
        var output = report.Outputs.First();
        
        // Feature Hints
        if (inputs.CalculationConfig.CalculationMode == CalculationMode.TypeSpecification)
        {
            // These three feature hints are evaluated only when a type is specified directly, so
            // AssignCRHint never sets its bit in capacity mode.
            hints = AssignAlternativeMotorVersionHint(refrigerant, inputs.OperatingPoints, inputs.FrequencyInverterConfig.Type, product.MotorVersion, hints);

            hints = AssignCRHint(product.CapacityRegulation?.CRProductInformation, inputs.CompressorData.CapacityRegulation, hints);
            
            hints = await AssignAsercomHint(refrigerant, inputs, productRefrigerant, output.OperatingMode, hints);
        }
        
        if (inputs.CalculationConfig.CalculationMode == CalculationMode.CapacitySpecification)
        {
            // Sizing hints compare the requested capacity with the search focus value, which only
            // makes sense when capacity was the request.
            hints = AssignCompressorSizingHints(inputs, capacityRequestOutput, numOfReports, hints);
        }
        
        hints = AssignFlammableRefrigerantHint(refrigerant, hints);
        
        hints = AssignPowerConsumptionAtCompressorInlet(inputs.FrequencyInverterConfig.Type, hints);
        
        hints = AssignPowerAtFiInletHint(inputs.FrequencyInverterConfig.Type, hints);
        
        hints = AssignMinimumDischargeGasTemperatureHint(report.FluidData, refrigerant, report.Outputs, inputs.OperatingPoints, hints);

        hints = AssignIndividualAgreementHint(refrigerant, hints);

        hints = await GetAdditionalCoolingHint(inputs, productRefrigerant, hints);
        hints = await AssignDesignCurrentFor70HzHint(productRefrigerant, product.MotorVersion, inputs.FrequencyInverterConfig.Type, hints);

        // Must stay after AssignCRHint, because it tests the CapacityRegulation bit that
        // AssignCRHint may already have set.
        hints = AssignTentativeDataHint(refrigerant, inputs, productRefrigerant, hints);

        report.Hints = hints;
    }

    /// <summary>
    /// An internal inverter sets this bit, an external one sets the bit in the next helper, and
    /// WITHOUT sets neither.
    /// </summary>
    private static Hints AssignPowerAtFiInletHint(FrequencyInverterType fiType, Hints hints)
    {
        if (fiType == FrequencyInverterType.INTERNAL)
        {
            hints.Hint2 |= (int)BitmaskCategoryHint2.PowerAtFiInlet;
        }
        
        return hints;
    }

    private static Hints AssignPowerConsumptionAtCompressorInlet(FrequencyInverterType fiType, Hints hints)
    {
        // JFY-7230
        if (fiType == FrequencyInverterType.EXTERNAL)
        {
            hints.Hint2 |= (int)BitmaskCategoryHint2.PowerConsumptionAtCompressorInlet;
        }
        
        return hints;
    }    
    
    private static Hints AssignFlammableRefrigerantHint(string refrigerant, Hints hints)
    {
        if (RefrigerantConstants.FlammableRefrigerants.Contains(refrigerant))
        {
            hints.Hint2 |= (int)BitmaskCategoryHint2.FlammableRefrigerantsHint;
        }

        return hints;
    }

    /// <summary>
    /// The index i pairs each output with the operating point at the same position, so
    /// operatingPoints needs at least as many entries as outputs. The flag is set if any single
    /// point falls below its margin. Example: with maximumTsatD of 330 and DGT of 345, a
    /// first-group refrigerant is flagged because 345 &lt; 350, and a second-group refrigerant is
    /// flagged because 345 &lt; 360.
    /// </summary>
    private static Hints AssignMinimumDischargeGasTemperatureHint(IFluidData fluidData, string refrigerant, CompressorSystemOutput[] outputs, IList<OperatingPoint> operatingPoints, Hints hints)
    {
        for (int i = 0; i < outputs.Length; i++)
        {
            // Calculate TsatD considering PED 2014/68/EU > article 4 > 2 > a_i > last dash.
            var pD = fluidData.p_D_T(operatingPoints[i].TC);
            // Pressure is taken from the point's TC and turned back into a saturation temperature,
            // which is the baseline for both margin checks below.
            var maximumTsatD = fluidData.T_D_p(pD);
            
            // Calculate for 20K
            if (RefrigerantConstants.MinDgtFirstGroupRefrigerants.Contains(refrigerant) &&
                outputs[i].DGT < maximumTsatD + 20)
            {
                hints.Hint1 |= (int)BitmaskCategoryHint1.RangeRestrictionHint;
            }
            
            // Calculate for 30K
            if (RefrigerantConstants.MinDgtSecondGroupRefrigerants.Contains(refrigerant) &&
                outputs[i].DGT < maximumTsatD + 30)
            {
                hints.Hint1 |= (int)BitmaskCategoryHint1.MinimumDischargeGasTemperatureHint;
            }
        }
        
        return hints;
    }

    /// <summary>
    /// Skipped unless exactly one product was requested. The bit is set when any point lies in
    /// either the additional-cooling region or the superheat region, the two checks being combined
    /// with a plain OR.
    /// </summary>
    private async Task<Hints> GetAdditionalCoolingHint(APIinput apiInput, ProductRefrigerant productRefrigerant, Hints hints)
    {
        if (apiInput.Products.Count != 1) return hints;
        
        // JFY-7497
        var isInsideAdditionalCoolingRegion = await _limitsService.IsAnyOperatingPointInside<RegionType.AdditionalCooling>(
            apiInput.OperatingPoints,
            productRefrigerant,
            apiInput.CompressorData.CapacityRegulation, apiInput.Settings.UserMode);
        
        // Check if the point is inside Superheat region
        var isSuperheatRegion = await _limitsService.IsAnyOperatingPointInside<RegionType.Superheat>(apiInput.OperatingPoints,
            productRefrigerant,
            apiInput.CompressorData.CapacityRegulation, apiInput.Settings.UserMode);
        
        if (isInsideAdditionalCoolingRegion || isSuperheatRegion)
        {
            hints.Hint1 |= (int)BitmaskCategoryHint1.AdditionalCooling;
        }

        return hints;
    }
    
    /// <summary>
    /// Any regulation value other than exactly 100 counts as reduced capacity. The Varistep bit can
    /// only be added on top of that, and only when product CR data exists. The value is passed in
    /// its default string form, so for example 50.0 becomes "50".
    /// </summary>
    private static Hints AssignCRHint(CRProductInformation? crProductInformation, double capacityRegulation, Hints hints)
    {
        if (capacityRegulation != 100)
        {
            hints.Hint1 |= (int)BitmaskCategoryHint1.CapacityRegulation;

            if (crProductInformation is not null && crProductInformation.IsVaristep(capacityRegulation.ToString()))
            {
                hints.Hint2 |= (int)BitmaskCategoryHint2.CRVaristep;
            }            
        }

        return hints;
    }

    private static Hints AssignIndividualAgreementHint(string refrigerant, Hints hints)
    {
        if (RefrigerantConstants.IndividualAgreementRefrigerants.Contains(refrigerant))
        {
            hints.Hint1 |= (int)BitmaskCategoryHint1.TGL;
        }

        return hints;
    }
    
    private static Hints AssignAlternativeMotorVersionHint(string refrigerant, 
        IEnumerable<OperatingPoint> apiInputOperatingPoints,
        FrequencyInverterType frequencyInverterType,
        int? motorSeries,
        Hints hints)
    {
        // T0 is converted from Kelvin before comparison. A point at 240 K is about -33.15 °C and
        // qualifies.
        var isNegativeTemperature = apiInputOperatingPoints.Any(point => point.T0.KelvinToCelsius() < -30);
        
        // Alternative motor
        if (RefrigerantConstants.AlternativeMotorRefrigerants.Contains(refrigerant) && 
            isNegativeTemperature && 
            motorSeries.HasValue &&  motorSeries.Value == 1 && 
            frequencyInverterType == FrequencyInverterType.WITHOUT)
        {
            hints.Hint1 |= (int)BitmaskCategoryHint1.AlternativeMotorHint;
        }

        return hints;
    }
    
    /// <summary>
    /// The stored Asercom value is applied only for a standard motor, standard operating mode, no
    /// external inverter, full capacity and a non-UL motor. It is also withheld when any point lies
    /// in both additional cooling and superheat, or in both additional cooling and suction gas
    /// temperature.
    /// </summary>
    private async Task<Hints> AssignAsercomHint(string refrigerantCode, APIinput apiInput, ProductRefrigerant productRefrigerant, OperatingMode operatingMode, Hints hints)
    {
        var isSelectedMotorStandard = MotorHelper.IsMotorStandard(apiInput);

        var asercomCrAndFiLimitation = operatingMode != OperatingMode.STANDARD || apiInput.FrequencyInverterConfig.Type == FrequencyInverterType.EXTERNAL || apiInput.CompressorData.CapacityRegulation != 100;
        
        // Both composite region queries are awaited up front, even when an earlier condition
        // already rules the hint out.
        var isAdditionalCoolingAndSuperheat = await _limitsService.IsAnyOperatingPointInside<RegionType.AdditionalCooling, RegionType.Superheat>(CompositionOperator.And, apiInput.OperatingPoints, productRefrigerant, apiInput.CompressorData.CapacityRegulation, apiInput.Settings.UserMode);
        
        var isAdditionalCoolingAndSuctionGasTemperature = await _limitsService.IsAnyOperatingPointInside<RegionType.AdditionalCooling, RegionType.SuctionGasTemperature>(CompositionOperator.And, apiInput.OperatingPoints, productRefrigerant, apiInput.CompressorData.CapacityRegulation, apiInput.Settings.UserMode);
        
        // JFY-13394
        if (isSelectedMotorStandard && !asercomCrAndFiLimitation && !apiInput.CompressorData.Motor.IsUL && !(isAdditionalCoolingAndSuperheat || isAdditionalCoolingAndSuctionGasTemperature))
        {
            // The repository value is ORed into Hint1 as a raw integer, not through an enum
            // member, so whatever bits it holds are applied.
            var firstPositionHint = await _hintsRepository.GetFirstPositionHint(productRefrigerant.ProductId, refrigerantCode);
        
            // Category 3 -> FirstHint1 -> Asercom
            if (firstPositionHint?.AsercomHint != null)
            {
                hints.Hint1 |= firstPositionHint.AsercomHint.Value;
            }            
        }

        return hints;
    }

    /// <summary>
    /// Three independent conditions can each set the same TentativeData bit, and setting it more
    /// than once has no further effect.
    /// </summary>
    private static Hints AssignTentativeDataHint(string refrigerantCode, APIinput apiInput, ProductRefrigerant productRefrigerant, Hints hints)
    {
        // JFY-12087
        if (refrigerantCode == "R744" && apiInput.CompressorData.CapacityRegulation == 100)
        {
            hints.Hint1 |= (int)BitmaskCategoryHint1.TentativeData;
        }

        if (apiInput.CalculationConfig.CalculationMode == CalculationMode.TypeSpecification)
        {
            // The series prefix is matched case-insensitively, and a null SeriesCode fails the ==
            // true test. The test is skipped if reduced capacity regulation was already flagged.
            if (productRefrigerant.Product.SeriesCode?.StartsWith("Ecoline", StringComparison.OrdinalIgnoreCase) ==
                true &&
                (hints.Hint1 & (int)BitmaskCategoryHint1.CapacityRegulation) == 0)
            {
                hints.Hint1 |= (int)BitmaskCategoryHint1.TentativeData;
            }

        }

        if (RefrigerantConstants.IndividualAgreementRefrigerants.Contains(refrigerantCode) || apiInput.FrequencyInverterConfig.Type != FrequencyInverterType.WITHOUT)
        {
            hints.Hint1 |= (int)BitmaskCategoryHint1.TentativeData;
        }

        return hints;
    }

    /// <summary>
    /// Sizing hints are given only for a single-report result. Example: a request of 10 against a
    /// focus value of 8 sets capacityRequested to true. Equal values fall into the oversized
    /// branch, because the comparison is strict.
    /// </summary>
    private static Hints AssignCompressorSizingHints(APIinput apiInput, double capacityRequestOutput, int numOfReports, Hints hints)
    {
        if (numOfReports > 1) return hints;
        
        //   requestedCapacity > compressorCapacity
        var capacityRequested = apiInput.CalculationConfig.CapacityRequest > capacityRequestOutput;
        
        //  series 6
        if (apiInput.CompressorData.Series == Series.WBHE2)
        {
            // 512 - Capacity infeasible - WBHE2
            hints.Hint1 |= capacityRequested ? (int)BitmaskCategoryHint1.UnfavorableOperation : (int)BitmaskCategoryHint1.WBHEPerformanceWarning;
            // WBHE2 returns early, so the general sizing flags below never apply to it.
            return hints;
        }
        
        if (capacityRequested)
        {
            // JFY-14944
            if (apiInput.FrequencyInverterConfig.Type == FrequencyInverterType.INTERNAL)
            {
                // With an internal inverter, insufficient capacity is reported in Hint2 instead of
                // the general insufficiency bit in Hint1.
                hints.Hint2 |= (int)BitmaskCategoryHint2.PowerAtFiInletVaristepCDKCS664;
            }
            else
            {
                /* 67108864 - Capacity insufficient - For all series except 6 */
                hints.Hint1 |= (int)BitmaskCategoryHint1.CompressorSizingPositive;
            }
        }
        else
        {
            /* 256 - Oversized - For all series except 6 */
            hints.Hint1 |= (int)BitmaskCategoryHint1.CompressorSizingNegative;
        }

        return hints;
    }
    
    /// <summary>
    /// A null motorVersion also counts as not 3, so the method returns without a repository lookup.
    /// </summary>
    private async Task<Hints> AssignDesignCurrentFor70HzHint(ProductRefrigerant productRefrigerant, int? motorVersion, FrequencyInverterType frequencyInverterType, Hints hints)
    {
        // SSPSER-1062 Only for motor version 3 (70 Hz) and not for MOC frequency inverters
        if (motorVersion != 3 || frequencyInverterType == FrequencyInverterType.INTERNAL) return hints;
        
        var secondPositionHint = await _hintsRepository.GetSecondPositionHint(productRefrigerant.ProductId);
        
        if (secondPositionHint?.DesignCurrentHint != null)
        {
            hints.Hint2 |= secondPositionHint.DesignCurrentHint.Value;
        }

        return hints;
    }
}
