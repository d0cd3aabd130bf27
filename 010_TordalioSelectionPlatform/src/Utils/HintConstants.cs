namespace Tordalio.Selection.Platform.Utils;

/// <summary>
/// Each value is a single bit, so hints combine with bitwise OR and are tested with AND; for
/// example, 1 | 16 = 17 carries both the tentative data and flammable refrigerant hints. Several
/// pairs share one bit: SmallestCompressorTypeIsTooLarge and VaristepSelected (256),
/// LargestCompressorTypeIsTooSmall and LargestVarispeedCompressorTypeIsTooSmall (512), ExternalFI
/// and AsercomHint (65536), and MinDgtSecondGroupHint and InternalFI (131072). A test for either
/// member of a pair matches both.
/// </summary>
public static class HintConstants
{
    /// <summary>
    /// Hint for tentative data values, fixed flag: 1.
    /// </summary>
    public const int TentativeDataHint = 0x0001;  // = 1
    /// <summary>
    /// Hint for additional cooling, fixed flag: 2.
    /// </summary>
    public const int AdditionalCoolingHint = 0x0002;  // = 2
    /// <summary>
    /// Hint for flammable refrigerants, fixed flag: 16.
    /// </summary>
    public const int FlammableRefrigerantsHint = 0x0010;  // = 16
    /// <summary>
    /// Hint for “individual agreement”, fixed flag: 128.
    /// </summary>
    public const int IndividualAgreement = 0x0080;  // = 128
    /// <summary>
    /// Hint for too small a compressor type.
    /// </summary>
    public const int SmallestCompressorTypeIsTooLarge = 0x0100;  // = 256
    /// <summary>
    /// Hint that a varispeed compressor is selected where needed, fixed flag: 256.
    /// </summary>
    public const int VaristepSelected = 0x0100;  // = 256
    /// <summary>
    /// Hint for too large a compressor type (single).
    /// </summary>
    public const int LargestCompressorTypeIsTooSmall = 0x0200;  // = 512
    /// <summary>
    /// Hint for too large a compressor type (varispeed)
    /// </summary>
    public const int LargestVarispeedCompressorTypeIsTooSmall = 0x0200;  // = 512

    /// <summary>
    /// Hint for too large a compressor type (tandem)
    /// </summary>
    public const int SmallestTandemCompressorIsTooLarge = 0x0400; //1024
    /// <summary>
    /// Hint for a normalized LinDgt value using linear interpolation between LinDgt coefficients for R22..R507A. Used if only care.max_hintlevel >= 32768.
    /// </summary>
    public const int MinDgtFirstGroupHint = 0x8000;  // = 32768
    /// <summary>
    /// Hint for information about a compressor with external frequency inverter.
    /// </summary>
    public const int ExternalFI = 0x10000;
    /// <summary>
    /// Hint for a compressor, for which an Aserom-data sheet exists.
    /// </summary>
    public const int AsercomHint = 65536;  // = 65536
    /// <summary>
    /// Hint for a normalized LinDgt value using linear interpolation (without linear dependency) between LinDgt coefficients for R22, R23, R404A, R407A, R407C, R407F, R448A, R449A, R507A, R134A, R290, R1270.
    /// </summary>
    public const int MinDgtSecondGroupHint = 0x20000;  // = 131072
    /// <summary>
    /// Hint for information about an compressor with internal frequency inverter.
    /// </summary>
    public const int InternalFI = 0x20000;
    /// <summary>
    /// Hint for a tandem compressor, for which an Aserom-data sheet exists.
    /// </summary>
    public const int TandemAsercomHint = 262144;  // = 262144

    /// <summary>
    /// Hint for a compressor being used with an alternative motor version
    /// </summary>
    public const int AlternativeMotorVersionHint = 524288;

    /// <summary>
    /// Hint for a compressor with a preselected CR slide setting
    /// </summary>
    public const int CompressorRegulationSelected = 16777216;

    /// <summary>
    /// Hint when the largest single standard compressor is too large for the system.
    /// </summary>
    public const int LargestSingleStandardCompressorIsTooSmall = 67108864;


    /// <summary>
    /// Stored as a double in degrees Celsius.
    /// </summary>
    public const double AlternativeMotorT0Temperature = -30d; // -30C
    public const int AlternativeMotor1 = 1;
}
