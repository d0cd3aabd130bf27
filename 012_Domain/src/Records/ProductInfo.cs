/*
 * Record holding a required product name and an optional oil suffix, compared by value.
 */
namespace Domain.Records;

public record ProductInfo
{
    public required string ProductName { get; set; }
    public char? OilSuffix { get; set; }
}
