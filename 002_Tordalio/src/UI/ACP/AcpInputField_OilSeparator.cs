/*
 * Offers the oil separator choices as a combo box of string values bound to
 * Calculation.Input.AcpOilSeparator. LocalUpdate refills it from Calculation.GetAcpOilSeparator.
 * On failure it logs and leaves the list empty, while still applying result.NewItemIndex. A pick
 * is stored and forwarded only when its text differs from the stored one.
 */
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
  public class AcpInputField_OilSeparator : UiInputField
  {

    public string OilSeparator
    {
      get { return Calculation.Input.AcpOilSeparator; }
      set { Calculation.Input.AcpOilSeparator = value; }
    }

    public AcpInputField_OilSeparator(UILogicBase uilogic)
      : base(uilogic)
    {
      InputElement element;
      // The label is field 0 and the combo box is field 1. The box starts on the stored separator.
      element = new InputElement(68, InputElementType.LabelComboBox, true,
        new InputLabel(Calculation.Options.Lang, "ACP_Oil_Separator", true, true),
        new InputComboBox(Calculation.Options.Lang, OilSeparator, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      GetGenericListResult<string> result = Calculation.GetAcpOilSeparator(reset == UIResetMode.Reset);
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
        GlobalOptions.WriteLog(new string[] { "Update_Method", "Error in GetAcpOilSeparator()", result.ErrorText, Calculation.Input.ModulID.ToString()});
      }

      (MyElement.Fields[1] as InputComboBox).UpdateComboBox(itemlist.ToArray(), result.NewItemIndex);
    }


    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        string fieldValue = (string)e.value;
        // For strings, != compares contents, so choosing the current entry again raises no event.
        if (fieldValue != OilSeparator)
        {
          OilSeparator = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
