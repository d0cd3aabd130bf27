/*
 * Edits one motor size per compressor in three combo boxes of double values bound to
 * Calculation.Input.AcpMotorSize slots 0 to 2. LocalUpdate fills each box from
 * Calculation.GetAcpMotorList, shows a column only when that result is Visible, and hides the row
 * if none is. Unlike the other list fields here, it reads result.Data without looking at ErrorCode
 * and logs nothing. A change stores the new size and forwards the event, without re-running
 * LocalUpdate first.
 */
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
  public class AcpInputField_MotorSize : UiInputField
  {
    public double Motor1
    {
      get { return Calculation.Input.AcpMotorSize[0]; }
      set { Calculation.Input.AcpMotorSize[0] = value; }
    }
    public double Motor2
    {
      get { return Calculation.Input.AcpMotorSize[1]; }
      set { Calculation.Input.AcpMotorSize[1] = value; }
    }

    public double Motor3
    {
      get { return Calculation.Input.AcpMotorSize[2]; }
      set { Calculation.Input.AcpMotorSize[2] = value; }
    }

    public AcpInputField_MotorSize(UILogicBase uilogic)
      : base(uilogic)
    {
      InputElement element;
      // Each combo box is seeded with the size currently stored for its compressor.
      element = new InputElement(64, InputElementType.LabelComboBoxComboBox, true,
        new InputLabel(Calculation.Options.Lang, "ACP_Motor_Size", true, true),
        new InputComboBox(Calculation.Options.Lang, Motor1, true),
        new InputComboBox(Calculation.Options.Lang, Motor2, true),
        new InputComboBox(Calculation.Options.Lang, Motor3, true));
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
    /// compr is 0-based and maps to field compr + 1. The returned Visible flag drives that column
    /// in LocalUpdate.
    /// </summary>
    public bool LocalUpdateCompr(UIResetMode reset, int compr)
    {
      List<ComboBoxElement> itemlist = new List<ComboBoxElement>();
      GetGenericListResult<double> result = Calculation.GetAcpMotorList(reset == UIResetMode.Reset, compr);

      foreach (GetGenericListResult<double>.ListItem item in result.Data)
        itemlist.Add(new ComboBoxElement(Calculation.Options, item.text, item.localize, item.value));

      (MyElement.Fields[compr + 1] as InputComboBox).UpdateComboBox(itemlist.ToArray(), result.NewItemIndex);
      return result.Visible;
    }

    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        double fieldValue = (double)e.value;
        // The doubles are compared exactly, so only a size that differs from the stored one is
        // written and forwarded.
        if (fieldValue != Motor1)
        {
          Motor1 = fieldValue;
          base.LocalChangeEvent(sender, e);
          return;
        }
      }
      else if (e.fieldIndex == 2)
      {
        double fieldValue = (double)e.value;
        if (fieldValue != Motor2)
        {
          Motor2 = fieldValue;
          base.LocalChangeEvent(sender, e);
          return;
        }
      }
      else if (e.fieldIndex == 3)
      {
        double fieldValue = (double)e.value;
        if (fieldValue != Motor3)
        {
          Motor3 = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
