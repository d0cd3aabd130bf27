/*
 * Holds raw HELICOM selection fields. HelicomInputsMapper casts the integer codes to enums and
 * ignores i_Typ when it is empty or whitespace.
 */
using Tordalio.Selection.Platform.Abstractions.Inputs;

namespace Tordalio.Selection.Platform.HELICOM.Inputs;

public record HELICOMInputsDto : InputsDto
{
    public string i_Typ { get; set; } = string.Empty;
    public int i_TM { get; set; }
    public int i_TOC { get; set; }
    public int i_Application { get; set; }
    public int i_Slider { get; set; }
    public int i_ViSetup { get; set; }
    public int i_MotorVersion { get; set; }
    public int i_VolumeDisplacement { get; set; }
    public double i_Frequency { get; set; }
}
