/*
 * Runs one module's compressor selection and prepares everything the UI shows for it. Input-change
 * handlers keep dependent inputs consistent: the subcooling method drives OpMode and the subcooler
 * flag, and the compressor type drives the coupling protection class. CalculateSingle builds a
 * fresh OS_Design from Input and Options and copies its one or two result sets into OpPointResult
 * entries. It then rebuilds the preset list and result matrix from those entries. The refchanged
 * field is shared by the refrigerant and suction-mode handlers and GetTempSuctionEdit_Reset. The
 * schema drawing methods read Output.CalcResList, so they reflect the last CalculateSingle run.
 */
using System;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;

namespace Tordalio
{
    /// <summary>
    /// Fills the base calculation's hooks for this module: default inputs, event handlers, list and
    /// edit providers, SQL for the compressor list, schema drawing data and the translation of
    /// results from OS_Design.
    /// </summary>
    public class CalculationOS : CalculationBase
    {
        /// <summary>
        /// Set to true by a refrigerant change and to false by a suction-mode change. While false,
        /// GetTempSuctionEdit_Reset resets the suction edit whenever a reset is requested, even if
        /// the refrigerant family did not change.
        /// </summary>
        private bool refchanged;
        /// <summary>
        /// Optional; when null, every telemetry call in CalculateSingle is skipped by the
        /// null-conditional operator.
        /// </summary>
        private readonly TelemetryClient telemetryClient;
        /// <summary>
        /// Applies this module's defaults on top of the base defaults: R717 on a dew-point basis, a
        /// preselected capacity of 28, evaporation at -10, condensing at 30, zero liquid
        /// subcooling, suction superheat 1, motor 100, no frequency converter and the standard
        /// operating mode.
        /// </summary>
        protected override void InitInputData()
        {
            base.InitInputData();
            Input.ModulID = enModulID.OS;
            Input.Refrigerant = enRef.R717;
            Input.BaseTemp = enBaseTemp.DewPoint;
            Input.Flags_PreselCapa = true;
            Input.Capacity = 28f;
            Input.Temp0 = -10f;
            Input.TempCond = 30f;
            Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
            Input.TempLiquid = 0;
            Input.SucTempMode = enSucTempMode.SuctionSuperheat;
            Input.TempSuction = 1;
            Input.TempUsefSuperh = 1f;
            Input.MotorID = 100;
            Input.FCType = enFCType.WithoutFC;
            Input.OpMode = enOpMode.HSCS_Standard;
        }

        /// <summary>
        /// Only detaches the input handlers, so later Input events no longer call into this
        /// instance.
        /// </summary>
        public override void Dispose()
        {
            UnregisterInputEvents();
        }
        #region Input events

        /// <summary>
        /// Must remove exactly the handlers that RegisterInputEvents adds. Input_TempChanged is
        /// detached from both Temp0Changed and TempCondChanged because it was attached to both.
        /// </summary>
        protected override void UnregisterInputEvents()
        {
            base.UnregisterInputEvents();
            Input.Flags_PreselCapaChanged -= Input_Flags_PreselCapaChanged;
            Input.RefrigerantChanged -= Input_RefrigerantChanged;
            Input.Flags_UsefulSuperheatChanged -= Input_Flags_UsefulSuperheatChanged;
            Input.LiqTempModeChanged -= input_LiqTempModeChanged;
            Input.OpModeChanged -= Input_OpModeChanged;
            Input.Temp0Changed -= Input_TempChanged;
            Input.TempCondChanged -= Input_TempChanged;
            Input.SucTempModeChanged -= Input_SucTempModeChanged;
            Input.CapRegChanged -= Input_CapRegChanged;
            Input.ModePARChanged -= Input_ModePARChanged;
            Input.CalcMethodChanged -= Input_CalcMethodChanged;
            Input.Flags_IPUnitsChanged -= Input_Flags_IPUnitsChanged;
            Input.SubcMethodChanged -= Input_SubcMethodChanged;
            Input.ModeACCChanged -= Input_ModeACCChanged;
            Input.ComprTypeChanged -= Input_ComprTypeChanged;
        }
        /// <summary>
        /// Attaches after the base handlers. Any handler added here needs a matching removal in
        /// UnregisterInputEvents, or Input keeps calling into a disposed calculation.
        /// </summary>
        protected override void RegisterInputEvents()
        {
            base.RegisterInputEvents();
            Input.Flags_PreselCapaChanged += Input_Flags_PreselCapaChanged;
            Input.RefrigerantChanged += Input_RefrigerantChanged;
            Input.Flags_UsefulSuperheatChanged += Input_Flags_UsefulSuperheatChanged;
            Input.LiqTempModeChanged += input_LiqTempModeChanged;
            Input.OpModeChanged += Input_OpModeChanged;
            Input.Temp0Changed += Input_TempChanged;
            Input.TempCondChanged += Input_TempChanged;
            Input.SucTempModeChanged += Input_SucTempModeChanged;
            Input.CapRegChanged += Input_CapRegChanged;
            Input.ModePARChanged += Input_ModePARChanged;
            Input.CalcMethodChanged += Input_CalcMethodChanged;
            Input.Flags_IPUnitsChanged += Input_Flags_IPUnitsChanged;
            Input.SubcMethodChanged += Input_SubcMethodChanged;
            Input.ModeACCChanged += Input_ModeACCChanged;
            Input.ComprTypeChanged += Input_ComprTypeChanged;
        }

        /// <summary>
        /// Chooses the coupling protection class from the type text: "OSKA95103" contains "95" and
        /// gets IP23, while "OSK5341" gets IP55.
        /// </summary>
        private void Input_ComprTypeChanged(object sender, EventArgs e)
        {
            if (Input.ComprType.Contains("95"))
            {
                Input.MotorCouplingProtectionClass = enAccIP.IP23;
            }
            else
            {
                Input.MotorCouplingProtectionClass = enAccIP.IP55;
            }
        }

        /// <summary>
        /// Attached to both temperature change events but has an empty body.
        /// </summary>
        private void Input_TempChanged(object sender, EventArgs e)
        {
        }

        private void Input_ModeACCChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Derives two inputs from the subcooling method. ECO gives HSCS_ECO and no subcooler.
        /// externalSC or innerHtEx gives HSCS_Standard with Flags_Subcooler true. Standard gives
        /// HSCS_Standard and no subcooler.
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
            if (Input.SubcMethod == enSubcMethod.externalSC || Input.SubcMethod == enSubcMethod.innerHtEx)
            {
                Input.Flags_Subcooler = true;
            }
            else
            {
                Input.Flags_Subcooler = false;
            }
        }

        /// <summary>
        /// Treats an IP/SI switch the same as a calculation-method change.
        /// </summary>
        private void Input_Flags_IPUnitsChanged(object sender, EventArgs e)
        {
            Input_CalcMethodChanged(sender, e);
        }

        private void Input_CalcMethodChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Switching the PAR mode resets the operating mode, subcooling method and useful-superheat
        /// flag. It also resizes the compressor setup: circle 1 gets 3 compressors in PAR mode and
        /// 1 otherwise, and circle 2 gets none. The dependent lists and edits are then rebuilt in
        /// order, ending with the operating-points matrix.
        /// </summary>
        private void Input_ModePARChanged(object sender, EventArgs e)
        {
            Input.OpMode = enOpMode.HSCS_Standard;
            Input.SubcMethod = enSubcMethod.Standard;
            Input.Flags_UsefulSuperheat = false;
            if (Input.ModePAR)
            {
                Input.SetNumbOfCompr(1, 3);
            }
            else
            {
                Input.SetNumbOfCompr(1, 1);
            }
            Input.SetNumbOfCompr(2, 0);
            // The series, capacity, subcooling, liquid and suction lists are refreshed after the
            // compressor counts change, so they see the new setup.
            GetSeriesList();
            GetCapacityEdit(true);
            // In PAR mode, the series of the first selected compressor (circle 0, compressor 0) is
            // passed together with the full compressor list to rebuild that circle's compressor
            // choices.
            if (Input.ModePAR)
            {
                var selper = Input.GetSelPerCompr(0, 0);
                var ser = GetComprData(selper.Ctype).Series;
                var r = GetComprList();
                GetCircleComprList(true, 0, 0, ser, r);
            }
            GetSubcMethodList();
            GetLiqTempModeList(true);
            GetTempLiquidEdit(true);
            GetTempSuctionEdit(true);

            // PAR without EER forces the single-point calculation method before the
            // operating-points matrix is rebuilt from it.
            if (Input.ModePAR && !Input.ModeEER)
            {
                Input.CalcMethod = enCalcMethod.Points1;
            }
            GetOpPointsMatrix(true);
        }

