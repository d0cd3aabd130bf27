/*
 * Shows one frequency number per compressor, with fields 1 to 3 bound to slots 0 to 2 of
 * Calculation.Input.AcpCompressorFrequency. LocalUpdate asks Calculation.GetAcpCompressorFrequency
 * for each compressor's limits, value, text, unit and enabled state. It then shows only the
 * columns that pass the visibility rule, and hides the whole row if none pass. A change stores the
 * new frequency and reruns LocalUpdate, so limits and visibility reflect it, before the event goes
 * to the base class.
 */
namespace Tordalio.UI.ACP
{
  public class AcpInputField_CompressorFrequency : UiInputField
  {
    public double Frequency1
    {
      get { return Calculation.Input.AcpCompressorFrequency[0]; }
      set { Calculation.Input.AcpCompressorFrequency[0] = value; }
    }
    public double Frequency2
    {
      get { return Calculation.Input.AcpCompressorFrequency[1]; }
      set { Calculation.Input.AcpCompressorFrequency[1] = value; }
    }
    public double Frequency3
    {
      get { return Calculation.Input.AcpCompressorFrequency[2]; }
      set { Calculation.Input.AcpCompressorFrequency[2] = value; }
    }

    public AcpInputField_CompressorFrequency(UILogicBase uilogic)
      : base( uilogic)
    {
      InputElement element;
      // The three numbers start at 0 and get their real values from the first LocalUpdate.
      element = new InputElement(66, InputElementType.LabelSliderSlider, true, 
        new InputLabel(Calculation.Options.Lang, "ACP_Compressor_Freq", true, true),
        new InputNumber(Calculation.Options.Lang,  0, true),
        new InputNumber(Calculation.Options.Lang,  0, true),
        new InputNumber(Calculation.Options.Lang,  0, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      bool a = LocalUpdateCompressor(reset, 0);
      bool b = LocalUpdateCompressor(reset, 1);
      bool c = LocalUpdateCompressor(reset, 2);

      // The row stays visible if any compressor column shows. For example, a = true and b = c =
      // false shows the row with only field 1.
      MyElement.IsVisible = a | b | c;
      // The first entry keeps the label shown whenever the row is visible.
      MyElement.ShowFields(new bool[] { true, a, b, c });
    }

    /// <summary>
    /// compr is 0-based and maps to field compr + 1. The return value tells LocalUpdate whether
    /// that column is shown.
    /// </summary>
    private bool LocalUpdateCompressor(UIResetMode reset, int compr)
    {
      EditResult result = Calculation.GetAcpCompressorFrequency(reset == UIResetMode.Reset, compr);
      InputNumber element = MyElement.Fields[compr+1] as InputNumber;
      element.SetLimits(result.Min, result.Max);
      element.Value = result.Value;
      element.AutoText = result.Text;
      element.Unit = result.Unit;
      // When Flags_PreselCapa is false, Enabled also decides visibility. When it is set,
      // compressors 0 and 1 always show and compressor 2 shows unless the count is 2. For example,
      // count 3 shows all three columns.
      element.Enabled = result.Enabled;

      // Show fields if not PreSelCapa or 1 Compr eines wird nicht angezeigt weil nur 2 compr.
      return Calculation.Input.Flags_PreselCapa == false ? element.Enabled : compr < 2 || Calculation.Input.AcpCompressorCount != 2;
    }
    /// <summary>
    /// Each branch writes only when the typed value differs. It then refreshes all three columns
    /// and returns, so an unchanged value or another field index raises no event.
    /// </summary>
    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        double fieldValue = (double)e.value;
        if (fieldValue != Frequency1)
        {
          Frequency1 = fieldValue;
          LocalUpdate(UIResetMode.Normal);
          base.LocalChangeEvent(sender, e);
          return;
        }
      }
      else if (e.fieldIndex == 2)
      {
        double fieldValue = (double)e.value;
        if (fieldValue != Frequency2)
        {
          Frequency2 = fieldValue;
          LocalUpdate(UIResetMode.Normal);
          base.LocalChangeEvent(sender, e);
          return;
        }
      }
      else if (e.fieldIndex == 3)
      {
        double fieldValue = (double)e.value;
        if (fieldValue != Frequency3)
        {
          Frequency3 = fieldValue;
          LocalUpdate(UIResetMode.Normal);
          base.LocalChangeEvent(sender, e);
          return;
        }
      }
    }
  }
}
