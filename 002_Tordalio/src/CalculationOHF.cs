/*
 * Builds the OHF compressor selection on top of CalculationBase. It sets default inputs, keeps
 * dependent inputs in step through Input change events, and supplies the lists, edit ranges,
 * presets and SQL that the base logic asks for. CalculateSingle and CalculateCapTab_myres each run
 * an OHF_Design built from the current Input and Options, then copy its numbered output slots into
 * OpPointResult objects. CalculateSingle fills Output with up to two results and a result matrix,
 * or with an error and links to neighbouring types. The capacity-table path returns one result per
 * call. RegisterInputEvents and UnregisterInputEvents must stay paired, and Dispose relies on the
 * latter.
 */
using System;
using System.Collections.Generic;
using CLDLLWrapper;
using Tordalio;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights;
#pragma warning disable CS0659 // Typ überschreibt "Object.Equals(object o)", aber nicht "Object.GetHashCode()".
#pragma warning disable CS0661 // Der Typ definiert operator == oder operator !=, überschreibt aber nicht Object.GetHashCode()

namespace Tordalio
{
    /// <summary>
    /// OHF module calculation. Most behaviour comes from overriding CalculationBase hooks, so the
    /// base class decides when each method here runs.
    /// </summary>
    public class CalculationOHF : CalculationBase
    {
        /// <summary>
        /// Optional telemetry sink set by the constructor. Every use goes through ?. so a null
        /// client skips tracking and the calculation still runs.
        /// </summary>
        private readonly TelemetryClient telemetryClient;
        protected override void InitInputData()
        {
            // The base defaults are applied first so the OHF values below overwrite them rather
            // than the reverse.
            base.InitInputData();

            Input.ModulID = enModulID.OHF;
            Input.Refrigerant = enRef.R134a;
            Input.Series = enSeries.Standard;
            Input.Flags_PreselCapa = true;
            // This value matches GetCapacityEdit_CapaSI, so the initial input and the edit default
            // agree.
            Input.Capacity = 28;

            Input.Temp0 = 0;
            Input.TempCond = 50;
            Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
            Input.TempLiquid = 0;
            // R134a is the default refrigerant, so suction is entered as a temperature.
            // Input_RefrigerantChanged switches this to superheat for R717.
            Input.SucTempMode = enSucTempMode.SuctionTemp;
            Input.TempSuction = 20;

            // Without a frequency converter, all FC parameters are zeroed so no leftover converter
            // values reach the design call.
            Input.FCType = enFCType.WithoutFC;
            Input.FCMaxVoltage = 0;
            Input.FCMotorFrequence = 0;
            Input.FCPowerFrequence = 0;
            Input.FCVoltage = 0;
        }

        public override void Dispose()
        {
            // Detaching the handlers stops this instance from reacting to later Input changes once
            // it is disposed.
            UnregisterInputEvents();
        }

        protected override void UnregisterInputEvents()
        {
            base.UnregisterInputEvents();

            // Each handler attached in RegisterInputEvents is removed here with a delegate built
            // from the same method. Delegate equality compares target and method, so the removal
            // matches. Keep both lists identical when adding an event.
            Input.Flags_PreselCapaChanged -= new EventHandler(Input_Flags_PreselCapaChanged);
            Input.RefrigerantChanged -= new EventHandler(Input_RefrigerantChanged);
            Input.Flags_UsefulSuperheatChanged -= new EventHandler(Input_Flags_UsefulSuperheatChanged);
            Input.SeriesChanged -= new EventHandler(Input_SeriesChanged);
            Input.ComprKindChanged -= new EventHandler(Input_ComprKindChanged);
            Input.CapRegChanged -= new EventHandler(Input_CapRegChanged);
            Input.DriveTypeChanged -= new EventHandler(Input_DriveTypeChanged);
        }

        protected override void RegisterInputEvents()
        {
            // The base subscriptions are made before the OHF-specific ones.
            base.RegisterInputEvents();

            Input.Flags_PreselCapaChanged += new EventHandler(Input_Flags_PreselCapaChanged);
            Input.RefrigerantChanged += new EventHandler(Input_RefrigerantChanged);
            Input.Flags_UsefulSuperheatChanged += new EventHandler(Input_Flags_UsefulSuperheatChanged);
            Input.SeriesChanged += new EventHandler(Input_SeriesChanged);
            Input.ComprKindChanged += new EventHandler(Input_ComprKindChanged);
            Input.CapRegChanged += new EventHandler(Input_CapRegChanged);
            Input.DriveTypeChanged += new EventHandler(Input_DriveTypeChanged);
        }

