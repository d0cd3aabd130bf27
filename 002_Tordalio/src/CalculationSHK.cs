/*
 * Sets up and runs the compressor selection for the SHK module on top of CalculationBase. It
 * supplies module defaults, reactions to input changes, refrigerant and liquid-temperature
 * choices, edit ranges, the result-matrix layout and the schema-drawing points. The constructor
 * stores an optional telemetry client. RegisterInputEvents and UnregisterInputEvents attach and
 * detach the change handlers, and Dispose detaches them. CalculateSingle builds an SHK_Design from
 * the shared Input and Options, invokes it, and maps up to two result slots into OpPointResult
 * entries on Output, then fills the preset list and result matrix. CalculateCapTab_myres makes the
 * same design call but returns one result instead of writing Output.
 */
using System;
using System.Collections.Generic;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using System.Linq;

namespace Tordalio
{
    /// <summary>
    /// Berechnungsklasse für die Unterflurkältemittelsätze SHK (future)
    /// </summary>
    public class CalculationSHK : CalculationBase
    {
        #region Felder und Properties

        /// <summary>
        /// Optional. Every use goes through the null-conditional operator, so a null client skips
        /// event tracking and operation timing, and the calculation still runs.
        /// </summary>
        private readonly TelemetryClient telemetryClient;

        #endregion

        #region Input - Initialisierung und Event-Handler

        /// <summary>
        /// Calls the base first so these module values override the generic defaults. They
        /// preselect R290, the standard series, capacity 16, evaporating temperature −10 and
        /// condensing temperature 45. Liquid is given as subcooling 0, suction as a temperature of
        /// 20, and no frequency converter is set.
        /// </summary>
        protected override void InitInputData()
        {
            base.InitInputData();
            Input.ModulID = enModulID.SHK;

            Input.Refrigerant = enRef.R290; // Default

            Input.Series = enSeries.Standard; // Default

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
        /// Must detach exactly the nine handlers that RegisterInputEvents attaches. A handler left
        /// subscribed keeps Input holding a reference to this instance, and it keeps reacting to
        /// changes after Dispose.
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
            Input.Flags_SubcoolerChanged -= Input_Flags_SubcoolerChanged;
        }

        /// <summary>
        /// Subscribes after the base registrations. Several of these handlers have empty bodies, so
        /// for those events subscribing has no effect on the inputs.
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
            Input.Flags_SubcoolerChanged += Input_Flags_SubcoolerChanged;
        }

        /// <summary>
        /// Switching a subcooler on resets the liquid subcooling to 0. Switching it off leaves the
        /// value unchanged. GetTempLiquidEdit also disables the field while the flag is set.
        /// </summary>
        private void Input_Flags_SubcoolerChanged(object sender, EventArgs e)
        {
            if (Input.Flags_Subcooler)
                Input.TempLiquid = 0;
        }

        /// <summary>
        /// Keeps LimitTrigger_CapReg equal to CapReg after every change of the capacity regulation
        /// step.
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

