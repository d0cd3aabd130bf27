/*
 * Validates compressor-selection requests for the CS series and turns them into success or typed
 * error results. ValidateInputs checks the raw API request before compilation: global checks
 * first, then per-product checks, and motor validation once at the end in type-specification mode.
 * ValidateCompiledInputs checks each compiled compressor-system input against limits, subcooling
 * and superheat rules. ValidateAndGetMinFrequencyInput returns the input rewritten to its minimum
 * capacity regulation, or a condensing-temperature error. Every check is a small function that the
 * public methods chain into one Result with Then or ThenAsync; only the limit-region checks are
 * asynchronous and use the keyed limits service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tordalio.Selection.Platform.Abstractions;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.SystemConditions;
using Tordalio.Selection.Platform.Utils;
using Domain;
using Domain.Exceptions;
using Domain.Limits;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Results;
using Domain.Utils;
using Microsoft.Extensions.DependencyInjection;
using Product = Domain.Models.BriroLixEntities.Product; 
using ProductRefrigerant = Domain.Models.BriroLixEntities.ProductRefrigerant;

namespace Tordalio.Selection.Platform.CS.Services;

public class CSInputCheckService : InputCheckServiceBase
{
    /// <summary>
    /// Limits service registered under the CS2019 key; it supplies the limit regions and the
    /// constraint/max-TC pairs that the CR checks read.
    /// </summary>
    private readonly ILimitsService _limitsService;
    
    public CSInputCheckService([FromKeyedServices(Series.CS2019)] ILimitsService limitsService)
    {
        _limitsService = limitsService;
    }

    public override async Task<Result> ValidateInputs(ProductRefrigerant[] productRefrigerants, APIinput apiInputs)
    {
        // These checks depend only on the request, so they run once before the per-product loop.
        var result = ValidateOperatingMode(apiInputs)
            .Then(() => ValidateMinDgt(apiInputs))
            .Then(() => ValidateGridFrequency(apiInputs.ElectricGrid.Frequency));
        
        foreach (var productRefrigerant in productRefrigerants)
        {
            // CR and frequency-inverter choices are only checked in type-specification mode.
            if (apiInputs.CalculationConfig.CalculationMode == CalculationMode.TypeSpecification)
            {
                result = result
                    .Then(() => ValidateCr(productRefrigerant.Product, apiInputs))
                    .Then(() => ValidateFrequencyInverterType(productRefrigerant.Product.Series, apiInputs.FrequencyInverterConfig.Type));
            }

            // Each product's checks are chained onto the same running result.
            result = await result
                .Then(() => ValidateMaxDgt(productRefrigerant.Product.Series, apiInputs))
                .Then(() => ValidateEcoDataAvailable(productRefrigerant, apiInputs))
                .Then(() => ValidateAdditionalCooling(productRefrigerant.Product.Series, apiInputs.OperatingConditions.AdditionalCoolingMode))
                .ThenAsync(async () => await ValidateCrLimitRegions(productRefrigerant, apiInputs));
        }
        
        if (apiInputs.CalculationConfig.CalculationMode == CalculationMode.TypeSpecification)
        {
           // Motor validation runs once after all products, not per product.
           result = result.Then(() => ValidateMotor(apiInputs));
        }

        return result;
    }
    
    public override async Task<Result> ValidateCompiledInputs(IEnumerable<CompressorSystemInput> compressorsSystemInputs, 
                                                              OperatingConditions operatingConditions,
                                                              ProductRefrigerant productRefrigerant)
    {
        // Starts from success so an empty input sequence yields success.
        var result = Result.Success();
        foreach (var input in compressorsSystemInputs)
        {
            result = await result
                .ThenAsync(async () => await ValidateCrMaxLimit(input, productRefrigerant))
                .Then(() => ValidateLiquidSubcoolerTemperatureAndCondenserTemperature(input, productRefrigerant.Product.SeriesCode))
                .Then(() => ValidateLiquidSubcoolingTooHigh(input.SystemConditions))
                .Then(() => ValidateUsefulSuperheat(input.SystemConditions.UsefulSuperheat,input.SystemConditions.Superheat))
                .Then(() => ValidateMinimumSuperheat(input, operatingConditions.ReferenceTemperature))
                .Then(() => ValidateSuctionGasSuperheat(input))
                .Then(() => ValidateSubcooling(input.SystemConditions, input.Settings.UnitSystem));
        }
        
        return result;
    }

    public override async Task<Result<CompressorSystemInput>> ValidateAndGetMinFrequencyInput(CompressorSystemInput input,
                                                                                              ProductRefrigerant productRefrigerant)
    {
        // Only RFP and RFC series with an internal frequency inverter look up a minimum CR from
        // the limit regions; every other combination gets the fixed CSConstants.MinCR.
        bool isInternalFiSeries = productRefrigerant.Product.Series is Series.RFP or Series.RFC;
        if (!isInternalFiSeries || input.FrequencyInverter.Type != FrequencyInverterType.INTERNAL)
        {
            return input with { CompressorData = input.CompressorData with { CapacityRegulation = CSConstants.MinCR } };
        }

        var crInput = input.CompressorData.CapacityRegulation;
        var limitTuple = await _limitsService.GetLimitConstraintAndMaxAllowedTc<RegionType.Cr>(
            crInput, productRefrigerant, input.Settings.UserMode, input.OperatingPoint);

        if (limitTuple.IsFailure) return limitTuple.Error;

        var (minCr, maxAllowedTC) = limitTuple.Value;

        // When the requested CR is at or above the region minimum, the input is returned with CR
        // replaced by that minimum.
        if (crInput >= minCr)
        {
            return input with { CompressorData = input.CompressorData with { CapacityRegulation = minCr } };
        }

        // A requested CR below the minimum means the operating point is outside the CR region, so
        // a high-condensing error is built with the gap shown in the user's units.
        TemperatureUnit tempUnit = UnitConverter.GetTemperatureUnit(input.Settings.UnitSystem);

        (double condensingC, double condensingCInput) = input.Settings.UnitSystem == UnitSystem.SI
            ? (UnitConverter.KelvinToCelsius(maxAllowedTC), UnitConverter.KelvinToCelsius(input.OperatingPoint.TC))
            : (UnitConverter.KelvinToFahrenheit(maxAllowedTC), UnitConverter.KelvinToFahrenheit(input.OperatingPoint.TC));

        // Both temperatures are converted before subtracting, so the gap is in display degrees.
        // Example: max allowed 323.15 K and TC 328.15 K give 50 °C and 55 °C, a gap of 5 in SI, or
        // 122 °F and 131 °F, a gap of 9 otherwise.
        double diffStop = Math.Abs(condensingCInput - condensingC);

        return new HighCondensingTempError(maxAllowedTC, diffStop, tempUnit);
    }
    
    async private Task<Result> ValidateCrMaxLimit(CompressorSystemInput input, ProductRefrigerant productRefrigerant)
    {
        var crInput = input.CompressorData.CapacityRegulation;
        // Loads limit regions for this product at the requested CR and keeps only the CR-max-limit
        // region, if there is one.
        var limitsRegion = await _limitsService.GetLimitRegions([productRefrigerant], input.Settings.UserMode, input.SystemConfig.OperatingMode, crInput);
        var crMaxLimitRegion = limitsRegion?.FirstOrDefault(r => r.Type.Is<RegionType.CrMaxLimit>());
        
        if (crMaxLimitRegion == null) return Result.Success();

        // Position is checked with the operating point in Celsius. An operating point that is not
        // inside the region, or a missing region, passes.
        var pos = Limits.GetOPPositionRegardingLimitRegions(input.OperatingPoint.Convert(UnitConverter.KelvinToCelsius), crMaxLimitRegion);
        if (pos.OperatingPointLimitPosition != OperatingPointLimitPosition.InsideLimits) return Result.Success();   

        crMaxLimitRegion.Type.TryExtract<RegionType.CrMaxLimit>(out var crMaxLimit);
        var maxNominalCr = crMaxLimit.Constraint;

        // Inside the region, a CR at or below the region's nominal maximum passes; only a higher
        // CR goes on to the error path.
        if(crInput <= maxNominalCr) return Result.Success();

        // Asks for the max allowed TC at the region's constraint rather than at the requested CR;
        // the error reports the distance from the input TC.
        var limitTuple = await _limitsService.GetLimitConstraintAndMaxAllowedTc<RegionType.CrMaxLimit>(
            crMaxLimit.Constraint, productRefrigerant, input.Settings.UserMode, input.OperatingPoint);
        
        if(limitTuple.IsFailure) return limitTuple.Error;
        
        var (_, maxAllowedTC) = limitTuple.Value;
        
        (double condensingC, double condensingCExpansionValve) = input.Settings.UnitSystem == UnitSystem.SI
            ? (UnitConverter.KelvinToCelsius(maxAllowedTC), UnitConverter.KelvinToCelsius(input.OperatingPoint.TC))
            : (UnitConverter.KelvinToFahrenheit(maxAllowedTC), UnitConverter.KelvinToFahrenheit(input.OperatingPoint.TC));

        double diffStop = Math.Abs(condensingCExpansionValve - condensingC);
        TemperatureUnit tempUnit = UnitConverter.GetTemperatureUnit(input.Settings.UnitSystem);
        
        return new LowCondensingTempError(maxAllowedTC, diffStop, tempUnit);
    }
    
    private static Result ValidateLiquidSubcoolerTemperatureAndCondenserTemperature(
        CompressorSystemInput input, 
        string seriesCode)
    {
        // Only economizer conditions in automatic eco mode are checked; every other input passes.
        if(input.SystemConditions is not EcoSystemConditions ecoSystemConditions || ecoSystemConditions.EcoMode != EcoMode.Auto)
        {
            return Result.Success();
        }

        // CSH2013 compares with no tolerance; other series require the subcooler outlet to be at
        // least 0.01 below the condenser outlet. Example: condenser 30.00 and subcooler 29.995
        // fails for non-CSH2013 because the limit is 29.99.
        var tolerance = seriesCode == SeriesCode.CSH2013.Value() ? 0 : 0.01;
        var fixedCondenserOutletTemperature = input.SystemConditions.CondenserOutlet.Temperature - tolerance;

        if (ecoSystemConditions.SubcoolerOutlet.Temperature > fixedCondenserOutletTemperature)
        {
            return new LiquidSubcoolerTemperatureBeyondTolerableRange();
        }

        return Result.Success();
    }

    async private Task<Result> ValidateCrLimitRegions(ProductRefrigerant productRefrigerant, APIinput input)
    {
        var capacityRegulation = input.CompressorData.CapacityRegulation;
        
        // Full CR without a frequency inverter needs no region lookup.
        if (capacityRegulation == 100 && input.FrequencyInverterConfig.Type == FrequencyInverterType.WITHOUT) return Result.Success();
        // Only the first operating point is used. A request with no operating points passes.
        var op = input.OperatingPoints.FirstOrDefault();

        if (op == null) return Result.Success();
        int minCr; 

        var lim = await _limitsService.GetLimitConstraintAndMaxAllowedTc<RegionType.Cr>(
            capacityRegulation,
            productRefrigerant,
            input.Settings.UserMode,
            op);

        if (lim.IsFailure) return lim.Error;
        else minCr = lim.Value.ConstraintLimit;

        // A CR below the region minimum fails. The message suggests the smallest available
        // capacity step strictly greater than minCr. Non-numeric steps parse to null and are
        // dropped by the comparison. Example: steps "25;50;75;100", minCr 40 and CR 30 give "50%";
        // minCr 50 gives "75%"; with no steps the message uses minCr itself.
        if (minCr > capacityRegulation)
        {
            var minNominalCr = productRefrigerant.Product.CapacityRegulation
                ?.CRProductInformation?
                .AvailableCapacitySteps?.Split(';')
                    .Select(s => int.TryParse(s, out var value) ? (int?)value : null)
                    .Where(s => s > minCr)
                    .OrderBy(s => s)
                    .FirstOrDefault();
            
            return new CrValueBelowMinimumError(
                $"{minNominalCr ?? minCr}%");
        }

        return Result.Success();
    }

    private static Result ValidateMaximumCrForInternalFICompressors(FrequencyInverterType fiType, int capacityRegulation)  {
        // CR above 100 is only rejected for compressors with an internal frequency inverter.
        if (fiType == FrequencyInverterType.INTERNAL && capacityRegulation > 100)
        {
            return new MaximumCrExceeded();
        }

        return Result.Success();
    }

    private static Result ValidateLiquidSubcoolingTooHigh(ISystemConditions systemConditions)
    {
        // Fails when the condenser outlet is less than 0.2 above the evaporating bubble
        // temperature.
        return systemConditions.CondenserOutlet.Temperature < systemConditions.EvaporatingBubbleTemperature + 0.2
            ? new LiquidSubcoolingTooHigh()
            : Result.Success();
    }
    
    private static Result ValidateCrInput(Series? productSeries, EcoMode ecoMode, string refrigerantCode)
    {
        // CR other than 100 is only allowed in automatic eco mode, and not for CSW with R407C.
        if (ecoMode != EcoMode.Auto)
        {
            return new CrNotAvaiableForOperatingModeError();
        }
        
        if (productSeries.HasValue && productSeries == Series.CSW && refrigerantCode == RefrigerantCode.R407C.Value())
        {
            return new CrNotAvailableForCompressorRefrigerantError();
        }
        
        return Result.Success();
    }

    private static Result ValidateCrStep(Product product, double selectedCR)  {
        // A product without capacity-regulation data cannot take a CR other than 100.
        if(product.CapacityRegulation is null)
        {
            return new CrModeNotAvailableError();
        }
        // For varistepped products, a value that IsVaristep reports for the selected CR is
        // rejected.
        if(product.CapacityRegulation.Type == CRType.CR2Varistepped &&
           product.CapacityRegulation.CRProductInformation is not null &&
           product.CapacityRegulation.CRProductInformation.IsVaristep(selectedCR.ToString())
        )
        {
            return new InvalidCrValueError();
        }
        
        return Result.Success();
    }
    
    private static Result ValidateCr(Product product, APIinput input)
    {
        var result = Result.Success();
        var selectedCR = input.CompressorData.CapacityRegulation;
        // && binds tighter than ||, so this skips CR 100 and sub-100 CR on internal-FI products.
        // CR above 100 still reaches the maximum check, and sub-100 CR without an internal FI
        // reaches the mode and step checks.
        if(selectedCR == 100 || selectedCR < 100 && product.FIType == FrequencyInverterType.INTERNAL) {
            return result;
        }
        result = result
            .Then(() => ValidateMaximumCrForInternalFICompressors(product.FIType, selectedCR))
            .Then(() => ValidateCrInput(product.Series, input.OperatingConditions.EcoMode, input.RefrigerantData.Code))
            .Then(() => ValidateCrStep(product, selectedCR));
        
        return result;
    }
    
    private static Result ValidateMinimumSuperheat(CompressorSystemInput input, ReferenceTemperature referenceTemperature)
    {
        var temperatureUnit = UnitConverter.GetTemperatureUnit(input.Settings.UnitSystem);
        var superheat = input.SystemConditions.Superheat;
        var refCode = input.Refrigerant.Code;

        // Superheat of 10 or more always passes. Below 10, R290 fails at any value, and other
        // refrigerants depend on the reference temperature.
        if (superheat < 10)
        {
            if (refCode == RefrigerantCode.R290.Value())
            {
                return new SuperheatTooLowDependentOnOperatingPointError(input.OperatingPoint.T0, temperatureUnit);
            }

            switch (referenceTemperature)
            {
                // Mean reference: R407C fails below 5, and any refrigerant fails below 2. Example:
                // superheat 3 fails for R407C but passes for R134a; 1.5 fails for both.
                case ReferenceTemperature.Mean:
                    if(superheat < 5 && refCode == RefrigerantCode.R407C.Value())
                    {
                        return new SuperheatTooLowWithoutMeanReferenceTempError();
                    }
                    
                    if (superheat < 2)
                    {
                        return new SuctionGasSuperheatIsTooLowDewPoint();
                    }
                    break;
                // Dew reference uses the same thresholds but returns one error type carrying T0
                // for both cases. Reference temperatures other than Mean and Dew add no check.
                case ReferenceTemperature.Dew:
                    if(superheat < 5 && refCode == RefrigerantCode.R407C.Value())
                    {
                        return new SuperheatTooLowWithMeanReferenceTempError(input.OperatingPoint.T0, temperatureUnit);
                    }
                    
                    if (superheat < 2)
                    {
                        return new SuperheatTooLowWithMeanReferenceTempError(input.OperatingPoint.T0, temperatureUnit);
                    }
                    break;
            }
        }
        
        return Result.Success();
    }
    
    private static Result ValidateFrequencyInverterType(Series productSeries, FrequencyInverterType frequencyInverterType)
    {
        // RFP and RFC require an internal inverter, with a distinct error when none is chosen. All
        // other series accept only WITHOUT.
        if (productSeries is Series.RFP or Series.RFC)
        {
            return frequencyInverterType switch
            {
                FrequencyInverterType.WITHOUT => new CompressorOnlyAvailableWithInternalFI(),
                FrequencyInverterType.INTERNAL => Result.Success(),
                _ => new NoFrequencyInverterAvailable()
            };
        }
        
        return frequencyInverterType == FrequencyInverterType.WITHOUT ? 
            Result.Success() : new NoFrequencyInverterAvailable();
    }
    
    private static Result ValidateSuctionGasSuperheat(CompressorSystemInput input)
    {
        // The limit is inclusive: a superheat equal to 20 (or 40 for R290) passes.
        var maxSuctionGasSuperheat = input.Refrigerant.Code == RefrigerantCode.R290.Value() ? 40 : 20;
        if (input.SystemConditions.Superheat <= maxSuctionGasSuperheat)
        {
            return Result.Success();
        }

        // Non-SI users get the Fahrenheit form of the error; both forms format the limit as a span.
        return input.Settings.UnitSystem == UnitSystem.SI
            ? new MaximumSuctionGasSuperheatExceeded(maxSuctionGasSuperheat, TemperatureUnit.Celsius, true)
            : new MaximumSuctionGasSuperheatExceeded(maxSuctionGasSuperheat, TemperatureUnit.Fahrenheit, true);
    }
    
    private static Result ValidateMaxDgt(Series productSeries, APIinput apiInputs)
    {
        // With automatic additional cooling the discharge limits are not checked.
        if (apiInputs.OperatingConditions.AdditionalCoolingMode == AdditionalCoolingMode.Auto)
        {
            return Result.Success();
        }
        
        // The limit is compared in Kelvin: 140 °C for RFH and 110 °C for all other series.
        var maxTemp = productSeries == Series.RFH ? 140.Celsius().ToKelvin() : 110.Celsius().ToKelvin();
        if (apiInputs.OperatingConditions.MaxOutletTemperature <= maxTemp)
        {
            return Result.Success();
        }

        var tempUnit = UnitConverter.GetTemperatureUnit(apiInputs.Settings.UnitSystem);

        return new MaxDgtTooHighException(maxTemp, tempUnit);
    }

    private static Result ValidateMinDgt(APIinput apiInputs)
    {
        if (apiInputs.OperatingConditions.AdditionalCoolingMode == AdditionalCoolingMode.Auto)
        {
            return Result.Success();
        }

        // Only the first operating point is compared, and a request without operating points
        // passes.
        var operatingPoint = apiInputs.OperatingPoints.FirstOrDefault();
        if (operatingPoint is null)
        {
            return Result.Success();
        }

        // A maximum outlet temperature below the condensing temperature fails; equal values pass.
        if (apiInputs.OperatingConditions.MaxOutletTemperature < operatingPoint.TC)
        {
            return new MaxDgtTooLowException();
        }

        return Result.Success();
    }
    
    private static Result ValidateOperatingMode(APIinput apiInputs)
    {
        // Automatic eco mode requires the ECO operating mode.
        if (apiInputs.SystemConfig.OperatingMode != OperatingMode.ECO && apiInputs.OperatingConditions.EcoMode == EcoMode.Auto)
        {
            return new OperatingModeInvalidForModuleError();
        }

        return Result.Success();
    }
    
    private static Result ValidateEcoDataAvailable(
        ProductRefrigerant productRefrigerant,
        APIinput apiInputs)
    {
        // Eco data is only required in ECO operating mode.
        if (apiInputs.SystemConfig.OperatingMode != OperatingMode.ECO)
        {
            return Result.Success();
        }

        var product = productRefrigerant.Product;
        
        // CSH2013 needs an eco coefficient set. CS2019 and CSW105-2018 need non-empty economizer
        // data. Other series codes pass.
        if (product.SeriesCode == SeriesCode.CSH2013.Value())
        {
            if(productRefrigerant.Coefficients?.LiEcoCoefficient != null)
            {
                return Result.Success();
            }

            return new NoEcoDataAvailableError();
        }

        if (product.SeriesCode == "CS2019" || product.SeriesCode == "CSW105-2018")
        {
            if(product.EconomizerData != null && product.EconomizerData.Any())
            {
                return Result.Success();
            }

            return new NoEcoDataAvailableError();
        }

        return Result.Success();
    }

    private static Result ValidateAdditionalCooling(Series productSeries, AdditionalCoolingMode additionalCoolingMode)
    {
        bool isOperatingModeWithoutAdditionalCooling = additionalCoolingMode != AdditionalCoolingMode.Auto;
        // CSH, RFP and CSW cannot run without automatic additional cooling.
        if(isOperatingModeWithoutAdditionalCooling &&
            productSeries is Series.CSH or Series.RFP or Series.CSW)
        {
            return new AdditionalCoolingNotAvailable();
        }

        return Result.Success();
    }
}
