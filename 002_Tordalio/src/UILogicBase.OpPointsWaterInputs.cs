/*
 * Builds, refreshes and reacts to a group of calculation inputs. Each AddInput_ method creates an
 * InputElement with a fixed id, subscribes its change handler, adds it to InputElements, and then
 * calls the matching Update_ method in Reset mode. Each Update_ method finds the element by id
 * when none is passed, asks Calculation for a list or edit result, fills the fields, and copies
 * the shown value back into InputData; in Chained mode it then calls a virtual ChainUpdate_ hook.
 * Change handlers store a new value only when it differs from InputData, inside a
 * BeginDataUpdate/EndDataUpdate pair. The operating-point matrix uses a header element plus row
 * elements whose ids start at 500, and a row's index is its id minus 500.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tordalio
{
    public partial class UILogicBase : System.IDisposable
    {
        #region Resets all the compressor type for the circle compressor, if compressors differ in the circle compressor
        /// <summary>
        /// Sets the Ctype of every per-compressor selection in groups 1 and 2 to
        /// InputData.ComprType. Each entry is read with GetSelPerCompr, changed, and passed back
        /// through SetSelPerCompr, and that last call is the step that stores the change.
        /// </summary>
        protected void ResetCircleCompressor()
        {
            // Group 1 is passed as the second argument; when GetNumbOfCompr returns 0 the loop
            // body never runs.
            for (int i = 0; i < InputData.GetNumbOfCompr(1); i++)
            {
                var s = InputData.GetSelPerCompr(i, 1);
                s.Ctype = InputData.ComprType;
                InputData.SetSelPerCompr(s, i, 1);
            }
            // The same read-modify-write for group 2, which runs independently of how many entries
            // group 1 had.
            for (int i = 0; i < InputData.GetNumbOfCompr(2); i++)
            {
                var s = InputData.GetSelPerCompr(i, 2);
                s.Ctype = InputData.ComprType;
                InputData.SetSelPerCompr(s, i, 2);
            }
        }
        #endregion
        #region 10 INPUT: Calculation Type

        /// <summary>
        /// Creates element 36 as a label plus combo box, attaches an info button, subscribes the
        /// change handler, and registers the element before filling it. The element has to be in
        /// InputElements, because later calls to Update_CalcMethod without an element find it
        /// through FindElement(36).
        /// </summary>
        protected void AddInput_CalcMethod()
        {
            // The label token depends on the module. For example, ID_EER maps to "PAR_CalcType",
            // and any module not listed in the switch gets "GLOB_NumOpPoints".
            string lblToken = GetTokenForCalcMethodInput(this.InputData.ModulID);

            // 10 INPUT: Calculation Type
            InputElement el = new InputElement(36, InputElementType.LabelComboBox, true,
                new InputField[] {
                    new InputLabel( Calculation.Options.Lang, lblToken, true, true ),
                    new InputComboBox( Calculation.Options.Lang, InputData.CalcMethod, true ),
                });

            // The button only carries an action and a type here. It is stored as ActionButton1
            // with the CalcMethodInfo action.
            InputButton b = new InputButton(Calculation.Options.Lang, "Show Info", false, false);
            b.ButtonAction = UILogicButtonAction.CalcMethodInfo;
            b.ButtonType = UILogicButtonType.InfoButton;
            el.ActionButton1 = b;



            el.ChangeEvent += ChangeEvent_CalcMethod;
            InputElements.Add(el);
            // The new element is passed in directly, so no lookup is needed. Unchained mode keeps
            // ChainUpdate_CalcMethod from firing while the input is being built.
            Update_CalcMethod(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        /// <summary>
        /// ID_PAR, ID_IPP and ID_EER share a single return through case fall-through.
        /// </summary>
        private string GetTokenForCalcMethodInput(enModulID modulID)
        {
            switch (modulID)
            {
                case enModulID.ID_PAR:
                case enModulID.ID_IPP:
                case enModulID.ID_EER:
                    return "PAR_CalcType";
            }

            return "GLOB_NumOpPoints";
        }

        /// <summary>
        /// Rebuilds the combo box from Calculation.GetCalcMethodList and writes the selected method
        /// into both the combo box and InputData.CalcMethod. The reset mode is passed on as a bool,
        /// so Reset asks the calculation for its reset state.
        /// </summary>
        protected void Update_CalcMethod(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // 10 INPUT: Calculation Type
            if (el == null)
            {
                // When called without an element, the method looks up id 36. If the input was
                // never added, it returns without touching InputData or running the chain hook.
                el = FindElement(36);
                if (el == null) return;
            }
            // Field 1 is the combo box, because field 0 is the label in the array built by
            // AddInput_CalcMethod.
            InputComboBox inp = (InputComboBox)el.Fields[1];

            var result = Calculation.GetCalcMethodList(reset == UIResetMode.Reset);
            List<ComboBoxElement> el1 = new List<ComboBoxElement>();

            if (result.ErrorCode == 0)
            {
                // Items are added in the same order as result.Data, so a combo index is also an
                // index into result.Data.
                foreach (Tordalio.GetCalcMethodListResult.calcmethoddata c in result.Data)
                    el1.Add(new ComboBoxElement(Calculation.Options, c.text, false, c.type));

                // Only negative warning codes are copied into InputErrorCode and InputErrorText. A
                // zero or positive warning code leaves the existing error state as it was.
                if (result.WarningCode < 0)
                {
                    InputData.InputErrorCode = result.WarningCode;
                    InputData.InputErrorText = result.WarningText;
                }
            }
            else
            {
                // A failed list request is only logged, with the method name, a message, the error
                // text and the module id. No exception is thrown and processing goes on.
                GlobalOptions.WriteLog(new string[] { "Update_CalcMethod", "Error in GetCalcMethodList()", result.ErrorText, Calculation.Input.ModulID.ToString() });
            }
            // The combo box is rebuilt in both branches. After an error it gets whatever el1
            // holds, which is an empty array, along with result.NewItemIndex.
            inp.UpdateComboBox(el1.ToArray(), result.NewItemIndex);
            // The chained assignment sets the combo value and InputData.CalcMethod to the type at
            // the combo's SelectedIndex. It runs only when result.Data has entries.
            if (result.Data.Count > 0)
                inp.Value = InputData.CalcMethod = result.Data[inp.SelectedIndex].type;

            if (chain == UIChainMode.Chained)
                ChainUpdate_CalcMethod(chain, reset);
        }

        /// <summary>
        /// Empty in this class. It is the point where a derived class can refresh inputs that
        /// depend on the calculation method.
        /// </summary>
        protected virtual void ChainUpdate_CalcMethod(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Reacts only to the combo box in field 1. When the chosen method differs from
        /// InputData.CalcMethod, it stores the method and refreshes the operating-point matrix.
        /// EndDataUpdate runs in finally, so the update bracket stays balanced even if the refresh
        /// throws.
        /// </summary>
        private void ChangeEvent_CalcMethod(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                // Selecting the value that is already stored returns before BeginDataUpdate is
                // called.
                if (InputData.CalcMethod != (enCalcMethod)e.value)
                {
                    this.BeginDataUpdate(false, false);
                    try
                    {
                        InputData.CalcMethod = (enCalcMethod)e.value;
                        // The matrix is refreshed in Normal mode and Chained, so
                        // ChainUpdate_OpPointsMatrix_Hdln runs after the header and rows are
                        // updated. The combo box itself is not rebuilt here.
                        Update_OpPointsMatrix(UIChainMode.Chained, UIResetMode.Normal);
                    }
                    finally
                    {
                        this.EndDataUpdate();
                    }
                }
            }
        }

        #endregion
        #region 20 INPUT: ApplicationMode

        /// <summary>
        /// Creates element 37 as a label plus combo box and fills it right away in Reset mode.
        /// Unlike the calculation-method input, it has no info button.
        /// </summary>
        protected void AddInput_UsageType()
        {
            // 20 INPUT: Usage Type
            InputElement el = new InputElement(37, InputElementType.LabelComboBox, true,
                new InputField[] {
                    new InputLabel( Calculation.Options.Lang, "GLOB_UsageType", true, true ),
                    new InputComboBox( Calculation.Options.Lang, InputData.UsageType, true ),
                });
            el.ChangeEvent += ChangeEvent_UsageType;
            InputElements.Add(el);
            Update_UsageType(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        /// <summary>
        /// Uses the same rebuild pattern as Update_CalcMethod. Warning codes from the result are
        /// not examined here.
        /// </summary>
        protected void Update_UsageType(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // 20 INPUT: Usage Type
            if (el == null)
            {
                el = FindElement(37);
                if (el == null) return;
            }
            InputComboBox inp = (InputComboBox)el.Fields[1];

            // The list is always requested with false, whatever reset mode the caller passed.
            var result = Calculation.GetUsageTypeList(false);
            List<ComboBoxElement> lel = new List<ComboBoxElement>();


            if (result.ErrorCode == 0)
            {
                foreach (GetUsageTypeListResult.usagetypedata c in result.Data)
                {
                    lel.Add(new ComboBoxElement(Calculation.Options, c.text, false, c.type));
                }
            }
            else
            {
                // On an error, the list stays empty and the combo box is still updated below with
                // NewItemIndex.
                GlobalOptions.WriteLog(new string[] { "Update_UsageType", "Error in GetUsageTypeList()", result.ErrorText, Calculation.Input.ModulID.ToString() });
            }
            inp.UpdateComboBox(lel.ToArray(), result.NewItemIndex);
            if (result.Data.Count > 0)
                inp.Value = InputData.UsageType = result.Data[inp.SelectedIndex].type;

            if (chain == UIChainMode.Chained)
                ChainUpdate_UsageType(chain, reset);
        }

        protected virtual void ChainUpdate_UsageType(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Stores a changed usage type from field 1 and then calls the chain hook directly, without
        /// rebuilding this combo box.
        /// </summary>
        private void ChangeEvent_UsageType(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                if (InputData.UsageType != (enUsageType)e.value)
                {
                    this.BeginDataUpdate(false, false);
                    try
                    {
                        InputData.UsageType = (enUsageType)e.value;

                        // This handler passes Reset to the hook, unlike most handlers in this
                        // class, which pass Normal.
                        ChainUpdate_UsageType( UIChainMode.Chained, UIResetMode.Reset );
                    }
                    finally
                    {
                        this.EndDataUpdate();
                    }
                }
            }
        }

        #endregion
        #region 50 INPUT: Operating Points

        /// <summary>
        /// Builds the operating-point matrix. Element 128 is a header with five empty labels and an
        /// info button, followed by one row element for each possible operating point. The rows are
        /// created only when the initial matrix request succeeds.
        /// </summary>
        protected void AddInput_OpPointsMatrix()
        {
            // 50 INPUT: Operating Points
            InputElement el = new InputElement(128, InputElementType.Label5, true,
                new InputField[] {
                    new InputLabel( Calculation.Options.Lang, "", false, true ),
                    new InputLabel( Calculation.Options.Lang, "", false, true ),
                    new InputLabel( Calculation.Options.Lang, "", false, true ),
                    new InputLabel( Calculation.Options.Lang, "", false, true ),
                    new InputLabel( Calculation.Options.Lang, "", false, true ),
                });
            InputButton b = new InputButton(Calculation.Options.Lang, "Show Info", false, false);
            b.ButtonAction = UILogicButtonAction.OpPointMatrixInfo;
            b.ButtonType = UILogicButtonType.InfoButton;
            el.ActionButton1 = b;
            el.ChangeEvent += ChangeEvent_OpPointsMatrix_Hdln;
            InputElements.Add(el);



            // A single reset-mode matrix result is fetched and shared by the header and every row,
            // so the calculation is queried once instead of once per row.
            GetOpPointsMatrixResult result = Calculation.GetOpPointsMatrix(true);
            Update_OpPointsMatrix_Hdln(UIChainMode.Unchained, UIResetMode.Reset, el, el.ElementId, result);

            // When the request fails, no rows are created. Later calls to Update_OpPointsMatrix
            // then find no element 500 and refresh only the header.
            if (result.ErrorCode == 0)
            {
                // Create empty lines
                for (int i = 0; i < result.MaxOpCnt; i++)
                {
                    // Row ids are 500 plus the row index. For example, i = 2 gives id 502,
                    // labelled with Converter.IndexToLetterString(2). The -100 to 200 limits given
                    // here are overwritten with the column limits from the result by the row
                    // update that follows.
                    el = new InputElement(500 + i, InputElementType.LabelEdit4Label, true,
                        new InputField[] {
                            new InputLabel( Calculation.Options.Lang, Converter.IndexToLetterString(i), false, true ),
                            new InputNumber( Calculation.Options.Lang, result.Data[i].value1, result.Data[i].enabled1, -100, 200 ),
                            new InputNumber( Calculation.Options.Lang, result.Data[i].value2, result.Data[i].enabled2, -100, 200 ),
                            new InputNumber( Calculation.Options.Lang, result.Data[i].value3, result.Data[i].enabled3, -100, 200 ),
                            new InputNumber( Calculation.Options.Lang, result.Data[i].value4, result.Data[i].enabled4, -100, 200 ),
                            null
                        } );
                    // Every row shares one handler, which works out the row from the sender's
                    // ElementId.
                    el.ChangeEvent += ChangeEvent_OpPointsMatrix_Line;
                    InputElements.Add(el);

                    // The row update also writes the row's values into InputData.SelPerOpPoints at
                    // the same index. That list therefore needs an entry for each row created
                    // here.
                    Update_OpPointsMatrix_Line(UIChainMode.Unchained, UIResetMode.Reset, el, el.ElementId, result);
                }
            }
        }


        /// <summary>
        /// Refreshes the header and every existing row from one matrix result, then, in Chained
        /// mode, runs the header hook once. The header and rows are updated Unchained, so their own
        /// hooks do not fire for each row.
        /// </summary>
        protected void Update_OpPointsMatrix(UIChainMode chain, UIResetMode reset)
        {
            var result = Calculation.GetOpPointsMatrix(reset == UIResetMode.Reset);

            // If the header element is missing, the method returns before any row is updated or
            // any hook runs, even though the result has already been fetched.
            InputElement el = FindElement(128);
            if (el == null)
                return;
            Update_OpPointsMatrix_Hdln(UIChainMode.Unchained, reset, el, el.ElementId, result);

            // Update empty lines up to 100 !!!
            for (int i = 0; i < 100; i++)
            {
                // Rows are contiguous from id 500, so the loop stops at the first gap. With 7 rows
                // it visits ids 500 to 506 and stops at 507. Rows at id 600 or above are never
                // reached because the loop is capped at 100.
                el = FindElement(500 + i);
                if (el == null) break;
                Update_OpPointsMatrix_Line(UIChainMode.Unchained, reset, el, el.ElementId, result);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_OpPointsMatrix_Hdln(chain, reset);
        }


        /// <summary>
        /// Writes the four column headings into fields 1 to 4 of the header element and leaves
        /// field 0 alone. When no result is passed in, it fetches its own, which lets it be called
        /// on its own.
        /// </summary>
        protected void Update_OpPointsMatrix_Hdln(UIChainMode chain, UIResetMode reset, InputElement el, int inpId, GetOpPointsMatrixResult result = null)
        {
            if (el == null)
            {
                el = FindElement(inpId);
                if (el == null) return;
            }


            if (result == null)
                result = Calculation.GetOpPointsMatrix(reset == UIResetMode.Reset);

            // If the result reports an error, the headings from the previous update stay in place.
            if (result.ErrorCode == 0)
            {
                el.SetField(1, result.hdln1);
                el.SetField(2, result.hdln2);
                el.SetField(3, result.hdln3);
                el.SetField(4, result.hdln4);
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_OpPointsMatrix_Line(chain, reset);
        }

        protected virtual void ChainUpdate_OpPointsMatrix_Hdln(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Empty handler, so changes raised by the header element are ignored.
        /// </summary>
        private void ChangeEvent_OpPointsMatrix_Hdln(object sender, InputChangeEventArgs e)
        {
        }


        /// <summary>
        /// Copies one row of the matrix result into the row's four number fields and then stores
        /// those numbers in InputData.SelPerOpPoints. The row is chosen by the element id, so id
        /// 503 maps to index 3 in both result.Data and SelPerOpPoints.
        /// </summary>
        protected void Update_OpPointsMatrix_Line(UIChainMode chain, UIResetMode reset, InputElement el, int inpId, GetOpPointsMatrixResult result = null)
        {
            if (el == null)
            {
                el = FindElement(inpId);
                if (el == null) return;
            }


            int index = el.ElementId - 500;

            if (result == null)
                result = Calculation.GetOpPointsMatrix(reset == UIResetMode.Reset);

            if (result.ErrorCode == 0)
            {
                {
                    // Each column block sets the value and the enabled and visible flags for this
                    // row. The minimum and maximum come from column-wide limits (Min1..Min4,
                    // Max1..Max4) that are the same for every row.
                    InputNumber inp = (InputNumber)el.Fields[1];
                    inp.Value = result.Data[index].value1;
                    inp.Enabled = result.Data[index].enabled1;
                    inp.Visible = result.Data[index].visible1;
                    inp.Minimum = result.Min1;
                    inp.Maximum = result.Max1;
                }

                {
                    InputNumber inp = (InputNumber)el.Fields[2];
                    inp.Value = result.Data[index].value2;
                    inp.Enabled = result.Data[index].enabled2;
                    inp.Visible = result.Data[index].visible2;
                    inp.Minimum = result.Min2;
                    inp.Maximum = result.Max2;

                }

                {
                    InputNumber inp = (InputNumber)el.Fields[3];
                    inp.Value = result.Data[index].value3;
                    inp.Enabled = result.Data[index].enabled3;
                    inp.Visible = result.Data[index].visible3;
                    inp.Minimum = result.Min3;
                    inp.Maximum = result.Max3;
                }

                {
                    InputNumber inp = (InputNumber)el.Fields[4];
                    inp.Value = result.Data[index].value4;
                    inp.Enabled = result.Data[index].enabled4;
                    inp.Visible = result.Data[index].visible4;
                    inp.Minimum = result.Min4;
                    inp.Maximum = result.Max4;
                }

                // The values are read back from the fields rather than from result.Data, so
                // InputData receives whatever each InputNumber holds after its Value and limits
                // were set.
                var td = InputData.SelPerOpPoints[index];

                // Field 1 maps to Load, field 2 to Temp0, field 3 to TempCA and field 4 to Wght.
                // The change handler below uses the same mapping.
                td.Load = (double)((InputNumber)el.Fields[1]).Value;
                td.Temp0 = (double)((InputNumber)el.Fields[2]).Value;
                td.TempCA = (double)((InputNumber)el.Fields[3]).Value;
                td.Wght = (double)((InputNumber)el.Fields[4]).Value;

                // Assigning td back into the list is the step that stores the updated entry.
                InputData.SelPerOpPoints[index] = td;

                // The letter label in field 0 is always enabled. The four number fields keep the
                // enabled flags set from the result above.
                el.EnableFields(new bool[] { true,
                    ((InputNumber)el.Fields[1]).Enabled,
                    ((InputNumber)el.Fields[2]).Enabled,
                    ((InputNumber)el.Fields[3]).Enabled,
                    ((InputNumber)el.Fields[4]).Enabled });
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_OpPointsMatrix_Line(chain, reset);
        }

        protected virtual void ChainUpdate_OpPointsMatrix_Line(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Reacts to edits in a matrix row. The sender must be an InputElement, and its id minus
        /// 500 must be a valid index into SelPerOpPoints; otherwise the edit is ignored.
        /// </summary>
        private void ChangeEvent_OpPointsMatrix_Line(object sender, InputChangeEventArgs e)
        {

            InputElement inpSender = sender as InputElement;

            if (inpSender != null)
            {
                int index = inpSender.ElementId - 500;
                // For example, an edit from element 505 while SelPerOpPoints holds 3 entries gives
                // index 5 and is dropped.
                if (index >= 0 && index < InputData.SelPerOpPoints.Count)
                {
                    var td = InputData.SelPerOpPoints[index];

                    bool bChanged = false;
                    // Each case records whether the value differs and then assigns it to the copy.
                    // Field 0, or any index outside 1 to 4, leaves bChanged false, so nothing is
                    // stored.
                    switch (e.fieldIndex)
                    {
                        case 1:
                            bChanged = td.Load != (double)e.value;
                            td.Load = (double)e.value;
                            break;
                        case 2:
                            bChanged = td.Temp0 != (double)e.value;
                            td.Temp0 = (double)e.value;
                            break;
                        case 3:
                            bChanged = td.TempCA != (double)e.value;
                            td.TempCA = (double)e.value;
                            break;
                        case 4:
                            bChanged = td.Wght != (double)e.value;
                            td.Wght = (double)e.value;
                            break;
                    }
                    if (bChanged)
                    {
                        this.BeginDataUpdate(false, false);
                        try
                        {
                            // The changed entry is written back inside the data-update bracket,
                            // and then the row hook runs in Chained mode with Normal reset.
                            InputData.SelPerOpPoints[index] = td;
                            ChainUpdate_OpPointsMatrix_Line(UIChainMode.Chained, UIResetMode.Normal);
                        }
                        finally
                        {
                            this.EndDataUpdate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the matrix. The header and rows are visible only in PAR or EER mode, or
        /// when the inherited module is ID_MLT. Among the rows, only those below NumbOfOpPoints are
        /// shown.
        /// </summary>
        protected void ShowOpPointsMatrixElements()
        {
            InputElement el;

            bool bVis = InputData.ModePAR || InputData.ModeEER || Calculation.InheritedModule == enModulID.ID_MLT;

            el = FindElement(128);
            if (el != null) el.IsVisible = bVis;

            for (int i = 0; i < 100; i++)
            {
                el = FindElement(500 + i);
                if (el == null) break;
                // For example, with NumbOfOpPoints = 3 and eight rows, ids 500 to 502 are shown
                // and ids 503 to 507 are hidden, even though all eight keep their values.
                el.IsVisible = bVis && i < InputData.NumbOfOpPoints;
            }



        }
        #endregion
        #region 60 INPUT: LiquidSubCooler
        /// <summary>
        /// Creates element 41 with a check button in field 0 and two empty field slots, then fills
        /// it in Reset mode.
        /// </summary>
        protected void AddInput_LiquidSubCooler()
        {
            // 60 INPUT: LiquidSubCooler
            InputElement el = new InputElement(41, InputElementType.CheckBoxNone, true,
                                new InputField[] {
                    new InputCheckButton( Calculation.Options.Lang, "F2HK_CUk", true, InputData.Flags_Subcooler, true ),
                    null,
                    null
                    }
                                );
            el.ChangeEvent += ChangeEvent_LiquidSubCooler;
            InputElements.Add(el);
            Update_LiquidSubCooler(UIChainMode.Unchained, UIResetMode.Reset, el);
        }


        protected void Update_LiquidSubCooler(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // 60 INPUT: Liquid Sub Cooler
            if (el == null)
            {
                el = FindElement(41);
                if (el == null) return;
            }

            // Unlike most updates in this class, the result's ErrorCode is not checked before its
            // Enabled and Value are applied.
            var result = Calculation.GetLiquidSubCoolerCheck(reset == UIResetMode.Reset);

            // The first flag controls the check button. The two trailing true flags cover the
            // empty slots.
            el.EnableFields(result.Enabled, true, true);

            // Only the element's field is set here. InputData.Flags_Subcooler changes only through
            // the change handler.
            el.SetField(0, result.Value);

            if (chain == UIChainMode.Chained)
                ChainUpdate_LiquidSubCooler(chain, reset);
        }

        protected virtual void ChainUpdate_LiquidSubCooler(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Only field 0, the check button, is handled. A toggle that differs from
        /// InputData.Flags_Subcooler is stored and passed to the chain hook in Normal mode.
        /// </summary>
        private void ChangeEvent_LiquidSubCooler(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)
            {
                if (InputData.Flags_Subcooler != (bool)e.value)
                {
                    this.BeginDataUpdate(false, false);
                    try
                    {
                        InputData.Flags_Subcooler = (bool)e.value;
                        this.ChainUpdate_LiquidSubCooler(UIChainMode.Chained, UIResetMode.Normal); 
                    }
                    finally
                    {
                        this.EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region 70 INPUT: Cooling Medium

        /// <summary>
        /// Creates element 42 as a label plus combo box for the cooling medium and fills it right
        /// away in Reset mode.
        /// </summary>
        protected void AddInput_CoolingMedium()
        {
            InputElement el = new InputElement(42, InputElementType.LabelComboBox, true,
                new InputField[] {
                    new InputLabel( Calculation.Options.Lang, "FWV_Medium", true, true ),
                    new InputComboBox( Calculation.Options.Lang, InputData.CoolingMedium, true )
                });
            el.ChangeEvent += ChangeEvent_CoolingMedium;
            InputElements.Add( el );
            Update_CoolingMedium( UIChainMode.Unchained, UIResetMode.Reset, el );
        }


        /// <summary>
        /// Rebuilds the medium list and writes the selected medium into the combo box and
        /// InputData.CoolingMedium.
        /// </summary>
        protected void Update_CoolingMedium(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // 40 INPUT: Cooling Medium
            if (el == null)
            {
                el = FindElement(42);
                if (el == null) return;
            }
            InputComboBox inp = (InputComboBox)el.Fields[1];

            // The list request takes no reset argument, so the reset mode only reaches the chain
            // hook.
            var result = Calculation.GetCoolingMediumList();
            List<ComboBoxElement> el1 = new List<ComboBoxElement>();

            if (result.ErrorCode == 0)
            {
                foreach (GetCoolingMediumListResult.cmdata c in result.Data)
                    el1.Add(new ComboBoxElement(Calculation.Options, c.text, false, c.type));
            }
            else
            {
                GlobalOptions.WriteLog(new string[] { "Update_CoolingMedium", "Error in GetCoolingMediumList()", result.ErrorText, Calculation.Input.ModulID.ToString() });
            }
            inp.UpdateComboBox(el1.ToArray(), result.NewItemIndex);
            // When result.Data is empty, the combo box still gets its items from UpdateComboBox,
            // but neither the combo value nor InputData.CoolingMedium is changed.
            if (result.Data.Count > 0)
                inp.Value = InputData.CoolingMedium = result.Data[inp.SelectedIndex].type;

            if (chain == UIChainMode.Chained)
                ChainUpdate_CoolingMedium( chain, reset );
        }
        
        protected virtual void ChainUpdate_CoolingMedium(UIChainMode chain, UIResetMode reset)
        {
        }


        /// <summary>
        /// Stores a changed medium from field 1 and runs the chain hook in Normal mode inside the
        /// data-update bracket.
        /// </summary>
        private void ChangeEvent_CoolingMedium(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                if (InputData.CoolingMedium != (enCoolMedium)e.value)
                {
                    this.BeginDataUpdate( false, false );
                    try
                    {
                        InputData.CoolingMedium = (enCoolMedium)e.value;
                        ChainUpdate_CoolingMedium( UIChainMode.Chained, UIResetMode.Normal );
                        
                    }
                    finally
                    {
                        this.EndDataUpdate();
                    }
                }
            }
        }


        #endregion

        #region 80 INPUT: Concentration of Water
        /// <summary>
        /// Creates element 43 with a label, a number field and a unit label. The initial 0 to 100
        /// limits are replaced by the limits from GetWaterConcEdit.
        /// </summary>
        protected void AddInput_WaterConc()
        {
            InputElement el = new InputElement(43, InputElementType.LabelEditLabel, true, 
                new InputField[] {
                    new InputLabel( Calculation.Options.Lang, "FWV_Conc", true, true ),
                    new InputNumber( Calculation.Options.Lang, InputData.WaterConc, true, 0, 100 ),
                    new InputLabel( Calculation.Options.Lang, "", false, true )
                });
            el.ChangeEvent += ChangeEvent_WaterConc;
            InputElements.Add(el);
            Update_WaterConc(UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected void Update_WaterConc(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // 100 INPUT: Concentration of Water [%]
            if (el == null)
            {
                el = FindElement(43);
                if (el == null) return;
            }

            // The edit result supplies the limits, the AutoText, the value, the unit, and whether
            // the number field is enabled. When ErrorCode is not zero, none of these is applied
            // and InputData.WaterConc is left as it was.
            var result = Calculation.GetWaterConcEdit(reset == UIResetMode.Reset);
            if (result.ErrorCode == 0)
            {
                var inp = el.Fields[1] as InputNumber;
                inp.Minimum = result.Min;
                inp.Maximum = result.Max;
                inp.AutoText = result.Text;
                el.SetField(1, result.Value);
                el.SetField(2, result.Unit);
                // The label and unit fields stay enabled. Only the number field follows
                // result.Enabled.
                el.EnableFields(true, result.Enabled, true);
                InputData.WaterConc = result.Value;
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_WaterConc(chain, reset);
        }

        protected virtual void ChainUpdate_WaterConc(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Stores a changed concentration from field 1. No chain hook is called here, so dependent
        /// inputs are not refreshed by this handler.
        /// </summary>
        private void ChangeEvent_WaterConc(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                if (InputData.WaterConc != (double)e.value)
                {
                    this.BeginDataUpdate( false, false );
                    try
                    {
                        InputData.WaterConc = (double)e.value;

                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region 90 INPUT: Passes

        /// <summary>
        /// Creates element 44 as a label plus combo box for the pass count and fills it right away
        /// in Reset mode.
        /// </summary>
        protected void AddInput_PassCount()
        {
            InputElement el = new InputElement(44, InputElementType.LabelComboBox, true, 
                new InputField[] {
                    new InputLabel( Calculation.Options.Lang, "FWV_Pass", true, true ),
                    new InputComboBox( Calculation.Options.Lang, InputData.PassCount, true )
                }); 
            el.ChangeEvent += ChangeEvent_PassCount;
            InputElements.Add( el );
            Update_PassCount( UIChainMode.Unchained, UIResetMode.Reset, el);
        }

        protected void Update_PassCount(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // 90 INPUT: Passes
            if (el == null)
            {
                el = FindElement(44);
                if (el == null) return;
            }
            InputComboBox inp = (InputComboBox)el.Fields[1];

            // The list request takes no reset argument.
            var result = Calculation.GetPassCountList();
            List<ComboBoxElement> el1 = new List<ComboBoxElement>();

            if (result.ErrorCode == 0)
            {
                // The combo items carry c.value, an int count, rather than an enum type, and the
                // change handler casts it back to int.
                foreach (GetPassCountListResult.pcdata c in result.Data)
                    el1.Add(new ComboBoxElement(Calculation.Options, c.text, false, c.value));
            }
            else
            {
                GlobalOptions.WriteLog(new string[] { "Update_PassCount", "Error in GetPassCountList()", result.ErrorText, Calculation.Input.ModulID.ToString() });
            }
            inp.UpdateComboBox(el1.ToArray(), result.NewItemIndex);
            if (result.Data.Count > 0)
                inp.Value = InputData.PassCount = result.Data[inp.SelectedIndex].value;

            if (chain == UIChainMode.Chained)
                ChainUpdate_PassCount( chain, reset ) ;
        }

        protected virtual void ChainUpdate_PassCount(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Stores a changed pass count from field 1 and runs the chain hook in Normal mode.
        /// </summary>
        private void ChangeEvent_PassCount(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                if (InputData.PassCount != (int)e.value)
                {
                    this.BeginDataUpdate( false, false );
                    try
                    {
                        InputData.PassCount = (int)e.value;
                        ChainUpdate_PassCount( UIChainMode.Chained, UIResetMode.Normal );
                    }
                    finally
                    {
                        EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region 50 INPUT: Condensating Temperature / Condensing Capacity
        /// <summary>
        /// Creates element 45 with a mode combo box in field 0, a number in field 1 and a unit
        /// label in field 2. The "°C" text and the 0-to-infinity limits are replaced by the edit
        /// result during the update that follows.
        /// </summary>
        protected void AddInput_CondTempCap()
        {
            InputElement el = new InputElement(45, InputElementType.ComboBoxEditLabel, true, 
                new InputField[] {
                    new InputComboBox( Calculation.Options.Lang, InputData.CondTempCapMode, true ),
                    new InputNumber( Calculation.Options.Lang, InputData.TempCond, true, 0, double.PositiveInfinity ),
                    new InputLabel( Calculation.Options.Lang, "°C", false, true )
                }); 
            el.ChangeEvent += ChangeEvent_CondTempCap;
            InputElements.Add(el);
            Update_CondTempCap( UIChainMode.Unchained, UIResetMode.Reset, el);
        } 

        /// <summary>
        /// Fills the mode list first and stores the selected mode in InputData.CondTempCapMode. It
        /// then fetches the edit result that sets the number's limits, text, value, unit and
        /// enabled state. The mode is already stored when GetCondTempCapEdit is called.
        /// </summary>
        protected void Update_CondTempCap(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // 50 INPUT: Condensating Temperature / Condensing Capacity
            if (el == null)
            {
                el = FindElement(45);
                if (el == null) return;
            }
            // Here the combo box is field 0, not field 1 as in the label-plus-combo inputs.
            InputComboBox inp = (InputComboBox)el.Fields[0];

            var result = Calculation.GetCondTempCapModeList();
            List<ComboBoxElement> el1 = new List<ComboBoxElement>();

            if (result.ErrorCode == 0)
            {
                foreach (GetCondTempCapModeListResult.listdata c in result.Data)
                    el1.Add(new ComboBoxElement(Calculation.Options, c.text, false, c.type));
            }
            else
            {
                GlobalOptions.WriteLog(new string[] { "Update_CondTempCap", "Error in GetCondTempCapModeList()", result.ErrorText, Calculation.Input.ModulID.ToString() });
            }
            inp.UpdateComboBox(el1.ToArray(), result.NewItemIndex);
            if (result.Data.Count > 0)
                inp.Value = InputData.CondTempCapMode = result.Data[inp.SelectedIndex].type;

            var edit = Calculation.GetCondTempCapEdit(reset == UIResetMode.Reset);

            // When the edit result has an error, the number field keeps its previous limits, value
            // and unit, and InputData.TempCond is not updated.
            if (edit.ErrorCode == 0)
            {
                var tmp = el.Fields[1] as InputNumber;
                tmp.Minimum = edit.Min;
                tmp.Maximum = edit.Max;
                tmp.AutoText = edit.Text;
                el.SetField(1, edit.Value);
                el.SetField(2, edit.Unit);
                el.EnableFields(true, edit.Enabled, true);
                InputData.TempCond = edit.Value;
            }
            if (chain == UIChainMode.Chained)
                ChainUpdate_CondTempCap(chain, reset);
        }

        protected virtual void ChainUpdate_CondTempCap(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Field 0 changes the mode, and field 1 changes the numeric value. Each is stored only
        /// when it differs from InputData.
        /// </summary>
        private void ChangeEvent_CondTempCap(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 0)
            {
                // Mode
                if (InputData.CondTempCapMode != (enCondTempCapMode)e.value)
                {
                    this.BeginDataUpdate(false, false);
                    try
                    {
                        InputData.CondTempCapMode = (enCondTempCapMode)e.value;
                        // After a mode change, the element is updated again in Reset mode so that
                        // the value, limits and unit are fetched for the new mode. The direct cast
                        // requires the sender to be an InputElement.
                        this.Update_CondTempCap(UIChainMode.Unchained, UIResetMode.Reset, (InputElement)sender);
                    }
                    finally
                    {
                        this.EndDataUpdate();
                    }
                }
            }
            else if (e.fieldIndex == 1)
            {
                // Value
                if (InputData.TempCond != (double)e.value)
                {
                    // A value edit opens the data update with true as the second argument, whereas
                    // the mode branch and the other handlers pass false.
                    this.BeginDataUpdate(false, true);
                    try
                    {
                        InputData.TempCond = (double)e.value;
                    }
                    finally
                    {
                        this.EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region 070 INPUT: Discharge Gas Temperature
        /// <summary>
        /// Creates element 47 with an unbounded number field. Update_DischargeGasTemp never sets
        /// Minimum or Maximum, so those bounds stay in place.
        /// </summary>
        protected void AddInput_DischargeGasTemp()
        {
            InputElement el = new InputElement(47, InputElementType.LabelEditLabel, true, 
                new InputField[] {
                    new InputLabel( Calculation.Options.Lang, "HSOS_TTh", true, true ),
                    new InputNumber( Calculation.Options.Lang, InputData.DischargeGasTemp, true, Double.NegativeInfinity, Double.PositiveInfinity ),
                    new InputLabel( Calculation.Options.Lang, string.Empty, false, true )
                }); 
            el.ChangeEvent += ChangeEvent_DischargeGasTemp;
            InputElements.Add(el);
            Update_DischargeGasTemp( UIChainMode.Unchained, UIResetMode.Reset, el);
        }

                            
        protected void Update_DischargeGasTemp(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // INPUT: Discharge Gas Temperature 
            if (el == null)
            {
                el = FindElement(47);
                if (el == null) return;
            }

            // The AutoText, value, unit and enabled state are applied, and
            // InputData.DischargeGasTemp is updated, only when ErrorCode is 0.
            var result = Calculation.GetDischargeGasTempEdit(reset == UIResetMode.Reset);

            if (result.ErrorCode == 0)
            {
                var tmp = el.Fields[1] as InputNumber;
                tmp.AutoText = result.Text;
                el.SetField(1, result.Value);
                el.SetField(2, result.Unit);
                el.EnableFields(true, result.Enabled, true);
                InputData.DischargeGasTemp = result.Value;
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_DischargeGasTemp(chain, reset);


        }

        protected virtual void ChainUpdate_DischargeGasTemp(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Stores a changed discharge gas temperature from field 1. No chain hook is called.
        /// </summary>
        private void ChangeEvent_DischargeGasTemp(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                double value = (double)e.value;

                if (InputData.DischargeGasTemp != value)
                {
                    this.BeginDataUpdate( false, false );
                    try
                    {
                        InputData.DischargeGasTemp = value;
                    }
                    finally
                    {
                        this.EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region 20 INPUT: Water Temperature Inlet
        /// <summary>
        /// Creates element 46 with a label, a number field and a unit label. The initial -273 to
        /// 300 limits are replaced by the limits from GetWaterInTempEdit when ErrorCode is 0.
        /// </summary>
        protected void AddInput_WaterInTemp()
        {
            InputElement el = new InputElement(46, InputElementType.LabelEditLabel, true, 
                new InputField[] {
                    new InputLabel( Calculation.Options.Lang, "FWV_TWE", true, true ),
                    new InputNumber( Calculation.Options.Lang, InputData.WaterInTemp, true, -273.0, 300.0 ),
                    new InputLabel( Calculation.Options.Lang, "", false, true )

                }); 
            el.ChangeEvent += ChangeEvent_WaterInTemp;
            InputElements.Add(el);
            Update_WaterInTemp( UIChainMode.Unchained, UIResetMode.Reset, el );
        }

        protected void Update_WaterInTemp(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // 120 INPUT: Water inlet Temperature
            if (el == null)
            {
                el = FindElement(46);
                if (el == null) return;
            }

            // The reset mode is passed on as a bool. A failed result leaves both the field and
            // InputData.WaterInTemp unchanged.
            var result = Calculation.GetWaterInTempEdit(reset == UIResetMode.Reset);

            if (result.ErrorCode == 0)
            {
                var tmp = el.Fields[1] as InputNumber;
                tmp.Minimum = result.Min;
                tmp.Maximum = result.Max;
                tmp.AutoText = result.Text;
                el.SetField(1, result.Value);
                el.SetField(2, result.Unit);
                el.EnableFields(true, result.Enabled, true);
                InputData.WaterInTemp = result.Value;
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_WaterInTemp(chain, reset);
        }

        protected virtual void ChainUpdate_WaterInTemp(UIChainMode chain, UIResetMode reset)
        {
        }

        /// <summary>
        /// Stores a changed inlet temperature from field 1. No chain hook is called.
        /// </summary>
        private void ChangeEvent_WaterInTemp(object sender, InputChangeEventArgs e)
        {
            if (e.fieldIndex == 1)
            {
                double value = (double)e.value;

                if (InputData.WaterInTemp != value)
                {
                    this.BeginDataUpdate( false, false );
                    try
                    {
                        InputData.WaterInTemp = value;
                    }
                    finally
                    {
                        this.EndDataUpdate();
                    }
                }
            }
        }
        #endregion

        #region 130 INPUT: Water Outlet Temperature or Volume Flow
        /// <summary>
        /// Creates element 48 with a mode combo box, a number field and a unit label, using the
        /// same layout as the condensing input. The "°C" text and the limits are replaced during
        /// the update that follows.
        /// </summary>
        protected void AddInput_WaterOutTempVol()
        {
            InputElement el = new InputElement(48, InputElementType.ComboBoxEditLabel, true, 
                new InputField[] {
                    new InputComboBox( Calculation.Options.Lang, InputData.WaterOutTempVolMode, true ),
                    new InputNumber( Calculation.Options.Lang, InputData.WaterOutTempVol, true, 0, double.PositiveInfinity ),
                    new InputLabel( Calculation.Options.Lang, "°C", false, true )
                }); 
            el.ChangeEvent += ChangeEvent_WaterOutTempVol;
            InputElements.Add(el);
            Update_WaterOutTempVol( UIChainMode.Unchained, UIResetMode.Reset, el );
        }

        /// <summary>
        /// Stores the selected mode in InputData.WaterOutTempVolMode before requesting the edit
        /// result. It then applies that result's limits, AutoText, value, unit and enabled state,
        /// and writes the value to InputData.WaterOutTempVol.
        /// </summary>
        protected void Update_WaterOutTempVol(UIChainMode chain, UIResetMode reset, InputElement el = null)
        {
            // 130 INPUT: Water Outlet Temperature or Volume Flow
            if (el == null)
            {
                el = FindElement(48);
                if (el == null) return;
            }
            InputComboBox inp = (InputComboBox)el.Fields[0];

            var result = Calculation.GetWaterOutTempVolModeList();
            List<ComboBoxElement> el1 = new List<ComboBoxElement>();

            if (result.ErrorCode == 0)
            {
                foreach (GetWaterOutTempVolModeListResult.listdata c in result.Data)
                    el1.Add(new ComboBoxElement(Calculation.Options, c.text, false, c.type));
            }
            else
            {
                GlobalOptions.WriteLog(new string[] { "Update_WaterOutTempVol", "Error in GetWaterOutTempVolModeList()", result.ErrorText, Calculation.Input.ModulID.ToString() });
            }
            // After a failed mode-list request, the combo box is rebuilt with no items, but the
            // edit part below still runs.
            inp.UpdateComboBox(el1.ToArray(), result.NewItemIndex);
            if (result.Data.Count > 0)
                inp.Value = InputData.WaterOutTempVolMode = result.Data[inp.SelectedIndex].type;

            var edit = Calculation.GetWaterOutTempVolEdit(reset == UIResetMode.Reset);

            if (edit.ErrorCode == 0)
            {
                var tmp = el.Fields[1] as InputNumber;
                tmp.Minimum = edit.Min;
                tmp.Maximum = edit.Max;
                tmp.AutoText = edit.Text;
                el.SetField(1, edit.Value);
                el.SetField(2, edit.Unit);
                el.EnableFields(true, edit.Enabled, true);
                InputData.WaterOutTempVol = edit.Value;
            }

            if (chain == UIChainMode.Chained)
                ChainUpdate_WaterOutTempVol( chain, reset);
        }

        /// <summary>
        /// Empty in this class. A derived class can override it to react after the water outlet
        /// input has been refreshed in Chained mode.
        /// </summary>
        protected virtual void ChainUpdate_WaterOutTempVol(UIChainMode chain, UIResetMode reset)
        {
        }
        #endregion
    }
}