        /// <summary>
        /// Each mode change loads a fresh default into TempLiquid. Absolute liquid temperature gets
        /// 25 in the SI unit system and 75 otherwise, and subcooling gets 0. Any other mode leaves
        /// TempLiquid as it was.
        /// </summary>
        private void Input_LiqTempModeChanged(object sender, EventArgs e)
        {
            if (Input.LiqTempMode == enLiqTempMode.LiquidTemp)
                Input.TempLiquid = Options.UnitSystem == enUnitSystem.SI ? 25 : 75;
            if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
                Input.TempLiquid = Options.UnitSystem == enUnitSystem.SI ? 0 : 0;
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
        /// Runs the base accessory setup first, then adds the external frequency inverter accessory
        /// that IsAccModulVisible and GetAccKindList refer to.
        /// </summary>
        protected override void CreateAccessories()
        {
            base.CreateAccessories();
            CreateExtFrequInverter();
        }

        /// <summary>
        /// The base constructor runs before this body, so Input already exists when the module ID
        /// is assigned. The telemetry client may be null.
        /// </summary>
        public CalculationSHK(UserData user = null, TelemetryClient telemetryClient = null) : base(user)
        {
            Input.ModulID = enModulID.SHK;
            this.telemetryClient = telemetryClient;
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Reports SHK as this calculation's module, matching the ModulID written into Input.
        /// </summary>
        public override enModulID InheritedModule => enModulID.SHK;

        #endregion

        #region Einzelberechnungen

        /// <summary>
        /// Single selection run. It clears Output, refreshes the user-group flags, invokes the
        /// design, then always builds the preset list and writes the user history, whether or not
        /// the design succeeded. A negative return means failure. Otherwise up to two compressors
        /// are mapped, in slot order, into Output.CalcResList, and the result matrix is rebuilt.
        /// </summary>
        public override void CalculateSingle()
        {
            // Rechenergebnisse/Ausgabestrukturen vom vorigen Rundlauf zurücksetzen
            Output.Clear();

            // Modus
            Input.Flags_BIM = Options.UserGroup == enUserGroup.BIM;
            // Recomputed on every run from Options, so a change of user group or subcooler option
            // takes effect at the next calculation without re-initialising Input.
            Input.Flags_OEM = Options.UserGroup == enUserGroup.OEM;
            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;

            // BiRevisions Calculation
            SHK_Design shkDesign = new SHK_Design(Input, Options);
            // Zero or positive counts as success; only negative values take the error path below.
            int ret = 0;
            string ret_msg = "";
            // Both the design call and the error-text lookup sit inside this try. An exception
            // from either one becomes the fixed code −999958 together with the exception message.
            try
            {
                // Record event: Function start
                telemetryClient?.TrackEvent($"CalculationSHK.CalculateSingle.shkDesign_Invoke-Start");

                // Record operation: Function invocation
                using (telemetryClient?.StartOperation<DependencyTelemetry>("CalculationSHK.CalculateSingle.shkDesign_Invoke"))
                {
                    // The using block ends the dependency operation when Invoke returns or throws.
                    // With a null client the using receives null, which C# allows without
                    // disposing anything.
                    ret = shkDesign.Invoke(false);
                }

                // Record event: Function end
                telemetryClient?.TrackEvent($"CalculationSHK.CalculateSingle.shkDesign_Invoke-End");

                // Die Einzelberechnung ist fehlgeschlagen
                if (ret < 0)
                {
                    // The text is built from the positive error number. For example, ret = −12
                    // looks up token "Err_12" in the current language. It appends ": " and the
                    // design's ErrorText only if that text is not empty, and then appends " [12]".
                    ret_msg = DataBase.Token("Err_" + (ret * (-1)).ToString(), Options.Lang);
                    if (shkDesign.ErrorText != "")
                        ret_msg += ": " + shkDesign.ErrorText;
                    ret_msg += " [" + (ret * (-1)).ToString() + "]";
                }
            }
            catch (Exception ex)
            {
                // Fehler bei der CalculationEngine
                ret = -999958;
                // Only the exception message is kept; the stack trace is not recorded in Output.
                ret_msg = "Internal Error [" + ex.Message + "]";
            }

            // Suchergebnisse
            GetPresetList();

            // Protokollierung: Aufruf der Rechenfunktion
            WriteUserHistory(enLoggingEvents.CALC_SINGLE);

            // No compressor on return, e.g. too low input
            if (ret < 0)
            {
                // The negative code and its text go to Output as a fatal error. GetNormen checks
                // FatalErrorNr and returns no norms while it is nonzero.
                Output.FatalErrorNr = ret;
                Output.FatalErrorTxt = ret_msg;

                // Clear matrix and fill only the compressor exchange links
                if (!Input.Flags_PreselCapa)
                {
                    // Without capacity preselection a specific compressor was requested, so the
                    // matrix is reduced to two single-cell rows: first a link to the next
                    // compressor in ComprList, then one to the previous. With list [A, B, C] and
                    // ComprType B (index 1), the rows link to C and A. With an empty list both
                    // cells stay blank.
                    Output.ResMatrix.Mx.Clear();

                    // BiRevisions only to next/previous compressor 

                    List<ResultMatrixCell> row_next = new List<ResultMatrixCell>();
                    // This blank cell is used as it stands whenever no neighbouring compressor
                    // exists, so the row count stays at two.
                    ResultMatrixCell resultC_next = new ResultMatrixCell();
                    resultC_next.Text1 = "";
                    resultC_next.Style = "";

                    if (Input.ComprList.Count > 0)
                    {
                        // If ComprType is not in the list, FindIndex returns −1. That is below
                        // Count − 1 for any non-empty list, so the next link points to
                        // ComprList[0].
                        int comprIndex = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
                        if (comprIndex < Input.ComprList.Count - 1)
                        {
                            // Next compressor exists
                            resultC_next = new ResultMatrixCell();
                            resultC_next.Special = "TYPVORG_GR";
                            resultC_next.Link = Input.ComprList[comprIndex + 1];
                        }
                    }

                    row_next.Add(resultC_next);
                    Output.ResMatrix.Mx.Add(row_next);

                    List<ResultMatrixCell> row_previous = new List<ResultMatrixCell>();
                    ResultMatrixCell resultC_previous = new ResultMatrixCell();
                    resultC_previous.Text1 = "";
                    resultC_previous.Style = "";

                    if (Input.ComprList.Count > 0)
                    {
                        // Same search as above. With index 0, or −1 when the type is not found,
                        // the previous cell stays blank.
                        int comprIndex = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
                        if (comprIndex > 0)
                        {
                            // Previous compressor exists
                            resultC_previous = new ResultMatrixCell();
                            resultC_previous.Special = "TYPVORG_KL";
                            resultC_previous.Link = Input.ComprList[comprIndex - 1];
                        }
                    }

                    row_previous.Add(resultC_previous);
                    Output.ResMatrix.Mx.Add(row_previous);
                    // Returns before the success branch, so GetResultMatrix is not called. When
                    // capacity is preselected, the method also ends after the error without
                    // building a matrix.
                    return;
                }
            }
            else
            {
                // Ein Verdichter wurde gefunden
                if (shkDesign.Output.o_T1.Trim() != "")
                {
                    // Slot 1 carries the fields suffixed 1 from the design output. It is the only
                    // slot that also updates Input.ComprType and Input.LastOpMode and sets the
                    // certificate flag.
                    OpPointResult opRes1 = new OpPointResult();
                    // With an external frequency inverter, the step label is the computed
                    // frequency formatted in Hz. Otherwise it is the capacity regulation
                    // percentage, for example CapReg 75 gives "75%".
                    if (Input.PowerCtrlType == enPowCtrlType.FIExternal)
                        opRes1.CRStep = ResDbl(shkDesign.Output.o_FCF1, enUnits.Hz, true);
                    else
                        opRes1.CRStep = Input.CapReg.ToString() + "%";
                    opRes1.CRStepNo = 1;
                    opRes1.ComprType = shkDesign.Output.o_T1.Trim();
                    opRes1.OpMode = OpModeFromDLL(shkDesign.Output.o_OP1, opRes1.ComprType);
                    opRes1.Capacity = shkDesign.Output.o_Q1;
                    opRes1.CapacityEvap = shkDesign.Output.o_QU1;
                    opRes1.CapacityStnd = shkDesign.Output.o_QN1;
                    opRes1.CapacityCond = shkDesign.Output.o_QC1;
                    opRes1.CapacityCondH = shkDesign.Output.o_QH1;
                    opRes1.PowerConsum = shkDesign.Output.o_P1;
                    opRes1.CurrentConsum = shkDesign.Output.o_I1;
                    opRes1.CosinusPhi = shkDesign.Output.o_COS1;
                    opRes1.COP = shkDesign.Output.o_E1;
                    opRes1.COPStnd = shkDesign.Output.o_EN1;
                    opRes1.DisplaceVol = shkDesign.Output.o_VG1;
                    opRes1.DisplaceVolHP = shkDesign.Output.o_VH1;
                    opRes1.MassFlowLow = shkDesign.Output.o_ML1;
                    opRes1.MassFlow = shkDesign.Output.o_MH1;
                    opRes1.MassFlowECO = shkDesign.Output.o_ME1;
                    opRes1.CapacitySubc = shkDesign.Output.o_QS1;
                    opRes1.TempMidPress = shkDesign.Output.o_TI1;
                    opRes1.MiddlePress = shkDesign.Output.o_PI1;
                    opRes1.TempLiquid = shkDesign.Output.o_TL1;
                    opRes1.TempLiquidSubc = shkDesign.Output.o_DT1;
                    opRes1.TempHotGas = shkDesign.Output.o_TH1;
                    opRes1.FCFrequence = shkDesign.Output.o_FCF1;
                    opRes1.FCFrequenceMin = shkDesign.Output.o_FCFmin1;
                    opRes1.FCFrequenceMax = shkDesign.Output.o_FCFmax1;
                    opRes1.CapacityMin = shkDesign.Output.o_Qmin1;
                    opRes1.CapacityMax = shkDesign.Output.o_Qmax1;

                    // Motordaten holen
                    GetMotorData(opRes1);
                    // GetMotorData must run first because it supplies MotorCode. A type "X" with
                    // motor code "M" gives "X-M".
                    opRes1.ComprTypeMC = opRes1.ComprType + "-" + opRes1.MotorCode;
                    opRes1.ComprTypeInt = Converter.InternalComprName(opRes1.ComprType, enModulID.SHK, Input.Refrigerant);
                    // Writing the internal name back into Input makes this compressor the current
                    // type. Later runs use it for the next/previous links, and ShowIQIcon and
                    // GetPowerControlVaripack read it too.
                    Input.ComprType = opRes1.ComprTypeInt;

                    // Normen und sonstige Hinweise
                    opRes1.Hint1 = shkDesign.Output.o_Hint1;
                    opRes1.Hint2 = shkDesign.Output.o_Hint2;
                    // Must follow the assignment of Hint1 and Hint2, because GetHintTxt works from
                    // those values in the chosen language.
                    opRes1.GetHintTxt(Options.Lang);

                    // Norm calc.
                    opRes1.NormTxt = GetNormen();

                    //  Zertifikat
                    opRes1.ShowAsercomCert = (opRes1.Hint1 & (int)enHints.HiHint2_AsercomCert) != 0;

                    // Verdichtertypenbezogene Daten holen
                    var type = opRes1.ComprType;
                    var compData = new ComprDataResult();
                    compData = GetComprData(type);

                    // Set OpMode for direct comparison
                    Input.LastOpMode = opRes1.OpMode;

                    // Auffüllen wg. Kompatibilität zur mehrstufigen Berechnung und zum Kreislauf-View
                    opRes1.OppointNo = 1;
                    opRes1.CircleNo = 1;
                    opRes1.ComprNo = 1;
                    opRes1.CapStepNo = 1;

                    // The first compressor found ends up at index 0 of CalcResList, which
                    // GetSchemaDrawing_T8 reads for its liquid temperature.
                    Output.CalcResList.Add(opRes1);
                }

                // Zweiter Verdichter wurde gefunden
                if (shkDesign.Output.o_T2.Trim() != "")
                {
                    // Slot 2 maps the fields suffixed 2 the same way. It takes its hints from the
                    // shared o_Hint1 and o_Hint2 and leaves Input.ComprType and LastOpMode
                    // untouched.
                    OpPointResult opRes2 = new OpPointResult();
                    if (Input.PowerCtrlType == enPowCtrlType.FIExternal)
                        opRes2.CRStep = ResDbl(shkDesign.Output.o_FCF2, enUnits.Hz, true);
                    else
                        opRes2.CRStep = Input.CapReg.ToString() + "%";
                    opRes2.CRStepNo = 1;
                    opRes2.ComprType = shkDesign.Output.o_T2.Trim();
                    opRes2.OpMode = OpModeFromDLL(shkDesign.Output.o_OP2, opRes2.ComprType);
                    opRes2.Capacity = shkDesign.Output.o_Q2;
                    opRes2.CapacityEvap = shkDesign.Output.o_QU2;
                    opRes2.CapacityStnd = shkDesign.Output.o_QN2;
                    opRes2.CapacityCond = shkDesign.Output.o_QC2;
                    opRes2.CapacityCondH = shkDesign.Output.o_QH2;
                    opRes2.PowerConsum = shkDesign.Output.o_P2;
                    opRes2.CurrentConsum = shkDesign.Output.o_I2;
                    opRes2.CosinusPhi = shkDesign.Output.o_COS2;
                    opRes2.COP = shkDesign.Output.o_E2;
                    opRes2.COPStnd = shkDesign.Output.o_EN2;
                    opRes2.DisplaceVol = shkDesign.Output.o_VG2;
                    opRes2.DisplaceVolHP = shkDesign.Output.o_VH2;
                    opRes2.MassFlowLow = shkDesign.Output.o_ML2;
                    opRes2.MassFlow = shkDesign.Output.o_MH2;
                    opRes2.MassFlowECO = shkDesign.Output.o_ME2;
                    opRes2.CapacitySubc = shkDesign.Output.o_QS2;
                    opRes2.TempMidPress = shkDesign.Output.o_TI2;
                    opRes2.MiddlePress = shkDesign.Output.o_PI2;
                    opRes2.TempLiquid = shkDesign.Output.o_TL2;
                    opRes2.TempLiquidSubc = shkDesign.Output.o_DT2;
                    opRes2.TempHotGas = shkDesign.Output.o_TH2;
                    opRes2.FCFrequence = shkDesign.Output.o_FCF2;
                    opRes2.FCFrequenceMin = shkDesign.Output.o_FCFmin2;
                    opRes2.FCFrequenceMax = shkDesign.Output.o_FCFmax2;
                    opRes2.CapacityMin = shkDesign.Output.o_Qmin2;
                    opRes2.CapacityMax = shkDesign.Output.o_Qmax2;

                    // Motordaten holen
                    GetMotorData(opRes2);
                    opRes2.ComprTypeMC = opRes2.ComprType + "-" + opRes2.MotorCode;
                    opRes2.ComprTypeInt = Converter.InternalComprName(opRes2.ComprType, enModulID.SHK, Input.Refrigerant);

                    // Normen und sonstige Hinweise
                    opRes2.Hint1 = shkDesign.Output.o_Hint1;
                    opRes2.Hint2 = shkDesign.Output.o_Hint2;
                    opRes2.GetHintTxt(Options.Lang);

                    // Norm calc.
                    opRes2.NormTxt = GetNormen();

                    // Verdichtertypenbezogene Daten holen
                    var type = opRes2.ComprType;
                    var compData = new ComprDataResult();
                    compData = GetComprData(type);

                    // Auffüllen wg. Kompatibilität zur mehrstufigen Berechnung und zum Kreislauf-View
                    opRes2.OppointNo = 1;
                    opRes2.CircleNo = 1;
                    opRes2.ComprNo = 1;
                    opRes2.CapStepNo = 1;

                    Output.CalcResList.Add(opRes2);
                }

                // A successful run resets any non-fatal warning left in Output before the matrix
                // is built.
                Output.NonFatalError = false;
                Output.NonFatalErrorTxt.Clear();

                // Ergebnismatrix
                GetResultMatrix();
            }
        }

        /// <summary>
        /// Capacity-table variant. It calls the same design with the current Input but writes
        /// nothing to Output, and reports success or failure only through the returned result's
        /// ErrorNr.
        /// </summary>
        public override OpPointResult CalculateCapTab_myres()
        {
            OpPointResult calc = new OpPointResult();

            // Design by native calc
            SHK_Design shkDesign = new SHK_Design(Input, Options);
            int ret = 0;

            // Problems with calc inside try-catch
            try
            {
                // An exception here is mapped to its own code −999957, separate from the code
                // CalculateSingle uses.
                ret = shkDesign.Invoke(false);
            }
            catch (Exception)
            {
                ret = -999957;
            }

            // Wenn im Ergebnisstring ein Fehler übergeben wurde 
            if (ret < 0)
            {
                // The design's negative code is passed through unchanged. No message text is built
                // here.
                calc.ErrorNr = ret;
            }

            // Ein Verdichter wurde gefunden
            else if (shkDesign.Output.o_T1.Trim() != "")
            {
                // Unlike CalculateSingle, the step label is always the capacity regulation
                // percentage, even when an external inverter is selected.
                calc.CRStep = Input.CapReg.ToString() + "%";
                calc.CRStepNo = 1;
                calc.ComprType = shkDesign.Output.o_T1.Trim();
                calc.OpMode = OpModeFromDLL(shkDesign.Output.o_OP1, calc.ComprType);
                calc.Capacity = shkDesign.Output.o_Q1;
                calc.CapacityEvap = shkDesign.Output.o_QU1;
                calc.CapacityStnd = shkDesign.Output.o_QN1;
                calc.CapacityCond = shkDesign.Output.o_QC1;
                calc.CapacityCondH = shkDesign.Output.o_QH1;
                calc.PowerConsum = shkDesign.Output.o_P1;
                calc.CurrentConsum = shkDesign.Output.o_I1;
                calc.CosinusPhi = shkDesign.Output.o_COS1;
                calc.COP = shkDesign.Output.o_E1;
                calc.COPStnd = shkDesign.Output.o_EN1;
                calc.DisplaceVol = shkDesign.Output.o_VG1;
                calc.DisplaceVolHP = shkDesign.Output.o_VH1;
                calc.MassFlowLow = shkDesign.Output.o_ML1;
                calc.MassFlow = shkDesign.Output.o_MH1;
                calc.MassFlowECO = shkDesign.Output.o_ME1;
                calc.CapacitySubc = shkDesign.Output.o_QS1;
                calc.TempMidPress = shkDesign.Output.o_TI1;
                calc.MiddlePress = shkDesign.Output.o_PI1;
                calc.TempLiquid = shkDesign.Output.o_TL1;
                calc.TempLiquidSubc = shkDesign.Output.o_DT1;
                calc.TempHotGas = shkDesign.Output.o_TH1;
            }
            else
            {
                // The design succeeded but returned an empty type in slot 1. This is reported as
                // its own error code rather than an empty result.
                calc.ErrorNr = -999938;
            }

            return calc;
        }

        #endregion

        #region Normen

        /// <summary>
        /// Returns at most one entry, chosen by Input.Flags_IPUnits: the US token for IP units,
        /// otherwise the SI token. The list is empty whenever Output.FatalErrorNr is nonzero.
        /// </summary>
        public override List<string> GetNormen()
        {
            List<string> normen = new List<string>();

            if (Output.FatalErrorNr == 0)
            {
                // Unter Flurkaltemittelsaetze
                if (Input.Flags_IPUnits)
                    normen.Add(DataBase.Token("FZHK_NormUS", Options.Lang));
                else
                    normen.Add(DataBase.Token("FZHK_NormSI", Options.Lang));
            }

            return normen;
        }

        #endregion

        #region Suchergebnisse (PresetList)

        /// <summary>
        /// Replaces the preset list with a new one on every call and fills the rows in a fixed
        /// order: capacity, refrigerant and operating point, then the conditional temperatures,
        /// subcooler and further temperatures, power supply, and frequency range last.
        /// </summary>
        public override void GetPresetList()
        {
            Output.PresetProperties = new List<PresetProperties>();

            // Leistung
            GetPresetList_Fill("LEIST");

            // Arbeitsmittel
            GetPresetList_Fill("REF");

            // Betriebspunkt
            GetPresetList_Fill("BEZTEMP");

            // Temperaturen  t0, tc  ( !! in früheren BiRev. wurden zusätzlich sec_setting + dens_oil ausgegeben) 
            if (Input.CurrTabView != enTabView.TAB && (!Input.ModePAR) && (!Input.ModeEER))
            {
                // These two temperature rows appear only outside the table view and when neither
                // PAR nor EER mode is active.
                GetPresetList_Fill("TEMP0");
                GetPresetList_Fill("TEMPC");
            }

            // Gasabkühler / Temperaturen t4 und to2
            GetPresetList_Fill("SUBCLR");
            GetPresetList_Fill("TEMPS"); // t4 temp_subcool_liq_ou()
            GetPresetList_Fill("TEMPN"); // to2 temp_useful_heating

            // Netzspannung
            GetPresetList_Fill("PWRSUPL");

            // The frequency-converter row appears only with an external inverter, matching the Hz
            // step label in CalculateSingle.
            if (Input.PowerCtrlType == enPowCtrlType.FIExternal)
                GetPresetList_Fill("FU");
        }

        #endregion

        #region Ergebnismatrix

        /// <summary>
        /// Clears the matrix and adds the header, then adds rows by token in display order. Rows
        /// that depend on a mode or group are skipped rather than shown blank, and the logo is
        /// added last.
        /// </summary>
        public override void GetResultMatrix()
        {
            // Ergebnismatrix zurücksetzen und Tabellenkopf setzen
            Output.ResMatrix.Mx.Clear();
            GetResultMatrix_Head();

            // Eingefasster Rahmen
            GetResultMatrix_Row("GLOB_KLeis");          // Verdichter
            GetResultMatrix_Row("GLOB_KLeisN");         // Verdichter

            GetResultMatrix_Row("GLOB_VdpfL");          // Hubvlumen
            // The PAR deviation row is inserted right after the displacement row, only in PAR
            // mode.
            if (Input.ModePAR)
                GetResultMatrix_Row("PAR_outPct");      // Divergenzabweichung t4

            GetResultMatrix_Row("GLOB_LAufn");          // Stromaufnahme 
            GetResultMatrix_Row("GLOB_Strom");          // Stromaufnahme 
            GetResultMatrix_Row("GLOB_SpannBer");       // Spannung
            // Exactly one of these two rows appears, chosen by CalcWithHeatLoss. The same switch
            // picks QH or QC in the capacity-table columns.
            if (Options.CalcWithHeatLoss)
                GetResultMatrix_Row("GLOB_QH2");        // Wärmeleistung
            else
                GetResultMatrix_Row("GLOB_QC2");        // Liefergrad
            GetResultMatrix_Row("GLOB_LZ");             // Kälteleistung
            GetResultMatrix_Row("GLOB_LZN");            // Kälteleistung n. Norm
            GetResultMatrix_Row("GLOB_MassN");          // Masseumsatz
            GetResultMatrix_Row("GLOB_MassH");          // befördMasse         

            // Minimum and maximum rows appear only when a frequency converter type is set.
            if (Input.FCType != enFCType.WithoutFC)
            {
                GetResultMatrix_Row("FLH_LAufnMin");    // Stromaufnahme min f(1,60Hz) VP
                GetResultMatrix_Row("FLH_LAufnMax");    // Stromaufnahme max f(50Hz) VP
            }

            GetResultMatrix_Row("F2HK_MDrk");           // Zwischenddruck
            GetResultMatrix_Row("GLOB_MiddTemp");       // Zwischendp

            GetResultMatrix_Row("HSOS_TL");             // Flüssigkeitstemperatur

            // The economiser mass-flow and capacity rows appear only for the OEM and BIM user
            // groups.
            if (Options.UserGroup == enUserGroup.OEM || Options.UserGroup == enUserGroup.BIM)
            {
                GetResultMatrix_Row("GLOB_MassE");      // Eco-Masseumtatz
                GetResultMatrix_Row("GLOB_QE");         // Eco-Leistung
            }

            // Logo rechts oben in der Matrix
            GetResultMatrix_Logo();
        }

        #endregion

        #region Arbeitsmittel

        /// <summary>
        /// Offers six refrigerants in a fixed order. newReInd is snapshotted after the second entry
        /// as the fallback. If a reset is requested, or no new item index was found, NewItemIndex
        /// takes that fallback and WarningAutoChange is set to report the automatic change.
        /// </summary>
        public override GetRefrigerantsListResult GetRefrigerantsList(bool reset = false)
        {
            GetRefrigerantsListResult result = new GetRefrigerantsListResult();
            int newReInd = -1;
            int safeReInd = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;

            GetRefrigerantsList_Fill(result, enRef.R717, ref newReInd);
            GetRefrigerantsList_Fill(result, enRef.R290, ref newReInd);
            safeReInd = newReInd;  // Wird evtl zurückgesetzt auf Arbeitsmittel mit höchstem Sicherheitsstandard
            GetRefrigerantsList_Fill(result, enRef.R1234ze, ref newReInd);
            GetRefrigerantsList_Fill(result, enRef.R1270, ref newReInd);
            GetRefrigerantsList_Fill(result, enRef.R600, ref newReInd);
            GetRefrigerantsList_Fill(result, enRef.R600a, ref newReInd);

            if (reset || result.NewItemIndex < 0)
            {
                result.NewItemIndex = safeReInd;
                result.WarningAutoChange = true;
            }

            return result;
        }

        /// <summary>
        /// Shows the oil marker for every country group except US.
        /// </summary>
        protected override bool GetComprList_OilMarker(string type = "")
        {
            // Derzeit keine BE Verdichter, also Ölmarker zeigen
            if (Options.CountryGroup != enCountryGroup.US)
                return true;

            return false;
        }

        /// <summary>
        /// The filter values are concatenated straight into the SQL text: the module name, the
        /// refrigerant column marked 'X', the edition clause, and software '1'. Rows are sorted by
        /// comprid.
        /// </summary>
        protected override string GetComprList_Sql()
        {
            string eadd = GetSql_EditionNotEdition();

            return " select * from product " +
                " where modul like '" + Input.ModulID.ToString() + "' " +
                " and " + Ref(Input.Refrigerant, false) + " like 'X' " + eadd +
                " and software like '1' " +
                " order by comprid ";
        }

        /// <summary>
        /// Only an exact, case-sensitive match of this type string is marked as the default
        /// compressor.
        /// </summary>
        protected override bool GetComprList_IsDefCompr(string type)
        {
            if (type == "S4T-5.2")
                return true;

            return false;
        }

        /// <summary>
        /// Returns the maximum-power text, or an empty string when the tech-data call fails or
        /// throws. For example, o_Mult 2 and o_PC 7.5 give "2 x 7.5 kW". A multiplier of 1 or less
        /// gives "7.5 kW". The decimal separator follows the current culture.
        /// </summary>
        protected override string GetTechData_PMAX(string compr)
        {
            int ret = 0;
            string txt = "";

            SHK_TechData shkTech = new SHK_TechData(Input, Options, compr);
            try
            {
                ret = shkTech.Invoke(false);
            }
            catch (Exception)
            {
                ret = -999854;
            }
            if (ret == 0)
            {
                if (shkTech.Output.o_Mult > 1)
                    txt = shkTech.Output.o_Mult.ToString() + " x ";
                txt += shkTech.Output.o_PC.ToString("0.0") + " kW";
            }

            return txt;
        }

        #endregion

        #region Flüssigkeitstemperaturen

        /// <summary>
        /// Offers subcooling as the only liquid-temperature mode. Its index is the fallback
        /// whenever no new item index was set, and WarningAutoChange is then raised.
        /// </summary>
        public override GetLiqTempListModeResult GetLiqTempModeList(bool reset = false)
        {
            GetLiqTempListModeResult result = new GetLiqTempListModeResult();
            int newReInd = -1;
            int safeReInd = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;

            GetLiqTempModeList_Fill(result, enLiqTempMode.LiquidSubcooling, ref newReInd);
            safeReInd = newReInd;

            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = safeReInd;
                result.WarningAutoChange = true;
            }

            return result;
        }

        #endregion

        #region Verflüssigung und Enthitzung


        #endregion

        #region Schlagvolumen

        /// <summary>
        /// The 60 Hz UL power/frequency list is offered only when no frequency converter is
        /// selected.
        /// </summary>
        public override bool HasPowerFreqList_60HzUL()
        {
            if (Input.FCType == enFCType.WithoutFC)
                return true;

            return false;
        }

        #endregion

        #region Kälteleistung und Enthitzung

        /// <summary>
        /// Fixed capacity edit value for SI units. Unlike the temperature edits, it does not depend
        /// on Input.
        /// </summary>
        public override double GetCapacityEdit_CapaSI()
        {
            return 15;
        }

        /// <summary>
        /// Fixed capacity edit value for IP units.
        /// </summary>
        public override double GetCapacityEdit_CapaIP()
        {
            return 50;
        }

        #endregion

        #region Temperatur/Druckwerte (Input.Temp0.. Input.DP2..)

        /// <summary>
        /// Range −200 to 200. GetEdit_CheckMinMax may force reset through the ref parameter. On
        /// reset the value is filled from the two given defaults, otherwise the current Temp0 is
        /// kept. Either way the result is written back to Input.
        /// </summary>
        public override EditResult GetTemp0Edit(bool reset = true)
        {
            EditResult result = new EditResult();
            result.Min = -200;
            result.Max = 200;

            GetEdit_CheckMinMax(result, ref reset, Input.Temp0);
            if (reset)
                GetEdit_Fill(result, -35.0, -31.0);
            else
                result.Value = Input.Temp0;
            result.Text = Dbl2Str(result.Value);
            result.Unit = Units(enUnits.T);

            Input.Temp0 = result.Value;
            return result;
        }

        /// <summary>
        /// Same scheme as the evaporating edit, with reset defaults 40.0 and 104.0. The final value
        /// is written back to Input.TempCond.
        /// </summary>
        public override EditResult GetTempCondEdit(bool reset = true)
        {
            EditResult result = new EditResult();
            result.Min = -200;
            result.Max = 200;

            GetEdit_CheckMinMax(result, ref reset, Input.TempCond);
            if (reset)
                GetEdit_Fill(result, 40.0, 104.0);
            else
                result.Value = Input.TempCond;
            result.Text = Dbl2Str(result.Value);
            result.Unit = Units(enUnits.T);

            Input.TempCond = result.Value;
            return result;
        }

        /// <summary>
        /// Subcooling is limited to 0–100 and disabled while a subcooler is set. On reset the SI/IP
        /// defaults come from the two relative helpers.
        /// </summary>
        public override EditResult GetTempLiquidEdit(bool reset = true)
        {
            EditResult result = new EditResult();

            if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
            {
                result.Min = 0.0;
                result.Max = 100.0;
                result.Enabled = !Input.Flags_Subcooler;
                GetEdit_CheckMinMax(result, ref reset, Input.TempLiquid);
                if (reset)
                    GetEdit_Fill(result, GetTempLiquidEdit_relSI(), GetTempLiquidEdit_relIP());
                else
                    result.Value = Input.TempLiquid;
                result.Text = Dbl2Str(result.Value);
                result.Unit = Units(enUnits.dT);
            }

            // This write runs for every mode. When the mode is not subcooling, the result is left
            // unfilled and its Value is still stored in Input.TempLiquid.
            Input.TempLiquid = result.Value;
            return result;
        }

        #endregion

        #region Sauggas-Einstellungen

        #endregion

        #region Betriebspunkt

        /// <summary>
        /// Maps the design's integer operating-mode code to enOpMode. R744 with a CO2-transcritical
        /// compressor kind uses only the trans/subcritical split, where code 5 means transcritical.
        /// R717 with code 1 depends on the compressor. Otherwise the switch applies, and code 5 or
        /// any unknown code gives Standard.
        /// </summary>
        public override enOpMode OpModeFromDLL(int i, string type)
        {
            enOpMode om;

            if (Input.Refrigerant == enRef.R744 && Input.ComprKind == enComprKind.VELVORA_CO2Trans)
            {
                if (i == 5)
                    om = enOpMode.VELVORA_CO2transcr;
                else
                    om = enOpMode.VELVORA_CO2subcr;

            }
            else if (i == 1 && Input.Refrigerant == enRef.R717)
            {
                // For R717 code 1, the mode depends on the compressor's data. If the type's
                // OpModes include VaricSLB, the result is the StdSLA mode; otherwise it is
                // Standard.
                if (GetComprData(type).OpModes.Contains(enOpMode.VELVORA_VaricSLB))
                    om = enOpMode.VELVORA_StdSLA;
                else
                    om = enOpMode.Standard;
            }
            else
            {
                switch (i)
                {
                    case 1:
                        om = enOpMode.Standard;
                        break;
                    case 2:
                        om = enOpMode.VELVORA_VaricSLB; // sc_HTK for R600(a)
                        break;
                    case 3:
                        om = enOpMode.VELVORA_CIC;
                        break;
                    case 4:
                        om = enOpMode.VELVORA_Booster;
                        break;
                    case 6:
                        om = enOpMode.VELVORA_RI;
                        break;
                    default:
                        om = enOpMode.Standard;
                        break;
                }
            }

            return om;
        }

        #endregion

        #region Überschreiten der Anwendungsgrenze

        /// <summary>
        /// Only the BIM user group sees and can set expanded limits. For every other group the flag
        /// is forced to false and written back to Input, so a value left over from earlier does not
        /// persist.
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

        #endregion

        #region Schemazeichnung

        /// <summary>
        /// −200 serves as the "no value" marker; only values above it are drawn. In subcooling mode
        /// the liquid temperature is the bubble temperature at TempCond minus the subcooling, for
        /// example 45 − 5 = 40. Otherwise TempLiquid is shown directly.
        /// </summary>
        public override string GetSchemaDrawing_T7()
        {
            double value = -200;

            if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
                value = GetTCBubble(Input.TempCond) - Input.TempLiquid;
            else
                value = Input.TempLiquid;

            if (value > -200)
                return GetSchemaDrawing_Temp(7, value, enUnits.T);

            return "n/a";
        }

        /// <summary>
        /// Uses the liquid temperature of the first calculated compressor. With no results, or a
        /// value at or below −200, it returns "n/a".
        /// </summary>
        public override string GetSchemaDrawing_T8()
        {
            double value = -200;

            if (Output != null && Output.CalcResList.Count > 0)
            {
                var val8 = Output.CalcResList[0].TempLiquid;
                if (val8 > -200)
                    value = val8;
            }

            if (value > -200)
                return GetSchemaDrawing_Temp(8, value, enUnits.T);

            return "n/a";
        }


        /// <summary>
        /// The subcooler flag selects the drawing file and whether point t8 is placed. The
        /// coordinates are fixed positions on that image.
        /// </summary>
        public override SchemaDrawingDataResult GetSchemaDrawing_Points()
        {
            SchemaDrawingDataResult schemaData = new SchemaDrawingDataResult();

            schemaData.AddPoint(enSchemaPoint.note, "", 2, 216);
            if (!Input.Flags_Subcooler)
            {
                schemaData.FileName = "schema_shk_stnd";
                schemaData.AddPoint(enSchemaPoint.t7, "", 2, 128);
            }
            else
            {
                schemaData.FileName = "schema_shk_subc";
                schemaData.AddPoint(enSchemaPoint.t7, "", 2, 128);
                schemaData.AddPoint(enSchemaPoint.t8, "", 117, 185);
            }
            schemaData.AddPoint(enSchemaPoint.t1, "", 352, 158);
            schemaData.AddPoint(enSchemaPoint.t5, "", 58, 20);
            schemaData.AddPoint(enSchemaPoint.t9, "", 250, 216);
            schemaData.AddPoint(enSchemaPoint.t10, "", 352, 197);
            schemaData.AddPoint(enSchemaPoint.tI, "", 280, 120);

            return schemaData;
        }

        #endregion

        #region UILogic

        /// <summary>
        /// Returns a new UI-logic object on each call, bound to this calculation.
        /// </summary>
        public override UILogicBase GetUILogic()
        {
            return new UILogicSHK(this);
        }

        #endregion

        #region Kapazitätstabelle

        /// <summary>
        /// Resets the table range when it is empty, when it was set for another unit system or
        /// extra tag, or when the condensing lists are missing. For SI the evaporating axis starts
        /// at −25 with step 5 and 8 values, giving −25 to 10. The result columns are rebuilt, with
        /// the norm values only for the cooling method.
        /// </summary>
        public override void GetCapTabRange()
        {
            string extra = "OTHER";

            // Bereichsvorgaben für Kapazitätstabelle, falls sie leer sind –> defaults setzen
            if (
                Input.CapTab_UnitSystem == "" ||
                Input.CapTab_UnitSystem != Options.UnitSystem.ToString() || Input.CapTab_Extra != extra ||
                Input.CapTab_TempCond == null || Input.CapTab_TempCond.Count == 0 ||
                Input.CapTab_TempCond_List == null || Input.CapTab_TempCond_List.Count == 0)
            {
                GetCapTabRange_Default();
                if (Options.UnitSystem == enUnitSystem.SI)
                {
                    Input.CapTab_Temp0_Start = -25;
                    Input.CapTab_Temp0_Step = 5;
                    Input.CapTab_Temp0_Count = 8;
                }
                else
                {
                    Input.CapTab_Temp0_Start = -15;
                    Input.CapTab_Temp0_Step = 5;
                    Input.CapTab_Temp0_Count = 8;
                }
                Input.CapTab_UnitSystem = Options.UnitSystem.ToString();
                Input.CapTab_Extra = extra;

                Input.CapTab_Results.Clear();
                Input.CapTab_Results.Add("Q");
                if (Input.Method == enMethod.cooling)
                    Input.CapTab_Results.Add("QN");
                Input.CapTab_Results.Add("P");
                Input.CapTab_Results.Add("I");
                if (Options.CalcWithHeatLoss)
                    Input.CapTab_Results.Add("QH");
                else
                    Input.CapTab_Results.Add("QC");
                Input.CapTab_Results.Add("COP");
                if (Input.Method == enMethod.cooling)
                    Input.CapTab_Results.Add("COPN");
                Input.CapTab_Results.Add("MLP");
                Input.CapTab_Results.Add("PM");
            }
        }

        #endregion

        #region Zusätzliche Ausführungen (Leistungsregelung / Accessories)

        /// <summary>
        /// Only the "none" and "external inverter" power-control types are visible; every other
        /// type falls through and returns false.
        /// </summary>
        public override bool IsPowerControlTypeVisible(enPowCtrlType pctype)
        {
            bool ret = false;
            switch (pctype)
            {
                case enPowCtrlType.None:
                    {
                        ret = true;
                        break;
                    }
                case enPowCtrlType.FIExternal:
                    {
                        ret = true;
                        break;
                    }
            }

            return ret;
        }

        /// <summary>
        /// Enabled by default. When a specific compressor is chosen and its minimum or maximum
        /// inverter frequency is 0 or less, the option is disabled.
        /// </summary>
        public override EditResult GetPowerControlVaripack()
        {
            EditResult result = new EditResult();

            result.Enabled = true;

            if (!Input.Flags_PreselCapa && !string.IsNullOrEmpty(Input.ComprType))
            {
                // Matchingausstattung zwingend notwendig
                var dEinverter = GetMinAndMaxFrequencyForCompressor(Input.ComprType);

                if ((dEinverter.Item1 <= 0) || (dEinverter.Item2 <= 0))
                    result.Enabled = false;
            }

            return result;
        }

        /// <summary>
        /// Offers only the external frequency inverter. As a side effect, calling this sets
        /// Input.Acc_Kind to that kind.
        /// </summary>
        public override Dictionary<string, string> GetAccKindList()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            dict.Add(enAccKind.ExtFrequInverter.ToString(), Converter.AccKindToken(enAccKind.ExtFrequInverter, Options.Lang));
            Input.Acc_Kind = enAccKind.ExtFrequInverter;

            return dict;
        }

