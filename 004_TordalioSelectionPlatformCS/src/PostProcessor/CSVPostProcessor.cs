/*
 * Searches for the capacity regulation (CR) at which a CS report's capacity meets the requested
 * capacity. It changes CompressorData.CapacityRegulation on the shared input, recalculates through
 * the operator, and resets the value to 100 before every return. The caller therefore gets the
 * last calculation result while the input is left unchanged. A probe below full load supplies the
 * second point for a secant search that starts from the full-load capacity.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.Abstractions.SearchFocus;
using Tordalio.Selection.Platform.PostProcessor;
using Domain.Models;
using Domain.Results;

namespace Tordalio.Selection.Platform.CS.PostProcessor;

public class CSVPostProcessor : BasePostProcessor
{
    protected override async Task<Result<ISystemReport>> AdjustCapacityRegulationToMatchCapacityRequest(
        ISystemReport report, IOperator op, ISearchFocus searchFocus)
    {
        var input = report.APIinput;
        // The lower bound is MinFrequency truncated to an int and raised to at least 1. For
        // example, null gives 1 and 25.7 gives 25.
        var minCR = (int)Math.Max(report.Outputs.First().MinFrequency ?? 0, 1);
        // This value serves below as the capacity that belongs to CR 100.
        var maxCapacity = searchFocus.GetSearchVariable(report);

        // Erster Durchlauf: Probe-CR um von 100 %-Volllast ausgehend einen hinreichend stabilen Interpolationspunkt
        // für die folgende Regula falsi-Suche zu erhalten.
        const int firstProbeCapacityRegulation = 85;
        // Capping the probe at 99 keeps it distinct from the CR 100 point, so the first secant
        // step has two different CR values.
        var probeCR = Math.Clamp(firstProbeCapacityRegulation, minCR, 99);
        input.CompressorData.CapacityRegulation = probeCR;
        var calculateReportResult = await op.CalculateReport();

        // Falls für den probeCR keine gültige Lösung berechnet werden kann, dann versuche einen
        // größeren probeCR bis eine gültige Lösung berechnet werden kann oder probeCR = 99
        while (calculateReportResult.IsFailure && probeCR < 99)
        {
            // A failed calculation steps the probe up by one until a calculation succeeds or the
            // probe reaches 99.
            probeCR++;
            input.CompressorData.CapacityRegulation = probeCR;
            calculateReportResult = await op.CalculateReport();
        }

        // Wenn die Anpassung der Kapazitätsregelung nicht möglich ist, dann wird das fehlgeschlagene Ergebnis zurückgegeben.
        if (calculateReportResult.IsFailure)
        {
            input.CompressorData.CapacityRegulation = 100; // undo modified value for caller's input
            return calculateReportResult;
        }

        var newCR = probeCR;
        var newCapacity = GetCapacity(calculateReportResult.Value, input.SystemConfig.SystemMode);
        var oldCR = 100;
        var oldCapacity = maxCapacity;

        for (var i = 0; i < 20; ++i)
        {
            // Secant through the last two points. For example, 100→50 kW and 85→42.5 kW give a
            // gradient of 2 per kW and an intercept of 0, so a 40 kW request yields CR 80.
            var newGradient = (oldCR - newCR) / (oldCapacity - newCapacity);
            var cutOffCoefficient = oldCR - (newGradient * oldCapacity);

            (oldCR, oldCapacity) = (newCR, newCapacity);
            // The result is truncated toward zero and then clamped to [minCR, 100].
            newCR = (int)(newGradient * input.CalculationConfig.CapacityRequest + cutOffCoefficient);
            newCR = Math.Clamp(newCR, minCR, 100);

            // Stops once the integer step no longer moves the CR.
            if (newCR == oldCR)
            {
                break;
            }

            input.CompressorData.CapacityRegulation = newCR;
            calculateReportResult = await op.CalculateReport();
            if (calculateReportResult.IsFailure)
            {
                // A failed recalculation ends the loop, and that failure is returned.
                break;
            }

            newCapacity = GetCapacity(calculateReportResult.Value, input.SystemConfig.SystemMode);
            // Stops when the relative deviation falls below 1 %; for example, 40.3 kW against 40
            // kW is 0.75 %.
            if (GetDeviationFromCapacityRequest(newCapacity, input.CalculationConfig.CapacityRequest) < 0.01)
            {
                break;
            }
        }

        input.CompressorData.CapacityRegulation = 100; // undo modified value for caller's input
        return calculateReportResult;
    }

    private static double GetCapacity(ISystemReport report, SystemMode systemMode)
    {
        // Refrigeration uses the evaporator capacity and heat pumps use the condenser capacity,
        // both taken from the first output. Any other mode throws.
        return systemMode switch
        {
            SystemMode.RefrigerationSystem => report.Outputs[0].EvaporatorCapacity,
            SystemMode.HeatPumpSystem => report.Outputs[0].CondenserCapacity,
            _ => throw new NotImplementedException()
        };
    }

    private static double GetDeviationFromCapacityRequest(double capacity, double capacityRequest)
    {
        return Math.Abs(capacity - capacityRequest) / capacityRequest;
    }
}
