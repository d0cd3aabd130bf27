/*
 * Defines the option and classification enums used across the calculation models. Values are set
 * explicitly and several enums skip numbers, so a member is identified by its integer rather than
 * its position, and changing a value changes what stored or exchanged numbers mean.
 */
namespace Domain.Models;

public enum CalcWithFan
{
    WithoutFan = 0,
    WithFan = 1,
}

public enum CalcWithTandem
{
    Single = 0,
    Tandem = 1,
}

/// <summary>
/// 3 is unused because BOOSTER is 4, so casting 3 gives an undefined OperatingMode.
/// </summary>
public enum OperatingMode
{
    AUTO = 0,
    STANDARD = 1,
    ECO = 2,
    BOOSTER = 4,
    TRANSCRITICAL = 5,
    RI = 6,
}

/// <summary>
/// Values are not contiguous: 18, 28, 29, 36, 45, 46, 52, 53, 56 to 59 and 61 have no member, and
/// Enum.IsDefined returns false for them.
/// </summary>
public enum Series
{
    STD = 0,
    ME = 1,
    STDCO2SUB = 2,
    STDCO2TRANS = 3,
    ECOLINEPLUS = 4,
    VARISPDTRANS = 5,
    TANDEM = 6,
    VARISPD = 7,
    ATEX = 8,
    CSH = 9,
    CSH6 = 10,
    CSHP = 11,
    CSVH = 12,
    CSVW = 13,
    CSW = 14,
    CSH2T = 15,
    // Further series the callers name.
    Zx_WSLB = 16,
    A = 17,
    CR_180_CS = 19,
    CS = 20,
    CS2019 = 21,
    CSK = 22,
    CSM = 23,
    CSU = 24,
    CSW2 = 25,
    ECS = 26,
    EH1000 = 27,
    FT = 30,
    FTC = 31,
    GST = 32,
    GSTVFI = 33,
    HSD = 34,
    HSN = 35,
    ICM_20_CS = 37,
    ICM_30_CS = 38,
    MT = 39,
    MTZDKW = 40,
    Magnification4Motors = 41,
    OCTAGON_DUAL = 42,
    OCTAGON_SINGLE = 43,
    OCTAGON_TANDEM = 44,
    RFC = 47,
    RFH = 48,
    RFP = 49,
    S4G = 50,
    S6 = 51,
    SEU = 54,
    SEUC = 55,
    V = 60,
    W = 62,
    WBHE2 = 63,
    Ws4 = 64,
    XHGS = 65,
    XHHK = 66,
    XPK = 67,
    XPKVFI = 68,
    metabim2 = 69,
}

/// <summary>
/// Each value equals its cylinder count, so a cast to int yields the count directly.
/// </summary>
public enum NumberOfCilinders
{
    Two   = 2,
    Four  = 4,
    Six   = 6,
    Eight = 8,
}

public enum WindingType
{
    Delta = 1,
    Star = 2,
    PartWinding = 3,
}

/// <summary>
/// Transcritical error formatting treats every value other than SI as IP units.
/// </summary>
public enum UnitSystem
{
    SI = 0,
    IP = 1,
}

public enum UserMode
{
    STANDARD = 0,
    OEM = 1,
    BIM = 2,
}

public enum HeatTransferFluid
{
    Water = 0,
    SeaWater = 1,
}

/// <summary>
/// TemperatureException treats Kelvin as the unit of its input, so Kelvin output needs no
/// conversion.
/// </summary>
public enum TemperatureUnit
{
    // ReSharper disable InconsistentNaming
    Kelvin = 0,
    Celsius = 1,
    Fahrenheit = 2
}
public enum AdditionalCoolingMode
{
    Auto = 0,
    LiquidInjection = 1,
    OilCooling = 2,
}
public enum ApplicationLimits
{
    Standard = 0,
    Expanded = 1,
}


public enum GridFrequency
// ReSharper restore InconsistentNaming
{
    /// <summary>
    /// Each value equals the frequency in hertz.
    /// </summary>
    Hz50 = 50,
    Hz60 = 60
}

public enum CalculationMode
{
    CapacitySpecification = 0,
    TypeSpecification = 1,
}

public enum CRType
{
    Without = 0,
    CR1Stepped = 1,
    CR2Varistepped = 2,
}

public enum VarispeedType
{
    F1 = 0,
    F3 = 1,
    F4 = 2,
}


public enum FrequencyInverterType
{
    WITHOUT = 0,
    INTERNAL = 1,
    EXTERNAL = 2,
}

public enum SubcoolingMode
{
    Subcooling = 0,
    CondenserOutletTemperature = 1,
}

public enum ReferenceTemperature
{
    Dew = 0,
    Mean = 1
}

public enum SuperheatMode
{
    Superheat = 0,
    CompressorInletTemperature = 1,
}

public enum SystemMode
{
    RefrigerationSystem = 0,
    HeatPumpSystem = 1,
}

/// <summary>
/// True is 0 and False is 1, so the integer is not a boolean flag.
/// </summary>
public enum UsefulSuperheatMode
{
    True = 0,
    False = 1,
}

public enum SystemPressureDrop
{
    None = 0,
    LP = 1,
    HP = 2,
    True = 3,
}

public enum EcoMode
{
    SubCoolerOutletTemperature = 0,
    AdditionalSubcooling = 1,
    DeltaTSubcoolerOutTDewEco = 2,
    Auto = 3,
    Disabled = 4,
}

public enum OperatingPointLimitPosition
{
    InsideLimits = 0,
    LowT0 = 1,
    HighT0 = 2,
    LowTc = 3,
    HighTc = 4,
}

public enum LimitsRegionDetectionType
{
    Equal = 0,
    StartsWith = 1,
    Contains = 2,
    ContainsIgnoreCase = 3,
}
