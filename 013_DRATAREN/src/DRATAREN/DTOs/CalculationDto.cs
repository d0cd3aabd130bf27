/*
 * Defines the payload of a calculation screen. CalculationDto bundles tabs, control groups, the
 * calculation input, modules, several image URLs, a Ph legend, action buttons and the results. The
 * controls form a tree: InputElementsDto holds FieldsDto items and child elements, and each
 * FieldsDto can carry ElementsDto entries. CalculationHandlerDto only wraps the UILogicBase handed
 * to its constructor.
 */
using Tordalio;

namespace DRATAREN.DTOs;

public class CalculationDto
{
    // NOTE -> use-case SeasonalCalculation, Graphics in Results are deactivated via props
    public List<TabDto> Tabs { get; set; } = new();
    public List<InputElementsDto>? Controls { get; set; }
    public CalculationInput? Input { get; set; }
    public ModulesDto Modules { get; set; } = new();
    public string? ImageUrl { get; set; }
    public string? SchemaUrl { get; set; }
    public string? LogPhUrl { get; set; }
    public string? HeatRecUrl { get; set; }
    public string? LimitsUrl { get; set; }
    public string? SeasonalCalcImgUrl { get; set; }
    public List<PhLegendDto>? PhLegend { get; set; }
    /// <summary>
    /// ActionButtons and Results have no initializer, so they are null on a new CalculationDto,
    /// while Tabs and Modules start as empty objects.
    /// </summary>
    public List<ActionButton> ActionButtons { get; set; }
    public ResultsDto Results { get; set; }
}

public class InputElementsDto
{
    public List<FieldsDto> Fields { get; set; } = new();
    /// <summary>
    /// Children lets an element contain further elements, nesting to any depth; it starts empty, so
    /// a leaf has an empty list rather than null.
    /// </summary>
    public List<InputElementsDto> Children { get; set; } = new();
    public bool IsVisible { get; set; }
    public bool ValidationFailed { get; set; }
    public int ElementId { get; set; }
    public string? ElementName { get; set; }
    public string? Type { get; set; }
    public ActionButtonDto? PrimaryActionButton { get; set; }
    public ActionButtonDto? SecondaryActionButton { get; set; }
}

public class FieldsDto
{
    public string? Id { get; set; }

    // Value of the field (Value might be null if Controls are present)
    public object? Value { get; set; }

    // (optional) List of objects; dynamic List with different content per control type
    public List<ElementsDto> Elements { get; set; } = new();
    /// <summary>
    /// These flags are nullable bools, so null is a third state besides true and false.
    /// </summary>
    public bool? Visible { get; set; }
    public bool? Enabled { get; set; }
    public bool? ValidationFailed { get; set; }
    public string? Type { get; set; }
    public double? Minimum { get; set; }
    public double? Maximum { get; set; }
    public string? AutoText { get; set; }

    //Input, Label, Button
    public string? Unit { get; set; }

    /// <summary>
    /// Here ButtonAction and ButtonType are typed as UILogicButtonAction and UILogicButtonType,
    /// while ActionButtonDto holds the same names as plain strings.
    /// </summary>
    public UILogicButtonAction? ButtonAction { get; set; }
    public UILogicButtonType? ButtonType { get; set; }
    public string? NameOrToken { get; set; }
    public string? Text { get; set; }

    // ToggleButton
    public bool? State { get; set; }
}

public class ElementsDto
{
    /// <summary>
    /// Defaults to false, so an element is only marked for localization when this is set
    /// explicitly.
    /// </summary>
    public bool Localize { get; set; } = false;
    public string? NameOrToken { get; set; }
    public object? Value { get; set; }
}

public class ActionButtonDto
{
    public string? ButtonType { get; set; }
    public string? ButtonAction { get; set; }
    public string? NameOrToken { get; set; }
    public string? Text { get; set; }
    public string? Type { get; set; }
    public object? Value { get; set; }
    public bool? ValidationFailed { get; set; }
    public bool? Enabled { get; set; }
    public bool? Visible { get; set; }
}

public class CalculationHandlerDto
{
    /// <summary>
    /// The UILogicBase passed in is stored as given; the public setter lets it be replaced later.
    /// </summary>
    public CalculationHandlerDto(UILogicBase uiLogic)
    {
        UILogic = uiLogic;
    }

    public UILogicBase UILogic { get; set; }
}
