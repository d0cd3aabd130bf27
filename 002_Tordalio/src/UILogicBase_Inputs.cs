/*
 * Builds the calculator's input elements and keeps them in step with InputData and Calculation.
 * These cover water outlet, fouling, frequency converter, compressor count, compressor model, the
 * power-control choices and external oil cooling, plus the fast-delivery flag, and each element
 * has a fixed numeric ID. Each AddInput_ method creates an InputElement, subscribes its
 * ChangeEvent_ handler, adds it to InputElements and runs the matching Update_ method in Unchained
 * and Reset mode on that element. Update_ methods find the element by ID when none is passed, pull
 * lists, limits and values from Calculation, write the shown value back to InputData, and call
 * their empty virtual ChainUpdate_ hook only in Chained mode. ChangeEvent_ handlers mostly act
 * only when the edited value differs from InputData, and wrap the write in BeginDataUpdate and
 * EndDataUpdate inside try/finally. The four power-control elements and the capacity drop-down
 * share InputData.PowerCtrlType and InputData.CapReg.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace Tordalio
{
    public partial class UILogicBase : IDisposable
    {
        #region Water out temperature or volume flow
        // <summary>
        // WaterTemperatureOutput / WaterVolumeFlow; (AbeCalculationAssistent.js)
        // </summary>
        private void ChangeEvent_WaterOutTempVol(object sender, InputChangeEventArgs e)
        {
            // Field 0 carries the mode, cast to enWaterOutTempVolMode, and field 1 carries the
            // numeric value; events from any other field index are ignored.
            if (e.fieldIndex == 0)
            {
                // Only a real mode change is applied, so selecting the mode that is already stored
                // does not reset the value element.
                if (InputData.WaterOutTempVolMode != (enWaterOutTempVolMode)e.value)
                {
                    // The bracket opened here is closed in the finally block, so EndDataUpdate
                    // runs even if the cast or the element update throws.
                    BeginDataUpdate(false, false);
                    try
                    {
                        // The mode is written before Update_WaterOutTempVol is called, so that
                        // call runs with InputData already holding the new mode; it gets Reset and
                        // the sender element, so no lookup by ID is needed.
                        InputData.WaterOutTempVolMode = (enWaterOutTempVolMode)e.value;
                        Update_WaterOutTempVol(UIChainMode.Unchained, UIResetMode.Reset, (InputElement)sender);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)
            {
                // Changing the value only stores it; unlike the mode branch, no element update or
                // chain hook follows.
                if (InputData.WaterOutTempVol != (double)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.WaterOutTempVol = (double)e.value;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion
        #region Fouling
        // <summary>
        // GetFoulingEdit (AbeCalculationAssistent.js)
        // </summary>
        protected void AddInput_Fouling()
        {
            // The label text key depends on the module: LabFoulSh when ModulID is 9000 and FWV_Ri
            // for every other module.
            string text = ((int)InputData.ModulID == 9000) ? "LabFoulSh" : "FWV_Ri";
            // Element 49 is laid out as label, number and unit label; the number starts unbounded
            // and the unit label empty because Update_Fouling fills in the limits, auto text and
            // unit right after.
            InputElement inputElement = new InputElement(49, InputElementType.LabelEditLabel, visible: true, new InputField[3]
            {
        new InputLabel(Calculation.Options.Lang, text, localize: true, enabled: true),
        new InputNumber(Calculation.Options.Lang, InputData.Fouling, enabled: true, double.NegativeInfinity, double.PositiveInfinity),
        new InputLabel(Calculation.Options.Lang, "", localize: false, enabled: true)
            });
            inputElement.ChangeEvent += ChangeEvent_Fouling;
            // Once the element is in InputElements, later Update_Fouling calls without an element
            // can find it by ID 49.
            InputElements.Add(inputElement);
            // The first update passes the new element directly and uses Reset, so GetFoulingEdit
            // is called with true.
            Update_Fouling(UIChainMode.Unchained, UIResetMode.Reset, inputElement);
        }

        protected void Update_Fouling(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // CanFindElement takes the element by ref; when it reports false the method returns
            // here, so no field, no InputData value and no chain hook is touched.
            if (!CanFindElement(ref el, 49))
            {
                return;
            }
            // The argument is true only in Reset mode; the returned EditResult supplies value,
            // minimum, maximum, auto text, unit and enabled state.
            EditResult fouling = Calculation.GetFoulingEdit(reset == UIResetMode.Reset);
            // With a non-zero ErrorCode the number field and InputData.Fouling keep their previous
            // values, but the chain hook below still runs in Chained mode.
            if (fouling.ErrorCode == 0)
            {
                // The limits and auto text are set on the number field object itself, and the
                // value and unit then go through SetField on fields 1 and 2.
                InputNumber inputNumber = (InputNumber)el.Fields[1];
                inputNumber.Minimum = fouling.Min;
                inputNumber.Maximum = fouling.Max;
                inputNumber.AutoText = fouling.Text;
                el.SetField(1, fouling.Value);
                el.SetField(2, fouling.Unit);
                // Only the number field follows fouling.Enabled; the label and the unit label
                // always stay enabled.
                el.EnableFields(new bool[3]
                {
            true,
            fouling.Enabled,
            true
                });
                // InputData takes the same value the field was just given, so the stored fouling
                // matches what is shown.
                InputData.Fouling = fouling.Value;
            }
            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_Fouling(chain, reset);
            }
        }

        /// <summary>
        /// Empty hook that a derived class can override; Update_Fouling reaches it only in Chained
        /// mode, and ChangeEvent_Fouling never calls it.
        /// </summary>
        protected virtual void ChainUpdate_Fouling(UIChainMode chain, UIResetMode reset)
        {
        }

        private void ChangeEvent_Fouling(object sender, InputChangeEventArgs e)
        {
            // Only field 1, the number, carries an editable value, so events from the two labels
            // are ignored.
            if (e.fieldIndex == 1)
            {
                // The boxed value is unboxed as double; a value boxed as any other type throws an
                // InvalidCastException here, before the update bracket is opened.
                double num = (double)e.value;
                // The comparison is exact, so the same number entered again causes no update.
                if (InputData.Fouling != num)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.Fouling = num;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion
        #region UsesFrequencyConverter
        // <summary>
        // GetUsesFrequencyConverterList (AbeCalculationAssistent.js)
        // </summary>
        protected void AddInput_UsesFrequencyConverter()
        {
            // Element 60 is a label plus a combo box; the combo starts with the stored value and
            // gets its entries from Update_UsesFrequencyConverter.
            InputElement inputElement = new InputElement(60, InputElementType.LabelComboBox, visible: true, new InputField[2]
            {
        new InputLabel(Calculation.Options.Lang, "GLOB_UsesFC", localize: true, enabled: true),
        new InputComboBox(Calculation.Options.Lang, InputData.UsesFrequencyConverter, enabled: true)
            });
            inputElement.ChangeEvent += ChangeEvent_UsesFrequencyConverter;
            InputElements.Add(inputElement);
            Update_UsesFrequencyConverter(UIChainMode.Unchained, UIResetMode.Reset, inputElement);
        }

        protected void Update_UsesFrequencyConverter(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // Without a passed element, ID 60 is looked up; if the element was never added, the
            // update does nothing.
            if (el == null)
            {
                el = FindElement(60);
                if (el == null)
                {
                    return;
                }
            }
            InputComboBox inputComboBox = (InputComboBox)el.Fields[1];
            GetGenericListResult<enOptWithOrWithout> usesFrequencyConverterList = Calculation.GetUsesFrequencyConverterList();
            List<ComboBoxElement> list = new List<ComboBoxElement>();
            enOptWithOrWithout value;
            // On success, each list item becomes a combo entry with localization switched on and
            // its enum value attached.
            if (usesFrequencyConverterList.ErrorCode == 0)
            {
                foreach (GetGenericListResult<enOptWithOrWithout>.ListItem datum in usesFrequencyConverterList.Data)
                {
                    list.Add(new ComboBoxElement(Calculation.Options, datum.text, true, datum.value));
                }
            }
            else
            {
                // On failure the entry list stays empty and a four-part log entry is written:
                // method name, failing call, error text and the current Calculation.Input value.
                string[] obj = new string[4]
                {
                    "Update_UsesFrequencyConverter",
                    "Error in GetUsesFrequencyConverterList()",
                    usesFrequencyConverterList.ErrorText,
                    null
                };
                value = Calculation.Input.UsesFrequencyConverter;
                obj[3] = value.ToString();
                GlobalOptions.WriteLog(obj);
            }
            // The combo is rebuilt from the possibly empty list with NewItemIndex as the
            // selection, and the write-back below reads the selection through SelectedIndex.
            inputComboBox.UpdateComboBox(list.ToArray(), usesFrequencyConverterList.NewItemIndex);
            // The guard reads Data.Count in the error case too, and skips the write-back whenever
            // the list has no rows.
            if (usesFrequencyConverterList.Data.Count > 0)
            {
                InputComboBox inputComboBox2 = inputComboBox;
                // One assignment stores the selected enum value in InputData and, through the
                // shared local, in the combo. Example: with two rows and SelectedIndex 1, both
                // receive Data[1].value.
                InputData.UsesFrequencyConverter = (value = usesFrequencyConverterList.Data[inputComboBox.SelectedIndex].value);
                inputComboBox2.Value = value;
            }
            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_UsesFrequencyConverter(chain, reset);
            }
        }

        protected virtual void ChainUpdate_UsesFrequencyConverter(UIChainMode chain, UIResetMode reset)
        {
        }

        private void ChangeEvent_UsesFrequencyConverter(object sender, InputChangeEventArgs e)
        {
            // Only field 1, the combo, is handled; the label never sends a value.
            if (e.fieldIndex == 1)
            {
                enOptWithOrWithout enOptWithOrWithout = (enOptWithOrWithout)e.value;
                if (InputData.UsesFrequencyConverter != enOptWithOrWithout)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        // The handler stores the choice and calls the chain hook directly; the
                        // list is not fetched again.
                        InputData.UsesFrequencyConverter = enOptWithOrWithout;
                        ChainUpdate_UsesFrequencyConverter(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion
        #region CompressorCountSelection
        // <summary>
        // GetCompressorCountSelectionList (AbeCalculationAssistent.js)
        // </summary>
        protected void AddInput_CompressorCountSelection()
        {
            // Element 62 is a label plus a combo; its starting value is replaced by the entries
            // and selection that Update_CompressorCountSelection sets right after.
            InputElement inputElement = new InputElement(62, InputElementType.LabelComboBox, visible: true, new InputField[2]
            {
        new InputLabel(Calculation.Options.Lang, "GLOB_NumCompr", localize: true, enabled: true),
        new InputComboBox(Calculation.Options.Lang, InputData.OperatingTemperatureRange, enabled: true)
            });
            inputElement.ChangeEvent += ChangeEvent_CompressorCountSelection;
            InputElements.Add(inputElement);
            Update_CompressorCountSelection(UIChainMode.Unchained, UIResetMode.Reset, inputElement);
        }

        protected void Update_CompressorCountSelection(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(62);
                if (el == null)
                {
                    return;
                }
            }
            InputComboBox inputComboBox = (InputComboBox)el.Fields[1];
            // The list is requested with argument 0, and each row carries its own localize flag,
            // which is passed on to its combo entry.
            GetGenericListResult<int> compressorCountSelectionList = Calculation.GetCompressorCountSelectionList(0);
            List<ComboBoxElement> list = new List<ComboBoxElement>();
            if (compressorCountSelectionList.ErrorCode == 0)
            {
                foreach (GetGenericListResult<int>.ListItem datum in compressorCountSelectionList.Data)
                {
                    list.Add(new ComboBoxElement(Calculation.Options, datum.text, datum.localize, datum.value));
                }
            }
            else
            {
                // On failure the combo gets an empty list, and the log entry records the error
                // text with the current OperatingTemperatureRange.
                GlobalOptions.WriteLog(new string[4]
                {
                    "Update_CompressorCountSelection",
                    "Error in GetCompressorCountSelectionList()",
                    compressorCountSelectionList.ErrorText,
                    Calculation.Input.OperatingTemperatureRange.ToString()
                });
            }
            inputComboBox.UpdateComboBox(list.ToArray(), compressorCountSelectionList.NewItemIndex);
            if (compressorCountSelectionList.Data.Count > 0)
            {
                // One chained assignment gives the combo and InputData.CompressorCountSelection
                // the int at the selected index; with no rows both are left as they were.
                inputComboBox.Value = (InputData.CompressorCountSelection = compressorCountSelectionList.Data[inputComboBox.SelectedIndex].value);
            }
            // The combo is disabled while InputData.Flags_PreselCapa is set, and the label stays
            // enabled.
            el.EnableFields(new bool[3]
            {
        true,
        !InputData.Flags_PreselCapa,
        true
            });
            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_CompressorCountSelection(chain, reset);
            }
        }

        protected virtual void ChainUpdate_CompressorCountSelection(UIChainMode chain, UIResetMode reset)
        {
        }

        private void ChangeEvent_CompressorCountSelection(object sender, InputChangeEventArgs e)
        {
            // Both tests sit in one condition: only field 1 with a changed int opens the update
            // bracket.
            if (e.fieldIndex == 1 && InputData.CompressorCountSelection != (int)e.value)
            {
                BeginDataUpdate(false, false);
                try
                {
                    InputData.CompressorCountSelection = (int)e.value;
                    ChainUpdate_CompressorCountSelection(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }
        #endregion
        #region Compressor Model
        // <summary>
        // GetComprList (AbeCalculationAssistent.js)
        // </summary>
        protected void AddInput_ModelSelection()
        {
            // Element 63 is a label plus a combo, and Update_ModelSelection fills in its model
            // entries and selection.
            InputElement inputElement = new InputElement(63, InputElementType.LabelComboBox, visible: true, new InputField[2]
            {
        new InputLabel(Calculation.Options.Lang, "GLOB_AcpModel", localize: true, enabled: true),
        new InputComboBox(Calculation.Options.Lang, InputData.OperatingTemperatureRange, enabled: true)
            });
            inputElement.ChangeEvent += ChangeEvent_ModelSelection;
            InputElements.Add(inputElement);
            Update_ModelSelection(UIChainMode.Unchained, UIResetMode.Reset, inputElement);
        }

        protected void Update_ModelSelection(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(63);
                if (el == null)
                {
                    return;
                }
            }
            InputComboBox inputComboBox = (InputComboBox)el.Fields[1];
            // Each row of GetComprList has a display text and a type string, and the type string
            // becomes the combo value.
            var comprList = Calculation.GetComprList();
            List<ComboBoxElement> list = new List<ComboBoxElement>();

            if (comprList.ErrorCode == 0)
            {
                foreach (var datum in comprList.Data)
                {
                    // Model names are shown as given, with localization off.
                    list.Add(new ComboBoxElement(Calculation.Options, datum.text, false, datum.type));
                }

                // Set the ComprType properties if there are compressors available
                if (comprList.NewItemIndex < comprList.Data.Count)
                {
                    // ComprType and ComprTypeTxt take the row at NewItemIndex; the bounds check
                    // leaves both untouched when the index is past the end, for example
                    // NewItemIndex 3 with three rows.
                    InputData.ComprType = comprList.Data[comprList.NewItemIndex].type;
                    InputData.ComprTypeTxt = comprList.Data[comprList.NewItemIndex].text;
                }
            }
            else
            {
                GlobalOptions.WriteLog(new string[4]
                {
                    "Update_ModelSelection",
                    "Error in GetModelSelectionList()",
                    comprList.ErrorText,
                    Calculation.Input.OperatingTemperatureRange.ToString()
                });
            }
            // After the combo is rebuilt, ComprType is set again below from the row at the combo's
            // SelectedIndex, while ComprTypeTxt keeps the text taken from NewItemIndex above.
            inputComboBox.UpdateComboBox(list.ToArray(), comprList.NewItemIndex);
            if (comprList.Data.Count > 0)
            {
                // Update the selected value
                inputComboBox.Value = InputData.ComprType = comprList.Data[inputComboBox.SelectedIndex].type;

            }
            // Enable/disable the fields
            el.EnableFields(new bool[3]
            {
        true,
        !InputData.Flags_PreselCapa,
        true
            });
            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_ModelSelection(chain, reset);
            }
        }

        protected virtual void ChainUpdate_ModelSelection(UIChainMode chain, UIResetMode reset)
        {
        }

        private void ChangeEvent_ModelSelection(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1 && InputData.ComprType != (string)e.value)
            {
                BeginDataUpdate(false, false);
                try
                {
                    // The local text first holds the new type string, which is also stored as
                    // ComprType.
                    string text = InputData.ComprType = (string)e.value;
                    // When the event comes from a combo, text is replaced by the selected
                    // element's nameOrToken, so ComprTypeTxt gets the shown entry; from any other
                    // field type the type string itself is stored as the text.
                    InputComboBox inputComboBox = e.field as InputComboBox;
                    if (inputComboBox != null)
                    {
                        text = inputComboBox.Elements[inputComboBox.SelectedIndex].nameOrToken;
                    }
                    InputData.ComprTypeTxt = text;
                    ChainUpdate_ModelSelection(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }
        #endregion
        #region PowerControlNone
        protected void AddInput_PowerControlNone()
        {
            // Element 54 is a single radio button in field 0, labelled GLOB_Without and first
            // unchecked; the update that follows sets its real state.
            InputElement inputElement = new InputElement(54, InputElementType.RadioLabel, visible: true, new InputRadioButton(Calculation.Options.Lang, "GLOB_Without", localize: true, enabled: true, value: false));
            inputElement.ChangeEvent += ChangeEvent_PowerControlNone;
            InputElements.Add(inputElement);
            Update_PowerControlNone(UIChainMode.Unchained, UIResetMode.Reset, inputElement);
        }

        protected void Update_PowerControlNone(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(54);
                if (el == null)
                {
                    return;
                }
            }
            // When Calculation does not offer the None type the radio is hidden and its checked
            // state is left as it was.
            if (!Calculation.IsPowerControlTypeVisible(enPowCtrlType.None))
            {
                el.IsVisible = false;
            }
            else
            {
                // The radio is visible unless ModulID is 1900 and ModeEER is true at the same
                // time, and it is checked exactly when PowerCtrlType is None.
                el.IsVisible = ((int)InputData.ModulID != 1900 || !InputData.ModeEER);
                el.SetField(0, InputData.PowerCtrlType == enPowCtrlType.None);
            }
            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_PowerControlNone(chain, reset);
            }
        }

        protected virtual void ChainUpdate_PowerControlNone(UIChainMode chain, UIResetMode reset)
        {
        }

        private void ChangeEvent_PowerControlNone(object sender, InputChangeEventArgs e)
        {
            // The handler acts only when the radio state differs from whether None is the stored
            // type, so a repeated event with the same state does nothing.
            if (e.fieldIndex == 0 && (bool)e.value != (InputData.PowerCtrlType == enPowCtrlType.None))
            {
                BeginDataUpdate(false, false);
                try
                {
                    // Checking the radio sets None and puts CapReg back to 100; unchecking changes
                    // no data, but the chain hook still runs because the state differed.
                    if ((bool)e.value)
                    {
                        InputData.PowerCtrlType = enPowCtrlType.None;
                        InputData.CapReg = 100f;
                    }
                    ChainUpdate_PowerControlNone(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }
        #endregion
        #region  PowerControlVaripack
        // <summary>
        // GetPowerControlVaripack (AbeCalculationAssistent.js)
        // </summary>
        protected void AddInput_PowerControlVaripack()
        {
            // Element 55 holds a radio, a label and a number; the label starts with
            // GetFreqSlider's text, and the number starts at FCMotorFrequence with limits 25 to 87
            // until the update applies the slider's own limits.
            InputElement inputElement = new InputElement(55, InputElementType.RadioLabelSlider, visible: true, new InputRadioButton(Calculation.Options.Lang, "FHHK_VARIPACK", localize: true, enabled: true, value: false), new InputLabel(Calculation.Options.Lang, Calculation.GetFreqSlider().Text, localize: false, enabled: true), new InputNumber(Calculation.Options.Lang, InputData.FCMotorFrequence, enabled: true, 25.0, 87.0));
            inputElement.ChangeEvent += ChangeEvent_PowerControlVaripack;
            // The info button is added for every inherited module except 1900 and starts disabled.
            if ((int)Calculation.InheritedModule != 1900)
            {
                inputElement.ActionButton1 = new InputButton(Calculation.Options.Lang, "Show Info", localize: false, enabled: true)
                {
                    ButtonAction = UILogicButtonAction.VaripackPowerControlInfo,
                    ButtonType = UILogicButtonType.InfoButton,
                    Enabled = false
                };
            }
            // Only inherited module 1600 also gets the tutorial button, whose Value names the
            // tutorial to play; it also starts disabled.
            if ((int)Calculation.InheritedModule == 1600)
            {
                inputElement.ActionButton2 = new InputButton(Calculation.Options.Lang, "Tutorial", localize: false, enabled: true)
                {
                    ButtonAction = UILogicButtonAction.PlayTutorial,
                    ButtonType = UILogicButtonType.InfoButton,
                    Value = "info_TutorialHSVARIPACK",
                    Enabled = false
                };
            }
            InputElements.Add(inputElement);
            Update_PowerControlVaripack(UIChainMode.Unchained, UIResetMode.Reset, inputElement);
        }

        protected void Update_PowerControlVaripack(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(55);
                if (el == null)
                {
                    return;
                }
            }
            // When Calculation hides FIExternal, a stored FIExternal choice is set back to None
            // and the None radio is refreshed, so a hidden option does not stay selected.
            if (!Calculation.IsPowerControlTypeVisible(enPowCtrlType.FIExternal))
            {
                el.IsVisible = false;
                if (InputData.PowerCtrlType == enPowCtrlType.FIExternal)
                {
                    InputData.PowerCtrlType = enPowCtrlType.None;
                    // The None element is refreshed in Unchained mode, so only its radio state
                    // changes and its chain hook does not run.
                    Update_PowerControlNone(UIChainMode.Unchained, UIResetMode.Normal);
                }
            }
            else
            {
                // The visibility rule is the same as for the None element: hidden only for ModulID
                // 1900 with ModeEER set.
                el.IsVisible = ((int)InputData.ModulID != 1900 || !InputData.ModeEER);

                // GetPowerControlVaripack decides only whether the option can be used; the slider
                // limits, text and value come from GetFreqSlider.
                EditResult varipack = Calculation.GetPowerControlVaripack();
                if (varipack.Enabled)
                {
                    if (InputData.PowerCtrlType == enPowCtrlType.FIExternal)
                    {
                        // While FIExternal is active, the radio is checked and the number takes
                        // the slider's limits and unit. The label shows the slider text with the
                        // unit appended, and the field gets the slider value.
                        el.SetField(0, true);
                        EditResult freqSlider = Calculation.GetFreqSlider();
                        InputNumber obj = el.Fields[2] as InputNumber;
                        obj.SetLimits(freqSlider.Min, freqSlider.Max);
                        obj.Unit = freqSlider.Unit;
                        el.SetField(1, freqSlider.Text + freqSlider.Unit);
                        el.SetField(2, freqSlider.Value);
                        // The stored frequency is the slider value truncated toward zero, for
                        // example 52.8 becomes 52.
                        InputData.FCMotorFrequence = (int)Math.Truncate(freqSlider.Value);
                        // Radio and label stay enabled, and the number follows freqSlider.Enabled.
                        el.EnableFields(new bool[3]
                        {
                    true,
                    true,
                    freqSlider.Enabled
                        });
                    }
                    else
                    {
                        // When another type is active, the radio is unchecked and the label and
                        // number are disabled, while the radio stays usable.
                        el.SetField(0, false);
                        el.EnableFields(new bool[3]
                        {
                    true,
                    false,
                    false
                        });
                    }
                }
                else
                {
                    el.SetField(0, false);
                    // new bool[3] is all false, so every field, radio included, is disabled while
                    // the option cannot be used.
                    el.EnableFields(new bool[3]);
                    // A stored FIExternal choice then falls back to None, as in the hidden case
                    // above.
                    if (InputData.PowerCtrlType == enPowCtrlType.FIExternal)
                    {
                        InputData.PowerCtrlType = enPowCtrlType.None;
                        Update_PowerControlNone(UIChainMode.Unchained, UIResetMode.Normal);
                    }
                }
            }
            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_PowerControlVaripack(chain, reset);
            }
        }

        protected virtual void ChainUpdate_PowerControlVaripack(UIChainMode chain, UIResetMode reset)
        {
        }

        private void ChangeEvent_PowerControlVaripack(object sender, InputChangeEventArgs e)
        {
            // Field 0 is the radio and field 2 is the number; the label in field 1 sends no
            // handled events.
            switch (e.fieldIndex)
            {
                case 0:
                    if ((bool)e.value != (InputData.PowerCtrlType == enPowCtrlType.FIExternal))
                    {
                        BeginDataUpdate(false, false);
                        try
                        {
                            // Only checking writes FIExternal; after that the None element is
                            // updated in Chained mode, which refreshes its radio and runs
                            // ChainUpdate_PowerControlNone rather than this element's hook.
                            if ((bool)e.value)
                            {
                                InputData.PowerCtrlType = enPowCtrlType.FIExternal;
                            }
                            Update_PowerControlNone(UIChainMode.Chained, UIResetMode.Normal);
                        }
                        finally
                        {
                            EndDataUpdate();
                        }
                    }
                    break;
                case 2:
                    {
                        // The value is truncated before it is compared, so moving from 50.2 to
                        // 50.9 gives 50 both times and changes nothing.
                        int num = (int)Math.Truncate((double)e.value);
                        if (InputData.FCMotorFrequence != num)
                        {
                            BeginDataUpdate(false, false);
                            try
                            {
                                InputData.FCMotorFrequence = num;
                                // The element is then refreshed from Calculation in Unchained
                                // mode, so ChainUpdate_PowerControlVaripack is not called from
                                // this path.
                                Update_PowerControlVaripack(UIChainMode.Unchained, UIResetMode.Normal);
                            }
                            finally
                            {
                                EndDataUpdate();
                            }
                        }
                        break;
                    }
            }
        }
        #endregion
        #region PowerControlCR2
        // <summary>
        // GetCRSteplessSlider (AbeCalculationAssistent.js)
        // </summary>
        protected void AddInput_PowerControlCR2()
        {
            // Element 56 holds a radio, a label first set to "Auto" and a number that starts at
            // CapReg with limits 10 to 100 until the update applies the slider's own limits.
            InputElement inputElement = new InputElement(56, InputElementType.RadioLabelSlider, visible: true, new InputRadioButton(Calculation.Options.Lang, "GLOB_CRStepless", localize: true, enabled: true, value: false), new InputLabel(Calculation.Options.Lang, "Auto", localize: false, enabled: true), new InputNumber(Calculation.Options.Lang, InputData.CapReg, enabled: true, 10.0, 100.0));
            inputElement.ChangeEvent += ChangeEvent_PowerControlCR2;
            // Unlike the Varipack info button, this one is added for every module and starts
            // disabled.
            inputElement.ActionButton1 = new InputButton(Calculation.Options.Lang, "Show Info", localize: false, enabled: true)
            {
                ButtonAction = UILogicButtonAction.Cr2PowerControlInfo,
                ButtonType = UILogicButtonType.InfoButton,
                Enabled = false
            };
            InputElements.Add(inputElement);
            Update_PowerControlCR2(UIChainMode.Unchained, UIResetMode.Reset, inputElement);
        }

        protected void Update_PowerControlCR2(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(56);
                if (el == null)
                {
                    return;
                }
            }
            if (!Calculation.IsPowerControlTypeVisible(enPowCtrlType.CRStepless))
            {
                el.IsVisible = false;
            }
            else
            {
                // Unlike the None and Varipack elements, this element is shown whenever the type
                // is offered, whatever ModulID and ModeEER are.
                el.IsVisible = true;
                el.SetField(0, InputData.PowerCtrlType == enPowCtrlType.CRStepless);
                if (InputData.PowerCtrlType == enPowCtrlType.CRStepless)
                {
                    // Slider data are fetched only while CRStepless is the active type.
                    EditResult cRSteplessSlider = Calculation.GetCRSteplessSlider();
                    InputNumber obj = el.Fields[2] as InputNumber;
                    obj.SetLimits(cRSteplessSlider.Min, cRSteplessSlider.Max);
                    obj.Unit = cRSteplessSlider.Unit;
                    el.SetField(1, cRSteplessSlider.Text + cRSteplessSlider.Unit);
                    el.SetField(2, cRSteplessSlider.Value);
                    // CapReg stores the slider value truncated and negated, for example 62.7
                    // becomes -62; ChangeEvent_PowerControlCR2 negates the same way, so its
                    // comparison matches this stored form.
                    InputData.CapReg = -(int)Math.Truncate(cRSteplessSlider.Value);
                    el.EnableFields(new bool[3]
                    {
                true,
                true,
                cRSteplessSlider.Enabled
                    });
                }
                else
                {
                    // When another type is active, the label and number are disabled and CapReg is
                    // not touched.
                    el.EnableFields(new bool[3]
                    {
                true,
                false,
                false
                    });
                }
            }
            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_PowerControlCR2(chain, reset);
            }
        }

        protected virtual void ChainUpdate_PowerControlCR2(UIChainMode chain, UIResetMode reset)
        {
        }

        private void ChangeEvent_PowerControlCR2(object sender, InputChangeEventArgs e)
        {
            switch (e.fieldIndex)
            {
                case 0:
                    if ((bool)e.value != (InputData.PowerCtrlType == enPowCtrlType.CRStepless))
                    {
                        BeginDataUpdate(false, false);
                        try
                        {
                            if ((bool)e.value)
                            {
                                InputData.PowerCtrlType = enPowCtrlType.CRStepless;
                            }
                            // As in the Varipack handler, the None element is updated in Chained
                            // mode after the type is written.
                            Update_PowerControlNone(UIChainMode.Chained, UIResetMode.Normal);
                        }
                        finally
                        {
                            EndDataUpdate();
                        }
                    }
                    break;
                case 2:
                    {
                        // The value is truncated and negated the same way as in
                        // Update_PowerControlCR2, so a slider that has not moved yields the stored
                        // CapReg and is skipped. Example: 40.9 gives -40.
                        int num = -(int)Math.Truncate((double)e.value);
                        if (InputData.CapReg != num)
                        {
                            BeginDataUpdate(false, false);
                            try
                            {
                                InputData.CapReg = num;
                                // The element is refreshed in Unchained mode, which reads
                                // GetCRSteplessSlider again while CRStepless is active.
                                Update_PowerControlCR2(UIChainMode.Unchained, UIResetMode.Normal);
                            }
                            finally
                            {
                                EndDataUpdate();
                            }
                        }
                        break;
                    }
            }
        }
        #endregion
        #region PowerControlStepped
        // <summary>
        // GetCapacityRegulationList (AbeCalculationAssistent.js)
        // </summary>
        protected void AddInput_PowerControlStepped()
        {
            // Element 57 is a radio plus a combo of capacity steps whose starting value is CapReg;
            // the update that follows replaces the entries.
            InputElement inputElement = new InputElement(57, InputElementType.RadioComboBox, visible: true, new InputRadioButton(Calculation.Options.Lang, "GLOB_CRSteps", localize: true, enabled: true, value: false), new InputComboBox(Calculation.Options.Lang, InputData.CapReg, enabled: true));
            inputElement.ChangeEvent += ChangeEvent_PowerControlStepped;
            InputElements.Add(inputElement);
            Update_PowerControlStepped(UIChainMode.Unchained, UIResetMode.Reset, inputElement);
        }

        protected void Update_PowerControlStepped(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(57);
                if (el == null)
                {
                    return;
                }
            }
            // When the CRSteps type is not offered the element is only hidden, and its combo list
            // is not rebuilt.
            if (!Calculation.IsPowerControlTypeVisible(enPowCtrlType.CRSteps))
            {
                el.IsVisible = false;
            }
            else
            {
                el.IsVisible = true;
                el.SetField(0, InputData.PowerCtrlType == enPowCtrlType.CRSteps);
                InputComboBox inputComboBox = (InputComboBox)el.Fields[1];
                // The step list is fetched on every visible update, even when another
                // power-control type is active.
                GetCapacityRegulationListResult capacityRegulationList = Calculation.GetCapacityRegulationList();
                List<ComboBoxElement> list = new List<ComboBoxElement>();
                if (capacityRegulationList.ErrorCode == 0)
                {
                    foreach (GetCapacityRegulationListResult.capregdata datum in capacityRegulationList.Data)
                    {
                        // Step texts are shown as given, with localization off.
                        list.Add(new ComboBoxElement(Calculation.Options, datum.text, localize: false, datum.value));
                    }
                }
                else
                {
                    // On failure the combo gets an empty list, and the log entry records the error
                    // text with the current ModulID.
                    GlobalOptions.WriteLog(new string[4]
                    {
                        "Update_CapacityRegulation",
                        "Error in GetCapacityRegulationList()",
                        capacityRegulationList.ErrorText,
                        Calculation.Input.ModulID.ToString()
                    });
                }
                inputComboBox.UpdateComboBox(list.ToArray(), capacityRegulationList.NewItemIndex);
                if (capacityRegulationList.Data.Count > 0)
                {
                    // The combo takes the value of the row at its selected index whenever rows
                    // exist.
                    inputComboBox.Value = capacityRegulationList.Data[inputComboBox.SelectedIndex].value;
                }
                if (InputData.PowerCtrlType == enPowCtrlType.CRSteps)
                {
                    // These enable arrays have two entries, one each for the radio and the combo.
                    el.EnableFields(new bool[2]
                    {
                true,
                true
                    });
                    // CapReg follows the selected step only while CRSteps is the active type, so
                    // the combo can show a step without changing the stored capacity.
                    InputData.CapReg = (float)inputComboBox.Value;
                }
                else
                {
                    el.EnableFields(new bool[2]
                    {
                true,
                false
                    });
                }
            }
            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_PowerControlStepped(chain, reset);
            }
        }

        protected virtual void ChainUpdate_PowerControlStepped(UIChainMode chain, UIResetMode reset)
        {
        }

        private void ChangeEvent_PowerControlStepped(object sender, InputChangeEventArgs e)
        {
            switch (e.fieldIndex)
            {
                case 0:
                    // Checking the radio writes CRSteps, and as in the other radio handlers the
                    // None element is then updated in Chained mode.
                    if ((bool)e.value != (InputData.PowerCtrlType == enPowCtrlType.CRSteps))
                    {
                        BeginDataUpdate(false, false);
                        try
                        {
                            if ((bool)e.value)
                            {
                                InputData.PowerCtrlType = enPowCtrlType.CRSteps;
                            }
                            Update_PowerControlNone(UIChainMode.Chained, UIResetMode.Normal);
                        }
                        finally
                        {
                            EndDataUpdate();
                        }
                    }
                    break;
                case 1:
                    // Field 1 is the combo; a changed step updates CapReg and runs this element's
                    // chain hook directly, without fetching the list again.
                    if ((float)e.value != InputData.CapReg)
                    {
                        BeginDataUpdate(false, false);
                        try
                        {
                            InputData.CapReg = (float)e.value;
                            ChainUpdate_PowerControlStepped(UIChainMode.Chained, UIResetMode.Normal);
                        }
                        finally
                        {
                            EndDataUpdate();
                        }
                    }
                    break;
            }
        }
        #endregion
        #region CapacityDropDown
        // <summary>
        // Capacity Regulation (IP/Bar)
        // </summary>
        protected void AddInput_CapacityDropDown()
        {
            // Element 59 offers the power-control types as one drop-down, an alternative to the
            // four radio elements, and uses the same InputData.PowerCtrlType.
            InputElement inputElement = new InputElement(59, InputElementType.LabelComboBox, visible: true, new InputField[2]
            {
        new InputLabel(Calculation.Options.Lang, "td_capreg", localize: true, enabled: true),
        new InputComboBox(Calculation.Options.Lang, InputData.PowerCtrlType, enabled: true)
            });
            inputElement.ChangeEvent += ChangeEvent_CapacityDropDown;
            InputElements.Add(inputElement);
            Update_CapacityDropDown(UIChainMode.Unchained, UIResetMode.Reset, inputElement);
        }


        protected void Update_CapacityDropDown(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(59);
                if (el == null)
                {
                    return;
                }
            }
            InputComboBox inputComboBox = (InputComboBox)el.Fields[1];
            List<ComboBoxElement> list = new List<ComboBoxElement>();
            // selectedIndex starts at 0, so when the stored type is not among the offered entries
            // the first entry is selected.
            int selectedIndex = 0;
            // Entries are added in the fixed order None, FIExternal, CRStepless, CRSteps, each
            // only if offered, and the index is read from list.Count before the add. Example: with
            // None hidden and CRStepless stored, FIExternal gets 0 and CRStepless 1, so
            // selectedIndex is 1.
            if (Calculation.IsPowerControlTypeVisible(enPowCtrlType.None))
            {
                if (InputData.PowerCtrlType == enPowCtrlType.None)
                {
                    selectedIndex = list.Count;
                }
                list.Add(new ComboBoxElement(Calculation.Options, "GLOB_Without", localize: true, enPowCtrlType.None));
            }
            if (Calculation.IsPowerControlTypeVisible(enPowCtrlType.FIExternal))
            {
                if (InputData.PowerCtrlType == enPowCtrlType.FIExternal)
                {
                    selectedIndex = list.Count;
                }
                list.Add(new ComboBoxElement(Calculation.Options, "FHHK_VARIPACK", localize: true, enPowCtrlType.FIExternal));
            }
            if (Calculation.IsPowerControlTypeVisible(enPowCtrlType.CRStepless))
            {
                if (InputData.PowerCtrlType == enPowCtrlType.CRStepless)
                {
                    selectedIndex = list.Count;
                }
                list.Add(new ComboBoxElement(Calculation.Options, "GLOB_CRStepless", localize: true, enPowCtrlType.CRStepless));
            }
            if (Calculation.IsPowerControlTypeVisible(enPowCtrlType.CRSteps))
            {
                if (InputData.PowerCtrlType == enPowCtrlType.CRSteps)
                {
                    selectedIndex = list.Count;
                }
                list.Add(new ComboBoxElement(Calculation.Options, "GLOB_CRSteps", localize: true, enPowCtrlType.CRSteps));
            }
            inputComboBox.UpdateComboBox(list.ToArray(), selectedIndex);
            // When at least one entry exists, the combo's Value is set to the stored type even if
            // that type was not offered; with an empty list it is left alone.
            if (list.Count > 0)
            {
                inputComboBox.Value = InputData.PowerCtrlType;
            }
            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_CapacityDropDown(chain, reset);
            }
        }

        protected virtual void ChainUpdate_CapacityDropDown(UIChainMode chain, UIResetMode reset)
        {
        }

        private void ChangeEvent_CapacityDropDown(object sender, InputChangeEventArgs e)
        {
            // A changed type is stored and the drop-down's chain hook runs; the radio elements are
            // not refreshed from here.
            if (e.fieldIndex == 1 && InputData.PowerCtrlType != (enPowCtrlType)e.value)
            {
                BeginDataUpdate(false, false);
                try
                {
                    InputData.PowerCtrlType = (enPowCtrlType)e.value;
                    ChainUpdate_CapacityDropDown(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }
        #endregion
        #region ExternalOilCooling
        // <summary>
        // GetExternalOilCoolingMethodList (AbeCalculationAssistent.js)
        // </summary>
        protected void AddInput_ExternalOilCooling()
        {
            // Element 121 holds a method combo, a temperature number first set to 80 without
            // limits, and a unit label first given °C with localization on.
            InputElement inputElement = new InputElement(121, InputElementType.ComboBoxEditLabel, visible: true, new InputField[3]
            {
        new InputComboBox(Calculation.Options.Lang, InputData.CoolingMethod, enabled: true),
        new InputNumber(Calculation.Options.Lang, 80.0, enabled: true, double.NegativeInfinity, double.PositiveInfinity),
        new InputLabel(Calculation.Options.Lang, "°C", localize: true, enabled: true)
            });
            inputElement.ChangeEvent += ChangeEvent_ExternalOilCooling;
            InputElements.Add(inputElement);
            Update_ExternalOilCooling(UIChainMode.Unchained, UIResetMode.Reset, inputElement);
        }

        protected void Update_ExternalOilCooling(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(121);
                if (el == null)
                {
                    return;
                }
            }
            InputComboBox inputComboBox = (InputComboBox)el.Fields[0];
            InputNumber inputNumber = (InputNumber)el.Fields[1];
            InputLabel inputLabel = (InputLabel)el.Fields[2];
            // Reset puts both stored temperatures back to defaults chosen by the unit system: 175
            // and 140 with IpUnits, 80 and 60 otherwise.
            if (reset == UIResetMode.Reset)
            {
                if (calc.Options.IpUnits)
                {
                    calc.Input.ExternalOilCoolingMaxGasTemp = 175.0;
                    calc.Input.ExternaltOilCoolingOilInjectionTemp = 140.0;
                }
                else
                {
                    calc.Input.ExternalOilCoolingMaxGasTemp = 80.0;
                    calc.Input.ExternaltOilCoolingOilInjectionTemp = 60.0;
                }
            }
            GetExternalOilCoolingMethodListResult externalOilCoolingMethodList = Calculation.GetExternalOilCoolingMethodList();
            List<ComboBoxElement> list = new List<ComboBoxElement>();
            GetExternalOilCoolingMethodListResult.coolingmethoddata coolingmethoddata;
            if (externalOilCoolingMethodList.ErrorCode == 0)
            {
                foreach (GetExternalOilCoolingMethodListResult.coolingmethoddata datum in externalOilCoolingMethodList.Data)
                {
                    // Method texts are shown as given, with localization off, and each entry
                    // carries its method type as the value.
                    list.Add(new ComboBoxElement(Calculation.Options, datum.text, localize: false, datum.type));
                }
            }
            else
            {
                GlobalOptions.WriteLog(new string[4]
                {
                    "Update_CoolingMethod",
                    "Error in GetExternalOilCoolingMethodList()",
                    externalOilCoolingMethodList.ErrorText,
                    Calculation.Input.ModulID.ToString()
                });
            }
            // NewItemIndex picks both the combo selection and, below, the row whose limits and
            // value fill the number field.
            inputComboBox.UpdateComboBox(list.ToArray(), externalOilCoolingMethodList.NewItemIndex);
            // With no rows (a failed list call fills none) the field is left as it was; otherwise
            // the min, max, default value and enabled state of the temperature field all come from
            // the cooling-method row at NewItemIndex.
            if (externalOilCoolingMethodList.Data.Count > 0)
            {
                coolingmethoddata = externalOilCoolingMethodList.Data[externalOilCoolingMethodList.NewItemIndex];
                inputNumber.Minimum = coolingmethoddata.lowLimit;
                inputNumber.Maximum = coolingmethoddata.highLimit;
                inputNumber.Unit = externalOilCoolingMethodList.unitText;
                inputNumber.AutoText = externalOilCoolingMethodList.autoText;
                el.SetField(1, coolingmethoddata.value);
                // When the chosen method is not editable, the unit label is emptied and the number
                // disabled, while the combo stays enabled.
                el.SetField(2, coolingmethoddata.enabled ? externalOilCoolingMethodList.unitText : "");
                el.EnableFields(new bool[3]
                {
            true,
            coolingmethoddata.enabled,
            true
                });
            }
            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_ExternalOilCooling(chain, reset);
            }
        }

        protected virtual void ChainUpdate_ExternalOilCooling(UIChainMode chain, UIResetMode reset)
        {
        }

        private void ChangeEvent_ExternalOilCooling(object sender, InputChangeEventArgs e)
        {
            // Field 0 is the method combo and field 1 is the temperature number; events from the
            // unit label are ignored.
            if (e.fieldIndex == 0)
            {
                if (InputData.ExternalOilCoolingMethod != (enExternalOilCooling)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.ExternalOilCoolingMethod = (enExternalOilCooling)e.value;
                        // The element is refreshed in Normal mode, not Reset, so the stored
                        // temperatures keep their values and the number field is reloaded for the
                        // new method.
                        Update_ExternalOilCooling(UIChainMode.Unchained, UIResetMode.Normal, null);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)
            {
                // The temperature branch opens the update bracket before any comparison; the check
                // for a changed value happens per method inside.
                BeginDataUpdate(false, false);
                try
                {
                    // The value goes to the temperature of the current method: MaxGasTemp sets the
                    // maximum gas temperature and OilInjectionTemp sets the oil injection
                    // temperature. For Auto and Water the edit is not stored.
                    switch (InputData.ExternalOilCoolingMethod)
                    {
                        case enExternalOilCooling.MaxGasTemp:
                            if (InputData.ExternalOilCoolingMaxGasTemp != (double)e.value)
                            {
                                InputData.ExternalOilCoolingMaxGasTemp = (double)e.value;
                            }
                            break;
                        case enExternalOilCooling.OilInjectionTemp:
                            if (InputData.ExternaltOilCoolingOilInjectionTemp != (double)e.value)
                            {
                                InputData.ExternaltOilCoolingOilInjectionTemp = (double)e.value;
                            }
                            break;
                        case enExternalOilCooling.Auto:
                        case enExternalOilCooling.Water:
                            break;
                    }
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }
        #endregion
        #region handle fast delivery product

        private void CheckFastDeliveryProducts()
        {
            // FlagFDP is true only when all five filters ShellSize, TubeLength, BundleType,
            // NumberOfBaffle and Distributor equal "ALL"; any other value, null included, makes it
            // false, since the string comparison is case-sensitive.
            if (InputData.ShellSize == "ALL" && InputData.TubeLength == "ALL" && InputData.BundleType == "ALL" && InputData.NumberOfBaffle == "ALL" && InputData.Distributor == "ALL")
            {
                InputData.FlagFDP = true;
            }
            else
            {
                InputData.FlagFDP = false;
            }
            // The fast-delivery element is refreshed in Unchained mode after every check, whether
            // or not the flag changed.
            Update_FastDeliveryProduct(UIChainMode.Unchained, UIResetMode.Normal, null);
        }
        #endregion

        #region IDisposable Support

        /// <summary>
        /// Read once when the type is first used; only the exact lowercase string "true" counts, so
        /// an unset variable or "True" leaves it false.
        /// </summary>
        private static readonly bool isDesktop = Environment.GetEnvironmentVariable("IsDesktopAppBuild") == "true";

        public void Dispose()
        {
            // In a desktop build Dispose does nothing, and the handler, the calculation object and
            // the element list stay in place.
            if (!isDesktop)
            {
                // The logic change handler is removed before calc is disposed and set to null, so
                // later change notifications no longer reach this object's handler.
                LogicChangeEvent -= OnLogicChanged;
                calc.Dispose();
                calc = null;
                // The null-conditional call makes the clear a no-op when inputElements is null.
                inputElements?.Clear();
            }
        }
        #endregion
    }
}
