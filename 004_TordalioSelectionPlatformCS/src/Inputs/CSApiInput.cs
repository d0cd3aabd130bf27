/*
 * Wraps an existing APIinput in a CS-specific record by passing it to the base constructor.
 */
using System.Diagnostics.CodeAnalysis;
using Tordalio.Selection.Platform.Abstractions.Inputs;

namespace Tordalio.Selection.Platform.CS.Inputs;

public record CSApiInput : APIinput
{
    [SetsRequiredMembers]
    public CSApiInput(APIinput apiInput)
        : base(apiInput)
    {
    }
}
