/*
 * Final pass that maps a list of report results and a numeric target to another list of results.
 */
using System.Collections.Generic;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Results;

namespace Tordalio.Selection.Platform.FinalFilter
{
    public interface IFinalFilter
    {
        IList<Result<ISystemReport>> DoFinalFiltering(IList<Result<ISystemReport>> reports, double filterTarget);
    }
}
