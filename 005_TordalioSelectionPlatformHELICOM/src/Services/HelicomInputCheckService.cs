/*
 * Validates HELICOM inputs only at the raw API-input stage. The compiled-input check always
 * succeeds, and the minimum-frequency check passes the input through unchanged. ValidateInputs
 * fails in one case only: the input is a HelicomApiInput, its slider is the VI slider, and its
 * inverter frequency is not positive. Any other input, including a non-HELICOM APIinput, passes.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.HELICOM.Inputs;
using Tordalio.Selection.Platform.Services;
using Domain.Exceptions;
using Domain.Models.BriroLixEntities;
using Domain.Results;

namespace Tordalio.Selection.Platform.HELICOM.Services;

public class HelicomInputCheckService : InputCheckServiceBase
{
    public override Task<Result> ValidateInputs(ProductRefrigerant[] productRefrigerants, APIinput apiInputs)
    {
        // Only the fixed-frequency branch is checked: it requires a positive
        // inverter frequency.
        if (apiInputs is HelicomApiInput helicomInput &&
            helicomInput.HelicomSetup.Slider == HelicomSlider.ViSlider &&
            helicomInput.FrequencyInverterConfig.Frequency <= 0)
        {
            // For example, the VI slider with frequency 0 lands here, while the same frequency
            // with any other slider returns Success.
            return Task.FromResult<Result>(new FrequencyNotInRangeError("A frequency-inverter frequency greater than zero is required for the HELICOM VI slider."));
        }

        return Task.FromResult(Result.Success());
    }

    public override Task<Result> ValidateCompiledInputs(
        IEnumerable<CompressorSystemInput> compressorsSystemInputs,
        OperatingConditions operatingConditions,
        ProductRefrigerant productRefrigerant)
        => Task.FromResult(Result.Success());

    /// <summary>
    /// The input is converted implicitly into a successful Result, unmodified. No minimum frequency
    /// is computed or applied to it.
    /// </summary>
    public override Task<Result<CompressorSystemInput>> ValidateAndGetMinFrequencyInput(
        CompressorSystemInput input,
        ProductRefrigerant productRefrigerant)
        => Task.FromResult<Result<CompressorSystemInput>>(input);
}
