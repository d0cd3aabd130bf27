/*
 * Module-specific API input record, built from a general APIinput through the base constructor.
 */
using System.Diagnostics.CodeAnalysis;
using Tordalio.Selection.Platform.Inputs;

namespace Tordalio.Selection.Platform.VELVORA.Inputs;

public record VELVORAApiInput : APIinput
{
    [SetsRequiredMembers]
    public VELVORAApiInput(APIinput apiInput)
        : base(apiInput)
    {
    }
}
