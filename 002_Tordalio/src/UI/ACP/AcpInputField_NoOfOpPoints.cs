/*
 * Chooses how many operating points there are, and serves two separate counts. Built with tc true,
 * it reads and writes AcpOpPointCountTC under the condensing-points caption; otherwise it reads
 * and writes AcpOpPointCountT0. LocalUpdate passes the same switch to
 * Calculation.GetAcpOpPointCount. AcpInputField_OpPoint rows with the same switch compare their
 * index against this count to decide whether they show.
 */
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
  public class AcpinputField_NoOfOpPoints : UiInputField
  {
    /// <summary>
    /// Set once in the constructor and never changed, so one instance always edits the same count.
    /// </summary>
    private bool _SelTC;


    public int OpPointCount
    {
      get { return _SelTC ? Calculation.Input.AcpOpPointCountTC: Calculation.Input.AcpOpPointCountT0; }
      set
      {
        if (_SelTC)
          Calculation.Input.AcpOpPointCountTC = value;
        else
          Calculation.Input.AcpOpPointCountT0 = value;
      }
    }

    public AcpinputField_NoOfOpPoints(UILogicBase uilogic, bool tc) : base(uilogic)
    {
      _SelTC = tc;
      InputElement element;
      // The combo box is seeded with 1, not the stored count; LocalUpdate then selects
      // result.NewItemIndex.
      element = new InputElement(67, InputElementType.LabelComboBox, true,
        new InputLabel(Calculation.Options.Lang, tc ? "ACP_Num_Condensing_Points" : "ACP_Num_Operating_Points", true, true),
        new InputComboBox(Calculation.Options.Lang, 1, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      GetGenericListResult<int> result = Calculation.GetAcpOpPointCount(reset == UIResetMode.Reset, _SelTC);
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
        GlobalOptions.WriteLog(new string[] { "Update_Method", "Error in GetAcpOpPointCount()", result.ErrorText, Calculation.Input.ModulID.ToString()});
      }

      (MyElement.Fields[1] as InputComboBox).UpdateComboBox(itemlist.ToArray(), result.NewItemIndex);
    }


    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        int fieldValue = (int)e.value;
        // The comparison and the write both go through OpPointCount, so they act on the count
        // chosen by _SelTC.
        if (fieldValue != OpPointCount)
        {
          OpPointCount = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
