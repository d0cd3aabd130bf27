/*
 * Satisfies IHintService without assigning anything: the reports are left untouched and a
 * completed task is returned.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Pipeline;

namespace Tordalio.Selection.Platform.HELICOM.Services;

public class HelicomHintService : IHintService
{
    public Task CheckAndAssignHints(ISystemReport reports, int reportsCount) => Task.CompletedTask;
}
