/*
 * Builds, refreshes and handles edits for a group of input rows of UILogicBase: baffle count,
 * distributor, flow type, reference passes, two numeric ranges, four circuits, base temperature,
 * series, compressor kind and motor series. AddInput methods create a row whose field 1 is the
 * editable control, wire its handler, append it to InputElements and run one Unchained Reset
 * update. Update methods pull items or limits from Calculation, write the selection into the
 * control and InputData, and call the empty virtual ChainUpdate hook only when Chained. Change
 * handlers store a changed field-1 value inside a BeginDataUpdate/EndDataUpdate bracket; all but
 * base temperature then chain with Normal.
 */
using UILogicElementIndex = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
using System;
using System.Collections.Generic;

namespace Tordalio
{
    public partial class UILogicBase : IDisposable
    {
        #region NUMBER OF BAFFLE
        /// <summary>
        /// Refreshes the baffle-count combo box from the calculation. A Reset request lets the
        /// calculation choose its default item. In Chained mode it then runs the dependent
        /// updates itself.
        /// </summary>
        protected void Update_NumberOfBaffle(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // el is passed by ref, so this check can hand back the located row when the caller
            // passed null; callers that already hold the row, such as an AddInput method, skip the
            // lookup.
            if (!CanFindElement(ref el, UILogicElementIndex.NumberOfBaffle))
                return; //exit if element is not present

            // The row is shown only while the preselection flag is set, but its list and value are
            // refreshed even while hidden, so InputData keeps in step either way.
            el.IsVisible = InputData.Flags_PreselCapa;
            // Field 1 is the editable combo box and field 0 the caption label; the change handler
            // below reacts only to this index.
            InputComboBox i = (InputComboBox)el.Fields[1];

            // The bool tells the calculation whether this is a Reset; the answer carries both the
            // items and NewItemIndex, the index the combo box should select.
            var listresult = Calculation.GetNumberOfBaffleList(reset == UIResetMode.Reset);
            List<ComboBoxElement> lst = new List<ComboBoxElement>();
            // Items are built only from a successful result. On an error the method name, the
            // module id and the error text are logged and the combo box receives an empty item
            // list.
            if (listresult.ErrorCode == 0)
            {
                foreach (var d in listresult.Data)
                {
                    lst.Add(new ComboBoxElement(Calculation.Options, d.text, false, d.value));
                }
            }
            else
            {
                GlobalOptions.WriteLog(new String[]{
                "Update_NumberOfBaffle",
                "Error in GetNumberOfBaffle()",
                listresult.ErrorText,
                Calculation.Input.ModulID.ToString()});
            }
            // UpdateComboBox replaces the items and selects NewItemIndex; the SelectedIndex read
            // on the next line is the one this call leaves behind.
            i.UpdateComboBox(lst.ToArray(), listresult.NewItemIndex);

            // One chained assignment writes the selected value to InputData and to the control. It
            // indexes listresult.Data with the combo box's SelectedIndex, which relies on the
            // items having been built one for one from Data. With an empty Data list nothing is
            // written and InputData keeps its old value.
            if (listresult.Data.Count > 0)
                i.Value = InputData.NumberOfBaffle = listresult.Data[i.SelectedIndex].value;

            // The hook runs only for a Chained call; an Unchained call refreshes this row alone.
            if (chain == UIChainMode.Chained)
                ChainUpdate_NumberOfBaffle(chain, reset);
        }

