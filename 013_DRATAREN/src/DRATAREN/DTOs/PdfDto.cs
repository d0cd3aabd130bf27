/*
 * Describes a PDF dialog: header, two button labels and a list of labelled properties, each with a
 * value, type and input name.
 */
namespace DRATAREN.DTOs;

public class PdfPropertyDto
{
    public string Label { get; set; }
    public object Value { get; set; }
    public string Type { get; set; }
    public string InputName { get; set; }
}

public class PdfModalDto
{
    public string Header { get; set; }
    public string OkBtnLabel { get; set; }
    public string CloseBtnLabel { get; set; }
    public List<PdfPropertyDto> PdfInputs { get; set; }
}
