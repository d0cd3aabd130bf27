/*
 * Shows a combo box of compressor types taken from the calculation, usable and visible only while
 * the preselection flag is off. When the user picks a type, both the type and its display text are
 * stored in the calculation input and the change is reported to the UI logic.
 */
using enInputId = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
using InputId = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
    class AcpInputField_Compressor : UiInputField
    {
        public string Compressor
        {
            get { return Calculation.Input.ComprType; }
            set { Calculation.Input.ComprType = value; }
        }

        public AcpInputField_Compressor(UILogicBase uilogic) : base(uilogic)
        {
            // The element is enabled only when Flags_PreselCapa is false. LocalUpdate keeps
            // visibility in step with the same flag on every refresh.
            InputElement inpEl = new InputElement((int)enInputId.ComprType, InputElementType.LabelComboBox, Calculation.Input.Flags_PreselCapa == false, new InputField[]{
                new InputLabel(Calculation.Options.Lang, "ACP_Compressor", true, true),
                new InputComboBox(Calculation.Options.Lang, Compressor, true) });
            SetInputElement(inpEl);
        }
        
        public override void LocalUpdate(UIResetMode reset)
        {
            GetComprListResult result = Calculation.GetAcpCompressorList(reset == UIResetMode.Reset);
            var cbList = new List<ComboBoxElement>();
            if (result.ErrorCode == 0)
            {
                foreach (var dta in result.Data)
                {
                    // Entries are shown as given, without localization, and carry the type string
                    // as their value.
                    cbList.Add(new ComboBoxElement(Calculation.Options, dta.text, false, dta.type));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_Method", "Error in GetAcpCompressorList()", result.ErrorText, Calculation.Input.ModulID.ToString());
            }
            ((InputComboBox)MyElement.Fields[1]).UpdateComboBox(cbList.ToArray(), result.NewItemIndex);
            MyElement.IsVisible = (Calculation.Input.Flags_PreselCapa == false);
        }

        protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                string compr = (string)e.value;
                if (compr != Compressor)
                {
                    // The list is fetched again to find the display text for the chosen type, and
                    // the first entry with a matching type wins. If no entry matches, nothing is
                    // stored, yet the change is still reported below because the chosen value
                    // differed.
                    foreach (var dta in Calculation.GetAcpCompressorList(false).Data)
                    {
                        if (dta.type == compr)
                        {
                            Compressor = dta.type;
                            Calculation.Input.ComprTypeTxt = dta.text;
                            break;
                        }
                    }
                    base.LocalChangeEvent(sender, e);
                }
            }
        }
    }
}
