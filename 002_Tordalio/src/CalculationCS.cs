/*
 * Runs the CS-module compressor calculation and supplies everything its editor screen needs, on
 * top of CalculationBase, whose Input, Options and Output objects hold all state shared between
 * methods. Change handlers registered in RegisterInputEvents keep dependent inputs in step, for
 * example the pairing of OpMode with SubcMethod and the reset of frequency-converter values when
 * the series changes. CalculateSingle copies user-group flags into Input, runs CS_Design, and
 * turns its two output sets into OpPointResult entries before building the result matrix from
 * them. The remaining overrides build combobox lists, edit defaults, checkboxes and drawing data
 * from the current Series, Refrigerant, OpMode and mode flags, and several of them write their
 * chosen value back into Input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;

namespace Tordalio
{
    #region Tordalio Calculation OilCooledCompressorCSV Class
    /// <summary>
    /// CalculationOilCooledCompressorCS class provides the methods to calculate single capacity regulated oil cooled and screw compressors.
    /// </summary>
    public class CalculationCS : CalculationBase
    {
        /// <summary>
        /// Optional; it stays null when the constructor gets no client, and every use goes through
        /// the ?. operator, so calculations run the same without telemetry.
        /// </summary>
        private readonly TelemetryClient telemetryClient;

        /// <summary>
        /// Initializes the input data of a calculator instance. Values are set to default.
        /// </summary>
        protected override void InitInputData()
        {
            // The base runs first so that the assignments below override whatever it sets for the
            // same properties.
            base.InitInputData();

            //Shared settings
            Input.ModulID = enModulID.CS;
            Input.Refrigerant = enRef.R134a;
            Input.BaseTemp = enBaseTemp.DewPoint;

            //settings which are relevant for further calculation without user selction
            Input.Flags_PreselCapa = true;
            // Matches the non-EER SI default of 300 returned by GetCapacityEdit_CapaSI, so the
            // initial value and the edit-box default agree.
            Input.Capacity = 300.0;
            // Same value as the SI default GetTemp0Edit uses for every series except CS_CSH2T.
            Input.Temp0 = 0.0;
            // Same value as the SI default GetTempCondEdit uses for every series except CS_CSH2T.
            Input.TempCond = 50.0;
            Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
            // With LiquidSubcooling as the mode, 0 is the same value input_LiqTempModeChanged
            // writes when that mode is selected.
            Input.TempLiquid = 0.0;
            Input.SucTempMode = enSucTempMode.SuctionSuperheat;
            // Equals the SI suction superheat Input_RefrigerantChanged sets for every case except
            // CS_CSHP with R407C.
            Input.TempSuction = 10.0;
            Input.TempUsefSuperh = 0.0;
            Input.MotorID = 100;       //Preselected code index of reference motor
            Input.FCType = enFCType.WithoutFC;
            Input.Series = enSeries.Standard;
            // HSCS_Standard goes with SubcMethod Standard; Input_OpModeChanged and
            // Input_SubcMethodChanged keep the two in step.
            Input.OpMode = enOpMode.HSCS_Standard;
        }

        /// <summary>
        /// Dispose only detaches the input handlers, so after it the instance no longer reacts to
        /// changes on its Input.
        /// </summary>
        public override void Dispose()
        {
            UnregisterInputEvents();
        }

        /// <summary>
        /// Unregister all input events for controling the changing of input properties.
        /// </summary>
        protected override void UnregisterInputEvents()
        {
            // The base handlers are removed first, mirroring the order in RegisterInputEvents.
            base.UnregisterInputEvents();

            // Each removal here must match an addition in RegisterInputEvents; removing a delegate
            // that is not subscribed does nothing in C#, so calling this twice is harmless.
            Input.Flags_PreselCapaChanged -= Input_Flags_PreselCapaChanged;
            Input.SeriesChanged -= Input_SeriesChanged;
            Input.RefrigerantChanged -= Input_RefrigerantChanged;
            Input.Flags_UsefulSuperheatChanged -= Input_Flags_UsefulSuperheatChanged;
            Input.OpModeChanged -= Input_OpModeChanged;

            // following recalculations can cause troubles with recalculation dependencies
            // therefore these changed events have to be overriden
            Input.Temp0Changed -= Input_Temp0Changed;
            // CapReg changes only copy the value into LimitTrigger_CapReg, see
            // Input_CapRegChanged.
            Input.CapRegChanged -= Input_CapRegChanged;
            // The two compressor-count handlers are empty, but they are still detached here so the
            // subscription lists stay symmetric.
            Input.NumbOfCompr1Changed -= Input_NumbOfCompr1Changed;
            Input.NumbOfCompr2Changed -= Input_NumbOfCompr2Changed;
            Input.ModePARChanged -= Input_ModePARChanged;
            Input.ModeEERChanged -= Input_ModeEERChanged;
            Input.CalcMethodChanged -= Input_CalcMethodChanged;
            Input.Flags_IPUnitsChanged -= Input_Flags_IPUnitsChanged;
            Input.SubcMethodChanged -= Input_SubcMethodChanged;
            Input.UsageTypeChanged -= Input_UsageTypeChanged;


            // Paired with the subscription of input_LiqTempModeChanged in RegisterInputEvents;
            // both must be kept when either is edited.
            Input.LiqTempModeChanged -= input_LiqTempModeChanged;
        }

        /// <summary>
        /// Register all input events for controling the changing of input properties.
        /// </summary>
        protected override void RegisterInputEvents()
        {
            // If the base subscribes to any of the same events, its handler was added first and
            // therefore runs first, since multicast delegates invoke in subscription order.
            base.RegisterInputEvents();

            Input.Flags_PreselCapaChanged += Input_Flags_PreselCapaChanged;

            // A series change can reset the frequency-converter inputs and the usage type, see
            // Input_SeriesChanged.
            Input.SeriesChanged += Input_SeriesChanged;
            // A refrigerant change overwrites TempSuction with a series- and unit-dependent
            // default, see Input_RefrigerantChanged.
            Input.RefrigerantChanged += Input_RefrigerantChanged;
            Input.Flags_UsefulSuperheatChanged += Input_Flags_UsefulSuperheatChanged;
            Input.OpModeChanged += Input_OpModeChanged;
            // Subscribed among the module handlers; its removal sits at the end of
            // UnregisterInputEvents.
            Input.LiqTempModeChanged += input_LiqTempModeChanged;
            // following recalculations can cause troubles with recalculation dependencies
            // therefore these changed events can be overriden (typically from inherited module class)
            Input.Temp0Changed += Input_Temp0Changed;
            Input.CapRegChanged += Input_CapRegChanged;

            // Both count handlers are empty, so the counts that Input_ModePARChanged sets through
            // SetNumbOfCompr trigger no further work in this class.
            Input.NumbOfCompr1Changed += Input_NumbOfCompr1Changed;
            Input.NumbOfCompr2Changed += Input_NumbOfCompr2Changed;
            Input.ModePARChanged += Input_ModePARChanged;
            Input.ModeEERChanged += Input_ModeEERChanged;
            // The calculation-method handler is empty; IP-unit changes are forwarded to it as
            // well.
            Input.CalcMethodChanged += Input_CalcMethodChanged;
            Input.Flags_IPUnitsChanged += Input_Flags_IPUnitsChanged;
            Input.SubcMethodChanged += Input_SubcMethodChanged;
            Input.UsageTypeChanged += Input_UsageTypeChanged;
        }

        /// <summary>
        /// Handles the usage type changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Input_UsageTypeChanged(object sender, EventArgs e)
        {
            // The condensing temperature-difference mode and edit are refreshed before the
            // capacity edit, whose default depends on UsageType in EER mode (800 for ChillerWC,
            // 600 otherwise, SI).
            this.GetTempDiffCondModeList();
            this.GetTempDiffCondEdit();
            this.GetCapacityEdit();

            // The operating-points matrix is rebuilt last so it sees the values refreshed above.
            this.GetOpPointsMatrix();
        }

        /// <summary>
        /// Handles the subcooling method changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Input_SubcMethodChanged(object sender, EventArgs e)
        {
            // The ECO subcooling method maps to HSCS_ECO and every other method to HSCS_Standard;
            // Input_OpModeChanged applies the reverse mapping, so the two properties end up
            // consistent whichever one the user changes.
            if (this.Input.SubcMethod == enSubcMethod.ECO)
            {
                this.Input.OpMode = enOpMode.HSCS_ECO;
            }
            else
            {
                this.Input.OpMode = enOpMode.HSCS_Standard;
            }
        }

        /// <summary>
        /// Forwards to the calculation-method handler so both events share one path; that handler
        /// is empty, so neither event does anything further in this class.
        /// </summary>
        private void Input_Flags_IPUnitsChanged(object sender, EventArgs e)
        {
            this.Input_CalcMethodChanged(sender, e);
        }

        private void Input_CalcMethodChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Toggling PAR in either direction first returns to the standard operating mode and
        /// standard subcooling.
        /// </summary>
        private void Input_ModePARChanged(object sender, EventArgs e)
        {
            this.Input.OpMode = enOpMode.HSCS_Standard;
            this.Input.SubcMethod = enSubcMethod.Standard;

            //always set circuit 1 as active and circuit 2 as inactive
            this.Input.SetNumbOfCompr(1, 1);
            // Circuit 2 gets zero compressors; the count handlers are empty, so these calls do not
            // start recalculations.
            this.Input.SetNumbOfCompr(2, 0);

            if (this.Input.ModePAR)
            {
                // Takes the selection at circuit index 0, compressor index 0, so the series of
                // that compressor decides which compressors the circle list offers.
                CalculationInput.selpercomprdata actsel = this.Input.GetSelPerCompr(0, 0);    // erste compr
                enSeries series = GetComprData(actsel.Ctype).Series;
                GetComprListResult complist_res = this.GetComprList();
                // Rebuilds the compressor list of that circle from the freshly queried compressor
                // list, restricted to the series found above.
                GetCircleComprList(true, 0, 0, series, complist_res);
            }

            // These lists and edits depend on ModePAR, so they are refreshed after the flag and
            // the circuit counts are set.
            GetSubcMethodList();
            GetLiqTempModeList();
            GetTempLiquidEdit();

            GetTempSuctionEdit();

            // PAR without EER forces the Points1 method; when EER is on, the EER handler chooses
            // the method instead.
            if (this.Input.ModePAR == true && this.Input.ModeEER == false)
            {
                this.Input.CalcMethod = enCalcMethod.Points1;
            }

            // Rebuilt last so the matrix reflects the method and edits set above.
            this.GetOpPointsMatrix();
        }

        /// <summary>
        /// Like the PAR handler, this first resets to standard operating mode and subcooling, then
        /// refreshes every list and edit whose content depends on ModeEER.
        /// </summary>
        private void Input_ModeEERChanged(object sender, EventArgs e)
        {
            this.Input.OpMode = enOpMode.HSCS_Standard;
            this.Input.SubcMethod = enSubcMethod.Standard;

            // The capacity default changes with EER, for example 300 SI outside EER and 800 or 600
            // SI inside it, see GetCapacityEdit_CapaSI.
            this.GetCapacityEdit();

            this.GetSubcMethodList();
            this.GetLiqTempModeList();
            this.GetTempLiquidEdit();

            this.GetTempSuctionEdit();

            this.GetTempDiffCondModeList();
            this.GetTempDiffCondEdit();
            // The usage-type list also writes Input.UsageType, so the chiller type is valid before
            // the calculation method is chosen.
            this.GetUsageTypeList();

            // With EER on, the method follows the unit system: IP selects IPLV, every other unit
            // system ESEER; with EER off it falls back to Points1.
            if (this.Input.ModeEER == true)
            {
                if (this.Options.UnitSystem == enUnitSystem.IP)
                {
                    this.Input.CalcMethod = enCalcMethod.IPLV;
                }
                else
                {
                    this.Input.CalcMethod = enCalcMethod.ESEER;
                }
            }
            else
            {
                this.Input.CalcMethod = enCalcMethod.Points1;
            }

            // Rebuilt after the method is set so the matrix matches it.
            this.GetOpPointsMatrix();
        }
        
        /// <summary>
        /// no action, policy for cs_calc!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Input_NumbOfCompr1Changed(object sender, EventArgs e)
        {
            // überschrieben mit leer, da immer 1 Compressor und 0 Kreise berechnet wird
        }

        /// <summary>
        /// no action, policy for cs_calc!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Input_NumbOfCompr2Changed(object sender, EventArgs e)
        {
            // überschrieben mit leer, da immer 1 Compressor und 0 Kreise berechnet wird
        }

        private void Input_CapRegChanged(object sender, EventArgs e)
        {
            // Mirrors the capacity step into LimitTrigger_CapReg, so whatever reads that property
            // sees the new step.
            this.Input.LimitTrigger_CapReg = this.Input.CapReg;
        }

        /// <summary>
        /// Handles the series changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Input_SeriesChanged(object sender, EventArgs e)
        {
            // The expanded-limits check depends on Series (CSW with R134a disables it), so it is
            // re-evaluated on every series change.
            this.GetExpandedLimitsCheck();
            // Only CS_CSVH and CS_CSVW keep their frequency-converter settings; for any other
            // series the converter type becomes WithoutFC and all converter values are zeroed.
            if (
                (this.Input.Series != enSeries.CS_CSVH)
                && (this.Input.Series != enSeries.CS_CSVW))

            {
                Input.FCType = enFCType.WithoutFC;
                Input.FCMaxVoltage = 0;
                Input.FCMotorFrequence = 0;
                Input.FCPowerFrequence = 0;
                Input.FCVoltage = 0;
            }

            // The usage-type default depends on Series (ChillerWC for CSW, ChillerAC otherwise),
            // and the list call writes it into Input.UsageType.
            GetUsageTypeList();
        }

        /// <summary>
        /// Handles the temp0 changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Input_Temp0Changed(object sender, EventArgs e)
        {
            // The check does not read Temp0, but running it can force OpMode to HSCS_Standard for
            // series and refrigerant pairs that do not allow ECO.
            this.GetEconomizerCheck();
        }

        private void Input_OpModeChanged(object sender, EventArgs e)
        {
            // ECO also switches the liquid subcooling mode to LiquidSubcSC; any other value,
            // including undefined, is normalized to HSCS_Standard with standard subcooling.
            if (Input.OpMode == enOpMode.HSCS_ECO)
            {
                this.Input.LiqTempSubcMode = enLiqTempSubcMode.LiquidSubcSC;
                this.Input.SubcMethod = enSubcMethod.ECO;
            }
            else
            {
                this.Input.OpMode = enOpMode.HSCS_Standard;
                this.Input.SubcMethod = enSubcMethod.Standard;
            }
        }

        /// <summary>
        /// Handles the usefulsuperheat changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Input_Flags_UsefulSuperheatChanged(object sender, EventArgs e)
        {
            //just to operate Input.LimitTrigger_UsefulSuperheat getter
        }

        /// <summary>
        /// Handles the refrigerant changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Input_RefrigerantChanged(object sender, EventArgs e)
        {
            // Worked values: CS_CSHP with R407C gets 20 in SI or 36 in IP, every other combination
            // 10 in SI or 20 in IP. This overwrites any suction value the user entered before the
            // refrigerant change.
            if (Input.Series == enSeries.CS_CSHP && Input.Refrigerant == enRef.R407C)
            {
                Input.TempSuction = this.Options.UnitSystem == enUnitSystem.IP ? 36 : 20;
            }
            else
            {
                Input.TempSuction = this.Options.UnitSystem == enUnitSystem.IP ? 20 : 10;
            }

            // Needed after the refrigerant changes because R290 and R1270 force expanded limits
            // on, and CSW with R134a forces them off.
            this.GetExpandedLimitsCheck();
        }

        /// <summary>
        /// Handles the preselected capacity changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Input_Flags_PreselCapaChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the liquid temperature mode changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void input_LiqTempModeChanged(object sender, EventArgs e)
        {
            // Only the LiquidSubcooling mode resets TempLiquid to 0; switching to another mode
            // keeps the current value.
            if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
            {
                Input.TempLiquid = 0.0;
            }
        }
        #endregion

        #region Module specific methods
        /// <summary>
        /// Creates accessories.
        /// </summary>
        protected override void CreateAccessories()
        {
            // create base accessories
            base.CreateAccessories();

            // create accessories for oil cooled and screw compressors
            //  - CreateWaterCooledCondenser
            this.CreateWaterCooledCondenser();
        }
        #endregion

        /// <summary>
        /// The base constructor runs first with the given user; telemetryClient may be null, which
        /// disables telemetry for CalculateSingle.
        /// </summary>
        public CalculationCS(UserData user = null, TelemetryClient telemetryClient = null) : base(user)
        {
            // must be set for BICALC to work
            this.Input.ModulID = enModulID.CS;
            // Stored for CalculateSingle; CalculateCapTab_myres does not use it.
            this.telemetryClient = telemetryClient;
        }

        /// <summary>
        /// Fixed to CS, the same module ID the constructor and InitInputData write into Input.
        /// </summary>
        public override enModulID InheritedModule
        {
            get { return enModulID.CS; }
        }
        #region Methods

        /// <summary>
        /// calculates a single capacity controlled piston compressor.
        /// </summary>
        public override void CalculateSingle()
        {
            //clear output properties
            Output.Clear();
            // These flags are copied from Options on every run, before CS_Design is constructed
            // from Input and Options, so the design sees the current user group and subcooler
            // option.
            Input.Flags_BIM = (Options.UserGroup == enUserGroup.BIM);
            Input.Flags_OEM = (Options.UserGroup == enUserGroup.OEM);
            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;

            //stepped and stepless design
            CS_Design csDesign = new CS_Design(Input, Options);
            // Zero or positive means success; a negative value is an error code and mesg receives
            // its text.
            int iret = 0;
            string mesg = "";

            // Any exception from the design run or from building the message is turned into the
            // fixed code -999986 with the exception message in brackets.
            try
            {
                // The events bracket the design run; with a null client ?. skips the calls, and a
                // using statement on a null resource disposes nothing.
                telemetryClient?.TrackEvent("CalculationCS.CalculateSingle.csDesign_Invoke-Start");
                using (telemetryClient?.StartOperation<DependencyTelemetry>("CalculationCS.CalculateSingle.csDesign_Invoke")) {
                    iret = csDesign.Invoke();
                }
                telemetryClient?.TrackEvent("CalculationCS.CalculateSingle.csDesign_Invoke-End");

                // Worked example: iret -12 reads the token "Err_12" in Options.Lang; if the design
                // reports error text it is appended after ": ", and " [12]" ends the message.
                if (iret < 0)
                {
                    mesg = DataBase.Token("Err_" + (iret * -1).ToString(), this.Options.Lang, null);

                    // ergänze DLL Fehlermeldung falls vorhanden
                    if (csDesign.ErrorText != "")
                    {
                        mesg = mesg + ": " + csDesign.ErrorText;
                    }
                    mesg = mesg + " [" + (iret * -1).ToString() + "]";
                }
            }
            catch (Exception e)
            {
                iret = -999986;
                mesg = "Internal Error [" + e.Message + "]";
            }

            // Presets and user history are written on both the error and success paths, so the
            // preset line is current even after a failed run.
            this.GetPresetList();
            this.WriteUserHistory((enLoggingEvents)2);

            // A negative code is stored as the fatal error, and the detailed results below are
            // skipped.
            if (iret < 0)
            {
                Output.FatalErrorNr = iret;
                Output.FatalErrorTxt = mesg;

                // When the compressor type is chosen by hand, a two-row matrix is built whose
                // cells can link to the neighbouring types in ComprList, so the user can step to a
                // larger or smaller type.
                if (this.Input.Flags_PreselCapa == false)
                {
                    //the results matrix is set back to allow toggling between Input.Flags_PreselCapa values 
                    //when expanded limits are deactivated
                    Output.ResMatrix.Mx.Clear();

                    // Row one links to the next type: for ComprList [A, B, C] with ComprType B,
                    // FindIndex gives 1 and the cell links to C; for C the index is the last one
                    // and the cell stays blank.
                    List<ResultMatrixCell> line = new List<ResultMatrixCell>();
                    ResultMatrixCell cell = new ResultMatrixCell();

                    cell.Text1 = "";
                    cell.Style = "";

                    if (Input.ComprList.Count > 0)
                    {
                        // If ComprType is not in the list, FindIndex returns -1, which passes the
                        // check below and links to the first entry.
                        int index = Input.ComprList.FindIndex(typ => typ == Input.ComprType);

                        if (index < Input.ComprList.Count - 1)
                        {
                            cell = new ResultMatrixCell();
                            cell.Special = "TYPVORG_GR";
                            cell.Link = Input.ComprList[index + 1];
                        }
                    }
                    line.Add(cell);
                    Output.ResMatrix.Mx.Add(line);

                    // Row two links to the previous type: with ComprType B the index 1 is above 0,
                    // so the cell links to A; with A, or with a type not in the list (-1), the
                    // cell stays blank.
                    line = new List<ResultMatrixCell>();
                    cell = new ResultMatrixCell();

                    cell.Text1 = "";
                    cell.Style = "";

                    if (Input.ComprList.Count > 0)
                    {
                        int index = Input.ComprList.FindIndex(typ => typ == Input.ComprType);

                        if (index > 0)
                        {
                            cell = new ResultMatrixCell();
                            cell.Special = "TYPVORG_KL";
                            cell.Link = Input.ComprList[index - 1];
                        }
                    }
                    line.Add(cell);
                    // Both rows are added even when their cells are blank, so this matrix has two
                    // rows of one cell each.
                    Output.ResMatrix.Mx.Add(line);
                }
            }
            else
            {
                // i.l.d manuell eingel. Compressoren oder steplessdesign -----------------------------
                if (csDesign.Outputs1.Output_T.Trim() != "")
                {   // nur wenn auch ein Compressor ausgewählt ist
                    // The first output set becomes the primary result; it is mapped only when the
                    // design returned a compressor type.
                    OpPointResult opPointResult1 = new OpPointResult();

                    opPointResult1.CRStepNo = 1;
                    // With a frequency converter the step is the design's frequency, formatted in
                    // Hz and rounded for FCFrequence (47.6 becomes 48); without one it is the
                    // capacity step as a percentage, for example 75 becomes "75%".
                    if (Input.FCType != enFCType.WithoutFC)
                    {
                        opPointResult1.CRStep = this.ResDbl(csDesign.Outputs1.Output_CR, enUnits.Hz, true, -1);
                        opPointResult1.FCFrequence = (int)Math.Round(csDesign.Outputs1.Output_CR);
                    }
                    else
                    {
                        opPointResult1.CRStep = this.Input.CapReg.ToString() + "%";
                    }

                    opPointResult1.ComprType = csDesign.Outputs1.Output_T.Trim();
                    opPointResult1.OpMode = this.OpModeFromDLL(csDesign.Outputs1.Output_OP, opPointResult1.ComprType);

                    opPointResult1.Capacity = csDesign.Outputs1.Output_Q;
                    // Nullable design outputs go through GetValueOrDefault, so a missing value
                    // becomes 0 instead of throwing.
                    opPointResult1.CapacityMin = csDesign.Outputs1.Output_Qmin.GetValueOrDefault();
                    opPointResult1.CapacityMax = csDesign.Outputs1.Output_Qmax.GetValueOrDefault();

                    opPointResult1.CapacityEvap = csDesign.Outputs1.Output_QU;
                    opPointResult1.CapacityStnd = csDesign.Outputs1.Output_QN.GetValueOrDefault();
                    opPointResult1.CapacityCond = csDesign.Outputs1.Output_QC.GetValueOrDefault();
                    opPointResult1.CapacityCondH = csDesign.Outputs1.Output_QH.GetValueOrDefault();
                    opPointResult1.PowerConsum = csDesign.Outputs1.Output_P.GetValueOrDefault();
                    opPointResult1.CurrentConsum = csDesign.Outputs1.Output_I.GetValueOrDefault();
                    opPointResult1.CosinusPhi = csDesign.Outputs1.Output_COS.GetValueOrDefault();
                    opPointResult1.COP = csDesign.Outputs1.Output_E.GetValueOrDefault();
                    opPointResult1.COPStnd = csDesign.Outputs1.Output_EN.GetValueOrDefault();
                    opPointResult1.DisplaceVol = csDesign.Outputs1.Output_VG;

                    opPointResult1.MassFlow = csDesign.Outputs1.Output_M;
                    opPointResult1.MassFlowECO = csDesign.Outputs1.Output_ME.GetValueOrDefault();
                    // The low-pressure mass flow is the total minus the economizer share, for
                    // example 2.0 - 0.3 = 1.7; with no economizer output the share is 0 and both
                    // flows match.
                    opPointResult1.MassFlowLow = opPointResult1.MassFlow - opPointResult1.MassFlowECO;
                    opPointResult1.CapacitySubc = csDesign.Outputs1.Output_QS;
                    opPointResult1.TempECO = csDesign.Outputs1.Output_TE;
                    opPointResult1.PressECO = csDesign.Outputs1.Output_PE;
                    opPointResult1.TempLiquid = csDesign.Outputs1.Output_TL;
                    opPointResult1.TempHotGas = csDesign.Outputs1.Output_TH.GetValueOrDefault();
                    opPointResult1.CapacityAddc = csDesign.Outputs1.Output_QA.GetValueOrDefault();
                    opPointResult1.OilVolFlow = csDesign.Outputs1.Output_VOL.GetValueOrDefault();
                    opPointResult1.OilCoolOutlTemp = csDesign.Outputs1.Output_TOL.GetValueOrDefault();
                    opPointResult1.LiqInjectTemp = csDesign.Outputs1.Output_TJ.GetValueOrDefault();
                    opPointResult1.LiqInjectPress = csDesign.Outputs1.Output_PJ.GetValueOrDefault();

                    // Fills the motor fields, including MotorCode, which the next line appends to
                    // the type.
                    GetMotorData(opPointResult1);

                    opPointResult1.ComprTypeMC = opPointResult1.ComprType + "-" + opPointResult1.MotorCode;
                    opPointResult1.ComprTypeInt = Converter.InternalComprName(opPointResult1.ComprType, enModulID.CS, this.Input.Refrigerant);
                    // Only the first output set writes Input.ComprType, so the next calculation,
                    // the stepless check and the icon checks work with the internal name of this
                    // compressor.
                    this.Input.ComprType = opPointResult1.ComprTypeInt;

                    // Hints from both output sets and the design's third hint go into the result,
                    // and GetHintTxt turns them into text in Options.Lang.
                    opPointResult1.Hint1 = csDesign.Outputs1.Output_Hint;
                    opPointResult1.Hint2 = csDesign.Outputs2.Output_Hint;
                    opPointResult1.Hint3 = csDesign.Hint3;
                    opPointResult1.GetHintTxt(this.Options.Lang);
                    // GetNormen returns norm texts only while FatalErrorNr is 0 and EER mode is
                    // off; otherwise the list is empty.
                    opPointResult1.NormTxt = GetNormen();

                    string comprType = opPointResult1.ComprType;
                    ComprDataResult dataresult = new ComprDataResult();

                    this.GetComprData(comprType);

                    // The results get the same circuit, compressor and step numbers, so they
                    // differ only by their position in CalcResList.
                    opPointResult1.OppointNo = 1;
                    opPointResult1.CircleNo = 1;
                    opPointResult1.ComprNo = 1;
                    opPointResult1.CapStepNo = 1;
                    Output.CalcResList.Add(opPointResult1);
                }

                // The second output set is mapped with the same field rules as the first, but it
                // does not write Input.ComprType.
                if (csDesign.Outputs2.Output_T.Trim() != "")
                {
                    OpPointResult opPointResult1 = new OpPointResult();

                    opPointResult1.CRStepNo = 1;
                    if (Input.FCType != enFCType.WithoutFC)
                    {
                        opPointResult1.CRStep = this.ResDbl(csDesign.Outputs2.Output_CR, enUnits.Hz, true, -1);
                        opPointResult1.FCFrequence = (int)Math.Round(csDesign.Outputs2.Output_CR);
                    }
                    else
                    {
                        opPointResult1.CRStep = this.Input.CapReg.ToString() + "%";
                    }

                    opPointResult1.ComprType = csDesign.Outputs2.Output_T.Trim();
                    opPointResult1.OpMode = this.OpModeFromDLL(csDesign.Outputs2.Output_OP, opPointResult1.ComprType);
                    opPointResult1.Capacity = csDesign.Outputs2.Output_Q;
                    opPointResult1.CapacityMin = csDesign.Outputs2.Output_Qmin.GetValueOrDefault();
                    opPointResult1.CapacityMax = csDesign.Outputs2.Output_Qmax.GetValueOrDefault();

                    opPointResult1.CapacityEvap = csDesign.Outputs2.Output_QU;
                    opPointResult1.CapacityStnd = csDesign.Outputs2.Output_QN.GetValueOrDefault();
                    opPointResult1.CapacityCond = csDesign.Outputs2.Output_QC.GetValueOrDefault();
                    opPointResult1.CapacityCondH = csDesign.Outputs2.Output_QH.GetValueOrDefault();
                    opPointResult1.PowerConsum = csDesign.Outputs2.Output_P.GetValueOrDefault();
                    opPointResult1.CurrentConsum = csDesign.Outputs2.Output_I.GetValueOrDefault();
                    opPointResult1.CosinusPhi = csDesign.Outputs2.Output_COS.GetValueOrDefault();
                    opPointResult1.COP = csDesign.Outputs2.Output_E.GetValueOrDefault();
                    opPointResult1.COPStnd = csDesign.Outputs2.Output_EN.GetValueOrDefault();
                    opPointResult1.DisplaceVol = csDesign.Outputs2.Output_VG;

                    opPointResult1.MassFlow = csDesign.Outputs2.Output_M;
                    opPointResult1.MassFlowECO = csDesign.Outputs2.Output_ME.GetValueOrDefault();
                    opPointResult1.MassFlowLow = opPointResult1.MassFlow - opPointResult1.MassFlowECO;
                    opPointResult1.CapacitySubc = csDesign.Outputs2.Output_QS;
                    opPointResult1.TempECO = csDesign.Outputs2.Output_TE;
                    opPointResult1.PressECO = csDesign.Outputs2.Output_PE;
                    opPointResult1.TempLiquid = csDesign.Outputs2.Output_TL;
                    opPointResult1.TempHotGas = csDesign.Outputs2.Output_TH.GetValueOrDefault();
                    opPointResult1.CapacityAddc = csDesign.Outputs2.Output_QA.GetValueOrDefault();
                    opPointResult1.OilVolFlow = csDesign.Outputs2.Output_VOL.GetValueOrDefault();
                    opPointResult1.OilCoolOutlTemp = csDesign.Outputs2.Output_TOL.GetValueOrDefault();
                    opPointResult1.LiqInjectTemp = csDesign.Outputs2.Output_TJ.GetValueOrDefault();
                    opPointResult1.LiqInjectPress = csDesign.Outputs2.Output_PJ.GetValueOrDefault();

                    GetMotorData(opPointResult1);

                    opPointResult1.ComprTypeMC = opPointResult1.ComprType + "-" + opPointResult1.MotorCode;
                    opPointResult1.ComprTypeInt = Converter.InternalComprName(opPointResult1.ComprType, enModulID.CS, this.Input.Refrigerant);


                    opPointResult1.Hint1 = csDesign.Outputs1.Output_Hint;
                    opPointResult1.Hint2 = csDesign.Outputs2.Output_Hint;
                    opPointResult1.Hint3 = csDesign.Hint3;
                    opPointResult1.GetHintTxt(this.Options.Lang);
                    opPointResult1.NormTxt = GetNormen();

                    string comprType = opPointResult1.ComprType;
                    ComprDataResult dataresult = new ComprDataResult();

                    this.GetComprData(comprType);

                    opPointResult1.OppointNo = 1;
                    opPointResult1.CircleNo = 1;
                    opPointResult1.ComprNo = 1;
                    opPointResult1.CapStepNo = 1;
                    Output.CalcResList.Add(opPointResult1);
                }

                // A successful run clears any non-fatal error state before the matrix is built.
                Output.NonFatalError = false;
                Output.NonFatalErrorTxt.Clear();

                // Must run after the results are added, because the matrix reads CalcResList to
                // decide which economizer rows to show.
                this.GetResultMatrix();
            }
        }

        /// <summary>
        /// calculates a single operating point for capacity table.
        /// </summary>
        /// <returns></returns>
        public override OpPointResult CalculateCapTab_myres()
        {
            // Computes one operating point for the capacity table from the current Input, without
            // presets, history, telemetry or matrix updates.
            OpPointResult opPointResult = new OpPointResult();

            CS_Design csDesign = new CS_Design(Input, Options);
            int iret;
            // An exception becomes the fixed code -999984, which differs from the code
            // CalculateSingle uses, so the caller can tell the two paths apart.
            try
            {
                iret = csDesign.Invoke();
            }
            catch (Exception)
            {
                iret = -999984;
            }

            if (iret < 0)
            {
                // Only the error number is set; every other field keeps its default.
                opPointResult.ErrorNr = iret;
            }
            else
            {
                //0 --> Either hint or error
                if (csDesign.Outputs1.Output_T.Trim() != "")
                {
                    // The step is formatted the same way as in CalculateSingle: Hz from the design
                    // with a frequency converter, otherwise CapReg with a percent sign.
                    if (Input.FCType != enFCType.WithoutFC)
                    {
                        opPointResult.CRStep = this.ResDbl(csDesign.Outputs1.Output_CR, enUnits.Hz, true, -1);
                    }
                    else
                    {
                        opPointResult.CRStep = this.Input.CapReg.ToString() + "%";
                    }
                    opPointResult.ComprType = csDesign.Outputs1.Output_T.Trim();
                    opPointResult.OpMode = this.OpModeFromDLL(csDesign.Outputs1.Output_OP, opPointResult.ComprType);
                    opPointResult.Capacity = csDesign.Outputs1.Output_Q;
                    opPointResult.CapacityMin = csDesign.Outputs1.Output_Qmin.GetValueOrDefault();
                    opPointResult.CapacityMax = csDesign.Outputs1.Output_Qmax.GetValueOrDefault();

                    opPointResult.CapacityEvap = csDesign.Outputs1.Output_QU;
                    opPointResult.CapacityStnd = csDesign.Outputs1.Output_QN.GetValueOrDefault();
                    opPointResult.CapacityCond = csDesign.Outputs1.Output_QC.GetValueOrDefault();
                    opPointResult.CapacityCondH = csDesign.Outputs1.Output_QH.GetValueOrDefault();
                    opPointResult.PowerConsum = csDesign.Outputs1.Output_P.GetValueOrDefault();
                    opPointResult.CurrentConsum = csDesign.Outputs1.Output_I.GetValueOrDefault();
                    opPointResult.CosinusPhi = csDesign.Outputs1.Output_COS.GetValueOrDefault();
                    opPointResult.COP = csDesign.Outputs1.Output_E.GetValueOrDefault();
                    opPointResult.COPStnd = csDesign.Outputs1.Output_EN.GetValueOrDefault();
                    opPointResult.DisplaceVol = csDesign.Outputs1.Output_VG;

                    opPointResult.MassFlow = csDesign.Outputs1.Output_M;
                    opPointResult.MassFlowECO = csDesign.Outputs1.Output_ME.GetValueOrDefault();
                    // Same derivation as in CalculateSingle: total mass flow minus the economizer
                    // mass flow.
                    opPointResult.MassFlowLow = opPointResult.MassFlow - opPointResult.MassFlowECO;
                    opPointResult.CapacitySubc = csDesign.Outputs1.Output_QS;
                    opPointResult.TempECO = csDesign.Outputs1.Output_TE;
                    opPointResult.PressECO = csDesign.Outputs1.Output_PE;
                    opPointResult.TempLiquid = csDesign.Outputs1.Output_TL;
                    opPointResult.TempHotGas = csDesign.Outputs1.Output_TH.GetValueOrDefault();
                    opPointResult.CapacityAddc = csDesign.Outputs1.Output_QA.GetValueOrDefault();
                    opPointResult.OilVolFlow = csDesign.Outputs1.Output_VOL.GetValueOrDefault();
                    opPointResult.OilCoolOutlTemp = csDesign.Outputs1.Output_TOL.GetValueOrDefault();
                    opPointResult.LiqInjectTemp = csDesign.Outputs1.Output_TJ.GetValueOrDefault();
                    opPointResult.LiqInjectPress = csDesign.Outputs1.Output_PJ.GetValueOrDefault();
                }
                else
                {
                    opPointResult.ErrorNr = -999951;
                }
            }
            return opPointResult;
        }

        /// <summary>
        /// returns the normen setted for this calculation.
        /// </summary>
        /// <returns></returns>
        public override List<string> GetNormen()
        {
            // Returns at most one token, chosen by unit flag and operating mode: SI standard, SI
            // ECO, IP standard or IP ECO.
            List<string> norms = new List<string>();

            // A fatal error or EER mode leaves the list empty.
            if (this.Output.FatalErrorNr == 0 && this.Input.ModeEER == false)
            {
                if (this.Input.Flags_IPUnits == false)
                {
                    if (this.Input.OpMode == enOpMode.HSCS_Standard)
                    {
                        norms.Add(DataBase.Token("FCS_Norm1SI", this.Options.Lang, null));
                    }
                    else
                    {
                        norms.Add(DataBase.Token("HSOS_NormECO", this.Options.Lang, null));
                    }
                }
                else
                {
                    if (this.Input.OpMode == enOpMode.HSCS_Standard)
                    {
                        norms.Add(DataBase.Token("FCS_Norm1US", this.Options.Lang, null));
                    }
                    else
                    {
                        norms.Add(DataBase.Token("FESC_NormUSorb", this.Options.Lang, null));
                    }
                }
            }
            return norms;
        }

        /// <summary>
        /// Gets the entry list of the preset line on top of the editor screen.
        /// </summary>
        public override void GetPresetList()
        {
            // The list is recreated on each call, and the order of the fill calls below is the
            // order of the preset line.
            Output.PresetProperties = new List<PresetProperties>();
            GetPresetList_Fill("LEIST");
            GetPresetList_Fill("REF");
            GetPresetList_Fill("BEZTEMP");

            if (this.Input.ModeEER == true)
            {
                // Calculation method and usage type appear only in EER mode, right after the base
                // temperature.
                GetPresetList_Fill("CALCMETH");
                GetPresetList_Fill("USAGETYPE");
            }

            // The evaporating and condensing temperatures are shown only outside the table view
            // and outside PAR and EER.
            if (this.Input.CurrTabView != enTabView.TAB && this.Input.ModePAR == false && this.Input.ModeEER == false)
            {
                GetPresetList_Fill("TEMP0");
                if (this.Input.ModeEER == true)
                {
                    if (this.Input.UsageType == enUsageType.ChillerAC)
                    {
                        GetPresetList_Fill("TEMPAMB");
                    }
                    else
                    {
                        GetPresetList_Fill("TEMPAQU");
                    }
                }
                else
                {
                    GetPresetList_Fill("TEMPC");
                }
            }

            if (this.Input.ModeEER == true)
            {
                // The operating-point weighting item exists only in EER mode.
                GetPresetList_Fill("WGHT_OP");
            }

            GetPresetList_Fill("TEMPL");
            GetPresetList_Fill("TEMPS");
            GetPresetList_Fill("TEMPN");
            GetPresetList_Fill("OPMODE");
            GetPresetList_Fill("PWRSUPL");

            // Without a converter and outside EER the capacity step is shown; otherwise the
            // converter item appears only in the table view, so with a converter outside that view
            // neither is shown.
            if (this.Input.FCType == enFCType.WithoutFC && this.Input.ModeEER == false)
            {
                GetPresetList_Fill("CR");
            }
            else if (this.Input.CurrTabView == enTabView.TAB)
            {
                GetPresetList_Fill("FU");
            }

            GetPresetList_Fill("ADDCOOL");

            if (this.Input.ModeEER == true)
            {
                GetPresetList_Fill("DTCOND");
            }

            // The subcooling temperature difference is listed for every operating mode other than
            // HSCS_Standard.
            if (this.Input.OpMode != enOpMode.HSCS_Standard)
            {
                GetPresetList_Fill("DTSUBC");
            }
        }

        /// <summary>
        /// Gets the content of the result matrix which is displayed on the theoretical results tab.
        /// </summary>
        public override void GetResultMatrix()
        {
            // The matrix is cleared and rebuilt from the header down, so the order of the row
            // calls here is the display order.
            Output.ResMatrix.Mx.Clear();

            this.GetResultMatrix_Head();

            // EER mode adds runtime, capacity control and condensing temperature rows at the top.
            if (this.Input.ModeEER)
            {
                this.GetResultMatrix_Row("PAR_runtime");
                this.GetResultMatrix_Row("GLOB_LeistRegl");
                this.GetResultMatrix_Row("GLOB_TTc");
            }

            // The capacity rows follow; the standard-conditions capacity row is left out in EER
            // mode.
            this.GetResultMatrix_Row("GLOB_KLeis");

            if (this.Input.ModeEER == false)
            {
                this.GetResultMatrix_Row("GLOB_KLeisN");
            }

            this.GetResultMatrix_Row("GLOB_VdpfL");

            if (this.Input.ModeEER)
            {
                this.GetResultMatrix_Row("GLOB_QC2");
            }

            if (this.Input.ModePAR == true)
            {
                this.GetResultMatrix_Row("PAR_outPct");
            }

            this.GetResultMatrix_Row("GLOB_LAufn");
            this.GetResultMatrix_Row("GLOB_Strom");
            // The cos phi row is shown only to BIM users and only without a frequency converter.
            if (Options.UserGroup == enUserGroup.BIM && this.Input.FCType == enFCType.WithoutFC)
            {
                this.GetResultMatrix_Row("GLOB_cosPhi");
            }

            if (this.Input.ModeEER == false)
            {
                this.GetResultMatrix_Row("GLOB_SpannBer");
            }

            // The heat-loss option chooses between the two condenser-capacity rows.
            if (this.Options.CalcWithHeatLoss == true)
            {
                this.GetResultMatrix_Row("GLOB_QH2");
            }
            else
            {
                this.GetResultMatrix_Row("GLOB_QC2");
            }

            this.GetResultMatrix_Row("GLOB_LZ");

            // Outside EER the standard-conditions COP row is added, and inside EER the EER row.
            if (this.Input.ModeEER == false)
            {
                this.GetResultMatrix_Row("GLOB_LZN");
            }
            else
            {
                this.GetResultMatrix_Row("PAR_EER");
            }

            this.GetResultMatrix_Row("GLOB_MassN");
            this.GetResultMatrix_Row("GLOB_MassH");

            // The minimum and maximum capacity rows appear only with a frequency converter,
            // matching CapacityMin and CapacityMax from the design.
            if (this.Input.FCType != enFCType.WithoutFC)
            {
                this.GetResultMatrix_Row("CSVH_KLeistMin");
                this.GetResultMatrix_Row("CSVH_KLeistMax");
            }

            this.GetResultMatrix_Row("GLOB_Betr");

            // The standard mode shows one liquid temperature row; ECO instead shows the subcooled
            // liquid temperature plus economizer mass flow, subcooler capacity, economizer
            // temperature and pressure.
            if (this.Input.OpMode == enOpMode.HSCS_Standard)
            {
                this.GetResultMatrix_Row("HSOS_TL");
            }
            else
            {
                this.GetResultMatrix_Row("HSOS_TLsc");
                this.GetResultMatrix_Row("HSOS_ECOMass");
                this.GetResultMatrix_Row("HSOS_SubcLeist");
                this.GetResultMatrix_Row("HSOS_ECOTemp");
                this.GetResultMatrix_Row("HSOS_MDrk");
            }

            // These rows are added only for CSH, CSVH and CSH2T; the cooling-method row is added
            // only for DefaultCooling.
            if (this.Input.Series == enSeries.CS_CSH || this.Input.Series == enSeries.CS_CSVH || this.Input.Series == enSeries.CS_CSH2T)
            {
                this.GetResultMatrix_Row("HSOS_ZKVol");

                if (this.Input.CoolingMethod == enAdditionalCooling.DefaultCooling)
                {
                    this.GetResultMatrix_Row("GLOB_CoolingMethod");
                }
            }

            // The flag is true as soon as any result has an additional cooling capacity above 0;
            // an empty result list leaves it false and adds none of the rows below.
            bool bIsEconomizer = false;
            foreach (OpPointResult opPointResult1 in this.Output.CalcResList)
            {
                if (opPointResult1.CapacityAddc > 0.0)
                {
                    bIsEconomizer = true;
                }
            }

            if (bIsEconomizer)
            {
                // External cooling shows its own two rows; any other cooling method shows the
                // three rows of the other variant.
                if (this.Input.CoolingMethod == enAdditionalCooling.ExternalCooling)
                {
                    this.GetResultMatrix_Row("HSOS_ZKTemp");   
                    this.GetResultMatrix_Row("GLOB_OlkL");
                }
                else
                {
                    this.GetResultMatrix_Row("HSOS_ZKLeist");
                    this.GetResultMatrix_Row("HSOS_FEDruck");
                    this.GetResultMatrix_Row("HSOS_FETemp");
                }
            }

            this.GetResultMatrix_Row("GLOB_HGTemp");

            // Logo and overview are added after all data rows.
            this.GetResultMatrix_Logo();
            this.GetResultMatrix_Ovw();
        }
        /// <summary>
        /// Get the refrigerants list of the combobox.
        /// </summary>
        public override GetRefrigerantsListResult GetRefrigerantsList(bool reset = false)
        {
            // The default refrigerant per series is CS_CSHP R22, CS_CSH2T R446A and otherwise
            // R134a; setind records actind right after that entry's fill call.
            GetRefrigerantsListResult getRefrigerantsList_res = new GetRefrigerantsListResult();
            // ergebnis wird gehalten bis Series geändert wird

            int actind = -1;
            int setind = -1;

            getRefrigerantsList_res.ErrorCode = 0;
            getRefrigerantsList_res.ErrorText = "";
            getRefrigerantsList_res.WarningAutoChange = false;

            // CSHP offers R22 and R407C, and CSH2T offers R446A and R1234ze; every other series
            // uses the longer list below.
            if (this.Input.Series == enSeries.CS_CSHP)
            {
                GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R22, ref actind);
                setind = actind;
                GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R407C, ref actind);
            }
            else if (Input.Series == enSeries.CS_CSH2T)
            {
                GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R446A, ref actind);
                setind = actind;
                GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R1234ze, ref actind);
            }
            else
            {
                // R404A and R507A surround R134a only for CSH and CSW, so R134a keeps its default
                // role at index setind.
                if (this.Input.Series == enSeries.CS_CSH || this.Input.Series == enSeries.CS_CSW)

                {
                    GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R404A, ref actind);
                }

                GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R134a, ref actind);
                setind = actind;
                if (this.Input.Series == enSeries.CS_CSH || this.Input.Series == enSeries.CS_CSW)
                {
                    GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R507A, ref actind);
                }

                if (this.Input.Series == enSeries.CS_CSH)
                {
                    // R290 and R1270 are listed for CSH only when the user group is BIM or OEM;
                    // R448A and R449A are listed for CSH for any user.
                    if (this.Options.UserGroup == enUserGroup.BIM || this.Options.UserGroup == enUserGroup.OEM)
                    {
                        GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R290, ref actind);
                        GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R1270, ref actind);
                    }

                    GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R448A, ref actind);
                    GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R449A, ref actind);
                }

                GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R452A, ref actind);
                GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R455A, ref actind);

                // R744 is listed only for CSH, CSVH and CSVW; R513A and R1234yf follow for every
                // series in this branch.
                if (this.Input.Series == enSeries.CS_CSH || this.Input.Series == enSeries.CS_CSVH || this.Input.Series == enSeries.CS_CSVW)
                {
                    GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R744, ref actind);
                }

                GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R513A, ref actind);
                GetRefrigerantsList_Fill(getRefrigerantsList_res, enRef.R1234yf, ref actind);
            }

            // A reset request, or a current refrigerant that the fill calls did not match
            // (NewItemIndex below 0), selects the series default and flags the automatic change.
            if (reset == true || getRefrigerantsList_res.NewItemIndex < 0)
            {
                getRefrigerantsList_res.NewItemIndex = setind;
                getRefrigerantsList_res.WarningAutoChange = true;
            }
            return getRefrigerantsList_res;
        }

        /// <summary>
        /// Gets the series list of the combobox.
        /// </summary>
        public override GetSeriesListResult GetSeriesList()
        {
            // CSH is the default; setind takes its index right after the fill.
            GetSeriesListResult getSeriesList_res = new GetSeriesListResult();
            // ergebnis wird gehalten bis Ref oder Kreiszahl geändert wird und setted neu is_selected

            int actind = -1;
            int setind = -1;

            getSeriesList_res.ErrorCode = 0;
            getSeriesList_res.ErrorText = "";
            getSeriesList_res.WarningAutoChange = false;

            GetSeriesList_Fill(getSeriesList_res, enSeries.CS_CSH, ref actind);
            setind = actind;

            GetSeriesList_Fill(getSeriesList_res, enSeries.CS_CSH6, ref actind);

            // CSHP is left out for the INT country group.
            if (this.Options.CountryGroup != enCountryGroup.INT)
            {
                GetSeriesList_Fill(getSeriesList_res, enSeries.CS_CSHP, ref actind);
            }

            GetSeriesList_Fill(getSeriesList_res, enSeries.CS_CSH2T, ref actind);
            
            GetSeriesList_Fill(getSeriesList_res, enSeries.CS_CSW, ref actind);

            // CSVH and CSVW are offered only when neither EER nor PAR mode is on.
            if (this.Input.ModeEER == false && this.Input.ModePAR == false)
            {
                GetSeriesList_Fill(getSeriesList_res, enSeries.CS_CSVH, ref actind);
            }

            if (this.Input.ModeEER == false && this.Input.ModePAR == false)
            {
                GetSeriesList_Fill(getSeriesList_res, enSeries.CS_CSVW, ref actind);
            }

            // If the current series is not in the list, the default CSH is selected and the
            // automatic change is flagged.
            if (getSeriesList_res.NewItemIndex < 0)
            {
                getSeriesList_res.NewItemIndex = setind;
                getSeriesList_res.WarningAutoChange = true;
            }
            return getSeriesList_res;
        }

        /// <summary>
        /// sets the oil charge.
        /// </summary>
        protected override bool GetComprList_OilMarker(string type = "")
        {
            // Returns true whatever type is passed.
            return true;
        }

        /// <summary>
        /// Builds the product query for the compressor list from module, refrigerant column,
        /// series, old-type and edition filters, sorted by comprid.
        /// </summary>
        protected override string GetComprList_Sql()
        {
            string editionNotEdition = this.GetSql_EditionNotEdition();

            string seriesCs = "";
            // CSW appends SqlDataBase.JokerN to its pattern, unlike the other series; CS_CSHP and
            // any series without a case leave seriesCs empty, so no series filter is applied.
            switch (this.Input.Series)
            {
                case enSeries.CS_CSH:
                    seriesCs = " and series like 'CSH' ";
                    break;
                case enSeries.CS_CSH6:
                    seriesCs = " and series like 'CSH6' ";
                    break;
                case enSeries.CS_CSH2T:
                    seriesCs = " and series like 'CSH2T' ";
                    break;
                case enSeries.CS_CSW:
                    seriesCs = " and series like 'CSW" + SqlDataBase.JokerN + "' ";
                    break;
                case enSeries.CS_CSVH:
                    seriesCs = " and series like 'CSVH' ";
                    break;
                case enSeries.CS_CSVW:
                    seriesCs = " and series like 'CSVW' ";
                    break;
            }

            // Rows marked as old are excluded unless InclOldTypes is on; GetInclOldCheck writes
            // that flag.
            string typExclusion = " and (old is null) ";
            if (this.Input.InclOldTypes == false)
            {
                typExclusion = " and (old is null) ";
            }
            else
            {
                typExclusion = "";
            }

            // The refrigerant column chosen by Ref must hold 'X' for a product to be listed; the
            // other values come from the module ID and fixed strings.
            string sql = " select * from product " +
                " where modul like '" + Input.ModulID.ToString() + "' " +
                " and " + this.Ref(Input.Refrigerant, false) + " like 'X' " + seriesCs + typExclusion + editionNotEdition +
                " and software like '1' " +
                " order by comprid ";

            return sql;
        }

        protected override bool GetComprList_IsDefCompr(string type)
        {
            // Exactly these two type names count as default compressors; any other type returns
            // false.
            if (type == "CSH6553-35" ||
                type == "CSW6583-40")
                return true;
            else
                return false;
        }

        /// <summary>
        /// sets the series.
        /// </summary>
        /// <param name="sr"></param>
        protected override enSeries GetComprData_Series(string sr)
        {
            // Maps the series text from the compressor data, for example "CSHP" to CS_CSHP; "CSH"
            // and any unknown text fall to CS_CSH, so enSeries.Standard is never returned.
            enSeries series = enSeries.Standard;
            switch (sr)
            {
                case "CSW":
                    series = enSeries.CS_CSW;
                    break;
                case "CSVH":
                    series = enSeries.CS_CSVH;
                    break;
                case "CSVW":
                    series = enSeries.CS_CSVW;
                    break;
                case "CSH6":
                    series = enSeries.CS_CSH6;
                    break;
                case "CSHP":
                    series = enSeries.CS_CSHP;
                    break;
                case "CSH2T":
                    series = enSeries.CS_CSH2T;
                    break;
                default:
                    series = enSeries.CS_CSH;
                    break;
            }
            return series;
        }

        /// <summary>
        /// gets the maximum power input.
        /// </summary>
        /// <param name="compr"></param>
        /// <returns></returns>
        protected override string GetTechData_PMAX(string compr)
        {
            int iret = 0;
            string ret = "";

            // A separate technical-data call is made for the given compressor, independent of the
            // last design run.
            CS_TechData csTechData = new CS_TechData(Input, Options, compr);

            try
            {
                iret = csTechData.Invoke();
            }
            catch (Exception)
            {
                iret = -999852;
            }

            // Worked example: a power of 123.456 gives "123.5 kW"; a non-zero code or an exception
            // returns an empty string.
            if (iret == 0)
            {
                ret = ret + csTechData.Output.o_PC.ToString("0.0") + " kW";
            }

            return ret;
        }

        /// <summary>
        /// sets the list of the frequence.
        /// </summary>
        /// <returns></returns>
        public override bool HasPowerFreqList_60HzUL()
        {
            // CSH6, CSHP and CSH2T have no 60 Hz UL frequency list; every other series has one.
            if (this.Input.Series == enSeries.CS_CSH6 || this.Input.Series == enSeries.CS_CSHP || this.Input.Series == enSeries.CS_CSH2T)
                return false;
            else
                return true;
        }

        /// <summary>
        /// sets the list of the cooling method.
        /// </summary>
        /// <returns></returns>
        public override GetCoolingMethodListResult GetCoolingMethodList()
        {
            GetCoolingMethodListResult getCoolingMethodList_res = new GetCoolingMethodListResult();
            // ergebnis wird gehalten bis Series geändert wird

            int actind = -1;
            int setind = -1;

            getCoolingMethodList_res.ErrorCode = 0;
            getCoolingMethodList_res.ErrorText = "";
            getCoolingMethodList_res.WarningAutoChange = false;

            // DefaultCooling is listed for every series and is the default.
            GetCoolingMethodList_Fill(getCoolingMethodList_res, enAdditionalCooling.DefaultCooling, ref actind);
            setind = actind;

            // Liquid injection and external cooling are added only for CSH, CSVH, CSHP and CSH2T.
            if (this.Input.Series == enSeries.CS_CSH || this.Input.Series == enSeries.CS_CSVH || this.Input.Series == enSeries.CS_CSHP 
                || this.Input.Series == enSeries.CS_CSH2T)
            {
                GetCoolingMethodList_Fill(getCoolingMethodList_res, enAdditionalCooling.LiquidInjection, ref actind);
                GetCoolingMethodList_Fill(getCoolingMethodList_res, enAdditionalCooling.ExternalCooling, ref actind);
            }

            // A cooling method not found in the list is replaced by DefaultCooling, with the
            // automatic change flagged.
            if (getCoolingMethodList_res.NewItemIndex < 0)
            {
                getCoolingMethodList_res.NewItemIndex = setind;
                getCoolingMethodList_res.WarningAutoChange = true;
            }
            return getCoolingMethodList_res;
        }

        /// <summary>
        /// sets the list of the subcooling method.
        /// </summary>
        public override GetSubcMethodListResult GetSubcMethodList(bool reset = true)
        {
            GetSubcMethodListResult getSubcMethodList_res = new GetSubcMethodListResult();
            // ergebnis wird gehalten bis Series geändert wird

            int actind = -1;
            int setind = -1;

            getSubcMethodList_res.ErrorCode = 0;
            getSubcMethodList_res.ErrorText = "";
            getSubcMethodList_res.WarningAutoChange = false;

            // Standard is the default and ECO is listed for every series; the reset parameter is
            // not read.
            GetSubcMethodList_Fill(getSubcMethodList_res, enSubcMethod.Standard, ref actind);
            setind = actind;

            GetSubcMethodList_Fill(getSubcMethodList_res, enSubcMethod.ECO, ref actind);

            if (getSubcMethodList_res.NewItemIndex < 0)
            {
                getSubcMethodList_res.NewItemIndex = setind;
                getSubcMethodList_res.WarningAutoChange = true;
            }
            return getSubcMethodList_res;
        }

        /// <summary>
        /// Gets the list of the usage type of the model.
        /// </summary>
        /// <returns>Usageype list.</returns>
        public override GetUsageTypeListResult GetUsageTypeList(bool reset = true)
        {
            GetUsageTypeListResult getUsageTypeList_res = new GetUsageTypeListResult();
            // ergebnis wird gehalten bis Series geändert wird

            int actind = -1;
            int setind = -1;

            getUsageTypeList_res.ErrorCode = 0;
            getUsageTypeList_res.ErrorText = "";
            getUsageTypeList_res.WarningAutoChange = false;

            // Both usage types are listed; the default is ChillerWC for CSW and ChillerAC for
            // every other series.
            GetUsageTypeList_Fill(getUsageTypeList_res, enUsageType.ChillerWC, ref actind);

            if (this.Input.Series == enSeries.CS_CSW)
            {
                setind = actind;    // default only if series CSW
            }

            GetUsageTypeList_Fill(getUsageTypeList_res, enUsageType.ChillerAC, ref actind);

            if (this.Input.Series != enSeries.CS_CSW)
            {
                setind = actind;    // default if series not CSW
            }

            // The non-short-circuit | evaluates both sides; since reset defaults to true, a call
            // without arguments resets to the series default.
            if (getUsageTypeList_res.NewItemIndex < 0 | reset == true)
            {
                getUsageTypeList_res.NewItemIndex = setind;
                getUsageTypeList_res.WarningAutoChange = true;
            }

            // Writes the chosen entry back into Input, so calling this list, for example from
            // Input_SeriesChanged, can change UsageType.
            this.Input.UsageType = getUsageTypeList_res.Data[getUsageTypeList_res.NewItemIndex].type;
            return getUsageTypeList_res;
        }

        /// <summary>
        /// Gets a value indicating whether the model has stepless capacity control.
        /// </summary>
        public bool HasSteplessCapacityControl
        {
            get
            {
                // True only with manual type selection, a mode other than ECO, and ComprType equal
                // to one of the eight listed CSW names; other CSW types do not qualify.
                return Input.Flags_PreselCapa == false &&
                    Input.OpMode != enOpMode.HSCS_ECO &&
                        (Input.ComprType == "CSW10583-290" ||
                        Input.ComprType == "CSW10583-360" ||
                        Input.ComprType == "CSW10593-360" ||
                        Input.ComprType == "CSW10593-400" ||
                        Input.ComprType == "CSW10563-210" ||
                        Input.ComprType == "CSW10563-240" ||
                        Input.ComprType == "CSW10573-240" ||
                        Input.ComprType == "CSW10573-290");
            }
        }

        /// <summary>
        /// Get the capacity control steps of the combobox.
        /// </summary>
        /// <returns>Capacity regulation list.</returns>
        public override GetCapacityRegulationListResult GetCapacityRegulationList()
        {
            // The list is visible only without a frequency converter and without stepless control.
            GetCapacityRegulationListResult getCapacityRegulationList_res = new GetCapacityRegulationListResult();

            // result will be hold.

            int actind = -1;
            int setind = -1;

            getCapacityRegulationList_res.ErrorCode = 0;
            getCapacityRegulationList_res.ErrorText = "";
            getCapacityRegulationList_res.WarningAutoChange = false;

            //                                CSW10583-290
            //                                CSW10583-360
            //                                CSW10593-360
            //                                CSW10593-400
            //                                CSW10563-210
            //                                CSW10563-240
            //                                CSW10573-240
            //                                CSW10573-290
            // condition on                   Input.Flags_PreselCapa == false 
            //                                AND Input.OpMode == enOpMode.HSCS_Standard

            getCapacityRegulationList_res.Visible = this.Input.FCType == enFCType.WithoutFC && !HasSteplessCapacityControl;

            // 100% is listed first and is the default.
            GetCapacityRegulationList_Fill(getCapacityRegulationList_res, 100f, ref actind);
            setind = actind;

            // The 75/50/25% steps require manual type selection, no converter, and neither EER nor
            // PAR mode.
            if (this.Input.Flags_PreselCapa == false && this.Input.FCType == enFCType.WithoutFC && this.Input.ModeEER == false && this.Input.ModePAR == false)
            {
                // Since && binds tighter than ||: CSW or CSH6 need the standard mode, while CSH
                // qualifies in standard mode or for a BIM user. Worked example: CSH in ECO for a
                // BIM user gets the steps, CSW in ECO gets only 100%.
                if ((this.Input.Series == enSeries.CS_CSW || this.Input.Series == enSeries.CS_CSH6) && this.Input.OpMode == enOpMode.HSCS_Standard ||
                        this.Input.Series == enSeries.CS_CSH && (this.Input.OpMode == enOpMode.HSCS_Standard || this.Options.UserGroup == enUserGroup.BIM))
                {
                    GetCapacityRegulationList_Fill( getCapacityRegulationList_res, 75f, ref actind);
                    GetCapacityRegulationList_Fill(getCapacityRegulationList_res, 50f, ref actind);
                    GetCapacityRegulationList_Fill(getCapacityRegulationList_res, 25f, ref actind);
                }
            }


            // If the current step is not in the list, 100% is selected and the automatic change is
            // flagged.
            if (getCapacityRegulationList_res.NewItemIndex < 0)
            {
                getCapacityRegulationList_res.NewItemIndex = setind;
                getCapacityRegulationList_res.WarningAutoChange = true;
            }
            return getCapacityRegulationList_res;
        }


        public override EditResult GetCRSteplessSlider()
        {
            // The slider is enabled exactly when HasSteplessCapacityControl is true.
            EditResult getCRSteplessSlider_res = new EditResult();
            getCRSteplessSlider_res.Enabled = HasSteplessCapacityControl;
            if (getCRSteplessSlider_res.Enabled)
            {
                ComprDataResult comprDataRes1 = new ComprDataResult();
                comprDataRes1 = GetComprData(this.Input.ComprType);

                // The lower bound comes from the selected compressor's stepless minimum, and the
                // upper bound is 100.
                getCRSteplessSlider_res.Min = comprDataRes1.CRSteplessMin;
                getCRSteplessSlider_res.Max = 100;

                // CapReg is clamped into the range and written back; for example, with a minimum
                // of 25, a CapReg of 10 becomes 25.
                if (this.Input.CapReg < getCRSteplessSlider_res.Min)
                {
                    Input.CapReg = (float)getCRSteplessSlider_res.Min;
                }
                else if (this.Input.CapReg > getCRSteplessSlider_res.Max)
                {
                    Input.CapReg = (float)getCRSteplessSlider_res.Max;
                }

                getCRSteplessSlider_res.Value = this.Input.CapReg;
            }
            else
            {
                // When disabled, the slider shows 10 to 100 at 100 and leaves Input.CapReg
                // unchanged.
                getCRSteplessSlider_res.Min = 10;
                getCRSteplessSlider_res.Max = 100;
                getCRSteplessSlider_res.Value = 100;
            }

            // The "#" format prints the value without decimals, for example 75 becomes "75".
            getCRSteplessSlider_res.Text = getCRSteplessSlider_res.Value.ToString("#");
            getCRSteplessSlider_res.Unit = "%";
            return getCRSteplessSlider_res;
        }

        /// <summary>
        /// Gets the edit box and its default value for the capacity value.
        /// </summary>
        /// <returns>Capacity edit data.</returns>
        public override double GetCapacityEdit_CapaSI()
        {
            // SI capacity defaults: outside EER 300, in EER 800 for a water-cooled chiller and 600
            // for any other usage type.
            if (this.Input.ModeEER == true)
            {
                if (this.Input.UsageType == enUsageType.ChillerWC)
                {
                    return 800;
                }
                else
                {
                    return 600;
                }
            }
            else
            {
                return 300;
            }
        }

        /// <summary>
        /// Gets the edit box and its default value for the capacity value.
        /// </summary>
        /// <returns>Capacity edit data.</returns>
        public override double GetCapacityEdit_CapaIP()
        {
            // IP counterparts of the SI defaults: 1000 outside EER, 3000 for ChillerWC and 2300
            // otherwise in EER.
            if (this.Input.ModeEER == true)
            {
                if (this.Input.UsageType == enUsageType.ChillerWC)
                {
                    return 3000;
                }
                else
                {
                    return 2300;
                }
            }
            else
            {
                return 1000;
            }
        }

        /// <summary>
        /// gets the temparature zero value.
        /// </summary>
        /// <returns></returns>
        public override EditResult GetTemp0Edit(bool reset = true)
        {
            // The edit accepts -200 to 300; GetEdit_CheckMinMax can switch reset on through the
            // ref parameter.
            EditResult getTemp0Edit_res = new EditResult();

            getTemp0Edit_res.Min = -200;
            getTemp0Edit_res.Max = 300;

            this.GetEdit_CheckMinMax(getTemp0Edit_res, ref reset, this.Input.Temp0);

            // On reset CSH2T defaults to 50 SI or 122 IP, other series to 0 SI or 30 IP; without
            // reset the current Temp0 is kept.
            if (reset == true)
            {
                if (this.Input.Series == enSeries.CS_CSH2T)
                {
                    this.GetEdit_Fill(getTemp0Edit_res, valueSI: 50, valueIP: 122);
                }
                else
                {
                    this.GetEdit_Fill(getTemp0Edit_res, valueSI: 0, valueIP: 30);
                }
            }
            else
            {
                getTemp0Edit_res.Value = this.Input.Temp0;
            }

            getTemp0Edit_res.Text = this.Dbl2Str(getTemp0Edit_res.Value, -1, true);
            getTemp0Edit_res.Unit = Units(enUnits.T);
            // The shown value is written back to Input.Temp0, so a reset here overwrites the
            // user's value.
            this.Input.Temp0 = getTemp0Edit_res.Value;
            return getTemp0Edit_res;
        }
        /// <summary>
        /// gets the temperature condensing value.
        /// </summary>
        /// <returns></returns>
        public override EditResult GetTempCondEdit(bool reset = true)
        {
            EditResult getTempCondEdit_res = new EditResult();

            getTempCondEdit_res.Min = -200;
            getTempCondEdit_res.Max = 300;

            // Same pattern as GetTemp0Edit: the range check may force a reset.
            this.GetEdit_CheckMinMax(getTempCondEdit_res, ref reset, this.Input.TempCond);

            if (reset == true)
            {
                // On reset CSH2T defaults to 120 SI or 248 IP, other series to 50 SI or 120 IP.
                if (this.Input.Series == enSeries.CS_CSH2T)
                {
                    this.GetEdit_Fill(getTempCondEdit_res, valueSI: 120.0, valueIP: 248.0);
                }
                else
                {
                    this.GetEdit_Fill(getTempCondEdit_res, valueSI: 50.0, valueIP: 120.0);
                }
            }
            else
            {
                getTempCondEdit_res.Value = this.Input.TempCond;
            }

            getTempCondEdit_res.Text = this.Dbl2Str(getTempCondEdit_res.Value, -1, true);
            getTempCondEdit_res.Unit = Units(enUnits.T);
            // Written back to Input.TempCond, so a reset replaces the user's value.
            this.Input.TempCond = getTempCondEdit_res.Value;
            return getTempCondEdit_res;
        }
        public override double GetTempLiquidEdit_relSI()
        {
            // In SI, EER mode gives 2.0 and every other mode 0.
            if (this.Input.ModeEER == true)
            {
                return 2.0;
            }
            else
            {
                return 0;
            }
        }

        public override double GetTempLiquidEdit_relIP()
        {
            // In IP, EER mode gives 5 and every other mode 15.
            if (this.Input.ModeEER == true)
            {
                return 5;
            }
            else
            {
                return 15;
            }
        }
        /// <summary>
        /// Gets the suction temparature mode list.
        /// </summary>
        public override GetSucTempModeListResult GetSucTempModeList(bool reset = true)
        {
            GetSucTempModeListResult getSucTempModeList_res = new GetSucTempModeListResult();
            // ergebnis wird gehalten bis Series geändert wird

            int actind = -1;
            int setind = -1;

            getSucTempModeList_res.ErrorCode = 0;
            getSucTempModeList_res.ErrorText = "";
            getSucTempModeList_res.WarningAutoChange = false;

            // Superheat is listed first, and setind points at it.
            this.GetSucTempModeList_Fill(getSucTempModeList_res, enSucTempMode.SuctionSuperheat, ref actind);
            setind = actind;

            this.GetSucTempModeList_Fill(getSucTempModeList_res, enSucTempMode.SuctionTemp, ref actind);

            // For every refrigerant except R407A the default moves to the suction temperature
            // entry; only R407A keeps superheat as default.
            if (Input.Refrigerant != enRef.R407A)
            {
                setind = actind;
            }

            // If the current mode is not matched, the refrigerant-dependent default is selected
            // and the automatic change is flagged.
            if (getSucTempModeList_res.NewItemIndex < 0)
            {
                getSucTempModeList_res.NewItemIndex = setind;
                getSucTempModeList_res.WarningAutoChange = true;
            }
            return getSucTempModeList_res;
        }

        protected override double GetMaxDischargeGasTempEdit_DefSI()
        {
            // CSH2T allows 140 in SI; every other series 110.
            if (this.Input.Series == enSeries.CS_CSH2T)
            {
                return 140.0;
            }
            return 110.0;
        }

        protected override double GetMaxDischargeGasTempEdit_DefIP()
        {
            // IP values: 284 for CSH2T, 230 for the other series.
            if (this.Input.Series == enSeries.CS_CSH2T)
            {
                return 284.0;
            }
            return 230.0;
        }

        /// <summary>
        /// Converts a dll op mode to a right opmode.
        /// </summary>
        /// <param name="i"></param>
        public override enOpMode OpModeFromDLL(int i, string type)
        {
            // Code 1 means standard, 2 and 3 both mean ECO, and every other code gives undefined;
            // the type parameter is not read.
            enOpMode emop = enOpMode.undefined;
            switch (i)
            {
                case 1: emop = enOpMode.HSCS_Standard; break;
                case 2: emop = enOpMode.HSCS_ECO; break;
                case 3: emop = enOpMode.HSCS_ECO; break;
                default: emop = enOpMode.undefined; break;
            }
            return emop;
        }

        public override CheckResult GetEconomizerCheck(bool reset = true)
        {
            CheckResult getEconomizerCheck_res = new CheckResult();

            getEconomizerCheck_res.ErrorCode = 0;
            getEconomizerCheck_res.ErrorMessage = "";
            getEconomizerCheck_res.WarningAutoChange = false;

            //1. determination if line should be visible on screen
            getEconomizerCheck_res.Visible = true;
            // Since && binds tighter than ||, the refrigerant condition limits only CSW; the other
            // listed series enable ECO with any refrigerant. Worked example: CSW with R404A falls
            // to the else branch and is forced to standard.
            if (this.Input.Series == enSeries.CS_CSH ||
                    this.Input.Series == enSeries.CS_CSH6 ||
                    this.Input.Series == enSeries.CS_CSHP ||
                    this.Input.Series == enSeries.CS_CSH2T ||
                    this.Input.Series == enSeries.CS_CSVH ||
                    this.Input.Series == enSeries.CS_CSVW ||
                    this.Input.Series == enSeries.CS_CSW &&
                        (this.Input.Refrigerant == enRef.R134a ||
                        this.Input.Refrigerant == enRef.R452A ||
                        this.Input.Refrigerant == enRef.R455A ||
                        this.Input.Refrigerant == enRef.R513A ||
                        this.Input.Refrigerant == enRef.R1234yf))
            {
                getEconomizerCheck_res.Enabled = true;
                // For these four CSW types the box is shown disabled but OpMode is left as it is.
                if (this.Input.ComprType == "CSW10583-290" ||
                    this.Input.ComprType == "CSW10593-360" ||
                    this.Input.ComprType == "CSW10563-210" ||
                    this.Input.ComprType == "CSW10573-240")
                {
                    //if user selects manually this compressor
                    // -  set to enabled = false, only there for usability!

                    getEconomizerCheck_res.Enabled = false;
                }
                // Any mode other than HSCS_ECO is normalized to HSCS_Standard.
                if (this.Input.OpMode != enOpMode.HSCS_ECO)
                {
                    this.Input.OpMode = enOpMode.HSCS_Standard;
                }
            }
            else
            {
                // Series that do not qualify, including the initial enSeries.Standard, are forced
                // to the standard mode.
                this.Input.OpMode = enOpMode.HSCS_Standard;
                getEconomizerCheck_res.Enabled = false;
            }

            // The checkbox value mirrors OpMode after the normalization above.
            getEconomizerCheck_res.Value = this.Input.OpMode == enOpMode.HSCS_ECO;

            return getEconomizerCheck_res;
        }

        public override CheckResult GetExpandedLimitsCheck(bool reset = true)
        {
            CheckResult getExpandedLimitsCheck_res = new CheckResult();

            //IF no bim and no oem rights then the function has no effect and Input.Flags_ExpLimits keeps its value
            if (Options.UserGroup == enUserGroup.BIM || Options.UserGroup == enUserGroup.OEM)
            {
                // The box is visible only for BIM and OEM users.
                getExpandedLimitsCheck_res.Visible = true;
                //CSW/R134a is not allowed to have expanded limits. Therefore this check has to be disabled.
                if (Input.Series == enSeries.CS_CSW && Input.Refrigerant == enRef.R134a)
                {
                    // CSW with R134a forces expanded limits off and disables the box.
                    getExpandedLimitsCheck_res.Enabled = false;
                    getExpandedLimitsCheck_res.Value = false;
                }
                else
                {
                    getExpandedLimitsCheck_res.Enabled = true;
                    // Otherwise the current flag is shown and editable, except for R290 and R1270,
                    // which force the box on and disabled.
                    getExpandedLimitsCheck_res.Value = Input.Flags_ExpLimits;

                    //exception for refrigerans to the default value should not be overwritten by the user
                    if (this.Input.Refrigerant == enRef.R290 || this.Input.Refrigerant == enRef.R1270)
                    {
                        getExpandedLimitsCheck_res.Enabled = false;
                        getExpandedLimitsCheck_res.Value = true;
                    }
                }
            }
            else
            {
                // For any other user group the box is hidden and the value is false.
                getExpandedLimitsCheck_res.Visible = false;
                getExpandedLimitsCheck_res.Enabled = false;
                getExpandedLimitsCheck_res.Value = false;
            }
            // The result is written back, so for users outside BIM and OEM this call clears
            // Flags_ExpLimits.
            Input.Flags_ExpLimits = getExpandedLimitsCheck_res.Value;

            return getExpandedLimitsCheck_res;
        }
        public override CheckResult GetInclOldCheck(bool reset = true)
        {
            CheckResult getInclOldCheck_res = new CheckResult();

            getInclOldCheck_res.Visible = false;
            getInclOldCheck_res.Enabled = false;
            getInclOldCheck_res.Value = false;

            // The box is hidden in PAR mode.
            getInclOldCheck_res.Visible = !this.Input.ModePAR;

            if (getInclOldCheck_res.Visible)
            {
                // It is editable only with manual type selection and for series other than CSVH
                // and CSVW.
                getInclOldCheck_res.Enabled = !this.Input.Flags_PreselCapa && this.Input.Series != enSeries.CS_CSVH && this.Input.Series != enSeries.CS_CSVW;
            }

            if (getInclOldCheck_res.Visible && getInclOldCheck_res.Enabled)
            {
                // The current flag survives only when the box is visible and enabled.
                getInclOldCheck_res.Value = this.Input.InclOldTypes;
            }

            // In every other case InclOldTypes becomes false, which restores the old-type
            // exclusion in GetComprList_Sql.
            Input.InclOldTypes = getInclOldCheck_res.Value;

            return getInclOldCheck_res;
        }


        public override GetDocResult GetDoc(string typ)
        {
            // Passes straight to the base implementation.
            return base.GetDoc(typ);
        }
        public override string GetLimitsDrawingData_Limitclass(string compr)
        {
            string limitclass = "";
            if (this.Input.Series == enSeries.CS_CSW)
            {
                // CSW starts from "CSW3" and switches to the compressor's own limit class when one
                // is found.
                limitclass = "CSW3";

                if (!string.IsNullOrEmpty(compr))
                {
                    string cmprLimitclass = this.GetLimitClassForCompressor(compr);
                    if (!string.IsNullOrEmpty(cmprLimitclass))
                    {
                        limitclass = cmprLimitclass;
                    }
                }
            }
            else if (this.Input.Series == enSeries.CS_CSH6)
            {
                // CSH6 uses a fixed class and ignores the compressor.
                limitclass = "CSH6";
            }
            else
            {
                // Every other series prefers the compressor's limit class and falls back to a
                // per-series class only when that is empty or no compressor is given.
                string cmprLimitclass = "";
                if (!string.IsNullOrEmpty(compr))
                {
                    cmprLimitclass = this.GetLimitClassForCompressor(compr);
                }
                if (cmprLimitclass == "")
                {
                    if (this.Input.Series == enSeries.CS_CSVH)
                    {
                        cmprLimitclass = "CSVH25";
                    }
                    else if (this.Input.Series == enSeries.CS_CSVW)
                    {
                        cmprLimitclass = "CSVW24";
                    }
                    else if (this.Input.Series == enSeries.CS_CSHP)
                    {
                        cmprLimitclass = "CSHP";
                    }
                    else if (this.Input.Series == enSeries.CS_CSH2T)
                    {
                        cmprLimitclass = "CSH2T";
                    }
                    else
                    {
                        cmprLimitclass = "CSH3";
                    }
                }

                //#13529 charging limits from compressor are priority
                limitclass = cmprLimitclass; 
            }

            return limitclass;
        }
        /// <summary>
        /// Gets the operating mode for the limit drawing.
        /// </summary>
        /// <param name="compr"></param>
        /// <returns></returns>
        public override string GetLimitsDrawingData_Opmode(string compr)
        {
            string opmode = "";

            // ECO gives "ECO" and every other mode "STD".
            if (this.Input.OpMode == enOpMode.HSCS_ECO)
            {
                opmode = "ECO";
            }
            else
            {
                opmode = "STD";
            }

            return opmode;
        }
        /// <summary>
        /// Gets the user type for the limit drawing.
        /// </summary>
        /// <returns></returns>
        public override string GetLimitsDrawingData_UserGrp()
        {
            string userGrp = "";

            // "OEM" is returned only for BIM or OEM users with expanded limits on; everyone else
            // gets an empty string.
            if (this.Options.UserGroup == enUserGroup.OEM || this.Options.UserGroup == enUserGroup.BIM)
            {
                if (this.Input.Flags_ExpLimits == true)
                {
                    userGrp = "OEM";
                }
            }
            return userGrp;
        }
        public override SchemaDrawingDataResult GetSchemaDrawing_Points()
        {
            SchemaDrawingDataResult schemaDrawingData_res = new SchemaDrawingDataResult();

            // In EER mode the file name gets a chiller infix ("chiller_wc_" or "chiller_ac_");
            // outside EER it stays empty.
            string modeIndkind = "";
            if (this.Input.ModeEER == true)
            {
                if (this.Input.UsageType == enUsageType.ChillerWC)
                {
                    modeIndkind = "chiller_wc_";
                }
                else
                {
                    modeIndkind = "chiller_ac_";
                }
            }

            // The base name ends in "stnd"; the branches below may replace it with a more specific
            // variant.
            schemaDrawingData_res.FileName = "schema_cs_" + modeIndkind + "stnd";

            // Marker points shared by every variant are added first, with fixed coordinates.
            schemaDrawingData_res.AddPoint(enSchemaPoint.note, "", 2, 216);
            schemaDrawingData_res.AddPoint(enSchemaPoint.t1, "", 352, 144);
            schemaDrawingData_res.AddPoint(enSchemaPoint.t3, "", 352, 80);
            schemaDrawingData_res.AddPoint(enSchemaPoint.t5, "", 115, 64);
            schemaDrawingData_res.AddPoint(enSchemaPoint.t9, "", 250, 216);

            // The t10 marker sits at a different position in EER mode.
            if (this.Input.ModeEER == true)
            {
                schemaDrawingData_res.AddPoint(enSchemaPoint.t10, "", 264, 146);
            }
            else
            {
                schemaDrawingData_res.AddPoint(enSchemaPoint.t10, "", 352, 197);
            }

            // In ECO mode the file and extra markers follow the cooling method. Worked example:
            // EER, ChillerAC, ECO and ExternalCooling give "schema_cs_chiller_ac_eco_oilc".
            if (this.Input.OpMode == enOpMode.HSCS_ECO)    // +Subcooling
            {
                schemaDrawingData_res.AddPoint(enSchemaPoint.t7, "", 2, 128);

                //------------------------------------------------
                // check if economizer-unit is activated in the CalculationOutput
                //------------------------------------------------
                if (this.Input.CoolingMethod == enAdditionalCooling.DefaultCooling)
                {
                    // With default cooling, a first result with additional cooling capacity above
                    // 0 selects the liquid-injection picture; no results, or none with that
                    // capacity, selects plain "eco".
                    if (this.Output != null && this.Output.CalcResList.Count > 0 && this.Output.CalcResList[0].CapacityAddc > 0)
                    {
                        schemaDrawingData_res.FileName = "schema_cs_" + modeIndkind + "eco_li";

                        schemaDrawingData_res.AddPoint(enSchemaPoint.t8, "", 140, 210);
                        schemaDrawingData_res.AddPoint(enSchemaPoint.t21, "", 240, 118);
                        schemaDrawingData_res.AddPoint(enSchemaPoint.tLI, "", 270, 90);
                    }
                    else
                    {
                        schemaDrawingData_res.FileName = "schema_cs_" + modeIndkind + "eco";

                        schemaDrawingData_res.AddPoint(enSchemaPoint.t8, "", 140, 210);
                        schemaDrawingData_res.AddPoint(enSchemaPoint.t21, "", 240, 118);
                    }
                }

                //------------------------------------------------
                // Oil cooler selected?
                //------------------------------------------------
                if (this.Input.CoolingMethod == enAdditionalCooling.ExternalCooling)
                {
                    // Input.CoolingMethod holds one value, so at most one of the three cooling
                    // branches runs and sets the file name.
                    schemaDrawingData_res.FileName = "schema_cs_" + modeIndkind + "eco_oilc";

                    schemaDrawingData_res.AddPoint(enSchemaPoint.t8, "", 140, 210);

                    schemaDrawingData_res.AddPoint(enSchemaPoint.t21, "", 190, 110);
                    schemaDrawingData_res.AddPoint(enSchemaPoint.t31, "", 290, 80);
                }

                // Liquid Injection selected?
                if (this.Input.CoolingMethod == enAdditionalCooling.LiquidInjection)
                {
                    schemaDrawingData_res.FileName = "schema_cs_" + modeIndkind + "eco_li";

                    schemaDrawingData_res.AddPoint(enSchemaPoint.t8, "", 140, 210);

                    schemaDrawingData_res.AddPoint(enSchemaPoint.t21, "", 240, 118);
                    schemaDrawingData_res.AddPoint(enSchemaPoint.tLI, "", 270, 90);
                }
            }
            else    // std
            {
                schemaDrawingData_res.AddPoint(enSchemaPoint.t7, "", 2, 128);

                //------------------------------------------------
                // check if economizer-unit is activated in the CalculationOutput
                //------------------------------------------------
                if (this.Input.CoolingMethod == enAdditionalCooling.DefaultCooling)
                {
                    // In standard mode with default cooling, the name changes to "stnd_li" only
                    // when the first result shows additional cooling capacity; otherwise "stnd" is
                    // kept.
                    if (this.Output != null)
                    {
                        if (this.Output.CalcResList.Count > 0 && this.Output.CalcResList[0].CapacityAddc > 0)
                        {
                            schemaDrawingData_res.FileName = "schema_cs_" + modeIndkind + "stnd_li";
                            schemaDrawingData_res.AddPoint(enSchemaPoint.tLI, "", 270, 90);
                        }

                    }
                }

                // Oil cooler selected?
                if (this.Input.CoolingMethod == enAdditionalCooling.ExternalCooling)
                {
                    // External cooling selects the oil-cooler picture with its t31 marker.
                    schemaDrawingData_res.FileName = "schema_cs_" + modeIndkind + "stnd_oilc";
                    schemaDrawingData_res.AddPoint(enSchemaPoint.t31, "", 290, 80);
                }

                // Liquid Injection selected?
                if (this.Input.CoolingMethod == enAdditionalCooling.LiquidInjection)
                {
                    schemaDrawingData_res.FileName = "schema_cs_" + modeIndkind + "stnd_li";
                    schemaDrawingData_res.AddPoint(enSchemaPoint.tLI, "", 270, 90);
                }
            }

            return schemaDrawingData_res;
        }
        public override UILogicBase GetUILogic()
        {
            // Each call returns a new UI logic object bound to this calculator.
            return new UILogicCS(this);
        }

        /// <summary>
        /// gets the capacity table range.
        /// </summary>
        /// <returns></returns>
        public override void GetCapTabRange()
        {
            // The defaults are reloaded when the stored unit system is empty or differs from
            // Options, or when either condensing-temperature list is null or empty; otherwise the
            // user's table settings are kept.
            if (this.Input.CapTab_UnitSystem == "" || this.Input.CapTab_UnitSystem != this.Options.UnitSystem.ToString() ||
            this.Input.CapTab_TempCond == null || this.Input.CapTab_TempCond.Count == 0 || this.Input.CapTab_TempCond_List == null || this.Input.CapTab_TempCond_List.Count == 0)
            {
                //if temp cond. list is empty because other unit system was used --> reload
                GetCapTabRange_Default();
                // The result columns are reset to ten keys in a fixed order, which is the order
                // the table shows them.
                Input.CapTab_Results.Clear();
                Input.CapTab_Results.Add("Q");
                Input.CapTab_Results.Add("P");
                Input.CapTab_Results.Add("I");
                Input.CapTab_Results.Add("COP");
                Input.CapTab_Results.Add("MLP");
                Input.CapTab_Results.Add("MHP");
                Input.CapTab_Results.Add("QA");

                Input.CapTab_Results.Add("TL");
                Input.CapTab_Results.Add("PE");
                Input.CapTab_Results.Add("QS");
            }
        }
        public override bool GetIconEnabledStatus(enIcon ico, UserData myUser)
        {
            // Starts from the base status; the checks below can only switch an icon off, never on.
            bool en = base.GetIconEnabledStatus(ico, myUser);
            if (ico == enIcon.BilMount1)
            {
                //if user has chosen on eof these types then there is no assembly data available
                if (en)
                {
                    // The first mounting icon is disabled for these two CSW types.
                    if (Input.ComprType == "CSW10593-360" ||
                        Input.ComprType == "CSW10593-400")
                    {
                        //preselected comprtypes
                        en = false;
                    }
                }
            }
            if (ico == enIcon.BilMount2)
            {
                if (en)
                {
                    // The second mounting icon is disabled for the CSHP series.
                    if (Input.Series == enSeries.CS_CSHP)
                    {
                        en = false;
                    }
                }
            }
            return en;
        }
        protected override string GetPdfFilenameTemplate()
        {
            // Delegates to the static overload with this instance's Input.
            return GetPdfFilenameTemplate(Input);
        }
        /// <summary>
        /// Static so a template can be built from a CalculationInput without a calculator instance.
        /// </summary>
        public static string GetPdfFilenameTemplate(CalculationInput input)
        {
            string ret = "";
            // PAR and EER use their own file name pattern; all other modes reuse the
            // CalculationVELVORA template.
            if (input.ModePAR || input.ModeEER)
                ret = "Q0 [Q0]; [KÄLTEMITTEL]; t0 [T0P1]; tc [TCP1]";
            else
                ret = CalculationVELVORA.GetPdfFilenameTemplate(input);
            return ret;
        }
        #endregion
    }
}
