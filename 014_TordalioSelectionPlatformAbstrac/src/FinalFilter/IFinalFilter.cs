/*
 * Filters report results against a numeric target, returning a list that may still hold failures.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Domain.Results;

namespace Tordalio.Selection.Platform.Abstractions.FinalFilter;

public interface IFinalFilter
{
    IList<Result<ISystemReport>> DoFinalFiltering(IList<Result<ISystemReport>> reports, double filterTarget);
}
