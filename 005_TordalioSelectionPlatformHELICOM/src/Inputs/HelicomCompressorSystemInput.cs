/*
 * Extends the compressor system input with a HelicomSetup. The copy constructor used by record
 * with expressions shares the original's setup instance, while the default constructor starts with
 * an empty one.
 */
using System.Diagnostics.CodeAnalysis;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;

namespace Tordalio.Selection.Platform.HELICOM.Inputs;

public record HelicomCompressorSystemInput : CompressorSystemInput
{
    [SetsRequiredMembers]
    protected HelicomCompressorSystemInput(HelicomCompressorSystemInput original) : base(original)
    {
        HelicomSetup = original.HelicomSetup;
    }

    public HelicomCompressorSystemInput()
    {
        HelicomSetup = new HelicomSetup();
    }
    public HelicomSetup HelicomSetup { get; set; }
}
