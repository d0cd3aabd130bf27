/*
 * Plain data holder whose ProductId is marked as the key by the data-annotations Key attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace Domain.Models;

/// <summary>
/// Product document subset.
/// </summary>
public class ProductTechDocs
{
    [Key]
    public int ProductId { set; get; }
    public string? ProductName { set; get; }
    public double VolumeFlow { set; get; }
}
