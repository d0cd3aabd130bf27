using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Domain.Models;
using System.Diagnostics.CodeAnalysis;
using Domain.Records;
using Domain.Utils;

namespace Tordalio.Selection.Platform.VELVORA.Inputs;

/// <summary>
/// Represents the API input specific to a VELVORA ecoline System.
/// </summary>
public record VELVORAApiInput : APIinput
{
    /// <summary>
    /// Declares that copying from the base input sets all required members, so callers need no
    /// object initializer.
    /// </summary>
    [SetsRequiredMembers]
    public VELVORAApiInput(APIinput apiInput) : base(apiInput)
    {
    }
}
