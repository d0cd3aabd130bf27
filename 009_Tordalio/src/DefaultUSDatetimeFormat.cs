/*
 * A fixed custom pattern for formatting dates and times as text.
 */
namespace Tordalio
{
    public static class DefaultUSDatetimeFormat
    {
        public const string CustomFormat = "dddd d. MMMM yyyy h:mm:ss tt";
    }
}
