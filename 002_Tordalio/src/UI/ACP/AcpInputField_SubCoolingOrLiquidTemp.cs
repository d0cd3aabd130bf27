/*
 * Edits the liquid line state of the pack as one combined input: a combo box picks the mode and a
 * number edit holds the value for that mode. Calculation.Input.LiqTempMode decides which input the
 * number stands for, TempLiquidSubc in subcooling mode and TempLiquid otherwise. LocalUpdate fills
 * the mode list first and then loads limits, text, value and unit for whichever mode is active. A
 * mode change therefore has to reach the input before the next update, or the edit shows the other
 * quantity.
 */
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
  /// <summary>
  /// Liquid line input of the pack: the combo box chooses between subcooling and liquid
  /// temperature, the edit holds the value of the chosen one.
  /// </summary>
  internal class AcpInputField_SubCoolingOrLiquidTemp : UiInputField
  {
    private bool IsSubcooling
    {
      get { return Calculation.Input.LiqTempMode == enLiqTempMode.LiquidSubcooling; }
    }

    public double Value
    {
      // Reads and writes the input chosen by the current mode, so the same Value stands for a
      // different quantity once the mode changes.
      get { return IsSubcooling ? Calculation.Input.TempLiquidSubc : Calculation.Input.TempLiquid; }
      set
      {
        if (IsSubcooling)
          Calculation.Input.TempLiquidSubc = value;
        else
          Calculation.Input.TempLiquid = value;
      }
    }

    public AcpInputField_SubCoolingOrLiquidTemp(UILogicBase uilogic)
      : base(uilogic)
    {
      InputElement element;
      // Fields are the mode combo box (0), the number edit (1) and the unit label (2), which
      // starts as "K" until LocalUpdate sets the unit from the edit result.
      element = new InputElement((int)UILogicBase.InputID.TempLiquidSubc, InputElementType.ComboBoxEditLabel, true,
        new InputComboBox(Calculation.Options.Lang, Calculation.Input.LiqTempMode, true),
        new InputNumber(Calculation.Options.Lang, Value, true),
        new InputLabel(Calculation.Options.Lang, "K", false, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      GetGenericListResult<enLiqTempMode> list = Calculation.AcpGetLiqTempSubcModeList(reset == UIResetMode.Reset);
      List<ComboBoxElement> itemlist = new List<ComboBoxElement>();
      // If the mode list fails, the error is logged and the combo box gets an empty list with the
      // returned NewItemIndex, and the edit is still refreshed below.
      if (list.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        foreach (GetGenericListResult<enLiqTempMode>.ListItem item in list.Data)
        {
          itemlist.Add(new ComboBoxElement(Calculation.Options, item.text, item.localize, item.value));
        }
      }
      else
      {
        GlobalOptions.WriteLog(new string[] { "Update_Method", "Error in AcpGetLiqTempSubcModeList()", list.ErrorText, Calculation.Input.ModulID.ToString() });
      }
      (MyElement.Fields[0] as InputComboBox).UpdateComboBox(itemlist.ToArray(), list.NewItemIndex);

      // The edit source follows the stored mode, so after the user switches to liquid temperature
      // the limits and value come from GetTempLiquidEdit.
      EditResult result = IsSubcooling ? Calculation.GetTempLiquidSubcEdit(reset == UIResetMode.Reset) : Calculation.GetTempLiquidEdit(reset == UIResetMode.Reset);
      // When the edit call fails, the number field and the unit keep their previous limits, text
      // and value.
      if (result.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        InputNumber element = MyElement.Fields[1] as InputNumber;
        element.Minimum = result.Min;
        element.Maximum = result.Max;
        element.AutoText = result.Text;
        MyElement.SetField(1, result.Value);
        MyElement.SetField(2, result.Unit);
      }
    }

    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      // A mode change only stores the mode; the value shown stays the same until the next
      // LocalUpdate loads the value for the new mode.
      if (e.fieldIndex == 0)
      {
        enLiqTempMode mode = (enLiqTempMode)e.value;
        if (mode != Calculation.Input.LiqTempMode)
        {
          Calculation.Input.LiqTempMode = mode;
          base.LocalChangeEvent(sender, e);
        }
      }
      else if (e.fieldIndex == 1)
      {
        double fieldValue = (double)e.value;
        // The new number is written to the input of the current mode, and only a changed value is
        // passed on to the base handler.
        if (fieldValue != Value)
        {
          Value = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
