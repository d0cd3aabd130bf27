/*
 * Lookup tables that pair user-facing labels with the values the code uses: CSV separator
 * characters, single-letter decimal mode codes, and the names of action button input elements.
 */
using Tordalio;

namespace API.Utils;

using System.Collections.Generic;

public static class DictionaryConstants
{
    public static readonly Dictionary<string, string> CsvSeparatorDict = new Dictionary<string, string>
    {
        { "Semicolon (;)", ";" },
        { "Comma (,)", "," },
        { "Tabstop", "\t" }
    };

    public static readonly Dictionary<string, string> DecimalCharModeDict = new Dictionary<string, string>
    {
        { "Auto", "A" },
        { "Comma (,)", "K" },
        { "Point (.)", "P" }
    };

    /// <summary>
    /// Holds enum member names produced by ToString, so checks against this list compare name
    /// strings.
    /// </summary>
    public static readonly List<string> VisibleActionButtons = new List<string>()
    {
        InputElementType.itButtonLiquidPressure.ToString(),
        InputElementType.itButtonQ0.ToString(),
        InputElementType.itButtonSucTemp.ToString(),
        InputElementType.itButtonSuperheat.ToString(),
        InputElementType.itButtonSaturationTemp.ToString()
    };
}