        private void Input_DriveTypeChanged(object sender, EventArgs e)
        {
        }

        private void Input_CapRegChanged(object sender, EventArgs e)
        {
            // Mirrors the selected capacity-regulation step into LimitTrigger_CapReg each time
            // CapReg changes, so the two values stay equal.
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
            // R717 uses suction superheat, and every other refrigerant uses suction temperature.
            // The ranges and defaults differ per mode, so GetTempSuctionEdit(true) is called right
            // after the mode change to reset TempSuction into the new range. For example,
            // switching to R717 gives the superheat range 0..100 and the R717 default.
            if (Input.Refrigerant == enRef.R717)
            {
                Input.SucTempMode = enSucTempMode.SuctionSuperheat;
                GetTempSuctionEdit(true);
            }
            else
            {
                Input.SucTempMode = enSucTempMode.SuctionTemp;
                GetTempSuctionEdit(true);
            }
        }

        private void Input_Flags_PreselCapaChanged(object sender, EventArgs e)
        {
        }

        protected override void CreateAccessories()
        {
            base.CreateAccessories();
        }

        /// <summary>
        /// Optional arguments allow construction without a user or telemetry. ModulID is set again
        /// after the base constructor so this instance is tagged as OHF even before InitInputData
        /// runs.
        /// </summary>
        public CalculationOHF(UserData user = null, TelemetryClient telemetryClient = null) : base(user)
        {
            Input.ModulID = enModulID.OHF;
            this.telemetryClient = telemetryClient;
        }

        /// <summary>
        /// Name vom vererbten Modul (der Berechnungsdokumentation), immer das OHF-Modul verwenden
        /// nicht auslesen, sonst klappt Dokumentation von Modul OHF50 nicht mehr!
        /// </summary>
        public override enModulID InheritedModule
        {
            get { return enModulID.OHF; }
        }

