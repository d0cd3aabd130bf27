/*
 * Models series and product catalogue data plus localization text. SeriesDto pages SeriesItemDto
 * entries with a separate Total. Products carry country availability, documents and a two-level
 * dictionary of data fields, each holding Si and Ip ValueUnitDto entries. I18nDto maps group and
 * field keys to strings and names the document types.
 */
namespace DRATAREN.DTOs;

public class ProductDto
{
    public string Id { get; set; }
    public string ModelNumber { get; set; }
    public string SeriesId { get; set; }
    public CountryAvailabilityDto CountryAvailability { get; set; }
    /// <summary>
    /// A two-level lookup, DataFields[outerKey][innerKey], whose values each carry Si and Ip
    /// value/unit entries.
    /// </summary>
    public Dictionary<string, Dictionary<string, ValueUnitPairDto>> DataFields { get; set; }
    public List<DocumentDto> Documents { get; set; }
}
public class ValueUnitPairDto
{
    public ValueUnitDto Si { get; set; }
    public ValueUnitDto Ip { get; set; }
}
public class ValueUnitDto
{
    /// <summary>
    /// Typed as object, so the value may be a number, string or other type, and its Unit is a
    /// separate string.
    /// </summary>
    public object Value { get; set; }
    public string Unit { get; set; }
}

public class SeriesDto
{
    public List<SeriesItemDto> Data { get; set; }
    
    /// <summary>
    /// Total is its own int and is not computed from Data, so it can differ from Data.Count.
    /// </summary>
    public int Total { get; set; }
}
public class SeriesItemDto
{
    public string Id { get; set; }
    public string Name { get; set; }
    public CountryAvailabilityDto CountryAvailability { get; set; }
    /// <summary>
    /// ProductCount is set on its own and is not derived from Products.
    /// </summary>
    public int ProductCount { get; set; }
    public List<SeriesProductDto> Products { get; set; }
    public List<string> Applications { get; set; }
    public List<string> Certifications { get; set; }
    public List<DocumentDto> Documents { get; set; }
}
public class CountryAvailabilityDto
{
    public string Type { get; set; }
    public string[] Countries { get; set; }
}
public class SeriesProductDto
{
    public string Id { get; set; }
    public string ModelNumber { get; set; }
    public CountryAvailabilityDto CountryAvailability { get; set; }
}
public class DocumentDto
{
    public string Id { get; set; }
    public string Type { get; set; }
    public string Title { get; set; }
    public string Lang { get; set; }
    public string Url { get; set; }
    /// <summary>
    /// Explicitly 0, which is also the default for a long.
    /// </summary>
    public long FileSizeBytes { get; set; } = 0;
    public int OrderNumber { get; set; }
    public string PublishedAt { get; set; }
}
public class I18nDocumentTypesDto
{
    public string Operating_instructions { get; set; }
    public string Brochure { get; set; }
    public string Datasheet { get; set; }
    public string Certificate { get; set; }
}
public class I18nDto
{
    public string Lang { get; set; }
    /// <summary>
    /// Groups and Fields are flat string-to-string maps; DocumentTypes holds one string per
    /// document type.
    /// </summary>
    public Dictionary<string, string> Groups { get; set; }
    public Dictionary<string, string> Fields { get; set; }
    public I18nDocumentTypesDto DocumentTypes { get; set; }
}
