/*
 * Adapts the shared calculation framework to one compressor module: it seeds default inputs,
 * reacts to change events on Input by resetting dependent inputs and refreshing edit fields and
 * option lists, and builds the lists offered for method, refrigerant, series, compressor kind,
 * motor series, operating mode and capacity steps. CalculateSingle and CalculateCapTab_myres hand
 * Input and Options to a VELVORA_Design object, call Invoke, and copy the fields of its Outputs1
 * and Outputs2 into OpPointResult records; a negative return code becomes an error number and
 * text. Most list and edit builders both return a result and write the chosen value back into
 * Input, so later builders and calculations read what earlier ones settled. The refchanged field
 * ties the refrigerant and suction-mode handlers to the suction-temperature reset rule, and
 * LastOpMode, written by a calculation, feeds the limits drawing.
 */
using System;
/* 
 * Schnittstelle zur 1100er Dll für Calc und CalcCloud
 * 
 */

using System.Collections.Generic;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using TordalioTypes.Queries;
using Microsoft.ApplicationInsights.Extensibility;

namespace Tordalio
{
    /// <summary>
    /// Module-specific calculation. It overrides the base class hooks for default inputs, event
    /// wiring, the compressor query, the result layout, and option visibility. Input, Output,
    /// Options and the helper methods it calls come from CalculationBase.
    /// </summary>
    public class CalculationVELVORA : CalculationBase
    {
        /// <summary>
        /// Set to true by the refrigerant handler and to false by the suction-mode handler.
        /// GetTempSuctionEdit_Reset reads it to decide whether a requested reset of the suction
        /// temperature edit goes through.
        /// </summary>
        private bool refchanged;
        /// <summary>
        /// Optional telemetry sink. When it is null, the ?. calls skip tracking, and the using
        /// block gets a null resource, which C# accepts without calling Dispose.
        /// </summary>
        private readonly TelemetryClient telemetryClient;

        /// <summary>
        /// Runs the base defaults first, then overwrites them with this module's starting point.
        /// The capacity of 16 equals the non-PAR SI default returned by GetCapacityEdit_CapaSI, and
        /// the suction temperature starts in absolute mode rather than as superheat.
        /// </summary>
        protected override void InitInputData()
        {
            base.InitInputData();

            Input.ModulID = enModulID.VELVORA;
            Input.Refrigerant = enRef.R134a;
            Input.Series = enSeries.Standard;
            Input.Flags_PreselCapa = true;
            Input.Capacity = 16;

            Input.Temp0 = -10;
            Input.TempCond = 45;
            Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
            Input.TempLiquid = 0;
            Input.SucTempMode = enSucTempMode.SuctionTemp;
            Input.TempSuction = 20;

            Input.FCType = enFCType.WithoutFC;
        }

        /// <summary>
        /// Only detaches the input event handlers registered by RegisterInputEvents; it does not
        /// call a base Dispose.
        /// </summary>
        public override void Dispose()
        {
            UnregisterInputEvents();
        }

        /// <summary>
        /// Must list the same events and handlers as RegisterInputEvents. Removing with a new
        /// delegate instance works because delegates compare equal by target and method, and
        /// removing a handler that was never added has no effect.
        /// </summary>
        protected override void UnregisterInputEvents()
        {
            base.UnregisterInputEvents();
            Input.Flags_PreselCapaChanged -= new EventHandler(Input_Flags_PreselCapaChanged);
            Input.RefrigerantChanged -= new EventHandler(Input_RefrigerantChanged);
            Input.Flags_UsefulSuperheatChanged -= new EventHandler(Input_Flags_UsefulSuperheatChanged);
            Input.SeriesChanged -= new EventHandler(Input_SeriesChanged);
            Input.ComprKindChanged -= new EventHandler(Input_ComprKindChanged);
            Input.OpModeChanged -= new EventHandler(Input_OpModeChanged);
            Input.LiqTempModeChanged -= new EventHandler(Input_LiqTempModeChanged);
            Input.CapRegChanged -= new System.EventHandler(Input_CapRegChanged);
            Input.SucTempModeChanged -= new System.EventHandler(Input_SucTempModeChanged);
            Input.ModePARChanged -= new EventHandler(Input_ModePARChanged);
            Input.CalcMethodChanged -= new EventHandler(Input_CalcMethodChanged);
            Input.SubcMethodChanged -= new EventHandler(Input_SubcMethodChanged);
            Input.UsageTypeChanged -= new EventHandler(Input_UsageTypeChanged);
            Input.SelPerCompr1Changed -= new EventHandler(Input_SelPerCompr1Changed);
            Input.SelPerCompr2Changed -= new EventHandler(Input_SelPerCompr2Changed);
        }

        /// <summary>
        /// Base handlers are attached first, then this module's. Each handler below runs when the
        /// matching Input property raises its Changed event.
        /// </summary>
        protected override void RegisterInputEvents()
        {
            base.RegisterInputEvents();

            Input.Flags_PreselCapaChanged += new System.EventHandler(Input_Flags_PreselCapaChanged);
            Input.RefrigerantChanged += new EventHandler(Input_RefrigerantChanged);
            Input.Flags_UsefulSuperheatChanged += new EventHandler(Input_Flags_UsefulSuperheatChanged);
            Input.SeriesChanged += new EventHandler(Input_SeriesChanged);
            Input.ComprKindChanged += new EventHandler(Input_ComprKindChanged);
            Input.OpModeChanged += new EventHandler(Input_OpModeChanged);
            Input.LiqTempModeChanged += new EventHandler(Input_LiqTempModeChanged);
            Input.CapRegChanged += new System.EventHandler(Input_CapRegChanged);
            Input.SucTempModeChanged += new System.EventHandler(Input_SucTempModeChanged);
            Input.ModePARChanged += new EventHandler(Input_ModePARChanged);
            Input.CalcMethodChanged += new EventHandler(Input_CalcMethodChanged);
            Input.SubcMethodChanged += new EventHandler(Input_SubcMethodChanged);
            Input.UsageTypeChanged += new EventHandler(Input_UsageTypeChanged);
            Input.SelPerCompr1Changed += new EventHandler(Input_SelPerCompr1Changed);
            Input.SelPerCompr2Changed += new EventHandler(Input_SelPerCompr2Changed);
        }

        /// <summary>
        /// In PAR mode it reads NumbOfCompr1 and discards the value, so the only effect is whatever
        /// the property getter itself does. Outside PAR mode nothing happens.
        /// </summary>
        private void Input_SelPerCompr1Changed(object sender, EventArgs e)
        {
            if (Input.ModePAR)
            {
                _ = Input.NumbOfCompr1;
            }
        }

        /// <summary>
        /// Same as the handler for the first selection, but for NumbOfCompr2.
        /// </summary>
        private void Input_SelPerCompr2Changed(object sender, EventArgs e)
        {
            if (Input.ModePAR)
            {
                _ = Input.NumbOfCompr2;
            }
        }

        /// <summary>
        /// Keeps the subcooler flag and the useful-superheat flag in step with the chosen
        /// subcooling method. For example, externalSC gives Flags_Subcooler true and
        /// Flags_UsefulSuperheat false, innerHtEx gives both true, and Standard gives both false.
        /// </summary>
        private void Input_SubcMethodChanged(object sender, EventArgs e)
        {
            Input.Flags_Subcooler = (Input.SubcMethod == enSubcMethod.externalSC || Input.SubcMethod == enSubcMethod.innerHtEx);
            if (Input.SubcMethod == enSubcMethod.innerHtEx)
            {
                Input.Flags_UsefulSuperheat = true;
            }
            else
            {
                Input.Flags_UsefulSuperheat = false;
            }
        }

        private void Input_Flags_IPUnitsChanged(object sender, EventArgs e)
        {
            Input_CalcMethodChanged(sender, e);
        }

        private void Input_CalcMethodChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Switching between PAR and single mode invalidates the operating mode, subcooling method
        /// and superheat flag, so they are reset before any list is rebuilt. The lists rebuilt
        /// afterwards depend on ModePAR: the refrigerant list drops R290 and R744 in PAR mode, and
        /// the subcooling list offers extra methods only in PAR mode.
        /// </summary>
        private void Input_ModePARChanged(object sender, EventArgs e)
        {
            Input.OpMode = enOpMode.undefined;
            Input.SubcMethod = enSubcMethod.Standard;
            Input.Flags_UsefulSuperheat = false;
            // PAR mode has no power control and starts with three compressors in circle 1. Single
            // mode uses one compressor. Circle 2 is emptied in both cases.
            if (Input.ModePAR)
            {
                Input.PowerCtrlType = enPowCtrlType.None;
                Input.SetNumbOfCompr(1, 3);
            }
            else
            {
                Input.SetNumbOfCompr(1, 1);
            }
            Input.SetNumbOfCompr(2, 0);

            GetCapacityEdit(true);
            GetRefrigerantsList();

            // In PAR mode the compressor list for circle 0, slot 0 is rebuilt for the series of
            // the compressor selected in that slot, so the offered types match the current
            // selection.
            if (Input.ModePAR)
            {
                CalculationInput.selpercomprdata ComprSelOut = Input.GetSelPerCompr(0, 0);
                enSeries ActSelSeries = this.GetComprData(ComprSelOut.Ctype).Series;
                GetComprListResult comprList = GetComprList();
                GetCircleComprList(true, 0, 0, ActSelSeries, comprList);
            }

            GetSubcMethodList();
            GetLiqTempModeList(true);

            GetTempLiquidEdit();

            GetTempSuctionEdit();

            // PAR without EER forces the single-point calculation method before the
            // operating-point matrix is rebuilt, so the matrix is built for that method.
            if (Input.ModePAR && !Input.ModeEER)
            {
                Input.CalcMethod = enCalcMethod.Points1;
            }
            GetOpPointsMatrix();

        }

        /// <summary>
        /// Mirrors the capacity regulation step into LimitTrigger_CapReg whenever CapReg changes.
        /// </summary>
        private void Input_CapRegChanged(object sender, EventArgs e)
        {
            Input.LimitTrigger_CapReg = Input.CapReg;
        }


        private void Input_CRSteplessChanged(object sender, EventArgs e)
        {
            Input.LimitTrigger_CapReg = Input.CapReg;
        }

        /// <summary>
        /// Only acts for R744. The transcritical kind switches the operating mode to transcritical.
        /// The subcritical kind switches suction input to superheat, takes its value from
        /// GetTempSuctionEdit_Value, and resets liquid input to subcooling with 0. Other
        /// refrigerants are left unchanged.
        /// </summary>
        private void Input_ComprKindChanged(object sender, EventArgs e)
        {
            if (Input.Refrigerant == enRef.R744)
            {
                if (Input.ComprKind == enComprKind.VELVORA_CO2Trans)
                {
                    Input.OpMode = enOpMode.VELVORA_CO2transcr;
                }
                if (Input.ComprKind == enComprKind.VELVORA_CO2Sub)
                {
                    Input.SucTempMode = enSucTempMode.SuctionSuperheat;
                    Input.TempSuction = GetTempSuctionEdit_Value(false, !Input.Flags_IPUnits);
                    Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
                    Input.TempLiquid = 0;
                }
            }
        }

        /// <summary>
        /// The variable-speed series always runs with an internal frequency inverter. Any other
        /// series drops all frequency-converter settings to WithoutFC, None and zero values, so no
        /// inverter values remain from an earlier selection.
        /// </summary>
        private void Input_SeriesChanged(object sender, EventArgs e)
        {
            if (Input.Series == enSeries.VELVORA_VARISPEED)
            {
                Input.PowerCtrlType = enPowCtrlType.FIInternal;
            }
            else
            {
                Input.FCType = enFCType.WithoutFC;
                Input.PowerCtrlType = enPowCtrlType.None;
                Input.FCMaxVoltage = 0;
                Input.FCMotorFrequence = 0;
                Input.FCPowerFrequence = 0;
                Input.FCVoltage = 0;
            }
        }

        /// <summary>
        /// For R744 the condensing default depends on OpMode (see GetTempCondEdit), so both
        /// temperature edits are refreshed with reset.
        /// </summary>
        private void Input_OpModeChanged(object sender, EventArgs e)
        {
            if (Input.Refrigerant == enRef.R744)
            {
                GetTemp0Edit();
                GetTempCondEdit();
            }
        }

        /// <summary>
        /// Gives the liquid edit a fresh value that fits the new mode: the gas cooler outlet mode
        /// gets 25 in SI or 75 in other unit systems, and subcooling mode gets 0.
        /// </summary>
        private void Input_LiqTempModeChanged(object sender, EventArgs e)
        {
            if (Input.LiqTempMode == enLiqTempMode.VELVORA_GasCoolOutl)
            {
                Input.TempLiquid = (Options.UnitSystem == enUnitSystem.SI) ? 25 : 75;
            }
            if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
            {
                Input.TempLiquid = (Options.UnitSystem == enUnitSystem.SI) ? 0 : 0;
            }
        }

