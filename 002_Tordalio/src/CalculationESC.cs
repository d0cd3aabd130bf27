/*
 * Configures and runs the single-point compressor calculation for the ESC module, and supplies
 * every ESC-specific choice list, default, filter and drawing point that the shared
 * CalculationBase pipeline asks for. Input events are wired in RegisterInputEvents and removed in
 * UnregisterInputEvents; the handlers keep OpMode, SubcMethod, compressor counts and CalcMethod
 * consistent with Series, ModePAR and ModeEER, then refresh the affected lists. CalculateSingle
 * builds an ESC_Design from Input and Options, invokes it, and copies its one or two output sets
 * into OpPointResult rows on Output.CalcResList. It then builds the result matrix, or on failure
 * stores the error and adds next/previous compressor links. The list getters share one pattern:
 * fill entries, remember a default index, and fall back to it when nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TordalioTypes;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility.Implementation.Tracing;
using CLDLLWrapper;
using BelraNex;

namespace Tordalio
{
    /// <summary>
    /// ESC specialisation of CalculationBase; it overrides hooks that the base class calls, so most
    /// members only return values or adjust Input and never run the whole pipeline themselves.
    /// </summary>
    public class CalculationESC : CalculationBase
    {
        /// <summary>
        /// Optional telemetry sink supplied by the constructor; every use goes through the
        /// null-conditional operator, so passing null switches telemetry off with no other effect.
        /// </summary>
        private readonly TelemetryClient telemetryClient;

        /// <summary>
        /// Runs the base defaults first and then overwrites them with the ESC start state: R134a,
        /// the ORBIT series, preselected capacity 60, evaporating 0 and condensing 50, liquid
        /// subcooling and suction superheat modes, no frequency converter and no power control.
        /// </summary>
        protected override void InitInputData()
        {
            // Must stay first, or the base defaults would overwrite the ESC values set below.
            base.InitInputData();

            Input.ModulID = enModulID.ESC;
            Input.Refrigerant = enRef.R134a;
            Input.Series = enSeries.ESC_ORBIT;
            Input.Flags_PreselCapa = true;
            Input.Capacity = 60;
            Input.Temp0 = 0;
            Input.TempCond = 50;
            Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
            Input.TempLiquid = 0;
            Input.SucTempMode = enSucTempMode.SuctionSuperheat;
            Input.TempSuction = 10;
            Input.FCType = enFCType.WithoutFC;
            Input.PowerCtrlType = enPowCtrlType.None;
        }

        /// <summary>
        /// Only detaches the input event handlers, so a disposed instance stops reacting to Input
        /// changes; it releases nothing else.
        /// </summary>
        public override void Dispose()
        {
            UnregisterInputEvents();
        }

        /// <summary>
        /// A change of usage type only changes which operating points apply, so the operating-point
        /// matrix is rebuilt with reset.
        /// </summary>
        private void Input_UsageTypeChanged(object sender, EventArgs e)
        {
            GetOpPointsMatrix(true);
         }

        /// <summary>
        /// Must detach exactly the handlers that RegisterInputEvents attaches; a handler left
        /// attached keeps this object reachable from Input and keeps it reacting after Dispose.
        /// </summary>
        protected override void UnregisterInputEvents()
        {
            // The base handlers are detached first, mirroring RegisterInputEvents, which attaches
            // them first.
            base.UnregisterInputEvents();
            Input.Flags_PreselCapaChanged -= Input_Flags_PreselCapaChanged;
            Input.SeriesChanged -= Input_SeriesChanged;
            Input.RefrigerantChanged -= Input_RefrigerantChanged;
            Input.Flags_UsefulSuperheatChanged -= Input_Flags_UsefulSuperheatChanged;
            Input.ModePARChanged -= Input_ModePARChanged;
            Input.ModeEERChanged -= Input_ModeEERChanged;
            Input.OpModeChanged -= Input_OpModeChanged;
            Input.SubcMethodChanged -= Input_SubcMethodChanged;
            Input.UsageTypeChanged -= Input_UsageTypeChanged;
        }

        /// <summary>
        /// Attaches the ESC handlers on top of the base ones; each += here has a matching -= in
        /// UnregisterInputEvents.
        /// </summary>
        protected override void RegisterInputEvents()
        {
            base.RegisterInputEvents();
            Input.Flags_PreselCapaChanged += Input_Flags_PreselCapaChanged;
            Input.SeriesChanged += Input_SeriesChanged;
            Input.RefrigerantChanged += Input_RefrigerantChanged;
            Input.Flags_UsefulSuperheatChanged += Input_Flags_UsefulSuperheatChanged;
            Input.ModePARChanged += Input_ModePARChanged;
            Input.ModeEERChanged += Input_ModeEERChanged;
            Input.OpModeChanged += Input_OpModeChanged;
            Input.SubcMethodChanged += Input_SubcMethodChanged;
            Input.UsageTypeChanged += Input_UsageTypeChanged;
        }

        /// <summary>
        /// Keeps OpMode in step with the chosen subcooling method: ECO maps to HSCS_ECO and every
        /// other method maps to HSCS_Standard.
        /// </summary>
        private void Input_SubcMethodChanged(object sender, EventArgs e)
        {
            if (Input.SubcMethod == enSubcMethod.ECO)
            {
                Input.OpMode = enOpMode.HSCS_ECO;
            }
            else
            {
                Input.OpMode = enOpMode.HSCS_Standard;
            }
        }

        /// <summary>
        /// Economizer mode needs subcooler liquid subcooling, so it is forced here; leaving ECO
        /// does not restore the previous LiqTempSubcMode.
        /// </summary>
        private void Input_OpModeChanged(object sender, EventArgs e)
        {
            if (Input.OpMode == enOpMode.HSCS_ECO)
            {
                Input.LiqTempSubcMode = enLiqTempSubcMode.LiquidSubcSC;
            }
        }

        private void Input_Flags_UsefulSuperheatChanged(object sender, EventArgs e)
        {
        }

        private void Input_RefrigerantChanged(object sender, EventArgs e)
        {
        }

        private void Input_Flags_PreselCapaChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// After a series change, ECO operation and the ECO subcooling method are chosen only for
        /// ORBITFIT in PAR mode; every other combination gets the standard pair. The dependent
        /// lists and the economizer check are then refreshed with reset.
        /// </summary>
        private void Input_SeriesChanged(object sender, EventArgs e)
        {
            // OpMode and SubcMethod use the same condition so the two stay paired, for example
            // ORBITFIT with ModePAR true gives HSCS_ECO and ECO.
            Input.OpMode = (Input.Series == enSeries.ESC_ORBITFIT && Input.ModePAR) ? enOpMode.HSCS_ECO : enOpMode.HSCS_Standard;
            Input.SubcMethod = (Input.Series == enSeries.ESC_ORBITFIT && Input.ModePAR) ? enSubcMethod.ECO : enSubcMethod.Standard;
            GetUsageTypeList(true);

            GetTempDiffCondModeList(true);
            GetTempDiffCondEdit(true);
            GetEconomizerCheck(true);

        }

        /// <summary>
        /// Resets to standard operation and clears useful superheat whenever PAR mode is toggled,
        /// then sets the compressor counts the mode needs and refreshes the matrix.
        /// </summary>
        private void Input_ModePARChanged(object sender, EventArgs e)
        {
            Input.OpMode = enOpMode.HSCS_Standard;
            Input.Flags_UsefulSuperheat = false;
            Input.SubcMethod = (Input.Series == enSeries.ESC_ORBITFIT && Input.ModePAR) ? enSubcMethod.ECO : enSubcMethod.Standard;


            // In PAR mode the series of the compressor selected at position 0,0 is looked up so
            // that the circle compressor list can be rebuilt for that series.
            if (Input.ModePAR)
            {
                CalculationInput.selpercomprdata c0sel = Input.GetSelPerCompr(0, 0);                
                var serie = GetComprData(c0sel.Ctype).Series;               
                // SetNumbOfCompr receives 3 for the first entry and 0 for the second in PAR mode,
                // and 1 and 0 otherwise.
                Input.SetNumbOfCompr(1, 3);
                Input.SetNumbOfCompr(2, 0);
                var comprlist = GetComprList();
                GetCircleComprList(true, 0, 0, serie, comprlist);
            }
            else
            {
                Input.SetNumbOfCompr(1, 1);
                Input.SetNumbOfCompr(2, 0);
            }


            // PAR without EER falls back to single-point calculation; in every other case
            // CalcMethod is left unchanged here.
            if (Input.ModePAR && !Input.ModeEER)
            {
                Input.CalcMethod = enCalcMethod.Points1;
            }
            // Rebuilt last, so the matrix sees the compressor counts and CalcMethod that were just
            // set.
            GetOpPointsMatrix(true);
        }

        /// <summary>
        /// Capacity, liquid and suction fields depend on EER mode, so they are refreshed with reset
        /// before CalcMethod is switched between ESEER and single-point.
        /// </summary>
        private void Input_ModeEERChanged(object sender, EventArgs e)
        {
            GetCapacityEdit(true);
            GetLiqTempModeList(true);
            GetTempLiquidEdit(true);
            GetTempSuctionEdit(true);
            if (Input.ModeEER)
            {
                Input.CalcMethod = enCalcMethod.ESEER;
            }
            else {
                Input.CalcMethod = enCalcMethod.Points1;
            }
            GetOpPointsMatrix(true);
        }

        protected override void CreateAccessories()
        {
            base.CreateAccessories();
        }

        /// <summary>
        /// Sets ModulID directly as well, so an instance reports ESC even before InitInputData
        /// runs.
        /// </summary>
        public CalculationESC(UserData user = null, TelemetryClient telemetryClient = null) : base(user)
        {
            Input.ModulID = enModulID.ESC;
            this.telemetryClient = telemetryClient;
        }

        /// <summary>
        /// Always reports ESC, whatever the current Input holds.
        /// </summary>
        public override enModulID InheritedModule
        {
            get { return enModulID.ESC; }
        }

        /// <summary>
        /// Runs one design calculation and turns its result into output rows, or into an error
        /// state. Output is cleared first, then the user-group flags are copied from Options into
        /// Input, ESC_Design is invoked, and presets and user history are written in either case.
        /// On success up to two OpPointResult rows are built, one per non-empty output set, and the
        /// result matrix is generated.
        /// </summary>
        public override void CalculateSingle()
        {
            // Clearing first keeps rows from an earlier run out of this one.
            Output.Clear();

            // These flags are copied into Input on every call so the design reflects the current
            // Options rather than the values held at construction.
            Input.Flags_BIM = (this.Options.UserGroup == enUserGroup.BIM);
            Input.Flags_OEM = (this.Options.UserGroup == enUserGroup.OEM);
            Input.Flags_IncludeSubcooler = this.Options.IncludeSubcooler;

            ESC_Design velvoraDesign = new ESC_Design(Input, Options);
            int resultVal = 0;
            string resultTxt = "";
            try
            {
                telemetryClient?.TrackEvent("CalculationVELVORA.CalculateSingle.velvoraDesign_Invoke-Start");
                // StartOperation yields null when telemetryClient is null, and a using over null
                // disposes nothing, so the invoke also runs without telemetry.
                using (telemetryClient?.StartOperation<DependencyTelemetry>("CalculationVELVORA.CalculateSingle.velvoraDesign_Invoke"))
                {
                    resultVal = velvoraDesign.Invoke(false);
                }
                telemetryClient?.TrackEvent("CalculationVELVORA.CalculateSingle.velvoraDesign_Invoke-End");

                // Negative return values are error codes. For example -5 looks up token "Err_5",
                // appends the design's ErrorText if it has one, and ends with " [5]".
                if (resultVal < 0)
                {
                    resultTxt = DataBase.Token("Err_" + (resultVal * -1).ToString(), Options.Lang);
                    if (velvoraDesign.ErrorText != "")
                    {
                        resultTxt += ": " + velvoraDesign.ErrorText;
                    }
                    resultTxt += " [" + (resultVal * -1).ToString() + "]";
                }

            }
            catch (Exception ex)
            {
                // Any exception is mapped to one fixed negative code so that the error branch
                // below handles it like a design error.
                resultVal = -999983;
                resultTxt = "Internal Error [" + ex.Message + "]";
            }
            // Runs for success and failure alike, so presets and the history entry are written
            // even when the calculation fails.
            GetPresetList();
            WriteUserHistory(enLoggingEvents.CALC_SINGLE);

            // show result or error
            //***********************

            //==> result
            if (resultVal >= 0)
            {
                // A blank type name in the first output set means that set holds no compressor,
                // and no row is added for it.
                if (velvoraDesign.Outputs1.Output_T.Trim() != "")
                {
                    OpPointResult opr = new OpPointResult();
                    opr.CRStepNo = 1;
                    // With a frequency converter the step text is the computed frequency in Hz;
                    // without one it is the capacity-regulation value followed by "%".
                    if (Input.FCType != enFCType.WithoutFC)
                    {
                        opr.CRStep = ResDbl(velvoraDesign.Outputs1.Output_FCF, enUnits.Hz, true);
                    }
                    else
                    {
                        opr.CRStep = Input.CapReg.ToString() + "%";
                    }
                    opr.ComprType = velvoraDesign.Outputs1.Output_T.Trim();
                    opr.Capacity = velvoraDesign.Outputs1.Output_Q;
                    opr.CapacityEvap = velvoraDesign.Outputs1.Output_QU;
                    opr.CapacityStnd = velvoraDesign.Outputs1.Output_QN;
                    opr.CapacityCond = velvoraDesign.Outputs1.Output_QC;
                    opr.CapacityCondH = velvoraDesign.Outputs1.Output_QH;
                    opr.PowerConsum = velvoraDesign.Outputs1.Output_P;
                    opr.CurrentConsum = velvoraDesign.Outputs1.Output_I;
                    opr.CosinusPhi = velvoraDesign.Outputs1.Output_COS;
                    opr.COP = velvoraDesign.Outputs1.Output_E;
                    opr.COPStnd = velvoraDesign.Outputs1.Output_EN;
                    opr.DisplaceVol = velvoraDesign.Outputs1.Output_VG;
                    opr.MassFlow = velvoraDesign.Outputs1.Output_M;
                    opr.TempHotGas = velvoraDesign.Outputs1.Output_TH;
                    opr.OpMode = this.Input.OpMode;
                    opr.MassFlow = velvoraDesign.Outputs1.Output_M;
                    opr.MassFlowECO = velvoraDesign.Outputs1.Output_ME;
                    // The low-stage mass flow is derived as total minus economizer flow, for
                    // example 0.50 - 0.12 = 0.38.
                    opr.MassFlowLow = opr.MassFlow - opr.MassFlowECO;
                    opr.CapacitySubc = velvoraDesign.Outputs1.Output_QS;
                    opr.TempECO = velvoraDesign.Outputs1.Output_TE;
                    opr.PressECO = velvoraDesign.Outputs1.Output_PE;
                    opr.TempLiquid = velvoraDesign.Outputs1.Output_TL;
                    opr.TempHotGas = velvoraDesign.Outputs1.Output_TH;
                    opr.FCFrequence = velvoraDesign.Outputs1.Output_FCF;
                    opr.FCFrequenceMin = velvoraDesign.Outputs1.Output_FCFmin;
                    opr.FCFrequenceMax = velvoraDesign.Outputs1.Output_FCFmax;
                    opr.CapacityMin = velvoraDesign.Outputs1.Output_Qmin;
                    opr.CapacityMax = velvoraDesign.Outputs1.Output_Qmax;
                    GetMotorData(opr);
                    // The five ORBIT-family series join type and motor code with an underscore;
                    // every other series uses a hyphen.
                    if (Input.Series == enSeries.ESC_ORBIT || Input.Series == enSeries.ESC_ORBITBoreal || Input.Series == enSeries.ESC_ORBITFIT || Input.Series == enSeries.ESC_ORBITPlus || Input.Series == enSeries.ESC_ORBITPRO)
                    {
                        opr.ComprTypeMC = opr.ComprType + "_" + opr.MotorCode;
                    }
                    else
                    {
                        opr.ComprTypeMC = opr.ComprType + "-" + opr.MotorCode;
                    }
                    opr.ComprTypeInt = Converter.InternalComprName(opr.ComprType, enModulID.ESC, Input.Refrigerant);
                    // Input.ComprType is updated from the first output set only, and the error
                    // branch below relies on it to find the current compressor in ComprList.
                    Input.ComprType = opr.ComprTypeInt;

                    // Both rows receive the hints of both output sets, so each row can show the
                    // full hint text.
                    opr.Hint1 = velvoraDesign.Outputs1.Output_Hint;
                    opr.Hint2 = velvoraDesign.Outputs2.Output_Hint;
                    opr.GetHintTxt(Options.Lang);

                    opr.NormTxt = this.GetNormen();

                    string testtype = opr.ComprType;
                    ComprDataResult compdata = GetComprData(testtype);
                    // Every row is numbered 1 for operating point, circle, compressor and capacity
                    // step.
                    opr.OppointNo = 1;
                    opr.CircleNo = 1;
                    opr.ComprNo = 1;
                    opr.CapStepNo = 1;
                    Output.CalcResList.Add(opr);
                }
                // Second output set, handled like the first but with values from Outputs2; a row
                // is added only if its type name is not blank.
                if (velvoraDesign.Outputs2.Output_T.Trim() != "")
                {
                    OpPointResult opr = new OpPointResult();
                    opr.CRStepNo = 1;
                    if (Input.FCType != enFCType.WithoutFC)
                    {
                        opr.CRStep = ResDbl(velvoraDesign.Outputs2.Output_FCF, enUnits.Hz, true);
                    }
                    else
                    {
                        opr.CRStep = Input.CapReg.ToString() + "%";
                    }
                    opr.ComprType = velvoraDesign.Outputs2.Output_T.Trim();
                    opr.Capacity = velvoraDesign.Outputs2.Output_Q;
                    opr.CapacityEvap = velvoraDesign.Outputs2.Output_QU;
                    opr.CapacityStnd = velvoraDesign.Outputs2.Output_QN;
                    opr.CapacityCond = velvoraDesign.Outputs2.Output_QC;
                    opr.CapacityCondH = velvoraDesign.Outputs2.Output_QH;
                    opr.PowerConsum = velvoraDesign.Outputs2.Output_P;
                    opr.CurrentConsum = velvoraDesign.Outputs2.Output_I;
                    opr.CosinusPhi = velvoraDesign.Outputs2.Output_COS;
                    opr.COP = velvoraDesign.Outputs2.Output_E;
                    opr.COPStnd = velvoraDesign.Outputs2.Output_EN;
                    opr.DisplaceVol = velvoraDesign.Outputs2.Output_VG;
                    opr.MassFlow = velvoraDesign.Outputs2.Output_M;
                    opr.TempHotGas = velvoraDesign.Outputs2.Output_TH;
                    opr.OpMode = this.Input.OpMode;
                    opr.MassFlow = velvoraDesign.Outputs2.Output_M;
                    opr.MassFlowECO = velvoraDesign.Outputs2.Output_ME;
                    opr.MassFlowLow = opr.MassFlow - opr.MassFlowECO;
                    opr.CapacitySubc = velvoraDesign.Outputs2.Output_QS;
                    opr.TempECO = velvoraDesign.Outputs2.Output_TE;
                    opr.PressECO = velvoraDesign.Outputs2.Output_PE;
                    opr.TempLiquid = velvoraDesign.Outputs2.Output_TL;
                    opr.TempHotGas = velvoraDesign.Outputs2.Output_TH;
                    opr.FCFrequence = velvoraDesign.Outputs2.Output_FCF;
                    opr.FCFrequenceMin = velvoraDesign.Outputs2.Output_FCFmin;
                    opr.FCFrequenceMax = velvoraDesign.Outputs2.Output_FCFmax;
                    opr.CapacityMin = velvoraDesign.Outputs2.Output_Qmin;
                    opr.CapacityMax = velvoraDesign.Outputs2.Output_Qmax;
                    GetMotorData(opr);
                    if (Input.Series == enSeries.ESC_ORBIT || Input.Series == enSeries.ESC_ORBITBoreal || Input.Series == enSeries.ESC_ORBITFIT || Input.Series == enSeries.ESC_ORBITPlus || Input.Series == enSeries.ESC_ORBITPRO)
                    {
                        opr.ComprTypeMC = opr.ComprType + "_" + opr.MotorCode;
                    }
                    else
                    {
                        opr.ComprTypeMC = opr.ComprType + "-" + opr.MotorCode;
                    }
                    opr.ComprTypeInt = Converter.InternalComprName(opr.ComprType, enModulID.ESC, Input.Refrigerant);

                    opr.Hint1 = velvoraDesign.Outputs1.Output_Hint;
                    opr.Hint2 = velvoraDesign.Outputs2.Output_Hint;
                    opr.GetHintTxt(Options.Lang);

                    opr.NormTxt = this.GetNormen();

                    string testtype = opr.ComprType;
                    ComprDataResult compdata = GetComprData(testtype);
                    opr.OppointNo = 1;
                    opr.CircleNo = 1;
                    opr.ComprNo = 1;
                    opr.CapStepNo = 1;
                    Output.CalcResList.Add(opr);
                }

                // no fatal error
                Output.NonFatalError = false;
                Output.NonFatalErrorTxt.Clear();

                // The matrix is built from CalcResList, so it must follow the row additions above.
                GetResultMatrix();
            }
            //==> error
            else
            {
                // On failure the error number and text are stored for display and no result rows
                // exist.
                Output.FatalErrorNr = resultVal;
                Output.FatalErrorTxt = resultTxt;

                // When capacity is not preselected, two matrix rows are added that can offer the
                // next and the previous type in ComprList as alternatives.
                if (Input.Flags_PreselCapa == false)
                {
                    Output.ResMatrix.Mx.Clear();
                    // nth compr make visible
                    List<ResultMatrixCell> r = new List<ResultMatrixCell>();
                    ResultMatrixCell rc = new ResultMatrixCell();
                    rc.Text1 = "";
                    rc.Style = "";
                    if (Input.ComprList.Count > 0)
                    {
                        // FindIndex returns -1 when the current type is absent; then n < Count - 1
                        // holds and the link points to ComprList[0], while the previous link below
                        // is left out because -1 is not above 0.
                        int n = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
                        // For the last type in the list no next link is set, and the row keeps a
                        // cell with empty text and style.
                        if (n < Input.ComprList.Count - 1)
                        {
                            rc = new ResultMatrixCell();
                            rc.Special = "TYPVORG_GR";  // make the next switch visible
                            rc.Link = Input.ComprList[n + 1];
                        }
                    }
                    r.Add(rc);
                    Output.ResMatrix.Mx.Add(r);

                    // prev compr make visible
                    r = new List<ResultMatrixCell>();
                    rc = new ResultMatrixCell();
                    rc.Text1 = "";
                    rc.Style = "";
                    if (Input.ComprList.Count > 0)
                    {
                        int n = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
                        // The first type has no predecessor, so only an empty cell is added for
                        // it.
                        if (n > 0)
                        {
                            rc = new ResultMatrixCell();
                            rc.Special = "TYPVORG_KL";  // make the prev switch visible
                            rc.Link = Input.ComprList[n - 1];
                        }
                    }
                    r.Add(rc);
                    Output.ResMatrix.Mx.Add(r);

                }
            }

        }

        /// <summary>
        /// Lighter variant of CalculateSingle used for capacity-table points: it returns one result
        /// built from Outputs1 only, with no matrix, presets, history or telemetry.
        /// </summary>
        public override OpPointResult CalculateCapTab_myres()
        {
            OpPointResult opr = new OpPointResult();
            ESC_Design velvoraDesign = new ESC_Design(Input, Options);
            int resultVal = 0;

            try
            {
                resultVal = velvoraDesign.Invoke(false);
            }
            catch (Exception)
            {
                // Exceptions become this fixed code so the caller sees a normal error result
                // instead of an exception.
                resultVal = -999982;
            }

            if (resultVal < 0)
            {
                opr.ErrorNr = resultVal;
            }
            else
            {
                if (velvoraDesign.Outputs1.Output_T.Trim() != "")
                {
                    if (Input.FCType != enFCType.WithoutFC)
                    {
                        // Uses the requested motor frequency from Input here, whereas
                        // CalculateSingle takes the frequency computed by the design.
                        opr.CRStep = ResDbl(Input.FCMotorFrequence, enUnits.Hz, true);
                    }
                    else
                    {
                        opr.CRStep = Input.CapReg.ToString() + "%";
                    }
                    opr.ComprType = velvoraDesign.Outputs1.Output_T.Trim();
                    opr.Capacity = velvoraDesign.Outputs1.Output_Q;
                    opr.CapacityEvap = velvoraDesign.Outputs1.Output_QU;
                    opr.CapacityStnd = velvoraDesign.Outputs1.Output_QN;
                    opr.CapacityCond = velvoraDesign.Outputs1.Output_QC;
                    opr.CapacityCondH = velvoraDesign.Outputs1.Output_QH;
                    opr.PowerConsum = velvoraDesign.Outputs1.Output_P;
                    opr.CurrentConsum = velvoraDesign.Outputs1.Output_I;
                    opr.CosinusPhi = velvoraDesign.Outputs1.Output_COS;
                    opr.COP = velvoraDesign.Outputs1.Output_E;
                    opr.COPStnd = velvoraDesign.Outputs1.Output_EN;
                    opr.DisplaceVol = velvoraDesign.Outputs1.Output_VG;
                    opr.MassFlow = velvoraDesign.Outputs1.Output_M;
                    opr.TempHotGas = velvoraDesign.Outputs1.Output_TH;
                }
                else
                {
                    // A successful invoke that yields no compressor type is reported through this
                    // separate error number.
                    opr.ErrorNr = -999950;
                }
            }
            return opr;
        }

        /// <summary>
        /// returns the list of all standard conditions,which are relevant for this calculation
        /// </summary>
        /// <returns></returns>
        public override List<string> GetNormen()
        {
            // Returns an empty list when a fatal error is recorded, so no standard conditions are
            // shown for a failed run.
            List<string> gn = new List<string>();
            if(Output.FatalErrorNr == 0)
            {
                // IP units choose between the US tokens; SI units check R407C first, so R407C
                // overrides the series. ORBITPRO and the non-ORBIT series fall into the plain
                // token in both branches.
                if (Input.Flags_IPUnits)
                {
                    if (Input.Series == enSeries.ESC_ORBIT || Input.Series == enSeries.ESC_ORBITFIT || Input.Series == enSeries.ESC_ORBITBoreal || Input.Series == enSeries.ESC_ORBITPlus)
                    {
                        gn.Add(DataBase.Token("FESC_NormUSorb", Options.Lang));
                    }
                    else
                    {
                        gn.Add(DataBase.Token("FESC_NormUS", Options.Lang));
                    }
                }
                else
                {
                    if (Input.Refrigerant == enRef.R407C)
                    {
                        gn.Add(DataBase.Token("FESC_Norm407C1", Options.Lang));
                    }
                    else if (Input.Series == enSeries.ESC_ORBIT || Input.Series == enSeries.ESC_ORBITFIT || Input.Series == enSeries.ESC_ORBITBoreal || Input.Series == enSeries.ESC_ORBITPlus)
                    {
                        gn.Add(DataBase.Token("FESC_NormENorb", Options.Lang));
                    }
                    else
                    {
                        gn.Add(DataBase.Token("FESC_NormEN", Options.Lang));
                    }
                }
            }
            return gn;
        }

        /// <summary>
        /// fills all preset items to be stored, denpending on the visibility
        /// </summary>
        public override void GetPresetList()
        {
            // A fresh list is created on each call, so only the items added in this call are
            // stored as presets.
            Output.PresetProperties = new List<PresetProperties>();
            GetPresetList_Fill("LEIST");
            GetPresetList_Fill("REF");
            GetPresetList_Fill("BEZTEMP");
            // Evaporating and condensing temperatures are stored only outside the table view and
            // when neither PAR nor EER mode is on.
            if (Input.CurrTabView != enTabView.TAB && !Input.ModePAR && !Input.ModeEER)
            {
                GetPresetList_Fill("TEMP0");
                GetPresetList_Fill("TEMPC");
            }
            GetPresetList_Fill("TEMPL");
            GetPresetList_Fill("TEMPS");
            if (Input.Series == enSeries.ESC_ORBITFIT)
            {
                GetPresetList_Fill("OPMODE");
            }
            GetPresetList_Fill("PWRSUPL");
            // The frequency-converter item is stored only in table view with a converter
            // configured.
            if (Input.FCType != enFCType.WithoutFC && Input.CurrTabView == enTabView.TAB)
            {
                GetPresetList_Fill("FU");
            }
            // additional subcooling
            GetPresetList_Fill("TEMPN");
        }

        /// <summary>
        ///  prepares rows to be exported
        /// used by ReportCdlg 
        /// </summary>  
        public override void GetResultMatrix()
        {
            // The matrix is rebuilt from scratch: head, then rows in display order, then logo and
            // overview, so the position of each call decides where its row appears.
            Output.ResMatrix.Mx.Clear();

            this.GetResultMatrix_Head();
            // EER mode adds run-time, capacity-control and temperature rows before the capacity
            // row and drops the standard-capacity row.
            if (Input.ModeEER)
            {
                GetResultMatrix_Row("PAR_runtime", "", false);
                GetResultMatrix_Row("GLOB_LeistRegl", "", false);
                GetResultMatrix_Row("GLOB_TTc", "", false);
            }
            GetResultMatrix_Row("GLOB_KLeis", "", false);
            if (Input.ModeEER == false)
            {
                GetResultMatrix_Row("GLOB_KLeisN", "", false);
            }
            GetResultMatrix_Row("GLOB_VdpfL", "", false);
            if (Input.ModePAR)
            {
                GetResultMatrix_Row("PAR_outPct", "", false);
            }
            GetResultMatrix_Row("GLOB_LAufn", "", false);
            GetResultMatrix_Row("GLOB_Strom", "", false);
            // The power-factor row appears only for the BIM user group and only without a
            // frequency converter.
            if (this.Options.UserGroup == enUserGroup.BIM && Input.FCType == enFCType.WithoutFC)
            {
                GetResultMatrix_Row("GLOB_cosPhi", "", false);
            }
            GetResultMatrix_Row("GLOB_SpannBer", "", false);   // BUG 140766
            // Exactly one of the heat rejection rows is shown, chosen by the heat-loss option;
            // GetCapTabRange picks QH or QC the same way.
            if (Options.CalcWithHeatLoss)
            {
                GetResultMatrix_Row("GLOB_QH2", "", false);
            }
            else
            {
                GetResultMatrix_Row("GLOB_QC2", "", false);
            }
            GetResultMatrix_Row("GLOB_LZ", "", false);
            GetResultMatrix_Row("GLOB_LZN", "", false);
            // Economizer mode shows the split mass flows here and the economizer detail rows
            // further down in place of the single mass-flow row.
            if (Input.OpMode == enOpMode.HSCS_ECO)
            {
                GetResultMatrix_Row("GLOB_MassN", "", false);
                GetResultMatrix_Row("GLOB_MassH", "", false);
            }
            if (Input.FCType != enFCType.WithoutFC)
            {
                GetResultMatrix_Row("FLH_LAufnMin", "", false);
                GetResultMatrix_Row("FLH_LAufnMax", "", false);
            }
            if (Input.Series == enSeries.ESC_ORBITFIT)
            {
                GetResultMatrix_Row("GLOB_Betr", "", false);
            }

            if (Input.OpMode == enOpMode.HSCS_ECO)
            {
                GetResultMatrix_Row("HSOS_TLsc", "", false);
                GetResultMatrix_Row("HSOS_ECOMass", "", false);
                GetResultMatrix_Row("HSOS_SubcLeist", "", false);
                GetResultMatrix_Row("HSOS_ECOTemp", "", false);
                GetResultMatrix_Row("HSOS_MDrk", "", false);
            }
            else
            {
                GetResultMatrix_Row("GLOB_Mass", "", false);
            }
            GetResultMatrix_Row("GLOB_HGTemp", "", false);

            GetResultMatrix_Logo();

            GetResultMatrix_Ovw();
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so FIExternal is excluded only for Boreal, ES and ELH,
        /// while None is always allowed apart from the final check. Any type is hidden in PAR mode.
        /// For example FIExternal with ORBIT and PAR off is visible, and None with PAR on is not.
        /// </summary>
        public override bool IsPowerControlTypeVisible(enPowCtrlType pctype)
        {
            return (pctype == enPowCtrlType.None || pctype == enPowCtrlType.FIExternal
                    && Input.Series != enSeries.ESC_ORBITBoreal
                    && Input.Series != enSeries.ESC_ESSerie
                    && Input.Series != enSeries.ESC_ELH)
                    && Input.ModePAR == false;
        }

        /// <summary>
        /// Offers cooling only; when nothing matches the current choice, the selection falls back
        /// to that entry and the auto-change warning is set.
        /// </summary>
        public override GetMethodListResult GetMethodList()
        {
            GetMethodListResult res = new GetMethodListResult();
            int index = -1;
            int defaultIndex = -1;
            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            // The fill helper advances index, so after this call it refers to the cooling entry.
            GetMethodList_Fill(res, enMethod.cooling, ref index);

            defaultIndex = index;

            if (res.NewItemIndex < 0)
            {
                res.NewItemIndex = defaultIndex;
                res.WarningAutoChange = true;
            }

            return res;
        }

        /// <summary>
        /// Lists the refrigerants for ESC. The older ones, R22, R407A, R407F, R407C and R404A, are
        /// offered only when neither PAR nor EER mode is on. The default is R134a, because
        /// defaultIndex is captured right after it.
        /// </summary>
        public override GetRefrigerantsListResult GetRefrigerantsList(bool reset = false)
        {
            GetRefrigerantsListResult res = new GetRefrigerantsListResult();
            int index = -1;
            int defaultIndex = -1;
            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            if (Input.ModePAR == false && Input.ModeEER == false)
            {
                GetRefrigerantsList_Fill(res, enRef.R22, ref index);
                GetRefrigerantsList_Fill(res, enRef.R407A, ref index);
                GetRefrigerantsList_Fill(res, enRef.R407F, ref index);
                GetRefrigerantsList_Fill(res, enRef.R407C, ref index);
            }
            GetRefrigerantsList_Fill(res, enRef.R452A, ref index);
            GetRefrigerantsList_Fill(res, enRef.R134a, ref index);
            defaultIndex = index;
            GetRefrigerantsList_Fill(res, enRef.R513A, ref index);
            GetRefrigerantsList_Fill(res, enRef.R448A, ref index);
            GetRefrigerantsList_Fill(res, enRef.R449A, ref index);

            if (Input.ModePAR == false && Input.ModeEER == false)
            {
                GetRefrigerantsList_Fill(res, enRef.R404A, ref index); // bitzersc-400
            }

            // With reset, or when the current refrigerant is not in the list, the selection moves
            // to R134a and the warning is flagged.
            if (reset || res.NewItemIndex < 0)
            {
                res.NewItemIndex = defaultIndex;
                res.WarningAutoChange = true;
            }

            return res;
        }
        /// <summary>
        /// Series entries depend on the refrigerant, and the last assignment to defaultIndex wins.
        /// For example R448A gives ORBIT, ORBITPlus (default), ORBITFIT and Boreal; R134a gives the
        /// same four with ORBIT as default; R404A outside PAR and EER gives ELH and ES with ES as
        /// default; R452A gives only ORBITPRO.
        /// </summary>
        public override GetSeriesListResult GetSeriesList()
        {
            GetSeriesListResult res = new GetSeriesListResult();
            int index = -1;
            int defaultIndex = -1; 
            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            if (Input.Refrigerant == enRef.R22 || Input.Refrigerant == enRef.R407C || Input.Refrigerant == enRef.R404A)
            {
                if (Input.ModeEER == false && Input.ModePAR == false)
                    GetSeriesList_Fill(res, enSeries.ESC_ELH, ref index);
            }
            if (Input.Refrigerant == enRef.R22 || Input.Refrigerant == enRef.R407A || Input.Refrigerant == enRef.R407F || Input.Refrigerant == enRef.R407C || Input.Refrigerant == enRef.R404A)
            {
                if (Input.ModeEER == false && Input.ModePAR == false)
                {
                    GetSeriesList_Fill(res, enSeries.ESC_ESSerie, ref index);
                    // ES is made the default for these refrigerants even though ELH may come first
                    // in the list.
                    defaultIndex = index;       // Serie ES is prefered:  BUG MP10192 + MP10857
                }
            }
            if (Input.Refrigerant == enRef.R134a || Input.Refrigerant == enRef.R513A || Input.Refrigerant == enRef.R448A || Input.Refrigerant == enRef.R449A)
            {
                GetSeriesList_Fill(res, enSeries.ESC_ORBIT, ref index);
                defaultIndex = index;
                GetSeriesList_Fill(res, enSeries.ESC_ORBITPlus, ref index);
                // ORBIT stays the default for R134a; the other ORBIT refrigerants move the default
                // to ORBITPlus.
                if (Input.Refrigerant != enRef.R134a)
                {
                    defaultIndex = index;
                }
                GetSeriesList_Fill(res, enSeries.ESC_ORBITFIT, ref index);
            }
            if (Input.Refrigerant == enRef.R452A)
            {
                GetSeriesList_Fill(res, enSeries.ESC_ORBITPRO, ref index);
                defaultIndex = index;       
            }
            if (Input.Refrigerant == enRef.R134a || Input.Refrigerant == enRef.R448A)
            {
                GetSeriesList_Fill(res, enSeries.ESC_ORBITBoreal, ref index);       
            }
            // If no series could be added at all, defaultIndex remains -1 and is still copied into
            // NewItemIndex.
            if (res.NewItemIndex < 0)
            {
                res.NewItemIndex = defaultIndex;
                res.WarningAutoChange = true;
            }
            return res;
        }

        /// <summary>
        /// Single is always offered and is the default; Tandem is added only for R22, R407A, R407F,
        /// R407C and R404A.
        /// </summary>
        public override GetComprKindListResult GetComprKindList()
        {
            GetComprKindListResult res = new GetComprKindListResult();
            int index = -1;
            int defaultIndex = -1;
            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            GetComprKindList_Fill(res, enComprKind.Single, ref index);
            defaultIndex = index;
            if (Input.Refrigerant == enRef.R22 || Input.Refrigerant == enRef.R407A || Input.Refrigerant == enRef.R407F
                || Input.Refrigerant == enRef.R407C || Input.Refrigerant == enRef.R404A)
            {
                GetComprKindList_Fill(res, enComprKind.Tandem, ref index);
            }

            if (res.NewItemIndex < 0)
            {
                res.NewItemIndex = defaultIndex;
                res.WarningAutoChange = true;
            }
            return res;
        }

        /// <summary>
        /// Oil marking applies to ES outside the US country group and to ELH; the type argument is
        /// not consulted.
        /// </summary>
        protected override bool GetComprList_OilMarker(string type = "")
        {
            if (Input.Series == enSeries.ESC_ESSerie && Options.CountryGroup != enCountryGroup.US)
                return true;
            if (Input.Series == enSeries.ESC_ELH)
                return true;
            return false;
        }

        /// <summary>
        /// Builds the SQL that loads compressor types for the current module, refrigerant, series,
        /// kind and age filter, ordered by comprid. ORBITPRO adds no series clause, so it matches
        /// every series of the module and refrigerant. Tandem requires comprkind TANDEM, and any
        /// other kind requires comprkind to be null.
        /// </summary>
        protected override string GetComprList_Sql()
        {
            string editionnotedition = this.GetSql_EditionNotEdition();
            string series = "";
            switch (Input.Series)
            {
                case enSeries.ESC_ESSerie:
                    series = @" and series like 'ES' ";
                    break;
                case enSeries.ESC_ORBIT:
                    series = @" and series like 'ORBIT' ";
                    break;
                case enSeries.ESC_ORBITBoreal:
                    series = @" and series like 'ORBITBOR' ";
                    break;
                case enSeries.ESC_ELH:
                    series = @" and series like 'ELH' ";
                    break;
                case enSeries.ESC_ORBITFIT:
                    series = @" and series like 'ORBITFIT' ";
                    break;
                case enSeries.ESC_ORBITPlus:
                    series = @" and series like 'ORBITPlus' ";
                    break;
                case enSeries.ESC_ORBITPRO:
                    break;
            }
            string comprkind = "";
            if (Input.ComprKind == enComprKind.Tandem)
            {
                comprkind = " and comprkind like 'TANDEM' ";
            }
            else
            {
                comprkind = " and comprkind is null ";
            }
            string oldfilter;
            // With old types included, BIM sees everything while other groups still exclude the
            // E-ESD and E-ESH product groups; without old types only rows with a null old flag
            // remain.
            if (Input.InclOldTypes == true)
            {
                if (Options.UserGroup == enUserGroup.BIM)
                {
                    oldfilter = "";
                }
                else // E, OEM
                {
                    oldfilter = " and prodgrp not like 'E-ESD'  and prodgrp not like 'E-ESH' ";
                }
            }
            else
            {
                oldfilter = " and (old is null) ";
            }




            // The refrigerant column named by Ref must hold 'X' for a type to qualify, and only
            // rows marked software '1' are returned.
            return @" select * from product " +
        " where modul like '" + Input.ModulID.ToString() + @"'" +
        "  and " + Ref(Input.Refrigerant, false) + @" like 'X' " + series + comprkind + oldfilter +
        editionnotedition + @" and software like '1'  order by comprid ";
        }
        /// <summary>
        /// Marks six fixed type names as default compressors; any other name, including null or
        /// empty, gives false.
        /// </summary>
        protected override bool GetComprList_IsDefCompr(string type)
        {
            if (type == "ESH730" || type == "GSD80235VA" || type == "GSD80295VW"
                || type == "ESH77-60" || type == "GED60235VA" || type == "GSU60235VL")
                return true;
            return false;
        }

        /// <summary>
        /// Left without filtering because PAR restrictions are applied during preselection in
        /// GetCircleComprList2.
        /// </summary>
        protected override void GetCircleComprList_Filter(GetCircleComprListResult result, int circleno, int comprno, enSeries serie)
        {
            // PAR is in preselection
        }

        /// <summary>
        /// Only in PAR mode without preselected capacity does this narrow the list:
        /// WBCFG_ScrollComb is run for the circle and for comprno minus one, and its o_TScroll
        /// types are kept in that order when they also appear in comprListResult. In every other
        /// case, and on a non-zero error code, an empty result is returned.
        /// </summary>
        public override GetCircleComprListResult GetCircleComprList2(bool reset, int circleno, int comprno, enSeries serie, GetComprListResult comprListResult)
        {
            GetCircleComprListResult result = new GetCircleComprListResult();

            if (Input.ModePAR && Input.Flags_PreselCapa == false)
            {
                int errorcode = 0;
                var data = new WBCFG_ScrollComb(Input, this.Options, circleno, comprno - 1);

                try
                {
                    errorcode = data.Invoke();
                }
                catch (Exception)
                {
                    errorcode = -99001;
                }

                if (errorcode == 0)
                {
                    var filtered = new GetComprListResult();
                    foreach (var typ in data.Output.o_TScroll)
                    {
                        if (!string.IsNullOrEmpty(typ))
                        {
                            // Types from the combination output that are blank or absent from the
                            // given list are skipped silently.
                            var itm = comprListResult.Data.Find(d => d.type == typ);
                            if (itm != null)
                            {
                                filtered.Data.Add(itm);
                            }
                        }
                    }
                    result.SetAvailTypes(filtered.Data, 1, 1);
                }
            }
            return result;
        }       

        /// <summary>
        /// Maps database series codes to enum values; codes other than the four listed, such as
        /// those for ORBITFIT or ORBITPlus, give default(enSeries).
        /// </summary>
        protected override enSeries GetComprData_Series(string sr)
        {
            enSeries series = default(enSeries);
            switch (sr)
            {
                case "ES":
                    series = enSeries.ESC_ESSerie;
                    break;
                case "ORBIT":
                    series = enSeries.ESC_ORBIT;
                    break;
                case "ORBITBOR":
                    series = enSeries.ESC_ORBITBoreal;
                    break;
                case "ELH":
                    series = enSeries.ESC_ELH;
                    break;
            }
            return series;
        }

        /// <summary>
        /// Returns the value from ESC_TechData formatted with one decimal and " kW", for example
        /// 12.34 gives "12.3 kW"; any error or exception gives an empty string.
        /// </summary>
        protected override string GetTechData_PMAX(string compr)
        {
            int ret = 0;
            string txt = "";
            var technical = new ESC_TechData(Input, Options, compr);
            try
            {
                ret = technical.Invoke();
            }
            catch (Exception)
            {
                ret = -999853;
            }
            if (ret == 0)
            {
                txt += technical.Output.o_PC.ToString("0.0") + " kW";
            }
            return txt;
        }


        /// <summary>
        /// &amp;&amp; binds tighter than ||, so ORBIT always qualifies and Boreal only with
        /// refrigerants other than R448A; FIExternal power control excludes both.
        /// </summary>
        public override bool HasPowerFreqList_60HzUL()
        {
            return (Input.Series == enSeries.ESC_ORBIT || Input.Series == enSeries.ESC_ORBITBoreal && Input.Refrigerant != enRef.R448A)
                    && !(Input.PowerCtrlType == enPowCtrlType.FIExternal);
        }

        /// <summary>
        /// Offered for every series except BLUE, with the single exclusion of Boreal combined with
        /// R448A.
        /// </summary>
        public override bool HasPowerFreqList_60Hz()
        {
            return (Input.Series != enSeries.ESC_BLUE && (Input.Refrigerant != enRef.R448A || Input.Series != enSeries.ESC_ORBITBoreal ));
        }

        /// <summary>
        /// additional method due to differing default capacities, CalculationCS uses a seperate capacity
        /// </summary>
        /// <returns></returns>
        public override double GetCapacityEdit_CapaSI()
        {
            if (Input.ModeEER == false)
            {
                return 60.0;
            }
            else
            {
                return 200.0;
            }
        }

        /// <summary>
        /// additional method due to differing default capacities, CalculationCS uses a seperate capacity
        /// </summary>
        /// <returns></returns>
        public override double GetCapacityEdit_CapaIP()
        {
            if (Input.ModeEER == false)
            {
                return 200.0;
            }
            else
            {
                return 1000.0;
            }
        }

        // BUG 160046 
        public override EditResult GetTemp0Edit(bool reset = true)
        {
            EditResult res = new EditResult();
            res.Min = -200;
            res.Max = 200;

            GetEdit_CheckMinMax(res, ref reset, Input.Temp0);

            if (reset)
            {
                GetEdit_Fill(res, 0, 45);
            }
            else
            {
                res.Value = Input.Temp0;
            }

            res.Text = Dbl2Str(res.Value);
            res.Unit = Units(enUnits.T);

            // write back
            Input.Temp0 = res.Value;

            return res;
        }

        // Economize Compressor //tordalio-sscp - 724
        public override CheckResult GetEconomizerCheck(bool reset = true) // BUG 170590
        {
            return new CheckResult()
            {
                Visible = Input.Series == enSeries.ESC_ORBITFIT && !Input.ModePAR && !Input.ModeEER,
                Enabled = true, // tordalio-sscp-747
                Value = Input.OpMode == enOpMode.HSCS_ECO
            };
        }

        /// <summary>
        /// Same pattern as GetTemp0Edit with defaults 50 and 115; the resulting value is written
        /// back to Input.TempCond.
        /// </summary>
        public override EditResult GetTempCondEdit(bool reset = true)
        {
            EditResult res = new EditResult();
            res.Min = -200;
            res.Max = 200;

            GetEdit_CheckMinMax(res, ref reset, Input.TempCond);

            if (reset)
            {
                GetEdit_Fill(res, 50, 115);
            }
            else
            {
                res.Value = Input.TempCond;
            }
            res.Text = Dbl2Str(res.Value);
            res.Unit = Units(enUnits.T);

            // write back
            Input.TempCond = res.Value;

            return res;
        }

        /// <summary>
        /// Relative liquid temperature default in SI: 2 in EER mode, otherwise 0.
        /// </summary>
        public override double GetTempLiquidEdit_relSI()
        {
            if (Input.ModeEER == true) // BUG 41497
            {
                return 2.0;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Relative liquid temperature default in IP: 5 in EER mode, otherwise 15.
        /// </summary>
        public override double GetTempLiquidEdit_relIP()
        {
            if (Input.ModeEER == true) // BUG 41497
            {
                return 5.0;
            }
            else
            {
                return 15;
            }
        }

        /// <summary>
        /// The default moves to suction temperature, the second entry, unless the refrigerant is
        /// R410A, in which case superheat stays the default.
        /// </summary>
        public override GetSucTempModeListResult GetSucTempModeList(bool reset = true)
        {
            GetSucTempModeListResult res = new GetSucTempModeListResult();
            int index = -1;
            int defaultIndex = -1;
            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            GetSucTempModeList_Fill(res, enSucTempMode.SuctionSuperheat, ref index);
            defaultIndex = index;
            GetSucTempModeList_Fill(res, enSucTempMode.SuctionTemp, ref index);
            if (Input.Refrigerant != enRef.R410A)
            {
                defaultIndex = index;
            }

            if (res.NewItemIndex < 0)
            {
                res.NewItemIndex = defaultIndex;
                res.WarningAutoChange = true;
            }

            return res;
        }

        /// <summary>
        /// Standard is always listed and is the default; ECO is added only for ORBITFIT, matching
        /// the handlers that pair ECO with HSCS_ECO.
        /// </summary>
        public override GetSubcMethodListResult GetSubcMethodList(bool reset = true)
        {
            GetSubcMethodListResult res = new GetSubcMethodListResult();
            int index = -1;
            int defaultIndex = -1;
            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            GetSubcMethodList_Fill(res, enSubcMethod.Standard, ref index);
            defaultIndex = index;
            if (Input.Series == enSeries.ESC_ORBITFIT)
            {
                GetSubcMethodList_Fill(res, enSubcMethod.ECO, ref index);
            }

            if (res.NewItemIndex < 0)
            {
                res.NewItemIndex = defaultIndex;
                res.WarningAutoChange = true;
            }

            return res;
        }

        /// <summary>
        /// Boreal defaults to water-cooled chillers and every other series to air-cooled ones. With
        /// reset true, which is the default argument, the selection is always replaced by that
        /// default.
        /// </summary>
        public override GetUsageTypeListResult GetUsageTypeList(bool reset = true)
        {
            GetUsageTypeListResult res = new GetUsageTypeListResult();
            int index = -1;
            int defaultIndex = -1;
            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            GetUsageTypeList_Fill(res, enUsageType.ChillerWC, ref index);
            if (Input.Series == enSeries.ESC_ORBITBoreal)
            {
                defaultIndex = index;
            }

            GetUsageTypeList_Fill(res, enUsageType.ChillerAC, ref index);
            if (Input.Series != enSeries.ESC_ORBITBoreal)
            {
                defaultIndex = index;
            }


            if (res.NewItemIndex < 0 || reset)
            {
                res.NewItemIndex = defaultIndex;
                res.WarningAutoChange = true;
            }
            // Writes the chosen usage type back to Input; this indexes res.Data with NewItemIndex,
            // so it depends on the fill helpers having added at least the default entry.
            Input.UsageType = res.Data[res.NewItemIndex].type;
            return res;
        }

        /// <summary>
        /// Maps the numeric mode returned by the calculation library: 1 is standard, both 2 and 3
        /// are economizer, 4 is frequency converter, and any other value is undefined; type is not
        /// used.
        /// </summary>
        public override enOpMode OpModeFromDLL(int i, string type) // 130665
        {
            enOpMode op = enOpMode.undefined;
            switch (i)
            {
                case 1:
                    op = enOpMode.HSCS_Standard;
                    break;
                case 2:
                    op = enOpMode.HSCS_ECO;
                    break;
                case 3:
                    op = enOpMode.HSCS_ECO;
                    break;
                case 4:
                    op = enOpMode.HSCS_FU;
                    break;
                default:
                    op = enOpMode.undefined;
                    break;
            }
            return op;
        }

        public override GetDocResult GetDoc(string typ) // DOC.DOC
        {
            return base.GetDoc(typ);
        }

        /// <summary>
        /// A compressor-specific limit class is used when one is found; with no compressor name the
        /// class follows the series. ES, ORBIT, ORBITPlus, ORBITFIT and Boreal have one, while ELH
        /// and ORBITPRO get an empty string. A compressor whose lookup yields nothing also returns
        /// empty.
        /// </summary>
        public override string GetLimitsDrawingData_Limitclass(string compr)
        {
            string limitclass = "";
            if (!string.IsNullOrEmpty(compr))
            {
                string lc = GetLimitClassForCompressor(compr); 
                if (!string.IsNullOrEmpty(lc))
                {
                    limitclass = lc;
                }
            }
            else
            {
                switch (Input.Series)
                {
                    case enSeries.ESC_ESSerie:
                        limitclass = "ESH";
                        break;
                    case enSeries.ESC_ORBIT:
                        limitclass = "ORBIT_GSD";
                        break;
                    case enSeries.ESC_ORBITPlus:
                        limitclass = "ORBIT_GSU";
                        break;
                    case enSeries.ESC_ORBITFIT:
                        limitclass = "ORBIT_GED";
                        break;
                    case enSeries.ESC_ORBITBoreal:
                        limitclass = "BOREAL_GSD8";
                        break;
                }
            }
            return limitclass;
        }

        /// <summary>
        /// Builds the mode key from two parts, for example "STD", "ECO", "STDFU" or "ECOFU" when
        /// FIExternal power control is set.
        /// </summary>
        public override string GetLimitsDrawingData_Opmode(string compr)
        {
            string opmode = "STD";
            if (Input.OpMode == enOpMode.HSCS_ECO)
                opmode = "ECO";
            if (Input.PowerCtrlType == enPowCtrlType.FIExternal)
                opmode += "FU";
            return opmode;
        }

        /// <summary>
        /// Chooses the standard or economizer schema image and places the temperature labels at
        /// fixed pixel coordinates. In economizer mode t8 and t21 are added, and t7 only for ESEER
        /// with ORBITFIT; in standard mode t7 is added for every series except ORBITFIT.
        /// </summary>
        public override SchemaDrawingDataResult GetSchemaDrawing_Points()
        {
            SchemaDrawingDataResult sdd = new SchemaDrawingDataResult();
            sdd.FileName = "schema_es_stnd";

            sdd.AddPoint(enSchemaPoint.note, "", 2, 216);// also C1 
            sdd.AddPoint(enSchemaPoint.t1, "", 352, 144);
            sdd.AddPoint(enSchemaPoint.t3, "", 352, 80);
            sdd.AddPoint(enSchemaPoint.t5, "", 115, 64);
            sdd.AddPoint(enSchemaPoint.t9, "", 250, 216); // also C3
            sdd.AddPoint(enSchemaPoint.t10, "", 352, 197);
            if (Input.OpMode == enOpMode.HSCS_ECO)
            {
                sdd.FileName = "schema_es_eco";

                sdd.AddPoint(enSchemaPoint.t8, "", 135, 205);
                sdd.AddPoint(enSchemaPoint.t21, "", 190, 110);
                if (Input.CalcMethod == enCalcMethod.ESEER && Input.Series == enSeries.ESC_ORBITFIT)
                {
                    sdd.AddPoint(enSchemaPoint.t7, "", 2, 128);
                }
            }
            else  
            {
                if(Input.Series != enSeries.ESC_ORBITFIT)
                sdd.AddPoint(enSchemaPoint.t7, "", 2, 128);
            }

            return sdd;
        }

        public override string GetSchemaDrawing_T7()
        {
            // for temperature difference calculation, special where the temperature difference is graded from the delta between liquid temperature (from lists"tabelle1h.dat") 
            // and the ECO temperature, which is calculated by BBL.VELVORA referring to the selected temperature difference
            string schema7 = "";

            // For ESEER with ORBITFIT, T7 shows a difference: condensing temperature of the first
            // result minus Input.TempLiquid, for example 45 - 5 = 40. With no results it stays
            // empty.
            if (Input.CalcMethod == enCalcMethod.ESEER && Input.Series == enSeries.ESC_ORBITFIT)
            {
                if (this.Output != null && this.Output.CalcResList != null && this.Output.CalcResList.Count > 0)
                {
                    schema7 = this.GetSchemaDrawing_Temp(0, (this.Output.CalcResList[0].TempCond - Input.TempLiquid), enUnits.T);
                }
            }
            else
            {
                schema7 = base.GetSchemaDrawing_T7();
            }
            return schema7;
        }
        
        /// <summary>
        /// Shows the economizer temperature for ORBITFIT only; other series receive the base T7
        /// value instead.
        /// </summary>
        public override string GetSchemaDrawing_T21()
        {
            string schema21 = "";
            if (Input.Series == enSeries.ESC_ORBITFIT) // BUG 160574 T21 visible with ORBITFIT only 
            {
                if (this.Output != null && this.Output.CalcResList != null && this.Output.CalcResList.Count > 0)
                {
                    foreach (OpPointResult opr in Output.CalcResList)
                    {
                        // For ESEER the loop takes the first row whose step, circle and compressor
                        // numbers are all zero; otherwise it stops at the first row. In both cases
                        // a TempECO at or below -273 leaves the label empty.
                        if (Input.CalcMethod == enCalcMethod.ESEER)
                        {
                            if (opr.CapStepNo == 0 && opr.CircleNo == 0 && opr.ComprNo == 0)
                            {
                                if (opr.TempECO > (-273))
                                {
                                    double temp = opr.TempECO;
                                    schema21 = this.GetSchemaDrawing_Temp(0, temp, enUnits.T);
                                }
                                break;
                            }
                        }
                        else
                        {
                            if (opr.TempECO > (-273))
                            {
                                double temp = opr.TempECO;
                                schema21 = this.GetSchemaDrawing_Temp(0, temp, enUnits.T);
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                schema21 = base.GetSchemaDrawing_T7();
            }
            return schema21;
        }

        public override UILogicBase GetUILogic()
        {
            // A new UI logic object is created on each call and bound to this calculation.
            return new UILogicESC(this);
        }
        /// <summary>
        /// Rebuilds the capacity-table defaults only when the stored unit system differs from the
        /// current one or a condensing list is missing or empty; otherwise the user's range and
        /// result columns are kept.
        /// </summary>
        public override void GetCapTabRange()
        {
            if (this.Input.CapTab_UnitSystem == "" || this.Input.CapTab_UnitSystem != Options.UnitSystem.ToString()
                || this.Input.CapTab_TempCond == null || this.Input.CapTab_TempCond.Count == 0
                || this.Input.CapTab_TempCond_List == null || this.Input.CapTab_TempCond_List.Count == 0
                )
            {
                GetCapTabRange_Default();

                // The result columns are replaced, never merged, and QH or QC is chosen by the
                // heat-loss option as in GetResultMatrix.
                Input.CapTab_Results.Clear();
                Input.CapTab_Results.Add("Q");
                Input.CapTab_Results.Add("QN");
                Input.CapTab_Results.Add("P");
                Input.CapTab_Results.Add("I");
                if (Options.CalcWithHeatLoss)
                {
                    Input.CapTab_Results.Add("QH");
                }
                else
                {
                    Input.CapTab_Results.Add("QC");
                }
                Input.CapTab_Results.Add("COP");
                Input.CapTab_Results.Add("COPN");
                Input.CapTab_Results.Add("M");
            }
        }


        protected override string GetPdfFilenameTemplate()
        {
            // Delegates to the static overload so that callers without an instance get the same
            // name.
            return GetPdfFilenameTemplate(this.Input);
        }

        /// <summary>
        /// Picks the report file-name template by mode: with ModePAR or ModeEER set the name
        /// follows CalculationCS, otherwise CalculationVELVORA; this class builds no name of its own.
        /// </summary>
        public static string GetPdfFilenameTemplate(CalculationInput input)
        {
            // The template starts empty and is always replaced by one of the two branches.
            string template = "";
            if (input.ModePAR == true || input.ModeEER == true)
                template = CalculationCS.GetPdfFilenameTemplate(input);
            else
                template = CalculationVELVORA.GetPdfFilenameTemplate(input);
            return template;
        }
    }
}
