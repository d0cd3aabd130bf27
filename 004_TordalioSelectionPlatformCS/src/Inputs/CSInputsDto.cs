/*
 * Extends the shared input record with four numeric inputs, two integer and two floating-point.
 */
using Tordalio.Selection.Platform.Abstractions.Inputs;

namespace Tordalio.Selection.Platform.CS.Inputs;

public record CSInputsDto : InputsDto
{
    public int i_TM { get; set; }
    public double i_TLC { get; set; }
    public int i_TOC { get; set; }
    public double i_TOL { get; set; }
}
