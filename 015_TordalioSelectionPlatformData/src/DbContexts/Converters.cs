/*
 * Stores Series values as strings: ATEX gets a fixed label, every other member its enum name, and
 * TryParseWithConverter reuses that mapping to turn text back into a Series without throwing.
 */
using Domain.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Tordalio.Selection.Platform.Data.DbContexts;

public static class Converters
{
    public static readonly ValueConverter<Series, string> SeriesConverter = new ValueConverter<Series, string>(
        v => v == Series.ATEX
            ? "ATEX(Zone 1+2)"
            : v.ToString(),
        s => s == "ATEX(Zone 1+2)"
            ? Series.ATEX
            : Enum.Parse<Series>(s));

    public static bool TryParseWithConverter(string input, out Series result)
    {
        try
        {
            result = (Series)SeriesConverter.ConvertFromProvider(input)!;
            return true;
        }
        catch
        {
            // Enum.Parse throws on an unknown name, so any failed conversion lands here and yields
            // default(Series) with false.
            result = default;
            return false;
        }
    }
}
