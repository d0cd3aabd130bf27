using System.Text.RegularExpressions;

namespace Tordalio.Selection.Platform.Utils;

public static partial class RegexPatterns 
{
    /// <summary>
    /// Group 1 captures the digits between "DTOH&gt;" and "K".
    /// </summary>
    [GeneratedRegex("DTOH>(\\d+)K")]
    public static partial Regex SuperheatGreaterThanRegularExpression();
    
    /// <summary>
    /// Matches each run of one or more digits.
    /// </summary>
    [GeneratedRegex(@"\d+")]
    public static partial Regex GetDigitFrom();
}
