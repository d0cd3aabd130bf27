/*
 * Gives the CS module its own input type, built from a shared API input through the base
 * constructor.
 */
using Tordalio.Selection.Platform.Inputs;

using System.Diagnostics.CodeAnalysis;

namespace Tordalio.Selection.Platform.CS;

public record CSApiInput: APIinput
{
    [SetsRequiredMembers]
    public CSApiInput(APIinput apiInput): base
    (
        apiInput
    )
    {
    }
}