        /// <summary>
        /// Empty hook for derived classes: an override refreshes the rows that depend on the baffle
        /// count. It is reached from a Chained Update_NumberOfBaffle and from every user change of
        /// the value.
        /// </summary>
        protected virtual void ChainUpdate_NumberOfBaffle(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Handles edits of the baffle-count row; e.value is cast to string, the type of
        /// InputData.NumberOfBaffle that the update method fills from d.value.
        /// </summary>
        private void ChangeEvent_NumberOfBaffle(object sender, InputChangeEventArgs e)
        {
            // Only field 1, the combo box, carries a user choice; events for any other field are
            // ignored.
            if (e.fieldIndex != 1)
                return;

            var val = (string)e.value;
            // An unchanged value does nothing: no update bracket, no fast-delivery check and no
            // chain.
            if (InputData.NumberOfBaffle != val)
            {
                // BeginDataUpdate and EndDataUpdate bracket the whole change; the finally block
                // makes EndDataUpdate run even if the check or a chained update throws.
                this.BeginDataUpdate();
                try
                {
                    InputData.NumberOfBaffle = val;
                    // The fast-delivery check runs after the new value is stored and before
                    // dependent rows are refreshed, so it already sees the new baffle count.
                    CheckFastDeliveryProducts();
                    // A user change always chains with Normal, never with Reset.
                    ChainUpdate_NumberOfBaffle(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    this.EndDataUpdate();
                }
            }
        }
        #endregion NUMBER OF BAFFLE

        #region Distributor
        /// <summary>
        /// Builds the distributor row: caption label, combo box preset to InputData.Distributor,
        /// change handler, then one Unchained Reset update that receives el directly, so the
        /// calculation picks the default item without cascading into other rows.
        /// </summary>
        protected void AddInput_Distributor()
        {
            InputElement el = new InputElement(UILogicElementIndex.Distributor, InputElementType.LabelComboBox, true,
                new InputField[] {
                    new InputLabel(Calculation.Options.Lang, "labDistr", true, true),
                    new InputComboBox(Calculation.Options.Lang, InputData.Distributor, true)
                });
            el.ChangeEvent += ChangeEvent_Distributor;
            InputElements.Add(el);
            Update_Distributor(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        /// <summary>
        /// Same steps as Update_NumberOfBaffle against the distributor list: show only with the
        /// preselection flag, refresh items, store the selected value in InputData.Distributor,
        /// then chain if asked.
        /// </summary>
        protected void Update_Distributor(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, UILogicElementIndex.Distributor))
                return; //exit if element is not present

            el.IsVisible = InputData.Flags_PreselCapa;
            InputComboBox i = (InputComboBox)el.Fields[1];

            // The reset mode is forwarded as a bool, so only a Reset call asks the calculation
            // with true.
            var listresult = Calculation.GetDistributorList(reset == UIResetMode.Reset);
            List<ComboBoxElement> lst = new List<ComboBoxElement>();
            if (listresult.ErrorCode == 0)
            {
                foreach (var d in listresult.Data)
                {
                    lst.Add(new ComboBoxElement(Calculation.Options, d.text, false, d.value));
                }
            }
            else
            {
                GlobalOptions.WriteLog(new String[]{
                "Update_Distributor",
                "Error in GetDistributor()",
                listresult.ErrorText,
                Calculation.Input.ModulID.ToString()});
            }
            i.UpdateComboBox(lst.ToArray(), listresult.NewItemIndex);

            // With an empty Data list nothing is selected and InputData.Distributor keeps its
            // previous value.
            if (listresult.Data.Count > 0)
                i.Value = InputData.Distributor = listresult.Data[i.SelectedIndex].value;

            // The hook runs only for a Chained call.
            if (chain == UIChainMode.Chained)
                ChainUpdate_Distributor(chain, reset);
        }

        /// <summary>
        /// Empty hook; derived classes override it to refresh the rows that depend on the
        /// distributor.
        /// </summary>
        protected virtual void ChainUpdate_Distributor(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Mirrors the baffle handler: ignores other fields and unchanged values, stores the
        /// string, runs the fast-delivery check, then chains Normal inside the update bracket.
        /// </summary>
        private void ChangeEvent_Distributor(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex != 1)
                return;

            var val = (string)e.value;
            if (InputData.Distributor != val)
            {
                this.BeginDataUpdate();
                try
                {
                    InputData.Distributor = val;
                    CheckFastDeliveryProducts();
                    ChainUpdate_Distributor(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    this.EndDataUpdate();
                }
            }
        }
        #endregion Distributor

        #region FlowType
        /// <summary>
        /// Builds the flow-type row with a combo box preset to InputData.FlowType; the first update
        /// resets it without chaining.
        /// </summary>
        protected void AddInput_FlowType()
        {
            InputElement el = new InputElement(UILogicElementIndex.FlowType, InputElementType.LabelComboBox, true,
                new InputField[] {
                    new InputLabel(Calculation.Options.Lang, "labFlowType", true, true),
                    new InputComboBox(Calculation.Options.Lang, InputData.FlowType, true)
                });
            el.ChangeEvent += ChangeEvent_FlowType;
            // The row is added to InputElements before its first update, and el is still passed
            // on, so that update needs no lookup.
            InputElements.Add(el);
            Update_FlowType(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected void Update_FlowType(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, UILogicElementIndex.FlowType))
                return; //exit if element is not present

            // Visible only when both the preselection flag and the Usergroup_SQD user flag are
            // set; the list is still refreshed while hidden.
            el.IsVisible = InputData.Flags_PreselCapa && Calculation.User.Usergroup_SQD;
            InputComboBox i = (InputComboBox)el.Fields[1];

            var listresult = Calculation.GetFlowTypeList(reset == UIResetMode.Reset);
            List<ComboBoxElement> lst = new List<ComboBoxElement>();
            if (listresult.ErrorCode == 0)
            {
                foreach (var d in listresult.Data) {
                    lst.Add(new ComboBoxElement(Calculation.Options, d.text, false, d.value));
                }
            }
            else {
                GlobalOptions.WriteLog(new String[]{
                "Update_FlowType",
                "Error in GetFlowType()",
                listresult.ErrorText,
                Calculation.Input.ModulID.ToString()});
            }
            i.UpdateComboBox(lst.ToArray(), listresult.NewItemIndex);

            // The selected value is stored as InputData.FlowType, which the change handler reads
            // back as enFlowType.
            if (listresult.Data.Count > 0)
                i.Value = InputData.FlowType = listresult.Data[i.SelectedIndex].value;

            if (chain == UIChainMode.Chained)
                ChainUpdate_FlowType(chain, reset);
        }

        protected virtual void ChainUpdate_FlowType(UIChainMode chain, UIResetMode reset) {
        }

        /// <summary>
        /// Unlike the baffle and distributor handlers, no fast-delivery check runs here; only the
        /// chain hook follows the store.
        /// </summary>
        private void ChangeEvent_FlowType(object sender, InputChangeEventArgs e) {
            if (e.fieldIndex != 1)
                return;

            // The cast assumes the combo items carry enFlowType values, as filled from
            // GetFlowTypeList.
            var val = (enFlowType)e.value;
            if (InputData.FlowType != val)
            {
                this.BeginDataUpdate();
                try {
                    InputData.FlowType = val;
                    ChainUpdate_FlowType(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally {
                    this.EndDataUpdate();
                }
            }
        }
        #endregion FlowType

        #region NumberOfRefPasses
        /// <summary>
        /// Builds the reference-passes row with a combo box preset to InputData.NumberOfRefPasses.
        /// </summary>
        protected void AddInput_NumberOfRefPasses()
        {
            InputElement el = new InputElement(UILogicElementIndex.NumberOfRefPasses, InputElementType.LabelComboBox, true,
                new InputField[] {
                    new InputLabel(Calculation.Options.Lang, "labNPassesR", true, true),
                    new InputComboBox(Calculation.Options.Lang, InputData.NumberOfRefPasses, true)
                });
            el.ChangeEvent += ChangeEvent_NumberOfRefPasses;
            InputElements.Add(el);
            Update_NumberOfRefPasses(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected void Update_NumberOfRefPasses(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, UILogicElementIndex.NumberOfRefPasses))
                return;

            // Shown only when both the preselection flag and Usergroup_SQD are set.
            el.IsVisible = InputData.Flags_PreselCapa && Calculation.User.Usergroup_SQD;
            InputComboBox i = (InputComboBox)el.Fields[1];

            // The bool is always false here, whatever reset is, so a Reset and a Normal call fetch
            // the list the same way; reset still reaches the chain hook.
            var listresult = Calculation.GetNumberOfRefPassesList(false);
            List<ComboBoxElement> lst = new List<ComboBoxElement>();
            if (listresult.ErrorCode == 0)
            {
                foreach (var d in listresult.Data) {
                    lst.Add(new ComboBoxElement(Calculation.Options, d.text, false, d.value));
                }
            }
            else {
                GlobalOptions.WriteLog(new String[]{
                "Update_NumberOfRefPasses",
                "Error in GetNumberOfRefPasses()",
                listresult.ErrorText,
                Calculation.Input.ModulID.ToString()});
            }
            i.UpdateComboBox(lst.ToArray(), listresult.NewItemIndex);

            if (listresult.Data.Count > 0)
                i.Value = InputData.NumberOfRefPasses = listresult.Data[i.SelectedIndex].value;

            if (chain == UIChainMode.Chained)
                ChainUpdate_NumberOfRefPasses(chain, reset);
        }

        protected virtual void ChainUpdate_NumberOfRefPasses(UIChainMode chain, UIResetMode reset) {
        }

        private void ChangeEvent_NumberOfRefPasses(object sender, InputChangeEventArgs e) {
            if (e.fieldIndex != 1)
                return;

            // The cast to enNumberOfRefPasses must match the value type the list items carry.
            var val = (enNumberOfRefPasses)e.value;
            if (InputData.NumberOfRefPasses != val)
            {
                this.BeginDataUpdate();
                try {
                    InputData.NumberOfRefPasses = val;
                    ChainUpdate_NumberOfRefPasses(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally {
                    this.EndDataUpdate();
                }
            }
        }
        #endregion NumberOfRefPasses

        #region TeDewRange
        /// <summary>
        /// Builds the numeric TeDewRange row: caption, number field preset to InputData.TeDewRange,
        /// and an empty label at index 2 that the update fills with the unit text.
        /// </summary>
        protected void AddInput_TeDewRange()
        {
            InputElement el = new InputElement(UILogicElementIndex.TeDewRange, InputElementType.LabelEditLabel, true,
                new InputField[]
                {
                    new InputLabel(Calculation.Options.Lang,"labTeDewRange", true,true),
                    new InputNumber(Calculation.Options.Lang, InputData.TeDewRange, true),
                    new InputLabel(Calculation.Options.Lang,"",false,true)
                });
            el.ChangeEvent += ChangeEvent_TeDewRange;
            // An info button with action TeDewRange is attached before the first update, so the
            // row is complete when it is added.
            el.ActionButton1 = new InputButton(Calculation.Options.Lang, "Show Info", false)
            {
                ButtonAction = UILogicButtonAction.TeDewRange,
                ButtonType = UILogicButtonType.InfoButton
            };
            InputElements.Add(el);
            Update_TeDewRange(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected void Update_TeDewRange(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, UILogicElementIndex.TeDewRange))
                return; //exit if element is not present
            // Visible only with the preselection flag; limits and value are still refreshed while
            // hidden.
            el.IsVisible = InputData.Flags_PreselCapa;
            // One EditResult carries the limits, the value, the auto text and the unit; the bool
            // says whether this is a Reset.
            EditResult res = Calculation.GetTeDewRange(reset == UIResetMode.Reset);
            // On a non-zero ErrorCode the field keeps its previous limits, value and unit, and
            // nothing is logged, unlike the combo rows.
            if (res.ErrorCode == 0)
            {
                InputNumber i = el.Fields[1] as InputNumber;
                i.Minimum = res.Min;
                i.Maximum = res.Max;
                i.AutoText = res.Text;
                // res.Value goes into the field only; InputData.TeDewRange is not assigned by this
                // method.
                el.SetField(1, res.Value);
                el.SetField(2, res.Unit);
            }
            if (chain == UIChainMode.Chained)
                ChainUpdate_TeDewRange(chain, reset);
        }

        protected virtual void ChainUpdate_TeDewRange(UIChainMode chain, UIResetMode reset) {
        }

        private void ChangeEvent_TeDewRange(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex != 1)
                return;

            // The edit is unboxed as double, and an exact inequality test decides whether anything
            // runs.
            var val = (double)e.value;
            if (InputData.TeDewRange != val)
            {
                // Numeric edits open the update bracket with opPntChg: true; every combo-box
                // handler in this file calls BeginDataUpdate without it.
                this.BeginDataUpdate(opPntChg: true);
                try
                {
                    InputData.TeDewRange = val;
                    ChainUpdate_TeDewRange(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    this.EndDataUpdate();
                }
            }
        }
        #endregion TeDewRange

        #region ShellRange
        /// <summary>
        /// Builds the shell-range row the same way as TeDewRange, with caption key labDpShRange and
        /// an info button with action ShellRange.
        /// </summary>
        protected void AddInput_ShellRange()
        {
            InputElement el = new InputElement(UILogicElementIndex.ShellRange, InputElementType.LabelEditLabel, true,
                new InputField[]
                {
                    new InputLabel(Calculation.Options.Lang, "labDpShRange", true, true),
                    new InputNumber(Calculation.Options.Lang, InputData.ShellRange, true),
                    new InputLabel(Calculation.Options.Lang, "", false, true)
                });
            el.ChangeEvent += ChangeEvent_ShellRange;
            el.ActionButton1 = new InputButton(Calculation.Options.Lang, "Show Info", false)
            {
                ButtonAction = UILogicButtonAction.ShellRange,
                ButtonType = UILogicButtonType.InfoButton
            };
            InputElements.Add(el);
            Update_ShellRange(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected void Update_ShellRange(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, UILogicElementIndex.ShellRange))
                return; //exit if element is not present
            el.IsVisible = InputData.Flags_PreselCapa;
            // Handled like GetTeDewRange: limits, auto text, value and unit are applied only on
            // success, and InputData.ShellRange is not assigned here.
            EditResult res = Calculation.GetShellRange(reset == UIResetMode.Reset);
            if (res.ErrorCode == 0)
            {
                InputNumber i = el.Fields[1] as InputNumber;
                i.Minimum = res.Min;
                i.Maximum = res.Max;
                i.AutoText = res.Text;
                el.SetField(1, res.Value);
                el.SetField(2, res.Unit);
            }
            if (chain == UIChainMode.Chained)
                ChainUpdate_ShellRange(chain, reset);
        }

        protected virtual void ChainUpdate_ShellRange(UIChainMode chain, UIResetMode reset) {
        }

        /// <summary>
        /// Stores a changed shell range inside an opPntChg bracket, then chains Normal; other
        /// fields and unchanged values are ignored.
        /// </summary>
        private void ChangeEvent_ShellRange(object sender, InputChangeEventArgs e) {
            if (e.fieldIndex != 1)
                return;

            var val = (double)e.value;
            if (InputData.ShellRange != val)
            {
                this.BeginDataUpdate(opPntChg: true);
                try {
                    InputData.ShellRange = val;
                    ChainUpdate_ShellRange(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally {
                    this.EndDataUpdate();
                }
            }
        }
        #endregion ShellRange

        #region Circuits
        /// <summary>
        /// Builds the first circuit row: number field preset to InputData.Circuit1 and a unit label
        /// at index 2, then one Unchained Reset update.
        /// </summary>
        protected void AddInput_Circuit1()
        {
            InputElement el = new InputElement(UILogicElementIndex.Circuit1, InputElementType.LabelEditLabel, true,
                new InputField[]
                {
                    new InputLabel(Calculation.Options.Lang,"labC1", true,true),
                    new InputNumber(Calculation.Options.Lang, InputData.Circuit1, true),
                    new InputLabel(Calculation.Options.Lang,"",false,true)
                });
            el.ChangeEvent += ChangeEvent_Circuit1;
            InputElements.Add(el);
            Update_Circuit1(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected void Update_Circuit1(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, UILogicElementIndex.Circuit1))
                return; //exit if element is not present
            // Circuit rows depend only on the Usergroup_SQD user flag, not on the preselection
            // flag.
            el.IsVisible = Calculation.User.Usergroup_SQD;
            InputNumber i = el.Fields[1] as InputNumber;
            // The range is fixed in code at 0 to 100 rather than taken from the calculation.
            i.Minimum = 0;
            i.Maximum = 100;

            // Reset defaults per unit system; both are 50, so a Reset shows 50 whether
            // Flags_IPUnits is set or not.
            int def_si = 50;
            int def_ip = 50;

            // A Reset writes the default into the field only, leaving InputData.Circuit1
            // unassigned here; a Normal call shows the stored InputData.Circuit1. Example: Reset
            // with Flags_IPUnits true picks def_ip, casts 50 to 50.0 and sets field 1.
            if (reset == UIResetMode.Reset)
                el.SetField(1, (double)((Calculation.Input.Flags_IPUnits) ? def_ip : def_si));
            else
                el.SetField(1, InputData.Circuit1);

            // The unit label is the metre unit text for the active unit system; the number itself
            // is not converted here.
            el.SetField(2, Converter.Units(enUnits.m, Calculation.Input.Flags_IPUnits));

            if (chain == UIChainMode.Chained)
                ChainUpdate_Circuit1(chain, reset);
        }

        protected virtual void ChainUpdate_Circuit1(UIChainMode chain, UIResetMode reset) {
        }

        /// <summary>
        /// Stores a changed Circuit1 value inside an opPntChg bracket, then chains Normal.
        /// </summary>
        private void ChangeEvent_Circuit1(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex != 1)
                return;

            var val = (double)e.value;
            if (InputData.Circuit1 != val)
            {
                this.BeginDataUpdate(opPntChg: true);
                try
                {
                    InputData.Circuit1 = val;
                    ChainUpdate_Circuit1(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    this.EndDataUpdate();
                }
            }
        }

        /// <summary>
        /// Builds the second circuit row exactly like the first, with caption key labC2 and
        /// InputData.Circuit2.
        /// </summary>
        protected void AddInput_Circuit2()
        {
            InputElement el = new InputElement(UILogicElementIndex.Circuit2, InputElementType.LabelEditLabel, true,
                new InputField[]
                {
                    new InputLabel(Calculation.Options.Lang,"labC2", true,true),
                    new InputNumber(Calculation.Options.Lang, InputData.Circuit2, true),
                    new InputLabel(Calculation.Options.Lang,"",false,true)
                });
            el.ChangeEvent += ChangeEvent_Circuit2;
            InputElements.Add(el);
            Update_Circuit2(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected void Update_Circuit2(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, UILogicElementIndex.Circuit2))
                return; //exit if element is not present
            el.IsVisible = Calculation.User.Usergroup_SQD;
            InputNumber i = el.Fields[1] as InputNumber;
            i.Minimum = 0;
            i.Maximum = 100;

            // Both defaults are 100 here, so a Reset shows 100 in either unit system.
            int def_si = 100;
            int def_ip = 100;

            // As for Circuit1, a Reset sets only the field; a Normal call mirrors
            // InputData.Circuit2.
            if (reset == UIResetMode.Reset)
                el.SetField(1, (double)((Calculation.Input.Flags_IPUnits) ? def_ip : def_si));
            else
                el.SetField(1, InputData.Circuit2);

            el.SetField(2, Converter.Units(enUnits.m, Calculation.Input.Flags_IPUnits));

            if (chain == UIChainMode.Chained)
                ChainUpdate_Circuit2(chain, reset);
        }

        protected virtual void ChainUpdate_Circuit2(UIChainMode chain, UIResetMode reset) {
        }

        /// <summary>
        /// Same handling as Circuit1: field 1 only, changed values only, opPntChg bracket, chain
        /// Normal.
        /// </summary>
        private void ChangeEvent_Circuit2(object sender, InputChangeEventArgs e) {
            if (e.fieldIndex != 1)
                return;

            var val = (double)e.value;
            if (InputData.Circuit2 != val)
            {
                this.BeginDataUpdate(opPntChg: true);
                try
                {
                    InputData.Circuit2 = val;
                    ChainUpdate_Circuit2(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    this.EndDataUpdate();
                }
            }
        }

        /// <summary>
        /// Builds the third circuit row with caption key labC3 and InputData.Circuit3.
        /// </summary>
        protected void AddInput_Circuit3()
        {
            InputElement el = new InputElement(UILogicElementIndex.Circuit3, InputElementType.LabelEditLabel, true,
                new InputField[]
                {
                    new InputLabel(Calculation.Options.Lang,"labC3", true,true),
                    new InputNumber(Calculation.Options.Lang, InputData.Circuit3, true),
                    new InputLabel(Calculation.Options.Lang,"",false,true)
                });
            el.ChangeEvent += ChangeEvent_Circuit3;
            InputElements.Add(el);
            Update_Circuit3(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected void Update_Circuit3(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, UILogicElementIndex.Circuit3))
                return; //exit if element is not present
            el.IsVisible = Calculation.User.Usergroup_SQD;
            InputNumber i = el.Fields[1] as InputNumber;
            i.Minimum = 0;
            i.Maximum = 100;
            // Circuit3 has no reset default: Reset and Normal calls both show InputData.Circuit3.
            el.SetField(1, InputData.Circuit3);

            el.SetField(2, Converter.Units(enUnits.m, Calculation.Input.Flags_IPUnits));

            if (chain == UIChainMode.Chained)
                ChainUpdate_Circuit3(chain, reset);
        }

        protected virtual void ChainUpdate_Circuit3(UIChainMode chain, UIResetMode reset) {
        }

        /// <summary>
        /// Same handling as the other circuit rows, storing into InputData.Circuit3.
        /// </summary>
        private void ChangeEvent_Circuit3(object sender, InputChangeEventArgs e) {
            if (e.fieldIndex != 1)
                return;

            var val = (double)e.value;
            if (InputData.Circuit3 != val)
            {
                this.BeginDataUpdate(opPntChg: true);
                try
                {
                    InputData.Circuit3 = val;
                    ChainUpdate_Circuit3(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    this.EndDataUpdate();
                }
            }
        }

        /// <summary>
        /// Builds the fourth circuit row with caption key labC4 and InputData.Circuit4.
        /// </summary>
        protected void AddInput_Circuit4()
        {
            InputElement el = new InputElement(UILogicElementIndex.Circuit4, InputElementType.LabelEditLabel, true,
                new InputField[]
                {
                    new InputLabel(Calculation.Options.Lang,"labC4", true,true),
                    new InputNumber(Calculation.Options.Lang, InputData.Circuit4, true),
                    new InputLabel(Calculation.Options.Lang,"",false,true)
                });
            el.ChangeEvent += ChangeEvent_Circuit4;
            InputElements.Add(el);
            Update_Circuit4(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected void Update_Circuit4(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, UILogicElementIndex.Circuit4))
                return; //exit if element is not present
            el.IsVisible = Calculation.User.Usergroup_SQD;
            InputNumber i = el.Fields[1] as InputNumber;
            i.Minimum = 0;
            i.Maximum = 100;
            // As for Circuit3, the field always mirrors InputData.Circuit4, whatever the reset
            // mode.
            el.SetField(1, InputData.Circuit4);

            el.SetField(2, Converter.Units(enUnits.m, Calculation.Input.Flags_IPUnits));

            if (chain == UIChainMode.Chained)
                ChainUpdate_Circuit4(chain, reset);
        }

        protected virtual void ChainUpdate_Circuit4(UIChainMode chain, UIResetMode reset) {
        }

        /// <summary>
        /// Same handling as the other circuit rows, storing into InputData.Circuit4.
        /// </summary>
        private void ChangeEvent_Circuit4(object sender, InputChangeEventArgs e) {
            if (e.fieldIndex != 1)
                return;

            var val = (double)e.value;
            if (InputData.Circuit4 != val)
            {
                this.BeginDataUpdate(opPntChg: true);
                try {
                    InputData.Circuit4 = val;
                    ChainUpdate_Circuit4(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally {
                    this.EndDataUpdate();
                }
            }
        }
        #endregion Circuits

        #region Basetemperature
        /// <summary>
        /// Builds the base-temperature row with caption key GLOB_BezTemp and a combo box preset to
        /// InputData.BaseTemp.
        /// </summary>
        protected void AddInput_BaseTemp()
        {
            InputElement el = new InputElement(UILogicElementIndex.BaseTemp, InputElementType.LabelComboBox, true,
                new InputField[] { 
                    new InputLabel(Calculation.Options.Lang, "GLOB_BezTemp", true,true),
                    new InputComboBox(Calculation.Options.Lang, InputData.BaseTemp, true)
                });
            el.ChangeEvent += ChangeEvent_BaseTemp;
            InputElements.Add(el);
            Update_BaseTemp(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        
        protected void Update_BaseTemp(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // The lookup is written out here instead of using CanFindElement; when no row is found
            // the method ends quietly.
            if (el == null)
                el = FindElement(UILogicElementIndex.BaseTemp);
            if (el == null) return;

            // No visibility is set for this row, so it keeps its current IsVisible state.
            InputComboBox i = (InputComboBox)el.Fields[1];
            // GetBaseTempList takes no reset flag, so Reset and Normal calls fetch the list alike;
            // these items carry their choice in type rather than value.
            var listresult = Calculation.GetBaseTempList();
            List<ComboBoxElement> lst = new List<ComboBoxElement>();
            if (listresult.ErrorCode == 0)
            {
                foreach (var d in listresult.Data) {
                    lst.Add(new ComboBoxElement(Calculation.Options, d.text, false, d.type));
                }
            }
            else {
                GlobalOptions.WriteLog(new String[]{
                "Update_BaseTemp",
                "Error in GetBaseTempList()",
                listresult.ErrorText,
                Calculation.Input.ModulID.ToString()});
            }
            i.UpdateComboBox(lst.ToArray(), listresult.NewItemIndex);

            // The chosen type is stored as InputData.BaseTemp; ChangeEvent_BaseTemp casts it back
            // to enBaseTemp.
            if (listresult.Data.Count > 0)
                i.Value = InputData.BaseTemp = listresult.Data[i.SelectedIndex].type;

            if (chain == UIChainMode.Chained)
                ChainUpdate_BaseTemp(chain, reset);
        }

        protected virtual void ChainUpdate_BaseTemp(UIChainMode chain, UIResetMode reset) {
        }

        /// <summary>
        /// Stores a changed base temperature inside the update bracket. It calls no chain hook, so
        /// ChainUpdate_BaseTemp runs only through a Chained Update_BaseTemp.
        /// </summary>
        private void ChangeEvent_BaseTemp(object sender, InputChangeEventArgs e) {
            if (e.fieldIndex != 1)
                return;

            var val = (enBaseTemp)e.value;
            if (InputData.BaseTemp != val)
            {
                this.BeginDataUpdate();
                try
                {
                    InputData.BaseTemp = val;
                }
                finally {
                    this.EndDataUpdate();
                }
            }
        }
        #endregion BaseTemperature

        #region Series
        /// <summary>
        /// Builds the series row: combo box preset to InputData.Series plus an info button created
        /// disabled; the first update then sets the button state through EnableSeriesActionButton.
        /// </summary>
        protected void AddInput_Series()
        {
            InputElement el = new InputElement(UILogicElementIndex.Series, InputElementType.LabelComboBox, true,
                new InputField[]
                {
                    new InputLabel(Calculation.Options.Lang, "GLOB_Serie",true,true),
                    new InputComboBox(Calculation.Options.Lang, InputData.Series, true)
                });
            el.ActionButton1 = new InputButton(Calculation.Options.Lang, "Show Info", false) {
                ButtonAction = UILogicButtonAction.SeriesInfo,
                ButtonType = UILogicButtonType.InfoButton,
                Enabled = false
            };
            el.ChangeEvent += ChangeEvent_Series;
            InputElements.Add(el);
            Update_Series(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        
        protected void Update_Series(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // Same explicit lookup as Update_BaseTemp; no visibility is set for this row.
            if (el == null)
                el = FindElement(UILogicElementIndex.Series);
            if (el == null) return;

            InputComboBox i = (InputComboBox)el.Fields[1];

            var listresult = Calculation.GetSeriesList();
            List<ComboBoxElement> lst = new List<ComboBoxElement>();
            if (listresult.ErrorCode == 0)
            {
                foreach (var d in listresult.Data) {
                    lst.Add(new ComboBoxElement(Calculation.Options, d.text, false, d.type));
                }
                // A negative WarningCode from a successful list call is copied into InputData's
                // input error code and text; zero or positive warnings are not copied, and an
                // error result copies nothing.
                if (listresult.WarningCode < 0) {
                    InputData.InputErrorCode = listresult.WarningCode;
                    InputData.InputErrorText = listresult.WarningText;
                }
            }
            else {
                GlobalOptions.WriteLog(new String[]{
                "Update_Series",
                "Error in GetSeriesList()",
                listresult.ErrorText,
                Calculation.Input.ModulID.ToString()});
            }
            i.UpdateComboBox(lst.ToArray(), listresult.NewItemIndex);
            // The selected type becomes InputData.Series; with an empty list the previous series
            // stays.
            if (listresult.Data.Count > 0)
                i.Value = InputData.Series = listresult.Data[i.SelectedIndex].type;

            // The info button is re-evaluated after InputData.Series is stored, so it follows the
            // selection the calculation just made.
            EnableSeriesActionButton();

            if (chain == UIChainMode.Chained)
                ChainUpdate_Series(chain, reset);
        }

        protected virtual void ChainUpdate_Series(UIChainMode chain, UIResetMode reset) {
        }

        /// <summary>
        /// Empty virtual hook with the same signature as the row hooks, for derived classes to
        /// override.
        /// </summary>
        protected virtual void ChainUpdate_Application(UIChainMode chain, UIResetMode reset) {
        }

        /// <summary>
        /// Handles a series change: besides storing the value it sets FCType, may reset the
        /// temperature rows and refreshes the info button, all before the chain hook.
        /// </summary>
        private void ChangeEvent_Series(object sender, InputChangeEventArgs e) {
            if (e.fieldIndex != 1)
                return;

            var val = (enSeries)e.value;
            if (InputData.Series != val)
            {
                this.BeginDataUpdate();
                try {
                    InputData.Series = val;

                    // The series decides the FC type before any dependent row runs: the four
                    // listed series get Internal, every other series WithoutFC. Example: switching
                    // from VCH_SERIES to VMLH_SERIES changes FCType from Internal to WithoutFC.
                    if ((InputData.Series == enSeries.VCH_SERIES) ||
                        (InputData.Series == enSeries.CMV_SERIES) ||
                        (InputData.Series == enSeries.TANDEM_CHILLER_BOOSTER) ||
                        (InputData.Series == enSeries.SHAUC_W_ECO_BOOSTER))
                        InputData.FCType = enFCType.Internal;
                    else
                        InputData.FCType = enFCType.WithoutFC;

                    // For this series the evaporating and condensing temperature rows are reset
                    // on their own (Unchained) before the series' dependents run.
                    if (InputData.Series == enSeries.VMLH_SERIES){
                        Update_Temp0(UIChainMode.Unchained, UIResetMode.Reset);
                        Update_TempCond(UIChainMode.Unchained, UIResetMode.Reset);
                    }

                    // The button state follows the new series before the hook runs.
                    EnableSeriesActionButton();

                    // The series hook runs last, after FCType and, for VMLH_SERIES, both
                    // temperature rows have been updated.
                    ChainUpdate_Series(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally {
                    this.EndDataUpdate();
                }
            }
        }

        /// <summary>
        /// Enables the series info button only when the inherited module is Mod_GenericHP and the
        /// series is one of the four listed; under any other module it is disabled. A row that is
        /// not found, or has no action button, leaves nothing to do.
        /// </summary>
        private void EnableSeriesActionButton(InputElement el = null)
        {
            if (el == null)
                el = FindElement(UILogicElementIndex.Series);
            if (el == null) return;
            if (el.ActionButton1 == null) return;

            if (Calculation.InheritedModule == enModulID.Mod_GenericHP) {
                el.ActionButton1.Enabled = ((InputData.Series == enSeries.OCTAGON) ||
                     (InputData.Series == enSeries.OCTAGON_2PHP) ||
                     (InputData.Series == enSeries.GEO_NATUR_50) ||
                     (InputData.Series == enSeries.HEATLINE));
            }
            else {
                el.ActionButton1.Enabled = false;
            }
        } 
        #endregion

        #region ComprKind
        /// <summary>
        /// Builds the compressor-kind row with caption key HKLH_Bauart and a combo box preset to
        /// InputData.ComprKind.
        /// </summary>
        protected void AddInput_ComprKind()
        {
            InputElement el = new InputElement(UILogicElementIndex.ComprKind, InputElementType.LabelComboBox, true,
                new InputField[] {
                    new InputLabel(Calculation.Options.Lang, "HKLH_Bauart", true,true),
                    new InputComboBox(Calculation.Options.Lang, InputData.ComprKind, true)
                });
            el.ChangeEvent += ChangeEvent_ComprKind;
            InputElements.Add(el);
            Update_ComprKind(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected void Update_ComprKind(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // Same explicit lookup as Update_BaseTemp; no visibility is set for this row.
            if (el == null)
                el = FindElement(UILogicElementIndex.ComprKind);
            if (el == null) return;

            InputComboBox i = (InputComboBox)el.Fields[1];

            List<ComboBoxElement> lst = new List<ComboBoxElement>();
            // GetComprKindList takes no reset flag; its items carry their choice in type.
            var listresult = Calculation.GetComprKindList();
            if (listresult.ErrorCode == 0)
            {
                foreach (var d in listresult.Data) {
                    lst.Add(new ComboBoxElement(Calculation.Options, d.text, false, d.type)); 
                }
            }
            else {
                GlobalOptions.WriteLog(new String[]{
                "Update_ComprKind",
                "Error in GetComprKindList()",
                listresult.ErrorText,
                Calculation.Input.ModulID.ToString()});
            }
            i.UpdateComboBox(lst.ToArray(), listresult.NewItemIndex);

            // The selected type becomes InputData.ComprKind; with an empty list the old value
            // stays.
            if (listresult.Data.Count > 0)
                i.Value = InputData.ComprKind = listresult.Data[i.SelectedIndex].type;

            if (chain == UIChainMode.Chained)
                ChainUpdate_ComprKind(chain, reset);
        }

        protected virtual void ChainUpdate_ComprKind(UIChainMode chain, UIResetMode reset) {
        }

        /// <summary>
        /// Stores a changed compressor kind and chains Normal inside the update bracket; other
        /// fields and unchanged values are ignored.
        /// </summary>
        private void ChangeEvent_ComprKind(object sender, InputChangeEventArgs e) {
            if (e.fieldIndex != 1)
                return;
            
            var val = (enComprKind)e.value;
            if (InputData.ComprKind != val)
            {
                this.BeginDataUpdate();
                try {
                    InputData.ComprKind = val;
                    ChainUpdate_ComprKind(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally {
                    this.EndDataUpdate();
                }
            }
        }
        #endregion

        #region MotorSeries
        /// <summary>
        /// Builds the motor-series row with caption key td_motv and a combo box preset to
        /// InputData.MotorSeries.
        /// </summary>
        protected void AddInput_MotorSeries()
        {
            InputElement el = new InputElement(UILogicElementIndex.MotorSeries, InputElementType.LabelComboBox, true,
                new InputField[]
                {
                    new InputLabel(Calculation.Options.Lang,"td_motv",true,true),
                    new InputComboBox(Calculation.Options.Lang,InputData.MotorSeries,true)
                });
            el.ChangeEvent += ChangeEvent_MotorSeries;
            InputElements.Add(el);
            Update_MotorSeries(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        
        /// <summary>
        /// Follows Update_ComprKind step for step against GetMotorSeriesList: explicit lookup, no
        /// visibility change, items keyed by type, selected type stored in InputData.MotorSeries,
        /// hook only when Chained.
        /// </summary>
        protected void Update_MotorSeries(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
                el = FindElement(UILogicElementIndex.MotorSeries);
            if (el == null) return;

            InputComboBox i = (InputComboBox)el.Fields[1];
            
            List<ComboBoxElement> lst = new List<ComboBoxElement>();
            var listresult = Calculation.GetMotorSeriesList();
            if (listresult.ErrorCode == 0)
            {
                foreach (var d in listresult.Data) {
                    lst.Add(new ComboBoxElement(Calculation.Options, d.text, false, d.type));
                }
            }
            else {
                GlobalOptions.WriteLog(new String[]{
                "Update_MotorSeries",
                "Error in GetMotorSeriesList()",
                listresult.ErrorText,
                Calculation.Input.ModulID.ToString()});
            }
            i.UpdateComboBox(lst.ToArray(), listresult.NewItemIndex);

            if (listresult.Data.Count > 0)
                i.Value = InputData.MotorSeries = listresult.Data[i.SelectedIndex].type;

            if (chain == UIChainMode.Chained)
                ChainUpdate_MotorSeries(chain, reset);
        }

        protected virtual void ChainUpdate_MotorSeries(UIChainMode chain, UIResetMode reset) {
        }

        /// <summary>
        /// Same pattern as the compressor-kind handler: field 1 only, changed values only, hook
        /// chained with Normal.
        /// </summary>
        private void ChangeEvent_MotorSeries(object sender, InputChangeEventArgs e) {
            if (e.fieldIndex != 1)
                return;

            var val = (enMotorSeries)e.value;
            if (InputData.MotorSeries != val)
            {
                this.BeginDataUpdate();
                try {
                    InputData.MotorSeries = val;
                    ChainUpdate_MotorSeries(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally {
                    this.EndDataUpdate();
                }
            }
        }
        #endregion
    }
}
