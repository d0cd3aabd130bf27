namespace Domain;

/// <summary>
/// The limit region types.
/// </summary>
public static class LimitRegionTypes
{
    /// <summary>
    /// Region with additional cooling.
    /// </summary>
    public const string AdditionalCooling = "Fan";
    /// <summary>
    /// Region type names are matched against RegionType as exact, case-sensitive strings, so
    /// changing a value breaks stored rows.
    /// </summary>
    public const string RIExtended = "RI Extended";


    /// <summary>
    /// Region with DTOH greater than a specific value.
    /// </summary>
    public const string SuperheatGreaterThan = "DTOH>";

    /// <summary>
    /// Region with DTOH lower than a specific value.
    /// </summary>
    public const string Superheat = "DTOH";

    /// <summary>
    /// Region with tOH greater than a specific value.
    /// </summary>
    public const string SuctionGasTemperature = "tOH";

    /// <summary>
    /// Region with additional cooling applied and superheat below the defined rated superheat.
    /// This results in a narrower operating region.
    /// </summary>
    public const string AdditionalCoolingAndSuperheat = "Fan and DTOH";

    /// <summary>
    /// Region with additional cooling enabled, but superheat remains unrestricted,
    /// leading to a wider operating region.
    /// </summary>
    public const string AdditionalCoolingOrSuperheat = "Fan or DTOH";

    /// <summary>
    /// Region with additional cooling applied and suction gas temperature below 
    /// the defined value, reducing the operating region.
    /// </summary>
    public const string AdditionalCoolingAndSuctionGasTemperature = "Fan and tOH";

    /// <summary>
    /// Region with additional cooling enabled but without restrictions 
    /// on suction gas temperature, resulting in an expanded operating range.
    /// </summary>
    public const string AdditionalCoolingOrSuctionGasTemperature = "Fan or tOH";
    /// <summary>
    /// Region limited by frequency.
    /// </summary>
    public const string Frequency = "Frequency";

    /// <summary>
    /// Lowercase, unlike the other values.
    /// </summary>
    public const string All = "all";

    /// <summary>
    /// These two values give the variants of a region with and without CRmin applied.
    /// </summary>
    public const string RegionWithCrMin = "CRmin";
    public const string RegionWithoutCrMin = "CRhidden";

}