        private void Input_Flags_UsefulSuperheatChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The condition is true whenever the new or the previous refrigerant is R744, so moving
        /// into, out of or between R744 settings refreshes the evaporating and condensing defaults.
        /// refchanged is set before the suction list and edit are rebuilt, so
        /// GetTempSuctionEdit_Reset sees the refrigerant change.
        /// </summary>
        private void Input_RefrigerantChanged(object sender, EventArgs e)
        {
            if (Input.Refrigerant == enRef.R744 || (Input.Refrigerant != enRef.R744 && Input.LastRefrigerant == enRef.R744))
            {
                GetTemp0Edit();
                GetTempCondEdit();
            }
            refchanged = true;

            GetSucTempModeList();
            GetTempSuctionEdit();
        }


        /// <summary>
        /// Clearing refchanged makes GetTempSuctionEdit_Reset accept the reset, so the suction
        /// temperature edit gets a default that fits the new suction mode.
        /// </summary>
        private void Input_SucTempModeChanged(object sender, EventArgs e)
        {
            refchanged = false;
            GetTempSuctionEdit();
        }

        private void Input_Flags_PreselCapaChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The usage type affects the condensing temperature difference, the capacity edit and the
        /// operating points, so all four are refreshed in this order.
        /// </summary>
        private void Input_UsageTypeChanged(object sender, EventArgs e)
        {
            GetTempDiffCondModeList();
            GetTempDiffCondEdit();
            GetCapacityEdit();
            GetOpPointsMatrix();
        }


        /// <summary>
        /// Adds the liquid receiver, the external frequency inverter and the general options
        /// accessories after the base accessories.
        /// </summary>
        protected override void CreateAccessories()
        {
            base.CreateAccessories();
            CreateLiquidReceiver();
            CreateExtFrequInverter();
            CreateGeneralOptions();
        }

        /// <summary>
        /// Sets ModulID in the constructor as well, so the module is known before any later
        /// initialisation. The telemetry client can only be set here.
        /// </summary>
        public CalculationVELVORA(UserData user = null, TelemetryClient telemetryClient = null) : base(user)
        {
            Input.ModulID = enModulID.VELVORA;
            this.telemetryClient = telemetryClient;
        }

        /// <summary>
        /// Tells the framework which module this calculation stands for.
        /// </summary>
        public override enModulID InheritedModule
        {
            get { return enModulID.VELVORA; }
        }

        /// <summary>
        /// Runs one design calculation and fills Output. On failure it stores the error and, unless
        /// preselection by capacity is active, builds a small matrix with links to neighbouring
        /// compressor types. On success it adds up to two results and builds the result matrix.
        /// </summary>
        public override void CalculateSingle()
        {
            // Output is cleared first so no results or errors from a previous run remain when this
            // run fails early.
            this.Output.Clear();
            // The user-group and subcooler flags are copied from Options on every run, so the
            // design object always sees the current options.
            this.Input.Flags_BIM = this.Options.UserGroup == enUserGroup.BIM;
            this.Input.Flags_OEM = this.Options.UserGroup == enUserGroup.OEM;
            this.Input.Flags_IncludeSubcooler = this.Options.IncludeSubcooler;

            VELVORA_Design velvoraDesign = new VELVORA_Design(this.Input, this.Options);
            int returnValue = 0;
            string errorTxt = "";
            try {
                // The start and end events surround the call, and the dependency operation
                // measures the Invoke itself.
                this.telemetryClient?.TrackEvent("CalculationVELVORA.CalculateSingle.velvoraDesign_Invoke-Start");
                using (this.telemetryClient?.StartOperation<DependencyTelemetry>("CalculationVELVORA.CalculateSingle.velvoraDesign_Invoke"))
                {
                    returnValue = velvoraDesign.Invoke();
                }

                this.telemetryClient?.TrackEvent("CalculationVELVORA.CalculateSingle.velvoraDesign_Invoke-End");

                // A negative code becomes a text built from the token named Err_ plus the absolute
                // code, the design object's own error text if any, and the code in brackets. For
                // example, -12 with error text "abc" gives the token text for Err_12, then ":
                // abc", then " [12]".
                if (returnValue < 0) {
                    errorTxt = DataBase.Token($"Err_{(returnValue * -1).ToString()}", this.Options.Lang);
                    if (velvoraDesign.ErrorText != "") {
                        errorTxt += ": " + velvoraDesign.ErrorText;
                    }
                    errorTxt += $" [{(returnValue * -1).ToString()}]";
                }
            }
            catch (Exception ex) {
                // Any exception from the design call is reported with this fixed code and the
                // exception message instead of propagating.
                returnValue = -999981;
                errorTxt = $"Internal Error [{ex.Message}]";
            }

            // The preset list and the user history are written on both the failure and the success
            // path, before the early return.
            GetPresetList();
            WriteUserHistory(enLoggingEvents.CALC_SINGLE);
            if (returnValue < 0) {
                this.Output.FatalErrorNr = returnValue;
                this.Output.FatalErrorTxt = errorTxt;

                // Builds two rows with one cell each. The first links to the entry after the
                // current ComprType in ComprList, and the second to the entry before it. For
                // example, with list [A, B, C] and current B, the first row links C and the second
                // links A. At either end of the list the cell stays empty.
                if (!this.Input.Flags_PreselCapa) {
                    this.Output.ResMatrix.Mx.Clear();
                    List<ResultMatrixCell> lRow = new List<ResultMatrixCell>();
                    ResultMatrixCell vorgID = new ResultMatrixCell();
                    vorgID.Text1 = "";
                    vorgID.Style = "";
                    if (this.Input.ComprList.Count > 0) {
                        // FindIndex returns -1 when ComprType is not in the list. In that case
                        // this test passes, and the link points to the first list entry.
                        int actindex = this.Input.ComprList.FindIndex(typ => typ == this.Input.ComprType);
                        if (actindex < this.Input.ComprList.Count - 1) {
                            vorgID = new ResultMatrixCell();
                            vorgID.Special = "TYPVORG_GR";
                            vorgID.Link = this.Input.ComprList[actindex + 1];
                        }
                    }
                    lRow.Add(vorgID);
                    this.Output.ResMatrix.Mx.Add(lRow);
                    lRow = new List<ResultMatrixCell>();
                    vorgID = new ResultMatrixCell();
                    vorgID.Text1 = "";
                    vorgID.Style = "";
                    if (this.Input.ComprList.Count > 0) {
                        int actindex = this.Input.ComprList.FindIndex(typ => typ == this.Input.ComprType);
                        // With index -1 or 0 there is no previous entry, so the second cell stays
                        // empty.
                        if (actindex > 0) {
                            vorgID = new ResultMatrixCell();
                            vorgID.Special = "TYPVORG_KL";
                            vorgID.Link = this.Input.ComprList[actindex - 1];
                        }
                    }
                    lRow.Add(vorgID);
                    this.Output.ResMatrix.Mx.Add(lRow);
                }
                return;
            }
            // The first result is added only when the design returned a compressor type name in
            // Outputs1.
            if (velvoraDesign.Outputs1.Output_T.Trim() != "") {
                OpPointResult newResult = new OpPointResult();
                // The capacity step text depends on the power control. Without control it is
                // "100%". With stepped or stepless regulation it is the absolute CapReg, so a
                // CapReg of -50 gives "50%". With an inverter it is the frequency formatted in Hz.
                // Any other type leaves CRStep unset.
                switch (this.Input.PowerCtrlType) {
                    case enPowCtrlType.None:
                        newResult.CRStep = "100%";
                        break;
                    case enPowCtrlType.CRStepless:
                    case enPowCtrlType.CRSteps:
                        newResult.CRStep = Math.Abs(this.Input.CapReg).ToString() + "%";
                        break;
                    case enPowCtrlType.FIInternal:
                    case enPowCtrlType.FIExternal:
                        newResult.CRStep = ResDbl(velvoraDesign.Outputs1.Output_FCF, enUnits.Hz, true);
                        break;
                    default:
                        break;
                }
                newResult.CRStepNo = 1;
                newResult.ComprType = velvoraDesign.Outputs1.Output_T.Trim();
                newResult.OpMode = OpModeFromDLL(velvoraDesign.Outputs1.Output_OP, newResult.ComprType);
                newResult.FCFrequence = velvoraDesign.Outputs1.Output_FCF;
                // Nullable outputs become 0 through GetValueOrDefault when the design did not
                // provide them.
                newResult.FCFrequenceMin = velvoraDesign.Outputs1.Output_FCFmin.GetValueOrDefault();
                newResult.FCFrequenceMax = velvoraDesign.Outputs1.Output_FCFmax.GetValueOrDefault();
                newResult.Capacity = velvoraDesign.Outputs1.Output_Q;
                newResult.CapacityMin = velvoraDesign.Outputs1.Output_Qmin.GetValueOrDefault();
                newResult.CapacityMax = velvoraDesign.Outputs1.Output_Qmax.GetValueOrDefault();
                newResult.CapacityEvap = velvoraDesign.Outputs1.Output_QU;
                newResult.CapacityStnd = velvoraDesign.Outputs1.Output_QN.GetValueOrDefault();
                newResult.CapacityCond = velvoraDesign.Outputs1.Output_QC.GetValueOrDefault();
                newResult.CapacityCondH = velvoraDesign.Outputs1.Output_QH.GetValueOrDefault();
                newResult.PowerConsum = velvoraDesign.Outputs1.Output_P.GetValueOrDefault();
                newResult.CurrentConsum = velvoraDesign.Outputs1.Output_I.GetValueOrDefault();
                newResult.CosinusPhi = velvoraDesign.Outputs1.Output_COS.GetValueOrDefault();
                newResult.COP = velvoraDesign.Outputs1.Output_E.GetValueOrDefault();
                newResult.COPStnd = velvoraDesign.Outputs1.Output_EN.GetValueOrDefault();
                newResult.DisplaceVol = velvoraDesign.Outputs1.Output_VG;
                newResult.MassFlow = velvoraDesign.Outputs1.Output_M;
                newResult.TempHotGas = velvoraDesign.Outputs1.Output_TH;
                newResult.OptimCondPress = velvoraDesign.Outputs1.Output_PC;
                // GetMotorData must run before ComprTypeMC is built, because that name is the type
                // followed by "-" and the MotorCode that GetMotorData sets.
                GetMotorData(newResult);
                newResult.ComprTypeMC = newResult.ComprType + "-" + newResult.MotorCode;
                newResult.ComprTypeInt = Converter.InternalComprName(newResult.ComprType, enModulID.VELVORA, this.Input.Refrigerant);
                // Only the first result writes the internal compressor name back into Input.
                // GetResultMatrix and the list builders that follow read Input.ComprType.
                this.Input.ComprType = newResult.ComprTypeInt;
                // Each result carries the hint bits from both outputs, Hint1 from Outputs1 and
                // Hint2 from Outputs2, before the hint texts are resolved in the output language.
                newResult.Hint1 = velvoraDesign.Outputs1.Output_Hint;
                newResult.Hint2 = velvoraDesign.Outputs2.Output_Hint;
                newResult.GetHintTxt(this.Options.Lang);
                newResult.NormTxt = this.GetNormen();
                newResult.ShowAsercomCert = ((newResult.Hint1 & (int)enHints.HiHint2_AsercomCert) != 0);    // Bit 17: Asercom certified Germany
                string ct = newResult.ComprType;                    
                ComprDataResult comprData = GetComprData(ct);
                // LastOpMode is taken from the first result only. GetLimitsDrawingData_Opmode
                // falls back to it when the operating mode is Auto.
                Input.LastOpMode = newResult.OpMode;

                newResult.OppointNo = 1;
                newResult.CircleNo = 1;
                newResult.ComprNo = 1;
                newResult.CapStepNo = 1;
                Output.CalcResList.Add(newResult);

                // The liquid receiver accessory is sized from the capacity of the first result.
                Input.LiquidReceiverCoolingPower = velvoraDesign.Outputs1.Output_Q;
            }
                // The second result is filled from Outputs2 in the same way. Unlike the first
                // result, it does not update Input.ComprType, LastOpMode or the liquid receiver
                // power, and it does not set ShowAsercomCert.
                if (velvoraDesign.Outputs2.Output_T.Trim() != "")
                {
                    OpPointResult newResult = new OpPointResult();
                    switch (Input.PowerCtrlType)
                    {
                        case enPowCtrlType.None:
                            newResult.CRStep = "100%";
                            break;
                        case enPowCtrlType.CRStepless:
                        case enPowCtrlType.CRSteps:
                            newResult.CRStep = Math.Abs(Input.CapReg).ToString() + "%";
                            break;
                        case enPowCtrlType.FIInternal:
                        case enPowCtrlType.FIExternal:
                            {
                                newResult.CRStep = ResDbl(velvoraDesign.Outputs2.Output_FCF, enUnits.Hz, true);
                                break;
                            }
                        default:
                            break;
                    }
                    newResult.CRStepNo = 1;
                    newResult.ComprType = velvoraDesign.Outputs2.Output_T.Trim();
                    newResult.OpMode = OpModeFromDLL(velvoraDesign.Outputs2.Output_OP, newResult.ComprType);
                    newResult.FCFrequence = velvoraDesign.Outputs2.Output_FCF;
                    newResult.FCFrequenceMin = velvoraDesign.Outputs2.Output_FCFmin.GetValueOrDefault();
                    newResult.FCFrequenceMax = velvoraDesign.Outputs2.Output_FCFmax.GetValueOrDefault();                    
                    newResult.Capacity = velvoraDesign.Outputs2.Output_Q;
                    newResult.CapacityMin = velvoraDesign.Outputs2.Output_Qmin.GetValueOrDefault();
                    newResult.CapacityMax = velvoraDesign.Outputs2.Output_Qmax.GetValueOrDefault();
                    newResult.CapacityEvap = velvoraDesign.Outputs2.Output_QU;
                    newResult.CapacityStnd = velvoraDesign.Outputs2.Output_QN.GetValueOrDefault();
                    newResult.CapacityCond = velvoraDesign.Outputs2.Output_QC.GetValueOrDefault();
                    newResult.CapacityCondH = velvoraDesign.Outputs2.Output_QH.GetValueOrDefault();
                    newResult.PowerConsum = velvoraDesign.Outputs2.Output_P.GetValueOrDefault();
                    newResult.CurrentConsum = velvoraDesign.Outputs2.Output_I.GetValueOrDefault();
                    newResult.CosinusPhi = velvoraDesign.Outputs2.Output_COS.GetValueOrDefault();
                    newResult.COP = velvoraDesign.Outputs2.Output_E.GetValueOrDefault();
                    newResult.COPStnd = velvoraDesign.Outputs2.Output_EN.GetValueOrDefault();
                    newResult.DisplaceVol = velvoraDesign.Outputs2.Output_VG;
                    newResult.MassFlow = velvoraDesign.Outputs2.Output_M;
                    newResult.TempHotGas = velvoraDesign.Outputs2.Output_TH;
                    newResult.OptimCondPress = velvoraDesign.Outputs2.Output_PC;
                    GetMotorData(newResult);
                    newResult.ComprTypeMC = newResult.ComprType + "-" + newResult.MotorCode;
                    newResult.ComprTypeInt = Converter.InternalComprName(newResult.ComprType, enModulID.VELVORA, Input.Refrigerant);
                    newResult.Hint1 = velvoraDesign.Outputs1.Output_Hint;
                    newResult.Hint2 = velvoraDesign.Outputs2.Output_Hint;
                    newResult.GetHintTxt(Options.Lang);
                    newResult.NormTxt = GetNormen();
                    string ct = newResult.ComprType;
                    ComprDataResult comprData = GetComprData(ct);


                    newResult.OppointNo = 1;
                    newResult.CircleNo = 1;
                    newResult.ComprNo = 1;
                    newResult.CapStepNo = 1;
                    Output.CalcResList.Add(newResult);
                }
                // Reached only on success: any non-fatal error state is reset before the result
                // matrix is built from the collected results.
                Output.NonFatalError = false;
                Output.NonFatalErrorTxt.Clear();

                GetResultMatrix();
            }

