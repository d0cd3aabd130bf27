/*
 * Offers the oil cooler choices as a combo box of string values bound to
 * Calculation.Input.AcpOilCooler. LocalUpdate refills it from Calculation.GetAcpOilCooler. On
 * failure it logs and leaves the list empty, but still applies result.NewItemIndex. A change is
 * stored and forwarded only when the text differs.
 */
using Tordalio.UI;
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
  internal class AcpInputField_OilCooler : UiInputField
  {

    public string OilCooler
    {
      get { return Calculation.Input.AcpOilCooler; }
      set { Calculation.Input.AcpOilCooler = value; }
    }

    public AcpInputField_OilCooler(UILogicBase uilogic)
      : base( uilogic)
    {
      InputElement element;
      // The label is field 0 and the combo box is field 1. The box starts on the stored choice.
      element = new InputElement(68, InputElementType.LabelComboBox, true,
        new InputLabel(Calculation.Options.Lang, "ACP_Oil_Cooler", true, true),
        new InputComboBox(Calculation.Options.Lang,  OilCooler, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      GetGenericListResult<string> result = Calculation.GetAcpOilCooler(reset == UIResetMode.Reset);
      List<ComboBoxElement> itemlist = new List<ComboBoxElement>();
      if (result.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        foreach (GetGenericListResult<string>.ListItem item in result.Data)
        {
          itemlist.Add(new ComboBoxElement(Calculation.Options, item.text, item.localize, item.value));
        }
      }
      else
      {
        GlobalOptions.WriteLog(new string[] { "Update_Method", "Error in GetAcpOilCooler()", result.ErrorText, Calculation.Input.ModulID.ToString()});
      }

      (MyElement.Fields[1] as InputComboBox).UpdateComboBox(itemlist.ToArray(), result.NewItemIndex);
    }


    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        string fieldValue = (string)e.value;
        // For strings, != compares contents, so re-selecting the same entry raises no event.
        if (fieldValue != OilCooler)
        {
          OilCooler = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
