/*
 * Declares how HELICOM products are looked up, either one by name or all as a read-only list.
 */
namespace Tordalio.Selection.Platform.HELICOM.MockData;

public interface IHelicomProductRepository
{
    HelicomProduct FindByName(string productName);
    IReadOnlyList<HelicomProduct> GetAll();
}
