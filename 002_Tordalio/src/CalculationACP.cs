/*
 * Runs the ACP module's calculation on top of CalculationBase. It seeds Input with defaults,
 * reacts to Input change events by adjusting dependent inputs, and supplies the option lists and
 * edit fields that the UI reads. CalculateSingle invokes SACP_Design, turns each returned
 * operating point into an OpPointResult in Output.CalcResList, and then builds the result matrix,
 * the preset summary and the selected technical-data type from that list. Most list and edit
 * methods follow one pattern: add entries marked against the current Input value, fall back to a
 * default index when nothing matches or reset is set, and write the chosen value back into Input.
 * The matrix, schema, product-list and technical-data methods read CalcResList, so they depend on
 * CalculateSingle having filled it first.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using TORDALIO.ACP.TechnicalDataBuilder;
namespace Tordalio
{
	// *****************************************************************************
	//
	// CalculationACP
	//
	// *****************************************************************************
	public class CalculationACP : CalculationBase
	{
        /// <summary>
        /// Input_RefrigerantChanged sets this flag to true and Input_SucTempModeChanged sets it
        /// back to false. GetTempSuctionEdit_Reset reads it. While it is false, any requested reset
        /// is granted. While it is true, a reset is granted only when the refrigerant moved onto or
        /// off R449A compared with Input.LastRefrigerant.
        /// </summary>
        private bool refchanged;

        // Add telemetry client for monitoring
        private readonly TelemetryClient telemetryClient;

        /// <summary>
        /// The base initialisation runs first and the module defaults then overwrite it, so these
        /// values win over anything the base set. The power frequency follows the unit choice: 60
        /// Hz when Options.IpUnits is true, 50 Hz otherwise. The refrigerant defaults to R449A, the
        /// one entry GetRefrigerantsList adds on top of the base list.
        /// </summary>
        protected override void InitInputData()
        {
            base.InitInputData();
            Input.ModulID = enModulID.ACP;
            Input.Flags_PreselCapa = true;
            Input.Capacity = 1500;
            Input.CalcMethod = enCalcMethod.Points1;
            Input.TempUsefSuperh = 1;
            Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
            Input.TempLiquid = 2;
            Input.AcpSubcoolingMethod = enSubcMethod.closedEco;
            Input.PowerFrequence = Options.IpUnits ? enPowerFrequence.Hertz60 : enPowerFrequence.Hertz50;
            Input.Refrigerant = enRef.R449A;
        }

        /// <summary>
        /// Dispose only detaches the Input event handlers. While subscribed, Input's event lists
        /// hold delegates that reference this instance, so detaching them stops a long-lived Input
        /// from keeping the calculation reachable.
        /// </summary>
        public override void Dispose()
		{
			UnregisterInputEvents();
		}

        /// <summary>
        /// Removes exactly the handlers RegisterInputEvents adds, after the base removal. Removing
        /// with a freshly created delegate works because delegates compare equal when their target
        /// and method match. Input_TempChanged is detached twice, for Temp0Changed and for
        /// TempCondChanged, matching its two registrations. A handler added to RegisterInputEvents
        /// needs a matching line here, or it stays attached after Dispose.
        /// </summary>
        protected override void UnregisterInputEvents()
        {
            base.UnregisterInputEvents();
            Input.Flags_PreselCapaChanged -= new EventHandler(Input_Flags_PreselCapaChanged);
            Input.RefrigerantChanged -= new EventHandler(Input_RefrigerantChanged);
            Input.Flags_UsefulSuperheatChanged -= new EventHandler(Input_Flags_UsefulSuperheatChanged);
            Input.LiqTempModeChanged -= new EventHandler(input_LiqTempModeChanged);
            Input.OpModeChanged -= new EventHandler(Input_OpModeChanged);
            Input.Temp0Changed -= new EventHandler(Input_TempChanged);
            Input.TempCondChanged -= new EventHandler(Input_TempChanged);
            Input.SucTempModeChanged -= new EventHandler(Input_SucTempModeChanged);
            Input.CapRegChanged -= new EventHandler(Input_CapRegChanged);
            Input.CalcMethodChanged -= new EventHandler(Input_CalcMethodChanged);
            Input.Flags_IPUnitsChanged -= new EventHandler(Input_Flags_IPUnitsChanged);
            Input.SubcMethodChanged -= new EventHandler(Input_SubcMethodChanged);
            Input.ModeACCChanged -= new EventHandler(Input_ModeACCChanged);
            Input.UsageTypeChanged -= new EventHandler(Input_UsageTypeChanged);
        }

        /// <summary>
        /// Attaches the module's handlers after the base registrations. Each handler runs when its
        /// Input change event fires, and several of them write further Input properties in turn.
        /// </summary>
        protected override void RegisterInputEvents()
		{
			base.RegisterInputEvents();
			Input.Flags_PreselCapaChanged += new EventHandler(Input_Flags_PreselCapaChanged);
			Input.RefrigerantChanged += new EventHandler(Input_RefrigerantChanged);
			Input.Flags_UsefulSuperheatChanged += new EventHandler(Input_Flags_UsefulSuperheatChanged);
			Input.LiqTempModeChanged += new EventHandler(input_LiqTempModeChanged);
			Input.OpModeChanged += new EventHandler(Input_OpModeChanged);
			Input.Temp0Changed += new EventHandler(Input_TempChanged);
			Input.TempCondChanged += new EventHandler(Input_TempChanged);
			Input.SucTempModeChanged += new EventHandler(Input_SucTempModeChanged);
			Input.CapRegChanged += new EventHandler(Input_CapRegChanged);
			Input.CalcMethodChanged += new EventHandler(Input_CalcMethodChanged);
			Input.Flags_IPUnitsChanged += new EventHandler(Input_Flags_IPUnitsChanged);
			Input.SubcMethodChanged += new EventHandler(Input_SubcMethodChanged);
			Input.ModeACCChanged += new EventHandler(Input_ModeACCChanged);
            Input.UsageTypeChanged += new EventHandler(Input_UsageTypeChanged);
        }

        /// <summary>
        /// Sets the evaporating and condensing temperatures from the chosen usage type and unit
        /// system. LowTemp gives Temp0 = -10 in both systems. Any other usage type gives -35 with
        /// SI and 20 otherwise. TempCond is 35 with SI and 95 otherwise in both branches.
        /// </summary>
        private void Input_UsageTypeChanged(object sender, EventArgs e)
        {
            if (Input.UsageType == enUsageType.LowTemp)
            {
                Input.Temp0 = Options.UnitSystem == enUnitSystem.SI ? -10 : -10;
                Input.TempCond = Options.UnitSystem == enUnitSystem.SI ? 35 : 95;
            }
            else
            {
                Input.Temp0 = Options.UnitSystem == enUnitSystem.SI ? -35 : 20;
                Input.TempCond = Options.UnitSystem == enUnitSystem.SI ? 35 : 95;
            }
        }

        private void UILogic_LogicChangeBeginEvent(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Registered for both Temp0Changed and TempCondChanged. Its body is empty, so a change of
        /// either temperature triggers no dependent update in this class.
        /// </summary>
        private void Input_TempChanged(object sender, EventArgs e)
		{
			
		}

        private void Input_ModeACCChanged(object sender, EventArgs e)
        {

        }

        private void Input_SubcMethodChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Forwards the unit-system change to Input_CalcMethodChanged with the same arguments, so
        /// any logic placed in that handler also runs when Flags_IPUnits changes.
        /// </summary>
        private void Input_Flags_IPUnitsChanged(object sender, EventArgs e)
        {
            Input_CalcMethodChanged(sender, e);
        }

        private void Input_CalcMethodChanged(object sender, EventArgs e)
        {
          
        }

        /// <summary>
        /// Copies every capacity-regulation change into LimitTrigger_CapReg, so the two values are
        /// equal after each change.
        /// </summary>
        private void Input_CapRegChanged(object sender, EventArgs e)
        {
            Input.LimitTrigger_CapReg = Input.CapReg;
        }

        /// <summary>
        /// Only HSCS_ECO has a side effect here: it switches LiqTempSubcMode to HSCS_Auto. Any
        /// other operating mode leaves LiqTempSubcMode as it was.
        /// </summary>
        private void Input_OpModeChanged(object sender, EventArgs e)
        {
            if (Input.OpMode == enOpMode.HSCS_ECO)
            {
                Input.LiqTempSubcMode = enLiqTempSubcMode.HSCS_Auto;
            }
        }

        private void Input_Flags_UsefulSuperheatChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// refchanged is set before the two refreshes. Any call to GetTempSuctionEdit_Reset made
        /// during them therefore uses the narrower rule: reset only when the refrigerant crossed to
        /// or from R449A. GetSucTempModeList(true) applies the same crossing test to decide whether
        /// the suction mode goes back to SuctionTemp.
        /// </summary>
        private void Input_RefrigerantChanged(object sender, EventArgs e)
        {
            refchanged = true;
            GetSucTempModeList(true);
            GetTempSuctionEdit(true);
        }

        private void Input_Flags_PreselCapaChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Switching to LiquidSubcooling zeroes TempLiquid. Switching to LiquidTemp keeps the
        /// previous TempLiquid value.
        /// </summary>
        private void input_LiqTempModeChanged(object sender, EventArgs e)
        {
            if(Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
            {
                Input.TempLiquid = 0;
            }
        }

        /// <summary>
        /// refchanged is cleared first. GetTempSuctionEdit_Reset then grants any requested reset
        /// during the refresh that follows, whatever the refrigerant history.
        /// </summary>
        private void Input_SucTempModeChanged(object sender, EventArgs e)
        {
            refchanged = false;
            GetTempSuctionEdit(true);
        }

        protected override void CreateAccessories()
        {
            base.CreateAccessories();
        }

        //**********************************************************************
        // Constructor
        //**********************************************************************
        public CalculationACP(UserData user = null, TelemetryClient telemetryClient = null)
			: base(user)
        {
			// Runs after the base constructor, so ModulID and ModeACP are set on the Input object
			// the base created. A null telemetryClient is accepted. Every telemetry call in this
			// class goes through ?., so tracking is simply skipped in that case.
			Input.ModulID = enModulID.ACP;
			Input.ModeACP = true;

            this.telemetryClient = telemetryClient;
        }
		/// <summary>
		/// Always reports ACP, whatever Input.ModulID holds.
		/// </summary>
		public override enModulID InheritedModule
		{
			get { return enModulID.ACP; }
		}
        /// <summary>
        /// Runs one calculation in this order: clear Output, copy the user-group flags into Input,
        /// invoke SACP_Design, then either report a fatal error or turn each returned operating
        /// point into an OpPointResult. GetPresetList and GetListOfUsedProducts run on both paths,
        /// so the preset summary and the selected technical-data type are refreshed even after a
        /// failure. SACP_Design is created here with false as its third argument;
        /// CalculateCapTab_myres passes true.
        /// </summary>
        public override void CalculateSingle()
        {
            Output.Clear();
            // These flags are recomputed from Options on every call, so a change of user group
            // takes effect at the next calculation.
            Input.Flags_BIM = Options.UserGroup == enUserGroup.BIM;
            Input.Flags_OEM = Options.UserGroup == enUserGroup.OEM;
            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;
            // ACP-Auslegung durchführen
            SACP_Design acpDesign = new SACP_Design(Input, Options, false);
            // err stays 0 unless Invoke returns a negative code or an exception occurs. Zero and
            // positive return values both take the success path below.
            int err = 0;
            string errTxt = "";
            try
            {
                // With a null client the ?. calls do nothing, and a using statement accepts a null
                // resource. The design call therefore runs the same way with or without telemetry.
                // The start and end events bracket the dependency operation that times Invoke.
                telemetryClient?.TrackEvent($"CalculationACP.CalculateSingle.acpDesign_Invoke-Start");
                using (this.telemetryClient?.StartOperation<DependencyTelemetry>($"CalculationACP.CalculateSingle.acpDesign_Invoke"))
                {
                    err = acpDesign.Invoke();
                }
                telemetryClient?.TrackEvent($"CalculationACP.CalculateSingle.acpDesign_Invoke-End");
                // Negative codes are made positive to build both the token key and the bracketed
                // number. Example: err = -12 with ErrorText "x" gives the localized text of
                // Err_12, then ": x", then " [12]". An empty ErrorText leaves out the middle part.
                if (err < 0)
                {
                    // DLL fatal error
                    errTxt = DataBase.Token("Err_" + (err * -1).ToString(), Options.Lang);
                    if (acpDesign.ErrorText != "")
                    {
                        errTxt = errTxt + ": " + acpDesign.ErrorText;
                    }
                    errTxt = errTxt + " [" + (err * -1).ToString() + "]";
                }
            }
            catch (Exception ex)
            {
                // Any exception in the try block, including one from telemetry or the token
                // lookup, becomes this fixed negative code. The err < 0 branch below then handles
                // it like a calculation failure, and the exception message is kept in the text.
                err = -999960;
                errTxt = "Internal Error [" + ex.Message + "]";
            }
            // The history entry is written before the result branch, for both success and failure.
            WriteUserHistory(enLoggingEvents.CALC_SINGLE);
            // Any negative err, from the design call or from the catch, takes this branch. No
            // OpPointResult is added here.
            if (err < 0)
            {
                // global programm fatal error
                Output.FatalErrorNr = err;
                Output.FatalErrorTxt = errTxt;
                // In manual compressor mode, the matrix is replaced by two rows. Each row holds
                // one cell that may link to a neighbouring entry of Input.ComprList. In
                // preselection mode the matrix is left untouched.
                if (!Input.Flags_PreselCapa)
                {
                    Output.ResMatrix.Mx.Clear();
                    {
                        // First row: links to the entry after Input.ComprType in ComprList.
                        // Example: with list [A, B, C] and ComprType B, the index is 1 and the
                        // TYPVORG_GR link goes to C. With ComprType C the index is the last one
                        // and the cell stays empty. If ComprType is not in the list, FindIndex
                        // returns -1 and the link points to the first entry.
                        List<ResultMatrixCell> newLine = new List<ResultMatrixCell>();
                        ResultMatrixCell newCell = new ResultMatrixCell();
                        newCell.Text1 = "";
                        newCell.Style = "";
                        // vorhergehender Verdichtertyp
                        if (Input.ComprList.Count > 0)
                        {
                            int i2 = Input.ComprList.FindIndex(delegate (string typ) { return typ == Input.ComprType; });
                            if (i2 < Input.ComprList.Count - 1)
                            {
                                newCell = new ResultMatrixCell();
                                newCell.Special = "TYPVORG_GR";
                                newCell.Link = Input.ComprList[i2 + 1];
                            }
                        }
                        newLine.Add(newCell);
                        Output.ResMatrix.Mx.Add(newLine);
                    }
                    {
                        // Second row: links to the entry before Input.ComprType. With [A, B, C]
                        // and ComprType B, the TYPVORG_KL link is A. With ComprType A, or with a
                        // type not in the list (index -1), the cell stays empty.
                        List<ResultMatrixCell> newLine = new List<ResultMatrixCell>();
                        ResultMatrixCell newCell = new ResultMatrixCell();
                        newCell.Text1 = "";
                        newCell.Style = "";
                        // nachfolgender Verdichtertyp
                        if (Input.ComprList.Count > 0)
                        {
                            int i2 = Input.ComprList.FindIndex(delegate (string typ) { return typ == Input.ComprType; });
                            if (i2 > 0)
                            {
                                newCell = new ResultMatrixCell();
                                newCell.Special = "TYPVORG_KL";
                                newCell.Link = Input.ComprList[i2 - 1];
                            }
                        }
                        newLine.Add(newCell);
                        Output.ResMatrix.Mx.Add(newLine);
                    }
                }
            }
            else
            {
                // ACP-Ergebnisse für jeden Betriebspunkt ermitteln
                var operatingPointNames = Input.GetAcpOpPointNames();
                // Adds one OpPointResult per result the design call reports, in the same order.
                // operatingPointNames and the FatalError*OpPoint arrays are indexed with the same
                // i, so each is expected to have an entry for every result index.
                for (int i = 0; i < acpDesign.Output.O_NResults; i++)
                {
                    OpPointResult newRes = new OpPointResult();
                    newRes.ACPData = acpDesign.Output.o_TData[i];
                    // OppointNo is 1-based while the arrays are 0-based: result i = 0 becomes
                    // operating point 1.
                    newRes.OppointNo = i + 1;
                    newRes.CircleNo = 0; // no TC
                    newRes.ComprNo = 0;  // no COMPR
                    // Fehlerbehandlung je OP
                    if (newRes.ACPData.o_Error < 0)
                    {
                        // DLL fatal OP Error
                        string errStr = DataBase.Token("Err_" + (newRes.ACPData.o_Error * -1).ToString(), Options.Lang);
                        if (newRes.ACPData.o_Err != "")
                        {
                            errStr = errStr + ": " + newRes.ACPData.o_Err;
                        }
                        // Uses the same text scheme as the global error, with the operating point
                        // name in front. Example: name "P1", o_Error = -7 and an empty o_Err give
                        // "P1: " + the Err_7 text + " [7]".
                        errStr = operatingPointNames[i] + ": " + errStr + " [" + (newRes.ACPData.o_Error * -1).ToString() + "]";
                        Output.FatalErrorNrOpPoint[i] = newRes.ACPData.o_Error;
                        Output.FatalErrorTxtOpPoint[i] = errStr;
                        // CapStepNo 0 marks a point that could not be calculated; the success
                        // branch sets 1. The failed result is still added to CalcResList, so the
                        // matrix rows later read its ACPData fields as well.
                        newRes.CapStepNo = 0;
                    }
                    else
                    {
                        // Success path: the performance figures are copied from ACPData into the
                        // typed OpPointResult fields.
                        newRes.CRStepNo = 1;
                        // Ergebnisse für NV-LV dieses Betriebspunkt
                        // Anlage
                        newRes.ComprType = newRes.ACPData.o_PerformanceData.o_Typ;
                        newRes.Capacity = newRes.ACPData.o_PerformanceData.o_Q0;
                        newRes.CapacityEvap = newRes.ACPData.o_PerformanceData.o_QU;
                        newRes.CapacityCond = newRes.ACPData.o_PerformanceData.o_QC;
                        newRes.CapacityCondH = newRes.ACPData.o_PerformanceData.o_QH ;
                        newRes.PowerConsum = newRes.ACPData.o_PerformanceData.o_PwR ;
                        newRes.COP = newRes.ACPData.o_PerformanceData.o_COPw ;
                        newRes.MassFlow = newRes.ACPData.o_PerformanceData.o_MHD;
                        newRes.MassFlowLow = newRes.ACPData.o_PerformanceData.o_MND;
                        newRes.MassFlowECO = newRes.ACPData.o_PerformanceData.o_ME;
                        newRes.CapacitySubc = newRes.ACPData.o_PerformanceData.o_QS;
                        newRes.PressECO = newRes.ACPData.o_PerformanceData.o_PE;
                        // The liquid temperature source depends on Input.SubcMethod, not on
                        // AcpSubcoolingMethod. ECO takes o_TL; every other method takes o_TCout.
                        newRes.TempLiquid = Input.SubcMethod == enSubcMethod.ECO ? newRes.ACPData.o_PerformanceData.o_TL : newRes.ACPData.o_PerformanceData.o_TCout;
                        newRes.TempHotGas = newRes.ACPData.o_PerformanceData.o_THcool;
                        newRes.CapacityAddc = newRes.ACPData.o_PerformanceData.o_QA;
                        newRes.OilVolFlow = newRes.ACPData.o_PerformanceData.o_VOL;
                        newRes.OilCoolOutlTemp = newRes.ACPData.o_PerformanceData.o_TOL;
                        newRes.NormTxt = GetNormen();
                        // Hint1 is assigned from ACPData further below, so this test reads the
                        // hint value from ACPData directly.
                        newRes.ShowAsercomCert = (newRes.ACPData.o_Hint1 & (int)enHints.HiHint2_AsercomCert) != 0;
                        // nur wenn Punkt berechenbar
                        Input.LastOpMode = newRes.OpMode;
                        // Only points calculated without error get CapStepNo 1 and update
                        // Input.LastOpMode.
                        newRes.CapStepNo = 1;
                    }
                    // Error and hint fields are copied for failed and successful points alike.
                    // GetHintTxt is called only after Hint1 to Hint3 are set, so it sees this
                    // point's hint values.
                    newRes.ErrorNr = newRes.ACPData.o_Error;
                    newRes.ErrorTxt = newRes.ACPData.o_Err;
                    newRes.Hint1 = newRes.ACPData.o_Hint1;
                    newRes.Hint2 = newRes.ACPData.o_Hint2;
                    newRes.Hint3 = newRes.ACPData.o_Hint3;
                    newRes.GetHintTxt(Options.Lang);
                    // Hinzufügen in die Liste
                    Output.CalcResList.Add(newRes);
                }
                // Gesamt-Hinweise
                Output.Hint1 = acpDesign.Hint1;
                Output.Hint2 = acpDesign.Hint2;
                Output.Hint3 = acpDesign.Hint3;
                // GetResultMatrix starts from CalcResList[0], so it relies on the loop above
                // having added at least one result.
                GetResultMatrix();
            }
            GetPresetList();
            // With forTechData left false, the keys are the compressor names of up to three
            // compressors per result. When CalcResList is empty, the only key is Input.ComprType.
            SortedDictionary<string, string> s = GetListOfUsedProducts(true);
            if (s.Count > 0)
            {
                // The first entry of a SortedDictionary is its smallest key in sort order, not the
                // first result. An empty dictionary leaves the previous TechData_SelectedType in
                // place.
                Input.TechData_SelectedType = s.First().Value;
            }
        }
        //**********************************************************************
        // CalculateCapTab_myRes
        //**********************************************************************
        public override OpPointResult CalculateCapTab_myres()
        {
			// Runs SACP_Design with true as its third argument and reports only failure. A
			// negative return or an exception sets ErrorNr on a fresh OpPointResult. On success,
			// the returned object holds just its default values.
			OpPointResult result = new OpPointResult();
            // ACP-Auslegung durchführen
            SACP_Design acpDesign = new SACP_Design(Input, Options, true);
            int err = 0;
            try
            {
                err = acpDesign.Invoke();
            }
            catch (Exception)
            {
                // DLL exception
                err = -999959;
            }
            if (err < 0)
            {
                result.ErrorNr = err;
            }
            return result;
        }
        //**********************************************************************
        // GetPresetList
        //**********************************************************************
        public override void GetPresetList()
        {
            // Rebuilds the preset summary from scratch as label/value pairs. Each Get* call passes
            // reset false, so the current inputs are kept. Those calls can still write a fallback
            // value into Input when the stored value is not among their entries. Pairs with an
            // empty label and value serve as blank separator rows.
            Output.PresetProperties = new List<PresetProperties>();
            string defaulttext = DataBase.Token("ACP_Auto_Mode", Options.Lang);
            if (Input.Flags_PreselCapa == true)
            {
                // The LEIST entry appears only in capacity preselection mode; the REF entry
                // follows in both modes.
                GetPresetList_Fill("LEIST");
            }
            GetPresetList_Fill("REF");
            // GetAcpApplications falls back to entry 0 when nothing matches, so NewItemIndex is
            // not negative and this indexer is in range. The entry's token text is localized for
            // display.
            GetGenericListResult<enAcpApplication> a1 = GetAcpApplications(false);
            Output.PresetProperties.Add(new PresetProperties()
			{
                Label = DataBase.Token("ACP_Application", Options.Lang),
                Value = DataBase.Token(a1.Data[a1.NewItemIndex].text, Options.Lang)
            });
			// A count of 0 or less shows the localized auto text. SetAcpPreselCapa sets the count
			// to 0 when preselection is switched on.
			Output.PresetProperties.Add(new PresetProperties()
			{
				Label = DataBase.Token("ACP_Num_Compressors", Options.Lang),
				Value = Input.AcpCompressorCount <= 0 ? defaulttext : Input.AcpCompressorCount.ToString()
			});
			// Preselection mode shows the VSD mode; manual mode shows the compressor type instead.
			if (Input.Flags_PreselCapa == true)
            {
                GetGenericListResult<enAcpVsdMode> a2 = GetAcpVsdModeList(false);
                Output.PresetProperties.Add(new PresetProperties()
                {
                    Label = DataBase.Token("ACP_VSD_Setting", Options.Lang),
                    Value = DataBase.Token(a2.Data[a2.NewItemIndex].text, Options.Lang)
                });
            }
            else
            {
                // Called before Input.ComprType is read. If the stored type is not in the list,
                // GetAcpCompressorList first writes the last available type into Input.ComprType.
                GetAcpCompressorList(false);
                Output.PresetProperties.Add(new PresetProperties()
                {
                    Label = DataBase.Token("ACP_Compressor", Options.Lang),
                    Value = Input.ComprType
                });
            }
            // The frequency text is used as returned, without a token lookup.
            GetPowerFreqListResult a3 = GetPowerFreqList(false);
            Output.PresetProperties.Add(new PresetProperties()
            {
                Label = DataBase.Token("ACP_Power_Frequency", Options.Lang),
                Value = a3.Data[a3.NewItemIndex].text
            });
            // This blank pair separates the general settings from the per-compressor blocks.
            Output.PresetProperties.Add(new PresetProperties()
            {
                Label = string.Empty, 
				Value = string.Empty
			});
            // Writes one block per compressor, for i from 0 to AcpCompressorCount - 1. Each block
            // has a "---- n ----" header with n = i + 1, then motor setting, frequency and motor
            // size rows when visible or enabled, then a blank separator. With a count of 0, no
            // block is written.
            for (int i = 0; i < Input.AcpCompressorCount; i++)
            {
                Output.PresetProperties.Add(new PresetProperties()
                {
                    Label = DataBase.Token("ACP_Compressor", Options.Lang),
                    Value = string.Format("---- {0} ----", i + 1)
                });
                GetGenericListResult<enAcpMotorSetting> a6 = GetAcpMotorSettings(false, i);
                if(a6.Visible)
                {
                    // Entries flagged localize hold a token and are translated; the others already
                    // hold display text.
                    string mstxt = a6.Data[a6.NewItemIndex].localize ? DataBase.Token(a6.Data[a6.NewItemIndex].text, Options.Lang) : a6.Data[a6.NewItemIndex].text;
                    Output.PresetProperties.Add(new PresetProperties()
                    {
                        Label = DataBase.Token("ACP_Motor_Setting", Options.Lang),
                        Value = mstxt
                    });
                }
                // Besides supplying the text, this call clamps Input.AcpCompressorFrequency[i]
                // into the range allowed by the current motor setting. In preselection mode it
                // returns Enabled false, so no frequency row is added.
                EditResult a4 = GetAcpCompressorFrequency(false, i);
                if(a4.Enabled)
                {
                    Output.PresetProperties.Add(new PresetProperties()
                    {
                        Label = DataBase.Token("ACP_Compressor_Freq", Options.Lang),
                        Value = a4.Text
                    });
                }
                GetGenericListResult<double> a5 = GetAcpMotorList(false, i);
                if(a5.Visible)
                {
                    string mstxt = a5.Data[a5.NewItemIndex].localize ? DataBase.Token(a5.Data[a5.NewItemIndex].text, Options.Lang) : a5.Data[a5.NewItemIndex].text;
                    Output.PresetProperties.Add(new PresetProperties()
                    {
                        Label = DataBase.Token("ACP_Motor_Size", Options.Lang),
                        Value = mstxt
                    });
                }
                Output.PresetProperties.Add(new PresetProperties()
                {
                    Label = string.Empty,
                    Value = string.Empty
                });
            }
            // GetAcpSubcoolingMethod stores already localized text in its entries, so no token
            // lookup is needed here.
            GetGenericListResult<enSubcMethod> a7 = GetAcpSubcoolingMethod(false);
            if (a7.Visible)
            {
				Output.PresetProperties.Add(new PresetProperties()
				{
					Label = DataBase.Token("ACP_Subcooling_Method", Options.Lang),
					Value = a7.Data[a7.NewItemIndex].text
				});
			}
            // The row appears only when the liquid temperature edit is enabled. Value and unit are
            // joined with a space.
            EditResult a9 = GetTempLiquidEdit(false);
            if (a9.Enabled)
            {
                Output.PresetProperties.Add(new PresetProperties()
                {
                    Label = DataBase.Token("ACP_Subcooling", Options.Lang),
                    Value = a9.Text  + " " + a9.Unit
                });
            }
            // ?? "" keeps a null entry text from reaching the Value property.
            GetGenericListResult<string> a11 = GetAcpOilCooler(false);
            if(a11.Visible)
            {
                Output.PresetProperties.Add(new PresetProperties()
                {
                    Label = DataBase.Token("ACP_Oil_Cooler", Options.Lang),
                    Value = a11.Data[a11.NewItemIndex].text ?? ""
                });
            }
            GetGenericListResult<enCoolant> a14 = GetAcpOilCoolerCoolant(false);
            if (a14.Visible)
            {
                Output.PresetProperties.Add(new PresetProperties()
                {
                    Label = DataBase.Token("ACP_Oil_Cooler_Coolant", Options.Lang),
                    Value = a14.Data[a14.NewItemIndex].text ?? ""
                });
            }
            EditResult a15 = GetAcpCoolantInletTemp(false);
            if (a15.Enabled)
            {
                Output.PresetProperties.Add(new PresetProperties()
                {
                    Label = DataBase.Token("ACP_Oil_Cooler_Coolant_In", Options.Lang),
                    Value = a15.Text + " " + a15.Unit
                });
            }

            // This pair is added without a visibility check. Its label is the selected flag
            // entry's text, already localized. Its value is the number and unit with no space
            // between. Depending on the flag, that is either the coolant outlet temperature or the
            // coolant volume flow.
            GetGenericListResult<enAcpOilCoolerFlag> a12 = AcpGetOilCoolerCoolantFlag(false);
            EditResult a13 = AcpGetOilCoolerCoolantFlagValue(false);
            Output.PresetProperties.Add(new PresetProperties() { Label = a12.Data[a12.NewItemIndex].text, Value = a13.Text + a13.Unit });
            GetGenericListResult<string> a16 = GetAcpOilSeparator(false);
            if(a16.Visible)
            {
                Output.PresetProperties.Add(new PresetProperties()
                {
                    Label = DataBase.Token("ACP_Oil_Separator", Options.Lang),
                    Value = a16.Data[a16.NewItemIndex].text ?? ""
                });
            }
        }

        /// <summary>
        /// Every matrix row begins with a hidden blank cell, so data columns start at index 1. Each
        /// column string becomes one cell with the given style, and null or empty text becomes "".
        /// Callers can therefore pass arrays longer than their filled entries to pad the row. With
        /// addDownLoad, a DOWNLD cell is appended after the data.
        /// </summary>
        private void AddResultMatrixLine(string style, string[] columns, bool addDownLoad = false)
        {
            // hidden column
            List<ResultMatrixCell> newLine = new List<ResultMatrixCell>();
            ResultMatrixCell newCell = new ResultMatrixCell();
            newCell.Style = "";
            newCell.Text1 = "";
            newLine.Add(newCell);
            // results
            foreach (string column in columns)
            {
                // result column
                newCell = new ResultMatrixCell();
                newCell.Style = style;
                newCell.Text1 = string.IsNullOrEmpty(column) ? "" : column;
                newLine.Add(newCell);
            }
            // download cell
            if (addDownLoad)
            {
                newCell = new ResultMatrixCell();
                newCell.Style = "";
                newCell.Special = "DOWNLD";
                newLine.Add(newCell);
            }
            // add line
            Output.ResMatrix.Mx.Add(newLine);
        }
        /// <summary>
        /// Uses the same hidden first cell as the string overload. Null entries become default
        /// cells. When style is given, it overwrites the Style of every supplied cell object in
        /// place, so a cell passed here does not keep its own style.
        /// </summary>
        private void AddResultMatrixLine(ResultMatrixCell[] cells, string style = null)
        {
            // hidden column
            List<ResultMatrixCell> newLine = new List<ResultMatrixCell>();
            ResultMatrixCell newCell = new ResultMatrixCell();
            newCell.Style = "";
            newCell.Text1 = "";
            newLine.Add(newCell);
            // results
            foreach (var cell in cells)
            {
                ResultMatrixCell newCell2 = cell == null ? new ResultMatrixCell() : cell;
                if (style != null)
                {
                    newCell2.Style = style;
                }
                newLine.Add(newCell2);
            }
            // add line
            Output.ResMatrix.Mx.Add(newLine);
        }
        /// <summary>
        /// Title row for preselection mode. The second cell links to the other view: any view
        /// except RESDET links to RESDET with the detail token, RESDET links back to RESOVW, and
        /// RESDET-PDF gets no link. The array has 1 + max(1, result count) slots, so cells[1]
        /// exists even when there are no results.
        /// </summary>
        private void AddResultMatrix_LV_Title(string token)
        {
            string a, b;
            if (Output.ResultView != "RESDET")
            {
                a = "GLOB_Detail";
                b = "RESDET";
            }
            else
            {
                a = "PARACC_Overv";
                b = "RESOVW";
            }
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Math.Max(1, Output.CalcResList.Count)];
            cells[0] = new ResultMatrixCell(DataBase.Token(token, Options.Lang), "", "HDLN1");
            if (Output.ResultView != "RESDET-PDF")
            {
                cells[1] = new ResultMatrixCell(DataBase.Token(a, Options.Lang), "", "HDLN1");
                cells[1].Special = b;
            }
            else
            {
                cells[1] = null;
            }
            AddResultMatrixLine(cells, "HDLN1");
        }
        private void AddResultMatrix_LV_HdrAcpTyp(bool hdr)
        {
            // hdr true builds the top header row in TORDALIO1 style with an empty label. hdr false
            // builds the configuration row with the ACP label, where each type cell carries a
            // TYPVORG link. That link's Link is the zero-based result index as text.
            string style = hdr ? "TORDALIO1" : "STD3_leg";
            int cnt = Output.CalcResList.Count;
            ResultMatrixCell[] cells = new ResultMatrixCell[1+cnt];
            cells[0] = new ResultMatrixCell(hdr ? "" : DataBase.Token("ACP_ACP", Options.Lang), "", style);
            for (int i = 0; i < cnt; i++)
            {
                var result = Output.CalcResList[i];
                if (result != null)
                {
                    cells[i + 1] = new ResultMatrixCell(result.ACPData.o_PerformanceData.o_Typ, "", style);
                    if (!hdr)
                    {
                        cells[i + 1].Special = "TYPVORG";
                        cells[i + 1].Link = i.ToString();
                    }
                }
                else
                {
                    cells[i + 1] = null;
                }
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// Shows only the first compressor of each result, index 0 of o_CompressorConfig.
        /// </summary>
        private void AddResultMatrix_LV_HdrCompressor()
        {
            string style = "STD_leg";
            int cnt = Output.CalcResList.Count;
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + cnt];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Compressor", Options.Lang), "", style);
            for (int i = 0; i < cnt; i++)
            {
                var result = Output.CalcResList[i];
                if (result != null)
                {
                    cells[i + 1] = new ResultMatrixCell(result.ACPData.o_CompressorConfig[0].i_Compressor, "", style);
                }
                else
                {
                    cells[i + 1] = null;
                }
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// The compressor count is shown with no decimals and no unit.
        /// </summary>
        private void AddResultMatrix_LV_HdrCompressorCount()
        {
            string style = "STD_leg";
            int cnt = Output.CalcResList.Count;
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + cnt];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_CompressorCount", Options.Lang), "", style);
            for (int i = 0; i < cnt; i++)
            {
                var result = Output.CalcResList[i];
                if (result != null)
                {
                    cells[i + 1] = new ResultMatrixCell(result.ACPData.o_NumCompressor, 0, enUnits.undefined, Options, style);
                }
                else
                {
                    cells[i + 1] = null;
                }
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// Row for compressor number compr, which is 0-based and shown as compr + 1. A result adds
        /// a cell only if it has more than compr compressors. If no result does, the row is
        /// skipped. Example: when every result has 2 compressors, compr = 2 adds no row.
        /// </summary>
        private void AddResultMatrix_LV_HdrMotor(int compr)
        {
            string style = "STD_leg";
            int cnt = Output.CalcResList.Count;
            bool anyValue = false;
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + cnt];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Motor", Options.Lang) + " " + (compr+1).ToString(), "", style);
            for (int i = 0; i < cnt; i++)
            {
                cells[i + 1] = null;
                var result = Output.CalcResList[i];
                if (result != null && compr < result.ACPData.o_NumCompressor)
                {
                    cells[i + 1] = new ResultMatrixCell(result.ACPData.o_CompressorConfig[compr].i_MotorSize, 0, enUnits.Pe, Options, style);
                    anyValue = true;
                }
            }
            if (anyValue)
            {
                AddResultMatrixLine(cells);
            }
        }
        /// <summary>
        /// Style choice: lastrow stays true unless some result has a compressor after compr, so the
        /// row that closes the motor block gets STD3_leg. Example: results with 2 and 3 compressors
        /// and compr = 1 give STD_leg, because the second result has a third compressor. compr = 2
        /// then gives STD3_leg.
        /// </summary>
        private void AddResultMatrix_LV_HdrMotorSetting(int compr)
        {
            int cnt = Output.CalcResList.Count;
            bool anyValue = false;
            bool lastrow = true;
            string[] cells = new string[1 + cnt];
            cells[0] = DataBase.Token("ACP_Motor_Setting", Options.Lang) + " " + (compr + 1).ToString();
            for (int i = 0; i < cnt; i++)
            {
                cells[i + 1] = null;
                var result = Output.CalcResList[i];
                if (result != null && compr < result.ACPData.o_NumCompressor)
                {
                    cells[i + 1] = Converter.AcpMotorSetting((enAcpMotorSetting)result.ACPData.o_CompressorConfig[compr].i_VSD, Input.PowerFrequence);
                    anyValue = true;
                    if(compr+1 < result.ACPData.o_NumCompressor)
                    {
                        lastrow = false;
                    }
                }
            }
            if (anyValue)
            {
                AddResultMatrixLine(lastrow ? "STD3_leg" : "STD_leg", cells);
            }
        }
        /// <summary>
        /// Adds one cell per result with the oil cooler type; null results leave blank cells.
        /// </summary>
        private void AddResultMatrix_LV_HdrOilCooler()
        {
            string style = "STD3_leg";
            int cnt = Output.CalcResList.Count;
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + cnt];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Cooler", Options.Lang), "", style);
            for (int i = 0; i < cnt; i++)
            {
                cells[i + 1] = null;
                var result = Output.CalcResList[i];
                if (result != null)
                {
                    cells[i + 1] = new ResultMatrixCell(result.ACPData.o_OilCoolerData.o_Type, "", style);
                }
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrix_LV_HdrOilSeparator()
        {
            string style = "STD_leg";
            int cnt = Output.CalcResList.Count;
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + cnt];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Separator", Options.Lang), "", style);
            for (int i = 0; i < cnt; i++)
            {
                cells[i + 1] = null;
                var result = Output.CalcResList[i];
                if (result != null)
                {
                    cells[i + 1] = new ResultMatrixCell(result.ACPData.o_OilSeparatorData.o_Typ, "", style);
                }
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// The oil volume is shown with one decimal in liters, converted through Options.
        /// </summary>
        private void AddResultMatrix_LV_HdrOilVolume()
        {
            string style = "STD_leg";
            int cnt = Output.CalcResList.Count;
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + cnt];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Volume", Options.Lang), "", style);
            for (int i = 0; i < cnt; i++)
            {
                cells[i + 1] = null;
                var result = Output.CalcResList[i];
                if (result != null)
                {
                    cells[i + 1] = new ResultMatrixCell(result.ACPData.o_OilSeparatorData.o_OilVolume, 1, enUnits.Liter, Options, style);
                }
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// Title row for manual mode. RESDET and RESDET-PDF count as detail views: the link goes
        /// back to RESOVW and the row is widened to at least 1 + o_NumCompressor cells. Other views
        /// link to RESDET. Example: one result with three compressors in a detail view gives 4
        /// cells instead of 2. RESDET-PDF gets no link cell.
        /// </summary>
        private void AddResultMatrixTitle(string token, OpPointResult result, bool addDownLoad)
        {
            string a, b;
            int cnt = Output.CalcResList.Count;
            if (Output.ResultView != "RESDET" && Output.ResultView != "RESDET-PDF")
            {
                a = "GLOB_Detail";
                b = "RESDET";
            }
            else
            {
                a = "PARACC_Overv";
                b = "RESOVW";
                if(cnt < result.ACPData.o_NumCompressor)
                {
                    cnt = result.ACPData.o_NumCompressor;
                }
            }
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + cnt];
            cells[0] = new ResultMatrixCell(DataBase.Token(token, Options.Lang), "", "HDLN1");
            if (Output.ResultView != "RESDET-PDF")
            {
                cells[1] = new ResultMatrixCell(DataBase.Token(a, Options.Lang), "", "HDLN1");
                cells[1].Special = b;
            }
            else
            {
                cells[1] = null;
            }
            AddResultMatrixLine(cells, "HDLN1");
        }
        /// <summary>
        /// hdr false: label plus the type in column 1, sized by the result's compressor count. hdr
        /// true: the type goes into column 0, and each result column shows the evaporating and
        /// condensing temperature as "T0 | TC", with one decimal and the temperature unit. A result
        /// with no matching row in GetAcpOpPoints shows just " | ".
        /// </summary>
        private void AddResultMatrixHdrAcpTyp(OpPointResult result, bool hdr)
        {
            string[] columns;
            if(!hdr)
            {
                columns = new string[1 + result.ACPData.o_NumCompressor];
                columns[0] = DataBase.Token("ACP_ACP", Options.Lang);
                columns[1] = result.ACPData.o_PerformanceData.o_Typ;
            }
            else
            {
                columns = new string[1+Output.CalcResList.Count];
                columns[0] = result.ACPData.o_PerformanceData.o_Typ;
                double[,] operatingPoints = Input.GetAcpOpPoints();
                for (int i=0; i< Output.CalcResList.Count; i++)
                {
                    string ts = "";
                    string tc = "";
                    if (i < operatingPoints.GetLength(0))
                    {
                        ts = Converter.DblStr(operatingPoints[i, (int)enAcpOutputs.T0], Options.DecimalCharMode, false, 1) + Converter.Units(enUnits.T, Options.UnitSystem == enUnitSystem.IP);
                        tc = Converter.DblStr(operatingPoints[i, (int)enAcpOutputs.TC], Options.DecimalCharMode, false, 1) + Converter.Units(enUnits.T, Options.UnitSystem == enUnitSystem.IP);
                    }
                    columns[i+1] = ts + " | " + tc;
                }
            }
            AddResultMatrixLine(hdr ? "TORDALIO1" : "STD3_leg", columns);
        }
        /// <summary>
        /// The array has 1 + o_NumCompressor slots, and slots 1 and 2 are written unconditionally,
        /// so this row expects at least two compressors. Slot 3 is filled only when the array has
        /// it. In manual mode, where this row is built, GetAcpCompressorCount offers counts of 2
        /// and 3.
        /// </summary>
        private void AddResultMatrixHdrCompressor(OpPointResult result)
        {
            string[] columns = new string[1 + result.ACPData.o_NumCompressor];
            columns[0] = DataBase.Token("ACP_Compressor", Options.Lang);
            columns[1] = result.ACPData.o_CompressorConfig[0].i_Compressor;
            columns[2] = result.ACPData.o_CompressorConfig[1].i_Compressor;
            if(columns.Length>3)
            {
                columns[3] = result.ACPData.o_CompressorConfig[2].i_Compressor;
            }
            AddResultMatrixLine("STD_leg", columns);
        }
        /// <summary>
        /// Same sizing rule as the compressor row: motors 1 and 2 are always read, motor 3 only
        /// when the result has three compressors. Sizes are shown with no decimals.
        /// </summary>
        private void AddResultMatrixHdrMotor(OpPointResult result)
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + result.ACPData.o_NumCompressor];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Motor", Options.Lang), "", style);
            cells[1] = new ResultMatrixCell(result.ACPData.o_CompressorConfig[0].i_MotorSize, 0, enUnits.Pe, Options, style);
            cells[2] = new ResultMatrixCell(result.ACPData.o_CompressorConfig[1].i_MotorSize, 0, enUnits.Pe, Options, style);
            if (cells.Length > 3)
            {
                cells[3] = new ResultMatrixCell(result.ACPData.o_CompressorConfig[2].i_MotorSize, 0, enUnits.Pe, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// The third column is guarded by Input.AcpCompressorCount &gt; 2 rather than by the array
        /// length. It therefore expects the input count to agree with the result's compressor
        /// count.
        /// </summary>
        private void AddResultMatrixHdrMotorSetting(OpPointResult result)
        {
            string[] columns = new string[1 + result.ACPData.o_NumCompressor];
            columns[0] = DataBase.Token("ACP_Motor_Setting", Options.Lang);
            columns[1] = Converter.AcpMotorSetting((enAcpMotorSetting)result.ACPData.o_CompressorConfig[0].i_VSD, Input.PowerFrequence);
            columns[2] = Converter.AcpMotorSetting((enAcpMotorSetting)result.ACPData.o_CompressorConfig[1].i_VSD, Input.PowerFrequence);
            if (Input.AcpCompressorCount > 2)
            {
                columns[3] = Converter.AcpMotorSetting((enAcpMotorSetting)result.ACPData.o_CompressorConfig[2].i_VSD, Input.PowerFrequence) ;
            }
            AddResultMatrixLine("STD3_leg", columns);
        }
        /// <summary>
        /// Only column 1 holds the oil cooler type. The remaining slots, up to 1 + o_NumCompressor,
        /// stay null and become blank cells.
        /// </summary>
        private void AddResultMatrixHdrOilCooler(OpPointResult result)
        {
            string style = "STD3_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + result.ACPData.o_NumCompressor];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Cooler", Options.Lang), "", style);
            cells[1] = new ResultMatrixCell(result.ACPData.o_OilCoolerData.o_Type, "", style);
            AddResultMatrixLine(cells, style);
        }
        private void AddResultMatrixHdrOilSeparator(OpPointResult result)
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + result.ACPData.o_NumCompressor];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Separator", Options.Lang), "", style);
            cells[1] = new ResultMatrixCell(result.ACPData.o_OilSeparatorData.o_Typ, "", style);
            AddResultMatrixLine(cells, style);
        }
        private void AddResultMatrixHdrOilVolume(OpPointResult result)
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + result.ACPData.o_NumCompressor];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Volume", Options.Lang), "", style);
            cells[1] = new ResultMatrixCell(result.ACPData.o_OilSeparatorData.o_OilVolume, 1, enUnits.Liter, Options, style);
            AddResultMatrixLine(cells, style);
        }
        /// <summary>
        /// Headline row with the first result's type in column 0; the other slots stay blank.
        /// </summary>
        private void AddResultMatrixDataHdrAcpTyp()
        {
            string[] columns = new string[1 + Output.CalcResList.Count];
            columns[0] = Output.CalcResList[0].ACPData.o_PerformanceData.o_Typ;
            AddResultMatrixLine("HDLN1", columns);
        }
        /// <summary>
        /// The names come from Input.GetAcpOpPointNames. A result index past the end of that array
        /// shows "--".
        /// </summary>
        private void AddResultMatrixDataOpPoints()
        {
            string[] columns = new string[1 + Output.CalcResList.Count];
            columns[0] = DataBase.Token("ACP_Operating_Point", Options.Lang);
            var operatingPointNames = Input.GetAcpOpPointNames();
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                columns[i + 1] = i < operatingPointNames.Length ? operatingPointNames[i] : "--";
            }
            AddResultMatrixLine("STD3_leg", columns);
        }
        /// <summary>
        /// Shows the evaporating temperature per result, taken from the input operating point table
        /// rather than from the calculation. 0 is shown when the table has fewer rows than there
        /// are results.
        /// </summary>
        private void AddResultMatrixDataT0()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Evaporation", Options.Lang), "", style);
            double[,] operatingPoints = Input.GetAcpOpPoints();
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(i < operatingPoints.GetLength(0) ? operatingPoints[i, (int)enAcpOutputs.T0] : 0, 1, enUnits.T, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// The condensing counterpart of AddResultMatrixDataT0, reading the TC column of the same
        /// table.
        /// </summary>
        private void AddResultMatrixDataTc()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Condensing", Options.Lang), "", style);
            double[,] operatingPoints = Input.GetAcpOpPoints();
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(i < operatingPoints.GetLength(0) ? operatingPoints[i, (int)enAcpOutputs.TC] : 0, 1, enUnits.T, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrixDataHdr(string token, OpPointResult result)
        {
            string[] columns = new string[1 + Output.CalcResList.Count];
            columns[0] = DataBase.Token(token, Options.Lang);
            AddResultMatrixLine("HDLN1", columns);
        }
        /// <summary>
        /// hdr true puts the row into the top header band: the label cell uses TORDALIO2l, the
        /// middle cells TORDALIO2 and the last cell TORDALIO2r. Example: three results give the
        /// styles 2, 2, 2r after the label. hdr false uses STD_leg throughout.
        /// </summary>
        private void AddResultMatrixDataCoolingCapacity(bool hdr)
        {
            string style = hdr ? "TORDALIO2l" : "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Cooling_Capacity", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                if(hdr)
                {
                    if(i == Output.CalcResList.Count-1)
                    {
                        style = "TORDALIO2r";
                    }
                    else
                    {
                        style = "TORDALIO2";
                    }
                }
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_PerformanceData.o_Q0, -1, enUnits.Q, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrixDataShaftPower()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Shaft_Power", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_PerformanceData.o_PwR, -1, enUnits.Pe, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrixDataCondenserCapacity()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Condenser_Capacity", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_PerformanceData.o_QC, -1, enUnits.Q, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// Uses the same banding as the cooling capacity row, with the b variants that close the
        /// header band. The value is o_COPw with no unit.
        /// </summary>
        private void AddResultMatrixDataEER(bool hdr)
        {
            string style = hdr ? "TORDALIO2lb" : "STD3_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_EER", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                if (hdr)
                {
                    if (i == Output.CalcResList.Count - 1)
                    {
                        style = "TORDALIO2br";
                    }
                    else
                    {
                        style = "TORDALIO2b";
                    }
                }
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_PerformanceData.o_COPw, -1, enUnits.undefined, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// The text depends only on Input.AcpSubcoolingMethod, so every column repeats it. A method
        /// other than the three listed leaves the cells blank.
        /// </summary>
        private void AddResultMatrixDataOperatingMode()
        {
            string style = "STD_leg";
            string[] columns = new string[1 + Output.CalcResList.Count];
            columns[0] = DataBase.Token("ACP_Subcooling_Method", Options.Lang);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                switch (Input.AcpSubcoolingMethod)
                {
                    case enSubcMethod.openECO:
                        columns[i + 1] = DataBase.Token("ACP_Open_Eco", Options.Lang);
                        break;
                    case enSubcMethod.naturalSC:
                        columns[i + 1] = DataBase.Token("ACP_Natural_Subcooling", Options.Lang);
                        break;
                    case enSubcMethod.closedEco:
                        columns[i + 1] = DataBase.Token("ACP_Closed_Eco", Options.Lang);
                        break;
                    default:
                        break;
                }
            }
            AddResultMatrixLine(style, columns);
        }
        /// <summary>
        /// Natural subcooling shows o_TCout under the liquid temperature title; the eco methods
        /// show o_TE under the saturated eco temperature title. The caller passes the
        /// natural-subcooling flag as separatorLine. The row therefore closes its block with
        /// STD3_leg when the eco rows that would follow are skipped.
        /// </summary>
        private void AddResultMatrixDataLiquidTemp(bool separatorLine)
        {
            var style = separatorLine ? "STD3_leg" : "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            bool liquidTempMode = Input.AcpSubcoolingMethod == enSubcMethod.naturalSC;
            string title = liquidTempMode ? "ACP_Liquid_Temp" : "ACP_Satuated_Eco_Temp";
            cells[0] = new ResultMatrixCell(DataBase.Token(title, Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                var temp = liquidTempMode ? Output.CalcResList[i].ACPData.o_PerformanceData.o_TCout : Output.CalcResList[i].ACPData.o_PerformanceData.o_TE;
                cells[i + 1] = new ResultMatrixCell(temp, -1, enUnits.T, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// Shown only for the eco methods, with o_TL per result.
        /// </summary>
        private void AddResultMatrixLiqSubCoolAfterEco()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_LiqSubCool_After_Eco", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_PerformanceData.o_TL, -1, enUnits.T, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrixDataCapacity()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Eco_Capacity", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_PerformanceData.o_QS, -1, enUnits.Q, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrixDataPresuureEco()
        {
            string style = "STD3_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Pressure_Eco", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_PerformanceData.o_PE, -1, enUnits.p, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrixDataMassFlowHP()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Massflow_HP", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_PerformanceData.o_MHD, -1, enUnits.m, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// separatorLine is again the natural-subcooling flag: when no eco mass flow row follows,
        /// this row closes the block.
        /// </summary>
        private void AddResultMatrixDataMassFlowLP(bool separatorLine)
        {
            string style = separatorLine ? "STD3_leg" : "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Massflow_LP", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_PerformanceData.o_MND, -1, enUnits.m, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrixDataMassFlowEco()
        {
            string style = "STD3_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Massflow_Eco", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_PerformanceData.o_ME, -1, enUnits.m, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrixDataDgtCooled()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_DGT_cooled", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_PerformanceData.o_THcool, -1, enUnits.T, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// Per-compressor speed row for the given index. The row is built only if the first result
        /// has that compressor. Each result adds a cell only when its o_CompressorConfig array is
        /// long enough; otherwise its cell stays blank. The value is i_Speed divided by 60, shown
        /// with no decimals in the rpm unit.
        /// </summary>
        private void AddResultMatrixDataDgtCooled(int index)
        {
            if(index < Output.CalcResList[0].ACPData.o_NumCompressor)
            {
                string style = "STD_leg";
                ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
                cells[0] = new ResultMatrixCell(string.Format("{0} {1}", DataBase.Token("ACP_Compressor", Options.Lang), index+1),"", style);
                for (int i = 0; i < Output.CalcResList.Count; i++)
                {
                    if(index < Output.CalcResList[i].ACPData.o_CompressorConfig.Length)
                    {
                        cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_CompressorConfig[index].i_Speed / 60, 0, enUnits.rpm, Options, style);
                    }
                }
                AddResultMatrixLine(cells);
            }
        }
        /// <summary>
        /// In preselection mode the headline leaves the type blank. In manual mode it shows the
        /// first result's oil cooler type.
        /// </summary>
        private void AddResultMatrixDataHdrOilCooler()
        {
            string[] columns = new string[1 + Output.CalcResList.Count];
            columns[0] = DataBase.Token("ACP_Oil_Cooler", Options.Lang);
            columns[1] = Input.Flags_PreselCapa ? "" : Output.CalcResList[0].ACPData.o_OilCoolerData.o_Type;
            AddResultMatrixLine("HDLN1", columns);
        }
        private void AddResultMatrixDataOilCoolerCapacity()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Cooler_Capacity", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_OilCoolerData.o_Capacity, 0, enUnits.Q, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrixDataOilCoolerLoad()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Cooler_Load", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_OilCoolerData.o_Load, 1, enUnits.pct, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrixDataOilCoolerVolumeFlowTotal()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Volume_Flow", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_PerformanceData.o_VOL, 1, enUnits.V, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrixDataOilCoolerVolumeFlowCooler()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Cooler_Oil_Vol", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_OilCoolerData.o_OilVolumeFlow, 1, enUnits.V, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrixDataOilCoolerPressureDropCoolant()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Cooler_PressureDrop_Coolant", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_OilCoolerData.o_CoolantPressureDrop, 3, enUnits.p, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// The oil inlet and outlet temperatures are formatted separately with one decimal and
        /// joined as "in // out". The temperature unit is passed to the cell separately.
        /// </summary>
        private void AddResultMatrixDataOilCoolerOilTemp()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Cooler_Temperatures_Oil", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                string inlt = Converter.DblStr(Output.CalcResList[i].ACPData.o_OilCoolerData.o_OilInletTemp, Options.DecimalCharMode, false, 1) ;
                string outlt = Converter.DblStr(Output.CalcResList[i].ACPData.o_OilCoolerData.o_OilOutletTemp, Options.DecimalCharMode, false, 1);
                cells[i + 1] = new ResultMatrixCell(inlt + " // " + outlt, Converter.Units(enUnits.T, Options.IpUnits), style);
            }
            AddResultMatrixLine(cells);
        }
        private void AddResultMatrixDataOilCoolerCoolantVolume()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Cooler_Coolant_Vol", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_OilCoolerData.o_CoolantVolumeFlow, 1, enUnits.V, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// Same "in // out" layout as the oil temperatures, for the coolant side.
        /// </summary>
        private void AddResultMatrixDataOilCoolerCollantTemp()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Cooler_Temperatures_Coolant", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                string inlt = Converter.DblStr(Output.CalcResList[i].ACPData.o_OilCoolerData.o_CoolantInletTemp, Options.DecimalCharMode, false, 1);
                string outlt = Converter.DblStr(Output.CalcResList[i].ACPData.o_OilCoolerData.o_CoolantOutletTemp, Options.DecimalCharMode, false, 1);
                cells[i + 1] = new ResultMatrixCell(inlt + " // " + outlt, Converter.Units(enUnits.T, Options.IpUnits), style);
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// As with the oil cooler headline, preselection mode leaves the separator type blank.
        /// </summary>
        private void AddResultMatrixDataHdrOilSeparator()
        {
            string[] columns = new string[1 + Output.CalcResList.Count];
            columns[0] = DataBase.Token("ACP_Oil_Separator", Options.Lang);
            columns[1] = Input.Flags_PreselCapa ? "" : Output.CalcResList[0].ACPData.o_OilSeparatorData.o_Typ;
            AddResultMatrixLine("HDLN1", columns);
        }
        private void AddResultMatrixDataOilSeparatorLoad()
        {
            string style = "STD_leg";
            ResultMatrixCell[] cells = new ResultMatrixCell[1 + Output.CalcResList.Count];
            cells[0] = new ResultMatrixCell(DataBase.Token("ACP_Oil_Separator_Load", Options.Lang), "", style);
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                cells[i + 1] = new ResultMatrixCell(Output.CalcResList[i].ACPData.o_OilSeparatorData.o_Load, -1, enUnits.pct, Options, style);
            }
            AddResultMatrixLine(cells);
        }
        /// <summary>
        /// Rebuilds the whole matrix in a fixed order: header band (type, cooling capacity, EER),
        /// blank row, configuration block, blank row, data block. Preselection mode uses the LV_
        /// builders, which give one column per result and, in detail views, up to three motor rows.
        /// Manual mode uses the single-result builders. The data block has system performance,
        /// compressor speeds, oil cooler and oil separator sections. The eco rows appear only when
        /// the subcooling method is not natural subcooling.
        /// </summary>
        public override void GetResultMatrix()
        {
            Output.ResMatrix.Mx.Clear();
            // Needs CalcResList to hold at least one result. It is used for title widths and for
            // the manual-mode configuration rows.
            var result0 = Output.CalcResList[0];
            bool liquidTempMode = Input.AcpSubcoolingMethod == enSubcMethod.naturalSC;
            // Sets the width of the blank rows to 1 + AcpCompressorCount. With a count of 0, as
            // set when preselection is switched on, a blank row holds one cell after the hidden
            // column.
            int cnt = 1 + Input.AcpCompressorCount;
            // HEADER BLOCK
            // Head -- Cooling Capacity -- EER
            if (Input.Flags_PreselCapa)
            {
                AddResultMatrix_LV_HdrAcpTyp(true);
            }
            else
            {
                AddResultMatrixHdrAcpTyp(result0, true);
            }
            AddResultMatrixDataCoolingCapacity(true);
            AddResultMatrixDataEER(true);
            // new string[cnt] holds only nulls, which AddResultMatrixLine turns into empty cells
            // styled EMPTY.
            AddResultMatrixLine("EMPTY", new string[cnt]); // empty row
            // RESCONF
            if(!Input.Flags_PreselCapa)
            {
                AddResultMatrixTitle("ACP_Head_Config", result0, true);
                // The configuration detail rows appear only in RESDET and RESDET-PDF; the overview
                // shows just the title and the type row.
                if (Output.ResultView == "RESDET" || Output.ResultView == "RESDET-PDF")
                {
                    AddResultMatrixHdrAcpTyp(result0, false);
                    AddResultMatrixHdrCompressor(result0);
                    AddResultMatrixHdrMotor(result0);
                    AddResultMatrixHdrMotorSetting(result0);
                    AddResultMatrixHdrOilCooler(result0);
                    AddResultMatrixHdrOilSeparator(result0);
                    AddResultMatrixHdrOilVolume(result0);
                }
            }
            else 
            {
                AddResultMatrix_LV_Title("ACP_Head_Config");
                AddResultMatrix_LV_HdrAcpTyp(false);
                if (Output.ResultView == "RESDET" || Output.ResultView == "RESDET-PDF")
                {
                    AddResultMatrix_LV_HdrCompressor();
                    AddResultMatrix_LV_HdrCompressorCount();
                    // Three passes cover compressors 0 to 2. The motor and motor-setting builders
                    // drop rows for compressors that no result has.
                    for (int i = 0; i < 3; i++)
                    {
                        AddResultMatrix_LV_HdrMotor(i);
                        AddResultMatrix_LV_HdrMotorSetting(i);
                    }
                    AddResultMatrix_LV_HdrOilCooler();
                    AddResultMatrix_LV_HdrOilSeparator();
                    AddResultMatrix_LV_HdrOilVolume();
                }
            }
            AddResultMatrixLine("EMPTY", new string[cnt]); // empty row
            // DATA BLOCK
            // Operating Point -- Evaporation -- Condensing
            if (!Input.Flags_PreselCapa)
            {
                // The operating point, evaporation and condensing rows are added only in manual
                // mode.
                AddResultMatrixDataHdrAcpTyp();
                AddResultMatrixDataOpPoints();
                AddResultMatrixDataT0();
                AddResultMatrixDataTc();
            }
            // RESPERF
            AddResultMatrixDataHdr("ACP_System_Performance", result0);
            AddResultMatrixDataCoolingCapacity(false);
            AddResultMatrixDataEER(false);
            AddResultMatrixDataShaftPower();
            AddResultMatrixDataCondenserCapacity();
            AddResultMatrixDataOperatingMode();
            AddResultMatrixDataLiquidTemp(liquidTempMode);
            // Eco rows (liquid subcooling after eco, eco capacity, eco pressure) are skipped for
            // natural subcooling.
            if(!liquidTempMode)
            {
                AddResultMatrixLiqSubCoolAfterEco();
                AddResultMatrixDataCapacity();
                AddResultMatrixDataPresuureEco();
            }
            AddResultMatrixDataMassFlowHP();
            AddResultMatrixDataMassFlowLP(liquidTempMode);
            if(!liquidTempMode)
            {
                AddResultMatrixDataMassFlowEco();
            }
            AddResultMatrixDataOilCoolerVolumeFlowTotal();
            AddResultMatrixDataDgtCooled();
            // Headline for the speed rows. The following calls add one row for each of compressors
            // 0 to 2 that the first result has.
            AddResultMatrixDataHdr("ACP_Compressor_Freq", result0);
            AddResultMatrixDataDgtCooled(0);
            AddResultMatrixDataDgtCooled(1);
            AddResultMatrixDataDgtCooled(2);
            // RESOC
            AddResultMatrixDataHdrOilCooler();
            AddResultMatrixDataOilCoolerCapacity();
            AddResultMatrixDataOilCoolerLoad();
            AddResultMatrixDataOilCoolerVolumeFlowCooler();
            AddResultMatrixDataOilCoolerOilTemp();
            AddResultMatrixDataOilCoolerCoolantVolume();
            AddResultMatrixDataOilCoolerPressureDropCoolant();
            AddResultMatrixDataOilCoolerCollantTemp();
            // RESOS
            AddResultMatrixDataHdrOilSeparator();
            AddResultMatrixDataOilSeparatorLoad();
        }
        // ----------------------------------------------------
        //
        // API Lists
        //
        // ----------------------------------------------------
        public override List<string> GetNormen()
        {
            // Returns an empty list, so OpPointResult.NormTxt is empty for every result of this
            // module.
            List<string> result = new List<string>();
            return result;
        }
        // ----------------------------------------------------
        public override GetGenericListResult<enOptWithOrWithout> GetUsesFrequencyConverterList()
        {
            // Adds the three filter choices after whatever the base result holds. Each Add
            // receives Input.UsesFrequencyConverter to mark the current choice.
            GetGenericListResult<enOptWithOrWithout> result = base.GetUsesFrequencyConverterList();
            result.Add("GLOB_All", enOptWithOrWithout.IncludeAll, Input.UsesFrequencyConverter);
            result.Add("GLOB_With", enOptWithOrWithout.OnlyWith, Input.UsesFrequencyConverter);
            result.Add("GLOB_Without", enOptWithOrWithout.OnlyWithout, Input.UsesFrequencyConverter);
            return result;
        }
        // ----------------------------------------------------
        public override GetUsageTypeListResult GetUsageTypeList(bool reset = true)
        {
            // Preselection mode offers only HighTemp; manual mode offers LowTemp (the default) and
            // MediumTemp. reset defaults to true, so callers that omit it get the default and
            // WarningAutoChange. The chosen type is written to Input.UsageType. If that raises
            // UsageTypeChanged, Input_UsageTypeChanged then overwrites Temp0 and TempCond.
            GetUsageTypeListResult result = new GetUsageTypeListResult();
            int idx = -1, dfidx = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            if (Input.Flags_PreselCapa == true)
            {
                GetUsageTypeList_Fill(result, enUsageType.HighTemp, ref idx);
                dfidx = idx;
            }
            else
            {
                GetUsageTypeList_Fill(result, enUsageType.LowTemp, ref idx);
                dfidx = idx;
                GetUsageTypeList_Fill(result, enUsageType.MediumTemp, ref idx);
            }
            // Typ ändern wenn gefordert und früher gesetzt oder neue Daten
            if ((result.NewItemIndex < 0) || reset == true)
            {
                result.NewItemIndex = dfidx;
                result.WarningAutoChange = true;
            }
            // Übergabe an den Anwendungsmodul
            Input.UsageType = result.Data[result.NewItemIndex].type;
            return result;
        }
        /// <summary>
        /// Any has the value 0; the explicit counts are 2 and 3.
        /// </summary>
        public override GetGenericListResult<int> GetCompressorCountSelectionList(int i = 0)
        {
            GetGenericListResult<int> result = base.GetCompressorCountSelectionList();
            result.Add("GLOB_Any", 0, Input.CompressorCountSelection);
            result.Add("2", 2, Input.CompressorCountSelection, false);
            result.Add("3", 3, Input.CompressorCountSelection, false);
            return result;
        }
        /// <summary>
        /// Only exact equality counts. A null or empty value on either side gives false, and
        /// nothing beyond equality is checked.
        /// </summary>
        public override bool IsSameOrSimilarType(string type1, string type2)
        {
            bool isSame = false;
            if(string.IsNullOrEmpty(type1) == false && string.IsNullOrEmpty(type2) == false)
            {
                if(type1 == type2)
                {
                    isSame = true;
                }
            }
            return isSame;
        }
        /// <summary>
        /// Returns the index of the first entry whose type equals type exactly. An empty list, an
        /// empty type or no match gives -1.
        /// </summary>
        public override int FindSameOrSimilarType(List<GetComprListResult.comprdata> avtypes, string type)
        {
            int idx = -1;
            if(avtypes.Count>0 && string.IsNullOrEmpty(type) == false)
            {
                idx = avtypes.FindIndex(delegate (GetComprListResult.comprdata typ) { return typ.type == type; });
            }
            return idx;
        }
        // ----------------------------------------------------
        protected override string GetComprList_Sql()
        {
            // Builds the compressor query from Input.AcpApplication. MediumTemperature uses the
            // OSKA95_ clause and LowTemperature the OSKA8_ clause, each matching two name0
            // prefixes; any other application uses ALL_, the union of all four prefixes. The
            // edition filter from GetSql_EditionNotEdition, "old is null" and "software like '1'"
            // are added, and rows come back ordered by comprid.
            const string OSKA8_ = "and (name0 like 'OSNA85%' or name0 like 'OSNA95%') ";
            const string OSKA95_ = "and (name0 like 'OSKA85%' or name0 like 'OSKA95%') ";
            const string ALL_ = "and (name0 like 'OSNA85%' or name0 like 'OSNA95%' or name0 like 'OSKA85%' or name0 like 'OSKA95%') ";
            string qu0 = GetSql_EditionNotEdition();
            string qu1 = ALL_;
            switch (Input.AcpApplication)
            {
                case enAcpApplication.MediumTemperature:
                    qu1 = OSKA95_; break;
                case enAcpApplication.LowTemperature:
                    qu1 = OSKA8_; break;
                default:
                    break;
            }
            return " select * from product " + 
                " where modul like '" + enModulID.OS + "' " +
                qu1 + qu0 + " and old is null " + " and software like '1' " +
                " order by comprid ";
        }
        /// <summary>
        /// Reports no type as the default compressor.
        /// </summary>
        protected override bool GetComprList_IsDefCompr(string type)
        {
            return false;
        }
        /// <summary>
        /// For compressor numbers above 1, removes every available type whose series differs from
        /// serie. The index advances only when an entry is kept, because RemoveAt shifts the next
        /// entry into the current slot. Example: [X(a), Y(b), Z(a)] with serie a removes Y and then
        /// checks Z at index 1.
        /// </summary>
        protected override void GetCircleComprList_Filter(GetCircleComprListResult result, int circleno, int comprno, enSeries serie)
        {
            if(comprno > 1)
            {
                List<GetComprListResult.comprdata> ts = result.GetAvailTypes(circleno);
                int i = 0;
                while(i<ts.Count)
                {
                    if(ts[i].serie != serie)
                    {
                        ts.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }
        /// <summary>
        /// Maps each of the four listed series codes to one of two series values. Any other code,
        /// including null, keeps Standard.
        /// </summary>
        protected override enSeries GetComprData_Series(string sr)
        {
            enSeries backlogNumber = enSeries.Standard;
            switch (sr)
            {
                case "OSK": backlogNumber = enSeries.OS_OSK; break;
                case "OSKA": backlogNumber = enSeries.OS_OSK; break;
                case "OSN": backlogNumber = enSeries.OS_OSN; break;
                case "OSNA": backlogNumber = enSeries.OS_OSN; break;
            }
            return backlogNumber;
        }
        // ----------------------------------------------------
        protected override string GetTechData_PMAX(string compr)
        {
            // Runs OS_TechData for the compressor and formats o_PC with one decimal and " kW". For
            // example, 12.34 becomes "12.3 kW" under a culture with a dot decimal separator. Any
            // non-zero result, including the code set when Invoke throws, returns an empty string.
            int err = 0;
            string power = "";
            OS_TechData tdata = new OS_TechData(Input, Options, compr);
            try
            {
                err = tdata.Invoke();
            }
            catch (Exception)
            {
                err = -999855;
            }
            if (err == 0)
            {
                power = power + tdata.Output.o_PC.ToString("0.0") + " kW";
            }
            return power;
        }
        // ----------------------------------------------------
        public override GetCalcMethodListResult GetCalcMethodList(bool reset = false)
        {
            // Offers the 1, 2, 4 and 6 point methods, with Points1 as the default. Unlike the
            // usage-type list, reset defaults to false here.
            GetCalcMethodListResult result = new GetCalcMethodListResult();
            int idx = -1, dfidx = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            GetCalcMethodList_Fill(result, enCalcMethod.Points1, ref idx);
            dfidx = idx;
            GetCalcMethodList_Fill(result, enCalcMethod.Points2, ref idx);
            GetCalcMethodList_Fill(result, enCalcMethod.Points4, ref idx);
            GetCalcMethodList_Fill(result, enCalcMethod.Points6, ref idx);
            if ((result.NewItemIndex < 0) || reset == true)
            {
                result.NewItemIndex = dfidx;
                result.WarningAutoChange = true;
            }
            return result;
        }
        public override GetCoolingMethodListResult GetCoolingMethodList()
        {
            GetCoolingMethodListResult result = new GetCoolingMethodListResult();
            int idx = -1, dfidx = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            // DefaultCooling is the fallback entry; LiquidInjection is the only other choice.
            GetCoolingMethodList_Fill(result, enAdditionalCooling.DefaultCooling, ref idx);
            dfidx = idx;
            GetCoolingMethodList_Fill(result, enAdditionalCooling.LiquidInjection, ref idx);
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = dfidx;
                result.WarningAutoChange = true;
            }
            return result;
        }
        // ----------------------------------------------------
        public override GetSubcMethodListResult GetSubcMethodList(bool reset = true)
        {
            GetSubcMethodListResult result = new GetSubcMethodListResult();
            int idx = -1, dfidx = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            // Standard is the fallback entry and ECO the alternative.
            GetSubcMethodList_Fill(result, enSubcMethod.Standard, ref idx);
            dfidx = idx;
            GetSubcMethodList_Fill(result, enSubcMethod.ECO, ref idx);
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = dfidx;
                result.WarningAutoChange = true;
            }
            return result;
        }
        public override GetCapacityRegulationListResult GetCapacityRegulationList()
        {
            GetCapacityRegulationListResult result = new GetCapacityRegulationListResult();
            int idx = -1, dfidx = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            // The list is visible only for the BIM and ACP user groups. The value 100 is always
            // present and is the fallback. The values 75 and 50 are added only in manual mode, for
            // those same groups.
            result.Visible = (Options.UserGroup == enUserGroup.BIM || Options.UserGroup == enUserGroup.ACP);
            GetCapacityRegulationList_Fill(result, 100, ref idx);
            dfidx = idx;
            if (!Input.Flags_PreselCapa)
            {
                if (Options.UserGroup == enUserGroup.BIM || Options.UserGroup == enUserGroup.ACP)
                {
                    GetCapacityRegulationList_Fill(result, 75, ref idx);
                    GetCapacityRegulationList_Fill(result, 50, ref idx);
                }
            }
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = dfidx;
                result.WarningAutoChange = true;
            }
            return result;
        }
        // ----------------------------------------------------
        public override double GetCapacityEdit_CapaSI()
        {
            // Default capacity that GetCapacityEdit writes on reset when IP units are off.
            return 1500;
        }
        /// <summary>
        /// IP counterpart of GetCapacityEdit_CapaSI.
        /// </summary>
        public override double GetCapacityEdit_CapaIP()
        {
            return 5000;
        }
        public override EditResult GetCapacityEdit(bool reset = true)
        {
            // The default is written into Input.Capacity before the base call, so the base edit
            // sees the reset value.
            if (reset)
            {
                if (Input.Flags_IPUnits == false)
                {
                    Input.Capacity = GetCapacityEdit_CapaSI();
                }
                else
                {
                    Input.Capacity = GetCapacityEdit_CapaIP();
                }

            }
            return base.GetCapacityEdit(reset);
        }
        /// <summary>
        /// The range is -200 to 200. GetEdit_CheckMinMax takes reset by ref, so it can switch this
        /// call onto the reset path. That path fills the default pair -10 and 20; otherwise the
        /// stored Temp0 is kept. The resulting value is written back to Input.Temp0 in both cases.
        /// </summary>
        public override EditResult GetTemp0Edit(bool reset = true)
        {
            EditResult result = new EditResult();
            result.Min = -200;
            result.Max = 200;
            this.GetEdit_CheckMinMax(result, ref reset, Input.Temp0);
            if (reset)
            {
                this.GetEdit_Fill(result, -10, 20); // Änderungsmarker ACP_06
            }
            else
            {
                result.Value = Input.Temp0;
            }
            result.Text = Dbl2Str(result.Value, -1, true);
            result.Unit = Units(enUnits.T);
            Input.Temp0 = result.Value;
            return result;
        }
        /// <summary>
        /// Same pattern as GetTemp0Edit, with the default pair 45 and 120, writing back to
        /// Input.TempCond.
        /// </summary>
        public override EditResult GetTempCondEdit(bool reset = true)
        {
            EditResult result = new EditResult();
            result.Min = -200;
            result.Max = 200;
            this.GetEdit_CheckMinMax(result, ref reset, Input.TempCond);
            if (reset)
            {
                this.GetEdit_Fill(result, 45, 120); // Änderungsmarker ACP_06
            }
            else
            {
                result.Value = Input.TempCond;
            }
            result.Text = Dbl2Str(result.Value, -1, true);
            result.Unit = Units(enUnits.T);
            Input.TempCond = result.Value;
            return result;
        }
        /// <summary>
        /// Relative liquid temperature default for SI. The IP value below is 1.8 times this one.
        /// </summary>
        public override double GetTempLiquidEdit_relSI()
        {
            return 2;
        }
        public override double GetTempLiquidEdit_relIP()
        {
            return 3.6;
        }
        /// <summary>
        /// Adds R449A after the base entries and forces NewItemIndex to 0. The first entry of the
        /// combined list is therefore selected, whatever the reset flag.
        /// </summary>
        public override GetRefrigerantsListResult GetRefrigerantsList(bool reset = false)
        {
            int cnt = -1;
            GetRefrigerantsListResult refrigerantsList = base.GetRefrigerantsList(reset);
            GetRefrigerantsList_Fill(refrigerantsList, enRef.R449A, ref cnt);
            refrigerantsList.NewItemIndex = 0;
            return refrigerantsList;
        }
        /// <summary>
        /// abs true returns the absolute suction temperature default: 20 with SI, 65 otherwise.
        /// Otherwise the relative value is 1 with SI and 2 otherwise, for every subcooling method.
        /// </summary>
        public override double GetTempSuctionEdit_Value(bool abs, bool si)
        {
            if (abs)
            {
                return si ? 20 : 65;
            }
            else
            {
                if (Input.SubcMethod == enSubcMethod.ECO)
                {
                    return si ? 1 : 2;
                }
                else
                {
                    return si ? 1 : 2;
                }
            }
        }
        /// <summary>
        /// Grants a requested reset when the refrigerant crossed to or from R449A relative to
        /// Input.LastRefrigerant, or when refchanged is false. Example: with refchanged true and
        /// R449A as both current and last refrigerant, it returns false. After a suction mode
        /// change (refchanged false) it returns true. Without reset it returns false.
        /// </summary>
        public override bool GetTempSuctionEdit_Reset(bool reset)
        {
            bool result = false;
            if (reset)
            {
                if ((Input.Refrigerant == enRef.R449A && Input.LastRefrigerant != enRef.R449A) ||
                    (Input.Refrigerant != enRef.R449A && Input.LastRefrigerant == enRef.R449A) ||
                    !refchanged)
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// SuctionTemp is the default and SuctionSuperheat the alternative. A reset is honoured
        /// only when the refrigerant crossed to or from R449A; otherwise the existing selection
        /// stays unless none matched. The chosen mode is written to Input.SucTempMode.
        /// </summary>
        public override GetSucTempModeListResult GetSucTempModeList(bool reset = true)
        {
            GetSucTempModeListResult result = new GetSucTempModeListResult();
            int idx = -1,  dfidx = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            GetSucTempModeList_Fill(result, enSucTempMode.SuctionTemp, ref idx);
            dfidx = idx;
            GetSucTempModeList_Fill(result, enSucTempMode.SuctionSuperheat, ref idx);
            bool reset2 = false;
            if(reset)
            {
                if((Input.Refrigerant == enRef.R449A && Input.LastRefrigerant != enRef.R449A)||
                    (Input.Refrigerant != enRef.R449A && Input.LastRefrigerant == enRef.R449A))
                {
                    reset2 = true;
                }
            }
            if ((result.NewItemIndex < 0) || reset2)
            {
                result.NewItemIndex = dfidx;
                result.WarningAutoChange = true;
            }
            Input.SucTempMode = result.Data[result.NewItemIndex].type;
            return result;
        }
        /// <summary>
        /// Default maximum discharge gas temperature for SI; the IP default below is 175.
        /// </summary>
        protected override double GetMaxDischargeGasTempEdit_DefSI()
        {
            return 80;
        }
        protected override double GetMaxDischargeGasTempEdit_DefIP()
        {
            return 175;
        }
        // ----------------------------------------------------
        public override GetMotorListResult GetMotorList()
        {
            // Adds one motor entry whose arguments depend on the power frequency. A frequency
            // other than 50 or 60 Hz leaves the list as created. NewItemIndex is fixed at 0.
            GetMotorListResult result = new GetMotorListResult();
            int idx = -1;
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            switch (Input.PowerFrequence)
            {
                case enPowerFrequence.Hertz50:
                    GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 400, "", ref idx);
                    break;
                case enPowerFrequence.Hertz60:
                    GetMotorList_Fill(result, 200, enMotorWindingType.undefined, 400, "", ref idx);
                    break;
            }
            result.NewItemIndex = 0;
            return result;
        }
		// ----------------------------------------------------
        public override enOpMode OpModeFromDLL(int i, string type)
        {
            // Maps the numeric mode from the calculation: 1 is Standard, 2 and 3 are ECO, 4 is FU,
            // and anything else is Standard.
            enOpMode denOpMode = enOpMode.undefined;
            switch(i)
            {
                case 1:
                    denOpMode = enOpMode.HSCS_Standard;
                    break;
                case 2:
                    denOpMode = enOpMode.HSCS_ECO;
                    break;
                case 3:
                    denOpMode = enOpMode.HSCS_ECO;
                    break;
                case 4:
                    denOpMode = enOpMode.HSCS_FU;
                    break;
                default:
                    denOpMode = enOpMode.HSCS_Standard;
                    break;
            }
            return denOpMode;
        }
		// ----------------------------------------------------
		public override GetDocResult GetDoc(string typ)
		{
            return base.GetDoc(typ);
        }
        // ----------------------------------------------------
        public override string GetProductImg(bool url, bool getProductImgName = false)
        {
            // The same image is used for every configuration. The flags pick a web path, the bare
            // file name or a path under GlobalOptions.PathToImagesDirectory, and url is checked
            // first.
            string imgName = "ACP_06_01F_G_3C_S_LM_0.jpg";
            if (url)
            {
                return "/websoftware/img/products/" + imgName;
            }
            else if(getProductImgName)
            {
                return imgName;
            }
            else
            {
                return GlobalOptions.PathToImagesDirectory + @"products/" + imgName;
            }
        }
        public override string GetLimitsDrawingData_Limitclass(string compr)
        {
            // Picks the limit class from the compressor name prefix. Names that pass the first
            // prefix test get a -K class and all others a -N class; within each, the longer 95
            // prefix selects the 95 variant. compr must not be null, because StartsWith is called
            // on it.
            string limitClass = "ACP";
            if (compr.StartsWith("OSK"))
            {
                if (compr.StartsWith("OSKA95"))
                {
                    limitClass = "ACP95-K";
                }
                else
                {
                    limitClass = "ACP-K";
                }
            }
            else
            {
                if (compr.StartsWith("OSNA95"))
                {
                    limitClass = "ACP95-N";
                }
                else
                {
                    limitClass = "ACP-N";
                }
            }
            return limitClass;
        }
        public override string GetLimitsDrawingData_Opmode(string compr)
        {
            // Every subcooling method except natural subcooling uses the ECO limits.
            return Input.AcpSubcoolingMethod != enSubcMethod.naturalSC ? "ECO" : "STD";
        }
        // ----------------------------------------------------
        public override string GetSchemaDrawing_T7()
        {
            
            // -200 serves as a not-set marker. With no results, or when the first result's liquid
            // temperature is -200 or less, the label is "n/a". Otherwise the first result's
            // TempLiquid is formatted for schema point 7.
            string val = "n/a";
            double tf = -200;
            if(Output.CalcResList.Count>0)
            {
                tf = Output.CalcResList[0].TempLiquid;
            }
            if (tf > -200)
            {
                val = GetSchemaDrawing_Temp(7, tf, enUnits.T);
            }
            return val;
        }
        public override string GetSchemaDrawing_TL()
        {
            // Same marker logic as GetSchemaDrawing_T7, but it reads o_TL of the first result
            // directly.
            string val = "n/a";
            double tf = -200;
            if (Output.CalcResList.Count > 0)
            {
                tf = Output.CalcResList[0].ACPData.o_PerformanceData.o_TL;
            }
            if (tf > -200)
            {
                val = GetSchemaDrawing_Temp(-1, tf, enUnits.T);
            }
            return val;
        }
        public override SchemaDrawingDataResult GetSchemaDrawing_Points()
        {
            // The schema file follows AcpSubcoolingMethod: the natural subcooling drawing, the
            // open eco drawing, or the closed eco drawing for any other value. The fixed points
            // are placed by coordinate pairs, and tTL is added for the eco methods. When
            // Input.SubcMethod is ECO, more points are added and the eco drawing is chosen
            // whatever AcpSubcoolingMethod holds.
            SchemaDrawingDataResult result = new SchemaDrawingDataResult();
            result.FileName = Input.AcpSubcoolingMethod == enSubcMethod.naturalSC ? "schema_os_acp_stnd_oilc" :
                Input.AcpSubcoolingMethod == enSubcMethod.openECO ? "schema_os_acp_open_eco_oilc" :
                "schema_os_acp_eco_oilc";
            result.AddPoint(enSchemaPoint.note, "", 2, 216);
            result.AddPoint(enSchemaPoint.t1, "", 352, 144);
            result.AddPoint(enSchemaPoint.t3, "", 352, 73);
            result.AddPoint(enSchemaPoint.t5, "", 115, 64);
            result.AddPoint(enSchemaPoint.t9, "", 250, 216);
            result.AddPoint(enSchemaPoint.t8, "", 140, 210);
            result.AddPoint(enSchemaPoint.t7, "", 2, 128);
            if (Input.AcpSubcoolingMethod != enSubcMethod.naturalSC)
            {
                result.AddPoint(enSchemaPoint.tTL, "", 175, 216);
            }
            if(Input.SubcMethod == enSubcMethod.ECO)
            {
                result.AddPoint(enSchemaPoint.t8, "", 135, 205);
                result.FileName = "schema_os_acp_eco_oilc";
                result.AddPoint(enSchemaPoint.t21, "", 190, 110);
                result.AddPoint(enSchemaPoint.t31, "", 290, 80);
            }
            return result;
        }
        public override UILogicBase GetUILogic()
        {
            // Each call returns a new UILogicACP bound to this calculation.
            return new UILogicACP(this);
        }
        public override void GetCapTabRange()
		{
			// Defaults are reloaded only when the stored range has no unit system or a different
			// one, or when the condensing lists are missing or empty. Otherwise the user's range
			// and result selection are kept. On reload, the result columns are reset to the nine
			// fixed keys, in this order.
			if (Input.CapTab_UnitSystem == "" || 
                Input.CapTab_UnitSystem != Options.UnitSystem.ToString() || 
                Input.CapTab_TempCond == null || 
                Input.CapTab_TempCond.Count == 0 || 
                Input.CapTab_TempCond_List == null || 
                Input.CapTab_TempCond_List.Count == 0)
            {
                GetCapTabRange_Default();
                Input.CapTab_Results.Clear();
                Input.CapTab_Results.Add("Q");
			    Input.CapTab_Results.Add("P");
			    Input.CapTab_Results.Add("COP");
			    Input.CapTab_Results.Add("MLP");
			    Input.CapTab_Results.Add("MHP");
			    Input.CapTab_Results.Add("QA");
			    Input.CapTab_Results.Add("TL");
			    Input.CapTab_Results.Add("PE");
			    Input.CapTab_Results.Add("QS");
            }
		}
		
		/// <summary>
		/// With reset, the flag is forced on; the current flag is returned either way.
		/// </summary>
		internal override bool GetAcpPreselCapa(bool reset)
		{
			if(reset)
			{
				Input.Flags_PreselCapa = true;
			}
			return Input.Flags_PreselCapa;
		}
		
		/// <summary>
		/// Acts only on an actual change. Switching preselection on resets the application to All,
		/// the compressor count to 0 (auto) and the three motor sizes to 0. Switching it off leaves
		/// those inputs as they are.
		/// </summary>
		internal override void SetAcpPreselCapa(bool preselCapa)
		{
			if(preselCapa!=Input.Flags_PreselCapa)
			{
				base.SetAcpPreselCapa(preselCapa);
				if(preselCapa)
				{
					Input.AcpApplication = enAcpApplication.All;
					Input.AcpCompressorCount = 0;
					Input.AcpMotorSize[0] = 0;
					Input.AcpMotorSize[1] = 0;
					Input.AcpMotorSize[2] = 0;
				}
			}
		}
		
		/// <summary>
		/// Preselection labels the All entry as auto mode and manual mode labels it as all; its
		/// value is All in both. When the stored application matches no entry, entry 0 is selected
		/// and written back.
		/// </summary>
		internal override GetGenericListResult<enAcpApplication> GetAcpApplications(bool reset)
        {
            GetGenericListResult<enAcpApplication> result = base.GetAcpApplications(reset);
            if (reset)
            {
                Input.AcpApplication = enAcpApplication.All;
            }
            if (Input.Flags_PreselCapa)
            {
                result.Add("ACP_Auto_Mode", enAcpApplication.All, Input.AcpApplication); // AUTO
            }
            else
            {
                result.Add("ACP_All", enAcpApplication.All, Input.AcpApplication); // ALL
            }
            result.Add("ACP_Medium_Temp", enAcpApplication.MediumTemperature, Input.AcpApplication); // MEDIUM TEMP
            result.Add("ACP_Low_Temp", enAcpApplication.LowTemperature, Input.AcpApplication); // LOW TEMP
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = 0;
                Input.AcpApplication = result.Data[0].value;
            }
            return result;
        }

        /// <summary>
        /// Reset gives 0 (auto) in preselection mode and 2 in manual mode. The auto entry exists
        /// only in preselection, so a stored 0 in manual mode matches nothing. It then falls back
        /// to entry 0, which is written into Input.AcpCompressorCount.
        /// </summary>
        internal override GetGenericListResult<int> GetAcpCompressorCount(bool reset)
        {
            GetGenericListResult<int> result = base.GetAcpCompressorCount(reset);
            if (reset)
            {
                Input.AcpCompressorCount = Input.Flags_PreselCapa ? 0 : 2;
            }
            if (Input.Flags_PreselCapa)
            {
                result.Add("ACP_Auto_Mode", 0, Input.AcpCompressorCount);
            }
            for(int i = 2; i <= 3; i++)
            {
                result.Add(i.ToString(), i, Input.AcpCompressorCount, false);
            }
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = 0;
                Input.AcpCompressorCount = result.Data[0].value;
            }
            return result;
        }

        /// <summary>
        /// Defaults to the last type in the list, on reset or when the stored type is absent. An
        /// empty list leaves Input.ComprType unchanged.
        /// </summary>
        internal override GetComprListResult GetAcpCompressorList(bool reset)
        {
            var result = GetComprList();
            if (result.Data.Count > 0)
            {
                if (reset || result.NewItemIndex < 0)
                {
                    result.NewItemIndex = result.Data.Count - 1;
                    Input.ComprType = result.Data[result.NewItemIndex].type;
                }
            }
            return result;
        }

        /// <summary>
        /// Three choices; the enum value One is shown as the With option. No fallback is applied
        /// when the stored mode matches none of them.
        /// </summary>
        internal override GetGenericListResult<enAcpVsdMode> GetAcpVsdModeList(bool reset)
        {
            GetGenericListResult<enAcpVsdMode> result = base.GetAcpVsdModeList(reset);
            if (reset)
            {
                Input.AcpVsdMode = enAcpVsdMode.Auto;
            }
            result.Add("ACP_Auto_Mode",enAcpVsdMode.Auto, Input.AcpVsdMode);
            result.Add("ACP_Without", enAcpVsdMode.Without, Input.AcpVsdMode);
            result.Add("ACP_With", enAcpVsdMode.One, Input.AcpVsdMode);
            return result;
        }
        
        /// <summary>
        /// Preselection mode adds one auto entry carrying the current setting and forces
        /// NewItemIndex to 0. That entry is hidden only for the third compressor when the count is
        /// exactly 2. Manual mode lets compressor 0 be fixed or use any of the three VSD ranges.
        /// The other compressors may be fixed; when compressor 0 runs a VSD, they also get 25-50
        /// and 25-60, plus 20-70 if compressor 0 uses 20-70. Example: compressor 0 at VSD_25_60
        /// gives the others fixed, 25_50 and 25_60.
        /// </summary>
        internal override GetGenericListResult<enAcpMotorSetting> GetAcpMotorSettings(bool reset, int compr)
        {
            GetGenericListResult<enAcpMotorSetting> result = base.GetAcpMotorSettings(reset, compr);
            if(Input.Flags_PreselCapa)
            {
                result.Add("ACP_Auto_Mode", Input.AcpMotorSetting[compr], Input.AcpMotorSetting[compr]);
                result.NewItemIndex = 0;
                result.Visible = compr < 2 || Input.AcpCompressorCount != 2;
            }
            else
            {
                if(reset)
                {
                    if (compr == 0)
                    {
                        Input.AcpMotorSetting[compr] = enAcpMotorSetting.VSD_20_70;
                    }
                    else if (compr == 1)
                    {
                        Input.AcpMotorSetting[compr] = enAcpMotorSetting.FixedPowerFrequence;
                    }
                    else
                    {
                        Input.AcpMotorSetting[compr] = enAcpMotorSetting.FixedPowerFrequence;
                    }
                }
                result.Add(Converter.AcpMotorSetting(enAcpMotorSetting.FixedPowerFrequence, Input.PowerFrequence), enAcpMotorSetting.FixedPowerFrequence, Input.AcpMotorSetting[compr], false);
                if(compr==0)
                {
                    result.Add(Converter.AcpMotorSetting(enAcpMotorSetting.VSD_25_50, Input.PowerFrequence), enAcpMotorSetting.VSD_25_50, Input.AcpMotorSetting[compr], false);
                    result.Add(Converter.AcpMotorSetting(enAcpMotorSetting.VSD_25_60, Input.PowerFrequence), enAcpMotorSetting.VSD_25_60, Input.AcpMotorSetting[compr], false);
                    result.Add(Converter.AcpMotorSetting(enAcpMotorSetting.VSD_20_70, Input.PowerFrequence), enAcpMotorSetting.VSD_20_70, Input.AcpMotorSetting[compr], false);
                }
                else
                {
                    if (Input.AcpMotorSetting[0] != enAcpMotorSetting.FixedPowerFrequence)
                    {
                        result.Add(Converter.AcpMotorSetting(enAcpMotorSetting.VSD_25_50, Input.PowerFrequence), enAcpMotorSetting.VSD_25_50, Input.AcpMotorSetting[compr], false);
                        result.Add(Converter.AcpMotorSetting(enAcpMotorSetting.VSD_25_60, Input.PowerFrequence), enAcpMotorSetting.VSD_25_60, Input.AcpMotorSetting[compr], false);
                        if (Input.AcpMotorSetting[0] == enAcpMotorSetting.VSD_20_70)
                        {
                            result.Add(Converter.AcpMotorSetting(enAcpMotorSetting.VSD_20_70, Input.PowerFrequence), enAcpMotorSetting.VSD_20_70, Input.AcpMotorSetting[compr], false);
                        }
                    }
                }
                // A stored setting that is not offered falls back to entry 0, which is written
                // back into Input.AcpMotorSetting[compr].
                if (result.NewItemIndex < 0)
                {
                    result.NewItemIndex = 0;
                    Input.AcpMotorSetting[compr] = result.Data[0].value;
                }
                // In manual mode, the control is visible only for compressors within
                // AcpCompressorCount.
                result.Visible = compr < Input.AcpCompressorCount;
            }
            return result;
        }
        
        /// <summary>
        /// Visible unless this is the third compressor with a count of exactly 2. An auto entry
        /// with value 0 is added first. In manual mode, SACP_GetMotorList then adds the available
        /// sizes with the Pe unit; errors and exceptions from that call are swallowed, leaving only
        /// the auto entry. On reset, or when the stored size matches nothing, entry 0 is chosen and
        /// written to Input.AcpMotorSize[compr].
        /// </summary>
        internal override GetGenericListResult<double> GetAcpMotorList(bool reset, int compr)
        {
            GetGenericListResult<double> result = base.GetAcpMotorList(reset, compr);
            result.Visible = compr < 2 || Input.AcpCompressorCount != 2;
            if (result.Visible)
            {
                result.Add("ACP_Auto_Mode", 0, 0);
                if (!Input.Flags_PreselCapa)
                {
                    SACP_GetMotorList tdata = new SACP_GetMotorList(Input, compr);
                    try
                    {
                        tdata.Invoke();
                        if (tdata.Error == 0 && tdata.Output.o_MotorList.Length != 0)
                        {
                            for (int i = 0; i < tdata.Output.o_MotorList.Length; i++)
                            {
                                var d = tdata.Output.o_MotorList[i];
                                string sizetxt = d.ToString() + " " + Converter.Units(enUnits.Pe, Input.Flags_IPUnits);
                                result.Add(sizetxt, d, Input.AcpMotorSize[compr], false);
                                result.Visible = compr < 2 || Input.AcpCompressorCount != 2;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                if (result.NewItemIndex < 0 || reset)
                {
                    result.NewItemIndex = 0;
                    Input.AcpMotorSize[compr] = result.Data[0].value;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Preselection mode returns a fixed, disabled auto field. Manual mode sets the range from
        /// the motor setting: 25-50, 25-60 or 20-70, or the mains frequency for any other setting.
        /// On reset, the range maximum is stored. The text truncates the value to an integer, so
        /// 47.8 shows as 47.
        /// </summary>
        internal override EditResult GetAcpCompressorFrequency(bool reset, int compr)
        {
            EditResult result = base.GetAcpCompressorFrequency(reset, compr);
            if (Input.Flags_PreselCapa)
            {
                result.Min = 20;
                result.Max = 70;
                result.Value = 70;
                result.Text = DataBase.Token("ACP_Auto_Mode", Options.Lang);
                result.Enabled = false;
            }
            else
            {
                switch (Input.AcpMotorSetting[compr])
                {
                    case enAcpMotorSetting.VSD_25_50:
                        result.Min = 25;
                        result.Max = 50;
                        if (reset)
                        {
                            Input.AcpCompressorFrequency[compr] = result.Max;
                        }
                        break;
                    case enAcpMotorSetting.VSD_25_60:
                        result.Min = 25;
                        result.Max = 60;
                        if (reset)
                        {
                            Input.AcpCompressorFrequency[compr] = result.Max;
                        }
                        break;
                    case enAcpMotorSetting.VSD_20_70:
                        result.Min = 20;
                        result.Max = 70;
                        if (reset)
                        {
                            Input.AcpCompressorFrequency[compr] = result.Max;
                        }
                        break;
                    default:
                        result.Min = result.Max = Converter.PowerFreqHz(Input.PowerFrequence);
                        break;
                }
                result.Value = Input.AcpCompressorFrequency[compr];
                // The clamp writes back to Input as well, so the stored frequency is corrected,
                // not just the displayed value. Example: a stored 60 with VSD_25_50 becomes 50.
                if(result.Value < result.Min)
                {
                    result.Value = Input.AcpCompressorFrequency[compr] = result.Min;
                }
                else if (result.Value > result.Max)
                {
                    result.Value = Input.AcpCompressorFrequency[compr] = result.Max;
                }
                else
                {
                    result.Unit = Units(enUnits.rpm);
                }
                result.Text = string.Format("{0} {1}", (int)result.Value, result.Unit);
                // Enabled only for compressors within the count whose setting is not the enum's
                // zero value.
                result.Enabled = compr < Input.AcpCompressorCount && Input.AcpMotorSetting[compr] != 0;
            }
            return result;
        }

        /// <summary>
        /// Offers one or two condensing points in manual mode; preselection mode forces the count
        /// to 1 and offers only 1. A stored count that matches nothing falls back to entry 0.
        /// </summary>
        internal void GetAcpOpPointCountTC(GetGenericListResult<int> result, bool reset)
        {
            int min = 1;
            int max = 2;
            if (reset)
            {
                Input.AcpOpPointCountTC = 1; 
            }
            if (Input.Flags_PreselCapa)
            {
                Input.AcpOpPointCountTC = 1;
                min = 1;
                max = 1;
            }
            for (int i = min; i <= max; i++)
            {
                result.Add(i.ToString(), i, Input.AcpOpPointCountTC, false);
            }
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = 0;
                Input.AcpOpPointCountTC = result.Data[0].value;
            }
        }

        /// <summary>
        /// Same rule as GetAcpOpPointCountTC, for the evaporating side.
        /// </summary>
        internal void GetAcpOpPointCountT0(GetGenericListResult<int> result, bool reset)
        {
            int min = 1;
            int max = 2;
            if (reset)
            {
                Input.AcpOpPointCountT0 = 1;
            }
            if (Input.Flags_PreselCapa)
            {
                Input.AcpOpPointCountT0 = 1;
                min = 1;
                max = 1;
            }
            for (int i = min; i <= max; i++)
            {
                result.Add(i.ToString(), i, Input.AcpOpPointCountT0, false);
            }
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = 0;
                Input.AcpOpPointCountT0 = result.Data[0].value;
            }
        }

        /// <summary>
        /// tc selects the condensing list, otherwise the evaporating list. Both helpers fill the
        /// base result in place.
        /// </summary>
        internal override GetGenericListResult<int> GetAcpOpPointCount(bool reset, bool tc)
        {
            GetGenericListResult<int> result = base.GetAcpOpPointCount(reset, tc);
            if(tc)
            {
                GetAcpOpPointCountTC(result, reset);
            }
            else
            {
                GetAcpOpPointCountT0(result, reset);
            }
            return result;
        }
        
        /// <summary>
        /// Range and defaults depend on Options.IpUnits: -60 to 80 with defaults 15 and 70, or -50
        /// to 25 with defaults -10 and -30. Point 0 gets the first default and any later point the
        /// second. The stored value is not clamped here. The field is enabled only for indices
        /// below AcpOpPointCountT0. The #.# format drops trailing zeros and shows 0 as an empty
        /// string; for example, -10 becomes "-10".
        /// </summary>
        private void GetAcpOpPointT0(EditResult result, bool reset, int opPointIndex)
		{
            if(Options.IpUnits)
            {
                result.Min = -60;
                result.Max = 80;
                if (reset)
                {
                    if (opPointIndex == 0)
                    {
                        Input.SetAcpT0(opPointIndex, 15);
                    }
                    else
                    {
                        Input.SetAcpT0(opPointIndex, 70);
                    }
                }
            }
            else
            {
                result.Min = -50;
                result.Max = 25;
                if (reset)
                {
                    if (opPointIndex == 0)
                    {
                        Input.SetAcpT0(opPointIndex, -10);
                    }
                    else
                    {
                        Input.SetAcpT0(opPointIndex, -30);
                    }
                }
            }
            result.Enabled = opPointIndex < Input.AcpOpPointCountT0;
            result.Unit = Converter.Units(enUnits.T, Input.Flags_IPUnits);
            result.Value = Input.GetAcpT0(opPointIndex);
            result.Text = result.Value.ToString("#.#");
        }
		
		/// <summary>
		/// Condensing counterpart: 50 to 140 with defaults 104 and 120, or 10 to 60 with defaults
		/// 40 and 50. It is enabled below AcpOpPointCountTC and formatted with Dbl2Str.
		/// </summary>
		private void GetAcpOpPointTC(EditResult result, bool reset, int opPointIndex)
		{
            if (Options.IpUnits)
            {
                result.Min = 50;
                result.Max = 140;
                if (reset)
                {
                    if (opPointIndex == 0)
                    {
                        Input.SetAcpTC(opPointIndex, 104);
                    }
                    else
                    {
                        Input.SetAcpTC(opPointIndex, 120);
                    }
                }
            }
            else
            {
                result.Min = 10;
                result.Max = 60;
                if (reset)
                {
                    if (opPointIndex == 0)
                    {
                        Input.SetAcpTC(opPointIndex, 40);
                    }
                    else
                    {
                        Input.SetAcpTC(opPointIndex, 50);
                    }
                }
            }
            result.Enabled = opPointIndex < Input.AcpOpPointCountTC;
            result.Unit = Converter.Units(enUnits.T, Input.Flags_IPUnits);
			result.Value = Input.GetAcpTC(opPointIndex);
			result.Text = Dbl2Str(result.Value, -1, true);
        }
        
        /// <summary>
        /// Routes to the condensing or the evaporating helper, which fill the base result in place.
        /// </summary>
        internal override EditResult GetAcpOpPoint(bool reset, int opPointIndex, bool tc)
		{
            EditResult result = base.GetAcpOpPoint(reset, opPointIndex, tc);
            if (tc)
            {
                GetAcpOpPointTC(result, reset, opPointIndex);
            }
            else
            {
                GetAcpOpPointT0(result, reset, opPointIndex);
            }
			return result;
        }

		/// <summary>
		/// The auto entry uses the localized token as both its text and its stored value. After a
		/// language change, the stored auto text no longer matches, so the fallback picks entry 0
		/// and writes the new language's text back. Manual mode adds three fixed separator types.
		/// </summary>
		internal override GetGenericListResult<string> GetAcpOilSeparator(bool reset)
		{
            string element = DataBase.Token("ACP_Auto_Mode", Options.Lang);
            GetGenericListResult<string> result = base.GetAcpOilSeparator(reset);
            if (reset)
            {
                Input.AcpOilSeparator = element;
            }
			result.Add(element, element, Input.AcpOilSeparator, false);
            if(!Input.Flags_PreselCapa)
            {
                result.Add("OAHC65051A", "OAHC65051A", Input.AcpOilSeparator, false);
                result.Add("OAHC80051A", "OAHC80051A", Input.AcpOilSeparator, false);
                result.Add("OAHC100051A", "OAHC100051A", Input.AcpOilSeparator, false);
            }
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = 0;
                Input.AcpOilSeparator = result.Data[0].value;
            }
            return result;
        }

		/// <summary>
		/// Same scheme as GetAcpOilSeparator: a localized auto value, plus six fixed cooler types
		/// in manual mode.
		/// </summary>
		internal override GetGenericListResult<string> GetAcpOilCooler(bool reset)
		{
            string element = DataBase.Token("ACP_Auto_Mode", Options.Lang);
            GetGenericListResult<string> result = base.GetAcpOilCooler(reset);
            if (reset)
            {
                Input.AcpOilCooler = element;
            }
            result.Add(element, element, Input.AcpOilCooler, false);
            if (!Input.Flags_PreselCapa)
            {
                result.Add("3HH-78/3/1", "3HH-78/3/1", Input.AcpOilCooler, false);
                result.Add("3HH-116/3/1", "3HH-116/3/1", Input.AcpOilCooler, false);
                result.Add("3HH-168/3/1", "3HH-168/3/1", Input.AcpOilCooler, false);
                result.Add("3HH-222/3/1", "3HH-222/3/1", Input.AcpOilCooler, false);
                result.Add("4HH-168/2/1", "4HH-168/2/1", Input.AcpOilCooler, false);
                result.Add("4HH-248/2/1", "4HH-248/2/1", Input.AcpOilCooler, false);
            }
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = 0;
                Input.AcpOilCooler = result.Data[0].value;
            }
            return result;
        }

        /// <summary>
        /// Water is the reset value. A stored coolant that is not among the three entries falls
        /// back to entry 0.
        /// </summary>
        internal override GetGenericListResult<enCoolant> GetAcpOilCoolerCoolant(bool reset)
        {
            GetGenericListResult<enCoolant> result = base.GetAcpOilCoolerCoolant(reset);
            if (reset)
            {
                Input.AcpOilCoolerCoolant = enCoolant.Water;
            }
            result.Add(DataBase.Token("ACP_Water", Options.Lang), enCoolant.Water, Input.AcpOilCoolerCoolant, false);
            result.Add(DataBase.Token("ACP_PropylenGlykol", Options.Lang), enCoolant.PropylenGlykol, Input.AcpOilCoolerCoolant, false);
            result.Add(DataBase.Token("ACP_EthylenGlykol", Options.Lang), enCoolant.EthylenGlyKol, Input.AcpOilCoolerCoolant, false);
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = 0;
                Input.AcpOilCoolerCoolant = result.Data[0].value;
            }
            return result;
        }

        /// <summary>
        /// The flag decides whether AcpGetOilCoolerCoolantFlagValue edits the coolant outlet
        /// temperature or the coolant volume flow. OutletTemp is the reset value.
        /// </summary>
        internal override GetGenericListResult<enAcpOilCoolerFlag> AcpGetOilCoolerCoolantFlag(bool reset)
        {
            GetGenericListResult<enAcpOilCoolerFlag> result = base.AcpGetOilCoolerCoolantFlag(reset);
            if(reset)
            {
                Input.AcpOilCoolerCoolantFlag = enAcpOilCoolerFlag.OutletTemp;
            }
            result.Add(DataBase.Token("ACP_Oil_Cooler_Coolant_Out", Options.Lang), enAcpOilCoolerFlag.OutletTemp, Input.AcpOilCoolerCoolantFlag, false);
            result.Add(DataBase.Token("ACP_Oil_Cooler_Coolant_Vol", Options.Lang), enAcpOilCoolerFlag.Volume, Input.AcpOilCoolerCoolantFlag, false);
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = 0;
                Input.AcpOilCoolerCoolantFlag = result.Data[0].value;
            }
            return result;
        }
        
        /// <summary>
        /// Reset selects openECO, whereas InitInputData starts with closedEco. The entries hold
        /// localized text, which GetPresetList shows without another lookup. An unmatched stored
        /// method falls back to entry 0.
        /// </summary>
        internal override GetGenericListResult<enSubcMethod> GetAcpSubcoolingMethod(bool reset)
		{
            GetGenericListResult<enSubcMethod> result = base.GetAcpSubcoolingMethod(reset);
            string token = DataBase.Token("ACP_Natural_Subcooling", Options.Lang);
            if(reset)
            {
                Input.AcpSubcoolingMethod = enSubcMethod.openECO;
            }
			result.Add(token, enSubcMethod.naturalSC, Input.AcpSubcoolingMethod, false);
            token = DataBase.Token("ACP_Open_Eco", Options.Lang);
            result.Add(token, enSubcMethod.openECO, Input.AcpSubcoolingMethod, false);
            token = DataBase.Token("ACP_Closed_Eco", Options.Lang);
            result.Add(token, enSubcMethod.closedEco, Input.AcpSubcoolingMethod, false);
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = 0;
                Input.AcpSubcoolingMethod = result.Data[0].value;
            }
            return result;
        }

        /// <summary>
        /// LiquidSubcooling is the reset value and the first entry added. An unmatched stored mode
        /// falls back to entry 0.
        /// </summary>
        internal override GetGenericListResult<enLiqTempMode> AcpGetLiqTempSubcModeList(bool reset)
        {
            GetGenericListResult<enLiqTempMode> result = base.AcpGetLiqTempSubcModeList(reset);
            if (reset)
            {
                Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
            }
            result.Add("ACP_Subcooling", enLiqTempMode.LiquidSubcooling, Input.LiqTempMode);
            result.Add("ACP_Liquid_Temp", enLiqTempMode.LiquidTemp, Input.LiqTempMode);
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = 0;
                Input.LiqTempMode = result.Data[0].value;
            }
            return result;
        }

        /// <summary>
        /// forTechData true lists ACP type names: one key per distinct o_Typ among the results.
        /// With no results it uses the designation from SACP_GetAcpDesignation; a non-zero error
        /// there adds nothing, and an exception adds Input.ComprType. forTechData false lists
        /// compressor names, up to three per result, skipping duplicates, or Input.ComprType when
        /// there are no results. Each key equals its value.
        /// </summary>
        public override SortedDictionary<string, string> GetListOfUsedProducts(bool ignoreAcc = false, enCO2Step co2 = enCO2Step.undefined, bool forTechData = false)
        {
            SortedDictionary<string, string> result = new SortedDictionary<string, string>();
            if (forTechData)
            {
                if (Output != null && Output.CalcResList != null && Output.CalcResList.Count > 0)
                {
                    for (int i = 0; i < Output.CalcResList.Count; i++)
                    {
                        string type = Output.CalcResList[i].ACPData.o_PerformanceData.o_Typ;
                        if (!result.ContainsKey(type))
                        {
                            result.Add(type, type);
                        }
                    }
                }
                else
                {
                    SACP_GetAcpDesignation calcObj = new SACP_GetAcpDesignation(Input, Options);
                    try
                    {
                        calcObj.Invoke();
                        if (calcObj.Error == 0)
                        {
                            result.Add(calcObj.Output.o_AcpDesignation, calcObj.Output.o_AcpDesignation);
                        }
                    }
                    catch
                    {
                        result.Add(Input.ComprType, Input.ComprType);
                    }
                }
            }
            else
            {
                if (Output != null && Output.CalcResList != null && Output.CalcResList.Count > 0)
                {
                    for (int i = 0; i < Output.CalcResList.Count; i++)
                    {
                        var obj = Output.CalcResList[i].ACPData;
                        if (obj != null)
                        {
                            for (int j = 0; j < obj.o_NumCompressor && j < 3; j++)
                            {
                                var compr = obj.o_CompressorConfig[j].i_Compressor;
                                var key = compr;
                                if (!result.ContainsKey(key))
                                {
                                    result.Add(key, compr);
                                }
                            }
                        }
                    }
                }
                else
                {
                    result.Add(Input.ComprType, Input.ComprType);
                }
            }
            return result;
        }
        /// <summary>
        /// Picks one drawing from the type prefix and Input.AcpCompressorCount. A count of 2 gives
        /// the -2 variant and any other count the -3 variant; other prefixes give no drawing. A
        /// drawing is returned only if its .jpg exists under the images directory. Since at most
        /// one drawing is listed, the label is always the GLOB_Default token.
        /// </summary>
        public override Dictionary<string,string> GetDimDrawings(string compr, bool url, bool getDimDrawingsName = false)
        {
            List<string> dimDrawings = new List<string>();
            Dictionary<string, string> result = new Dictionary<string, string>();
            if(compr.StartsWith("ACP85"))
            {
                if(Input.AcpCompressorCount == 2)
                {
                    dimDrawings.Add("ACP85-2_combined-OAHC");
                }
                else
                {
                    dimDrawings.Add("ACP85-3_combined-OAHC");
                }
            }
            else if (compr.StartsWith("ACP95"))
            {
                if (Input.AcpCompressorCount == 2)
                {
                    dimDrawings.Add("ACP95-2_combined-OAHC");
                }
                else
                {
                    dimDrawings.Add("ACP95-3_combined-OAHC");
                }
            }
            foreach (var dimDrawing in dimDrawings)
            {
                if (File.Exists(GlobalOptions.PathToImagesDirectory + @"drawings/" + dimDrawing + ".jpg"))
                {
                    string fn = "";
                    if(url)
                    {
                        fn = "/websoftware/img/drawings/" + dimDrawing + ".jpg";
                    }
                    else if(getDimDrawingsName)
                    {
                        fn = "img/drawings/" + dimDrawing + ".jpg";
                    }
                    else
                    {
                        fn = GlobalOptions.PathToImagesDirectory + @"drawings/" + dimDrawing + ".jpg";
                    }
                    string pdfTxt = DataBase.Token(dimDrawings.Count > 1 ? "DRAW_" + dimDrawing : "GLOB_Default", Options.Lang);
                    result.Add(fn, pdfTxt);
                }
            }
            return result;
        }
        /// <summary>
        /// Technical data needs calculated results. With none, an empty list is returned and data
        /// is left untouched.
        /// </summary>
        public override TechDataResultList GetTechDataList(string compr, ref ComprDataResult data)
        {
            if (Output != null && Output.CalcResList != null && Output.CalcResList.Count > 0)
            {
                return LoadAcpTechData(compr);
            }
            return new TechDataResultList();
        }
        // load ACP technical data
        private TechDataResultList LoadAcpTechData(string typ)
        {
            // Builds technical data rows for the first result whose type equals typ; an unknown
            // type returns an empty list. That result's configuration goes to
            // ACPTechnicalDataBuilder. The columns of the returned table are located by name, and
            // each table row then becomes a data row.
            TechDataResultList trl = new TechDataResultList();
            string dbfile = GlobalOptions.PathToTechDataDataBase;
            ACPTechnicalDataBuilder.UnitSystem unitSystem = Options.UnitSystem == enUnitSystem.SI ? ACPTechnicalDataBuilder.UnitSystem.SI : ACPTechnicalDataBuilder.UnitSystem.IP;
            string filepart = Path.GetFileName(dbfile);
            string dirpath = Path.GetDirectoryName(dbfile);
            ACPTechnicalDataBuilder tb = new ACPTechnicalDataBuilder(filepart, dirpath, unitSystem);
            AcpConfiguration afd = new AcpConfiguration();
            // get data
            int dindex = -1;
            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                if (Output.CalcResList[i].ACPData.o_PerformanceData.o_Typ == typ)
                {
                    dindex = i;
                    break;
                }
            }
            if(dindex < 0)
            {
                return trl;
            }
            // afd
            var l = Output.CalcResList[dindex].ACPData;
            afd.acpName = l.o_PerformanceData.o_Typ;
            afd.oilCooler = l.o_OilCoolerData.o_Type;
            afd.oilSeparator = l.o_OilSeparatorData.o_Typ;
            afd.powerFrequency = Converter.PowerFreqHz(Input.PowerFrequence);
            afd.compressorConfig = new CompressorConfiguration[l.o_NumCompressor];
            for(int i = 0; i < l.o_NumCompressor; i++)
            {
                afd.compressorConfig[i].compressor = l.o_CompressorConfig[i].i_Compressor;
                afd.compressorConfig[i].motorSize = (int)l.o_CompressorConfig[i].i_MotorSize;
                afd.compressorConfig[i].vsdSetting = (VsdSetting)l.o_CompressorConfig[i].i_VSD;
            }
            // data
            DataTable t = tb.BuildTechnicalDataTable(afd);
            // Each compressor gets two slots, value then unit. Example: three compressors give six
            // slots [v1, u, v2, u, v3, u].
            int jmax = 2 * l.o_NumCompressor;
            int j = 0;
            int idhdln = -1, idattt = -1, idistt = -1, iduat1 = -1, iduav1 = -1, iduav2 = -1, iduav3 = -1;
            // Column positions are looked up by name. A missing column keeps -1, and its field is
            // skipped below.
            foreach (var item in t.Columns)
            {
                switch (item.ToString())
                {
                    case "sort":
                        break;
                    case "attributeToken":
                        idattt = j;
                        break;
                    case "attributeHeadline":
                        idhdln = j;
                        break;
                    case "isToken":
                        idistt = j;
                        break;
                    case "attributeUnit":
                        iduat1 = j;
                        break;
                    case "attributeValue1":
                        iduav1 = j;
                        break;
                    case "attributeValue2":
                        iduav2 = j;
                        break;
                    case "attributeValue3":
                        iduav3 = j;
                        break;
                    default:
                        break;
                }
                j++;
            }
            string heading = "";
            for (int i = 0; i < t.Rows.Count; i++)
            {
                // datarow is a value type, so each trl.Data.Add stores a copy. Reusing drow for
                // the next row therefore leaves earlier rows unchanged.
                TechDataResultList.datarow drow;
                object[] rows = t.Rows[i].ItemArray;
                string uat;
                if (idhdln >= 0)
                {
                    string hdln = DataBase.Token(rows[idhdln].ToString(), Options.Lang);
                    // A headline row is added whenever the localized headline differs from the
                    // previous one, so consecutive rows with the same headline share one heading
                    // row.
                    if (hdln != heading)
                    {
                        drow.extra = "HDLN";
                        drow.legend = hdln;
                        drow.value = new string[jmax];
                        for (int k = 0; k < jmax; k++)
                        {
                            drow.value[k] = "";
                        }
                        trl.Data.Add(drow);
                        heading = hdln;
                    }
                }
                // The unit is read once per row and reused for every compressor's value.
                uat = iduat1 >= 0 ? rows[iduat1].ToString() : "";
                if (idattt >= 0)
                {
                    drow.extra = "";
                    drow.legend = DataBase.Token(rows[idattt].ToString(), Options.Lang);
                    drow.value = new string[jmax];
                    for (int k = 0; k < jmax; k++)
                    {
                        drow.value[k] = "";
                    }
                    // isToken, compared case-insensitively with "yes", decides whether non-blank
                    // values are treated as tokens and localized. A value slot gets its unit only
                    // when the value is not blank.
                    bool ist = idistt >= 0 && rows[idistt].ToString().ToLower() == "yes";
                    if (l.o_NumCompressor>0 && iduav1 >= 0)
                    {
                        string v = rows[iduav1].ToString();
                        drow.value[0] = ist && string.IsNullOrWhiteSpace(v) == false ? DataBase.Token(v, Options.Lang) : v;
                        if(!string.IsNullOrWhiteSpace(drow.value[0]))
                        {
                            drow.value[1] = uat;
                        }
                    }
                    if (l.o_NumCompressor > 1 && iduav2 >= 0)
                    {
                        string v = rows[iduav2].ToString();
                        drow.value[2] = ist && string.IsNullOrWhiteSpace(v) == false ? DataBase.Token(v, Options.Lang) : v;
                        if (!string.IsNullOrWhiteSpace(drow.value[2]))
                        {
                            drow.value[3] = uat;
                        }
                    }
                    if (l.o_NumCompressor > 2 && iduav3 >= 0)
                    {
                        string v = rows[iduav3].ToString();
                        drow.value[4] = ist && string.IsNullOrWhiteSpace(v) == false ? DataBase.Token(v, Options.Lang) : v;
                        if (!string.IsNullOrWhiteSpace(drow.value[4]))
                        {
                            drow.value[5] = uat;
                        }
                    }
                    trl.Data.Add(drow);
                }
            }
            return trl;
        }
        /// <summary>
        /// Returns the type of the first result, or an empty string before any calculation.
        /// </summary>
        public override string GetAcpType()
        {
            if(Output != null && Output.CalcResList != null && Output.CalcResList.Count>0)
            {
                return Output.CalcResList[0].ACPData.o_PerformanceData.o_Typ;
            }
            return "";
        }
        /// <summary>
        /// Reset stores 86 with IP units or 30 otherwise. The range is -60 to 200 or -50 to 90. The
        /// value is not clamped here, and the field is always enabled.
        /// </summary>
        internal override EditResult GetAcpCoolantInletTemp(bool reset)
        {
            EditResult result = base.GetAcpCoolantInletTemp(reset);
            if (reset)
            {
                Input.AcpOilCoolerCoolantInletTemp = Input.Flags_IPUnits ? 86 : 30;
            }
            if (Input.Flags_IPUnits)
            {
                result.Min = -60;
                result.Max = 200;
            }
            else
            {
                result.Min = -50;
                result.Max = 90;
            }
            result.Value = Input.AcpOilCoolerCoolantInletTemp;
            result.Unit = Converter.Units(enUnits.T, Options.IpUnits);
            result.Text = Converter.DblStr(Input.AcpOilCoolerCoolantInletTemp, Options.DecimalCharMode, false, 1);
            result.Enabled = true;
            return result;
        }
        /// <summary>
        /// The edited quantity follows AcpOilCoolerCoolantFlag. For the outlet temperature, reset
        /// gives 95 with IP or 35 otherwise, and the range is -60 to 200 or -50 to 90. For the
        /// coolant volume flow, reset gives 6 with IP or 10 otherwise, and the range is 0 to 10000.
        /// Values are not clamped and are formatted with one decimal.
        /// </summary>
        internal override EditResult AcpGetOilCoolerCoolantFlagValue(bool reset)
        {
            EditResult result = base.AcpGetOilCoolerCoolantFlagValue(reset);
            if(Input.AcpOilCoolerCoolantFlag == enAcpOilCoolerFlag.OutletTemp)
            {
                if(reset)
                {
                    Input.AcpOilCoolerCoolantOutletTemp = Input.Flags_IPUnits ? 95 : 35;
                }
                result.Value = Input.AcpOilCoolerCoolantOutletTemp;
                if (Input.Flags_IPUnits)
                {
                    result.Min = -60;
                    result.Max = 200;
                }
                else
                {
                    result.Min = -50;
                    result.Max = 90;
                }
                result.Unit = Converter.Units(enUnits.T, Options.IpUnits);
                result.Text = Converter.DblStr(result.Value, Options.DecimalCharMode, false, 1);
            }
            else
            {
                if (reset)
                {
                    Input.AcpOilCoolerCoolantVolumeFlow = Input.Flags_IPUnits ? 6 : 10;
                }
                result.Value = Input.AcpOilCoolerCoolantVolumeFlow;
                result.Min = 0;
                result.Max = 10000;
                result.Unit = Converter.Units(enUnits.V, Options.IpUnits);
                result.Text = Converter.DblStr(result.Value, Options.DecimalCharMode, false, 1);
            }
            result.Enabled = true;
            return result;
        }
    }
}
