/*
 * Builds the CO2 input form as a list of InputElements and keeps it in step with the CO2
 * calculation and its input data. Each row is made by a builder that creates its fields, hooks a
 * change handler, adds the element to InputElements and runs one unchained reset update. Update
 * methods pull lists, limits, values, units and enable and visibility states from the calculation.
 * Handlers write edits into InputData or Calculation.Input between BeginDataUpdate and
 * EndDataUpdate. A chained update hands control through the ChainUpdate methods in a fixed order,
 * from the system design row through the compressor, operating point, power and heat recovery
 * rows, and ends in Update_Visibility.
 */
using System;
using System.Collections.Generic;

namespace Tordalio
{
    /// <summary>
    /// Builds and links the CO2 input form. Each field has an AddInput method that creates it, an
    /// Update method that reloads it from the calculation, and a ChangeEvent method that writes
    /// user edits back. Each Update, when chained, passes on to the next field through the
    /// ChainUpdate methods.
    /// </summary>
    public class UILogicCO2 : UILogicBase
    {

        /// <summary>
        /// Most update methods cast Calculation to CalculationCO2 with an explicit cast, so the
        /// calculation passed here has to be of that type or those casts throw
        /// InvalidCastException. The order of the AddInput calls sets the display order only. The
        /// order in which a chained refresh visits the rows is set separately by the ChainUpdate
        /// methods further down.
        /// </summary>
        public UILogicCO2(CalculationBase calc) : base(calc)
        {
            // The elements are added in display order. Each AddInput immediately runs its Update
            // unchained, so it fills only its own field; fields that have not been created yet
            // are not reached.
            AddInput_CO2_SystemDesign();

            //Produktauswahl
            AddInput_CO2_SelectCapacity();
            AddInput_CO2_SelectComprType();

            AddInput_CO2_OperatingHeader();
            AddInput_CO2_Series2();
            AddInput_CO2_OpMode2();
            AddInput_CO2_FreqInv2();

            // Kapazitätsgruppe
            AddInput_Group(InputID.Group1, "GROUP_ProdSelection");
            // The capacity, count and per-compressor rows sit in the product selection group.
            // AddInput_CO2_CompressorTypeOrRatio also inserts the compressor frequency slider row
            // right after the first compressor pair.
            AddInput_CO2_Capacity();
            AddInput_CO2_CompressorCount();
            AddInput_CO2_CompressorTypeOrRatio();

            // Einsatzgrenzen Group
            AddInput_Group((int)InputID.Group2, "GROUP_OperatingPoint", true, true);
            AddInput_CO2_Temp0();
            AddInput_CO2_TempCond();
            AddInput_CO2_TempSuction();
            AddInput_CO2_TempUsefSuperheat();
            AddInput_CO2_HighPressure();

            // The gas cooler outlet, liquid subcooling and mid pressure rows are created for every
            // system design. Update_Visibility shows or hides them later, using the mid-stage
            // operating mode and the system design.
            AddInput_CO2_GasCoolOut();
            AddInput_CO2_SubCoolInt();
            AddInput_CO2_MidPressure();
            
            // Anlagenkonstellation
            AddInput_Group((int)InputID.Group3, "GROUP_AdditionalConfiguration", true, true);
            AddInput_CO2_ParallelSideload();
            AddInput_CO2_IHXParallel();
            AddInput_CO2_Deheater();
            AddInput_CO2_IwtTkStufe();

            // Netzwerte group
            AddInput_Group((int)InputID.CO2PowerGroup, "GROUP_PowerSupply", true, true);
            AddInput_PowerFrequence();
            AddInput_MotorVoltage();

            // The heat recovery group holds one enable row and five value rows. Each row has three
            // columns, one per heat recovery stage, with stage indices 0 to 2.
            AddInput_Group((int)InputID.Group6, "GROUP_HR", true, true);
            AddInput_CO2_HeatRecoveryEnable();
            AddInput_CO2_HeatFluidInletTemperature();
            AddInput_CO2_HeatFluidOutletTemperature();
            AddInput_CO2_HeatRecoveryCapacity();
            AddInput_CO2_SpecificHeatCapacityOfHeatFluid();
            AddInput_CO2_MinPinchPoint();
        }

        /// <summary>
        /// This overload takes the enum ID directly. It builds a group box whose only live field is
        /// a header check button with the localized title. The two null slots fill out the
        /// three-slot field array. No change handler is attached and no update runs, so this group
        /// box is not tied to any input value.
        /// </summary>
        protected void AddInput_Group(InputID groupId, string title)
        {
		InputElement ele = new InputElement((int)groupId, InputElementType.GroupBox, true,
		  new InputField[]
		  {
		   new InputCheckButton(Calculation.Options.Lang, title, true, true, true),null,null
		  }
		 );
            InputElements.Add(ele);
        }

        protected void AddInput_CO2_SystemDesign()
        {
            // Field 0 is the caption and field 1 is the design combo. The combo starts on the
            // current InputData.SystemDesign, and the first update then replaces its items.
            InputElement grp = new InputElement((int)InputID.CO2SystemDesign, InputElementType.LabelComboBox, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "PAR_System", true, true),
                        new InputComboBox(Calculation.Options.Lang, InputData.SystemDesign)
              }
             );
            grp.ChangeEvent += ChangeEvent_CO2_SystemDesign;
            InputElements.Add(grp);

