/*
 * Operating mode codes held as strings, where each value equals its member name: B404 holds "B404"
 * and CIC holds "CIC".
 */
namespace Tordalio
{
    public static class ProductOperatingModes
    {
        public const string B404 = "B404";
        public const string B22 = "B22";
        public const string VC = "VC";
        public const string CIC = "CIC";
        public const string RI = "RI";
    }
}
