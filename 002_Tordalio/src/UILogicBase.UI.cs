/*
 * Builds and refreshes the form rows for capacity regulation, motor and compressor speed, drive
 * type, and the compressor rows of each circle. Each AddInput method creates an InputElement,
 * registers its change handler, adds it to InputElements and fills it at once through the matching
 * Update method. An Update method asks Calculation for a list or an edit range, refills the fields
 * and writes the chosen value back into InputData. When called chained, it then calls a virtual
 * ChainUpdate hook that is empty here. Change handlers act on one field index, usually skip values
 * equal to what InputData already holds, and wrap the write and the chain call in
 * BeginDataUpdate/EndDataUpdate with the end in a finally block. Compressor rows get ids made of a
 * base constant plus circleNo*100 plus the row index, which the handlers split again with % 10000
 * / 100 and % 100.
 */
using InputId = Tordalio.UILogicBase.InputID; // the element ids of UILogicBase
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using GalreVel;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;

namespace Tordalio
{
    public partial class UILogicBase : IDisposable
    {
        /// <summary>
        /// Only field 0 carries the flag. An event that repeats the stored value is ignored, so it
        /// does not trigger a refresh. A real change restarts the chain at ChainUpdate_First, so
        /// every dependent input is recomputed, not only this row.
        /// </summary>
        private void ChangeEvent_ExpandedLimits(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0 && InputData.Flags_ExpLimits != (bool)e.value)
            {
                // EndDataUpdate sits in the finally block, so the update bracket is closed even
                // when the flag write or the chain throws.
                BeginDataUpdate(false, false);
                try
                {
                    InputData.Flags_ExpLimits = (bool)e.value;
                    ChainUpdate_First(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        /// <summary>
        /// The label key depends on whether InputData.ModulID equals 1700. The combo starts with
        /// the stored CapReg value until Update_CapacityRegulation refills it.
        /// </summary>
        protected void AddInput_CapacityRegulation()
        {
            InputElement editor = new InputElement((int)InputId.CapaRegulation, InputElementType.LabelComboBox, true, new InputField[2] {
                      new InputLabel(Calculation.Options.Lang,((int)InputData.ModulID == 1700 ? "GLOB_LeistReglOS" : "GLOB_LeistRegl"),true)
                    , new InputComboBox(Calculation.Options.Lang, InputData.CapReg,true)
              });
            editor.ChangeEvent += ChangeEvent_CapacityRegulation; ;

            InputElements.Add(editor);

            // Unchained, so building the row fires no ChainUpdate hook. The reset mode given here
            // only reaches the hook, because the list request below does not take it.
            Update_CapacityRegulation(UIChainMode.Unchained, UIResetMode.Reset, editor);
        }
        /// <summary>
        /// When el is null the row is looked up by id, and a form without this row returns quietly.
        /// Unlike the rpm rows, there is no visibility check and the list request ignores the reset
        /// mode.
        /// </summary>
        protected void Update_CapacityRegulation(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputId.CapaRegulation);
                if (el == null) return;
            }

            InputComboBox cb = el.Fields[1] as InputComboBox;

            GetCapacityRegulationListResult res = Calculation.GetCapacityRegulationList();

            List<ComboBoxElement> cbitems = new List<ComboBoxElement>();
            // On an error the combo is still refilled, with an empty list, and the error text is
            // logged with the module id.
            if (res.ErrorCode == 0)
            {
                foreach (GetCapacityRegulationListResult.capregdata item in res.Data)
                {
                    cbitems.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.value));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_CapacityRegulation", "Error in GetCapacityRegulationList()", res.ErrorText, Calculation.Input.ModulID.ToString());
            }
            cb.UpdateComboBox(cbitems.ToArray(), res.NewItemIndex);
            // The value is read back through cb.SelectedIndex, which the combo set from
            // res.NewItemIndex, so both the combo value and InputData.CapReg follow the item the
            // combo actually selected. When the list is empty, InputData keeps its old value.
            if (res.Data.Count > 0) cb.Value = (InputData.CapReg = res.Data[cb.SelectedIndex].value);

            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_CapacityRegulation(chain, reset);
            }
        }
        protected virtual void ChainUpdate_CapacityRegulation(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Field 1 is the combo, and its value arrives as a float. Unlike most handlers here, the
        /// chain is called with Reset, so the hooks are asked to reset their own lists.
        /// </summary>
        private void ChangeEvent_CapacityRegulation(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1 && InputData.CapReg != (float)e.value)
            {
                BeginDataUpdate(false, false);
                try
                {
                    InputData.CapReg = (float)e.value;
                    ChainUpdate_CapacityRegulation(UIChainMode.Chained, UIResetMode.Reset);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        //Motor-Drehzahl (Radio-Box + Combo-Box)
        protected void AddInput_MotorRPM()
        {
            // The radio is checked when DriveIndiv is false. The radio built in AddInput_ComprRPM2
            // is checked when DriveIndiv is true, so the two rows act as one choice over that
            // flag.
            InputElement editor = new InputElement((int)InputId.MotorRPM, InputElementType.RadioComboBox, true, new InputField[2] {
                      new InputRadioButton(Calculation.Options.Lang, "FOHK_MDreh", true, !InputData.DriveIndiv)
                    , new InputComboBox(Calculation.Options.Lang, InputData.MotorRPM,true)
            });
            editor.ChangeEvent += ChangeEvent_MotorRPM;

            InputElements.Add(editor);

            Update_MotorRPM(UIChainMode.Unchained, UIResetMode.Reset, editor);
        }
        protected void Update_MotorRPM(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputId.MotorRPM);
                if (el == null) return;
            }
            // A hidden row skips the radio sync and the list request, but the chain hook below
            // still runs.
            if (el.IsVisible)
            {
                bool b = !InputData.DriveIndiv;
                el.SetField(0, b);

                InputComboBox cb = el.Fields[1] as InputComboBox;

                // Here the reset mode reaches the calculation, so Reset can make GetMotorRpmList
                // choose a fresh NewItemIndex.
                GetMotorRpmListResult res = Calculation.GetMotorRpmList(reset == UIResetMode.Reset);

                List<ComboBoxElement> cbitems = new List<ComboBoxElement>();
                if (res.ErrorCode == 0)
                {
                    foreach (GetMotorRpmListResult.rpmdata item in res.Data)
                    {
                        cbitems.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.rpm));
                    }
                }
                else
                {
                    GlobalOptions.WriteLog("Update_RPM", "Error in GetMotorRpmList()", res.ErrorText, Calculation.Input.ModulID.ToString());
                }
                cb.UpdateComboBox(cbitems.ToArray(), res.NewItemIndex);
                if (res.Data.Count > 0) cb.Value = (InputData.MotorRPM = res.Data[cb.SelectedIndex].rpm);

                // The radio stays usable, while the rpm combo is enabled only when individual
                // drive is off.
                el.EnableFields(new bool[3] { true, b, b });
            }

            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_MotorRPM(chain, reset);
            }
        }
        protected virtual void ChainUpdate_MotorRPM(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// For field 0, only a newly checked radio matters, and only while DriveIndiv is still
        /// true. Unchecking is ignored because ChangeEvent_ComprRPM2 sets the flag from the other
        /// radio. A mode switch restarts the whole chain, while a new rpm in field 1 only runs
        /// ChainUpdate_MotorRPM.
        /// </summary>
        private void ChangeEvent_MotorRPM(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)
            {
                if (((bool)e.value) && InputData.DriveIndiv)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.DriveIndiv = false;
                        ChainUpdate_First(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)
            {
                if (InputData.MotorRPM != (float)e.value)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.MotorRPM = (float)e.value;
                        ChainUpdate_MotorRPM(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        //Antriebsvariante (Combo-Box)
        protected void AddInput_DriveType()
        {
            // The first field is null, so this LabelComboBox row has a combo but no label.
            InputElement editor = new InputElement((int)InputId.DriveType, InputElementType.LabelComboBox, true, new InputField[2] {null
                                          , new InputComboBox(Calculation.Options.Lang, InputData.DriveType,true)
                });
            editor.ChangeEvent += ChangeEvent_DriveType;

            InputElements.Add(editor);

            Update_DriveType(UIChainMode.Unchained, UIResetMode.Reset, editor);
        }
        /// <summary>
        /// The enable state is applied even to a hidden row. The list is fetched only when
        /// individual drive is off and the row is visible. For example, with DriveIndiv true the
        /// combo is greyed out and InputData.DriveType and DriveDiameter stay as they are.
        /// </summary>
        protected void Update_DriveType(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputId.DriveType);
                if (el == null) return;
            }
            bool b = !InputData.DriveIndiv;
            el.EnableFields(new bool[3] { true, b, b });

            if (b && el.IsVisible)
            {
                InputComboBox cb = el.Fields[1] as InputComboBox;

                GetDriveTypeListResult res = Calculation.GetDriveTypeList(reset == UIResetMode.Reset);

                List<ComboBoxElement> cbitems = new List<ComboBoxElement>();

                if (res.ErrorCode == 0)
                {
                    foreach (GetDriveTypeListResult.drivedata item in res.Data)
                    {
                        // The item value is the whole drivedata record, so the change handler gets
                        // both type and diameter in one value.
                        cbitems.Add(new ComboBoxElement(Calculation.Options, item.text, false, item));
                    }
                }
                else
                {
                    GlobalOptions.WriteLog("Update_RPM", "Error in GetDriveTypeList()", res.ErrorText, Calculation.Input.ModulID.ToString());
                }
                cb.UpdateComboBox(cbitems.ToArray(), res.NewItemIndex);
                if (res.Data.Count > 0)
                {
                    // Type and diameter always come from the same list item, so they cannot drift
                    // apart.
                    InputData.DriveType = res.Data[cb.SelectedIndex].type;
                    InputData.DriveDiameter = res.Data[cb.SelectedIndex].diameter;
                }
            }

            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_DriveType(chain, reset);
            }
        }
        protected virtual void ChainUpdate_DriveType(UIChainMode chain, UIResetMode reset)
        {
        }

        private void ChangeEvent_DriveType(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                GetDriveTypeListResult.drivedata dt = (GetDriveTypeListResult.drivedata)e.value;
                // A change in either type or diameter counts as a new selection. Picking an entry
                // that differs only in diameter still updates InputData.
                if (InputData.DriveType != dt.type || InputData.DriveDiameter != dt.diameter)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.DriveType = dt.type;
                        InputData.DriveDiameter = dt.diameter;
                        ChainUpdate_DriveType(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        //Kompressor-Drehzahl (Combo-Box)
        protected void AddInput_ComprRPM()
        {
            // The combo starts with the stored ComprRPM until Update_ComprRPM loads the list.
            InputElement editor = new InputElement((int)InputId.ComprRPM, InputElementType.LabelComboBox, true, new InputField[2] {
                                      new InputLabel(Calculation.Options.Lang, "FOHF_VDreh", true)
                                    , new InputComboBox(Calculation.Options.Lang, InputData.ComprRPM,true)
            });
            editor.ChangeEvent += ChangeEvent_ComprRPM;

            InputElements.Add(editor);

            Update_ComprRPM(UIChainMode.Unchained, UIResetMode.Reset, editor);
        }
        protected void Update_ComprRPM(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputId.ComprRPM);
                if (el == null) return;
            }
            // && binds tighter than ||, so this reads as (visible and not Rpmtrigger_std) or
            // Rpmtrigger_par. With Rpmtrigger_par set, the list is refreshed even for a hidden
            // row.
            if (el.IsVisible && !calc.Input.Rpmtrigger_std || calc.Input.Rpmtrigger_par)
            {
                InputComboBox cb = el.Fields[1] as InputComboBox;

                GetComprRpmListResult res = Calculation.GetComprRpmList(reset == UIResetMode.Reset);

                List<ComboBoxElement> cbitems = new List<ComboBoxElement>();

                if (res.ErrorCode == 0)
                {
                    foreach (GetComprRpmListResult.rpmdata item in res.Data)
                    {
                        cbitems.Add(new ComboBoxElement(Calculation.Options, item.text, false, item.rpm));
                    }
                }
                else
                {
                    GlobalOptions.WriteLog("Update_RPM", "Error in GetComprRpmList()", res.ErrorText, Calculation.Input.ModulID.ToString());
                }
                cb.UpdateComboBox(cbitems.ToArray(), res.NewItemIndex);
                // Assigns the same rpm to InputData.ComprRPM and to the combo, taken from the item
                // at the index the combo settled on.
                if (res.Data.Count > 0) cb.Value = (InputData.ComprRPM = res.Data[cb.SelectedIndex].rpm);
            }

            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_ComprRPM(chain, reset);
            }
        }
        protected virtual void ChainUpdate_ComprRPM(UIChainMode chain, UIResetMode reset)
        {
        }

        private void ChangeEvent_ComprRPM(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                // The combo item value was stored as the list rpm, so it is unboxed as a double
                // here and compared exactly with the stored value.
                double d = (double)e.value;
                if (InputData.ComprRPM != d)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.ComprRPM = d;
                        ChainUpdate_ComprRPM(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        //Kompressordrehzahl/Radio-Box2
        protected void AddInput_ComprRPM2(bool useRadioButton)
        {
            InputElement editor;
            // With a radio, the number field is enabled only in individual drive mode and has no
            // upper bound. Without one, it is always enabled with a starting range of 0 to 10000.
            // In both cases Update_ComprRPM2 then replaces the limits with the ones from
            // GetComprRpmEdit.
            if (useRadioButton)
            {
                editor = new InputElement((int)InputId.ComprRPM2, InputElementType.RadioEditLabel, true, new InputField[3] {
                                  new InputRadioButton(Calculation.Options.Lang, "FOHF_VDreh", true, InputData.DriveIndiv)
                                , new InputNumber(Calculation.Options.Lang, InputData.ComprRPM, InputData.DriveIndiv, 0.0, double.PositiveInfinity)
                                , new InputLabel(Calculation.Options.Lang, " /min", false, true)
                });
            }
            else
            {
                editor = new InputElement((int)InputId.ComprRPM2, InputElementType.LabelEditLabel, true, new InputField[3] {
                                  new InputLabel(Calculation.Options.Lang, "FOHF_VDreh", true)
                                , new InputNumber(Calculation.Options.Lang, InputData.ComprRPM, true, 0.0, 10000.0)
                                , new InputLabel(Calculation.Options.Lang, " /min", false, true)
                });
            }
            editor.ChangeEvent += ChangeEvent_ComprRPM2;

            InputElements.Add(editor);

            Update_ComprRPM2(UIChainMode.Unchained, UIResetMode.Reset, editor);
        }
        protected void Update_ComprRPM2(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            if (el == null)
            {
                el = FindElement((int)InputId.ComprRPM2);
                if (el == null) return;
            }
            // This mirrors the test in Update_ComprRPM: (visible and not Rpmtrigger_par) or
            // Rpmtrigger_std. Rpmtrigger_std forces this number row to refresh, and Rpmtrigger_par
            // forces the list row.
            if (el.IsVisible && !calc.Input.Rpmtrigger_par || calc.Input.Rpmtrigger_std)
            {
                // Only the radio variant has a bool in field 0 to sync with DriveIndiv. The label
                // variant has text there.
                if (el.Fields[0] is InputRadioButton)
                {
                    bool b = InputData.DriveIndiv;
                    el.SetField(0, b);
                }

                EditResult res = Calculation.GetComprRpmEdit(reset == UIResetMode.Reset);
                // On an error the row is left unchanged and nothing is logged, unlike the
                // list-based updates above.
                if (res.ErrorCode == 0)
                {
                    InputNumber num = el.Fields[1] as InputNumber;
                    num.Minimum = res.Min;
                    num.Maximum = res.Max;
                    num.AutoText = res.Text;
                    // Field 1 gets the calculated value and field 2 the unit text. Limits and
                    // AutoText are set on the field object first, so the new value is taken
                    // against the new range.
                    el.SetField(1, res.Value);
                    el.SetField(2, res.Unit);
                    // The number field is enabled from res.Enabled, which replaces the
                    // DriveIndiv-based state set at construction.
                    el.EnableFields(new bool[3] { true, res.Enabled, true });

                    // InputData follows the calculated value, so each refresh can replace an rpm
                    // the user typed earlier.
                    InputData.ComprRPM = res.Value;
                }
            }

            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_ComprRPM2(chain, reset);
            }
        }
        protected virtual void ChainUpdate_ComprRPM2(UIChainMode chain, UIResetMode reset) { }

        /// <summary>
        /// Selecting the field 0 radio switches to individual drive and restarts the whole chain,
        /// the reverse of ChangeEvent_MotorRPM. A typed rpm in field 1 is stored only while
        /// DriveIndiv is true and calls no chain hook. In the label variant, an edit made while
        /// DriveIndiv is false is therefore dropped.
        /// </summary>
        private void ChangeEvent_ComprRPM2(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)
            {
                if (((bool)e.value) && !InputData.DriveIndiv)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.DriveIndiv = true;
                        ChainUpdate_First(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)
            {
                if (InputData.DriveIndiv)
                {
                    if (InputData.ComprRPM != (double)e.value)
                    {
                        BeginDataUpdate(false, false);
                        try
                        {
                            InputData.ComprRPM = (double)e.value;
                        }
                        finally
                        {
                            EndDataUpdate();
                        }
                    }
                }
            }
        }

        //Kompressor-Liste (= Kreise pro Ebene; je Feld eine Combo-Box)
        protected void AddInput_CircleComprList(int circleNo, bool useSeries = false)
        {
            // Both checks throw a plain Exception before any element is built, because every field
            // below needs Calculation.Options.Lang.
            if (Calculation == null) throw new Exception("Calculation is null");
            if (Calculation.Options == null) throw new Exception("Calculation.Options is null");

            // The header id is ElementCircle + circleNo*100. For example, circle 2 gets
            // ElementCircle+200, and the handlers decode that back to 2. Its combo starts with
            // NumbOfCompr2 for circle 2 and NumbOfCompr1 for any other number.
            InputElement editor = new InputElement(UILogicBase.ElementCircle + circleNo * 100, InputElementType.LabelComboBox, true, new InputField[2] {
                      new InputLabel(Calculation.Options.Lang, "PAR_CntCompr",true)
                    , new InputComboBox(Calculation.Options.Lang, circleNo == 2 ? InputData.NumbOfCompr2 : InputData.NumbOfCompr1,true)
            });
            editor.ChangeEvent += ChangeEvent_CircleComprList1;

            InputElements.Add(editor);

            // Series 0 is the default. With useSeries, the series of the type stored for row 0 of
            // this circle is passed on, so every row of the circle is listed against that series.
            enSeries s = 0;
            if (useSeries)
            {
                CalculationInput.selpercomprdata sd = InputData.GetSelPerCompr(0, circleNo);
                s = Calculation.GetComprData(sd.Ctype).Series;
            }

            // The compressor list is fetched once and shared by the header update and every row
            // update below.
            GetComprListResult comprListResult = Calculation.GetComprList();
            // gcres is requested with reset true and is used here only for the row count.
            GetCircleComprListResult gcres = Calculation.GetCircleComprList(true, circleNo, 0, s, comprListResult);

            Update_CircleComprList1(UIChainMode.Unchained, UIResetMode.Reset, editor, editor.ElementId, circleNo, s, comprListResult);

            if (gcres.ErrorCode == 0)
            {
                int cnt = 0;
                // Rows are created up to the maximum count, not the selected count.
                // ShowCircleComprListElements later hides the rows beyond the selected number.
                if (circleNo == 1) cnt = gcres.MaxCprCnt1; else cnt = gcres.MaxCprCnt2;

                for (int i = 0; i < cnt; i++)
                {
                    // Each index gets two rows: a part row with the incl. CR check and a
                    // percentage, and a type row with the check and a type combo. For example,
                    // circle 1 and i = 2 give ids ElementCompr+102 and ElementComprtype+102, both
                    // labelled "1.3".
                    editor = new InputElement(UILogicBase.ElementCompr + circleNo * 100 + i, InputElementType.LabelCheckBoxEditLabel, true, new InputField[4] {
                              new InputLabel(Calculation.Options.Lang, circleNo.ToString() + "." + (i + 1).ToString(),false,true)
                            , new InputCheckButton(Calculation.Options.Lang, "incl. CR", false, InputData.GetSelPerCompr(i, circleNo).InclCR, true)
                            , new InputNumber(Calculation.Options.Lang, InputData.GetSelPerCompr(i, circleNo).Part, true, 0.0, double.PositiveInfinity)
                            , new InputLabel(Calculation.Options.Lang, "%", false, true)
                    });
                    editor.ChangeEvent += ChangeEvent_CircleComprList2;

                    InputElements.Add(editor);

                    Update_CircleComprList2(UIChainMode.Unchained, UIResetMode.Reset, editor, editor.ElementId, s, comprListResult);


                    editor = new InputElement(UILogicBase.ElementComprtype + circleNo * 100 + i, InputElementType.LabelCheckBoxComboBox, true, new InputField[3] {
                              new InputLabel(Calculation.Options.Lang, circleNo.ToString() + "." + (i + 1).ToString(),false,true)
                            , new InputCheckButton(Calculation.Options.Lang, "incl. CR", false, InputData.GetSelPerCompr(i, circleNo).InclCR, true)
                            , new InputComboBox(Calculation.Options.Lang, InputData.GetSelPerCompr(i, circleNo).Ctype,true)
                    });
                    editor.ChangeEvent += ChangeEvent_CircleComprList3;

                    InputElements.Add(editor);

                    Update_CircleComprList3(UIChainMode.Unchained, UIResetMode.Reset, editor, editor.ElementId, s, comprListResult);

                    // The frequency slider is added once, right after the first type row, and only
                    // when InheritedModule equals 1100. Its minimum and maximum both start at the
                    // stored frequency until Update_CircleMotorFrequence sets the real limits. Its
                    // info button starts disabled.
                    if (i == 0 && (int)calc.InheritedModule == 1100)
                    {
                        //Kompressorfrequenz am Eingang des FU - normal ausgeblendet
                        editor = new InputElement((int)InputId.Motorfrequence, InputElementType.LabelSlider, true, new InputField[3] {
                              null
                            , new InputLabel(Calculation.Options.Lang, InputData.FCMotorFrequence.ToString(),false,true)
                            , new InputNumber(Calculation.Options.Lang, InputData.FCMotorFrequence, true, InputData.FCMotorFrequence, InputData.FCMotorFrequence)
                        });
                        editor.ChangeEvent += ChangeEvent_CircleMotorFreq;
                        //eigenen Bestätigungsbutton einblenden
                        editor.ActionButton1 = new InputButton(Calculation.Options.Lang, "Show Info", false, true) { ButtonAction = UILogicButtonAction.MotorFrequencyInfo
                            , ButtonType = UILogicButtonType.InfoButton, Enabled = false };

                        InputElements.Add(editor);
                    }

                }
            }
        }
        /// <summary>
        /// Walks circle 1 and then circle 2. The break stops the whole loop at the first circle
        /// whose header row is missing. Each inner loop follows row ids from 0 until the first
        /// missing id, for at most 100 rows.
        /// </summary>
        protected void Update_CircleComprList(UIChainMode chain, UIResetMode reset, bool useSeries = false)
        {
            InputElement editor = null;

            GetComprListResult comprListResult = Calculation.GetComprList();

            for (int circleNo = 1; circleNo <= 2; circleNo++)
            {
                enSeries s = 0;
                if (useSeries)
                {
                    CalculationInput.selpercomprdata sd = InputData.GetSelPerCompr(0, circleNo);
                    s = Calculation.GetComprData(sd.Ctype).Series;
                }

                editor = FindElement(UILogicBase.ElementCircle + circleNo * 100);
                if (editor == null) break;

                // The header is refreshed first, so the circle's count in InputData is updated
                // before its rows are recomputed.
                Update_CircleComprList1(UIChainMode.Unchained, reset, editor, editor.ElementId, circleNo, s, comprListResult);

                for (int i = 0; i < 100; i++)
                {
                    editor = FindElement(UILogicBase.ElementCompr + circleNo * 100 + i);
                    if (editor == null) break;

                    Update_CircleComprList2(UIChainMode.Unchained, reset, editor, editor.ElementId, s, comprListResult);
                }
                for (int i = 0; i < 100; i++)
                {
                    editor = FindElement(UILogicBase.ElementComprtype + circleNo * 100 + i);
                    if (editor == null) break;

                    Update_CircleComprList3(UIChainMode.Unchained, reset, editor, editor.ElementId, s, comprListResult);

                    //damit die Frequenz hier aktualisiert wird, den GetComprCircle()-Aufruf nochmal tätigen, da die Compr.-Listenausgewählt wurde
                    if (i == 0)
                    {
                        //if this compressor type is the first compr. type in the circle to be calculated, call this GetCircleComprList()  - call because inside the calculation some specific data are stored (e.g. compr. frequency)
                        if ((int)Calculation.InheritedModule == 1600 || (int)Calculation.InheritedModule == 1700)
                        {
                            GetCircleComprListResult debugres = Calculation.GetCircleComprList(false, circleNo, i, s, comprListResult);
                        }
                    }
                }
            }

            // This runs after both circles, so the slider reads the calculation state left by the
            // GetCircleComprList calls above.
            Update_CircleMotorFrequence(chain, reset);

            if (chain == UIChainMode.Chained)
            {
                // After a full refresh, the chain goes on through the ChainUpdate_CircleComprList1
                // hook.
                ChainUpdate_CircleComprList1(chain, reset);
            }
        }
        protected void Update_CircleMotorFrequence(UIChainMode chain, UIResetMode reset)
        {
            InputElement editor = null;

            editor = FindElement((int)InputId.Motorfrequence);
            if (editor != null)
            {
                // Makes the slider visible on every call, replacing what
                // ShowCircleComprListElements decided. Calling that method again afterwards
                // reapplies its rule.
                editor.IsVisible = true;
                EditResult res = Calculation.GetFreqSlider();
                InputNumber num = editor.Fields[2] as InputNumber;
                num.SetLimits(res.Min, res.Max);
                num.Unit = res.Unit;
                editor.SetField(1, res.Text + res.Unit);
                editor.SetField(2, res.Value);
                // The stored frequency is an int, so the slider value is truncated. For example,
                // 49.8 is stored as 49.
                InputData.FCMotorFrequence = (int)Math.Truncate(res.Value);
                editor.EnableFields(new bool[] { true, true, res.Enabled });
            }
        }

        /// <summary>
        /// Anzahl der Kompressoren pro Kreis
        /// </summary>
        /// <param name="chain"></param>
        /// <param name="reset"></param>
        protected void Update_CircleComprList1(UIChainMode chain, UIResetMode reset, InputElement el, int inpId, int circleNo, enSeries serie, GetComprListResult comprListResult)
        {
            // A null el falls back to a lookup by inpId. A missing element ends the update without
            // touching InputData.
            if (el == null)
            {
                el = FindElement(inpId);
                if (el == null) return;
            }

            InputComboBox cb = el.Fields[1] as InputComboBox;

            GetCircleComprListResult res = Calculation.GetCircleComprList(reset == UIResetMode.Reset, circleNo, 0, serie, comprListResult);

            List<ComboBoxElement> cbitems = new List<ComboBoxElement>();

            if (res.ErrorCode == 0)
            {
                int maxcnt = 0; int cnt = 0; int minLimCr = 0;
                if (circleNo == 1)
                {
                    maxcnt = res.MaxCprCnt1;
                    cnt = res.SelCprCnt1;
                    // The count chosen by the calculation is written to InputData before the combo
                    // is refilled. The header and InputData therefore agree even if the user's
                    // earlier choice was corrected.
                    InputData.SetNumbOfCompr(1, cnt);
                    // Circle 1 offers counts starting at 1, and other circles start at 0. The
                    // selected index is the count minus that start. For example, with a maximum of
                    // 4 and a count of 3, circle 1 lists 1..4 and selects index 2, while circle 2
                    // lists 0..4 and selects index 3.
                    minLimCr = 1;
                }
                else
                {
                    maxcnt = res.MaxCprCnt2;
                    cnt = res.SelCprCnt2;
                    InputData.SetNumbOfCompr(2, cnt);
                }
                res.NewItemIndex = cnt - minLimCr;
                for (int i = minLimCr; i <= maxcnt; i++)
                {
                    cbitems.Add(new ComboBoxElement(Calculation.Options, i.ToString(), false, i));
                }
            }
            else
            {
                GlobalOptions.WriteLog("Update_CircleComprList1", "Error in GetCircleComprList()", res.ErrorText, Calculation.Input.ModulID.ToString());
            }
            cb.UpdateComboBox(cbitems.ToArray(), res.NewItemIndex);

            if (chain == UIChainMode.Chained)
            {
                // When chained, this header update calls the ChainUpdate_CircleComprList3 hook.
                ChainUpdate_CircleComprList3(chain, reset);
            }
        }
        protected virtual void ChainUpdate_CircleComprList1(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Motorfrequenzschieber
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeEvent_CircleMotorFreq(object sender, InputChangeEventArgs e)
        {
            // Field 2 is the slider. Its double value is truncated and compared with the stored
            // int, so a move from 50.0 to 50.7 gives 50 again and triggers nothing. The refresh
            // that follows is unchained.
            if (e.fieldIndex == 2)
            {
                int m = (int)Math.Truncate((double)e.value);

                if (InputData.FCMotorFrequence != m)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        InputData.FCMotorFrequence = m;
                        Update_CircleMotorFrequence(UIChainMode.Unchained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        private void ChangeEvent_CircleComprList1(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                // The combo item value is the count itself, so it unboxes straight to an int.
                int i = (int)e.value;
                InputElement el = sender as InputElement;
                if (el != null)
                {
                    BeginDataUpdate(false, false);
                    try
                    {
                        // The hundreds digit of the id below 10000 is the circle, matching the
                        // circleNo*100 added at creation. For a base that is a multiple of 10000,
                        // id base+200 gives 200/100 = 2.
                        int circle = el.ElementId % 10000 / 100;
                        InputData.SetNumbOfCompr(circle, i);
                        // There is no equality check here. Every pick rebuilds the headers and
                        // rows of both circles, chained, from the new count.
                        Update_CircleComprList(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Teillast/Teilkapazität/Auswahl: nur ein- oder ausblenden
        /// </summary>
        /// <param name="chain"></param>
        /// <param name="reset"></param>
        protected void Update_CircleComprList2(UIChainMode chain, UIResetMode reset, InputElement el, int inpId, enSeries serie, GetComprListResult comprListResult)
        {
            if (el == null)
            {
                el = FindElement(inpId);
                if (el == null) return;
            }

            // The last two digits of the id are the row index. For example, ElementCompr+104
            // decodes to circle 1, row 4.
            int circle = el.ElementId % 10000 / 100;
            int field = el.ElementId % 100;

            GetCircleComprListResult res = Calculation.GetCircleComprList(reset == UIResetMode.Reset, circle, field, serie, comprListResult);
            if (res.ErrorCode == 0)
            {
                // Only circle 2 reads the ...2 flags. Any other circle number uses the circle 1
                // flags.
                if (circle == 2)
                {
                    bool headerEnabled = res.InclCREnabled2;
                    bool partEnabled = res.PartEnabled2;

                    // The same flags drive enable and show, so a disabled check or part field is
                    // also hidden, while the row label stays.
                    el.EnableFields(new bool[] { true, headerEnabled, partEnabled });
                    el.ShowFields(new bool[] { true, headerEnabled, partEnabled });

                    if (el.Fields[1] is InputCheckButton)
                    {
                        el.SetField(1, InputData.GetSelPerCompr(field, circle).InclCR);

                    }

                }
                else
                {
                    bool headerEnabled = res.InclCREnabled1;
                    bool partEnabled = res.PartEnabled1;

                    el.EnableFields(new bool[] { true, headerEnabled, partEnabled });
                    el.ShowFields(new bool[] { true, headerEnabled, partEnabled });

                    if (el.Fields[1] is InputCheckButton)
                    {
                        el.SetField(1, InputData.GetSelPerCompr(field, circle).InclCR);

                    }
                }


                InputNumber num = el.Fields[2] as InputNumber;
                if (num != null)
                {
                    // The percentage is bounded to 0..100 here, replacing the open upper bound it
                    // was created with.
                    num.SetLimits(0, 100);
                    el.SetField(2, InputData.GetSelPerCompr(field, circle).Part);
                }
            }

            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_CircleComprList3(chain, reset);
            }
        }
        protected virtual void ChainUpdate_CircleComprList2(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// The circle and row come from the sender's id, as in Update_CircleComprList2. Each edit
        /// reads the row record, changes one member, and writes it back through SetSelPerCompr. The
        /// ChainUpdate_CircleComprList2 hook runs without first checking whether the value changed.
        /// </summary>
        private void ChangeEvent_CircleComprList2(object sender, InputChangeEventArgs e)
        {
            int i = (sender as InputElement).ElementId;
            int circle = i % 10000 / 100;
            int field = i % 100;

            if (e.fieldIndex == 1)
            {
                BeginDataUpdate(false, false);
                try
                {
                    bool b = (bool)e.value;
                    CalculationInput.selpercomprdata sd = InputData.GetSelPerCompr(field, circle);
                    sd.InclCR = b;
                    InputData.SetSelPerCompr(sd, field, circle);
                    ChainUpdate_CircleComprList2(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
            else if (e.fieldIndex == 2)
            {
                double d = (double)e.value;
                BeginDataUpdate(false, false);

                try
                {
                    CalculationInput.selpercomprdata sd = InputData.GetSelPerCompr(field, circle);
                    sd.Part = d;
                    InputData.SetSelPerCompr(sd, field, circle);

                    ChainUpdate_CircleComprList2(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        /// <summary>
        /// Typauswahl
        /// </summary>
        /// <param name="chain"></param>
        /// <param name="reset"></param>
        protected void Update_CircleComprList3(UIChainMode chain, UIResetMode reset, InputElement el, int inpId, enSeries serie, GetComprListResult comprListResult)
        {
            if (el == null)
            {
                el = FindElement(inpId);
                if (el == null) return;
            }

            int circle = el.ElementId % 10000 / 100;
            // cno is the 0-based row index used for InputData. GetCircleComprList2 gets cno + 1
            // instead.
            int cno = el.ElementId % 100;

            GetCircleComprListResult res = Calculation.GetCircleComprList2(reset == UIResetMode.Reset, circle, cno + 1, serie, comprListResult);
            if (res.ErrorCode == 0)
            {
                if (circle == 2)
                {
                    bool headerEnabled = res.InclCREnabled2;
                    bool partEnabled = res.PartEnabled2;

                    // The type combo is always enabled and shown, and only the incl. CR check
                    // follows the calculation's flag.
                    el.EnableFields(new bool[] { true, headerEnabled, true });
                    el.ShowFields(new bool[] { true, headerEnabled, true });

                    if (el.Fields[1] is InputCheckButton)
                    {
                        el.SetField(1, InputData.GetSelPerCompr(cno, circle).InclCR);
                    }
                }
                else
                {
                    bool headerEnabled = res.InclCREnabled1;
                    bool partEnabled = res.PartEnabled1;

                    el.EnableFields(new bool[] { true, headerEnabled, true });
                    el.ShowFields(new bool[] { true, headerEnabled, true });

                    if (el.Fields[1] is InputCheckButton)
                    {
                        el.SetField(1, InputData.GetSelPerCompr(cno, circle).InclCR);
                    }
                }


                InputComboBox cb = el.Fields[2] as InputComboBox;
                if (cb != null)
                {
                    // sal remembers an exact type match, and b2 records that any same or similar
                    // type was found.
                    List<ComboBoxElement> cbitems = new List<ComboBoxElement>();
                    int i = 0;
                    int sal = -1;
                    bool b2 = false;

                    CalculationInput.selpercomprdata sd = InputData.GetSelPerCompr(cno, circle);

                    List<GetComprListResult.comprdata> at = res.GetAvailTypes(circle, cno); ;

                    foreach (GetComprListResult.comprdata item in at)
                    {
                        cbitems.Add(new ComboBoxElement(Calculation.Options, item.text, false, new GetComprListResult.comprdata(item)));
                        // Every same-or-similar match moves NewItemIndex, so the last one wins,
                        // and an exact match in sal takes priority afterwards. For example, with
                        // list [A, A2, B] and stored A2 similar to A, i = 0 sets the index to 0, i
                        // = 1 is exact so sal = 1, and index 1 is kept.
                        if (Calculation.IsSameOrSimilarType(item.type, sd.Ctype))
                        {
                            if (item.type == sd.Ctype)
                                sal = i;
                            sd.NewItemIndex = i;
                            b2 = true;
                        }
                        i++;
                    }
                    if (b2)
                    {
                        if (sal >= 0) sd.NewItemIndex = sal;
                    }
                    else
                    {
                        // With no match in the list, FindSameOrSimilarType is asked, and a
                        // negative answer falls back to the first entry.
                        sd.NewItemIndex = Calculation.FindSameOrSimilarType(at, sd.Ctype);
                        if (sd.NewItemIndex < 0) sd.NewItemIndex = 0;
                    }
                    // With an empty type list, index 0 fails this test. InputData and the combo
                    // then keep their previous contents.
                    if (sd.NewItemIndex >= 0 && sd.NewItemIndex < at.Count)
                    {
                        // The stored type and text are replaced by the list entry, so a similar
                        // type is normalised to the one actually offered.
                        sd.Ctext = at[sd.NewItemIndex].text;
                        sd.Ctype = at[sd.NewItemIndex].type;

                        InputData.SetSelPerCompr(sd, cno, circle);

                        cb.UpdateComboBox(cbitems.ToArray(), sd.NewItemIndex);
                    }
                }
            }

            if (chain == UIChainMode.Chained)
            {
                ChainUpdate_CircleComprList3(chain, reset);
            }
        }
        protected virtual void ChainUpdate_CircleComprList3(UIChainMode chain, UIResetMode reset)
        {
        }

        private void ChangeEvent_CircleComprList3(object sender, InputChangeEventArgs e)
        {

            int i = (sender as InputElement).ElementId;
            int circle = i % 10000 / 100;
            int cno = i % 100;

            if (e.fieldIndex == 1)
            {
                bool b = (bool)e.value;

                BeginDataUpdate(false, false);
                try
                {
                    CalculationInput.selpercomprdata sd = InputData.GetSelPerCompr(cno, circle);
                    sd.InclCR = b;
                    InputData.SetSelPerCompr(sd, cno, circle);
                    ChainUpdate_CircleComprList3(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
            else if (e.fieldIndex == 2)
            {
                // The combo value is the comprdata copy made in Update_CircleComprList3. It is
                // applied to this row and copied to the rows after it.
                GetComprListResult.comprdata compr = (GetComprListResult.comprdata)e.value;
                BeginDataUpdate(false, false);
                try
                {
                    ChangeAllComprSelBoxesInARow(cno, circle, i, compr);
                    ChainUpdate_CircleComprList3(UIChainMode.Chained, UIResetMode.Normal);
                }
                finally
                {
                    EndDataUpdate();
                }
            }
        }

        /// <summary>
        /// Writes the chosen type into row cno and then stores that same record in rows cno+1
        /// through 9. The later rows take over its incl. CR and part values as well. The type
        /// combos of those rows are then refilled using the chosen compressor's series, and ids
        /// without an element return early inside the update.
        /// </summary>
        protected virtual void ChangeAllComprSelBoxesInARow(int cno, int circle, int elid, GetComprListResult.comprdata compr)
        {
            CalculationInput.selpercomprdata sd = InputData.GetSelPerCompr(cno, circle);
            sd.Ctype = compr.type;
            sd.Ctext = compr.text;
            InputData.SetSelPerCompr(sd, cno, circle);

            for (int i = cno + 1; i < 10; i++)
            {
                InputData.SetSelPerCompr(sd, i, circle);
            }
            GetComprListResult comprListResult = Calculation.GetComprList();
            for (int i = cno + 1; i < 10; i++)
            {
                // Swaps the last two digits of the clicked id for the target row. For example,
                // ElementComprtype+101 with i = 3 gives ElementComprtype+103.
                int id = elid - (elid % 100) + i;
                Update_CircleComprList3(UIChainMode.Unchained, UIResetMode.Normal, null, id, compr.serie, comprListResult);
            }
        }

        /// <summary>
        /// Returns whether the header row is visible, which is false when the header is missing.
        /// Rows below the circle's count show either the part row or the type row, depending on
        /// Flags_PreselCapa, and never both. For example, with a count of 2 and Flags_PreselCapa
        /// false, type rows 0 and 1 show and all part rows are hidden.
        /// </summary>
        protected bool ShowCircleComprListElements(int circle)
        {
            InputElement editor;
            bool b = false;
            // The count is read while circle still holds the circle number. The next line turns it
            // into the id offset.
            int n = InputData.GetNumbOfCompr(circle);
            circle = circle * 100;

            editor = FindElement(UILogicBase.ElementCircle + circle);
            if (editor != null)
            {
                b = editor.IsVisible = InputData.ModePAR;
            }
            editor = FindElement((int)InputId.Motorfrequence);
            if (editor != null)
            {
                // The frequency slider shows only in PAR mode with external FI power control, and
                // is hidden otherwise.
                editor.IsVisible = InputData.ModePAR && InputData.PowerCtrlType == enPowCtrlType.FIExternal;
            }

            for (int i = 0; i < 100; i++)
            {
                editor = FindElement(UILogicBase.ElementCompr + circle + i);
                if (editor == null) break;

                if (InputData.ModePAR)
                {
                    if (InputData.Flags_PreselCapa)
                    {
                        // Outside PAR mode, or when the other row kind is active, every part row
                        // of the circle is hidden whatever the count.
                        editor.IsVisible = (i < n);
                    }
                    else
                    {
                        editor.IsVisible = false;
                    }
                }
                else
                {
                    editor.IsVisible = false;
                }
            }

            for (int i = 0; i < 100; i++)
            {
                editor = FindElement(UILogicBase.ElementComprtype + circle + i);
                if (editor == null) break;

                if (InputData.ModePAR)
                {
                    if (!InputData.Flags_PreselCapa)
                    {
                        editor.IsVisible = (i < n);
                    }
                    else
                    {
                        editor.IsVisible = false;
                    }
                }
                else
                {
                    editor.IsVisible = false;
                }
            }

            return b;
        }
    }
}
