/*
 * Maps a DTO to an API input; variance lets narrower inputs and derived outputs fit.
 */
using Tordalio.Selection.Platform.Abstractions.Inputs;

namespace Tordalio.Selection.Platform.Abstractions.MappingProfiles;

public interface IInputMapper<in TInput, out TOutput>
    where TInput : InputsDto
    where TOutput : APIinput
{
    TOutput MapToAPIinput(TInput input);
}
