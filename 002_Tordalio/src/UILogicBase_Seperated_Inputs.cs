/*
 * Builds and refreshes the input rows of a calculation screen. Each row is an InputElement with a
 * fixed numeric id and an ordered field array. For most groups, an AddInput method constructs the
 * row, subscribes its ChangeEvent, appends it to InputElements and then runs the matching Update
 * with Unchained and Reset against the new row. Update methods pull lists, limits, values and
 * enable states from Calculation, write them into the row's fields and copy the chosen value into
 * InputData. Change handlers store a user edit in InputData inside a BeginDataUpdate/EndDataUpdate
 * bracket and then usually call a virtual ChainUpdate hook; the hooks are empty here, so a
 * subclass decides which dependent rows to refresh.
 */
using System;
using System.Collections.Generic;
using CLDLLWrapper;


namespace Tordalio
{

    public partial class UILogicBase : IDisposable
    {
        #region TempDiffSubc
        /// <summary>
        /// Refreshes the row with id 40 from GetTempDiffSubcEdit. A caller that already holds the
        /// row passes it as el and skips the lookup by id. The edit is applied only when its error
        /// code is ERR_NOERROR; otherwise the fields and InputData.TempDiffSubc keep their previous
        /// values, but a Chained call still reaches the hook below.
        /// </summary>
        protected void Update_TempDiffSubc(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(40);      // find element by id
                if (el == null)
                    return;                // exit early since the element is not available
            }

            // The flag is true only for UIResetMode.Reset, so a Normal refresh requests the edit
            // without the reset flag; every flagged Get...Edit, Get...List and Get...Check call
            // here maps the mode the same way.
            EditResult er = Calculation.GetTempDiffSubcEdit(reset == UIResetMode.Reset);
            if (er.ErrorCode == CL.ERR_NOERROR)                                             // check value for validity
            {
                // The as cast gives null if field 1 is not an InputNumber, so the number field
                // must stay at index 1 for the limit writes below to work.
                InputNumber num = el.Fields[1] as InputNumber;
                num.Minimum = er.Min;
                num.Maximum = er.Max;
                num.AutoText = er.Text;
                el.SetField(1, er.Value);
                el.SetField(2, er.Unit);
                // One flag per field: only the middle one follows er.Enabled, while the first and
                // third stay enabled.
                el.EnableFields(true, er.Enabled, true);

                InputData.TempDiffSubc = er.Value;
            }

            // Only Chained calls forward to the hook, so an Unchained refresh such as the one from
            // an AddInput method fills the row without cascading into other rows.
            if (chain == UIChainMode.Chained)
                ChainUpdate_TempDiffSubc(chain, reset);
        }

