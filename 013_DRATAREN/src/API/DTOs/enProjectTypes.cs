/*
 * Project types; winsw is 0, the default in GetVersionInformation.
 */
namespace API.DTOs
{
    public enum enProjectTypes
    {
        winsw = 0,
        best,
        bestxp
    }
}
