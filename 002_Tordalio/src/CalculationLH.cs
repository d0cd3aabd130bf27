/*
 * Adapts the shared calculation framework to the LH compressor module. It seeds LH defaults into
 * Input, hooks Input change events to handlers that keep dependent settings in step, and supplies
 * LH-specific selection lists, preset rows, result-matrix rows, drawing data and the compressor
 * SQL filter. CalculateSingle runs one LH_Design call and turns each returned row into an
 * OpPointResult. CalculateSEPR runs LH_Design per operating point A to E, searching capacity
 * steps, ambient offsets or motor frequencies. It then prunes competing +/- rows and feeds seven
 * rows to WBSEPR_SEPRCoefficient. Input is shared mutable state: calculations change several of
 * its fields per step and set them back afterwards, and several getters write their chosen value
 * into Input.
 */
using BelraNex;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tordalio
{
    /// <summary>
    /// LH module calculation. Most members override CalculationBase, so callers reach them through
    /// the base type and its hooks.
    /// </summary>
    public class CalculationLH : CalculationBase
    {
        /// <summary>
        /// Optional telemetry sink; it is null when the constructor gets none, and every use goes
        /// through ?. so calculations also run without telemetry.
        /// </summary>
        private readonly TelemetryClient telemetryClient;

        /// <summary>
        /// Runs the base defaults first so the LH values below overwrite them. The result is an
        /// R410A case of the LH series with a preselected capacity of 9, evaporating at -10,
        /// condensing at 45, suction temperature 20 and no frequency converter. Capacity 9 matches
        /// GetCapacityEdit_CapaSI and Temp0 -10 matches the reset value used by GetTemp0Edit.
        /// </summary>
        protected override void InitInputData()
        {
            base.InitInputData();
            Input.ModulID = enModulID.LH;
            //
            Input.Refrigerant = enRef.R410A;
            Input.Series = enSeries.LH_LH;
            Input.Flags_PreselCapa = true;
            Input.Capacity = 9;
            Input.Temp0 = -10;
            Input.TempCond = 45;
            Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
            Input.TempLiquid = 0;
            Input.SucTempMode = enSucTempMode.SuctionTemp;
            Input.TempSuction = 20;
            Input.FCType = enFCType.WithoutFC;
        }

        /// <summary>
        /// Only detaches the Input handlers, so after Dispose the shared Input object no longer
        /// calls back into this instance.
        /// </summary>
        public override void Dispose()
        {
            UnregisterInputEvents();
        }

        /// <summary>
        /// Must mirror RegisterInputEvents handler for handler. Removing with a new EventHandler
        /// works because delegates compare equal when they wrap the same method on the same
        /// instance.
        /// </summary>
        protected override void UnregisterInputEvents()
        {
            base.UnregisterInputEvents();
            //
            Input.Flags_PreselCapaChanged -= new EventHandler(Input_Flags_PreselCapaChanged);
            Input.RefrigerantChanged -= new EventHandler(Input_RefrigerantChanged);
            Input.Flags_UsefulSuperheatChanged -= new EventHandler(Input_Flags_UsefulSuperheatChanged);
            Input.SeriesChanged -= new EventHandler(Input_SeriesChanged);
            Input.ComprKindChanged -= new EventHandler(Input_ComprKindChanged);
            Input.OpModeChanged -= new EventHandler(Input_OpModeChanged);
            Input.LiqTempModeChanged -= new EventHandler(Input_LiqTempModeChanged);
            Input.CapRegChanged -= new EventHandler(Input_CapRegChanged);
            Input.ModeEERChanged -= new EventHandler(Input_ModeEERChanged);
            Input.UsageTypeChanged -= new EventHandler(Input_UsageTypeChanged);
        }

        /// <summary>
        /// Base handlers are attached before the LH ones. Calling this twice without
        /// UnregisterInputEvents in between would attach every handler twice, because += does not
        /// check for duplicates.
        /// </summary>
        protected override void RegisterInputEvents()
        {
            base.RegisterInputEvents();
            //
            Input.Flags_PreselCapaChanged += new EventHandler(Input_Flags_PreselCapaChanged);
            Input.RefrigerantChanged += new EventHandler(Input_RefrigerantChanged);
            Input.Flags_UsefulSuperheatChanged += new EventHandler(Input_Flags_UsefulSuperheatChanged);
            Input.SeriesChanged += new EventHandler(Input_SeriesChanged);
            Input.ComprKindChanged += new EventHandler(Input_ComprKindChanged);
            Input.OpModeChanged += new EventHandler(Input_OpModeChanged);
            Input.LiqTempModeChanged += new EventHandler(Input_LiqTempModeChanged);
            Input.CapRegChanged += new EventHandler(Input_CapRegChanged);
            Input.ModeEERChanged += new EventHandler(Input_ModeEERChanged);
            Input.UsageTypeChanged += new EventHandler(Input_UsageTypeChanged);
        }

        /// <summary>
        /// The usage type selects the ChillerAC or MediumTemp factors in CalculateSEPR, and the
        /// operating-point matrix is rebuilt with reset after the change.
        /// </summary>
        private void Input_UsageTypeChanged(object sender, EventArgs e)
        {
            GetOpPointsMatrix(true);
        }

        /// <summary>
        /// Also entered when Flags_PreselCapa changes. Order matters: compressor counts go back to
        /// 1 for the first index and 0 for the second, and GetCapacityRadio(true) may force
        /// Flags_PreselCapa off in EER mode. Next CalcMethod switches between SEPR and Points1.
        /// Only then is the matrix rebuilt, so GetOpPointsMatrix already sees the new method and,
        /// for SEPR, forces its own reset.
        /// </summary>
        private void Input_ModeEERChanged(object sender, EventArgs e)
        {
            Input.SetNumbOfCompr(1, 1);
            Input.SetNumbOfCompr(2, 0);
            //
            GetCapacityRadio(true);
            //
            if (Input.ModeEER)
            {
                Input.CalcMethod = enCalcMethod.SEPR;
            }
            else
            {
                Input.CalcMethod = enCalcMethod.Points1;
            }
            //
            GetOpPointsMatrix(true);
        }

        private void Input_CapRegChanged(object sender, EventArgs e)
        {
            // Keeps LimitTrigger_CapReg equal to the chosen step, including the 1000 and 1001
            // entries that GetCapacityRegulationList offers in SEPR mode.
            Input.LimitTrigger_CapReg = Input.CapReg;
        }

        /// <summary>
        /// Left empty, like the op-mode, liquid-mode, superheat and refrigerant handlers below:
        /// these events trigger no LH-specific update.
        /// </summary>
        private void Input_ComprKindChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A new series invalidates the chosen type, since GetComprList_Sql filters types by
        /// series. Only LH_LHV keeps its converter settings. Every other series is switched to no
        /// converter with voltage and frequencies zeroed, which also makes
        /// GetCapacityRegulationList report the step list as visible.
        /// </summary>
        private void Input_SeriesChanged(object sender, EventArgs e)
        {
            Input.ComprType = "";
            //
            if (Input.Series != enSeries.LH_LHV)
            {
                Input.FCType = enFCType.WithoutFC;
                Input.FCMaxVoltage = 0;
                Input.FCMotorFrequence = 0;
                Input.FCPowerFrequence = 0;
                Input.FCVoltage = 0;
            }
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
        /// Handled exactly like a ModeEER change. Switching between capacity preselection and a
        /// chosen type therefore also resets compressor counts, the calculation method and the
        /// matrix.
        /// </summary>
        private void Input_Flags_PreselCapaChanged(object sender, EventArgs e)
        {
            Input_ModeEERChanged(sender, e);
        }

        /// <summary>
        /// Adds nothing to the base accessories.
        /// </summary>
        protected override void CreateAccessories()
        {
            base.CreateAccessories();
        }

        /// <summary>
        /// ModulID is set after the base constructor has run, so LH is in place whatever the base
        /// assigned; telemetry stays null unless one is passed.
        /// </summary>
        public CalculationLH(UserData user = null, TelemetryClient telemetryClient = null) : base(user)
        {
            Input.ModulID = enModulID.LH;
            this.telemetryClient = telemetryClient;
        }

        /// <summary>
        /// Fixed to LH, the same value the constructor and InitInputData write into Input.ModulID.
        /// </summary>
        public override enModulID InheritedModule
        {
            get
            {
                return enModulID.LH;
            }
        }

        /// <summary>
        /// Single-point calculation. Group and subcooler flags from Options are copied into Input
        /// before LH_Design is built from Input and Options. A negative Invoke result becomes
        /// Output.FatalErrorNr and FatalErrorTxt. Otherwise every output row with a non-blank type
        /// becomes one OpPointResult in CalcResList.
        /// </summary>
        public override void CalculateSingle()
        {
            Output.Clear();
            //
            Input.Flags_BIM = (Options.UserGroup == enUserGroup.BIM);
            Input.Flags_OEM = (Options.UserGroup == enUserGroup.OEM);
            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;
            //
            LH_Design lhDesign = new LH_Design(Input, Options);
            int result = 0;
            string resultTxt = "";
            try
            {
                // The start and end events bracket a dependency operation. With a null
                // telemetryClient, ?. yields null, and a using statement on null just skips
                // disposal, so Invoke still runs.
                telemetryClient?.TrackEvent(nameof(CalculationLH) + "." + nameof(CalculateSingle) + ".lhDesign_Invoke-Start");
                using (telemetryClient?.StartOperation<DependencyTelemetry>(nameof(CalculationLH) + "." + nameof(CalculateSingle) + ".lhDesign_Invoke"))
                {
                    result = lhDesign.Invoke(false);
                }
                telemetryClient?.TrackEvent(nameof(CalculationLH) + "." + nameof(CalculateSingle) + ".lhDesign_Invoke-End");
                //
                if (result < 0)
                {
                    // Message built from the positive code. For result -12 the token Err_12 is
                    // looked up, the design's ErrorText is appended after a colon when not empty,
                    // then " [12]" is added, giving e.g. "text: detail [12]".
                    resultTxt = DataBase.Token("Err_" + (result * -1).ToString(), Options.Lang);
                    if (lhDesign.ErrorText != "")
                    {
                        resultTxt += ": " + lhDesign.ErrorText;
                    }
                    resultTxt += " [" + (result * -1).ToString() + "]";
                }
            }
            catch (Exception ex)
            {
                // Any exception while invoking becomes this fixed negative code with the exception
                // message in brackets, so the code below treats it like a design error.
                result = -999975;
                resultTxt = "Internal Error [" + ex.Message + "]";
            }
            //
            GetPresetList();
            WriteUserHistory(enLoggingEvents.CALC_SINGLE);
            //
            if (result < 0)
            {
                Output.FatalErrorNr = result;
                Output.FatalErrorTxt = resultTxt;
                // With a chosen type rather than a preselected capacity, the failure matrix offers
                // navigation instead of results. Row one links to the type after the current one
                // in ComprList, row two to the type before it.
                if (Input.Flags_PreselCapa == false)
                {
                    Output.ResMatrix.Mx.Clear();
                    List<ResultMatrixCell> mxRow = new List<ResultMatrixCell>();
                    ResultMatrixCell mxCell = new ResultMatrixCell();
                    mxCell.Text1 = "";
                    mxCell.Style = "";
                    if (Input.ComprList.Count > 0)
                    {
                        // FindIndex gives -1 when ComprType is not in the list. Then -1 < Count-1
                        // holds and the link goes to the first entry, while the second row stays
                        // blank because -1 > 0 fails. For the last entry, e.g. index 4 with Count
                        // 5, no larger link is made.
                        int indx = Input.ComprList.FindIndex(typ => { return (typ == Input.ComprType); });
                        if (indx < (Input.ComprList.Count - 1))
                        {
                            mxCell = new ResultMatrixCell();
                            mxCell.Special = "TYPVORG_GR";
                            mxCell.Link = Input.ComprList[indx + 1];
                        }
                    }
                    mxRow.Add(mxCell);
                    Output.ResMatrix.Mx.Add(mxRow);
                    //
                    mxRow = new List<ResultMatrixCell>();
                    mxCell = new ResultMatrixCell();
                    mxCell.Text1 = "";
                    mxCell.Style = "";
                    if (Input.ComprList.Count > 0)
                    {
                        int indx = Input.ComprList.FindIndex(typ => { return (typ == Input.ComprType); });
                        // Index 0, the first type, has no smaller neighbour; the cell then added
                        // is the blank one with empty Text1 and Style.
                        if (indx > 0)
                        {
                            mxCell = new ResultMatrixCell();
                            mxCell.Special = "TYPVORG_KL";
                            mxCell.Link = Input.ComprList[indx - 1];
                        }
                    }
                    mxRow.Add(mxCell);
                    Output.ResMatrix.Mx.Add(mxRow);
                }
            }
            else
            {
                // ogrp counts only rows whose type is not blank, so the first usable row sets
                // Input.ComprType even when earlier rows were blank.
                int ogrp = 0;
                foreach (BelraNex.LH_Design_OutputData o_Data in lhDesign.Output.o_Data)
                {
                    if (o_Data.o_Typ.Trim() != "")
                    {
                        ogrp++;
                        //
                        OpPointResult b = new OpPointResult();
                        // Step label: with a converter, the row's frequency formatted in Hz;
                        // otherwise the capacity step as percent, e.g. CapReg 100 gives "100%".
                        if (Input.FCType != enFCType.WithoutFC) { b.CRStep = ResDbl(o_Data.o_FCF, enUnits.Hz, true); }
                        else { b.CRStep = Input.CapReg.ToString() + "%"; }
                        b.CRStepNo = 1;
                        //
                        b.ComprType = o_Data.o_Typ.Trim();
                        b.OpMode = OpModeFromDLL(o_Data.o_Op, b.ComprType);
                        b.FCFrequence = o_Data.o_FCF;
                        b.FCFrequenceMin = o_Data.o_FCFmin;
                        b.FCFrequenceMax = o_Data.o_FCFmax;
                        b.Capacity = o_Data.o_Q;
                        b.CapacityMin = o_Data.o_Qmin;
                        b.CapacityMax = o_Data.o_Qmax;
                        b.CapacityEvap = o_Data.o_QU;
                        b.HeatingCapacity = o_Data.o_QC;
                        b.PowerConsum = o_Data.o_P;
                        b.CurrentConsum = o_Data.o_I;
                        b.MassFlow = o_Data.o_M;
                        b.TempCond = o_Data.o_TC;
                        b.TempCondAmb = o_Data.o_DT;
                        b.TempLiquidSubc = o_Data.o_DTU;
                        b.PowerConsumFan = o_Data.o_PF;
                        b.MotorCode = o_Data.o_MC;
                        b.VoltageRange = o_Data.o_VR;
                        b.MotorID = o_Data.o_Net;
                        //
                        switch (o_Data.o_DS)
                        {
                            // Winding code from the design row: 1 maps to PW, 2 to Dreieck, and
                            // any other value to Stern.
                            case 1:
                                b.MotorDesign = enMotorWindingType.PW;
                                break;
                            case 2:
                                b.MotorDesign = enMotorWindingType.Dreieck;
                                break;
                            default:
                                b.MotorDesign = enMotorWindingType.Stern;
                                break;
                        }
                        b.MotorVoltage = o_Data.o_OV;
                        //
                        b.ComprTypeMC = b.ComprType + "-" + b.MotorCode;
                        // The internal name depends on module and refrigerant. The first row's
                        // internal name is written back to Input.ComprType, so later list, op-mode
                        // and drawing calls that read ComprType refer to the calculated type.
                        b.ComprTypeInt = Converter.InternalComprName(b.ComprType, enModulID.LH, Input.Refrigerant);
                        //
                        if (ogrp == 1)
                        {
                            Input.ComprType = b.ComprTypeInt;
                        }
                        //
                        b.Hint1 = lhDesign.Hint1;
                        // Hint words come from the design object, not from the row, so every row
                        // gets the same Hint1 to Hint3. Output.Hint2 must be set before GetNormen
                        // runs two lines below, because GetNormen reads it.
                        Output.Hint2 = b.Hint2 = lhDesign.Hint2;
                        Output.Hint3 = b.Hint3 = lhDesign.Hint3;
                        b.GetHintTxt(Options.Lang);
                        b.NormTxt = GetNormen();
                        // The certificate flag is a single bit test on Hint2.
                        b.ShowAsercomCert = ((b.Hint2 & (int)enHints.HiHint2_AsercomCert) != 0);
                        //
                        string ct = b.ComprType;
                        ComprDataResult comprRes = new ComprDataResult();
                        comprRes = GetComprData(ct);
                        // LastOpMode ends up holding the op mode of the last non-blank row;
                        // GetLimitsDrawingData_Opmode reads it when OpMode is Auto.
                        Input.LastOpMode = b.OpMode;
                        // Single-point rows all count as operating point 1, circle 1, compressor 1
                        // and step 1.
                        b.OppointNo = 1;
                        b.CircleNo = 1;
                        b.ComprNo = 1;
                        b.CapStepNo = 1;
                        //
                        Output.CalcResList.Add(b);
                    }
                }
                //
                Output.NonFatalError = false;
                // Clears non-fatal messages before the result matrix is built from CalcResList.
                Output.NonFatalErrorTxt.Clear();
                //
                GetResultMatrix();
            }
        }

        /// <summary>
        /// Maps one LH_Design output row into an OpPointResult for the SEPR loop, like the row
        /// mapping in CalculateSingle but adding COP/EER and the passed hint words. dataobj must be
        /// an LH_Design_OutputData, otherwise the cast throws InvalidCastException.
        /// </summary>
        protected override OpPointResult CalculateSEPR_myres(object dataobj, double powconfan, int hint2, int hint3)
        {
            BelraNex.LH_Design_OutputData o_Data = (BelraNex.LH_Design_OutputData)dataobj;
            OpPointResult b = new OpPointResult();
            //
            if (Input.FCType != enFCType.WithoutFC) { b.CRStep = ResDbl(o_Data.o_FCF, enUnits.Hz, true); }
            else { b.CRStep = Input.CapReg.ToString() + "%"; }
            b.CRStepNo = 1;
            //
            b.ComprType = o_Data.o_Typ.Trim();
            b.OpMode = OpModeFromDLL(o_Data.o_Op, b.ComprType);
            b.FCFrequence = o_Data.o_FCF;
            b.FCFrequenceMin = o_Data.o_FCFmin;
            b.FCFrequenceMax = o_Data.o_FCFmax;
            b.Capacity = o_Data.o_Q;
            b.CapacityMin = o_Data.o_Qmin;
            b.CapacityMax = o_Data.o_Qmax;
            b.CapacityEvap = o_Data.o_QU;
            b.HeatingCapacity = o_Data.o_QC;
            b.PowerConsum = o_Data.o_P;
            b.CurrentConsum = o_Data.o_I;
            b.MassFlow = o_Data.o_M;
            b.TempCond = o_Data.o_TC;
            b.TempCondAmb = o_Data.o_DT;
            b.TempLiquidSubc = o_Data.o_DTU;
            b.MotorCode = o_Data.o_MC;
            b.VoltageRange = o_Data.o_VR;
            b.MotorID = o_Data.o_Net;
            //
            switch (o_Data.o_DS)
            {
                case 1:
                    b.MotorDesign = enMotorWindingType.PW;
                    break;
                case 2:
                    b.MotorDesign = enMotorWindingType.Dreieck;
                    break;
                default:
                    b.MotorDesign = enMotorWindingType.Stern;
                    break;
            }
            b.MotorVoltage = o_Data.o_OV;
            //
            b.ComprTypeMC = b.ComprType + "-" + b.MotorCode;
            b.ComprTypeInt = Converter.InternalComprName(b.ComprType, enModulID.LH, Input.Refrigerant);
            //
            bool noPowCon = ((hint2 & (int)enHints.HiHint2_NoPowCon) != 0);
            //
            b.PowerConsumFan = o_Data.o_PF;
            // COP is capacity over power, with the row's fan power added unless the NoPowCon bit
            // is set in hint2. Example: capacity 10, power 4 and fan 0.5 give 10/4.5 ≈ 2.22, or
            // 2.5 with the bit set. Zero total power yields infinity or NaN from double division,
            // not an exception.
            b.COP = b.Capacity / (noPowCon ? b.PowerConsum : (b.PowerConsum + b.PowerConsumFan));
            b.Hint2 = hint2;
            b.Hint3 = hint3;
            // EER carries the same value as COP.
            b.EER = b.COP;
            //
            return b;
        }

        /// <summary>
        /// Seasonal calculation over operating points A to E, with base, + and - rows for B to E in
        /// the fixed order set by the switch below. If a run at point 1 fails, FatalErrorNr turns
        /// negative, the step loop stops, and pruning and the coefficient call are skipped. Temp0,
        /// TempAmbient and CapReg are changed per step and restored after the loop.
        /// </summary>
        public override void CalculateSEPR()
        {
            Output.Clear();
            //
            Input.Flags_BIM = (Options.UserGroup == enUserGroup.BIM);
            Input.Flags_OEM = (Options.UserGroup == enUserGroup.OEM);
            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;
            //
            WriteUserHistory(enLoggingEvents.CALC_SEPR);
            //
            int result = 0;
            string resultText = "";
            Output.FatalErrorNr = 0;
            //
            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;
            GetPresetList();
            //
            double oTemp0 = Input.Temp0;
            double oTempAmb = Input.TempAmbient;
            float oCrStep = Input.CapReg;
            //Zwischenoppunkt mit Q0CTYP <-> Q0max
            bool bInt = (oCrStep == 1001);
            bool eFC = (Input.FCType != enFCType.WithoutFC);
            List<int> crList = new List<int>();
            string crType = Input.ComprType;
            ComprDataResult myComprData = new ComprDataResult();
            myComprData = GetComprData(crType);
            // crList holds the capacity steps Converter.CRList builds for the compressor's
            // CRCount; only its first entry is used when regulation is not searched.
            crList = Converter.CRList(myComprData.CRCount, true);
            //
            Input.CapReg = 100;
            // Fan power is chosen for 50 Hz, including 50 Hz UL, or else for 60 Hz. CapReg is set
            // to the full step 100 first; the loop below sets it per crList entry.
            double powconfan = 0;
            if ((Input.PowerFrequence == enPowerFrequence.Hertz50) || (Input.PowerFrequence == enPowerFrequence.Hertz50UL))
            {
                powconfan = myComprData.PowerConsumFan50Hz;
            }
            else
            {
                powconfan = myComprData.PowerConsumFan60Hz;
            }
            //
            int FCMax = myComprData.FCMax;
            int FCMin = myComprData.FCMin;
            //
            int oppoint = 0, capstepno = 0;
            string capstep = "";
            // Thirteen steps. Index i maps to a point 1 to 5 and a label: A alone for point 1,
            // then base, + and - for B to E. For example, i=5 is point 3, step number 2, "C+".
            // Later code picks rows by these positions.
            for (int i = 0; i < 13; i++)
            {
                // A failure at point 1 sets FatalErrorNr, which ends this loop at the next step,
                // so no later point is calculated.
                if (Output.FatalErrorNr < 0) break;
                switch (i)
                {
                    case 0:
                        oppoint = 1;
                        capstepno = 1;
                        capstep = "A";
                        break;
                    case 1:
                        oppoint = 2;
                        capstepno = 1;
                        capstep = "B";
                        break;
                    case 2:
                        oppoint = 2;
                        capstepno = 2;
                        capstep = "B+";
                        break;
                    case 3:
                        oppoint = 2;
                        capstepno = 3;
                        capstep = "B-";
                        break;
                    case 4:
                        oppoint = 3;
                        capstepno = 1;
                        capstep = "C";
                        break;
                    case 5:
                        oppoint = 3;
                        capstepno = 2;
                        capstep = "C+";
                        break;
                    case 6:
                        oppoint = 3;
                        capstepno = 3;
                        capstep = "C-";
                        break;
                    case 7:
                        oppoint = 4;
                        capstepno = 1;
                        capstep = "D";
                        break;
                    case 8:
                        oppoint = 4;
                        capstepno = 2;
                        capstep = "D+";
                        break;
                    case 9:
                        oppoint = 4;
                        capstepno = 3;
                        capstep = "D-";
                        break;
                    case 10:
                        oppoint = 5;
                        capstepno = 1;
                        capstep = "E";
                        break;
                    case 11:
                        oppoint = 5;
                        capstepno = 2;
                        capstep = "E+";
                        break;
                    case 12:
                        oppoint = 5;
                        capstepno = 3;
                        capstep = "E-";
                        break;
                }
                OpPointResult opres = new OpPointResult();
                OpPointResult opresTemp = new OpPointResult();
                // Only A and the + steps are calculated. Base and - steps get an empty placeholder
                // row in the else branch, though a + step that misses its requirement also adds a
                // row labelled with -.
                if ((capstep == "A") || (capstep == "B+") || (capstep == "C+") || (capstep == "D+") || (capstep == "E+"))
                {
                    // Without converter: capacity steps at the point's evaporating temperature.
                    if (eFC == false)
                    {
                        Input.Temp0 = Input.SelPerOpPoints[oppoint - 1].Temp0;
                        //
                        bool fBim = Input.Flags_BIM;
                        Input.Flags_BIM = true;
                        //
                        int crCount = crList.Count - 1;
                        if ((capstep == "A") || (bInt == false)) crCount = 0;
                        //
                        for (int i1 = 0; i1 <= crCount; i1++)
                        {
                            Input.CapReg = crList[i1];
                            //
                            int Loop = 1;
                            if (oppoint == 4) 
                            {
                                Loop = 100; //bei Schallopoint variier Ort-T aber Cond-T bleibt.
                            } 
                            //
                            for (double s = 0; s < Loop; s++) //Im Schall-OP variiert die Umgebungstemperatur (null bis 9,9K, schrittweite 0,1K)
                            {
                                // Example: s = 37 gives s1 = 3.7, so ambient is the point's TempCA
                                // plus 3.7. The loop ends at the first successful design, because
                                // both result branches below break; failed tries move on to the
                                // next 0.1 step.
                                double s1 = s / 10;
                                Input.TempAmbient = Input.SelPerOpPoints[oppoint - 1].TempCA + s1; 
                                LH_Design lhDesign = new LH_Design(Input, Options);
                                try
                                {
                                    // Once a fatal error exists the design is not invoked; the
                                    // step gets a fixed negative code and the PAR_noBcalc text
                                    // instead, prefixed by the step label.
                                    if (Output.FatalErrorNr >= 0)
                                    {
                                        result = lhDesign.Invoke(false);
                                        if (result < 0)
                                        {
                                            resultText = DataBase.Token("Err_" + (result * -1).ToString(), Options.Lang);
                                            if (lhDesign.ErrorText != "")
                                            {
                                                resultText += ": " + lhDesign.ErrorText;
                                            }
                                            // The step label is prefixed, e.g. "B+: text: detail
                                            // [12]".
                                            resultText = capstep + ": " + resultText + " [" + (result * -1).ToString() + "]";
                                        }
                                    }
                                    else
                                    {
                                        result = -999998;   //VBNetOnlyError
                                        resultText = capstep + ": " + DataBase.Token("PAR_noBcalc", Options.Lang);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    result = -999970;
                                    resultText = "Internal Error [" + ex.Message + "]";
                                }
                                //
                                if (result < 0)
                                {
                                    // Per-point errors are stored only for the full step 100, so a
                                    // failing lower step does not overwrite the point's status. A
                                    // failure at point 1 is fatal for the whole run at any step.
                                    if (Input.CapReg == 100)
                                    {
                                        Output.FatalErrorNrOpPoint[oppoint - 1] = result;
                                        Output.FatalErrorTxtOpPoint[oppoint - 1] = resultText;
                                    }
                                    if (oppoint == 1)
                                    {
                                        Output.FatalErrorNr = result;
                                        Output.FatalErrorTxt = resultText;
                                    }
                                }
                                else
                                {
                                    // Success clears any error stored for this point by an earlier
                                    // try; only the first design row is used.
                                    Output.FatalErrorNrOpPoint[oppoint - 1] = 0;
                                    Output.FatalErrorTxtOpPoint[oppoint - 1] = "";
                                    BelraNex.LH_Design_OutputData o_Data = lhDesign.Output.o_Data[0];
                                    opres = CalculateSEPR_myres(o_Data, powconfan, lhDesign.Output.o_Hint2, lhDesign.Output.o_Hint3);
                                    opres.TempAmb = Input.TempAmbient;
                                    //
                                    if (oppoint == 4)
                                    {
                                        // The ambient that finally worked at point 4 is written
                                        // back into SelPerOpPoints, so it stays there after the
                                        // calculation, unlike TempAmbient, which is restored at
                                        // the end.
                                        CalculationInput.selperoppointdata selPerOpPoint;
                                        selPerOpPoint = default;
                                        selPerOpPoint = Input.SelPerOpPoints[oppoint - 1];
                                        selPerOpPoint.TempCA = Input.TempAmbient;
                                        Input.SelPerOpPoints[oppoint - 1] = selPerOpPoint;
                                    }
                                    //
                                    Output.Hint3 |= lhDesign.Output.o_Hint3;
                                    Output.Hint1 |= lhDesign.Output.o_Hint1;
                                    Output.Hint2 |= lhDesign.Output.o_Hint2;
                                    //
                                    double fAangf = 0;
                                    //
                                    if (capstep == "A") { opres.CapacityRequ = opres.Capacity; }
                                    else
                                    {
                                        if (Input.UsageType == enUsageType.ChillerAC)
                                        {
                                            if (capstep == "B+") fAangf = 0.948;
                                            if (capstep == "C+") fAangf = 0.874;
                                            if (capstep == "D+") fAangf = 0.800;
                                            if (capstep == "E+") fAangf = 1.0;
                                        }
                                        if (Input.UsageType == enUsageType.MediumTemp)
                                        {
                                            if (capstep == "B+") fAangf = 0.896;
                                            if (capstep == "C+") fAangf = 0.748;
                                            if (capstep == "D+") fAangf = 0.600;
                                            if (capstep == "E+") fAangf = 1.0;   //fAangf auch hier unbekannt
                                        }
                                        // A's requirement is its own capacity. For + steps it is a
                                        // usage-type factor times the first row's capacity, which
                                        // is A because A is added first. Example: A = 10 and
                                        // MediumTemp C+ give 0.748 × 10 = 7.48. Any other usage
                                        // type leaves the factor 0, so the requirement is 0.
                                        opres.CapacityRequ = fAangf * Output.CalcResList[0].Capacity;
                                    }
                                    //
                                    if ((capstep == "A") || (opres.Capacity > opres.CapacityRequ) || (capstep.Substring(0, 1) == "E"))
                                    {
                                        // The row keeps its own label when it is A, an E step, or
                                        // its capacity exceeds the requirement. For example, a B+
                                        // capacity of 9.0 against a requirement of 9.48 goes to
                                        // the else branch instead.
                                        opres.OppointNo = oppoint;
                                        opres.CircleNo = 1;
                                        opres.ComprNo = 1;
                                        opres.CapStepNo = capstepno;
                                        opres.CapStep = capstep;
                                        Output.CalcResList.Add(opres);
                                        break;
                                    }
                                    else
                                    {
                                        // Below the requirement, the row is relabelled as the -
                                        // step of the same point, with step number 2 turned into
                                        // 3; "B+" becomes "B-". Both branches break, ending the
                                        // ambient retries for this crList entry.
                                        opres.OppointNo = oppoint;
                                        opres.CircleNo = 1;
                                        opres.ComprNo = 1;
                                        opres.CapStepNo = (capstepno == 2) ? 3 : capstepno;
                                        opres.CapStep = capstep.Substring(0, 1) + "-";
                                        Output.CalcResList.Add(opres);
                                        break;
                                    }
                                }
                            }
                        }
                        // Restores the full step and the user's BIM flag before the next step.
                        Input.CapReg = 100;
                        Input.Flags_BIM = fBim;
                    }

                    if ((eFC == true) && ((capstep == "A") || (capstep == "B+") || (capstep == "C+") || (capstep == "D+") || (capstep == "E+")))
                    {
                        // With converter: a frequency search at the point's own evaporating and
                        // ambient temperatures, without ambient retries.
                        Input.Temp0 = Input.SelPerOpPoints[oppoint - 1].Temp0;
                        Input.TempAmbient = Input.SelPerOpPoints[oppoint - 1].TempCA;
                        //
                        int mnF = FCMax;
                        int mxF = FCMin;
                        // At most 20 tries; the search also stops once the bounds are 1 or less
                        // apart, or when a try fails.
                        for (int u = 0; u < 20; u++)  //20*MaxStepsVariableOpPoint=256 maxVariation
                        {
                            int wsF = 0;
                            // Points 1 and 5 run once at the maximum frequency and then break out.
                            if ((oppoint == 1) || (oppoint == 5)) wsF = FCMax;
                            else
                            {
                                // Example with FCMin 30 and FCMax 70: the first try is 30 + |40/2|
                                // = 50. If capacity falls short, mxF becomes 50 and the next try
                                // is 60; otherwise mnF becomes 50 and the next try is 40. Integer
                                // division drops the half on odd ranges.
                                wsF = mxF + (System.Math.Abs((mnF - mxF) / 2));
                            }
                            Input.FCMotorFrequence = wsF;
                            LH_Design lhDesign = new LH_Design(Input, Options);
                            //
                            try
                            {
                                if (Output.FatalErrorNr >= 0)
                                {
                                    result = lhDesign.Invoke(false);
                                    if (result < 0)
                                    {
                                        resultText = DataBase.Token("Err_" + (result * -1).ToString(), Options.Lang);
                                        if (lhDesign.ErrorText != "")
                                        {
                                            resultText += ": " + lhDesign.ErrorText;
                                        }
                                        resultText = capstep + ": " + resultText + " [" + (result * -1).ToString() + "]";
                                    }
                                }
                                else
                                {
                                    result = -999944;   //VBNetOnlyError
                                    resultText = capstep + ": " + DataBase.Token("PAR_noBcalc", Options.Lang);
                                }
                            }
                            catch (Exception ex)
                            {
                                result = -999969;
                                resultText = "Internal Error [" + ex.Message + "]";
                            }
                            //
                            if (result < 0)
                            {
                                // A failed try stores the error for this point and ends the
                                // search; the row added below still uses opres as far as the
                                // search got.
                                Output.FatalErrorNrOpPoint[oppoint - 1] = result;
                                Output.FatalErrorTxtOpPoint[oppoint - 1] = resultText;
                                if (oppoint == 1)
                                {
                                    Output.FatalErrorNr = result;
                                    Output.FatalErrorTxt = resultText;
                                }
                                break;
                            }
                            else
                            {
                                if ((oppoint == 1) || (oppoint == 5))
                                {
                                    BelraNex.LH_Design_OutputData o_Data = lhDesign.Output.o_Data[0];
                                    opres = CalculateSEPR_myres(o_Data, powconfan, lhDesign.Output.o_Hint2, lhDesign.Output.o_Hint3);
                                    opres.TempAmb = Input.TempAmbient;
                                    break;
                                }
                                else
                                {
                                    BelraNex.LH_Design_OutputData o_Data = lhDesign.Output.o_Data[0];
                                    opresTemp = CalculateSEPR_myres(o_Data, powconfan, lhDesign.Output.o_Hint2, lhDesign.Output.o_Hint3);
                                    opresTemp.TempAmb = Input.TempAmbient;
                                    //
                                    double fAangf = 0;
                                    //
                                    if (Input.UsageType == enUsageType.ChillerAC)
                                    {
                                        if (capstep == "B+") fAangf = 0.948;
                                        if (capstep == "C+") fAangf = 0.874;
                                        if (capstep == "D+") fAangf = 0.800;
                                        if (capstep == "E+") fAangf = 0.500;
                                    }
                                    if (Input.UsageType == enUsageType.MediumTemp)
                                    {
                                        if (capstep == "B+") fAangf = 0.896;
                                        if (capstep == "C+") fAangf = 0.748;
                                        if (capstep == "D+") fAangf = 0.600;
                                        if (capstep == "E+") fAangf = 0.500;
                                    }
                                    // Requirement as in the path without converter: a factor times
                                    // the first row's capacity.
                                    double capacityRequ = fAangf * Output.CalcResList[0].Capacity;
                                    //
                                    if (opresTemp.Capacity < capacityRequ)
                                    {
                                        // Short of the requirement, the tried frequency becomes
                                        // the new lower bound and the result is dropped. Otherwise
                                        // the result is copied into opres and the frequency
                                        // becomes the upper bound. opres ends with the last try
                                        // that met the requirement, or stays empty if none did.
                                        opresTemp = new OpPointResult();
                                        mxF = wsF;
                                    }
                                    else
                                    {
                                        CalculateSEPR_copy(opresTemp, opres);
                                        mnF = wsF;
                                    }
                                }
                                //
                                if ((mnF - mxF) <= 1) break;
                            }
                        }
                        // Sets the frequency to the maximum, not to the value it had before the
                        // search.
                        Input.FCMotorFrequence = FCMax;
                        //
                        opres.OppointNo = oppoint;
                        opres.CircleNo = 1;
                        opres.ComprNo = 1;
                        opres.CapStepNo = capstepno;
                        opres.CapStep = capstep;
                        Output.CalcResList.Add(opres);
                    }
                }
                else
                {
                    //Opoints ohne gültigen VL-Takt
                    opres.OppointNo = oppoint;
                    // Placeholder rows carry only position and label; for B, C and D, COP and
                    // required capacity are filled in after the coefficient call.
                    opres.CircleNo = 1;
                    opres.ComprNo = 1;
                    opres.CapStepNo = capstepno;
                    opres.CapStep = capstep;
                    Output.CalcResList.Add(opres);
                }
            }
            //
            Input.Temp0 = oTemp0;
            Input.TempAmbient = oTempAmb;
            Input.CapReg = oCrStep;

            //compare +-Taktung 
            if (Output.FatalErrorNr >= 0)
            {
                // For B, C, D and E in turn, the code lists row indices labelled + and -, scores
                // every +/- pair with CalculateSEPR_SEPR, keeps the best pair and removes the
                // other rows. Pruning runs only when a label occurs more than once. If either list
                // is empty no pair is scored, both best indices stay -1 and nothing is removed.
                List<int> fPTypely = new List<int>();
                List<int> fPTypelyMi = new List<int>();
                int highestFPlus = -1;
                int highestFMinus = -1;
                // Starts at 0, so a pair is chosen only with a positive score.
                double highestSEPR = 0;
                for (int m = 0; m < Output.CalcResList.Count; m++)//find All "+"- Typelys
                {
                    if (Output.CalcResList[m].CapStep == "B+")
                    {
                        fPTypely.Add(m);
                    }
                    if (Output.CalcResList[m].CapStep == "B-")
                    {
                        fPTypelyMi.Add(m);
                    }
                }
                if ((fPTypely.Count > 1) || (fPTypelyMi.Count > 1))//if multiple "+"- Typelys
                {
                    // Ties keep the first pair found, because only a strictly higher score
                    // replaces it.
                    for (int j = 0; j < fPTypely.Count; j++)//find Typely with highest SEPR
                    {
                        for (int k = 0; k < fPTypelyMi.Count; k++)
                        {
                            double SEPR = CalculateSEPR_SEPR("B+", fPTypely[j], "B-", fPTypelyMi[k]);
                            if (SEPR > highestSEPR)
                            {
                                highestFPlus = fPTypely[j];
                                highestFMinus = fPTypelyMi[k];
                                highestSEPR = SEPR;
                            }
                        }
                    }
                    // The rows of both lists are collected first and then removed together,
                    // highest index first, so every stored index stays valid while removing.
                    List<int> fDelete = new List<int>();
                    for (int n = (fPTypelyMi.Count - 1); n >= 0; n--)////delete all "-"-typelys except this with highest SEPR
                    {
                        if ((highestFMinus >= 0) && (fPTypelyMi[n] != highestFMinus))
                        {
                            fDelete.Add(fPTypelyMi[n]);
                        }
                    }
                    for (int n = (fPTypely.Count - 1); n >= 0; n--) //delete all "+"-typelys except this with highest SEPR
                    {
                        if ((highestFPlus >= 0) && (fPTypely[n] != highestFPlus))
                        {
                            fDelete.Add(fPTypely[n]);
                        }
                    }
                    RemoveCalcResRows(fDelete);
                }

                // Each letter starts over and rescans CalcResList, because the removal for the
                // previous letter shifted the positions of all later rows.
                fPTypely = new List<int>();
                fPTypelyMi = new List<int>();
                highestFPlus = -1;
                highestFMinus = -1;
                highestSEPR = 0;
                for (int m = 0; m < Output.CalcResList.Count; m++)//find All "+"- Typelys
                {
                    if (Output.CalcResList[m].CapStep == "C+")
                    {
                        fPTypely.Add(m);
                    }
                    if (Output.CalcResList[m].CapStep == "C-")
                    {
                        fPTypelyMi.Add(m);
                    }
                }
                // Same scoring and removal for C+ and C-.
                if ((fPTypely.Count > 1) || (fPTypelyMi.Count > 1))//if multiple "+"- Typelys
                {
                    for (int j = 0; j < fPTypely.Count; j++)//find Typely with highest SEPR
                    {
                        for (int k = 0; k < fPTypelyMi.Count; k++)
                        {
                            double SEPR = CalculateSEPR_SEPR("C+", fPTypely[j], "C-", fPTypelyMi[k]);
                            if (SEPR > highestSEPR)
                            {
                                highestFPlus = fPTypely[j];
                                highestFMinus = fPTypelyMi[k];
                                highestSEPR = SEPR;
                            }
                        }
                    }
                    List<int> fDelete = new List<int>();
                    for (int n = (fPTypelyMi.Count - 1); n >= 0; n--)////delete all "-"-typelys except this with highest SEPR
                    {
                        if ((highestFMinus >= 0) && (fPTypelyMi[n] != highestFMinus))
                        {
                            fDelete.Add(fPTypelyMi[n]);
                        }
                    }
                    for (int n = (fPTypely.Count - 1); n >= 0; n--) //delete all "+"-typelys except this with highest SEPR
                    {
                        if ((highestFPlus >= 0) && (fPTypely[n] != highestFPlus))
                        {
                            fDelete.Add(fPTypely[n]);
                        }
                    }
                    RemoveCalcResRows(fDelete);
                }

                fPTypely = new List<int>();
                fPTypelyMi = new List<int>();
                highestFPlus = -1;
                highestFMinus = -1;
                highestSEPR = 0;
                for (int m = 0; m < Output.CalcResList.Count; m++)//find All "+"- Typelys
                {
                    if (Output.CalcResList[m].CapStep == "D+")
                    {
                        fPTypely.Add(m);
                    }
                    if (Output.CalcResList[m].CapStep == "D-")
                    {
                        fPTypelyMi.Add(m);
                    }
                }
                // Same scoring and removal for D+ and D-.
                if ((fPTypely.Count > 1) || (fPTypelyMi.Count > 1))//if multiple "+"- Typelys
                {
                    for (int j = 0; j < fPTypely.Count; j++)//find Typely with highest SEPR
                    {
                        for (int k = 0; k < fPTypelyMi.Count; k++)
                        {
                            double sEPR = CalculateSEPR_SEPR("D+", fPTypely[j], "D-", fPTypelyMi[k]);
                            if (sEPR > highestSEPR)
                            {
                                highestFPlus = fPTypely[j];
                                highestFMinus = fPTypelyMi[k];
                                highestSEPR = sEPR;
                            }
                        }
                    }
                    List<int> fDelete = new List<int>();
                    for (int n = (fPTypelyMi.Count - 1); n >= 0; n--)////delete all "-"-typelys except this with highest SEPR
                    {
                        if ((highestFMinus >= 0) && (fPTypelyMi[n] != highestFMinus))
                        {
                            fDelete.Add(fPTypelyMi[n]);
                        }
                    }
                    for (int n = (fPTypely.Count - 1); n >= 0; n--) //delete all "+"-typelys except this with highest SEPR
                    {
                        if ((highestFPlus >= 0) && (fPTypely[n] != highestFPlus))
                        {
                            fDelete.Add(fPTypely[n]);
                        }
                    }
                    RemoveCalcResRows(fDelete);
                }

                fPTypely = new List<int>();
                fPTypelyMi = new List<int>();
                highestFPlus = -1;
                highestFMinus = -1;
                highestSEPR = 0;
                for (int m = 0; m < Output.CalcResList.Count; m++)//find All "+"- Typelys
                {
                    if (Output.CalcResList[m].CapStep == "E+")
                    {
                        fPTypely.Add(m);
                    }
                    if (Output.CalcResList[m].CapStep == "E-")
                    {
                        fPTypelyMi.Add(m);
                    }
                }
                // Same scoring and removal for E+ and E-.
                if ((fPTypely.Count > 1) || (fPTypelyMi.Count > 1))//if multiple "+"- Typelys
                {
                    for (int j = 0; j < fPTypely.Count; j++)//find Typely with highest SEPR
                    {
                        for (int k = 0; k < fPTypelyMi.Count; k++)
                        {
                            double sEPR = CalculateSEPR_SEPR("E+", fPTypely[j], "E-", fPTypelyMi[k]);
                            if (sEPR > highestSEPR)
                            {
                                highestFPlus = fPTypely[j];
                                highestFMinus = fPTypelyMi[k];
                                highestSEPR = sEPR;
                            }
                        }
                    }
                    List<int> fDelete = new List<int>();
                    for (int n = (fPTypelyMi.Count - 1); n >= 0; n--)////delete all "-"-typelys except this with highest SEPR
                    {
                        if ((highestFMinus >= 0) && (fPTypelyMi[n] != highestFMinus))
                        {
                            fDelete.Add(fPTypelyMi[n]);
                        }
                    }
                    for (int n = (fPTypely.Count - 1); n >= 0; n--) //delete all "+"-typelys except this with highest SEPR
                    {
                        if ((highestFPlus >= 0) && (fPTypely[n] != highestFPlus))
                        {
                            fDelete.Add(fPTypely[n]);
                        }
                    }
                    RemoveCalcResRows(fDelete);
                }



                // Seven inputs for the coefficient call, filled in row order while skipping rows
                // labelled B, C, D or E. With one row per step (13 rows), the picks are rows 0, 2,
                // 3, 5, 6, 8 and 9, that is A, B+, B-, C+, C-, D+ and D-. E rows are not used, and
                // entries past the end of the list stay default-constructed.
                BelraNex.WBSEPR_SEPRCoefficient_Input_QPArray[] o_Inp;
                o_Inp = new BelraNex.WBSEPR_SEPRCoefficient_Input_QPArray[7];
                int cntr = 0;
                bool fNoPowCon = false;
                for (int i = 0; i < o_Inp.Length; i++)
                {
                    o_Inp[i] = new BelraNex.WBSEPR_SEPRCoefficient_Input_QPArray();
                    if (Output.CalcResList.Count > cntr)
                    {
                        if ((Output.CalcResList[cntr].CapStep == "B") || (Output.CalcResList[cntr].CapStep == "C") || (Output.CalcResList[cntr].CapStep == "D") || (Output.CalcResList[cntr].CapStep == "E")) cntr += 1;
                        o_Inp[i].Q0 = Output.CalcResList[cntr].Capacity;
                        // Power includes that row's fan power unless its NoPowCon bit is set, the
                        // same rule as the COP in CalculateSEPR_myres.
                        fNoPowCon = ((Output.CalcResList[cntr].Hint2 & (int)enHints.HiHint2_NoPowCon) != 0);
                        o_Inp[i].PE = fNoPowCon ? Output.CalcResList[cntr].PowerConsum : (Output.CalcResList[cntr].PowerConsum + Output.CalcResList[cntr].PowerConsumFan);
                    }
                    cntr += 1;
                }
                //
                WBSEPR_SEPRCoefficient lhDesign = new WBSEPR_SEPRCoefficient(Input, Options, o_Inp);
                result = 0;
                resultText = "";
                try
                {
                    result = lhDesign.Invoke(false);
                    if (result < 0)
                    {
                        resultText = DataBase.Token("Err_" + (result * -1).ToString(), Options.Lang);
                        resultText += " [" + (result * -1).ToString() + "]";
                    }
                }
                catch (Exception ex)
                {
                    result = -999968;
                    resultText = "Internal Error [" + ex.Message + "]";
                }
                //
                if (result < 0)
                {
                    Output.FatalErrorNr = result;
                    Output.FatalErrorTxt = resultText;
                }
                else
                {
                    // Seasonal value and annual consumption come from the coefficient output and
                    // are formatted with their units; the annual cost is consumption times 0.12,
                    // e.g. 1000 gives 120.
                    Output.EERCoeff = lhDesign.Output.o_SEPR;
                    Output.EERCoeff_s = ResDbl(Output.EERCoeff, enUnits.SEER, true);
                    Output.AnnualPowerConsum = lhDesign.Output.o_PA;
                    Output.AnnualPowerConsum_s = ResDbl(Output.AnnualPowerConsum, enUnits.W, true);
                    Output.AnnualPowerCost = Output.AnnualPowerConsum * 0.12;
                    // With more than 9 rows, positions 0, 1, 4 and 7 receive the coefficient
                    // output's COP and required capacity. In the one-row-per-step layout these are
                    // A, B, C and D. A's requirement is its own capacity, and A also gets hint and
                    // note texts.
                    if (Output.CalcResList.Count > 9)
                    {
                        Output.CalcResList[0].COP = lhDesign.Output.o_EA;
                        Output.CalcResList[0].CapacityRequ = Output.CalcResList[0].Capacity;
                        Output.CalcResList[0].GetHintTxt(Options.Lang);
                        Output.CalcResList[0].NormTxt = GetNormen();
                        Output.CalcResList[1].COP = lhDesign.Output.o_EB;
                        Output.CalcResList[1].CapacityRequ = lhDesign.Output.o_QRB;
                        Output.CalcResList[4].COP = lhDesign.Output.o_EC;
                        Output.CalcResList[4].CapacityRequ = lhDesign.Output.o_QRC;
                        Output.CalcResList[7].COP = lhDesign.Output.o_ED;
                        Output.CalcResList[7].CapacityRequ = lhDesign.Output.o_QRD;
                    }
                }
                //
                GetResultMatrix();
            }
        }

        /// <summary>
        /// One capacity-table cell. Ambient is set equal to the condensing temperature, and it
        /// stays that way on Input afterwards; only the first design row is read. Errors come back
        /// in ErrorNr, and an empty or missing output array gives its own negative code. A blank
        /// type returns an OpPointResult with no fields filled and no error.
        /// </summary>
        public override OpPointResult CalculateCapTab_myres()
        {
            OpPointResult opres = new OpPointResult();
            //
            Input.TempAmbient = Input.TempCond;
            LH_Design lhDesign = new LH_Design(Input, Options);
            int result = 0;
            try
            {
                result = lhDesign.Invoke(false);
            }
            catch (Exception)
            {
                result = -999967;
            }
            if (result < 0)
            {
                opres.ErrorNr = result;
            }
            else
            {
                if ((lhDesign.Output.o_Data != null) && (lhDesign.Output.o_Data.Length > 0))
                {
                    BelraNex.LH_Design_OutputData o_Data = lhDesign.Output.o_Data[0];
                    if (o_Data.o_Typ.Trim() != "")
                    {
                        opres.ComprType = o_Data.o_Typ.Trim();
                        opres.OpMode = OpModeFromDLL(o_Data.o_Op, opres.ComprType);
                        opres.FCFrequence = o_Data.o_FCF;
                        opres.FCFrequenceMin = o_Data.o_FCFmin;
                        opres.FCFrequenceMax = o_Data.o_FCFmax;
                        opres.Capacity = o_Data.o_Q;
                        opres.CapacityMin = o_Data.o_Qmin;
                        opres.CapacityMax = o_Data.o_Qmax;
                        opres.CapacityEvap = o_Data.o_QU;
                        opres.HeatingCapacity = o_Data.o_QC;
                        opres.PowerConsum = o_Data.o_P;
                        opres.CurrentConsum = o_Data.o_I;
                        opres.MassFlow = o_Data.o_M;
                        opres.TempCond = o_Data.o_TC;
                        opres.TempCondAmb = o_Data.o_DT;
                        opres.TempLiquidSubc = o_Data.o_DTU;
                        opres.PowerConsumFan = o_Data.o_PF;
                        opres.MotorCode = o_Data.o_MC;
                        opres.VoltageRange = o_Data.o_VR;
                        opres.MotorID = o_Data.o_Net;
                        //
                        switch (o_Data.o_DS)
                        {
                            case 1:
                                opres.MotorDesign = enMotorWindingType.PW;
                                break;
                            case 2:
                                opres.MotorDesign = enMotorWindingType.Dreieck;
                                break;
                            default:
                                opres.MotorDesign = enMotorWindingType.Stern;
                                break;
                        }
                        opres.MotorVoltage = o_Data.o_OV;
                        //
                        opres.ComprTypeMC = opres.ComprType + "-" + opres.MotorCode;
                        opres.ComprTypeInt = Converter.InternalComprName(opres.ComprType, enModulID.LH, Input.Refrigerant);
                    }
                }
                else
                {
                    opres.ErrorNr = -999943;   //VBNetOnlyError
                }

            }
            return opres;
        }

        /// <summary>
        /// Note texts, only when there is no fatal error. FLH_Note1 needs a non-LHV series, EER
        /// mode off and the NoPowCon bit clear in Output.Hint2. FLH_NoteSEPR needs EER mode on, so
        /// at most one of the two is returned.
        /// </summary>
        public override List<string> GetNormen()
        {
            List<string> ret = new List<string>();
            //
            if (Output.FatalErrorNr == 0)
            {
                //keine Leistungserhöhungafür MT-Geräte
                if ((Input.Series != enSeries.LH_LHV) && (Input.ModeEER == false) && ((Output.Hint2 & (int)enHints.HiHint2_NoPowCon) == 0))
                {
                    ret.Add(DataBase.Token("FLH_Note1", Options.Lang));
                }
                if (Input.ModeEER == true)
                {
                    ret.Add(DataBase.Token("FLH_NoteSEPR", Options.Lang));
                }
            }
            //
            return ret;
        }

        /// <summary>
        /// Rebuilds the preset rows in display order. LEIST appears only outside SEPR, CALCMETH and
        /// USAGETYPE only inside it. TEMP0 and TEMPAMB need a non-table view with PAR and EER modes
        /// off. CR is shown without converter or in SEPR; FU only with a converter in table view;
        /// neither otherwise.
        /// </summary>
        public override void GetPresetList()
        {
            Output.PresetProperties = new List<PresetProperties>();
            //
            if (Input.CalcMethod != enCalcMethod.SEPR) GetPresetList_Fill("LEIST");
            GetPresetList_Fill("SERIE");
            GetPresetList_Fill("REF");
            GetPresetList_Fill("BEZTEMP");
            if (Input.CalcMethod == enCalcMethod.SEPR)
            {
                GetPresetList_Fill("CALCMETH");
                GetPresetList_Fill("USAGETYPE");
            }

            if ((Input.CurrTabView != enTabView.TAB) && (Input.ModePAR == false) && (Input.ModeEER == false))
            {
                GetPresetList_Fill("TEMP0");
                GetPresetList_Fill("TEMPAMB");
            }
            GetPresetList_Fill("TEMPS");
            GetPresetList_Fill("TEMPN");
            GetPresetList_Fill("OPMODE");
            GetPresetList_Fill("PWRSUPL");
            if ((Input.FCType == enFCType.WithoutFC) || (Input.CalcMethod == enCalcMethod.SEPR))
            {
                GetPresetList_Fill("CR");
            }
            else if (Input.CurrTabView == enTabView.TAB)
            {
                GetPresetList_Fill("FU");
            }
        }

        /// <summary>
        /// Row order of the result matrix, with head first and logo and overview last. EER mode
        /// adds regulation, required-capacity and LZ rows before the capacity rows. PAR adds
        /// PAR_outPct and LHL adds the HR evaporator row. The voltage-range row needs no converter
        /// and EER off. After TFU, no converter gives one Betr row and a converter gives the three
        /// FLH rows.
        /// </summary>
        public override void GetResultMatrix()
        {
            Output.ResMatrix.Mx.Clear();
            //
            GetResultMatrix_Head();
            if (Input.ModeEER)
            {
                GetResultMatrix_Row("GLOB_LeistRegl");
                GetResultMatrix_Row("GLOB_KLeisErf");
                GetResultMatrix_Row("GLOB_LZ");
            }
            GetResultMatrix_Row("GLOB_KLeis");
            GetResultMatrix_Row("GLOB_VdpfL");
            //
            if (Input.ModePAR)
            {
                GetResultMatrix_Row("PAR_outPct");
            }
            if (Input.Series == enSeries.LH_LHL)
            {
                GetResultMatrix_Row("PAR_EvaporatorCapacityHR");
            }
            GetResultMatrix_Row("GLOB_LAufn");
            GetResultMatrix_Row("GLOB_Strom");
            if ((Input.FCType == enFCType.WithoutFC) && (Input.ModeEER == false))
            {
                GetResultMatrix_Row("GLOB_SpannBer");
            }
            GetResultMatrix_Row("GLOB_Mass");
            GetResultMatrix_Row("GLOB_TTc");
            GetResultMatrix_Row("GLOB_TFU");
            if (Input.FCType == enFCType.WithoutFC)
            {
                GetResultMatrix_Row("GLOB_Betr");
            }
            else
            {
                GetResultMatrix_Row("FLH_VentCap");
                GetResultMatrix_Row("FLH_LAufnMin");
                GetResultMatrix_Row("FLH_LAufnMax");
            }
            GetResultMatrix_Logo();
            GetResultMatrix_Ovw();
        }

        /// <summary>
        /// Refrigerants offered for the series. R22 is excluded for LHL, and R513A/R452A and
        /// R1234yf/ze are offered only for LH, LHZ and LHL. The R537A to R438A group is excluded
        /// for LD and LHQ. newidx is taken right after R410A, so R410A is the fallback when reset
        /// is requested or NewItemIndex is still negative. WarningAutoChange then tells the caller
        /// the selection was changed.
        /// </summary>
        public override GetRefrigerantsListResult GetRefrigerantsList(bool reset = false)
        {
            GetRefrigerantsListResult ret = new GetRefrigerantsListResult();
            int curridx = -1, newidx = -1;
            //
            ret.ErrorCode = 0;
            ret.ErrorText = "";
            ret.WarningAutoChange = false;
            //
            if (Input.Series != enSeries.LH_LHL)
            {
                GetRefrigerantsList_Fill(ret, enRef.R22, ref curridx);
            }
            GetRefrigerantsList_Fill(ret, enRef.R410A, ref curridx);
            newidx = curridx;
            GetRefrigerantsList_Fill(ret, enRef.R507A, ref curridx);
            GetRefrigerantsList_Fill(ret, enRef.R448A, ref curridx);
            GetRefrigerantsList_Fill(ret, enRef.R407C, ref curridx);
            GetRefrigerantsList_Fill(ret, enRef.R449A, ref curridx);
            if ((Input.Series == enSeries.LH_LH) || (Input.Series == enSeries.LH_LHZ) || (Input.Series == enSeries.LH_LHL))
            {
                GetRefrigerantsList_Fill(ret, enRef.R513A, ref curridx);
                GetRefrigerantsList_Fill(ret, enRef.R452A, ref curridx);
            }
            GetRefrigerantsList_Fill(ret, enRef.R404A, ref curridx);
            if ((Input.Series != enSeries.LH_LD) && (Input.Series != enSeries.LH_LHQ))
            {
                GetRefrigerantsList_Fill(ret, enRef.R537A, ref curridx);
                GetRefrigerantsList_Fill(ret, enRef.R537B, ref curridx);
                GetRefrigerantsList_Fill(ret, enRef.R437A, ref curridx);
                GetRefrigerantsList_Fill(ret, enRef.R438A, ref curridx);
            }
            if ((Input.Series == enSeries.LH_LH) || (Input.Series == enSeries.LH_LHZ) || (Input.Series == enSeries.LH_LHL))
            {
                GetRefrigerantsList_Fill(ret, enRef.R1234yf, ref curridx);
                GetRefrigerantsList_Fill(ret, enRef.R1234ze, ref curridx);
            }
            //
            if (reset || (ret.NewItemIndex < 0))
            {
                ret.NewItemIndex = newidx;
                ret.WarningAutoChange = true;
            }
            //
            return ret;
        }

        /// <summary>
        /// All six LH series are listed, with LH as the fallback. Choosing LD or LHQ while old
        /// types are excluded sets a warning code and text; only one of the two cases can apply.
        /// </summary>
        public override GetSeriesListResult GetSeriesList()
        {
            GetSeriesListResult ret = new GetSeriesListResult();
            int curridx = -1, newidx = -1;
            //
            ret.ErrorCode = 0;
            ret.ErrorText = "";
            ret.WarningAutoChange = false;
            //
            GetSeriesList_Fill(ret, enSeries.LH_LH, ref curridx);
            newidx = curridx;
            GetSeriesList_Fill(ret, enSeries.LH_LHZ, ref curridx);
            GetSeriesList_Fill(ret, enSeries.LH_LHV, ref curridx);
            GetSeriesList_Fill(ret, enSeries.LH_LHL, ref curridx);
            GetSeriesList_Fill(ret, enSeries.LH_LD, ref curridx);
            GetSeriesList_Fill(ret, enSeries.LH_LHQ, ref curridx);
            //
            if ((Input.Series == enSeries.LH_LD) && (Input.InclOldTypes == false))
            {
                ret.WarningCode = -10005;
                ret.WarningText = DataBase.Token("FLH_OldSeriesLD", Options.Lang) + "<br>";
            }
            if ((Input.Series == enSeries.LH_LHQ) && (Input.InclOldTypes == false))
            {
                ret.WarningCode = -10006;
                ret.WarningText = DataBase.Token("FLH_OldSeriesLHQ", Options.Lang) + "<br>";
            }
            //
            if (ret.NewItemIndex < 0)
            {
                ret.NewItemIndex = newidx;
                ret.WarningAutoChange = true;
            }
            //
            return ret;
        }
        
        /// <summary>
        /// Exactly one method is offered: Points1 outside EER mode, SEPR inside it. Both warnings
        /// concern EER mode; when both apply, the SI warning is assigned last and replaces the type
        /// warning.
        /// </summary>
        public override GetCalcMethodListResult GetCalcMethodList(bool reset = false)
        {
            GetCalcMethodListResult ret = new GetCalcMethodListResult();
            int curridx = -1, newidx = -1;
            //
            ret.ErrorCode = 0;
            ret.ErrorText = "";
            ret.WarningAutoChange = false;
            //
            if (!Input.ModeEER)
            {
                GetCalcMethodList_Fill(ret, enCalcMethod.Points1, ref curridx);
                newidx = curridx;
            }
            if (Input.ModeEER)
            {
                GetCalcMethodList_Fill(ret, enCalcMethod.SEPR, ref curridx);
                newidx = curridx;
            }
            //
            if ((Input.ModeEER) && (Input.Flags_PreselCapa == true))
            {
                ret.WarningCode = -10003;
                ret.WarningText = DataBase.Token("SEPR_ChangeToType", Options.Lang) + "<br>";
            }
            if ((Input.ModeEER) && (Options.UnitSystem == enUnitSystem.IP))
            {
                ret.WarningCode = -10001;
                ret.WarningText = DataBase.Token("SEPR_ChangeToSI", Options.Lang) + "<br>";
            }
            //
            if (ret.NewItemIndex < 0)
            {
                ret.NewItemIndex = newidx;
                ret.WarningAutoChange = true;
            }
            //
            return ret;
        }
        /// <summary>
        /// MediumTemp is always listed and is the fallback; ChillerAC is added unless the
        /// refrigerant is R407C, R410A or R22.
        /// </summary>
        public override GetUsageTypeListResult GetUsageTypeList(bool reset = true)
        {
            GetUsageTypeListResult ret = new GetUsageTypeListResult();
            int curridx = -1, newidx = -1;
            //
            ret.ErrorCode = 0;
            ret.ErrorText = "";
            ret.WarningAutoChange = false;
            //
            GetUsageTypeList_Fill(ret, enUsageType.MediumTemp, ref curridx);
            newidx = curridx;
            if ((Input.Refrigerant != enRef.R407C) && (Input.Refrigerant != enRef.R410A) && (Input.Refrigerant != enRef.R22))
            {
                GetUsageTypeList_Fill(ret, enUsageType.ChillerAC, ref curridx);
            }
            //
            if (ret.NewItemIndex < 0)
            {
                ret.NewItemIndex = newidx;
                ret.WarningAutoChange = true;
            }
            //
            return ret;
        }
        
        /// <summary>
        /// Only Single is offered, so the selection either lands on that entry or falls back to it
        /// with the auto-change warning.
        /// </summary>
        public override GetComprKindListResult GetComprKindList()
        {
            GetComprKindListResult ret = new GetComprKindListResult();
            int curridx = -1, newidx = -1;
            //
            ret.ErrorCode = 0;
            ret.ErrorText = "";
            ret.WarningAutoChange = false;
            //
            GetComprKindList_Fill(ret, enComprKind.Single, ref curridx);
            newidx = curridx;
            //
            if (ret.NewItemIndex < 0)
            {
                ret.NewItemIndex = newidx;
                ret.WarningAutoChange = true;
            }
            //
            return ret;
        }

        /// <summary>
        /// The oil marker applies to every country group except US.
        /// </summary>
        protected override bool GetComprList_OilMarker(string type = "")
        {
            //ohne OelKz bei CountryGroup USA
            if ((Options.CountryGroup != enCountryGroup.US)) 
            {
                return (true);
            } 
            else
            {
                return (false);
            }
        }

        /// <summary>
        /// Builds the type query by concatenation from these parts: module name, the refrigerant
        /// column marked 'X', the series (LH for any series not listed), TANDEM kind or none, and
        /// old types only when InclOldTypes is set. Edition and not-for/only-for filters, software
        /// '1' and ordering by comprid follow. Example: LHZ, single kind, old excluded gives "...
        /// series like 'LHZ'  and comprkind is null  and (old is null) ...".
        /// </summary>
        protected override string GetComprList_Sql()
        {
            string strEN = GetSql_EditionNotEdition();
            string strSerie;
            switch (Input.Series)
            {
                case enSeries.LH_LD:
                    strSerie = " and series like 'LD' ";
                    break;
                case enSeries.LH_LHQ:
                    strSerie = " and series like 'LHQ' ";
                    break;
                case enSeries.LH_LHV:
                    strSerie = " and series like 'LHV' ";
                    break;
                case enSeries.LH_LHZ:
                    strSerie = " and series like 'LHZ' ";
                    break;
                case enSeries.LH_LHL:
                    strSerie = " and series like 'LHL' ";
                    break;
                default:
                    strSerie = " and series like 'LH' ";
                    break;
            }
            //
            string strCmptrKind = "";
            if (Input.ComprKind == enComprKind.Tandem)
            {
                strCmptrKind = " and comprkind like 'TANDEM' ";
            }
            else
            {
                strCmptrKind = " and comprkind is null ";
            }
            //
            string strOld = " and (old is null) ";
            if (Input.InclOldTypes == true) strOld = "";
            //
            string strNotforOnlyfor = GetSql_NotforOnlyfor();
            return " select * from product " +
                    " where modul like '" + Input.ModulID.ToString() + "' " +
                    " and " + Ref(Input.Refrigerant) + " like 'X' " +
                    strSerie +
                    strCmptrKind +
                    strOld +
                    strEN + strNotforOnlyfor +
                    " and software like '1' " +
                    " order by comprid ";
        }

        /// <summary>
        /// Only the five type names listed count as default types.
        /// </summary>
        protected override bool GetComprList_IsDefCompr(string type)
        {
            if ((type == "LH64/4EC-4.2") || (type == "LH104/4EC-4.2") || (type == "LD044/2HC-1.2") || (type == "LHQ84/4EC-4.2") || (type == "LHV6/4FC-5.F1"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Superheat is listed first, but SuctionTemp, the second entry, is the fallback, matching
        /// the InitInputData default.
        /// </summary>
        public override GetSucTempModeListResult GetSucTempModeList(bool reset = true)
        {
            GetSucTempModeListResult ret = new GetSucTempModeListResult();
            int curridx = -1, newidx = -1;
            //
            ret.ErrorCode = 0;
            ret.ErrorText = "";
            ret.WarningAutoChange = false;
            //
            GetSucTempModeList_Fill(ret, enSucTempMode.SuctionSuperheat, ref curridx);
            GetSucTempModeList_Fill(ret, enSucTempMode.SuctionTemp, ref curridx);
            newidx = curridx;
            //
            if (ret.NewItemIndex < 0)
            {
                ret.NewItemIndex = newidx;
                ret.WarningAutoChange = true;
            }
            //
            return ret;
        }
        /// <summary>
        /// LHV offers eco as fallback and quiet. Other series start with Auto as fallback; with a
        /// chosen type, further modes depend on refrigerant and the compressor's OpModes. For
        /// example, R22 with VaricSLB support gives Auto, StdSLA, VaricSLB, plus CIC or RI if
        /// supported. R404A gives Auto, Standard1 and Booster if supported, and R410A gives Auto
        /// and Standard. reset forces the fallback.
        /// </summary>
        public override GetOpModeListResult GetOpModeList(bool reset = false)
        {
            GetOpModeListResult ret = new GetOpModeListResult();
            int curridx = -1, newidx = -1;
            //
            ret.ErrorCode = 0;
            ret.ErrorText = "";
            ret.WarningAutoChange = false;
            //
            if (Input.Series == enSeries.LH_LHV)
            {
                GetOpModeList_Fill(ret, enOpMode.LHV_eco, ref curridx);
                newidx = curridx;
                GetOpModeList_Fill(ret, enOpMode.LHV_quiet, ref curridx);
            }
            else
            {
                GetOpModeList_Fill(ret, enOpMode.Auto, ref curridx);
                newidx = curridx;
                //
                if (Input.Flags_PreselCapa == false)
                {
                    // Any exception, e.g. from loading compressor data, is swallowed, and the list
                    // keeps the entries added before it.
                    try
                    {
                        string crType = Input.ComprType;
                        ComprDataResult myComprData = new ComprDataResult();
                        myComprData = GetComprData(crType);
                        if ((Input.Refrigerant != enRef.R22) && (Input.Refrigerant != enRef.R507A) && (Input.Refrigerant != enRef.R404A))
                        {
                            GetOpModeList_Fill(ret, enOpMode.Standard, ref curridx);
                        }
                        if (Input.Refrigerant == enRef.R22)
                        {
                            if (myComprData.OpModes.Contains(enOpMode.VELVORA_VaricSLB))
                            {
                                GetOpModeList_Fill(ret, enOpMode.VELVORA_StdSLA, ref curridx);
                                GetOpModeList_Fill(ret, enOpMode.VELVORA_VaricSLB, ref curridx);
                            }
                            else
                            {
                                GetOpModeList_Fill(ret, enOpMode.Standard, ref curridx);
                            }
                            if (myComprData.OpModes.Contains(enOpMode.VELVORA_CIC))
                            {
                                GetOpModeList_Fill(ret, enOpMode.VELVORA_CIC, ref curridx);
                            }
                            if (myComprData.OpModes.Contains(enOpMode.VELVORA_RI))
                            {
                                GetOpModeList_Fill(ret, enOpMode.VELVORA_RI, ref curridx);
                            }
                        }
                        if ((Input.Refrigerant == enRef.R507A) || (Input.Refrigerant == enRef.R404A))
                        {
                            GetOpModeList_Fill(ret, enOpMode.Standard1, ref curridx);
                            if (myComprData.OpModes.Contains(enOpMode.VELVORA_BoosterR404A))
                            {
                                GetOpModeList_Fill(ret, enOpMode.VELVORA_Booster, ref curridx);
                            }
                        }
                    }
                    catch { }
                }
            }
            //
            if ((ret.NewItemIndex < 0) || reset)
            {
                ret.NewItemIndex = newidx;
                ret.WarningAutoChange = true;
            }
            //
            return ret;
        }
        /// <summary>
        /// No 60 Hz UL power-frequency entry for this module.
        /// </summary>
        public override bool HasPowerFreqList_60HzUL()
        {
            return false;
        }

        /// <summary>
        /// Advances curridx before adding, so the first entry gets index 0. 1000 and 1001 show the
        /// without/with tokens; any other value shows its number with "%", e.g. 66 shows "66%". The
        /// entry equal to Input.CapReg becomes NewItemIndex, compared as an exact float.
        /// </summary>
        protected override void GetCapacityRegulationList_Fill(GetCapacityRegulationListResult result, float crstep, ref int curridx)
        {
            curridx += 1;
            GetCapacityRegulationListResult.capregdata newrow;
            if (crstep == 1000)
            {
                newrow.text = DataBase.Token("SEL_CapReg_without", Options.Lang);
            }
            else if (crstep == 1001)
            {
                newrow.text = DataBase.Token("SEL_CapReg_with", Options.Lang);
            }
            else
            {
                newrow.text = crstep.ToString() + "%";
            }
            newrow.value = crstep;
            result.Data.Add(newrow);
            //
            if (Input.CapReg == crstep)
            {
                result.NewItemIndex = curridx;
            }
        }

        /// <summary>
        /// Visible only without converter. In SEPR the choice is 1000 as fallback, plus 1001 when
        /// the type has more than one step. Otherwise 100 is the fallback, and BIM users get extra
        /// steps from CRCount when they have a chosen type, no converter and a qualifying
        /// refrigerant. CRCount 2 gives 50; 3 gives 66 and 33; 33 gives 75 and 50; 4 gives 75, 50,
        /// 25; 6 gives 83 down to 17.
        /// </summary>
        public override GetCapacityRegulationListResult GetCapacityRegulationList()
        {
            GetCapacityRegulationListResult ret = new GetCapacityRegulationListResult();
            int curridx = -1, newidx = -1;
            //
            ret.ErrorCode = 0;
            ret.ErrorText = "";
            ret.WarningAutoChange = false;
            //
            ret.Visible = (Input.FCType == enFCType.WithoutFC);
            if (Input.CalcMethod == enCalcMethod.SEPR)
            {
                GetCapacityRegulationList_Fill(ret, 1000, ref curridx);
                newidx = curridx;
                //
                ComprDataResult data = new ComprDataResult();
                data = GetComprData(Input.ComprType);
                if (data.CRCount > 1) GetCapacityRegulationList_Fill(ret, 1001, ref curridx);
            }
            else
            {
                GetCapacityRegulationList_Fill(ret, 100, ref curridx);
                newidx = curridx;
                if ((Input.Flags_PreselCapa == false) && (Input.FCType == enFCType.WithoutFC) && (Options.UserGroup == enUserGroup.BIM))
                {
                    // R410A and R407C qualify in any op mode; R22, R507A and R404A only in Auto or
                    // VELVORA_StdSLA.
                    if ((Input.Refrigerant == enRef.R410A) || (Input.Refrigerant == enRef.R407C) || (((Input.Refrigerant == enRef.R22) || (Input.Refrigerant == enRef.R507A) || (Input.Refrigerant == enRef.R404A)) && ((Input.OpMode == enOpMode.Auto) || (Input.OpMode == enOpMode.VELVORA_StdSLA))))
                    {
                        string crType = Input.ComprType;
                        ComprDataResult myComprData = new ComprDataResult();
                        myComprData = GetComprData(crType); // hier wird tatsaechlicher bestueckter Typ geholt
                        //
                        switch (myComprData.CRCount)
                        {
                            case 1:
                                break;
                            case 2:
                                GetCapacityRegulationList_Fill(ret, 50, ref curridx); 
                                break;
                            case 3:
                                GetCapacityRegulationList_Fill(ret, 66, ref curridx);
                                GetCapacityRegulationList_Fill(ret, 33, ref curridx);
                                break;
                            case 33:
                                GetCapacityRegulationList_Fill(ret, 75, ref curridx);
                                GetCapacityRegulationList_Fill(ret, 50, ref curridx);
                                break;
                            case 4:
                                GetCapacityRegulationList_Fill(ret, 75, ref curridx);
                                GetCapacityRegulationList_Fill(ret, 50, ref curridx);
                                GetCapacityRegulationList_Fill(ret, 25, ref curridx);
                                break;
                            case 6:
                                GetCapacityRegulationList_Fill(ret, 83, ref curridx);
                                GetCapacityRegulationList_Fill(ret, 66, ref curridx);
                                GetCapacityRegulationList_Fill(ret, 50, ref curridx);
                                GetCapacityRegulationList_Fill(ret, 33, ref curridx);
                                GetCapacityRegulationList_Fill(ret, 17, ref curridx);
                                break;
                        }
                    }
                }
            }
            //
            if (ret.NewItemIndex < 0)
            {
                ret.NewItemIndex = newidx;
                ret.WarningAutoChange = true;
            }
            //
            return ret;
        }

        /// <summary>
        /// Decides the preselect-capacity radio and writes the forced value into Input. EER mode
        /// shows it disabled and off; LD and LHQ also force it off and disabled; other series leave
        /// it enabled with the current value. If Input raises Flags_PreselCapaChanged on this
        /// assignment, Input_ModeEERChanged runs again and calls back into this method.
        /// </summary>
        public override CheckResult GetCapacityRadio(bool reset = true)
        {
            CheckResult ret = new CheckResult();
            //
            if (Input.ModeEER)
            {
                ret.Visible = true;
                ret.Enabled = false;
                Input.Flags_PreselCapa = false;
                ret.Value = Input.Flags_PreselCapa;
            }
            else if ((Input.Series == enSeries.LH_LD) || (Input.Series == enSeries.LH_LHQ))
            {
                Input.Flags_PreselCapa = false;
                ret.Value = Input.Flags_PreselCapa;
                ret.Enabled = false;
            }
            else
            {
                ret.Visible = ret.Enabled = true;
                ret.Value = Input.Flags_PreselCapa;
            }
            //
            return ret;
        }

        /// <summary>
        /// Default capacity in SI units, the same 9 as set in InitInputData; the IP default below
        /// is 30.
        /// </summary>
        public override double GetCapacityEdit_CapaSI()
        {
            return 9;
        }

        public override double GetCapacityEdit_CapaIP()
        {
            return 30;
        }

        /// <summary>
        /// Limits are -200 to 200. GetEdit_CheckMinMax may switch reset on through ref. On reset,
        /// the defaults -10 and 15 go to GetEdit_Fill; otherwise the current Temp0 is kept. The
        /// final value is written back to Input.Temp0, so the edit and Input agree.
        /// </summary>
        public override EditResult GetTemp0Edit(bool reset = true)
        {
            EditResult ret = new EditResult();
            //
            ret.Min = -200;
            ret.Max = 200;
            //
            GetEdit_CheckMinMax(ret, ref reset, Input.Temp0);
            if (reset)
            {
                GetEdit_Fill(ret, -10, 15);
            }
            else
            {
                ret.Value = Input.Temp0;
            }
            //
            ret.Text = Dbl2Str(ret.Value);
            ret.Unit = Units(enUnits.T);
            Input.Temp0 = ret.Value;
            //
            return ret;
        }
        /// <summary>
        /// Same pattern for ambient temperature, with defaults 32 and 90; the final value is
        /// written back to Input.TempAmbient.
        /// </summary>
        public override EditResult GetTempAmbientEdit(bool reset = true)
        {
            EditResult ret = new EditResult();
            //
            ret.Min = -200;
            ret.Max = 200;
            //
            GetEdit_CheckMinMax(ret, ref reset, Input.TempAmbient);
            if (reset)
            {
                GetEdit_Fill(ret, 32, 90);
            }
            else
            {
                ret.Value = Input.TempAmbient;
            }
            //
            ret.Text = Dbl2Str(ret.Value);
            ret.Unit = Units(enUnits.T);
            Input.TempAmbient = ret.Value;
            //
            return ret;
        }

        /// <summary>
        /// Maps the design's op-mode code to enOpMode. With R744 and the CO2 transcritical kind, 5
        /// means transcritical and anything else subcritical. R22 code 1 becomes StdSLA when the
        /// type supports VaricSLB, else Standard. Otherwise 1 maps to Standard, 2 VaricSLB, 3 CIC,
        /// 4 Booster and 6 RI; 5 and unknown codes give Standard.
        /// </summary>
        public override enOpMode OpModeFromDLL(int i, string type)
        {
            enOpMode ret = enOpMode.Standard;

            if ((Input.Refrigerant == enRef.R744) && (Input.ComprKind == enComprKind.VELVORA_CO2Trans))
            {
                if (i == 5) {
                    ret = enOpMode.VELVORA_CO2transcr;
                }
                else
                {
                    ret = enOpMode.VELVORA_CO2subcr;
                }
            }
            else if ((i == 1) && (Input.Refrigerant == enRef.R22))
            {
                if (GetComprData(type).OpModes.Contains(enOpMode.VELVORA_VaricSLB))
                {
                    ret = enOpMode.VELVORA_StdSLA;
                }
                else
                {
                    ret = enOpMode.Standard;
                }
            }
            else
            {
                switch (i)
                {
                    case 1:
                        ret = enOpMode.Standard;
                        break;
                    case 2:
                        ret = enOpMode.VELVORA_VaricSLB;
                        break;
                    case 3:
                        ret = enOpMode.VELVORA_CIC;
                        break;
                    case 4:
                        ret = enOpMode.VELVORA_Booster;
                        break;
                    case 6:
                        ret = enOpMode.VELVORA_RI;
                        break;
                    default:
                        ret = enOpMode.Standard;
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Visible and editable for BIM only. For other groups the flag is forced false, and either
        /// way the result is written back to Input.Flags_ExpLimits.
        /// </summary>
        public override CheckResult GetExpandedLimitsCheck(bool reset = true)
        {
            CheckResult ret = new CheckResult();
            if (Options.UserGroup == enUserGroup.BIM)
            {
                ret.Visible = true;
                ret.Enabled = true;
                ret.Value = Input.Flags_ExpLimits;
            }
            else
            {
                ret.Visible = false;
                ret.Enabled = false;
                ret.Value = false;
            }
            Input.Flags_ExpLimits = ret.Value;
            //
            return ret;
        }

        public override GetDocResult GetDoc(string typ)
        {
            return base.GetDoc(typ);
        }

        /// <summary>
        /// Condensing temperature for the limits drawing, -200 when there is no result. oppoint 0
        /// uses the first row; points 1 to 5 use rows 0, 2, 5, 8 and 11, which are A and the +
        /// steps when CalculateSEPR produced one row per step.
        /// </summary>
        public override double GetLimitsDrawingData_TC(int oppoint = 0)
        {
            double tc = -200;
            if (oppoint == 0)
            {
                if ((Output != null) && (Output.CalcResList.Count > 0))
                {
                    tc = Output.CalcResList[0].TempCond;
                }
            }
            else
            {
                if ((Output != null) && (Output.CalcResList.Count > 0))
                {
                    int indx = -1;
                    switch (oppoint)
                    {
                        case 1: indx = 0; break;    //t0-Fall
                        case 2: indx = 2; break;    //B-Fall
                        case 3: indx = 5; break;    //C-Fall
                        case 4: indx = 8; break;    //D-Fall
                        case 5: indx = 11; break;   //E-Fall
                    }
                    if (Output.CalcResList.Count > indx)
                    {
                        tc = Output.CalcResList[indx].TempCond;
                    }
                }
            }
            return tc;
        }

        /// <summary>
        /// For a named compressor, its own class, or empty when none is found. Without one, the
        /// class follows series and refrigerant. LH and LHZ with the listed refrigerants give
        /// NewEco4, and other LH/LHZ cases stay empty. LHV gives F3F4, or F_NwEcoRI for its listed
        /// refrigerants, and LHL always gives NewEcolite.
        /// </summary>
        public override string GetLimitsDrawingData_Limitclass(string compr)
        {
            string r = "";
            //
            if (string.IsNullOrEmpty(compr))
            {
                if ((Input.Series == enSeries.LH_LH) || (Input.Series == enSeries.LH_LHZ))
                {
                    if
                    (
                        (Input.Refrigerant == enRef.R448A)
                        || (Input.Refrigerant == enRef.R449A)
                        || (Input.Refrigerant == enRef.R537A)
                        || (Input.Refrigerant == enRef.R537B)
                        || (Input.Refrigerant == enRef.R437A)
                        || (Input.Refrigerant == enRef.R438A)
                        || (Input.Refrigerant == enRef.R1234yf)
                        || (Input.Refrigerant == enRef.R1234ze)
                    )
                    {
                        r = "NewEco4";
                    }
                }
                if (Input.Series == enSeries.LH_LHV)
                {
                    r = "F3F4";
                    if
                    (
                        (Input.Refrigerant == enRef.R448A)
                        || (Input.Refrigerant == enRef.R449A)
                        || (Input.Refrigerant == enRef.R537A)
                        || (Input.Refrigerant == enRef.R537B)
                        || (Input.Refrigerant == enRef.R437A)
                        || (Input.Refrigerant == enRef.R438A)
                    )
                    {
                        r = "F_NwEcoRI";
                    }
                }
                if (Input.Series == enSeries.LH_LHL)
                {
                    r = "NewEcolite";
                }
            }
            else
            {
                string s = GetLimitClassForCompressor(compr);
                if (!string.IsNullOrEmpty(s))
                {
                    r = s;
                }
            }
            return r;
        }

        /// <summary>
        /// In Auto it follows LastOpMode from the last single calculation. An explicit SLB, CIC or
        /// RI op mode sets the string directly, and any booster variant gives BOOSTER. Standard
        /// modes give an empty string.
        /// </summary>
        public override string GetLimitsDrawingData_Opmode(string compr)
        {
            string s = "";
            if (Input.OpMode == enOpMode.Auto)
            {
                if (Input.LastOpMode == enOpMode.VELVORA_Booster) {
                    s = "BOOSTER";
                } 
                if (Input.LastOpMode == enOpMode.VELVORA_VaricSLB) {
                    s = "SLB";
                }
                if (Input.LastOpMode == enOpMode.VELVORA_CIC) {
                    s = "CIC";
                }
                if (Input.LastOpMode == enOpMode.VELVORA_RI) {
                    s = "RI";
                }
            }
            if (Input.OpMode == enOpMode.VELVORA_VaricSLB) {
                s = "SLB";
            }
            if (Input.OpMode == enOpMode.VELVORA_CIC) {
                s = "CIC";
            }
            if (Input.OpMode == enOpMode.VELVORA_RI) {
                s = "RI";
            }
            //
            if ((Input.OpMode == enOpMode.VELVORA_Booster) || (Input.OpMode == enOpMode.VELVORA_BoosterR22) || (Input.OpMode == enOpMode.VELVORA_BoosterR404A))
            {
                s = "BOOSTER";
            }
            //
            return s;
        }

        /// <summary>
        /// Capacity-step count only for a chosen type; 0 with preselected capacity or no type.
        /// </summary>
        public override int GetLimitsDrawingData_CR()
        {
            int r = 0;
            if ((Input.Flags_PreselCapa == false) && (Input.ComprType != ""))
            {
                r = GetCrCountForCompressor(Input.ComprType);
            }
            return r;
        }

        /// <summary>
        /// T5 is the first row's condensing temperature; -200 marks no result and gives "n/a".
        /// </summary>
        public override string GetSchemaDrawing_T5()
        {
            double t5 = -200;
            //
            if (Output.CalcResList.Count > 0)
            {
                t5 = Output.CalcResList[0].TempCond;
            }
            if (t5 > -200)
            {
                return GetSchemaDrawing_Temp(1, t5, enUnits.T);
            }
            else
            {
                return "n/a";
            }
        }

        /// <summary>
        /// T7 exists only in liquid-subcooling mode: the bubble temperature at the condensing
        /// temperature minus the subcooling. For example, if GetTCBubble returns 45 and subcooling
        /// is 5, T7 is 40. Other modes and missing results give "n/a".
        /// </summary>
        public override string GetSchemaDrawing_T7()
        {
            double t7 = -200;
            //
            if ((Output != null) && (Output.CalcResList.Count > 0))
            {
                double tc = Output.CalcResList[0].TempCond;
                double dtu = Output.CalcResList[0].TempLiquidSubc;
                if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
                {
                    t7 = GetTCBubble(tc) - dtu;
                }
            }
            //
            if (t7 > -200)
            {
                return GetSchemaDrawing_Temp(7, t7, enUnits.T);
            }
            else
            {
                return "n/a";
            }
        }

        /// <summary>
        /// Fixed pixel positions of the labels on the schema_velvora_stnd drawing.
        /// </summary>
        public override SchemaDrawingDataResult GetSchemaDrawing_Points()
        {
            SchemaDrawingDataResult result = new SchemaDrawingDataResult();
            result.FileName = "schema_velvora_stnd";
            result.AddPoint(enSchemaPoint.note, "", 2, 216);
            result.AddPoint(enSchemaPoint.t1, "", 352, 144);
            result.AddPoint(enSchemaPoint.t10, "", 352, 197);
            result.AddPoint(enSchemaPoint.t5, "", 115, 64);
            result.AddPoint(enSchemaPoint.tamb, "", 160, 102);
            result.AddPoint(enSchemaPoint.t7, "", 2, 128);
            result.AddPoint(enSchemaPoint.t9, "", 250, 216);
            return result;
        }

        /// <summary>
        /// Returns a new UI logic object bound to this calculation on every call.
        /// </summary>
        public override UILogicBase GetUILogic()
        {
            return new UILogicLH(this);
        }

        /// <summary>
        /// Resets the table layout only when the unit system changed, the extra tag is not OTHER,
        /// or either condensing list is missing or empty; otherwise the user's layout is kept. SI
        /// uses Temp0 10 to 45 in 8 steps of 5, choices 20 to 60 (41 values) and preselection 27,
        /// 32, 43. IP uses 50 to 85, choices 0 to 150 in steps of 5 (31 values) and preselection
        /// 90, 105, 120.
        /// </summary>
        public override void GetCapTabRange()
        {
            string strExtra = "OTHER";
            //
            if ((Input.CapTab_UnitSystem == "") ||
                (Input.CapTab_UnitSystem != Options.UnitSystem.ToString()) ||
                (Input.CapTab_Extra != strExtra) ||
                ((Input.CapTab_TempCond == null) || (Input.CapTab_TempCond.Count == 0)) ||
                ((Input.CapTab_TempCond_List == null) || (Input.CapTab_TempCond_List.Count == 0))
                )
            {
                if (Options.UnitSystem == enUnitSystem.SI)
                {
                    Input.CapTab_Temp0_Start = 10;
                    Input.CapTab_Temp0_Step = 5;
                    Input.CapTab_Temp0_Count = 8;
                    //
                    Input.CapTab_TempCond_List = new List<double>();
                    for (double a = 20; a < 61; a++) Input.CapTab_TempCond_List.Add(a);
                    //
                    Input.CapTab_TempCond = new List<double>();
                    Input.CapTab_TempCond.Add(27);
                    Input.CapTab_TempCond.Add(32);
                    Input.CapTab_TempCond.Add(43);
                }
                else
                {
                    Input.CapTab_Temp0_Start = 50;
                    Input.CapTab_Temp0_Step = 5;
                    Input.CapTab_Temp0_Count = 8;
                    //
                    Input.CapTab_TempCond_List = new List<double>();
                    for (double a = 0; a < 151; a = a + 5) Input.CapTab_TempCond_List.Add(a);
                    //
                    Input.CapTab_TempCond = new List<double>();
                    Input.CapTab_TempCond.Add(90);
                    Input.CapTab_TempCond.Add(105);
                    Input.CapTab_TempCond.Add(120);
                }
                Input.CapTab_UnitSystem = Options.UnitSystem.ToString();
                Input.CapTab_Extra = strExtra;
                //
                Input.CapTab_Results.Clear();
                // Result columns in display order; OP is added only without converter.
                Input.CapTab_Results.Add("Q");
                Input.CapTab_Results.Add("P");
                Input.CapTab_Results.Add("I");
                Input.CapTab_Results.Add("M");
                if (Input.FCType == enFCType.WithoutFC) Input.CapTab_Results.Add("OP");
                Input.CapTab_Results.Add("TC");
                Input.CapTab_Results.Add("DTCU");
            }
        }

        /// <summary>
        /// SEPR always rebuilds the operating-point matrix from scratch, whatever reset the caller
        /// passed.
        /// </summary>
        public override GetOpPointsMatrixResult GetOpPointsMatrix(bool reset)
        {
            if (Input.CalcMethod == enCalcMethod.SEPR) { reset = true; }
            return base.GetOpPointsMatrix(reset);
        }

        /// <summary>
        /// Starts from the base status, then applies two LH rules. The lot icon, with a chosen type
        /// at 50 Hz in SI units, is enabled only for types not marked old. The BIM price icon
        /// follows Flags_BIM alone.
        /// </summary>
        public override bool GetIconEnabledStatus(enIcon ico, UserData myUser)
        {
            bool ret = base.GetIconEnabledStatus(ico, myUser);
            if ((ico == enIcon.lot) && (Input.Flags_PreselCapa == false))
            {
                if ((Input.PowerFrequence == enPowerFrequence.Hertz50) && (Input.Flags_IPUnits == false)) 
                {
                    ret =  !GetComprData(Input.ComprType).OldType;
                }
            }
            if (ico == enIcon.bimPrice) { ret = Input.Flags_BIM; }
            //
            return ret;
        }

        protected override string GetPdfFilenameTemplate()
        {
            return GetPdfFilenameTemplate(Input);
        }
        /// <summary>
        /// Fixed template of bracket placeholders, identical for every input.
        /// </summary>
        public static string GetPdfFilenameTemplate(CalculationInput input)
        {
            return "[VERFLNAME]; [KÄLTEMITTEL]; t0 [T0]; tamb [UMGEBUNGSTEMP]";
        }

        protected override string GetLotSheetFileNameTemplate()
        {
            return GetLotSheetFileNameTemplate(User);
        }
        /// <summary>
        /// Appends the user's LOT_Output token, with the English text passed as second argument, to
        /// the fixed placeholders; a null user throws NullReferenceException.
        /// </summary>
        public static string GetLotSheetFileNameTemplate(UserData user)
        {
            return "[VERFLNAME]; [KÄLTEMITTEL]; " + user.GetToken("LOT_Output", "Performance Data Sheet");
        }
    }
}
