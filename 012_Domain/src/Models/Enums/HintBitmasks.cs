namespace Domain.Models.Enums;

/// <summary>
/// Bits of the first hint word (<see cref="Hints.Hint1"/>). The values the CS hint service sets as
/// plain numbers are the same hints: 1 tentative data, 2 additional cooling, 128 individual
/// agreement, 256 / 512 compressor sizing, 32768 / 131072 minimum discharge gas temperature.
/// VELVORA's hint service gives an undersized compressor 67108864 and keeps 512 for WBHE2.
/// </summary>
[Flags]
public enum BitmaskCategoryHint1
{
    TentativeData = 1,
    AdditionalCooling = 2,
    CapacityRegulation = 4,
    AlternativeMotorHint = 8,
    TGL = 128,
    CompressorSizingNegative = 256,
    CompressorSizingPositive = 67108864,
    UnfavorableOperation = 512,
    WBHEPerformanceWarning = 1024,
    MinimumDischargeGasTemperatureHint = 32768,
    RangeRestrictionHint = 131072,
}

/// <summary>
/// Bits of the second hint word (<see cref="Hints.Hint2"/>); 16 is the flammable refrigerant hint
/// as in the CS hint service.
/// </summary>
[Flags]
public enum BitmaskCategoryHint2
{
    PowerAtFiInlet = 1,
    PowerConsumptionAtCompressorInlet = 2,
    CRVaristep = 4,
    PowerAtFiInletVaristepCDKCS664 = 8,
    FlammableRefrigerantsHint = 16,
}