        /// <summary>
        /// Starts from the base decision. The external inverter module is additionally hidden
        /// unless that power-control type is selected.
        /// </summary>
        public override bool IsAccModulVisible(enAccKind acckind)
        {
            bool ret = base.IsAccModulVisible(acckind);

            if (acckind == enAccKind.ExtFrequInverter)
                if (Input.PowerCtrlType != enPowCtrlType.FIExternal)
                    ret = false;

            return ret;
        }

        /// <summary>
        /// Every accessory module counts as enabled for this module, regardless of its kind.
        /// </summary>
        public override bool IsAccModulEnabled(enAccKind acckind)
        {
            return true;
        }

        /// <summary>
        /// The FU icon can only stay enabled if the base enables it and an external inverter is
        /// selected. Other icons keep the base result.
        /// </summary>
        public override bool GetIconEnabledStatus(enIcon ico, UserData myUser)
        {
            bool ret = base.GetIconEnabledStatus(ico, myUser);

            // Frequenzbereich
            if (ico == enIcon.FU)
            {
                if (ret)
                    if (Input.PowerCtrlType != enPowCtrlType.FIExternal)
                        ret = false;
            }

            return ret;
        }

        #endregion
        #region Technischen Daten

        /// <summary>
        /// The icon appears only without capacity preselection, with a compressor chosen and not in
        /// PAR mode. In addition, the IQ module must apply or an external inverter must be
        /// selected.
        /// </summary>
        public override bool ShowIQIcon()
        {
            // mehrere Bedingungen für das Modul

            if (!Input.Flags_PreselCapa)
                if (!string.IsNullOrEmpty(Input.ComprType) && (!Input.ModePAR))
                    if (ShowIQModul() || Input.PowerCtrlType == enPowCtrlType.FIExternal)
                        return true;

            return false;
        }

        #endregion

        #region Dokumentation

        protected override string GetPdfFilenameTemplate()
        {
            // Forwards to the static overload, so instance and static callers get the same
            // template for the current Input.
            return GetPdfFilenameTemplate(Input);
        }

        /// <summary>
        /// Builds no template of its own and returns the template of the named other calculation
        /// class for the same input.
        /// </summary>
        public static string GetPdfFilenameTemplate(CalculationInput input)
        {
            // File names follow the same template as the VELVORA module.
            return CalculationVELVORA.GetPdfFilenameTemplate(input);
        }

        #endregion

        /// <summary>
        /// Only detaches the input handlers. The telemetry client is not disposed here.
        /// </summary>
        public override void Dispose()
        {
            UnregisterInputEvents();
        }


    }
}
