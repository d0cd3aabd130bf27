/*
 * Declares the CS module's output type as an empty record that derives from the shared system
 * output.
 */
using Domain.Models.BriroLixEntities;

using Tordalio.Selection.Platform.Operator;
using Tordalio.Selection.Platform.OperatorGenerator;
using Tordalio.Selection.Platform.Repositories;

using Domain.Extensions;


namespace Tordalio.Selection.Platform.CS;

public record CSApiSystemOutput: ApiSystemOutput
{
}
