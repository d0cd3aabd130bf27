using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.CompressorSystem;
using Domain.Exceptions;
using Domain.Results;

namespace Tordalio.Selection.Platform.Operator;

/// <summary>
/// Report building of <see cref="CompressorSystemOperator{TIn}"/>: output checks, the lowest
/// allowed regulation input, norm conditions and the regulation (frequency or capacity regulation)
/// limits of every operating point.
/// </summary>
public partial class CompressorSystemOperator<TIn>
{
    protected override async Task<Result<ISystemReport>> BuildReport(
        IList<(TIn InputData, CompressorSystemOutput OutputResult)> inputsAndOutputs)
    {
        // Suffixes are appended before any further run so every report entry carries the full
        // model name.
        AppendOilSuffixes(inputsAndOutputs);

        var productRefrigerant = CompressorSystem.ProductRefrigerant;
        var minFrequencyInputs = new List<TIn>();

        // Validation stops at the first operating point that fails, and only that failure is
        // returned.
        foreach (var (input, output) in inputsAndOutputs)
        {
            var outputValidation = await _outputCheckService.ValidateOutputs(productRefrigerant, input, output);
            if (outputValidation.IsFailure) return outputValidation.Error;

            var minFrequencyInput = await _inputCheckService.ValidateAndGetMinFrequencyInput(input, productRefrigerant);
            if (minFrequencyInput.IsFailure) return minFrequencyInput.Error;

            minFrequencyInputs.Add((TIn)minFrequencyInput.Value);
        }

        // Zip pairs by position, so NormSystemConditionsPerOP must match the inputs in count and
        // order.
        var outputs = new List<CompressorSystemOutput>();
        foreach (var (inputAndOutput, normSystemConditions, minFrequencyInput) in
                 inputsAndOutputs.Zip(NormSystemConditionsPerOP, minFrequencyInputs))
        {
            var output = await ProcessNormConditions(((inputAndOutput.InputData, normSystemConditions), inputAndOutput.OutputResult));

            var frequencyLimits = await ProcessFrequencyLimits(output, minFrequencyInput);
            if (frequencyLimits.IsFailure) return frequencyLimits.Error;

            outputs.Add(output);
        }

        return new CompressorSystemReport
        {
            Operator = this,
            APIinput = APIinput,
            FluidData = FluidData,
            ProductRefrigerant = productRefrigerant,
            Outputs = outputs.ToArray()
        };
    }

    /// <summary>
    /// Runs the system at the product's highest regulation value; when that fails on current
    /// (or iteration range), bisects between the lowest allowed value and the maximum for the
    /// highest value that still runs. If no higher value runs, the lowest allowed value is used.
    /// </summary>
    private async Task<Result<CompressorSystemOutput>> CalcAtHighestValidFrequency(TIn minFrequencyInput)
    {
        var minFrequency = LimitsService.GetFiValueFromInput(minFrequencyInput);
        var maxFrequency = LimitsService.GetMaxFiValueForProduct(CompressorSystem.ProductRefrigerant.Product);

        var result = await RunSystemAndGetOutput(WithFrequency(minFrequencyInput, maxFrequency));
        if (result.IsSuccess)
            return result;

        // Over-current and iteration-range failures at the product maximum start the search;
        // every other error is passed straight back.
        if (result.Error is not MaxCurrentExceededInFiError and not IterationRangeExceededError)
            return result;

        var validMaxFrequency = minFrequency;
        var lowFrequency = minFrequency;
        var highFrequency = maxFrequency;

        // Bisection keeps the invariant that lowFrequency ran successfully (or is the minimum)
        // and highFrequency failed on current.
        while (highFrequency - lowFrequency > 1)
        {
            var midFrequency = lowFrequency + (highFrequency - lowFrequency) / 2;

            result = await RunSystemAndGetOutput(WithFrequency(minFrequencyInput, midFrequency));
            if (result.IsFailure)
            {
                // Only an inverter over-current failure moves the upper bound down; any other
                // failure part-way through ends the search and is returned as is.
                if (result.Error is not MaxCurrentExceededInFiError)
                    return result;

                highFrequency = midFrequency;
            }
            else
            {
                validMaxFrequency = midFrequency;
                lowFrequency = midFrequency;
            }
        }

        return await RunSystemAndGetOutput(WithFrequency(minFrequencyInput, validMaxFrequency));
    }

    private TIn WithFrequency(TIn input, int frequency) =>
        (TIn)LimitsService.UpdateInputWithNewFiFrequency(input, frequency);
}
