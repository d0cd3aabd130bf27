namespace Tordalio.Selection.Platform.HELICOM.Services;

/// <summary>
/// Converts platform refrigerant codes to CoolProp fluid names.
/// </summary>
public static class HelicomRefrigerantMapper
{
    // The HELICOM platform's catalog uses CoolProp codes except for the overrides below.
    private static readonly Dictionary<string, string> Overrides =
        new(StringComparer.OrdinalIgnoreCase)
        {
            ["R1234ze"] = "R1234ZE(E)", // platform code -> CoolProp trans-isomer name
            ["R744"] = "CO2",           // platform code -> CoolProp name
        };

    /// <summary>
    /// Resolves a platform refrigerant code to the name CoolProp expects, falling back unchanged.
    /// </summary>
    public static string ToCoolPropName(string platformCode)
        => Overrides.TryGetValue(platformCode, out var mapped) ? mapped : platformCode;
}
