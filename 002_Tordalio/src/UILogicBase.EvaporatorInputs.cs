/*
 * Builds the evaporator-side input elements (ids between 60007 and 60019, plus 60024) of the
 * partial UILogicBase and keeps them in step with InputData, reading lists, ranges, defaults and
 * units from Calculation. Most ids follow three steps: an AddInput method creates the element,
 * subscribes its change handler, appends it to InputElements and runs an unchained Update. The
 * change handler filters by field index, ignores unchanged values and writes InputData between
 * BeginDataUpdate and EndDataUpdate. The Update method refills the element and, only in chained
 * mode, calls a virtual ChainUpdate hook that derived classes override to refresh dependent
 * inputs. InputData.Flags_PreselCapa is shared by the capacity, radio, model and pressure-drop
 * elements, and the shell-side combos refresh one another in a fixed order.
 */
using GalreVel;
using System;
using System.Collections.Generic;
using System.Linq;

// **********************************
// UILogicBase.cs: 
// Definiton of UI logic ad C# code
// **********************************


namespace Tordalio
{
    public partial class UILogicBase : IDisposable
    {
        // calc, Calculation, InputData and InputElements are declared in UILogicBase.cs.





        protected virtual void ChainUpdate_HeatingFluidFreezP(UIChainMode chain, UIResetMode reset) { }
        /// <summary>
        /// Acts only on field 1, the number box, and only when the new value differs from the
        /// stored one, so an edit that leaves the value unchanged starts no data update and no
        /// chain.
        /// </summary>
        private void ChangeEvent_HeatingFluidFreezP(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex != 1) return; else // Filter for relevant element 60007 and field no.
            {
                // The unboxing cast expects field 1 to raise a boxed double; a boxed value of any
                // other type would throw InvalidCastException.
                double value = (double)e.value;
                // NaN never equals itself, so a NaN edit arriving while NaN is stored still counts
                // as a change and goes through the update.
                if (InputData.HeatingFluidFreezP != value)
                {
                    // The finally block pairs every BeginDataUpdate with an EndDataUpdate, even
                    // when the write or the chain hook throws.
                    BeginDataUpdate();
                    try
                    {
                        InputData.HeatingFluidFreezP = value;
                        // Chained mode with Normal reset lets a derived class refresh dependent
                        // inputs without forcing them back to defaults.
                        ChainUpdate_HeatingFluidFreezP(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        /// <summary>
        /// AddInput-style callers pass the element they just built; other callers pass null and let
        /// CanFindElement supply it by id through the ref parameter. When CanFindElement returns
        /// false the method changes nothing.
        /// </summary>
        protected void Update_HeatingFluidFreezP(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, 60007)) return;

            // The freezing-point input is shown only when HeatingFluid is Other; the concentration
            // input 60008 uses the opposite test, so exactly one of the two is visible.
            el.IsVisible = InputData.HeatingFluid == enHeatingFluid.Other;

            double d;
            // NaN is passed as the reset default and the stored value as the alternative. The
            // chosen value is written both to field 1 and back into InputData so the display and
            // the data agree.
            d = GetResetValue<double>(reset, double.NaN, InputData.HeatingFluidFreezP);
            el.SetField(1, d);
            InputData.HeatingFluidFreezP = d;
            // Field 2 shows the temperature unit, switched to IP units when
            // calc.Options.UnitSystem is IP.
            el.SetField(2, Converter.Units(enUnits.T, (calc.Options.UnitSystem == enUnitSystem.IP)));

            // Unchained calls, such as the one from construction, stop here and cascade to no
            // other input.
            if (chain == UIChainMode.Chained) ChainUpdate_HeatingFluidFreezP(chain, reset);
        }

        /// <summary>
        /// Creates element 60024 as label, combo box and unit label, then fills it with an
        /// unchained Reset update so the combo already holds Calculation's list when first shown.
        /// </summary>
        protected void AddInput_OilConcentrationMass()
        {
            InputElement el = new InputElement(60024, InputElementType.LabelComboBoxLabel, true,
                new InputLabel(Calculation.Options.Lang, "labOilConc", true, true),
                new InputComboBox(Calculation.Options.Lang, InputData.OilConcentrationMass, true),
                new InputLabel(Calculation.Options.Lang, "", true, true));
            el.ChangeEvent += ChangeEvent_OilConcentrationMass;
            InputElements.Add(el);
            Update_OilConcentrationMass(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        protected virtual void ChainUpdate_OilConcentrationMass(UIChainMode chain, UIResetMode reset) { }
        /// <summary>
        /// Only the combo field (index 1) is handled; nothing is written when the selected enum
        /// value is already stored.
        /// </summary>
        private void ChangeEvent_OilConcentrationMass(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex != 1) return; else // Filter for relevant element 60024 and field no.
            {
                // The cast expects e.value to be a boxed enOilConcentrationMass.
                enOilConcentrationMass value = (enOilConcentrationMass)e.value;
                if (InputData.OilConcentrationMass != value)
                {
                    BeginDataUpdate();
                    try
                    {
                        InputData.OilConcentrationMass = value;
                        ChainUpdate_OilConcentrationMass(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        /// <summary>
        /// Rebuilds the combo from Calculation.OilConcentrationMassList and copies the selected
        /// entry back into InputData.
        /// </summary>
        protected void Update_OilConcentrationMass(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, 60024)) return;
            // Visibility follows Calculation.User.Usergroup_SQD alone, independent of any other
            // input.
            el.IsVisible = Calculation.User.Usergroup_SQD;

            InputComboBox cb = (InputComboBox)el.Fields[1];
            // The list is requested with its reset flag true only in Reset mode.
            GetGenericListResult<enOilConcentrationMass> oilConcMass = Calculation.OilConcentrationMassList(reset == UIResetMode.Reset);
            List<ComboBoxElement> cbl = new List<ComboBoxElement>();
            // On a nonzero ErrorCode no items are added and the error text is logged, so the combo
            // is refilled with an empty list.
            if (oilConcMass.ErrorCode == 0)
            {
                foreach (GetGenericListResult<enOilConcentrationMass>.ListItem item in oilConcMass.Data)
                {
                    cbl.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.value));
                }
            }

            else
            {
                GlobalOptions.WriteLog("Update_OilConcentrationMass", "Error in GetRefrigerantsList()", oilConcMass.ErrorText, Calculation.Input.ModulID.ToString());
            }

            // NewItemIndex from the list result is passed as the selection to apply.
            cb.UpdateComboBox(cbl.ToArray(), oilConcMass.NewItemIndex);

            // Data is indexed with the combo's SelectedIndex only when it has entries; the combo
            // items are built in the same order as Data, so the index maps to the matching list
            // item.
            if (oilConcMass.Data.Count > 0)
            {
                // The chained assignment stores the same enum value in the combo and in InputData.
                cb.Value = InputData.OilConcentrationMass = oilConcMass.Data[cb.SelectedIndex].value;
            }
            if (chain == UIChainMode.Chained) ChainUpdate_OilConcentrationMass(chain, reset);
        }

        

        /// <summary>
        /// Creates element 60008 with an unbounded number box; Update_Concentration then applies
        /// the real limits.
        /// </summary>
        protected void AddInput_Concentration()
        {
            InputElement el = new InputElement(60008, InputElementType.LabelEditLabel, true,
                new InputLabel(Calculation.Options.Lang, "labConc", true, true),
                new InputNumber(Calculation.Options.Lang, InputData.Concentration, true, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", true, true));
            el.ChangeEvent += ChangeEvent_Concentration;
            InputElements.Add(el);
            Update_Concentration(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        protected virtual void ChainUpdate_Concentration(UIChainMode chain, UIResetMode reset) { }
        private void ChangeEvent_Concentration(object sender, InputChangeEventArgs e)
        {
            // Only field 1 is handled; other field indices return at once.
            if (e.fieldIndex != 1) return; else // Filter for relevant element 60008 and field no.
            {
                double value = (double)e.value;
                // An equal value leaves InputData untouched and skips the chain hook.
                if (InputData.Concentration != value)
                {
                    BeginDataUpdate();
                    try
                    {
                        InputData.Concentration = value;
                        ChainUpdate_Concentration(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        /// <summary>
        /// Unlike most edit fields here, the value shown comes from InputData.Concentration, while
        /// only the limits and enabled state come from Calculation.
        /// </summary>
        protected void Update_Concentration(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, 60008)) return;

            // Shown only when HeatingFluid is not Other, the complement of the freezing-point
            // input 60007.
            el.IsVisible = InputData.HeatingFluid != enHeatingFluid.Other;
            // Calculation is asked to reset the concentration edit only in Reset mode.
            EditResult conc = Calculation.GetConcentrationEdit(reset == UIResetMode.Reset);
            InputNumber ein = el.Fields[1] as InputNumber;
            // The limits are copied before the value is set, so the box checks the value against
            // the current range.
            ein.Minimum = conc.Min;
            ein.Maximum = conc.Max;
            el.SetField(1, InputData.Concentration);
            // The unit label uses the undefined unit, with the IP flag taken from
            // Calculation.Input.Flags_IPUnits.
            el.SetField(2, Converter.Units(enUnits.undefined, Calculation.Input.Flags_IPUnits));
            // Whether the fields can be edited follows conc.Enabled.
            el.EnableFields(true, conc.Enabled);
            if (chain == UIChainMode.Chained) ChainUpdate_Concentration(chain, reset);
        }

        /// <summary>
        /// Creates element 60009: a mode combo bound to ShellSide1, a number box for
        /// ShellSide1Number and a unit label. The number box receives InputData.Flags_PreselCapa
        /// where the other elements pass true.
        /// </summary>
        protected void AddInput_EvaporatorCapacity()
        {
            InputElement el = new InputElement(60009, InputElementType.ComboBoxEditLabel, true,
                new InputComboBox(Calculation.Options.Lang, InputData.ShellSide1, true),
                new InputNumber(Calculation.Options.Lang, InputData.ShellSide1Number, InputData.Flags_PreselCapa, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", false, true));
            el.ChangeEvent += ChangeEvent_EvaporatorCapacity;
            InputElements.Add(el);
            Update_EvaporatorCapacity(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// Field 0 changes the ShellSide1 mode and refreshes the dependent inputs; field 1 only
        /// stores the number.
        /// </summary>
        private void ChangeEvent_EvaporatorCapacity(object sender, InputChangeEventArgs e)
        {// Filter for relevant element 60009 and field no.
            if (e.fieldIndex == 0)
            {
                enShellSide1 value = (enShellSide1)e.value;
                if (InputData.ShellSide1 != value)
                {
                    BeginDataUpdate();
                    try
                    {
                        InputData.ShellSide1 = value;
                        // This element is refreshed with Reset first, so its edit range, text and
                        // value are fetched again for the new mode.
                        Update_EvaporatorCapacity(UIChainMode.Unchained, UIResetMode.Reset);
                        // ShellSide2 and then ShellSide3 are refreshed unchained with Reset, so
                        // each re-selects its combo and resets its edit only if its own selection
                        // moved.
                        Update_ShellSide2(UIChainMode.Unchained, UIResetMode.Reset);
                        Update_ShellSide3(UIChainMode.Unchained, UIResetMode.Reset);
                        
                        // This handler calls ChainUpdate_EvapCapacity, while the chained path of
                        // Update_EvaporatorCapacity calls ChainUpdate_EvaporatorCapacity;
                        // overrides must use the hook that matches the trigger.
                        ChainUpdate_EvapCapacity(UIChainMode.Chained, UIResetMode.Normal);

                    }
                    finally { EndDataUpdate(); }
                }
            }
            else if (e.fieldIndex == 1)
            {
                // A number edit is stored without calling any chain hook or refreshing other
                // elements.
                double value = (double)e.value;
                if (InputData.ShellSide1Number != value)
                {
                    BeginDataUpdate();
                    try
                    {
                        InputData.ShellSide1Number = value;
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }
        protected virtual void ChainUpdate_EvaporatorCapacity(UIChainMode chain, UIResetMode reset) { }
        protected virtual void ChainUpdate_EvapCapacity(UIChainMode chain, UIResetMode reset) { }
        /// <summary>
        /// Two steps: the combo is rebuilt from GetEvaporatorCapacityList, then the number box
        /// takes range, auto text, value and unit from GetEvaporatorCapacityEdit.
        /// </summary>
        protected void Update_EvaporatorCapacity(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, 60009)) return;

            InputComboBox cb = (InputComboBox)el.Fields[0];
            // The list is requested without a reset flag, so every reset mode rebuilds it the same
            // way.
            GetGenericListResult<enShellSide1> shellSide1ModeList = Calculation.GetEvaporatorCapacityList();
            List<ComboBoxElement> cbl = new List<ComboBoxElement>();
            // On error nothing is added and the error text is logged; the combo is then given an
            // empty item array.
            if (shellSide1ModeList.ErrorCode == 0)
            {
                foreach (GetGenericListResult<enShellSide1>.ListItem item in shellSide1ModeList.Data)
                {
                    cbl.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.value));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_TempLiquid", "Error in GetLiqTempModeList()", shellSide1ModeList.ErrorText, Calculation.Input.ModulID.ToString());
            }

            cb.UpdateComboBox(cbl.ToArray(), shellSide1ModeList.NewItemIndex);

            // The selected list entry is written to both the combo and InputData.ShellSide1 before
            // the edit is requested, so the edit values are computed for the mode now selected.
            if (shellSide1ModeList.Data.Count > 0)
            {
                cb.Value = InputData.ShellSide1 = shellSide1ModeList.Data[cb.SelectedIndex].value;
            }
            

            // The edit is reset only in Reset mode.
            EditResult shellSide1Mode = Calculation.GetEvaporatorCapacityEdit(reset == UIResetMode.Reset);
                
            // On a nonzero ErrorCode the number box keeps its earlier limits, text, value and
            // unit.
            if (shellSide1Mode.ErrorCode == 0)
            {
                InputNumber ein = el.Fields[1] as InputNumber;
                ein.Minimum = shellSide1Mode.Min;
                ein.Maximum = shellSide1Mode.Max;
                ein.AutoText = shellSide1Mode.Text;
                // Unlike the concentration input, value and unit come from the calculation result
                // rather than from InputData.
                el.SetField(1, shellSide1Mode.Value);
                el.SetField(2, shellSide1Mode.Unit);
            }
            if (chain == UIChainMode.Chained) ChainUpdate_EvaporatorCapacity(chain, reset);
        }



        /// <summary>
        /// Creates element 60010, a single radio button labelled lab_automode, initially checked
        /// when Flags_PreselCapa is false.
        /// </summary>
        protected void AddInput_EvaporatorRadioButton()
        {
            InputElement el = new InputElement(60010, InputElementType.RadioLabel, true,
                new InputRadioButton(Calculation.Options.Lang, "lab_automode", true, !InputData.Flags_PreselCapa, true));
            el.ChangeEvent += ChangeEvent_EvaporatorRadioButton;
            InputElements.Add(el);
            Update_EvaporatorRadioButton(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// Only field 0 is handled. The radio state is stored in Flags_PreselCapa as it is, without
        /// the inversion used by the 60011 handler.
        /// </summary>
        private void ChangeEvent_EvaporatorRadioButton(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)// Filter for relevant element 60010 and field no.
            {
                bool value = (bool)e.value;
                if (value != InputData.Flags_PreselCapa)
                {
                    BeginDataUpdate();
                    try
                    {
                        InputData.Flags_PreselCapa = value;
                        // The flag is written before CheckFastDeliveryProducts and
                        // ChainUpdate_First run, so both see the new value.
                        CheckFastDeliveryProducts();
                        ChainUpdate_First(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        /// <summary>
        /// The checked state comes from Calculation.GetCapacityRadio, not straight from InputData.
        /// </summary>
        protected void Update_EvaporatorRadioButton(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, 60010)) return;

            CheckResult radio = Calculation.GetCapacityRadio(reset == UIResetMode.Reset);
            el.SetField(0, radio.Value);

            if (chain == UIChainMode.Chained) ChainUpdate_EvaporatorRadioButton(chain, reset);
        }
        protected virtual void ChainUpdate_EvaporatorRadioButton(UIChainMode chain, UIResetMode reset) { }


        /// <summary>
        /// Creates element 60011: a radio button initially checked when Flags_PreselCapa is false,
        /// and a text field holding EvaporatorModel.
        /// </summary>
        protected void AddInput_EvaporatorModel()
        {
            InputElement el = new InputElement(60011, InputElementType.RadioInputText, true,
                new InputRadioButton(Calculation.Options.Lang, "EvapModel", true, !InputData.Flags_PreselCapa, true),
                new InputText(Calculation.Options.Lang, InputData.EvaporatorModel, true));
            el.ChangeEvent += ChangeEvent_EvaporatorModel;
            InputElements.Add(el);
            Update_EvaporatorModel(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// Field 0 is the model radio and field 1 the model text; each is handled on its own.
        /// </summary>
        private void ChangeEvent_EvaporatorModel(object sender, InputChangeEventArgs e)
        { // Filter for relevant element 60011 and field no.
            if (e.fieldIndex == 0)// Filter for relevant element 60011 and field no.
            {
                bool value = (bool)e.value;
                // The radio means Flags_PreselCapa is false, so the stored flag is inverted.
                // Example: flag true and radio reports true, so the values are equal, the flag
                // becomes false and the capacity element is refreshed; radio true with flag
                // already false is skipped.
                if (value == InputData.Flags_PreselCapa)
                {
                    BeginDataUpdate();
                    try
                    {
                        InputData.Flags_PreselCapa = !value;
                        // Refreshing 60009 in chained Normal mode re-reads its edit and then calls
                        // ChainUpdate_EvaporatorCapacity.
                        Update_EvaporatorCapacity(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
               
            }
            else if (e.fieldIndex == 1)
            {
                string value = (string)e.value;
                if (InputData.EvaporatorModel != value)
                {
                    // Model text edits call BeginDataUpdate with true, unlike the plain calls used
                    // by the combo and radio changes.
                    BeginDataUpdate(true);
                    try
                    {
                        InputData.EvaporatorModel = value;


                        ChainUpdate_EvaporatorModel(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        /// <summary>
        /// The radio is driven by Flags_PreselCapa, while the text goes through GetResetValue.
        /// </summary>
        protected void Update_EvaporatorModel(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, 60011)) return;

            el.SetField(0, !InputData.Flags_PreselCapa);
            string s;
            // A fixed model string is the reset default and the stored model is the alternative;
            // the result is written to InputData and to the text field.
            s = GetResetValue<string>(reset, "SQD3509211-09-6037", InputData.EvaporatorModel);
            InputData.EvaporatorModel = s;
            el.SetField(1, s);
            // The model text can be edited only while Flags_PreselCapa is false, the same state
            // that checks the radio.
            el.EnableFields(true, !InputData.Flags_PreselCapa);

            if (chain == UIChainMode.Chained) ChainUpdate_EvaporatorModel(chain, reset);
        }
        protected virtual void ChainUpdate_EvaporatorModel(UIChainMode chain, UIResetMode reset) { }


        

        /// <summary>
        /// Creates element 60013 for ShellSide2, combo plus number box, and fills it in Initial
        /// mode.
        /// </summary>
        protected void AddInput_ShellSide2()
        {
            InputElement el = new InputElement(60013, InputElementType.ComboBoxEditLabel, true,
                new InputComboBox(Calculation.Options.Lang, InputData.ShellSide2, true),
                new InputNumber(Calculation.Options.Lang, InputData.ShellSide2Number, true, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", false, true));
            el.ChangeEvent += ChangeEvent_ShellSide2;
            InputElements.Add(el);
            // Initial mode makes Update_ShellSide2 always ask for default edit values, whatever
            // the combo selection.
            Update_ShellSide2(UIChainMode.Unchained, UIResetMode.Initial, el);
        }
        /// <summary>
        /// Rebuilds the ShellSide2 combo, records whether the selection changed, then decides from
        /// that and the reset mode whether the edit is reset.
        /// </summary>
        protected void Update_ShellSide2(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, 60013)) return;

            InputComboBox cb = (InputComboBox)el.Fields[0];
            GetGenericListResult<enShellSide2> shellSide2ModeList = Calculation.GetShellSide2List();
            List<ComboBoxElement> cbl = new List<ComboBoxElement>();
            if (shellSide2ModeList.ErrorCode == 0)
            {
                foreach (GetGenericListResult<enShellSide2>.ListItem item in shellSide2ModeList.Data)
                {
                    cbl.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.value));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_TempLiquid", "Error in GetLiqTempModeList()", shellSide2ModeList.ErrorText, Calculation.Input.ModulID.ToString());
            }
            // Defaults to true so that an empty list still counts as a change for the reset test
            // below.
            bool changed = true;
            cb.UpdateComboBox(cbl.ToArray(), shellSide2ModeList.NewItemIndex);
            if (shellSide2ModeList.Data.Count > 0)
            {
                // The previous InputData.ShellSide2 is compared before it is overwritten on the
                // next line.
                changed = (InputData.ShellSide2 != shellSide2ModeList.Data[cb.SelectedIndex].value);
                cb.Value = InputData.ShellSide2 = shellSide2ModeList.Data[cb.SelectedIndex].value;
            }

            // Resets the edit for Initial, or for Reset when the selection moved. Example: Reset
            // with the same selection gives false and the current value is kept; Normal always
            // gives false.
            EditResult shellSide2Mode = Calculation.GetShellSide2Edit(reset == UIResetMode.Initial || (reset == UIResetMode.Reset && changed));
            if (shellSide2Mode.ErrorCode == 0)
            {
                InputNumber ed = el.Fields[1] as InputNumber;
                ed.Minimum = shellSide2Mode.Min;
                ed.Maximum = shellSide2Mode.Max;
                ed.AutoText = shellSide2Mode.Text;
                el.SetField(1, shellSide2Mode.Value);
                el.SetField(2, shellSide2Mode.Unit);
            }

            if (chain == UIChainMode.Chained) ChainUpdate_ShellSide2(chain, reset);
        }
        protected virtual void ChainUpdate_ShellSide2(UIChainMode chain, UIResetMode reset) { }
        /// <summary>
        /// Field 0 changes the ShellSide2 mode and refreshes dependents; field 1 only stores the
        /// number.
        /// </summary>
        private void ChangeEvent_ShellSide2(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)// Filter for relevant element 60013 and field no.
            {
                enShellSide2 value = (enShellSide2)e.value;
                if (InputData.ShellSide2 != value)
                {
                    BeginDataUpdate();
                    try
                    {
                        InputData.ShellSide2 = value;
                        // Initial mode forces fresh edit defaults for the new mode; the ShellSide3
                        // refresh then resets that input only if its own selection moved.
                        Update_ShellSide2(UIChainMode.Unchained, UIResetMode.Initial);
                        Update_ShellSide3(UIChainMode.Unchained, UIResetMode.Reset);
                        
                        // The hook runs after both refreshes, so an override sees the updated
                        // ShellSide2 and ShellSide3 values.
                        ChainUpdate_ShellSide2(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
            else if (e.fieldIndex == 1)
            {
                // The number is stored with no chain hook and no refresh of other elements.
                double value = (double)e.value;
                if (InputData.ShellSide2Number != value)
                {
                    BeginDataUpdate();
                    try
                    {
                        InputData.ShellSide2Number = value;
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        /// <summary>
        /// Creates element 60014 for ShellSide3, combo plus number box, filled in Initial mode like
        /// ShellSide2.
        /// </summary>
        protected void AddInput_ShellSide3()
        {
            InputElement el = new InputElement(60014, InputElementType.ComboBoxEditLabel, true,
                new InputComboBox(Calculation.Options.Lang, InputData.ShellSide3, true),
                new InputNumber(Calculation.Options.Lang, InputData.ShellSide3Number, true, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", false, true));
            el.ChangeEvent += ChangeEvent_ShellSide3;
            InputElements.Add(el);
            Update_ShellSide3(UIChainMode.Unchained, UIResetMode.Initial, el);
        }
        /// <summary>
        /// Same steps as Update_ShellSide2: rebuild the combo, track whether the selection changed,
        /// and reset the edit on Initial or on Reset with a change.
        /// </summary>
        protected void Update_ShellSide3(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, 60014)) return;

            InputComboBox cb = (InputComboBox)el.Fields[0];
            GetGenericListResult<enShellSide3> shellSide3modeList = Calculation.GetShellSide3List();
            List<ComboBoxElement> cbl = new List<ComboBoxElement>();
            if (shellSide3modeList.ErrorCode == 0)
            {
                foreach (GetGenericListResult<enShellSide3>.ListItem item in shellSide3modeList.Data)
                {
                    cbl.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.value));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_TempLiquid", "Error in GetLiqTempModeList()", shellSide3modeList.ErrorText, Calculation.Input.ModulID.ToString());
            }
            // Starts true so that an empty list counts as changed.
            bool changed = true;
            cb.UpdateComboBox(cbl.ToArray(), shellSide3modeList.NewItemIndex);
            if (shellSide3modeList.Data.Count > 0)
            {
                // The old InputData.ShellSide3 is compared with the newly selected entry before it
                // is replaced.
                changed = (InputData.ShellSide3 != shellSide3modeList.Data[cb.SelectedIndex].value);
                cb.Value = InputData.ShellSide3 = shellSide3modeList.Data[cb.SelectedIndex].value;
            }

            // Example: Reset with an unchanged selection passes false and keeps the entered value;
            // Initial always passes true.
            EditResult shellSide3Mode = Calculation.GetShellSide3Edit(reset == UIResetMode.Initial || (reset == UIResetMode.Reset && changed));
            if (shellSide3Mode.ErrorCode == 0)
            {
                InputNumber ed = el.Fields[1] as InputNumber;
                ed.Minimum = shellSide3Mode.Min;
                ed.Maximum = shellSide3Mode.Max;
                ed.AutoText = shellSide3Mode.Text;
                el.SetField(1, shellSide3Mode.Value);
                el.SetField(2, shellSide3Mode.Unit);
            }

            if (chain == UIChainMode.Chained) ChainUpdate_ShellSide3(chain, reset);
        }
        protected virtual void ChainUpdate_ShellSide3(UIChainMode chain, UIResetMode reset) { }
        /// <summary>
        /// Field 0 changes the ShellSide3 mode; field 1 only stores the number.
        /// </summary>
        private void ChangeEvent_ShellSide3(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)// Filter for relevant element 60014 and field no.
            {
                enShellSide3 value = (enShellSide3)e.value;
                if (InputData.ShellSide3 != value)
                {
                    BeginDataUpdate();
                    try
                    {
                        InputData.ShellSide3 = value;

                        // Unlike the other combo handlers, the chain runs through the Update call
                        // itself, so ChainUpdate_ShellSide3 receives Initial instead of Normal.
                        Update_ShellSide3(UIChainMode.Chained, UIResetMode.Initial);
                    }
                    finally { EndDataUpdate(); }
                }
            }
            else if (e.fieldIndex == 1)
            {
                // The number is stored without chaining.
                double value = (double)e.value;
                if (InputData.ShellSide3Number != value)
                {
                    BeginDataUpdate();
                    try
                    {
                        InputData.ShellSide3Number = value;
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }

        /// <summary>
        /// Creates element 60015 for the maximum pressure drop and attaches an info button bound to
        /// UILogicButtonAction.MaxDp.
        /// </summary>
        protected void AddInput_MaxPressureDrop()
        {
            InputElement el = new InputElement(60015, InputElementType.LabelEditLabel, true,
                new InputLabel(Calculation.Options.Lang, "labDpMax", true, true),
                new InputNumber(Calculation.Options.Lang, InputData.MaxPressureDrop, true, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", false, true));
            el.ChangeEvent += ChangeEvent_MaxPressureDrop;
            el.ActionButton1 = new InputButton(Calculation.Options.Lang, "Show Info", false, true);
            el.ActionButton1.ButtonAction = UILogicButtonAction.MaxDp;
            el.ActionButton1.ButtonType = UILogicButtonType.InfoButton;
            InputElements.Add(el);
            Update_MaxPressureDrop(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        protected void Update_MaxPressureDrop(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // Range, auto text, value and unit all come from GetMaxPreassureDrop.
            if (!CanFindElement(ref el, 60015)) return;

            // Shown only while Flags_PreselCapa is true, the opposite of the state in which the
            // model text can be edited.
            el.IsVisible = InputData.Flags_PreselCapa;
            EditResult maxPressureDrop = Calculation.GetMaxPreassureDrop(reset == UIResetMode.Reset);
            // On error the number box keeps its previous range, text, value and unit.
            if (maxPressureDrop.ErrorCode == 0)
            {
                InputNumber ed = el.Fields[1] as InputNumber;
                ed.Minimum = maxPressureDrop.Min;
                ed.Maximum = maxPressureDrop.Max;
                ed.AutoText = maxPressureDrop.Text;
                el.SetField(1, maxPressureDrop.Value);
                el.SetField(2, maxPressureDrop.Unit);
            }
            if (chain == UIChainMode.Chained) ChainUpdate_MaxPressureDrop(chain, reset);
        }
        protected virtual void ChainUpdate_MaxPressureDrop(UIChainMode chain, UIResetMode reset) { }
        private void ChangeEvent_MaxPressureDrop(object sender, InputChangeEventArgs e)
        { // Filter for relevant element 60015 and field no.
            if (e.fieldIndex != 1) return; else // Filter for relevant element 60015 and field no.
            {
                double value = (double)e.value;
                if (InputData.MaxPressureDrop != value)
                {
                    // Pressure-drop edits open the update with opPntChg set to true, as the
                    // subcooling and evaporating-temperature edits also do.
                    BeginDataUpdate(opPntChg: true);
                    try
                    {
                        InputData.MaxPressureDrop = value;
                        ChainUpdate_MaxPressureDrop(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }



        /// <summary>
        /// Creates element 60016: a combo bound to RefrigerantCT and a number box bound to TCBub.
        /// </summary>
        protected void AddInput_RefrigerantParameter()
        {
            InputElement el = new InputElement(60016, InputElementType.ComboBoxEditLabel, true,
                new InputComboBox(Calculation.Options.Lang, InputData.RefrigerantCT, true),
                new InputNumber(Calculation.Options.Lang, InputData.TCBub, true, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", false, true));
            el.ChangeEvent += ChangeEvent_RefrigerantParameter;
            InputElements.Add(el);
            Update_RefrigerantParameter(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// The combo list and the edit are both requested with their reset flag true only in Reset
        /// mode.
        /// </summary>
        protected void Update_RefrigerantParameter(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, 60016)) return;

            InputComboBox cb = (InputComboBox)el.Fields[0];
            GetGenericListResult<enRefrigerantCT> refrigerantCTlist = Calculation.GetRefrigerantCTList(reset == UIResetMode.Reset);
            List<ComboBoxElement> cbl = new List<ComboBoxElement>();
            if (refrigerantCTlist.ErrorCode == 0)
            {
                foreach (GetGenericListResult<enRefrigerantCT>.ListItem item in refrigerantCTlist.Data)
                {
                    cbl.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.value));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_TempLiquid", "Error in GetLiqTempModeList()", refrigerantCTlist.ErrorText, Calculation.Input.ModulID.ToString());
            }
            cb.UpdateComboBox(cbl.ToArray(), refrigerantCTlist.NewItemIndex);
            // The selected entry is copied into InputData.RefrigerantCT before
            // GetRefrigerantParameter is called, so the edit reflects the current choice.
            if (refrigerantCTlist.Data.Count > 0)
            {
                cb.Value = InputData.RefrigerantCT = refrigerantCTlist.Data[cb.SelectedIndex].value;
            }

            EditResult refrigerantParameter = Calculation.GetRefrigerantParameter(reset == UIResetMode.Reset);
            // The number box is updated only on a zero ErrorCode.
            if (refrigerantParameter.ErrorCode == 0)
            {
                InputNumber ed = el.Fields[1] as InputNumber;
                ed.Minimum = refrigerantParameter.Min;
                ed.Maximum = refrigerantParameter.Max;
                ed.AutoText = refrigerantParameter.Text;
                el.SetField(1, refrigerantParameter.Value);
                el.SetField(2, refrigerantParameter.Unit);
            }

            if (chain == UIChainMode.Chained) ChainUpdate_RefrigerantParameter(chain, reset);
        }
        protected virtual void ChainUpdate_RefrigerantParameter(UIChainMode chain, UIResetMode reset) { }
        /// <summary>
        /// Combo and number edits both end in the same ChainUpdate_RefrigerantParameter hook.
        /// </summary>
        private void ChangeEvent_RefrigerantParameter(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)// Filter for relevant element 60016 and field no.
            {
                enRefrigerantCT value = (enRefrigerantCT)e.value;
                if (InputData.RefrigerantCT != value)
                {
                    BeginDataUpdate();
                    try
                    {
                        InputData.RefrigerantCT = value;
                        ChainUpdate_RefrigerantParameter(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
            else if (e.fieldIndex == 1)
            {
                // Unlike the shell-side number fields, a TCBub edit does start the chain.
                double value = (double)e.value;
                if (InputData.TCBub != value)
                {
                    BeginDataUpdate();
                    try
                    {
                        InputData.TCBub = value;
                        ChainUpdate_RefrigerantParameter(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }






        /// <summary>
        /// Creates element 60017 for subcooling and fills it with an unchained Reset update.
        /// </summary>
        protected void AddInput_Subcooling()
        {
            InputElement el = new InputElement(60017, InputElementType.LabelEditLabel, true,
                new InputLabel(Calculation.Options.Lang, "labDTSubC", true, true),
                new InputNumber(Calculation.Options.Lang, InputData.Subcooling, true, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", false, true));
            el.ChangeEvent += ChangeEvent_Subcooling;
            InputElements.Add(el);
            Update_Subcooling(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        protected void Update_Subcooling(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, 60017)) return;

            // The subcooling edit is reset only in Reset mode; on error the box keeps its earlier
            // state.
            EditResult subcooling = Calculation.GetSubcooling(reset == UIResetMode.Reset);
            if (subcooling.ErrorCode == 0)
            {
                InputNumber ed = el.Fields[1] as InputNumber;
                ed.Minimum = subcooling.Min;
                ed.Maximum = subcooling.Max;
                ed.AutoText = subcooling.Text;
                el.SetField(1, subcooling.Value);
                el.SetField(2, subcooling.Unit);
            }
            if (chain == UIChainMode.Chained) ChainUpdate_Subcooling(chain, reset);
        }
        protected virtual void ChainUpdate_Subcooling(UIChainMode chain, UIResetMode reset) { }
        private void ChangeEvent_Subcooling(object sender, InputChangeEventArgs e)
        {
            // Only field 1 is handled, and an unchanged value is ignored.
            if (e.fieldIndex != 1) return; else // Filter for relevant element 60017 and field no.
            {
                double value = (double)e.value;
                if (InputData.Subcooling != value)
                {
                    // The update is opened with opPntChg set to true before the value is stored
                    // and the hook runs.
                    BeginDataUpdate(opPntChg: true);
                    try
                    {
                        InputData.Subcooling = value;
                        ChainUpdate_Subcooling(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }



        /// <summary>
        /// Creates element 60018 for the dew-point evaporating temperature.
        /// </summary>
        protected void AddInput_EvapTempDew()
        {
            InputElement el = new InputElement(60018, InputElementType.LabelEditLabel, true,
                new InputLabel(Calculation.Options.Lang, "labTeDew", true, true),
                new InputNumber(Calculation.Options.Lang, InputData.EvapTempDew, true, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", false, true));
            el.ChangeEvent += ChangeEvent_EvapTempDew;
            InputElements.Add(el);
            Update_EvapTempDew(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        protected void Update_EvapTempDew(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, 60018)) return;

            // Range, auto text, value and unit come from GetEvapTempDew, reset only in Reset mode.
            EditResult evapTempDew = Calculation.GetEvapTempDew(reset == UIResetMode.Reset);
            if (evapTempDew.ErrorCode == 0)
            {
                InputNumber ed = el.Fields[1] as InputNumber;
                ed.Minimum = evapTempDew.Min;
                ed.Maximum = evapTempDew.Max;
                ed.AutoText = evapTempDew.Text;
                el.SetField(1, evapTempDew.Value);
                el.SetField(2, evapTempDew.Unit);
            }

            if (chain == UIChainMode.Chained) ChainUpdate_EvapTempDew(chain, reset);
        }
        protected virtual void ChainUpdate_EvapTempDew(UIChainMode chain, UIResetMode reset) { }
        private void ChangeEvent_EvapTempDew(object sender, InputChangeEventArgs e)
        {
            // Only field 1 is handled; an equal value starts no update.
            if (e.fieldIndex != 1) return; else // Filter for relevant element 60018 and field no.
            {
                double value = (double)e.value;
                if (InputData.EvapTempDew != value)
                {
                    // Opened with opPntChg set to true, like the other temperature and
                    // pressure-drop edits.
                    BeginDataUpdate(opPntChg: true);
                    try
                    {
                        InputData.EvapTempDew = value;
                        ChainUpdate_EvapTempDew(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }



        /// <summary>
        /// Creates element 60019; its number box receives false where most other elements pass
        /// true.
        /// </summary>
        protected void AddInput_EvapTempStart()
        {
            InputElement el = new InputElement(60019, InputElementType.LabelEditLabel, true,
                new InputLabel(Calculation.Options.Lang, "labTeStart", true, true),
                new InputNumber(Calculation.Options.Lang, InputData.EvapTempStart, false, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "", false, true));
            el.ChangeEvent += ChangeEvent_EvapTempStart;
            InputElements.Add(el);
            Update_EvapTempStart(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        protected void Update_EvapTempStart(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (!CanFindElement(ref el, 60019)) return;

            // GetEvapTempStart is asked to reset only in Reset mode; on error the box keeps its
            // previous range, text, value and unit.
            EditResult evapTempStart = Calculation.GetEvapTempStart(reset == UIResetMode.Reset);
            if (evapTempStart.ErrorCode == 0)
            {
                InputNumber ed = el.Fields[1] as InputNumber;
                ed.Minimum = evapTempStart.Min;
                ed.Maximum = evapTempStart.Max;
                ed.AutoText = evapTempStart.Text;
                el.SetField(1, evapTempStart.Value);
                el.SetField(2, evapTempStart.Unit);
            }
            if (chain == UIChainMode.Chained) ChainUpdate_EvapTempStart(chain, reset);
        }
        protected virtual void ChainUpdate_EvapTempStart(UIChainMode chain, UIResetMode reset) { }
        private void ChangeEvent_EvapTempStart(object sender, InputChangeEventArgs e)
        {
            // Only field 1 is handled, and unchanged values are ignored.
            if (e.fieldIndex != 1) return; else // Filter for relevant element 60019 and field no.
            {
                double value = (double)e.value;
                if (InputData.EvapTempStart != value)
                {
                    // Opened with opPntChg set to true before the start temperature is stored and
                    // ChainUpdate_EvapTempStart runs.
                    BeginDataUpdate(opPntChg: true);
                    try
                    {
                        InputData.EvapTempStart = value;
                        ChainUpdate_EvapTempStart(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally { EndDataUpdate(); }
                }
            }
        }
    }
}
