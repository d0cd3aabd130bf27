namespace Tordalio.Selection.Platform.Utils;

/// <summary>
/// The refrigerant-specific inlet caps (25 for R22 and R404A, 20 for R407C) are lower than the
/// overall cap of 50. Minimum superheat rises from 5 overall to 10 for R290 and 20 for R1270.
/// </summary>
public static class VELVORAConstants 
{
    // Minimum superheat (suction pressure + discharge pressure) HardLock Rule
    public const int OverallMinimumSuperheat = 5;

    // Maximum compressor inlet temperature HardLock Rule
    public const int OverallMaximumCompressorInletTemperature = 50;

    // Maximum compressor inlet temperature HardLock Rule. R22 and R404A
    public const int MaximumCompressorInletTemperature = 25;

    // Maximum superheat HardLock Rule
    public const int MaximumSuperheat = 50;

    // Minimum superheat for R290
    public const double MinKelvinSuperheatR290 = 10;

    // Minimum superheat for R1270
    public const double MinKelvinSuperheatR1270 = 20;

    // Maximum compressor inlet temperature HardLock Rule. R407C
    public const double MaximumVarispeedCompressorInletTemperature = 20.0;
    
    public const double MinDifferenceAllowedForLiquidTemperatureAfterCondenser = 0.2;
}
