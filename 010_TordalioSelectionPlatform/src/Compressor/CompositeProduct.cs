/*
 * A Product that also keeps an array copy of the products it combines.
 */
using Domain.Models.BriroLixEntities;

namespace Tordalio.Selection.Platform.Compressor
{
    public class CompositeProduct(IEnumerable<Product> products) : Product
    {
        public Product[] Products { get; init; } = products.ToArray();
    }
}
