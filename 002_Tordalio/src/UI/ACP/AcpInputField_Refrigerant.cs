/*
 * Shows the pack's refrigerant as a labelled combo box whose value lives in
 * Calculation.Input.Refrigerant. LocalUpdate rebuilds the items from
 * Calculation.GetRefrigerantsList. LocalChangeEvent writes a different selection back to the input
 * and then forwards the event to the base class.
 */
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
  /// <summary>
  /// Refrigerant selection of the pack, from the refrigerant list of the calculation.
  /// </summary>
  internal class AcpInputField_Refrigerant : UiInputField
  {
    public enRef Refrigerant
    {
      get { return Calculation.Input.Refrigerant; }
      set { Calculation.Input.Refrigerant = value; }
    }

    public AcpInputField_Refrigerant(UILogicBase uilogic)
      : base(uilogic)
    {
      InputElement element;
      // The label comes first and the combo box second, which is why both LocalUpdate and
      // LocalChangeEvent use field index 1.
      element = new InputElement((int)UILogicBase.InputID.Refrigerant, InputElementType.LabelComboBox, true,
        new InputLabel(Calculation.Options.Lang, "GLOB_Refrigerant", true, true),
        new InputComboBox(Calculation.Options.Lang, Refrigerant, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      GetRefrigerantsListResult result = Calculation.GetRefrigerantsList(reset == UIResetMode.Reset);
      List<ComboBoxElement> itemlist = new List<ComboBoxElement>();
      // On a failed list call the error is logged with the module ID, and the combo box is still
      // refreshed, with no items and the returned NewItemIndex.
      if (result.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        foreach (GetRefrigerantsListResult.refdata item in result.Data)
        {
          itemlist.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.type));
        }
      }
      else
      {
        GlobalOptions.WriteLog(new string[] { "Update_Method", "Error in GetRefrigerantsList()", result.ErrorText, Calculation.Input.ModulID.ToString() });
      }
      (MyElement.Fields[1] as InputComboBox).UpdateComboBox(itemlist.ToArray(), result.NewItemIndex);
    }

    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        enRef fieldValue = (enRef)e.value;
        // Selecting the refrigerant already stored neither changes the input nor reaches the base
        // handler.
        if (fieldValue != Refrigerant)
        {
          Refrigerant = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
