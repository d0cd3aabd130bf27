using Domain.Records;

namespace Domain.Utils;

public static class ProductUtils
{
    /// <summary>
    /// Splits a product name as the user gives it into the bare product name and the oil suffix
    /// letter that follows its last digit (e.g. "CSH7573-60Y" gives "CSH7573-60" and 'Y'). A name
    /// without such a letter has no oil suffix.
    /// </summary>
    public static ProductInfo GetProductNameAndOilSuffix(string productName)
    {
        var name = productName.Trim();
        if (name.Length >= 2 && char.IsLetter(name[^1]) && char.IsDigit(name[^2]))
        {
            return new ProductInfo { ProductName = name[..^1], OilSuffix = char.ToUpperInvariant(name[^1]) };
        }

        return new ProductInfo { ProductName = name, OilSuffix = null };
    }

    /// <summary>
    /// The function id that selects the capacity-regulation factor formulas of a CS product:
    /// 1 = linear mechanical CR coefficients (CSH 2013), 2 = quadratic mechanical CR coefficients
    /// with a condensing temperature term (CS 2019: CSH3 and CSW), 3 = lambda / power CR factor
    /// polynomials over the CR step (CSH6 and CSW105 2018), 4 = linear CR factor from the hub value
    /// (CSV 2019). Unknown series codes get 0, for which no CR factor is applied.
    /// </summary>
    public static int GetFunctionIdForCS(string? seriesCode, string? productName)
    {
        switch (seriesCode)
        {
            case CSSeriesCodes.CSH1:
                return 1;
            case CSSeriesCodes.CSH3:
                return 2;
            case CSSeriesCodes.CSH6:
            case CSSeriesCodes.CSW105:
                return 3;
            case CSSeriesCodes.CSV:
                return 4;
        }

        // Older rows without a series code are recognised by their product name.
        if (productName != null && productName.StartsWith("CSW105", StringComparison.OrdinalIgnoreCase))
            return 3;
        if (productName != null && productName.StartsWith("CSV", StringComparison.OrdinalIgnoreCase))
            return 4;
        return 0;
    }
}
