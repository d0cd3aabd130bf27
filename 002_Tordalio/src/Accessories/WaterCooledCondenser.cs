/*
 * Sizes a water-cooled condenser for each compressor from the main calculation's results, then
 * formats the outcomes into display rows. Init must run first, because it creates the separate
 * condenser calculation that every later step reads and writes through WVCalc. Calculate walks
 * each circuit and compressor. For each one it finds the highest-capacity operating point and the
 * selected operating point, and passes both to CalculateWCC_DLL. Each design run refills
 * WVCalc.Output.CalcResList, which is then turned into the compressor's ResultBuffer rows, its
 * type list and its single shown Result. Enabled and SelectedOpPoint live in the main
 * calculation's input, so the accessory and that calculation share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TordalioTypes;
using BelraNex;
using TechnicalDataBuilder = Tordalio; // its Converter is Tordalio.Converter


namespace Tordalio.Accessories
{
    public class WaterCooledCondenser : AccessoryBase
    {
        #region "Properties"
        /// <summary>
        /// Null until Init runs, so WVCalc must not be used before then.
        /// </summary>
        private CalculationWV wvcalc;
        public CalculationWV WVCalc { get { return wvcalc; } }
        // enabled = true, the accessory should be considered during the calculation 

        public override bool Enabled
        {
            get
            {
                return Calculation.Input.WaterCooledCondenserEnabled;
            }
            set
            {
                // The value is written and the event fired only on a real change, so assigning the
                // current value raises nothing.
                if (Calculation.Input.WaterCooledCondenserEnabled != value)
                {
                    Calculation.Input.WaterCooledCondenserEnabled = value;
                    FireOnEnabledEvent();
                }
            }
        }

        // Selection of a rated operation condition by the user

        public override enAccOpPoints SelectedOpPoint
        {
            get { return Calculation.Input.WaterCooledCondenserSelectedOpPoint; }
            set { Calculation.Input.WaterCooledCondenserSelectedOpPoint = value; }
        }

        public override enAccKind Type { get { return enAccKind.WaterCooledCondenser; } }
        #endregion

        #region "Methods"
        public override void Init(CalculationBase calc)
        {
            base.Init(calc);
            // The condenser calculation gets the refrigerant here, and again before every design
            // run in CalculateWCC_DLL, so later refrigerant changes are picked up.
            wvcalc = new CalculationWV(calc.User, null);
            WVCalc.Input.Refrigerant = Calculation.Input.Refrigerant;
            Enabled = calc.Input.WaterCooledCondenserEnabled;
            SelectedOpPoint = calc.Input.WaterCooledCondenserSelectedOpPoint;
        }
        public override string GetSelectedAccessoryType(int index)
        {
            return Calculation.Input.GetWaterCooledCondenserSelectedType(index);
        }
        public override void SetSelectedAccessoryType(int index, string type)
        {
            Calculation.Input.SetWaterCooledCondenserSelectedType(index, type);
        }
        public override void Reset()
        {
            base.Reset();
            // Stores the enum's zero value as the selected operating point.
            SelectedOpPoint = 0;
            CombiResult.Clear();
        }
        #endregion

        #region "WCC"
        public WaterCooledCondenser() { CombiUse = false; }
        /// <summary>
        /// AccessoryType (+Dp) "Compact Water Condenser - Mindestvolumenstrom/durchflussgeschwindigkeit"
        /// </summary>
        public override string AccessoryType { get { return Calculation.User.GetToken("FWV_Titel"); } }
        /// <summary>
        /// Empties each compressor's type list and result, then the condenser results.
        /// FillSelectedResult(0, 0) copies a row only if compressor 0 still has one buffered, but
        /// it always rebuilds the combined result, which the next lines clear again.
        /// </summary>
        public virtual void ClearResult()
        {
            foreach (AccessoryCompressor comp in base.Compressors)
            {
                comp.AccessoryTypes.Clear();
                comp.ClearResult();
            }
            WVCalc.Output.CalcResList.Clear();
            FillSelectedResult(0, 0);
            CombiResult.Clear();
            CombiHint.Clear();
            CombiError.Clear();           
        }
        public override void Calculate()
        {
            base.Calculate();
            // Zero means no fixed operating point, so GetOpPointAndCalcRes picks the highest
            // condensing capacity.
            int sel_opno = 0;
            int dp_opno;
            int res_opno;
            int wcr_idx;
            // Runs across both circuits and serves as the index into Compressors. For example, two
            // compressors in circuit 1 and one in circuit 2 give indexes 0, 1 and 2.
            int wcr_ctr = 0;
            double dp_cap;

            if (Enabled)
            {
                try
                {
                    
                    if (Calculation.Output != null)
                    {
                        if (SelectedOpPoint != enAccOpPoints.Auto)
                        {
                            sel_opno = (int)SelectedOpPoint;
                        }
                        // The second circuit is included only when it has at least one compressor.
                        int num_circle = 1;
                        if (Calculation.Input.GetNumbOfCompr(2) > 0)
                        {
                            num_circle = 2;
                        }
                        for (int circle = 1; circle <= num_circle; circle++)
                        {
                            int compr = Calculation.Input.GetNumbOfCompr(circle);
                            for (int cmpr = 1; cmpr <= compr; cmpr++)
                            {
                                // The first call (selop 0) yields the highest-capacity operating
                                // point, which becomes the recommended point. Its wcr_idx and
                                // dp_cap are overwritten by the second call, so the design runs on
                                // the selected point's row.
                                GetOpPointAndCalcRes(0, circle, cmpr, out dp_opno, out wcr_idx, out dp_cap);     // Get Dp condition
                                GetOpPointAndCalcRes(sel_opno, circle, cmpr, out res_opno, out wcr_idx, out dp_cap); // Get Selected condition
                                CalculateWCC_DLL(res_opno, wcr_idx, wcr_ctr, dp_opno);
                                wcr_ctr++;
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // An exception stops the whole loop, so compressors not yet reached keep their
                    // earlier results.
                    SetErrorAndHints(-9990, ex.Message);
                }
                
            }
            else
            {
                SetErrorAndHints(-9001, "");
            }
        }

        /// <summary>
        /// Scans the main result list for rows of this circuit and compressor at capacity step 1.
        /// With selop above 0, the last row whose OppointNo matches wins. With selop 0, the row
        /// with strictly the highest CapacityCond wins, and the first one wins among ties. For
        /// example, capacities 10, 25 and 25 at points 1, 2 and 3 give opno 2. If nothing
        /// qualifies, all outputs stay 0.
        /// </summary>
        public void GetOpPointAndCalcRes(int selop, int circle, int compno, out int opno, out int csresidx, out double maxcapa)
        {
            opno = 0;
            csresidx = 0;
            maxcapa = 0;
            int ctr = -1;
            foreach (OpPointResult res in Calculation.Output.CalcResList)
            {
                ctr++;
                if (res.CircleNo == circle && res.ComprNo == compno && res.CapStepNo == 1)
                {
                    // && binds tighter than ||, so these are two separate alternatives: an exact
                    // point match, or auto mode with a larger capacity.
                    if (selop > 0 && selop == res.OppointNo || selop == 0 && res.CapacityCond > maxcapa)
                    {
                        opno = res.OppointNo;
                        maxcapa = res.CapacityCond;
                        csresidx = ctr;
                    }
                }
            }

        }


        public virtual void CalculateWCC_DLL(int opno, int csresidx, int cpidx, int recopno)
        {
            WVCalc.Output.Clear();

            WVCalc.Input.Flags_BIM = WVCalc.Options.UserGroup == enUserGroup.BIM ? true : false;
            WVCalc.Input.Flags_OEM = WVCalc.Options.UserGroup == enUserGroup.OEM ? true : false;
            WVCalc.Input.Flags_IncludeSubcooler = WVCalc.Options.IncludeSubcooler;
            WVCalc.Input.Flags_PreselCapa = true;
            WVCalc.Input.Refrigerant = Calculation.Input.Refrigerant;
            // If the row index is out of range, the method returns with an empty output. The
            // compressor's buffers are then left untouched.
            if (Calculation.Output != null && Calculation.Output.CalcResList.Count > csresidx)
            {
                WVCalc.Input.Capacity = Calculation.Output.CalcResList[csresidx].CapacityCond;
            }
            else
            {
                WVCalc.Input.Capacity = 0;
                return;
            }

            // opno counts from 1 and the op-point list counts from 0, so op point 3 reads entry 2.
            WVCalc.Input.Temp0 = Calculation.Input.GetSelPerOpPoints(opno - 1).Temp0;
            // In PAR mode the condensing temperature comes from the operating point; otherwise one
            // global value is used.
            if (Calculation.Input.ModePAR)
            {
                WVCalc.Input.TempCond = Calculation.Input.GetSelPerOpPoints(opno - 1).TempCA;
            }
            else
            {
                WVCalc.Input.TempCond = Calculation.Input.TempCond;
            }
            WVCalc.Input.TempLiquid = Calculation.Input.TempLiquid;
            LWV_Design Fcl = new LWV_Design(WVCalc.Input, WVCalc.Options);
            int ret = 0;
            string etxt = "";
            try
            {
                // A negative return is an error code. For example, -12 looks up token "Err_12" and
                // produces "text: detail [12]".
                ret = Fcl.Invoke(false);
                if (ret < 0)
                {
                    etxt = DataBase.Token("Err_" + (ret * -1).ToString(), WVCalc.Options.Lang);
                    if (Fcl.ErrorText != "")
                    {
                        etxt = etxt + ": " + Fcl.ErrorText;
                    }
                    etxt = etxt + " [" + (ret * -1).ToString() + "]";
                }
            }
            catch (Exception ex)
            {
                // Any exception from the design routine is turned into this fixed code, so it
                // follows the same error path.
                ret = -999956;
                etxt = "Internal Error [" + ex.Message + "]";
            }
            // On error the result list stays empty. The buffer therefore ends up with no rows,
            // FillSelectedResult copies nothing, and the compressor keeps this error.
            if (ret < 0)
            {
                WVCalc.Output.FatalErrorNr = ret;
                WVCalc.Output.FatalErrorTxt = etxt;
                Compressors[cpidx].Error = ret;
                Compressors[cpidx].ErrorText = etxt;
            }
            else
            {
                int pass = 0;
                foreach (LWV_Design_OutputData od in Fcl.Output.o_Data)
                {
                    pass++;
                    // Each design output becomes one result, tagged with both the selected and the
                    // recommended operating point.
                    OpPointResult res = WVCalc.CalculateSingle_myres(od, WVCalc.Input, WVCalc.Options, Fcl.Hint);
                    res.RecommOppointNo = recopno;                    
                    res.OppointNo = opno;
                    WVCalc.Output.CalcResList.Add(res);
                }
            }
            // The order matters: rows must be buffered before the recommendation text is written
            // into them, and before row 0 is copied for display.
            WriteToResultBuffer(cpidx);
            GetAccessoryTypeListWCC(cpidx);
            FillSelectedResult(cpidx, 0);
            
        }


        #region "buffer"
        /// <summary>
        /// From CalcRes write to reultlist for COmpressor selector
        /// </summary>
        /// <param name="cpidx"></param>
        public virtual void WriteToResultBuffer(int cpidx)
        {
            // An index past the compressor list is skipped silently. Otherwise the buffer is
            // rebuilt from the current condenser results.
            if (Compressors.Count > cpidx)
            {
                Compressors[cpidx].ResultBuffer.Clear();
                foreach (OpPointResult calc in WVCalc.Output.CalcResList)
                {
                    AccResultList rl = new AccResultList();
                    rl.Error = calc.ErrorNr;
                    // The compressor number is the 1-based position in Compressors, not the
                    // circuit's own numbering.
                    rl.ComprNo = cpidx + 1;
                    rl.ComprTitle = Compressors[cpidx].CompressorName;
                    rl.Type = calc.ComprType;
                    rl.SelectText = calc.ComprType;
                    rl.OppointNo = calc.OppointNo;
                    rl.RecommOpPoint = calc.RecommOppointNo;
                    rl.OCPass = calc.PassCnt.ToString("0");
                    // Every row shows the same design capacity, the input value, whatever the
                    // result's own maximum capacity is.
                    rl.WV_QC = Converter.DblStr(WVCalc.Input.Capacity, "A") + " " + TechnicalDataBuilder.Converter.Units(enUnits.Q, Calculation.Options.IpUnits);
                    rl.WV_Qwmax = Converter.DblStr(calc.CapacityMax, "A") + " " + TechnicalDataBuilder.Converter.Units(enUnits.Q, Calculation.Options.IpUnits);
                    rl.OCTWO = calc.TempWaterOut.ToString("0.00") + " " + TechnicalDataBuilder.Converter.Units(enUnits.T, Calculation.Options.IpUnits);
                    rl.OCVI = Converter.DblStr(calc.VolFlow, "A") + " " + TechnicalDataBuilder.Converter.Units(enUnits.V2, Calculation.Options.IpUnits);
                    rl.WV_Volmin = Converter.DblStr(calc.VolFlowMin, "A") + " " + TechnicalDataBuilder.Converter.Units(enUnits.V2, Calculation.Options.IpUnits);
                    rl.WV_Volmax = Converter.DblStr(calc.VolFlowMax, "A") + " " + TechnicalDataBuilder.Converter.Units(enUnits.V2, Calculation.Options.IpUnits);
                    rl.WV_WI = Converter.DblStr(calc.FlowSpeedMax, "A") + " " + TechnicalDataBuilder.Converter.Units(enUnits.V2, Calculation.Options.IpUnits);
                    rl.OCDP = Converter.DblStr(calc.PressDrop, "A") + " " + TechnicalDataBuilder.Converter.Units(enUnits.psi, Calculation.Options.IpUnits);
                    Compressors[cpidx].ResultBuffer.Add(rl);
                }
            }
        }

        /// <summary>
        /// from a single result from the bufer write to current result, to be use to be shown
        /// </summary>
        /// <param name="cpidx"></param>
        /// <param name="wccresidx"></param>
        public virtual void FillSelectedResult(int cpidx, int wccresidx)
        {
            // Copies nothing if either index is out of range. The combined result below is still
            // rebuilt.
            if (Compressors.Count > cpidx && Compressors[cpidx].ResultBuffer.Count > wccresidx)
            {
                Compressors[cpidx].Result.Clear();
                Compressors[cpidx].Result.Add(Compressors[cpidx].ResultBuffer[wccresidx]);  // Add result per result in order to show recommendation text
                // The shown row's error replaces any error already on the compressor.
                Compressors[cpidx].Error = Compressors[cpidx].ResultBuffer[wccresidx].Error;
            }
            CombiResult.Clear();
            CombineResult();
        }


        /// <summary>
        ///  Write Acessory type string to show in interface after calculation
        /// </summary>
        /// <param name="cpidx"></param>
        public virtual void GetAccessoryTypeListWCC(int cpidx)
        {
            int circle = Compressors[cpidx].CircleNo;
            int cmpr = Compressors[cpidx].ComprNo;
            string rectype = "";
            List<KeyValuePair<String, String>> AccessoryTypeList = new List<KeyValuePair<string, string>>();
            if (WVCalc.Output.CalcResList.Count > 0)
            {
                foreach (OpPointResult aply in WVCalc.Output.CalcResList)
                {
                    // The key is the plain type name and the value adds the pass count, for
                    // example "X (2 Pass)".
                    string txt = aply.ComprType + " (" + aply.PassCnt.ToString() + " Pass)";
                    string txt2 = aply.ComprType;
                    AccessoryTypeList.Add(new KeyValuePair<String, String>(txt2, txt));
                    // Only the first result sets the recommendation. With no results it stays
                    // empty.
                    if (string.IsNullOrEmpty(rectype)) rectype = txt; // first is also recommended
                }
            }
            
            Compressors[cpidx].AccessoryTypes = AccessoryTypeList;
            foreach (AccResultList res in Compressors[cpidx].ResultBuffer)
            {
                // Every buffered row gets the same recommendation text, whichever row is later
                // shown.
                res.RecommText = rectype;                
            }


        }



        #endregion
        #endregion



        
    }
}
