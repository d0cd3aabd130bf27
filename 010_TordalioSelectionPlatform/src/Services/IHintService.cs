/*
 * Asynchronously checks a single report and assigns hints to it, given the total report count.
 */
using System.Threading.Tasks;
using Tordalio.Selection.Platform.CompressorSystem;

namespace Tordalio.Selection.Platform.Services
{
    public interface IHintService
    {
        Task CheckAndAssignHints(ISystemReport reports, int reportsCount);
    }
}
