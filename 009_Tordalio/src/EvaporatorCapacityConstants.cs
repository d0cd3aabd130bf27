/*
 * Bounds for evaporator capacity, with _SI and _IP defaults for capacity and for the RMFR and
 * ShVFR quantities.
 */
namespace Tordalio
{
    public static class EvaporatorCapacityConstants
    {
        public const int Max = 99999;
        public const int Min = 0;
        public const double Cap_SI = 500;
        public const double Cap_IP = 1706.07;
        public const double RMFR_SI = 12784;
        public const double RMFR_IP =  28183.896; 
        public const double ShVFR_SI = 85.8;
        public const double ShVFR_IP = 377.52;
    }
}
