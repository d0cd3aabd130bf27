/*
 * Computes the hint flags for a compressor-system report and stores them on that report.
 * CheckAndAssignHints drives the work: it reads the request inputs, the selected product and the
 * first output, then threads one Hints value through a chain of helpers. Each helper ORs bits into
 * Hint1 or Hint2 and returns the value. Some helpers ask the keyed limits service whether
 * operating points fall in named limit regions, and two read per-product hint rows through the
 * operator's DbContext. Flags are only ever added, never cleared, so call order matters wherever a
 * helper reads a flag set earlier.
 */
using Tordalio.FluidData;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.SearchAlgorithm;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.Utils;
using Domain.Limits;
using Domain.Limits.RegionType;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Utils;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.EntityFrameworkCore;

namespace Tordalio.Selection.Platform.VELVORA.Services;

/// <summary>
/// The class to check and assign hints.
/// </summary>
/// <param name="limitsService"></param>
/// <param name="searchFocus"></param>
public class VELVORAHintService([FromKeyedServices(nameof(VELVORALimitsService))] ILimitsService limitsService,
    [FromKeyedServices(nameof(CapacityRequestFocus))]
    ISearchFocus searchFocus) : IHintService
{
    /// <summary>
    /// Resolved by the VELVORALimitsService key. It answers whether any operating point lies inside
    /// a given limit region.
    /// </summary>
    private readonly ILimitsService _limitsService = limitsService;
    /// <summary>
    /// Supplies the search variable of a report, which the sizing hints compare with the requested
    /// capacity.
    /// </summary>
    private readonly ISearchFocus _searchFocus = searchFocus;

    /// <summary>
    /// Check hints and assign them to report.
    /// </summary>
    /// <param name="systemReport"></param>
    /// <param name="numOfReports"></param>
    /// <returns></returns>
    public async Task CheckAndAssignHints(ISystemReport systemReport, int numOfReports)
    {
        // Reports of any other type are left untouched, including any Hints they already carry.
        if (systemReport is not CompressorSystemReport report)
        {
            return;
        }

        // Starts with no flags set. Each helper returns the updated value, so assigning the result
        // back is what carries its flags forward.
        var hints = default(Hints);

        string refrigerantCode = report.Operator.APIinput.Refrigerant.Code!;
        APIinput inputs = report.CompressorSystemOperator.APIinput;
        Product selectedProduct = report.CompressorSystemOperator.CompressorSystem.Product;
        var capacityRequestOutput = _searchFocus.GetSearchVariable(report);
        // First throws if Outputs is empty. Only this output's operating mode feeds the limit and
        // Asercom checks, while the discharge-gas check walks every output.
        var output = report.Outputs.First();

        // Motor, capacity-regulation and Asercom hints apply only to tandem calculations.
        if (inputs.CalculationConfig.CalculationMode == CalculationMode.TandemCalculation)
        {
            hints = AssignAlternativeMotorVersionHint(refrigerantCode, inputs.OperatingPoints,
                inputs.FrequencyInverterConfig.Type, selectedProduct.MotorVersion, hints);
            hints =
                AssignCRHint(selectedProduct.CapacityRegulation?.CRProductInformation,
                inputs.CompressorData.CapacityRegulation, hints);
            hints = await AssignAsercomHint(refrigerantCode, inputs, report.CompressorSystemOperator,
                output.OperatingMode, hints);
        }

        // Sizing hints apply only to standard calculations, so any other mode gets just the common
        // hints below.
        if (inputs.CalculationConfig.CalculationMode == CalculationMode.StandardCalculation)
        {
            hints = AssignCompressorSizingHints(inputs, capacityRequestOutput, numOfReports, hints);
        }

        hints = AssignFlammableRefrigerantHint(refrigerantCode, hints);
        hints = AssignPowerConsumptionAtCompressorInlet(inputs.FrequencyInverterConfig.Type, hints);
        hints = AssignPowerAtFiInletHint(inputs.FrequencyInverterConfig.Type, hints);
        hints = AssignMinimumDischargeGasTemperatureHint(
            report.CompressorSystemOperator.FluidData, refrigerantCode, report.Outputs,
            inputs.OperatingPoints, hints);
        hints = AssignIndividualAgreementHint(refrigerantCode, hints);
        hints = await GetAdditionalCoolingHint(report.CompressorSystemOperator.APIinput,
            selectedProduct, output.OperatingMode, hints);
        hints = await AssignDesignCurrentFor70HzHint(report.CompressorSystemOperator,
            selectedProduct.MotorVersion, inputs.FrequencyInverterConfig.Type, hints);
        // Must stay after AssignCRHint, because one of its rules is skipped when
        // LifeTimeWarningTandem is already set.
        hints = AssignTentativeDataHint(refrigerantCode, report.CompressorSystemOperator, hints);
        report.Hints = hints;
    }

    /// <summary>
    /// An FI BC inverter always gets the inlet max-power warning in Hint2, whatever the other
    /// inputs are.
    /// </summary>
    private static Hints AssignPowerAtFiInletHint(FrequencyInverterType frequencyInverterType, Hints hints)
    {
        if (frequencyInverterType == FrequencyInverterType.FrequencyInverterBC)
        {
            hints.Hint2 |= (int)HintsEnumHint2.PowerAtFiInletMaxPowerOutputWarning;
        }

        return hints;
    }

    /// <summary>
    /// Only SpeedControlOn sets this warning, so it and the FI-inlet warning never come from the
    /// same inverter type.
    /// </summary>
    private static Hints AssignPowerConsumptionAtCompressorInlet(FrequencyInverterType frequencyInverterType, Hints hints)
    {
        if (frequencyInverterType == FrequencyInverterType.SpeedControlOn)
        {
            hints.Hint2 |= (int)HintsEnumHint2.PowerAtCompressorInletMaxPowerOutputWarning;
        }

        return hints;
    }

    private static Hints AssignFlammableRefrigerantHint(string refrigerant, Hints hints)
    {
        if (RefrigerantConstants.FlammableRefrigerants.Contains(refrigerant))
        {
            hints.Hint2 |= (int)HintsEnumHint2.FlammableRefrigerant;
        }

        return hints;
    }

    private static Hints AssignMinimumDischargeGasTemperatureHint(IFluidData fluidData, string refrigerant,
        CompressorSystemOutput[] outputs, IList<OperatingPoint> operatingPoints, Hints hints)
    {
        for (var i = 0; i < outputs.Length; i++)
        {
            // Uses the operating point at the same index as the output, so operatingPoints needs
            // at least as many entries as outputs or the indexer throws.
            var pressure = fluidData.p_D_T(operatingPoints[i].TC);
            // Heuristic estimation, real value may be lower or higher for certain use cases!
            var minDgt = fluidData.T_D_p(pressure);

            // For example, with minDgt 330 and a DGT of 345, both groups are flagged (345 < 350
            // and 345 < 360), while a DGT of 355 flags only the second group. A single output
            // below a threshold sets the flag for the whole report.
            if (RefrigerantConstants.MinDgtFirstGroupRefrigerants.Contains(refrigerant)
                && outputs[i].DGT < minDgt + 20)
            {
                hints.Hint1 |= (int)HintsEnumHint1.MinDischargeGasTempUnder20;
            }

            if (RefrigerantConstants.MinDgtSecondGroupRefrigerants.Contains(refrigerant)
                && outputs[i].DGT < minDgt + 30)
            {
                hints.Hint1 |= (int)HintsEnumHint1.MinDischargeGasTemp40To55Under30;
            }
        }

        return hints;
    }

    private async Task<Hints> GetAdditionalCoolingHint(APIinput apiInput, Product product, OperatingMode operatingMode, Hints hints)
    {
        // Runs only when the request names exactly one product; with zero or several products, no
        // cooling flag is added.
        if (apiInput.Products.Count != 1)
        {
            return hints;
        }

        bool isInsideAdditionalCoolingRegion = await _limitsService.IsAnyOperatingPointInside<AdditionalCooling>(
            apiInput.OperatingPoints,
            operatingMode,
            product,
            apiInput.CompressorData.CapacityRegulation,
            apiInput.Refrigerant.Code!,
            apiInput.Settings.UserMode);

        bool isInsideSuperHeatRegion = await _limitsService.IsAnyOperatingPointInside<Superheat>(
            apiInput.OperatingPoints,
            operatingMode,
            product,
            apiInput.CompressorData.CapacityRegulation,
            apiInput.Refrigerant.Code!,
            apiInput.Settings.UserMode);

        // Either region alone is enough to require acknowledgement of additional cooling.
        if (isInsideAdditionalCoolingRegion || isInsideSuperHeatRegion)
        {
            hints.Hint1 |= (int)HintsEnumHint1.AckUseOfAdditionalCooling;
        }

        return hints;
    }

    private static Hints AssignCRHint(CRProductInformation? crProductInformation,
        double capacityRegulation, Hints hints)
    {
        // Any regulation other than exactly 100 triggers the tandem lifetime warning, which
        // AssignTentativeDataHint reads later.
        if (capacityRegulation != 100)
        {
            hints.Hint1 |= (int)HintsEnumHint1.LifeTimeWarningTandem;
            // The varistep lookup receives the regulation as ToString text, so 50.0 becomes "50".
            // Without product information, the map message is skipped.
            if ((crProductInformation != null &&
                crProductInformation.IsVaristep(capacityRegulation.ToString())))
            {
                hints.Hint2 |= (int)HintsEnumHint2.UseVaristepMapMessage;
            }
        }

        return hints;
    }

    private static Hints AssignIndividualAgreementHint(string refrigerant, Hints hints)
    {
        if (RefrigerantConstants.IndividualAgreementRefrigerants.Contains(refrigerant))
        {
            hints.Hint1 |= (int)HintsEnumHint1.InformationIndividualChoice;
        }

        return hints;
    }

    private static Hints AssignAlternativeMotorVersionHint(string refrigerant,
        IEnumerable<OperatingPoint> apiInputOperatingPoints,
        FrequencyInverterType frequencyInverterType, int? motorSeries, Hints hints)
    {
        // All four conditions must hold. For example, a T0 of 240 K converts to about -33 °C,
        // which is below -30, so with motor series 1 and no speed control the reduced-motor hint
        // is set.
        if (RefrigerantConstants.AlternativeMotorRefrigerants.Contains(refrigerant) &&
            apiInputOperatingPoints
                .Any(point => UnitConverter.KelvinToCelsius(point.T0) < -30) &&
            motorSeries == 1 &&
            frequencyInverterType == FrequencyInverterType.NoSpeedControl)
        {
            hints.Hint1 |= (int)HintsEnumHint1.ReducedAlternativMotorMin;
        }

        return hints;
    }

    private async Task<Hints> AssignAsercomHint(string refrigerantCode, APIinput apiInput,
        CompressorSystemOperator compressorSystemOperator, OperatingMode operatingMode, Hints hints)
    {
        bool isSelectedMotorStandard = MotorHelper.IsMotorStandard(apiInput);
        // True, which blocks the Asercom hint, when the first output is not in tandem mode, speed
        // control is on, or regulation differs from 100.
        bool asercomCrAndFiLimitation =
            operatingMode != OperatingMode.Tandem ||
            apiInput.FrequencyInverterConfig.Type == FrequencyInverterType.SpeedControlOn ||
            apiInput.CompressorData.CapacityRegulation != 100;

        // Each call asks whether any operating point lies in either of its two regions, combined
        // with Or.
        bool isAdditionalCoolingAndSuperheat = await _limitsService.IsAnyOperatingPointInside<AdditionalCooling, Superheat>(
            CompositionOperator.Or,
            apiInput.OperatingPoints,
            operatingMode,
            compressorSystemOperator.CompressorSystem.Product,
            apiInput.CompressorData.CapacityRegulation,
            apiInput.Refrigerant.Code!,
            apiInput.Settings.UserMode);

        bool isAdditionalCoolingAndSuctionGasTemp = await _limitsService.IsAnyOperatingPointInside<AdditionalCooling, SuctionGasTemperature>(
            CompositionOperator.Or,
            apiInput.OperatingPoints,
            operatingMode,
            compressorSystemOperator.CompressorSystem.Product,
            apiInput.CompressorData.CapacityRegulation,
            apiInput.Refrigerant.Code!,
            apiInput.Settings.UserMode);

        // The hint needs a standard, non-UL motor, no limitation, and no operating point in any of
        // the three regions.
        if (isSelectedMotorStandard && !asercomCrAndFiLimitation && !apiInput.CompressorData.Motor.IsUL &&
            !(isAdditionalCoolingAndSuperheat || isAdditionalCoolingAndSuctionGasTemp))
        {
            // Looks up the row by product id and refrigerant code. A missing row or a null
            // AsercomHint adds nothing; otherwise the stored value is ORed straight into Hint1.
            FirstPositionHintsForProduct? firstHints = await compressorSystemOperator
                .DbContext.FirstPositionHintsForProducts.FindAsync(compressorSystemOperator.CompressorSystem.Product.Id, refrigerantCode);
            if (firstHints?.AsercomHint != null)
            {
                hints.Hint1 |= (int)firstHints.AsercomHint;
            }
        }

        return hints;
    }

    private static Hints AssignTentativeDataHint(string refrigerantCode, CompressorSystemOperator compressorSystemOperator, Hints hints)
    {
        // Three independent rules can each set TentData, and setting it more than once changes
        // nothing.
        if (refrigerantCode == "R744" && compressorSystemOperator.APIinput.CompressorData.CapacityRegulation == 100)
        {
            hints.Hint1 |= (int)HintsEnumHint1.TentData;
        }

        // Ecoline-series tandems count as tentative only when AssignCRHint saw full regulation and
        // so set no lifetime warning.
        if (compressorSystemOperator.APIinput.CalculationConfig.CalculationMode == CalculationMode.TandemCalculation &&
            compressorSystemOperator.CompressorSystem.Product.SeriesCode?.StartsWith("Ecoline", StringComparison.OrdinalIgnoreCase) == true &&
            (hints.Hint1 & (int)HintsEnumHint1.LifeTimeWarningTandem) == 0)
        {
            hints.Hint1 |= (int)HintsEnumHint1.TentData;
        }

        // Any inverter type other than NoSpeedControl also marks the data tentative.
        if (RefrigerantConstants.IndividualAgreementRefrigerants.Contains(refrigerantCode) ||
            compressorSystemOperator.APIinput.FrequencyInverterConfig.Type != FrequencyInverterType.NoSpeedControl)
        {
            hints.Hint1 |= (int)HintsEnumHint1.TentData;
        }

        return hints;
    }

    private static Hints AssignCompressorSizingHints(APIinput apiInput, double capacityRequestOutput,
        int numOfReports, Hints hints)
    {
        // With more than one report, the sizing hints are skipped entirely.
        if (numOfReports > 1)
        {
            return hints;
        }

        // A request of 50 against a reached 45 counts as smaller, while equal values do not.
        var compressorSmaller = apiInput.CalculationConfig.CapacityRequest > capacityRequestOutput;

        // The ECS series uses its own pair of Hint1 flags. Other series branch on inverter type
        // when undersized and confirm the actual capacity otherwise.
        if (apiInput.CompressorData.Series == Series.ECS)
        {
            hints.Hint1 = compressorSmaller ?
                hints.Hint1 | (int)HintsEnumHint1.SelectedCompressorIsSmaller :
                hints.Hint1 | (int)HintsEnumHint1.TargetCapacityObtainable;
        }
        else
        {
            if (compressorSmaller)
            {
                // Undersized with an FI BC inverter is flagged in Hint2, and every other inverter
                // type gets the series max-power warning in Hint1.
                if (apiInput.FrequencyInverterConfig.Type == FrequencyInverterType.FrequencyInverterBC)
                {
                    hints.Hint2 |= (int)HintsEnumHint2.SelectedCompressorIsSmaller;
                }
                else
                {
                    hints.Hint1 |= (int)HintsEnumHint1.MaxPowerWarningCompressorSeriesVELVORA;
                }
            }
            else
            {
                hints.Hint1 |= (int)HintsEnumHint1.ConfirmActualCapacity;
            }
        }

        return hints;
    }

    /// <summary>
    /// Check and assign the design current hint for 70 Hz motors
    /// </summary>
    /// <param name="compressorSystemOperator"></param>
    /// <param name="motorVersion"></param>
    /// <param name="frequencyInverterType"></param>
    /// <param name="hints"></param>
    /// <returns></returns>
    public static async Task<Hints> AssignDesignCurrentFor70HzHint(CompressorSystemOperator compressorSystemOperator,
        int? motorVersion, FrequencyInverterType frequencyInverterType, Hints hints)
    {
        // Only motor version 3 qualifies, and an FI BC inverter excludes it. A null version
        // returns the hints unchanged.
        if (motorVersion != 3 ||
            frequencyInverterType == FrequencyInverterType.FrequencyInverterBC)
        {
            return hints;
        }

        // Keyed by product id alone; a missing row or a null DesignCurrentHint leaves the hints as
        // they were.
        SecondPositionHintsForProduct? secondHints = await compressorSystemOperator
            .DbContext.SecondPositionHintsForProducts.FindAsync(compressorSystemOperator.CompressorSystem.Product.Id);
        if (secondHints?.DesignCurrentHint != null)
        {
            hints.Hint2 |= (int)secondHints.DesignCurrentHint;
        }

        return hints;
    }
}
