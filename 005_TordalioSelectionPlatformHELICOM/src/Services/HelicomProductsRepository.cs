/*
 * Adapts the HELICOM mock catalog to the shared product repository interface. Name lookups go
 * through the injected catalog, and each hit becomes a newly built Product or ProductRefrigerant
 * filled with fixed values. Capacity-spec queries return nothing, every refrigerant is reported as
 * supported, and no oil suffix is given.
 */
using Domain.Models;
using Domain.Models.BriroLixEntities;
using Tordalio.Selection.Platform.Abstractions.Repositories;
using Tordalio.Selection.Platform.HELICOM.MockData;

namespace Tordalio.Selection.Platform.HELICOM.Services;

public class HelicomProductsRepository : IProductsRepository
{
    private readonly IHelicomProductRepository _catalog;

    public HelicomProductsRepository(IHelicomProductRepository catalog)
    {
        _catalog = catalog;
    }

    public Task<bool> ProductExistsAsync(string productName)
    {
        return Task.FromResult(_catalog.FindByName(productName) is not null);
    }

    public Task<Product?> GetProductByName(string productName)
    {
        HelicomProduct? p = _catalog.FindByName(productName);
        // Builds a new Product on each call, so callers never share an instance.
        return Task.FromResult(p is null ? null : BuildProduct(p));
    }

    public Task<ProductRefrigerant[]> GetProductRefrigerantsByProductAndRefrigerant(string productName, string refrigerantCode)
    {
        HelicomProduct? p = _catalog.FindByName(productName);
        if (p is null)
        {
            // An unknown product gives an empty array, not null.
            return Task.FromResult(Array.Empty<ProductRefrigerant>());
        }

        // The requested refrigerant code is copied into the result as given and is never checked
        // against the catalog.
        return Task.FromResult(new[] { BuildProductRefrigerant(p, refrigerantCode) });
    }

    public Task<List<ProductRefrigerant>> GetProductRefrigerantsForCapacitySpec(string module, string refrigerantCode, Series series)
    {
        return Task.FromResult(new List<ProductRefrigerant>());
    }

    public Task<bool> ModuleSupportsRefrigerant(string module, string refrigerantCode)
    {
        return Task.FromResult(true);
    }

    public Task<char?> GetOilSuffixForProduct(string refrigerantCode, string module)
    {
        return Task.FromResult<char?>(null);
    }

    public Task<IReadOnlyList<int>> GetAvailableMotorVersions(ProductRefrigerant productRefrigerant)
    {
        // Returns exactly one version, the product's own, which BuildProduct always sets to 0.
        return Task.FromResult<IReadOnlyList<int>>(new[] { productRefrigerant.Product.MotorVersion });
    }

    private static Product BuildProduct(HelicomProduct mock)
    {
        return new Product
        {
            Id = 0,
            ProductName = mock.ProductName,
            Series = Series.A,
            SeriesCode = "HELICOM",
            Module = "HELICOM",
            MotorVersion = 0,
            NominalRPM = 2900,
            NominalDisplacement = 174000.0 * mock.Tuning.V_s,
            NumberOfCylinders = 0,
            SupportCapacityCalc = false,
            FIType = FrequencyInverterType.WITHOUT
        };
    }

    /// <summary>
    /// The product inside is rebuilt from the mock here, not taken from an earlier GetProductByName
    /// result.
    /// </summary>
    private static ProductRefrigerant BuildProductRefrigerant(HelicomProduct mock, string refrigerantCode)
    {
        return new ProductRefrigerant
        {
            ProductId = 0,
            CoefficientsId = 0,
            RefrigerantCode = refrigerantCode,
            OperatingMode = OperatingMode.STANDARD,
            IsVisible = true,
            Product = BuildProduct(mock),
            Coefficients = null!
        };
    }
}
