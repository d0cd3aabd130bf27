/*
 * Maps the Series enum to and from its stored string for Entity Framework Core, and offers a
 * non-throwing parse through that same mapping.
 */
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Domain.Models;

namespace Tordalio.Selection.Platform.DbContexts;

public static class Converters
{
    public static bool TryParseWithConverter(string input, out Series result)
    {
        try
        {
            result = (Series)SeriesConverter.ConvertFromProvider(input)!;
            return true;
        }
        catch
        {
            // If parsing fails for any reason, the out value falls back to Hanbell_1, so callers
            // must check the return value.
            result = Series.Hanbell_1;
            return false;
        }
    }
    /// <summary>
    /// Dormant2ndGen is stored as "ATEX(Zone 1+2)", and every other member as its enum name.
    /// </summary>
    public static readonly ValueConverter<Series, string> SeriesConverter = new(
        v => v == Series.Dormant2ndGen ? "ATEX(Zone 1+2)" : v.ToString(),
        v => v == "ATEX(Zone 1+2)" ? Series.Dormant2ndGen : Enum.Parse<Series>(v)
    );
}
