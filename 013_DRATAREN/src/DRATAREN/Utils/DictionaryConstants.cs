/*
 * Lookup tables that map display labels to CSV separator characters and decimal-mode codes, plus
 * the action-button element types that are shown, as enum name strings.
 */
using Tordalio;

namespace DRATAREN.Utils;

public static class DictionaryConstants
{
	public static readonly Dictionary<string, string> CsvSeparatorDict = new Dictionary<string, string>() { { "Semicolon (;)" , ";"} , {"Comma (,)", ","}, {"Tabstop" , "\t"} };
	public static readonly Dictionary<string, string> DecimalCharModeDict = new Dictionary<string, string>() { { "Auto", "A" }, { "Comma (,)" , "K" }, { "Point (.)", "P" }};
    /// <summary>
    /// Entries are enum names from ToString, so callers have to compare against those exact names.
    /// </summary>
    public static readonly List<string> VisibleActionButtons = new List<string>()
    {
        InputElementType.ButtonHighest.ToString(),
        InputElementType.ButtonHigh.ToString(),
        InputElementType.ButtonMedium.ToString(),
        InputElementType.ButtonLow.ToString(),
        InputElementType.ButtonSignExpert.ToString()
    };
}
