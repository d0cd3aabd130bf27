/*
 * Style names whose values equal their member names; each headline style has a _leg variant, and
 * STD_leg has no base entry.
 */
namespace Tordalio
{
    public static class StyleConstants
    {
        public const string HDLN1 = "HDLN1";
        public const string HDLN1_leg = "HDLN1_leg";
        public const string HDLN2 = "HDLN2";
        public const string HDLN2_leg = "HDLN2_leg";
        public const string STD_leg = "STD_leg";
    }
}
