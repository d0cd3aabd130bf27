using Tordalio.Selection.Platform.Abstractions.Inputs;

namespace Tordalio.Selection.Platform.VELVORA.Inputs;
/// <summary>
/// Handles the input passed for the API for the VELVORA selection
/// </summary>
public record HHKAPIInput : APIinput
{


}