        /// <summary>
        /// Calculates one capacity table cell and returns it instead of writing Output. Error
        /// states are coded in ErrorNr: the design's own negative code, -999979 when Invoke throws,
        /// or -999949 when no compressor type came back.
        /// </summary>
        public override OpPointResult CalculateCapTab_myres()
        {
            OpPointResult newResult = new OpPointResult();
            // In transcritical mode the value held in TempCond is passed on as a manual condensing
            // pressure. GetCapTabRange fills that axis with high values such as 80 to 100 for this
            // case. CondPressManu stays set after the call.
            if (Input.OpMode == enOpMode.VELVORA_CO2transcr) {
                Input.CondPressManu = true;
                Input.CondPress = Input.TempCond;
            }
            VELVORA_Design velvoraDesign = new VELVORA_Design(Input, Options);
            {
                int rval = 0;
                try
                {
                    rval = velvoraDesign.Invoke();
                }
                catch (Exception)
                {
                    rval = -999979;
                }
                // Only Outputs1 is read here. Motor data, the compressor name conversion and the
                // hint texts that CalculateSingle adds are not part of a table cell.
                if (rval < 0)
                {
                    newResult.ErrorNr = rval;
                }
                else if (velvoraDesign.Outputs1.Output_T.Trim() != "")
                {
                    {
                        switch (Input.PowerCtrlType)
                        {
                            case enPowCtrlType.None:
                                newResult.CRStep = "100%";
                                break;
                            case enPowCtrlType.CRStepless:
                            case enPowCtrlType.CRSteps:
                                newResult.CRStep = Math.Abs(Input.CapReg).ToString() + "%";
                                break;
                            case enPowCtrlType.FIInternal:
                            case enPowCtrlType.FIExternal:
                                {
                                    newResult.CRStep = ResDbl(velvoraDesign.Outputs1.Output_FCF, enUnits.Hz, true);
                                    break;
                                }
                            default:
                                break;
                        }
                        newResult.ComprType = velvoraDesign.Outputs1.Output_T.Trim();
                        newResult.OpMode = OpModeFromDLL(velvoraDesign.Outputs1.Output_OP, newResult.ComprType);
                        newResult.FCFrequence = velvoraDesign.Outputs1.Output_FCF;
                        newResult.FCFrequenceMin = velvoraDesign.Outputs1.Output_FCFmin.GetValueOrDefault();
                        newResult.FCFrequenceMax = velvoraDesign.Outputs1.Output_FCFmax.GetValueOrDefault();
                        newResult.Capacity = velvoraDesign.Outputs1.Output_Q;
                        newResult.CapacityMin = velvoraDesign.Outputs1.Output_Qmin.GetValueOrDefault();
                        newResult.CapacityMax = velvoraDesign.Outputs1.Output_Qmax.GetValueOrDefault();
                        newResult.CapacityEvap = velvoraDesign.Outputs1.Output_QU;
                        newResult.CapacityStnd = velvoraDesign.Outputs1.Output_QN.GetValueOrDefault();
                        newResult.CapacityCond = velvoraDesign.Outputs1.Output_QC.GetValueOrDefault();
                        newResult.CapacityCondH = velvoraDesign.Outputs1.Output_QH.GetValueOrDefault();
                        newResult.PowerConsum = velvoraDesign.Outputs1.Output_P.GetValueOrDefault();
                        newResult.CurrentConsum = velvoraDesign.Outputs1.Output_I.GetValueOrDefault();
                        newResult.CosinusPhi = velvoraDesign.Outputs1.Output_COS.GetValueOrDefault();
                        newResult.COP = velvoraDesign.Outputs1.Output_E.GetValueOrDefault();
                        newResult.COPStnd = velvoraDesign.Outputs1.Output_EN.GetValueOrDefault();
                        newResult.DisplaceVol = velvoraDesign.Outputs1.Output_VG;
                        newResult.MassFlow = velvoraDesign.Outputs1.Output_M;
                        newResult.TempHotGas = velvoraDesign.Outputs1.Output_TH;
                        newResult.OptimCondPress = velvoraDesign.Outputs1.Output_PC;
                    }
                }
                else
                {
                    newResult.ErrorNr = -999949;                    
                }
            }
            return newResult;
        }

