using BelraNex;
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
  /// <summary>
  /// Edits either the outlet temperature or the volume flow of the oil cooler coolant in one row.
  /// Field 0 is a combo box that picks which one (Calculation.Input.AcpOilCoolerCoolantFlag), field
  /// 1 is the number, and field 2 is its unit. LocalUpdate first refills the combo box from
  /// Calculation.AcpGetOilCoolerCoolantFlag. It then fetches the number's limits, value, text and
  /// unit with a second call, Calculation.AcpGetOilCoolerCoolantFlagValue. Changing the flag reruns
  /// LocalUpdate before forwarding, so the number is refetched for the new choice.
  /// </summary>
  internal class AcpInputField_OilCoolerCoolantOutTempOrVol : UiInputField
  {

    public enAcpOilCoolerFlag Flag
    {
      get { return Calculation.Input.AcpOilCoolerCoolantFlag; }
      set { Calculation.Input.AcpOilCoolerCoolantFlag = value; }
    }
    public double Temp
    {
      get { return Calculation.Input.AcpOilCoolerCoolantOutletTemp; }
      set { Calculation.Input.AcpOilCoolerCoolantOutletTemp = value; }
    }
    public double Volume
    {
      get { return Calculation.Input.AcpOilCoolerCoolantVolumeFlow; }
      set { Calculation.Input.AcpOilCoolerCoolantVolumeFlow = value; }
    }

    public AcpInputField_OilCoolerCoolantOutTempOrVol(UILogicBase uilogic)
      : base( uilogic)
    {
      InputElement element;
      // There is no label, so the combo box is field 0. The number starts with the outlet
      // temperature and °C until LocalUpdate runs.
      element = new InputElement(50, InputElementType.ComboBoxEditLabel, true,
        new InputComboBox(Calculation.Options.Lang, "", true),
        new InputNumber(Calculation.Options.Lang, Temp, true, 0),
        new InputLabel(Calculation.Options.Lang,  "°C", false, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      GetGenericListResult<enAcpOilCoolerFlag> result = Calculation.AcpGetOilCoolerCoolantFlag(reset == UIResetMode.Reset);
      List<ComboBoxElement> itemlist = new List<ComboBoxElement>();
      if (result.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        foreach (GetGenericListResult<enAcpOilCoolerFlag>.ListItem item in result.Data)
        {
          itemlist.Add(new ComboBoxElement(Calculation.Options, item.text, item.localize, item.value));
        }
      }
      else
      {
        GlobalOptions.WriteLog(new string[] { "Update_Method", "Error in AcpGetOilCoolerCoolantFlag()", result.ErrorText, Calculation.Input.ModulID.ToString()});
      }

      (MyElement.Fields[0] as InputComboBox).UpdateComboBox(itemlist.ToArray(), result.NewItemIndex);

      EditResult value = Calculation.AcpGetOilCoolerCoolantFlagValue(reset == UIResetMode.Reset);
      // If this call fails, the combo box is already updated but the number keeps its previous
      // limits, value and unit.
      if (value.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        InputNumber element = MyElement.Fields[1] as InputNumber;
        element.Minimum = value.Min;
        element.Maximum = value.Max;
        element.AutoText = value.Text;
        MyElement.SetField(1, value.Value);
        MyElement.SetField(2, value.Unit);
        MyElement.EnableFields(new bool[] { true, value.Enabled, true });
      }
    }

    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      // A changed flag returns early. An unchanged flag falls through to the check below, which
      // fails for field 0, so nothing happens.
      if (e.fieldIndex == 0)
      {
        enAcpOilCoolerFlag fieldValue = (enAcpOilCoolerFlag)e.value;
        if (fieldValue != Flag)
        {
          Flag = fieldValue;
          LocalUpdate(UIResetMode.Normal);
          base.LocalChangeEvent(sender, e);
          return;
        }
      }
      if (e.fieldIndex == 1)
      {
        double fieldValue = (double)e.value;
        // The OutletTemp flag writes to the outlet temperature; every other flag value writes to
        // the volume flow.
        if (Flag == enAcpOilCoolerFlag.OutletTemp)
        {
          if (fieldValue != Temp)
          {
            Temp = fieldValue;
            base.LocalChangeEvent(sender, e);
            return;
          }
        }
        else
        {
          if (fieldValue != Volume)
          {
            Volume = fieldValue;
            base.LocalChangeEvent(sender, e);
            return;
          }
        }
      }
    }
  }
}
