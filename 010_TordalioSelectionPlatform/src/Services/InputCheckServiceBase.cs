/*
 * Abstract base for input validation. Subclasses supply the async checks of raw inputs, compiled
 * inputs and the minimum-frequency input, and this class holds shared checks for motor data,
 * superheat, subcooling and grid frequency. Each check returns a Result, either success or a
 * specific error type, instead of throwing.
 */
using BelraNex;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Tordalio.Selection.Platform.LegacyCode.LegacyIntegration;
using Tordalio.Selection.Platform.SystemConditions;
using Domain.Exceptions;
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Domain.Records;
using Domain.Results;
using Domain.Utils;

namespace Tordalio.Selection.Platform.Services;

public abstract class InputCheckServiceBase : IInputCheckService
{
    public abstract Task<Result> ValidateInputs(ProductRefrigerant[] productRefrigerants, APIinput apiInputs);
    
    public Result ValidateMotor(APIinput apiInputs)
    {
        // Only the first product is checked, and with no products the motor check passes.
        string? productName = apiInputs.Products.FirstOrDefault()?.ProductName;
        if (productName is null)
        {
            return Result.Success();
        }

        // The motor data comes from the legacy integration using the product name with the
        // compressor, grid and refrigerant inputs.
        BNP_TechData_Output motorOutput = BNP_Integration.GetMotorTechData(productName, apiInputs.CompressorData, 
            apiInputs.ElectricGrid, apiInputs.RefrigerantData);

        // Any non-zero code from the legacy call is wrapped in MotorTechDataError, and zero counts
        // as success.
        return motorOutput.result != 0 ? new MotorTechDataError(motorOutput.result) : Result.Success();
    }

    public abstract Task<Result> ValidateCompiledInputs
        (IEnumerable<CompressorSystemInput> compressorsSystemInputs, OperatingConditions operatingConditions, ProductRefrigerant productRefrigerant);

    protected static Result ValidateUsefulSuperheat(double usefulSuperheat, double superheat)
    {
        if (usefulSuperheat < 0)
        {
            return new InvalidInputError();
        }

        // The 1e-10 tolerance lets a useful superheat equal to the total superheat pass despite
        // rounding, so 5.00000000001 against 5 still passes.
        if (usefulSuperheat - superheat > 1e-10)
        {
            return new UsefulSuperheatGreaterThanTotalSuperheatError();
        }

        return Result.Success();
    }

    public Result ValidateSubcooling(ISystemConditions systemConditions, UnitSystem unitSystem)
    {
        // Transcritical conditions report a condensing bubble temperature of 0, so subcooling is
        // not checked for them.
        if (systemConditions is TranscriticalSystemConditions)
        {
            return Result.Success();
        }
        
        // An outlet warmer than the bubble point plus 0.2 means too little subcooling, so with a
        // bubble point of 40 an outlet of 40.3 fails and 40.1 passes.
        if (systemConditions.CondenserOutlet.Temperature > systemConditions.CondensingBubbleTemperature + 0.2)
        {
            TemperatureUnit unit = UnitConverter.GetTemperatureUnit(unitSystem);

            return new LiquidSubcoolingTooLow(systemConditions.CondensingBubbleTemperature, unit);
        }

        if (systemConditions.CondenserOutlet.Temperature < systemConditions.EvaporatingBubbleTemperature + 0.2)
        {
            return new LiquidSubcoolingTooHigh();
        }

        return Result.Success();
    }
    
    protected static Result ValidateGridFrequency(GridFrequency frequency)
    {
        // Enum.IsDefined rejects integers cast to GridFrequency that match none of its members.
        if (!Enum.IsDefined(frequency))
        {
            return new UnsupportedElectricSupplyError();
        }
        
        return Result.Success();
    }
    
    public abstract Task<Result<CompressorSystemInput>> ValidateAndGetMinFrequencyInput
        (CompressorSystemInput input, ProductRefrigerant productRefrigerant);
}