        /// <summary>
        /// Returns the standard texts that apply to the result. The list is empty unless there was
        /// no fatal error, no frequency converter is used and the method is cooling.
        /// </summary>
        public override List<string> GetNormen()
        {
            var ret = new List<string>();

            if (Output.FatalErrorNr == 0 && Input.FCType == enFCType.WithoutFC && Input.Method == enMethod.cooling)
            {
                // With IP units, R744 gets separate texts for transcritical and subcritical
                // operation, and other refrigerants get one text unless the operating mode is
                // transcritical.
                if (Input.Flags_IPUnits)
                {
                    if (Input.Refrigerant == enRef.R744)
                    {
                        if (Input.OpMode == enOpMode.VELVORA_CO2transcr)
                        {
                            ret.Add(DataBase.Token("FHHK_NormCO2TransUS", Options.Lang));
                        }
                        else
                        {
                            ret.Add(DataBase.Token("FHHK_NormCO2SubUS", Options.Lang));
                        }
                    }
                    else if (Input.OpMode != enOpMode.VELVORA_CO2transcr)
                    {
                        ret.Add(DataBase.Token("FHHK_NormUS", Options.Lang));
                    }
                }
                else
                {
                    // In SI units, R407C, R513A and R450A share one text, R744 again depends on
                    // the operating mode, and any other refrigerant gets the general text.
                    switch (Input.Refrigerant)
                    {
                        case enRef.R407C:
                        case enRef.R513A:
                        case enRef.R450A:
                            ret.Add(DataBase.Token("FHHK_Norm407C1", Options.Lang));
                            break;
                        case enRef.R744:
                            if (Input.OpMode == enOpMode.VELVORA_CO2transcr)
                            {
                                ret.Add(DataBase.Token("FHHK_NormCO2Trans", Options.Lang));
                            }
                            else
                            {
                                ret.Add(DataBase.Token("FHHK_NormCO2Sub", Options.Lang));
                            }
                            break;
                        default:
                            ret.Add(DataBase.Token("FHHK_NormEN", Options.Lang));
                            break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Rebuilds the preset properties from scratch in a fixed key order. The evaporating and
        /// condensing keys appear only outside the table view and outside PAR and EER mode.
        /// Transcritical R744 gets the high-pressure key instead of the condensing key.
        /// </summary>
        public override void GetPresetList()
        {
            Output.PresetProperties = new List<PresetProperties>();
            GetPresetList_Fill("LEIST");
            GetPresetList_Fill("METH");
            GetPresetList_Fill("REF");
            GetPresetList_Fill("BEZTEMP");
            if (Input.CurrTabView != enTabView.TAB && false == Input.ModePAR && false == Input.ModeEER)
            {
                GetPresetList_Fill("TEMP0");
                if (Input.Refrigerant == enRef.R744 && Input.OpMode == enOpMode.VELVORA_CO2transcr)
                {
                    GetPresetList_Fill("HPRESS");
                }
                else
                {
                    GetPresetList_Fill("TEMPC");
                }
            }
            GetPresetList_Fill("TEMPL");
            GetPresetList_Fill("TEMPS");
            GetPresetList_Fill("OPMODE");
            GetPresetList_Fill("PWRSUPL");

            // Capacity regulation is offered only without a frequency converter. With a converter,
            // the frequency key is added only in table view.
            if (Input.FCType == enFCType.WithoutFC)
            {
                GetPresetList_Fill("CR");
            }
            else
            if (Input.CurrTabView == enTabView.TAB)
            {
                GetPresetList_Fill("FU");
            }
            GetPresetList_Fill("TEMPN");
            if (Input.ModeACC == true)
            {
                GetPresetList_Fill("ACC");
            }
        }


        /// <summary>
        /// Lays out the result rows in display order. The heat pump method puts heating capacity
        /// first and the condenser or gas cooler row right after it. The cooling method shows the
        /// standard-condition row instead and places the condenser row after the voltage range.
        /// </summary>
        public override void GetResultMatrix()
        {
            Output.ResMatrix.Mx.Clear();
            //-- Kopfzeile
            GetResultMatrix_Head();
            //-- Kühlleistung
            if (Input.Method == enMethod.heatpump)
            {
                GetResultMatrix_Row("GLOB_Heatcap");
            }
            else
            {
                GetResultMatrix_Row("GLOB_KLeis");
            }
            //-- Kühlleistung 0°C                       
            if (Input.Method == enMethod.heatpump)
            {
                // Transcritical R744 uses the gas-cooler variants of the condenser row.
                // CalcWithHeatLoss chooses between the QH and QC variants.
                if (Input.Refrigerant == enRef.R744 && Input.OpMode == enOpMode.VELVORA_CO2transcr)
                {
                    if (Options.CalcWithHeatLoss)
                    {
                        GetResultMatrix_Row("GLOB_QHGas");
                    }
                    else
                    {
                        GetResultMatrix_Row("GLOB_QCGas");
                    }
                }
                else
                {
                    if (Options.CalcWithHeatLoss)
                    {
                        GetResultMatrix_Row("GLOB_QH2");
                    }
                    else
                    {
                        GetResultMatrix_Row("GLOB_QC2");
                    }
                }
            }
            else
            {
                // The standard-condition capacity row is left out only when the mode is
                // transcritical and the refrigerant is not R744.
                if (Input.OpMode != enOpMode.VELVORA_CO2transcr || Input.Refrigerant == enRef.R744)
                {
                    GetResultMatrix_Row("GLOB_KLeisN");
                }                
            }
            //-- Leerlauf gesamt
            GetResultMatrix_Row("GLOB_VdpfL");
            if (Input.ModePAR)
            {
                GetResultMatrix_Row("PAR_outPct");
            }
            // With stepped regulation, a compressor type starting with "4" and CapReg above -50,
            // or starting with "6" and CapReg above -33, gets the "--" variant of the row. For
            // example, "4…" with CapReg -25 gets the variant, and with -50 it gets the plain row.
            if (Input.PowerCtrlType == enPowCtrlType.CRSteps)
            {
                if ((Input.ComprType.Substring(0, 1) == "4" && Input.CapReg > -50) || (Input.ComprType.Substring(0, 1) == "6" && Input.CapReg > -33))
                {
                    GetResultMatrix_Row("GLOB_LAufn--"); //nur max 1 Stufe
                }
                else
                {
                    GetResultMatrix_Row("GLOB_LAufn");
                }
            }
            else
            {
                GetResultMatrix_Row("GLOB_LAufn");
            }
            //-- Stromaufnahme
            GetResultMatrix_Row("GLOB_Strom");
            //-- Leistungsfaktor
            if (Options.UserGroup == enUserGroup.BIM && Input.FCType == enFCType.WithoutFC)
            {
                GetResultMatrix_Row("GLOB_cosPhi");
            }
            //-- Spannungsbereich
            if (Input.FCType == enFCType.WithoutFC)
            {
                GetResultMatrix_Row("GLOB_SpannBer");
            }

            //-- Kühlleistung
            if (Input.Method != enMethod.heatpump)
            {
                if (Input.Refrigerant == enRef.R744 && Input.OpMode == enOpMode.VELVORA_CO2transcr)
                {
                    if (Options.CalcWithHeatLoss)
                    {
                        GetResultMatrix_Row("GLOB_QHGas");
                    }
                    else
                    {
                        GetResultMatrix_Row("GLOB_QCGas");
                    }
                }
                else
                {
                    if (Options.CalcWithHeatLoss)
                    {
                        GetResultMatrix_Row("GLOB_QH2");
                    }
                    else
                    {
                        GetResultMatrix_Row("GLOB_QC2");
                    }
                }
            }
            //-- Leistungszahl (COP)
            if (Input.Method == enMethod.heatpump)
            {
                GetResultMatrix_Row("GLOB_HCOP");
            }
            else
            {
                // The COP row uses the same first-character and CapReg rule as the power input row
                // above.
                if (Input.PowerCtrlType == enPowCtrlType.CRSteps)
                {
                    if ((Input.ComprType.Substring(0, 1) == "4" && Input.CapReg > -50) || (Input.ComprType.Substring(0, 1) == "6" && Input.CapReg > -33))
                    {
                        GetResultMatrix_Row("GLOB_LZ--"); //nur max 1 Stufe
                    }
                    else
                    {
                        GetResultMatrix_Row("GLOB_LZ");
                    }
                }
                else
                {
                    GetResultMatrix_Row("GLOB_LZ");
                }
            }
            //-- Leistungszahl (COP) Standardbedingungen
            if (Input.Method != enMethod.heatpump && Input.OpMode != enOpMode.VELVORA_CO2transcr)
            {
                GetResultMatrix_Row("GLOB_LZN");
            }
            //-- Massenstrom
            GetResultMatrix_Row("GLOB_Mass");
            //-- Betriebsgrenzen
            if (Input.FCType == enFCType.WithoutFC)
            {
                if (Input.Refrigerant != enRef.R744)
                {
                    GetResultMatrix_Row("GLOB_Betr");
                }
            }
            else
            {
                if (Input.Method == enMethod.heatpump)
                {
                    GetResultMatrix_Row("FHHK_HeatCapMin");
                    GetResultMatrix_Row("FHHK_HeatCapMax");
                }
                else
                {
                    GetResultMatrix_Row("FLH_LAufnMin");
                    GetResultMatrix_Row("FLH_LAufnMax");
                }
            }
            GetResultMatrix_Row("GLOB_HGTemp");
            if (Input.Refrigerant == enRef.R744 && Input.OpMode == enOpMode.VELVORA_CO2transcr)    // CO2 TRANS
            {
                GetResultMatrix_Row("VELVORA_optHPress");
            }
            // The logo and the overview are appended after all data rows.
            GetResultMatrix_Logo();

            GetResultMatrix_Ovw();
        }

        /// <summary>
        /// Builds the method list with the fill-then-fallback pattern used by all list builders
        /// here. actval is advanced by ref as entries are filled, SelItmN records the default
        /// entry, and if filling left NewItemIndex negative the default is chosen and
        /// WarningAutoChange is set. Heat pump is offered only outside PAR mode.
        /// </summary>
        public override GetMethodListResult GetMethodList()
        {
            GetMethodListResult result = new GetMethodListResult();
            int actval = -1;
            int SelItmN = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            //
            GetMethodList_Fill(result, enMethod.cooling, ref actval);
            SelItmN = actval;
            if(!Input.ModePAR) GetMethodList_Fill(result, enMethod.heatpump, ref actval);
            //            
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = SelItmN;
                result.WarningAutoChange = true;
            }
            return result;
        }


        /// <summary>
        /// The default refrigerant is R134a, because SelItmN is taken right after it is filled.
        /// R290 and R744 are left out in PAR mode, and "other" is left out for the US country
        /// group.
        /// </summary>
        public override GetRefrigerantsListResult GetRefrigerantsList(bool reset = false)
        {
            GetRefrigerantsListResult result = new GetRefrigerantsListResult();
            int actval = -1;
            int SelItmN = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            //
            GetRefrigerantsList_Fill(result, enRef.R404A, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R134a, ref actval);
            SelItmN = actval;
            GetRefrigerantsList_Fill(result, enRef.R22, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R507A, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R513A, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R407C, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R450A, ref actval);
            if (!Input.ModePAR) GetRefrigerantsList_Fill(result, enRef.R290, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R1234yf, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R1234ze, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R407F, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R448A, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R449A, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R407A, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R454C, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R1270, ref actval);
            if (!Input.ModePAR) GetRefrigerantsList_Fill(result, enRef.R744, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R454B, ref actval);
            GetRefrigerantsList_Fill(result, enRef.R410A, ref actval);
            if (Options.CountryGroup != enCountryGroup.US) GetRefrigerantsList_Fill(result, enRef.other, ref actval);
            //                  
            if ((reset == true) || (result.NewItemIndex < 0))
            {
                result.NewItemIndex = SelItmN;
                result.WarningAutoChange = true;
                Input.Refrigerant = result.Data[SelItmN].type;
            }
            return result;
        }


        /// <summary>
        /// Standard is always first and is the default. Which other series are added depends on
        /// refrigerant, compressor kind, PAR mode and user group.
        /// </summary>
        public override GetSeriesListResult GetSeriesList()
        {
            GetSeriesListResult result = new GetSeriesListResult();
            int actval = -1;
            int SelItmN = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            //
            GetSeriesList_Fill(result, enSeries.Standard, ref actval);
            SelItmN = actval;

            // R744 with the transcritical kind adds TEU. Because the next test is a separate if,
            // that case then falls into the else-if branch below. For example, R744 transcritical
            // outside PAR mode yields Standard, TEU and VARISPEED, but no ATEX entries.
            if (Input.Refrigerant == enRef.R744 && Input.ComprKind == enComprKind.VELVORA_CO2Trans)
            {
                GetSeriesList_Fill(result, enSeries.VELVORA_TEU, ref actval);
            }
            // R744 with the subcritical kind adds ME and skips the else-if branch, so no
            // variable-speed or ATEX series is offered for it.
            if (Input.Refrigerant == enRef.R744 && Input.ComprKind == enComprKind.VELVORA_CO2Sub)
            {
                GetSeriesList_Fill(result, enSeries.VELVORA_ME, ref actval);
            }
            else if (!Input.ModePAR && Input.ComprKind != enComprKind.Tandem)
            {
                // R407C, R450A and R513A get the variable speed series only for OEM and BIM users.
                if (Input.Refrigerant == enRef.R134a || Input.Refrigerant == enRef.R507A || Input.Refrigerant == enRef.R407A || (Input.Refrigerant == enRef.R407C && (Options.UserGroup == enUserGroup.OEM || Options.UserGroup == enUserGroup.BIM)) || (Input.Refrigerant == enRef.R450A && (Options.UserGroup == enUserGroup.OEM || Options.UserGroup == enUserGroup.BIM)) || (Input.Refrigerant == enRef.R513A && (Options.UserGroup == enUserGroup.OEM || Options.UserGroup == enUserGroup.BIM)) || Input.Refrigerant == enRef.R1234yf || Input.Refrigerant == enRef.R1234ze || Input.Refrigerant == enRef.R407F || Input.Refrigerant == enRef.R454C || Input.Refrigerant == enRef.R744)
                {
                    GetSeriesList_Fill(result, enSeries.VELVORA_VARISPEED, ref actval);
                }
                // The two ATEX series are offered for every refrigerant except R744, R1270, R290,
                // R448A and R449A.
                if (Input.Refrigerant != enRef.R744 && Input.Refrigerant != enRef.R1270 && Input.Refrigerant != enRef.R290 && Input.Refrigerant != enRef.R448A && Input.Refrigerant != enRef.R449A)
                {
                    GetSeriesList_Fill(result, enSeries.ATEX, ref actval);
                    GetSeriesList_Fill(result, enSeries.ATEX_Zone2, ref actval);
                }
            }

            //
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = SelItmN;
                result.WarningAutoChange = true;
            }
            return result;
        }

        /// <summary>
        /// R744 offers the subcritical and the transcritical kind. Other refrigerants offer Single,
        /// and outside PAR mode also Tandem for the refrigerants named below. On fallback the
        /// chosen kind is written into Input.ComprKind.
        /// </summary>
        public override GetComprKindListResult GetComprKindList()
        {
            GetComprKindListResult result = new GetComprKindListResult();
            int actval = -1;
            int SelItmN = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            //
            if (Input.Refrigerant == enRef.R744)
            {
                GetComprKindList_Fill(result, enComprKind.VELVORA_CO2Sub, ref actval);
                SelItmN = actval;
                GetComprKindList_Fill(result, enComprKind.VELVORA_CO2Trans, ref actval);
                if (SelItmN < 0)  //auf den zweiten Eintrag setzen, wenn es keinen ersten gibt (z.B. Init)
                {
                    SelItmN = actval;
                }
            }
            else
            {
                GetComprKindList_Fill(result, enComprKind.Single, ref actval);
                SelItmN = actval;
                if (false == Input.ModePAR)
                {
                     // Of the refrigerants in GetRefrigerantsList, R22, R290, R744 and "other" are
                     // missing here, so they never get the tandem kind.
                     if (Input.Refrigerant == enRef.R404A || Input.Refrigerant == enRef.R134a || Input.Refrigerant == enRef.R507A || Input.Refrigerant == enRef.R407A || Input.Refrigerant == enRef.R407C || Input.Refrigerant == enRef.R513A || Input.Refrigerant == enRef.R450A || Input.Refrigerant == enRef.R1234yf || Input.Refrigerant == enRef.R1234ze || Input.Refrigerant == enRef.R407F || Input.Refrigerant == enRef.R448A || Input.Refrigerant == enRef.R449A || Input.Refrigerant == enRef.R454C || Input.Refrigerant == enRef.R1270 || Input.Refrigerant == enRef.R454B || Input.Refrigerant == enRef.R410A)
                    {
                        GetComprKindList_Fill(result, enComprKind.Tandem, ref actval);
                    }
                }
            }
            //
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = SelItmN;
                result.WarningAutoChange = true;
                Input.ComprKind = result.Data[SelItmN].type;
            }
            return result;
        }


        /// <summary>
        /// The include-capacity-regulation options in the circle compressor list are enabled only
        /// in PAR mode with stepless regulation. In all other cases both are disabled.
        /// </summary>
        protected override void GetCircleComprList_Filter(GetCircleComprListResult result, int circleno, int comprno, enSeries serie)
        {
            if (Input.ModePAR && Input.PowerCtrlType == enPowCtrlType.CRStepless)
            {
                result.InclCREnabled1 = true;
                result.InclCREnabled2 = true;
                return;
            }
            result.InclCREnabled1 = false;
            result.InclCREnabled2 = false;
        }


        /// <summary>
        /// "All" is always first and is the default. The individual motor series are offered only
        /// when preselection by capacity is off, or in PAR mode. On fallback the choice is written
        /// into Input.MotorSeries.
        /// </summary>
        public override GetMotorSeriesListResult GetMotorSeriesList()
        {
            GetMotorSeriesListResult result = new GetMotorSeriesListResult();
            int actval = -1;
            int SelItmN = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            //
            GetMotorSeriesList_Fill(result, enMotorSeries.All, ref actval);
            SelItmN = actval;
            if (false == Input.Flags_PreselCapa || Input.ModePAR)
            {
                // Motor0 appears only for R22, Motor2 for every refrigerant except R290, and
                // Motor3 only for R134a.
                if (Input.Refrigerant == enRef.R22)
                {
                    GetMotorSeriesList_Fill(result, enMotorSeries.Motor0, ref actval);
                }
                GetMotorSeriesList_Fill(result, enMotorSeries.Motor1, ref actval);
                if (Input.Refrigerant != enRef.R290) GetMotorSeriesList_Fill(result, enMotorSeries.Motor2, ref actval);
                if (Input.Refrigerant == enRef.R134a) GetMotorSeriesList_Fill(result, enMotorSeries.Motor3, ref actval);                
            }
            //
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = SelItmN;
                result.WarningAutoChange = true;
                Input.MotorSeries = result.Data[SelItmN].type;
            }
            return result;
        }


