/*
 * Configures and runs compressor selection for the OHK module on top of CalculationBase.
 * InitInputData and the constructor set the module defaults, and RegisterInputEvents attaches
 * handlers that refresh dependent lists and editors when inputs such as refrigerant, PAR mode or
 * subcooling method change. CalculateSingle passes Input and Options to OHK_Design, turns up to
 * two result slots into OpPointResult entries and then builds the preset list and result matrix.
 * The refchanged field is shared state: the refrigerant and suction-mode handlers set it, and
 * GetTempSuctionEdit_Reset reads it. The remaining overrides supply the module's dropdown entries,
 * defaults, SQL filter, schema points and capacity-table setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;

namespace Tordalio
{
    /// <summary>
    /// Module-specific calculation; the base class calls these overrides, and all state lives in
    /// Input, Output and Options apart from the two fields below.
    /// </summary>
    public class CalculationOHK : CalculationBase
    {
        /// <summary>
        /// Set by Input_RefrigerantChanged and cleared by Input_SucTempModeChanged;
        /// GetTempSuctionEdit_Reset treats false as a reason to reset the suction value.
        /// </summary>
        bool refchanged = false;
        /// <summary>
        /// Optional; every use goes through ?. so a null client runs calculations without tracking.
        /// </summary>
        private readonly TelemetryClient telemetryClient;

        #region Overrides
        //----------------------------------------------------------------------
        // OVERRIDES
        //----------------------------------------------------------------------

        protected override void InitInputData()
        {
            // Base defaults are applied first so the OHK values below overwrite them.
            base.InitInputData();
            Input.ModulID = enModulID.OHK;
            Input.Refrigerant = enRef.R404A;
            Input.Series = enSeries.Standard;

            Input.Flags_PreselCapa = true;
            // Matches the SI capacity default that GetCapacityEdit_CapaSI returns outside PAR
            // mode.
            Input.Capacity = 28;
            Input.Temp0 = 0;
            Input.TempCond = 50;
            Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
            Input.TempLiquid = 0.0;
            Input.SucTempMode = enSucTempMode.SuctionTemp;
            Input.TempSuction = 20;
            // With no FC the FC voltage and frequency fields below are zeroed so none of them
            // carries a value.
            Input.FCType = enFCType.WithoutFC;
            Input.FCMaxVoltage = 0;
            Input.FCMotorFrequence = 0;
            Input.FCPowerFrequence = 0;
            Input.FCVoltage = 0;
        }

        public override void Dispose()
        {
            // Only unsubscribes the Input handlers; since UnregisterInputEvents calls the base
            // first, base subscriptions are removed as well.
            UnregisterInputEvents();
        }

        protected override void UnregisterInputEvents()
        {
            // Must mirror RegisterInputEvents handler for handler; a handler that is added but
            // never removed stays attached to Input after Dispose.
            base.UnregisterInputEvents();
            Input.Flags_PreselCapaChanged -= Input_Flags_PreselCapaChanged;
            Input.RefrigerantChanged -= Input_RefrigerantChanged;
            Input.Flags_UsefulSuperheatChanged -= Input_Flags_UsefulSuperheatChanged;
            Input.SeriesChanged -= Input_SeriesChanged;
            Input.ComprKindChanged -= Input_ComprKindChanged;
            Input.CapRegChanged -= Input_CapRegChanged;
            Input.DriveTypeChanged -= Input_DriveTypeChanged;
            Input.SucTempModeChanged -= Input_SucTempModeChanged;
            Input.ModePARChanged -= Input_ModePARChanged;
            Input.CalcMethodChanged -= Input_CalcMethodChanged;
            Input.Flags_IPUnitsChanged -= Input_Flags_IPUnitsChanged;
            Input.SubcMethodChanged -= Input_SubcMethodChanged;
        }

        protected override void RegisterInputEvents()
        {
            // Twelve handlers, the same set that UnregisterInputEvents removes.
            base.RegisterInputEvents();
            Input.Flags_PreselCapaChanged += Input_Flags_PreselCapaChanged;
            Input.RefrigerantChanged += Input_RefrigerantChanged;
            Input.Flags_UsefulSuperheatChanged += Input_Flags_UsefulSuperheatChanged;
            Input.SeriesChanged += Input_SeriesChanged;
            Input.ComprKindChanged += Input_ComprKindChanged;
            Input.CapRegChanged += Input_CapRegChanged;
            Input.DriveTypeChanged += Input_DriveTypeChanged;
            Input.SucTempModeChanged += Input_SucTempModeChanged;
            Input.ModePARChanged += Input_ModePARChanged;
            Input.CalcMethodChanged += Input_CalcMethodChanged;
            Input.Flags_IPUnitsChanged += Input_Flags_IPUnitsChanged;
            Input.SubcMethodChanged += Input_SubcMethodChanged;
        }

        #region Input EventHandlers DEFINITION

        private void Input_SubcMethodChanged(object sender, EventArgs e)
        {
            // The subcooler flag is true exactly for the two methods that GetSubcMethodList offers
            // only to non-R717 refrigerants.
            if (Input.SubcMethod == enSubcMethod.externalSC || Input.SubcMethod == enSubcMethod.innerHtEx)
            {
                Input.Flags_Subcooler = true;
            }
            else
            {
                Input.Flags_Subcooler = false;
            }
        }

        private void Input_Flags_IPUnitsChanged(object sender, EventArgs e)
        {
            // A change of IP units is handled the same way as a change of calculation method.
            Input_CalcMethodChanged(sender, e);
        }

        private void Input_CalcMethodChanged(object sender, EventArgs e)
        {
        }

        private void Input_ModePARChanged(object sender, EventArgs e)
        {
            // Switching PAR mode resets subcooling to Standard and clears useful superheat before
            // the lists are rebuilt, so they start from a known state.
            Input.SubcMethod = enSubcMethod.Standard;
            Input.Flags_UsefulSuperheat = false;
            if (Input.ModePAR)
            {
                // PAR mode sets SetNumbOfCompr(1, 3), normal mode sets (1, 1), and the call after
                // the if/else sets (2, 0) in both modes.
                Input.SetNumbOfCompr(1, 3);
            }
            else
            {
                Input.SetNumbOfCompr(1, 1);
            }
            Input.SetNumbOfCompr(2, 0);

            // The series of the first selected compressor is read so that the rebuilt circle list
            // stays in the same series.
            var comprdata1 = Input.GetSelPerCompr(0, 0);
            enSeries ser = GetComprData(comprdata1.Ctype).Series;
            var l = GetComprList();
            if (Input.ModePAR)
            {
                GetCircleComprList(true, 0, 0, ser, l);
            }

            // Lists are refreshed before the edits that follow, because the suction and liquid
            // editors read the refrigerant and mode the lists just set.
            GetRefrigerantsList();

            GetCircleComprList(true, 0, 0, ser, l);

            GetSubcMethodList();

            GetLiqTempModeList();


            GetTempLiquidEdit();
            GetTempSuctionEdit();

            // PAR mode takes rpm from a fixed dropdown; normal mode uses the free rpm editor; the
            // matching trigger flag records which one was used.
            if (Input.ModePAR)
            {
                GetComprRpmList(true);
                Input.Rpmtrigger_par = true;
            }
            else
            {
                GetComprRpmEdit();

                Input.Rpmtrigger_std = true;
            }

            // PAR without EER forces single-point calculation before GetOpPointsMatrix, so the
            // matrix is built for that method.
            if (Input.ModePAR && !Input.ModeEER)
            {
                Input.CalcMethod = enCalcMethod.Points1;
            }
            GetOpPointsMatrix();
        }

        private void Input_DriveTypeChanged(object sender, EventArgs e)
        {
        }

        private void Input_CapRegChanged(object sender, EventArgs e)
        {
            // The limit trigger gets the current capacity-regulation step, for example 66 when
            // CapReg is 66.
            Input.LimitTrigger_CapReg = Input.CapReg;
        }

        private void Input_ComprKindChanged(object sender, EventArgs e)
        {
        }

        private void Input_SeriesChanged(object sender, EventArgs e)
        {
        }

        private void Input_Flags_UsefulSuperheatChanged(object sender, EventArgs e)
        {
        }

        private void Input_RefrigerantChanged(object sender, EventArgs e)
        {
            // True only when the refrigerant crosses the R717 boundary in either direction; the
            // evaporating and condensing defaults differ for R717, so only then are those editors
            // reset.
            if (Input.Refrigerant == enRef.R717 && Input.LastRefrigerant != enRef.R717 || Input.Refrigerant != enRef.R717 && Input.LastRefrigerant == enRef.R717)
            {
                GetTemp0Edit();
                GetTempCondEdit();
            }
            // Set before the list and editor refreshes so GetTempSuctionEdit_Reset sees a
            // refrigerant change and resets suction only on an R717 crossing.
            refchanged = true;
            GetSucTempModeList();
            GetTempSuctionEdit();
        }

        private void Input_SucTempModeChanged(object sender, EventArgs e)
        {
            // Cleared so the following editor refresh resets the suction value for the newly
            // chosen mode.
            refchanged = false;
            GetTempSuctionEdit();
        }

        private void Input_Flags_PreselCapaChanged(object sender, EventArgs e)
        {
        }

        #endregion Input EventHandlers DEFINITION

        protected override void CreateAccessories()
        {
            base.CreateAccessories();
            // The motor coupling is the one accessory kind GetAccKindList offers for this module.
            CreateMotorCoupling();
        }

        #endregion Overrides

        #region Constructor and Dispose
        //----------------------------------------------------------------------
        // CONSTRUCTORS, INITIALIZE
        //----------------------------------------------------------------------

        public CalculationOHK(UserData user = null, TelemetryClient telemetryClient = null) : base(user)
        {
            // Set again after the base constructor so Input identifies this module from the start.
            Input.ModulID = enModulID.OHK;
            this.telemetryClient = telemetryClient;
        }

        #endregion Constructor and Dispose

        #region Properties
        //----------------------------------------------------------------------
        // PROPERTIES
        //----------------------------------------------------------------------
        public override enModulID InheritedModule { get { return enModulID.OHK; } }

        #endregion Properties

        #region Functions
        //----------------------------------------------------------------------
        // FUNCTIONS
        //----------------------------------------------------------------------

        public override void CalculateSingle()
        {
            Output.Clear();

            // The user group and the subcooler option from Options are copied into Input because
            // OHK_Design receives both objects and this keeps the Input flags current.
            Input.Flags_BIM = (Options.UserGroup == enUserGroup.BIM);
            Input.Flags_OEM = (Options.UserGroup == enUserGroup.OEM);
            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;
            OHK_Design calc = new OHK_Design(Input, Options);
            // Starts negative; the try block either overwrites it with Invoke's result or the
            // catch assigns a fatal error code.
            int res = -10;
            string errtxt = "";
            try
            {
                telemetryClient?.TrackEvent(nameof(CalculationOHK) + "." + nameof(CalculateSingle) + ".ohkDesign_Invoke-Start");
                // With no client the ?. yields null, and a using block over null skips disposal,
                // so Invoke runs the same with or without telemetry.
                using (telemetryClient?.StartOperation<DependencyTelemetry>(nameof(CalculationOHK) + "." + nameof(CalculateSingle) + ".ohkDesign_Invoke"))
                {
                    res = calc.Invoke(false);
                }
                telemetryClient?.TrackEvent(nameof(CalculationOHK) + "." + nameof(CalculateSingle) + ".ohkDesign_Invoke-End");

                if (res < 0)
                {
                    // Negative results map to a localized token; for res = -7 the text is the
                    // "Err_7" token, then ": " and calc.ErrorText if that is non-empty, then "
                    // [7]".
                    errtxt = DataBase.Token("Err_" + (res * -1).ToString(), Options.Lang);
                    if (calc.ErrorText != "")
                    {
                        errtxt = errtxt + ": " + calc.ErrorText;
                    }
                    errtxt = errtxt + " [" + (res * -1).ToString() + "]";
                }
            }
            catch (Exception Ex)
            {
                // Any exception from the design call becomes a fixed error code, with the
                // exception message in the error text.
                res = (int)enFatalErrors.InternalMbaseDll;
                errtxt = "Internal Error [" + Ex.Message + "]";
            }

            // Presets and the user history are written on both success and failure, before the
            // failure branch returns.
            GetPresetList();
            WriteUserHistory(enLoggingEvents.CALC_SINGLE);

            if (res < 0)
            {
                Output.FatalErrorNr = res;
                Output.FatalErrorTxt = errtxt;
                // With no preselected capacity, the failure output offers links to the
                // neighbouring compressor types in ComprList instead of a result table.
                if (Input.Flags_PreselCapa == false)
                {
                    Output.ResMatrix.Mx.Clear();
                    List<ResultMatrixCell> row = new List<ResultMatrixCell>();
                    ResultMatrixCell rowdata = new ResultMatrixCell();
                    rowdata.Text1 = "";
                    rowdata.Style = "";
                    if (Input.ComprList.Count > 0)
                    {
                        // If ComprType is not in the list, FindIndex returns -1, so this link
                        // points to the first entry; for index 2 of 5 it links entry 3.
                        int index = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
                        if (index < Input.ComprList.Count - 1)
                        {
                            rowdata = new ResultMatrixCell();
                            // The Special marker and Link tell the matrix consumer this cell
                            // offers the next type in ComprList.
                            rowdata.Special = "TYPVORG_GR";
                            rowdata.Link = Input.ComprList[index + 1];
                        }
                    }
                    row.Add(rowdata);
                    Output.ResMatrix.Mx.Add(row);

                    row = new List<ResultMatrixCell>();
                    rowdata = new ResultMatrixCell();
                    rowdata.Text1 = "";
                    rowdata.Style = "";
                    if (Input.ComprList.Count > 0)
                    {
                        int index = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
                        // Only a type after the first has a smaller neighbour; at index 0 the row
                        // keeps its empty placeholder cell.
                        if (index > 0)
                        {
                            rowdata = new ResultMatrixCell();
                            rowdata.Special = "TYPVORG_KL";
                            rowdata.Link = Input.ComprList[index - 1];
                        }
                    }
                    row.Add(rowdata);
                    Output.ResMatrix.Mx.Add(row);
                }
                return;
            }

            // Each of the two design result slots holds a compressor type; an empty or blank name
            // means that slot produced nothing and adds no result.
            if (calc.Output.o_T1.Trim() != "")
            {
                OpPointResult res1 = new OpPointResult();
                // The step label is the capacity regulation plus a percent sign, for example
                // "100%".
                res1.CRStep = Input.CapReg.ToString() + "%";
                res1.CRStepNo = 1;
                res1.ComprType = calc.Output.o_T1.Trim();
                res1.Capacity = calc.Output.o_Q1;
                res1.CapacityEvap = calc.Output.o_QU1;
                res1.CapacityStnd = calc.Output.o_QN1;
                res1.CapacityCond = calc.Output.o_QC1;
                res1.CapacityCondH = calc.Output.o_QH1;
                res1.OpMode = enOpMode.Standard;
                // When o_OP1 is 0, MotorPulley is set to 1, which GetResultMatrix shows as a 1:1
                // coupling; otherwise the design's pulley value is used.
                if (calc.Output.o_OP1 == 0)
                {
                    res1.MotorPulley = 1;
                }
                else
                {
                    res1.MotorPulley = calc.Output.o_MP1;
                }
                res1.PowerConsum = calc.Output.o_P1;
                res1.COP = calc.Output.o_E1;
                res1.COPStnd = calc.Output.o_EN1;
                res1.DisplaceVol = calc.Output.o_VG1;
                res1.ComprRPM = calc.Output.o_SP1;
                res1.DrivingMotor = Math.Round(calc.Output.o_MT1, 2);
                res1.MassFlow = calc.Output.o_M1;
                res1.TempHotGas = calc.Output.o_TH1;
                res1.ComprTypeMC = res1.ComprType;
                // The result's type name is converted to the internal name and written back to
                // Input.ComprType, so later list lookups use the calculated type.
                res1.ComprTypeInt = Converter.InternalComprName(res1.ComprType, enModulID.OHK, Input.Refrigerant);
                Input.ComprType = res1.ComprTypeInt;
                res1.Hint1 = calc.Output.o_Hint1;
                res1.Hint2 = calc.Output.o_Hint2;
                res1.GetHintTxt(Options.Lang);
                res1.NormTxt = GetNormen();
                // True only when every bit of the certification hint flag is set in Hint1.
                res1.ShowAsercomCert = ((res1.Hint1 & (int)enHints.HiHint2_AsercomCert) == (int)enHints.HiHint2_AsercomCert);
                string type2 = (string)res1.ComprType.Clone();
                ComprDataResult cdata1 = new ComprDataResult();
                cdata1 = GetComprData(type2);
                // Only the first result updates Input.LastOpMode and Input.ComprType; the second
                // slot leaves Input unchanged.
                Input.LastOpMode = res1.OpMode;
                res1.OppointNo = 1;
                res1.CircleNo = 1;
                res1.ComprNo = 1;
                res1.CapStepNo = 1;
                Output.CalcResList.Add(res1);
            }

            if (calc.Output.o_T2.Trim() != "")
            {
                // Second result slot, filled the same way as the first; it also reports step,
                // circle, compressor and cap-step numbers of 1.
                OpPointResult res2 = new OpPointResult();
                res2.CRStep = Input.CapReg.ToString() + "%";
                res2.CRStepNo = 1;
                res2.ComprType = calc.Output.o_T2.Trim();
                res2.Capacity = calc.Output.o_Q2;
                res2.CapacityEvap = calc.Output.o_QU2;
                res2.CapacityStnd = calc.Output.o_QN2;
                res2.CapacityCond = calc.Output.o_QC2;
                res2.CapacityCondH = calc.Output.o_QH2;
                res2.OpMode = enOpMode.Standard;
                // As for the first slot, an o_OP2 of 0 means a 1:1 coupling.
                if (calc.Output.o_OP2 == 0)
                {
                    res2.MotorPulley = 1;
                }
                else
                {
                    res2.MotorPulley = calc.Output.o_MP2;
                }
                res2.PowerConsum = calc.Output.o_P2;
                res2.COP = calc.Output.o_E2;
                res2.COPStnd = calc.Output.o_EN2;
                res2.DisplaceVol = calc.Output.o_VG2;
                res2.ComprRPM = calc.Output.o_SP2;
                res2.DrivingMotor = Math.Round(calc.Output.o_MT2, 2);
                res2.MassFlow = calc.Output.o_M2;
                res2.TempHotGas = calc.Output.o_TH2;
                res2.ComprTypeMC = res2.ComprType;
                res2.ComprTypeInt = Converter.InternalComprName(res2.ComprType, enModulID.OHK, Input.Refrigerant);
                res2.Hint1 = calc.Output.o_Hint1;
                res2.Hint2 = calc.Output.o_Hint2;
                res2.GetHintTxt(Options.Lang);
                res2.NormTxt = GetNormen();
                res2.ShowAsercomCert = ((res2.Hint1 & (int)enHints.HiHint2_AsercomCert) == (int)enHints.HiHint2_AsercomCert);
                string type2 = (string)res2.ComprType.Clone();
                ComprDataResult cdata1 = new ComprDataResult();
                cdata1 = GetComprData(type2);
                res2.OppointNo = 1;
                res2.CircleNo = 1;
                res2.ComprNo = 1;
                res2.CapStepNo = 1;
                Output.CalcResList.Add(res2);
            }

            // The matrix is built after both results are in CalcResList, because GetResultMatrix
            // adds one column per entry.
            GetResultMatrix();
        }

        /// <summary>
        /// Single-point variant used for capacity tables: it writes nothing to Output or Input and
        /// reports failures only through ErrorNr on the returned result.
        /// </summary>
        public override OpPointResult CalculateCapTab_myres()
        {
            OpPointResult capres = new OpPointResult();
            OHK_Design myres = new OHK_Design(Input, Options);
            int res = -10;
            try
            {
                res = myres.Invoke(false);
            }
            catch (Exception)
            {
                // Unlike CalculateSingle, no message is kept; only the code reaches the caller.
                res = (int)enFatalErrors.InternalMbaseDll2;
            }

            if (res < 0)
            {
                capres.ErrorNr = res;
            }
            else
            {
                // A non-negative result with an empty type name still counts as failure and gets
                // FatalOpPointXY.
                if (myres.Output.o_T1.Trim() != "")
                {
                    capres.CRStep = Input.CapReg.ToString() + "%";
                    capres.ComprType = myres.Output.o_T1.Trim();
                    capres.Capacity = myres.Output.o_Q1;
                    capres.CapacityEvap = myres.Output.o_QU1;
                    capres.CapacityStnd = myres.Output.o_QN1;
                    capres.CapacityCond = myres.Output.o_QC1;
                    capres.CapacityCondH = myres.Output.o_QH1;
                    capres.OpMode = enOpMode.Standard;
                    // Same pulley rule as CalculateSingle: a zero o_OP1 means 1 (coupling).
                    if (myres.Output.o_OP1 == 0)
                    {
                        capres.MotorPulley = 1;
                    }
                    else
                    {
                        capres.MotorPulley = myres.Output.o_MP1;
                    }
                    capres.PowerConsum = myres.Output.o_P1;
                    capres.COP = myres.Output.o_E1;
                    capres.COPStnd = myres.Output.o_EN1;
                    capres.DisplaceVol = myres.Output.o_VG1;
                    capres.ComprRPM = myres.Output.o_SP1;
                    capres.DrivingMotor = Math.Round(myres.Output.o_MT1, 2);
                    capres.MassFlow = myres.Output.o_M1;
                    capres.TempHotGas = myres.Output.o_TH1;
                    capres.ComprTypeMC = capres.ComprType;
                    capres.ComprTypeInt = Converter.InternalComprName(capres.ComprType, enModulID.OHK, Input.Refrigerant);
                    capres.Hint1 = myres.Output.o_Hint1;
                    capres.Hint2 = myres.Output.o_Hint2;
                    capres.GetHintTxt(Options.Lang);
                    capres.NormTxt = GetNormen();
                    capres.ShowAsercomCert = ((capres.Hint1 & (int)enHints.HiHint2_AsercomCert) == (int)enHints.HiHint2_AsercomCert);
                }
                else
                {
                    capres.ErrorNr = (int)enFatalErrors.FatalOpPointXY;
                }
            }

            return capres;
        }

        /// <summary>
        /// Returns an empty list when Output already holds a fatal error; otherwise one standard
        /// text picked by R717 or not and by IP or other unit systems.
        /// </summary>
        public override List<string> GetNormen()
        {
            List<string> norm = new List<string>();
            if (Output.FatalErrorNr == 0)
            {
                if (Input.Refrigerant == enRef.R717)
                {
                    if (Options.UnitSystem == enUnitSystem.IP)
                    {
                        norm.Add(DataBase.Token("FOHK_NormNH3US", Options.Lang));
                    }
                    else
                    {
                        norm.Add(DataBase.Token("FOHK_NormNH3", Options.Lang));
                    }
                }
                else
                {
                    if (Options.UnitSystem == enUnitSystem.IP)
                    {
                        norm.Add(DataBase.Token("FOHK_NormUS", Options.Lang));
                    }
                    else
                    {
                        norm.Add(DataBase.Token("FOHK_Norm", Options.Lang));
                    }
                }
            }
            return norm;
        }

        public override void GetPresetList()
        {
            // A new list replaces the old one on each call, so entries from earlier calls are not
            // kept.
            Output.PresetProperties = new List<PresetProperties>();
            GetPresetList_Fill("LEIST");
            GetPresetList_Fill("REF");
            GetPresetList_Fill("BEZTEMP");
            // The evaporating and condensing presets are left out in the table view and in PAR or
            // EER mode.
            if (Input.CurrTabView != enTabView.TAB && !Input.ModePAR && !Input.ModeEER)
            {
                GetPresetList_Fill("TEMP0");
                GetPresetList_Fill("TEMPC");
            }
            GetPresetList_Fill("TEMPL");
            GetPresetList_Fill("TEMPS");
            GetPresetList_Fill("TEMPN");
            GetPresetList_Fill("DRIVE");
            // Capacity regulation is listed only without FC, the same condition that controls its
            // dropdown's visibility.
            if (Input.FCType == enFCType.WithoutFC)
            {
                GetPresetList_Fill("CR");
            }
            if (Input.ModeACC == true)
            {
                GetPresetList_Fill("ACC");
            }
        }

        public override void GetResultMatrix()
        {
            // Rebuilt from scratch: header, then rows in display order, then logo and overview at
            // the end.
            Output.ResMatrix.Mx.Clear();

            GetResultMatrix_Head();

            GetResultMatrix_Row("GLOB_KLeis");
            GetResultMatrix_Row("GLOB_KLeisN");
            GetResultMatrix_Row("GLOB_VdpfL");
            GetResultMatrix_Row("FOHK_LAufn");
            // Heat-loss setting picks the condenser row variant; GetCapTabRange makes the same
            // QH/QC choice.
            if (Options.CalcWithHeatLoss)
            {
                GetResultMatrix_Row("GLOB_QH2");
            }
            else
            {
                GetResultMatrix_Row("GLOB_QC2");
            }
            if (Input.ModePAR == true)
            {
                GetResultMatrix_Row("PAR_outPct");
            }
            GetResultMatrix_Row("GLOB_LZ");
            GetResultMatrix_Row("GLOB_LZN");
            GetResultMatrix_Row("GLOB_Mass");
            // The drive row is built here rather than by GetResultMatrix_Row: an empty first cell,
            // a label cell, then one cell per calculated result.
            List<ResultMatrixCell> row = new List<ResultMatrixCell>();
            ResultMatrixCell rowdata = new ResultMatrixCell();
            row.Add(rowdata);
            rowdata = new ResultMatrixCell();
            rowdata.Text1 = DataBase.Token("GLOB_Betr", Options.Lang);
            row.Add(rowdata);
            foreach (OpPointResult or in Output.CalcResList)
            {
                rowdata = new ResultMatrixCell();
                if (or.ErrorNr == 0)
                {
                    // A pulley value of 1 shows as coupling "(1:1)"; above 1 as belt with the
                    // value in millimetres, for example 190 gives "(190 mm)"; below 1 as "indiv.".
                    if (or.MotorPulley == 1)
                    {
                        rowdata.Text1 = DataBase.Token("FOHK_Kupplg", Options.Lang) + " (1:1)";
                    }
                    else
                    {
                        if (or.MotorPulley > 1)
                        {
                            rowdata.Text1 = DataBase.Token("FOHK_Riemen", Options.Lang);
                            rowdata.Text1 = rowdata.Text1 + " (" + (or.MotorPulley).ToString("0") + " mm)";
                        }
                        else
                        {
                            rowdata.Text1 = "indiv.";
                        }
                    }
                }
                else
                {
                    // A result with an error shows "--" so the column stays aligned with the
                    // others.
                    rowdata.Text1 = "--";
                }
                row.Add(rowdata);
            }
            Output.ResMatrix.Mx.Add(row);
            GetResultMatrix_Row("FOHK_VDreh");
            // The motor row is left out when the country code is exactly "US".
            if (Options.CountryCode != "US")
            {
                GetResultMatrix_Row("FOHK_Motor");
            }
            GetResultMatrix_Row("GLOB_HGTemp");

            GetResultMatrix_Logo();
            GetResultMatrix_Ovw();
        }

        public override GetRefrigerantsListResult GetRefrigerantsList(bool reset = false)
        {
            // Six refrigerants in fixed order; R404A is the default, matching InitInputData.
            GetRefrigerantsListResult res = new GetRefrigerantsListResult();
            int index_last = -1;
            int index_def = -1;
            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            //create dropbox list
            GetRefrigerantsList_Fill(res, enRef.R134a, ref index_last);
            GetRefrigerantsList_Fill(res, enRef.R404A, ref index_last);

            // index_def takes index_last as it stands right after R404A is added, so R404A becomes
            // the fallback selection.
            index_def = index_last;

            GetRefrigerantsList_Fill(res, enRef.R407A, ref index_last);
            GetRefrigerantsList_Fill(res, enRef.R407F, ref index_last);
            GetRefrigerantsList_Fill(res, enRef.R507A, ref index_last);
            GetRefrigerantsList_Fill(res, enRef.R717, ref index_last);

            // Falls back to R404A and raises the auto-change warning when reset is requested or no
            // item was selected.
            if (reset || res.NewItemIndex < 0)
            {
                res.NewItemIndex = index_def;
                res.WarningAutoChange = true;
            }
            return res;
        }

        protected override bool GetComprList_OilMarker(string type = "")
        {
            // The type argument is ignored; the result depends only on whether the country group
            // is US.
            if (Options.CountryGroup != enCountryGroup.US)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override string GetComprList_Sql()
        {
            // Builds the product query: module, refrigerant column marked 'X', series, edition
            // clause and software flag, ordered by comprid.
            string edition_not_edition = GetSql_EditionNotEdition();
            string series = "";
            // R717 compressors come from the WA series, every other refrigerant from STD;
            // GetComprData_Series maps the same two codes.
            if (Input.Refrigerant == enRef.R717)
            {
                series = " and series like 'WA' ";
            }
            else
            {
                series = " and series like 'STD' ";
            }

            return " select * from product "
                + " where modul like '" + Input.ModulID.ToString() + "' "
                + " and " + Ref(Input.Refrigerant) + " like 'X' "
                + series
                + edition_not_edition
                + " and software like '1' "
                + " order by comprid ";
        }

        protected override bool GetComprList_IsDefCompr(string type)
        {
            // Exactly these two type names count as the default compressor; any other string
            // returns false.
            if (type == "4N.2" || type == "W4NA")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override enSeries GetComprData_Series(string sr)
        {
            enSeries ser = enSeries.Standard;
            {
                // "WA" maps to OHK_WA; "STD" and any unknown code give Standard.
                switch (sr)
                {
                    case "STD":
                        ser = enSeries.Standard;
                        break;
                    case "WA":
                        ser = enSeries.OHK_WA;
                        break;
                    default:
                        break;
                }
            }
            return ser;
        }

        public override double GetTempLiquidEdit_relSI()
        {
            // PAR mode uses 2 as the SI liquid default, other modes 0.
            if (Input.ModePAR)
            {
                return 2;
            }
            else
            {
                return 0;
            }
        }

        public override double GetTempLiquidEdit_relIP()
        {
            // PAR mode uses 5 as the IP liquid default, other modes 15.
            if (Input.ModePAR)
            {
                return 5;
            }
            else
            {
                return 15;
            }
        }

        public override GetSucTempModeListResult GetSucTempModeList(bool reset = true)
        {
            GetSucTempModeListResult res = new GetSucTempModeListResult();
            int index_last = -1;
            int index_def = -1;
            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            //create dropbox list
            GetSucTempModeList_Fill(res, enSucTempMode.SuctionSuperheat, ref index_last);
            // For R717 the superheat entry becomes the default, for all other refrigerants the
            // suction-temperature entry.
            if (Input.Refrigerant == enRef.R717)
            {
                index_def = index_last;
            }
            GetSucTempModeList_Fill(res, enSucTempMode.SuctionTemp, ref index_last);
            if (Input.Refrigerant != enRef.R717)
            {
                index_def = index_last;
            }
            bool changedef = false;
            // When reset is true, a refrigerant change across the R717 boundary forces the default
            // even if an item was still selected.
            if (reset == true)
            {
                if (Input.Refrigerant == enRef.R717 && Input.LastRefrigerant != enRef.R717
                 || Input.Refrigerant != enRef.R717 && Input.LastRefrigerant == enRef.R717)
                {
                    changedef = true;
                }
            }

            if (res.NewItemIndex < 0 || changedef == true)
            {
                res.NewItemIndex = index_def;
                res.WarningAutoChange = true;
            }

            // The chosen entry is written back to Input.SucTempMode; this indexing expects
            // NewItemIndex to point into Data.
            Input.SucTempMode = res.Data[res.NewItemIndex].type;
            return res;
        }

        public override GetSubcMethodListResult GetSubcMethodList(bool reset = true)
        {
            GetSubcMethodListResult res = new GetSubcMethodListResult();
            int index_last = -1;
            int index_def = -1;
            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            //create dropbox list
            GetSubcMethodList_Fill(res, enSubcMethod.Standard, ref index_last);
            // Standard is added first and is the default; the two subcooler methods are offered
            // only for non-R717 refrigerants.
            index_def = index_last;
            if (Input.Refrigerant != enRef.R717)
            {
                GetSubcMethodList_Fill(res, enSubcMethod.externalSC, ref index_last);
            }
            if (Input.Refrigerant != enRef.R717)
            {
                GetSubcMethodList_Fill(res, enSubcMethod.innerHtEx, ref index_last);
            }
            if (res.NewItemIndex < 0)
            {
                res.NewItemIndex = index_def;
                res.WarningAutoChange = true;
            }
            return res;
        }

        public override GetCapacityRegulationListResult GetCapacityRegulationList()
        {
            GetCapacityRegulationListResult res = new GetCapacityRegulationListResult();
            int index_last = -1;
            int index_def = -1;
            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;
            // Hidden when an FC is fitted; the list is still filled with at least the 100 entry.
            res.Visible = (Input.FCType == enFCType.WithoutFC);

            //create dropbox list
            GetCapacityRegulationList_Fill(res, 100, ref index_last);
            index_def = index_last;
            // Part-load steps are offered only to BIM users, without capacity preselection and
            // without FC; they come from the CRCount of the current compressor type.
            if (Options.UserGroup == enUserGroup.BIM && !Input.Flags_PreselCapa && Input.FCType == enFCType.WithoutFC)
            {
                string type = (string)Input.ComprType.Clone();
                ComprDataResult cdata = GetComprData(type);
                // For example CRCount 4 gives 100, 75, 50, 25, and 33 gives 100, 75, 50; 5 or an
                // unknown count leaves only 100.
                switch (cdata.CRCount)
                {
                    case 5:
                        break;
                    case 2:
                        GetCapacityRegulationList_Fill(res, 50, ref index_last);
                        break;
                    case 3:
                        GetCapacityRegulationList_Fill(res, 66, ref index_last);
                        GetCapacityRegulationList_Fill(res, 33, ref index_last);
                        break;
                    case 33:
                        GetCapacityRegulationList_Fill(res, 75, ref index_last);
                        GetCapacityRegulationList_Fill(res, 50, ref index_last);
                        break;
                    case 4:
                        GetCapacityRegulationList_Fill(res, 75, ref index_last);
                        GetCapacityRegulationList_Fill(res, 50, ref index_last);
                        GetCapacityRegulationList_Fill(res, 25, ref index_last);
                        break;
                    case 6:
                        GetCapacityRegulationList_Fill(res, 83, ref index_last);
                        GetCapacityRegulationList_Fill(res, 66, ref index_last);
                        GetCapacityRegulationList_Fill(res, 50, ref index_last);
                        GetCapacityRegulationList_Fill(res, 33, ref index_last);
                        GetCapacityRegulationList_Fill(res, 17, ref index_last);
                        break;
                    default:
                        break;
                }
            }
            // Falls back to 100 with the auto-change warning when the current value is not in the
            // list.
            if (res.NewItemIndex < 0)
            {
                res.NewItemIndex = index_def;
                res.WarningAutoChange = true;
            }
            return res;
        }

        public override double GetCapacityEdit_CapaSI()
        {
            // Default capacity in SI: 150 in PAR mode, otherwise 28 as in InitInputData.
            if (Input.ModePAR == true)
            {
                return 150;
            }
            else
            {
                return 28;
            }
        }

        public override double GetCapacityEdit_CapaIP()
        {
            // Default capacity in IP: 800 in PAR mode, otherwise 95.
            if (Input.ModePAR == true)
            {
                return 800;
            }
            else
            {
                return 95;
            }
        }

        public override EditResult GetTemp0Edit(bool reset = true)
        {
            EditResult edi = new EditResult();
            edi.Min = -200.0;
            edi.Max = 200.0;
            // reset is passed by ref so the min/max check can change it before the branch below.
            GetEdit_CheckMinMax(edi, ref reset, Input.Temp0);
            if (reset == true)
            {
                // Reset values depend on R717; for R717 the values passed to GetEdit_Fill are 0.0
                // and 30.0, otherwise -10.0 and 20.0.
                if (Input.Refrigerant == enRef.R717)
                {
                    GetEdit_Fill(edi, 0.0, 30.0);
                }
                else
                {
                    GetEdit_Fill(edi, -10.0, 20.0);
                }
            }
            else
            {
                edi.Value = Input.Temp0;
            }
            edi.Text = Dbl2Str(edi.Value);
            edi.Unit = Units(enUnits.T);
            // The editor value is written back so Input and the displayed text stay equal.
            Input.Temp0 = edi.Value;
            return edi;
        }

        public override EditResult GetTempCondEdit(bool reset = true)
        {
            EditResult edi = new EditResult();
            edi.Min = -200.0;
            edi.Max = 200.0;
            GetEdit_CheckMinMax(edi, ref reset, Input.TempCond);
            if (reset == true)
            {
                // Same pattern as GetTemp0Edit, with its own pair of reset values for R717 and
                // other refrigerants.
                if (Input.Refrigerant == enRef.R717)
                {
                    GetEdit_Fill(edi, 50.0, 120.0);
                }
                else
                {
                    GetEdit_Fill(edi, 45.0, 110.0);
                }
            }
            else
            {
                edi.Value = Input.TempCond;
            }
            edi.Text = Dbl2Str(edi.Value);
            edi.Unit = Units(enUnits.T);
            // The editor value is written back into Input.TempCond so both hold the same number.
            Input.TempCond = edi.Value;
            return edi;
        }

        public override double GetTempSuctionEdit_Value(bool abs, bool si)
        {
            double value = 0;
            // Absolute mode returns 65 for non-SI and 20 for SI, whatever the refrigerant.
            if (abs == true)
            {
                if (si == false)
                {
                    value = 65;
                }
                else
                {
                    value = 20;
                }
            }
            else
            {
                // Relative mode returns 1 for R717 in both unit systems; other refrigerants get 20
                // for non-SI and 10 for SI.
                if (Input.Refrigerant == enRef.R717)
                {
                    if (si == false)
                    {
                        value = 1;
                    }
                    else
                    {
                        value = 1;
                    }
                }
                else
                {
                    if (si == false)
                    {
                        value = 20;
                    }
                    else
                    {
                        value = 10;
                    }
                }
            }
            return value;
        }

        public override bool GetTempSuctionEdit_Reset(bool reset)
        {
            bool reset1 = false;
            if (reset == true)
            {
                // A reset happens only when asked and either the refrigerant crossed the R717
                // boundary or refchanged is false, that is the last change came from the suction
                // mode.
                if (Input.Refrigerant == enRef.R717 && Input.LastRefrigerant != enRef.R717
                 || Input.Refrigerant != enRef.R717 && Input.LastRefrigerant == enRef.R717
                 || refchanged == false)
                {
                    reset1 = true;
                }
            }
            return reset1;
        }

        public override GetComprRpmListResult GetComprRpmList(bool reset = false)
        {
            GetComprRpmListResult res = new GetComprRpmListResult();
            int index_last = -1;
            int index_def = -1;
            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            //create dropbox list
            GetComprRpmList_Fill(res, 1450, ref index_last);
            index_def = index_last;
            GetComprRpmList_Fill(res, 1750, ref index_last);
            if (Options.UnitSystem == enUnitSystem.IP)
            {
                index_def = index_last;
            }

            if (res.NewItemIndex < 0)
            {
                res.NewItemIndex = index_def;
                res.WarningAutoChange = true;
            }
            return res;
        }

        public override EditResult GetComprRpmEdit(bool reset = true)
        {
            EditResult edi = new EditResult();
            // Only an individual drive gets an editable rpm in 500 to 2000; otherwise the editor
            // shows a disabled "Auto" with value 0.
            if (Input.DriveIndiv == true)
            {
                edi.Min = 500.0;
                edi.Max = 2000.0;
                GetEdit_CheckMinMax(edi, ref reset, Input.ComprRPM);
                if (reset == true)
                {
                    float val = 0;
                    // A direct coupling takes the motor speed unchanged; a belt drive looks up the
                    // compressor speed from the pulley diameter.
                    if (Input.DriveType == enDriveType.Kupplung)
                    {
                        val = (float)Input.MotorRPM;
                    }
                    else
                    {
                        // A motor speed of 1450 uses the first table and any other speed the
                        // second; for example 1450 with diameter 190 gives 1165, other speeds with
                        // 130 give 977.
                        if (Input.MotorRPM == 1450)
                        {
                            switch (Input.DriveDiameter)
                            {
                                case 130:
                                    val = 809;
                                    break;
                                case 150:
                                    val = 906;
                                    break;
                                case 170:
                                    val = 1036;
                                    break;
                                case 190:
                                    val = 1165;
                                    break;
                                case 210:
                                    val = 1295;
                                    break;
                                case 230:
                                    val = 1450;
                                    break;
                                case 250:
                                    val = 1618;
                                    break;
                                // A diameter not in the table falls back to 1450 here and to 1750
                                // in the other table.
                                default:
                                    val = 1450;
                                    break;
                            }
                        }
                        else
                        {
                            switch (Input.DriveDiameter)
                            {
                                case 130:
                                    val = 977;
                                    break;
                                case 150:
                                    val = 1094;
                                    break;
                                case 170:
                                    val = 1250;
                                    break;
                                case 190:
                                    val = 1406;
                                    break;
                                case 210:
                                    val = 1563;
                                    break;
                                case 230:
                                    val = 1750;
                                    break;
                                case 250:
                                    val = 1750;
                                    break;
                                default:
                                    val = 1750;
                                    break;
                            }
                        }
                    }
                    // The same value is passed twice to GetEdit_Fill.
                    GetEdit_Fill(edi, val, val);
                }
                else
                {
                    edi.Value = Input.ComprRPM;
                }
                edi.Text = Dbl2Str(edi.Value);
                edi.Unit = Units(enUnits.rpm);
            }
            else
            {
                edi.Min = 0;
                edi.Max = 0;
                edi.Value = 0;
                edi.Text = "Auto";
                edi.Unit = "";
                edi.Enabled = false;
            }
            // In PAR mode the rpm comes from the dropdown, so the editor must not overwrite
            // Input.ComprRPM.
            if (Input.ModePAR == false)
            {
                Input.ComprRPM = edi.Value;
            }
            return edi;
        }

        public override CheckResult GetExpandedLimitsCheck(bool reset = true)
        {
            CheckResult che = new CheckResult();
            // Only BIM users see and can change the check; for others it is hidden and forced to
            // false.
            if (Options.UserGroup == enUserGroup.BIM)
            {
                che.Visible = true;
                che.Enabled = true;
                che.Value = Input.Flags_ExpLimits;
            }
            else
            {
                che.Visible = false;
                che.Enabled = false;
                che.Value = false;
            }
            // Writing the value back clears the flag for non-BIM users even if it was set before.
            Input.Flags_ExpLimits = che.Value;
            return che;
        }

        public override string GetLimitsDrawingData_Opmode(string compr)
        {
            // Every compressor gets "STD", whatever the compr argument.
            return "STD";
        }

        public override SchemaDrawingDataResult GetSchemaDrawing_Points()
        {
            // Each point is a schema point id, an empty text and two numbers; the four added here
            // appear in both layouts.
            SchemaDrawingDataResult res = new SchemaDrawingDataResult();
            //STD
            res.FileName = "schema_velvora_stnd";
            res.AddPoint(enSchemaPoint.note, "", 2, 216);
            res.AddPoint(enSchemaPoint.t1, "", 352, 144);
            res.AddPoint(enSchemaPoint.t3, "", 352, 80);
            res.AddPoint(enSchemaPoint.t10, "", 352, 197);

            // The CO2 transcritical mode has its own drawing and two extra points; every other
            // mode gets the four points below.
            if (Input.OpMode == enOpMode.VELVORA_CO2transcr)
            {
                res.FileName = "schema_velvora_co2trans";
                res.AddPoint(enSchemaPoint.t7, "", 60, 28);
                res.AddPoint(enSchemaPoint.t9, "", 120, 216);
            }
            else
            {
                // Later assignments win: an R717 refrigerant replaces the subcooler drawing chosen
                // just before.
                if (Input.SubcMethod == enSubcMethod.externalSC)
                {
                    res.FileName = "schema_velvora_extwt";
                }
                if (Input.SubcMethod == enSubcMethod.innerHtEx)
                {
                    res.FileName = "schema_velvora_intwt";
                }
                if (Input.Refrigerant == enRef.R717)
                {
                    res.FileName = "schema_ohk_nh3_stnd";
                }
                res.AddPoint(enSchemaPoint.t5, "", 115, 64);
                res.AddPoint(enSchemaPoint.t7, "", 2, 128);
                res.AddPoint(enSchemaPoint.t8, "", 140, 210);
                res.AddPoint(enSchemaPoint.t9, "", 250, 216);
            }
            return res;
        }

        public override UILogicBase GetUILogic()
        {
            // Each call returns a new UI logic object bound to this calculation.
            return new UILogicOHK(this);
        }

        public override void GetCapTabRange()
        {
            string extra = "OTHER";
            // Defaults are reloaded when the stored unit system is empty or differs, the extra
            // marker is not "OTHER", or either condensing list is null or empty.
            if (Input.CapTab_UnitSystem == "" ||
                Input.CapTab_UnitSystem != Options.UnitSystem.ToString() ||
                Input.CapTab_Extra != extra ||
                Input.CapTab_TempCond == null ||
                Input.CapTab_TempCond.Count == 0 ||
                Input.CapTab_TempCond_List == null ||
                Input.CapTab_TempCond_List.Count == 0)
            {
                GetCapTabRange_Default();
                Input.CapTab_Extra = "OTHER";
                // Result keys are cleared and refilled in display order; the heat-loss setting
                // picks QH or QC, as GetResultMatrix does.
                Input.CapTab_Results.Clear();
                Input.CapTab_Results.Add("Q");
                Input.CapTab_Results.Add("QN");
                Input.CapTab_Results.Add("P");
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
                Input.CapTab_Results.Add("SP");
            }
        }

        public override Dictionary<string, string> GetAccKindList()
        {
            Dictionary<string, string> list = new Dictionary<string, string>();
            // The list has a single entry, motor coupling, and Input.Acc_Kind is set to it so the
            // selection always matches the only option.
            list.Add(enAccKind.MotorCoupl.ToString(), Converter.AccKindToken(enAccKind.MotorCoupl, Options.Lang));

            Input.Acc_Kind = enAccKind.MotorCoupl;

            return list;
        }

        protected override string GetPdfFilenameTemplate()
        {
            // Forwards to the static overload so callers without an instance can build the same
            // name.
            return GetPdfFilenameTemplate(Input);
        }

        public static string GetPdfFilenameTemplate(CalculationInput input)
        {
            // The PDF file name uses the same template as the VELVORA calculation.
            return CalculationVELVORA.GetPdfFilenameTemplate(input);
        }

        #endregion Functions
    }
}
