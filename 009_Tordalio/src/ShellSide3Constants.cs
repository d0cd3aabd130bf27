namespace Tordalio
{
    /// <summary>
    /// One bound pair, -99 to 999, serves both Tin and Tout, and the defaults keep Tin above Tout
    /// in each unit system.
    /// </summary>
    public static class ShellSide3Constants
    {
        public const int Max = 999;
        public const int Min = -99;

        /// <summary>
        /// The Tin defaults match those in ShellSide2Constants: 12.0 for SI and 53.6 for IP.
        /// </summary>
        public const double Tin_SI = 12.0;
        public const double Tin_IP = 53.6;
        public const double Tout_SI = 7.0;
        public const double Tout_IP = 44.6;
    }
}
