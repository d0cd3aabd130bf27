/*
 * Compile-time string labels, each equal to its own constant name.
 */
namespace Tordalio.Selection.Platform.Utils
{
    public static class ModelLabels
    {
        public const string VELVORA = "VELVORA";
        public const string OS = "OS";
        public const string SC = "SC";
    }
}