        private void Input_CapRegChanged(object sender, EventArgs e)
        {
            // Keeps the limit trigger in step with every capacity regulation change.
            Input.LimitTrigger_CapReg = Input.CapReg;
        }

        /// <summary>
        /// Only ECO changes anything: it forces subcooler-based liquid subcooling. Other modes
        /// leave LiqTempSubcMode as it was.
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

        /// <summary>
        /// Flags the change for GetTempSuctionEdit_Reset, then refreshes the capacity edit, suction
        /// mode list and suction edit. The refresh order matters because GetSucTempModeList sets
        /// Input.SucTempMode before the suction edit reads it.
        /// </summary>
        private void Input_RefrigerantChanged(object sender, EventArgs e)
        {
            refchanged = true;
            GetCapacityEdit(true);
            GetSucTempModeList(true);
            GetTempSuctionEdit(true);

        }

        private void Input_Flags_PreselCapaChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// In subcooling mode the liquid value is a difference, so it restarts at 0. Other modes
        /// keep the current value.
        /// </summary>
        private void input_LiqTempModeChanged(object sender, EventArgs e)
        {
            if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
                Input.TempLiquid = 0d;
        }

        /// <summary>
        /// Clearing refchanged before the refresh makes GetTempSuctionEdit_Reset return true, so a
        /// mode switch always resets the suction value.
        /// </summary>
        private void Input_SucTempModeChanged(object sender, EventArgs e)
        {
            refchanged = false;
            GetTempSuctionEdit(true);
        }

        #endregion

        /// <summary>
        /// Adds the motor coupling, oil cooler and oil separator accessories after the base
        /// accessories, in that order.
        /// </summary>
        protected override void CreateAccessories()
        {
            base.CreateAccessories();
            CreateMotorCoupling();
            CreateOilCooler();
            CreateOilSeparator();
        }

        #region constructor

        /// <summary>
        /// Both arguments are optional. Without a telemetry client the calculation runs untracked.
        /// </summary>
        public CalculationOS(UserData user = null, TelemetryClient telemetryClient = null) : base(user)
        {
            Input.ModulID = enModulID.OS;
            this.telemetryClient = telemetryClient;
        }
        #endregion
        #region Property
        /// <summary>
        /// Identifies this calculation to the base class as the OS module.
        /// </summary>
        public override enModulID InheritedModule { get { return enModulID.OS; } }
        #endregion

