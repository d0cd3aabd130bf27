namespace DRATAREN.DTOs
{
    /// <summary>
    /// Describes one unit dropdown, with its header, footer texts and selectable units.
    /// </summary>
    public class UnitConverterDto
    {
        //Header title to be displayed
        public string Header { get; set; }

        //Text to be displayed on the bottom of every dropdown
        public string ExtraText { get; set; }

        //Note to be displayed on the bottom of every dropdown
        public string ExtraNote { get; set; }

        //Options for unit combobox
        public List<UnitsDto> UnitOptions { get; set; }
    }

    /// <summary>
    /// Value is the unit key that is sent back; Label is what is shown.
    /// </summary>
    public class UnitsDto
    {
        public string Value { get; set; }

        public string Label { get; set; }
    }
}
