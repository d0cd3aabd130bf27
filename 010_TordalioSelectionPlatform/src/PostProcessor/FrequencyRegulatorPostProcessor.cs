/*
 * Recomputes the inverter frequency of successful system reports so that the requested capacity is
 * met, then recalculates those reports. PostProcess runs one task per operator-report pair and
 * awaits them together, and Task.WhenAll keeps the results in input order. Failed reports, and
 * reports outside capacity specification mode or without an inverter, come back unchanged. For the
 * others, the frequency is interpolated over the report's capacity range, clamped, written into
 * the operator's input, and the report is calculated again.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.Abstractions.PostProcessor;
using Tordalio.Selection.Platform.Abstractions.SearchFocus;
using Domain.Results;
using Tordalio.Selection.Platform.Utils;
using Domain.Models;

namespace Tordalio.Selection.Platform.PostProcessor;

public class FrequencyRegulatorPostProcessor : IPostProcessor
{
    public async Task<IList<Result<ISystemReport>>> PostProcess(IList<(IOperator Operator, Result<ISystemReport>)> operatorReportPairs, ISearchFocus searchFocus)
    {
        return await Task.WhenAll(operatorReportPairs.Select(async pair =>
        {
            var (op, report) = pair;
            if (report.IsFailure)
            {
                return report;
            }

            var apiInput = op.APIinput;
            if (apiInput.CalculationConfig.CalculationMode == CalculationMode.CapacitySpecification &&
                apiInput.FrequencyInverterConfig.Type != FrequencyInverterType.WITHOUT)
            {
                return await AdjustCapacityRegulationToMatchCapacityRequest(report.Value, op);
            }

            return report;
        }));
    }

    private static async Task<Result<ISystemReport>> AdjustCapacityRegulationToMatchCapacityRequest(
        ISystemReport report, IOperator op)
    {
        var apiInput = op.APIinput;

        // Refrigeration systems use the evaporator capacity range and heat pumps use the condenser
        // range. Only the first output is read, and a missing bound counts as 0.
        var (minValue, maxValue) = apiInput.SystemConfig.SystemMode switch
        {
            SystemMode.RefrigerationSystem => (
                report.Outputs.First().MinEvaporatorCapacity ?? 0,
                report.Outputs.First().MaxEvaporatorCapacity ?? 0),
            SystemMode.HeatPumpSystem => (report.Outputs.First().MinCondenserCapacity ?? 0,
                report.Outputs.First().MaxCondenserCapacity ?? 0),
            _ => throw new NotImplementedException()
        };

        var minFrequency = report.Outputs.First().MinFrequency ?? 0;
        var maxFrequency = report.Outputs.First().MaxFrequency ?? 0;
        // This is the line through (minValue, minFrequency) and (maxValue, maxFrequency). For
        // example, capacities 10..50 and frequencies 30..70 give m = 1 and n = 20, so a request of
        // 25 yields 45.
        var m = (maxFrequency - minFrequency) / (maxValue - minValue);
        var n = maxFrequency - (m * maxValue);
        // The cast truncates toward zero, so 45.8 becomes 45.
        double newFrequency = (int)((m * apiInput.CalculationConfig.CapacityRequest) + n);
        newFrequency = LimitFrequency(newFrequency, minFrequency, maxFrequency,
            apiInput.FrequencyInverterConfig.Type);
        // This changes the operator's own input, and CalculateReport has to run after it so that
        // the new frequency is used.
        op.APIinput.FrequencyInverterConfig.Frequency = newFrequency;
        return await op.CalculateReport();
    }


    private static double LimitFrequency(double newFrequency, double minFrequency, double maxFrequency,
        FrequencyInverterType fiType)
    {
        newFrequency = Math.Max(newFrequency, minFrequency);
        newFrequency = Math.Min(newFrequency, maxFrequency);
        // The inverter-type minimum is applied after clamping, so it wins over maxFrequency.
        newFrequency = newFrequency <
                       MinFrequencyLimitForCapacitySpecification.GetMinFrequencyLimit(fiType)
            ? MinFrequencyLimitForCapacitySpecification.GetMinFrequencyLimit(fiType)
            : newFrequency;
        return newFrequency;
    }
}
