/*
 * Declares the data shapes for the accessory input screen. AccessoryInputsDto is the root: it
 * holds an image string, a tab list and one group object per accessory kind. Each group
 * (AccOilCool, AccEFI, AccLiqRec, AccOilSep, AccWaCoCond, AccOpt) has a Visible flag, a Title,
 * plain label strings, a set of AccessoryInputDto controls and a UcAccBlock. Every control in
 * these groups is built by its property initializer with Type already set from an InputTypes
 * member's ToString, so a fresh group has all its controls present and typed before any value is
 * filled in. The smaller classes at the end describe the result icon, the details button, the
 * per-accessory selection block and a pair of selection indexes.
 */
using System.Text.Json.Serialization;
using Tordalio;
using DRATAREN.Services;
using DRATAREN.Utils;

namespace DRATAREN.DTOs;

/*
    * The 'Acc' classes are the Values for the 'AccessoryInputBlock' Classes for each Accessory.
 */
public class AccOilCool
{
    // The visibility of a accessory
    public bool Visible { get; set; }
    /// <summary>
    /// Title has no initializer, so it is null on a new instance until a caller assigns it, while
    /// the lab strings below start as empty strings.
    /// </summary>
    public string Title { get; set; }

    // Default Label
    public string labConfiguration { get; set; } = "";
    /// <summary>
    /// The lab strings are plain text, not AccessoryInputDto objects, so they carry no Type and no
    /// Value of their own.
    /// </summary>
    public string labProductSelection { get; set; } = "";
    public string labCompressor { get; set; } = "";
    public string labDesign { get; set; } = "";
    public string labSeries { get; set; } = "";
    public string labWaterTempDiff { get; set; } = "";

    /// <summary>
    /// The group's main checkbox; like every other checkbox in this file except chkAccEFI, its
    /// Value is left at the AccessoryInputDto default.
    /// </summary>
    public AccessoryInputDto chkAccOilCool { get; set; } =
        new() { Type = InputTypes.CheckBox.ToString() };

    public AccessoryInputDto chkAccOilCoolInclOldTypes { get; set; } =
        new() { Type = InputTypes.CheckBox.ToString() };

