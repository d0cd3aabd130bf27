/*
 * Carries the PDF export options: three headline and page-flag pairs, two more page flags without
 * headlines, and a client date string. PdfDownloadDto wraps these options together with the
 * modeAcc flag.
 */
using System.Text.Json.Serialization;

namespace DRATAREN.DTOs;

public class PdfOptionsDto
{
    public string Output_Headline1 { get; set; } = string.Empty;
    public bool Output_Pages1 { get; set; }
    public string Output_Headline2 { get; set; } = string.Empty;
    public bool Output_Pages2 { get; set; }
    public string Output_Headline3 { get; set; } = string.Empty;
    public bool Output_Pages3 { get; set; }
    public bool Output_Pages4 { get; set; }
    public bool Output_Pages5 { get; set; }
    /// <summary>
    /// Starts empty; the type itself does not check or parse the date text.
    /// </summary>
    public string clientDate { get; set; } = string.Empty;
}

public class PdfDownloadDto
{
    public PdfOptionsDto PdfParams { get; set; }
    public bool modeAcc { get; set; }
}
