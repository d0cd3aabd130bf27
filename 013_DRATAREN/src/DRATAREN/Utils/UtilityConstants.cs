/*
 * Holds "light", the string value for the light theme.
 */
namespace DRATAREN.Utils
{
    public static class UtilityConstants
    {
        public const string LightTheme = "light";
    }
}
