/*
 * Labels the three compressor columns with a localized word followed by 1, 2 and 3, and hides the
 * third label depending on the compressor count and Flags_PreselCapa.
 */
namespace Tordalio.UI.ACP
{
  internal class AcpInputField_CompressorHeader : UiInputField
  {
    public AcpInputField_CompressorHeader(UILogicBase uilogic)
      : base(uilogic)
    {
      InputElement element;
      // There is no leading label, so the three header labels sit at fields 1 to 3.
      element = new InputElement(65, InputElementType.Label4, true,
        null,
        new InputLabel(Calculation.Options.Lang, "", false, true),
        new InputLabel(Calculation.Options.Lang, "", false, true),
        new InputLabel(Calculation.Options.Lang, "", false, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      string s = DataBase.Token("ACP_Compressor", Calculation.User.Options.Lang, "Verdichter");
      MyElement.SetField(1, s + " 1");
      MyElement.SetField(2, s + " 2");
      MyElement.SetField(3, s + " 3");

      // With Flags_PreselCapa set, the third column hides only at count 2. Without it, the column
      // shows only above 2: count 2 hides it and count 3 shows it.
      bool showCompr3 = (Calculation.Input.Flags_PreselCapa ?
        Calculation.Input.AcpCompressorCount != 2 : Calculation.Input.AcpCompressorCount > 2);

      MyElement.ShowFields(new bool[] { true, true, true, showCompr3 });
    }
  }
}
