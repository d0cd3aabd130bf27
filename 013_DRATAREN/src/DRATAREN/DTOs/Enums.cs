/*
 * Input control kinds and project types, each member pinned to a number.
 */
namespace DRATAREN.DTOs
{
    public enum InputType
    {
        Text = 0,
        Select = 1,
        CheckBox = 2,
    }

    public enum enProjectTypes
    {
        winsw = 0,
        best = 1,
        bestxp = 2,
    }
}
