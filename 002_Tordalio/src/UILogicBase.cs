/*
 * Maps a CalculationInput onto a list of InputElement rows for an input form and keeps both sides
 * in step. AddInput_* methods build a row, hook up its change handler, add it to inputElements and
 * fill it through the matching Update_* method. Update_* methods also run from code to refresh
 * lists, visibility and reset values. User edits arrive in ChangeEvent_* handlers, which write
 * InputData inside a BeginDataUpdate/EndDataUpdate pair and then call virtual ChainUpdate_* hooks
 * that derived classes override to refresh dependent rows. Nested pairs share one counter, so only
 * the outermost pair snapshots the inputs, raises the begin and change events and decides whether
 * accessory settings are reset.
 */
using ElementId = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Tordalio
{
    public partial class UILogicBase : IDisposable
    {
        /// <summary>
        /// Element id bases of the circuit and compressor rows; circuit and slot are added as
        /// circle * 100 + slot.
        /// </summary>
        public const int ElementCircle = (int)InputID.CircleComprList1;
        public const int ElementCompr = (int)InputID.CircleComprList2;
        public const int ElementComprtype = (int)InputID.CircleComprList3;

        /// <summary>
        /// Set once in the constructor, which already reads calc.Options and calc.Input, so a null
        /// calculation fails at construction; every InputData access goes through it.
        /// </summary>
        private CalculationBase              calc;
        /// <summary>
        /// Rows in the order they were added. FindElement, ShowElement and EnableFields search it
        /// front to back and stop at the first matching id, so with duplicate ids only the earliest
        /// row is reached.
        /// </summary>
        private List<InputElement>           inputElements = new List<InputElement>();

        /// <summary>
        /// Parser for free text entered as a start value; SetStartCapValue validates text against
        /// it before copying the number into InputData.TempCond.
        /// </summary>
        private InputNumber                  startCapValue;
        private bool                         suppressCompressorChangeEvent;
        public bool SuppressCompressorChangeEvent { get => suppressCompressorChangeEvent; set => suppressCompressorChangeEvent = value; }

        private int                          updateAllCounter; // Tracks calls to UpdateAll()
        private int                          updateCounter;    // Tracks calls to BeginDataUpdate()
        /// <summary>
        /// Set by any BeginDataUpdate(compChg: true) at any nesting depth and cleared by the
        /// outermost EndDataUpdate, which then raises CompressorTypeChanged instead of
        /// InputDataChanged.
        /// </summary>
        private bool                         updateCompChg;
        /// <summary>
        /// Same lifetime as updateCompChg; the outermost EndDataUpdate passes its value as
        /// limitSpChg with the change event it raises.
        /// </summary>
        private bool                         updateOpPntChg;

        // Refrigerant is used to detect if calculation data has changed so it will need to update output radiobuttons
        private enRef                        refrigerant;
        /// <summary>
        /// These snapshot fields are filled only when updateCounter becomes 1, and are compared
        /// with the live input when the counter drops back to zero.
        /// </summary>
        private enSeries                     series;
        private string                       comprType;
        private int                          numbOfCompr1;
        private int                          numbOfCompr2;
        private string                       lastCompressor = "";

        /// <summary>
        /// Signature of the per-compressor selection in ModePAR, built as one "Ctext,Ctype;" entry
        /// per compressor, circuit 1 before circuit 2; it stays empty when ModePAR is off.
        /// </summary>
        private StringBuilder                selPerCompr     = new StringBuilder();

        // CondTemp and liquidTemp is used to detected if the current point was calculated
        private double                       tempCond;
        private double                       tempLiqu;
        /// <summary>
        /// Compared only for the fcComprTest and fcMotorEfficiency modules; motorRpm is compared
        /// only for fcMotorEfficiency.
        /// </summary>
        private double                       comprRpm;
        private float                        motorRpm;

        // Reset should be specified for user triggered or direct changes. A normal reset should only occur
        // if there is a single update field change triggered by the user.
        private T GetResetValue<T>(UIResetMode reset, T newValue, T oldValue)
        {
            // Example: Update_HeatingFluidName with UIResetMode.Reset gets String.Empty, while any
            // other mode keeps the current InputData.HeatingFluidName.
            T value;
            if (reset == UIResetMode.Reset)
                value = newValue;
            else
                value = oldValue;
            return value;
        }

        private bool CanFindElement(ref InputElement el, InputID elementId)
        {
            return CanFindElement(ref el, (int)elementId);
        }

        private bool CanFindElement(ref InputElement el, int elementId)
        {
            // A row passed in by the caller is used as is and no lookup is made. Only a null
            // reference is filled from inputElements, and false means no row with that id exists,
            // so callers return without changing anything.
            if (el == null)
            {
                el = FindElement(elementId);
                if (el == null)
                    return false;
            }
            return true;
        }

        public UILogicBase(CalculationBase calc)
        {
            this.calc = calc;
            // Seeded with the current InputData.TempCond and no bounds, so SetStartCapValue
            // accepts any number the InputNumber parser validates.
            startCapValue = new InputNumber(calc.Options.Lang, InputData.TempCond, true, double.NegativeInfinity, double.PositiveInfinity);
        }

        public CalculationBase Calculation
        {
            get { return calc; }
        }

        public CalculationInput InputData
        {
            get { return calc.Input; }
        }

        // Use this to update all edit boxes - saves rewriting code so often
        protected void UpdateEditField(EditResult result, InputElement el, int valueIndex, int unitIndex = -1)
        {
            // On success, the field at valueIndex, which must be an InputNumber, takes limits,
            // auto text, value and unit from the result, and a unitIndex of 0 or more also writes
            // the unit into that separate field. On a nonzero error code the row is left as it is
            // and only the result is marked disabled.
            if (result.ErrorCode == 0)
            {
                InputNumber inputNum = el.Fields[valueIndex] as InputNumber;
                inputNum.Minimum        = result.Min;
                inputNum.Maximum        = result.Max;
                inputNum.AutoText       = result.Text;
                inputNum.Value          = result.Value;
                inputNum.Unit           = result.Unit;
                if (unitIndex >= 0)
                    el.SetField(unitIndex, result.Unit);
            }
            else
            {
                result.Enabled = false;
            }
        }

        public bool SetStartCapValue(String text)
        {
            bool bOk = false;
            // Invalid text returns false and leaves both startCapValue and InputData.TempCond
            // unchanged. Valid text is stored as text and read back as a double before it is
            // written to the input.
            if (startCapValue.Validate(text))
            {
                startCapValue.Value = text;
                double value = (double)startCapValue.Value;
                InputData.TempCond = value;
                bOk = true;
            }
            return bOk;
        }

        public List<InputElement> InputElements
        {
            get { return inputElements; }
        }

        public List<InputElement> GetVisibleInputElements()
        {
            // Group boxes are returned even when hidden, so a consumer always gets the section
            // headers; every other row must have IsVisible set.
            return inputElements.Where(x => x.IsVisible || x.Type == InputElementType.GroupBox).ToList();
        }

        public virtual string LimitDiagramLegendX
        {
            get
            {
                // Requires the LimitDiagramSetpointX row to exist, since FindElement returns null
                // otherwise. The legend is field 0 followed by field 2 in brackets; for example,
                // fields "Temp" and "K" give "Temp [K]".
                InputElement el = FindElement((int)ElementId.LimitDiagramSetpointX);
                String text0 = el.Fields[0].ToString();
                String text2 = el.Fields[2].ToString();
                return text0 + " [" + text2 + "]";
            }
        }

        public virtual string LimitDiagramLegendY
        {
            get
            {
                // Same composition as LimitDiagramLegendX, taken from the LimitDiagramSetpointY
                // row, which must also exist.
                InputElement el = FindElement((int)ElementId.LimitDiagramSetpointY);
                String text0 = el.Fields[0].ToString();
                String text2 = el.Fields[2].ToString();
                return text0 + " [" + text2 + "]";
            }
        }

        public virtual double LimitDiagramSetpointX
        {
            get
            {
                InputElement el = FindElement((int)ElementId.LimitDiagramSetpointX);
                // Convert.ChangeType accepts any IConvertible stored in field 1, so an int or a
                // numeric string also reads as a double; a value that cannot be converted throws.
                return (double)Convert.ChangeType(el.Fields[1].Value, typeof(double));
            }

            set
            {
                InputElement el = FindElement((int)ElementId.LimitDiagramSetpointX);
                el.SetField(1, value);
            }
        }

        public virtual double LimitDiagramSetpointY
        {
            get
            {
                InputElement el = FindElement((int)ElementId.LimitDiagramSetpointY);
                return (double)Convert.ChangeType(el.Fields[1].Value, typeof(double));
            }
            
            set
            {
                InputElement el = FindElement((int)ElementId.LimitDiagramSetpointY);
                el.SetField(1, value);
            }
        }

        // Use this to update all fields
        // The reset should be true if a direct user action is detected. If it is set to false an update is detected
        // instead which will allow mode invalid data to be left intact so it can be corrected later.
        public void UpdateAll(bool reset = false)
        {
            // The whole refresh runs inside one BeginDataUpdate/EndDataUpdate pair, so however
            // many fields InternalUpdateAll changes, listeners get a single change event when the
            // outermost pair closes.
            BeginDataUpdate();
            try
            {
                // Guards against UpdateAll being re-entered from its own change handlers. An outer
                // call sets the counter to 1 and each nested call adds one, so the first nine
                // levels run InternalUpdateAll and the tenth, reaching 10, only writes a log
                // entry. Each return subtracts one, clamped at zero.
                if (++updateAllCounter < 10)
                {
                    InternalUpdateAll(reset);
                }
                else
                    GlobalOptions.WriteLog("UILogicBase::UpdateAll()", "Rekursive Aufrufe erkannt");
                if (--updateAllCounter < 0)
                    updateAllCounter = 0;
                // The return still runs the finally block, so every BeginDataUpdate above is
                // matched by an EndDataUpdate.
                return;
            }
            catch
            {
                // A throw clears the depth counter so later calls are not blocked by a stale
                // count, then rethrows; the finally block still closes the data update.
                updateAllCounter = 0;
                throw;
            }
            finally { EndDataUpdate(); }
        }

        public void SubscribeToChangeEvents()
        {
            // Removing before adding means repeated calls do not add further copies of this
            // handler.
            LogicChangeEvent -= OnLogicChanged;
            LogicChangeEvent += OnLogicChanged;
        }

        public virtual void OnLogicChanged(object sender, LogicChangeData e)
        {
            // The logic object is taken from the sender rather than from this, so the handler can
            // serve events raised by another UILogicBase; any other sender is ignored.
            if (!(sender is UILogicBase logic))
                return;

            // Runs on each change event raised by EndDataUpdate: output from the earlier input is
            // cleared first, then accessories are updated for the new input.
            logic.Calculation.Output.Clear();

            logic.Calculation.UpdateAccessories();
        }

        /// <summary>
        /// Called only by UpdateAll, while its depth guard allows it and while a data update is
        /// open; the base version does nothing.
        /// </summary>
        protected virtual void InternalUpdateAll(bool reset = false)
        { }

        public virtual void UiInputFieldChanged(int inputID)
        {}

        protected void ShowElement(int id, bool show)
        {
            // Only the first row with this id is changed; an unknown id is ignored.
            foreach (InputElement el in inputElements)
            {
                if (el.ElementId == id)
                {
                    el.IsVisible = show;
                    break;
                }
            }
        }
        protected void EnableFields(int id, bool f1, bool f2, bool f3)
        {
            foreach (InputElement el in inputElements)
            {
                if (el.ElementId == id)
                {
                    // The three flags apply to fields 0, 1 and 2 of the row, in that order.
                    el.EnableFields(new bool[3] { f1, f2, f3 } );
                    break;
                }
            }
        }

        public InputElement FindElement(InputID id)
        {
            return FindElement((int)id);
        }

        public InputElement FindElement(int id)
        {
            // Linear search that returns the first row with the id, or null when none matches.
            InputElement el = null;
            foreach (InputElement item in inputElements)
            {
                if (item.ElementId == id)
                {
                    el = item;
                    break;
                }
            }
            return el;
        }

        public event EventHandler LogicChangeBeginEvent;

        // Needs to be fired once at start of BeginDataUpdate
        protected void FireLogicChangeBeginEvent(bool limitSpChg = false)
        {
            // BeginDataUpdate raises this only when the nesting depth reaches 1, so listeners see
            // one begin per outermost update.
            if (LogicChangeBeginEvent != null)
                LogicChangeBeginEvent(this, EventArgs.Empty);
        }

        public event EventHandler<LogicChangeData> LogicChangeEvent;

        protected void FireLogicChangeEvent(LogicChangeType type, bool limitSpChg = false)
        {
            // No argument object is built when nobody listens; otherwise listeners receive the
            // change kind and the limitSpChg flag.
            if (LogicChangeEvent != null)
            {
                LogicChangeData arg = new LogicChangeData(type, limitSpChg);
                LogicChangeEvent(this, arg);
            }
        }

        protected virtual void CompressorChanged() { }

        // Prevent multiple updates as they can get out of sync while changes a being applied
        // This is deemed a temporary solution as there still remains some issues even with this
        protected void BeginDataUpdate(bool compChg = false, bool opPntChg = false)
        {
            // A negative counter is treated as no open update and restarts at depth 1.
            if (updateCounter < 0)
                updateCounter = 1;
            else
                ++updateCounter;

            // Reset change detect only on first begin data update; remains the same if nested
            if (updateCounter == 1)
                FireLogicChangeBeginEvent();

            // The flags are sticky: one set at any depth survives until the outermost
            // EndDataUpdate consumes it, and passing false never clears it.
            if (compChg) updateCompChg = true;

            if (opPntChg) updateOpPntChg = true;

            if (updateCounter == 1)
            {
                // Snapshot of the inputs whose change later forces an accessory reset; nested
                // calls keep the outermost snapshot, so the comparison spans the whole update.
                refrigerant = calc.Input.Refrigerant;
                series      = calc.Input.Series;
                comprType   = calc.Input.ComprType;
                numbOfCompr1 = calc.Input.NumbOfCompr1;
                numbOfCompr2 = calc.Input.NumbOfCompr2;

                selPerCompr.Clear();
                // Example: ModePAR with two compressors in circuit 1 and one in circuit 2 yields
                // three "Ctext,Ctype;" entries in slot order.
                if (calc.Input.ModePAR)
                {
                    for (int i = 0; i < calc.Input.NumbOfCompr1; i++)
                    {
                        CalculationInput.selpercomprdata selPC = calc.Input.GetSelPerCompr(i, 1);
                        selPerCompr.Append(selPC.Ctext);
                        selPerCompr.Append(",");
                        selPerCompr.Append(selPC.Ctype);
                        selPerCompr.Append(";");
                    }
                    for (int i = 0; i < calc.Input.NumbOfCompr2; i++)
                    {
                        CalculationInput.selpercomprdata selPC = calc.Input.GetSelPerCompr(i, 2);
                        selPerCompr.Append(selPC.Ctext);
                        selPerCompr.Append(",");
                        selPerCompr.Append(selPC.Ctype);
                        selPerCompr.Append(";");
                    }
                }

                // In ModePAR the temperature is read from the first operating point's TempCA
                // instead of TempCond, and EndDataUpdate makes the same choice when it compares.
                tempCond    = calc.Input.ModePAR ? calc.Input.SelPerOpPoints[0].TempCA : calc.Input.TempCond;
                tempLiqu    = calc.Input.TempLiquid;
                comprRpm    = calc.Input.ComprRPM;
                motorRpm    = calc.Input.MotorRPM;
            }
        }

        protected void EndDataUpdate()
        {
            // Inner calls only decrement. The work below runs when the outermost pair closes, and
            // the counter is clamped at zero so an extra call cannot leave it negative.
            --updateCounter;
            if (updateCounter <= 0)
            {
                updateCounter = 0;

                // Both flags are cleared before the event is raised, so an update started by a
                // handler begins with fresh flags.
                bool limitSpChg = updateOpPntChg;
                updateOpPntChg = false;
                if (updateCompChg)
                {
                    updateCompChg = false;
                    FireLogicChangeEvent(LogicChangeType.CompressorTypeChanged, limitSpChg);
                }
                else
                    FireLogicChangeEvent(LogicChangeType.InputDataChanged, limitSpChg);

                bool changed = false;
                // Which values count as a change depends on the module: TempCond or TempCA and
                // TempLiquid for fcCalPower, ComprRPM for fcComprTest, and MotorRPM plus ComprRPM
                // for fcMotorEfficiency.
                if (calc.Input.ModulID == enModulID.fcCalPower)
                {
                    if (tempCond != (calc.Input.ModePAR ? calc.Input.SelPerOpPoints[0].TempCA : calc.Input.TempCond))
                        changed = true;
                    if (tempLiqu != calc.Input.TempLiquid)
                        changed = true;
                }
                if (calc.Input.ModulID == enModulID.fcComprTest)
                {
                    if (comprRpm != calc.Input.ComprRPM)
                        changed = true;
                }
                if (calc.Input.ModulID == enModulID.fcMotorEfficiency)
                {
                    if (motorRpm != calc.Input.MotorRPM
                        || comprRpm != calc.Input.ComprRPM)
                        changed = true;
                }

                // Refrigerant, series, compressor type and the circuit-1 count are checked in
                // every module. The ModePAR compressor signature is rebuilt and compared only when
                // those four all match.
                if (refrigerant != calc.Input.Refrigerant || series != calc.Input.Series ||
                    comprType != calc.Input.ComprType || numbOfCompr1 != calc.Input.NumbOfCompr1)
                    changed = true;
                else if (calc.Input.ModePAR)
                {
                    // Rebuilt with the same format and order as in BeginDataUpdate, so equal
                    // selections give equal strings; a changed Ctype in any slot, or a different
                    // circuit-2 count, changes the string.
                    StringBuilder oc = new StringBuilder();
                    for (int i = 0; i < calc.Input.NumbOfCompr1; i++)
                    {
                        CalculationInput.selpercomprdata selPC = calc.Input.GetSelPerCompr(i, 1);
                        oc.Append(selPC.Ctext);
                        oc.Append(",");
                        oc.Append(selPC.Ctype);
                        oc.Append(";");
                    }
                    for (int i = 0; i < calc.Input.NumbOfCompr2; i++)
                    {
                        CalculationInput.selpercomprdata selPC = calc.Input.GetSelPerCompr(i, 2);
                        oc.Append(selPC.Ctext);
                        oc.Append(",");
                        oc.Append(selPC.Ctype);
                        oc.Append(";");
                    }
                    if (oc.ToString() != selPerCompr.ToString())
                        changed = true;
                }

                // Runs after the change event has been raised, so listeners handle the update
                // before accessory settings are reset.
                if (changed)
                    calc.ResetAccessorySettings();
            }
        }

        public bool ValidationFailed
        {
            get
            {
                // True as soon as any row reports a failed validation; an empty list gives false.
                bool iRet = false;
                foreach (InputElement el in inputElements)
                {
                    if (el.ValidationFailed)
                    {
                        iRet = true;
                        break;
                    }
                }
                return iRet;
            }
        }

        // Needs to be called by derived class when something changes that will affect this chain
        // This will update all required fields in the correct order
        protected virtual void ChainUpdate_First(UIChainMode chain, UIResetMode reset)
        { }

        protected void AddInput_Group(InputID id, String text)
        {
            AddInput_Group((int)id, text);
        }

        protected void AddInput_Group(int id, String text, bool localize = true, bool expanded = true)
        {
            // Group rows carry a single InputCheckButton, created expanded by default, and are
            // visible at creation.
            InputElement el = new InputElement(id, InputElementType.GroupBox, true,
                new InputCheckButton(calc.Options.Lang, text, localize, expanded, true),
                        null, null);
            el.ChangeEvent += ChangeEvent_Group;
            InputElements.Add(el);
            Update_Group(UIChainMode.Unchained, UIResetMode.Reset, id, el);
        }

        protected void Update_Group(UIChainMode chain, UIResetMode reset, int id = 0, InputElement el = null)
        { }

        protected virtual void ChainUpdate_Group(UIChainMode chain, UIResetMode reset, int id)
        { }

        private void ChangeEvent_Group(object sender, InputChangeEventArgs e)
        { }

        protected void AddInput_TitleBar(int id, String text, bool localize)
        {
            // Title bars start visible only in ModePAR; the flag is read once here, at creation.
            bool visible = calc.Input.ModePAR;
            InputElement el = new InputElement(id, InputElementType.TitleBar, visible,
                new InputLabel(calc.Options.Lang, text, localize, true),
                        null, null);
            el.ChangeEvent += ChangeEvent_TitleBar;
            InputElements.Add(el);
            Update_TitleBar(UIChainMode.Unchained, UIResetMode.Reset, id, el);
        }

        protected void Update_TitleBar(UIChainMode chain, UIResetMode reset, int id = 0, InputElement el = null)
        { }
        

        protected virtual void ChainUpdate_TitleBar(UIChainMode chain, UIResetMode reset, int id)
        { }

        private void ChangeEvent_TitleBar(object sender, InputChangeEventArgs e)
        { }

        protected void AddInput_Label(int id, String text, bool localize)
        {
            // Built with a number field and a unit label, but only field 0 is shown, so the row
            // acts as a plain text label.
            InputElement el = new InputElement(id, InputElementType.LabelEditLabel, true,
                new InputLabel(calc.Options.Lang, text, localize, true),
                new InputNumber(calc.Options.Lang, 0, false, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(calc.Options.Lang, "", false, true));
            el.ShowFields(new bool[3] { true, false, false });
            InputElements.Add(el);
        }

        protected void AddInput_Method()
        {
            // Field 1 starts at the current InputData.Method and is then replaced by the list that
            // Update_Method loads.
            InputElement el = new InputElement((int)ElementId.Method, InputElementType.LabelComboBox, true,
                new InputLabel(Calculation.Options.Lang, "GLOB_Mode", true, true),
                new InputComboBox(Calculation.Options.Lang, InputData.Method, true));
            el.ChangeEvent += ChangeEvent_Method;
            InputElements.Add(el);
            Update_Method(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected void Update_Method(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // Null means the call comes from chain code: the row is looked up by id, and a missing
            // Method row makes the update a no-op.
            if (el == null)
            {
                el = FindElement((int)ElementId.Method);
                if (el == null)
                    return;
            }

            InputComboBox box = el.Fields[1] as InputComboBox;

            GetMethodListResult mRes = Calculation.GetMethodList();
            List<ComboBoxElement> list1 = new List<ComboBoxElement>();

            // On an error, a log entry is written and the combo box is emptied, because list1
            // stays empty.
            if (mRes.ErrorCode == 0)
            {
                foreach (GetMethodListResult.methoddata method in mRes.Data)
                {
                    list1.Add(new ComboBoxElement(Calculation.Options, method.text, false, method.type));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_Method", "Error in GetMethodList()", mRes.ErrorText, Calculation.Input.ModulID.ToString());
            }
            box.UpdateComboBox(list1.ToArray(), mRes.NewItemIndex);
            // The entry is picked by the box's selected index after UpdateComboBox applied
            // NewItemIndex, so combo items and mRes.Data must line up one to one; that holds
            // because list1 was built from Data in order. The box and InputData.Method get the
            // same value.
            if (mRes.Data.Count > 0)
            {
                box.Value = InputData.Method = mRes.Data[box.SelectedIndex].type;
            }
            // Unchained calls, such as the one from AddInput_Method, refresh only this row;
            // chained calls pass on to the derived class's dependents.
            if (chain == UIChainMode.Chained)
                ChainUpdate_Method(chain, reset);
        }

        protected virtual void ChainUpdate_Method(UIChainMode chain, UIResetMode reset)
        { }

        private void ChangeEvent_Method(object sender, InputChangeEventArgs e)
        {
            // Only field 1, the combo box, carries a method. Reselecting the current method does
            // nothing, so no update or event is raised.
            if (e.fieldIndex == 1)
            {
                if (InputData.Method != (enMethod)e.value)
                {
                    // One Begin/End pair surrounds the write and the whole chain, so all dependent
                    // updates produce a single change event, and the finally block keeps the depth
                    // counter balanced if the chain throws.
                    BeginDataUpdate();
                    try
                    {
                        InputData.Method = (enMethod)e.value;
                        // A method change runs the method chain because dependent lists such as
                        // the refrigerant list depend on it.
                        ChainUpdate_Method(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        protected void AddInput_Refrigerant()
        {
            InputElement el = new InputElement((int)ElementId.Refrigerant, InputElementType.LabelComboBox, true,
                new InputLabel(Calculation.Options.Lang, "GLOB_Ref", true, true),
                new InputComboBox(Calculation.Options.Lang, InputData.Refrigerant, true));
            // The info button starts disabled and is enabled by EnableRefrigerantActionButton once
            // the refrigerant list has been loaded.
            InputButton btn = new InputButton(Calculation.Options.Lang, "Show Info", false, true);
            btn.ButtonAction = UILogicButtonAction.RefrigerantInfo;
            btn.ButtonType = UILogicButtonType.InfoButton;
            btn.Enabled = false;
            el.ActionButton1 = btn;
            el.ChangeEvent += ChangeEvent_Refrigerant;
            // The row must be in the list before Update_Refrigerants runs, because
            // EnableRefrigerantActionButton finds it by id rather than receiving it.
            InputElements.Add(el);
            Update_Refrigerants(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected void Update_Refrigerants(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)ElementId.Refrigerant);
                if (el == null)
                    return;
            }

            InputComboBox box = el.Fields[1] as InputComboBox;

            GetRefrigerantsListResult rRes = Calculation.GetRefrigerantsList(reset == UIResetMode.Reset);
            List<ComboBoxElement> list2 = new List<ComboBoxElement>();

            if (rRes.ErrorCode == 0)
            {
                foreach (GetRefrigerantsListResult.refdata refe in rRes.Data)
                {
                    list2.Add(new ComboBoxElement(Calculation.Options, refe.text, false, refe.type));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_Refrigerants", "Error in GetRefrigerantsList()", rRes.ErrorText, Calculation.Input.ModulID.ToString());
            }
            box.UpdateComboBox(list2.ToArray(), rRes.NewItemIndex);
            if (rRes.Data.Count > 0)
            {
                // As in Update_Method, the selected combo index picks the entry in rRes.Data, and
                // the chosen refrigerant is written both to the box and to InputData.
                box.Value = InputData.Refrigerant = rRes.Data[box.SelectedIndex].type;
            }
            // Called without the row, so the button is found again by id; it is enabled even when
            // the list query returned an error.
            EnableRefrigerantActionButton();
            if (chain == UIChainMode.Chained)
                ChainUpdate_Refrigerants(chain, reset);
        }

        protected virtual void ChainUpdate_Refrigerants(UIChainMode chain, UIResetMode reset)
        { }

        private void ChangeEvent_Refrigerant(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                if (InputData.Refrigerant != (enRef)e.value)
                {
                    // The write, the button update and the chain share one data update, and the
                    // finally block closes it even if the chain throws.
                    BeginDataUpdate();
                    try
                    {
                        InputData.Refrigerant = (enRef)e.value;
                        EnableRefrigerantActionButton();
                        ChainUpdate_Refrigerants(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        private void EnableRefrigerantActionButton(InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)ElementId.Refrigerant);
                // A missing row, or a row without an info button, leaves nothing to enable.
                if (el == null || el.ActionButton1 == null)
                    return;
            }
            el.ActionButton1.Enabled = true;
        }

        protected void AddInput_HeatingFluid()
        {
            InputElement el = new InputElement((int)ElementId.HeatingFluid, InputElementType.LabelComboBox, true,
                new InputLabel(Calculation.Options.Lang, "labHeatFluid", true, true),
                new InputComboBox(Calculation.Options.Lang, InputData.HeatingFluid, true));
            el.ChangeEvent += ChangeEvent_HeatingFluid;
            InputElements.Add(el);
            Update_HeatingFluid(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected virtual void ChainUpdate_HeatingFluid(UIChainMode chain, UIResetMode reset)
        { }

        private void ChangeEvent_HeatingFluid(object sender, InputChangeEventArgs e)
        {
            // The row raises events for its other fields too; only field 1 holds the fluid
            // selection.
            if (e.fieldIndex != 1)
                return;
            enHeatingFluid value = (enHeatingFluid)e.value;

            // Selecting the current fluid again does nothing, so the concentration and the
            // property rows keep their values.
            if (InputData.HeatingFluid != value)
            {
                BeginDataUpdate();
                try
                {
                    InputData.HeatingFluid = value;

                    // Example: any named fluid other than Syltherm800 and DowthermJ gets
                    // Concentration 20, while Other, Syltherm800 and DowthermJ get 0.
                    if (InputData.HeatingFluid != enHeatingFluid.Other && InputData.HeatingFluid != enHeatingFluid.Syltherm800 && InputData.HeatingFluid != enHeatingFluid.DowthermJ)
                        InputData.Concentration = 20;
                    else
                        InputData.Concentration = 0;

                    // For any fluid but Other, the six property rows are updated in Reset mode;
                    // for the five shown here, the name becomes empty, the numbers become NaN and
                    // the rows are hidden. Choosing Other skips this, so values entered earlier
                    // stay in InputData.
                    if (InputData.HeatingFluid != enHeatingFluid.Other)
                    { 
                        Update_HeatingFluidName(UIChainMode.Unchained, UIResetMode.Reset);
                        Update_HeatingFluidDensity(UIChainMode.Unchained, UIResetMode.Reset);
                        Update_HeatingFluidSpecHeat(UIChainMode.Unchained, UIResetMode.Reset);
                        Update_HeatingFluidThermCond(UIChainMode.Unchained, UIResetMode.Reset);
                        Update_HeatingFluidDynVisc(UIChainMode.Unchained, UIResetMode.Reset);
                        Update_HeatingFluidFreezP(UIChainMode.Unchained, UIResetMode.Reset);
                    }

                    // Runs after the property rows, so the chained dependents of the fluid list
                    // see the reset properties; the fouling row is then reset without chaining.
                    Update_HeatingFluid(UIChainMode.Chained, UIResetMode.Normal);
                    Update_Fouling(UIChainMode.Unchained, UIResetMode.Reset);
                }
                finally { EndDataUpdate(); }
            }
        }
        
        protected void Update_HeatingFluid(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // As in the other Update_ methods, a missing row makes this update a no-op.
            if (!CanFindElement(ref el, (int)ElementId.HeatingFluid))
                return;

            InputComboBox box = el.Fields[1] as InputComboBox;

            GetGenericListResult<enHeatingFluid> pRes = Calculation.GetHeatingFluidList(reset == UIResetMode.Reset);
            List<ComboBoxElement> list = new List<ComboBoxElement>();

            if (pRes.ErrorCode == 0)
            {
                foreach (GetGenericListResult<enHeatingFluid>.ListItem item in pRes.Data)
                {
                    list.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.value));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_HeatingFluid", "Error in GetRefrigerantsList()", pRes.ErrorText, Calculation.Input.ModulID.ToString());
            }
            box.UpdateComboBox(list.ToArray(), pRes.NewItemIndex);
            // Same index rule as Update_Method: the combo's selected index picks the entry in
            // pRes.Data.
            if (pRes.Data.Count > 0)
            {
                box.Value = InputData.HeatingFluid = pRes.Data[box.SelectedIndex].value;
            }
            if (chain == UIChainMode.Chained)
                ChainUpdate_HeatingFluid(chain, reset);
        }

        // *************** Heating Fluid Name ************************
        protected void AddInput_HeatingFluidName()
        {
            // Three fields: a label, a text field holding the name, and an empty label; the change
            // handler acts only on field 1.
            InputElement el = new InputElement((int)ElementId.HeatingFluidName, InputElementType.LabelTextBox, true,
                new InputLabel(Calculation.Options.Lang, "labFlName", true, true),
                new InputText(Calculation.Options.Lang, InputData.HeatingFluidName, true),
                new InputLabel(Calculation.Options.Lang, "", true, true));
            el.ChangeEvent += ChangeEvent_HeatingFluidName;
            InputElements.Add(el);
            // The Reset-mode update clears any name already in InputData and hides the row unless
            // the fluid is Other.
            Update_HeatingFluidName(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected virtual void ChainUpdate_HeatingFluidName(UIChainMode chain, UIResetMode reset)
        { }

        private void ChangeEvent_HeatingFluidName(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex != 1)
                return;
            String value = (string)e.value;
            // Ordinal string comparison; a name equal to the stored one raises no update.
            if (InputData.HeatingFluidName != value)
            {
                BeginDataUpdate();
                try
                {
                    InputData.HeatingFluidName = value;
                    ChainUpdate_HeatingFluidName(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally { EndDataUpdate(); }
            }
        }

        protected void Update_HeatingFluidName(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, (int)ElementId.HeatingFluidName))
                return;
            // Shown only when the fluid is Other; in Reset mode the name is cleared in both
            // InputData and the text field.
            el.IsVisible = InputData.HeatingFluid == enHeatingFluid.Other;
            String value = GetResetValue(reset, String.Empty, InputData.HeatingFluidName);
            InputData.HeatingFluidName = value;
            el.SetField(1, value);
            if (chain == UIChainMode.Chained)
                ChainUpdate_HeatingFluidName(chain, reset);
        }

        // *************** Heating Fluid Density ************************
        protected void AddInput_HeatingFluidDensity()
        {
            // Created visible; the Reset-mode update right after hides it unless the fluid is
            // Other and replaces the stored density with NaN.
            InputElement el = new InputElement((int)ElementId.HeatingFluidDensity, InputElementType.LabelEditLabel, true,
                new InputLabel(Calculation.Options.Lang, "labDens", true, true),
                new InputNumber(Calculation.Options.Lang, InputData.HeatingFluidDensity, true, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", true, true));
            el.ChangeEvent += ChangeEvent_HeatingFluidDensity;
            InputElements.Add(el);
            Update_HeatingFluidDensity(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected virtual void ChainUpdate_HeatingFluidDensity(UIChainMode chain, UIResetMode reset)
        { }

        private void ChangeEvent_HeatingFluidDensity(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex != 1)
                return;
            // The event value must be a boxed double; the unboxing cast throws for any other type.
            double value = (double)e.value;
            // An unchanged value is ignored, but because NaN never equals itself, an event
            // carrying NaN always writes the value and runs the chain.
            if (InputData.HeatingFluidDensity != value)
            {
                BeginDataUpdate();
                try
                {
                    InputData.HeatingFluidDensity = value;
                    ChainUpdate_HeatingFluidDensity(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally { EndDataUpdate(); }
            }
        }

        protected void Update_HeatingFluidDensity(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, (int)ElementId.HeatingFluidDensity))
                return;
            el.IsVisible = InputData.HeatingFluid == enHeatingFluid.Other;
            // Reset gives NaN rather than zero, so a cleared property holds no number until one is
            // entered; Normal keeps the stored density.
            double value = GetResetValue(reset, double.NaN, InputData.HeatingFluidDensity);
            InputData.HeatingFluidDensity = value;
            el.SetField(1, value);
            // Field 2 gets the density unit for the current unit system and is rewritten on every
            // call, so a unit system switch shows after the next update.
            el.SetField(2, Converter.Units(enUnits.Density, calc.Options.UnitSystem == enUnitSystem.SI));
            if (chain == UIChainMode.Chained)
                ChainUpdate_HeatingFluidDensity(chain, reset);
        }

        // *************** Heating Fluid Spec Heat ************************
        protected void AddInput_HeatingFluidSpecHeat()
        {
            InputElement el = new InputElement((int)ElementId.HeatingFluidSpecHeat, InputElementType.LabelEditLabel, true,
                new InputLabel(Calculation.Options.Lang, "labSpecHeat", true, true),
                new InputNumber(Calculation.Options.Lang, InputData.HeatingFluidSpecHeat, true, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", true, true));
            el.ChangeEvent += ChangeEvent_HeatingFluidSpecHeat;
            InputElements.Add(el);
            Update_HeatingFluidSpecHeat(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected virtual void ChainUpdate_HeatingFluidSpecHeat(UIChainMode chain, UIResetMode reset)
        { }

        private void ChangeEvent_HeatingFluidSpecHeat(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex != 1)
                return;
            double value = (double)e.value;
            if (InputData.HeatingFluidSpecHeat != value)
            {
                BeginDataUpdate();
                try
                {
                    InputData.HeatingFluidSpecHeat = value;
                    ChainUpdate_HeatingFluidSpecHeat(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally { EndDataUpdate(); }
            }
        }

        protected void Update_HeatingFluidSpecHeat(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, (int)ElementId.HeatingFluidSpecHeat))
                return;
            el.IsVisible = InputData.HeatingFluid == enHeatingFluid.Other;
            // Same rule as density: NaN on Reset, otherwise the stored value, written both to
            // InputData and field 1.
            double value = GetResetValue(reset, double.NaN, InputData.HeatingFluidSpecHeat);
            InputData.HeatingFluidSpecHeat = value;
            el.SetField(1, value);
            // The unit label follows the current unit system on each call.
            el.SetField(2, Converter.Units(enUnits.SpecHeat, calc.Options.UnitSystem == enUnitSystem.SI));
            if (chain == UIChainMode.Chained)
                ChainUpdate_HeatingFluidSpecHeat(chain, reset);
        }

        // *************** Heating Fluid Thermal Conductivity ************************
        protected void AddInput_HeatingFluidThermCond()
        {
            InputElement el = new InputElement((int)ElementId.HeatingFluidThermCond, InputElementType.LabelEditLabel, true,
                new InputLabel(Calculation.Options.Lang, "labThermCond", true, true),
                new InputNumber(Calculation.Options.Lang, InputData.HeatingFluidThermCond, true, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", true, true));
            el.ChangeEvent += ChangeEvent_HeatingFluidThermCond;
            InputElements.Add(el);
            Update_HeatingFluidThermCond(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected virtual void ChainUpdate_HeatingFluidThermCond(UIChainMode chain, UIResetMode reset)
        { }

        private void ChangeEvent_HeatingFluidThermCond(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex != 1)
                return;
            double value = (double)e.value;
            if (InputData.HeatingFluidThermCond != value)
            {
                BeginDataUpdate();
                try
                {
                    InputData.HeatingFluidThermCond = value;
                    ChainUpdate_HeatingFluidThermCond(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally { EndDataUpdate(); }
            }
        }

        protected void Update_HeatingFluidThermCond(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, (int)ElementId.HeatingFluidThermCond))
                return;
            el.IsVisible = InputData.HeatingFluid == enHeatingFluid.Other;
            // Same NaN-on-Reset rule as the other property rows.
            double value = GetResetValue(reset, double.NaN, InputData.HeatingFluidThermCond);
            InputData.HeatingFluidThermCond = value;
            el.SetField(1, value);
            el.SetField(2, Converter.Units(enUnits.ThermCond, calc.Options.UnitSystem == enUnitSystem.SI));
            if (chain == UIChainMode.Chained)
                ChainUpdate_HeatingFluidThermCond(chain, reset);
        }

        // *************** Heating Fluid Dynamic Viscosity ************************
        protected void AddInput_HeatingFluidDynVisc()
        {
            InputElement el = new InputElement((int)ElementId.HeatingFluidDynVisc, InputElementType.LabelEditLabel, true,
                new InputLabel(Calculation.Options.Lang, "labDynVisc", true, true),
                new InputNumber(Calculation.Options.Lang, InputData.HeatingFluidDynVisc, true, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", true, true));
            el.ChangeEvent += ChangeEvent_HeatingFluidDynVisc;
            InputElements.Add(el);
            Update_HeatingFluidDynVisc(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected virtual void ChainUpdate_HeatingFluidDynVisc(UIChainMode chain, UIResetMode reset)
        { }

        private void ChangeEvent_HeatingFluidDynVisc(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex != 1)
                return;
            double value = (double)e.value;
            if (InputData.HeatingFluidDynVisc != value)
            {
                BeginDataUpdate();
                try
                {
                    InputData.HeatingFluidDynVisc = value;
                    ChainUpdate_HeatingFluidDynVisc(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally { EndDataUpdate(); }
            }
        }

        protected void Update_HeatingFluidDynVisc(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, (int)ElementId.HeatingFluidDynVisc))
                return;
            el.IsVisible = InputData.HeatingFluid == enHeatingFluid.Other;
            double value = GetResetValue(reset, double.NaN, InputData.HeatingFluidDynVisc);
            InputData.HeatingFluidDynVisc = value;
            el.SetField(1, value);
            // Viscosity uses the centipoise entry of Converter.Units, selected with the same SI
            // flag as the other rows.
            el.SetField(2, Converter.Units(enUnits.Centipoise, calc.Options.UnitSystem == enUnitSystem.SI));
            if (chain == UIChainMode.Chained)
                ChainUpdate_HeatingFluidDynVisc(chain, reset);
        }

        // *************** Heating Fluid Freezing Point ************************
        protected void AddInput_HeatingFluidFreezP()
        {
            // Created like the other property rows, with an unbounded number field and a unit
            // label, then filled by Update_HeatingFluidFreezP in Reset mode.
            InputElement el = new InputElement((int)ElementId.HeatingFluidFreezP, InputElementType.LabelEditLabel, true,
                new InputLabel(Calculation.Options.Lang, "labFreezPoint", true, true),
                new InputNumber(Calculation.Options.Lang, InputData.HeatingFluidFreezP, true, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", true, true));
            el.ChangeEvent += ChangeEvent_HeatingFluidFreezP;
            InputElements.Add(el);
            Update_HeatingFluidFreezP(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
    }
}