        #region Calculation
        /// <summary>
        /// Runs a single selection. The sequence is: clear the output, copy user-group and
        /// subcooler options into Input flags, invoke OS_Design, and log history. On failure it
        /// reports a fatal error and returns. On success it maps up to two result sets into
        /// CalcResList and builds the presets and the result matrix.
        /// </summary>
        public override void CalculateSingle()
        {
            Output.Clear();
            Input.Flags_BIM = (Options.UserGroup == enUserGroup.BIM);
            Input.Flags_OEM = (Options.UserGroup == enUserGroup.OEM);
            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;
            // A new OS_Design is built on every call, so each run reads the current Input and
            // Options.
            OS_Design osdesign = new OS_Design(Input, Options);

            int retcode = 0;
            string reterror = "";

            try
            {
                telemetryClient?.TrackEvent("CalculationOS.CalculateSingle.osDesign_Invoke-Start");

                // The using disposes the operation holder, which ends the dependency timing. When
                // telemetryClient is null the expression is null and the using block just runs
                // Invoke.
                using (telemetryClient?.StartOperation<DependencyTelemetry>("CalculationOS.CalculateSingle.osDesign_Invoke"))
                {
                    retcode = osdesign.Invoke();
                }

                telemetryClient?.TrackEvent("CalculationOS.CalculateSingle.osDesign_Invoke-End");

                // A negative code is turned into text. For example, -12 becomes the localized
                // token "Err_12", then ": " and the design's ErrorText if it is not empty, and
                // finally " [12]".
                if (retcode < 0)
                {
                    reterror = DataBase.Token("Err_" + Math.Abs(retcode), Options.Lang);
                    if (osdesign.ErrorText != "") reterror += ": " + osdesign.ErrorText;
                    reterror += " [" + Math.Abs(retcode) + "]";
                }
            }
            catch (Exception ex)
            {
                // Any exception from building the telemetry or from Invoke becomes this fixed
                // fatal code, with the exception message in the text.
                retcode = -999960;
                reterror = "Internal Error [" + ex.Message + "]";
            }

            // The preset list and the user history are written for both failed and successful
            // runs, before the fatal check.
            GetPresetList();
            WriteUserHistory(enLoggingEvents.CALC_SINGLE);

            if (retcode < 0)
            {
                Output.FatalErrorNr = retcode;
                Output.FatalErrorTxt = reterror;

                // Without a preselected capacity, the matrix gets two navigation rows instead of
                // results. With ComprList [A, B, C] and current type B, the first row links to C
                // and the second to A. For type C, the first row is an empty cell and the second
                // links to B.
                if (!Input.Flags_PreselCapa)
                {
                    Output.ResMatrix.Mx.Clear();

                    var line = new System.Collections.Generic.List<ResultMatrixCell>();
                    var cell = new ResultMatrixCell();
                    cell.Text1 = "";
                    cell.Style = "";
                    int i;
                    if (Input.ComprList.Count > 0)
                    {
                        // If the current type is not in the list, FindIndex returns -1, so the
                        // first row links to ComprList[0] and the second row stays empty.
                        i = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
                        if (i < Input.ComprList.Count - 1)
                        {
                            cell = new ResultMatrixCell();
                            cell.Special = "TYPVORG_GR";
                            cell.Link = Input.ComprList[i + 1];
                        }
                    }
                    line.Add(cell);
                    Output.ResMatrix.Mx.Add(line);

                    line = new System.Collections.Generic.List<ResultMatrixCell>();
                    cell = new ResultMatrixCell();
                    cell.Text1 = "";
                    cell.Style = "";
                    if (Input.ComprList.Count > 0)
                    {
                        i = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
                        if (i > 0)
                        {
                            cell = new ResultMatrixCell();
                            cell.Special = "TYPVORG_KL";
                            cell.Link = Input.ComprList[i - 1];
                        }
                    }
                    line.Add(cell);
                    Output.ResMatrix.Mx.Add(line);
                }

                // Nothing from OS_Design is copied after a fatal error, so CalcResList stays empty
                // and GetResultMatrix is not run.
                return;
            }
            // The first result set (the "1" fields) is used only if its type text is non-blank
            // after trimming.
            if (osdesign.Output.o_T1.Trim() != "")
            {
                OpPointResult r = new OpPointResult();
                r.CRStep = Input.CapReg + "%";
                r.CRStepNo = 1;
                r.ComprType = osdesign.Output.o_T1.Trim();
                r.Capacity = osdesign.Output.o_Q1;
                r.CapacityEvap = osdesign.Output.o_QU1;
                r.CapacityStnd = osdesign.Output.o_QN1;
                r.CapacityCond = osdesign.Output.o_QC1;
                r.CapacityCondH = osdesign.Output.o_QH1;
                r.OpMode = OpModeFromDLL(osdesign.Output.o_OP1, r.ComprType);
                r.PowerConsum = osdesign.Output.o_P1;
                r.COP = osdesign.Output.o_E1;
                r.COPStnd = osdesign.Output.o_EN1;
                r.DisplaceVol = osdesign.Output.o_VG1;
                r.DrivingMotor = Math.Round(osdesign.Output.o_MT1, 2);
                r.TempHotGas = osdesign.Output.o_TH1;
                r.MassFlow = osdesign.Output.o_M1;
                r.MassFlowECO = osdesign.Output.o_ME1;
                // The low-pressure mass flow is the total minus the ECO flow; for example, 1.2
                // minus 0.3 gives 0.9.
                r.MassFlowLow = r.MassFlow - r.MassFlowECO;
                r.CapacitySubc = osdesign.Output.o_QS1;
                r.TempECO = osdesign.Output.o_TE1;
                r.PressECO = osdesign.Output.o_PE1;
                r.TempLiquid = osdesign.Output.o_TL1;
                r.TempHotGas = osdesign.Output.o_TH1;
                r.CapacityAddc = osdesign.Output.o_QA1;
                r.OilVolFlow = osdesign.Output.o_VOL1;
                r.OilCoolOutlTemp = osdesign.Output.o_TOL1;
                r.HGTempCooled = osdesign.Output.o_THC1;
                r.LiqInjectTemp = osdesign.Output.o_TJ1;
                r.LiqInjectPress = osdesign.Output.o_PJ1;

                r.ComprTypeMC = r.ComprType;
                // The DLL type name is mapped to the internal name for this module and
                // refrigerant. Only this first result writes it back to Input.ComprType, so later
                // lookups use the selected type.
                r.ComprTypeInt = Converter.InternalComprName(r.ComprType, enModulID.OS, Input.Refrigerant);
                Input.ComprType = r.ComprTypeInt;

                r.Hint1 = osdesign.Output.o_Hint1;
                r.Hint2 = osdesign.Output.o_Hint2;
                r.GetHintTxt(Options.Lang);
                r.NormTxt = GetNormen();
                // The certificate flag is a bit test on Hint1 against the HiHint2_AsercomCert
                // value.
                r.ShowAsercomCert = ((r.Hint1 & (int)enHints.HiHint2_AsercomCert) != 0);

                string r_DetPressCompr = r.ComprType;
                ComprDataResult r_CDat = new ComprDataResult();
                r_CDat = GetComprData(r_DetPressCompr);

                // Both result sets are numbered as operating point 1, circle 1, compressor 1 and
                // capacity step 1.
                r.OppointNo = 1;
                r.CircleNo = 1;
                r.ComprNo = 1;
                r.CapStepNo = 1;
                Output.CalcResList.Add(r);
            }
            // The second result set repeats the mapping from the "2" fields. It shares o_Hint1 and
            // o_Hint2 with the first set and does not change Input.ComprType.
            if (osdesign.Output.o_T2.Trim() != "")
            {
                OpPointResult r = new OpPointResult();
                r.CRStep = Input.CapReg + "%";
                r.CRStepNo = 1;
                r.ComprType = osdesign.Output.o_T2.Trim();
                r.Capacity = osdesign.Output.o_Q2;
                r.CapacityEvap = osdesign.Output.o_QU2;
                r.CapacityStnd = osdesign.Output.o_QN2;
                r.CapacityCond = osdesign.Output.o_QC2;
                r.CapacityCondH = osdesign.Output.o_QH2;
                r.OpMode = OpModeFromDLL(osdesign.Output.o_OP2, r.ComprType);
                r.PowerConsum = osdesign.Output.o_P2;
                r.COP = osdesign.Output.o_E2;
                r.COPStnd = osdesign.Output.o_EN2;
                r.DisplaceVol = osdesign.Output.o_VG2;
                r.DrivingMotor = Math.Round(osdesign.Output.o_MT2, 2);
                r.TempHotGas = osdesign.Output.o_TH2;
                r.MassFlow = osdesign.Output.o_M2;
                r.MassFlowECO = osdesign.Output.o_ME2;
                r.MassFlowLow = r.MassFlow - r.MassFlowECO;
                r.CapacitySubc = osdesign.Output.o_QS2;
                r.TempECO = osdesign.Output.o_TE2;
                r.PressECO = osdesign.Output.o_PE2;
                r.TempLiquid = osdesign.Output.o_TL2;
                r.TempHotGas = osdesign.Output.o_TH2;
                r.CapacityAddc = osdesign.Output.o_QA2;
                r.OilVolFlow = osdesign.Output.o_VOL2;
                r.OilCoolOutlTemp = osdesign.Output.o_TOL2;
                r.HGTempCooled = osdesign.Output.o_THC2;
                r.LiqInjectTemp = osdesign.Output.o_TJ2;
                r.LiqInjectPress = osdesign.Output.o_PJ2;

                r.ComprTypeMC = r.ComprType;
                r.ComprTypeInt = Converter.InternalComprName(r.ComprType, enModulID.OS, Input.Refrigerant);
                r.Hint1 = osdesign.Output.o_Hint1;
                r.Hint2 = osdesign.Output.o_Hint2;
                r.GetHintTxt(Options.Lang);
                r.NormTxt = GetNormen();
                r.ShowAsercomCert = ((r.Hint1 & (int)enHints.HiHint2_AsercomCert) != 0);

                string r_DetPressCompr = r.ComprType;
                ComprDataResult r_CDat = new ComprDataResult();
                r_CDat = GetComprData(r_DetPressCompr);

                r.OppointNo = 1;
                r.CircleNo = 1;
                r.ComprNo = 1;
                r.CapStepNo = 1;
                Output.CalcResList.Add(r);
            }

            // Rebuilt after the results, since Input.ComprType may now hold the internal name.
            GetPresetList();

            // A successful run clears any non-fatal error state before the matrix is rendered from
            // CalcResList.
            Output.NonFatalError = false;
            Output.NonFatalErrorTxt.Clear();
            GetResultMatrix();
        }
        /// <summary>
        /// Runs OS_Design for one capacity-table point without telemetry or history and without
        /// touching Output or Input.ComprType. Only the first result set is used. Failures go into
        /// ErrorNr: the DLL's negative code, a fixed code for an exception, or another fixed code
        /// when no type came back.
        /// </summary>
        public override OpPointResult CalculateCapTab_myres()
        {
            OpPointResult r = new OpPointResult();
            OS_Design osdesign = new OS_Design(Input, Options);
            int retcode;
            try
            {
                retcode = osdesign.Invoke();
            }
            catch (Exception)
            {
                retcode = -999959;
            }
            if (retcode < 0)
            {
                r.ErrorNr = retcode;
            }
            else
            if (osdesign.Output.o_T1.Trim() != "")
            {
                r.CRStep = Input.CapReg + "%";
                r.CRStepNo = 1;
                r.ComprType = osdesign.Output.o_T1.Trim();
                r.Capacity = osdesign.Output.o_Q1;
                r.CapacityEvap = osdesign.Output.o_QU1;
                r.CapacityStnd = osdesign.Output.o_QN1;
                r.CapacityCond = osdesign.Output.o_QC1;
                r.CapacityCondH = osdesign.Output.o_QH1;
                r.OpMode = OpModeFromDLL(osdesign.Output.o_OP1, r.ComprType);
                r.PowerConsum = osdesign.Output.o_P1;
                r.COP = osdesign.Output.o_E1;
                r.COPStnd = osdesign.Output.o_EN1;
                r.DisplaceVol = osdesign.Output.o_VG1;
                r.DrivingMotor = Math.Round(osdesign.Output.o_MT1, 2);
                r.TempHotGas = osdesign.Output.o_TH1;
                r.MassFlow = osdesign.Output.o_M1;
                r.MassFlowECO = osdesign.Output.o_ME1;
                r.MassFlowLow = r.MassFlow - r.MassFlowECO;
                r.CapacitySubc = osdesign.Output.o_QS1;
                r.TempECO = osdesign.Output.o_TE1;
                r.PressECO = osdesign.Output.o_PE1;
                r.TempLiquid = osdesign.Output.o_TL1;
                r.TempHotGas = osdesign.Output.o_TH1;
                r.CapacityAddc = osdesign.Output.o_QA1;
                r.OilVolFlow = osdesign.Output.o_VOL1;
                r.OilCoolOutlTemp = osdesign.Output.o_TOL1;
                r.HGTempCooled = osdesign.Output.o_THC1;
                r.LiqInjectTemp = osdesign.Output.o_TJ1;
                r.LiqInjectPress = osdesign.Output.o_PJ1;
            }
            else
            {
                r.ErrorNr = -999939;
            }
            return r;
        }
        #endregion
        #region Result

        /// <summary>
        /// Returns one localized standard token, or an empty list when a fatal error is set. IP
        /// units decide first, regardless of operating mode. In SI, ECO and standard modes pick
        /// different tokens, and R717 has its own token in each branch.
        /// </summary>
        public override System.Collections.Generic.List<string> GetNormen()
        {
            var nl = new System.Collections.Generic.List<string>();
            if (Output.FatalErrorNr == 0)
            {
                if (Options.UnitSystem == enUnitSystem.IP)
                {
                    if (Input.Refrigerant == enRef.R717)
                    {
                        nl.Add(DataBase.Token("FOHK_NormNH3US", Options.Lang));
                    }
                    else
                    {
                        nl.Add(DataBase.Token("FHS_NormUS", Options.Lang));
                    }
                }
                else
                    if (Input.OpMode == enOpMode.HSCS_ECO)
                {
                    if (Input.Refrigerant == enRef.R717)
                    {
                        nl.Add(DataBase.Token("OS_NormECONH3", Options.Lang));
                    }
                    else
                    {
                        nl.Add(DataBase.Token("HSOS_NormECO", Options.Lang));
                    }
                }
                else
                {
                    if (Input.Refrigerant == enRef.R717)
                    {
                        nl.Add(DataBase.Token("FOHK_NormNH3", Options.Lang));
                    }
                    else
                    {
                        nl.Add(DataBase.Token("FHS_NormSI", Options.Lang));
                    }
                }
            }
            return nl;
        }