        /// <summary>
        /// Single-point calculation. It clears Output, sets the user-group and subcooler flags from
        /// Options, then runs OHF_Design. Errors become FatalErrorNr/FatalErrorTxt plus a
        /// navigation matrix. On success each non-empty type slot (T1, T2) becomes one
        /// OpPointResult, followed by the result matrix.
        /// </summary>
        public override void CalculateSingle()
        {
            Output.Clear();

            Input.Flags_BIM = Options.UserGroup == enUserGroup.BIM;
            Input.Flags_OEM = Options.UserGroup == enUserGroup.OEM;

            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;

            // Passed to OHF_Design.Invoke. This path always runs a non-preset search.
            bool isPresetSearch = false;

            OHF_Design ohfDesign = new OHF_Design(Input, Options);

            int errVal = 0;
            string errText = "";

            try
            {
                errVal = ohfDesign.Invoke(isPresetSearch);

                if (errVal < 0)
                {
                    // Negative codes are made positive to look up a localized "Err_<n>" token. The
                    // design's own text is appended when present, then the number in brackets.
                    // Example: errVal -12 with ErrorText "x" gives "<Err_12 token>: x [12]".
                    errText = DataBase.Token("Err_" + (errVal * -1).ToString(), Options.Lang);
                    if (ohfDesign.ErrorText!="")  errText = errText +": "+ ohfDesign.ErrorText;
                    errText = errText +" ["+ (errVal * -1).ToString()+"]";
                }
            }
            catch (System.Exception ex)
            {
                // An exception from the design call is turned into a fixed negative code with the
                // exception message. Everything after the try block therefore runs the same way as
                // for a reported error.
                errVal = -999964;
                errText = "Internal Error [" + ex.Message + "]";
            }

            // Presets and the user history entry are written on both the error and the success
            // path, before the branch below.
            GetPresetList();
            WriteUserHistory(enLoggingEvents.CALC_SINGLE);

            if (errVal < 0)
            {
                Output.FatalErrorNr = errVal;
                Output.FatalErrorTxt = errText;

                // With preselected capacity, only the error fields are set. Otherwise the matrix
                // gets two one-cell rows: the first links to the next type in ComprList, the
                // second to the previous one.
                if (!Input.Flags_PreselCapa)
                {
                    // Leere Ergebnismatrix mit Top-Link-Button und Link-Button

                    Output.ResMatrix.Mx.Clear();
                    List<ResultMatrixCell> row = new List<ResultMatrixCell>();
                    ResultMatrixCell c = new ResultMatrixCell();
                    c.Text1 = "";
                    c.Style = "";

                    if (Input.ComprList.Count > 0)
                    {
                        // Example: ComprList [A,B,C] with ComprType B gives index 1. The first row
                        // links to C and the second row to A. If ComprType is the last entry, this
                        // row keeps its blank cell. If ComprType is not in the list, FindIndex
                        // returns -1, so this row links to ComprList[0].
                        int index = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
                        if (index < (Input.ComprList.Count - 1))
                        {
                            c = new ResultMatrixCell();
                            c.Special = "TYPVORG_GR";
                            c.Link = Input.ComprList[index + 1];
                        }
                    }
                    row.Add(c);
                    Output.ResMatrix.Mx.Add(row);

                    row = new List<ResultMatrixCell>();
                    c = new ResultMatrixCell();
                    c.Text1 = "";
                    c.Style = "";

                    if (Input.ComprList.Count > 0)
                    {
                        int index = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
                        // At index 0, or when ComprType is not in the list (-1), this row keeps
                        // its blank cell, so there is no smaller-type link.
                        if (index > 0)
                        {
                            c = new ResultMatrixCell();
                            c.Special = "TYPVORG_KL";
                            c.Link = Input.ComprList[index - 1];
                        }
                    }
                    row.Add(c);
                    Output.ResMatrix.Mx.Add(row);
                }
            }
            else
            {
                // Slot 1 holds the primary result. An empty or whitespace type name means the
                // design produced no result in that slot.
                if (ohfDesign.Output.o_T1.Trim() != "")
                {
                    OpPointResult r = new OpPointResult();

                    // The step label is the capacity-regulation percentage, for example CapReg 50
                    // gives "50%".
                    r.CRStep = Input.CapReg.ToString() + "%";
                    r.CRStepNo = 1;
                    r.ComprType = ohfDesign.Output.o_T1.Trim();
                    r.Capacity = ohfDesign.Output.o_Q1;
                    r.CapacityEvap = ohfDesign.Output.o_QU1;
                    r.CapacityStnd = ohfDesign.Output.o_QN1;
                    r.CapacityCond = ohfDesign.Output.o_QC1;
                    r.CapacityCondH = ohfDesign.Output.o_QH1;
                    r.OpMode = enOpMode.Standard;
                    r.PowerConsum = ohfDesign.Output.o_P1;
                    r.COP = ohfDesign.Output.o_E1;
                    r.COPStnd = ohfDesign.Output.o_EN1;
                    r.DisplaceVol = ohfDesign.Output.o_VG1;
                    r.MassFlow = ohfDesign.Output.o_M1;
                    r.TempHotGas = ohfDesign.Output.o_TH1;
                    r.CylinderVolume = ohfDesign.Output.o_CV1;

                    r.ComprTypeMC = r.ComprType; // bleibt "OHF", "OHFS" etc.
                    r.ComprTypeInt = Converter.InternalComprName(r.ComprType, enModulID.OHF, this.Input.Refrigerant);
                    // Only the slot-1 result writes its internal type name back to
                    // Input.ComprType. Later calls, including the error-path neighbour links,
                    // therefore start from the primary type.
                    this.Input.ComprType = r.ComprTypeInt;

                    r.Hint1 = ohfDesign.Output.o_Hint1;
                    r.Hint2 = ohfDesign.Output.o_Hint2;
                    r.GetHintTxt(Options.Lang);

                    r.NormTxt = GetNormen();
                    // The certification flag is true when that hint bit is set in Hint1.
                    r.ShowAsercomCert = (r.Hint1 & (int)enHints.HiHint2_AsercomCert) != 0;

                    string lcType = r.ComprType;
                    ComprDataResult d = new ComprDataResult();
                    d = GetComprData(lcType);
                    // LastOpMode is also updated only from the slot-1 result.
                    Input.LastOpMode = r.OpMode;

                    r.OppointNo = 1;
                    r.CircleNo = 1;
                    r.ComprNo = 1;
                    r.CapStepNo = 1;

                    Output.CalcResList.Add(r);
                }

                // Slot 2 is copied field by field like slot 1 but leaves Input.ComprType and
                // LastOpMode unchanged. Both results read the same Hint1/Hint2 values from the
                // design output.
                if (ohfDesign.Output.o_T2.Trim() != "")
                {
                    OpPointResult r = new OpPointResult();

                    r.CRStep = Input.CapReg.ToString() + "%";
                    r.CRStepNo = 1;
                    r.ComprType = ohfDesign.Output.o_T2.Trim();
                    r.Capacity = ohfDesign.Output.o_Q2;
                    r.CapacityEvap = ohfDesign.Output.o_QU2;
                    r.CapacityStnd = ohfDesign.Output.o_QN2;
                    r.CapacityCond = ohfDesign.Output.o_QC2;
                    r.CapacityCondH = ohfDesign.Output.o_QH2;
                    r.OpMode = enOpMode.Standard;
                    r.PowerConsum = ohfDesign.Output.o_P2;
                    r.COP = ohfDesign.Output.o_E2;
                    r.COPStnd = ohfDesign.Output.o_EN2;
                    r.DisplaceVol = ohfDesign.Output.o_VG2;
                    r.MassFlow = ohfDesign.Output.o_M2;
                    r.TempHotGas = ohfDesign.Output.o_TH2;
                    r.CylinderVolume = ohfDesign.Output.o_CV2;

                    r.ComprTypeMC = r.ComprType; // bleibt "OHF", "OHFS" etc.
                    r.ComprTypeInt = Converter.InternalComprName(r.ComprType, enModulID.OHF, this.Input.Refrigerant);

                    r.Hint1 = ohfDesign.Output.o_Hint1;
                    r.Hint2 = ohfDesign.Output.o_Hint2;
                    r.GetHintTxt(Options.Lang);

                    r.NormTxt = GetNormen();
                    r.ShowAsercomCert = (r.Hint1 & (int)enHints.HiHint2_AsercomCert) != 0;

                    string lcType = r.ComprType;
                    ComprDataResult d = new ComprDataResult();
                    d = GetComprData(lcType);

                    r.OppointNo = 1;
                    r.CircleNo = 1;
                    r.ComprNo = 1;
                    r.CapStepNo = 1;

                    Output.CalcResList.Add(r);
                }

                // The matrix is built after both results are in CalcResList.
                GetResultMatrix();
            }
        }