    public AccessoryInputDto ddlAccOilCoolType { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    public AccessoryInputDto ddlAccOilCoolSeries { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    /// <summary>
    /// A Text control: same AccessoryInputDto class as the checkboxes and Selects, told apart only
    /// by the Type string set here.
    /// </summary>
    public AccessoryInputDto edAccOilCoolTemp { get; set; } = new() { Type = InputTypes.Text.ToString() };

    public AccessoryInputDto chkAccOilCoolCompound { get; set; } =
        new() { Type = InputTypes.CheckBox.ToString() };

    public AccessoryInputDto ddlAccOilCoolOpPoint { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    /// <summary>
    /// A Select and a Text control both cover the water temperature difference; they are separate
    /// objects, so each keeps its own Value.
    /// </summary>
    public AccessoryInputDto ddlAccOilCoolWaterTempDiff { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    public AccessoryInputDto edAccOilCoolWaterTempDiff { get; set; } =
        new() { Type = InputTypes.Text.ToString() }; // Temperaturdifferenz Wasser

    /// <summary>
    /// Labels are also AccessoryInputDto objects tagged with InputTypes.Label, so they share the
    /// Type and Value members with the inputs rather than being plain strings like labSeries.
    /// </summary>
    public AccessoryInputDto lblAccOilCoolSeries { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lbAccOilCoolTemp { get; set; } = new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lbAccOilCoolTempUnit { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lblAccOilCoolOpPoint { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lblAccOilCoolWaterTempDiff { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lblAccOilCoolWaterTempDiffUnit { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    /// <summary>
    /// Each group creates and owns its own UcAccBlockService.UcAccBlock instance; no two groups
    /// share one.
    /// </summary>
    public UcAccBlockService.UcAccBlock UcAccBlockOilCool { get; set; } = new();
}

/// <summary>
/// Groups the EFI inputs. Unlike AccOilCool, AccLiqRec, AccOilSep and AccWaCoCond it has no
/// labDesign string, and its main checkbox starts ticked.
/// </summary>
public class AccEFI
{
    // The visibility of a accessory
    public bool Visible { get; set; }
    public string Title { get; set; }

    // Default Label
    public string labConfiguration { get; set; } = "";
    public string labProductSelection { get; set; } = "";
    public string labCompressor { get; set; } = "";

    /// <summary>
    /// Value = true makes this the only AccessoryInputDto in the file that gets a Value at
    /// construction, so a new AccEFI starts with its checkbox set.
    /// </summary>
    public AccessoryInputDto chkAccEFI { get; set; } =
        new() { Value = true, Type = InputTypes.CheckBox.ToString() };

    public AccessoryInputDto ddlAccEFIOpPoint { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    public AccessoryInputDto ddlAccEFIProtCl { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    public AccessoryInputDto chkAccInclOldTypes { get; set; } =
        new() { Type = InputTypes.CheckBox.ToString() };

    /// <summary>
    /// Ambient temperature and sea height each use a Text control plus a label and a unit label
    /// (labAmbTempEFI and labAmbTempUnitEFI, labSeaHeightEFI and labSeaHeightUnitEFI).
    /// </summary>
    public AccessoryInputDto tbAmbTempEFI { get; set; } = new() { Type = InputTypes.Text.ToString() };
    public AccessoryInputDto lbAccEFITitle { get; set; } = new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lbAccEFIOpPoint { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lbAccEFIProtCl { get; set; } = new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lbAccIncOldTypes { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto labAmbTempEFI { get; set; } = new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto labSeaHeightEFI { get; set; } = new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto labAmbTempUnitEFI { get; set; } = new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto labSeaHeightUnitEFI { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto tbSeaHeightEFI { get; set; } = new() { Type = InputTypes.Text.ToString() };

    /// <summary>
    /// Same per-group UcAccBlock pattern as the other accessory groups.
    /// </summary>
    public UcAccBlockService.UcAccBlock UcAccBlockEFI { get; set; } = new();
}

/*
 * The 'Acc' classes are the Values for the 'AccessoryInputBlock' Classes for each Accessory.
 */
public class AccLiqRec
{
    // The visibility of a accessory
    public bool Visible { get; set; }
    public string Title { get; set; }

    // Default Label
    public string labConfiguration { get; set; } = "";
    public string labProductSelection { get; set; } = "";
    public string labCompressor { get; set; } = "";
    public string labDesign { get; set; } = "";
    public string labMode { get; set; } = "";
    /// <summary>
    /// Main checkbox of the group, created with no Value, as in the other groups apart from AccEFI.
    /// </summary>
    public AccessoryInputDto chkAccLiqRec { get; set; } = new() { Type = InputTypes.CheckBox.ToString() };

    public AccessoryInputDto ddlAccLiqRecType { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    /// <summary>
    /// edAccLiqRecCap (Text) and ddlAccLiqRecCap (Select) share the Cap suffix but are independent
    /// objects with separate Values.
    /// </summary>
    public AccessoryInputDto edAccLiqRecCap { get; set; } = new() { Type = InputTypes.Text.ToString() };

    public AccessoryInputDto chkAccLiqRecCompound { get; set; } =
        new() { Type = InputTypes.CheckBox.ToString() };

    public AccessoryInputDto ddlAccLiqRecCap { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    public AccessoryInputDto ddlAccLiqRecOpPoint { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    public AccessoryInputDto lbAccLiqRecOpPoint { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    /// <summary>
    /// The only unit label in this group.
    /// </summary>
    public AccessoryInputDto lbAccLiqRecCapUnit { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public UcAccBlockService.UcAccBlock UcAccBlockLiqRec { get; set; } = new();
}

/// <summary>
/// The smallest fixed group: one design Select, two checkboxes, one op-point Select and one label.
/// </summary>
public class AccOilSep
{
    // The visibility of a accessory
    public bool Visible { get; set; }
    public string Title { get; set; }

    // Default Label
    public string labConfiguration { get; set; } = "";
    public string labProductSelection { get; set; } = "";
    public string labCompressor { get; set; } = "";
    public string labDesign { get; set; } = "";
    public AccessoryInputDto chkAccOilSep { get; set; } = new() { Type = InputTypes.CheckBox.ToString() };

    public AccessoryInputDto ddlAccOilSepDesign { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    public AccessoryInputDto chkAccOilSepCompound { get; set; } =
        new() { Type = InputTypes.CheckBox.ToString() };

    public AccessoryInputDto ddlAccOilSepOpPoint { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    public AccessoryInputDto lblAccOilSepOpPoint { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public UcAccBlockService.UcAccBlock UcAccBlockOilSep { get; set; } = new();
}

/// <summary>
/// The largest fixed group: three Text controls, two Selects, one checkbox and seven labels.
/// WaterIn and FoulFac each have a label and a unit label; Conz has only a unit label.
/// </summary>
public class AccWaCoCond
{
    // The visibility of a accessory
    public bool Visible { get; set; }
    public string Title { get; set; }

    // Default Label
    public string labConfiguration { get; set; } = "";
    public string labProductSelection { get; set; } = "";
    public string labCompressor { get; set; } = "";
    public string labDesign { get; set; } = "";
    public string labCoolingAngent { get; set; } = "";
    public string labWaterConcentration { get; set; } = "";
    public string labCondenzer { get; set; } = "";

    public AccessoryInputDto chkAccWaCoCond { get; set; } =
        new() { Type = InputTypes.CheckBox.ToString() };

    public AccessoryInputDto ddlAccWaCoCondSerie { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    public AccessoryInputDto ddlAccWaCoCondMedium { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    /// <summary>
    /// The three Text controls below are created with no Value, so any starting figure has to be
    /// filled in after construction.
    /// </summary>
    public AccessoryInputDto edAccWaCoCondConz { get; set; } =
        new() { Type = InputTypes.Text.ToString() }; // Wasserkonzentration

    public AccessoryInputDto edAccWaCoCondWaterIn { get; set; } =
        new() { Type = InputTypes.Text.ToString() }; //Temperaturdifferenz

    public AccessoryInputDto edAccWaCoCondFoulFac { get; set; } =
        new() { Type = InputTypes.Text.ToString() }; // Verschmutzungsfaktor

    public AccessoryInputDto ddlAccWaCoCondOpPoint { get; set; } =
        new() { Type = InputTypes.Select.ToString() };

    public AccessoryInputDto lbAccWaCoCond { get; set; } = new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lbAccWaCoCondConzUnit { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lbAccWaCoCondWaterIn { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lbAccWaCoCondWaterInUnit { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lbAccWaCoCondFoulFac { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lbAccWaCoCondFoulFacUnit { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    public AccessoryInputDto lbAccWaCoCondOpPoint { get; set; } =
        new() { Type = InputTypes.Label.ToString() };

    /// <summary>
    /// Same per-group UcAccBlock pattern as the other accessory groups.
    /// </summary>
    public UcAccBlockService.UcAccBlock UcAccBlockWaCoCond { get; set; } = new();
}


/*
* The 'Acc' classes are the Values for the 'AccessoryInputBlock' Classes for each Accessory.
*/
public class AccOpt
{
    // The visibility of a accessory
    public bool Visible { get; set; }
    public string Title { get; set; }

    // Default Label
    public string labConfiguration { get; set; } = "";

    /// <summary>
    /// Unlike the other groups, AccOpt has no fixed set of Select or Text controls; its option
    /// inputs live in the list inside tdAccOpt.
    /// </summary>
    public AccessoryInputDto chkAccOpt { get; set; } = new() { Type = InputTypes.CheckBox.ToString() };
    public AccessoryInputDto lbAccOptTitle { get; set; } = new() { Type = InputTypes.Label.ToString() };


    public AccessoryInputDto lbAccOptCompr { get; set; } =
        new() { Type = InputTypes.Label.ToString() }; // Compressor Name like in Selection Tab

    /// <summary>
    /// Wraps the variable list of option controls together with the inspect button.
    /// </summary>
    public AccOptList tdAccOpt { get; set; } = new();

    /*
     * This Acc is unused but needed to validate Compressor and Accessory Selection; 
     */
    public AccessoryInputDto AccOptTitle { get; set; } = new() { Type = InputTypes.Label.ToString() };
}

/// <summary>
/// Holds the option controls as a list instead of named properties, so the number of entries
/// depends only on what gets added.
/// </summary>
public class AccOptList
{
    /// <summary>
    /// Starts empty, so with nothing added the client receives an empty list, not null.
    /// </summary>
    public List<AccessoryInputDto> tdAccOptList { get; set; } = new();

    /// <summary>
    /// The Id is the ToString text of enAccKind.GeneralOptions, whereas AccessoryDetailsButtonDto
    /// leaves Id null by default.
    /// </summary>
    public AccessoryDetailsButtonDto BtnInspectOpt { get; set; } =
        new() { Id = enAccKind.GeneralOptions.ToString() };
}



/**
 * The Return Class to the Client
 */
public class AccessoryInputsDto
{
    /// <summary>
    /// Starts as an empty string rather than null.
    /// </summary>
    public string AccessoryImg { get; set; } = "";

    /// <summary>
    /// JsonPropertyName sets the JSON key, so trAccMotCpl is written as MotorGroup and trAccOilCool
    /// as OilCoolantGroup. Renaming the C# property keeps the key, but editing the attribute string
    /// changes what the client receives.
    /// </summary>
    [JsonPropertyName("MotorGroup")] public AccMotCpl trAccMotCpl { get; set; } = new();
    [JsonPropertyName("OilCoolantGroup")] public AccOilCool trAccOilCool { get; set; } = new();
    [JsonPropertyName("VaripackEFIGroup")] public AccEFI trAccEFI { get; set; } = new();
    [JsonPropertyName("ReceiverGroup")] public AccLiqRec trAccLiqRec { get; set; } = new();
    [JsonPropertyName("OilSeparatorGroup")] public AccOilSep trAccOilSep { get; set; } = new();
    [JsonPropertyName("WaCoCondGroup")] public AccWaCoCond trAccWaCoCond { get; set; } = new();
    [JsonPropertyName("OptGroup")] public AccOpt trAccOpt { get; set; } = new();

    /// <summary>
    /// Starts as an empty list, like every group above, which starts as a new object.
    /// </summary>
    public List<TabDto> AccessoryTabs { get; set; } = new();
}

/// <summary>
/// Visible defaults to false, so the icon stays hidden until it is set; ToolTip and ImageUrl start
/// null.
/// </summary>
public class AccessoryIcoDto
{
    public string? ToolTip { get; set; }
    public string? ImageUrl { get; set; }
    public bool Visible { get; set; }
}

/// <summary>
/// Visible defaults to true here, the opposite of AccessoryIcoDto, so a new button shows unless it
/// is switched off.
/// </summary>
public class AccessoryDetailsButtonDto
{
    public string? Id { get; set; }
    public string? ImageUrl { get; set; }
    public bool Visible { get; set; } = true;
}

/// <summary>
/// One accessory's selection block. Its three AccessoryInputDto members are created without a Type,
/// unlike the controls in the Acc groups, so Type must be set by whoever fills the block.
/// </summary>
public class AccessoryInputBlockDto
{
    // Select Input that shows the available accessory 
    public AccessoryInputDto CompressorLabel { get; set; } = new();

    public AccessoryInputDto ResultLabel { get; set; } = new();
    public AccessoryInputDto DdlAccSelectInput { get; set; } = new();
    public AccessoryIcoDto IcoAccRes { get; set; } = new();
    public AccessoryDetailsButtonDto BtnAccDetail { get; set; } = new();
    public string? Id { get; set; }
    /// <summary>
    /// Defaults to false, so a new block is hidden until it is made visible.
    /// </summary>
    public bool Visible { get; set; }
}

/// <summary>
/// Both indexes are ints that default to 0, the same value as a choice of the first entry.
/// </summary>
public class AccessorySelectInputBlockDto
{
    public int InputIdx { get; set; }
    public int SelectedIdx { get; set; }
}