        /// <summary>
        /// Builds the preset panel from scratch in display order. The evaporating and condensing
        /// entries are left out in table view, PAR and EER modes. The CR entry appears only for BIM
        /// users and the ACC entry only in ACC mode.
        /// </summary>
        public override void GetPresetList()
        {
            Output.PresetProperties = new System.Collections.Generic.List<PresetProperties>();
            GetPresetList_Fill("LEIST");
            GetPresetList_Fill("REF");
            GetPresetList_Fill("BEZTEMP");
            if ((Input.CurrTabView != enTabView.TAB) && !Input.ModePAR && !Input.ModeEER)
            {
                GetPresetList_Fill("TEMP0");
                GetPresetList_Fill("TEMPC");
            }
            GetPresetList_Fill("TEMPL");
            GetPresetList_Fill("TEMPS");
            GetPresetList_Fill("OPMODE");
            GetPresetList_Fill("SPEED");
            if (Options.UserGroup == enUserGroup.BIM) GetPresetList_Fill("CR");
            GetPresetList_Fill("TEMPN");
            GetPresetList_Fill("ADDCOOL");
            GetPresetList_Fill("CAPREG");
            if (Input.ModeACC)
            {
                GetPresetList_Fill("ACC");
            }
        }

        /// <summary>
        /// Rebuilds the result matrix row by row from CalcResList and the current inputs. The row
        /// set depends on the heat-loss option, PAR mode, whether the mode is standard, the cooling
        /// method, whether oil cooling occurred, the refrigerant and the country code. Logo and
        /// overview always come last.
        /// </summary>
        public override void GetResultMatrix()
        {
            Output.ResMatrix.Mx.Clear();
            GetResultMatrix_Head();
            GetResultMatrix_Row("GLOB_KLeis");
            GetResultMatrix_Row("GLOB_KLeisN");
            GetResultMatrix_Row("GLOB_VdpfL");
            GetResultMatrix_Row("FOHK_LAufn");
            if (Options.CalcWithHeatLoss)
            {
                GetResultMatrix_Row("GLOB_QH2");
            }
            else
            {
                GetResultMatrix_Row("GLOB_QC2");
            }
            if (Input.ModePAR)
            {
                GetResultMatrix_Row("PAR_outPct");
            }
            GetResultMatrix_Row("GLOB_LZ");
            GetResultMatrix_Row("GLOB_LZN");
            GetResultMatrix_Row("GLOB_MassN");
            GetResultMatrix_Row("GLOB_MassH");
            GetResultMatrix_Row("GLOB_Betr");
            if (Input.OpMode == enOpMode.HSCS_Standard)
                GetResultMatrix_Row("HSOS_TL");
            else
                GetResultMatrix_Row("HSOS_TLsc");
            // ECO mass flow, subcooler capacity, ECO temperature and ECO pressure rows appear for
            // any non-standard operating mode.
            if (Input.OpMode != enOpMode.HSCS_Standard)
            {
                GetResultMatrix_Row("HSOS_ECOMass");
                GetResultMatrix_Row("HSOS_SubcLeist");
                GetResultMatrix_Row("HSOS_ECOTemp");
                GetResultMatrix_Row("HSOS_MDrk");
            }
            GetResultMatrix_Row("HSOS_ZKVol");
            if (Input.CoolingMethod == enAdditionalCooling.DefaultCooling)
            {
                GetResultMatrix_Row("GLOB_CoolingMethod");
            }
            // Oil cooling rows are shown if any result, not just the first, has an additional
            // cooling capacity above zero.
            bool showOilCooling = false;
            foreach (var res in Output.CalcResList)
            {
                if (res.CapacityAddc > 0)
                {
                    showOilCooling = true;
                }
            }

            bool NH3 = (Input.Refrigerant == enRef.R717);

            if (showOilCooling)
            {
                // Without liquid injection, the temperature row depends on the refrigerant and an
                // oil volume row follows. With liquid injection, capacity, pressure and
                // temperature rows are shown instead.
                if (Input.CoolingMethod != enAdditionalCooling.LiquidInjection)
                {
                    if (!NH3)
                        GetResultMatrix_Row("HSOS_ZKTemp");
                    else
                        GetResultMatrix_Row("HSOS_OilVInTemp");
                    GetResultMatrix_Row("GLOB_OlkL");
                }
                else
                {
                    GetResultMatrix_Row("HSOS_ZKLeist");
                    GetResultMatrix_Row("HSOS_FEDruck");
                    GetResultMatrix_Row("HSOS_FETemp");
                }
            }
            // The motor row is left out only when the country code is exactly "US".
            if (Options.CountryCode != "US")
            {
                GetResultMatrix_Row("FOHK_Motor");
            }
            if (NH3)
            {
                GetResultMatrix_Row("GLOB_HGTempCooled");
            }
            GetResultMatrix_Row("GLOB_HGTemp");
            GetResultMatrix_Logo();
            GetResultMatrix_Ovw();
        }

        /// <summary>
        /// Offers Auto, OSK, OSN and OSHA. The fallback position is the encode number after the
        /// Auto entry, or the one after OSK if that is still negative. When no entry matched
        /// Input.Series, the fallback is chosen and WarningAutoChange is set.
        /// </summary>
        public override GetSeriesListResult GetSeriesList()
        {
            GetSeriesListResult r = new GetSeriesListResult();
            int encodenumber = -1;
            int fillpos = -1;
            r.ErrorCode = 0;
            r.ErrorText = "";
            r.WarningAutoChange = false;
            GetSeriesList_Fill(r, enSeries.Auto, ref encodenumber);
            fillpos = encodenumber;
            GetSeriesList_Fill(r, enSeries.OS_OSK, ref encodenumber);
            if (fillpos < 0) fillpos = encodenumber;
            GetSeriesList_Fill(r, enSeries.OS_OSN, ref encodenumber);
            GetSeriesList_Fill(r, enSeries.OS_OSHA, ref encodenumber);
            if (r.NewItemIndex < 0)
            {
                r.NewItemIndex = fillpos;
                r.WarningAutoChange = true;
            }
            return r;
        }
        /// <summary>
        /// The OSHA series offers only R717. OSN leaves out R134a and R449A. For example, OSN gives
        /// R404A, R22, R507A, R717, R32 and R290. R717 is the fallback, used when nothing matched
        /// and always when reset is true.
        /// </summary>
        public override GetRefrigerantsListResult GetRefrigerantsList(bool reset = false)
        {
            GetRefrigerantsListResult r = new GetRefrigerantsListResult();
            int encodenumber = -1;
            int fillpos = -1;
            r.ErrorCode = 0;
            r.ErrorText = "";
            r.WarningAutoChange = false;
            if (Input.Series != enSeries.OS_OSHA)
            {
                GetRefrigerantsList_Fill(r, enRef.R404A, ref encodenumber);
                if (Input.Series != enSeries.OS_OSN)
                {
                    GetRefrigerantsList_Fill(r, enRef.R134a, ref encodenumber);
                }
                GetRefrigerantsList_Fill(r, enRef.R22, ref encodenumber);
                GetRefrigerantsList_Fill(r, enRef.R507A, ref encodenumber);
                if (Input.Series != enSeries.OS_OSN)
                {
                    GetRefrigerantsList_Fill(r, enRef.R449A, ref encodenumber);
                }
            }
            GetRefrigerantsList_Fill(r, enRef.R717, ref encodenumber);
            fillpos = encodenumber;
            if (Input.Series != enSeries.OS_OSHA)
            {
                GetRefrigerantsList_Fill(r, enRef.R32, ref encodenumber);
                GetRefrigerantsList_Fill(r, enRef.R290, ref encodenumber);
            }
            if ((reset) || (r.NewItemIndex < 0))
            {
                r.NewItemIndex = fillpos;
                r.WarningAutoChange = true;
            }
            return r;
        }

