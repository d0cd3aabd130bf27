/*
 * Edits the coolant inlet temperature of the oil cooler, bound to
 * Calculation.Input.AcpOilCoolerCoolantInletTemp. LocalUpdate copies limits, auto text, value and
 * unit from Calculation.GetAcpCoolantInletTemp, and changes nothing if that call reports an error.
 * A typed value is stored and forwarded only when it differs exactly from the stored one.
 */
using BelraNex;

namespace Tordalio.UI.ACP
{
  internal class AcpInputField_OilCoolerCoolantInletTemp : UiInputField
  {

    public double Temp
    {
      get { return Calculation.Input.AcpOilCoolerCoolantInletTemp; }
      set { Calculation.Input.AcpOilCoolerCoolantInletTemp = value; }
    }

    public AcpInputField_OilCoolerCoolantInletTemp(UILogicBase uilogic)
      : base( uilogic)
    {
      InputElement element;
      // The unit label starts as °C and is replaced by result.Unit on each successful update.
      element = new InputElement(50, InputElementType.LabelEditLabel, true,
        new InputLabel(Calculation.Options.Lang, "ACP_Oil_Cooler_Coolant_In", true, true),
        new InputNumber(Calculation.Options.Lang, Temp, true, 0),
        new InputLabel(Calculation.Options.Lang,  "°C", false, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      EditResult result = Calculation.GetAcpCoolantInletTemp(reset == UIResetMode.Reset);
      if (result.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        InputNumber element = MyElement.Fields[1] as InputNumber;
        element.Minimum = result.Min;
        element.Maximum = result.Max;
        element.AutoText = result.Text;
        MyElement.SetField(1, result.Value);
        MyElement.SetField(2, result.Unit);
        // Only the number field's enabled state follows the result.
        MyElement.EnableFields(new bool[] { true, result.Enabled, true });
      }
    }

    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        double fieldValue = (double)e.value;
        if (fieldValue != Temp)
        {
          Temp = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
