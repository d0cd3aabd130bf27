/*
 * Offers the oil cooler coolant as a combo box of enCoolant values bound to
 * Calculation.Input.AcpOilCoolerCoolant. LocalUpdate refills the options from
 * Calculation.GetAcpOilCoolerCoolant. On failure it logs the error text and the module id, and the
 * box ends up empty. LocalChangeEvent writes a different coolant back and then forwards the event.
 */
using Tordalio.UI;
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
  internal class AcpInputField_OilCoolerCoolant : UiInputField
  {

    public enCoolant Coolant
    {
      get { return Calculation.Input.AcpOilCoolerCoolant; }
      set { Calculation.Input.AcpOilCoolerCoolant = value; }
    }

    public AcpInputField_OilCoolerCoolant(UILogicBase uilogic)
      : base( uilogic)
    {
      InputElement element;
      // The combo box starts on the coolant already stored, until the first LocalUpdate applies
      // the calculation's index.
      element = new InputElement(68, InputElementType.LabelComboBox, true,
        new InputLabel(Calculation.Options.Lang, "ACP_Oil_Cooler_Coolant", true, true),
        new InputComboBox(Calculation.Options.Lang, Coolant, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      GetGenericListResult<enCoolant> result = Calculation.GetAcpOilCoolerCoolant(reset == UIResetMode.Reset);
      List<ComboBoxElement> itemlist = new List<ComboBoxElement>();
      if (result.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        foreach (GetGenericListResult<enCoolant>.ListItem item in result.Data)
        {
          itemlist.Add(new ComboBoxElement(Calculation.Options, item.text, item.localize, item.value));
        }
      }
      else
      {
        GlobalOptions.WriteLog(new string[] { "Update_Method", "Error in GetAcpOilCoolerCoolant()", result.ErrorText, Calculation.Input.ModulID.ToString()});
      }

      (MyElement.Fields[1] as InputComboBox).UpdateComboBox(itemlist.ToArray(), result.NewItemIndex);
    }

    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        enCoolant fieldValue = (enCoolant)e.value;
        // Only a coolant that differs from the stored one is written and forwarded.
        if (fieldValue != Coolant)
        {
          Coolant = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
