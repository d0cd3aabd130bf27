/*
 * Lets the user pick the compressor count from a combo box and writes the choice into
 * Calculation.Input.AcpCompressorCount. LocalUpdate asks Calculation.GetAcpCompressorCount for the
 * options and the index to select, and LocalChangeEvent stores a new pick before passing the event
 * to the base class.
 */
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
  public class AcpInputField_CompressorCount : UiInputField
  {
    /// <summary>
    /// Reads and writes the calculation input directly, so this field keeps no value of its own.
    /// </summary>
    public int CompressorCount
    {
      get { return Calculation.Input.AcpCompressorCount; }
      set { Calculation.Input.AcpCompressorCount = value; }
    }

    public AcpInputField_CompressorCount( UILogicBase uilogic)
      : base( uilogic)
    {
      InputElement element;
      // Field 0 is the label and field 1 is the combo box, which is why the other methods address
      // Fields[1] and fieldIndex 1.
      element = new InputElement(62, InputElementType.LabelComboBox, true,
        new InputLabel(Calculation.Options.Lang, "ACP_Num_Compressors", true, true),
        new InputComboBox(Calculation.Options.Lang,  CompressorCount, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      GetGenericListResult<int> result = Calculation.GetAcpCompressorCount(reset == UIResetMode.Reset);
      List<ComboBoxElement> itemlist = new List<ComboBoxElement>();
      if (result.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        foreach (GetGenericListResult<int>.ListItem item in result.Data)
        {
          itemlist.Add(new ComboBoxElement(Calculation.Options, item.text, item.localize, item.value));
        }
      }
      else
      {
        // On failure itemlist stays empty, so the combo box below is refilled with no items but
        // still gets result.NewItemIndex.
        GlobalOptions.WriteLog(new string[] { "Update_Method", "Error in GetAcpApplications()", result.ErrorText, Calculation.Input.ModulID.ToString()});
      }

      (MyElement.Fields[1] as InputComboBox).UpdateComboBox(itemlist.ToArray(), result.NewItemIndex);
    }


    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        int fieldValue = (int)e.value;
        // Picking the value already stored does nothing, so base.LocalChangeEvent runs only on a
        // real change.
        if (fieldValue != CompressorCount)
        {
          CompressorCount = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
