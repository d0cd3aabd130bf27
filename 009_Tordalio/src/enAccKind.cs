/*
 * Accessory kinds numbered 0 to 9; undefined is 0, which is also the value of an unassigned
 * enAccKind field.
 */
namespace Tordalio
{
	public enum enAccKind
	{
		undefined         = 0,
		LiqReceiverHoriz  = 1,
		LiqReceiverVert   = 2,
        MotorCoupl        = 3,
		OilSepar          = 4,
		OilCoolerAir      = 5,
		OilCoolerWater    = 6,
        WaterCooledCondenser = 7,
        ExtFrequInverter  = 8,
        GeneralOptions    = 9
    };
}
