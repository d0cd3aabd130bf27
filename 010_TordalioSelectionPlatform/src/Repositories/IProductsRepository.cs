/*
 * Product lookups cover alternative motor versions of a product for a refrigerant, a nullable oil
 * suffix character, lookup by name, and an operating-mode existence check. The existence check is
 * the only synchronous member.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Domain.Models;
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Repositories
{
	public interface IProductsRepository
	{
		Task<List<Product>> GetProductsWithDifferentMotorVersions(Product product, string refrigerant);
		Task<char?> GetOilSuffixForProduct(string refrigerantCode, string module);
		Task<Product> GetProductByName(string productName);
		bool DoesOpModeForProductAndRefrigerantExists(Product p, string refrigerantCode, OperatingMode operatingMode);
	}
}
