/*
 * Loads the HELICOM product catalog once, at construction, from a JSON file under the application
 * base directory. It keeps the list in memory and serves it whole or by product name, ignoring
 * case.
 */
using System.Text.Json;

namespace Tordalio.Selection.Platform.HELICOM.MockData;

/// <summary>
/// Repository provides access to the HELICOM product catalog (mock data)
/// </summary>
public class HelicomProductRepository : IHelicomProductRepository
{
    private readonly Dictionary<string, HelicomProduct> _byName;
    private readonly IReadOnlyList<HelicomProduct> _all;

    public HelicomProductRepository()
    {
        // The catalog file is copied to the output directory under MockData.
        var path = Path.Combine(
            AppContext.BaseDirectory, "MockData", "helicom-products.json");

        // If the file is missing, construction fails with the full path in the message.
        if (!File.Exists(path))
        {
            throw new FileNotFoundException($"HELICOM mock product catalog not found at '{path}'.");
        }

        using var stream = File.OpenRead(path);
        var opts = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        // A JSON null deserializes to an empty catalog.
        var products = JsonSerializer.Deserialize<List<HelicomProduct>>(stream, opts) ?? [];
        _all = products;
        // Names differing only by case count as duplicates, so a repeated name makes ToDictionary
        // throw.
        _byName = products.ToDictionary(p => p.ProductName, StringComparer.OrdinalIgnoreCase);
    }

    public HelicomProduct? FindByName(string productName)
        => _byName.GetValueOrDefault(productName);

    public IReadOnlyList<HelicomProduct> GetAll() => _all;
}