        /// <summary>
        /// Capacity-table variant. It runs the design once with isPresetSearch false and returns
        /// only the slot-1 result. No Output fields are written here; errors are returned through
        /// r.ErrorNr.
        /// </summary>
        public override OpPointResult CalculateCapTab_myres()
        {
            OpPointResult r = new OpPointResult();

            OHF_Design ohfDesign = new OHF_Design(Input, Options);
            int errVal = 0;

            try
            {
                // The start event, the timed dependency operation and the end event bracket only
                // the Invoke call, so the measured time excludes result copying.
                telemetryClient?.TrackEvent($"{nameof(CalculationOHF)}.{nameof(CalculateSingle)}.ohfDesign_Invoke-Start");
                using (telemetryClient?.StartOperation<DependencyTelemetry>($"{nameof(CalculationOHF)}.{nameof(CalculateSingle)}.ohfDesign_Invoke"))
                {
                    errVal = ohfDesign.Invoke(false);
                }
                telemetryClient?.TrackEvent($"{nameof(CalculationOHF)}.{nameof(CalculateSingle)}.ohfDesign_Invoke-End");
            }
            catch (System.Exception)
            {
                // A fixed code marks an exception, separate from negative codes returned by
                // Invoke.
                errVal = -999963;
            }

            // r.ErrorNr is set in two cases: the design reported an error, or slot 1 came back
            // empty (the fixed code below). Otherwise r carries the copied values.
            if (errVal < 0)
                r.ErrorNr = errVal;
            else
                if (ohfDesign.Output.o_T1.Trim() != "")
                {
                    r.CRStep = Input.CapReg.ToString() + "%";
                    r.ComprType = ohfDesign.Output.o_T1.Trim();
                    r.Capacity = ohfDesign.Output.o_Q1;
                    r.CapacityEvap = ohfDesign.Output.o_QU1;
                    r.CapacityStnd = ohfDesign.Output.o_QN1;
                    r.CapacityCond = ohfDesign.Output.o_QC1;
                    r.CapacityCondH = ohfDesign.Output.o_QH1;
                    r.OpMode = enOpMode.Standard;
                    r.PowerConsum = ohfDesign.Output.o_P1;
                    r.COP = ohfDesign.Output.o_E1;
                    r.COPStnd = ohfDesign.Output.o_EN1;
                    r.DisplaceVol = ohfDesign.Output.o_VG1;
                    r.MassFlow = ohfDesign.Output.o_M1;
                    r.TempHotGas = ohfDesign.Output.o_TH1;
                    r.CylinderVolume = ohfDesign.Output.o_CV1;

                    r.ComprTypeMC = r.ComprType; // bleibt "OHF", "OHFS" etc.
                    r.ComprTypeInt = Converter.InternalComprName(r.ComprType, enModulID.OHF, this.Input.Refrigerant);

                    r.Hint1 = ohfDesign.Output.o_Hint1;
                    r.Hint2 = ohfDesign.Output.o_Hint2;
                    r.GetHintTxt(Options.Lang);

                    r.NormTxt = GetNormen();
                    r.ShowAsercomCert = (r.Hint1 & (int)enHints.HiHint2_AsercomCert) != 0;
                }
                else
                    r.ErrorNr = -999941;
                return r;
        }

