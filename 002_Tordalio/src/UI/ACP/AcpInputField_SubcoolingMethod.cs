/*
 * Shows the pack's subcooling method as a labelled combo box backed by
 * Calculation.Input.AcpSubcoolingMethod. LocalUpdate fills it from
 * Calculation.GetAcpSubcoolingMethod, and each item carries its text, a localize flag and its
 * enSubcMethod value. LocalChangeEvent writes a newly chosen method back to the input before
 * handing the event to the base class.
 */
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
  /// <summary>
  /// Subcooling method of the pack, stored in AcpSubcoolingMethod.
  /// </summary>
  internal class AcpInputField_SubcoolingMethod : UiInputField
  {
    public enSubcMethod SubcoolingMethod
    {
      get { return Calculation.Input.AcpSubcoolingMethod; }
      set { Calculation.Input.AcpSubcoolingMethod = value; }
    }

    public AcpInputField_SubcoolingMethod(UILogicBase uilogic)
      : base(uilogic)
    {
      InputElement element;
      // Field 0 is the label and field 1 the combo box, so updates and change events address index
      // 1.
      element = new InputElement((int)UILogicBase.InputID.SubcoolMethod, InputElementType.LabelComboBox, true,
        new InputLabel(Calculation.Options.Lang, "GLOB_SubcMethod", true, true),
        new InputComboBox(Calculation.Options.Lang, SubcoolingMethod, true));
      this.SetInputElement(element);
    }

    public override void LocalUpdate(UIResetMode reset)
    {
      // A true flag, given only for UIResetMode.Reset, asks the calculation for the list under
      // reset.
      GetGenericListResult<enSubcMethod> result = Calculation.GetAcpSubcoolingMethod(reset == UIResetMode.Reset);
      List<ComboBoxElement> itemlist = new List<ComboBoxElement>();
      // If the method list fails, the error is logged and the combo box is updated with no items
      // and the result's NewItemIndex.
      if (result.ErrorCode == (int)etResultErrorCodes.rSuccess)
      {
        foreach (GetGenericListResult<enSubcMethod>.ListItem item in result.Data)
        {
          itemlist.Add(new ComboBoxElement(Calculation.Options, item.text, item.localize, item.value));
        }
      }
      else
      {
        GlobalOptions.WriteLog(new string[] { "Update_Method", "Error in GetAcpSubcoolingMethod()", result.ErrorText, Calculation.Input.ModulID.ToString() });
      }
      (MyElement.Fields[1] as InputComboBox).UpdateComboBox(itemlist.ToArray(), result.NewItemIndex);
    }

    protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
    {
      if (e.fieldIndex == 1)
      {
        enSubcMethod fieldValue = (enSubcMethod)e.value;
        // Reselecting the stored method leaves the input untouched and raises no base change
        // event.
        if (fieldValue != SubcoolingMethod)
        {
          SubcoolingMethod = fieldValue;
          base.LocalChangeEvent(sender, e);
        }
      }
    }
  }
}
