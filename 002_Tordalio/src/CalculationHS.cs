/*
 * Specializes the shared calculation base for the HS module. It seeds default inputs and attaches
 * change handlers to Input that keep dependent settings consistent, such as operating mode,
 * subcooler flag, compressor counts and calc method. Through overrides it supplies the
 * module-specific lists, edit ranges, SQL filters and drawing data. A calculation builds an
 * HS_Design from Input and Options, invokes it, and copies its one or two output blocks into
 * OpPointResult entries in Output.CalcResList, which GetResultMatrix and the schema and T3 drawing
 * methods then read. Handlers added by RegisterInputEvents are removed by UnregisterInputEvents,
 * which Dispose calls.
 */
using Tordalio;
using TordalioTypes;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using System.Collections.Generic;
using System;
using System.Linq;


namespace Tordalio
{
	public class CalculationHS : CalculationBase
	{
		#region private TelemetryClient
		/// <summary>
		/// Optional client, set only by the constructor. CalculateSingle reaches it only through
		/// null-conditional calls, so a null client skips all tracking.
		/// </summary>
		private readonly TelemetryClient telemetryClient;
		/// <summary>
		/// Resets Input to the HS defaults after the base defaults have run. These are R404A at -10
		/// evaporating and 45 condensing on a dew-point basis, preselected capacity 100, a suction
		/// superheat of 10, no useful superheat, motor 100, no frequency converter, no power
		/// control, and the standard operating mode.
		/// </summary>
		protected override void InitInputData()
		{
			// Overridable Routine
			base.InitInputData();

			// HIM-Ansteuerbare Eigenschaften
			Input.ModulID = enModulID.HS;
			Input.Refrigerant = enRef.R404A;
			Input.BaseTemp = enBaseTemp.DewPoint;
			Input.Flags_PreselCapa = true;
			Input.Capacity = 100;
			Input.Temp0 = -10;
			Input.TempCond = 45;
			Input.LiqTempMode = enLiqTempMode.LiquidSubcooling;
			Input.TempLiquid = 0;		// Explizit Undergrad = 0
			Input.SucTempMode = enSucTempMode.SuctionSuperheat;
			Input.TempSuction = 10;
			Input.TempUsefSuperh = 0;
			Input.MotorID = 100;
			Input.FCType = enFCType.WithoutFC;
			Input.PowerCtrlType = enPowCtrlType.None;
			Input.OpMode = enOpMode.HSCS_Standard;
		}

		/// <summary>
		/// Only detaches the event handlers. Input's events hold delegates that point at this
		/// object, so without Dispose it stays reachable through Input and keeps reacting to input
		/// changes.
		/// </summary>
		public override void Dispose()
		{
			UnregisterInputEvents();
		}
		/// <summary>
		/// Must remove exactly the handlers added in RegisterInputEvents. Removing by method group
		/// matches the delegates created there with new EventHandler, because delegate equality
		/// compares target and method.
		/// </summary>
		protected override void UnregisterInputEvents()
		{
			// Base
			base.UnregisterInputEvents();

			// eigene EventhandlerRegistrierungen aufheben
			Input.Flags_PreselCapaChanged -= Input_Flags_PreselCapaChanged;
			Input.RefrigerantChanged -= Input_RefrigerantChanged;
			Input.Flags_UsefulSuperheatChanged -= Input_Flags_UsefulSuperheatChanged;
			Input.LiqTempModeChanged -= input_LiqTempModeChanged;
			Input.OpModeChanged -= Input_OpModeChanged;
			Input.Temp0Changed -= Input_Temp0Changed;
			Input.TempCondChanged -= Input_TempChanged;
			Input.CapRegChanged -= Input_CapRegChanged;
			Input.ModePARChanged -= Input_ModePARChanged;
			Input.CalcMethodChanged -= Input_CalcMethodChanged;
			Input.Flags_IPUnitsChanged -= Input_Flags_IPUnitsChanged;
			Input.SubcMethodChanged -= Input_SubcMethodChanged;
		}
		/// <summary>
		/// Attaches the HS handlers after the base registrations. Each one must have its
		/// counterpart in UnregisterInputEvents, or it stays attached after Dispose.
		/// </summary>
		protected override void RegisterInputEvents()
		{
			// Base
			base.RegisterInputEvents();

			// eigene EventhandlerRegistrierungen
			Input.Flags_PreselCapaChanged += new EventHandler(Input_Flags_PreselCapaChanged);
			Input.RefrigerantChanged += new EventHandler(Input_RefrigerantChanged);
			Input.Flags_UsefulSuperheatChanged += new EventHandler(Input_Flags_UsefulSuperheatChanged);
			Input.LiqTempModeChanged += new EventHandler(input_LiqTempModeChanged);
			Input.OpModeChanged += new EventHandler(Input_OpModeChanged);
			Input.Temp0Changed += new EventHandler(Input_Temp0Changed);
			Input.TempCondChanged += new EventHandler(Input_TempChanged);
			Input.CapRegChanged += new EventHandler(Input_CapRegChanged);
			Input.ModePARChanged += new EventHandler(Input_ModePARChanged);
			Input.CalcMethodChanged += new EventHandler(Input_CalcMethodChanged);
			Input.Flags_IPUnitsChanged += new EventHandler(Input_Flags_IPUnitsChanged);
			Input.SubcMethodChanged += new EventHandler(Input_SubcMethodChanged);
		}
		#endregion

		#region Events
		/// <summary>
		/// Reached directly from TempCondChanged and, through Input_Temp0Changed, after every
		/// evaporating temperature change. It returns without acting, so a condensing temperature
		/// change triggers no HS-specific work.
		/// </summary>
		void Input_TempChanged(object sender, EventArgs e)
		{
			return;
		}
		/// <summary>
		/// Derives two settings from the subcooling method. ECO selects HSCS_ECO, and any other
		/// method selects the standard mode. externalSC and innerHtEx set the subcooler flag, and
		/// the rest clear it. Example: innerHtEx gives OpMode HSCS_Standard with Flags_Subcooler
		/// true.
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