        public override List<string> GetNormen()
        {
            List<string> norms = new List<string>();

            // Norm texts are added only when no fatal error is recorded in Output. The token
            // chosen depends on whether the unit system is IP.
            if (Output.FatalErrorNr == 0)
            {
                if (Options.UnitSystem == enUnitSystem.IP)
                    norms.Add(DataBase.Token("FOHK_NormNH3US", Options.Lang));
                else
                    norms.Add(DataBase.Token("FOHK_NormNH3", Options.Lang));
            }

            return norms;
        }

        public override void GetPresetList()
        {
            // A new list replaces any earlier presets, so entries never build up across
            // calculations.
            Output.PresetProperties = new List<PresetProperties>();

            GetPresetList_Fill("LEIST");
            GetPresetList_Fill("REF");
            GetPresetList_Fill("BEZTEMP");

            // The evaporating and condensing temperature presets are left out in the table view
            // and in PAR or EER mode.
            if (Input.CurrTabView != enTabView.TAB && !Input.ModePAR && !Input.ModeEER)
            {
                GetPresetList_Fill("TEMP0");
                GetPresetList_Fill("TEMPC");
            }

            GetPresetList_Fill("TEMPL");
            GetPresetList_Fill("TEMPS");

            GetPresetList_Fill("TEMPN");

            GetPresetList_Fill("DRIVE");

            // The capacity-regulation preset is offered only without a frequency converter, which
            // matches the Visible flag in GetCapacityRegulationList.
            if (Input.FCType == enFCType.WithoutFC)
                GetPresetList_Fill("CR");
        }

        /// <summary>
        /// Berechne Ergebnismatrix
        /// </summary>
        public override void GetResultMatrix()
        {
            // The matrix is rebuilt from scratch: head, result rows in the order below, then the
            // logo.
            Output.ResMatrix.Mx.Clear();

            GetResultMatrix_Head();
            GetResultMatrix_Row("GLOB_KLeis", "", false);
            GetResultMatrix_Row("GLOB_KLeisN", "", false);
            GetResultMatrix_Row("GLOB_VdpfL", "", false);
            GetResultMatrix_Row("FOHK_LAufn", "", false);

            // Either the heat-loss row or the condenser row is shown, never both. GetCapTabRange
            // chooses QH or QC the same way.
            if (Options.CalcWithHeatLoss)
                GetResultMatrix_Row("GLOB_QH2", "", false);
            else
                GetResultMatrix_Row("GLOB_QC2", "", false);

            GetResultMatrix_Row("GLOB_LZ", "", false);
            GetResultMatrix_Row("GLOB_LZN", "", false);
            GetResultMatrix_Row("GLOB_Mass", "", false);
            GetResultMatrix_Row("FOHF_Hubvol", "", false);
            GetResultMatrix_Row("GLOB_HGTemp", "", false);

            GetResultMatrix_Logo();
        }

        public override GetRefrigerantsListResult GetRefrigerantsList(bool reset = false)
        {
            GetRefrigerantsListResult ret = new GetRefrigerantsListResult();
            int index = -1;
            int preselectedIndex = -1;

            ret.ErrorCode = (int)TordalioServices.Error.NO_ERROR;
            ret.ErrorText = "";
            ret.WarningAutoChange = false;

            // R134a is the only refrigerant offered, and its index becomes the preselection.
            GetRefrigerantsList_Fill(ret, enRef.R134a, ref index);
            preselectedIndex = index;

            // On reset, or when no entry has been selected, R134a is forced, and WarningAutoChange
            // tells the caller the choice changed automatically.
            if (reset || ret.NewItemIndex < 0)
            {
                ret.NewItemIndex = preselectedIndex;
                ret.WarningAutoChange = true;
            }

            return ret;
        }

