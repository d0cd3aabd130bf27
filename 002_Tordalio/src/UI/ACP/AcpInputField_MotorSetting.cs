/*
 * Edits one motor setting per compressor in three combo boxes bound to
 * Calculation.Input.AcpMotorSetting slots 0 to 2. LocalUpdate fills each box from
 * Calculation.GetAcpMotorSettings and shows a column only when that result is Visible. The whole
 * row hides if no column is visible. When a setting changes, all three columns are refreshed. Then
 * Calculation.GetAcpCompressorFrequency is called in reset mode for that compressor, with its
 * result discarded, and only after that is the event forwarded to the base class.
 */
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
  internal class AcpInputField_MotorSetting : UiInputField
  {
    public enAcpMotorSetting Setting1
    {
      get { return Calculation.Input.AcpMotorSetting[0]; }
      set { Calculation.Input.AcpMotorSetting[0] = value; }
    }
    public enAcpMotorSetting Setting2
    {
      get { return Calculation.Input.AcpMotorSetting[1]; }
      set { Calculation.Input.AcpMotorSetting[1] = value; }
    }

    public enAcpMotorSetting Setting3
    {
      get { return Calculation.Input.AcpMotorSetting[2]; }
      set { Calculation.Input.AcpMotorSetting[2] = value; }
    }

    public AcpInputField_MotorSetting(UILogicBase uilogic)
      : base(uilogic)
    {
      InputElement element;
      element = new InputElement(64, InputElementType.LabelComboBoxComboBox, true, 
        new InputLabel(Calculation.Options.Lang, "ACP_Motor_Setting", true, true),
        new InputComboBox(Calculation.Options.Lang,  Setting1, true),
        new InputComboBox(Calculation.Options.Lang,  Setting2, true),
        new InputComboBox(Calculation.Options.Lang,  Setting3, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      bool a = LocalUpdateCompr(reset, 0);
      bool b = LocalUpdateCompr(reset, 1);
      bool c = LocalUpdateCompr(reset, 2);

      MyElement.IsVisible = a | b | c;
      MyElement.ShowFields(new bool[] { true, a, b, c });
    }

    /// <summary>
    /// compr is 0-based and maps to field compr + 1. On an error the box is filled with no items,
    /// but result.Visible is still returned.
    /// </summary>
    public bool LocalUpdateCompr(UIResetMode reset, int compr)
    {
      GetGenericListResult<enAcpMotorSetting> result = Calculation.GetAcpMotorSettings(reset == UIResetMode.Reset, compr);

      List<ComboBoxElement> itemlist = new List<ComboBoxElement>();
      if (result.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        foreach (GetGenericListResult<enAcpMotorSetting>.ListItem item in result.Data)
        {
          itemlist.Add(new ComboBoxElement(Calculation.Options, item.text, item.localize, item.value));
        }
      }
      else
      {
        GlobalOptions.WriteLog(new string[] { "Update_Method", "Error in GetAcpMotorSettings()", result.ErrorText, Calculation.Input.ModulID.ToString()});
      }

      (MyElement.Fields[compr + 1] as InputComboBox).UpdateComboBox(itemlist.ToArray(), result.NewItemIndex);
      return result.Visible;
    }

    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      // This stays false unless one of the three settings really changes, so unchanged picks and
      // other field indices end with no further calls.
      bool requestFrequencyUpdate = false;
      if (e.fieldIndex == 1)
      {
        enAcpMotorSetting fieldValue = (enAcpMotorSetting)e.value;
        if (fieldValue != Setting1)
        {
          Setting1 = fieldValue;
          LocalUpdate(UIResetMode.Normal);
          requestFrequencyUpdate = true;
        }
      }
      else if (e.fieldIndex == 2)
      {
        enAcpMotorSetting fieldValue = (enAcpMotorSetting)e.value;
        if (fieldValue != Setting2)
        {
          Setting2 = fieldValue;
          LocalUpdate(UIResetMode.Normal);
          requestFrequencyUpdate = true;
        }
      }
      else if (e.fieldIndex == 3)
      {
        enAcpMotorSetting fieldValue = (enAcpMotorSetting)e.value;
        if (fieldValue != Setting3)
        {
          Setting3 = fieldValue;
          LocalUpdate(UIResetMode.Normal);
          requestFrequencyUpdate = true;
        }
      }
      if (requestFrequencyUpdate)
      {
        // fieldIndex - 1 turns field 1 to 3 into compressor 0 to 2; for example, field 3 refers to
        // compressor 2. This call runs after LocalUpdate has stored and redrawn the new setting.
        Calculation.GetAcpCompressorFrequency(true, e.fieldIndex - 1);
        base.LocalChangeEvent(sender, e);
      }
    }
  }
}