			if ((Input.SubcMethod == enSubcMethod.externalSC) ||
				(Input.SubcMethod == enSubcMethod.innerHtEx))
			{
				Input.Flags_Subcooler = true;
			}
			else
			{
				Input.Flags_Subcooler = false;
			}
		}
		/// <summary>
		/// A unit system switch is routed to the calc-method handler, so both changes share one
		/// reaction.
		/// </summary>
		private void Input_Flags_IPUnitsChanged(object sender, EventArgs e)
		{
			Input_CalcMethodChanged(sender, e);
		}
		private void Input_CalcMethodChanged(object sender, EventArgs e)
		{
			return;
		}
		/// <summary>
		/// A PAR mode switch first resets operating mode, subcooling method and useful superheat to
		/// their plain values. It then sets the compressor counts through SetNumbOfCompr: (1, 3) in
		/// PAR mode, (1, 1) otherwise, and (2, 0) in both cases. Only after that does it refresh
		/// the dependent lists and edits.
		/// </summary>
		private void Input_ModePARChanged(object sender, EventArgs e)
		{
			Input.OpMode = enOpMode.HSCS_Standard;
			Input.SubcMethod = enSubcMethod.Standard;
			Input.Flags_UsefulSuperheat = false;
			if (Input.ModePAR)
			{
				// PAR mode runs without power control, so the power control type is cleared before
				// the counts change.
				Input.PowerCtrlType = enPowCtrlType.None;
				Input.SetNumbOfCompr(1, 3);
			}
			else
			{
				Input.SetNumbOfCompr(1, 1);
			}
			Input.SetNumbOfCompr(2, 0);
			// Order matters: the series list and capacity edit are refreshed before the PAR branch
			// below reads the series of the selected compressor.
			GetSeriesList();
			GetCapacityEdit();
			if (Input.ModePAR)
			{
				// Takes the compressor stored at selection (0, 0), looks up its series, and
				// rebuilds the circle compressor list for that series.
				CalculationInput.selpercomprdata selpercompr = Input.GetSelPerCompr(0, 0);
				enSeries series = GetComprData(selpercompr.Ctype).Series;
				GetComprListResult comprlist = GetComprList();
				GetCircleComprList(true, 0, 0, series, comprlist);
			}
			GetSubcMethodList();
			GetLiqTempModeList();
			GetTempLiquidEdit();
			GetTempSuctionEdit();
			// PAR without EER forces the single-point calculation method. This happens before
			// GetOpPointsMatrix, so the matrix is built for that method.
			if (Input.ModePAR && !Input.ModeEER)
			{
				Input.CalcMethod = enCalcMethod.Points1;
			}
			GetOpPointsMatrix();
		}
		/// <summary>
		/// Copies CapReg into LimitTrigger_CapReg on every change, keeping the two equal.
		/// </summary>
		private void Input_CapRegChanged(object sender, EventArgs e)
		{
			Input.LimitTrigger_CapReg = Input.CapReg;
		}
		/// <summary>
		/// Evaporating temperature changes rerun the economizer check first, then pass on to the
		/// shared temperature handler.
		/// </summary>
		private void Input_Temp0Changed(object sender, EventArgs e)
		{
			GetEconomizerCheck();
			Input_TempChanged(sender, e);
		}
		/// <summary>
		/// Entering ECO mode forces the subcooler-based liquid temperature mode. Any other mode
		/// leaves LiqTempSubcMode as it was.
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
			return;
		}
		private void Input_RefrigerantChanged(object sender, EventArgs e)
		{
			return;
		}
		private void Input_Flags_PreselCapaChanged(object sender, EventArgs e)
		{
			return;
		}
		/// <summary>
		/// In LiquidSubcooling mode TempLiquid is reset to 0 on every switch into it, the same
		/// value InitInputData sets. Other modes keep the entered value.
		/// </summary>
		private void input_LiqTempModeChanged(object sender, EventArgs e)
		{
			if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
				Input.TempLiquid = 0;
		}
		/// <summary>
		/// Adds the HS accessory modules after the base ones: external frequency inverter, oil
		/// cooler and oil separator, in that order.
		/// </summary>
		protected override void CreateAccessories()
		{
			base.CreateAccessories();

			CreateExtFrequInverter();
			CreateOilCooler();
			CreateOilSeparator();
		}
		#endregion


		#region public Interfaces
		/// <summary>
		/// Sets ModulID again after the base constructor has run. A null telemetry client simply
		/// turns off tracking.
		/// </summary>
		public CalculationHS(UserData user = null, TelemetryClient telemetryClient = null) : base(user)
		{
			Input.ModulID = enModulID.HS;

			this.telemetryClient = telemetryClient;
		}
		public override enModulID InheritedModule { get { return enModulID.HS; } }
		/// <summary>
		/// die eigentliche Berechnung bei ModulAuslegung1Verdichter oder ModulAuslegung2Verdichter
		/// (ModulID.ModulAuslegungPAR), ....
		/// detail erst im jeweiligen Modul implementieren! 
		/// </summary>
		public override void CalculateSingle()
		{
			// Output is cleared first, so results, errors and matrix rows from an earlier run
			// never mix with this one.
			Output.Clear();

			// The user group and subcooler option are copied into Input flags before HS_Design is
			// built from Input, so the design run sees them.
			Input.Flags_BIM = (Options.UserGroup == enUserGroup.BIM);
			Input.Flags_OEM = (Options.UserGroup == enUserGroup.OEM);
			Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;

			HS_Design hsDesign = new HS_Design(Input, Options);
			// errnr stays 0 unless Invoke returns a negative value or throws. A negative value
			// marks a fatal error and drives all error handling below.
			int errnr = 0;
			string errtxt = "";

			try
			{
				// Start and End events bracket a dependency operation around Invoke. With a null
				// client each call is skipped, and C# allows a using block on a null value.
				this.telemetryClient?.TrackEvent(nameof(CalculationHS) + "." + nameof(CalculateSingle) + "." + nameof(hsDesign) + "_" + nameof(TordalioFunction.Invoke) + "-Start");
				using (this.telemetryClient?.StartOperation<DependencyTelemetry>(nameof(CalculationHS) + "." + nameof(CalculateSingle) + "." + nameof(hsDesign) + "_" + nameof(TordalioFunction.Invoke)))
				{
					errnr = hsDesign.Invoke(false);
				}
				this.telemetryClient?.TrackEvent(nameof(CalculationHS) + "." + nameof(CalculateSingle) + "." + nameof(hsDesign) + "_" + nameof(TordalioFunction.Invoke) + "-End");

				if (errnr < 0)
				{
					// The text token is looked up by the positive error number, the design's own
					// text is appended after a colon when present, and the number is appended in
					// brackets. Example: errnr -12 gives token Err_12 and text "<token text>:
					// <detail> [12]".
					errtxt = DataBase.Token("Err_" + (errnr * (-1)).ToString(), Options.Lang);
					if (hsDesign.ErrorText != "")
						errtxt = errtxt + ": " + hsDesign.ErrorText;
					errtxt = errtxt + " [" + (errnr * (-1)).ToString() + "]";
				}
			}
			catch (Exception ex)
			{
				// Any exception becomes a fixed internal error number with the exception message
				// as text. The caller then sees a fatal error in Output rather than an exception.
				errnr = -999978;
				errtxt = "Internal Error [" + ex.Message + "]";
			}

			// The preset list and user history are written on both the success path and the
			// failure path.
			GetPresetList();
			WriteUserHistory(enLoggingEvents.CALC_SINGLE);

			if (errnr < 0)
			{
				Output.FatalErrorNr = errnr;
				Output.FatalErrorTxt = errtxt;
				// For a failure with manual compressor selection, the result matrix is replaced by
				// two one-cell rows. The first row links to the next entry in ComprList and the
				// second to the previous one, so the user can step to a larger or smaller type.
				if (!Input.Flags_PreselCapa)
				{	// HIK-5073 e) nur bei der manuellen Auswahl der Verdichter soll der Link sichtbar sein
					Output.ResMatrix.Mx.Clear();
					List<ResultMatrixCell> row = new List<ResultMatrixCell>();
					ResultMatrixCell cell = new ResultMatrixCell();
					cell.Text1 = "";
					cell.Style = "";
					if (Input.ComprList.Count > 0)
					{
						// FindIndex gives -1 when ComprType is absent, in which case the link goes
						// to entry 0. Example: list [A, B, C] with type B gives ix 1, so the link
						// is C. With type C, no link is added and the blank cell stays.
						int ix = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
						if (ix < Input.ComprList.Count - 1)
						{
							cell = new ResultMatrixCell();
							cell.Special = "TYPVORG_GR";
							cell.Link = Input.ComprList[ix + 1];
						}
					}
					row.Add(cell);
					Output.ResMatrix.Mx.Add(row);

					row = new List<ResultMatrixCell>();
					cell = new ResultMatrixCell();
					cell.Text1 = "";
					cell.Style = "";
					if (Input.ComprList.Count > 0)
					{
						// Mirror of the first row. Example: list [A, B, C] with type B links to A.
						// With ix 0 or -1 the blank cell is added.
						int ix = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
						if (ix > 0)
						{
							cell = new ResultMatrixCell();
							cell.Special = "TYPVORG_KL";
							cell.Link = Input.ComprList[ix - 1];
						}
					}
					row.Add(cell);
					Output.ResMatrix.Mx.Add(row);
				}
			}
			else
			{
				// Each of the design's two output blocks becomes its own result, but only when it
				// names a compressor type. A blank Output_T skips that block entirely.
				if (hsDesign.Outputs1.Output_T.Trim() != "")
				{
					OpPointResult res = new OpPointResult();
					res.CRStepNo = 1;
					// With an external frequency inverter, the step label is the converter
					// frequency in Hz. Otherwise it is the capacity regulation as a percentage
					// without sign, e.g. CapReg -75 gives "75%".
					if (Input.PowerCtrlType == enPowCtrlType.FIExternal)
					{
						res.CRStep = ResDbl(hsDesign.Outputs1.Output_FCF, enUnits.Hz, true, -1);
					}
					else
					{
						res.CRStep = Math.Abs(Input.CapReg).ToString() + "%";
					}
					res.ComprType = hsDesign.Outputs1.Output_T.Trim();
					res.OpMode = OpModeFromDLL(hsDesign.Outputs1.Output_OP, res.ComprType);
					res.Capacity = hsDesign.Outputs1.Output_Q;
					res.CapacityEvap = hsDesign.Outputs1.Output_QU;
					res.CapacityStnd = hsDesign.Outputs1.Output_QN;
					res.CapacityCond = hsDesign.Outputs1.Output_QC;
					res.CapacityCondH = hsDesign.Outputs1.Output_QH;
					res.PowerConsum = hsDesign.Outputs1.Output_P;
					res.CurrentConsum = hsDesign.Outputs1.Output_I;
					res.CosinusPhi = hsDesign.Outputs1.Output_COS;
					res.COP = hsDesign.Outputs1.Output_E;
					res.COPStnd = hsDesign.Outputs1.Output_EN;
					res.DisplaceVol = hsDesign.Outputs1.Output_VG;
					res.MassFlow = hsDesign.Outputs1.Output_M;
					res.MassFlowECO = hsDesign.Outputs1.Output_ME;
					// The low-pressure mass flow is derived as total minus economizer flow, e.g.
					// 1.20 - 0.30 = 0.90.
					res.MassFlowLow = res.MassFlow - res.MassFlowECO;
					res.CapacitySubc = hsDesign.Outputs1.Output_QS;
					res.TempECO = hsDesign.Outputs1.Output_TE;
					res.PressECO = hsDesign.Outputs1.Output_PE;
					res.TempLiquid = hsDesign.Outputs1.Output_TL;
					res.TempHotGas = hsDesign.Outputs1.Output_TH;
					res.CapacityAddc = hsDesign.Outputs1.Output_QA;
					res.OilVolFlow = hsDesign.Outputs1.Output_VOL;
					res.OilCoolOutlTemp = hsDesign.Outputs1.Output_TOL;
					res.LiqInjectTemp = hsDesign.Outputs1.Output_TJ;
					res.LiqInjectPress = hsDesign.Outputs1.Output_PJ;
					res.FCFrequence = hsDesign.Outputs1.Output_FCF;
					res.FCFrequenceMin = hsDesign.Outputs1.Output_FCFmin;
					res.FCFrequenceMax = hsDesign.Outputs1.Output_FCFmax;
					res.CapacityMin = hsDesign.Outputs1.Output_Qmin;
					res.CapacityMax = hsDesign.Outputs1.Output_Qmax;
					// GetMotorData runs before MotorCode is read. The combined name joins type and
					// code with a hyphen, e.g. type T and code M give "T-M".
					GetMotorData(res);
					res.ComprTypeMC = res.ComprType + "-" + res.MotorCode;
					// The internal type name is built from the displayed type, module and
					// refrigerant. Only this first block writes it back to Input.ComprType, so
					// later calls that read Input.ComprType see the type just calculated.
					res.ComprTypeInt = Converter.InternalComprName(res.ComprType, enModulID.HS, Input.Refrigerant);
					Input.ComprType = res.ComprTypeInt;
					// Each result carries the hints of both design blocks. GetHintTxt then turns
					// them into text in the user's language.
					res.Hint1 = hsDesign.Outputs1.Output_Hint;
					res.Hint2 = hsDesign.Outputs2.Output_Hint;
					res.GetHintTxt(Options.Lang);

					// Standard texts depend on unit system, operating mode and refrigerant; see
					// GetNormen.
					res.NormTxt = GetNormen();

					string typ = res.ComprType;
					ComprDataResult data = new ComprDataResult();
					GetComprData(typ);
					// Single design numbers the result as operating point 1, circle 1, compressor
					// 1, step 1. The second block uses the same numbers.
					res.OppointNo = 1;
					res.CircleNo = 1;
					res.ComprNo = 1;
					res.CapStepNo = 1;
					Output.CalcResList.Add(res);
				}

				// The second block is copied like the first, but its step label uses CapReg as
				// stored, and Input.ComprType is left unchanged.
				if (hsDesign.Outputs2.Output_T.Trim() != "")
				{
					OpPointResult res = new OpPointResult();
					res.CRStepNo = 1;
					if (Input.PowerCtrlType == enPowCtrlType.FIExternal)
					{
						res.CRStep = ResDbl(hsDesign.Outputs2.Output_FCF, enUnits.Hz, true, -1);
					}
					else
					{
						res.CRStep = Input.CapReg.ToString() + "%";
					}
					res.ComprType = hsDesign.Outputs2.Output_T.Trim();
					res.OpMode = OpModeFromDLL(hsDesign.Outputs2.Output_OP, res.ComprType);
					res.Capacity = hsDesign.Outputs2.Output_Q;
					res.CapacityEvap = hsDesign.Outputs2.Output_QU;
					res.CapacityStnd = hsDesign.Outputs2.Output_QN;
					res.CapacityCond = hsDesign.Outputs2.Output_QC;
					res.CapacityCondH = hsDesign.Outputs2.Output_QH;
					res.PowerConsum = hsDesign.Outputs2.Output_P;
					res.CurrentConsum = hsDesign.Outputs2.Output_I;
					res.CosinusPhi = hsDesign.Outputs2.Output_COS;
					res.COP = hsDesign.Outputs2.Output_E;
					res.COPStnd = hsDesign.Outputs2.Output_EN;
					res.DisplaceVol = hsDesign.Outputs2.Output_VG;
					res.MassFlow = hsDesign.Outputs2.Output_M;
					res.MassFlowECO = hsDesign.Outputs2.Output_ME;
					res.MassFlowLow = res.MassFlow - res.MassFlowECO;
					res.CapacitySubc = hsDesign.Outputs2.Output_QS;
					res.TempECO = hsDesign.Outputs2.Output_TE;
					res.PressECO = hsDesign.Outputs2.Output_PE;
					res.TempLiquid = hsDesign.Outputs2.Output_TL;
					res.TempHotGas = hsDesign.Outputs2.Output_TH;
					res.CapacityAddc = hsDesign.Outputs2.Output_QA;
					res.OilVolFlow = hsDesign.Outputs2.Output_VOL;
					res.OilCoolOutlTemp = hsDesign.Outputs2.Output_TOL;
					res.LiqInjectTemp = hsDesign.Outputs2.Output_TJ;
					res.LiqInjectPress = hsDesign.Outputs2.Output_PJ;
					res.FCFrequence = hsDesign.Outputs2.Output_FCF;
					res.FCFrequenceMin = hsDesign.Outputs2.Output_FCFmin;
					res.FCFrequenceMax = hsDesign.Outputs2.Output_FCFmax;
					res.CapacityMin = hsDesign.Outputs2.Output_Qmin;
					res.CapacityMax = hsDesign.Outputs2.Output_Qmax;
					GetMotorData(res);
					res.ComprTypeMC = res.ComprType + "-" + res.MotorCode;
					res.ComprTypeInt = Converter.InternalComprName(res.ComprType, enModulID.HS, Input.Refrigerant);
					res.Hint1 = hsDesign.Outputs1.Output_Hint;
					res.Hint2 = hsDesign.Outputs2.Output_Hint;
					res.GetHintTxt(Options.Lang);

					res.NormTxt = GetNormen();

					string typ = res.ComprType;
					ComprDataResult data = new ComprDataResult();
					GetComprData(typ);
					res.OppointNo = 1;
					res.CircleNo = 1;
					res.ComprNo = 1;
					res.CapStepNo = 1;
					Output.CalcResList.Add(res);
				}
				// Once both results are in CalcResList, presets are rebuilt, the non-fatal error
				// state is cleared, and the result matrix is built from those results.
				GetPresetList();
				Output.NonFatalError = false;
				Output.NonFatalErrorTxt.Clear();
				GetResultMatrix();
			}
		}
		/// <summary>
		/// die eigentliche Berechnung einer Datenzeile einer Tabelle bei 
		/// ModulAuslegung1Verdichter oder ModulAuslegung2Verdichter (ModulID.ModulAuslegungPAR), ....
		/// detail erst im jeweiligen Modul implementieren! 
		/// </summary>
		public override OpPointResult CalculateCapTab_myres()
		{
			// Computes one capacity-table cell. It runs the design with the current Input and
			// returns only the first output block, reporting failures through res.ErrorNr; it
			// writes nothing to Output.
			OpPointResult res = new OpPointResult();

			HS_Design hsDesign = new HS_Design(Input, Options);
			int errnr = 0;
			try
			{
				errnr = hsDesign.Invoke(false);
			}
			catch (Exception)
			{
				// Exceptions map to a fixed negative error number, so the table marks a failed
				// cell instead of aborting.
				errnr = -999976;
			}

			if (errnr < 0)
			{
				res.ErrorNr = errnr;
			}
			else
			{
				// A blank type in the first block is reported with its own negative error number,
				// even when Invoke returned no error.
				if (hsDesign.Outputs1.Output_T.Trim() != "")
				{
					// Unlike CalculateSingle, this sets no frequency-based step label, motor data
					// or frequency and capacity limits.
					res.CRStep = Input.CapReg.ToString() + "%";
					res.ComprType = hsDesign.Outputs1.Output_T.Trim();
					res.OpMode = OpModeFromDLL(hsDesign.Outputs1.Output_OP, res.ComprType);
					res.Capacity = hsDesign.Outputs1.Output_Q;
					res.CapacityEvap = hsDesign.Outputs1.Output_QU;
					res.CapacityStnd = hsDesign.Outputs1.Output_QN;
					res.CapacityCond = hsDesign.Outputs1.Output_QC;
					res.CapacityCondH = hsDesign.Outputs1.Output_QH;
					res.PowerConsum = hsDesign.Outputs1.Output_P;
					res.CurrentConsum = hsDesign.Outputs1.Output_I;
					res.CosinusPhi = hsDesign.Outputs1.Output_COS;
					res.COP = hsDesign.Outputs1.Output_E;
					res.COPStnd = hsDesign.Outputs1.Output_EN;
					res.DisplaceVol = hsDesign.Outputs1.Output_VG;
					res.MassFlow = hsDesign.Outputs1.Output_M;
					res.MassFlowECO = hsDesign.Outputs1.Output_ME;
					res.MassFlowLow = res.MassFlow - res.MassFlowECO;
					res.CapacitySubc = hsDesign.Outputs1.Output_QS;
					res.TempECO = hsDesign.Outputs1.Output_TE;
					res.PressECO = hsDesign.Outputs1.Output_PE;
					res.TempLiquid = hsDesign.Outputs1.Output_TL;
					res.TempHotGas = hsDesign.Outputs1.Output_TH;
					res.CapacityAddc = hsDesign.Outputs1.Output_QA;
					res.OilVolFlow = hsDesign.Outputs1.Output_VOL;
					res.OilCoolOutlTemp = hsDesign.Outputs1.Output_TOL;
					res.LiqInjectTemp = hsDesign.Outputs1.Output_TJ;
					res.LiqInjectPress = hsDesign.Outputs1.Output_PJ;
				}
				else
				{
					res.ErrorNr = -999948;
				}
			}
			return res;
		}

		/// <summary>
		/// Returns at most one standard text token, or an empty list when a fatal error is
		/// recorded. IP units give FHS_NormUS. SI units give HSOS_NormECO in any non-standard mode,
		/// and in standard mode FHS_NormSI407 for R407F or FHS_NormSI otherwise.
		/// </summary>
		public override List<string> GetNormen()
		{
			List<string> normentxt = new List<string>();
			if (Output.FatalErrorNr == 0)
			{
				if (Input.Flags_IPUnits == false)
				{
					if (Input.OpMode == enOpMode.HSCS_Standard)
					{
						if (Input.Refrigerant == enRef.R407F)
						{
							normentxt.Add(DataBase.Token("FHS_NormSI407", Options.Lang));
						}
						else
						{
							normentxt.Add(DataBase.Token("FHS_NormSI", Options.Lang));
						}
					}
					else   /* enOpMode.HSCS_ECO */
					{
						normentxt.Add(DataBase.Token("HSOS_NormECO", Options.Lang));
					}
				}
				else
				{
					normentxt.Add(DataBase.Token("FHS_NormUS", Options.Lang));
				}
			}
			return normentxt;
		}
		/// <summary>
		/// Rebuilds the preset summary from scratch in a fixed display order. Evaporating and
		/// condensing temperatures appear only outside the table view and outside PAR and EER
		/// modes. Capacity regulation appears only for the BIM group, and ACC only in ACC mode.
		/// </summary>
		public override void GetPresetList()
		{
			Output.PresetProperties = new List<PresetProperties>();

			GetPresetList_Fill("LEIST");
			GetPresetList_Fill("REF");
			GetPresetList_Fill("BEZTEMP");
			if (Input.CurrTabView != enTabView.TAB && !Input.ModePAR && !Input.ModeEER)
			{
				GetPresetList_Fill("TEMP0");
				GetPresetList_Fill("TEMPC");
			}
			GetPresetList_Fill("TEMPL");
			GetPresetList_Fill("TEMPS");
			GetPresetList_Fill("OPMODE");
			GetPresetList_Fill("PWRSUPL");
			if (Options.UserGroup == enUserGroup.BIM)
			{
				GetPresetList_Fill("CR");
			}
			GetPresetList_Fill("TEMPN");
			GetPresetList_Fill("ADDCOOL");
			if (Input.ModeACC)
			{
				GetPresetList_Fill("ACC");
			}
		}
		public override void GetResultMatrix()
		{
			// Clears the matrix and refills it row by row, so the call order below is the display
			// order.
			Output.ResMatrix.Mx.Clear();

			GetResultMatrix_Head();

			GetResultMatrix_Row("GLOB_KLeis");
			GetResultMatrix_Row("GLOB_KLeisN");
			GetResultMatrix_Row("GLOB_VdpfL");
			if (Input.ModePAR)
			{
				GetResultMatrix_Row("PAR_outPct");
			}
			GetResultMatrix_Row("GLOB_LAufn");
			GetResultMatrix_Row("GLOB_Strom");
			// The cos phi row appears only for the BIM group and only without a frequency
			// converter.
			if (Options.UserGroup == enUserGroup.BIM && Input.FCType == enFCType.WithoutFC)
			{
				GetResultMatrix_Row("GLOB_cosPhi");
			}

			GetResultMatrix_Row("GLOB_SpannBer");

			// The heat-loss option chooses which condenser capacity row is shown, never both.
			if (Options.CalcWithHeatLoss)
			{
				GetResultMatrix_Row("GLOB_QH2");
			}
			else
			{
				GetResultMatrix_Row("GLOB_QC2");
			}

			GetResultMatrix_Row("GLOB_LZ");
			GetResultMatrix_Row("GLOB_LZN");

			GetResultMatrix_Row("GLOB_MassN");
			GetResultMatrix_Row("GLOB_MassH");

			if (Input.FCType != enFCType.WithoutFC)
			{
				GetResultMatrix_Row("FLH_LAufnMin");
				GetResultMatrix_Row("FLH_LAufnMax");
			}

			GetResultMatrix_Row("GLOB_Betr");

			// Standard mode shows one liquid temperature row. Every other mode shows the subcooled
			// liquid temperature plus the economizer mass flow, subcooler capacity, economizer
			// temperature and intermediate pressure rows.
			if (Input.OpMode == enOpMode.HSCS_Standard)
			{
				GetResultMatrix_Row("HSOS_TL");
			}
			else
			{
				GetResultMatrix_Row("HSOS_TLsc");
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

			// The additional cooling rows appear when any result has positive additional cooling
			// capacity. Liquid injection then gets its own capacity, pressure and temperature
			// rows, and any other method gets the oil cooler rows.
			bool HatAddCooling = false;
			foreach (OpPointResult res in Output.CalcResList)
			{
				if (res.CapacityAddc > 0)
				{
					HatAddCooling = true;
				}
			}
			if (HatAddCooling)
			{
				if (Input.CoolingMethod != enAdditionalCooling.LiquidInjection)
				{
					GetResultMatrix_Row("HSOS_ZKTemp");
					GetResultMatrix_Row("GLOB_OlkL");
				}
				else
				{
					GetResultMatrix_Row("HSOS_ZKLeist");
					GetResultMatrix_Row("HSOS_FEDruck");
					GetResultMatrix_Row("HSOS_FETemp");
				}
			}
			GetResultMatrix_Row("GLOB_HGTemp");

			GetResultMatrix_Logo();
			GetResultMatrix_Ovw();
		}
		/// <summary>
		/// None and FIInternal are exact complements. Outside PAR mode and preselection, compressor
		/// HSK95103-320 offers FIInternal and every other type offers None. FIExternal is shown
		/// whenever PAR is off. CRSteps is shown only for BIM outside PAR mode and not for
		/// HSN95103-280. Any other type is hidden.
		/// </summary>
		public override bool IsPowerControlTypeVisible(enPowCtrlType pctype)
		{
			if (pctype == enPowCtrlType.None)
			{
				return (Input.ModePAR || Input.Flags_PreselCapa || Input.ComprType != "HSK95103-320");
			}
			else if (pctype == enPowCtrlType.FIExternal)
			{
				return !Input.ModePAR;
			}
			else if (pctype == enPowCtrlType.FIInternal)
			{
				return (!Input.ModePAR && !Input.Flags_PreselCapa && Input.ComprType == "HSK95103-320");
			}
			else if (pctype == enPowCtrlType.CRSteps)
			{
				return (Options.UserGroup == enUserGroup.BIM &&
                        !Input.ModePAR && Input.ComprType != "HSN95103-280");
			}
			else
			{
				return (false);
			}
		}
		public override EditResult GetCRSteplessSlider()
		{
			// In ECO mode an enabled base slider is locked at 100 with the text Auto. A disabled
			// base slider is returned unchanged.
			EditResult res = base.GetCRSteplessSlider();
			if (res.Enabled && Input.OpMode == enOpMode.HSCS_ECO)
			{
				res.Enabled = false;
				res.Max = 100;
				res.Value = 100;
				res.Text = "Auto";
			}
			return res;
		}

		public override GetSeriesListResult GetSeriesList()
		{
			GetSeriesListResult res = new GetSeriesListResult();
			int index = -1;
			int pos_default = -1;

			res.ErrorCode = 0;
			res.ErrorText = "";
			res.WarningAutoChange = false;

			// Auto is offered first and becomes the fallback position, since pos_default takes
			// index as it stands after that entry.
			GetSeriesList_Fill(res, enSeries.Auto, ref index);
			pos_default = index;
			// HSK and HSN are offered only in PAR mode or with manual selection. If pos_default is
			// still negative after Auto, HSK takes its place.
			if (Input.ModePAR || !Input.Flags_PreselCapa)
			{
				GetSeriesList_Fill(res, enSeries.HS_HSK, ref index);
				if (pos_default < 0) pos_default = index;
				GetSeriesList_Fill(res, enSeries.HS_HSN, ref index);
			}
			// falls es die eingestellte Serie nicht mehr gibt
			if (res.NewItemIndex < 0)
			{
				res.NewItemIndex = pos_default;
				res.WarningAutoChange = true;
			}
			return (res);
		}

		public override GetRefrigerantsListResult GetRefrigerantsList(Boolean reset = false)
		{
			GetRefrigerantsListResult res = new GetRefrigerantsListResult();
			int index = -1;
			int pos_default = -1;

			res.ErrorCode = 0;
			res.ErrorText = "";
			res.WarningAutoChange = false;

			// The fallback is R404A, because pos_default takes index as it stands after that
			// entry. With reset set, the fallback is applied even when the current refrigerant is
			// in the list.
			GetRefrigerantsList_Fill(res, enRef.R22, ref index);
			GetRefrigerantsList_Fill(res, enRef.R134a, ref index);
			GetRefrigerantsList_Fill(res, enRef.R404A, ref index);
			pos_default = index;
			GetRefrigerantsList_Fill(res, enRef.R507A, ref index);
			GetRefrigerantsList_Fill(res, enRef.R407F, ref index);
			GetRefrigerantsList_Fill(res, enRef.R1234yf, ref index);
			GetRefrigerantsList_Fill(res, enRef.R1234ze, ref index);
			GetRefrigerantsList_Fill(res, enRef.R513A, ref index);
			GetRefrigerantsList_Fill(res, enRef.R744, ref index);
			GetRefrigerantsList_Fill(res, enRef.R452A, ref index);

			// falls es das eingestellte Refrigerant nicht mehr gibt oder 
			// ein Refrigant default vorgegenenhalten ist
			if (reset || res.NewItemIndex < 0)
			{
				res.NewItemIndex = pos_default;
				res.WarningAutoChange = true;
			}
			return (res);
		}
		/// <summary>
		/// Compares a four-character slice of both names, starting at offset 4 for R407C and offset
		/// 3 otherwise. Example: HSK8591-180 and HSN8591-160 both give "8591" at offset 3, so they
		/// match. Null or empty names give false, as does a name too short for the slice, because
		/// the exception from Substring is caught.
		/// </summary>
		public override bool IsSameOrSimilarType(string type1, string type2)
		{
			bool isSame = false;
			if (!string.IsNullOrEmpty(type1) && !string.IsNullOrEmpty(type2))
			{
				try
				{
					if (Input.Refrigerant == enRef.R407C)
					{
						if (type1.Substring(4, 4) == type2.Substring(4, 4))
						{
							isSame = true;
						}
					}
					else
					{
						if (type1.Substring(3, 4) == type2.Substring(3, 4))
						{
							isSame = true;
						}
					}
				}
				catch
				{

				}
			}
			return (isSame);
		}
		/// <summary>
		/// Looks for the exact type first. If it is absent, the HSK and HSN prefixes are swapped
		/// and the first available type that starts with the part before the first hyphen is
		/// chosen. Example: a missing HSK8591-180 becomes HSN8591-180, matching the first type
		/// beginning with HSN8591. Returns -1 for an empty list, an empty type, or no match.
		/// </summary>
		public override int FindSameOrSimilarType(List<GetComprListResult.comprdata> avtypes, string type)
		{
			int index = -1;
			if (avtypes.Count > 0 && !string.IsNullOrEmpty(type))
			{
				index = avtypes.FindIndex(typ => typ.type == type);
				if (index < 0)
				{	// Nehme den gleichen Verdichter aus der anderen Serie
					if (type.StartsWith("HSK"))
					{
						type = type.Replace("HSK", "HSN");
					}
					else
					{
						type = type.Replace("HSN", "HSK");
					}
					string[] parts = type.Split(@"-".ToCharArray());
					index = avtypes.FindIndex(typ => typ.type.StartsWith(parts[0]));
				}
			}
			return (index);
		}
		protected override string GetComprList_AutoSeries()
		{
			// PAR and EER modes judge by the first operating point instead of the single-design
			// temperatures.
			double Temp0_sel = Input.Temp0;
			double TempC_sel = Input.TempCond;
			if (Input.ModePAR || Input.ModeEER)
			{
				Temp0_sel = Input.SelPerOpPoints[0].Temp0;
				TempC_sel = Input.SelPerOpPoints[0].TempCA;
			}
			// K is kept unless the temperatures fall into the range that requires N for the
			// refrigerant and unit system. Refrigerants without a rule below always give K.
			string reducedSerie = "K";
			// HIK-5609: Automatische Beschränkung der Serie anhand der eingegebenen Anwendungsgrenzen
			if (Input.Refrigerant == enRef.R22)
			{
				if (Options.UnitSystem == enUnitSystem.SI)
				{
					if (Temp0_sel < -20 || (TempC_sel >= 30 && TempC_sel <= 55 && Temp0_sel < -10))
					{
						reducedSerie = "N";
					}
				}
				else
				{
					if (Temp0_sel < 0 || (TempC_sel >= 90 && TempC_sel <= 130 && Temp0_sel < 15))
					{
						reducedSerie = "N";
					}
				}
			}

			if (Input.Refrigerant == enRef.R404A || Input.Refrigerant == enRef.R507A)
			{	// R404A = 5 | R507A = 6
				// Example in SI units: -18 evaporating at 40 condensing lies within 25 to 55 and
				// below -15, so N is chosen. At -12 evaporating, neither condition holds and K
				// stays.
				if (Options.UnitSystem == enUnitSystem.SI)
				{
					if (Temp0_sel < -20 || (TempC_sel >= 25 && TempC_sel <= 55 && Temp0_sel < -15))
					{
						reducedSerie = "N";
					}
				}
				else
				{
					if (Temp0_sel < -5 || (TempC_sel >= 75 && TempC_sel <= 130 && Temp0_sel < 5))
					{
						reducedSerie = "N";
					}
				}
			}

			if (Input.Refrigerant == enRef.R407C)
			{
				if (Options.UnitSystem == enUnitSystem.SI)
				{
					if (Temp0_sel < -20 || (TempC_sel >= 30 && TempC_sel <= 50 && Temp0_sel < -10))
					{
						reducedSerie = "N";
					}
				}
				else
				{
					if (Temp0_sel < -5 || (TempC_sel >= 90 && TempC_sel <= 122 && Temp0_sel < 15))
					{
						reducedSerie = "N";
					}
				}
			}
			return reducedSerie;
		}
		/// <summary>
		/// Builds the product query from the module, the refrigerant column marked X, the series
		/// pattern, the age filter, the base edition filter and the software flag, ordered by
		/// comprid.
		/// </summary>
		protected override string GetComprList_Sql()
		{
			string sql = GetSql_EditionNotEdition();
			string sql_series = "";
			// Without a concrete HSK or HSN series, SqlDataBase.Joker1 follows "HS" in the series
			// pattern.
			string reducedSerie = SqlDataBase.Joker1;

			if (Input.Series == enSeries.HS_HSK)
			{
				reducedSerie = "K";
			}
			if (Input.Series == enSeries.HS_HSN)
			{
				reducedSerie = "N";
			}
			sql_series = " and series like 'HS" + reducedSerie + "' ";

			// Old types are handled in three ways. InclOldTypes drops the filter. R134a allows
			// only rows whose old column is null. Other refrigerants also allow rows marked '3'.
			string sql_old = " and (old is null) ";
			if (Input.InclOldTypes == true)
			{
				sql_old = "";
			}
			else if (Input.Refrigerant == enRef.R134a)
			{
				sql_old = " and (old is null) ";
			}
			else
			{
				sql_old = " and (old is null or old like '3') ";
			}

			return (
				" select * from product " +
				" where modul like '" + Input.ModulID.ToString() + "' " +
                " and " + Ref(Input.Refrigerant, false) + " like 'X' " +
				sql_series + sql_old + sql +
				" and software like '1' " +
				" order by comprid "
				);
		}
		protected override bool GetComprList_IsDefCompr(string type)
		{
			// HSK8591-180 is the default in every series, and HSN8591-160 only when the HSN series
			// is selected.
			if (type == "HSK8591-180" ||
				(Input.Series == enSeries.HS_HSN && type == "HSN8591-160"))
			{
				return (true);
			}
			return (false);
		}
		protected override void GetCircleComprList_Filter(GetCircleComprListResult result, int circleno, int comprno, enSeries serie)
		{
			// From the second compressor on, removes every type whose series differs from the
			// given one from the list returned for compressor slot 1 of the circle. k only
			// advances when nothing was removed, so no entry is skipped after a removal.
			if (comprno > 1)
			{
				/*
				 * Bei mehrstufiger Auslegung von HS4:
               Der erste Verdichter darf kein HS4 sein und alle nachfolgenden normale HS4 Verdichterstufen.
               Beim normalen HS 6er und 8er kann die Kombination aus HSK (erste Stufe) und HSN (zweite Stufe) ausgewählt werden.
				 */
				List<GetComprListResult.comprdata> avtypes = result.GetAvailTypes(circleno, 1);
				int k = 0;
				while (k < avtypes.Count)
				{
					if (avtypes[k].serie != serie)
					{
						avtypes.RemoveAt(k);
					}
					else
					{
						k = k + 1;
					}
				}
			}
		}
		/// <summary>
		/// Maps the three-letter series prefix. Any other string yields enSeries.Standard.
		/// </summary>
		protected override enSeries GetComprData_Series(string sr)
		{
			enSeries series = enSeries.Standard;
			switch (sr)
			{
				case "HSK":
					series = enSeries.HS_HSK;
					break;
				case "HSN":
					series = enSeries.HS_HSN;
					break;
			}
			return (series);
		}
		protected override string GetTechData_PMAX(string compr)
		{
			int errnr = 0;
			String runat = "";
			// Runs the tech-data routine for one compressor. On success it formats o_PC with one
			// decimal in the current culture plus " kW", e.g. 12.34 gives "12.3 kW". Any other
			// return value or an exception leaves an empty string.
			HS_TechData hsTechData = new HS_TechData(Input, Options, compr);
			try
			{
				errnr = hsTechData.Invoke(false);
			}
			catch (Exception)
			{
				errnr = -999856;
			}
			if (errnr == 0)
			{
				runat = runat + hsTechData.Output.o_PC.ToString("0.0") + " kW";
			}
			return (runat);
		}
		public override bool HasPowerFreqList_60HzUL()
		{
			// The 60 Hz UL frequency list is offered unless an external frequency inverter is
			// used.
			return (Input.PowerCtrlType != enPowCtrlType.FIExternal);
		}

		public override GetCoolingMethodListResult GetCoolingMethodList()
		{
			GetCoolingMethodListResult res = new GetCoolingMethodListResult();
			int index = -1;
			int pos_default = -1;

			res.ErrorCode = 0;
			res.ErrorText = "";
			res.WarningAutoChange = false;

			// DefaultCooling is the fallback when the stored method is not in the list.
			GetCoolingMethodList_Fill(res, enAdditionalCooling.DefaultCooling, ref index);
			pos_default = index;
			GetCoolingMethodList_Fill(res, enAdditionalCooling.LiquidInjection, ref index);
			GetCoolingMethodList_Fill(res, enAdditionalCooling.ExternalCooling, ref index);
			if (res.NewItemIndex < 0)
			{
				res.NewItemIndex = pos_default;
				res.WarningAutoChange = true;
			}
			return (res);
		}
		public override GetSubcMethodListResult GetSubcMethodList(Boolean reset = true)
		{
			GetSubcMethodListResult res = new GetSubcMethodListResult();
			int index = -1;
			int pos_default = -1;

			res.ErrorCode = 0;
			res.ErrorText = "";
			res.WarningAutoChange = false;

			// Standard subcooling is the fallback when the current method is missing from the
			// list.
			GetSubcMethodList_Fill(res, enSubcMethod.Standard, ref index);
			pos_default = index;

			GetSubcMethodList_Fill(res, enSubcMethod.externalSC, ref index);
			GetSubcMethodList_Fill(res, enSubcMethod.ECO, ref index);
			GetSubcMethodList_Fill(res, enSubcMethod.innerHtEx, ref index);
			if (res.NewItemIndex < 0)
			{
				res.NewItemIndex = pos_default;
				res.WarningAutoChange = true;
			}
			return (res);
		}
		public override GetCapacityRegulationListResult GetCapacityRegulationList()
		{
			GetCapacityRegulationListResult res = new GetCapacityRegulationListResult();
			int index = -1;
			int pos_default = -1;

			res.ErrorCode = 0;
			res.ErrorText = "";
			res.WarningAutoChange = false;
			// The list is visible only for BIM. 100% is always offered and is the fallback, while
			// 75% and 50% are added only for BIM in single manual selection.
			res.Visible = Options.UserGroup == enUserGroup.BIM;
			GetCapacityRegulationList_Fill(res, 100, ref index);
			pos_default = index;
			if (!Input.Flags_PreselCapa && !Input.ModePAR && Options.UserGroup == enUserGroup.BIM)
			{
				// HIK-5779: "Leistungsregelung 62.5 %" zurück nehmen / OAU nur noch 75% und 50%
				GetCapacityRegulationList_Fill(res, 75, ref index);
				GetCapacityRegulationList_Fill(res, 50, ref index);
			}
			if (res.NewItemIndex < 0)
			{
				res.NewItemIndex = pos_default;
				res.WarningAutoChange = true;
			}
			return (res);
		}
		public override double GetCapacityEdit_CapaSI()
		{
			// Default capacity in SI units is 350 in PAR mode and 100 otherwise. The IP
			// counterpart below uses 1500 and 500.
			if (Input.ModePAR)
				return (350);
			else
				return (100);
		}
		public override double GetCapacityEdit_CapaIP()
		{
			if (Input.ModePAR)
				return (1500);
			else
				return (500);
		}
		public override EditResult GetTemp0Edit(Boolean reset = true)
		{
			EditResult res = new EditResult();
			res.Min = -200;
			res.Max = 200;
			// The range is -200 to 200, and reset is passed by reference, so the check may force a
			// reset. Either way the value is written back to Input.Temp0, so building the edit
			// also sets the input.
			GetEdit_CheckMinMax(res, ref reset, Input.Temp0);

			if (reset)
			{
				GetEdit_Fill(res, -10, 20);
			}
			else
			{
				res.Value = Input.Temp0;
			}
			res.Text = Dbl2Str(res.Value);
			res.Unit = Units(enUnits.T);

			Input.Temp0 = res.Value;
			return (res);
		}
		public override EditResult GetTempCondEdit(Boolean reset = true)
		{
			EditResult res = new EditResult();
			res.Min = -200;
			res.Max = 200;
			// Same pattern as the evaporating edit: GetEdit_Fill receives 45 and 120, and the
			// value is written back to Input.TempCond.
			GetEdit_CheckMinMax(res, ref reset, Input.TempCond);

			if (reset)
			{
				GetEdit_Fill(res, 45, 120);
			}
			else
			{
				res.Value = Input.TempCond;
			}
			res.Text = Dbl2Str(res.Value);
			res.Unit = Units(enUnits.T);

			Input.TempCond = res.Value;
			return (res);
		}
		public override double GetTempLiquidEdit_relSI()
		{
			// Liquid temperature reference values: in SI 2 in PAR mode and 0 otherwise, in IP 5
			// and 15.
			if (Input.ModePAR)
				return (2);
			else
				return (0);
		}
		public override double GetTempLiquidEdit_relIP()
		{
			if (Input.ModePAR)
				return (5);
			else
				return (15);
		}
		public override GetSucTempModeListResult GetSucTempModeList(Boolean reset = true)
		{
			GetSucTempModeListResult res = new GetSucTempModeListResult();
			int index = -1;
			int pos_default = -1;

			res.ErrorCode = 0;
			res.ErrorText = "";
			res.WarningAutoChange = false;

			// pos_default first points at SuctionSuperheat. For every refrigerant except R410A it
			// then moves to index as it stands after the SuctionTemp entry.
			GetSucTempModeList_Fill(res, enSucTempMode.SuctionSuperheat, ref index);
			pos_default = index;
			GetSucTempModeList_Fill(res, enSucTempMode.SuctionTemp, ref index);
			if (Input.Refrigerant != enRef.R410A)
			{
				pos_default = index;
			}
			if (res.NewItemIndex < 0)
			{
				res.NewItemIndex = pos_default;
				res.WarningAutoChange = true;
			}
			return (res);
		}
		protected override double GetMaxDischargeGasTempEdit_DefSI()
		{
			// Default maximum discharge gas temperature: 80 in SI units, 175 in IP units.
			return (80);
		}
		protected override double GetMaxDischargeGasTempEdit_DefIP()
		{
			return (175);
		}
		public override enOpMode OpModeFromDLL(int i, string type)
		{
			enOpMode res = enOpMode.undefined;
			// Maps the design's numeric mode: 1 is standard, 2 and 3 are both ECO, 4 is HSCS_FU,
			// and anything else is undefined.
			switch (i)
			{
				case 1:
					res = enOpMode.HSCS_Standard;
					break;
				case 2:
					res = enOpMode.HSCS_ECO;
					break;
				case 3:
					res = enOpMode.HSCS_ECO;
					break;
				case 4:
					res = enOpMode.HSCS_FU;
					break;
				default:
					res = enOpMode.undefined;
					break;
			}

			return (res);
		}
		public override GetDocResult GetDoc(string typ)
		{
			return (base.GetDoc(typ));
		}
		public override string GetLimitsDrawingData_Limitclass(string compr)
		{
			// Starts from HSK and switches to HSN when the name begins with HSN. A non-empty
			// result from GetLimitClassForCompressor overrides both.
			string limitclass = "";
			limitclass = "HSK";
			if (!string.IsNullOrEmpty(compr))
			{
				if (!string.IsNullOrEmpty(compr) && compr.Substring(0, 3) == "HSN")
				{
					limitclass = "HSN";
				}
				string newlimitclass = GetLimitClassForCompressor(compr);
				if (!string.IsNullOrEmpty(newlimitclass))
				{
					limitclass = newlimitclass;
				}
			}
			return (limitclass);
		}
		public override string GetLimitsDrawingData_Opmode(string compr)
		{
			string opmode = "";
			// Standard mode gives STD, or STDFU for HSK95 types with an external converter. Every
			// other mode gives ECO.
			if (Input.OpMode == enOpMode.HSCS_Standard)
			{
				// HIK_1341
				if (compr.StartsWith("HSK95") && Input.FCType == enFCType.External)
				{
					opmode = "STDFU";
				}
				else
				{
					opmode = "STD";
				}
			}
			else
			{
				opmode = "ECO";
			}
			return (opmode);
		}

		public override SchemaDrawingDataResult GetSchemaDrawing_Points()
		{
			SchemaDrawingDataResult result = new SchemaDrawingDataResult();

			// The base image follows the subcooling method. ECO mode or the cooling method may
			// replace it below, and the points common to all schemas are added first.
			result.FileName = "schema_hs_stnd";
			if (Input.SubcMethod == enSubcMethod.externalSC) result.FileName = "schema_hs_extwt";
			if (Input.SubcMethod == enSubcMethod.innerHtEx) result.FileName = "schema_hs_intwt";
			result.AddPoint(enSchemaPoint.note, "", 2, 216);
			result.AddPoint(enSchemaPoint.t1, "", 352, 144);
			result.AddPoint(enSchemaPoint.t3, "", 352, 80);
			result.AddPoint(enSchemaPoint.t5, "", 115, 64);

			result.AddPoint(enSchemaPoint.t8, "", 140, 210);
			result.AddPoint(enSchemaPoint.t9, "", 250, 216);
			result.AddPoint(enSchemaPoint.t10, "", 352, 197);

			if (Input.OpMode == enOpMode.HSCS_ECO)
			{
				// ECO mode adds a second t8 point at a shifted position, and the earlier t8 entry
				// stays in the list.
				result.AddPoint(enSchemaPoint.t8, "", 135, 205);
				if (Input.CoolingMethod == enAdditionalCooling.DefaultCooling)
				{
					// A null Output or an empty result list selects the image without an oil
					// cooler.
					if (Output != null && Output.CalcResList.Count > 0 && Output.CalcResList[0].CapacityAddc > 0)
					{
						result.FileName = "schema_hs_eco_oilc";
						result.AddPoint(enSchemaPoint.t21, "", 190, 110);
						result.AddPoint(enSchemaPoint.t31, "", 290, 80);
					}
					else
					{
						result.FileName = "schema_hs_eco";
						result.AddPoint(enSchemaPoint.t21, "", 190, 110);
					}
				}
				else if (Input.CoolingMethod == enAdditionalCooling.ExternalCooling)
				{
					result.FileName = "schema_hs_eco_oilc";
					result.AddPoint(enSchemaPoint.t21, "", 190, 110);
					result.AddPoint(enSchemaPoint.t31, "", 290, 80);
				}
				else if (Input.CoolingMethod == enAdditionalCooling.LiquidInjection)
				{
					result.FileName = "schema_hs_eco_li";
					result.AddPoint(enSchemaPoint.t21, "", 260, 125);
					result.AddPoint(enSchemaPoint.tLI, "", 140, 100);
				}
			}
			else
			{
				result.AddPoint(enSchemaPoint.t7, "", 2, 128);
				if (Input.CoolingMethod == enAdditionalCooling.DefaultCooling)
				{
					// HIK-6411 - Rückgängig gemacht - Es soll weiterhin der Ölkühler (annex) berechnet und ganz normal 
					// im Ovewrview auch angezeigt werden.
					if (Output != null && Output.CalcResList.Count > 0 && Output.CalcResList[0].CapacityAddc > 0)
					{
						result.FileName = "schema_hs_stnd_oilc";
						if (Input.SubcMethod == enSubcMethod.externalSC) result.FileName = "schema_hs_extwt_oilc";
						if (Input.SubcMethod == enSubcMethod.innerHtEx) result.FileName = "schema_hs_intwt_oilc";
						result.AddPoint(enSchemaPoint.t31, "", 290, 80);
					}
				}
				else if (Input.CoolingMethod == enAdditionalCooling.ExternalCooling)
				{
					result.FileName = "schema_hs_stnd_oilc";
					if (Input.SubcMethod == enSubcMethod.externalSC) result.FileName = "schema_hs_extwt_oilc";
					if (Input.SubcMethod == enSubcMethod.innerHtEx) result.FileName = "schema_hs_intwt_oilc";
					result.AddPoint(enSchemaPoint.t31, "", 290, 80);
				}
				else if (Input.CoolingMethod == enAdditionalCooling.LiquidInjection)
				{
					result.FileName = "schema_hs_stnd_li";
					if (Input.SubcMethod == enSubcMethod.externalSC) result.FileName = "schema_hs_extwt_li";
					if (Input.SubcMethod == enSubcMethod.innerHtEx) result.FileName = "schema_hs_intwt_li";
					result.AddPoint(enSchemaPoint.tLI, "", 270, 115);
				}
			}

			return (result);
		}

		public override string GetSchemaDrawing_T3()
		{
			// Uses the lower of the maximum discharge setting and the first result's hot gas
			// temperature, ignoring a hot gas value of 0. Example: a setting of 90 with hot gas 82
			// gives 82, while hot gas 0 keeps 90.
			double temp_ref = Input.TempMaxDischrg;
			if (Output.CalcResList.Any())
			{
				double t3_mod = Output.CalcResList[0].TempHotGas;
				temp_ref = temp_ref > t3_mod && t3_mod != 0 ? t3_mod : temp_ref;
			}
			// HIK-7280 --> Wenn Thg auf n/a steigt, dann soll der Ölkühleintritt in Brutto-Streudiagramm nicht mehr mit Wert angezeigt werden
			if (temp_ref <= -200 || (!Output.CalcResList.Any() && Input.CoolingMethod == enAdditionalCooling.DefaultCooling))
			{
				return "n/a";
			}
			return GetSchemaDrawing_Temp(1, temp_ref, enUnits.T);
		}

		public override UILogicBase GetUILogic()
		{
			// Each call returns a new UI logic object bound to this calculation.
			return (new UILogicHS(this));
		}
		public override void GetCapTabRange()
		{
			// Resets to defaults only when the stored range is missing, empty, or was saved under
			// another unit system. The result columns are then replaced by the HS set in display
			// order.
			if (Input.CapTab_UnitSystem == "" || Input.CapTab_UnitSystem != Options.UnitSystem.ToString() ||
				Input.CapTab_TempCond == null || Input.CapTab_TempCond.Count == 0 ||
				Input.CapTab_TempCond_List == null || Input.CapTab_TempCond_List.Count == 0)
			{
				GetCapTabRange_Default();
				Input.CapTab_Results.Clear();
				Input.CapTab_Results.Add("Q");	// ohne O
				Input.CapTab_Results.Add("P");
				Input.CapTab_Results.Add("I");
				Input.CapTab_Results.Add("COP"); 
				Input.CapTab_Results.Add("MLP"); 
				Input.CapTab_Results.Add("MHP");
				Input.CapTab_Results.Add("QA");// ohne O
				Input.CapTab_Results.Add("TL"); 
				Input.CapTab_Results.Add("PE");  // ohne O
				Input.CapTab_Results.Add("QS");
			}
		}
		public override Dictionary<string, string> GetAccKindList()
		{
			Dictionary<string, string> lst = new Dictionary<string, string>();
			// Offers the oil separator and both oil coolers. Any other stored accessory kind is
			// also reset to the oil separator.
			lst.Add(enAccKind.OilSepar.ToString(), Converter.AccKindToken(enAccKind.OilSepar, Options.Lang));
			lst.Add(enAccKind.OilCoolerAir.ToString(), Converter.AccKindToken(enAccKind.OilCoolerAir, Options.Lang));
			lst.Add(enAccKind.OilCoolerWater.ToString(), Converter.AccKindToken(enAccKind.OilCoolerWater, Options.Lang));
			if (Input.Acc_Kind != enAccKind.OilCoolerAir && Input.Acc_Kind != enAccKind.OilCoolerWater)
			{
				Input.Acc_Kind = enAccKind.OilSepar;
			}
			return (lst);
		}
		public override bool ShowIQIcon()
		{
			// Shown only for single manual selection with a type chosen, and then only when the IQ
			// module applies or an external frequency inverter is used.
			if (!Input.Flags_PreselCapa && !string.IsNullOrEmpty(Input.ComprType) && !Input.ModePAR)
			{
				bool bIQModul = ShowIQModul();
				if (bIQModul || Input.PowerCtrlType == enPowCtrlType.FIExternal)
				{
					return (true);
				}
			}
			return (false);
		}
		public override Boolean IsAccModulVisible(enAccKind acckind)
		{
			Boolean vis = false;
			// The external inverter accessory is visible exactly when external converter power
			// control is set. Other kinds defer to the base.
			if (acckind == enAccKind.ExtFrequInverter)
			{
				vis = (Input.PowerCtrlType == enPowCtrlType.FIExternal);
			}
			else
			{
				vis = base.IsAccModulVisible(acckind);
			}
			return (vis);
		}
		protected override string GetPdfFilenameTemplate()
		{
			return GetPdfFilenameTemplate(this.Input);
		}
		/// <summary>
		/// Static and taking the input explicitly, so it works without an instance. The instance
		/// override passes its own Input.
		/// </summary>
		public static string GetPdfFilenameTemplate(CalculationInput input)
		{
			string filenameTemplate = "";
			// PAR mode shares the file-name template of CalculationCS, single design that of
			// CalculationVELVORA.
			if (input.ModePAR)
			{
				filenameTemplate = CalculationCS.GetPdfFilenameTemplate(input);
			}
			else
			{
				filenameTemplate = CalculationVELVORA.GetPdfFilenameTemplate(input);
			}
			return filenameTemplate;
		}
		#endregion
	}
}
