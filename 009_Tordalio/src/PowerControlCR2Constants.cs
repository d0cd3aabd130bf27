/*
 * Bounds for CR2 power control as int 10 to 100, with the float Default of 100.0f equal to Max.
 */
namespace Tordalio
{
    public static class PowerControlCR2Constants
    {
        public const int Max = 100;
        public const int Min = 10;
        public const float Default = 100.0f;
    };
}