        /// <summary>
        /// Checks the compressor's oil marker. For the US country group, a type name longer than
        /// two characters that ends in "L" or "H" returns false. Every other case returns true,
        /// including names of two or fewer characters and all other country groups.
        /// </summary>
        protected override bool GetComprList_OilMarker(string type = "")
        {
            string oilanswer = "";
            if (Options.CountryGroup == enCountryGroup.US && type.Length > 2)
            {
                oilanswer = type.Substring(type.Length - 1);
            }
            if (oilanswer == "L" || oilanswer == "H") { return false; }
            return true;
        }


        /// <summary>
        /// Builds the SQL that lists the compressors matching the current module, refrigerant,
        /// series, compressor kind and motor series. All values placed into the text come from enum
        /// names or fixed literals.
        /// </summary>
        protected override string GetComprList_Sql()
        {
            string editionsql;
            editionsql = GetSql_EditionNotEdition();
            //-- Filter Series            
            string seriessql = "";
            // Series filter. Any series without its own case, including Standard, falls back to
            // the 'STD' value.
            switch (Input.Series)
            {
                case enSeries.VELVORA_VARISPEED:
                    seriessql = " and series like 'VARISPD' ";
                    break;
                case enSeries.VELVORA_ME:
                    seriessql = " and series like 'ME' ";
                    break;
                case enSeries.VELVORA_TEU:
                    seriessql = " and series like 'TEU' ";
                    break;
                case enSeries.ATEX:
                    seriessql = " and series like 'ATEX(Zone 1+2)' ";
                    break;
                case enSeries.ATEX_Zone2:
                    seriessql = " and series like 'ATEX(Zone 2)' ";
                    break;
                default:
                    seriessql = " and series like 'STD' ";   //enSeries._velvora_std
                    break;
            }
            //-- Filter ComprKind
            string comprkindsql = "";
            // Compressor kind filter. Single and any unlisted kind select rows whose comprkind is
            // null.
            switch (Input.ComprKind)
            {
                case enComprKind.Tandem:
                    comprkindsql = " and comprkind like 'TANDEM' ";
                    break;
                case enComprKind.VELVORA_CO2Sub:
                    comprkindsql = " and comprkind like 'CO2SUB' ";
                    break;
                case enComprKind.VELVORA_CO2Trans:
                    comprkindsql = " and comprkind like 'CO2TRK' ";
                    break;
                default:    //enComprKind._single
                    comprkindsql = " and comprkind is null ";
                    break;
            }
            // Filter Motorseries
            string seriessql2 = "";
            // The motor filter applies only to Motor1 to Motor3. "All" and Motor0 add no
            // condition, so no motor filter applies for them.
            switch (Input.MotorSeries)
            {

                case enMotorSeries.Motor1:
                    seriessql2 = " and mot like '1' ";
                    break;
                case enMotorSeries.Motor2:
                    seriessql2 = " and mot like '2' ";
                    break;
                case enMotorSeries.Motor3:
                    seriessql2 = " and mot like '3' ";
                    break;
            }
            // Rows marked as old are excluded unless InclOldTypes is set.
            string xsql = " and (old is null) ";
            if (Input.InclOldTypes) xsql = "";                    
            // The refrigerant filter checks that the column named by Ref for the current
            // refrigerant holds 'X'. Only rows released for the software are listed, sorted by
            // comprid.
            string mysql = " select *" +
                           " from product " +
                           " where modul like '" + Input.ModulID.ToString() + "' " +
                           " and " + Ref(Input.Refrigerant, false) + " like 'X' " +
                           seriessql + comprkindsql + seriessql2 +
                           xsql + editionsql +
                           " and software like '1' " +
                           " order by comprid ";
            return mysql;
        }

        /// <summary>
        /// Only the six type names listed here count as default compressors. Any other name returns
        /// false.
        /// </summary>
        protected override bool GetComprList_IsDefCompr(string type)
        {
            if (type == "4EES-6" || type == "4EC-4.2" || type == "4EC-6.F1" || type == "44EC-8.2" || type == "2KSL-1K" || type == "4MTC-10K") return true;
            return false;
        }

        /// <summary>
        /// Maps a series code from the database to the enum. Only 'VARISPD' and 'TEU' have their
        /// own cases, so every other code gives Standard.
        /// </summary>
        protected override enSeries GetComprData_Series(string sr)
        {
            enSeries r = enSeries.Standard;
            switch (sr)
            {
                case "VARISPD":
                    r = enSeries.VELVORA_VARISPEED;
                    break;
                case "TEU":
                    r = enSeries.VELVORA_TEU;
                    break;
            }
            return r;
        }

        /// <summary>
        /// Reverse of the comprkind filter in GetComprList_Sql. Null or any unknown code gives
        /// Single.
        /// </summary>
        public override enComprKind GetComprData_ComprKind(string ck)
        {
            enComprKind r = enComprKind.Single;
            switch (ck)
            {
                case "TANDEM":
                    r = enComprKind.Tandem;
                    break;
                case "CO2SUB":
                    r = enComprKind.VELVORA_CO2Sub;
                    break;
                case "CO2TRK":
                    r = enComprKind.VELVORA_CO2Trans;
                    break;
            }
            return r;
        }

        /// <summary>
        /// Returns a text for the given compressor from its technical data, or an empty string when
        /// the call throws (code -999857) or returns anything other than 0. For example, o_Mult 2
        /// and o_PC 12.34 give "2 x 12.3 kW". A multiplier of 1 or less is left out, and the value
        /// is rounded to one decimal.
        /// </summary>
        protected override string GetTechData_PMAX(string compr)
        {
            int rval = 0;
            string r = "";
            VELVORA_TechData TechData;

            TechData = new VELVORA_TechData(Input, Options, compr);
            try
            {
                rval = TechData.Invoke();
            }
            catch (Exception)
            {
                rval = -999857;
            }
            if (rval == 0)
            {
                if (TechData.Output.o_Mult > 1)
                {
                    r = TechData.Output.o_Mult.ToString() + " x ";
                }
                r += TechData.Output.o_PC.ToString("0.0") + " kW";
            }
            return r;
        }

        /// <summary> Result.WarningAutoChange wird auf true geschaltet wenn sich Input ändert </summary>
        public override GetLiqTempListModeResult GetLiqTempModeList(bool reset = false)
        {
            // Transcritical R744 operation offers only the gas cooler outlet mode. All other cases
            // offer subcooling, which is the default, and liquid temperature.
            GetLiqTempListModeResult result = new GetLiqTempListModeResult();
            int actval = -1;
            int SelItmN = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            //
            if ((Input.Refrigerant == enRef.R744) && Input.ComprKind == enComprKind.VELVORA_CO2Trans && Input.OpMode == enOpMode.VELVORA_CO2transcr)
            {
                GetLiqTempModeList_Fill(result, enLiqTempMode.VELVORA_GasCoolOutl, ref actval);
                SelItmN = actval;
            }
            else
            {
                GetLiqTempModeList_Fill(result, enLiqTempMode.LiquidSubcooling, ref actval);
                SelItmN = actval;
                GetLiqTempModeList_Fill(result, enLiqTempMode.LiquidTemp, ref actval);

            }
            //---------------------------------------------------------------------------
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = SelItmN;
                result.WarningAutoChange = true;
            }
            return result;
        }

        /// <summary> Result.WarningAutoChange wird auf true geschaltet wenn sich Input ändert </summary>
        public override GetSucTempModeListResult GetSucTempModeList(bool reset = true)
        {
            // Superheat is listed first and temperature second. The default is superheat for R744
            // and the temperature mode for every other refrigerant, because SelItmN is taken again
            // after the second entry when the refrigerant is not R744.
            GetSucTempModeListResult result = new GetSucTempModeListResult();
            int actval = -1;
            int SelItmN = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            //
            GetSucTempModeList_Fill(result, enSucTempMode.SuctionSuperheat, ref actval);
            SelItmN = actval;
            GetSucTempModeList_Fill(result, enSucTempMode.SuctionTemp, ref actval);
            if (Input.Refrigerant != enRef.R744) SelItmN = actval;
            //
            bool resetr = false;
            // A reset is forced only when the refrigerant has just crossed into or out of R744.
            // For example, going from R134a to R744 selects the superheat entry even if
            // temperature mode was selected before.
            if (reset == true)
            {
                if ( (Input.Refrigerant == enRef.R744 && Input.LastRefrigerant != enRef.R744) | (Input.Refrigerant != enRef.R744 && Input.LastRefrigerant == enRef.R744) ) resetr = true;
            }
            if ((result.NewItemIndex < 0) | (resetr == true))
            {
                result.NewItemIndex = SelItmN;
                result.WarningAutoChange = true;
            }
            // Unlike most list builders here, the selected mode is always written back into
            // Input.SucTempMode, not only on fallback.
            Input.SucTempMode = result.Data[result.NewItemIndex].type;
            return result;
        }

