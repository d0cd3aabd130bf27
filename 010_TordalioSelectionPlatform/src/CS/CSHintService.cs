/*
 * Provides the CS module's hint service, which assigns no hints: its check returns a completed
 * task without reading the reports or their count.
 */
using Tordalio.Selection.Platform.Results;
using Tordalio.Selection.Platform.Messages;
using Tordalio.Selection.Platform.Services;
using Tordalio.Selection.Platform.CompressorSystem;

namespace Tordalio.Selection.Platform.CS;

public class CSHintService: IHintService
{
    public Task CheckAndAssignHints
    (
        ISystemReport reports,
        int reportsCount
    ) {
        return Task.CompletedTask;
    }
}
