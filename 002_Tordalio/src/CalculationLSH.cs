/*
 * Runs the LSH module's compressor calculations and supplies the lists, edit ranges, result matrix
 * rows and drawing values that the user interface reads. CalculateSingle and CalculateSEPR both
 * build an LLSH_Design from the current Input and Options, call Invoke, turn negative return codes
 * into localized messages, and fill Output.CalcResList before GetResultMatrix lays out the
 * display. CalculateSEPR walks thirteen labelled operating points and temporarily overwrites Input
 * fields such as Temp0, TempAmbient, CapReg, Flags_BIM and FCMotorFrequence. It then prunes the
 * variant rows by best SEPR and feeds seven rows into WBSEPR_SEPRCoefficient. Several getters,
 * such as GetLimitsDrawingData_TC, depend on the fixed row positions that CalculateSEPR produces.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using System;
using System.Collections.Generic;
using System.Resources;
using BelraNex;

namespace Tordalio
{
    /// <summary>
    /// Specialises CalculationBase for the LSH module; Input and Output come from the base class
    /// and are shared by every method here.
    /// </summary>
    public class CalculationLSH : CalculationBase
    {
        #region Internal fields
        /// <summary>
        /// Optional; every use goes through ?., so a null client turns all tracking in
        /// CalculateSingle off without any other change in behaviour.
        /// </summary>
        private readonly TelemetryClient telemetryClient;
        #endregion

        /// <summary>
        /// Fills the default inputs after the base defaults: R404A, standard series, capacity
        /// preselection with 9.0 at -10 evaporating and 45 condensing.
        /// </summary>
        protected override void InitInputData()
        {
            base.InitInputData();

            Input.ModulID = enModulID.LSH;
            Input.Refrigerant = enRef.R404A;
            Input.Series = enSeries.Standard;
			Input.Flags_PreselCapa = true;
			Input.Capacity = 9.0;
			Input.Temp0 = -10.0;
			Input.TempCond = 45.0;

            // TempLiquid 0 applies under the LiquidSubcooling mode set just above it.
            Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
            Input.TempLiquid = 0.0;
            
            Input.SucTempMode = enSucTempMode.SuctionTemp;
            Input.TempSuction = 20.0;

            // With WithoutFC all frequency-converter values are zeroed, because those fields only
            // matter for FC types.
            Input.FCType = enFCType.WithoutFC;
            Input.FCMaxVoltage = (0);
            Input.FCMotorFrequence = (0);
            Input.FCPowerFrequence = (0);
            Input.FCVoltage = (0);
        }

        #region dispose / destruct 

        /// <summary>
        /// Only detaches the input event handlers; without this the Input object would keep calling
        /// into a disposed calculation.
        /// </summary>
        public override void Dispose()
        {
            this.UnregisterInputEvents();
        }

        #endregion

        #region input events

        /// <summary>
        /// Must remove exactly the handlers that RegisterInputEvents adds, in any order; a handler
        /// added there but not removed here stays attached to Input.
        /// </summary>
        protected override void UnregisterInputEvents()
        {
            base.UnregisterInputEvents();

            Input.Flags_PreselCapaChanged -= Input_Flags_PreselCapaChanged;
            Input.RefrigerantChanged -= Input_RefrigerantChanged;
            Input.Flags_UsefulSuperheatChanged -= Input_Flags_UsefulSuperheatChanged;
            Input.SeriesChanged -= Input_SeriesChanged;
            Input.ComprKindChanged -= Input_ComprKindChanged;
            Input.OpModeChanged -= Input_OpModeChanged;
            Input.LiqTempModeChanged -= Input_LiqTempModeChanged;
            Input.CapRegChanged -= Input_CapRegChanged;
            Input.ModeEERChanged -= Input_ModeEERChanged;
			Input.UsageTypeChanged -= Input_UsageTypeChanged;
        }

        /// <summary>
        /// Each += here needs a matching -= in UnregisterInputEvents, otherwise a second
        /// registration would run the handler twice per change.
        /// </summary>
        protected override void RegisterInputEvents()
        {
            base.RegisterInputEvents();

            Input.Flags_PreselCapaChanged += Input_Flags_PreselCapaChanged;
            Input.RefrigerantChanged += Input_RefrigerantChanged;
            Input.Flags_UsefulSuperheatChanged += Input_Flags_UsefulSuperheatChanged;
            Input.SeriesChanged += Input_SeriesChanged;
            Input.ComprKindChanged += Input_ComprKindChanged;
            Input.OpModeChanged += Input_OpModeChanged;
            Input.LiqTempModeChanged += Input_LiqTempModeChanged;
            Input.CapRegChanged += Input_CapRegChanged;
            Input.ModeEERChanged += Input_ModeEERChanged;
			Input.UsageTypeChanged += Input_UsageTypeChanged;
        }

        /// <summary>
        /// Switching EER mode resets the compressor setup, chooses the matching calculation method
        /// and rebuilds the operating-point matrix.
        /// </summary>
        private void Input_ModeEERChanged(object sender, EventArgs e)
        {
            // Slot 1 gets one compressor and slot 2 none, so a single-compressor layout is
            // restored on every mode change.
            Input.SetNumbOfCompr(1, 1);
            Input.SetNumbOfCompr(2, 0);

            if (Input.ModeEER)
            {
                Input.CalcMethod = enCalcMethod.SEPR;
            }
            else
            {
                Input.CalcMethod = enCalcMethod.Points1;
            }
            // Runs after CalcMethod is set, so the rebuilt matrix reflects the newly chosen
            // method.
            this.GetOpPointsMatrix(true);
        }

		/// <summary>
		/// The usage type decides the SEPR capacity factors, so the operating-point matrix is
		/// rebuilt with the same call the EER handler uses.
		/// </summary>
		private void Input_UsageTypeChanged(object sender, EventArgs e)
        {
            this.GetOpPointsMatrix(true);
        }

		/// <summary>
		/// Keeps LimitTrigger_CapReg equal to CapReg after every capacity-regulation change.
		/// </summary>
		private void Input_CapRegChanged(object sender, EventArgs e)
        {
            Input.LimitTrigger_CapReg = Input.CapReg;
        }

        private void Input_ComprKindChanged(object sender, EventArgs e)
        {
        }

        private void Input_SeriesChanged(object sender, EventArgs e)
        {
        }

        private void Input_OpModeChanged(object sender, EventArgs e)
        {
        }

		private void Input_LiqTempModeChanged(object sender, EventArgs e)
        {
        }

		private void Input_Flags_UsefulSuperheatChanged(object sender, EventArgs e)
        {
        }

        private void Input_RefrigerantChanged(object sender, EventArgs e)
        {
        }

		/// <summary>
		/// Toggling capacity preselection triggers the same reset as an EER mode change: compressor
		/// counts, calculation method and operating-point matrix.
		/// </summary>
		private void Input_Flags_PreselCapaChanged(object sender, EventArgs e)
        {
            this.Input_ModeEERChanged(sender, e); 
        }

        protected override void CreateAccessories()
        {
            base.CreateAccessories();
        }
        #endregion

        #region constructor / destructor

        /// <summary>
        /// Both arguments are optional; the base constructor receives the user before ModulID is
        /// set here.
        /// </summary>
        public CalculationLSH(UserData user = null, TelemetryClient telemetryClient = null)
            : base(user)
        {
            // ModulID is set here as well as in InitInputData, so Input is tagged LSH no matter
            // which runs first.
            Input.ModulID = enModulID.LSH;

            this.telemetryClient = telemetryClient;
        }

        #endregion

        /// <summary>
        /// Reports LSH to callers that ask which module this calculation stands for.
        /// </summary>
        public override enModulID InheritedModule { get { return enModulID.LSH; } }

        #region calculate
        /// <summary>
        /// Calculates one operating point, either listing result rows per compressor type or, on
        /// error, filling the fatal fields and possibly links to neighbouring types.
        /// </summary>
        public override void CalculateSingle()
        {
            // Output is cleared first so rows from an earlier run cannot mix with this one.
            Output.Clear();
            Input.Flags_BIM = Options.UserGroup == enUserGroup.BIM;
            Input.Flags_OEM = Options.UserGroup == enUserGroup.OEM;
            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;

            // The design object reads Input and Options as they stand at this point, including the
            // three flags set just above.
            var lshDesign = new LLSH_Design(Input, Options);

            int iMessage = 0;
            string sMessage = "";

            try
            {
                // With a client present, the Invoke call is bracketed by a start event, a
                // dependency operation and an end event; with a null client the using gets a null
                // resource, which C# allows, and nothing is disposed.
                this.telemetryClient?.TrackEvent("CalculationLSH.CalculateSingle.lshDesign_Invoke-Start");
                using (this.telemetryClient?.StartOperation<DependencyTelemetry>("CalculationLSH.CalculateSingle.lshDesign_Invoke"))
                {
                    iMessage = lshDesign.Invoke();
                }
                this.telemetryClient?.TrackEvent("CalculationLSH.CalculateSingle.lshDesign_Invoke-End");
                // A negative Invoke result is an error code; zero and positive values count as
                // success.
                if (iMessage < 0)
                {
                    // Example: iMessage -12 gives the localized token "Err_12", then ": " plus
                    // ErrorText only if that text is not empty, then " [12]".
                    sMessage = DataBase.Token(("Err_" + (iMessage * -1).ToString()), Options.Lang) + (lshDesign.ErrorText != "" ? ": " + lshDesign.ErrorText : "") + " [" + (iMessage * -1).ToString() + "]";
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes this fixed negative code with the exception text, so the
                // error path below handles it like a design error.
                iMessage = -999966;
                sMessage = "Internal Error [" + ex.Message + "]";
            }

			// Presets and user history are written whether or not the calculation failed.
			GetPresetList();
            WriteUserHistory(enLoggingEvents.CALC_SINGLE);
            if (iMessage < 0)
            {
                Output.FatalErrorNr = iMessage;
                Output.FatalErrorTxt = sMessage;

                // Without capacity preselection a failed type gets a two-row matrix whose cells
                // point to the next larger and next smaller type in ComprList.
                if (!Input.Flags_PreselCapa)
				{
					Output.ResMatrix.Mx.Clear();
					List<ResultMatrixCell> osRowList = new List<ResultMatrixCell>();

					ResultMatrixCell osCell = new ResultMatrixCell();
					osCell.Text1 = "";
					osCell.Style = "";
					if (Input.ComprList.Count > 0)
					{
						// FindIndex yields -1 when ComprType is not in the list; then pos < Count
						// - 1 holds and the link points to ComprList[0].
						int pos = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
						// Example: list [a, b, c] with ComprType b gives pos 1, so this row links
						// c and the next row links a; for c this row stays a plain empty cell.
						if (pos < (Input.ComprList.Count - 1))
						{
							osCell = new ResultMatrixCell();
							osCell.Special = "TYPVORG_GR";
							osCell.Link = Input.ComprList[pos + 1];
						}
					}
					osRowList.Add(osCell);
					Output.ResMatrix.Mx.Add(osRowList);

					osRowList = new List<ResultMatrixCell>();
					osCell = new ResultMatrixCell();
					osCell.Text1 = "";
					osCell.Style = "";
					if (Input.ComprList.Count > 0)
					{
						int pos = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
						// Only a type with a predecessor gets the smaller-type link; the first
						// entry, or a type not found, leaves the cell empty.
						if (pos > 0)
						{
							osCell = new ResultMatrixCell();
							osCell.Special = "TYPVORG_KL";
							osCell.Link = Input.ComprList[pos - 1];
						}
					}
					osRowList.Add(osCell);
					Output.ResMatrix.Mx.Add(osRowList);
				}
            }
            else
            {
                var i = 0;
                // i counts only rows with a non-blank type, so i == 1 marks the first real result,
                // not the first array entry.
                foreach (LLSH_Design_OutputData o in lshDesign.Output.o_Data)
                {
                    // Blank type names mark unused output slots and are skipped.
                    if (o.o_Typ.Trim() != "")
                    {
                        i += 1;

                        OpPointResult res = new OpPointResult();
                        res.CRStep = Input.CapReg.ToString() + "%";
                        res.CRStepNo = 1;

                        res.ComprType = o.o_Typ.Trim();
                        // The mode code from the design output is turned into an operating mode
                        // with the compressor type as context.
                        res.OpMode = OpModeFromDLL(o.o_Op, res.ComprType);
                        res.Capacity = o.o_Q;
                        res.CapacityEvap = o.o_QU;
                        res.PowerConsum = o.o_P;
                        res.CurrentConsum = o.o_I;
                        res.MassFlowLow = o.o_ML;
                        res.MassFlow = o.o_MH;
                        res.TempCond = o.o_TC;
                        res.TempCondAmb = o.o_DT;
                        res.TempLiquidSubc = o.o_DTU;

                        res.MotorCode = o.o_MC;
                        res.VoltageRange = o.o_VR;
                        res.MotorID = o.o_Net;

                        // o_DS 1 maps to PW, 2 to Dreieck, and any other value, including 0, falls
                        // back to Stern.
                        switch (o.o_DS)
                        {
                            case 1:
                                res.MotorDesign = enMotorWindingType.PW;
                                break;
                            case 2:
                                res.MotorDesign = enMotorWindingType.Dreieck;
                                break;
                            default:
                                res.MotorDesign = enMotorWindingType.Stern;
                                break;
                        }
                        res.MotorVoltage = o.o_OV;

                        res.ComprTypeMC = res.ComprType + "-" + res.MotorCode;
                        // The internal name depends on the refrigerant too, so the same displayed
                        // type can map to different internal names.
                        res.ComprTypeInt = Converter.InternalComprName(res.ComprType, enModulID.LSH, Input.Refrigerant);

                        // Only the first listed type is written back to Input.ComprType; later
                        // rows do not change it.
                        if (i == 1)
                        {
                            // damit ggf. die Kaeltemittelumschaltung funktioniert !!!
                            Input.ComprType = res.ComprTypeInt;
                        }
                        res.Hint1 = lshDesign.Hint1;
                        res.Hint2 = lshDesign.Hint2;
                        res.GetHintTxt(Options.Lang);
                        res.NormTxt = GetNormen();
                        // The certificate flag is true when that hint bit is set in Hint1.
                        res.ShowAsercomCert = ((res.Hint1 & (int)enHints.HiHint2_AsercomCert) != 0);

                        string type = res.ComprType;
                        ComprDataResult myres = new ComprDataResult();
                        myres = GetComprData(type);

                        // After the loop LastOpMode holds the mode of the last non-blank row.
                        Input.LastOpMode = res.OpMode;
                        res.OppointNo = 1;
                        res.CircleNo = 1;
                        res.ComprNo = 1;
                        res.CapStepNo = 1;
                        Output.CalcResList.Add(res);
                    }
                }

                // A successful run clears any non-fatal error left from earlier.
                Output.NonFatalError = false;
                Output.NonFatalErrorTxt.Clear();

                this.GetResultMatrix();
            }
        }

        /// <summary>
        /// Calculates the thirteen SEPR points A to E with their plus and minus variants, keeps the
        /// best variant pair per letter, and derives the seasonal coefficient and annual
        /// consumption.
        /// </summary>
        public override void CalculateSEPR()
        {
            Output.Clear();
            Input.Flags_BIM = Options.UserGroup == enUserGroup.BIM;
                Input.Flags_OEM = Options.UserGroup == enUserGroup.OEM;
                Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;

            // Unlike CalculateSingle, the history entry is written before any calculation runs.
            WriteUserHistory(enLoggingEvents.CALC_SEPR);

            int iMessage = 0;
            string sMessage = "";

            Output.FatalErrorNr = 0;

            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;

            GetPresetList();

            // dTC, dTA and fCR keep Temp0, TempAmbient and CapReg, which the point loop
            // overwrites, and they are written back after it.
            double dTC = Input.Temp0;
            double dTA = Input.TempAmbient;
            float fCR = Input.CapReg;

            // When CapReg holds 1001, bCapReg100 is true, and the plus points later try every step
            // in vCR instead of only the first.
            bool bCapReg100 = (Input.CapReg == 1001);
            bool bIsTypeFC = !(Input.FCType == enFCType.WithoutFC);
            var vCR = new List<int>();
            string sTyp = Input.ComprType;
            ComprDataResult myres = new ComprDataResult();
            myres = GetComprData(sTyp);
            // vCR is built from the compressor's CRCount; its entries are assigned to Input.CapReg
            // one after another during the plus points.
            vCR = Converter.CRList(myres.CRCount);

            // CapReg stays 100 outside the capacity-step loop; the per-point error recording
            // further down tests for exactly this value.
            Input.CapReg = 100;
            double dPowerFan = 0;
            // Both 50 Hz variants take the 50 Hz fan power; every other supply frequency takes the
            // 60 Hz value.
            if (Input.PowerFrequence == enPowerFrequence.Hertz50 || Input.PowerFrequence == enPowerFrequence.Hertz50UL)
            {
                dPowerFan = myres.PowerConsumFan50Hz;
            }
            else
            {
                dPowerFan = myres.PowerConsumFan60Hz;
            }

            // fcMax and fcMin bound the motor-frequency search used for FC types.
            int fcMax = myres.FCMax;
            int fcMin = myres.FCMin;

            int i = 0;
            int j = 0;
            string s = "";
            // cnt runs 0 to 12, one pass per labelled point; each pass adds at most one row for
            // non-FC plus points when no extra capacity steps are tried.
            for (int cnt = 0; cnt <= (13 - 1); cnt++)
            {
                // Once a fatal error is set, normally by point A, the remaining points are not
                // calculated.
                if (Output.FatalErrorNr < 0)
                {
                    break;
                }

                // Maps cnt to point number i (1 to 5 for A to E), variant j (1 base, 2 plus, 3
                // minus) and label s; for example cnt 5 gives i 3, j 2, "C+".
                switch (cnt)
                {
                    case 0:
                        i = 1;
                        j = 1;
                        s = "A";
                        break;
                    case 1:
                        i = 2;
                        j = 1;
                        s = "B";
                        break;
                    case 2:
                        i = 2;
                        j = 2;
                        s = "B+";
                        break;
                    case 3:
                        i = 2;
                        j = 3;
                        s = "B-";
                        break;
                    case 4:
                        i = 3;
                        j = 1;
                        s = "C";
                        break;
                    case 5:
                        i = 3;
                        j = 2;
                        s = "C+";
                        break;
                    case 6:
                        i = 3;
                        j = 3;
                        s = "C-";
                        break;
                    case 7:
                        i = 4;
                        j = 1;
                        s = "D";
                        break;
                    case 8:
                        i = 4;
                        j = 2;
                        s = "D+";
                        break;
                    case 9:
                        i = 4;
                        j = 3;
                        s = "D-";
                        break;
                    case 10:
                        i = 5;
                        j = 1;
                        s = "E";
                        break;
                    case 11:
                        i = 5;
                        j = 2;
                        s = "E+";
                        break;
                    case 12:
                        i = 5;
                        j = 3;
                        s = "E-";
                        break;
                }

                OpPointResult osRes = new OpPointResult();
                OpPointResult myresNew = new OpPointResult();

                // Only A and the plus labels are calculated; the base letters and minus labels go
                // to the else branch and get an empty placeholder row, so each letter keeps fixed
                // slots.
                if (s == "A" || s == "B+" || s == "C+" || s == "D+" || s == "E+")
                {
                    if (!bIsTypeFC)
                    {
                        // SelPerOpPoints is indexed from 0, so point i reads entry i - 1 for its
                        // Temp0 and TempCA.
                        Input.Temp0 = Input.SelPerOpPoints[i - 1].Temp0;
                        bool oldBIM = Input.Flags_BIM;
                        // Flags_BIM is forced on for these design calls, and the saved value is
                        // put back once all capacity steps of this point are done.
                        Input.Flags_BIM = true;
                        // cRstart is the last step index to try: every vCR entry for plus points
                        // when bCapReg100, otherwise only vCR[0]; point A always uses only vCR[0].
                        int cRstart = vCR.Count - 1;
                        if (s == "A" || !bCapReg100)
                        {
                            cRstart = 0;
                        }

                        for (int cr = 0; cr <= cRstart; cr++)
                        {
                            Input.CapReg = vCR[cr];

                            // Point D (i 4) may try ten ambient temperatures, TempCA to TempCA +
                            // 9; every other point gets one attempt.
                            int mystart = 1;
                            if (i == 4)
                            {
                                mystart = 10;
                            }
                            for (int j2 = 1; j2 <= mystart; j2++)
                            {
                                // Example: for D with TempCA 20, if the runs at 20 and 21 fail,
                                // the third attempt runs at 22; the first success ends the search.
                                Input.TempAmbient = (Input.SelPerOpPoints[i - 1].TempCA + (j2 - 1));
    
                                var lshDesign = new LLSH_Design(Input, Options);

                                try
                                {
                                    // After a fatal error no further design call runs; the attempt
                                    // is recorded with its own code and the "PAR_noBcalc" token,
                                    // prefixed by the label.
                                    if (Output.FatalErrorNr >= 0)
                                    {
                                        iMessage = lshDesign.Invoke();
                                        if (iMessage < 0)
                                        {
                                            sMessage = DataBase.Token(("Err_" + (iMessage * -1).ToString()), Options.Lang) + (lshDesign.ErrorText != "" ? ": " + lshDesign.ErrorText : "") + " [" + (iMessage * -1).ToString() + "]";
                                            sMessage = s + ": " + sMessage;
                                        }
                                    }
                                    else
                                    {
                                        iMessage = -999998;
                                        sMessage = s + ": " + DataBase.Token("PAR_noBcalc", Options.Lang);
                                    }
                                }
                                catch (Exception ex)
                                {
                                      iMessage = -999970;
                                      sMessage = "Internal Error [" + ex.Message + "]";
                                }

                                // A failure adds no row; the ambient loop goes on to its next
                                // temperature, if any.
                                if (iMessage < 0)
                                {
                                    // Per-point errors are recorded only at CapReg 100, so a
                                    // failure at another capacity step does not overwrite the
                                    // point's error slot.
                                    if (Input.CapReg == 100)
                                    {
                                        Output.FatalErrorNrOpPoint[i - 1] = iMessage;
                                        Output.FatalErrorTxtOpPoint[i - 1] = sMessage;
                                    }
                                    // A failure at point A becomes the overall fatal error, which
                                    // stops the outer loop at its next pass and skips the SEPR
                                    // evaluation.
                                    if (i == 1)
                                    {
                                        Output.FatalErrorNr = iMessage;
                                        Output.FatalErrorTxt = sMessage;
                                    }
                                }
                                else
                                {
                                    // A success clears the point's error slot, so a later
                                    // successful ambient attempt clears an error left by an
                                    // earlier one.
                                    Output.FatalErrorNrOpPoint[i - 1] = 0;
                                    Output.FatalErrorTxtOpPoint[i - 1] = "";

                                    // ergebniss für OpPoint[i] übernehmen
                                    LLSH_Design_OutputData dOut = lshDesign.Output.o_Data[0];
                                    // Only the first design output row is used for SEPR points.
                                    osRes = CalculateSEPR_myres(dOut, dPowerFan, lshDesign.Output.o_Hint2, 0);
                                    osRes.TempAmb = Input.TempAmbient;

                                    double dCapRequFact = 0;

                                    // Point A is its own reference: its required capacity equals
                                    // its calculated capacity.
                                    if (s == "A")
                                    {
                                        osRes.CapacityRequ = osRes.Capacity;
                                    }
                                    else
                                    {
                                        // Factors depend on usage type; any other usage type
                                        // leaves the factor at 0, so the required capacity is 0
                                        // and any positive capacity passes.
                                        if (Input.UsageType == enUsageType.ChillerAC)
                                        {
                                            if (s == "B+") { dCapRequFact = 0.948; }
                                            if (s == "C+") { dCapRequFact = 0.874; }
                                            if (s == "D+") { dCapRequFact = 0.8; }
                                            if (s == "E+") { dCapRequFact = 1; }
                                        }
                                        if (Input.UsageType == enUsageType.MediumTemp)
                                        {
                                            if (s == "B+") { dCapRequFact = 0.896; }
                                            if (s == "C+") { dCapRequFact = 0.748; }
                                            if (s == "D+") { dCapRequFact = 0.6; }
                                            if (s == "E+") { dCapRequFact = 1; }
                                        }

                                        // Example: point A capacity 10.0 kW, ChillerAC, B+ gives
                                        // 0.948 × 10.0 = 9.48 kW required; CalcResList[0] is the A
                                        // row added in the first pass.
                                        osRes.CapacityRequ = dCapRequFact * Output.CalcResList[0].Capacity;
                                    }

                                    // A row keeps its plus label when it is A, when its capacity
                                    // strictly exceeds the requirement, or when the letter is E;
                                    // the break then ends the ambient search.
                                    if (s == "A" || osRes.Capacity > osRes.CapacityRequ || s.Substring(0, 1) == "E")
                                    {
                                        osRes.OppointNo = i;
                                        osRes.CircleNo = 1;
                                        osRes.ComprNo = 1;
                                        osRes.CapStepNo = j;
                                        osRes.CapStep = s;
                                        Output.CalcResList.Add(osRes);
                                        break;
                                    }
                                    else
                                    {
                                            // A plus point short of its requirement is stored as
                                            // the minus variant; j is 2 here, so CapStepNo becomes
                                            // 3 and "C+" becomes "C-".
                                            osRes.OppointNo = i;
                                            osRes.CircleNo = 1;
                                            osRes.ComprNo = 1;
                                            osRes.CapStepNo = (j == 2) ? 3 : j;
                                            osRes.CapStep = s.Substring(0,1) + "-";
                                            Output.CalcResList.Add(osRes);
                                    }
                                // Any successful calculation ends the ambient search; only failed
                                // calls move on to the next ambient temperature, while the
                                // capacity-step loop continues.
                                break;
                                } // if err < 0
                            
                            } // j2

                        } // cr

                        // CapReg and Flags_BIM are restored per point, so the next point starts
                        // from CapReg 100 and the caller's BIM flag.
                        Input.CapReg = 100;
                        Input.Flags_BIM = oldBIM;
                    }

                    // FC types use a frequency search at the point's own Temp0 and ambient, with
                    // no capacity-step or ambient stepping.
                    if (bIsTypeFC && (s == "A" || s == "B+" || s == "C+" || s == "D+" || s == "E+"))
                    {
                        Input.Temp0 = Input.SelPerOpPoints[i - 1].Temp0;
                        Input.TempAmbient = Input.SelPerOpPoints[i - 1].TempCA;
                        int fcStart = fcMax;
                        int fcEnd = fcMin;
                        // A bisection over the motor frequency, capped at 20 passes.
                        for (int fcCnt = 1; fcCnt <= 20; fcCnt++)
                        {
                            int fcAct = 0;
                            // Points A and E (i 1 and 5) run only once, at fcMax.
                            if (i == 1 || i == 5)
                            {
                                fcAct = fcMax;
                            }
                            else
                            {
                                // Example: fcMax 70 and fcMin 30 give 30 + 40 / 2 = 50; if 50 is
                                // enough, fcStart becomes 50 and the next try is 30 + 10 = 40;
                                // integer division rounds each half down.
                                fcAct = fcEnd + (System.Math.Abs((fcStart - fcEnd) / 2));
                            }
                            Input.FCMotorFrequence = fcAct;

                            var lshPower = new LLSH_Design(Input, Options);

                            try
                            {
                                if (Output.FatalErrorNr >= 0)
                                {
                                    iMessage = lshPower.Invoke();
                                    if (iMessage < 0)
                                    {
                                        sMessage = DataBase.Token(("Err_" + (iMessage * -1).ToString()), Options.Lang) + (lshPower.ErrorText != "" ? ": " + lshPower.ErrorText : "") + " [" + (iMessage * -1).ToString() + "]";
                                        sMessage = s + ": " + sMessage;
                                    }
                                }
                                else
                                {
                                    iMessage = -999944;
                                    sMessage = s + ": " + DataBase.Token("PAR_noBcalc", Options.Lang);
                                }
                            }
                            catch (Exception ex)
                            {
                                iMessage = -999969;
                                sMessage = "Internal Error [" + ex.Message + "]"; ;
                            }
                            // Any failure ends the search; the point's error slot is always
                            // written here, and a failure at A also becomes the fatal error.
                            if (iMessage < 0)
                            {
                                Output.FatalErrorNrOpPoint[i - 1] = iMessage;
                                Output.FatalErrorTxtOpPoint[i - 1] = sMessage;
                                if (i == 1)
                                {
                                    Output.FatalErrorNr = iMessage;
                                    Output.FatalErrorTxt = sMessage;
                                }
                                break;
                            }
                            else
                            {
                                // For A and E the fcMax result is taken directly as the point's
                                // row.
                                if (i == 1 || i == 5)
                                {
                                    // ergebniss für OpPoint[i] übernehmen
                                    LLSH_Design_OutputData dOut = lshPower.Output.o_Data[0];
                                    osRes = CalculateSEPR_myres(dOut, dPowerFan, lshPower.Output.o_Hint2, 0);
                                    osRes.TempAmb = Input.TempAmbient;
                                    break;
                                }
                                else
                                {
                                    // ergebniss für OpPoint[i] übernehmen
                                    LLSH_Design_OutputData dOut = lshPower.Output.o_Data[0];
                                    myresNew = CalculateSEPR_myres(dOut, dPowerFan, lshPower.Output.o_Hint2, 0);
                                    myresNew.TempAmb = Input.TempAmbient;

                                        // StandardCapacty
                                        double dCapRequFact = 0;
                                        if (Input.UsageType == enUsageType.ChillerAC)
                                        {
                                            if (s == "B+") { dCapRequFact = 0.948; }
                                            if (s == "C+") { dCapRequFact = 0.874; }
                                            if (s == "D+") { dCapRequFact = 0.8; }
                                            if (s == "E+") { dCapRequFact = 0.5; }
                                        }
                                        if (Input.UsageType == enUsageType.MediumTemp)
                                        {
                                            if (s == "B+") { dCapRequFact = 0.896; }
                                            if (s == "C+") { dCapRequFact = 0.748; }
                                            if (s == "D+") { dCapRequFact = 0.6; }
                                            if (s == "E+") { dCapRequFact = 0.5; }
                                        }
                                        double dCapRequ = dCapRequFact * Output.CalcResList[0].Capacity;
									    // E+ uses factor 0.5 in this FC path; a result below the
									    // requirement is dropped and fcEnd moves up to fcAct.
									    if (myresNew.Capacity < dCapRequ)
                                        {
                                            myresNew = new OpPointResult();
                                            fcEnd = fcAct;
                                        }
                                        else
                                        {
                                            // CalculateSEPR_copy gets the accepted result and
                                            // osRes, and osRes is what gets added after the loop;
                                            // fcStart then moves down to fcAct.
                                            this.CalculateSEPR_copy(myresNew, osRes);
                                            fcStart = fcAct;
                                        }

                                        // Stops when the bounds are at most 1 Hz apart, leaving
                                        // osRes at the last frequency that met the requirement.
                                        if (fcStart - fcEnd <= 1)
                                        {
                                            break;
                                        }
                                } // if a = b ... else
                            } // iMessage

						} // for fcCnt

						// FCMotorFrequence is left at fcMax after each point, not at the value it
						// held before the SEPR run.
						Input.FCMotorFrequence = fcMax;

						// The FC row is added even after a failure or when no frequency met the
						// requirement; in that case osRes is still the empty result created for
						// this pass.
						osRes.OppointNo = i;
						osRes.CircleNo = 1;
						osRes.ComprNo = 1;
						osRes.CapStepNo = j;
						osRes.CapStep = s;
						Output.CalcResList.Add(osRes);
						
					} // if
					
				}
				else
				{
					// Placeholder rows carry only their position fields; later the SEPR evaluation
					// writes per-point COP and required capacity into the B, C and D ones.
					osRes.OppointNo = i;
					osRes.CircleNo = 1;
					osRes.ComprNo = 1;
					osRes.CapStepNo = j;
					osRes.CapStep = s;
					Output.CalcResList.Add(osRes);
				}

			} // i

			// Restores the three values saved before the loop; fCR goes back through the same
			// CapReg property.
			Input.Temp0 = dTC;
			Input.TempAmbient = dTA;
			Input.CapReg = fCR;

			// Variant pruning and the coefficient step run only when no fatal error occurred.
			if (Output.FatalErrorNr >= 0)
			{
				List<int> vPos_B_plus = new List<int>();
				List<int> vPos_B_minus = new List<int>();
				int B_Pos_Plus = -1;
				int B_Pos_Minus = -1;
				double dSEPR48 = 0;
                // Collects the positions of every B+ and B- row; several exist only when more than
                // one capacity step produced a result.
                for (int ii = 0; ii <= (Output.CalcResList.Count - 1); ii++)
				{
					if (Output.CalcResList[ii].CapStep == "B+")
					{
						vPos_B_plus.Add(ii);
					}
					if (Output.CalcResList[ii].CapStep == "B-")
					{
						vPos_B_minus.Add(ii);
					}
				}
				// Pruning needs more than one row of either label; a pair is chosen only when both
				// lists are non-empty and some pair's SEPR exceeds 0, otherwise the B_Pos values
				// stay -1 and nothing is deleted.
				if (vPos_B_plus.Count > 1 || vPos_B_minus.Count > 1)
				{
					for (int ii = 0; ii <= (vPos_B_plus.Count - 1); ii++)
					{
						for (int jj = 0; jj <= (vPos_B_minus.Count - 1); jj++)
						{
							// Each plus row is scored against each minus row; the pair with the
							// highest SEPR wins, and on a tie the first pair found is kept.
							double dSEPR = this.CalculateSEPR_SEPR("B+", vPos_B_plus[ii], "B-", vPos_B_minus[jj]);
							if (dSEPR > dSEPR48)
							{
								B_Pos_Plus = vPos_B_plus[ii];
								B_Pos_Minus = vPos_B_minus[jj];
								dSEPR48 = dSEPR;
							}
						}
					}
					// Every plus and minus row except the winning pair is queued; the positions
					// refer to the list as it is before the removal.
					List<int> vPos_Delete = new List<int>();
					// nur besten Varianten behalten
                    for (int ii = vPos_B_minus.Count - 1; ii >= 0; ii--)
					{
						if (B_Pos_Minus >= 0)
						{
							if (vPos_B_minus[ii] != B_Pos_Minus)
							{
								vPos_Delete.Add(vPos_B_minus[ii]);
							}
						}
					}
					
					// nur besten Varianten behalten
                    for (int ii = vPos_B_plus.Count - 1; ii >= 0; ii--)
					{
						if (B_Pos_Plus >= 0)
						{
							if (vPos_B_plus[ii] != B_Pos_Plus)
							{
								vPos_Delete.Add(vPos_B_plus[ii]);
							}
						}
					}
					// All losing rows are removed in one call after both queues are built.
					RemoveCalcResRows(vPos_Delete);
				}

				// Varainte fuer C
				vPos_B_plus = new List<int>();
				// C, D and E repeat the B pruning with the same variables; positions are scanned
				// again each time because the previous removal shifts later rows.
				vPos_B_minus = new List<int>();
				B_Pos_Plus = -1;
				B_Pos_Minus = -1;
				dSEPR48 = 0;
				for (int ii = 0; ii <= (Output.CalcResList.Count - 1); ii++)
				{
					if (Output.CalcResList[ii].CapStep == "C+")
					{
						vPos_B_plus.Add(ii);
					}
					if (Output.CalcResList[ii].CapStep == "C-")
					{
						vPos_B_minus.Add(ii);
					}
				}
				if (vPos_B_plus.Count > 1 || vPos_B_minus.Count > 1)
				{
					for (int ii = 0; ii <= (vPos_B_plus.Count - 1); ii++)
					{
						for (int jj = 0; jj <= (vPos_B_minus.Count - 1); jj++)
						{
							double dSEPR = this.CalculateSEPR_SEPR("C+", vPos_B_plus[ii], "C-", vPos_B_minus[jj]);
							if (dSEPR > dSEPR48)
							{
								B_Pos_Plus = vPos_B_plus[ii];
								B_Pos_Minus = vPos_B_minus[jj];
								dSEPR48 = dSEPR;
							}
						}
					}
					List<int> vPos_Delete = new List<int>();
					// nur besten Varianten behalten
					for (int ii = (vPos_B_minus.Count - 1); ii >= 0; ii += -1)
					{
						if (B_Pos_Minus >= 0)
						{
							if (vPos_B_minus[ii] != B_Pos_Minus)
							{
								vPos_Delete.Add(vPos_B_minus[ii]);
							}
						}
					}
					// nur besten Varianten behalten
					for (int ii = (vPos_B_plus.Count - 1); ii >= 0; ii += -1)
					{
						if (B_Pos_Plus >= 0)
						{
							if (vPos_B_plus[ii] != B_Pos_Plus)
							{
								vPos_Delete.Add(vPos_B_plus[ii]);
							}
						}
					}
					RemoveCalcResRows(vPos_Delete);
				}

				// Varainte fuer D
				vPos_B_plus = new List<int>();
				vPos_B_minus = new List<int>();
				B_Pos_Plus = -1;
				B_Pos_Minus = -1;
				dSEPR48 = 0;
				for (int ii = 0; ii <= (Output.CalcResList.Count - 1); ii++)
				{
					if (Output.CalcResList[ii].CapStep == "D+")
					{
						vPos_B_plus.Add(ii);
					}
					if (Output.CalcResList[ii].CapStep == "D-")
					{
						vPos_B_minus.Add(ii);
					}
				}
				if (vPos_B_plus.Count > 1 || vPos_B_minus.Count > 1)
				{
					for (int ii = 0; ii <= (vPos_B_plus.Count - 1); ii++)
					{
						for (int jj = 0; jj <= (vPos_B_minus.Count - 1); jj++)
						{
							double dSEPR = this.CalculateSEPR_SEPR("D+", vPos_B_plus[ii], "D-", vPos_B_minus[jj]);
							if (dSEPR > dSEPR48)
							{
								B_Pos_Plus = vPos_B_plus[ii];
								B_Pos_Minus = vPos_B_minus[jj];
								dSEPR48 = dSEPR;
							}
						}
					}
					List<int> vPos_Delete = new List<int>();
					// nur besten Varianten behalten
					for (int ii = (vPos_B_minus.Count - 1); ii >= 0; ii += -1)
					{
						if (B_Pos_Minus >= 0)
						{
							if (vPos_B_minus[ii] != B_Pos_Minus)
							{
								vPos_Delete.Add(vPos_B_minus[ii]);
							}
						}
					}
					// nur besten Varianten behalten
					for (int ii = (vPos_B_plus.Count - 1); ii >= 0; ii += -1)
					{
						if (B_Pos_Plus >= 0)
						{
							if (vPos_B_plus[ii] != B_Pos_Plus)
							{
								vPos_Delete.Add(vPos_B_plus[ii]);
							}
						}
					}
					RemoveCalcResRows(vPos_Delete);
				}

				// Varainte fuer E
				vPos_B_plus = new List<int>();
				vPos_B_minus = new List<int>();
				B_Pos_Plus = -1;
				B_Pos_Minus = -1;
				dSEPR48 = 0;
				for (int ii = 0; ii <= (Output.CalcResList.Count - 1); ii++)
				{
					if (Output.CalcResList[ii].CapStep == "E+")
					{
						vPos_B_plus.Add(ii);
					}
					if (Output.CalcResList[ii].CapStep == "E-")
					{
						vPos_B_minus.Add(ii);
					}
				}
				if (vPos_B_plus.Count > 1 || vPos_B_minus.Count > 1)
				{
					for (int ii = 0; ii <= (vPos_B_plus.Count - 1); ii++)
					{
						for (int jj = 0; jj <= (vPos_B_minus.Count - 1); jj++)
						{
							double dSEPR = this.CalculateSEPR_SEPR("E+", vPos_B_plus[ii], "E-", vPos_B_minus[jj]);
							if (dSEPR > dSEPR48)
							{
								B_Pos_Plus = vPos_B_plus[ii];
								B_Pos_Minus = vPos_B_minus[jj];
								dSEPR48 = dSEPR;
							}
						}
					}
					List<int> vPos_Delete = new List<int>();
					// nur besten Varianten behalten
					for (int ii = (vPos_B_minus.Count - 1); ii >= 0; ii += -1)
					{
						if (B_Pos_Minus >= 0)
						{
							if (vPos_B_minus[ii] != B_Pos_Minus)
							{
								vPos_Delete.Add(vPos_B_minus[ii]);
							}
						}
					}
					// nur besten Varianten behalten
					for (int ii = (vPos_B_plus.Count - 1); ii >= 0; ii += -1)
					{
						if (B_Pos_Plus >= 0)
						{
							if (vPos_B_plus[ii] != B_Pos_Plus)
							{
								vPos_Delete.Add(vPos_B_plus[ii]);
							}
						}
					}
					RemoveCalcResRows(vPos_Delete);
				}

				// Seven entries are filled. With the thirteen-row layout the walk below takes rows
				// 0, 2, 3, 5, 6, 8 and 9: A, B+, B-, C+, C-, D+, D-; the E rows are not used.
				WBSEPR_SEPRCoefficient_Input_QPArray[] oParameter = new WBSEPR_SEPRCoefficient_Input_QPArray[7];
				int CRQNr = 0;
				bool bHint2_4096 = false;
				for (int ii = 0; ii <= (oParameter.Length - 1); ii++)
				{
					oParameter[ii] = new WBSEPR_SEPRCoefficient_Input_QPArray();
				if (Output.CalcResList.Count > CRQNr)
				{
					// Base-letter placeholder rows are skipped by moving one row further before
					// reading capacity and power.
					if (Output.CalcResList[CRQNr].CapStep == "B" || Output.CalcResList[CRQNr].CapStep == "C" || Output.CalcResList[CRQNr].CapStep == "D" || Output.CalcResList[CRQNr].CapStep == "E")
					{
						CRQNr += 1;
					}
					oParameter[ii].Q0 = Output.CalcResList[CRQNr].Capacity;

					bHint2_4096 = ((Output.CalcResList[CRQNr].Hint2 & 4096) != 0);
					// When bit 4096 of Hint2 is set, PE is the compressor power alone; otherwise
					// the row's fan power is added.
					oParameter[ii].PE = (bHint2_4096 ? Output.CalcResList[CRQNr].PowerConsum : Output.CalcResList[CRQNr].PowerConsum + Output.CalcResList[CRQNr].PowerConsumFan);
				    }
					CRQNr += 1;
				}
				// The coefficient calculation takes the seven capacity and power pairs together
				// with Input and Options.
				WBSEPR_SEPRCoefficient SEPRcoeff = new WBSEPR_SEPRCoefficient(Input, Options, oParameter);
				iMessage = 0;
				sMessage = "";
				try
				{
					iMessage = SEPRcoeff.Invoke();
					if (iMessage < 0)
					{
						// Unlike the design errors, this message carries no extra ErrorText, only
						// the token and the code in brackets.
						sMessage = DataBase.Token(("Err_" + (iMessage * -1).ToString()), Options.Lang);
						sMessage = sMessage + " [" + (iMessage * -1).ToString() + "]";
					}
				}
				catch (Exception ex)
				{
					iMessage = -999968;
					sMessage = "Internal Error [" + ex.Message + "]"; ;
				}

				if (iMessage < 0)
				{
				    Output.FatalErrorNr = iMessage;
				    Output.FatalErrorTxt = sMessage;

				}
				else
				{
				    // The coefficient and annual consumption are stored both raw and formatted in
				    // SEER and W units.
				    Output.EERCoeff = SEPRcoeff.Output.o_SEPR;
				    Output.EERCoeff_s = ResDbl(Output.EERCoeff, enUnits.SEER, true, -1);
					Output.AnnualPowerConsum = SEPRcoeff.Output.o_PA;
					Output.AnnualPowerConsum_s = ResDbl(Output.AnnualPowerConsum, enUnits.W, true, -1);
					// The annual cost is the annual consumption multiplied by the fixed factor
					// 0.12.
					Output.AnnualPowerCost = Output.AnnualPowerConsum * 0.12;
				
				// More than nine rows guarantees that indices 0, 1, 4 and 7 exist; in the
				// thirteen-row layout these are A and the B, C and D placeholder rows.
				if (Output.CalcResList.Count > 9)
				{
					// auf die mittlere COP setzen !!
					Output.CalcResList[0].COP = SEPRcoeff.Output.o_EA;
					Output.CalcResList[0].CapacityRequ = Output.CalcResList[0].Capacity;

					Output.CalcResList[0].NormTxt = GetNormen();

					// OpPoint B
					Output.CalcResList[1].COP = SEPRcoeff.Output.o_EB;
					// The B placeholder row shows the coefficient step's COP and required capacity
					// for point B.
					Output.CalcResList[1].CapacityRequ = SEPRcoeff.Output.o_QRB;

					// OpPoint C
					Output.CalcResList[4].COP = SEPRcoeff.Output.o_EC;
					// Row 4 is the C placeholder, just after B, B+ and B- in the layout.
					Output.CalcResList[4].CapacityRequ = SEPRcoeff.Output.o_QRC;

					// OpPoint D
					Output.CalcResList[7].COP = SEPRcoeff.Output.o_ED;
					// Row 7 is the D placeholder.
					Output.CalcResList[7].CapacityRequ = SEPRcoeff.Output.o_QRD;
				}
			}
				// The matrix is built whenever the point loop ended without a fatal error, even if
				// the coefficient step failed just before.
				GetResultMatrix();
			}
        }

        /// <summary>
        /// Turns one design output row into an OpPointResult; CRStep reflects Input.CapReg at call
        /// time, so CapReg 75 gives "75%".
        /// </summary>
        protected override OpPointResult CalculateSEPR_myres(object dataobj, double powconfan, int hint2, int hint3)
        {
            LLSH_Design_OutputData d = (LLSH_Design_OutputData)dataobj;
            OpPointResult osRes = new OpPointResult();
            
            osRes.CRStep = Input.CapReg.ToString() + "%";
            osRes.CRStepNo = 1;

            osRes.ComprType = d.o_Typ.Trim();
            osRes.OpMode = OpModeFromDLL(d.o_Op, osRes.ComprType);
            osRes.Capacity = d.o_Q;
            osRes.CapacityEvap = d.o_QU;
            osRes.PowerConsum = d.o_P;
            osRes.CurrentConsum = d.o_I;
            osRes.MassFlow = d.o_MH;
            osRes.MassFlowLow = d.o_ML;
            osRes.TempCond = d.o_TC;
            osRes.TempCondAmb = d.o_DT;
            osRes.TempLiquidSubc = d.o_DTU;

            osRes.MotorCode = d.o_MC;
            osRes.VoltageRange = d.o_VR;
            osRes.MotorID = d.o_Net;

            // Same winding mapping as in CalculateSingle: 1 PW, 2 Dreieck, anything else Stern.
            switch (d.o_DS)
            {
                case 1:
                    osRes.MotorDesign = enMotorWindingType.PW;
                    break;
                case 2:
                    osRes.MotorDesign = enMotorWindingType.Dreieck;
                    break;
                default:
                    osRes.MotorDesign = enMotorWindingType.Stern;
                    break;
            }
            osRes.MotorVoltage = d.o_OV;

            osRes.ComprTypeMC = osRes.ComprType + "-" + osRes.MotorCode;
            osRes.ComprTypeInt = Converter.InternalComprName(osRes.ComprType, enModulID.LSH, Input.Refrigerant);

            // The bit test mirrors the PE rule in CalculateSEPR.
            bool bHint2_4096 = ((hint2 & 4096) != 0);
            osRes.PowerConsumFan = 0;

            // PowerConsumFan is set to 0 just above, so both branches divide by PowerConsum; for
            // example 10 kW over 4 kW gives COP 2.5, while 0 power gives infinity or NaN under
            // double arithmetic.
            osRes.COP = osRes.Capacity / (bHint2_4096 ? osRes.PowerConsum : osRes.PowerConsum + osRes.PowerConsumFan);
            osRes.Hint2 = hint2;
            // EER is reported with the same value as COP.
            osRes.EER = osRes.COP;

            return osRes;
        }

        /// <summary>
        /// Calculates one capacity-table cell from the first design output row and returns the
        /// error code in ErrorNr instead of throwing.
        /// </summary>
        public override OpPointResult CalculateCapTab_myres()
        {
            OpPointResult res = new OpPointResult();

            // Input.TempAmbient is overwritten with TempCond before the design runs and stays at
            // that value afterwards.
            Input.TempAmbient = Input.TempCond;

            var lshDesign = new LLSH_Design(Input, Options);
            int iMessage;
            try
            {
                iMessage = lshDesign.Invoke();
            }
            catch (Exception ex)
            {
                // Any exception becomes this fixed code; its message is not kept.
                iMessage = -999965;
            }

            if (iMessage < 0)
            {
                res.ErrorNr = iMessage;
            }
            else if (lshDesign.Output.o_Data != null && lshDesign.Output.o_Data.Length > 0)
            {
                // A blank type in the first row leaves res with no data and ErrorNr unchanged.
                LLSH_Design_OutputData o = lshDesign.Output.o_Data[0];
                if (o.o_Typ.Trim() != "")
                {
                    res.ComprType = o.o_Typ.Trim();
                    res.OpMode = OpModeFromDLL(o.o_Op, res.ComprType);
                    res.Capacity = o.o_Q;
                    res.CapacityEvap = o.o_QU;
                    res.PowerConsum = o.o_P;
                    res.CurrentConsum = o.o_I;
                    res.MassFlowLow = o.o_ML;
                    res.MassFlow = o.o_MH;
                    res.TempCond = o.o_TC;
                    res.TempCondAmb = o.o_DT;
                    res.TempLiquidSubc = o.o_DTU;

                    res.MotorCode = o.o_MC;
                    res.VoltageRange = o.o_VR;
                    res.MotorID = o.o_Net;

                    switch (o.o_DS)
                    {
                        case 1:
                            res.MotorDesign = enMotorWindingType.PW;
                            break;
                        case 2:
                            res.MotorDesign = enMotorWindingType.Dreieck;
                            break;
                        default:
                            res.MotorDesign = enMotorWindingType.Stern;
                            break;
                    }
                    res.MotorVoltage = o.o_OV;

                    res.ComprTypeMC = res.ComprType + "-" + res.MotorCode;
                    res.ComprTypeInt = Converter.InternalComprName(res.ComprType, enModulID.LSH, Input.Refrigerant);
                }
            }
            else
            {
                // A successful call that returns no output rows is reported with its own code.
                res.ErrorNr = -999942;
            }

            return res;
        }
        #endregion

        /// <summary>
        /// Returns at most one note: only after an error-free calculation and only when old types
        /// are included.
        /// </summary>
        public override List<string> GetNormen()
        {
            List<string> vN = new List<string>();
            if (Output.FatalErrorNr == 0)
            {
                if (Input.InclOldTypes)
                {
                    vN.Add(DataBase.Token("FLH_Note1", Options.Lang));
                }
            }
            return vN;
        }

        #region Get-Methods
        /// <summary>
        /// The order of these calls sets the order of the preset entries; the list is rebuilt from
        /// empty each time.
        /// </summary>
        public override void GetPresetList()
        {
			Output.PresetProperties = new List<PresetProperties>();

            GetPresetList_Fill("LEIST");
            GetPresetList_Fill("REF");
			GetPresetList_Fill("BEZTEMP");
			// Evaporating and ambient presets appear only outside the table view and outside PAR
			// and EER modes.
			if (Input.CurrTabView != enTabView.TAB && !Input.ModePAR && !Input.ModeEER)
			{
				GetPresetList_Fill("TEMP0");
				GetPresetList_Fill("TEMPAMB");
			}
            GetPresetList_Fill("SUBCLR");
            GetPresetList_Fill("TEMPS");
            GetPresetList_Fill("TEMPN");
            GetPresetList_Fill("PWRSUPL");
        }

        /// <summary>
        /// Rebuilds the matrix from empty; the row order here is the display order.
        /// </summary>
        public override void GetResultMatrix()
        {
            Output.ResMatrix.Mx.Clear();

            GetResultMatrix_Head();

            // EER mode adds capacity regulation, required capacity and a third row before the
            // common rows.
            if (Input.ModeEER)
            {
                GetResultMatrix_Row("GLOB_LeistRegl");
                GetResultMatrix_Row("GLOB_KLeisErf");
                GetResultMatrix_Row("GLOB_LZ");
            }

            GetResultMatrix_Row("GLOB_KLeis");

            GetResultMatrix_Row("GLOB_VdpfL");

            // PAR mode adds one extra row after the common capacity rows.
            if (Input.ModePAR)
            {
                GetResultMatrix_Row("PAR_outPct");
            }
            GetResultMatrix_Row("GLOB_LAufn");
            GetResultMatrix_Row("GLOB_Strom");
            GetResultMatrix_Row("GLOB_SpannBer");
            GetResultMatrix_Row("GLOB_MassN");
            GetResultMatrix_Row("GLOB_MassH");
            GetResultMatrix_Row("GLOB_TTc");
            GetResultMatrix_Row("GLOB_TFU");

            GetResultMatrix_Logo();
            GetResultMatrix_Ovw();
        }

        /// <summary>
        /// Offers R134a only outside EER mode, then R404A and four further refrigerants.
        /// </summary>
        public override GetRefrigerantsListResult GetRefrigerantsList(bool reset = false)
        {
			GetRefrigerantsListResult osRes = new GetRefrigerantsListResult();
            int newIdx = -1;
            int defRef = -1;

            osRes.ErrorCode = 0;
            osRes.ErrorText = "";
            osRes.WarningAutoChange = false;

            if (!Input.ModeEER)
            {
               GetRefrigerantsList_Fill(osRes, enRef.R134a, ref newIdx);
            }

            GetRefrigerantsList_Fill(osRes, enRef.R404A, ref newIdx);
            // defRef takes newIdx as it stands right after the R404A entry is filled, and it is
            // the fallback selection.
            defRef = newIdx;
            GetRefrigerantsList_Fill(osRes, enRef.R448A, ref newIdx);
            GetRefrigerantsList_Fill(osRes, enRef.R449A, ref newIdx);
            GetRefrigerantsList_Fill(osRes, enRef.R450A, ref newIdx);
            GetRefrigerantsList_Fill(osRes, enRef.R513A, ref newIdx);

            // A reset, or no current refrigerant among the entries, selects the R404A entry and
            // sets the auto-change warning.
            if (reset || osRes.NewItemIndex < 0)
            {
                osRes.NewItemIndex = defRef;
                osRes.WarningAutoChange = true;
            }

            return osRes;
        }

        /// <summary>
        /// Exactly one method is offered: Points1 outside EER mode, SEPR inside it.
        /// </summary>
        public override GetCalcMethodListResult GetCalcMethodList(bool reset = false)
        {
			GetCalcMethodListResult osRes = new GetCalcMethodListResult();

            int newIdx = -1;
            int defIdx = -1;

			osRes.ErrorCode = 0;
			osRes.ErrorText = "";
            osRes.WarningAutoChange = false;

            if (!Input.ModeEER)
            {
                GetCalcMethodList_Fill(osRes, enCalcMethod.Points1, ref newIdx);
                defIdx = newIdx;
			}

            if (Input.ModeEER)
            {
                GetCalcMethodList_Fill(osRes, enCalcMethod.SEPR, ref newIdx);
                defIdx = newIdx;
            }

            // Both warnings write the same fields, so with IP units the second warning replaces
            // the preselection warning.
            if (Input.ModeEER && Input.Flags_PreselCapa) 
            {
                osRes.WarningCode = -10003;
				osRes.WarningText = DataBase.Token("SEPR_ChangeToType", Options.Lang) + "<br>";
			}

            if (Input.ModeEER && Options.UnitSystem == enUnitSystem.IP)
            {
				osRes.WarningCode = -10001;
				osRes.WarningText = DataBase.Token("SEPR_ChangeToSI", Options.Lang) + "<br>";
            }

            // When the current method is not in the list, the single offered method is selected
            // and the auto-change warning is set.
            if (osRes.NewItemIndex < 0)
            {
                osRes.NewItemIndex = defIdx;
                osRes.WarningAutoChange = true;
            }

            return osRes;
        }

        /// <summary>
        /// Only ChillerAC is listed, so it is always the fallback selection.
        /// </summary>
        public override GetUsageTypeListResult GetUsageTypeList(bool reset = true)
        {
            GetUsageTypeListResult osRes = new GetUsageTypeListResult();

            int newIdx = -1;
            int defIdx = -1;

            osRes.ErrorCode = 0;
            osRes.ErrorText = "";
            osRes.WarningAutoChange = false;

            GetUsageTypeList_Fill(osRes, enUsageType.ChillerAC, ref newIdx);
            defIdx = newIdx;

			if (osRes.NewItemIndex < 0)
            {
                osRes.NewItemIndex = defIdx;
                osRes.WarningAutoChange = true;
            }
            return osRes;

        }

        /// <summary>
        /// Only the single compressor kind is offered.
        /// </summary>
        public override GetComprKindListResult GetComprKindList()
        {
            GetComprKindListResult osRes = new GetComprKindListResult();

            int newIdx = -1;
            int defIdx = -1;

            osRes.ErrorCode = 0;
            osRes.ErrorText = "";
            osRes.WarningAutoChange = false;

            GetComprKindList_Fill(osRes, enComprKind.Single, ref newIdx);
            defIdx = newIdx;

            if (osRes.NewItemIndex < 0)
            {
                osRes.NewItemIndex = defIdx;
                osRes.WarningAutoChange = true;
            }

            return osRes;
        }
        /// <summary>
        /// The oil marker is off for the US country group and on for every other group; the type
        /// argument is not read.
        /// </summary>
        protected override bool GetComprList_OilMarker(string type = "")
        {
			if (Options.CountryGroup == enCountryGroup.US)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the type query by concatenation: this module, the refrigerant column marked 'X',
        /// old types left out unless included, the edition clause, software '1', ordered by
        /// comprid.
        /// </summary>
        protected override string GetComprList_Sql()
        {
            string myInterval = GetSql_EditionNotEdition();
            string invOldTypes = " and (old is null) ";
            if (Input.InclOldTypes)
            {
                invOldTypes = "";
            }
            string sSql = " select * from product ";
            sSql += " where modul like '" + Input.ModulID.ToString() + "' ";
            sSql = sSql + " and " + Ref(Input.Refrigerant, false) + " like 'X' ";
			sSql += invOldTypes;
			sSql += myInterval;
            sSql += " and software like '1' ";
            sSql += " order by comprid ";
            return sSql;
        }

        /// <summary>
        /// Exactly one type string is treated as the default compressor.
        /// </summary>
        protected override bool GetComprList_IsDefCompr(string type)
        {
            if ("LH104/S4N-8.2" == type) { return true; }
            return false;
        }

        /// <summary>
        /// This module never offers the 60 Hz UL power frequency list.
        /// </summary>
        public override bool HasPowerFreqList_60HzUL()
        {
            return false;
        }

        /// <summary>
        /// In EER mode the preselection radio is shown but disabled, and Flags_PreselCapa is forced
        /// to false as a side effect of this getter.
        /// </summary>
        public override CheckResult GetCapacityRadio(bool reset = true)
        {
            CheckResult osRes = new CheckResult();

            if (Input.ModeEER)
            {
                osRes.Visible = true;
                osRes.Enabled = false;
                Input.Flags_PreselCapa = false;
                osRes.Value = Input.Flags_PreselCapa;
            }
            else
            {
                osRes.Visible = true;
                osRes.Enabled = true;
                osRes.Value = Input.Flags_PreselCapa;
            }

            return osRes;
        }

        /// <summary>
        /// Fixed default capacity for SI units; 1386 gives the IP counterpart.
        /// </summary>
        public override double GetCapacityEdit_CapaSI()
        {
            return 15.0;
        }

        public override double GetCapacityEdit_CapaIP()
        {
            return 50.0;
        }

        /// <summary>
        /// Accepts -200 to 200; GetEdit_CheckMinMax can switch reset on through its ref argument.
        /// </summary>
        public override EditResult GetTemp0Edit(bool reset = true)
        {
            EditResult osRes = new EditResult();
            osRes.Min = -200;
            osRes.Max = 200;
            // A reset fills the defaults -45 and -50 through GetEdit_Fill; otherwise the current
            // Temp0 is kept.
            GetEdit_CheckMinMax(osRes, ref reset, Input.Temp0);

            if (reset)
            {
                GetEdit_Fill(osRes, -45, -50);
            }
            else
            {
                osRes.Value = Input.Temp0;
            }

            osRes.Text = Dbl2Str(osRes.Value, -1, true);
            osRes.Unit = Units(enUnits.T);
            // The getter writes its value back, so calling it also commits a reset default to
            // Input.Temp0.
            Input.Temp0 = osRes.Value;

            return osRes;
        }

        /// <summary>
        /// Same pattern as GetTemp0Edit, with default values 32 and 90 and write-back into
        /// Input.TempAmbient.
        /// </summary>
        public override EditResult GetTempAmbientEdit(bool reset = true)
        {
            EditResult osRes = new EditResult();
            osRes.Min = -200;
            osRes.Max = 200;
            GetEdit_CheckMinMax(osRes, ref reset, Input.TempAmbient);

            if (reset)
            {
                GetEdit_Fill(osRes, 32, 90);
            }
            else
            {
                osRes.Value = Input.TempAmbient;
            }

            osRes.Text = Dbl2Str(osRes.Value, -1, true);
            osRes.Unit = Units(enUnits.T);
            Input.TempAmbient = osRes.Value;

            return osRes;
        }

		/// <summary>
		/// Only BIM users see and can change expanded limits; for everyone else the flag is forced
		/// to false in Input.
		/// </summary>
		public override CheckResult GetExpandedLimitsCheck(bool reset = true)
		{
			CheckResult osRes = new CheckResult();

			if (Options.UserGroup == enUserGroup.BIM)
			{
				osRes.Visible = true;
				osRes.Enabled = true;
				osRes.Value = Input.Flags_ExpLimits;
			}
			else
			{
				osRes.Visible = false;
				osRes.Enabled = false;
				osRes.Value = false;
			}
			Input.Flags_ExpLimits = osRes.Value;

			return osRes;
		}

		/// <summary>
		/// Returns -200 when no row exists; oppoint 0 reads the first row, and 1 to 5 read
		/// positions 0, 2, 5, 8 and 11, which are the A, B+, C+, D+ and E+ rows of the thirteen-row
		/// SEPR layout.
		/// </summary>
		public override double GetLimitsDrawingData_TC(int oppoint = 0)
		{
			double TC = -200.0;

			if (oppoint == 0)
			{
				if ( (Output != null) && (Output.CalcResList.Count > 0))
				{
					TC = Output.CalcResList[0].TempCond;
				}
			}
			else
			{
				if ((Output != null) && (Output.CalcResList.Count > 0))
				{
					// When the row list is too short for the mapped position, the -200 value is
					// returned.
					int pos = -1;
					if (oppoint == 1) { pos = 0; }
					if (oppoint == 2) { pos = 2; }
					if (oppoint == 3) { pos = 5; }
					if (oppoint == 4) { pos = 8; }
					if (oppoint == 5) { pos = 11; }

					if (Output.CalcResList.Count > pos)
					{
						TC = Output.CalcResList[pos].TempCond;
					}
				}
			}
			return TC;
		}

        /// <summary>
        /// Shows the first row's condensing temperature at drawing point 1, or "n/a" when there is
        /// no result.
        /// </summary>
        public override string GetSchemaDrawing_T5()
        {
            double TC = -200.0;
            if (Output.CalcResList.Count > 0)
            {
                TC = Output.CalcResList[0].TempCond;
            }
            if (TC > -200.0)
            {
                return GetSchemaDrawing_Temp(1, TC, enUnits.T);
            }
            else
            {
                return "n/a";
            }
        }

        /// <summary>
        /// Without a subcooler the value is GetTCBubble(TempCond) minus the liquid subcooling, for
        /// example GetTCBubble(45) minus 5; with a subcooler it is the bubble value alone.
        /// </summary>
        public override string GetSchemaDrawing_T7()
        {
            double TC = -200.0;
            if (!Input.Flags_Subcooler)
            {
                if ((Output != null) && (Output.CalcResList.Count > 0))
                {
                    double dSaug = Output.CalcResList[0].TempCond;
                    double dTCliq = Output.CalcResList[0].TempLiquidSubc;

                    if ((dTCliq > -200) && (dSaug > -200))
                    {
                        // Both inputs must be above the -200 value, otherwise the point shows
                        // "n/a".
                        TC = this.GetTCBubble(dSaug) - dTCliq;
                    }
                }
            }
            else
            {
                if ((Output != null) && (Output.CalcResList.Count > 0))
                {
                    double dSaug = Output.CalcResList[0].TempCond;
                    TC = this.GetTCBubble(dSaug);
                }
            }
            if (TC > -200.0)
            {
                return GetSchemaDrawing_Temp(7, TC, enUnits.T);
            }
            else
            {
                return "n/a";
            }
        }

        /// <summary>
        /// Only in LiquidSubcooling mode does point 8 get GetTCBubble(TempCond) minus the liquid
        /// subcooling; other modes show "n/a".
        /// </summary>
        public override string GetSchemaDrawing_T8()
        {
            double TC = -200.0;
            if ((Output != null) && (Output.CalcResList.Count > 0))
            {
                double dSaug = Output.CalcResList[0].TempCond;
                double dTCliq = Output.CalcResList[0].TempLiquidSubc;

                if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
                {
                    TC = this.GetTCBubble(dSaug) - dTCliq;
                }
            }
            if (TC > -200.0)
            {
                return GetSchemaDrawing_Temp(8, TC, enUnits.T);
            }
            else
            {
                return "n/a";
            }
        }

        /// <summary>
        /// The note and t7 points are always placed; the subcooler flag chooses the schema file and
        /// adds t8; the remaining points are the same for both schemas.
        /// </summary>
        public override SchemaDrawingDataResult GetSchemaDrawing_Points()
        {
            SchemaDrawingDataResult osRes = new SchemaDrawingDataResult();

            osRes.AddPoint(enSchemaPoint.note, "", 2, 216);
            if (!Input.Flags_Subcooler)
            {
                osRes.FileName = "schema_shk_stnd";
                osRes.AddPoint(enSchemaPoint.t7, "", 2, 128);
            }
            else
            {
                osRes.FileName = "schema_shk_subc";
                osRes.AddPoint(enSchemaPoint.t7, "", 2, 128);
                osRes.AddPoint(enSchemaPoint.t8, "", 117, 185);
            }
            osRes.AddPoint(enSchemaPoint.t1, "", 352, 144);
            osRes.AddPoint(enSchemaPoint.tamb, "", 275, 10);
            osRes.AddPoint(enSchemaPoint.t5, "", 58, 20);
            osRes.AddPoint(enSchemaPoint.t9, "", 250, 216);
            osRes.AddPoint(enSchemaPoint.t10, "", 352, 197);

            return osRes;
        }

		/// <summary>
		/// Returns a new UI logic object bound to this calculation on every call.
		/// </summary>
		public override UILogicBase GetUILogic()
		{
			return new UILogicLSH(this);
		}

		/// <summary>
		/// Reinitialises the table ranges when the unit system changed, the "OTHER" marker is
		/// missing, or either condensing list is null or empty; otherwise the user's ranges are
		/// kept.
		/// </summary>
		public override void GetCapTabRange()
		{
			string SepPoints = "OTHER";
			if (Input.CapTab_UnitSystem == "" ||
				(Input.CapTab_UnitSystem != Options.UnitSystem.ToString()) ||
				(Input.CapTab_Extra != SepPoints) ||
				(Input.CapTab_TempCond == null) ||
				(Input.CapTab_TempCond.Count == 0) ||
				(Input.CapTab_TempCond_List == null) ||
				(Input.CapTab_TempCond_List.Count == 0))
			{
				if (Options.UnitSystem == enUnitSystem.SI)
				{
					Input.CapTab_Temp0_Start = -25.0;
					Input.CapTab_Temp0_Step = 5.0;
					Input.CapTab_Temp0_Count = 8;
					Input.CapTab_TempCond_List = new List<double>();
					// SI: 20 to 60 in steps of 1, 41 values, with 27, 32 and 43 preselected, and
					// evaporating from -25 in 8 steps of 5 up to 10.
					for (double tc = 20; tc < 61; tc++)
					{
						Input.CapTab_TempCond_List.Add(tc);
					}

					Input.CapTab_TempCond = new List<double>();
					Input.CapTab_TempCond.Add(27.0);
					Input.CapTab_TempCond.Add(32.0);
					Input.CapTab_TempCond.Add(43.0);
				}
				else
				{
					Input.CapTab_Temp0_Start = -15.0;
					Input.CapTab_Temp0_Step = 5.0;
					Input.CapTab_Temp0_Count = 8;
					Input.CapTab_TempCond_List = new List<double>();
					// IP: 0 to 150 in steps of 5, 31 values, with 90, 105 and 120 preselected, and
					// evaporating from -15 in 8 steps of 5 up to 20.
					for (double tc = 0; tc < 151; tc += 5)
					{
						Input.CapTab_TempCond_List.Add(tc);
					}

					Input.CapTab_TempCond = new List<double>();
					Input.CapTab_TempCond.Add(90.0);
					Input.CapTab_TempCond.Add(105.0);
					Input.CapTab_TempCond.Add(120.0);
				}
				Input.CapTab_UnitSystem = Options.UnitSystem.ToString();
				// This literal must match SepPoints above, otherwise the ranges would be reset on
				// every call.
				Input.CapTab_Extra = "OTHER";

				// The result columns are replaced only together with the ranges, in this fixed
				// order.
				Input.CapTab_Results.Clear();
				Input.CapTab_Results.Add("Q");
				Input.CapTab_Results.Add("P");
				Input.CapTab_Results.Add("I");
				Input.CapTab_Results.Add("MLP");
				Input.CapTab_Results.Add("MHP");
				Input.CapTab_Results.Add("TC");
				Input.CapTab_Results.Add("DTCU");
			}
		}

		/// <summary>
		/// Both lot icons are always disabled here, whatever the base class decides.
		/// </summary>
		public override bool GetIconEnabledStatus(enIcon ico, UserData myUser)
		{
			bool bHas = base.GetIconEnabledStatus(ico, myUser);
			if (ico == enIcon.lot) { bHas = false; }
			if (ico == enIcon.lotMulti) { bHas = false; }
			return bHas;
		}

		/// <summary>
		/// Returns an empty string for a null or empty type or when no limit class is found.
		/// </summary>
		public override string GetLimitsDrawingData_Limitclass(string compr)
		{
			string s = "";
			if (!string.IsNullOrEmpty(compr))
			{
				string limitClass = this.GetLimitClassForCompressor(compr);
				if (!string.IsNullOrEmpty(limitClass))
				{
					s = limitClass;
				}
			}
			return s;
		}

		/// <summary>
		/// Both file name templates come from CalculationLH's static helpers, so LSH shares those
		/// templates.
		/// </summary>
		protected override string GetPdfFilenameTemplate()
		{
			return CalculationLH.GetPdfFilenameTemplate(this.Input);
		}

		protected override string GetLotSheetFileNameTemplate()
		{
			return CalculationLH.GetLotSheetFileNameTemplate(this.User);
		}

		#endregion
	}
}