        /// <summary>
        /// Empty or null types never match. With the Auto series only exact equality counts.
        /// Otherwise four characters after the three-letter prefix are compared, skipping a fourth
        /// "A" if present. So "OSKA9593" and "OSN9593" both reduce to "9593" and match. A type too
        /// short for Substring throws inside the try, and the method returns false.
        /// </summary>
        public override bool IsSameOrSimilarType(string type1, string type2)
        {
            bool r = false;
            if (!string.IsNullOrEmpty(type1) && !string.IsNullOrEmpty(type2))
            {
                if (Input.Series == enSeries.Auto)
                {
                    if (type1 == type2)
                    {
                        r = true;
                    }
                }
                else
                {
                    try
                    {
                        if (type1.Substring(3, 1) == "A")
                        {
                            type1 = type1.Substring(4, 4);
                        }
                        else
                        {
                            type1 = type1.Substring(3, 4);
                        }
                        if (type2.Substring(3, 1) == "A")
                        {
                            type2 = type2.Substring(4, 4);
                        }
                        else
                        {
                            type2 = type2.Substring(3, 4);
                        }
                        if (type1 == type2)
                        {
                            r = true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return r;
        }
        /// <summary>
        /// Tries an exact match first. If that fails, it swaps the OSK and OSN prefixes and
        /// searches again, so "OSKA5341" falls back to "OSNA5341". Returns -1 for an empty list, an
        /// empty type or no match.
        /// </summary>
        public override int FindSameOrSimilarType(System.Collections.Generic.List<GetComprListResult.comprdata> avtypes, string type)
        {
            int i = -1;
            if ((avtypes.Count > 0) && !string.IsNullOrEmpty(type))
            {
                i = avtypes.FindIndex(typ => typ.type == type);
                if (i < 0)
                {
                    if (type.Substring(0, 3) == "OSK")
                    {
                        type = type.Replace("OSK", "OSN");
                    }
                    else
                    {
                        type = type.Replace("OSN", "OSK");
                    }
                    i = avtypes.FindIndex(typ => typ.type == type);
                }
            }
            return i;
        }
        /// <summary>
        /// Returns the series letter "K" unless the conditions point to "N". In PAR or EER mode the
        /// first selected operating point supplies the temperatures. Because &amp;&amp; binds
        /// tighter than ||, each test reads as a low evaporating temperature OR (condensing in
        /// range AND a moderately low evaporating temperature). For example, R404A in SI with -15
        /// evaporating and 40 condensing gives "N", while -5 evaporating gives "K". Refrigerants
        /// not listed always give "K".
        /// </summary>
        protected override string GetComprList_AutoSeries()
        {
            string r = "K";
            double teva = Input.Temp0;
            double tcond = Input.TempCond;
            if (Input.ModePAR || Input.ModeEER)
            {
                teva = Input.SelPerOpPoints[0].Temp0;
                tcond = Input.SelPerOpPoints[0].TempCA;
            }
            if (Input.Refrigerant == enRef.R404A)
            {
                if (Options.UnitSystem == enUnitSystem.SI)
                {
                    if ((teva < -20 || tcond >= 30 && tcond <= 55 && teva < -10))
                        r = "N";
                }
                else
                {
                    if ((teva < 0 || tcond >= 90 && tcond <= 130 && teva < 15))
                        r = "N";
                }
            }
            if (Input.Refrigerant == enRef.R22 || Input.Refrigerant == enRef.R507A)
            {
                if (Options.UnitSystem == enUnitSystem.SI)
                {
                    if ((teva < -20 || tcond >= 25 && tcond <= 55 && teva < -15))
                        r = "N";
                }
                else
                {
                    if ((teva < -5 || tcond >= 75 && tcond <= 130 && teva < 5))
                        r = "N";
                }
            }
            if (Input.Refrigerant == enRef.R717)
            {
                if (Options.UnitSystem == enUnitSystem.SI)
                {
                    if ((teva < -20 || tcond >= 30 && tcond <= 50 && teva < -10))
                        r = "N";
                }
                else
                {
                    if ((teva < -5 || tcond >= 90 && tcond <= 122 && teva < 15))
                        r = "N";
                }
            }
            return r;
        }
        /// <summary>
        /// Builds the product query by string concatenation. The series pattern is "OS", then a
        /// letter (K, N or H for a fixed series, or the joker otherwise), then "A" for R717. OS_OSK
        /// with R717 gives 'OSKA'. Old types are excluded unless InclOldTypes is set. Rows must be
        /// flagged 'X' in the refrigerant's column, and the results are sorted by comprid.
        /// </summary>
        protected override string GetComprList_Sql()
        {
            string r_snot = GetSql_EditionNotEdition();
            string r_sser = "";
            string nh3 = Input.Refrigerant == enRef.R717 ? "A" : "";
            string j = SqlDataBase.Joker1;
            if (Input.Series == enSeries.OS_OSK)
            {
                j = "K";
            }
            if (Input.Series == enSeries.OS_OSN)
            {
                j = "N";
            }
            if (Input.Series == enSeries.OS_OSHA)
            {
                j = "H";
            }
            r_sser = " and series like 'OS" + j + nh3 + "' ";

            // Nur neue Typen
            string r_snew = " and (old is null) ";
            if (Input.InclOldTypes)
            {
                r_snew = "";
            }
            // Datenbank-Sql
            string r = " select * from product " +
                       " where modul like '" + Input.ModulID.ToString() + "' " +
                       " and " + Ref(Input.Refrigerant) + " like 'X' " +
                       r_sser + r_snot + r_snew +
                       " and software like '1' " +
                       " order by comprid ";

            return r;
        }

        /// <summary>
        /// These two types count as default compressors.
        /// </summary>
        protected override bool GetComprList_IsDefCompr(string type)
        {
            if (type == "OSK5341" || type== "OSKA5341")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// From the second compressor on, the available types of compressor 1 in the circle are
        /// narrowed in place to the given series. The index advances only when an entry is kept,
        /// because RemoveAt shifts later entries down.
        /// </summary>
        protected override void GetCircleComprList_Filter(GetCircleComprListResult result, int circleno, int comprno, enSeries serie)
        {
            // 2. und weitere Verdichter
            if (comprno > 1)
            {
                var av = result.GetAvailTypes(circleno, 1);
                int i = 0;
                while (i < av.Count)
                {
                    if (av[i].serie != serie)
                    {
                        av.RemoveAt(i);
                        continue;
                    }
                    i++;
                }
            }
        }
        /// <summary>
        /// The NH3 variants map to the same series as their base names. Any other text, OSHA
        /// included, returns the enum's zero value.
        /// </summary>
        protected override enSeries GetComprData_Series(string sr)
        {
            enSeries rs = 0;
            switch (sr)
            {
                case "OSK":
                    rs = enSeries.OS_OSK;
                    break;
                case "OSKA":
                    rs = enSeries.OS_OSK;
                    break;
                case "OSN":
                    rs = enSeries.OS_OSN;
                    break;
                case "OSNA":
                    rs = enSeries.OS_OSN;
                    break;
            }
            return rs;
        }
        /// <summary>
        /// Returns the maximum power with one decimal and " kW", using the current culture's
        /// formatting; for example, 132.45 becomes "132.5 kW". A nonzero return code or an
        /// exception gives an empty string.
        /// </summary>
        protected override string GetTechData_PMAX(string compr)
        {
            int retcode = 0;
            string maxpow = "";
            OS_TechData td = new OS_TechData(Input, Options, compr);

            try
            {
                retcode = td.Invoke();
            }
            catch (Exception)
            {
                retcode = -999855;
            }
            if (retcode == 0)
            {
                maxpow += td.Output.o_PC.ToString("0.0") + " kW";
            }
            return maxpow;
        }

        /// <summary>
        /// Hidden in PAR mode. It is enabled only without a preselected capacity, outside the OSHA
        /// series, and for OEM or BIM users. A hidden or disabled check yields false, and that
        /// value is written back, so InclOldTypes is cleared whenever the user cannot see or change
        /// it.
        /// </summary>
        public override CheckResult GetInclOldCheck(bool reset = true)
        {
            CheckResult r = new CheckResult();
            r.Visible = false;
            r.Enabled = false;
            r.Value = false;
            r.Visible = !Input.ModePAR;
            if (r.Visible)
            {
                r.Enabled = (!Input.Flags_PreselCapa) && (Input.Series != enSeries.OS_OSHA) && ((Options.UserGroup == enUserGroup.OEM) || (Options.UserGroup == enUserGroup.BIM));
            }
            if ((r.Visible && r.Enabled))
            {
                r.Value = Input.InclOldTypes;
            }
            Input.InclOldTypes = r.Value;
            return r;
        }

        /// <summary>
        /// Offers default and external cooling. Default cooling is the fallback when the current
        /// method matched neither.
        /// </summary>
        public override GetCoolingMethodListResult GetCoolingMethodList()
        {
            GetCoolingMethodListResult r = new GetCoolingMethodListResult();
            int encodenumber = -1;
            int fillpos = -1;
            r.ErrorCode = 0;
            r.ErrorText = "";
            r.WarningAutoChange = false;
            GetCoolingMethodList_Fill(r, enAdditionalCooling.DefaultCooling, ref encodenumber);
            fillpos = encodenumber;
            GetCoolingMethodList_Fill(r, enAdditionalCooling.ExternalCooling, ref encodenumber);
            if (r.NewItemIndex < 0)
            {
                r.NewItemIndex = fillpos;
                r.WarningAutoChange = true;
            }
            return r;
        }

        /// <summary>
        /// Builds three entries: Auto (disabled, value 0), oil injection temperature and maximum
        /// gas temperature. The two editable entries allow -100 to 300 in IP units and -100 to 200
        /// in SI. NewItemIndex takes Data.Count just before each Add, which is that entry's index.
        /// If the current method matched none, Auto at index 0 is chosen with a warning.
        /// </summary>
        public override GetExternalOilCoolingMethodListResult GetExternalOilCoolingMethodList()
        {
            GetExternalOilCoolingMethodListResult r = new GetExternalOilCoolingMethodListResult();
            r.ErrorCode = 0;
            r.ErrorText = "";
            r.WarningAutoChange = false;
            r.unitText = Converter.Units(enUnits.T, Input.Flags_IPUnits);
            r.autoText = DataBase.Token("SEL_OpMode_Auto", Options.Lang);

            GetExternalOilCoolingMethodListResult.coolingmethoddata elem;
            elem = new GetExternalOilCoolingMethodListResult.coolingmethoddata();
            elem.text = DataBase.Token("PAR_Auto", Options.Lang);
            elem.type = enExternalOilCooling.Auto;
            elem.value = 0;
            elem.enabled = false;
            if (Input.ExternalOilCoolingMethod == elem.type) r.NewItemIndex = r.Data.Count;
            r.Data.Add(elem);

            elem = new GetExternalOilCoolingMethodListResult.coolingmethoddata();
            elem.text = DataBase.Token("HSOS_OilVInTemp", Options.Lang);
            elem.type = enExternalOilCooling.OilInjectionTemp;
            elem.value = Input.ExternaltOilCoolingOilInjectionTemp;
            if (Input.Flags_IPUnits)
            {
                elem.lowLimit = -100;
                elem.highLimit = 300;
            }
            else
            {
                elem.lowLimit = -100;
                elem.highLimit = 200;
            }
            elem.enabled = true;
            if (Input.ExternalOilCoolingMethod == elem.type) r.NewItemIndex = r.Data.Count;
            r.Data.Add(elem);

            elem = new GetExternalOilCoolingMethodListResult.coolingmethoddata();
            elem.text = DataBase.Token("GLOB_HGTempCooled", Options.Lang);
            elem.type = enExternalOilCooling.MaxGasTemp;
            elem.value = Input.ExternalOilCoolingMaxGasTemp;
            if (Input.Flags_IPUnits)
            {
                elem.lowLimit = -100;
                elem.highLimit = 300;
            }
            else
            {
                elem.lowLimit = -100;
                elem.highLimit = 200;
            }
            elem.enabled = true;
            if (Input.ExternalOilCoolingMethod == elem.type) r.NewItemIndex = r.Data.Count;
            r.Data.Add(elem);

            if (r.NewItemIndex < 0)
            {
                r.NewItemIndex = 0;
                r.WarningAutoChange = true;
            }
            return r;
        }

        /// <summary>
        /// R717 offers only Standard and ECO. Other refrigerants also get externalSC and innerHtEx.
        /// Standard is the fallback.
        /// </summary>
        public override GetSubcMethodListResult GetSubcMethodList(bool reset = true)
        {
            GetSubcMethodListResult r = new GetSubcMethodListResult();
            int encodenumber = -1;
            int fillpos = -1;
            r.ErrorCode = 0;
            r.ErrorText = "";
            r.WarningAutoChange = false;
            GetSubcMethodList_Fill(r, enSubcMethod.Standard, ref encodenumber);
            fillpos = encodenumber;
            if (Input.Refrigerant != enRef.R717)
            {
                GetSubcMethodList_Fill(r, enSubcMethod.externalSC, ref encodenumber);
            }
            GetSubcMethodList_Fill(r, enSubcMethod.ECO, ref encodenumber);
            if (Input.Refrigerant != enRef.R717)
            {
                GetSubcMethodList_Fill(r, enSubcMethod.innerHtEx, ref encodenumber);
            }
            if (r.NewItemIndex < 0)
            {
                r.NewItemIndex = fillpos;
                r.WarningAutoChange = true;
            }
            return r;
        }
        /// <summary>
        /// The list is visible only to BIM users. 100 percent is always offered. 75 and 50 are
        /// added for BIM users without a preselected capacity. 100 percent is the fallback.
        /// </summary>
        public override GetCapacityRegulationListResult GetCapacityRegulationList()
        {
            GetCapacityRegulationListResult r = new GetCapacityRegulationListResult();
            int encodenumber = -1;
            int fillpos = -1;
            r.ErrorCode = 0;
            r.ErrorText = "";
            r.WarningAutoChange = false;
            r.Visible = Options.UserGroup == enUserGroup.BIM;
            GetCapacityRegulationList_Fill(r, 100, ref encodenumber);
            fillpos = encodenumber;
            if ((!Input.Flags_PreselCapa) && Options.UserGroup == enUserGroup.BIM)
            {
                GetCapacityRegulationList_Fill(r, 75, ref encodenumber);
                GetCapacityRegulationList_Fill(r, 50, ref encodenumber);
            }
            if (r.NewItemIndex < 0)
            {
                r.NewItemIndex = fillpos;
                r.WarningAutoChange = true;
            }
            return r;
        }

        /// <summary>
        /// Capacity value for SI that the base capacity edit uses: 350 in PAR mode, otherwise 650
        /// for R717 and 100 for other refrigerants.
        /// </summary>
        public override double GetCapacityEdit_CapaSI()
        {
            if (Input.ModePAR)
            {
                return 350;
            }
            else
            {
                if (Input.Refrigerant == enRef.R717)
                    return 650;
                else
                    return 100;
            }
        }
        /// <summary>
        /// IP counterpart of GetCapacityEdit_CapaSI: 1500 in PAR mode, otherwise 2600 for R717 and
        /// 500 for other refrigerants.
        /// </summary>
        public override double GetCapacityEdit_CapaIP()
        {
            if (Input.ModePAR)
            {
                return 1500;
            }
            else
            {
                if (Input.Refrigerant == enRef.R717)
                    return 2600;
                else
                    return 500;
            }
        }

        /// <summary>
        /// Accepts -200 to 200. GetEdit_CheckMinMax gets reset by reference and can force a reset
        /// for the current value. On reset the edit is filled with -10 for SI or 14 for IP. The
        /// resulting value is always written back to Input.Temp0.
        /// </summary>
        public override EditResult GetTemp0Edit(bool reset = true)
        {
            EditResult r = new EditResult();

            r.Min = -200f;
            r.Max = 200f;

            // Min/Max

            GetEdit_CheckMinMax(r, ref reset, Input.Temp0);

            // Wert

            if (reset)
            {
                GetEdit_Fill(r, -10, 14);
            }
            else
            {
                r.Value = Input.Temp0;
            }

            // Text
            r.Text = Dbl2Str(r.Value);
            r.Unit = Units(enUnits.T);

            Input.Temp0 = r.Value;
            return r;
        }
        /// <summary>
        /// Same pattern as the evaporating edit, with reset values 30 for SI and 86 for IP, written
        /// back to Input.TempCond.
        /// </summary>
        public override EditResult GetTempCondEdit(bool reset = true)
        {
            EditResult r = new EditResult();

            r.Min = -200;
            r.Max = 200;

            GetEdit_CheckMinMax(r, ref reset, Input.TempCond);

            // Wert
            if (reset)
            {
                GetEdit_Fill(r, 30, 86);
            }
            else
            {
                r.Value = Input.TempCond;
            }
            // Text
            r.Text = Dbl2Str(r.Value);

            r.Unit = Units(enUnits.T);
            Input.TempCond = r.Value;
            return r;
        }

        /// <summary>
        /// Liquid value for SI: 2 in PAR mode, otherwise 0.
        /// </summary>
        public override double GetTempLiquidEdit_relSI()
        {
            if (Input.ModePAR)
            {
                return 2;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Liquid value for IP: 5 in PAR mode, otherwise 0.
        /// </summary>
        public override double GetTempLiquidEdit_relIP()
        {
            if (Input.ModePAR)
            {
                return 5;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Absolute suction values are 20 in SI and 65 in IP. Relative values are 1 and 2 for R717,
        /// and 10 and 20 for other refrigerants.
        /// </summary>
        public override double GetTempSuctionEdit_Value(bool abs, bool si)
        {
            if (abs)
            {
                if (!si)
                    return 65;
                else
                    return 20;
            }
            else
            {
                if (Input.Refrigerant == enRef.R717)
                {
                    if (!si)
                        return 2;
                    else
                        return 1;
                }
                else
                {
                    if (!si)
                        return 20;
                    else
                        return 10;
                }
            }
        }

        /// <summary>
        /// Resets only when requested, and then only if the refrigerant moved into or out of R717
        /// relative to LastRefrigerant, or refchanged is false. For example, R404A to R507A after a
        /// refrigerant change keeps the value, while R404A to R717 resets it.
        /// </summary>
        public override bool GetTempSuctionEdit_Reset(bool reset)
        {
            bool isreset = false;
            if (reset)
            {
                if (((Input.Refrigerant == enRef.R717) && (Input.LastRefrigerant != enRef.R717)) ||
                    ((Input.Refrigerant != enRef.R717) && (Input.LastRefrigerant == enRef.R717)) ||
                    (refchanged == false))
                {
                    isreset = true;
                }
            }
            return isreset;
        }

        /// <summary>
        /// Offers superheat and suction temperature, with superheat as the fallback. A requested
        /// reset takes effect only when the refrigerant crosses into or out of R717. The chosen
        /// entry is written to Input.SucTempMode, which relies on the list never being empty.
        /// </summary>
        public override GetSucTempModeListResult GetSucTempModeList(bool reset = true)
        {
            GetSucTempModeListResult r = new GetSucTempModeListResult();
            int encodenumber = -1;
            int fillpos = -1;
            r.ErrorCode = 0;
            r.ErrorText = "";
            r.WarningAutoChange = false;

            GetSucTempModeList_Fill(r, enSucTempMode.SuctionSuperheat, ref encodenumber);
            fillpos = encodenumber;
            GetSucTempModeList_Fill(r, enSucTempMode.SuctionTemp, ref encodenumber);

            bool ResetActive = false;
            if (reset)
            {
                if (((Input.Refrigerant == enRef.R717) && (Input.LastRefrigerant != enRef.R717)) ||
                    ((Input.Refrigerant != enRef.R717) && (Input.LastRefrigerant == enRef.R717)))
                {
                    ResetActive = true;
                }
            }

            // The single | evaluates both operands; with bool values the outcome is the same as
            // ||.
            if ((r.NewItemIndex < 0) | (ResetActive))
            {
                r.NewItemIndex = fillpos;
                r.WarningAutoChange = true;
            }

            Input.SucTempMode = r.Data[r.NewItemIndex].type;
            return r;
        }

        /// <summary>
        /// Default maximum discharge gas temperature for SI.
        /// </summary>
        protected override double GetMaxDischargeGasTempEdit_DefSI()
        {
            return 80;
        }
        /// <summary>
        /// Default maximum discharge gas temperature for IP.
        /// </summary>
        protected override double GetMaxDischargeGasTempEdit_DefIP()
        {
            return 175;
        }

        /// <summary>
        /// Maps the DLL's operating-mode code: 1 is standard, 2 and 3 are both ECO, 4 is FU, and
        /// anything else is undefined.
        /// </summary>
        public override enOpMode OpModeFromDLL(int i, string type)
        {
            enOpMode ret = enOpMode.undefined;
            switch (i)
            {
                case 1:
                    ret = enOpMode.HSCS_Standard;
                    break;
                case 2:
                    ret = enOpMode.HSCS_ECO;
                    break;
                case 3:
                    ret = enOpMode.HSCS_ECO;
                    break;
                case 4:
                    ret = enOpMode.HSCS_FU;
                    break;
                default:
                    ret = enOpMode.undefined;
                    break;
            }
            return ret;
        }

        public override GetDocResult GetDoc(string typ)
        {
            return base.GetDoc(typ);
        }

        /// <summary>
        /// For refrigerants other than R134a and R449A, the starting class is "OSK", or "OSN" when
        /// the type starts with that. A non-empty class from GetLimitClassForCompressor overrides
        /// it for every refrigerant. R134a and R449A without such a class give an empty string.
        /// </summary>
        public override string GetLimitsDrawingData_Limitclass(string compr)
        {
            string r = "";
            if (Input.Refrigerant != enRef.R134a && Input.Refrigerant != enRef.R449A)
            {
                // Pauschale aufgrund Kältemittel
                r = "OSK";
                if (!string.IsNullOrEmpty(compr))
                {
                    if (compr.Substring(0, 3) == "OSN")
                    {
                        r = "OSN";
                    }
                }
            }
            // bestmögliche Zuordnung
            if (!string.IsNullOrEmpty(compr))
            {
                string r1 = GetLimitClassForCompressor(compr);
                if (!string.IsNullOrEmpty(r1))
                {
                    r = r1;
                }
            }
            return r;
        }
        /// <summary>
        /// Limits use "ECO" for the ECO mode and "STD" for every other mode.
        /// </summary>
        public override string GetLimitsDrawingData_Opmode(string compr)
        {
            string r = "";
            if (Input.OpMode == enOpMode.HSCS_ECO)
            {
                r = "ECO";
            }
            else
            {
                r = "STD";
            }
            return r;
        }

        /// <summary>
        /// Picks the schema file and label positions. The base file depends on the subcooling
        /// method, and R717 overrides it. Seven fixed points are always added. ECO adds a second t8
        /// point and t7 is added only outside ECO. With default cooling, an oil-cooler file is used
        /// only if the first result has an additional cooling capacity above zero. External cooling
        /// always uses an oil-cooler file, and liquid injection has its own files.
        /// </summary>
        public override SchemaDrawingDataResult GetSchemaDrawing_Points()
        {
            SchemaDrawingDataResult r = new SchemaDrawingDataResult();
            r.FileName = "schema_hs_stnd";
            if (Input.SubcMethod == enSubcMethod.externalSC)
            {
                r.FileName = "schema_hs_extwt";
            }
            if (Input.SubcMethod == enSubcMethod.innerHtEx)
            {
                r.FileName = "schema_hs_intwt";
            }
            if (Input.Refrigerant == enRef.R717)
            {
                r.FileName = "schema_os_nh3_stnd";
            }
            r.AddPoint(enSchemaPoint.note, "", 2, 216);
            r.AddPoint(enSchemaPoint.t1, "", 352, 144);
            r.AddPoint(enSchemaPoint.t3, "", 352, 80);
            r.AddPoint(enSchemaPoint.t5, "", 115, 64);
            r.AddPoint(enSchemaPoint.t9, "", 250, 216);
            r.AddPoint(enSchemaPoint.t8, "", 140, 210);
            r.AddPoint(enSchemaPoint.t10, "", 352, 197);

            // In ECO mode, R717 changes the file name for default and external cooling but not for
            // liquid injection.
            if (Input.OpMode == enOpMode.HSCS_ECO)
            {
                r.AddPoint(enSchemaPoint.t8, "", 135, 205);
                if (Input.CoolingMethod == enAdditionalCooling.DefaultCooling)
                {
                    if (Output != null && Output.CalcResList.Count > 0 && Output.CalcResList[0].CapacityAddc > 0)
                    {
                        r.FileName = "schema_hs_eco_oilc";
                        if (Input.Refrigerant == enRef.R717)
                        {
                            r.FileName = "schema_os_nh3_eco_oilc";
                        }
                        r.AddPoint(enSchemaPoint.t21, "", 190, 110);
                        r.AddPoint(enSchemaPoint.t31, "", 290, 80);
                    }
                    else
                    {
                        r.FileName = "schema_hs_eco";
                        if (Input.Refrigerant == enRef.R717)
                        {
                            r.FileName = "schema_os_nh3_eco";
                        }
                        r.AddPoint(enSchemaPoint.t21, "", 190, 110);
                    }
                }
                if (Input.CoolingMethod == enAdditionalCooling.ExternalCooling)
                {
                    r.FileName = "schema_hs_eco_oilc";
                    if (Input.Refrigerant == enRef.R717)
                    {
                        r.FileName = "schema_os_nh3_eco_oilc";
                    }
                    r.AddPoint(enSchemaPoint.t21, "", 190, 110);
                    r.AddPoint(enSchemaPoint.t31, "", 290, 80);
                }
                if (Input.CoolingMethod == enAdditionalCooling.LiquidInjection)
                {
                    r.FileName = "schema_hs_eco_li";
                    r.AddPoint(enSchemaPoint.t21, "", 260, 125);
                    r.AddPoint(enSchemaPoint.tLI, "", 140, 100);
                }
            }
            else
            {
                r.AddPoint(enSchemaPoint.t7, "", 2, 128);
                // In standard mode with default cooling and no oil cooling, the file chosen above
                // the branch is kept and no t31 point is added.
                if (Input.CoolingMethod == enAdditionalCooling.DefaultCooling)
                {
                    if (Output != null && Output.CalcResList.Count > 0 && Output.CalcResList[0].CapacityAddc > 0)
                    {
                        r.FileName = "schema_hs_stnd_oilc";
                        if (Input.SubcMethod == enSubcMethod.externalSC)
                        {
                            r.FileName = "schema_hs_extwt_oilc";
                        }
                        if (Input.SubcMethod == enSubcMethod.innerHtEx)
                        {
                            r.FileName = "schema_hs_intwt_oilc";
                        }
                        if (Input.Refrigerant == enRef.R717)
                        {
                            r.FileName = "schema_os_nh3_stnd_oilc";
                        }
                        r.AddPoint(enSchemaPoint.t31, "", 290, 80);
                    }
                }

                if (Input.CoolingMethod == enAdditionalCooling.ExternalCooling)
                {
                    r.FileName = "schema_hs_stnd_oilc";
                    if (Input.SubcMethod == enSubcMethod.externalSC)
                    {
                        r.FileName = "schema_hs_extwt_oilc";
                    }
                    if (Input.SubcMethod == enSubcMethod.innerHtEx)
                    {
                        r.FileName = "schema_hs_intwt_oilc";
                    }
                    if (Input.Refrigerant == enRef.R717)
                    {
                        r.FileName = "schema_os_nh3_stnd_oilc";
                    }
                    r.AddPoint(enSchemaPoint.t31, "", 290, 80);
                }
                if (Input.CoolingMethod == enAdditionalCooling.LiquidInjection)
                {
                    r.FileName = "schema_hs_stnd_li";
                    if (Input.SubcMethod == enSubcMethod.externalSC)
                    {
                        r.FileName = "schema_hs_extwt_li";
                    }
                    if (Input.SubcMethod == enSubcMethod.innerHtEx)
                    {
                        r.FileName = "schema_hs_intwt_li";
                    }
                    r.AddPoint(enSchemaPoint.tLI, "", 270, 115);
                }
            }
            return r;
        }

        /// <summary>
        /// Enabled only without a preselected capacity, for R717 and for the three listed types.
        /// Then CapReg is clamped into the range from the compressor's stepless minimum to 100 and
        /// written back; for example, a minimum of 25 lifts a CapReg of 10 to 25. Otherwise a fixed
        /// range of 10 to 100 is shown at 100 and CapReg is left unchanged.
        /// </summary>
        public override EditResult GetCRSteplessSlider()
        {
            EditResult r = new EditResult();
            r.Enabled = (!Input.Flags_PreselCapa) && (Input.Refrigerant == enRef.R717) && (Input.ComprType == "OSKA9593" || Input.ComprType == "OSKA95103" || Input.ComprType == "OSNA95103");
            if (r.Enabled)
            {
                ComprDataResult cdat = GetComprData(Input.ComprType);
                r.Min = cdat.CRSteplessMin;
                r.Max = 100;
                if (Input.CapReg < r.Min)
                {
                    Input.CapReg = (float)r.Min;
                }
                else
                {
                    if (Input.CapReg > r.Max)
                    {
                        Input.CapReg = (float)r.Max;
                    }
                }
                r.Value = Input.CapReg;
            }
            else
            {
                r.Min = 10;
                r.Max = 100;
                r.Value = 100;
            }
            // The "#" format shows a whole number, rounded, so 62.5 is shown as "63".
            r.Text = r.Value.ToString("#");
            r.Unit = "%";
            return r;
        }
        /// <summary>
        /// Shows the cooled hot-gas temperature of the first result. "n/a" is returned when there
        /// is no result or the value is zero or below.
        /// </summary>
        public override string GetSchemaDrawing_T3()
        {
            double val = -200;
            if (Output.CalcResList.Count > 0)
            {
                val = Output.CalcResList[0].HGTempCooled;
            }
            if (val > 0)
            {
                return GetSchemaDrawing_Temp(1, val, enUnits.T);
            }
            else
            {
                return "n/a";
            }
        }

        /// <summary>
        /// Each call returns a new UILogicOS bound to this calculation.
        /// </summary>
        public override UILogicBase GetUILogic()
        {
            return new UILogicOS(this);
        }
        /// <summary>
        /// The range is rebuilt only when the stored unit system is empty or differs from the
        /// current one, or when either condensing list is null or empty. Then the defaults are
        /// reloaded and the result columns are reset in a fixed order; the trailing numbers are
        /// their indexes.
        /// </summary>
        public override void GetCapTabRange()
        {
            if ((Input.CapTab_UnitSystem == "") || (Input.CapTab_UnitSystem != Options.UnitSystem.ToString()) || (Input.CapTab_TempCond == null) ||
                (Input.CapTab_TempCond.Count == 0) || (Input.CapTab_TempCond_List == null) || (Input.CapTab_TempCond_List.Count == 0))
            {
                GetCapTabRange_Default();
                Input.CapTab_Results.Clear();
                Input.CapTab_Results.Add("Q");   // 0
                Input.CapTab_Results.Add("P");   // 1
                Input.CapTab_Results.Add("COP"); // 2
                Input.CapTab_Results.Add("MLP"); // 3
                Input.CapTab_Results.Add("MHP"); // 4
                Input.CapTab_Results.Add("QA");  // 5
                Input.CapTab_Results.Add("TL");  // 6
                Input.CapTab_Results.Add("PE");  // 7
                Input.CapTab_Results.Add("QS");  // 8
            }
        }

        /// <summary>
        /// Oil coolers are offered only for refrigerants other than R717. Afterwards Acc_Kind is
        /// set to the motor coupling unless it is a water or air oil cooler or the oil separator.
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> GetAccKindList()
        {
            System.Collections.Generic.Dictionary<string, string> r = new System.Collections.Generic.Dictionary<string, string>();
            r.Add(enAccKind.MotorCoupl.ToString(), Converter.AccKindToken(enAccKind.MotorCoupl, Options.Lang));
            if (Input.Refrigerant != enRef.R717)
            {
                r.Add(enAccKind.OilCoolerAir.ToString(), Converter.AccKindToken(enAccKind.OilCoolerAir, Options.Lang));
                r.Add(enAccKind.OilCoolerWater.ToString(), Converter.AccKindToken(enAccKind.OilCoolerWater, Options.Lang));
            }
            r.Add(enAccKind.OilSepar.ToString(), Converter.AccKindToken(enAccKind.OilSepar, Options.Lang));
            if (Input.Acc_Kind == enAccKind.OilCoolerWater || Input.Acc_Kind == enAccKind.OilCoolerAir || Input.Acc_Kind == enAccKind.OilSepar)
            {
            }
            else
            {
                Input.Acc_Kind = enAccKind.MotorCoupl;
            }
            return r;
        }
        /// <summary>
        /// Uses the shared static pattern for this calculation's input.
        /// </summary>
        protected override string GetPdfFilenameTemplate()
        {
            return GetPdfFilenameTemplate(Input);
        }
        /// <summary>
        /// The PDF file name pattern is shared with CalculationVELVORA.
        /// </summary>
        public static string GetPdfFilenameTemplate(CalculationInput input)
        {
            return CalculationVELVORA.GetPdfFilenameTemplate(input);
        }
        #endregion
    }
}
