/*
 * Collapses a whole list of report results into a single ApiSystemOutput value.
 */
using System.Collections.Generic;
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.Results;

namespace Tordalio.Selection.Platform.MappingProfiles
{
    public interface IOutputMapper
    {
        ApiSystemOutput MapOutputs(IList<Result<ISystemReport>> results);
    }
}
