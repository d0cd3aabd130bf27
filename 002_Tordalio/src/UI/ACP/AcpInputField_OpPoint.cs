/*
 * Edits one operating-point temperature at index mOpPointIndex, either a condensing value (TC) or
 * a T0 value, through the matching Get/Set pair on Calculation.Input. The caption is a localized
 * token followed by a letter for TC or a 1-based number for T0. LocalUpdate takes limits, value,
 * text and unit from Calculation.GetAcpOpPoint. It shows the row only while the index is below the
 * count picked in AcpinputField_NoOfOpPoints for the same kind.
 */
using System;

namespace Tordalio.UI.ACP
{
  public class AcpInputField_OpPoint : UiInputField
  {
    private int mOpPointIndex;
    /// <summary>
    /// mSelTC and mOpPointIndex are fixed at construction and choose which stored temperature this
    /// row edits.
    /// </summary>
    private bool mSelTC;


    public double OpPoint
    {
      get { return mSelTC ? Calculation.Input.GetAcpTC(mOpPointIndex) : Calculation.Input.GetAcpT0(mOpPointIndex); }
      set { if (mSelTC) Calculation.Input.SetAcpTC(mOpPointIndex, value); else Calculation.Input.SetAcpT0(mOpPointIndex, value); }
    }

    public AcpInputField_OpPoint( UILogicBase uilogic, int opPointIndex, bool tc)
      : base(uilogic)
    {
      mSelTC = tc;

      mOpPointIndex = opPointIndex;

      string caption;
      // Index 0 gives "A" for TC and "1" for T0; index 2 gives "C" and "3".
      if (tc)
        caption = String.Format("{0} {1}", DataBase.Token("ACP_Sel_Condensing", Calculation.User.Options.Lang, null), (char)('A' + opPointIndex));
      else
        caption = String.Format("{0} {1}", DataBase.Token("ACP_Sel_SetPoint", Calculation.User.Options.Lang, null), opPointIndex + 1);

      string addret = tc ? "tc[°C]" : "t0[°C]";
      InputElement element;
      // The element id is 500 plus the index; for example, index 3 gives 503. The fourth field is
      // null.
      element = new InputElement(500 + opPointIndex, InputElementType.LabelEditLabel, true,
        new InputLabel(Calculation.Options.Lang, caption, false, true),
        new InputNumber(Calculation.Options.Lang,  0, false, -100, 200),
        new InputLabel(Calculation.Options.Lang,  addret, false, true),
        null);
      SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      EditResult result = Calculation.GetAcpOpPoint(reset == UIResetMode.Reset, mOpPointIndex, mSelTC);

      // The unit label is rebuilt with the calculation's unit, for example "t0[" + unit + "]".
      string addret = mSelTC ? "tc[" + result.Unit + "]" : "t0[" + result.Unit + "]";
      (MyElement.Fields[2] as InputLabel).UpdateText(addret, false);

      InputNumber element = (MyElement.Fields[1] as InputNumber);
      element.Minimum = result.Min;
      element.Maximum = result.Max;
      element.Value = result.Value;
      element.AutoText = result.Text;

      // With a count of 2, indices 0 and 1 show and index 2 hides.
      MyElement.IsVisible =  mOpPointIndex < (mSelTC ? Calculation.Input.AcpOpPointCountTC : Calculation.Input.AcpOpPointCountT0);
      // The array has four entries to cover the null fourth field. The number field takes its
      // enabled state from result.Enabled.
      MyElement.EnableFields(new bool[] { true, result.Enabled, true, result.Enabled });

    }
    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        double fieldValue = (double)e.value;
        // The doubles are compared exactly; only a different value is written through OpPoint and
        // forwarded.
        if (fieldValue != OpPoint)
        {
          OpPoint = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