        /// <summary>
        /// Empty extension point. A derived screen overrides it to refresh rows that depend on this
        /// value, and it receives the same chain and reset modes the caller used.
        /// </summary>
        protected virtual void ChainUpdate_TempDiffSubc(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Only edits to field 1 that differ from the stored value are applied. The unbox
        /// (double)e.value throws InvalidCastException unless the value is boxed as a double.
        /// </summary>
        private void ChangeEvent_TempDiffSubc(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1 && (double)e.value != InputData.TempDiffSubc)
            {
                // Opens the update bracket. The finally block below ensures that EndDataUpdate
                // runs even if storing the value or a chained refresh throws, so every Begin is
                // matched.
                BeginDataUpdate(false, false);
                try
                {
                    InputData.TempDiffSubc = (double)e.value;
                    // A plain number edit keeps the stored value and refreshes dependents with
                    // Normal rather than Reset. The row's own limits are not re-read.
                    ChainUpdate_TempDiffSubc(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        #endregion

        #region  TempSuction

        // combobox:    0=mode 1..n
        // field:       1: TempSuction
        //                   Low, High: Min/Max Values from Temperature Range
        //              2: TempSuction units ("temperature")

        protected void AddInput_TempSuction()
        {
            // Row 13 holds the mode combo box at index 0, the suction temperature at index 1 and a
            // unit label at index 2. The number starts at the stored value with a provisional
            // range from zero to infinity, which the Update call below replaces with the
            // calculation's limits when the edit succeeds.
            InputElement inputel = new InputElement(13, InputElementType.ComboBoxEditLabel,true,new InputField[]
            {
                new InputComboBox(Calculation.Options.Lang, InputData.SucTempMode),
                new InputNumber(Calculation.Options.Lang, InputData.TempSuction, true, 0, Double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "°C"),
            });
            // The handler is subscribed before the row is added and filled, so it is in place for
            // the first user edit.
            inputel.ChangeEvent += ChangeEvent_TempSuction;
            InputElements.Add(inputel);
            // Passing the new element avoids a lookup by id. Unchained keeps dependent rows
            // untouched while the screen is being built, and Reset is passed as the flag for the
            // initial values.
            Update_TempSuction(UIChainMode.Unchained, UIResetMode.Reset, inputel);
        }
        protected void Update_TempSuction(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(13);      // find element by id
                if (el == null)
                    return;                // exit early since the element is not available
            }

            // The mode list is rebuilt on every refresh. The request passes false whatever the
            // reset mode, so the list itself is never fetched with the reset flag.
            InputComboBox combobox = el.Fields[0] as InputComboBox;
            GetSucTempModeListResult res = Calculation.GetSucTempModeList(false);
            List<ComboBoxElement> tmplist = new List<ComboBoxElement>();
            // On error the list stays empty and the error is only logged. The combo box is still
            // updated below, with an empty array.
            if (res.ErrorCode == CL.ERR_NOERROR)
            {
                foreach (var item in res.Data)
                {
                    tmplist.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.type));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_TempSuction", "Error in GetSucTempModeList()", res.ErrorText, Calculation.Input.ModulID.ToString());
            }

            // Items were added one per res.Data entry in the same order. That is why the combo
            // box's SelectedIndex after this call is used directly as an index into res.Data.
            combobox.UpdateComboBox(tmplist.ToArray(), res.NewItemIndex);
            // The count guard avoids indexing an empty list. For example, with three modes and
            // SelectedIndex 2, the third entry's type becomes both the combo box value and
            // InputData.SucTempMode through one chained assignment.
            if (res.Data.Count > 0)
                combobox.Value = InputData.SucTempMode = res.Data[combobox.SelectedIndex].type;

            // Temp. Suction edit
            EditResult er = Calculation.GetTempSuctionEdit(reset == UIResetMode.Reset);
            // The temperature edit follows the same pattern as the difference row. Limits, auto
            // text, value and unit are copied only when no error code comes back, and
            // InputData.TempSuction then takes the value.
            if (er.ErrorCode == CL.ERR_NOERROR)                                             // check value for validity
            {
                InputNumber num = el.Fields[1] as InputNumber;
                num.Minimum = er.Min;
                num.Maximum = er.Max;
                num.AutoText = er.Text;
                el.SetField(1, er.Value);
                el.SetField(2, er.Unit);
                el.EnableFields(true, er.Enabled, true);

                InputData.TempSuction = er.Value;
            }

            // The chain step runs after both the mode list and the temperature are refreshed, so a
            // hook override sees the updated mode and value in InputData.
            if (chain == UIChainMode.Chained)
                ChainUpdate_TempSuction(chain, reset);
        }
        protected virtual void ChainUpdate_TempSuction(UIChainMode chain, UIResetMode reset)
        {
        }
        /// <summary>
        /// Field index 0 is the mode combo and index 1 is the temperature. Any other index, such as
        /// the unit label, falls through both branches and changes nothing.
        /// </summary>
        private void ChangeEvent_TempSuction(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)     // mode
            {
                // The unbox to enSucTempMode needs e.value to be boxed as that enum or its
                // underlying integer type.
                if (InputData.SucTempMode != (enSucTempMode)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.SucTempMode = (enSucTempMode)e.value;
                        // After a mode change, the row itself is refreshed Unchained with Reset,
                        // so the temperature, limits and unit are fetched again for the new mode.
                        // Dependents are then refreshed once with Normal. Calling Update Chained
                        // here instead would pass Reset on to the hook.
                        Update_TempSuction(UIChainMode.Unchained, UIResetMode.Reset, sender as InputElement);
                        ChainUpdate_TempSuction(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)          // value
            {
                // A temperature edit only stores the value and chains. The row's limits and mode
                // stay as they are.
                if (InputData.TempSuction != (double)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.TempSuction = (double)e.value;
                        ChainUpdate_TempSuction(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        #endregion

        #region    Temp. Usefl. Superheat

        // checkbox:    0: Checkbox for UsefulSuperheat
        // field:       1: Value for TempUsefSuperh
        //                      low, high limits

        protected void AddInput_TempUsefulSuperheat()
        {
            // Row 14 pairs a checkbox at index 0, seeded from Flags_UsefulSuperheat, with a number
            // at index 1 and a label at index 2. The info button is attached in the object
            // initializer and starts enabled.
            InputElement inputel = new InputElement(14, InputElementType.CheckBoxEditLabel,true,new InputField[]
            {
                new InputCheckButton(Calculation.Options.Lang, "GLOB_TTn", true, InputData.Flags_UsefulSuperheat),
                new InputNumber(Calculation.Options.Lang, InputData.TempUsefSuperh, false, 0, Double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "%", false, false)
            })
            {
                ActionButton1 = new InputButton(Calculation.Options.Lang, "Show Info", false)
                {
                    ButtonAction = UILogicButtonAction.TempUseSuperheatInfo,
                    ButtonType = UILogicButtonType.InfoButton,
                    Enabled = true
                }
            };
            inputel.ChangeEvent += ChangeEvent_TempUsefulSuperheat;

            InputElements.Add(inputel);
            Update_TempUsefulSuperheat(UIChainMode.Unchained, UIResetMode.Reset, inputel);
        }
        
        
        
        protected void Update_TempUsefulSuperheat(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(14);       // find element by id
                if (el == null)
                    return;                 // exit early since the element is not available
            }

            // The edit result also drives the checkbox. Its enabled state is written as the
            // checkbox value at index 0, while the limits go to the number field.
            EditResult er = Calculation.GetUsefulSuperheatEdit(reset == UIResetMode.Reset);
            if (er.ErrorCode == CL.ERR_NOERROR)                     // check value for validity
            {
                InputNumber num = el.Fields[1] as InputNumber;
                num.Minimum = er.Min;
                num.Maximum = er.Max;
                num.AutoText = er.Text;
                // The checkbox is ticked exactly when er.Enabled is true. Field 1 then receives
                // er.Text rather than er.Value, while InputData.TempUsefSuperh below takes
                // er.Value.
                el.SetField(0, er.Enabled);
                el.SetField(1, er.Text);
                el.SetField(2, er.Unit);
                // Four enable flags here: the number and its label both follow er.Enabled, while
                // the first and last flags stay true.
                el.EnableFields(true, er.Enabled, er.Enabled, true);

                InputData.TempUsefSuperh = er.Value;
            }

            // Chaining happens after InputData.TempUsefSuperh is updated, so a hook override reads
            // the refreshed value.
            if (chain == UIChainMode.Chained)
                ChainUpdate_TempUsefulSuperheat(chain, reset);
        }
        protected virtual void ChainUpdate_TempUsefulSuperheat(UIChainMode chain, UIResetMode reset)
        {
        }
        private void ChangeEvent_TempUsefulSuperheat(object sender, InputChangeEventArgs e)
        {
            // Index 0 is the checkbox. The unbox (bool)e.value needs a boxed bool.
            if (e.fieldIndex == 0)     // checkbox UsefulSuperheat
            {
                if (InputData.Flags_UsefulSuperheat != (bool)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.Flags_UsefulSuperheat = (bool)e.value;
                        // The explicit cast throws InvalidCastException if the sender is not an
                        // InputElement. The as cast in the suction handler would instead pass null
                        // and make Update look the row up by id. The refresh uses Reset, so the
                        // edit for the new checkbox state is requested with the reset flag before
                        // dependents are refreshed with Normal.
                        Update_TempUsefulSuperheat(UIChainMode.Unchained, UIResetMode.Reset, (InputElement)sender);
                        ChainUpdate_TempUsefulSuperheat(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1 && InputData.TempUsefSuperh != (double)e.value)
            {
                BeginDataUpdate(false, false);
                try
                {
                    InputData.TempUsefSuperh = (double)e.value;
                    ChainUpdate_TempUsefulSuperheat(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        #endregion

        #region    Op mode
        // combobox:    3: Operation Modes 1..n

        protected void AddInput_OpMode()
        {
            // Row 16 has its label at index 0 and the mode combo at index 1, which is why Update
            // and the handler use field 1. The info button starts disabled and changes state only
            // through EnableOpmodeActionButton.
            InputElement inputel = new InputElement(16, InputElementType.LabelComboBox,true,new InputField[]
            {
                new InputLabel(Calculation.Options.Lang, "GLOB_Betr", true, true),
                new InputComboBox(Calculation.Options.Lang, InputData.OpMode)
            })
            {
                ActionButton1 = new InputButton(Calculation.Options.Lang, "Show Info", false)
                {
                    ButtonAction = UILogicButtonAction.OpmodeInfo,
                    ButtonType = UILogicButtonType.InfoButton,
                    Enabled = false
                }
            };
            inputel.ChangeEvent += ChangeEvent_OpMode;
            InputElements.Add(inputel);
            Update_OpMode(UIChainMode.Unchained, UIResetMode.Reset, inputel);
        }
        protected void Update_OpMode(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(16);      // find element by id
                if (el == null)
                    return;                // exit early since the element is not available
            }

            InputComboBox combobox = el.Fields[1] as InputComboBox;
            // Unlike the suction mode list, this request passes the reset flag through.
            GetOpModeListResult res = Calculation.GetOpModeList(reset == UIResetMode.Reset);
            List<ComboBoxElement> tmplist = new List<ComboBoxElement>();
            if (res.ErrorCode == CL.ERR_NOERROR)
            {
                foreach (var item in res.Data)
                {
                    tmplist.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.type));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_OpMode", "Error in GetOpModeList()", res.ErrorText, Calculation.Input.ModulID.ToString());
            }
            // The button is re-evaluated before the combo box and InputData.OpMode are updated. It
            // reads Calculation.Input.OpMode rather than InputData, so it reflects the mode the
            // calculation holds at this point.
            EnableOpmodeActionButton();
            combobox.UpdateComboBox(tmplist.ToArray(), res.NewItemIndex);
            // The same SelectedIndex-to-Data mapping as in the suction row picks the mode that is
            // stored in both the combo box and InputData.OpMode.
            if (res.Data.Count > 0)
                combobox.Value = InputData.OpMode = res.Data[combobox.SelectedIndex].type;

            if (chain == UIChainMode.Chained)
                ChainUpdate_OpMode(chain, reset);
        }
        protected virtual void ChainUpdate_OpMode(UIChainMode chain, UIResetMode reset)
        {
        }
        private void ChangeEvent_OpMode(object sender, InputChangeEventArgs e)
        {
            // The unbox to enOpMode needs a value boxed as that enum or its underlying integer
            // type. An unchanged mode skips the whole bracket.
            if (e.fieldIndex == 1 && InputData.OpMode != (enOpMode)e.value)
            {
                BeginDataUpdate(false, false);
                try
                {
                    InputData.OpMode = (enOpMode)e.value;
                    // A new operating mode changes the info button and, chained with Normal reset,
                    // the rows that depend on it.
                    EnableOpmodeActionButton();
                    ChainUpdate_OpMode(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }
        /// <summary>
        /// Sets the enabled state of row 16's info button. With el null the row is looked up, and a
        /// missing row or a row without ActionButton1 ends the call with no change. A caller
        /// passing el must ensure that ActionButton1 is set.
        /// </summary>
        private void EnableOpmodeActionButton(InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(16);      // find element by id
                if (el == null || el.ActionButton1 == null)
                    return;                // exit early since the element is not available
            }

            // The button is cleared first, so every module and mode outside the single matching
            // pair leaves it disabled.
            el.ActionButton1.Enabled = false;

            // The button turns on only when the inherited module equals the value tested here and
            // Calculation.Input.OpMode is the booster mode value. For example, the matching module
            // with any other mode gives false.
            if ((CL.enModul)Calculation.InheritedModule == CL.enModul.CP2000)
            {
                el.ActionButton1.Enabled = Calculation.Input.OpMode == enOpMode.VELVORA_Booster;
            }
        }
        #endregion

        #region    PowerFrequence
        // combobox:    4: Power Frequence 1..n

        protected void AddInput_PowerFrequence()
        {
            // Row 17 has its label at index 0 and the frequency combo at index 1.
            InputElement inputel = new InputElement(17, InputElementType.LabelComboBox,true,new InputField[]
            {
                new InputLabel(Calculation.Options.Lang, "GLOB_NetFreq", true, true),
                new InputComboBox(Calculation.Options.Lang, InputData.PowerFrequence)
            });

            inputel.ChangeEvent += ChangeEvent_PowerFrequence;
            InputElements.Add(inputel);
            Update_PowerFrequence(UIChainMode.Unchained, UIResetMode.Reset, inputel);
        }
        protected void Update_PowerFrequence(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(17);      // find element by id
                if (el == null)
                    return;                // exit early since the element is not available
            }

            InputComboBox combobox = el.Fields[1] as InputComboBox;
            // This list request takes the reset flag, so a Reset refresh may return a different
            // NewItemIndex than a Normal one.
            GetPowerFreqListResult res = Calculation.GetPowerFreqList(reset == UIResetMode.Reset);
            List<ComboBoxElement> tmplist = new List<ComboBoxElement>();
            if (res.ErrorCode == CL.ERR_NOERROR)
            {
                foreach (var item in res.Data)
                {
                    tmplist.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.type));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_PowerFrequence", "Error in GetPowerFreqList()", res.ErrorText, Calculation.Input.ModulID.ToString());
            }

            combobox.UpdateComboBox(tmplist.ToArray(), res.NewItemIndex);
            if (res.Data.Count > 0)
            {
                // The selected type is stored first, and the switch then derives FCPowerFrequence
                // from it. For example, Hertz60UL gives 60 and Hertz50 gives 50. Any other enum
                // value matches no case and leaves FCPowerFrequence at its previous value.
                combobox.Value = InputData.PowerFrequence = res.Data[combobox.SelectedIndex].type;
                switch (InputData.PowerFrequence)
                {
                    case enPowerFrequence.Hertz50:
                    case enPowerFrequence.Hertz50UL:
                        InputData.FCPowerFrequence = 50;        // 50 powerFre with FC = 50Hz setting of FC
                        break;
                    case enPowerFrequence.Hertz60:
                    case enPowerFrequence.Hertz60UL:
                        InputData.FCPowerFrequence = 60;        // 60 powerFre with FC = 60Hz
                        break;
                }
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_PowerFrequence(chain, reset);
        }
        protected virtual void ChainUpdate_PowerFrequence(UIChainMode chain, UIResetMode reset)
        {
        }
        private void ChangeEvent_PowerFrequence(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1 && InputData.PowerFrequence != (enPowerFrequence)e.value)
            {
                BeginDataUpdate(false, false);
                try
                {
                    InputData.PowerFrequence = (enPowerFrequence)e.value;
                    // This is the same mapping as in Update_PowerFrequence, so a user selection
                    // sets FCPowerFrequence before dependents are refreshed. The two switches must
                    // stay in step.
                    switch (InputData.PowerFrequence)
                    {
                        case enPowerFrequence.Hertz50:
                        case enPowerFrequence.Hertz50UL:
                            InputData.FCPowerFrequence = 50;        // 50 powerFre with FC = 50Hz setting of FC
                            break;
                        case enPowerFrequence.Hertz60:
                        case enPowerFrequence.Hertz60UL:
                            InputData.FCPowerFrequence = 60;        // 60 powerFre with FC = 60Hz
                            break;
                    }
                    ChainUpdate_PowerFrequence(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }
        #endregion

        #region    MotorVoltage

        protected void AddInput_MotorVoltage()
        {
            // Row 18 has its label at index 0 and the motor combo at index 1. The combo is seeded
            // from InputData.MotorVoltage, but its items carry whole motor records.
            InputElement inputel = new InputElement(18, InputElementType.LabelComboBox,true, new InputField[]
            {
                new InputLabel(Calculation.Options.Lang, "GLOB_NetVolt", true, true),
                new InputComboBox(Calculation.Options.Lang, InputData.MotorVoltage)
            });
            inputel.ChangeEvent += ChangeEvent_MotorVoltage;
            InputElements.Add(inputel);
            Update_MotorVoltage(UIChainMode.Unchained, UIResetMode.Reset, inputel);
        }
        protected void Update_MotorVoltage(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(18);      // find element by id
                if (el == null)
                    return;                // exit early since the element is not available
            }

            InputComboBox combobox = el.Fields[1] as InputComboBox;
            // The list request takes no reset flag, so the reset mode has no effect on the motor
            // list itself.
            GetMotorListResult res = Calculation.GetMotorList();
            List<ComboBoxElement> tmplist = new List<ComboBoxElement>();
            if (res.ErrorCode == CL.ERR_NOERROR)
            {
                foreach (var item in res.Data)
                {
                    // Each item's value is the full motdata record rather than a type value. The
                    // change handler therefore unboxes the selection as GetMotorListResult.motdata
                    // and compares voltage, motor id and design.
                    tmplist.Add(new ComboBoxElement(Calculation.Options, item.text, false, item));
                }
            }
            else
            {
                // No item has been added when this branch runs, so clearing leaves the combo box
                // with no entries.
                tmplist.Clear();
                // Besides logging, this row stores the error code and text in InputData, which the
                // other list rows here do not do.
                InputData.InputErrorCode = res.ErrorCode;
                InputData.InputErrorText = res.ErrorText;
                GlobalOptions.WriteLog("Update_MotorVoltage", "Error in GetMotorList()", res.ErrorText, Calculation.Input.ModulID.ToString());
            }

            combobox.UpdateComboBox(tmplist.ToArray(), res.NewItemIndex);
            if (res.Data.Count > 0)
            {
                // The selected record fills three InputData fields. The combo box Value is not
                // reassigned, because the selection itself already holds the record.
                InputData.MotorVoltage = res.Data[combobox.SelectedIndex].voltage;
                InputData.MotorID = res.Data[combobox.SelectedIndex].motorid;
                InputData.MotorDesign = res.Data[combobox.SelectedIndex].design;
                // FCVoltage follows the motor voltage for any FCType other than WithoutFC, and is
                // 0 otherwise. For example, a 400 record with a converter type gives 400, and
                // without one it gives 0. FCType is read at this moment, so a later FCType change
                // is not reflected until this runs again.
                if (InputData.FCType != enFCType.WithoutFC)
                    InputData.FCVoltage = InputData.MotorVoltage;
                else
                    InputData.FCVoltage = 0;
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_MotorVoltage(chain, reset);
        }
        protected virtual void ChainUpdate_MotorVoltage(UIChainMode chain, UIResetMode reset)
        {
        }
        private void ChangeEvent_MotorVoltage(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                GetMotorListResult.motdata value = (GetMotorListResult.motdata)e.value;
                // A difference in any one of the three fields counts as a change. Selecting a
                // record that matches in all three is ignored.
                if (InputData.MotorVoltage != value.voltage || InputData.MotorID != value.motorid || InputData.MotorDesign != value.design)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.MotorVoltage = value.voltage;
                        InputData.MotorID = value.motorid;
                        InputData.MotorDesign = value.design;
                        // This uses the same FCVoltage rule as Update_MotorVoltage. The handler
                        // stores the record inside the bracket and does not call
                        // ChainUpdate_MotorVoltage.
                        if (InputData.FCType != enFCType.WithoutFC)
                            InputData.FCVoltage = InputData.MotorVoltage;
                        else
                            InputData.FCVoltage = 0;
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region    Motor Frequence
        // fields:  Slider (valid for speed control models only)

        protected void AddInput_Motorfrequence()
        {
            // Row 19 has a caption label, a frequency text label and a slider number. The slider
            // starts with minimum and maximum both equal to the stored frequency, and Update
            // replaces these bounds through SetLimits when the row is visible.
            InputElement inputel = new InputElement(19, InputElementType.LabelLabelSlider,true,new InputField[]
            {
                new InputLabel(Calculation.Options.Lang, "FLH_ComprFreq", true, true),
                new InputLabel(Calculation.Options.Lang, InputData.FCMotorFrequence.ToString()),        // Motor Frequence as string
                new InputNumber(Calculation.Options.Lang, InputData.FCMotorFrequence, true, InputData.FCMotorFrequence, InputData.FCMotorFrequence)
            });
            inputel.ChangeEvent += ChangeEvent_MotorFrequence;
            InputElements.Add(inputel);
            Update_MotorFrequence(UIChainMode.Unchained, UIResetMode.Reset, inputel);
        }
        protected void Update_MotorFrequence(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(19);      // find element by id
                if (el == null)
                    return;                // exit early since the element is not available
            }

            // The row is shown only for the four series listed. For any other series it is hidden,
            // and neither the slider nor FCMotorFrequence is touched.
            if (InputData.Series == enSeries.V_Ammonia || InputData.Series == enSeries.PolarBearReSerie || InputData.Series == enSeries.BoosterSerie || InputData.Series == enSeries.CuPlus_II)
            {
                el.IsVisible = true;

                // The slider result is applied without checking its error code. Limits, unit, text
                // and value are written exactly as returned.
                EditResult er = Calculation.GetFreqSlider();
                InputNumber num = el.Fields[2] as InputNumber;
                num.SetLimits(er.Min, er.Max);
                num.Unit = er.Unit;
                el.SetField(1, er.Text);                // Frequency string '50Hz'
                el.SetField(2, er.Value);
                // Truncation toward zero keeps the integer part: a slider value of 52.8 stores 52,
                // and -0.5 would store 0.
                InputData.FCMotorFrequence = (int)Math.Truncate(er.Value);
                // Both labels stay enabled, and only the slider follows er.Enabled.
                el.EnableFields(true, true, er.Enabled);
            }
            else
                el.IsVisible = false;

            if (chain == UIChainMode.Chained)
                ChainUpdate_MotorFrequence(chain, reset);
        }
        protected virtual void ChainUpdate_MotorFrequence(UIChainMode chain, UIResetMode reset)
        {
        }
        private void ChangeEvent_MotorFrequence(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 2)
            {
                // e.value must be a boxed double. Truncating before the comparison means that
                // moving the slider from 50.2 to 50.9 counts as no change when 50 is stored.
                int newValue = (int)Math.Truncate((double)e.value);
                if (InputData.FCMotorFrequence != newValue)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.FCMotorFrequence = newValue;
                        // This handler calls the row's own Update, Chained with Normal. The slider
                        // and its text are re-read from GetFreqSlider after the new frequency is
                        // stored, and ChainUpdate_MotorFrequence then runs from inside Update. A
                        // non-element sender gives null, which makes Update look the row up by id.
                        Update_MotorFrequence(UIChainMode.Chained, UIResetMode.Normal, sender as InputElement);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region    Sliding Power Control
        // Stepless Capacity Control
        // slider
        protected void AddInput_SlidingPowerControl()
        {
            // Row 58 uses the same label, label and slider layout. Its caption key depends on
            // whether the module id equals one specific module value, and the slider starts with a
            // 0 to 100 range.
            InputElement inputel = new InputElement(58, InputElementType.LabelLabelSlider,true,new InputField[]
           {
                new InputLabel(Calculation.Options.Lang, (int)InputData.ModulID == (int)CL.enModul.CP9000 ?  "GLOB_LeistReglOS" : "GLOB_LeistRegl", true, true),
                new InputLabel(Calculation.Options.Lang, InputData.CapReg.ToString()),
                new InputNumber(Calculation.Options.Lang, InputData.CapReg, true, 0, 100)
            });
            inputel.ChangeEvent += ChangeEvent_SlidingPowerControl;
            InputElements.Add(inputel);
            Update_SlidingPowerControl(UIChainMode.Unchained, UIResetMode.Reset, inputel);
        }
        protected void Update_SlidingPowerControl(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(58);      // find element by id
                if (el == null)
                    return;                // exit early since the element is not available
            }

            // The row is made visible on every refresh, unlike the motor frequency row, which is
            // shown only for certain series.
            el.IsVisible = true;

            EditResult er = Calculation.GetCRSteplessSlider();
            InputNumber num = el.Fields[2] as InputNumber;
            num.SetLimits(er.Min, er.Max);
            num.Unit = er.Unit;
            el.SetField(1, er.Text);
            el.SetField(2, er.Value);
            // The slider value is truncated before it is stored as a float, so 73.9 becomes 73.
            InputData.CapReg = (float)Math.Truncate(er.Value);
            el.EnableFields(true, true, er.Enabled);

            if (chain == UIChainMode.Chained)
                ChainUpdate_SlidingPowerControl(chain, reset);
        }
        protected virtual void ChainUpdate_SlidingPowerControl(UIChainMode chain, UIResetMode reset)
        {
        }
        private void ChangeEvent_SlidingPowerControl(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 2)
            {
                // The truncated int is compared with the float CapReg, so 73.6 against a stored 73
                // counts as unchanged.
                int newValue = (int)Math.Truncate((double)e.value);
                if (InputData.CapReg != newValue)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.CapReg = newValue;
                        // As in the frequency handler, the row refreshes itself Chained with
                        // Normal, which re-reads the slider and then runs the hook.
                        Update_SlidingPowerControl(UIChainMode.Chained, UIResetMode.Normal, sender as InputElement);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region  Economizer
        // checkbox:    6: with economizer
        protected void AddInput_Economizer()
        {
            // Row 23 has only a checkbox, and the two null entries fill the remaining field slots.
            // The info button is assigned after construction and starts enabled.
            InputElement inputel = new InputElement(23, InputElementType.CheckBoxNone,true, new InputField[]
            {
                new InputCheckButton(Calculation.Options.Lang, "HSOS_mitECO", true,false,true),
                null,
                null
            });
            inputel.ActionButton1 = new InputButton(Calculation.Options.Lang, "Show Info", false)
            {
                ButtonAction = UILogicButtonAction.EconomizerInfo,
                ButtonType = UILogicButtonType.InfoButton,
                Enabled = true
            };
            inputel.ChangeEvent += ChangeEvent_Economizer;
            InputElements.Add(inputel);
            Update_Economizer(UIChainMode.Unchained, UIResetMode.Reset, inputel);
        }
        protected void Update_Economizer(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(23);      // find element by id
                if (el == null)
                    return;                // exit early since the element is not available
            }

            // Both the tick state and whether the box can be used come from GetEconomizerCheck.
            // Only the first enable flag varies, and the two null slots get true.
            CheckResult check = Calculation.GetEconomizerCheck(reset == UIResetMode.Reset);
            el.EnableFields(check.Enabled, true,true);
            el.SetField(0, check.Value);

            if (chain == UIChainMode.Chained)
                ChainUpdate_Economizer(chain, reset);
        }
        protected virtual void ChainUpdate_Economizer(UIChainMode chain, UIResetMode reset)
        {
        }
        private void ChangeEvent_Economizer(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)
            {
                // The checkbox has no InputData flag of its own. Ticking selects enOpMode.HSCS_ECO
                // and clearing selects enOpMode.HSCS_Standard, and both are written to
                // InputData.OpMode, the same field the operating mode row stores.
                enOpMode newEconomizer = ((bool)e.value) ? enOpMode.HSCS_ECO : enOpMode.HSCS_Standard;
                if (InputData.OpMode != newEconomizer)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.OpMode = newEconomizer;
                        ChainUpdate_Economizer(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region    Additional Cooling

        protected void AddInput_AdditionalCooling()
        {
            // Row 25 has its label at index 0 and the cooling combo at index 1.
            InputElement inputel = new InputElement(25,InputElementType.LabelComboBox, true, new InputField[]
            {
                new InputLabel(Calculation.Options.Lang, "HSOS_ZKLeist", true, true),
                new InputComboBox(Calculation.Options.Lang, InputData.CoolingMethod)
            });
            inputel.ChangeEvent += ChangeEvent_AdditionalCooling;
            InputElements.Add(inputel);
            Update_AdditionalCooling(UIChainMode.Unchained, UIResetMode.Reset, inputel);
        }
        protected void Update_AdditionalCooling(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(25);      // find element by id
                if (el == null)
                    return;                // exit early since the element is not available
            }

            InputComboBox combobox = el.Fields[1] as InputComboBox;
            // The list request takes no reset flag, like the motor list.
            GetCoolingMethodListResult res = Calculation.GetCoolingMethodList();
            List<ComboBoxElement> tmplist = new List<ComboBoxElement>();
            if (res.ErrorCode == CL.ERR_NOERROR)
            {
                foreach (var item in res.Data)
                {
                    tmplist.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.type));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_CoolingMethod", "Error in GetCoolingMethodList()", res.ErrorText, Calculation.Input.ModulID.ToString());
            }

            combobox.UpdateComboBox(tmplist.ToArray(), res.NewItemIndex);
            // The same index mapping stores the selected cooling type in the combo box and in
            // InputData.CoolingMethod.
            if (res.Data.Count > 0)
                combobox.Value = InputData.CoolingMethod = res.Data[combobox.SelectedIndex].type;

            if (chain == UIChainMode.Chained)
                ChainUpdate_AdditionalCooling(chain, reset);
        }
        protected virtual void ChainUpdate_AdditionalCooling(UIChainMode chain, UIResetMode reset)
        {
        }
        private void ChangeEvent_AdditionalCooling(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1 && InputData.CoolingMethod != (enAdditionalCooling)e.value)
            {
                BeginDataUpdate(false, false);
                try
                {
                    InputData.CoolingMethod = (enAdditionalCooling)e.value;
                    // This handler chains with Reset instead of Normal, so dependent rows get the
                    // reset flag after a cooling method change.
                    ChainUpdate_AdditionalCooling(UIChainMode.Chained, UIResetMode.Reset);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }
        #endregion

        #region    SubcMethod

        protected void AddInput_SubcMethod()
        {
            InputElement inputel = new InputElement(35,InputElementType.LabelComboBox, true, new InputField[]
            {
                new InputLabel(Calculation.Options.Lang, "PAR_SubcMethod", true, true),
                new InputComboBox(Calculation.Options.Lang, InputData.SubcMethod)
            });
            // The info button is created only for one module value and reuses the economizer info
            // action. For other modules ActionButton1 is not set.
            if ((CL.enModul)Calculation.InheritedModule == CL.enModul.CP5000Compact)
            {
                inputel.ActionButton1 = new InputButton(Calculation.Options.Lang, "Show Info", false)
                {
                    ButtonAction = UILogicButtonAction.EconomizerInfo,
                    ButtonType = UILogicButtonType.InfoButton,
                    Enabled = true
                };
            }
            inputel.ChangeEvent += ChangeEvent_SubcMethod;
            InputElements.Add(inputel);
            Update_SubcMethod(UIChainMode.Unchained, UIResetMode.Reset, inputel);
        }
        protected void Update_SubcMethod(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(35);      // find element by id
                if (el == null)
                    return;                // exit early since the element is not available
            }

            InputComboBox combobox = el.Fields[1] as InputComboBox;
            // The subcooling list takes the reset flag, like the operating mode list.
            GetSubcMethodListResult res = Calculation.GetSubcMethodList(reset == UIResetMode.Reset);
            List<ComboBoxElement> tmplist = new List<ComboBoxElement>();
            if (res.ErrorCode == CL.ERR_NOERROR)
            {
                foreach (var item in res.Data)
                {
                    tmplist.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.type));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_SubcMethod", "Error in GetSubcMethodList()", res.ErrorText, Calculation.Input.ModulID.ToString());
            }

            combobox.UpdateComboBox(tmplist.ToArray(), res.NewItemIndex);
            // The same index mapping stores the selected method in the combo box and in
            // InputData.SubcMethod.
            if (res.Data.Count > 0)
                combobox.Value = InputData.SubcMethod = res.Data[combobox.SelectedIndex].type;

            if (chain == UIChainMode.Chained)
                ChainUpdate_SubcMethod(chain, reset);
        }
        protected virtual void ChainUpdate_SubcMethod(UIChainMode chain, UIResetMode reset)
        {
        }
        private void ChangeEvent_SubcMethod(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1 && InputData.SubcMethod != (enSubcMethod)e.value)
            {
                BeginDataUpdate(false, false);
                try
                {
                    InputData.SubcMethod = (enSubcMethod)e.value;
                    // This also chains with Reset, so changing the method passes the reset flag on
                    // to dependent rows.
                    ChainUpdate_SubcMethod(UIChainMode.Chained, UIResetMode.Reset);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        #endregion

        #region  TempMaxDischarge

        protected void AddInput_TempMaxDischarge()
        {
            // Row 26 starts with a value of 0, an unbounded range and an empty unit label. All
            // three are replaced by the first Update when the edit returns no error.
            InputElement inputel = new InputElement(26,InputElementType.LabelEditLabel, true, new InputField[]
            {
                new InputLabel(Calculation.Options.Lang, "GLOBAL_THM", true, true),
                new InputNumber(Calculation.Options.Lang, 0, true, double.NegativeInfinity, double.PositiveInfinity),
                new InputLabel(Calculation.Options.Lang, "")
            })
            {
                // The button is built with an extra false argument and no Enabled initializer, so
                // its enabled state is whatever that constructor sets.
                ActionButton1 = new InputButton(Calculation.Options.Lang, "Show Info", false, false)
                {
                    ButtonAction = UILogicButtonAction.MaxDischargeInfo,
                    ButtonType = UILogicButtonType.InfoButton
                }
            };
            inputel.ChangeEvent += ChangeEvent_TempMaxDischarge;
            InputElements.Add(inputel);
            Update_TempMaxDischarge(UIChainMode.Unchained, UIResetMode.Reset, inputel);
        }
        protected void Update_TempMaxDischarge(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(26);      // find element by id
                if (el == null)
                    return;                // exit early since the element is not available
            }

            EditResult er = Calculation.GetMaxDischargeGasTempEdit(reset == UIResetMode.Reset);
            if (er.ErrorCode == CL.ERR_NOERROR)                                             // check value for validity
            {
                InputNumber num = el.Fields[1] as InputNumber;
                num.Minimum = er.Min;
                num.Maximum = er.Max;
                num.AutoText = er.Text;
                el.SetField(1, er.Value);
                el.SetField(2, er.Unit);
                // Four enable flags: only the number field follows er.Enabled, and the other three
                // stay true.
                el.EnableFields(true, er.Enabled, true, true);

                InputData.TempMaxDischrg = er.Value;
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_TempMaxDischarge(chain, reset);
        }
        protected virtual void ChainUpdate_TempMaxDischarge(UIChainMode chain, UIResetMode reset)
        {
        }
        private void ChangeEvent_TempMaxDischarge(object sender, InputChangeEventArgs e)
        {
            // Only field 1 edits that differ from InputData.TempMaxDischrg are stored. Dependents
            // are refreshed with Normal.
            if (e.fieldIndex == 1 && InputData.TempMaxDischrg != (double)e.value)
            {
                BeginDataUpdate(false, false);
                try
                {
                    InputData.TempMaxDischrg = (double)e.value;
                    ChainUpdate_TempMaxDischarge(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }
        #endregion

        #region    Expanded Limits
        // checkbox:    7: Expanded Limits
        protected void AddInput_ExpandedLimits()
        {
            // Row 27 has only a checkbox, like the economizer row, with two null slots. It
            // subscribes ChangeEvent_ExpandedLimits.
            InputElement inputel = new InputElement(27,InputElementType.CheckBoxNone, true, new InputField[]
            {
                new InputCheckButton(Calculation.Options.Lang, "FHHK_ErwBer", true,false,true),
                null,
                null
            });
            inputel.ChangeEvent += ChangeEvent_ExpandedLimits;
            InputElements.Add(inputel);
            Update_ExpandedLimits(UIChainMode.Unchained, UIResetMode.Reset, inputel);
        }
        protected void Update_ExpandedLimits(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement(27);      // find element by id
                if (el == null)
                    return;                // exit early since the element is not available
            }

            // The tick state and enabled state both come from GetExpandedLimitsCheck. Nothing is
            // copied into InputData here.
            CheckResult check = Calculation.GetExpandedLimitsCheck(reset == UIResetMode.Reset);
            el.EnableFields(check.Enabled, true, true);
            el.SetField(0, check.Value);

            if (chain == UIChainMode.Chained)
                ChainUpdate_ExpandedLimits(chain, reset);
        }
        /// <summary>
        /// This is an empty hook like the others. It receives the modes of a Chained
        /// Update_ExpandedLimits call.
        /// </summary>
        protected virtual void ChainUpdate_ExpandedLimits(UIChainMode chain, UIResetMode reset)
        {
        }

        #endregion
    }
}
