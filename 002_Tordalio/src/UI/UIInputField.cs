/*
 * Base for input fields that each wrap one InputElement. A derived class builds the element and
 * passes it to SetInputElement, refreshes it in LocalUpdate and reacts to user edits in
 * LocalChangeEvent. Update and the element's change event share one lock flag, so while either
 * runs, the other is skipped. This keeps values set during a refresh from coming back as user
 * edits.
 */
namespace Tordalio.UI
{
    public class UiInputField
    {
        public UILogicBase UILogic { get; protected set; }
        public CalculationBase Calculation { get { return UILogic.Calculation; } }
        public InputElement MyElement { get; protected set; }

        /// <summary>
        /// True while LocalUpdate or LocalChangeEvent runs; the finally blocks clear it even when
        /// those throw.
        /// </summary>
        bool mLockUpdates;

        public UiInputField(UILogicBase uilogic)
        {
            UILogic = uilogic;
        }
        
        public void Update(UIResetMode reset)
        {
            if (!mLockUpdates)
            {
                mLockUpdates = true;
                try
                {
                    LocalUpdate(reset);
                }
                finally
                {
                    mLockUpdates = false;
                }
            }
        }

        public virtual void LocalUpdate(UIResetMode reset)
        {
        }

        private void ChangeEvent(object sender, InputChangeEventArgs e)
        {
            if (!mLockUpdates)
            {
                mLockUpdates = true;
                try
                {
                    LocalChangeEvent(sender, e);
                }
                finally
                {
                    mLockUpdates = false;
                }
            }
        }

        protected virtual void LocalChangeEvent(object sender, InputChangeEventArgs e)
        {
            // Overrides call this only after storing a changed value; it hands the element id to
            // the UI logic.
            UILogic.UiInputFieldChanged(MyElement.ElementId);
        }

        protected void SetInputElement(InputElement inpEl)
        {
            MyElement = inpEl;
            if (inpEl != null)
            {
                // This subscription routes user edits into ChangeEvent; a null element gets no
                // handler.
                inpEl.ChangeEvent += ChangeEvent;
            }
        }
    }
}
