/*
 * Varipack power control bounds run from 25 to 87, and the Default of 80 lies between them.
 */
namespace Tordalio
{
    public static class PowerControlVaripackConstants
    {
        public const int Max = 87;
        public const int Min = 25;
        public const int Default = 80;
    };
}
