using System;
using System.Security.Cryptography;
using TordalioTypes;
using BelraNex;
namespace Tordalio

{
    /// <summary>
    /// Chooses whether the result pages show one calculation or a table of calculations.
    /// </summary>
    public enum DocuResultPageMode
    {
        SingleCalculation = 0, TableCalculation
    }
    // HtmlTags: the one copy stands in TypoHtmlToPdf.cs (it holds every tag named here).
    public enum UIChainMode
    {
        /// <summary>
        /// Chained links the dependent inputs, Unchained lets them be set on their own.
        /// </summary>
        Chained, // Köppelung aktiv
        Unchained // Köppelung inaktiv
    }
    public enum UIResetMode
    {
        Normal,
        /// <summary>
        /// Reset loads the initial values from the settings.
        /// </summary>
        Reset, // Initial from settings
        Initial
    }
    public enum UICircleInputType
    {
        CompressorSelection,
        PowerSelection
    }
    // InputFieldType: the one copy stands in TypoInputFields.cs next to the InputField types.

    public enum LogicChangeType
    {
        InputDataChanged, CompressorTypeChanged
    }
    public enum InputElementType
    {
        GroupBox,
        LabelComboBox,
        RadioEditLabel,
        RadioComboBox,
        NoneCheckBox,
        LabelEditLabel,
        ComboBoxEditLabel,
        CheckBoxEditLabel,
        LabelLabelSlider,
        CheckBoxNone,
        LabelCheckBoxComboBox,
        Label5,
        LabelComboBoxLabel,
        LabelEdit4Label,
        LabelCheckBoxEditLabel,
        TitleBar,
        LabelEditEditLabel,
        RadioEditEditLabel,
        LabelComboBoxComboBox,
        RadioComboBoxComboBox,
        CO2Header,
        RadioLabel,
        RadioLabelSlider,
        LabelSlider,
        CheckBoxLabelSlider,
        CheckBoxEditEditLabel,
        LabelSliderSlider,
        LabelCheckBox3,
        LabelEditEditEditLabel,
        OneOfMultipleChoice,
        Label4,
        RadioComboBoxEditLabel,
RadioInputText,
ComboBox,
LabelTextBox,
        // Names the web front end reads (no element of the engine has them).
        Standard,
        SpecSHKBuilder,
        OpPointCalculationType,
        ButtonHighest,
        ButtonHigh,
        ButtonMedium,
        ButtonLow,
        ButtonSignExpert,
    }
}
namespace Tordalio.Accessories
{
    /// <summary>
    /// Accessory error codes are negative and lie next to each other, one per design step, so a
    /// code names the step that failed.
    /// </summary>
    internal enum AccessoryErrors
    {
        ErrorInitValue = -997000,
        ErrorBadTypeforMC = -996999,
        RECEIV_DesignException = -996998,
        SACC_OSDesignException = -996997,
        PACC_PCPDesignException = -996996,
        SACC_CPDesignException = -996995,
        SACC_OCADesignException = -996994,
        SACC_OCWDesignException = -996993,
        EFI_DesignException = -996992

    }
}
namespace Tordalio.DataExport
{
    /// <summary>
    /// Element-Ebene:
    ///     undefined = 0               // 
    ///     Category = 1,               // 
    ///     Serie = 2,                  // 9=S-Verdichter, 11=T-Verdichter, 13=U-Verdichter, 15=VSD-Verdichter
    ///     Product = 3,                // HGX34e/2400-4 S - HGX34e/4450-4 S, HGX34e/2250-4 T - HGX34e/4050-4 T, HGX56e/7500-4 U
    ///     Document = 4,               // Technische Daten, Anwendungssoftware
    ///     Attribute = 5,              // 
    ///     Special = 6,                // 
    ///     Structure = 7,              // 
    ///     AttributeGroup = 8,         // 50001_TechnicalData: Allgemein
    ///     DocumentGroup = 9,          // Daten
    ///     Translation = 10            // 


    /// Attribute-Ebene:
    ///     Prod.ModelNoBase -> ProdModelNameNumber

    /// Image-Ebene:
    ///     CompressorPictureMain
    ///     
    /// </summary>
    public enum enEntityType
    {
        /// <summary>
        /// Numbering starts at 0 for undefined, and the members count upward in the order given in
        /// the summary, e.g. Product is 3 and Translation is 10, so reordering changes the exported
        /// values.
        /// </summary>
        undefined = 0, Category, Serie, Product, Document,
        Attribute, Special, Structure, AttributeGroup, DocumentGroup, Translation
    }
}
