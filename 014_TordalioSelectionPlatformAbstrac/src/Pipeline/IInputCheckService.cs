using Domain.Results;
using Domain.Models.BriroLixEntities;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Domain.Models;

namespace Tordalio.Selection.Platform.Abstractions.Pipeline;

/// <summary>
/// Validation steps for request and per-capacity inputs; each one returns a Result instead of
/// throwing.
/// </summary>
public interface IInputCheckService
{
    /// <summary>
    /// Validates if the motor is allowed by checking various parameters.
    /// </summary>
    Result ValidateMotor(APIinput apiInputs);

    /// <summary>
    /// Validates if the subcooling is allowed for different units
    /// </summary>
    Result ValidateSubcooling(ISystemConditions systemConditions, UnitSystem unitSystem);

    /// <summary>
    /// Validates if the user input is valid or does not exceed maximum composition and overall operating point.
    /// </summary>
    Task<Result> ValidateInputs(
        ProductRefrigerant[] productRefrigerants,
        APIinput apiInputs
    );

    /// <summary>
    /// Validates if the user input (for each cooling capacity)
    /// </summary>
    Task<Result> ValidateCompiledInputs(
        IEnumerable<CompressorSystemInput> compressorsSystemInputs,
        OperatingConditions operatingConditions,
        ProductRefrigerant productRefrigerant
    );

    /// <summary>
    /// Validates minimal frequency based on input as well as output.
    /// </summary>
    Task<Result<CompressorSystemInput>> ValidateAndGetMinFrequencyInput(
        CompressorSystemInput input,
        ProductRefrigerant productRefrigerant);
}
