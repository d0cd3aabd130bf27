/*
 * Shows the pack's power frequency as a labelled combo box that reads and writes
 * Calculation.Input.PowerFrequence directly. LocalUpdate refills the list from
 * Calculation.GetPowerFreqList. LocalChangeEvent stores a new choice before handing the event to
 * the base class.
 */
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
  /// <summary>
  /// Power frequency of the pack, from the power frequency list of the calculation.
  /// </summary>
  internal class AcpInputField_PowerFrequence : UiInputField
  {
    public enPowerFrequence PowerFrequence
    {
      get { return Calculation.Input.PowerFrequence; }
      set { Calculation.Input.PowerFrequence = value; }
    }

    public AcpInputField_PowerFrequence(UILogicBase uilogic)
      : base(uilogic)
    {
      InputElement element;
      // Field 0 is the label and field 1 the combo box; LocalUpdate and LocalChangeEvent reach the
      // combo box through index 1.
      element = new InputElement((int)UILogicBase.InputID.PowerFrequence, InputElementType.LabelComboBox, true,
        new InputLabel(Calculation.Options.Lang, "GLOB_PowerFrequence", true, true),
        new InputComboBox(Calculation.Options.Lang, PowerFrequence, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      // The reset mode reaches the calculation as a flag that is true only for UIResetMode.Reset.
      GetPowerFreqListResult result = Calculation.GetPowerFreqList(reset == UIResetMode.Reset);
      List<ComboBoxElement> itemlist = new List<ComboBoxElement>();
      // If the list call fails, the error is logged and the combo box is still updated, with an
      // empty item list and the result's NewItemIndex.
      if (result.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        foreach (GetPowerFreqListResult.freqdata item in result.Data)
        {
          itemlist.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.type));
        }
      }
      else
      {
        GlobalOptions.WriteLog(new string[] { "Update_Method", "Error in GetPowerFreqList()", result.ErrorText, Calculation.Input.ModulID.ToString() });
      }
      (MyElement.Fields[1] as InputComboBox).UpdateComboBox(itemlist.ToArray(), result.NewItemIndex);
    }

    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        enPowerFrequence fieldValue = (enPowerFrequence)e.value;
        // Only a changed frequency is stored and passed to the base handler, so picking the
        // current value again does nothing.
        if (fieldValue != PowerFrequence)
        {
          PowerFrequence = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
