/*
 * Wraps a shared API input as a HELICOM-specific input and adds a HELICOM setup object, which
 * starts as a new default instance and can be replaced.
 */
using System.Diagnostics.CodeAnalysis;
using Tordalio.Selection.Platform.Abstractions.Inputs;

namespace Tordalio.Selection.Platform.HELICOM.Inputs;

/// <summary>
/// API input for the HELICOM platform.
/// </summary>
public record HelicomApiInput : APIinput
{
    private HelicomSetup _helicomSetup = new();

    /// <summary>
    /// Tells the compiler that this constructor satisfies every required member, through the base
    /// constructor that takes the incoming input.
    /// </summary>
    [SetsRequiredMembers]
    public HelicomApiInput(APIinput apiInput) : base(apiInput) { }

    public HelicomSetup HelicomSetup { get => _helicomSetup; set => _helicomSetup = value; }
}
