/*
 * Folds a list of report results, failures included, into one API output object.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Domain.Results;

namespace Tordalio.Selection.Platform.Abstractions.MappingProfiles;

/// <summary>
/// Interface for Outputs mappers
/// </summary>
public interface IOutputMapper
{
    ApiSystemOutput MapOutputs(IList<Result<ISystemReport>> results);
}
