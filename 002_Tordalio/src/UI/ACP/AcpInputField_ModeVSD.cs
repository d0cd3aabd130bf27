/*
 * Offers the VSD mode as a combo box bound to Calculation.Input.AcpVsdMode, and shows the row only
 * while Flags_PreselCapa is set. LocalUpdate refills the options from
 * Calculation.GetAcpVsdModeList; on failure it logs and leaves the box empty. It then recomputes
 * visibility from the flag, so toggling the flag takes effect on the next update. LocalChangeEvent
 * stores a different mode and forwards the event.
 */
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
  internal class AcpInputField_ModeVSD : UiInputField
  {
    public enAcpVsdMode VsdMode
    {
      get { return Calculation.Input.AcpVsdMode; }
      set { Calculation.Input.AcpVsdMode = value; }
    }

    public AcpInputField_ModeVSD(UILogicBase uilogic)
      : base( uilogic)
    {
      InputElement element;
      // The third argument takes Flags_PreselCapa as it is at construction. LocalUpdate sets
      // IsVisible from the flag again on each call.
      element = new InputElement(69, InputElementType.LabelComboBox, Calculation.Input.Flags_PreselCapa,
        new InputLabel(Calculation.Options.Lang, "ACP_VSD_Setting", true, true),
        new InputComboBox(Calculation.Options.Lang,  VsdMode, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      GetGenericListResult<enAcpVsdMode> result = Calculation.GetAcpVsdModeList(reset == UIResetMode.Reset);
      List<ComboBoxElement> itemlist = new List<ComboBoxElement>();
      if (result.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        foreach (GetGenericListResult<enAcpVsdMode>.ListItem item in result.Data)
        {
          itemlist.Add(new ComboBoxElement(Calculation.Options, item.text, item.localize, item.value));
        }
      }
      else
      {
        GlobalOptions.WriteLog(new string[] { "Update_Method", "Error in GetAcpVsdModeList()", result.ErrorText, Calculation.Input.ModulID.ToString()});
      }

      (MyElement.Fields[1] as InputComboBox).UpdateComboBox(itemlist.ToArray(), result.NewItemIndex);
      // Visibility is set after the combo box is refilled, so the list stays current even while
      // the row is hidden.
      MyElement.IsVisible = Calculation.Input.Flags_PreselCapa;
    }

    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        enAcpVsdMode fieldValue = (enAcpVsdMode)e.value;
        // The enum is compared by value, so re-selecting the current mode raises no event.
        if (fieldValue != VsdMode)
        {
          VsdMode = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
