/*
 * Shapes the results screen. ResultsDto holds tabs, action buttons, an optional output and a
 * schema image URL. ResultsOutputDto carries a matrix of ResultMatrixCellDto, norm and fatal-error
 * text, an optional ResultInfo with parallel-compound tabs and table fields, and view navigation
 * strings.
 */
namespace DRATAREN.DTOs;

public class ResultsDto
{
    public List<TabDto> Tabs { get; set; } = new();
    public List<ActionButton> ActionButtons { get; set; } = new();
    public ResultsOutputDto? Output { get; set; }
    public string? SchemaImgUrl { get; set; }
}

public class ResultsOutputDto
{
    /// <summary>
    /// Nested lists of cells, for example Mx[0][1]; it starts as an empty outer list, not null.
    /// </summary>
    public List<List<ResultMatrixCellDto>> Mx { get; set; } = new();
    public List<string>? NormTxt { get; set; }
    /// <summary>
    /// An int defaulting to 0; FatalErrorTxt is a separate nullable list and is not derived from
    /// this number.
    /// </summary>
    public int FatalErrorNr { get; set; }
    public List<string>? FatalErrorTxt { get; set; }
    public ResultInfo? ResultInfo { get; set; }

    // result view
    public string? ResultView { get; set; }
    public string? PrevCompressor { get; set; }
    public string? NextCompressor { get; set; }
    public string? HintHeader { get; set; }
}

public class ResultInfo
{
    public List<ParallelCompoundTab>? Tabs { get; set; }
    public List<ParallelCompoundTableField>? Table { get; set; }
}

public class ParallelCompoundTableField
{
    public string? AltTxt { get; set; }
    public string? Key { get; set; }
    public string? Value { get; set; }
}

public class ParallelCompoundTab
{
    public string Label { get; set; }
    public string Value { get; set; }
}

public class ActionButton
{
    public string? ToolTip { get; set; }
    public string? ImageUrl { get; set; }
    /// <summary>
    /// Enabled and Visible both default to true, so a new button is shown and usable until switched
    /// off.
    /// </summary>
    public bool Enabled { get; set; } = true;
    public string? Value { get; set; }
    public bool Visible { get; set; } = true;
}

public class PhLegendDto
{
    public bool IsHeadline { get; set; }
    public string Title { get; set; }
    public string Text { get; set; }
}

public class ResultMatrixCellDto
{
    public string Id { get; set; }
    public string? Image { get; set; }
    public string? Link { get; set; }
    public string? Special { get; set; }
    public string? Style { get; set; }
    public string? Text1 { get; set; }
    public string? Text2 { get; set; }
    public string ButtonIcon { get; set; }
}

public class TechDataResultDto
{
    public string Id { get; set; }
    public string? Extra { get; set; }
    public string? Legend { get; set; }
    /// <summary>
    /// A string array with no initializer, so it is null until assigned.
    /// </summary>
    public string[] Value { get; set; }
}
