/*
 * Extends the shared technical-data input record with two integer fields.
 */
using System.Diagnostics.CodeAnalysis;
using Tordalio.Selection.Platform.Abstractions.Inputs;

namespace Tordalio.Selection.Platform.CS.Inputs;

public record CSTechDataInputDto : TechDataInputDto
{
    public int i_Flags { get; init; }
    public int i_Serie { get; init; }

    /// <summary>
    /// Record copy constructor used by with-expressions. It copies both added fields after the base
    /// copy, and SetsRequiredMembers marks the required members as set.
    /// </summary>
    [SetsRequiredMembers]
    protected CSTechDataInputDto(CSTechDataInputDto original)
        : base (original)
    {
        i_Flags = original.i_Flags;
        i_Serie = original.i_Serie;
    }

    public CSTechDataInputDto()
    {
    }
}
