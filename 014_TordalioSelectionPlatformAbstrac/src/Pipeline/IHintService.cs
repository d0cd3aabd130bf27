/*
 * Works out hints for one system report asynchronously.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.SystemConditions;
using Tordalio.Selection.Platform.Abstractions.SystemComponents.Compressor;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.Abstractions.SearchFocus;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.OperatingConditionsProcessors;
using Tordalio.Selection.Platform.Abstractions.SearchAlgorithm;
using Tordalio.Selection.Platform.Abstractions.Inputs;

namespace Tordalio.Selection.Platform.Abstractions.Pipeline;

/// <summary>
/// Service for handling search in reports and picking out the hints.
/// </summary>
public interface IHintService
{
    /// <summary>
    /// Returns a bare Task, so any hints found have to land on the report itself, whose Hints
    /// property is settable; the number of reports comes in as a separate integer.
    /// </summary>
    Task CheckAndAssignHints(ISystemReport reports, int reportsCount);
}
