/*
 * Holds the display state of one accessory block: a visibility flag, a title, four label strings,
 * a checkbox input, three select inputs with a label input for each, and a UcAccBlock. Every
 * AccessoryInputDto is created up front with its Type already set, so a consumer can read or fill
 * any of them without checking for null.
 */
using DRATAREN.Services;
using DRATAREN.Utils;
using static DRATAREN.Services.CalculationService;
using static DRATAREN.Services.UcAccBlockService;


namespace DRATAREN.DTOs
{
    public class AccMotCpl
    {
        /// <summary>
        /// Defaults to false, so the block starts hidden, unlike each AccessoryInputDto inside it,
        /// whose own Visible defaults to true.
        /// </summary>
        public bool Visible { get; set; } = false;

        public string Title { get; set; }

        public string labConfiguration { get; set; } = "";
        public string labProductSelection { get; set; } = "";
        public string labCompressor { get; set; } = "";
        public string labMotor { get; set; } = "";

        /// <summary>
        /// Type stores the string form of the InputTypes member rather than the member itself,
        /// because AccessoryInputDto.Type is a string.
        /// </summary>
        public AccessoryInputDto chkAccMotCpl { get; set; } = new AccessoryInputDto { Type = InputTypes.CheckBox.ToString() };
        public AccessoryInputDto ddlAccMotCplProtCl { get; set; } = new AccessoryInputDto { Type = InputTypes.Select.ToString() };
        public AccessoryInputDto ddlAccMotCplEfficCl { get; set; } = new AccessoryInputDto { Type = InputTypes.Select.ToString() };
        public AccessoryInputDto ddlAccMotCplOpPoint { get; set; } = new AccessoryInputDto { Type = InputTypes.Select.ToString() };


        /// <summary>
        /// These label inputs pair one to one with the checkbox and selects above; only their Type
        /// differs.
        /// </summary>
        public AccessoryInputDto lbAccMotCplTitle { get; set; } = new AccessoryInputDto { Type = InputTypes.Label.ToString() };
        public AccessoryInputDto lbAccMotCplProtCl { get; set; } = new AccessoryInputDto { Type = InputTypes.Label.ToString() };
        public AccessoryInputDto lbAccMotCplEfficCl { get; set; } = new AccessoryInputDto { Type = InputTypes.Label.ToString() };
        public AccessoryInputDto lbAccMotCplOpPoint { get; set; } = new AccessoryInputDto { Type = InputTypes.Label.ToString() };

        public UcAccBlock UcAccBlockMotCpl { get; set; } = new UcAccBlock();
    }
}