        protected override bool GetComprList_OilMarker(string type = "")
        {
            // The type argument is ignored. The oil marker is off for the US country group and on
            // for all others.
            if (Options.CountryGroup == enCountryGroup.US)
                return false;
            else
                return true;
        }

        protected override string GetComprList_Sql()
        {
            string editionNotEdition = GetSql_EditionNotEdition();
            string s = "";

            // Selects products whose modul matches the module ID, whose refrigerant column (from
            // Ref) holds 'X', which pass the edition filter and have software '1', ordered by
            // comprid so the list order is stable.
            return " select * from product " +
                    " where modul like '" + Input.ModulID.ToString() + "' " +

                    " and " + Ref(Input.Refrigerant, false) + " like 'X' " + s +
                    editionNotEdition +
                    " and software like '1' " +
                    " order by comprid ";
        }

        protected override bool GetComprList_IsDefCompr(String type)
        {
            // Only type "6PFC" is treated as the default compressor.
            if (type == "6PFC")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Every series code, including "STD", gives enSeries.Standard.
        /// </summary>
        protected override enSeries GetComprData_Series(String sr)
        {
            enSeries ser = enSeries.Standard;

            if (sr == "STD")
                ser = enSeries.Standard;

            return ser;
        }

        public override GetSucTempModeListResult GetSucTempModeList(bool reset = true)
        {
            GetSucTempModeListResult ret = new GetSucTempModeListResult();
            int index = -1;
            int preselectedIndex = -1;

            ret.ErrorCode = (int)TordalioServices.Error.NO_ERROR;
            ret.ErrorText = "";
            ret.WarningAutoChange = false;

            // Both modes are always listed, superheat first. The preselection goes to superheat
            // for R717 and to suction temperature for any other refrigerant.
            GetSucTempModeList_Fill(ret, enSucTempMode.SuctionSuperheat, ref index);
            if (Input.Refrigerant == enRef.R717)
                preselectedIndex = index;

            GetSucTempModeList_Fill(ret, enSucTempMode.SuctionTemp, ref index);
            if (Input.Refrigerant != enRef.R717)
                preselectedIndex = index;

            // If no entry has been selected, the refrigerant-based preselection is used and the
            // automatic change is flagged.
            if (ret.NewItemIndex < 0)
            {
                ret.NewItemIndex = preselectedIndex;
                ret.WarningAutoChange = true;
            }

            return ret;
        }

        public override GetCapacityRegulationListResult GetCapacityRegulationList()
        {
            GetCapacityRegulationListResult ret = new GetCapacityRegulationListResult();
            int index = -1;
            int preselectedIndex = -1;

            ret.ErrorCode = (int)TordalioServices.Error.NO_ERROR;
            ret.ErrorText = "";
            ret.WarningAutoChange = false;

            // The list is hidden when a frequency converter is used, but 100% is still filled
            // below, so a preselection always exists.
            ret.Visible = (Input.FCType == enFCType.WithoutFC);

            GetCapacityRegulationList_Fill(ret, 100, ref index);
            preselectedIndex = index;

            // Steps below 100% are added only for BIM users, with no preselected capacity and no
            // converter. They come from the compressor's CRCount, for example CRCount 4 gives 100,
            // 75, 50, 25. The code 33 gives 100, 75, 50. Any other count adds nothing more.
            if (Options.UserGroup == enUserGroup.BIM)
            {
                if ((Input.Flags_PreselCapa == false) && (Input.FCType == enFCType.WithoutFC))
                {
                    string comprName = Input.ComprType;
                    ComprDataResult comprData = new ComprDataResult();
                    comprData = GetComprData(comprName);
                    switch (comprData.CRCount)
                    {
                        case 2: GetCapacityRegulationList_Fill(ret, 50, ref index); break;
                        case 3:
                            GetCapacityRegulationList_Fill(ret, 66, ref index);
                            GetCapacityRegulationList_Fill(ret, 33, ref index);
                            break;

                        case 33:
                            GetCapacityRegulationList_Fill(ret, 75, ref index);
                            GetCapacityRegulationList_Fill(ret, 50, ref index);
                            break;

                        case 4:
                            GetCapacityRegulationList_Fill(ret, 75, ref index);
                            GetCapacityRegulationList_Fill(ret, 50, ref index);
                            GetCapacityRegulationList_Fill(ret, 25, ref index);
                            break;

                        case 6:
                            GetCapacityRegulationList_Fill(ret, 83, ref index);
                            GetCapacityRegulationList_Fill(ret, 66, ref index);
                            GetCapacityRegulationList_Fill(ret, 50, ref index);
                            GetCapacityRegulationList_Fill(ret, 33, ref index);
                            GetCapacityRegulationList_Fill(ret, 17, ref index);
                            break;

                        case 5:
                    break;
                }
            }
        }

        // Falls back to the 100% entry when no entry has been selected.
        if (ret.NewItemIndex < 0)
        {
            ret.NewItemIndex = preselectedIndex;
            ret.WarningAutoChange = true;
        }

        return ret;
    }

    /// <summary>
    /// Default capacity in the SI unit system. It equals the 28 set in InitInputData.
    /// </summary>
    public override double GetCapacityEdit_CapaSI()
    {
        return 28.0;
    }
    /// <summary>
    /// Default capacity in the IP unit system.
    /// </summary>
    public override double GetCapacityEdit_CapaIP()
    {
        return 95.0;
    }


    // OHF
    public override EditResult GetTemp0Edit(bool reset = true)
        {
            // A wide -200..200 range is used. CheckMinMax receives reset by ref, so it can change
            // the branch below. The resulting value is always written back to Input.Temp0.
            EditResult ret = new EditResult();

            ret.Min = -200;
            ret.Max = 200;

            GetEdit_CheckMinMax(ret, ref reset, Input.Temp0);

            if (reset)
            {
                GetEdit_Fill(ret, 0, 30);
            }
            else
                ret.Value = Input.Temp0;

            ret.Text = Dbl2Str(ret.Value, comma: -1, deciconv: true);
            ret.Unit = Units(enUnits.T);

            Input.Temp0 = ret.Value;

            return ret;
        }

        public override EditResult GetTempCondEdit(bool reset = true)
        {
            // Same pattern as GetTemp0Edit, with the condensing defaults 50 and 120 passed to
            // GetEdit_Fill.
            EditResult ret = new EditResult();

            ret.Min = -200;
            ret.Max = 200;

            GetEdit_CheckMinMax(ret, ref reset, Input.TempCond);

            if (reset)
            {
                GetEdit_Fill(ret, 50, 120);
            }
            else
                ret.Value = Input.TempCond;

            ret.Text = Dbl2Str(ret.Value, comma: -1, deciconv: true);
            ret.Unit = Units(enUnits.T);

            Input.TempCond = ret.Value;

            return ret;
        }

        public override EditResult GetTempSuctionEdit(bool reset = true)
        {
            EditResult ret = new EditResult();

            // The range, default and unit depend on SucTempMode. Superheat uses 0..100 with a
            // temperature-difference unit, and suction temperature uses -200..200 with a
            // temperature unit. Whichever block runs sets ret.Value, which is then stored in
            // Input.TempSuction.
            if (Input.SucTempMode == enSucTempMode.SuctionSuperheat)
            {
                ret.Min = 0;
                ret.Max = 100;

                GetEdit_CheckMinMax(ret, ref reset, Input.TempSuction);

                if (reset)
                {
                    // R717 gets its own superheat default. All other refrigerants share 10/20.
                    if (Input.Refrigerant == enRef.R717)
                        GetEdit_Fill(ret, 5, 5);
                    else
                        GetEdit_Fill(ret, 10, 20);
                }
                else
                    ret.Value = Input.TempSuction;

                ret.Text = Dbl2Str(ret.Value, comma: -1, deciconv: true);
                ret.Unit = Units(enUnits.dT);
            }

            if (Input.SucTempMode == enSucTempMode.SuctionTemp)
            {
                ret.Min = -200;
                ret.Max = 200;

                GetEdit_CheckMinMax(ret, ref reset, Input.TempSuction);

                if (reset)
                {
                    GetEdit_Fill(ret, 20, 65);
                }
                else
                    ret.Value = Input.TempSuction;

                ret.Text = Dbl2Str(ret.Value, comma: -1, deciconv: true);
                ret.Unit = Units(enUnits.T);
            }

            Input.TempSuction = ret.Value;

            return ret;
        }

        public override EditResult GetComprRpmEdit(bool reset = true)
        {
            EditResult ret = new EditResult();

            // Asking for this edit marks the drive as individual, so it has a side effect even
            // when reset is false.
            Input.DriveIndiv = true;

            ret.Min = 0;            // Von-Wert (Empfehlung)
            ret.Max = 10000;        // Bis-Wert (Empfehlung)

            GetEdit_CheckMinMax(ret, ref reset, Input.ComprRPM);

            if (reset)
            {
                // The default speed is 1450 for both arguments of GetEdit_Fill.
                GetEdit_Fill(ret, 1450, 1450);
            }
            else
                ret.Value = Input.ComprRPM;

            ret.Text = Dbl2Str(ret.Value, comma: -1, deciconv: true);
            ret.Unit = Units(enUnits.rpm);

            Input.ComprRPM = ret.Value;

            return ret;
        }

        public override CheckResult GetExpandedLimitsCheck(bool reset = true)
        {
            CheckResult ret = new CheckResult();

            // Only the BIM user group can see and change expanded limits. For everyone else the
            // value is forced to false.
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

            // The result is written back, so a non-BIM user never keeps Flags_ExpLimits set from
            // an earlier state.
            Input.Flags_ExpLimits = ret.Value;

            return ret;
        }

        public override SchemaDrawingDataResult GetSchemaDrawing_Points()
        {
            SchemaDrawingDataResult ret = new SchemaDrawingDataResult();

            // The standard schema and its four base points are always used. The operating mode
            // below switches the file for the CO2 transcritical variant and chooses which extra
            // points are placed, and at which coordinates.
            ret.FileName = "schema_velvora_stnd";

            ret.AddPoint(enSchemaPoint.note, "", 2, 216);
            ret.AddPoint(enSchemaPoint.t1, "", 352, 144);
            ret.AddPoint(enSchemaPoint.t3, "", 352, 80);
            ret.AddPoint(enSchemaPoint.t10, "", 352, 197);

            if (Input.OpMode == enOpMode.VELVORA_CO2transcr)
            {
                ret.FileName = "schema_velvora_co2trans";

                ret.AddPoint(enSchemaPoint.t7, "", 60, 28);
                ret.AddPoint(enSchemaPoint.t9, "", 120, 216);
            }
            else
            {
                ret.AddPoint(enSchemaPoint.t5, "", 115, 64);
                ret.AddPoint(enSchemaPoint.t7, "", 2, 128);
                ret.AddPoint(enSchemaPoint.t9, "", 250, 216);
            }

            return ret;
        }

        public override UILogicBase GetUILogic()
        {
            // Each call returns a new UI logic object bound to this calculation.
            return new UILogicOHF(this);
        }

        public override void GetCapTabRange()
        {
            String extra = "OTHER";

            // Defaults are reloaded when the unit system is unset or has changed, when the extra
            // tag differs from "OTHER", or when either condensing-temperature list is null or
            // empty. Otherwise the user's table settings are kept.
            if (Input.CapTab_UnitSystem == "" ||
                Input.CapTab_UnitSystem != Options.UnitSystem.ToString() ||
                Input.CapTab_Extra != extra ||
                Input.CapTab_TempCond == null || Input.CapTab_TempCond.Count == 0 ||
                Input.CapTab_TempCond_List == null || Input.CapTab_TempCond_List.Count == 0)

            {
                GetCapTabRange_Default();

                // Storing the tag means the next call keeps the table unless one of the conditions
                // above changes.
                Input.CapTab_Extra = extra;

                // The result columns are reset to a fixed order. QH or QC is chosen the same way
                // as the matrix row in GetResultMatrix.
                Input.CapTab_Results.Clear();
                Input.CapTab_Results.Add("Q");
                Input.CapTab_Results.Add("QN");
                Input.CapTab_Results.Add("P");
                if (Options.CalcWithHeatLoss)
                    Input.CapTab_Results.Add("QH");
                else
                    Input.CapTab_Results.Add("QC");
                Input.CapTab_Results.Add("COP");
                Input.CapTab_Results.Add("COPN");
                Input.CapTab_Results.Add("M");
            }
        }
        protected override String GetPdfFilenameTemplate()
        {
            // The instance override forwards the current Input to the static template method.
            return GetPdfFilenameTemplate(this.Input);
        }
        /// <summary>
        /// The static new hides the base member. OHF reuses the VELVORA PDF file name template.
        /// </summary>
        public static new String GetPdfFilenameTemplate(CalculationInput input)
        {
            return CalculationVELVORA.GetPdfFilenameTemplate(input);
        }
    }
}
