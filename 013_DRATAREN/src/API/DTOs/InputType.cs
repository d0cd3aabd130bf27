/*
 * Lists the three kinds of input control: text, select and checkbox.
 */
using Tordalio;
using Tordalio.AbeBase;

namespace API.DTOs
{
    public enum InputType
    {
        Text,
        Select,
        CheckBox
    }

}
