using Tordalio.Selection.Platform.Abstractions.Inputs;

namespace Tordalio.Selection.Platform.VELVORA.Inputs;

/// <summary>
/// Represents the input data transfer object (DTO) of a VELVORA ECOLINE system. 
/// </summary>
public record VELVORAInputsDto : InputsDto
{
    /// <summary>
    /// Gets or sets the compressor frequency value in Hz obtained from the user.
    /// </summary>
    public int i_FCF { get; set; }

    /// <summary>
    /// Gets or sets the compressor frequency value for product detail page.
    /// </summary>
    public int i_FCMV { get; set; }
}
