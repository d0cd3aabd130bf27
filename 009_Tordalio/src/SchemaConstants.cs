/*
 * One string constant holds the default point value text, "n/a".
 */
namespace Tordalio
{
    public static class SchemaConstants
    {
        public const string DefaultPointValue = "n/a";
    }
}
