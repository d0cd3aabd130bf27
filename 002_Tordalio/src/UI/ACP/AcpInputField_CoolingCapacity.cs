/*
 * Edits the required capacity as a number with a unit label, bound to Calculation.Input.Capacity.
 * LocalUpdate copies limits, auto text, value and unit from Calculation.GetCapacityEdit. If that
 * call reports an error, nothing on screen changes and nothing is logged. A change is accepted
 * only when CompareHelper.IsEqual finds the new value different from the stored one.
 */
using BelraNex;

namespace Tordalio.UI.ACP
{
  public class AcpInputField_CoolingCapacity : UiInputField
  {
    public double CoolingCapacity
    {
      get { return Calculation.Input.Capacity; }
      set { Calculation.Input.Capacity = value; }
    }

    public AcpInputField_CoolingCapacity(UILogicBase uilogic)
      : base( uilogic)
    {
      InputElement element;
      // Flags_PreselCapa is passed to the number field when it is built. The unit label starts
      // empty until LocalUpdate fills it.
      element = new InputElement(6, InputElementType.LabelEditLabel, true,
        new InputLabel(Calculation.Options.Lang, "ACP_Q_Demand", true, true),
        new InputNumber(Calculation.Options.Lang,  Calculation.Input.Capacity,  Calculation.Input.Flags_PreselCapa, 0),
        new InputLabel(Calculation.Options.Lang,  "", false, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      EditResult result = Calculation.GetCapacityEdit(reset == UIResetMode.Reset);
      if (result.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        InputNumber element = MyElement.Fields[1] as InputNumber;
        element.Minimum = result.Min;
        element.Maximum = result.Max;
        element.AutoText = result.Text;
        MyElement.SetField(1, result.Value);
        MyElement.SetField(2, result.Unit);
        // Only the number field takes its enabled state from the result. The label and the unit
        // stay enabled.
        MyElement.EnableFields(new bool[] { true, result.Enabled, true });
      }
    }

    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        double fieldValue = (double)e.value;
        // IsEqual is used here instead of plain != on the doubles.
        if (CompareHelper.IsEqual(fieldValue, CoolingCapacity) == false)
        {
          CoolingCapacity = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
