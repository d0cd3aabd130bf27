/*
 * Validates capacity regulation (CR) requests for CS compressors in two stages. ValidateInputs
 * checks the raw API input against every product. A CR of 100 passes at once, as does a CR below
 * 100 on a product whose inverter is a capacity regulation unit. Any other CR is checked in turn
 * against the inverter maximum, the eco mode and refrigerant, and the step. ValidateCompiledInputs
 * then checks each compiled input's CR against the minimum CR that the limits service allows at
 * that input's operating point.
 */
using Domain;
using Domain.Exceptions;
using Domain.Extensions;
using Domain.Limits;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Utils;

using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Extensions;
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.Services;

using Microsoft.Extensions.DependencyInjection;

namespace Tordalio.Selection.Platform.CS.Services;

public class CSInputCheckService: IInputCheckService
{
    /// <summary>
    /// Supplies the limit regions and the minimum allowed CR that ValidateCrLimitRegions needs.
    /// </summary>
    private readonly ILimitsService _limitsService;

    public CSInputCheckService
        (
            [FromKeyedServices]
            ILimitsService limitsService
        ) {
        _limitsService = limitsService;
    }

    #region API-Input-Section

    /// <summary>
    /// Validates the inputs passed by the user
    /// </summary>
    /// <param name="products">All products in the database</param>
    /// <param name="apiInputs">Inputs passed by the user</param>
    /// <returns>Result of validation</returns>
    public Task<Result> ValidateInputs
    (
        Product[] products,
        APIinput apiInputs
    ) {
        // Starts from success, so an empty product array yields success.
        var validation = Result.Success();

        foreach (var product in products)
        {
            // Each product's CR check is chained onto the accumulated result; the foreach variable
            // is captured per iteration, so each lambda sees its own product.
            validation = validation.Then
            (
                () => ValidateCr
                (
                    product,
                    apiInputs
                )
            );
        }

        // The work is synchronous; Task.FromResult only wraps the result to fit the interface.
        return Task.FromResult( validation );
    }

    #endregion API-Input-Section

    /// <summary>
    /// Validates the compiled inputs passed by the user
    /// </summary>
    /// <param name="compressorsSystemInputs">List of compiled inputs passed by the user</param>
    /// <returns>Result of validation</returns>
    public async Task<Result> ValidateCompiledInputs
    (
        IEnumerable<CompressorSystemInput> compressorsSystemInputs,
        OperatingConditions operatingConditions,
        Product product
    ) {
        var validation = Result.Success();

        // Every compiled input is checked against the same product, each with its own CR,
        // refrigerant, mode and operating point.
        foreach (var input in compressorsSystemInputs)
        {
            validation = await validation.ThenAsync
            (
                async () => await ValidateCrLimitRegions
                (
                    product,
                    input
                )
            );
        }

        return validation;
    }

    /// <summary>
    /// Fails only when the inverter is a capacity regulation unit and CR is above 100; for example,
    /// 120 fails and 100 passes.
    /// </summary>
    private static Result ValidateMaximumCrForInternalFICompressors
    (
        FrequencyInverterType fiType,
        int capacityRegulation
    ) {
        if (
            fiType == FrequencyInverterType.CapacityRegulationUnit
            && capacityRegulation > 100
        ) {
            return new MaximumCrExceeded();
        }

        return Result.Success();
    }

    /// <summary>
    /// Rejects products without capacity regulation. It also rejects stepless products whose CR
    /// product information marks the selected value as varistep. The value is passed as its
    /// ToString text, so 50.0 is looked up as "50".
    /// </summary>
    private static Result ValidateCrStep
    (
        Product product,
        double selectedCR
    ) {
        if (product.CapacityRegulation == null)
        {
            return new CrModeNotAvailableError();
        }

        if (
            product.CapacityRegulation.Type == CRType.Stepless
            && (
                product.CapacityRegulation.CRProductInformation != null
                && product.CapacityRegulation.CRProductInformation.IsVaristep( selectedCR.ToString() )
            )
        ) {
            return new InvalidCrValueError();
        }

        return Result.Success();
    }

    private async Task<Result> ValidateCrLimitRegions
    (
        Product product,
        CompressorSystemInput input
    ) {
        var operatingMode = input.SystemConfig.OperatingMode;
        var cr = input.CompressorData.CapacityRegulation;

        var limitsRegions = await _limitsService.GetLimitRegions
        (
            new LimitsSource<Product>( product ),
            cr,
            input.Refrigerant.Code,
            input.Settings.UserMode,
            operatingMode
        );
        
        // Missing regions are turned into a failed result by returning the exception rather than
        // throwing it.
        if (limitsRegions == null)
        {
            return new NotSupportedException( "Limit regions missing in the DataBase." );
        }

        // Limits are expressed in Celsius, so we need to convert the T0/TC in operating point
        var operatingPoint = input.OperatingPoint.Convert( UnitConverter.KelvinToCelsius );

        // First selects the CR region constraints for the point's T0, then takes from them the
        // minimum CR allowed at its TC; both temperatures are in Celsius after the conversion
        // above.
        var limitConstraintAndMaxTcSet = _limitsService.GetLimitConstraintAndMaxTCSet<RegionType.Cr>( limitsRegions, operatingPoint.T0 );
        var minRegionConstraintBasedOnTc = _limitsService.GetMinRegionConstraintBasedOnTC( limitConstraintAndMaxTcSet, operatingPoint.TC );

        // Example: with a minimum of 50, a CR of 40 fails, while 50 or more passes because
        // equality is allowed.
        if (minRegionConstraintBasedOnTc > cr)
        {
            return new CrOutOfApplicationRangeError();
        }

        return Result.Success();
    }

    private static Result ValidateCr
    (
        Product product,
        APIinput input
    ) {
        var validation = Result.Success();
        var selectedCR = input.CompressorData.CapacityRegulation;

        // Example: CR 75 on a product whose FIType is CapacityRegulationUnit passes here, while CR
        // 75 on any other FIType, or any CR above 100, goes on to the chained checks.
        if (
            selectedCR == 100
            || (
                selectedCR < 100
                && product.FIType == FrequencyInverterType.CapacityRegulationUnit
            )
        ) {
            return validation;
        }

        // The checks run in this order: inverter maximum, then eco mode and refrigerant, then
        // step.
        validation = validation
            .Then
            (
                () => ValidateMaximumCrForInternalFICompressors
                (
                    product.FIType,
                    selectedCR
                )
            )
            .Then
            (
                () => ValidateCrInput
                (
                    product.Series,
                    input.OperatingConditions.EcoMode,
                    input.Refrigerant.Code
                )
            )
            .Then
            (
                () => ValidateCrStep
                (
                    product,
                    selectedCR
                )
            );

        return validation;
    }

    private static Result ValidateCrInput
    (
        Series? productSeries,
        EcoMode ecoMode,
        string refrigerantCode
    ) {
        // CR is allowed only in Subcritical_Clag eco mode, and SCPC with R407C is rejected even in
        // that mode.
        if (ecoMode != EcoMode.Subcritical_Clag)
        {
            return new CrNotAvaiableForOperatingModeError();
        }

        if (productSeries == Series.SCPC && refrigerantCode == "R407C")
        {
            return new CrNotAvailableForCompressorRefrigerantError();
        }

        return Result.Success();
    }
}
