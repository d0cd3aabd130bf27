/*
 * Holds integer on/off flag values and string codes for CS compressor series.
 */
namespace Domain;

public static class ProductSoftwareFlag
{
    public const int Enabled = 1;
    public const int Disabled = 0;
}

public static class CSSeriesCodes
{
    public const string CSH1 = "CSH2013";
    /// <summary>
    /// CSH3 and CSW share one code string.
    /// </summary>
    public const string CSH3 = "CS2019";
    public const string CSW = "CS2019";
    public const string CSV = "CSV2019";
    public const string CSH6 = "CSH6-2018";
    public const string CSW105 = "CSW105-2018";
}
