/*
 * Builds the input rows for operating mode, capacity, compressor type, older types, temperatures,
 * condensing pressure and temperature differences, keeps them in step with the Calculation engine,
 * and writes user edits into InputData. Each row follows one pattern. An AddInput method creates
 * an InputElement, hooks its change handler, registers it in InputElements and, for all but the
 * older-types row, fills it once. An Update method pushes engine lists, ranges, values, units and
 * enable flags into the row and copies the value into InputData. A handler stores edits between
 * BeginDataUpdate and EndDataUpdate, then runs a chain hook or ChainUpdate_First.
 */
using InnerInputGroups = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Tordalio
{
    public partial class UILogicBase : IDisposable
    {
        #region operation mode of CO2 calculation
        /// <summary>
        /// Creates the InputElement with opModeCO2
        /// </summary>
        protected void AddInput_OpModeCO2()
        {
            // The third constructor argument is false here, as in the condensing-pressure row,
            // while the other rows pass true. Field 0 is the label and field 1 the mode combobox,
            // which starts from InputData.OpMode until the engine list replaces it.
            InputElement el = new InputElement(InnerInputGroups.OpModeCO2, InputElementType.LabelComboBox, false,
                new InputLabel(this.Calculation.Options.Lang, "GLOB_Betr", true, true),
                new InputComboBox(this.Calculation.Options.Lang, InputData.OpMode, true));

            // The handler is attached before the row is registered and filled, so every later edit
            // of the combobox reaches ChangeEvent_OpModeCO2.
            el.ChangeEvent += ChangeEvent_OpModeCO2;
            InputElements.Add(el);
            // The first fill is unchained and uses Reset. The engine is asked with the reset flag
            // set, and no chain hook runs, so building this row does not cascade into other rows.
            Update_OpModeCO2(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// Updates the InputElement with opModeCO2
        /// </summary>
        /// <param name="reset">Reset values </param>
        protected void Update_OpModeCO2(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // With no element given, the row is looked up by its id. If the row was never added,
            // the update returns without touching InputData, so callers can run it whether or not
            // this row exists.
            if (el == null)
            {
                el = FindElement(InnerInputGroups.OpModeCO2);
                if (el == null)
                    return;
            }
            // Index 1 is the combobox because AddInput_OpModeCO2 puts the label at index 0; the
            // cast depends on that field order.
            InputComboBox comboBox0 = (InputComboBox)el.Fields[1];
            // The reset flag given to the engine is the only difference between a reset refresh
            // and a normal refresh of this list.
            GetOpModeListResult result = Calculation.GetOpModeList(reset == UIResetMode.Reset);
            List<ComboBoxElement> comboBox0items = new List<ComboBoxElement>();
            // On an engine error the item list stays empty and the error is logged with the module
            // id. The combobox is still refreshed below, with no items.
            if (result.ErrorCode == CalculationBase.BASERESULT_OK)
            {
                foreach (var item in result.Data)
                {
                    comboBox0items.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.type));
                }
            }
            else
                GlobalOptions.WriteLog(nameof(Update_OpModeCO2), "Error in GetOpModeList()", result.ErrorText, Calculation.Input.ModulID.ToString());

            // The engine's NewItemIndex is passed as the wanted selection, together with the new
            // items.
            comboBox0.UpdateComboBox(comboBox0items.ToArray(), result.NewItemIndex);
            if (result.Data.Count > 0)
            {
                // The stored mode is read back through the combobox's SelectedIndex after
                // UpdateComboBox, so the combobox value and InputData.OpMode both hold the type of
                // the entry actually selected. Example: with three modes and a selection of 2, the
                // third mode's type goes into both.
                comboBox0.Value = InputData.OpMode = result.Data[comboBox0.SelectedIndex].type;
            }
            // Only a chained update runs the chain hook; an unchained one refreshes this row alone.
            if (chain == UIChainMode.Chained)
                ChainUpdate_OpModeCO2(chain, reset);
        }
        /// <summary>
        /// Is called from within Update_OpModeCO2
        /// </summary>
        protected virtual void ChainUpdate_OpModeCO2(UIChainMode chain, UIResetMode reset)
        {
        }
        /// <summary>
        /// Handles the event from the opModeCO2 combobox
        /// </summary>
        private void ChangeEvent_OpModeCO2(object sender, InputChangeEventArgs e)
        {
            // Only field 1, the combobox, carries data. Choosing the mode that is already stored
            // is ignored, so no update cycle starts.
            if (e.fieldIndex == 1 && InputData.OpMode != (enOpMode)e.value)
            {
                // The finally block makes EndDataUpdate run even if the chain hook throws, so
                // every BeginDataUpdate in this handler is paired with an EndDataUpdate.
                BeginDataUpdate(false, false);
                try
                {
                    InputData.OpMode = (enOpMode)e.value;
                    // The new mode is stored before the hook runs, so overrides read the new
                    // value. The combobox itself is not reloaded here.
                    ChainUpdate_OpModeCO2(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }
        #endregion

        #region capacity
        /// <summary>
        /// Creates the InputElement with capacity
        /// </summary>
        protected void AddInput_Capacity()
        {
            // This label key is only the initial text. Update_Capacity replaces it straight away
            // with a key chosen by module and method.
            string label0 = "GLOB_KLeis";

            // Field 0 is the radio bound to Flags_PreselCapa, field 1 the capacity number with
            // initial bounds 0 to +infinity, and field 2 an empty unit label that the engine
            // fills.
            InputElement el = new InputElement(InnerInputGroups.Capacity, InputElementType.RadioEditLabel, true,
                new InputRadioButton(this.Calculation.Options.Lang, label0, true, InputData.Flags_PreselCapa, true),
                new InputNumber(this.Calculation.Options.Lang, InputData.Capacity, InputData.Flags_PreselCapa, 0, double.PositiveInfinity),
                new InputLabel(this.Calculation.Options.Lang, "", false, true));

            // Hooked before the first fill so every edit of the radio or the number reaches
            // ChangeEvent_Capacity.
            el.ChangeEvent += ChangeEvent_Capacity;
            InputElements.Add(el);
            Update_Capacity(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// Updates the InputElement with capacity
        /// </summary>
        /// <param name="reset">Reset values </param>
        protected void Update_Capacity(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                // A missing row makes the whole update a no-op, including the chain hook.
                el = FindElement(InnerInputGroups.Capacity);
                if (el == null)
                    return;
            }
            // The radio state comes from the engine rather than from InputData.Flags_PreselCapa.
            // It is written even when the edit query below fails.
            CheckResult rr = Calculation.GetCapacityRadio(reset == UIResetMode.Reset);

            el.SetField(0, rr.Value);
            // The label key is chosen in a fixed order. The CO2 module always gets FWV_QC.
            // Otherwise the heat-pump method gets GLOB_Heatcap, and every other case GLOB_KLeis.
            // Example: a non-CO2 module with enMethod.heatpump shows GLOB_Heatcap.
            string lbl = ((InputData.ModulID == enModulID.CO2) ? "FWV_QC" : ((InputData.Method == enMethod.heatpump) ? "GLOB_Heatcap" : "GLOB_KLeis"));
            ((InputRadioButton)el.Fields[0]).UpdateText(lbl, true);

            EditResult rn = Calculation.GetCapacityEdit(reset == UIResetMode.Reset);
            // The number is changed only on success. If the query fails, its range, text, value,
            // unit and enable state stay as they were, and InputData.Capacity is not touched.
            if (rn.ErrorCode == CalculationBase.BASERESULT_OK)
            {
                InputNumber num = el.Fields[1] as InputNumber;
                // The engine's Min and Max replace the 0 to +infinity bounds given at
                // construction.
                num.Minimum = rn.Min;
                num.Maximum = rn.Max;
                num.AutoText = rn.Text;
                el.SetField(1, rn.Value);
                el.SetField(2, rn.Unit);
                // The radio's enable flag comes from the radio query and the number's from the
                // edit query; the unit label stays enabled.
                el.EnableFields(new bool[] { rr.Enabled, rn.Enabled, true });
                // Copying the shown value back keeps InputData.Capacity equal to the field, so a
                // later event carrying the same value fails the equality test in
                // ChangeEvent_Capacity.
                InputData.Capacity = rn.Value;
            }
            if (chain == UIChainMode.Chained)
                ChainUpdate_Capacity(chain, reset);
        }
        /// <summary>
        /// Is called from within Update_Capacity
        /// </summary>
        protected virtual void ChainUpdate_Capacity(UIChainMode chain, UIResetMode reset)
        {
        }
        /// <summary>
        /// Handles the event from the capacity input
        /// </summary>
        private void ChangeEvent_Capacity(object sender, InputChangeEventArgs e)
        {
            // Selecting the capacity radio stores the value in Flags_PreselCapa. The
            // compressor-type radio stores the inverse of the same flag, so the two rows form one
            // either-or choice.
            if (e.fieldIndex == 0)  //checkbutton preselcapa
            {
                if ((bool)e.value != InputData.Flags_PreselCapa)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.Flags_PreselCapa = (bool)e.value;
                        // A switch between capacity and compressor type restarts the chain at
                        // ChainUpdate_First, not at ChainUpdate_Capacity.
                        ChainUpdate_First(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)  //capacity
            {
                // A typed capacity is only stored. Unlike a radio switch, it runs no chain hook,
                // so no other row is refreshed from here.
                if (InputData.Capacity != (double)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.Capacity = (double)e.value;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region compressor type
        /// <summary>
        /// Creates the InputElement with compressor type
        /// </summary>
        protected void AddInput_ComprType()
        {
            // The label key depends on the module: FLH and FLH_Net use FLH_Typ, CO2 uses FWV_Typ,
            // ACP uses ACP_Typ, and any other module GLOB_Typ. The three checks test different
            // ids, so at most one of them applies.
            string label0 = "GLOB_Typ";
            if (InputData.ModulID == enModulID.FLH || InputData.ModulID == enModulID.FLH_Net)
                label0 = "FLH_Typ";
            if (InputData.ModulID == enModulID.CO2)
                label0 = "FWV_Typ";
            if (InputData.ModulID == enModulID.ACP)
                label0 = "ACP_Typ";

            // Both fields start from the inverse of Flags_PreselCapa. When capacity preselection
            // is off, this radio is checked and the combobox is enabled.
            InputElement el = new InputElement(InnerInputGroups.ComprType, InputElementType.RadioComboBox, true,
                new InputRadioButton(this.Calculation.Options.Lang, label0, true, !InputData.Flags_PreselCapa, true),
                new InputComboBox(this.Calculation.Options.Lang, InputData.ComprType, !InputData.Flags_PreselCapa));

            // For ACP and ID_PAR the row gets a disabled info button and a hidden combobox. The
            // update below then sets the combobox visibility by its own rule, and
            // EnableComprTypeActionButton sets the button state.
            if (calc.InheritedModule == enModulID.ACP || calc.InheritedModule == enModulID.ID_PAR)
            {
                InputButton actionButton = new InputButton(this.Calculation.Options.Lang, "Show Info", false, true);
                actionButton.ButtonAction = UILogicButtonAction.ComprTypeInfo;
                actionButton.ButtonType = UILogicButtonType.InfoButton;
                actionButton.Enabled = false;
                el.ActionButton1 = actionButton;
                el.Fields[1].Visible = false;
            }

            el.ChangeEvent += ChangeEvent_ComprType;
            InputElements.Add(el);
            // The first fill runs unchained, but Update_ComprType can still call CompressorChanged
            // if the loaded type differs from lastCompressor.
            Update_ComprType(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// Updates the InputElement with compressor type
        /// </summary>
        /// <param name="reset">Reset values </param>
        protected void Update_ComprType(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(InnerInputGroups.ComprType);
                if (el == null)
                    return;
            }
            // The radio is set to the inverse of Flags_PreselCapa on every update, keeping it
            // opposite the capacity radio.
            el.SetField(0, !InputData.Flags_PreselCapa);
            InputComboBox comboBox0 = (InputComboBox)el.Fields[1];
            List<ComboBoxElement> comboBox0items = new List<ComboBoxElement>();

            // These defaults apply when no list is loaded: an empty combobox at index 0 and no
            // compressor change.
            int selectedIndex = 0;
            bool compressorChanged = false;
            // The combobox is visible only outside PAR mode and when the inherited module is not
            // ACP.
            bool visible = !calc.Input.ModePAR 
                && !(calc.InheritedModule == enModulID.ACP);
            // The list is loaded only when the compressor-type radio is active and the combobox is
            // visible. In every other case the combobox is emptied, while InputData.ComprType and
            // lastCompressor keep their values.
            if (!InputData.Flags_PreselCapa && visible)
            {
                // GetComprData is called with the current type before the list is requested, and
                // its return value is not read here.
                Calculation.GetComprData(InputData.ComprType);

                GetComprListResult result = Calculation.GetComprList();
                if (result.ErrorCode == CalculationBase.BASERESULT_OK)
                {
                    foreach (var item in result.Data)
                    {
                        comboBox0items.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.type));
                    }
                    // The combobox gets NewItemIndex as it is, while the copy into InputData is
                    // guarded by the check below.
                    selectedIndex = result.NewItemIndex;
                    // Example: with 4 items and NewItemIndex 4, the index is past the end, so
                    // ComprType and ComprTypeTxt are cleared to empty strings instead of being
                    // read from the list.
                    if (result.Data.Any() && result.NewItemIndex < result.Data.Count)
                    {
                        InputData.ComprType = result.Data[result.NewItemIndex].type;
                        InputData.ComprTypeTxt = result.Data[result.NewItemIndex].text;
                    }
                    else
                    {
                        InputData.ComprType = string.Empty;
                        InputData.ComprTypeTxt = string.Empty;
                    }

                    // lastCompressor holds the type from the previous successful load. The flag is
                    // therefore true only when the engine's selection differs from that type. A
                    // failed list load changes neither of them.
                    compressorChanged = lastCompressor != InputData.ComprType;
                    lastCompressor = InputData.ComprType;
                }
                else
                    GlobalOptions.WriteLog(nameof(Update_ComprType), "Error in GetComprList()", result.ErrorText, Calculation.Input.ModulID.ToString());

            }
            // This visibility replaces whatever AddInput_ComprType set, including the hiding done
            // there for ACP and ID_PAR.
            el.Fields[1].Visible = visible;
            // The radio and the third entry are always enabled; the combobox is enabled only when
            // capacity preselection is off.
            el.EnableFields(new bool[] { true, !InputData.Flags_PreselCapa, true });
            comboBox0.UpdateComboBox(comboBox0items.ToArray(), selectedIndex);
            // CompressorChanged runs only after the combobox has been refilled, and is skipped
            // while suppressCompressorChangeEvent is set.
            if (compressorChanged && !suppressCompressorChangeEvent)
            {
                CompressorChanged();
            }
            // The info button state is recomputed on every update, whether or not a list was
            // loaded.
            EnableComprTypeActionButton();
            if (chain == UIChainMode.Chained)
                ChainUpdate_ComprType(chain, reset);
        }
        /// <summary>
        /// Is called from within Update_ComprType
        /// </summary>
        protected virtual void ChainUpdate_ComprType(UIChainMode chain, UIResetMode reset)
        {

        }
        /// <summary>
        /// Handles the event from the comprtype combobox
        /// </summary>
        private void ChangeEvent_ComprType(object sender, InputChangeEventArgs e)
        {
            // This radio shows !Flags_PreselCapa, so both the comparison and the store are
            // inverted. Example: checking it (true) while the flag is true passes the test and
            // stores false.
            if (e.fieldIndex == 0)  //checkbutton preselcapa
            {
                if ((bool)e.value != !InputData.Flags_PreselCapa)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.Flags_PreselCapa = !(bool)e.value;
                        // The info button state is recomputed before the chain restarts at
                        // ChainUpdate_First.
                        EnableComprTypeActionButton();
                        ChainUpdate_First(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)  //compressortype
            {
                // The same type as the one stored raises no update, so the chain runs only on a
                // real change.
                if (InputData.ComprType != (string)e.value)
                {
                    // A compressor change is the only handler in this file that passes true as the
                    // first BeginDataUpdate argument; all the others pass false.
                    BeginDataUpdate(true, false);
                    try
                    {
                        // The previous type is saved in LastComprType before it is overwritten.
                        InputData.LastComprType = InputData.ComprType;
                        InputData.ComprType = (string)e.value;
                        EnableComprTypeActionButton();
                        ChainUpdate_First(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Enables the action button of the compressor type input element
        /// </summary>
        /// <param name="el">Input element</param>
        private void EnableComprTypeActionButton(InputElement el = null)
        {
            // With no element given, the row is looked up. The method returns if the row is absent
            // or if AddInput_ComprType created no action button for it.
            if (el == null)
            {
                el = FindElement(InnerInputGroups.ComprType);
                if (el == null || el.ActionButton1 == null)
                    return;
            }
            // ID_PAR enables the button only for the series DLH, DLE and DLES. ACP always enables
            // it, and any other module disables it.
            if (Calculation.InheritedModule == enModulID.ID_PAR)
                el.ActionButton1.Enabled = InputData.Series == enSeries.DLH || InputData.Series == enSeries.DLE || InputData.Series == enSeries.DLES;
            else if (Calculation.InheritedModule == enModulID.ACP)
                el.ActionButton1.Enabled = true;
            else
                el.ActionButton1.Enabled = false;
            // Visibility follows the enable state, so a disabled button is also hidden.
            el.ActionButton1.Visible = el.ActionButton1.Enabled;
        }
        #endregion

        #region inkl. older compressors
        /// <summary>
        /// Creates the InputElement for the inkl. older compressors
        /// </summary>
        protected void AddInput_IncOldTypes()
        {
            // Field 0 is a plain placeholder and field 1 the checkbox bound to
            // InputData.InclOldTypes. Unlike the other rows, this AddInput does not run its
            // update, so the checkbox shows the stored flag until Update_IncOldTypes is called.
            InputElement el = new InputElement(InnerInputGroups.IncludeOldTypes, InputElementType.NoneCheckBox, true,
                new InputField(this.Calculation.Options.Lang, false),
                new InputCheckButton(this.Calculation.Options.Lang, "FHHK_AllTypes", true, InputData.InclOldTypes, true));

            el.ChangeEvent += ChangeEvent_IncOldTypes;
            InputElements.Add(el);
        }
        /// <summary>
        /// Updates the InputElement for the inkl. older compressors
        /// </summary>
        /// <param name="reset">Reset values </param>
        protected void Update_IncOldTypes(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(InnerInputGroups.IncludeOldTypes);
                if (el == null)
                    return;
            }
            // The query always passes true, whatever reset mode the caller gives; the reset mode
            // only reaches the chain hook.
            CheckResult result = Calculation.GetInclOldCheck(true);
            el.SetField(1, result.Value);
            bool enabled = result.Enabled;
            // A single enable flag from the engine is applied to every entry of the row.
            el.EnableFields(new bool[] { enabled, enabled, enabled });
            if (chain == UIChainMode.Chained)
                ChainUpdate_IncOldTypes(chain, reset);
        }
        /// <summary>
        /// Is called from within Update_IncOldTypes
        /// </summary>
        protected virtual void ChainUpdate_IncOldTypes(UIChainMode chain, UIResetMode reset)
        {

        }
        /// <summary>
        /// Handles the event from the inkl. older compressors checkbox
        /// </summary>
        private void ChangeEvent_IncOldTypes(object sender, InputChangeEventArgs e)
        {
            // Only the checkbox at field 1 is handled. A real toggle restarts the chain at
            // ChainUpdate_First, not at this row's own hook.
            if (e.fieldIndex == 1)
            {
                if (InputData.InclOldTypes != (bool)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.InclOldTypes = (bool)e.value;
                        ChainUpdate_First(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region evaporation temperature
        /// <summary>
        /// Creates the InputElement for the evaporation temperature
        /// </summary>
        protected void AddInput_Temp0()
        {
            // The -273 to 300 bounds are only initial; Update_Temp0 replaces them with the
            // engine's Min and Max when the query succeeds.
            InputElement el = new InputElement(InnerInputGroups.Temp0, InputElementType.LabelEditLabel, true,
                new InputLabel(Calculation.Options.Lang, "GLOB_TTo", true, true),
                new InputNumber(Calculation.Options.Lang, InputData.Temp0, true, -273, 300),
                new InputLabel(Calculation.Options.Lang, "", false, true));
            el.ChangeEvent += ChangeEvent_Temp0;
            InputElements.Add(el);
            // The first fill is unchained with Reset, so the engine's reset value goes into the
            // row and into InputData.Temp0 without running the chain hook.
            Update_Temp0(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// Updates the InputElement for the evaporation temperature
        /// </summary>
        /// <param name="reset">Reset values </param>
        protected void Update_Temp0(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(InnerInputGroups.Temp0);
                if (el == null)
                    return;
            }

            // On success the engine's range, auto text, value and unit go into the row and the
            // value is copied to InputData.Temp0. On failure neither the row nor InputData
            // changes.
            EditResult result = Calculation.GetTemp0Edit(reset == UIResetMode.Reset);
            if (result.ErrorCode == CalculationBase.BASERESULT_OK)
            {
                InputNumber num = el.Fields[1] as InputNumber;
                num.Minimum = result.Min;
                num.Maximum = result.Max;
                num.AutoText = result.Text;
                el.SetField(1, result.Value);
                el.SetField(2, result.Unit);

                // The label and unit stay enabled; only the number follows the engine's enable
                // flag.
                el.EnableFields(new bool[] { true, result.Enabled, true });
                InputData.Temp0 = result.Value;
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_Temp0(chain, reset);
        }
        /// <summary>
        /// Is called from within Update_Temp0
        /// </summary>
        protected virtual void ChainUpdate_Temp0(UIChainMode chain, UIResetMode reset)
        {
        }
        /// <summary>
        /// Handles the event from the evaporation temperature
        /// </summary>
        private void ChangeEvent_Temp0(object sender, InputChangeEventArgs e)
        {
            // Only the number at field 1 raises a handled change, and only a value different from
            // the stored one starts an update.
            if (e.fieldIndex == 1)  //numeric
            {
                if (InputData.Temp0 != (double)e.value)
                {
                    // The evaporation and condensing temperature handlers are the only ones here
                    // that pass true as the second BeginDataUpdate argument.
                    BeginDataUpdate(false, true);
                    try
                    {
                        InputData.Temp0 = (double)e.value;
                        // The hook runs chained with Normal, after the new value has been stored;
                        // the row itself is not re-queried here.
                        ChainUpdate_Temp0(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region condensing temperature
        /// <summary>
        /// Creates the InputElement for the condensing temperature
        /// </summary>
        protected void AddInput_TempCond()
        {
            // Built like the evaporation row: a label, a number with initial bounds -273 to 300,
            // and an empty unit label filled by the update.
            InputElement el = new InputElement(InnerInputGroups.TempCond, InputElementType.LabelEditLabel, true,
                new InputLabel(Calculation.Options.Lang, "GLOB_TTc", true, true),
                new InputNumber(Calculation.Options.Lang, InputData.TempCond, true, -273, 300),
                new InputLabel(Calculation.Options.Lang, "", false, true));
            el.ChangeEvent += ChangeEvent_TempCond;
            InputElements.Add(el);
            Update_TempCond(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// Updates the InputElement for the condensing temperature
        /// </summary>
        /// <param name="reset">Reset values </param>
        protected void Update_TempCond(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(InnerInputGroups.TempCond);
                if (el == null)
                    return;
            }

            // If the query fails, nothing in the row or in InputData.TempCond changes, and the
            // chain hook still runs when chained.
            EditResult result = Calculation.GetTempCondEdit(reset == UIResetMode.Reset);
            if (result.ErrorCode == CalculationBase.BASERESULT_OK)
            {
                InputNumber num = el.Fields[1] as InputNumber;
                num.Minimum = result.Min;
                num.Maximum = result.Max;
                num.AutoText = result.Text;
                el.SetField(1, result.Value);
                el.SetField(2, result.Unit);

                el.EnableFields(new bool[] { true, result.Enabled, true });
                InputData.TempCond = result.Value;
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_TempCond(chain, reset);
        }
        /// <summary>
        /// Is called from within Update_TempCond
        /// </summary>
        protected virtual void ChainUpdate_TempCond(UIChainMode chain, UIResetMode reset)
        {
        }
        /// <summary>
        /// Handles the event from the condensing temperature
        /// </summary>
        private void ChangeEvent_TempCond(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)  //numeric
            {
                if (InputData.TempCond != (double)e.value)
                {
                    // This call passes true as its second argument, the same as the evaporation
                    // temperature handler.
                    BeginDataUpdate(false, true);
                    try
                    {
                        InputData.TempCond = (double)e.value;
                        ChainUpdate_TempCond(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        #endregion

        #region ambient temperature
        /// <summary>
        /// Creates the InputElement with ambient temperature
        /// </summary>
        protected void AddInput_TempAmbient()
        {
            // Same layout as the other temperature rows, under the PAR_OCAtemp label key.
            InputElement el = new InputElement(InnerInputGroups.TempAmbient, InputElementType.LabelEditLabel, true,
                new InputLabel(Calculation.Options.Lang, "PAR_OCAtemp", true, true),
                new InputNumber(Calculation.Options.Lang, InputData.TempAmbient, true, -273, 300),
                new InputLabel(Calculation.Options.Lang, "", false, true));
            el.ChangeEvent += ChangeEvent_TempAmbient;
            InputElements.Add(el);
            Update_TempAmbient(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// Updates the InputElement with ambient temperature
        /// </summary>
        /// <param name="reset">Reset values </param>
        protected void Update_TempAmbient(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(InnerInputGroups.TempAmbient);
                if (el == null)
                    return;
            }

            // This is the same success-only pattern as the other temperature rows: the row and
            // InputData.TempAmbient change only when the engine answers OK.
            EditResult result = Calculation.GetTempAmbientEdit(reset == UIResetMode.Reset);
            if (result.ErrorCode == CalculationBase.BASERESULT_OK)
            {
                InputNumber num = el.Fields[1] as InputNumber;
                num.Minimum = result.Min;
                num.Maximum = result.Max;
                num.AutoText = result.Text;
                el.SetField(1, result.Value);
                el.SetField(2, result.Unit);

                el.EnableFields(new bool[] { true, result.Enabled, true });
                InputData.TempAmbient = result.Value;
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_TempAmbient(chain, reset);
        }
        /// <summary>
        /// Is called from within Update_TempAmbient
        /// </summary>
        protected virtual void ChainUpdate_TempAmbient(UIChainMode chain, UIResetMode reset)
        {
        }
        /// <summary>
        /// Handles the event from the ambient temperature
        /// </summary>
        private void ChangeEvent_TempAmbient(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)  //numeric
            {
                // An ambient edit is only stored. No chain hook runs, and both BeginDataUpdate
                // arguments are false.
                if (InputData.TempAmbient != (double)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.TempAmbient = (double)e.value;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region condensing condpress
        /// <summary>
        /// Creates the InputElement with condensing pressure
        /// </summary>
        protected void AddInput_CondPress()
        {
            // Field 0 is the manual-entry checkbox bound to CondPressManu. The number gets false
            // as its third argument, and the label starts as bar until the engine's unit replaces
            // it.
            InputElement el = new InputElement(InnerInputGroups.CondPress, InputElementType.CheckBoxEditLabel, false,
                new InputCheckButton(this.Calculation.Options.Lang, "GLOB_CondPress", true, InputData.CondPressManu, true),
                new InputNumber(this.Calculation.Options.Lang, InputData.CondPress, false, 0, double.PositiveInfinity),
                new InputLabel(this.Calculation.Options.Lang, "bar", false, false));
            el.ChangeEvent += ChangeEvent_CondPress;
            InputElements.Add(el);
            Update_CondPress(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// Updates the InputElement with condensing pressure
        /// </summary>
        /// <param name="reset">Reset values </param>
        protected void Update_CondPress(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(InnerInputGroups.CondPress);
                if (el == null)
                    return;
            }

            // The reset flag is passed on, which ChangeEvent_CondPress relies on when it reruns
            // this update with Reset after a checkbox toggle.
            EditResult result = Calculation.GetCondPressEdit(reset == UIResetMode.Reset);
            if (result.ErrorCode == CalculationBase.BASERESULT_OK)
            {
                InputNumber num = el.Fields[1] as InputNumber;
                num.Minimum = result.Min;
                num.Maximum = result.Max;
                num.AutoText = result.Text;
                el.SetField(1, result.Value);
                el.SetField(2, result.Unit);

                // Here the unit label follows the number's enable flag, while in the temperature
                // rows it stays on. The checkbox is never set from the engine; its state comes
                // from CondPressManu at creation and from user clicks afterwards.
                el.EnableFields(new bool[] { true, result.Enabled, result.Enabled });
                InputData.CondPress = result.Value;
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CondPress(chain, reset);
        }
        /// <summary>
        /// Is called from within Update_CondPress
        /// </summary>
        protected virtual void ChainUpdate_CondPress(UIChainMode chain, UIResetMode reset)
        {
        }
        /// <summary>
        /// Handles the event from the condensing pressure
        /// </summary>
        private void ChangeEvent_CondPress(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)  //checkbutton
            {
                if (InputData.CondPressManu != (bool)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.CondPressManu = (bool)e.value;
                        // Toggling manual entry reruns the update with Reset so the engine
                        // supplies a fresh value and enable state for the number. The update is
                        // unchained, so it refreshes this row alone.
                        Update_CondPress(UIChainMode.Unchained, UIResetMode.Reset, (InputElement)sender);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)  //numeric
            {
                // A typed pressure is stored without refreshing the row or running the chain hook.
                if (InputData.CondPress != (double)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.CondPress = (double)e.value;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region liquid temperature
        /// <summary>
        /// Creates the InputElement with liqtemp
        /// </summary>
        protected void AddInput_TempLiquid()
        {
            // Field 0 is the liquid-temperature mode combobox, field 1 the number with initial
            // bounds 0 to +infinity, and field 2 the unit label.
            InputElement el = new InputElement(InnerInputGroups.TempLiquid, InputElementType.ComboBoxEditLabel, true,
                new InputComboBox(this.Calculation.Options.Lang, InputData.LiqTempMode, true),
                new InputNumber(this.Calculation.Options.Lang, InputData.TempLiquid, true, 0, double.PositiveInfinity),
                new InputLabel(this.Calculation.Options.Lang, "°C", false, true));
            el.ChangeEvent += ChangeEvent_TempLiquid;
            InputElements.Add(el);
            Update_TempLiquid(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// Updates the InputElement with liqtemp
        /// </summary>
        /// <param name="reset">Reset values </param>
        protected void Update_TempLiquid(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(InnerInputGroups.TempLiquid);
                if (el == null)
                    return;
            }
            InputComboBox comboBox0 = (InputComboBox)el.Fields[0];
            // The mode list is handled before the number, so InputData.LiqTempMode is already
            // updated when GetTempLiquidEdit is called.
            GetLiqTempListModeResult result = Calculation.GetLiqTempModeList(reset == UIResetMode.Reset);
            List<ComboBoxElement> comboBox0items = new List<ComboBoxElement>();
            if (result.ErrorCode == CalculationBase.BASERESULT_OK)
            {
                foreach (var item in result.Data)
                {
                    comboBox0items.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.type));
                }
            }
            else
                GlobalOptions.WriteLog(nameof(Update_TempLiquid), "Error in GetLiqTempModeList()", result.ErrorText, Calculation.Input.ModulID.ToString());

            // After an error the combobox gets no items but still receives the engine's
            // NewItemIndex.
            comboBox0.UpdateComboBox(comboBox0items.ToArray(), result.NewItemIndex);
            if (result.Data.Count > 0)
            {
                // As in Update_OpModeCO2, the mode is read back through the combobox's selection,
                // so the shown entry and InputData agree.
                comboBox0.Value = InputData.LiqTempMode = result.Data[comboBox0.SelectedIndex].type;
            }

            EditResult rn = Calculation.GetTempLiquidEdit(reset == UIResetMode.Reset);
            // A failed number query leaves the number, unit, enables and InputData.TempLiquid
            // unchanged, even though the mode combobox has already been refreshed.
            if (rn.ErrorCode == CalculationBase.BASERESULT_OK)
            {
                InputNumber num = el.Fields[1] as InputNumber;
                num.Minimum = rn.Min;
                num.Maximum = rn.Max;
                num.AutoText = rn.Text;
                el.SetField(1, rn.Value);
                el.SetField(2, rn.Unit);
                el.EnableFields(new bool[] { true, rn.Enabled, true });
                InputData.TempLiquid = rn.Value;
            }
            if (chain == UIChainMode.Chained)
                ChainUpdate_TempLiquid(chain, reset);
        }
        /// <summary>
        /// Is called from within Update_TempLiquid
        /// </summary>
        protected virtual void ChainUpdate_TempLiquid(UIChainMode chain, UIResetMode reset)
        {

        }
        /// <summary>
        /// Handles the event from the liqtemp
        /// </summary>
        private void ChangeEvent_TempLiquid(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)  //combobox
            {
                if (InputData.LiqTempMode != (enLiqTempMode)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.LiqTempMode = (enLiqTempMode)e.value;
                        // The unchained update with Reset refreshes this row alone; the next
                        // line then runs the hook once with Chained and Normal.
                        Update_TempLiquid(UIChainMode.Unchained, UIResetMode.Reset, (InputElement)sender);
                        ChainUpdate_TempLiquid(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)  //numeric
            {
                // A typed value goes straight to the chain hook without reloading the row, so the
                // number's range is not re-queried.
                if (InputData.TempLiquid != (double)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.TempLiquid = (double)e.value;
                        ChainUpdate_TempLiquid(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region Subcooling Liquid Temperature
        /// <summary>
        /// Creates the InputElement with liqtempsubc
        /// </summary>
        protected void AddInput_TempLiquidSubc()
        {
            // Same layout as the liquid temperature row, bound to LiqTempSubcMode and
            // TempLiquidSubc.
            InputElement el = new InputElement(InnerInputGroups.TempLiquidSubc, InputElementType.ComboBoxEditLabel, true,
                new InputComboBox(this.Calculation.Options.Lang, InputData.LiqTempSubcMode, true),
                new InputNumber(this.Calculation.Options.Lang, InputData.TempLiquidSubc, true, 0, double.PositiveInfinity),
                new InputLabel(this.Calculation.Options.Lang, "°C", false, true));
            el.ChangeEvent += ChangeEvent_TempLiquidSubc;
            InputElements.Add(el);
            Update_TempLiquidSubc(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// Updates the InputElement with liqtempsubc
        /// </summary>
        /// <param name="reset">Reset values </param>
        protected void Update_TempLiquidSubc(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(InnerInputGroups.TempLiquidSubc);
                if (el == null)
                    return;
            }
            InputComboBox comboBox0 = (InputComboBox)el.Fields[0];
            // Same order as Update_TempLiquid: the mode is stored before GetTempLiquidSubcEdit is
            // called.
            GetLiqTempSubcListModeResult result = Calculation.GetLiqTempSubcModeList(reset == UIResetMode.Reset);
            List<ComboBoxElement> comboBox0items = new List<ComboBoxElement>();
            if (result.ErrorCode == CalculationBase.BASERESULT_OK)
            {
                foreach (var item in result.Data)
                {
                    comboBox0items.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.type));
                }
            }
            else
                GlobalOptions.WriteLog(nameof(Update_TempLiquidSubc), "Error in GetLiqTempSubcModeList()", result.ErrorText, Calculation.Input.ModulID.ToString());

            comboBox0.UpdateComboBox(comboBox0items.ToArray(), result.NewItemIndex);
            if (result.Data.Count > 0)
            {
                // Read back through SelectedIndex, so the stored subcooling mode is the one the
                // combobox actually shows.
                comboBox0.Value = InputData.LiqTempSubcMode = result.Data[comboBox0.SelectedIndex].type;
            }

            // A failed number query leaves the number and InputData.TempLiquidSubc unchanged after
            // the mode has been refreshed.
            EditResult rn = Calculation.GetTempLiquidSubcEdit(reset == UIResetMode.Reset);
            if (rn.ErrorCode == CalculationBase.BASERESULT_OK)
            {
                InputNumber num = el.Fields[1] as InputNumber;
                num.Minimum = rn.Min;
                num.Maximum = rn.Max;
                num.AutoText = rn.Text;
                el.SetField(1, rn.Value);
                el.SetField(2, rn.Unit);
                el.EnableFields(new bool[] { true, rn.Enabled, true });
                InputData.TempLiquidSubc = rn.Value;
            }
            if (chain == UIChainMode.Chained)
                ChainUpdate_TempLiquidSubc(chain, reset);
        }
        /// <summary>
        /// Is called from within Update_TempLiquidSubc
        /// </summary>
        protected virtual void ChainUpdate_TempLiquidSubc(UIChainMode chain, UIResetMode reset)
        {

        }
        /// <summary>
        /// Handles the event from the liqtempsubc
        /// </summary>
        private void ChangeEvent_TempLiquidSubc(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)  //combobox
            {
                if (InputData.LiqTempSubcMode != (enLiqTempSubcMode)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.LiqTempSubcMode = (enLiqTempSubcMode)e.value;
                        // As with the liquid temperature, the mode change reloads the row alone
                        // and then runs the chain hook once here.
                        Update_TempLiquidSubc(UIChainMode.Unchained, UIResetMode.Reset, (InputElement)sender);
                        ChainUpdate_TempLiquidSubc(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)  //numeric
            {
                // A typed value runs the hook without reloading the row or re-querying its range.
                if (InputData.TempLiquidSubc != (double)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.TempLiquidSubc = (double)e.value;
                        ChainUpdate_TempLiquidSubc(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region Temperature Difference at condensing temperature
        /// <summary>
        /// Creates the InputElement with temperature difference condensing temperature
        /// </summary>
        protected void AddInput_TempDiffCond()
        {
            // Same combobox, number and unit layout as the liquid temperature rows, bound to
            // TempDiffCondMode and TempDiffCond.
            InputElement el = new InputElement(InnerInputGroups.TempDiffCond, InputElementType.ComboBoxEditLabel, true,
                new InputComboBox(this.Calculation.Options.Lang, InputData.TempDiffCondMode, true),
                new InputNumber(this.Calculation.Options.Lang, InputData.TempDiffCond, true, 0, double.PositiveInfinity),
                new InputLabel(this.Calculation.Options.Lang, "°C", false, true));
            // Unlike the compressor-type button, this info button is added for every module and
            // starts enabled; EnableComprTypeActionButton only touches the compressor-type row, so
            // it does not change this one.
            InputButton actionButton = new InputButton(this.Calculation.Options.Lang, "Show Info", false, true);
            actionButton.ButtonAction = UILogicButtonAction.TempDiffCondInfo;
            actionButton.ButtonType = UILogicButtonType.InfoButton;
            actionButton.Enabled = true;
            el.ActionButton1 = actionButton;
            el.ChangeEvent += ChangeEvent_TempDiffCond;
            InputElements.Add(el);
            Update_TempDiffCond(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        /// <summary>
        /// Updates the InputElement with temp diff condensing
        /// </summary>
        /// <param name="reset">Reset values </param>
        protected void Update_TempDiffCond(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(InnerInputGroups.TempDiffCond);
                if (el == null)
                    return;
            }
            InputComboBox comboBox0 = (InputComboBox)el.Fields[0];
            // The mode list is always queried with false, whatever reset mode was passed; only the
            // number query below uses the reset flag.
            GetTempDiffCondModeListResult result = Calculation.GetTempDiffCondModeList(false);
            List<ComboBoxElement> comboBox0items = new List<ComboBoxElement>();
            if (result.ErrorCode == CalculationBase.BASERESULT_OK)
            {
                foreach (var item in result.Data)
                {
                    comboBox0items.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.type));
                }
            }
            else
                GlobalOptions.WriteLog(nameof(Update_TempDiffCond), "Error in GetTempDiffCondModeList()", result.ErrorText, Calculation.Input.ModulID.ToString());

            comboBox0.UpdateComboBox(comboBox0items.ToArray(), result.NewItemIndex);
            if (result.Data.Count > 0)
            {
                // The mode is read back through the combobox's selection, so the shown entry and
                // InputData.TempDiffCondMode agree.
                comboBox0.Value = InputData.TempDiffCondMode = result.Data[comboBox0.SelectedIndex].type;
            }

            EditResult rn = Calculation.GetTempDiffCondEdit(reset == UIResetMode.Reset);
            if (rn.ErrorCode == CalculationBase.BASERESULT_OK)
            {
                InputNumber num = el.Fields[1] as InputNumber;
                num.Minimum = rn.Min;
                num.Maximum = rn.Max;
                num.AutoText = rn.Text;
                el.SetField(1, rn.Value);
                el.SetField(2, rn.Unit);
                el.EnableFields(new bool[] { true, rn.Enabled, true });
                // This copy is made only on success, which keeps the equality test in
                // ChangeEvent_TempDiffCond in step with the shown value.
                InputData.TempDiffCond = rn.Value;
            }
            if (chain == UIChainMode.Chained)
                ChainUpdate_TempDiffCond(chain, reset);
        }
        /// <summary>
        /// Is called from within Update_TempDiffCond
        /// </summary>
        protected virtual void ChainUpdate_TempDiffCond(UIChainMode chain, UIResetMode reset)
        {

        }
        /// <summary>
        /// Handles the event from the tempdiffcond
        /// </summary>
        private void ChangeEvent_TempDiffCond(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)  //combobox
            {
                if (InputData.TempDiffCondMode != (enTempDiffCondMode)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.TempDiffCondMode = (enTempDiffCondMode)e.value;
                        // The mode change reloads the row alone with Reset; the chained call
                        // below then runs the chain hook.
                        Update_TempDiffCond(UIChainMode.Unchained, UIResetMode.Reset, (InputElement)sender);
                        ChainUpdate_TempDiffCond(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)  //numeric
            {
                // The boxed value is unboxed once here and reused for both the comparison and the
                // store.
                double val = (double)e.value;
                if (InputData.TempDiffCond != val)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.TempDiffCond = val;
                        ChainUpdate_TempDiffCond(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region Temperature Difference at Subcooling Temperature
        /// <summary>
        /// Creates the InputElement with temperature difference subcooling temperature
        /// </summary>
        protected void AddInput_TempDiffSubc()
        {
            // The number starts with bounds -273 to 300, and the unit label is fixed as K at
            // creation; the row uses the GLOB_TLrelSc label key.
            InputElement el = new InputElement(InnerInputGroups.TempDiffSubc, InputElementType.LabelEditLabel, true,
                new InputLabel(this.Calculation.Options.Lang, "GLOB_TLrelSc", true, true),
                new InputNumber(this.Calculation.Options.Lang, InputData.TempDiffSubc, true, -273, 300),
                new InputLabel(this.Calculation.Options.Lang, "K", false, true));
            el.ChangeEvent += ChangeEvent_TempDiffSubc;
            InputElements.Add(el);
            // As with most rows, the first fill is unchained with Reset, so building the row runs
            // no chain hook.
            Update_TempDiffSubc(UIChainMode.Unchained, UIResetMode.Reset, el);
        }
        #endregion

    }
}
