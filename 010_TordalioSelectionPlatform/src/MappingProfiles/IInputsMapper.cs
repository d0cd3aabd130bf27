/*
 * Maps one kind of input DTO onto an API input type.
 */
using Tordalio.Selection.Platform.Inputs;

namespace Tordalio.Selection.Platform.MappingProfiles
{
    public interface IInputsMapper<out TOutput, in TInput> where TOutput : APIinput where TInput : InputsDto
    {
        TOutput MapToAPIinput(TInput input);
    }
}