            // Update
            Update_CO2_SystemDesign(UIChainMode.Unchained, UIResetMode.Reset, grp);
        }

        /// <summary>
        /// When el is null, the element is looked up by its ID. If the form has no such row, the
        /// method returns without doing anything, so chained callers can run it without holding a
        /// reference. The same null-and-lookup pattern starts every Update method below.
        /// </summary>
        protected void Update_CO2_SystemDesign(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2SystemDesign);
                if (el == null)
                    return;
            }
            InputComboBox cb = (InputComboBox)el.Fields[1];

            // SystemDesign
            GetGenericListResult<enSystemDesign> cbem = Calculation.GetCO2SystemDesignList(reset == UIResetMode.Reset);
            List<ComboBoxElement> cbeList = new List<ComboBoxElement>();
            // On failure the list stays empty and the error is logged. UpdateComboBox still runs,
            // with an empty array and the result's NewItemIndex.
            if (cbem.ErrorCode == GetGenericListResult<enSystemDesign>.ERR_SUCCESS)
            {
                foreach (var i in cbem.Data )
                {
                    cbeList.Add(new ComboBoxElement(Calculation.Options, i.text, i.localize, i.value));
                }
            }
            else
                GlobalOptions.WriteLog("Update_OpMode", "Error in GetOpModeList()", cbem.ErrorText, Calculation.Input.ModulID.ToString());

            cb.UpdateComboBox(cbeList.ToArray(), cbem.NewItemIndex);
            // If the list has entries, the entry at the combo's SelectedIndex is written back to
            // both the combo value and InputData.SystemDesign. After each update, the stored
            // design therefore matches an offered entry. Example: the list is Flashgas then
            // GustavLorentzen and SelectedIndex is 1, so InputData.SystemDesign becomes
            // GustavLorentzen.
            if (cbem.Data.Count > 0)
                cb.Value = InputData.SystemDesign = cbem.Data[cb.SelectedIndex].value;

            // Weiterleiten
            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_SystemDesign(chain, reset);
        }

        private void ChangeEvent_CO2_SystemDesign(object sender, InputChangeEventArgs e)
        {
            // Only field 1, the combo, is acted on. Choosing the design that is already stored is
            // ignored, so nothing refreshes. EndDataUpdate sits in finally so it still runs if the
            // chained refresh throws.
            if (e.fieldIndex == 1 && InputData.SystemDesign != (enSystemDesign)e.value)
            {
                BeginDataUpdate(false);
                try
                {
                    InputData.SystemDesign = (enSystemDesign)e.value;
                    // The chain starts at the link after this row, so every dependent row from the
                    // capacity selection onward reloads in UIResetMode.Normal. The design combo
                    // itself is not reloaded.
                    ChainUpdate_CO2_SystemDesign(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        protected void AddInput_CO2_SelectCapacity()
        {
            // This radio and the compressor type radio below form a two-way choice. This one is
            // checked when Flags_PreselCapa is true, and the other one shows the inverse of the
            // same flag.
            InputElement txt = new InputElement((int)InputID.CO2SelectCapacity, InputElementType.RadioLabel, true,
              new InputField[]
              {
                        new InputRadioButton(Calculation.Options.Lang, "GLOB_KLeis", true, InputData.Flags_PreselCapa, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_SelectCapacity;
            InputElements.Add(txt);

            // Update
            Update_CO2_SelectCapacity(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_SelectCapacity(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2SelectCapacity);
                if (el == null)
                    return;
            }
            // The radio only mirrors the flag. Nothing here reads the calculation, so the row
            // cannot fail.
            el.SetField(0, InputData.Flags_PreselCapa);

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_SelectCapacity(chain, reset);
        }

        private void ChangeEvent_CO2_SelectCapacity(object sender, InputChangeEventArgs e)
        {
            // The handler acts only when the radio's new state differs from the flag. The chained
            // refresh reaches the type radio next, which flips to the inverse. Later in the chain
            // the compressor rows switch between ratio rows and type rows.
            if (e.fieldIndex == 0 && (bool)e.value != InputData.Flags_PreselCapa)
            {
                BeginDataUpdate(false);
                try
                {
                    InputData.Flags_PreselCapa = (bool)e.value;
                    ChainUpdate_CO2_SelectCapacity(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        protected void AddInput_CO2_SelectComprType()
        {
            // The radio starts checked when Flags_PreselCapa is false, so exactly one of the two
            // selection radios starts checked.
            InputElement txt = new InputElement((int)InputID.CO2SelectComprType, InputElementType.RadioLabel, true,
              new InputField[]
              {
                        new InputRadioButton(Calculation.Options.Lang, "GLOB_Typ", true, !InputData.Flags_PreselCapa, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_SelectComprType;
            InputElements.Add(txt);

            // Update
            Update_CO2_SelectComprType(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_SelectComprType(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2SelectComprType);
                if (el == null)
                    return;
            }
            // While the ejector is enabled, the type option is disabled. The ejector handler also
            // forces Flags_PreselCapa to true, so capacity preselection is the only choice in that
            // state.
            el.EnableFields(!InputData.CO2EjectorEnabled);
            el.SetField(0, !InputData.Flags_PreselCapa);

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_SelectComprType(chain, reset);
        }

        private void ChangeEvent_CO2_SelectComprType(object sender, InputChangeEventArgs e)
        {
            // The stored flag is the inverse of this radio, so a real change shows up as the new
            // value being equal to the current flag. Example: the flag is true (capacity chosen)
            // and the user checks type; e.value true equals the flag, so the flag becomes false.
            if (e.fieldIndex == 0 && (bool)e.value == InputData.Flags_PreselCapa)
            {
                BeginDataUpdate(false);
                try
                {
                    InputData.Flags_PreselCapa = !(bool)e.value;
                    // This handler refreshes the whole form through InternalUpdateAll(false), not
                    // through the next chain link. The pass restarts at the system design row in
                    // UIResetMode.Normal.
                    InternalUpdateAll(false);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        protected void AddInput_CO2_OperatingHeader()
        {
            // Fields 0, 2 and 3 are check buttons for the low temperature stage, the parallel
            // stage and the ejector. Field 1 is a fixed label between them. The handler and the
            // update use these same indices.
            InputElement grp = new InputElement((int)InputID.CO2Header, InputElementType.CO2Header, true,
              new InputField[]
              {
                        new InputCheckButton(Calculation.Options.Lang, "FCO2_TKStufe", true, true, true),
                        new InputLabel(Calculation.Options.Lang, "FCO2_NKStufe", true, true),
                        new InputCheckButton(Calculation.Options.Lang, "FCO2_ParalleStufe", true, true, true),
                        new InputCheckButton(Calculation.Options.Lang, "GLOB_Ejector", true, true, true),
              }
             );
            grp.ChangeEvent += ChangeEvent_CO2_OperatingHeader;
            InputElements.Add(grp);

            // Update
            Update_CO2_OperatingHeader(UIChainMode.Unchained, UIResetMode.Reset, grp);
        }

        protected void Update_CO2_OperatingHeader(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2Header);
                if (el == null)
                    return;
            }

            // Only the flash gas design shows the header and keeps the optional stages.
            bool iir = InputData.SystemDesign == enSystemDesign.CO2Flashgas;

            // For any other design, the LT and PA bits are cleared and the ejector is switched off
            // in the calculation, so hidden options cannot stay active. This runs before the
            // ejector state is read below, so that read already sees the switched-off ejector.
            if (!iir)
            {
                InputData.Co2EnabledStage &= ~enCo2StageEnable.LT;
                InputData.Co2EnabledStage &= ~enCo2StageEnable.PA;
                ((CalculationCO2)Calculation).SetCo2EjectorEnabled(false);
            }

            // The ejector's checked, enabled and visible states all come from one CheckResult, so
            // all three match the calculation's view.
            CheckResult chrCO2Ejector = ((CalculationCO2)Calculation).GetCo2EjectorEnabled();

            el.SetField(0, InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.LT));
            el.SetField(2, InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.PA));
            el.SetField(3, chrCO2Ejector.Value);

            // The parallel stage check button is disabled while the ejector is on. The ejector
            // button takes its enabled and visible states from the CheckResult, and the other
            // fields stay enabled and shown.
            el.EnableFields(true, true, !chrCO2Ejector.Value, chrCO2Ejector.Enabled);
            el.ShowFields(true, true, true, chrCO2Ejector.Visible);

            // Hiding the whole element for non-flash-gas designs matches the stage bits cleared
            // above.
            el.IsVisible = iir;

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_OperatingHeader(chain, reset);
        }

        private void ChangeEvent_CO2_OperatingHeader(object sender, InputChangeEventArgs e)
        {
            // Here BeginDataUpdate runs inside the try and before any field check, so every event
            // opens and closes a data update, even one that changes nothing. e.value is cast to
            // bool up front, which fits the three check buttons this element raises values for.
            try
            {
                BeginDataUpdate(false);
                bool enabled = (bool)e.value;

                if (e.fieldIndex == 0)
                {
                    // A check sets the LT bit and an uncheck clears it, leaving the other bits
                    // alone. Example: with stages LT|PA, unchecking field 0 gives (LT|PA) & ~LT =
                    // PA.
                    InputData.Co2EnabledStage = enabled ? (InputData.Co2EnabledStage | enCo2StageEnable.LT) : (InputData.Co2EnabledStage & ~enCo2StageEnable.LT);
                    // The chain starts after the header, so series, operating mode, frequency
                    // inverter, capacity, count and compressor rows all pick up the new stage set.
                    ChainUpdate_CO2_OperatingHeader(UIChainMode.Chained, UIResetMode.Normal);
                }
                else if (e.fieldIndex == 2)
                {
                    InputData.Co2EnabledStage = enabled ? (InputData.Co2EnabledStage | enCo2StageEnable.PA) : (InputData.Co2EnabledStage & ~enCo2StageEnable.PA);
                    ChainUpdate_CO2_OperatingHeader(UIChainMode.Chained, UIResetMode.Normal);
                }
                else if (e.fieldIndex == 3)
                {
                    // The ejector is set through the calculation only when InputData disagrees
                    // with the new state, so repeated events do not call SetCo2EjectorEnabled
                    // again.
                    if (InputData.CO2EjectorEnabled != enabled)
                    {
                        ((CalculationCO2)Calculation).SetCo2EjectorEnabled(enabled);
                    }

                    // Enabling the ejector forces capacity preselection, which matches the
                    // disabled type radio. The refresh starts at the capacity radio itself rather
                    // than the next link, so that radio shows the forced flag before the chain
                    // moves on. Disabling the ejector leaves the flag as it is.
                    if (enabled)
                        InputData.Flags_PreselCapa = true;
                    Update_CO2_SelectCapacity(UIChainMode.Chained, UIResetMode.Normal, null);
                }
            }
            finally
            {
                EndDataUpdate();
            }
        }

        protected void AddInput_CO2_Series2()
        {
            // Field k + 1 holds the series for step k in enCO2Step order. The four combos start on
            // InputData.SeriesArray[0] to [3]. The update uses the same (int)step + 1 mapping.
            InputElement grp = new InputElement((int)InputID.Series, InputElementType.LabelComboBoxComboBox, true,
             new InputField[]
             {
                        new InputLabel(Calculation.Options.Lang, "GLOB_Serie", true, true),
                        new InputComboBox(Calculation.Options.Lang, InputData.SeriesArray[0]),
                        new InputComboBox(Calculation.Options.Lang, InputData.SeriesArray[1]),
                        new InputComboBox(Calculation.Options.Lang, InputData.SeriesArray[2]),
                        new InputComboBox(Calculation.Options.Lang, InputData.SeriesArray[3]),
             }
            );
            grp.ChangeEvent += ChangeEvent_CO2_Series2;
            InputElements.Add(grp);

            // Update
            Update_CO2_Series2(UIChainMode.Unchained, UIResetMode.Reset, grp);
        }

        protected void Update_CO2_Series2(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.Series);
                if (el == null)
                    return;
            }
            // Field 1 follows the LT stage bit, field 3 the PA bit and field 4 the ejector. Field
            // 2's visibility is left as created. Visibility is set before the lists are rebuilt,
            // so hidden columns still get their items.
            el.Fields[1].Visible = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.LT);
            el.Fields[3].Visible = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.PA);
            el.Fields[4].Visible = InputData.CO2EjectorEnabled;
            List<ComboBoxElement> cbeList = new List<ComboBoxElement>();
            // idx starts at 0. If the stored series is not in the list, the first entry is shown,
            // but SeriesArray is not changed. If the list fails, the combo gets an empty array.
            for (enCO2Step step = enCO2Step.LT; step <= enCO2Step.EJ; step++)
            {
                InputComboBox cbSeries = (InputComboBox)el.Fields[(int)step + 1];
                int idx = 0;
                var result = Calculation.GetSeriesList2(step);
                if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    int i = 0;
                    foreach (var a in result.Data)
                    {
                        if (a.type == InputData.SeriesArray[(int)step])
                            idx = i;
                        cbeList.Add(new ComboBoxElement(Calculation.Options, a.text, false, a.type));
                        i++;
                    }
                }
                cbSeries.UpdateComboBox(cbeList.ToArray(), idx);
                // One list is reused for all steps and is cleared after each combo has taken its
                // copy through ToArray.
                cbeList.Clear();
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_Series2(chain, reset);
        }

        private void ChangeEvent_CO2_Series2(object sender, InputChangeEventArgs e)
        {
            try
            {
                BeginDataUpdate(false);
                // Fields 1 to 4 map to steps 0 to 3. The length check skips a SeriesArray with
                // fewer entries than the field number needs.
                if (e.fieldIndex >= 1 && e.fieldIndex <= 4)
                {
                    int step = e.fieldIndex - 1;
                    if (step < InputData.SeriesArray.Length)
                    {
                        if (InputData.SeriesArray[step] != (enSeries)e.value)
                        {
                            // The array is changed and then assigned back through the property.
                            // The setter therefore sees the change whether or not the getter
                            // returned the stored array.
                            enSeries[] tmp = InputData.SeriesArray;
                            tmp[step] = (enSeries)e.value;
                            InputData.SeriesArray = tmp;

                            // The chain restarts after the series row, so operating modes and
                            // every later row reload against the new series.
                            ChainUpdate_CO2_Series2(UIChainMode.Chained, UIResetMode.Normal);
                        }
                    }
                }
            }
            finally
            {
                EndDataUpdate();
            }
        }

        protected void AddInput_CO2_OpMode2()
        {
            // The layout is the same as the series row: field k + 1 is the operating mode for step
            // k, starting from InputData.OpModeArray.
            InputElement grp = new InputElement((int)InputID.CO2OpMode2, InputElementType.LabelComboBoxComboBox, true,
             new InputField[]
             {
                        new InputLabel(Calculation.Options.Lang, "GLOB_Betr", true, true),
                        new InputComboBox(Calculation.Options.Lang, InputData.OpModeArray[0]),
                        new InputComboBox(Calculation.Options.Lang, InputData.OpModeArray[1]),
                        new InputComboBox(Calculation.Options.Lang, InputData.OpModeArray[2]),
                        new InputComboBox(Calculation.Options.Lang, InputData.OpModeArray[3]),
             }
            );
            grp.ChangeEvent += ChangeEvent_CO2_OpMode2;
            InputElements.Add(grp);

            // Update
            Update_CO2_OpMode2(UIChainMode.Unchained, UIResetMode.Reset, grp);
        }
        protected void Update_CO2_OpMode2(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2OpMode2);
                if (el == null)
                    return;
            }
            el.Fields[1].Visible = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.LT);
            el.Fields[3].Visible = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.PA);
            el.Fields[4].Visible = InputData.CO2EjectorEnabled;

            List<ComboBoxElement> cbeList = new List<ComboBoxElement>();
            for (enCO2Step step = enCO2Step.LT; step <= enCO2Step.EJ; step++)
            {
                InputComboBox cbOpMode = (InputComboBox)el.Fields[(int)step + 1];
                // idx starts at -1. If the stored mode is missing from a successful list, the
                // calculation's NewItemIndex is used. Example: the stored mode is not among the
                // two offered, NewItemIndex is 0, so the first mode is shown. If the list fails,
                // idx stays -1.
                int idx = -1;
                // The reset flag goes to GetOpModeList2 on a Reset update, so its NewItemIndex can
                // hold a fresh default.
                var result = Calculation.GetOpModeList2(step, reset == UIResetMode.Reset);
                if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    int i = 0;
                    foreach (var a in result.Data)
                    {
                        if (a.type == InputData.OpModeArray[(int)step])
                            idx = i;
                        cbeList.Add(new ComboBoxElement(Calculation.Options, a.text, false, a.type));
                        i++;
                    }
                    if (idx == -1)
                        idx = result.NewItemIndex;
                }
                cbOpMode.UpdateComboBox(cbeList.ToArray(), idx);
                cbeList.Clear();
            }
            // The parallel (PA) column is always disabled here. The label and the LT, MT and
            // ejector columns are enabled.
            el.EnableFields(true, true, true, false, true);

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_OpMode2(chain, reset);
        }

        private void ChangeEvent_CO2_OpMode2(object sender, InputChangeEventArgs e)
        {
            try
            {
                BeginDataUpdate(false);
                // The field maps to the array index by subtracting one. Example: field 2 gives
                // step 1, which is OpModeArray[1]. Update_Visibility reads that entry to pick the
                // subcritical or transcritical rows.
                int step = e.fieldIndex - 1;
                if (step < InputData.OpModeArray.Length)
                {
                    if (InputData.OpModeArray[step] != (enOpMode)e.value)
                    {
                        enOpMode[] tmp = InputData.OpModeArray;
                        tmp[step] = (enOpMode)e.value;
                        InputData.OpModeArray = tmp;

                        // The update is chained, so the rows after this one are refreshed too.
                        Update_CO2_OpMode2(UIChainMode.Chained, UIResetMode.Normal);
                    }
                }
            }
            finally
            {
                EndDataUpdate();
            }
        }

        protected void AddInput_CO2_FreqInv2()
        {
            // Only three real combos are built, for LT, MT and PA, because the frequency inverter
            // choice stops at the PA step. A hidden placeholder combo at field 4 keeps the
            // five-field layout used by the series and operating mode rows.
            InputElement grp = new InputElement((int)InputID.CO2FreqInv2, InputElementType.LabelComboBoxComboBox, true,
             new InputField[]
             {
                        new InputLabel(Calculation.Options.Lang, "GLOB_UsesFC", true, true),
                        new InputComboBox(Calculation.Options.Lang, InputData.PowerCtrlTypeAry[0]),
                        new InputComboBox(Calculation.Options.Lang, InputData.PowerCtrlTypeAry[1]),
                        new InputComboBox(Calculation.Options.Lang, InputData.PowerCtrlTypeAry[2]),
                        new InputComboBox(Calculation.Options.Lang, "", false),
             }
            );
            grp.Fields[4].Visible = false;
            grp.ChangeEvent += ChangeEvent_CO2_FreqInv2;
            InputElements.Add(grp);

            // Update
            Update_CO2_FreqInv2(UIChainMode.Unchained, UIResetMode.Reset, grp);
        }
        protected void Update_CO2_FreqInv2(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2FreqInv2);
                if (el == null)
                    return;
            }
            el.Fields[1].Visible = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.LT);
            el.Fields[3].Visible = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.PA);
            List<ComboBoxElement> cbeList = new List<ComboBoxElement>();
            // The loop covers LT through PA only, so the placeholder at field 4 never gets items.
            for (enCO2Step step = enCO2Step.LT; step <= enCO2Step.PA; step++)
            {
                InputComboBox cbPwrCtrlType = (InputComboBox)el.Fields[(int)step + 1];
                // As in the operating mode row, a stored type missing from the list falls back to
                // NewItemIndex. A failed list leaves idx at -1 with an empty combo.
                int idx = -1;
                var result = Calculation.GetPowerCtrlTypeList2(step, reset == UIResetMode.Reset);
                if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    int i = 0;
                    foreach (var a in result.Data)
                    {
                        if (a.type == InputData.PowerCtrlTypeAry[(int)step])
                            idx = i;
                        cbeList.Add(new ComboBoxElement(Calculation.Options, a.text, false, a.type));
                        i++;
                    }
                    if (idx == -1)
                        idx = result.NewItemIndex;
                }
                cbPwrCtrlType.UpdateComboBox(cbeList.ToArray(), idx);
                cbeList.Clear();
            }

            // The PA combo at field 3 is disabled. The handler below also accepts only fields 1
            // and 2, so only the LT and MT choices can change.
            el.EnableFields(true, true, true, false);

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_FreqInv2(chain, reset);
        }

        private void ChangeEvent_CO2_FreqInv2(object sender, InputChangeEventArgs e)
        {
            try
            {
                BeginDataUpdate(false);
                // Field 1 maps to PowerCtrlTypeAry[0] and field 2 maps to [1]. A change chains
                // from the next link, Update_CO2_Capacity, onward.
                if (e.fieldIndex == 1 || e.fieldIndex == 2)
                {
                    int step = e.fieldIndex - 1;
                    if (step < InputData.PowerCtrlTypeAry.Length)
                    {
                        if (InputData.PowerCtrlTypeAry[step] != (enPowCtrlType)e.value)
                        {
                            enPowCtrlType[] tmp = InputData.PowerCtrlTypeAry;
                            tmp[step] = (enPowCtrlType)e.value;
                            InputData.PowerCtrlTypeAry = tmp;

                            ChainUpdate_CO2_FreqInv2(UIChainMode.Chained, UIResetMode.Normal);
                        }
                    }
                }
            }
            finally
            {
                EndDataUpdate();
            }
        }
        protected void AddInput_CO2_Temp0()
        {
            // There are two number-plus-unit pairs. Calculation entry 0 feeds fields 1 and 2, and
            // entry 1 feeds fields 3 and 4.
            InputElement txt = new InputElement((int)InputID.Temp0, InputElementType.LabelEditEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "GLOB_TTo", true, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_Temp0;
            InputElements.Add(txt);

            // Update
            Update_CO2_Temp0(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_Temp0(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.Temp0);
                if (el == null)
                    return;
            }
            // The first pair appears only when the LT stage is enabled. The second pair is always
            // left visible.
            el.Fields[1].Visible = el.Fields[2].Visible = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.LT);

            // Exactly two EditResults are expected. Any other length leaves the previous values
            // and enable states untouched.
            EditResult[] result = ((CalculationCO2)Calculation).GetCO2Temp0Edit(reset == UIResetMode.Reset);
            if (result.Length == 2)
            {
                // On success the field takes the limits, auto text, value and unit, and the unit
                // is also copied to the following label.
                if (result[0].ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    InputNumber num = el.Fields[1] as InputNumber;
                    num.Minimum = result[0].Min;
                    num.Maximum = result[0].Max;
                    num.AutoText = result[0].Text;
                    num.Value = result[0].Value;
                    num.Unit = result[0].Unit;
                    el.SetField(2, result[0].Unit);
                }
                else
                {
                    // On failure the entry is only marked disabled, so the field greys out but
                    // keeps its previous value.
                    result[0].Enabled = false;
                }

                if (result[1].ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    InputNumber num = el.Fields[3] as InputNumber;
                    num.Minimum = result[1].Min;
                    num.Maximum = result[1].Max;
                    num.AutoText = result[1].Text;
                    num.Value = result[1].Value;
                    num.Unit = result[1].Unit;
                    el.SetField(4, result[1].Unit);
                }
                else
                {
                    result[1].Enabled = false;
                }

                // The labels stay enabled. Each number is enabled only if its result is enabled
                // and did not fail.
                el.EnableFields(true, result[0].Enabled, true, result[1].Enabled, true);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_Temp0(chain, reset);
        }

        private void ChangeEvent_CO2_Temp0(object sender, InputChangeEventArgs e)
        {
            // Field 1 writes Temp0Array[0] and field 3 writes Temp0Array[1]. An equal value is
            // skipped. No refresh follows, so other rows reload only on the next chained update.
            if (e.fieldIndex == 1)
            {
                double[] tmp = Calculation.Input.Temp0Array;
                if (tmp[0] != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        tmp[0] = (double)e.value;
                        Calculation.Input.Temp0Array = tmp;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 3)
            {
                double[] tmp = Calculation.Input.Temp0Array;
                if (tmp[1] != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        tmp[1] = (double)e.value;
                        Calculation.Input.Temp0Array = tmp;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_TempCond()
        {
            InputElement txt = new InputElement((int)InputID.TempCond, InputElementType.LabelEditEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, Calculation.Input.OpMode == enOpMode.VELVORA_CO2transcr ? "SEL_LiqTempMode_VELVORA_GasCoolOutl" : "SEL_CondTempCapMode_CondTemp", true, true),
                        null,
                        null,
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_TempCond;
            InputElements.Add(txt);

            // Update
            Update_CO2_TempCond(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_TempCond(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.TempCond);
                if (el == null)
                    return;
            }

            // The caption is re-chosen on every update, so it follows OpMode changes made after
            // the row was built.
            el.SetField(0, DataBase.Token(Calculation.Input.OpMode == enOpMode.VELVORA_CO2transcr ? "SEL_LiqTempMode_VELVORA_GasCoolOutl" : "SEL_CondTempCapMode_CondTemp", Calculation.Options.Lang));

            EditResult[] result = ((CalculationCO2)Calculation).GetCO2TempCondEdit(reset == UIResetMode.Reset);
            if (result.Length == 2)
            {
                // Only entry 1 of the two results is used, and it fills fields 3 and 4. Entry 0
                // has no field in this row.
                if (result[1].ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    InputNumber num = el.Fields[3] as InputNumber;
                    num.Minimum = result[1].Min;
                    num.Maximum = result[1].Max;
                    num.AutoText = result[1].Text;
                    num.Value = result[1].Value;
                    num.Unit = result[1].Unit;
                    el.SetField(4, result[1].Unit);
                }
                else
                {
                    result[1].Enabled = false;
                }

                // The null slots are passed as disabled. Only the number at field 3 follows the
                // result.
                el.EnableFields(true, false, false, result[1].Enabled, true);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_TempCond(chain, reset);
        }

        private void ChangeEvent_CO2_TempCond(object sender, InputChangeEventArgs e)
        {
            // Only field 3 is stored, into TempCondArray[1], and no refresh follows.
            if (e.fieldIndex == 3)
            {
                double[] tmp = Calculation.Input.TempCondArray;
                if (tmp[1] != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        tmp[1] = (double)e.value;
                        Calculation.Input.TempCondArray = tmp;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_Deheater()
        {
            // The check button starts from Flags_CO2Deheater. The number at field 1 and its unit
            // label at field 2 are filled by the update.
            InputElement txt = new InputElement((int)InputID.CO2Deheater, InputElementType.CheckBoxEditEditLabel, true,
              new InputField[]
              {
                        new InputCheckButton(Calculation.Options.Lang, "cadnote_desuperheater", true,InputData.Flags_CO2Deheater, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true)
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_Deheater;
            InputElements.Add(txt);

            // Update
            Update_CO2_Deheater(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_Deheater(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2Deheater);
                if (el == null)
                    return;
            }

            // The row exists only for the LT stage. Without that stage it is hidden, and the
            // calculation is not asked for its edit data.
            if (InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
            {
                el.SetField(0, InputData.Flags_CO2Deheater);

                EditResult result = ((CalculationCO2)Calculation).GetDeheaterEdit(reset == UIResetMode.Reset);
                if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    InputNumber num = el.Fields[1] as InputNumber;
                    num.Minimum = result.Min;
                    num.Maximum = result.Max;
                    num.AutoText = result.Text;
                    num.Value = result.Value;
                    num.Unit = result.Unit;
                    el.SetField(2, result.Unit);
                }

                // The number's enabled state is taken from the result as returned. The label and
                // check button stay enabled.
                el.EnableFields(true, result.Enabled, true);
                el.IsVisible = true;
            }
            else
                el.IsVisible = false;

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_Deheater(chain, reset);
        }

        private void ChangeEvent_CO2_Deheater(object sender, InputChangeEventArgs e)
        {
            // Field 0 toggles Flags_CO2Deheater and refreshes this row and the rest of the chain.
            // Field 1 writes TempDeheatArray[0] without any refresh.
            if (e.fieldIndex == 0)
            {
                if (InputData.Flags_CO2Deheater != (bool)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        InputData.Flags_CO2Deheater = (bool)e.value;
                        // The update is chained, so the rows after this one are refreshed too.
                        Update_CO2_Deheater(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)
            {
                double[] tmp = Calculation.Input.TempDeheatArray;
                if (tmp[0] != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        tmp[0] = (double)e.value;
                        Calculation.Input.TempDeheatArray = tmp;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_TempSuction()
        {
            // The row layout is the same as the evaporating temperature row: entry 0 feeds fields
            // 1 and 2, entry 1 feeds fields 3 and 4, and the first pair depends on the LT stage.
            InputElement txt = new InputElement((int)InputID.TempSuction, InputElementType.LabelEditEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "FCO2_EvapSuperheat", true, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_TempSuction;
            InputElements.Add(txt);

            // Update
            Update_CO2_TempSuction(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_TempSuction(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.TempSuction);
                if (el == null)
                    return;
            }
            el.Fields[1].Visible = el.Fields[2].Visible = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.LT);

            // Length and error handling follow the same pattern as the evaporating temperature
            // row. With a wrong length, nothing is changed.
            EditResult[] result = ((CalculationCO2)Calculation).GetCO2TempSuctionEdit(reset == UIResetMode.Reset);
            if (result.Length == 2)
            {
                if (result[0].ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    InputNumber num = el.Fields[1] as InputNumber;
                    num.Minimum = result[0].Min;
                    num.Maximum = result[0].Max;
                    num.AutoText = result[0].Text;
                    num.Value = result[0].Value;
                    num.Unit = result[0].Unit;
                    el.SetField(2, result[0].Unit);
                }
                else
                {
                    result[0].Enabled = false;
                }

                if (result[1].ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    InputNumber num = el.Fields[3] as InputNumber;
                    num.Minimum = result[1].Min;
                    num.Maximum = result[1].Max;
                    num.AutoText = result[1].Text;
                    num.Value = result[1].Value;
                    num.Unit = result[1].Unit;
                    el.SetField(4, result[1].Unit);
                }
                else
                {
                    result[1].Enabled = false;
                }

                el.EnableFields(true, result[0].Enabled, true, result[1].Enabled, true);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_TempSuction(chain, reset);
        }

        private void ChangeEvent_CO2_TempSuction(object sender, InputChangeEventArgs e)
        {
            // Field 1 writes TempSuctionArray[0] and field 3 writes [1]. There is no refresh, so
            // no other row reacts until the next chained update.
            if (e.fieldIndex == 1)
            {
                double[] tmp = Calculation.Input.TempSuctionArray;
                if (tmp[0] != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        tmp[0] = (double)e.value;
                        Calculation.Input.TempSuctionArray = tmp;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 3)
            {
                double[] tmp = Calculation.Input.TempSuctionArray;
                if (tmp[1] != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        tmp[1] = (double)e.value;
                        Calculation.Input.TempSuctionArray = tmp;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_TempUsefSuperheat()
        {
            // There are three number-plus-unit pairs, at fields 1 and 2, 3 and 4, and 5 and 6, fed
            // by calculation entries 0, 1 and 2.
            InputElement txt = new InputElement((int)InputID.CO2TempUsefSuperheat, InputElementType.LabelEditEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "FCO2_SuperhSuctLine", true, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_TempUsefSuperheat;
            InputElements.Add(txt);

            // Update
            Update_CO2_TempUsefSuperheat(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_TempUsefSuperheat(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2TempUsefSuperheat);
                if (el == null)
                    return;
            }
            // The first pair depends on the LT stage. The third pair appears only when the
            // calculation input reports parallel mode.
            el.Fields[1].Visible = el.Fields[2].Visible = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.LT);
            el.Fields[5].Visible = el.Fields[6].Visible = Calculation.Input.IsCo2ParallelMode;

            EditResult[] result = ((CalculationCO2)Calculation).GetCO2UsefulSuperheatEdit(reset == UIResetMode.Reset);
            // This row expects three results. Any other length leaves all six value fields as they
            // were.
            if (result.Length == 3)
            {
                if (result[0].ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    InputNumber num = el.Fields[1] as InputNumber;
                    num.Minimum = result[0].Min;
                    num.Maximum = result[0].Max;
                    num.AutoText = result[0].Text;
                    num.Value = result[0].Value;
                    num.Unit = result[0].Unit;
                    el.SetField(2, result[0].Unit);
                }
                else
                {
                    result[0].Enabled = false;
                }

                if (result[1].ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    InputNumber num = el.Fields[3] as InputNumber;
                    num.Minimum = result[1].Min;
                    num.Maximum = result[1].Max;
                    num.AutoText = result[1].Text;
                    num.Value = result[1].Value;
                    num.Unit = result[1].Unit;
                    el.SetField(4, result[1].Unit);
                }
                else
                {
                    result[1].Enabled = false;
                }
                if (result[2].ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    InputNumber num = el.Fields[5] as InputNumber;
                    num.Minimum = result[2].Min;
                    num.Maximum = result[2].Max;
                    num.AutoText = result[2].Text;
                    num.Value = result[2].Value;
                    num.Unit = result[2].Unit;
                    el.SetField(6, result[2].Unit);
                }
                else
                {
                    result[2].Enabled = false;
                }
                // After the per-result handling, all three enable states are replaced by
                // Flags_UsefulSuperheat. That flag alone decides whether the numbers can be
                // edited.
                result[0].Enabled = result[1].Enabled = result[2].Enabled = InputData.Flags_UsefulSuperheat;
                el.EnableFields(true, result[0].Enabled, true, result[1].Enabled, true, result[2].Enabled, true);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_TempUsefSuperheat(chain, reset);
        }

        private void ChangeEvent_CO2_TempUsefSuperheat(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1 || e.fieldIndex == 3 || e.fieldIndex == 5)
            {
                // Example: field 1 gives index 0, field 3 gives index 1, and field 5 gives index 2
                // in TempUsefSuperhArray.
                int idx = (e.fieldIndex - 1) / 2;
                double[] tmp = Calculation.Input.TempUsefSuperhArray;
                if (tmp[idx] != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        tmp[idx] = (double)e.value;
                        Calculation.Input.TempUsefSuperhArray = tmp;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_MidPressure()
        {
            // Slots 1 and 2 are null. The two number pairs are at fields 3 and 4 and at fields 5
            // and 6, and the update fills them from calculation entries 1 and 2.
            InputElement txt = new InputElement((int)InputID.CO2MidPressure, InputElementType.LabelEditEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "F2HK_MDrk", true, true),
                        null,
                        null,
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_MidPressure;
            InputElements.Add(txt);

            // Update
            Update_CO2_MidPressure(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_MidPressure(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2MidPressure);
                if (el == null)
                    return;
            }

            EditResult[] result = ((CalculationCO2)Calculation).GetMediumPressureEdit(reset == UIResetMode.Reset);
            // Entry 1 fills fields 3 and 4, and entry 2 fills fields 5 and 6. Entry 0 is not shown
            // in this row.
            EditResult res = result[1];
            if (res.ErrorCode == CalculationBase.ERR_SUCCESS)
            {
                InputNumber num = el.Fields[3] as InputNumber;
                num.Minimum = res.Min;
                num.Maximum = res.Max;
                num.AutoText = res.Text;
                num.Value = res.Value;
                num.Unit = res.Unit;
                el.SetField(4, res.Unit);
            }
            res = result[2];
            if (res.ErrorCode == CalculationBase.ERR_SUCCESS)
            {
                InputNumber num = el.Fields[5] as InputNumber;
                num.Minimum = res.Min;
                num.Maximum = res.Max;
                num.AutoText = res.Text;
                num.Value = res.Value;
                num.Unit = res.Unit;
                el.SetField(6, res.Unit);
            }

            // Both numbers take their enabled states directly from entries 1 and 2, and the null
            // slots are passed as disabled.
            el.EnableFields(true, false, false, result[1].Enabled, true, result[2].Enabled, true);

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_MidPressure(chain, reset);
        }

        private void ChangeEvent_CO2_MidPressure(object sender, InputChangeEventArgs e)
        {
            // Only the number at field 3 is written, into MediumPressure. An edit at field 5 does
            // nothing in this handler.
            if (e.fieldIndex == 3)
            {
                if (InputData.MediumPressure != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        InputData.MediumPressure = (double)e.value;
                        // The refresh runs unchained, so only the mid-pressure row is reloaded.
                        Update_CO2_MidPressure(UIChainMode.Unchained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_GasCoolOut()
        {
            InputElement txt = new InputElement((int)InputID.CO2GasCoolOut, InputElementType.LabelEditEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "VELVORA_GasCoolingOutlet", true, true),
                        null,
                        null,
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_GasCoolOut;
            InputElements.Add(txt);

            // Update
            Update_CO2_GasCoolOut(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_GasCoolOut(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2GasCoolOut);
                if (el == null)
                    return;
            }

            // The calculation is asked for one EditResult. Only a successful result updates the
            // field and its enabled state.
            EditResult result = ((CalculationCO2)Calculation).GetGasCoolOutEdit(reset == UIResetMode.Reset);
            if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
            {
                InputNumber num = el.Fields[3] as InputNumber;
                num.Minimum = result.Min;
                num.Maximum = result.Max;
                num.AutoText = result.Text;
                num.Value = result.Value;
                num.Unit = result.Unit;
                el.SetField(4, result.Unit);

                el.EnableFields(true, false, false, result.Enabled, true);
                // On success the shown value is also stored in InputData.TempGasCooler. The stored
                // temperature therefore follows the calculation on every update, including a
                // reset.
                InputData.TempGasCooler = result.Value;
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_GasCoolOut(chain, reset);
        }

        private void ChangeEvent_CO2_GasCoolOut(object sender, InputChangeEventArgs e)
        {
            // An edit at field 3 goes straight into TempGasCooler with no refresh. The next update
            // may overwrite it with the calculation's value.
            if (e.fieldIndex == 3)
            {
                if (InputData.TempGasCooler != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        InputData.TempGasCooler = (double)e.value;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_SubCoolInt()
        {
            InputElement txt = new InputElement((int)InputID.CO2SubCoolInt, InputElementType.LabelEditEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "PAR_TLrel", true, true),
                        null,
                        null,
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_SubCoolInt;
            InputElements.Add(txt);

            // Update
            Update_CO2_SubCoolInt(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_SubCoolInt(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2SubCoolInt);
                if (el == null)
                    return;
            }

            EditResult[] result = ((CalculationCO2)Calculation).GetSubCoolIntEdit(reset == UIResetMode.Reset);
            // The field is filled only when there are two results and entry 1 succeeded. Otherwise
            // the old value and enable state stay.
            if (result.Length == 2 && result[1].ErrorCode == CalculationBase.ERR_SUCCESS)
            {
                InputNumber num = el.Fields[3] as InputNumber;
                num.Minimum = result[1].Min;
                num.Maximum = result[1].Max;
                num.AutoText = result[1].Text;
                num.Value = result[1].Value;
                num.Unit = result[1].Unit;
                el.SetField(4, result[1].Unit);

                el.EnableFields(true, false, false, result[1].Enabled, true);
            }
            InputLabel l = (InputLabel)el.Fields[0];
            // For the Gustav Lorentzen design the caption switches to the liquid subcooling text,
            // and it switches back for every other design. It is re-chosen on each update.
            if (InputData.SystemDesign == enSystemDesign.CO2GustavLorentzen)
            {
                l.UpdateText("SEL_LiqTempMode_LiquidSubcooling", true);
            }
            else
            {
                l.UpdateText("PAR_TLrel", true);
            }
            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_SubCoolInt(chain, reset);
        }

        private void ChangeEvent_CO2_SubCoolInt(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 3)
            {
                double[] tmp = InputData.TempSubCoolIntArray;
                // Only field 3 gets past the check above, so idx is always 1 here and the handler
                // writes TempSubCoolIntArray[1].
                int idx = ((e.fieldIndex == 1) ? 0 : 1);
                if (tmp[idx] != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        tmp[idx] = (double)e.value;
                        InputData.TempSubCoolIntArray = tmp;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_HighPressure()
        {
            InputElement grp = new InputElement((int)InputID.CO2HighPressure, InputElementType.CheckBoxEditEditLabel, true,
              new InputField[]
              {
                        new InputCheckButton(Calculation.Options.Lang, "GLOB_Highpressure", true, false, true),
                        null,
                        null,
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true)
              }
             );
            grp.ChangeEvent += ChangeEvent_CO2_HighPressure;
            InputElements.Add(grp);

            // Update
            Update_CO2_HighPressure(UIChainMode.Unchained, UIResetMode.Reset, grp);
        }

        protected void Update_CO2_HighPressure(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2HighPressure);
                if (el == null)
                    return;
            }
            el.SetField(0, Calculation.Input.Flags_CO2HighPressure);
            EditResult result = ((CalculationCO2)Calculation).GetHighPressureEdit(reset == UIResetMode.Reset);
            // On success the calculation's value is also copied into InputData.HighPressure. The
            // stored pressure then matches the displayed one.
            if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
            {
                InputNumber num = el.Fields[3] as InputNumber;
                num.Minimum = result.Min;
                num.Maximum = result.Max;
                num.AutoText = result.Text;
                num.Value = result.Value;
                num.Unit = result.Unit;
                el.SetField(4, result.Unit);

                el.EnableFields(true, result.Enabled, true);
                InputData.HighPressure = result.Value;
            }
            // This call runs after the success branch and sets the final state. The check button
            // is enabled, the null slots are disabled, and the number at field 3 follows
            // result.Enabled.
            el.EnableFields(true, false, false, result.Enabled, true);
            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_HighPressure(chain, reset);
        }

        private void ChangeEvent_CO2_HighPressure(object sender, InputChangeEventArgs e)
        {
            // Toggling the check button refreshes this row first and then the rest of the chain. A
            // value edit at field 3 only updates InputData.HighPressure.
            if (e.fieldIndex == 0)
            {
                if (Calculation.Input.Flags_CO2HighPressure != (bool)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        Calculation.Input.Flags_CO2HighPressure = (bool)e.value;
                        Update_CO2_HighPressure(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 3)
            {
                if (InputData.HighPressure != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        InputData.HighPressure = (double)e.value;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_SideloadGroup()
        {
            // The header title button is fixed. The second check button mirrors Flags_CO2Sideload.
            // No initial update is run when this group box is built.
            InputElement grp = new InputElement((int)InputID.CO2SideloadGroup, InputElementType.GroupBox, true,
              new InputField[]
              {
                        new InputCheckButton(Calculation.Options.Lang, "FO2_Sideload", true, true, true),
                        new InputCheckButton(Calculation.Options.Lang, "",true,Calculation.Input.Flags_CO2Sideload, true),
                        null
              }
             );
            grp.ChangeEvent += ChangeEvent_CO2_SideloadGroup;
            InputElements.Add(grp);
        }

        protected void Update_CO2_SideloadGroup(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2SideloadGroup);
                if (el == null)
                    return;
            }
            el.SetField(1, Calculation.Input.Flags_CO2Sideload);

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_SideloadGroup(chain, reset);
        }

        private void ChangeEvent_CO2_SideloadGroup(object sender, InputChangeEventArgs e)
        {
            // Only the second field, index 1, changes the flag. The chain link that follows has an
            // empty body, so nothing else is refreshed.
            if (e.fieldIndex == 1 && (bool)e.value != Calculation.Input.Flags_CO2Sideload)
            {
                BeginDataUpdate(false);
                try
                {
                    Calculation.Input.Flags_CO2Sideload = (bool)e.value;
                    ChainUpdate_CO2_SideloadGroup(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        protected void AddInput_CO2_SideloadCapacity()
        {
            // The number is created from the current Co2SideloadCapacity, and the update then
            // overwrites its limits and value.
            InputElement txt = new InputElement((int)InputID.CO2SideloadPower, InputElementType.LabelEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "GLOB_KLeis", true, true),
                        new InputNumber(Calculation.Options.Lang, Calculation.Input.Co2SideloadCapacity, false, 0),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_SideloadCapacity;
            InputElements.Add(txt);

            // Update
            Update_CO2_SideloadCapacity(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_SideloadCapacity(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2SideloadPower);
                if (el == null)
                    return;
            }
            EditResult result = ((CalculationCO2)Calculation).GetCO2SideloadCapacityEdit(reset == UIResetMode.Reset);
            if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
            {
                InputNumber num = el.Fields[1] as InputNumber;
                num.Minimum = result.Min;
                num.Maximum = result.Max;
                num.AutoText = result.Text;
                num.Value = result.Value;
                num.Unit = result.Unit;
                el.SetField(2, result.Unit);

                el.EnableFields(true, result.Enabled, true);
            }

            // ChainUpdate_CO2_SideloadPower has an empty body, so a chained update ends after this
            // row.
            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_SideloadPower(chain, reset);
        }

        private void ChangeEvent_CO2_SideloadCapacity(object sender, InputChangeEventArgs e)
        {
            // The same empty chain link follows the write, so only the stored sideload capacity
            // changes.
            if (e.fieldIndex == 1 && Calculation.Input.Co2SideloadCapacity != (double)e.value)
            {
                BeginDataUpdate(false);
                try
                {
                    Calculation.Input.Co2SideloadCapacity = (double)e.value;
                    ChainUpdate_CO2_SideloadPower(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        protected void AddInput_CO2_SideloadUsefulOverheat()
        {
            // The number is created from Co2SideloadTempUsefSuperh, and the update then replaces
            // its limits, text and value.
            InputElement txt = new InputElement((int)InputID.CO2SideloadUsefulOverheat, InputElementType.LabelEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "GLOB_TTn", true, true),
                        new InputNumber(Calculation.Options.Lang, Calculation.Input.Co2SideloadTempUsefSuperh, false, 0),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_SideloadUsefulOverheat;
            InputElements.Add(txt);

            // Update
            Update_CO2_SideloadUsefulOverheat(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_SideloadUsefulOverheat(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2SideloadUsefulOverheat);
                if (el == null)
                    return;
            }

            EditResult result = ((CalculationCO2)Calculation).GetCO2SideloadUsefulOverheatEdit(reset == UIResetMode.Reset);
            if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
            {
                InputNumber num = el.Fields[1] as InputNumber;
                num.Minimum = result.Min;
                num.Maximum = result.Max;
                num.AutoText = result.Text;
                num.Value = result.Value;
                num.Unit = result.Unit;
                el.SetField(2, result.Unit);

                el.EnableFields(true, result.Enabled, true);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_SideloadUsefulOverheat(chain, reset);
        }

        private void ChangeEvent_CO2_SideloadUsefulOverheat(object sender, InputChangeEventArgs e)
        {
            // The write is followed by an empty chain link, so no other row reloads.
            if (e.fieldIndex == 1 && Calculation.Input.Co2SideloadTempUsefSuperh != (double)e.value)
            {
                BeginDataUpdate(false);
                try
                {
                    Calculation.Input.Co2SideloadTempUsefSuperh = (double)e.value;
                    ChainUpdate_CO2_SideloadUsefulOverheat(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        protected void AddInput_CO2_IwtTkStufe()
        {
            InputElement grp = new InputElement((int)InputID.CO2IwtTkStage, InputElementType.CheckBoxEditEditLabel, true,
              new InputField[]
              {
                        new InputCheckButton(Calculation.Options.Lang, "FCO2_IWTTK", true, false,true),
                        new InputNumber(Calculation.Options.Lang, Calculation.Input.Co2IwtTkStage, Calculation.Input.Flags_CO2Iwt, -273, 300),
                        new InputLabel(Calculation.Options.Lang, "", false, true)
              }
             );
            grp.ChangeEvent += ChangeEvent_CO2_IwtTkStufe;
            InputElements.Add(grp);

            // Update
            Update_CO2_IwtTkStufe(UIChainMode.Unchained, UIResetMode.Reset, grp);
        }

        protected void Update_CO2_IwtTkStufe(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2IwtTkStage);
                if (el == null)
                    return;
            }

            // The row exists only with the LT stage. Otherwise it is hidden and the calculation is
            // not asked for its edit data.
            if (InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
            {
                EditResult result = Calculation.GetCO2IwtTkStufeEdit(reset == UIResetMode.Reset);
                if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    // The check button mirrors result.Enabled, not Flags_CO2Iwt directly. When the
                    // row is disabled, the auto text shows "--" instead of the calculation's text.
                    el.SetField(0, result.Enabled);
                    InputNumber num = el.Fields[1] as InputNumber;
                    num.Minimum = result.Min;
                    num.Maximum = result.Max;
                    num.AutoText = result.Enabled ? result.Text : "--";
                    num.Value = result.Value;
                    num.Unit = result.Unit;
                    el.SetField(2, result.Unit);
                }
                else
                    result.Enabled = false;

                el.EnableFields(true, result.Enabled, true);
                el.IsVisible = true;
            }
            else
                el.IsVisible = false;

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_IwtTkStage(chain, reset);
        }

        private void ChangeEvent_CO2_IwtTkStufe(object sender, InputChangeEventArgs e)
        {
            // Toggling the check button writes Flags_CO2Iwt and refreshes this row and the rest of
            // the chain. A value edit writes Co2IwtTkStage and continues from the power frequency
            // link onward.
            if (e.fieldIndex == 0)
            {
                if ((bool)e.value != Calculation.Input.Flags_CO2Iwt)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        Calculation.Input.Flags_CO2Iwt = (bool)e.value;
                        Update_CO2_IwtTkStufe(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)
            {

                if (Calculation.Input.Co2IwtTkStage != ((double)e.value))
                {
                    BeginDataUpdate(false);
                    try
                    {
                        Calculation.Input.Co2IwtTkStage = (double)e.value;
                        ChainUpdate_CO2_IwtTkStage(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_Capacity()
        {
            InputElement txt = new InputElement((int)InputID.CO2Capacity, InputElementType.LabelEditEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "GLOB_KLeis", true, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_Capacity;
            InputElements.Add(txt);

            // Update
            Update_CO2_Capacity(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_Capacity(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2Capacity);
                if (el == null)
                    return;
            }
            // The first pair depends on the LT stage. The second pair is not touched, so it keeps
            // whatever visibility it had.
            el.Fields[1].Visible = el.Fields[2].Visible = InputData.Co2EnabledStage.HasFlag((enCo2StageEnable.LT));

            EditResult[] result = ((CalculationCO2)Calculation).GetCO2CapacityEdit(reset == UIResetMode.Reset);
            if (result.Length == 2)
            {
                for (int idx = 0; idx < 2; idx++)
                {
                    if (result[idx].ErrorCode == CalculationBase.ERR_SUCCESS)
                    {
                        // Result 0 maps to field 1 with its unit label at field 2. Result 1 maps
                        // to field 3 with its unit label at field 4.
                        int field = ((idx == 0) ? 1 : 3);
                        InputNumber num = el.Fields[field] as InputNumber;
                        num.Minimum = result[idx].Min;
                        num.Maximum = result[idx].Max;
                        num.AutoText = result[idx].Text;
                        num.Value = result[idx].Value;
                        num.Unit = result[idx].Unit;
                        el.SetField(field + 1, result[idx].Unit);
                    }
                    else
                    {
                        result[idx].Enabled = false;
                    }
                }
                el.EnableFields(true, result[0].Enabled, true, result[1].Enabled, true);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_Capacity(chain, reset);
        }

        private void ChangeEvent_CO2_Capacity(object sender, InputChangeEventArgs e)
        {
            // Field 1 writes CapacityArray[0] and field 3 writes [1]. The data update opens before
            // the equality check, and no refresh follows the write.
            if (e.fieldIndex == 1 || e.fieldIndex == 3)
            {
                try
                {
                    BeginDataUpdate(false);
                    int idx = ((e.fieldIndex == 1) ? 0 : 1);
                    double[] tmp = Calculation.Input.CapacityArray;
                    if (tmp[idx] != (double)e.value)
                    {
                        tmp[idx] = (double)e.value;
                        Calculation.Input.CapacityArray = tmp;
                    }
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        protected void AddInput_CO2_CompressorCount()
        {
            // Each combo starts on the matching entry of InputData.ComprCountArray. The combo
            // columns use the same step mapping as the series row.
            InputElement cboxFreq = new InputElement((int)InputID.CO2CompressorCount, InputElementType.LabelComboBoxComboBox, true,
             new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "PAR_Cnt", true, true),
                        new InputComboBox(Calculation.Options.Lang, InputData.ComprCountArray[0]),
                        new InputComboBox(Calculation.Options.Lang, InputData.ComprCountArray[1]),
                        new InputComboBox(Calculation.Options.Lang, InputData.ComprCountArray[2]),
                        new InputComboBox(Calculation.Options.Lang, InputData.ComprCountArray[3]),
              }
            );
            cboxFreq.ChangeEvent += ChangeEvent_CO2_CompressorCount;
            InputElements.Add(cboxFreq);

            // Update
            Update_CO2_CompressorCount(UIChainMode.Unchained, UIResetMode.Reset, cboxFreq);
        }

        protected void Update_CO2_CompressorCount(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2CompressorCount);
                if (el == null)
                    return;
            }

            el.Fields[1].Visible = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.LT);
            el.Fields[3].Visible = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.PA);
            el.Fields[4].Visible = InputData.CO2EjectorEnabled;

            List<ComboBoxElement> cbeList = new List<ComboBoxElement>();
            for (enCO2Step step = enCO2Step.LT; step <= enCO2Step.EJ; step++)
            {
                int idx0 = (int)step;
                InputComboBox cbCC = (InputComboBox)el.Fields[idx0 + 1];
                // idx defaults to 0, so a stored count that is not offered shows the first entry
                // without changing ComprCountArray.
                int idx = 0;
                var result = Calculation.GetCompressorCountSelectionList(idx0);
                if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    for (int i = 0; i < result.Data.Count; i++)
                    {
                        int actItem = result.Data[i].value;
                        if (actItem == InputData.ComprCountArray[idx0])
                            idx = i;
                        cbeList.Add(new ComboBoxElement(Calculation.Options, result.Data[i].text, false, actItem));
                    }
                }
                cbCC.UpdateComboBox(cbeList.ToArray(), idx);
                cbeList.Clear();

                // A reset update also evens out the compressor ratios of each step through the
                // calculation, after that step's count combo is rebuilt. A normal update leaves
                // the ratios as they are.
                if (reset == UIResetMode.Reset)
                    ((CalculationCO2)Calculation).SetEvenComprRatio(idx0);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_CompressorCount(chain, reset);
        }

        private void ChangeEvent_CO2_CompressorCount(object sender, InputChangeEventArgs e)
        {
            try
            {
                BeginDataUpdate(false);
                if (e.fieldIndex >= 1 && e.fieldIndex <= 4)
                {
                    // Fields 1 to 4 map to ComprCountArray indices 0 to 3. The length check skips
                    // an array shorter than that.
                    int idx = e.fieldIndex - 1;
                    if (idx < InputData.ComprCountArray.Length)
                    {
                        if (InputData.ComprCountArray[idx] != (int)e.value)
                        {
                            int[] tmp = InputData.ComprCountArray;
                            tmp[idx] = (int)e.value;
                            InputData.ComprCountArray = tmp;

                            ((CalculationCO2)Calculation).SetEvenComprRatio(idx);

                            // This call is unchained, so only the ten compressor row pairs are
                            // reloaded. The frequency slider and all later rows are left alone.
                            Update_CO2_CompressorTypeOrRatio(UIChainMode.Unchained, UIResetMode.Normal, null, true);
                        }
                    }
                }
            }
            finally
            {
                EndDataUpdate();
            }
        }

        protected void AddInput_CO2_CompressorTypeOrRatio()
        {
            // Ten compressor rows are created, each as a pair of elements. One is a type row with
            // four combo boxes; the other is a ratio row with three percentages and an ejector
            // combo box. Row i uses IDs AddInput_CO2_CompressorType + i and AddInput_CO2_CompressorCapacity + i.
            for (int idx = 0; idx < 10; idx++)
            {
                // Both IDs are a base ID plus the row index. Later code gets the index back with
                // ElementId % 100, which only works while both base IDs are multiples of 100.
                InputElement cboxComprType = new InputElement(((int)InputID.AddInput_CO2_CompressorType + idx), InputElementType.LabelComboBoxComboBox, true,
                 new InputField[]
                  {
                            new InputLabel(Calculation.Options.Lang, String.Format("# {0}", idx + 1), false, true),
                            new InputComboBox(Calculation.Options.Lang, "", true),
                            new InputComboBox(Calculation.Options.Lang, "", true),
                            new InputComboBox(Calculation.Options.Lang, "", true),
                            new InputComboBox(Calculation.Options.Lang, "SEL_UsageType_Auto", true),
                  }
                );
                cboxComprType.ChangeEvent += ChangeEvent_CO2_CompressorType;
                InputElements.Add(cboxComprType);
                // The three ratio numbers are limited to 0 to 100 percent at creation. The update
                // may replace those limits with the calculation's values.
                InputElement edtComprRatio = new InputElement(((int)InputID.AddInput_CO2_CompressorCapacity + idx), InputElementType.LabelEditEditLabel, true,
                 new InputField[]
                  {
                            new InputLabel(Calculation.Options.Lang, String.Format("# {0}", idx + 1), false, true),
                            new InputNumber(Calculation.Options.Lang, 0, true, 0, 100),
                            new InputLabel(Calculation.Options.Lang, "%", false, true),
                            new InputNumber(Calculation.Options.Lang, 0, true, 0, 100),
                            new InputLabel(Calculation.Options.Lang, "%", false, true),
                            new InputNumber(Calculation.Options.Lang, 0, true, 0, 100),
                            new InputLabel(Calculation.Options.Lang, "%", false, true),
                            new InputComboBox(Calculation.Options.Lang, "SEL_UsageType_Auto", true),
                  }
                );
                edtComprRatio.ChangeEvent += ChangeEvent_CO2_CompressorRatio;
                InputElements.Add(edtComprRatio);
                // The frequency slider is added right after the first pair, so it sits between
                // compressor rows 1 and 2 in display order.
                if (idx == 0)
                    AddInput_CO2_ExtFU();
            }

            // Update
            Update_CO2_CompressorTypeOrRatio(UIChainMode.Unchained, UIResetMode.Reset, null, false);
        }

        protected void Update_CO2_CompressorTypeOrRatio(UIChainMode chain, UIResetMode reset, InputElement el = null, bool visiblityOnly = false)
        {
            // These lists are fetched once and shared by all ten rows. In capacity preselection
            // mode only the ejector list is fetched, and the type lists stay null.
            GetComprListResult result = null;
            GetComprListResult resultLeading = null;
            GetComprListResult resultVar2 = null;
            GetComprListResult resultLeading2 = null;
            GetComprListResult resultVar3 = null;
            if (!InputData.Flags_PreselCapa)
            {
                result = ((CalculationCO2)Calculation).GetComprList(enCO2Step.LT, reset == UIResetMode.Reset, 0, 10);
                // For the Standard and VELVORA_TEU series the first MT compressor gets its own
                // list. It is fetched with firstcompr set to true and the arguments (0, 1). The
                // remaining rows use (1, 9) with the flag cleared again. Other series use one list
                // with (0, 10).
                if (InputData.SeriesArray[1] == enSeries.Standard || InputData.SeriesArray[1] == enSeries.VELVORA_TEU)
                {
                    ((CalculationCO2)Calculation).firstcompr = true;
                    resultLeading = ((CalculationCO2)Calculation).GetComprList(enCO2Step.MT, reset == UIResetMode.Reset, 0, 1);
                    ((CalculationCO2)Calculation).firstcompr = false; 
                    resultVar2 = ((CalculationCO2)Calculation).GetComprList(enCO2Step.MT, reset == UIResetMode.Reset, 1, 9);
                }
                else
                {
                    resultVar2 = ((CalculationCO2)Calculation).GetComprList(enCO2Step.MT, reset == UIResetMode.Reset, 0, 10);
                }
                // The same split is applied to the PA step using SeriesArray[2]. The LT step
                // always uses a single list.
                if (InputData.SeriesArray[2] == enSeries.Standard || InputData.SeriesArray[2] == enSeries.VELVORA_TEU)
                {
                    ((CalculationCO2)Calculation).firstcompr = true;
                    resultLeading2 = ((CalculationCO2)Calculation).GetComprList(enCO2Step.PA, reset == UIResetMode.Reset, 0, 1);
                    ((CalculationCO2)Calculation).firstcompr = false;
                    resultVar3 = ((CalculationCO2)Calculation).GetComprList(enCO2Step.PA, reset == UIResetMode.Reset, 1, 9);
                }
                else
                {
                    resultVar3 = ((CalculationCO2)Calculation).GetComprList(enCO2Step.PA, reset == UIResetMode.Reset, 0, 10);
                }
            }
            // The ejector list is always fetched, because both the type row and the ratio row end
            // in an ejector combo.
            GetComprListResult resultEjector = ((CalculationCO2)Calculation).GetComprList(enCO2Step.EJ, reset == UIResetMode.Reset, 0, 10);

            bool stage1 = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.LT);
            bool stage2 = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.PA);
            int[] counts = InputData.ComprCountArray;
            for (int idx = 0; idx < 10; idx++)
            {
                // A column is shown in row idx when idx is below that step's count and its stage
                // is enabled. The MT column has no stage flag. Example: counts 2, 3, 0, 1 with LT
                // and ejector on: row 0 shows LT, MT and ejector, row 2 shows MT only, and row 3
                // is hidden.
                bool lowPressVis = (idx < counts[0]) && stage1;
                bool medPressVis = (idx < counts[1]);
                bool highPressVis = (idx < counts[2]) && stage2;
                bool ejectorVis = (idx < counts[3]) && InputData.CO2EjectorEnabled;

                el = FindElement((int)InputID.AddInput_CO2_CompressorType + idx);
                if (el != null)
                {
                    // Type row fields 1 to 4 are the LT, MT, PA and ejector combos. The LT call
                    // gets no leading list, so no LT row uses one.
                    if (lowPressVis && !InputData.Flags_PreselCapa)
                        Update_CO2_CompressorType(1, result, null, reset, el);
                    if (medPressVis && !InputData.Flags_PreselCapa)
                        Update_CO2_CompressorType(2, resultVar2, resultLeading, reset, el);
                    if (highPressVis && !InputData.Flags_PreselCapa)
                        Update_CO2_CompressorType(3, resultVar3, resultLeading2, reset, el);
                    if (ejectorVis && !InputData.Flags_PreselCapa)
                        Update_CO2_EjectorType(4, resultEjector, reset, el);

                    // The type row shows only in compressor type mode and the ratio row only in
                    // preselection mode. Each index shows at most one of its two elements.
                    el.IsVisible = (lowPressVis || medPressVis || highPressVis || ejectorVis) && !InputData.Flags_PreselCapa;
                    el.ShowFields(true, lowPressVis, medPressVis, highPressVis, ejectorVis);
                }

                el = FindElement((int)InputID.AddInput_CO2_CompressorCapacity + idx);
                if (el != null)
                {
                    // The ratio row's numbers are at fields 1, 3 and 5 for LT, MT and PA, with the
                    // ejector combo at field 7.
                    if (lowPressVis && InputData.Flags_PreselCapa)
                        Update_CO2_CompressorRatio(1, enCO2Step.LT, reset, el);
                    if (medPressVis && InputData.Flags_PreselCapa)
                        Update_CO2_CompressorRatio(3, enCO2Step.MT, reset, el);
                    if (highPressVis && InputData.Flags_PreselCapa)
                        Update_CO2_CompressorRatio(5, enCO2Step.PA, reset, el);
                    if (ejectorVis && InputData.Flags_PreselCapa)
                        Update_CO2_EjectorType(7, resultEjector, reset, el);

                    el.IsVisible = (lowPressVis || medPressVis || highPressVis || ejectorVis) && InputData.Flags_PreselCapa;
                    // Each step flag is passed twice, for the percentage number and its % label.
                    el.ShowFields(true, lowPressVis, lowPressVis, medPressVis, medPressVis, highPressVis, highPressVis, ejectorVis);
                }
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_CompressorType(chain, reset);
        }

        protected void Update_CO2_EjectorType(int field, GetComprListResult result, UIResetMode reset, InputElement el)
        {
            List<ComboBoxElement> cbeList = new List<ComboBoxElement>();
            // The row index comes from the element ID, for example ElementId % 100 = 3 for the
            // fourth row. It is the column used in the per-compressor data.
            int idx0 = el.ElementId % 100;
            int idx = -1;
            // In preselection mode the combo holds only an Auto entry, which is selected, and the
            // stored ejector type is not read.
            if (InputData.Flags_PreselCapa)
            {
                cbeList.Add(new ComboBoxElement(Calculation.Options, "Auto", false, "Auto"));
                idx = 0;
            }
            else
            {
                string sel = InputData.GetCO2EjektorTyp(idx0);
                if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    int i = 0;
                    foreach (var a in result.Data)
                    {
                        cbeList.Add(new ComboBoxElement(Calculation.Options, a.text, false, a.type));
                        if (!String.IsNullOrEmpty(sel) && a.type == sel)
                            idx = i;
                        i++;
                    }
                    // A stored type that is not in the list is appended as an extra entry and
                    // selected, so it still shows. Example: the list has two types and the stored
                    // one is not among them, so the stored type is added at index 2.
                    if (idx < 0)
                    {
                        idx = cbeList.Count;
                        cbeList.Add(new ComboBoxElement(Calculation.Options, sel, false, sel));
                    }
                }
                else
                    GlobalOptions.WriteLog("Update_CO2_EjectorType", "Error in GetEjektorList()", result.ErrorText, Calculation.Input.ModulID.ToString());
            }

            InputComboBox cboxComprType = (InputComboBox)el.Fields[field];
            cboxComprType.UpdateComboBox(cbeList.ToArray(), idx);
        }

        protected void Update_CO2_CompressorType(int field, GetComprListResult result, GetComprListResult result1, UIResetMode reset, InputElement el)
        {
            List<ComboBoxElement> cbeList = new List<ComboBoxElement>();
            int idx0 = el.ElementId % 100;
            int idx = -1;
            // field - 1 selects the step row of ComprTypeArray, so fields 1, 2 and 3 read rows 0,
            // 1 and 2. idx0 selects the compressor column.
            string sel = InputData.ComprTypeArray[field - 1, idx0];
            // Sonderfall erster Verdichter bei Verbund2/3
            if (idx0 == 0 && result1 != null)
            {
                if (result1.ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    int i = 0;
                    foreach (var a in result1.Data)
                    {
                        cbeList.Add(new ComboBoxElement(Calculation.Options, a.text, false, a.type));
                        if (!String.IsNullOrEmpty(sel) && a.type == sel)
                            idx = i;
                        i++;
                    }
                    // Unlike the ejector combo, a stored type missing from the list is not
                    // appended. The calculation's NewItemIndex is selected instead.
                    if (idx < 0)
                        idx = result1.NewItemIndex;
                }
                else
                    GlobalOptions.WriteLog("Update_CO2_CompressorType", "Error in GetComprList()", result1.ErrorText, Calculation.Input.ModulID.ToString());
            }
            else
            {
                if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    int i = 0;
                    foreach (var a in result.Data)
                    {
                        cbeList.Add(new ComboBoxElement(Calculation.Options, a.text, false, a.type));
                        if (!String.IsNullOrEmpty(sel) && a.type == sel)
                            idx = i;
                        i++;
                    }
                    if (idx < 0)
                        idx = result.NewItemIndex;
                }
                else
                    GlobalOptions.WriteLog("Update_CO2_CompressorType", "Error in GetComprList()", result.ErrorText, Calculation.Input.ModulID.ToString());
            }

            InputComboBox cboxComprType = (InputComboBox)el.Fields[field];
            cboxComprType.UpdateComboBox(cbeList.ToArray(), idx);
        }

        protected void Update_CO2_CompressorRatio(int field, enCO2Step step, UIResetMode reset, InputElement el)
        {
            int idx0 = el.ElementId % 100;

            // The ratio's limits and value come from the calculation for the given step and
            // compressor index.
            EditResult result = ((CalculationCO2)Calculation).GetComprRatioEdit(step, idx0);
            if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
            {
                InputNumber num = el.Fields[field] as InputNumber;
                num.Minimum = result.Min;
                num.Maximum = result.Max;
                num.AutoText = result.Text;
                num.Value = result.Value;
                num.Unit = result.Unit;
                el.SetField(field + 1, result.Unit);

                el.EnableFields(true, result.Enabled, true);
            }
        }

        private void ChangeEvent_CO2_CompressorType(object sender, InputChangeEventArgs e)
        {
            // The row index comes from the sender's element ID, so all ten type rows can share one
            // handler.
            int idx0 = (sender as InputElement).ElementId % 100;
            if (e.fieldIndex >= 1 && e.fieldIndex <= 4)
            {
                BeginDataUpdate(false);
                try
                {
                    int idx = e.fieldIndex - 1;
                    // Fields 1 to 4 map to ComprTypeArray rows 0 to 3. The GetLength(0) check
                    // skips fields beyond the array's first dimension.
                    if (idx < InputData.ComprTypeArray.GetLength(0))
                    {
                        string[,] tmp = InputData.ComprTypeArray;
                        if (tmp[idx, idx0] != (string)e.value)
                        {
                            tmp[idx, idx0] = (string)e.value;
                            InputData.ComprTypeArray = tmp;
                            // After a type change only the frequency slider is reloaded,
                            // unchained. It reads its ranges from the calculation, which now sees
                            // the new type.
                            Update_CO2_ExtFU(UIChainMode.Unchained, UIResetMode.Normal);
                        }
                    }
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        /// <summary>
        /// Stores a percentage ratio for the current row. Field 1 maps to index 0, field 3 maps
        /// to index 1 and field 5 maps to index 2.
        /// </summary>
        private void ChangeEvent_CO2_CompressorRatio(object sender, InputChangeEventArgs e)
        {
            // The row index comes from the sender's ID, the same way as in the type handler.
            int idx0 = (sender as InputElement).ElementId % 100;

            if (e.fieldIndex == 1 || e.fieldIndex == 3 || e.fieldIndex == 5)
            {
                BeginDataUpdate(false);
                try
                {
                    int idx = (e.fieldIndex - 1) / 2;
                    if (idx < InputData.ComprRatioArray.GetLength(0))
                    {
                        float[,] tmp = InputData.ComprRatioArray;
                        // e.value holds a boxed double. It has to be unboxed as double before it
                        // is narrowed to float, because a direct float unbox of a boxed double
                        // throws InvalidCastException. The comparison is also done in float. No
                        // refresh follows the write.
                        if (tmp[idx, idx0] != (float)(double)e.value)
                        {
                            tmp[idx, idx0] = (float)(double)e.value;
                            InputData.ComprRatioArray = tmp;
                        }
                    }
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        protected void AddInput_CO2_ExtFU()
        {
            // This hidden 0 to 100 number fills the fifth slot. The update never touches it,
            // because the update's loop only addresses fields 1 to 3.
            InputNumber num = new InputNumber(Calculation.Options.Lang, 0);
            num.Minimum = 0;
            num.Maximum = 100;
            num.Value = 0;
            num.Visible = false;
            InputElement sldFU = new InputElement((int)InputID.CO2WithFU, InputElementType.LabelSliderSlider, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "FLH_ComprFreq", true, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        num
              }
            );
            sldFU.ChangeEvent += ChangeEvent_CO2_ExtFU;
            InputElements.Add(sldFU);

            // Update
            Update_CO2_ExtFU(UIChainMode.Unchained, UIResetMode.Reset, sldFU);
        }

        protected void Update_CO2_ExtFU(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2WithFU);
                if (el == null)
                    return;
            }
            // The LT slider depends on the LT stage and the PA slider on the PA stage. The MT
            // slider at field 2 keeps its visibility as created.
            el.Fields[1].Visible = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.LT);
            el.Fields[3].Visible = InputData.Co2EnabledStage.HasFlag(enCo2StageEnable.PA);

            // The array holds one enable flag per step, LT to PA. A step whose slider data fails
            // stays disabled.
            bool[] ena = new bool[3] { false, false, false };
            for (enCO2Step step = enCO2Step.LT; step <= enCO2Step.PA; step++)
            {
                EditResult result = ((CalculationCO2)Calculation).GetCO2FreqSlider(step, reset == UIResetMode.Reset);
                if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
                {
                    InputNumber num = el.Fields[(int)step + 1] as InputNumber;
                    num.Minimum = result.Min;
                    num.Maximum = result.Max;
                    num.Value = result.Value;
                    num.Unit = result.Unit;
                    num.AutoText = result.Text;
                    ena[(int)step] = result.Enabled;
                }
                else
                    ena[(int)step] = false;
            }

            // Field 4 is not passed, so its enabled state does not change.
            el.EnableFields(true, ena[0], ena[1], ena[2]);
            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_ExtFU(chain, reset);
        }

        private void ChangeEvent_CO2_ExtFU(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex >= 1 && e.fieldIndex <= 3)
            {
                BeginDataUpdate(false);
                try
                {
                    int idx = e.fieldIndex - 1;
                    int[] tmp = InputData.FCMotorFrequAry;
                    // This is the same boxed-double unboxing as for the ratios, followed by
                    // truncation toward zero. Example: a slider value of 49.7 is stored as 49.
                    // There is no equality check, so every event writes and refreshes.
                    tmp[idx] = (int)(double)e.value;
                    InputData.FCMotorFrequAry = tmp;
                    // Only the sender element is refreshed (unchained).
                    Update_CO2_ExtFU(UIChainMode.Unchained, UIResetMode.Normal, sender as InputElement);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        protected void AddInput_CO2_ParallelSideload()
        {
            // Slots 1 to 4 are null. The only value is the number at field 5, with its unit label
            // at field 6.
            InputElement grp = new InputElement((int)InputID.CO2ParallelSideload, InputElementType.CheckBoxEditEditLabel, true,
             new InputField[]
             {
                        new InputCheckButton(Calculation.Options.Lang, "FCO2_ParallelSideload", true, false, true),
                        null,
                        null,
                        null,
                        null,
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true)
             }
            );
            grp.ChangeEvent += ChangeEvent_CO2_ParallelSideload;
            InputElements.Add(grp);

            // Update
            Update_CO2_ParallelSideload(UIChainMode.Unchained, UIResetMode.Reset, grp);
        }

        protected void Update_CO2_ParallelSideload(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2ParallelSideload);
                if (el == null)
                    return;
            }

            bool visible = true;
            // With the ejector on, the flag is forced off in the calculation input. The local
            // named visible is then false, and it is passed as the check button's enabled state.
            if (Calculation.Input.CO2EjectorEnabled)
            {
                Calculation.Input.Flags_CO2ParallelSideload = false;
                visible = false;
            }
            el.SetField(0, Calculation.Input.Flags_CO2ParallelSideload);

            EditResult result = ((CalculationCO2)Calculation).GetParallelSideloadEdit(reset == UIResetMode.Reset);
            if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
            {
                InputNumber num = el.Fields[5] as InputNumber;
                num.Minimum = result.Min;
                num.Maximum = result.Max;
                num.AutoText = result.Text;
                num.Value = result.Value;
                num.Unit = result.Unit;
                el.SetField(6, result.Unit);
            }
            else
            {
                result.Enabled = false;
            }
            // The check button follows the ejector test, the null slots are disabled, the number
            // follows the result, and the unit label stays enabled.
            el.EnableFields(visible, false, false, false, false, result.Enabled, true);
            // The whole row is shown only when the calculation input reports parallel mode.
            el.IsVisible = Calculation.Input.IsCo2ParallelMode;

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_ParallelSideload(chain, reset);
        }

        private void ChangeEvent_CO2_ParallelSideload(object sender, InputChangeEventArgs e)
        {

            // Toggling the check button writes the flag and refreshes this row and the rest of the
            // chain. A value edit at field 5 only stores Co2ParallelSideloadCapacity.
            if (e.fieldIndex == 0)
            {
                if (Calculation.Input.Flags_CO2ParallelSideload != (bool)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        Calculation.Input.Flags_CO2ParallelSideload = (bool)e.value;
                        Update_CO2_ParallelSideload(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 5)
            {
                if (InputData.Co2ParallelSideloadCapacity != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        InputData.Co2ParallelSideloadCapacity = (double)e.value;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_IHXParallel()
        {
            InputElement grp = new InputElement((int)InputID.CO2IHXParallel, InputElementType.CheckBoxEditEditLabel, true,
              new InputField[]
              {
                        new InputCheckButton(Calculation.Options.Lang, "FCO2_IHXParallel", true, true, true),
                        null,
                        null,
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true)
              }
             );
            grp.ChangeEvent += ChangeEvent_CO2_IHXParallel;
            InputElements.Add(grp);

            // Update
            Update_CO2_IHXParallel(UIChainMode.Unchained, UIResetMode.Reset, grp);
        }

        protected void Update_CO2_IHXParallel(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2IHXParallel);
                if (el == null)
                    return;
            }

            bool visible = true;
            // As in the parallel sideload row, an enabled ejector forces the flag off and disables
            // the check button.
            if (Calculation.Input.CO2EjectorEnabled)
            {
                Calculation.Input.Flags_CO2IHXParallel = false;
                visible = false;
            }
            el.SetField(0, Calculation.Input.Flags_CO2IHXParallel);

            EditResult result = ((CalculationCO2)Calculation).GetIHXParallelEdit(reset == UIResetMode.Reset);
            if (result.ErrorCode == CalculationBase.ERR_SUCCESS)
            {
                InputNumber num = el.Fields[5] as InputNumber;
                InputNumber num1 = el.Fields[3] as InputNumber;
                num.Minimum = num1.Minimum = result.Min;
                num.Maximum = num1.Maximum = result.Max;
                num.AutoText = num1.AutoText = result.Text;
                num.Value = num1.Value = result.Value;
                num.Unit = num1.Unit = result.Unit;
                el.SetField(6, result.Unit);
                el.SetField(4, result.Unit);
                el.EnableFields(true, false, false, result.Enabled, false, result.Enabled, true);
            }
            else
            {
                result.Enabled = false;
            }
            // This call runs after both branches and sets the final enable state. The enable call
            // inside the success branch is always superseded by it.
            el.EnableFields(visible, false, false, result.Enabled, false, result.Enabled, true);
            bool isParallel = Calculation.Input.IsCo2ParallelMode;
            // Outside parallel mode the first pair is shown, and in parallel mode the second pair.
            el.ShowFields(true, false, false, !isParallel, !isParallel, isParallel, isParallel);
            InputCheckButton chbxIrange = (InputCheckButton)el.Fields[0];
            // The caption shows the plain IHX text for the Gustav Lorentzen design and the
            // parallel IHX text otherwise.
            if (InputData.SystemDesign == enSystemDesign.CO2GustavLorentzen)
            {
                chbxIrange.UpdateText("FCO2_IHX", true);
            }
            else
            {
                chbxIrange.UpdateText("FCO2_IHXParallel", true);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_IHXParallel(chain, reset);
        }

        private void ChangeEvent_CO2_IHXParallel(object sender, InputChangeEventArgs e)
        {

            if (e.fieldIndex == 0)
            {
                if (Calculation.Input.Flags_CO2IHXParallel != (bool)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        Calculation.Input.Flags_CO2IHXParallel = (bool)e.value;
                        Update_CO2_IHXParallel(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 3 || e.fieldIndex == 5)
            {
                // Both value fields write the same Co2IHXParallelCapacity, matching the single
                // result that fills both.
                if (InputData.Co2IHXParallelCapacity != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        InputData.Co2IHXParallelCapacity = (double)e.value;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_HeatRecoveryEnable()
        {
            InputElement chb3 = new InputElement((int)InputID.CO2HcEnable, InputElementType.LabelCheckBox3, true,
            new InputField[]
            {
                new InputLabel(Calculation.Options.Lang, "GLOB_HX", true, true),
                new InputCheckButton(Calculation.Options.Lang, "1", false, false, true),
                new InputCheckButton(Calculation.Options.Lang, "2", false, false, true),
                new InputCheckButton(Calculation.Options.Lang, "3", false, false, true),
            });
            chb3.ChangeEvent += ChangeEvent_CO2_HeatRecoveryEnable;
            InputElements.Add(chb3);

            // Update
            Update_CO2_HeatRecoveryEnable(UIChainMode.Unchained, UIResetMode.Reset, chb3);
        }

        protected void Update_CO2_HeatRecoveryEnable(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2HcEnable);
                if (el == null)
                    return;
            }
            bool stage1vis = Calculation.Input.GetCo2HeatRecovery(0);
            bool stage2vis = Calculation.Input.GetCo2HeatRecovery(1);
            bool stage3vis = Calculation.Input.GetCo2HeatRecovery(2);
            // Stage 2 needs stage 1 and stage 3 needs stage 2, and the cleared values are written
            // back. Example: states false, true, true become false, false, false, because stage 2
            // is cleared first and that then clears stage 3.
            if (!stage1vis)
            {
                stage2vis = false;
                Calculation.Input.SetCo2HeatRecovery(1, stage2vis);
            }
            if (!stage2vis)
            {
                stage3vis = false;
                Calculation.Input.SetCo2HeatRecovery(2, stage3vis);
            }

            el.SetField(1, stage1vis);
            el.SetField(2, stage2vis);
            el.SetField(3, stage3vis);
            // The stage 2 button can be used only with stage 1 on. The stage 3 button needs stages
            // 1 and 2.
            el.EnableFields(true, true, stage1vis, stage1vis & stage2vis);
            el.ShowFields(true, true, true, true);

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_HeatRecoveryEnable(chain, reset);
        }

        private void ChangeEvent_CO2_HeatRecoveryEnable(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex >= 1 && e.fieldIndex <= 3)
            {
                int idx = e.fieldIndex - 1;
                // Field 1 maps to stage 0 and field 3 to stage 2. Only a real change is stored.
                if (Calculation.Input.GetCo2HeatRecovery(idx) != (bool)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        Calculation.Input.SetCo2HeatRecovery(idx, (bool)e.value);
                        // The update runs chained, so the stage rules are reapplied and all heat
                        // recovery value rows reload.
                        Update_CO2_HeatRecoveryEnable(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_HeatFluidInletTemperature()
        {
            InputElement txt = new InputElement((int)InputID.CO2HcFluidIn, InputElementType.LabelEditEditEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "GLOB_FluidIn", true, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_HeatFluidInletTemperature;
            InputElements.Add(txt);

            // Update
            Update_CO2_HeatFluidInletTemperature(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_HeatFluidInletTemperature(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2HcFluidIn);
                if (el == null)
                    return;
            }

            EditResult[] results = ((CalculationCO2)Calculation).GetCO2HeatFluidInletTemperatureEdit(reset == UIResetMode.Reset);
            if (results.Length == 3)
            {
                // The three results fill the three stage numbers. Only the third call names a unit
                // label, at field 4, so the row shares one unit label. The first two calls pass
                // -1.
                UpdateEditField(results[0], el, 1, -1);
                UpdateEditField(results[1], el, 2, -1);
                UpdateEditField(results[2], el, 3, 4);

                el.EnableFields(true, results[0].Enabled, results[1].Enabled, results[2].Enabled, true);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_HeatFluidInletTemperature(chain, reset);
        }

        private void ChangeEvent_CO2_HeatFluidInletTemperature(object sender, InputChangeEventArgs e)
        {
            // Fields 1 to 3 map to stages 0 to 2. A changed value is stored without any refresh.
            if (e.fieldIndex == 1 || e.fieldIndex == 2 || e.fieldIndex == 3)
            {
                int idx = e.fieldIndex - 1;
                if (Calculation.Input.GetCo2HcFluidInTemperature(idx) != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        Calculation.Input.SetCo2HcFluidInTemperature(idx, (double)e.value);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_HeatFluidOutletTemperature()
        {
            InputElement txt = new InputElement((int)InputID.CO2HcFluidOut, InputElementType.LabelEditEditEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "GLOB_FluidOut", true, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_HeatFluidOutletTemperature;
            InputElements.Add(txt);

            // Update
            Update_CO2_HeatFluidOutletTemperature(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_HeatFluidOutletTemperature(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2HcFluidOut);
                if (el == null)
                    return;
            }
            // The row uses the same three-result pattern as the inlet row, with entry 2 also
            // supplying the shared unit label at field 4.
            EditResult[] results = ((CalculationCO2)Calculation).GetCO2HeatFluidOutletTemperatureEdit(reset == UIResetMode.Reset);
            if (results.Length == 3)
            {
                UpdateEditField(results[0], el, 1, -1);
                UpdateEditField(results[1], el, 2, -1);
                UpdateEditField(results[2], el, 3, 4);

                el.EnableFields(true, results[0].Enabled, results[1].Enabled, results[2].Enabled, true);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_HeatFluidOutletTemperature(chain, reset);
        }

        private void ChangeEvent_CO2_HeatFluidOutletTemperature(object sender, InputChangeEventArgs e)
        {
            // Fields 1 to 3 write the outlet temperatures of stages 0 to 2, with no refresh.
            if (e.fieldIndex == 1 || e.fieldIndex == 2 || e.fieldIndex == 3)
            {
                int idx = e.fieldIndex - 1;
                if (Calculation.Input.GetCo2HcFluidOutTemperature(idx) != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        Calculation.Input.SetCo2HcFluidOutTemperature(idx, (double)e.value);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_HeatRecoveryCapacity()
        {
            InputElement txt = new InputElement((int)InputID.CO2HcCapacity, InputElementType.LabelEditEditEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "GLOB_Heatcap", true, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_HeatRecoveryCapacity;
            InputElements.Add(txt);

            // Update
            Update_CO2_HeatRecoveryCapacity(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_HeatRecoveryCapacity(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2HcCapacity);
                if (el == null)
                    return;
            }
            // The three stage capacities come from the calculation in stage order. A result array
            // of any other length leaves the row unchanged.
            EditResult[] results = ((CalculationCO2)Calculation).GetCO2HeatRecoveryCapacityEdit(reset == UIResetMode.Reset);
            if (results.Length == 3)
            {
                UpdateEditField(results[0], el, 1, -1);
                UpdateEditField(results[1], el, 2, -1);
                UpdateEditField(results[2], el, 3, 4);

                el.EnableFields(true, results[0].Enabled, results[1].Enabled, results[2].Enabled, true);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_HeatRecoveryCapacity(chain, reset);
        }

        private void ChangeEvent_CO2_HeatRecoveryCapacity(object sender, InputChangeEventArgs e)
        {
            // Fields 1 to 3 write the heat recovery capacities of stages 0 to 2, with no refresh.
            if (e.fieldIndex == 1 || e.fieldIndex == 2 || e.fieldIndex == 3)
            {
                int idx = e.fieldIndex - 1;
                if (Calculation.Input.GetCo2HcCapacity(idx) != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        Calculation.Input.SetCo2HcCapacity(idx, (double)e.value);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_SpecificHeatCapacityOfHeatFluid()
        {
            InputElement txt = new InputElement((int)InputID.CO2HcFluidSpecificHeatCapacity, InputElementType.LabelEditEditEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "GLOB_SpecHeatCap", true, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_SpecificHeatCapacityOfHeatFluid;
            InputElements.Add(txt);

            // Update
            Update_CO2_SpecificHeatCapacityOfHeatFluid(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_SpecificHeatCapacityOfHeatFluid(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2HcFluidSpecificHeatCapacity);
                if (el == null)
                    return;
            }
            // The three stage values come from the calculation in stage order, and the unit label
            // is taken from the third one.
            EditResult[] results = ((CalculationCO2)Calculation).GetCO2SpecificHeatCapacityOfHeatFluidEdit(reset == UIResetMode.Reset);
            if (results.Length == 3)
            {
                UpdateEditField(results[0], el, 1, -1);
                UpdateEditField(results[1], el, 2, -1);
                UpdateEditField(results[2], el, 3, 4);

                el.EnableFields(true, results[0].Enabled, results[1].Enabled, results[2].Enabled, true);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_SpecificHeatCapacityOfHeatFluid(chain, reset);
        }

        private void ChangeEvent_CO2_SpecificHeatCapacityOfHeatFluid(object sender, InputChangeEventArgs e)
        {
            // Fields 1 to 3 write the specific heat capacities of stages 0 to 2, with no refresh.
            if (e.fieldIndex == 1 || e.fieldIndex == 2 || e.fieldIndex == 3)
            {
                int idx = e.fieldIndex - 1;
                if (Calculation.Input.GetCo2HcFluidSpecificHeatCapacity(idx) != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        Calculation.Input.SetCo2HcFluidSpecificHeatCapacity(idx, (double)e.value);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        protected void AddInput_CO2_MinPinchPoint()
        {
            InputElement txt = new InputElement((int)InputID.CO2HcMinPinchPoint, InputElementType.LabelEditEditEditLabel, true,
              new InputField[]
              {
                        new InputLabel(Calculation.Options.Lang, "GLOB_MinPinchPoint", true, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputNumber(Calculation.Options.Lang, 0, true),
                        new InputLabel(Calculation.Options.Lang, "", false, true),
              }
             );
            txt.ChangeEvent += ChangeEvent_CO2_MinPinchPoint;
            InputElements.Add(txt);

            // Update
            Update_CO2_MinPinchPoint(UIChainMode.Unchained, UIResetMode.Reset, txt);
        }

        protected void Update_CO2_MinPinchPoint(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputID.CO2HcMinPinchPoint);
                if (el == null)
                    return;
            }
            // The three stage values come from the calculation in stage order. This is the last
            // value row before the visibility pass.
            EditResult[] results = ((CalculationCO2)Calculation).GetCO2MinPinchPointEdit(reset == UIResetMode.Reset);
            if (results.Length == 3)
            {
                UpdateEditField(results[0], el, 1, -1);
                UpdateEditField(results[1], el, 2, -1);
                UpdateEditField(results[2], el, 3, 4);
                el.EnableFields(true, results[0].Enabled, results[1].Enabled, results[2].Enabled, true);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_CO2_MinPinchPoint(chain, reset);
        }

        private void ChangeEvent_CO2_MinPinchPoint(object sender, InputChangeEventArgs e)
        {
            // Fields 1 to 3 write the pinch point values of stages 0 to 2, with no refresh.
            if (e.fieldIndex == 1 || e.fieldIndex == 2 || e.fieldIndex == 3)
            {
                int idx = e.fieldIndex - 1;
                if (Calculation.Input.GetCo2HcMinPinchPoint(idx) != (double)e.value)
                {
                    BeginDataUpdate(false);
                    try
                    {
                        Calculation.Input.SetCo2HcMinPinchPoint(idx, (double)e.value);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }

                }
            }
        }

        /// <summary>
        /// A full refresh starts at the system design row with the chain on. The bool selects Reset
        /// or Normal, so a reset pass lets every row take fresh defaults from the calculation.
        /// </summary>
        protected override void InternalUpdateAll(bool reset = false)
        {
            Update_CO2_SystemDesign(UIChainMode.Chained, reset ? UIResetMode.Reset : UIResetMode.Normal);
        }

        /// <summary>
        /// This is the current nesting depth of ChainUpdate_First. It goes up on entry and down on
        /// exit, and is never left below zero.
        /// </summary>
        int updateFirstCounter = 0;
        /// <summary>
        /// Nested entries run the chain while the depth after increment is below 10. Example:
        /// entries at depths 1 to 9 pass the test, and a tenth nested entry only writes a log line.
        /// If the chain throws, the counter is reset to 0 before the exception is rethrown, so one
        /// failure does not block later passes.
        /// </summary>
        protected override void ChainUpdate_First(UIChainMode chain, UIResetMode reset)
        {
            try
            {
                updateFirstCounter++;
                if (updateFirstCounter < 10)
                    ChainUpdate_CO2_SystemDesign(chain, reset);
                else
                    GlobalOptions.WriteLog("UILogicCO2::ChainUpdate_First()", "Rekursive Aufrufe erkannt");
                updateFirstCounter--;
                if (updateFirstCounter < 0)
                    updateFirstCounter = 0;
            }
            catch
            {
                updateFirstCounter = 0;
                throw;
            }
        }

        /// <summary>
        /// Each link calls the next row's Update and passes chain and reset through. This order,
        /// not the constructor order, decides what a chained refresh reaches after a given row.
        /// </summary>
        protected void ChainUpdate_CO2_SystemDesign(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_SelectCapacity(chain, reset);
        }

        protected void ChainUpdate_CO2_SelectCapacity(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_SelectComprType(chain, reset);
        }

        protected void ChainUpdate_CO2_SelectComprType(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_OperatingHeader(chain, reset);
        }

        protected void ChainUpdate_CO2_OperatingHeader(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_Series2(chain, reset);
        }

        protected void ChainUpdate_CO2_Series2(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_OpMode2(chain, reset);
        }

        protected void ChainUpdate_CO2_OpMode2(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_FreqInv2(chain, reset);
        }

        protected void ChainUpdate_CO2_FreqInv2(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_Capacity(chain, reset);
        }

        protected void ChainUpdate_CO2_Capacity(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_CompressorCount(chain, reset);
        }

        /// <summary>
        /// The count row leads into the compressor rows. Their update ends in
        /// ChainUpdate_CO2_CompressorType, the link below.
        /// </summary>
        protected void ChainUpdate_CO2_CompressorCount(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_CompressorTypeOrRatio(chain, reset);
        }

        /// <summary>
        /// After the compressor rows comes the frequency slider, and the chain then continues into
        /// the operating point group.
        /// </summary>
        protected void ChainUpdate_CO2_CompressorType(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_ExtFU(chain, reset);
        }

        protected void ChainUpdate_CO2_ExtFU(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_Temp0(chain, reset);
        }

        protected void ChainUpdate_CO2_Temp0(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_TempCond(chain, reset);
        }

        protected void ChainUpdate_CO2_TempCond(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_TempSuction(chain, reset);
        }

        protected void ChainUpdate_CO2_TempSuction(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_TempUsefSuperheat(chain, reset);
        }

        protected void ChainUpdate_CO2_TempUsefSuperheat(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_HighPressure(chain, reset);
        }

        /// <summary>
        /// High pressure, gas cooler outlet, subcooling and mid pressure follow in that order.
        /// Update_Visibility shows or hides all four at the end of the pass.
        /// </summary>
        protected void ChainUpdate_CO2_HighPressure(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_GasCoolOut(chain, reset);
        }

        protected void ChainUpdate_CO2_GasCoolOut(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_SubCoolInt(chain, reset);
        }

        protected void ChainUpdate_CO2_SubCoolInt(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_MidPressure(chain, reset);
        }

        protected void ChainUpdate_CO2_MidPressure(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_ParallelSideload(chain, reset);
        }

        protected void ChainUpdate_CO2_ParallelSideload(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_IHXParallel(chain, reset);
        }

        protected void ChainUpdate_CO2_IHXParallel(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_Deheater(chain, reset);
        }

        protected void ChainUpdate_CO2_Deheater(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_IwtTkStufe(chain, reset);
        }

        /// <summary>
        /// The IWT row hands on to Update_PowerFrequence. Update_PowerFrequence and
        /// Update_MotorVoltage are inherited, and the two overrides below carry the chain from them
        /// to the heat recovery rows.
        /// </summary>
        protected void ChainUpdate_CO2_IwtTkStage(UIChainMode chain, UIResetMode reset)
        {
            Update_PowerFrequence(chain, reset);
        }

        /// <summary>
        /// The three sideload links have empty bodies, so a chained update that reaches a sideload
        /// row stops there.
        /// </summary>
        protected void ChainUpdate_CO2_SideloadGroup(UIChainMode chain, UIResetMode reset)
        {
        }

        protected void ChainUpdate_CO2_SideloadPower(UIChainMode chain, UIResetMode reset)
        {
        }

        protected void ChainUpdate_CO2_SideloadUsefulOverheat(UIChainMode chain, UIResetMode reset)
        {
        }

        protected override void ChainUpdate_PowerFrequence(UIChainMode chain, UIResetMode reset)
        {
            Update_MotorVoltage(chain, reset);
        }

        protected override void ChainUpdate_MotorVoltage(UIChainMode chain, UIResetMode reset)
        {
            Update_CO2_HeatRecoveryEnable(chain, reset);
        }
        protected void ChainUpdate_CO2_HeatRecoveryEnable(Tordalio.UIChainMode chain, Tordalio.UIResetMode reset)
        {
            Update_CO2_HeatFluidInletTemperature(chain, reset);
        }

        protected void ChainUpdate_CO2_HeatFluidInletTemperature(Tordalio.UIChainMode chain, Tordalio.UIResetMode reset)
        {
            Update_CO2_HeatFluidOutletTemperature(chain, reset);
        }

        protected void ChainUpdate_CO2_HeatFluidOutletTemperature(Tordalio.UIChainMode chain, Tordalio.UIResetMode reset)
        {
            Update_CO2_HeatRecoveryCapacity(chain, reset);
        }

        protected void ChainUpdate_CO2_HeatRecoveryCapacity(Tordalio.UIChainMode chain, Tordalio.UIResetMode reset)
        {
            Update_CO2_SpecificHeatCapacityOfHeatFluid(chain, reset);
        }

        protected void ChainUpdate_CO2_SpecificHeatCapacityOfHeatFluid(Tordalio.UIChainMode chain, Tordalio.UIResetMode reset)
        {
            Update_CO2_MinPinchPoint(chain, reset);
        }

        /// <summary>
        /// The visibility pass runs only at the end of a chained pass. Unchained updates leave the
        /// visibility of these rows unchanged.
        /// </summary>
        protected void ChainUpdate_CO2_MinPinchPoint(Tordalio.UIChainMode chain, Tordalio.UIResetMode reset)
        {
            Update_Visibility();
        }

        /// <summary>
        /// OpModeArray[1], the MT step mode, decides the rows. VELVORA_CO2subcr shows the
        /// condensing and subcooling rows, and VELVORA_CO2transcr shows the high pressure and gas
        /// cooler rows. Any other mode hides all four. The mid pressure row follows the flash gas
        /// design.
        /// </summary>
        private void Update_Visibility()
        {
            InputElement el = FindElement((int)InputID.TempCond);
            if (el != null)
                el.IsVisible = (InputData.OpModeArray[1] == enOpMode.VELVORA_CO2subcr);

            el = FindElement((int)InputID.CO2HighPressure);
            if (el != null)
                el.IsVisible = (InputData.OpModeArray[1] == enOpMode.VELVORA_CO2transcr);

            el = FindElement((int)InputID.CO2GasCoolOut);
            if (el != null)
                el.IsVisible = (InputData.OpModeArray[1] == enOpMode.VELVORA_CO2transcr);

            el = FindElement((int)InputID.CO2SubCoolInt);
            if (el != null)
                el.IsVisible = (InputData.OpModeArray[1] == enOpMode.VELVORA_CO2subcr);

            el = FindElement((int)InputID.CO2MidPressure);
            if (el != null)
                el.IsVisible = (InputData.SystemDesign == enSystemDesign.CO2Flashgas);
        }

    }
}
