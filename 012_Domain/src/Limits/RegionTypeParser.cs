using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Domain.Limits;

/// <summary>
/// Factory method pattern implementation for parsing region strings into typed objects.
/// Uses a registry of parsing strategies instead of hard-coded constructor calls.
/// </summary>
public static class RegionTypeParser
{
    private static readonly Dictionary<string, Func<string, RegionType>> RegionParsers = BuildRegistry();

    /// <summary>
    /// Builds the registry of region type parsers.
    /// Each sample instance is created once at startup, then converted to a pattern-based parser.
    /// </summary>
    private static Dictionary<string, Func<string, RegionType>> BuildRegistry()
    {
        // Case-insensitive keys make patterns that differ only in case collide.
        var parsers = new Dictionary<string, Func<string, RegionType>>(StringComparer.OrdinalIgnoreCase);

        RegisterSimpleType(parsers, new RegionType.AdditionalCooling());
        RegisterSimpleType(parsers, new RegionType.RiExtended());
        RegisterSimpleType(parsers, new RegionType.IqModuleWithRi());
        RegisterSimpleType(parsers, new RegionType.CrMinimum());
        RegisterSimpleType(parsers, new RegionType.CrMaxLimit());
        RegisterSimpleType(parsers, new RegionType.MaxPowerConsumptionOfFi());
        RegisterSimpleType(parsers, new RegionType.LiquidInjectionTemp());
        RegisterSimpleType(parsers, new RegionType.LiquidInjection());
        RegisterSimpleType(parsers, new RegionType.OilCooling());
        RegisterSimpleType(parsers, new RegionType.BSE170());
        RegisterSimpleType(parsers, new RegionType.All());
        RegisterSimpleType(parsers, new RegionType.Exceptions());

        RegisterParameterizedType(parsers, n => new RegionType.MotorVersion(n));
        RegisterParameterizedType(parsers, n => new RegionType.Frequency(n));
        RegisterParameterizedType(parsers, n => new RegionType.SuperheatGreaterThan(n));
        RegisterParameterizedType(parsers, n => new RegionType.SuperheatLessThan(n));
        RegisterParameterizedType(parsers, n => new RegionType.SuctionGasTemperatureGreaterThan(n));
        RegisterParameterizedType(parsers, n => new RegionType.SuctionGasTemperatureLessThan(n));
        RegisterParameterizedType(parsers, n => new RegionType.CrHidden(n));
        RegisterParameterizedType(parsers, n => new RegionType.Cr(n));

        return parsers;
    }

    /// <summary>
    /// Registers non-numeric region types by their patterns.
    /// Creates a parser that returns the pre-created instance for all matching patterns.
    /// </summary>
    private static void RegisterSimpleType(Dictionary<string, Func<string, RegionType>> parsers, RegionType instance)
    {
        foreach (var pattern in instance.GetPatterns())
        {
            // A later registration with the same pattern, ignoring case, replaces the earlier one.
            parsers[pattern] = _ => instance;
        }
    }

    /// <summary>
    /// Registers region types that include numeric values (e.g., Motor 7, Superheat > 7).
    /// Extracts the number from the string when present and otherwise uses zero.
    /// </summary>
    private static void RegisterParameterizedType(Dictionary<string, Func<string, RegionType>> parsers, Func<int, RegionType> constructor)
    {
        // This instance is built only to read its patterns. Its zero value is never returned.
        var sample = constructor(0);

        foreach (var pattern in sample.GetPatterns())
        {
            parsers[pattern] = s =>
            {
                // Text with no digits maps to a value of zero, so ExtractNumber's no-match throw
                // is never reached from here.
                if (!s.Any(char.IsDigit))
                    return constructor(0);

                return constructor(ExtractNumber(s));
            };
        }
    }

    /// <summary>
    /// Parses a region string into the appropriate RegionType.
    /// </summary>
    public static RegionType Parse(string regionString)
    {
        if (string.IsNullOrWhiteSpace(regionString))
            throw new ArgumentException("Region string cannot be empty");

        regionString = regionString.Trim();

        var idxAnd = regionString.IndexOf(" and ", StringComparison.OrdinalIgnoreCase);
        var idxOr = regionString.IndexOf(" or ", StringComparison.OrdinalIgnoreCase);

        // "and" binds closer than "or": the text splits at "and" only when it holds no "or", so
        // "A or B and C" becomes Or(A, And(B, C)), and "A and B or C" becomes Or(And(A, B), C).
        if (idxAnd >= 0 && idxOr < 0)
        {
            var left = regionString[..idxAnd];
            // The offset 5 is the length of " and " and skips the operator and its surrounding
            // spaces. An empty side is rejected by the recursive Parse.
            var right = regionString[(idxAnd + 5)..];

            return new RegionType.CompositeRegionType(Parse(left), CompositionOperator.And, Parse(right));
        }

        if (idxOr >= 0)
        {
            var left = regionString[..idxOr];
            // The offset 4 is the length of " or ".
            var right = regionString[(idxOr + 4)..];

            return new RegionType.CompositeRegionType(Parse(left), CompositionOperator.Or, Parse(right));
        }

        return ParseLeafRegion(regionString.Trim());
    }

    /// <summary>
    /// Parses non-composite region strings using the registry.
    /// Falls back to Custom type if not recognized.
    /// </summary>
    private static RegionType ParseLeafRegion(string regionString)
    {
        var normalized = regionString.Trim();

        // The first pattern that matches wins. Because prefixes also match, a shorter pattern can
        // capture input meant for a longer one, so longer names such as CrHidden are registered
        // before Cr.
        foreach (var (pattern, parser) in RegionParsers)
        {
            if (IsPatternMatch(normalized, pattern))
            {
                try
                {
                    return parser(normalized);
                }
                catch (Exception ex)
                {
                    // Parser failures are wrapped so the message names the full region text.
                    throw new ArgumentException($"Failed to parse region '{regionString}': {ex.Message}", ex);
                }
            }
        }

        // Unrecognised text is kept trimmed but not lower-cased.
        return new RegionType.Custom(regionString);
    }

    /// <summary>
    /// Checks if the region string matches the pattern using case-insensitive matching.
    /// Handles the special case where the pattern is the generic keyword "Motor".
    /// </summary>
    private static bool IsPatternMatch(string regionString, string pattern)
    {
        var input = regionString.ToLower();
        var key = pattern.ToLower();

        var exactMatch = input == key;

        // Special case: if pattern is "Motor" (generic), match any motor-related string
        // e.g., "Motor 7", "Motor 10" should match pattern "Motor"
        var keyIsGenericMotor = key == "motor";
        // "motor" matches anywhere in the text, not only at the start.
        var isMotorMatch = keyIsGenericMotor && input.Contains(key);

        // A prefix match means "Frequency 50" matches the pattern "Frequency", and so does any
        // longer word that starts with that pattern.
        var startsWithMatch = input.StartsWith(key);

        return exactMatch || isMotorMatch || startsWithMatch;
    }


    private static int ExtractNumber(string regionString)
    {
        // Only the first run of digits is read. "Superheat > 7.5" yields 7, and a minus sign that
        // does not follow a letter or digit is kept, so "-5" yields -5.
        var match = Regex.Match(regionString, @"((?:(?<!\w)-)?\d+)");
        if (!match.Success)
            throw new ArgumentException($"Cannot extract number from '{regionString}'");

        // Digit runs that overflow int fail here. ParseLeafRegion rethrows the exception with the
        // region text.
        if (int.TryParse(match.Groups[1].Value, out var number))
            return number;

        throw new ArgumentException($"Invalid number in '{regionString}'");
    }
}
