/*
 * Holds a product mask row: Name0, Comprid, Software and Timestamp are required at construction,
 * an oil suffix is optional, and the remaining columns are nullable. ProductMaskPk is a record
 * that pairs Comprid with Name0, so two keys built from masks with equal values compare equal and
 * hash alike, which suits them for dictionary lookups or duplicate checks.
 */
namespace Domain.Models.WTordalioEntities;

/// <summary>
/// Represents the 'ProductMask'-class of the *.mdb – Database.
/// </summary>
public class ProductMask
{
    /// <value>
    /// Primary key column
    /// </value>
    public required string Name0 { get; set; }
    /// <summary>
    /// The explicit null initializer equals the default for char?, so a mask built without a suffix
    /// carries none.
    /// </summary>
    public char? OilSuffix { get; set; } = null;
    
    public required int Comprid { get; set; }
    public required int Software { get; set; }
    public required int Timestamp { get; set; }

    public string? Prodgrp { get; set; }
    public string? Edition { get; set; }
    public string? Notedition { get; set; }
    public string? Old { get; set; }
    public string? Dll { get; set; }
    public string? Info { get; set; }
    public string? Seriepar { get; set; }
    public int? Pfan50Hz { get; set; }
    public int? Pfan60Hz { get; set; }
    public string? Notfor { get; set; }
    public string? Onlyfor { get; set; }
    public string? Foto { get; set; }
    public string? Draw { get; set; }
    public string? DrawOptional { get; set; }
    public string? Cad2dId { get; set; }
    public string? Cad3dId { get; set; }
    public string? Techdata { get; set; }
    public string? Docp50 { get; set; }
    public string? Docp50usa { get; set; }
    public string? Docp60 { get; set; }
    public string? Docp60usa { get; set; }
    public string? Docb { get; set; }
    public string? Doch { get; set; }
    public string? Doce { get; set; }
    public string? Docc { get; set; }
    public string? Docv { get; set; }
    public string? Docw { get; set; }
    public string? Doci { get; set; }
    public string? Docgrp { get; set; }
    public string? Explo { get; set; }
    public string? Eparts { get; set; }
    public string? Iqmodulset { get; set; }
    public int? Cmrc02CombiGroupId { get; set; }
    public string? Limitclass { get; set; }
}

/// <summary>
/// Key values identifying a <see cref="ProductMask"/>.
/// </summary>
public record ProductMaskPk(int ComprId, string Name0)
{
    /// <summary>
    /// Copies Comprid and Name0 at call time, so later changes to the mask leave the returned key
    /// unchanged.
    /// </summary>
    public static ProductMaskPk ExtractFrom(ProductMask mask) => new (mask.Comprid, mask.Name0);
}
