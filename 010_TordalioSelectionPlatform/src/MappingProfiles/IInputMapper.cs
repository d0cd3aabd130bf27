/*
 * Maps an InputsDto subtype to an APIinput subtype. Its in/out variance allows assignment to
 * narrower inputs or broader outputs.
 */
using Tordalio.Selection.Platform.Inputs;

namespace Tordalio.Selection.Platform.MappingProfiles
{
    public interface IInputMapper<in TInput, out TOutput> 
        where TInput : InputsDto
        where TOutput : APIinput
    {
        TOutput MapToAPIinput(TInput input);
    }
}
