/*
 * Holds a performance table view. Table is three levels of string lists, and LegendTable two,
 * alongside headers, norm text and download URLs. Input descriptions come in two headed lists.
 * PerformanceTableInputDto extends the change DTO, so any input object also has the Value and
 * InputName fields that a change message sends back.
 */
namespace DRATAREN.DTOs;

public class PerformanceTableDto
{
    public string TableHeader { get; set; }
    public PerformanceTableInputsDto PerformanceTableInputs { get; set; }
    /// <summary>
    /// Three nested list levels of strings, for example Table[0][1][2], with no initializer, so
    /// null until set.
    /// </summary>
    public List<List<List<string>>> Table { get; set; }
    public string LegendHeader { get; set; }
    public List<List<string>> LegendTable { get; set; }
    public List<string> NormTxt { get; set; }
    public string CapTabDownloadUrl { get; set; }
    public string PolyDownloadUrl { get; set; }
    public string PolyHeader { get; set; }
    public string PolyTxt { get; set; }
}

public class PerformanceTableInputsDto
{
    public string Header1 { get; set; }
    public List<PerformanceTableInputDto> Inputs1 { get; set; }
    public string Header2 { get; set; }
    public List<PerformanceTableInputDto> Inputs2 { get; set; }
}

public class PerformanceTableInputChangeDto
{
    public string Value { get; set; }
    public string InputName { get; set; }
}

/// <summary>
/// Inherits Value and InputName, and adds the Label and the string Options for display.
/// </summary>
public class PerformanceTableInputDto : PerformanceTableInputChangeDto
{
    public string Label { get; set; }
    public List<string> Options { get; set; }
}
