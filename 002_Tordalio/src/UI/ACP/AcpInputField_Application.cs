/*
 * Lets the user pick the application from a combo box whose entries come from the calculation. The
 * choice is stored in the calculation input and reported to the UI logic only when it differs from
 * the stored value.
 */
using System.Collections.Generic;

namespace Tordalio.UI.ACP
{
    public class AcpInputField_Application : UiInputField
    {
        public enAcpApplication Application
        {
            get { return Calculation.Input.AcpApplication; }
            set { Calculation.Input.AcpApplication = value; }
        }

        public AcpInputField_Application(UILogicBase uilogic) : base(uilogic)
        {
            InputElement inpEl = new InputElement(64, InputElementType.LabelComboBox, true, new InputField[]{
                new InputLabel(Calculation.Options.Lang, "ACP_Application", true, true),
                new InputComboBox(Calculation.Options.Lang, Application, true) });
            SetInputElement(inpEl);
        }

        public override void LocalUpdate(UIResetMode reset)
        {
            // In reset mode the calculation is asked for its reset list. The combo box is rebuilt
            // from scratch on every update.
            GetGenericListResult<enAcpApplication> result = Calculation.GetAcpApplications(reset == UIResetMode.Reset);
            var cbList = new List<ComboBoxElement>();
            if (result.ErrorCode == 0)
            {
                foreach (var dta in result.Data)
                {
                    cbList.Add(new ComboBoxElement(Calculation.Options, dta.text, dta.localize, dta.value));
                }
            }
            else
            {
                // On error the failure is logged and the combo box receives an empty list, still
                // together with the returned item index.
                GlobalOptions.WriteLog("Update_Method", "Error in GetAcpApplications()", result.ErrorText, Calculation.Input.ModulID.ToString());
            }
            ((InputComboBox)MyElement.Fields[1]).UpdateComboBox(cbList.ToArray(), result.NewItemIndex);
        }

        protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
        {
            // Field 0 is the label, so only the combo box at index 1 carries a selection.
            if (e.fieldIndex == 1)
            {
                enAcpApplication app = (enAcpApplication)e.value;
                // Reselecting the current application neither stores a value nor notifies the UI
                // logic.
                if (app != Application)
                {
                    Application = app;
                    base.LocalChangeEvent(sender, e);
                }
            }
        }
    }
}