        /// <summary> Result.WarningAutoChange wird auf true geschaltet wenn sich Input ändert </summary>
        public override GetSubcMethodListResult GetSubcMethodList(bool reset = true)
        {
            // Standard is always offered and is the default. The external subcooler and the inner
            // heat exchanger are offered only in PAR mode. The selection is not written back into
            // Input here.
            GetSubcMethodListResult result = new GetSubcMethodListResult();
            int actval = -1;
            int SelItmN = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            //
            GetSubcMethodList_Fill(result, enSubcMethod.Standard, ref actval);
            SelItmN = actval;
            if (Input.ModePAR)
            {
                GetSubcMethodList_Fill(result, enSubcMethod.externalSC, ref actval);
                GetSubcMethodList_Fill(result, enSubcMethod.innerHtEx, ref actval);
            }
            //
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = SelItmN;
                result.WarningAutoChange = true;
            }
            return result;
        }

        /// <summary> Result.WarningAutoChange wird auf true geschaltet wenn sich Input ändert </summary>
        public override GetOpModeListResult GetOpModeList(bool reset = false)
        {
            // R744 offers operating modes by compressor kind. Other refrigerants start with Auto
            // as the default and, when a compressor is selected (no preselection by capacity), add
            // the modes that compressor supports. reset forces the default.
            GetOpModeListResult result = new GetOpModeListResult();
            int actval = -1;
            int SelItmN = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            //
            if (Input.Refrigerant == enRef.R744)
            {
                // The transcritical kind defaults to transcritical and also offers subcritical.
                // The subcritical kind offers only subcritical.
                if (Input.ComprKind == enComprKind.VELVORA_CO2Trans)
                {
                    GetOpModeList_Fill(result, enOpMode.VELVORA_CO2transcr, ref actval);
                    SelItmN = actval;
                    GetOpModeList_Fill(result, enOpMode.VELVORA_CO2subcr, ref actval);
                }
                else
                {
                    GetOpModeList_Fill(result, enOpMode.VELVORA_CO2subcr, ref actval);
                    SelItmN = actval;
                }
            }
            else
            {
                GetOpModeList_Fill(result, enOpMode.Auto, ref actval);
                SelItmN = actval;

                if (!Input.Flags_PreselCapa)
                {
                    try
                    {
                        string selType = Input.ComprType;
                        // Any exception while reading the compressor's modes is swallowed, and the
                        // list keeps the entries added before the failure, at least Auto.
                        List<enOpMode> availableModes = GetOperatingModesForCompressor(selType);

                        // Standard1 is added here for every refrigerant except R404A, R507A and
                        // R407A, which add it in their own branches. So it appears at most once.
                        if (Input.Refrigerant != enRef.R404A && Input.Refrigerant != enRef.R507A && Input.Refrigerant != enRef.R407A)
                        {
                            GetOpModeList_Fill(result, enOpMode.Standard1, ref actval);
                        }

                        // For R404A, a compressor that supports VaricSLB gets StdSLA and VaricSLB
                        // in place of Standard1. CIC is added when supported. Booster is offered
                        // only to BIM and OEM users, and only when the compressor supports the
                        // R404A booster mode.
                        if (Input.Refrigerant == enRef.R404A)
                        {
                            if (availableModes.Contains(enOpMode.VELVORA_VaricSLB))
                            {
                                GetOpModeList_Fill(result, enOpMode.VELVORA_StdSLA, ref actval);
                                GetOpModeList_Fill(result, enOpMode.VELVORA_VaricSLB, ref actval);
                            }
                            else
                            {
                                GetOpModeList_Fill(result, enOpMode.Standard1, ref actval);
                            }
                            if (availableModes.Contains(enOpMode.VELVORA_CIC))
                            {
                                GetOpModeList_Fill(result, enOpMode.VELVORA_CIC, ref actval);
                            }

                            if (availableModes.Contains(enOpMode.VELVORA_BoosterR404A))
                            {
                                if ((Options.UserGroup == enUserGroup.BIM) || (Options.UserGroup == enUserGroup.OEM))
                                {
                                    GetOpModeList_Fill(result, enOpMode.VELVORA_Booster, ref actval);
                                }
                            }
                        }

                        // For R507A and R407A, Booster is offered to every user group when the
                        // compressor supports the R22 booster mode.
                        if (Input.Refrigerant == enRef.R507A || Input.Refrigerant == enRef.R407A)
                        {
                            GetOpModeList_Fill(result, enOpMode.Standard1, ref actval);

                            if (availableModes.Contains(enOpMode.VELVORA_BoosterR22))
                            {
                                GetOpModeList_Fill(result, enOpMode.VELVORA_Booster, ref actval);
                            }
                        }

                        // For R513A, R450A, R1234yf and R1234ze, only RI is added beyond Auto and
                        // Standard1, and only when the compressor supports it.
                        if (Input.Refrigerant == enRef.R513A || Input.Refrigerant == enRef.R450A)
                        {
                            if (availableModes.Contains(enOpMode.VELVORA_RI))
                            {
                                GetOpModeList_Fill(result, enOpMode.VELVORA_RI, ref actval);
                            }
                        }


                        if (Input.Refrigerant == enRef.R1234yf || Input.Refrigerant == enRef.R1234ze)
                        {
                            if (availableModes.Contains(enOpMode.VELVORA_RI))
                            {
                                GetOpModeList_Fill(result, enOpMode.VELVORA_RI, ref actval);
                            }
                        }
                    }
                    catch
                    {

                    }
                }

            }

            if ((result.NewItemIndex < 0) | (reset == true))
            {
                result.NewItemIndex = SelItmN;
                result.WarningAutoChange = true;
            }
            return result;
        }

        /// <summary> Frequenzliste 60HZ enthalten</summary>
        public override bool HasPowerFreqList_60HzUL()
        {
            // Decides whether the 60 Hz power-frequency list applies. It is always true for the
            // variable-speed series. For R744 it is true unless the series is TEU or an internal
            // converter is set. For other refrigerants it is true only without a converter.
            if (Input.Series == enSeries.VELVORA_VARISPEED)
            {
                return true;
            }
            if (Input.Refrigerant == enRef.R744)
            {
                return Input.Series != enSeries.VELVORA_TEU && !(Input.FCType == enFCType.Internal);
            }
            return Input.FCType == enFCType.WithoutFC;
        }

        /// <summary> Result.WarningAutoChange wird auf true geschaltet wenn sich Input ändert </summary>
        public override GetCapacityRegulationListResult GetCapacityRegulationList()
        {
            // Builds the capacity regulation steps in percent. 100 is always first and is the
            // default. The list is marked visible only without a frequency converter and outside
            // PAR mode.
            GetCapacityRegulationListResult result = new GetCapacityRegulationListResult();
            int actval = -1;
            int SelItmN = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            result.Visible = (Input.FCType == enFCType.WithoutFC && Input.ModePAR == false);
            //
            GetCapacityRegulationList_Fill(result, 100, ref actval);
            SelItmN = actval;
            // Further steps need a selected compressor (no preselection by capacity), no frequency
            // inverter and single mode.
            if (false == Input.Flags_PreselCapa && Input.PowerCtrlType != enPowCtrlType.FIInternal && Input.PowerCtrlType != enPowCtrlType.FIExternal && Input.ModePAR == false)
            {
                // The first refrigerant group always gets steps. The second group gets them only
                // with the Auto or StdSLA operating mode.
                if (Input.Refrigerant == enRef.R134a || Input.Refrigerant == enRef.R22 || Input.Refrigerant == enRef.R407C || Input.Refrigerant == enRef.R513A || Input.Refrigerant == enRef.R450A || Input.Refrigerant == enRef.R454B || Input.Refrigerant == enRef.R410A || ((Input.Refrigerant == enRef.R404A || Input.Refrigerant == enRef.R507A || Input.Refrigerant == enRef.R407A || Input.Refrigerant == enRef.R1234yf || Input.Refrigerant == enRef.R1234ze || Input.Refrigerant == enRef.R448A || Input.Refrigerant == enRef.R449A || Input.Refrigerant == enRef.R407F || Input.Refrigerant == enRef.R454C) && (Input.OpMode == enOpMode.Auto || Input.OpMode == enOpMode.VELVORA_StdSLA)))
                {

                    string selType = Input.ComprType;
                    // The step count of the compressor selects the percentages. 2 gives 50; 3
                    // gives 66 and 33; 33 gives 75 and 50; 4 gives 75, 50 and 25; 6 gives 83 down
                    // to 17. 5 and any other count leave only 100. For example, a count of 4
                    // yields 100, 75, 50, 25.
                    int crnumbr = GetCrCountForCompressor(selType);

                    switch (crnumbr)
                    {
                        case 5:
                            break;
                        case 2:
                            GetCapacityRegulationList_Fill(result, 50, ref actval);
                            break;
                        case 3:
                            GetCapacityRegulationList_Fill(result, 66, ref actval);
                            GetCapacityRegulationList_Fill(result, 33, ref actval);
                            break;
                        case 33:
                            GetCapacityRegulationList_Fill(result, 75, ref actval);
                            GetCapacityRegulationList_Fill(result, 50, ref actval);
                            break;
                        case 4:
                            GetCapacityRegulationList_Fill(result, 75, ref actval);
                            GetCapacityRegulationList_Fill(result, 50, ref actval);
                            GetCapacityRegulationList_Fill(result, 25, ref actval);
                            break;
                        case 6:
                            GetCapacityRegulationList_Fill(result, 83, ref actval);
                            GetCapacityRegulationList_Fill(result, 66, ref actval);
                            GetCapacityRegulationList_Fill(result, 50, ref actval);
                            GetCapacityRegulationList_Fill(result, 33, ref actval);
                            GetCapacityRegulationList_Fill(result, 17, ref actval);
                            break;
                    }
                }
                else if (Input.Refrigerant == enRef.R744 && (Input.Series == enSeries.Standard || Input.Series == enSeries.VELVORA_TEU))
                {
                    if (!String.IsNullOrEmpty(Input.ComprType))
                    {
                        switch (Input.ComprType[0])
                        {
                            case '2':
                            case '3':
                                break;
                            case '4':
                                GetCapacityRegulationList_Fill(result, 50, ref actval);
                                break;
                            case '6':
                                GetCapacityRegulationList_Fill(result, 66, ref actval);
                                GetCapacityRegulationList_Fill(result, 33, ref actval);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            //
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = SelItmN;
                result.WarningAutoChange = true;
            }
            return result;
        }

        /// <summary>
        /// Default capacity in SI units: 150 in PAR mode, 16 otherwise.
        /// </summary>
        public override double GetCapacityEdit_CapaSI()
        {
            return (Input.ModePAR ? 150 : 16);
        }

        /// <summary>
        /// Default capacity in IP units: 800 in PAR mode, 80 otherwise.
        /// </summary>
        public override double GetCapacityEdit_CapaIP()
        {
            return (Input.ModePAR ? 800 : 80);
        }

        /// <summary> Result.WarningAutoChange wird auf true geschaltet wenn sich Input ändert </summary>
        public override EditResult GetTemp0Edit(bool reset = true)
        {
            // The edit accepts -200 to 200. GetEdit_CheckMinMax gets reset by ref, so it can
            // change whether the defaults below are applied. Either way, the final value is
            // written back into Input.Temp0.
            EditResult result = new EditResult();
            result.Min = -200;
            result.Max = 200;

            GetEdit_CheckMinMax(result, ref reset, Input.Temp0);
            //
            if (reset)
            {
                // The general default pair is filled first. R744 then gets its own pair, chosen by
                // compressor kind, filled after it.
                GetEdit_Fill(result, -10, 20);
                if (Input.Refrigerant == enRef.R744)
                {
                    if (Input.ComprKind == enComprKind.VELVORA_CO2Trans)
                    {
                        GetEdit_Fill(result, -5, 25);
                    }
                    else
                    {
                        GetEdit_Fill(result, -35, -30);
                    }
                }
            }
            else
            {
                result.Value = Input.Temp0;
            }
            //
            result.Text = Dbl2Str(result.Value);
            result.Unit = Units(enUnits.T);
            //
            Input.Temp0 = result.Value;
            return result;
        }


        /// <summary> Result.WarningAutoChange wird auf true geschaltet wenn sich Input ändert</summary>
        /// <param name="reset">(Input.TempCondAlt auf Input.TempCond gesetzt)</param>
        public override EditResult GetTempCondEdit(bool reset = true)
        {
            // Same pattern as GetTemp0Edit, for the condensing temperature, which is written back
            // into Input.TempCond.
            EditResult result = new EditResult();
            result.Min = -200;
            result.Max = 200;

            GetEdit_CheckMinMax(result, ref reset, Input.TempCond);
            //
            if (reset)
            {
                GetEdit_Fill(result, 45, 110);
                // For R744 the transcritical kind in transcritical mode keeps the general pair.
                // The same kind in subcritical mode gets 15 and 60, and the subcritical kind gets
                // -5 and 40. This is why the operating-mode handler refreshes this edit for R744.
                if (Input.Refrigerant == enRef.R744)
                {
                    if (Input.ComprKind == enComprKind.VELVORA_CO2Trans)
                    {
                        if (Input.OpMode != enOpMode.VELVORA_CO2transcr)
                        {
                            GetEdit_Fill(result, 15, 60);
                        }
                    }
                    else
                    {
                        GetEdit_Fill(result, -5, 40);
                    }
                }
            }
            else
            {
                result.Value = Input.TempCond;
            }
            //
            result.Text = Dbl2Str(result.Value);
            result.Unit = Units(enUnits.T);
            //
            Input.TempCond = result.Value;
            return result;
        }

        /// <summary>
        /// Relative liquid default for SI units: 2 in PAR mode, 0 otherwise.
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
        /// Relative liquid default for IP units: 5 in PAR mode, 15 otherwise.
        /// </summary>
        public override double GetTempLiquidEdit_relIP()
        {
            return (Input.ModePAR ? 5 : 15);
        }

        /// <summary>
        /// Returns false whenever no reset is requested. With a reset request and refchanged false,
        /// it returns true. With refchanged true, set by a refrigerant change, it returns true only
        /// when R744 was entered or left. For example, R134a to R404A keeps the suction value, and
        /// R134a to R744 resets it.
        /// </summary>
        public override bool GetTempSuctionEdit_Reset(bool reset)
        {
            bool returnValue = false;
            if (true == reset)
            {
                if ((refchanged) && (Input.Refrigerant == enRef.R744 && Input.LastRefrigerant != enRef.R744) || (Input.Refrigerant != enRef.R744 && Input.LastRefrigerant == enRef.R744) || (refchanged == false))
                {
                    returnValue = true;
                }
            }
            return returnValue;
        }


        /// <summary> Result.WarningAutoChange wird auf true geschaltet wenn sich Input ändert</summary>
        /// <param name="reset">Bool, ob Edit-Felder zurück gesetzt werden sollen, (Input.LiquidTempAlt auf Input.LiquidTemp gesetzt)</param>
        public override EditResult GetCondPressEdit(bool reset = true)
        {
            // With a manual condensing pressure, the edit accepts 0 to 3000 and applies the 90 and
            // 1300 defaults only for R744 transcritical operation. Without it, the edit is
            // disabled, shows "Auto", and writes 0 into Input.CondPress.
            EditResult result = new EditResult();

            if (Input.CondPressManu)
            {
                result.Min = 0;
                result.Max = 3000;
                GetEdit_CheckMinMax(result, ref reset, Input.CondPress);
                //
                if (reset)
                {
                    if (Input.Refrigerant == enRef.R744 && Input.ComprKind == enComprKind.VELVORA_CO2Trans && Input.OpMode == enOpMode.VELVORA_CO2transcr)
                    {
                        GetEdit_Fill(result, 90, 1300);
                    }
                }
                else
                {
                    result.Value = Input.CondPress;
                }
                //
                result.Text = Dbl2Str(result.Value);
                result.Unit = Units(enUnits.p);
            }
            else
            {
                result.Min = 0;
                result.Max = 0;
                result.Value = 0;
                result.Text = "Auto";
                result.Unit = "";
                result.Enabled = false;
            }
            //
            Input.CondPress = result.Value;
            return result;
        }

        /// <summary>
        /// Maps the operating-mode code in the design output to the enum. The compressor type is
        /// used only for the R404A case.
        /// </summary>
        public override enOpMode OpModeFromDLL(int i, string type)
        {
            enOpMode returnValue = enOpMode.Standard;
            // For R744 with the transcritical kind, only code 5 means transcritical, and every
            // other code means subcritical. With the subcritical kind, code 5 reaches the switch
            // below and becomes Standard.
            if (Input.Refrigerant == enRef.R744 && Input.ComprKind == enComprKind.VELVORA_CO2Trans)
            {
                if (i == 5)
                    returnValue = enOpMode.VELVORA_CO2transcr;
                else
                    returnValue = enOpMode.VELVORA_CO2subcr;
            }
            else if (i == 1 && Input.Refrigerant == enRef.R404A)
            {
                if (GetComprData(type).OpModes.Contains(enOpMode.VELVORA_VaricSLB))
                    returnValue = enOpMode.VELVORA_StdSLA;
                else
                    returnValue = enOpMode.Standard;
            }
            else
            {
                // Other codes: 1 Standard, 2 VaricSLB, 3 CIC, 4 Booster, 6 RI. Any unknown code
                // gives Standard.
                switch (i)
                {
                    case 1:
                        returnValue = enOpMode.Standard;
                        break;
                    case 2:
                        returnValue = enOpMode.VELVORA_VaricSLB;
                        break;
                    case 3:
                        returnValue = enOpMode.VELVORA_CIC;
                        break;
                    case 4:
                        returnValue = enOpMode.VELVORA_Booster;
                        break;
                    case 6:
                        returnValue = enOpMode.VELVORA_RI;
                        break;
                    default:
                        returnValue = enOpMode.Standard;
                        break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// The expanded-limits option is shown and editable only for BIM users. For every other
        /// group it is hidden and forced to false in Input.
        /// </summary>
        public override CheckResult GetExpandedLimitsCheck(bool reset = true)
        {
            CheckResult result = new CheckResult();
            if (Options.UserGroup == enUserGroup.BIM)
            {
                result.Visible = true;
                result.Enabled = true;
                result.Value = Input.Flags_ExpLimits;
            }
            else
            {
                result.Visible = false;
                result.Enabled = false;
                result.Value = false;
            }
            Input.Flags_ExpLimits = result.Value;
            return result;
        }

        /// <summary>
        /// Adds nothing to the base document lookup.
        /// </summary>
        public override GetDocResult GetDoc(string typ)
        {
            return base.GetDoc(typ);
        }

        /// <summary>
        /// With a compressor given, returns the limit class stored for it, or an empty string when
        /// there is none.
        /// </summary>
        public override string GetLimitsDrawingData_Limitclass(string compr)
        {
            string returnValue = "";
            if (!String.IsNullOrEmpty(compr))
            {
                string limitclass = GetLimitClassForCompressor(compr);
                if (!String.IsNullOrEmpty(limitclass))
                {
                    returnValue = limitclass;
                }
            }
            else
            {
                // Without a compressor, each later test overrides the earlier result. For example,
                // R744 with the transcritical kind gives "TK1" even in the variable-speed series,
                // and R22 gives "ECOLINEPRO" in any series.
                if (Input.Series == enSeries.VELVORA_VARISPEED)
                {
                    returnValue = "F_NwEco";
                }
                else
                {
                    returnValue = "NewEco";
                }

                if (Input.Refrigerant == enRef.R22)
                {
                    returnValue = "ECOLINEPRO";
                }


                if (Input.Refrigerant == enRef.R744)
                {
                    if (Input.ComprKind == enComprKind.VELVORA_CO2Trans)
                    {
                        returnValue = "TK1";
                    }
                    else
                    {
                        returnValue = "SL";
                    }
                }

            }
            return returnValue;
        }

        public override string GetLimitsDrawingData_Opmode(string compr)
        {
            string returnValue = "";

            // In Auto mode the actual mode comes from the first result whose type matches compr.
            // When there is no match or compr is empty, LastOpMode from the last single
            // calculation is used instead.
            if (Input.OpMode == enOpMode.Auto)
            {
                enOpMode actmode = enOpMode.undefined;
                if (Output.CalcResList != null && !String.IsNullOrEmpty(compr))
                {
                    foreach (OpPointResult item in Output.CalcResList)
                    {
                        if (item.ComprType == compr)
                        {
                            actmode = item.OpMode;
                            break;
                        }
                    }
                }
                if (actmode == enOpMode.undefined)
                {
                    actmode = Input.LastOpMode;
                }

                if (actmode == enOpMode.VELVORA_Booster)
                {
                    returnValue = "BOOSTER";
                }
                if (actmode == enOpMode.VELVORA_VaricSLB)
                {
                    returnValue = "SLB";
                }
                if (actmode == enOpMode.VELVORA_CIC)
                {
                    returnValue = "CIC";
                }
                if (actmode == enOpMode.VELVORA_RI)
                {
                    returnValue = "RI";
                }
            }

            // An explicitly chosen mode decides directly. All three booster variants give
            // "BOOSTER". Standard and any mode not listed give an empty string.
            if (Input.OpMode == enOpMode.VELVORA_VaricSLB)
            {
                returnValue = "SLB";
            }
            if (Input.OpMode == enOpMode.VELVORA_CIC)
            {
                returnValue = "CIC";
            }
            if (Input.OpMode == enOpMode.VELVORA_RI)
            {
                returnValue = "RI";
            }
            if (Input.OpMode == enOpMode.VELVORA_Booster || Input.OpMode == enOpMode.VELVORA_BoosterR404A || Input.OpMode == enOpMode.VELVORA_BoosterR22)
            {
                returnValue = "BOOSTER";
            }

            return returnValue;
        }
        /// <summary>
        /// Returns the compressor's capacity-regulation step count for drawing limits. It is 0 with
        /// preselection by capacity, with no compressor type, or with an external frequency
        /// inverter.
        /// </summary>
        public override int GetLimitsDrawingData_CR()
        {
            int returnValue = 0;
            if (false == Input.Flags_PreselCapa && Input.ComprType != "" && Input.PowerCtrlType != enPowCtrlType.FIExternal)
            {
                returnValue = GetCrCountForCompressor(Input.ComprType);
            }
            return returnValue;
        }


        /// <summary>
        /// Returns the text for point t7 of the schema drawing, or "n/a". A value of -200 or less
        /// means no temperature could be derived.
        /// </summary>
        public override string GetSchemaDrawing_T7()           
        {
            double schemaTemp = -200;

            // In transcritical operation the liquid input already holds the gas cooler outlet
            // temperature, so it is used directly.
            if (Input.OpMode == enOpMode.VELVORA_CO2transcr)
            {
                return GetSchemaDrawing_Temp(7, Input.TempLiquid, enUnits.T); 
            }
            if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
            {
                // In subcooling mode, the bubble temperature at the condensing temperature minus
                // the subcooling is used. PAR and EER modes take the condensing temperature of the
                // first operating point. For example, a bubble temperature of 45 and a subcooling
                // of 5 give 40.
                schemaTemp = GetTCBubble(Input.ModePAR || Input.ModeEER ? Input.SelPerOpPoints[0].TempCA : Input.TempCond) - Input.TempLiquid;
            }

            if (Input.LiqTempMode == enLiqTempMode.LiquidTemp)
            {
                schemaTemp = Input.TempLiquid;
            }

            // In automatic subcooling mode, the liquid temperature of the first calculated result
            // replaces the derived value when it is above -200.
            if (Input.LiqTempSubcMode == enLiqTempSubcMode.HSCS_Auto && Output != null && Output.CalcResList.Count > 0)
            {
                double calcTemp = Output.CalcResList[0].TempLiquid;
                if (calcTemp > -200)
                {
                    schemaTemp = calcTemp;
                }
            }

            // schema_t7_c1 receives the value even when it is still -200.
            schema_t7_c1 = schemaTemp;

            if (schemaTemp > -200)
            {
                return GetSchemaDrawing_Temp(7, schemaTemp, enUnits.T);
            }
            return "n/a";
        }
        /// <summary>
        /// Picks the schema image and the positions of its temperature points. Notes, t1, t3 and
        /// t10 are common to all images.
        /// </summary>
        public override SchemaDrawingDataResult GetSchemaDrawing_Points()
        {
            SchemaDrawingDataResult fspecs = new SchemaDrawingDataResult();
            fspecs.FileName = "schema_velvora_stnd";
            fspecs.AddPoint(enSchemaPoint.note, "", 2, 216);

            fspecs.AddPoint(enSchemaPoint.t1, "", 352, 144);
            fspecs.AddPoint(enSchemaPoint.t3, "", 352, 80);
            fspecs.AddPoint(enSchemaPoint.t10, "", 352, 197);

            // Transcritical operation uses its own image with t7 and t9 at other positions.
            // Otherwise the image depends on the subcooling method, and t5, t7, t8 and t9 are
            // placed for it.
            if (Input.OpMode == enOpMode.VELVORA_CO2transcr)
            {
                fspecs.FileName = "schema_velvora_co2trans";
                fspecs.AddPoint(enSchemaPoint.t7, "", 60, 28);
                fspecs.AddPoint(enSchemaPoint.t9, "", 120, 216);
            }
            else
            {
                if (Input.SubcMethod == enSubcMethod.externalSC)
                {
                    fspecs.FileName = "schema_velvora_extwt";
                }
                if (Input.SubcMethod == enSubcMethod.innerHtEx)
                {
                    fspecs.FileName = "schema_velvora_intwt";
                }
                fspecs.AddPoint(enSchemaPoint.t5, "", 115, 64);
                fspecs.AddPoint(enSchemaPoint.t7, "", 2, 128);
                fspecs.AddPoint(enSchemaPoint.t8, "", 140, 210);
                fspecs.AddPoint(enSchemaPoint.t9, "", 250, 216);
            }

            return fspecs;
        }

        /// <summary>
        /// Returns a new UI logic object bound to this calculation on every call.
        /// </summary>
        public override UILogicBase GetUILogic()
        {
            return new UILogicVELVORA(this);
        }

        /// <summary>
        /// Sets up the capacity table axes and result columns. The key in extra stands for the CO2
        /// variant and is compared with the stored CapTab_Extra, so the defaults are rebuilt only
        /// when the unit system or variant has changed or a condensing list is missing or empty.
        /// </summary>
        public override void GetCapTabRange()
        {
            string extra = "OTHER";

            if (Input.ComprKind == enComprKind.VELVORA_CO2Trans)
            {
                extra = (Input.OpMode == enOpMode.VELVORA_CO2subcr) ? "CO2TRSUB" : "CO2TRANS";
            }
            if (Input.ComprKind == enComprKind.VELVORA_CO2Sub)
            {
                extra = "CO2SUBCR";
            }

            if (Input.CapTab_UnitSystem == "" || (Input.CapTab_UnitSystem != Options.UnitSystem.ToString() || Input.CapTab_Extra != extra || Input.CapTab_TempCond == null || Input.CapTab_TempCond.Count == 0 || Input.CapTab_TempCond_List == null || Input.CapTab_TempCond_List.Count == 0))
            {
                // The base defaults are loaded first. The CO2 variants then override parts of
                // them. Fields not overridden keep the base values.
                GetCapTabRange_Default();
                if (extra == "CO2SUBCR") 
                {
                    if (Options.UnitSystem == enUnitSystem.SI)
                    {
                        Input.CapTab_Temp0_Start = -20;
                        Input.CapTab_TempCond_List = new List<double>();
                        // CO2 subcritical in SI: -30 to 30 in steps of 5 (13 values), with -20,
                        // -10 and 0 preselected and the evaporating start at -20. In other unit
                        // systems: -10 to 60 (15 values), with 0, 15 and 30 preselected and the
                        // start at -5.
                        for (double i = -30; i < 31; i += 5)
                        {
                            Input.CapTab_TempCond_List.Add(i);
                        }

                        Input.CapTab_TempCond = new List<double>();
                        Input.CapTab_TempCond.Add(-20);
                        Input.CapTab_TempCond.Add(-10);
                        Input.CapTab_TempCond.Add(0);
                    }
                    else
                    {
                        Input.CapTab_Temp0_Start = -5;
                        Input.CapTab_TempCond_List = new List<double>();
                        for (double i = -10; i < 61; i += 5)
                        {
                            Input.CapTab_TempCond_List.Add(i);
                        }

                        Input.CapTab_TempCond = new List<double>();
                        Input.CapTab_TempCond.Add(0);
                        Input.CapTab_TempCond.Add(15);
                        Input.CapTab_TempCond.Add(30);
                    }
                }
                // Transcritical compressors run subcritically change only the evaporating start
                // and the preselected condensing values. The full condensing list stays as the
                // base default set it.
                if(extra == "CO2TRSUB")
                {
                    if (Options.UnitSystem == enUnitSystem.SI)
                    {
                        Input.CapTab_Temp0_Start = 0;
           
                        Input.CapTab_TempCond = new List<double>();
                        Input.CapTab_TempCond.Add(20);
                        Input.CapTab_TempCond.Add(25);
                        Input.CapTab_TempCond.Add(30);
                    }
                    else
                    {
                        Input.CapTab_Temp0_Start = 30;
                        Input.CapTab_TempCond = new List<double>();
                        Input.CapTab_TempCond.Add(60);
                        Input.CapTab_TempCond.Add(75);
                        Input.CapTab_TempCond.Add(85);
                    }
                }
                // Transcritical operation: the condensing axis runs 60 to 120 in steps of 5 (13
                // values) in SI, or 900 to 1700 in steps of 100 (9 values) otherwise. It holds
                // values used as high pressure by CalculateCapTab_myres.
                if (extra == "CO2TRANS")
                {
                    if (Options.UnitSystem == enUnitSystem.SI)
                    {
                        Input.CapTab_TempCond_List = new List<double>();
                        for (double i = 60; i < 121; i += 5)
                        {
                            Input.CapTab_TempCond_List.Add(i);
                        }

                        Input.CapTab_TempCond = new List<double>();
                        Input.CapTab_TempCond.Add(80);
                        Input.CapTab_TempCond.Add(90);
                        Input.CapTab_TempCond.Add(100);
                    }
                    else
                    {
                        Input.CapTab_TempCond_List = new List<double>();

                        for (double i = 900; i < 1701; i += 100)
                        {
                            Input.CapTab_TempCond_List.Add(i);
                        }

                        Input.CapTab_TempCond = new List<double>();
                        Input.CapTab_TempCond.Add(1100);
                        Input.CapTab_TempCond.Add(1300);
                        Input.CapTab_TempCond.Add(1500);
                    }
                }

                // The unit system and the same variant key are stored, so the next call with
                // unchanged settings keeps the user's table ranges.
                Input.CapTab_UnitSystem = Options.UnitSystem.ToString();
                Input.CapTab_Extra = "OTHER";
                if (Input.ComprKind == enComprKind.VELVORA_CO2Trans)
                {
                    Input.CapTab_Extra = (Input.OpMode == enOpMode.VELVORA_CO2subcr) ? "CO2TRSUB" : "CO2TRANS";
                }
                if (Input.ComprKind == enComprKind.VELVORA_CO2Sub)
                {
                    Input.CapTab_Extra = "CO2SUBCR";
                }

                // The result columns are rebuilt in a fixed order. QH or QC is chosen by
                // CalcWithHeatLoss, as in the result matrix.
                Input.CapTab_Results.Clear();
                Input.CapTab_Results.Add("Q");
                Input.CapTab_Results.Add("QU");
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
                Input.CapTab_Results.Add("M");
                Input.CapTab_Results.Add("OP");
                Input.CapTab_Results.Add("TH");
            }
        }

        /// <summary>
        /// Always returns all three accessory kinds but corrects the selected kind. For R744 it is
        /// forced to general options. For other refrigerants it becomes the liquid receiver unless
        /// the inverter or general options is already chosen.
        /// </summary>
        public override Dictionary<string, string> GetAccKindList()
        {
            var ret = new Dictionary<string, string>
            {
                { enAccKind.LiqReceiverHoriz.ToString(), Converter.AccKindToken(enAccKind.LiqReceiverHoriz, Options.Lang) },
                { enAccKind.ExtFrequInverter.ToString(), Converter.AccKindToken(enAccKind.ExtFrequInverter, Options.Lang) },
                { enAccKind.GeneralOptions.ToString(), Converter.AccKindToken(enAccKind.GeneralOptions, Options.Lang) }
            };
            if(Input.Refrigerant != enRef.R744)
            {
                if (Input.Acc_Kind != enAccKind.ExtFrequInverter && Input.Acc_Kind != enAccKind.GeneralOptions)
                {
                    Input.Acc_Kind = enAccKind.LiqReceiverHoriz;
                }
                return ret;
            }
            else
            {
                Input.Acc_Kind = enAccKind.GeneralOptions;
            }
            return ret;
        }

        /// <summary>
        /// Starts from the base visibility. General options are hidden without an external
        /// inverter. The receiver and the inverter are hidden for R744 with either CO2 compressor
        /// kind.
        /// </summary>
        public override bool IsAccModulVisible(enAccKind acckind)
        {
            bool returnValue = base.IsAccModulVisible(acckind);
            if (acckind == enAccKind.GeneralOptions && Input.PowerCtrlType != enPowCtrlType.FIExternal)
            {
                returnValue = false;
            }

            if (acckind == enAccKind.LiqReceiverHoriz || acckind == enAccKind.ExtFrequInverter)
            {
                if (Input.ComprKind == enComprKind.VELVORA_CO2Trans || Input.ComprKind == enComprKind.VELVORA_CO2Sub)
                {
                    if (Input.Refrigerant == enRef.R744)
                    {
                        returnValue = false;
                    }
                }
            }

            // For general options, visibility is set from whether the query returns any row. This
            // runs a database query on each such call.
            if(acckind == enAccKind.GeneralOptions)
            {
                var sqlDataBase = new SqlDataBase();
                string cmrc02Sql = TordalioDataQueries.CheckIfCMRC02IsVisibleQuery();
                returnValue = sqlDataBase.SqlQuery(cmrc02Sql).Data.Count > 0;
            }
            return returnValue;
        }

        /// <summary>
        /// Every accessory module is enabled regardless of the inputs.
        /// </summary>
        public override bool IsAccModulEnabled(enAccKind acckind)
        {
            return true;
        }
        /// <summary>
        /// The accessory icon is disabled, even when the base enables it, if neither the liquid
        /// receiver nor general options are visible.
        /// </summary>
        public override bool GetIconEnabledStatus(enIcon ico, UserData myUser)
        {
            bool returnValue = base.GetIconEnabledStatus(ico, myUser);

            if(ico == enIcon.acc)
            {
                if(returnValue && !IsAccModulVisible(enAccKind.LiqReceiverHoriz) && !IsAccModulVisible(enAccKind.GeneralOptions) && !IsAccModulVisible(enAccKind.GeneralOptions))
                {
                    returnValue = false;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Decides which power control types are offered. isFEP is true when the compressor type
        /// starts with "8GEP" or "8FEP". Internal FI and any type without a case here return false.
        /// </summary>
        public override bool IsPowerControlTypeVisible(enPowCtrlType pctype)
        {
            bool returnValue = false;
            bool isFEP = !string.IsNullOrEmpty(Input.ComprType) && (Input.ComprType.StartsWith("8GEP") || Input.ComprType.StartsWith("8FEP"));
            switch (pctype)
            {              
                case enPowCtrlType.None:
                    if (Input.Series == enSeries.VELVORA_VARISPEED)
                    {
                        returnValue = false;
                    }
                    else
                    {
                        returnValue = true;
                    }
                    break;
                // Stepless regulation is offered for R744 only with the transcritical kind in the
                // Standard or TEU series. Otherwise it is hidden for the variable-speed series and
                // for R744, and offered for everything else.
                case enPowCtrlType.CRStepless:
                    if (Input.Refrigerant == enRef.R744 && Input.ComprKind == enComprKind.VELVORA_CO2Trans)
                    {
                        if (Input.Series == enSeries.Standard || Input.Series == enSeries.VELVORA_TEU)
                        {
                            returnValue = true;
                            break;
                        }
                    }
                    if (Input.Series == enSeries.VELVORA_VARISPEED || Input.Refrigerant == enRef.R744)
                    {
                        returnValue = false;
                    }
                    else
                    {
                        returnValue = true;
                    }
                    break;
                // Stepped regulation is hidden for the variable-speed series and R744, and
                // otherwise offered only outside PAR mode.
                case enPowCtrlType.CRSteps:
                    if (Input.Series == enSeries.VELVORA_VARISPEED || Input.Refrigerant == enRef.R744)
                    {
                        returnValue = false;
                    }
                    else
                    {
                        returnValue = !Input.ModePAR;
                    }
                    break;                
                // The external inverter is hidden for the variable-speed series, R290, tandem
                // compressors and the isFEP types.
                case enPowCtrlType.FIExternal:
                    if ((Input.Series == enSeries.VELVORA_VARISPEED || Input.Refrigerant == enRef.R290 || Input.ComprKind == enComprKind.Tandem) | isFEP)
                    {
                        returnValue = false;
                    }
                    else
                    {
                        returnValue = true;
                    }
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// The IQ module is shown only with a selected compressor (no preselection by capacity) in
        /// single mode whose data lists accessory option groups.
        /// </summary>
        public override bool ShowIQModul()
        {
            if(false == Input.Flags_PreselCapa && !String.IsNullOrEmpty(Input.ComprType) && Input.ModePAR == false && !String.IsNullOrEmpty(GetComprData(Input.ComprType).AccOptionsGroups))
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// The IQ icon needs a selected compressor, and either the IQ module or an external
        /// inverter.
        /// </summary>
        public override bool ShowIQIcon()
        {            
            if (Input.Flags_PreselCapa == false && !String.IsNullOrEmpty(Input.ComprType))
            {
                if(ShowIQModul() ||Input.PowerCtrlType == enPowCtrlType.FIExternal)
                {
                    return true;
                }                
            }
            return false;
        }

        /// <summary> überschreibt DLL-Methode, ohne Namenssuche in Dll,
        /// Namensgleichheit zur DLLMethode kann Probleme verursachen!!!! </summary>
        protected override string GetPdfFilenameTemplate()
        {
            // Passes the current Input to the static template builder.
            return GetPdfFilenameTemplate(Input);
        }
        /// <summary> überschreibt DLL-Methode, ohne Namenssuche in Dll,
        /// Namensgleichheit zur DLLMethode kann Probleme verursachen!!!! </summary>
        public static string GetPdfFilenameTemplate(CalculationInput input)
        {
            // Chooses the file name template from the mode. PAR mode wins over everything else,
            // transcritical R744 uses the high-pressure placeholder instead of tc, and every other
            // case uses the compressor name with t0 and tc. The bracketed tokens are placeholders
            // filled elsewhere.
            string result = "";

            if (input.ModePAR)
            {
                result = "Q0 [TQ0]; [KÄLTEMITTEL]*; t0 [T0P1]; tc [TCP1]";
            }
            else
            if (input.Refrigerant == enRef.R744 && input.OpMode == enOpMode.VELVORA_CO2transcr)      //CO2-Transkritisch     
            {
                result = "[VERDICHTERNAME]; [KÄLTEMITTEL]; t0 [T0]; HP [HOCHDRUCK]";
            }
            else
            {
                result = "[VERDICHTERNAME]; [KÄLTEMITTEL]; t0 [T0]; tc [TC]";
            }

            return result;
        }

    }
}
