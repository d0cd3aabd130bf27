/*
 * Shows the automatic/manual preselection as two radio buttons and writes the choice back to the
 * calculation. Index 0 stands for automatic and index 1 for manual, so the two buttons always hold
 * opposite values.
 */
namespace Tordalio.UI.ACP
{
    public class AcpInputFied_AutoManuSwitch : UiInputField
    {
        public bool AutomaticMode
        {
            // Reads without reset; only LocalUpdate asks for the reset value.
            get { return Calculation.GetAcpPreselCapa(false); }
            set { Calculation.SetAcpPreselCapa(value); }
        }

        public AcpInputFied_AutoManuSwitch(UILogicBase uilogic) : base(uilogic)
        {
            InputElement inpEl = new InputElement(64, InputElementType.OneOfMultipleChoice, true, new InputField[]{
                new InputRadioButton(Calculation.Options.Lang, "ACP_Automatic_Mode", true, AutomaticMode, true),
                new InputRadioButton(Calculation.Options.Lang, "ACP_Manual_Mode", true, !AutomaticMode, true) });
            SetInputElement(inpEl);
        }

        public override void LocalUpdate(UIResetMode reset)
        {
            bool auto = Calculation.GetAcpPreselCapa(reset == UIResetMode.Reset);    
            MyElement.Fields[0].Value = auto; 
            MyElement.Fields[1].Value = !auto; 
        }

        protected override void LocalChangeEvent(object sender, InputChangeEventArgs e)
        {
            // Starts from the stored mode, so an event for any other field index changes nothing.
            // Example: with automatic on, selecting manual arrives as index 1 with true, which
            // gives false; that differs from the stored mode, so it is stored.
            bool value = AutomaticMode;
            if (e.fieldIndex == 0)
            {
                value = (bool)e.value;
            }
            else if (e.fieldIndex == 1)
            {
                value = !((bool)e.value);
            }
            if (value != AutomaticMode)
            {
                AutomaticMode = value;
                // Called directly rather than through Update, because the lock held by the change
                // handler would make Update skip the refresh.
                LocalUpdate(UIResetMode.Normal);
                base.LocalChangeEvent(sender, e);
            }
        }
    }
}
