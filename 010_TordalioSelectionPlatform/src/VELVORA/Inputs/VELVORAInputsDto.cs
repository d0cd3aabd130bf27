/*
 * Module input DTO that adds two integer fields, i_FCF and i_FCMV.
 */
using Tordalio.Selection.Platform.Inputs;

namespace Tordalio.Selection.Platform.VELVORA.Inputs;

public record VELVORAInputsDto : InputsDto
{
    public int i_FCF { get; set; }
    public int i_FCMV { get; set; }
}
