/*
 * Adapts the shared calculation framework to the SQD shell-and-tube evaporator module. It seeds
 * default input values, reacts to Input change events by resetting dependent fields and refreshing
 * lists and edits, and builds the option lists, edit defaults and visibility rules that the UI
 * reads. CalculateSingle runs SQD_Design on the current Input and Options and turns each
 * CEvapOutStr into an OpPointResult, a preset list, a result matrix and translated error or
 * warning texts; CalculateCapTab_myres instead runs VELVORA_Design for capacity tables. Several
 * getters, such as GetTemp0Edit, GetTempCondEdit and GetSucTempModeList, also write their result
 * back into Input. Handlers attached in RegisterInputEvents must be detached in
 * UnregisterInputEvents, which Dispose calls, and the refchanged flag carries state from the
 * refrigerant and suction-mode handlers to GetTempSuctionEdit_Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CLSTDLLWrpr;
using DCE = Tordalio.Converter;

using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;

namespace Tordalio
{
	/// <summary>
	/// Reports itself as module SQD through InheritedModule and the constructor. The Input, Output
	/// and Options objects inherited from CalculationBase are shared by the handlers and getters
	/// below, so the order in which they are called decides which values end up in Input.
	/// </summary>
	public class CalculationSQD : CalculationBase
	{
		/// <summary>
		/// Input_RefrigerantChanged sets this to true and Input_SucTempModeChanged sets it to
		/// false, each just before calling GetTempSuctionEdit(true). GetTempSuctionEdit_Reset reads
		/// it: when it is true, a reset is granted only if the refrigerant crossed to or from R744;
		/// when it is false, any reset request is honoured.
		/// </summary>
		private bool refchanged = false;

		/// <summary>
		/// Optional. When it is null, every telemetry call in CalculateSingle is skipped through
		/// the ?. operator, and the using block then receives null, which C# accepts without
		/// calling Dispose.
		/// </summary>
		private readonly TelemetryClient telemetryClient;


		/// <summary>
		/// Seeds the module defaults after the base defaults: R410A, standard series, capacity
		/// preselection with capacity 16, evaporating -10 and condensing 45, subcooling mode with
		/// liquid value 0, suction-temperature mode with 20, and no frequency converter. The
		/// capacity 16 matches the non-PAR SI default returned by GetCapacityEdit_CapaSI.
		/// </summary>
		protected override void InitInputData()
		{
			base.InitInputData();
			// The constructor body assigns ModulID = SQD after base(user) returns, and
			// GetComprList_Sql filters products by ModulID, so whichever assignment runs last
			// decides the product query.
			Input.ModulID = enModulID.VELVORA;
			Input.Refrigerant = enRef.R410A;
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
			Input.FoulingFactor = 999;
		}

		/// <summary>
		/// Only detaches the input event handlers; UnregisterInputEvents also runs the base detach
		/// first.
		/// </summary>
		public override void Dispose()
		{
			UnregisterInputEvents();
		}

		/// <summary>
		/// Must mirror RegisterInputEvents one for one. A handler added there but not removed here
		/// stays attached to Input after Dispose and keeps running on input changes.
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
			Input.SucTempModeChanged -= Input_SucTempModeChanged;
			Input.ModePARChanged -= Input_ModePARChanged;
			Input.CalcMethodChanged -= Input_CalcMethodChanged;
			Input.SubcMethodChanged -= Input_SubcMethodChanged;
            Input.UsageTypeChanged -= Input_UsageTypeChanged;
            Input.SelPerCompr1Changed -= Input_SelPerCompr1Changed;
            Input.SelPerCompr2Changed -= Input_SelPerCompr2Changed;
        }

		/// <summary>
		/// Calling this twice without UnregisterInputEvents in between attaches each handler twice,
		/// because C# events keep duplicate delegates, and every change would then run its handler
		/// twice.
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
			Input.SucTempModeChanged += Input_SucTempModeChanged;
			Input.ModePARChanged += Input_ModePARChanged;
			Input.CalcMethodChanged += Input_CalcMethodChanged;
			Input.SubcMethodChanged += Input_SubcMethodChanged;
            Input.UsageTypeChanged += Input_UsageTypeChanged;
            Input.SelPerCompr1Changed += Input_SelPerCompr1Changed;
            Input.SelPerCompr2Changed += Input_SelPerCompr2Changed;
        }

        private void Input_SelPerCompr1Changed(object sender, EventArgs e)
        {
            // The count is read only in PAR mode; outside PAR a change of this selection does
            // nothing here.
            if (Input.ModePAR)
            {
                int n1 = Input.NumbOfCompr1; // Work around. Otherwise the selected compressorlist will not be updated in some case
            }
        }

        private void Input_SelPerCompr2Changed(object sender, EventArgs e)
        {
            // Same as the handler above, for the second compressor selection.
            if (Input.ModePAR)
            {
                int n1 = Input.NumbOfCompr2; // Work around. Otherwise the selected compressorlist will not be updated in some case
            }
        }

        /// <summary>
        /// Derives two flags from the subcooling method: Standard clears both, externalSC sets only
        /// Flags_Subcooler, and innerHtEx sets Flags_Subcooler and Flags_UsefulSuperheat.
        /// GetSubcMethodList offers the two non-standard methods only in PAR mode.
        /// </summary>
        private void Input_SubcMethodChanged(object sender, EventArgs e)
        {
			if (Input.SubcMethod is enSubcMethod.externalSC or enSubcMethod.innerHtEx)
			{
				Input.Flags_Subcooler = true;
			}
			else
			{
				Input.Flags_Subcooler = false;
			}
			if (Input.SubcMethod != enSubcMethod.innerHtEx)
			{
				Input.Flags_UsefulSuperheat = false;
			}
			else
			{
				Input.Flags_UsefulSuperheat = true;
			}
		}

        private void Input_Flags_IPUnitsChanged(object sender, EventArgs e)
        {
            Input_CalcMethodChanged(null, null);
        }

        private void Input_CalcMethodChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Switching PAR mode on or off first resets op mode, subcooling method and useful
        /// superheat, then sets the compressor counts and refreshes the dependent lists and edits.
        /// The counts are set before GetCapacityEdit and before the PAR compressor list is built
        /// from the first selection, so both see the new mode and counts. The capacity defaults
        /// differ by mode: GetCapacityEdit_CapaSI/IP give 150 or 800 in PAR and 16 or 80 otherwise.
        /// </summary>
        private void Input_ModePARChanged(object sender, EventArgs e)
        {
            Input.OpMode = enOpMode.undefined;
            Input.SubcMethod = enSubcMethod.Standard;
            Input.Flags_UsefulSuperheat = false;
			if (Input.ModePAR)
            {
                Input.PowerCtrlType = enPowCtrlType.None;
				Input.SetNumbOfCompr(1, 3); // if PAR, then set non-inverter as default
            }
            else
            {
                Input.SetNumbOfCompr(1, 1);
            }
			// After this line the first count is 3 in PAR and 1 otherwise, and the second count is
			// 0 in both cases.
			Input.SetNumbOfCompr(2, 0);
            // reset=true here, so the capacity edit takes the default for the new mode rather than
            // the value left from the previous mode.
            GetCapacityEdit(true);
            GetRefrigerantsList();
			if (Input.ModePAR)
			{
                // Fill Compr data
                CalculationInput.selpercomprdata selcompr = Input.GetSelPerCompr(0, 0);
                // The series of the first selected compressor decides how the circle list is
                // filtered; GetComprList() is fetched once and passed in.
                enSeries serie = GetComprData(selcompr.Ctype).Series;
	            GetComprListResult resultcircle = GetComprList();
				GetCircleComprList(true, 0, 0, serie, resultcircle);
			}
            GetSubcMethodList();
            GetLiqTempModeList(true);
			GetTempLiquidEdit(true);
			GetTempSuctionEdit(true);

			// PAR without EER forces CalcMethod to Points1 before the operating-point matrix is
			// rebuilt below.
			if (Input.ModePAR && !Input.ModeEER)
			{
				Input.CalcMethod = enCalcMethod.Points1;
			}

            // all visible or invisible modules must be recalculated
            GetOpPointsMatrix(true);
		}

        /// <summary>
        /// Mirrors the new CapReg into LimitTrigger_CapReg, so the limit drawing follows the
        /// regulation step just chosen.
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
		/// Acts only for R744. Choosing the transcritical kind forces the transcritical op mode.
		/// Choosing the subcritical kind switches the suction input to superheat mode, recomputes
		/// TempSuction through GetTempSuctionEdit_Value, and resets the liquid side to subcooling
		/// with value 0. For other refrigerants all inputs stay unchanged.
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
        /// The VARISPEED series implies an internal frequency inverter. Any other series clears the
        /// converter type and power control and sets all four converter settings to 0, so no
        /// converter data from an earlier VARISPEED choice remains in Input.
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
		/// For R744 the evaporating and condensing edits are recomputed with their default
		/// reset=true, which writes the defaults for the new op mode into Temp0 and TempCond; for
		/// example, transcritical kind in subcritical mode gets condensing 15 in SI.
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
		/// Sets a liquid default when the mode changes: gas cooler outlet gets 25 in SI and 75
		/// otherwise, subcooling gets 0, and LiquidTemp mode leaves TempLiquid as it was.
		/// </summary>
		private void Input_LiqTempModeChanged(object sender, EventArgs e)
		{
			if (Input.LiqTempMode == enLiqTempMode.VELVORA_GasCoolOutl)
			{

				Input.TempLiquid = Options.UnitSystem == enUnitSystem.SI ? 25d : 75d;
			}
			if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
			{
				Input.TempLiquid = Options.UnitSystem == enUnitSystem.SI ? 0d : 0d;
			}
		}

		private void Input_Flags_UsefulSuperheatChanged(object sender, EventArgs e)
		{
		}

        /// <summary>
        /// The condition reduces to "the new or the previous refrigerant is R744". Only then are
        /// the two temperature edits reset, because their R744 defaults differ from the non-R744
        /// ones (see GetTemp0Edit and GetTempCondEdit).
        /// </summary>
        private void Input_RefrigerantChanged(object sender, EventArgs e)
        {
			if (Input.Refrigerant == enRef.R744 || (Input.Refrigerant != enRef.R744 && Input.LastRefrigerant == enRef.R744))
			{
				GetTemp0Edit();
				GetTempCondEdit();
			}
            // refchanged must be set before GetTempSuctionEdit(true) so that
            // GetTempSuctionEdit_Reset sees a refrigerant change. GetSucTempModeList runs with its
            // default reset=true before the suction value, so the suction mode is settled first.
            refchanged = true;
            GetSucTempModeList();
            GetTempSuctionEdit(true);
        }

		private void Input_SucTempModeChanged(object sender, EventArgs e)
		{
			// Cleared so that GetTempSuctionEdit_Reset treats the following reset=true as a real
			// reset, whatever the refrigerant.
			refchanged = false;
			GetTempSuctionEdit(true);
		}

		private void Input_Flags_PreselCapaChanged(object sender, EventArgs e)
		{
		}

        /// <summary>
        /// Rebuilds, in this order and each with reset=true, the condensing temperature-difference
        /// mode list and edit, the capacity edit and the operating-point matrix.
        /// </summary>
        private void Input_UsageTypeChanged(object sender, EventArgs e)
        {
            GetTempDiffCondModeList(true);
            GetTempDiffCondEdit(true);
            GetCapacityEdit(true);
            GetOpPointsMatrix(true);
        }

        /// <summary>
        /// Base accessories are created first; the three created here are the three kinds that
        /// GetAccKindList offers.
        /// </summary>
        protected override void CreateAccessories()
		{
			base.CreateAccessories();
			CreateLiquidReceiver();
			CreateExtFrequInverter();
			CreateGeneralOptions();
		}

		/// <summary>
		/// user and telemetryClient may both be null. ModulID is set after the base constructor has
		/// run, so it replaces any value assigned during base construction.
		/// </summary>
		public CalculationSQD(UserData user = null, TelemetryClient telemetryClient = null)
			: base(user)
		{
			Input.ModulID = enModulID.SQD;
			this.telemetryClient = telemetryClient;
		}

		/// <summary>
		/// Reports SQD, the same id the constructor writes into Input.ModulID.
		/// </summary>
		public override enModulID InheritedModule
		{
			get { return enModulID.SQD; }
		}

		/// <summary>
		/// Runs one SQD design for the current Input. It clears Output, copies user-group and
		/// subcooler options into Input flags, invokes SQD_Design, and then fills the preset list
		/// and writes user history whether or not the run failed. A negative result ends with a
		/// fatal error and, without capacity preselection, a two-row matrix pointing to the
		/// neighbouring compressor types. Otherwise each design output becomes an OpPointResult,
		/// and the number of outputs and the first letter of the message decide between warning,
		/// fatal error and the normal result matrix.
		/// </summary>
		public override void CalculateSingle()
		{
			Output.Clear();
            // User group and subcooler option are copied into Input so that SQD_Design, which
            // receives Input and Options, sees the current values.
            Input.Flags_BIM = Options.UserGroup == enUserGroup.BIM;
			Input.Flags_OEM = Options.UserGroup == enUserGroup.OEM;
			Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;
			int calcRes = 0;
			// SQD_Design is constructed outside the try block, so an exception from its
			// constructor is not turned into an error code.
			SQD_Design myCalc = new SQD_Design(Input, Options);
			string errorText = "";
			try
			{
				telemetryClient?.TrackEvent("CalculationSQD.CalculateSingle.sqdDesign_Invoke-Start");
				// The dependency operation is disposed when Invoke returns or throws, so its
				// duration covers only Invoke. The End event is tracked only when Invoke returns
				// normally.
				using (telemetryClient?.StartOperation<DependencyTelemetry>("CalculationSQD.CalculateSingle.sqdDesign_Invoke"))
				{
					calcRes = myCalc.Invoke();
				}

				telemetryClient?.TrackEvent("CalculationSQD.CalculateSingle.sqdDesign_Invoke-End");
				// A negative result is an error number. For example, -7 looks up token Err_7 in
				// the user's language, appends ": " plus FatalErrorText when that text is not
				// empty, and ends with " [7]".
				if (calcRes < 0)
				{
					errorText = DataBase.Token("Err_" + (calcRes*-1).ToString(), Options.Lang);
					if (myCalc.FatalErrorText != "") errorText += ": " + myCalc.FatalErrorText;
					errorText += " [" + (calcRes*-1).ToString() + "]";
				}
			}
			catch (Exception exp)
			{
				// Any exception from Invoke or from building the error text is mapped to this
				// fixed negative code with the exception message, so the failure branch below
				// still runs.
				calcRes = -999981;
				errorText = "Internal Error [" + exp.Message + "]";
			}
			// fill the preset list
			GetPresetList(myCalc.Outputs);
			// History is written for every call, successful or not, after GetPresetList, which
			// returns early when there are no outputs.
			WriteUserHistory(enLoggingEvents.CALC_SINGLE);
			// show error and return
			if (calcRes < 0)
			{
				Output.FatalErrorNr = calcRes;
				Output.FatalErrorTxt = errorText;
				// Without capacity preselection, the result matrix is replaced by two rows: the
				// first for the next larger and the second for the next smaller type in ComprList.
				// A row whose neighbour does not exist holds an empty cell.
				if (!Input.Flags_PreselCapa)
				{
					Output.ResMatrix.Mx.Clear();
					List<ResultMatrixCell> line = new List<ResultMatrixCell>();
					ResultMatrixCell cell = new ResultMatrixCell();
					cell.Text1 = "";
					cell.Style = "";

					if (Input.ComprList.Count > 0)
					{
						// preset next one larger
						int index = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
						// FindIndex returns -1 when ComprType is not in the list; this test then
						// passes and index + 1 links the first type. With list [A, B, C] and
						// ComprType B the row links C; with C it stays empty.
						if (index < Input.ComprList.Count - 1)
						{
							cell = new ResultMatrixCell();
							cell.Special = "TYPVORG_GR";
							cell.Link = Input.ComprList[index + 1];
						}
					}
					line.Add(cell);
					Output.ResMatrix.Mx.Add(line);

					line = new List<ResultMatrixCell>();
					cell = new ResultMatrixCell();
					cell.Text1 = "";
					cell.Style = "";
					if (Input.ComprList.Count > 0)
					{
						// preset smaller one
						int index = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
						// Same lookup for the smaller neighbour: with [A, B, C] and ComprType B it
						// links A; for A, or for a type not in the list (-1), the cell stays
						// empty.
						if (index > 0)
						{
							cell = new ResultMatrixCell();
							cell.Special = "TYPVORG_KL";
							cell.Link = Input.ComprList[index - 1];
						}
					}
					line.Add(cell);
					Output.ResMatrix.Mx.Add(line);
				}
				// Returning here skips the loop below, so nothing is added to Output.CalcResList
				// after a fatal result.
				return;
			}

			// Put result to the result list (this list is needed for the result matrix)
			foreach (CEvapOutStr sqdOutput in myCalc.Outputs)
			{
				// strModel needs at least ten characters here; a shorter string makes Substring
				// throw, and this line is outside the try above.
				string type = sqdOutput.strModel.Substring(0, 10);
				// With exactly one output, its type also becomes the selected type for technical
				// data; with several outputs the earlier selection is kept.
				if (myCalc.Outputs.Count == 1) Input.TechData_SelectedType = type;
				// Every output is copied, including those that carry error messages, and
				// WarningMessages holds their translated texts. Some source fields feed two
				// properties each: strModel, strShellIDE, strTubeLength, strNRowsC and strBaffles.
				Output.CalcResList.Add(new OpPointResult
				{
					ComprTypeInt = type,
					ComprType = sqdOutput.strModel,
					ComprTypeMC = sqdOutput.strModel,
					EvapCapacity = sqdOutput.strNomCapacity,
					ErrLevel = sqdOutput.strErrLevel,
					DelTime = sqdOutput.strDelTime,
					TeDewCalc = sqdOutput.strTeDewCalc,
					Margin = sqdOutput.strMargin,
					ShellSize = sqdOutput.strShellIDE,
					TubeLengthInput = sqdOutput.strTubeLength,
					BundelType = sqdOutput.strNRowsC,
					BrineFlowRate = sqdOutput.strBrineFlowRate,
					BrineInTemp = sqdOutput.strBrineInTemp,
					BrineOutTemp = sqdOutput.strBrineOutTemp,
					BrineDp = sqdOutput.strBrineDp,
					MinVFRShell = sqdOutput.strMinVFRShell,
					MaxVFRShell = sqdOutput.strMaxVFRShell,
					ReShellCross = sqdOutput.strReShellCross,
					Psat = sqdOutput.strPsat,
					RefDpNoDist = sqdOutput.strRefDpNoDist,
					RefDp = sqdOutput.strRefDp,
					RefVaporVel = sqdOutput.strVRefVapor,
					RefMassFlow = sqdOutput.strRefMassFlow,
					GRef = sqdOutput.strGRef,
					MinRMFRCirc = sqdOutput.strMinRMFRCirc,
					HF = sqdOutput.strHF,
					CFG = sqdOutput.strCFG,
					HTSExtSmooth = sqdOutput.strHTSExtSmooth,
					MeanHTC = sqdOutput.strMeanHTC,
					LMTD = sqdOutput.strLMTD,
					TeDewCalcOHC = sqdOutput.strTeDewCalcOHC,
					TRefOut = sqdOutput.strTRefOut,
					TeStart = sqdOutput.strTeStart,
					VaporInQuality = sqdOutput.strVaporInQuality,
					RefDpCondExpV = sqdOutput.strRefDpCondExpV,
					RefDpDist = sqdOutput.strRefDpDist,
					TRefInDist = sqdOutput.strTRefInDist,
					xRefInDist = sqdOutput.strXRefInDist,
					vRefOut = sqdOutput.strVRefOut,
					vShellCross = sqdOutput.strVShellCross,
					vWindow = sqdOutput.strVShellWindow,
					vShellNozzle = sqdOutput.strVShellNozzle,
					Ntubes = sqdOutput.strNTubes,
					TubeL = sqdOutput.strTubeL,
					sBaffles = sqdOutput.strBaffles,
					ShellIde = sqdOutput.strShellIDE,
					TubeLength = sqdOutput.strTubeLength,
					NRowsC = sqdOutput.strNRowsC,
					Baffles = sqdOutput.strBaffles,
					Dist = sqdOutput.strDist,
					WarningMessages = GetSQDErrorMessages(sqdOutput.strErrMsg),
				});
			}

			// Non-fatal state is reset before the cases below; only the single-output warning case
			// sets it again.
			Output.NonFatalError = false;
			Output.NonFatalErrorTxt.Clear();

			// Prepare result matrix
			if (myCalc.Outputs.Any())
			{
				// With one output, its message decides the outcome: an empty message builds the
				// matrix, a leading W marks a non-fatal warning and still builds the matrix, and a
				// leading E sets a fatal error from strErrLevel and the first translated message
				// without building a matrix. Any other leading character does neither. Several
				// outputs always build the matrix, and no outputs report FatalErrorNumber only
				// when it is not 0.
				if (myCalc.Outputs.Count == 1)
				{
					CEvapOutStr sqdOutput = myCalc.Outputs.First();
					if (!string.IsNullOrEmpty(sqdOutput.strErrMsg))
					{
						// Hanlde non fatal error
						if (sqdOutput.strErrMsg.FirstOrDefault() == 'W')
						{
							// preset while creating output
							Output.NonFatalError = true;
							// Every text in the message becomes part of NonFatalErrorTxt; for
							// example, "W1|W2" gives two texts.
							Output.NonFatalErrorTxt = GetSQDErrorMessages(sqdOutput.strErrMsg);

							// Prepare matrix result
							GetResultMatrix();
						}
						// Handle fatal error
						else if (sqdOutput.strErrMsg.FirstOrDefault() == 'E')
						{
							// preset while creating output
							Output.FatalErrorNr = Convert.ToInt32(sqdOutput.strErrLevel);
							
							// Error code from SQD library
							Output.FatalErrorTxt = GetSQDErrorMessages(sqdOutput.strErrMsg).FirstOrDefault();
						}
					}
					else
					{
						// Prepare matrix result
						GetResultMatrix();
					}
				}
				else
				{
					// Prepare matrix result
					GetResultMatrix();
				}
			}
			else if (myCalc.FatalErrorNumber != 0)
			{
				// preset while creating output
				Output.FatalErrorNr = myCalc.FatalErrorNumber;

				// Error code from SQD library
				Output.FatalErrorTxt = GetSQDErrorMessages(myCalc.FatalErrorText).FirstOrDefault();
			}
			return;
		}

		/// <summary>
		/// Turns an SQD message string into display texts. Segments are separated by '|', and empty
		/// segments, such as one after a trailing '|', are skipped. Each segment is split by '_'
		/// into a token code and up to three values that fill %V placeholders in order. For
		/// "W12_300_2_2543", the token text for W12 gets 300, 2 and 2543 in its first three %V
		/// places and ends with " [W12]".
		/// </summary>
		public List<string> GetSQDErrorMessages(string errMessages)
		{
			string[] validStatements = errMessages.Split('|');
			List<string> errorMessages = new List<string>();
			foreach (string message in validStatements)
			{
				if (!string.IsNullOrEmpty(message))
				{
					// Absent parts give null through ElementAtOrDefault, and
					// ReplaceSpecialSQDCharacter leaves the text unchanged for null, so a segment
					// holding only a code keeps its %V markers.
					string[] err = message.Split('_');
					// Error code from CalculationSQD
					string errCode = err.ElementAtOrDefault(0);  // Takes the code at index 0 

					// Character (%V) to be replaced with shell size
					string errCharacterShell = err.ElementAtOrDefault(1);  // Takes the velue at index 1

					// Character (%V) to be replaced with circuit type
					string errCharacterCircuitType = err.ElementAtOrDefault(2);  // Takes the velue at index 2

					// Character (%V) to be replaced with tube length
					string errCharacterTubeLength = err.ElementAtOrDefault(3); 	// Takes the velue at index 3

					// The code is looked up as a language token. The three replacements run left
					// to right, each consuming the first %V still left.
					string errCalCode = DataBase.Token(errCode, Options.Lang);
					ReplaceSpecialSQDCharacter(ref errCalCode, errCharacterShell);
					ReplaceSpecialSQDCharacter(ref errCalCode, errCharacterCircuitType);
					ReplaceSpecialSQDCharacter(ref errCalCode, errCharacterTubeLength);

					// Add token with code
					errorMessages.Add(errCalCode + " [" + errCode + "]");
				}
			}
			// One text per non-empty segment, in input order; a string made only of separators
			// gives an empty list.
			return errorMessages;
		}

		/// <summary>
		/// Replaces only the first %V, so repeated calls fill placeholders one after another. A
		/// null value, or a message with no %V left, leaves the message unchanged; an empty value
		/// removes the marker.
		/// </summary>
		public void ReplaceSpecialSQDCharacter(ref string errorMessage, string value)
		{
			int index = errorMessage.IndexOf("%V");

			// Replace the %V character
			if (value != null && index != -1)
				errorMessage = errorMessage.Substring(0, index) + value + errorMessage.Substring(index + "%V".Length);
		}

		/// <summary>
		/// This method uses the VELVORA design engine, not SQD. It fills a capacity-table result from
		/// Input as it stands, and signals failure only through ErrorNr.
		/// </summary>
		public override OpPointResult CalculateCapTab_myres()
		{
			// result is in myres, everything else already must be set in Input
			// the result must contain the errorcode, if calculation is not possible
			OpPointResult myres = new OpPointResult();
			// Transcritical CO2 copies TempCond into CondPress and marks it manual before
			// VELVORA_Design is built, because the design receives Input and must see these
			// values.
			if (Input.OpMode == enOpMode.VELVORA_CO2transcr)
			{
				Input.CondPressManu = true;
				Input.CondPress = Input.TempCond;
			}
			VELVORA_Design myCalc = new VELVORA_Design(Input, Options);
			int calcRes = 0;
			try
			{
				calcRes = myCalc.Invoke();
			}
			catch (Exception)
			{
				// Any exception becomes a fixed negative error number, stored in ErrorNr like
				// every other negative result.
				calcRes = -999979;
			}
			if (calcRes < 0)
			{
				myres.ErrorNr = calcRes;
			}
			else
			{
				// An empty type name after a non-negative result counts as failure with its own
				// error number, and nothing else is filled in that case.
				if (myCalc.Outputs1.Output_T.Trim() != "")
				{
					// The CRStep label depends on power control: no regulation gives "100%",
					// capacity regulation gives the absolute CapReg (for example, -50 gives
					// "50%"), and frequency inverters give the converter frequency formatted in
					// Hz. Other power-control types leave CRStep unset.
					switch (Input.PowerCtrlType)
					{
						case enPowCtrlType.None:
							myres.CRStep = "100%";
							break;
						case enPowCtrlType.CRStepless:
						case enPowCtrlType.CRSteps:
							myres.CRStep = Math.Abs(Input.CapReg).ToString() + "%";
							break;
						case enPowCtrlType.FIInternal:
						case enPowCtrlType.FIExternal:
							myres.CRStep = ResDbl(myCalc.Outputs1.Output_FCF, enUnits.Hz, true);
							break;
					}
					myres.ComprType = myCalc.Outputs1.Output_T.Trim();
					// The design's numeric op mode is mapped through OpModeFromDLL, which needs
					// the trimmed type name for the R134a compressor lookup.
					myres.OpMode = OpModeFromDLL(myCalc.Outputs1.Output_OP, myres.ComprType);
					myres.FCFrequence = myCalc.Outputs1.Output_FCF;
					// Nullable design outputs that are null become 0 in the result.
					myres.FCFrequenceMin = myCalc.Outputs1.Output_FCFmin ?? 0d;
					myres.FCFrequenceMax = myCalc.Outputs1.Output_FCFmax ?? 0d;
					myres.Capacity = myCalc.Outputs1.Output_Q;
					myres.CapacityMin = myCalc.Outputs1.Output_Qmin ?? 0d;
					myres.CapacityMax = myCalc.Outputs1.Output_Qmax ?? 0d;
					myres.CapacityEvap = myCalc.Outputs1.Output_QU;
					myres.CapacityStnd = myCalc.Outputs1.Output_QN ?? 0d;
					myres.CapacityCond = myCalc.Outputs1.Output_QC ?? 0d;
					myres.CapacityCondH = myCalc.Outputs1.Output_QH ?? 0d;
					myres.PowerConsum = myCalc.Outputs1.Output_P ?? 0d;
					myres.CurrentConsum = myCalc.Outputs1.Output_I ?? 0d;
					myres.CosinusPhi = myCalc.Outputs1.Output_COS ?? 0d;
					myres.COP = myCalc.Outputs1.Output_E ?? 0d;
					myres.COPStnd = myCalc.Outputs1.Output_EN ?? 0d;
					myres.DisplaceVol = myCalc.Outputs1.Output_VG;
					myres.MassFlow = myCalc.Outputs1.Output_M;
					myres.TempHotGas = myCalc.Outputs1.Output_TH;
					myres.OptimCondPress = myCalc.Outputs1.Output_PC;
				}
				else
				{
					myres.ErrorNr = -999949;
				}
			}
			return myres;
		}

		/// <summary>
		/// Returns the standard text to show. The list stays empty unless the calculation
		/// succeeded, no frequency converter is used and the method is cooling.
		/// </summary>
		public override List<string> GetNormen()
		{
			List<string> strs = new List<string>();
			if (Output.FatalErrorNr == ERR_SUCCESS && Input.FCType == enFCType.WithoutFC && Input.Method == enMethod.cooling)
			{
				// With IP units, R744 picks the transcritical or subcritical US text by op mode.
				// Other refrigerants get the generic US text unless the op mode is transcritical,
				// in which case the list stays empty.
				if (Input.Flags_IPUnits)
				{
					if (Input.Refrigerant == enRef.R744)
					{
						if (Input.OpMode == enOpMode.VELVORA_CO2transcr)
						{
							strs.Add(DataBase.Token("FHHK_NormCO2TransUS", Options.Lang));
						}
						else
						{
							strs.Add(DataBase.Token("FHHK_NormCO2SubUS", Options.Lang));
						}
					}
					else if (Input.OpMode != enOpMode.VELVORA_CO2transcr)
					{
						strs.Add(DataBase.Token("FHHK_NormUS", Options.Lang));
					}
				}
				else
				{
					// With SI units, R407F, R449A and R452A share one text, R744 splits by op
					// mode, and every other refrigerant gets the EN text.
					if (Input.Refrigerant == enRef.R407F || Input.Refrigerant == enRef.R449A ||
						Input.Refrigerant == enRef.R452A)
					{
						strs.Add(DataBase.Token("FHHK_Norm407C1", Options.Lang));
					}
					else if (Input.Refrigerant == enRef.R744)
					{
						if (Input.OpMode == enOpMode.VELVORA_CO2transcr)
						{
							strs.Add(DataBase.Token("FHHK_NormCO2Trans", Options.Lang));
						}
						else
						{
							strs.Add(DataBase.Token("FHHK_NormCO2Sub", Options.Lang));
						}
					}
					else
					{
						strs.Add(DataBase.Token("FHHK_NormEN", Options.Lang));
					}
				}
			}
			return strs;
		}

		/// <summary>
		/// Rebuilds Output.PresetProperties from the first design output only. The order of the
		/// calls fixes the display order, and an empty label adds a separator line. With no outputs
		/// the new list is left empty.
		/// </summary>
		public override void GetPresetList(List<CEvapOutStr> outputs)
		{
            // Fill preset list
            Output.PresetProperties = new List<PresetProperties>();

			CEvapOutStr firstOutput = outputs.FirstOrDefault();
			if (firstOutput == null)
			{
				return;
			}
            GetOutputList_Fill("GLOB_Serie", firstOutput);
            GetOutputList_Fill("lab_sqd_modelconfig", firstOutput);
            GetOutputList_Fill("labDelTime", firstOutput);
            GetOutputList_Fill("TubeMaterial", firstOutput);
			// Separator line
			GetOutputList_Fill("", firstOutput);

			// Special characteristics
			GetOutputList_Fill("GLOB_KLeisErf", firstOutput);
			GetOutputList_Fill("lab_hex_evaptempdewinput", firstOutput);
			GetOutputList_Fill("lab_hex_evaptempdewcalc", firstOutput);
			GetOutputList_Fill("labRGMargin", firstOutput);
			// Separator line
			GetOutputList_Fill("", firstOutput);

			// Shellside
			GetOutputList_Fill("ShellSide", firstOutput);
			GetOutputList_Fill("BrineCode", firstOutput);
			// Concentration is listed only for named fluids; fluid Other instead gets the block of
			// fluid properties further down.
			if (Input.HeatingFluid != enHeatingFluid.Other)
				GetOutputList_Fill("labConc", firstOutput);
			GetOutputList_Fill("lab_temp_in", firstOutput);
			GetOutputList_Fill("lab_temp_out", firstOutput);
			GetOutputList_Fill("lab_volumeflowrate", firstOutput);
			GetOutputList_Fill("FWV_DP", firstOutput);
			GetOutputList_Fill("lab_hex_crossflowvelocity", firstOutput);
			GetOutputList_Fill("Fouling", firstOutput);
			GetOutputList_Fill("lab_volumeflowrate_min", firstOutput);
			GetOutputList_Fill("lab_volumeflowrate_max", firstOutput);
			// Separator line
			GetOutputList_Fill("", firstOutput);

            // Tubeside
			GetOutputList_Fill("TubeSide", firstOutput);
			GetOutputList_Fill("GLOB_Ref", firstOutput);
			GetOutputList_Fill("lab_hex_condtempdew", firstOutput);
			GetOutputList_Fill("lab_totalsubcooling", firstOutput);
			GetOutputList_Fill("GLOB_TTn", firstOutput);
			GetOutputList_Fill("DewEvapP", firstOutput);
			GetOutputList_Fill("lab_hex_dptube", firstOutput);
			GetOutputList_Fill("lab_sqd_dpdistplustube", firstOutput);
			GetOutputList_Fill("lab_massflowrate", firstOutput);
			GetOutputList_Fill("lab_hex_minmassflowratecircuit", firstOutput);
			GetOutputList_Fill("VaporVelocity", firstOutput);
			GetOutputList_Fill("lab_massflux", firstOutput);
			// Separator line
			GetOutputList_Fill("", firstOutput);

			// Other specifications
			if (Input.HeatingFluid == enHeatingFluid.Other)
			{
				GetOutputList_Fill("lab_hex_heattransferfluid", firstOutput);
				GetOutputList_Fill("MeanDensity", firstOutput);
				GetOutputList_Fill("MeanSpecificHeat", firstOutput);
				GetOutputList_Fill("MeanConductivity", firstOutput);
				GetOutputList_Fill("MeanViscosity", firstOutput);
				GetOutputList_Fill("FreezingPoint", firstOutput);
				// Separator line
				GetOutputList_Fill("", firstOutput);
			}

			// Warning messages
			GetOutputList_Fill("lab_warnings", firstOutput);
        }

        /// <summary>
        /// Rebuilds the matrix from scratch: the header first, then the rows in display order,
        /// ending with the warnings row.
        /// </summary>
        public override void GetResultMatrix()
        {
            Output.ResMatrix.Mx.Clear();
            // here comes the description of the result matrix
            GetResultMatrix_Head();
            GetResultMatrix_Row("EvapCapacity", "", false);
            GetResultMatrix_Row("labShell", "", false);
            GetResultMatrix_Row("labTubeLength", "", false);
            GetResultMatrix_Row("labRowsTC", "", false);
            GetResultMatrix_Row("labRGTeDEWcalcSL", "", false);
            GetResultMatrix_Row("labRGMargin", "", true);
            GetResultMatrix_Row("labDelTime", "", false);
            GetResultMatrix_Row("labRGWarn", "", false);
            // Which shell-side row appears depends on the pair of shell inputs: Tin with Tout, VFR
            // with Tin, or VFR with Tout. These are exactly the pairs that GetShellSide2List and
            // GetShellSide3List can offer.
            if (Input.ShellSide2 == enShellSide2.Tin && Input.ShellSide3 == enShellSide3.Tout)
            {
				GetResultMatrix_Row("labRGXSh", "", false);
            }
            else if (Input.ShellSide2 == enShellSide2.VFR && Input.ShellSide3 == enShellSide3.Tin)
            {
				GetResultMatrix_Row("labRGToutSh", "", false);
			}
			else if (Input.ShellSide2 == enShellSide2.VFR && Input.ShellSide3 == enShellSide3.Tout)
			{
				GetResultMatrix_Row("labRGTinSh", "", false);
			}
			GetResultMatrix_Row("labRGDpSh", "", false);
			GetResultMatrix_Row("labRGvfrShMin", "", false);
			GetResultMatrix_Row("labRGvfrShMax", "", false);
			GetResultMatrix_Row("labRGvelShCross", "", true);
			GetResultMatrix_Row("DewEvapP", "", false);
			GetResultMatrix_Row("labRGDpRefExDist", "", false);
			GetResultMatrix_Row("labRGDpRTOT", "", false);
			GetResultMatrix_Row("labRGvelRefTubes", "", false);
			GetResultMatrix_Row("labRGRMFR", "", false);
			GetResultMatrix_Row("labRGRMFRminC", "", true);
			GetResultMatrix_Row("labRGGRef", "", false);
			// Users in the SQD group see twenty extra detail rows before the warnings row.
			if (Options.Usergroup_SQD)
			{
				GetResultMatrix_Row("labRGHF", "", false);
				GetResultMatrix_Row("labRGConf", "", false);
				GetResultMatrix_Row("labRGSext", "", false);
				GetResultMatrix_Row("labRGHTCmean", "", false);
				GetResultMatrix_Row("labRGLMTD", "", false);
				GetResultMatrix_Row("labRGTeDEWcalcHC", "", false);
				GetResultMatrix_Row("labRGTReoSL", "", true);
				GetResultMatrix_Row("labRGTRti", "", false);
				GetResultMatrix_Row("labRGxRti", "", false);
				GetResultMatrix_Row("labRGDpRExV", "", false);
				GetResultMatrix_Row("labRGDpRefDist", "", false);
				GetResultMatrix_Row("labRGTRdi", "", false);
				GetResultMatrix_Row("labRGxRdi", "", false);
				GetResultMatrix_Row("labRGvelRefOC", "", true);
				GetResultMatrix_Row("labRGReSh", "", false);
				GetResultMatrix_Row("labRGvelShWin", "", false);
				GetResultMatrix_Row("labRGvelShNoz", "", false);
				GetResultMatrix_Row("labRGNT", "", false);
				GetResultMatrix_Row("labRGTLEff", "", false);
				GetResultMatrix_Row("labRGBafN", "", false);
			}
			GetResultMatrix_Row("lab_warnings", "", false);
        }

        /// <summary>
        /// Cooling is always offered and is the fallback; heat pump is added for BIM and OEM users
        /// outside PAR mode. If NewItemIndex is still negative after the fills, the cooling
        /// position is used and WarningAutoChange reports the switch.
        /// </summary>
        public override GetMethodListResult GetMethodList()
        {
            var r = new GetMethodListResult();
            int newindex = -1;
			int bestIndex = -1;
			r.ErrorCode = ERR_SUCCESS;
            r.ErrorText = "";
            r.WarningAutoChange = false;
            GetMethodList_Fill(r, enMethod.cooling, ref newindex);
			bestIndex = newindex;
			if (!Input.ModePAR)
			{
				if (Options.UserGroup == enUserGroup.BIM || Options.UserGroup == enUserGroup.OEM)
				{
					GetMethodList_Fill(r, enMethod.heatpump, ref newindex);
				}
			}
			if (r.NewItemIndex < 0)
			{
				r.NewItemIndex = bestIndex;
				r.WarningAutoChange = true;
			}
            return r;
        }

        /// <summary>
        /// The fill order is the display order. R410A is the fallback: it is chosen when reset is
        /// true or NewItemIndex is still negative, and it is then also written into
        /// Input.Refrigerant.
        /// </summary>
        public override GetRefrigerantsListResult GetRefrigerantsList(bool reset = false)
		{
			var r = new GetRefrigerantsListResult();
			int newindex = -1;
			r.ErrorCode = ERR_SUCCESS;
			r.ErrorText = "";
			r.WarningAutoChange = false;

			// sequence is important here, because of the autoselect later on
			// this is the sequence that is displayed when selecting the refrigerant
			GetRefrigerantsList_Fill(r, enRef.R1234ze, ref newindex);
			GetRefrigerantsList_Fill(r, enRef.R1234yf, ref newindex);
			GetRefrigerantsList_Fill(r, enRef.R1233zd, ref newindex);         
			GetRefrigerantsList_Fill(r, enRef.R410A, ref newindex);
			// bestindex captures newindex right after the R410A call, so it stays tied to R410A
			// even though more entries follow.
			int bestindex = newindex;
			GetRefrigerantsList_Fill(r, enRef.R513A, ref newindex);
			GetRefrigerantsList_Fill(r, enRef.R450A, ref newindex);
			GetRefrigerantsList_Fill(r, enRef.R404A, ref newindex);
			GetRefrigerantsList_Fill(r, enRef.R407F, ref newindex);
			GetRefrigerantsList_Fill(r, enRef.R717, ref newindex);
			GetRefrigerantsList_Fill(r, enRef.R507, ref newindex);
			GetRefrigerantsList_Fill(r, enRef.R407C, ref newindex);
			GetRefrigerantsList_Fill(r, enRef.R1234zeEHFC01234zeIMF50, ref newindex);
			GetRefrigerantsList_Fill(r, enRef.R448A, ref newindex);
			GetRefrigerantsList_Fill(r, enRef.R407A, ref newindex);
			GetRefrigerantsList_Fill(r, enRef.R515B, ref newindex);
			if (reset || r.NewItemIndex < 0)
			{
                r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
                // Writing Input.Refrigerant makes the fallback take effect in Input, not only in
                // the returned list.
                Input.Refrigerant = r.Data[bestindex].type;
            }
			return r;
		}

		/// <summary>
		/// Follows the pattern shared by the list getters here. Each _Fill call gets newindex by
		/// ref, the value right after the preferred entry is kept as the fallback, and the fallback
		/// is used with WarningAutoChange when NewItemIndex is still negative or reset is true.
		/// Here NominalData is the fallback.
		/// </summary>
		public override GetGenericListResult<enAppVersion> GetAppVersionList(bool reset = false)
		{

			var r = new GetGenericListResult<enAppVersion>();
			int newindex = -1;
			int bestIndex = -1;
			GetSQDAppVersion_Fill(r, enAppVersion.NominalData, ref newindex);
			bestIndex = newindex;
			GetSQDAppVersion_Fill(r, enAppVersion.Detailed, ref newindex);
			if (r.NewItemIndex < 0 | reset)
			{
				r.NewItemIndex = bestIndex;
				r.WarningAutoChange = true;
			}
			return r;
		}

		/// <summary>
		/// Water is the fallback, although Other is listed first.
		/// </summary>
		public override GetGenericListResult<enHeatingFluid> GetHeatingFluidList(bool reset = false)
		{

			var r = new GetGenericListResult<enHeatingFluid>();
			int newindex = -1;
			GetSQDHeatingFluid_Fill(r, enHeatingFluid.Other, ref newindex);
			GetSQDHeatingFluid_Fill(r, enHeatingFluid.Wasser, ref newindex);
			int bestindex = newindex;
			GetSQDHeatingFluid_Fill(r, enHeatingFluid.CaCl2, ref newindex);
			GetSQDHeatingFluid_Fill(r, enHeatingFluid.Freezium, ref newindex);
			GetSQDHeatingFluid_Fill(r, enHeatingFluid.HyCool, ref newindex);
			GetSQDHeatingFluid_Fill(r, enHeatingFluid.Methanol, ref newindex);
			GetSQDHeatingFluid_Fill(r, enHeatingFluid.Ethanol, ref newindex);
			GetSQDHeatingFluid_Fill(r, enHeatingFluid.Syltherm800, ref newindex);
			GetSQDHeatingFluid_Fill(r, enHeatingFluid.DowthermJ, ref newindex);
			GetSQDHeatingFluid_Fill(r, enHeatingFluid.Propylenglykol, ref newindex);
			GetSQDHeatingFluid_Fill(r, enHeatingFluid.Ethylenglykol, ref newindex);
			if (r.NewItemIndex < 0 | reset)
			{
				r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
			}
			return r;
		}

        /// <summary>
        /// Capacity is the fallback. This list has no reset parameter, so a selection that is still
        /// offered is kept.
        /// </summary>
        public override GetGenericListResult<enShellSide1> GetEvaporatorCapacityList()
		{
			var r = new GetGenericListResult<enShellSide1>();
			int newindex = -1;
			GetSQDEvaporatorCapacity_Fill(r, enShellSide1.Cap, ref newindex);
			int bestindex = newindex;
			GetSQDEvaporatorCapacity_Fill(r, enShellSide1.RMFR, ref newindex);
			GetSQDEvaporatorCapacity_Fill(r, enShellSide1.ShVFR, ref newindex);
			if (r.NewItemIndex < 0)
			{
				r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
			}
			return r;
		}

		/// <summary>
		/// Cap and RMFR allow inlet temperature or volume flow as the second shell input, while
		/// ShVFR allows only inlet temperature. Tin is the fallback in both cases.
		/// </summary>
		public override GetGenericListResult<enShellSide2> GetShellSide2List()
		{
			var r = new GetGenericListResult<enShellSide2>();
			int newindex = -1;
			int bestindex;

			if(Input.ShellSide1 is enShellSide1.Cap or enShellSide1.RMFR){
				GetSQDShellSide2_Fill(r, enShellSide2.Tin, ref newindex);
				bestindex = newindex;
				GetSQDShellSide2_Fill(r, enShellSide2.VFR, ref newindex);
			}
			else{
				GetSQDShellSide2_Fill(r, enShellSide2.Tin, ref newindex);
				bestindex = newindex;
			}
			if (r.NewItemIndex < 0)
			{
				r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
			}
			return r;
		}

		/// <summary>
		/// With Tin as the second input, only Tout is offered. With VFR, both Tin and Tout are
		/// offered, and bestIndex, taken after Tout, makes Tout the fallback.
		/// </summary>
		public override GetGenericListResult<enShellSide3> GetShellSide3List()
		{
			var r = new GetGenericListResult<enShellSide3>();
			int newindex = -1;
			int bestIndex;
			if (Input.ShellSide2 == enShellSide2.Tin)
			{
				GetSQDShellSide3_Fill(r, enShellSide3.Tout, ref newindex);
				bestIndex = newindex;
			}
			else
			{
				GetSQDShellSide3_Fill(r, enShellSide3.Tin, ref newindex);
				GetSQDShellSide3_Fill(r, enShellSide3.Tout, ref newindex);
				bestIndex = newindex;
			}

			if (r.NewItemIndex < 0)
			{
				r.NewItemIndex = bestIndex;
				r.WarningAutoChange = true;
			}
			return r;
		}

		/// <summary>
		/// DEW, the second entry, is the fallback.
		/// </summary>
		public override GetGenericListResult<enRefrigerantCT> GetRefrigerantCTList(bool reset = false)
		{

			var r = new GetGenericListResult<enRefrigerantCT>();
			int newindex = -1;
			GetSQDRefrigerantCT_Fill(r, enRefrigerantCT.BUB, ref newindex);
			GetSQDRefrigerantCT_Fill(r, enRefrigerantCT.DEW, ref newindex);
			int bestindex = newindex;
			if (r.NewItemIndex < 0 | reset)
			{
				r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
			}

			return r;
		}

		/// <summary>
		/// oilMass1 is the fallback among the seven oil concentrations.
		/// </summary>
		public override GetGenericListResult<enOilConcentrationMass> OilConcentrationMassList(bool reset = false)
		{

			var r = new GetGenericListResult<enOilConcentrationMass>();
			int newindex = -1;
			GetSQDOilConcentrationMass_Fill(r, enOilConcentrationMass.oilMass0, ref newindex);
			GetSQDOilConcentrationMass_Fill(r, enOilConcentrationMass.oilMass1, ref newindex);
			int bestindex = newindex;
			GetSQDOilConcentrationMass_Fill(r, enOilConcentrationMass.oilMass2, ref newindex);
			GetSQDOilConcentrationMass_Fill(r, enOilConcentrationMass.oilMass3, ref newindex);
			GetSQDOilConcentrationMass_Fill(r, enOilConcentrationMass.oilMass4, ref newindex);
			GetSQDOilConcentrationMass_Fill(r, enOilConcentrationMass.oilMass5, ref newindex);
			GetSQDOilConcentrationMass_Fill(r, enOilConcentrationMass.oilMass6, ref newindex);
			if (r.NewItemIndex < 0 | reset)
			{
				r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
			}
			return r;
		}

		/// <summary>
		/// Cu is the only entry and the fallback.
		/// </summary>
		public override GetGenericListResult<enTubeMaterial> GetTubeMaterialList(bool reset = false)
		{
			var r = new GetGenericListResult<enTubeMaterial>();
			int newindex = -1;
			GetSQDTubeMaterial_Fill(r, enTubeMaterial.Cu, ref newindex);
			int bestindex = newindex;
			if (r.NewItemIndex < 0 | reset)
			{
				r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
			}
			return r;
		}

		/// <summary>
		/// Circuit2 is the fallback among the three circuit counts.
		/// </summary>
		public override GetGenericListResult<enNumberOfCircuits> GetNumberOfCircuitsList(bool reset = false)
		{

			var r = new GetGenericListResult<enNumberOfCircuits>();
			int newindex = -1;
			GetSQDNumberOfCircuits_Fill(r, enNumberOfCircuits.Circuit1, ref newindex);
			GetSQDNumberOfCircuits_Fill(r, enNumberOfCircuits.Circuit2, ref newindex);
			int bestindex = newindex;
			GetSQDNumberOfCircuits_Fill(r, enNumberOfCircuits.Circuit3, ref newindex);
			if (r.NewItemIndex < 0 | reset)
			{
				r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
			}
			return r;
		}

		/// <summary>
		/// Offers the counts from 1 up to the configured NumberOfCircuits. The loop relies on
		/// enNumberOfCircuits values being in ascending order for ++ and &lt;=. The current active
		/// count is selected inside the loop, and Circuit2 is the fallback when the loop reaches
		/// it.
		/// </summary>
		public override GetGenericListResult<enNumberOfCircuits> GetNumberOfActiveCircuitsList(bool reset = false)
		{

			var r = new GetGenericListResult<enNumberOfCircuits>();
			int newindex = -1;
			// Starts at 0, so with NumberOfCircuits = Circuit1 the loop never reaches Circuit2 and
			// the fallback stays 0.
			int bestindex = 0;
			for (enNumberOfCircuits idx = enNumberOfCircuits.Circuit1; idx <= Input.NumberOfCircuits; idx++)
			{ // sequence is important for autoselection later
				GetSQDNumberOfActiveCircuits_Fill(r, idx, ref newindex);
				// Sets NewItemIndex directly. An active count above NumberOfCircuits is not in the
				// list, so NewItemIndex stays negative and the fallback is used.
				if (Input.NumberOfActiveCircuits == idx)
				{
					r.NewItemIndex = newindex;
				}
				if (idx == enNumberOfCircuits.Circuit2)
				{
					bestindex = newindex;
				}
			}
			if (r.NewItemIndex < 0 | reset)
			{
				r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
			}
			return r;
		}

		/// <summary>
		/// ALL is the fallback. Sizes 150 to 300 are left out for three circuits, sizes 400 to 500
		/// are left out for one circuit, and 350 is always offered; for example, Circuit2 gets ALL
		/// plus all eight sizes.
		/// </summary>
		public override GetGenericListResult<string> GetShellSizeList(bool reset = false)
		{

			var result = new GetGenericListResult<string>();
			int newindex = -1;
			GetSQDShellSize_Fill(result, "ALL", ref newindex);
			int bestindex = newindex;
			// Not that is is sequence dependent
			if (Input.NumberOfCircuits != enNumberOfCircuits.Circuit3)
			{
				GetSQDShellSize_Fill(result, "150", ref newindex);
				GetSQDShellSize_Fill(result, "200", ref newindex);
				GetSQDShellSize_Fill(result, "250", ref newindex);
				GetSQDShellSize_Fill(result, "300", ref newindex);
			}
			GetSQDShellSize_Fill(result, "350", ref newindex);
			if (Input.NumberOfCircuits != enNumberOfCircuits.Circuit1)
			{
				GetSQDShellSize_Fill(result, "400", ref newindex);
				GetSQDShellSize_Fill(result, "450", ref newindex);
				GetSQDShellSize_Fill(result, "500", ref newindex);
			}
			if (result.NewItemIndex < 0 | reset)
			{
				result.NewItemIndex = bestindex;
				result.WarningAutoChange = true;
			}
			return result;
		}

		public override GetGenericListResult<string> GetTubeLengthList(bool reset = false)
		{

			var result = new GetGenericListResult<string>();
			int newindex = -1;
			GetSQDTubeLength_Fill(result, "ALL", ref newindex);
			int bestindex = newindex;
			GetSQDTubeLength_Fill(result, "1843", ref newindex);
			GetSQDTubeLength_Fill(result, "2243", ref newindex);
			GetSQDTubeLength_Fill(result, "2543", ref newindex);
			GetSQDTubeLength_Fill(result, "2793", ref newindex);
			GetSQDTubeLength_Fill(result, "3048", ref newindex);
			GetSQDTubeLength_Fill(result, "3343", ref newindex);
			GetSQDTubeLength_Fill(result, "3643", ref newindex);
			GetSQDTubeLength_Fill(result, "3943", ref newindex);
			if (result.NewItemIndex < 0 | reset)
			{
				result.NewItemIndex = bestindex;
				result.WarningAutoChange = true;
			}
			return result;
		}

		/// <summary>
		/// Lists the bundle types valid for the chosen circuit count and shell size. Each circuit
		/// count starts from its SQDOptions list and replaces it with a fixed list when ShellSize
		/// matches one of the cases, so an unmatched size such as ALL keeps the SQDOptions list.
		/// Index 0 is the fallback, which in each fixed list is ALL.
		/// </summary>
		public override GetGenericListResult<string> GetBundleTypeList(bool reset = false)
		{
			var result = new GetGenericListResult<string>();
			int i = 0;
			int newindex = 0;

			List<string> bundleTypes = new List<string>();

			// Get the available bunlde types wrt to circuits and shell size
			if (Input.NumberOfCircuits is enNumberOfCircuits.Circuit1)
			{
				bundleTypes = SQDOptions.BundleTypes.Circuit1;
				switch (Input.ShellSize)
				{
					case "150":
						bundleTypes = new List<string>() { "ALL", "04", "06", "08" };
						break;
					case "200":
						bundleTypes = new List<string>() { "ALL", "08", "10", "12" };
						break;
					case "250":
						bundleTypes = new List<string>() { "ALL", "10", "12", "14", "16" };
						break;
					case "300":
						bundleTypes = new List<string>() { "ALL", "14", "16", "18", "20" };
						break;
					case "350":
						bundleTypes = new List<string>() { "ALL", "16", "18", "20", "22", "24" };
						break;
				}
			}
			else if (Input.NumberOfCircuits is enNumberOfCircuits.Circuit2)
			{
				bundleTypes = SQDOptions.BundleTypes.Circuit2;
				switch (Input.ShellSize)
				{
					case "150":
						bundleTypes = new List<string>() { "ALL", "02", "03", "04" };
						break;
					case "200":
						bundleTypes = new List<string>() { "ALL", "04", "05", "06" };
						break;
					case "250":
						bundleTypes = new List<string>() { "ALL", "05", "06", "07", "08" };
						break;
					case "300":
						bundleTypes = new List<string>() { "ALL", "07", "08", "09", "10" };
						break;
					case "350":
						bundleTypes = new List<string>() { "ALL", "08", "09", "10", "11", "12" };
						break;
					case "400":
						bundleTypes = new List<string>() { "ALL", "09", "10", "11", "12", "13", "14" };
						break;
					case "450":
						bundleTypes = new List<string>() { "ALL", "11", "12", "13", "14", "15", "16" };
						break;
					case "500":
						bundleTypes = new List<string>() { "ALL", "12", "13", "14", "15", "16", "17", "18" };
						break;
				}
			}
			else if (Input.NumberOfCircuits is enNumberOfCircuits.Circuit3)
			{
				bundleTypes = SQDOptions.BundleTypes.Circuit3;
				switch (Input.ShellSize)
				{
					case "350":
						bundleTypes = new List<string>() { "ALL", "05", "06", "07" };
						break;
					case "400":
						bundleTypes = new List<string>() { "ALL", "06", "07", "08", "09" };
						break;
					case "450":
						bundleTypes = new List<string>() { "ALL", "07", "08", "09", "10" };
						break;
					case "500":
						bundleTypes = new List<string>() { "ALL", "08", "09", "10", "11" };
						break;
				}
			}

			// Fill the result list with available bunlde types wrt to circuits and shell size
			while (i < bundleTypes.Count)
			{
				string bundleType = bundleTypes.ElementAtOrDefault(i);
				// Entries are filled by their position i, not through a ref counter as in the
				// other getters.
				GetSQDBundleType_Fill(result, bundleType, i);
				i++;
			}

			if (result.NewItemIndex < 0 | reset)
			{
				result.NewItemIndex = newindex;
				result.WarningAutoChange = true;
			}
			return result;
		}

		/// <summary>
		/// ALL and the odd counts from 3 to 31 are offered, and ALL is the fallback.
		/// </summary>
		public override GetGenericListResult<string> GetNumberOfBaffleList(bool reset = false)
		{

			var result = new GetGenericListResult<string>();
			int newindex = -1;
			// All optins are displayed
			GetSQDNumberOfBaffle_Fill(result, "ALL", ref newindex);
			int bestindex = newindex;

			GetSQDNumberOfBaffle_Fill(result, "3", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "5", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "7", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "9", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "11", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "13", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "15", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "17", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "19", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "21", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "23", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "25", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "27", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "29", ref newindex);
			GetSQDNumberOfBaffle_Fill(result, "31", ref newindex);
			if (result.NewItemIndex < 0 | reset)
			{
				result.NewItemIndex = bestindex;
				result.WarningAutoChange = true;
			}
			return result;
		}

		/// <summary>
		/// Baffles is the fallback; the down and up options follow it.
		/// </summary>
		public override GetGenericListResult<enBafflesOption> GetBafflesOptionList(bool reset = false)
		{

			var result = new GetGenericListResult<enBafflesOption>();
			int newindex = -1;
			int bestindex = -1;
			GetSQDBafflesOption_Fill(result, enBafflesOption.Baffles, ref newindex);
			bestindex = newindex;
			GetSQDBafflesOption_Fill(result, enBafflesOption.BaffDown, ref newindex);
			GetSQDBafflesOption_Fill(result, enBafflesOption.BaffUp, ref newindex);
			if (result.NewItemIndex < 0 | reset)
			{
				result.NewItemIndex = bestindex;
				result.WarningAutoChange = true;
			}
			return result;
		}

		/// <summary>
		/// ALL is the fallback. SQD-group users get 6033 and 6034, then the customer codes 6035 to
		/// 6041, then 6042 to 6048, so the list stays in ascending order. Other users get ALL plus
		/// the customer codes only.
		/// </summary>
		public override GetGenericListResult<string> GetDistributorList(bool reset = false)
		{

			var result = new GetGenericListResult<string>();
			int localIndex = -1;
			GetSQDDistributor_Fill(result, "ALL", ref localIndex);
			int bestIndex = localIndex;

			if (Options.Usergroup_SQD)
            {
				GetSQDDistributor_Fill(result, "6033", ref localIndex);
				GetSQDDistributor_Fill(result, "6034", ref localIndex);
				// Customer distributors are inserted between 6034 and 6042 in the SQD group list.
				// localIndex is passed by ref, so it advances past them.
				GetSQDCustomerDistributor_Fill(result, ref localIndex);
				GetSQDDistributor_Fill(result, "6042", ref localIndex);
				GetSQDDistributor_Fill(result, "6043", ref localIndex);
				GetSQDDistributor_Fill(result, "6044", ref localIndex);
				GetSQDDistributor_Fill(result, "6045", ref localIndex);
				GetSQDDistributor_Fill(result, "6046", ref localIndex);
				GetSQDDistributor_Fill(result, "6047", ref localIndex);
				GetSQDDistributor_Fill(result, "6048", ref localIndex);
			}
			else
            {
				GetSQDCustomerDistributor_Fill(result, ref localIndex);
			}
			if (result.NewItemIndex < 0 | reset)
			{
				result.NewItemIndex = bestIndex;
				result.WarningAutoChange = true;
			}
			return result;
		}

		/// <summary>
		/// curridx is passed by ref, so the caller sees the index advanced here.
		/// </summary>
		public void GetSQDCustomerDistributor_Fill(GetGenericListResult<string> result, ref int curridx)
        {
			// Adds the seven customer codes in ascending order, for both user groups.
			GetSQDDistributor_Fill(result, "6035", ref curridx);
			GetSQDDistributor_Fill(result, "6036", ref curridx);
			GetSQDDistributor_Fill(result, "6037", ref curridx);
			GetSQDDistributor_Fill(result, "6038", ref curridx);
			GetSQDDistributor_Fill(result, "6039", ref curridx);
			GetSQDDistributor_Fill(result, "6040", ref curridx);
			GetSQDDistributor_Fill(result, "6041", ref curridx);
		}

		/// <summary>
		/// Counter flow is the fallback.
		/// </summary>
		public override GetGenericListResult<enFlowType> GetFlowTypeList(bool reset = false)
		{

			var r = new GetGenericListResult<enFlowType>();
			int newIndex = -1;
			GetSQDFlowType_Fill(r, enFlowType.Counter, ref newIndex);
			int bestIndex = newIndex;
			GetSQDFlowType_Fill(r, enFlowType.CoCur, ref newIndex);
			if (r.NewItemIndex < 0 | reset)
			{
				r.NewItemIndex = bestIndex;
				r.WarningAutoChange = true;
			}
			return r;
		}

		/// <summary>
		/// RefPasses is the fallback among the four pass counts.
		/// </summary>
		public override GetGenericListResult<enNumberOfRefPasses> GetNumberOfRefPassesList(bool reset = false)
		{

			var r = new GetGenericListResult<enNumberOfRefPasses>();
			int newindex = -1;
			int bestindex = -1;
			GetSQDNumberOfRefPasses_Fill(r, enNumberOfRefPasses.RefPasses, ref newindex);
			bestindex = newindex;
			GetSQDNumberOfRefPasses_Fill(r, enNumberOfRefPasses.RefPasses2, ref newindex);
			GetSQDNumberOfRefPasses_Fill(r, enNumberOfRefPasses.RefPasses4, ref newindex);
			GetSQDNumberOfRefPasses_Fill(r, enNumberOfRefPasses.RefPasses8, ref newindex);
			if (r.NewItemIndex < 0 | reset)
			{
				r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
			}
			return r;
		}

		/// <summary>
		/// Only the SQD series is offered, and it is selected unconditionally; WarningAutoChange
		/// becomes true only if that fill left the index negative.
		/// </summary>
		public override GetSeriesListResult GetSeriesList()
		{
			var r = new GetSeriesListResult();
			int newindex = -1;
			int bestindex = -1;
			r.ErrorCode = ERR_SUCCESS;
			r.ErrorText = "";
			r.WarningAutoChange = false;
			GetSeriesList_Fill(r, enSeries.SQD, ref newindex);
			bestindex = newindex;
			r.NewItemIndex = bestindex;
			if (r.NewItemIndex < 0)
			{
				r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
			}
			return r;
		}

		/// <summary>
		/// For R744 the subcritical kind is preferred, and the transcritical kind is used when the
		/// first left no valid position. Other refrigerants offer Single, plus Tandem outside PAR
		/// mode for the refrigerants listed. A fallback is also written into Input.ComprKind.
		/// </summary>
		public override GetComprKindListResult GetComprKindList()
		{
			var r = new GetComprKindListResult();
			int newindex = -1;
			int bestindex = -1;
			r.ErrorCode = ERR_SUCCESS;
			r.ErrorText = "";
			r.WarningAutoChange = false;
			if (Input.Refrigerant == enRef.R744)
			{
				GetComprKindList_Fill(r, enComprKind.VELVORA_CO2Sub, ref newindex);
				bestindex = newindex;
				GetComprKindList_Fill(r, enComprKind.VELVORA_CO2Trans, ref newindex);
				// If the subcritical call left newindex negative, the transcritical position
				// becomes the fallback instead.
				if (bestindex < 0) bestindex = newindex;
			}
			else
			{
				GetComprKindList_Fill(r, enComprKind.Single, ref newindex);
				bestindex = newindex;
				if (!Input.ModePAR)
				{
					if (Input.Refrigerant == enRef.R134a || Input.Refrigerant == enRef.R410A ||
						Input.Refrigerant == enRef.R404A || Input.Refrigerant == enRef.R22 ||
						Input.Refrigerant == enRef.R407F || Input.Refrigerant == enRef.R449A ||
						Input.Refrigerant == enRef.R452A || Input.Refrigerant == enRef.R454C ||
						Input.Refrigerant == enRef.R507 || Input.Refrigerant == enRef.R407C ||
						Input.Refrigerant == enRef.R1234zeEHFC01234zeIMF50 || Input.Refrigerant == enRef.R407A ||
						Input.Refrigerant == enRef.R515B || Input.Refrigerant == enRef.R1234ze ||
						Input.Refrigerant == enRef.R1234yf)
					{
						GetComprKindList_Fill(r, enComprKind.Tandem, ref newindex);
					}
				}
			}
			if (r.NewItemIndex < 0)
			{
				r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
				// bestindex has to point into r.Data here; the fallback kind is then written into
				// Input.
				Input.ComprKind = r.Data[bestindex].type;
			}
			return r;
		}

        /// <summary>
        /// Capacity-regulation options of both compressor circles are enabled only in PAR mode with
        /// stepless regulation and disabled in every other case.
        /// </summary>
        protected override void GetCircleComprList_Filter(GetCircleComprListResult result, int circleno, int comprno, enSeries serie)
		{
			if (Input.ModePAR && Input.PowerCtrlType == enPowCtrlType.CRStepless)
			{
				result.InclCREnabled1 = true;
				result.InclCREnabled2 = true;
			}
			else
			{
				result.InclCREnabled1 = false;
				result.InclCREnabled2 = false;
			}
        }

        /// <summary>
        /// All is always offered and is the fallback. Specific motor series appear only without
        /// capacity preselection or in PAR mode: Motor1 always, Motor2 except for R717, and Motor3
        /// only for R410A. A fallback is written into Input.MotorSeries.
        /// </summary>
        public override GetMotorSeriesListResult GetMotorSeriesList()
		{
			var r = new GetMotorSeriesListResult();
			int newindex = -1;
			int bestindex = -1;
			r.ErrorCode = ERR_SUCCESS;
			r.ErrorText = "";
			r.WarningAutoChange = false;
			GetMotorSeriesList_Fill(r, enMotorSeries.All, ref newindex);
			bestindex = newindex;
			if (Input.Flags_PreselCapa == false || Input.ModePAR)
			{
				GetMotorSeriesList_Fill(r, enMotorSeries.Motor1, ref newindex);
				if (Input.Refrigerant != enRef.R717)
				{
					GetMotorSeriesList_Fill(r, enMotorSeries.Motor2, ref newindex);
				}
				if (Input.Refrigerant == enRef.R410A)
				{
					GetMotorSeriesList_Fill(r, enMotorSeries.Motor3, ref newindex);
				}
			}
			if (r.NewItemIndex < 0)
			{
				r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
				Input.MotorSeries = r.Data[bestindex].type;
			}
			return r;
		}

        /// <summary>
        /// In the US country group, a type name longer than two characters is checked for a last
        /// letter L or H, and such types return false; for example, "XY-10L" gives false and
        /// "XY-10" gives true. Outside the US the result is always true.
        /// </summary>
        protected override bool GetComprList_OilMarker(string type = "")
        {
            var oil = "";
            if (Options.CountryGroup == enCountryGroup.US && type.Length > 2)
            {
                oil = type.Substring(type.Length - 1);
            }
            if (oil == "L" || oil == "H") return false;
            return true;
        }

		/// <summary>
		/// Builds the product query from the current Input: module id, refrigerant column marked
		/// 'X', series, compressor kind, motor series, old-type and edition filters and the
		/// software flag, ordered by comprid. Each optional clause starts with " and ", so an empty
		/// string simply drops that filter.
		/// </summary>
		protected override string GetComprList_Sql()
        {
			var edition = GetSql_EditionNotEdition();
			var series = "";
			// Series other than VARISPEED, ME and TEU, including Standard, query the STD series.
			switch (Input.Series)
			{
				case enSeries.VELVORA_VARISPEED:
					series = " and series like 'VARISPD' ";
					break;
                case enSeries.VELVORA_ME:
					series = " and series like 'ME' ";
					break;
                case enSeries.VELVORA_TEU:
					series = " and series like 'TEU' ";
					break;
				default:
					series = " and series like 'STD' ";
					break;
			}
			var comprkind = "";
			// Single and any kind not listed here require the comprkind column to be null.
			switch (Input.ComprKind)
			{
				case enComprKind.Tandem:
					comprkind = " and comprkind like 'TANDEM' ";
					break;
				case enComprKind.VELVORA_CO2Sub:
					comprkind = " and comprkind like 'CO2SUB' ";
					break;
				case enComprKind.VELVORA_CO2Trans:
					comprkind = " and comprkind like 'CO2TRK' ";
					break;
				default:
					comprkind = " and comprkind is null ";
					break;
			}
			var motorSeries = "";
			// Motor series All, or any other value not listed, adds no motor filter.
			switch (Input.MotorSeries)
			{
				case enMotorSeries.Motor1:
					motorSeries = " and mot like '1' ";
					break;
				case enMotorSeries.Motor2:
					motorSeries = " and mot like '2' ";
					break;
				case enMotorSeries.Motor3:
					motorSeries = " and mot like '3' ";
					break;
			}
			// Old types are excluded unless InclOldTypes is set.
			string oldcodition = " and (old is null) ";
			if (Input.InclOldTypes)
			{
				oldcodition = "";
			}
			string sql = " select * from product "
						+ " where modul like '" + Input.ModulID.ToString() + "' "
						+ " and " + Ref(Input.Refrigerant) + " like 'X' "
						+ series + comprkind + motorSeries + oldcodition + edition
						+ " and software like '1' " + " order by comprid ";
			return sql;
		}

        /// <summary>
        /// Returns true only for the six type names listed; any other string, including an empty
        /// one, gives false.
        /// </summary>
        protected override bool GetComprList_IsDefCompr(string type)
        {
            if (type == "4EES-6" || type == "4EC-4.2" || type == "4EC-6.F1" || type == "44EC-8.2" || type == "2KSL-1K" || type == "4MTC-10K")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps the series column back to the enum: VARISPD and TEU are recognised, and any other
        /// text, including STD, becomes Standard.
        /// </summary>
        protected override enSeries GetComprData_Series(string sr)
		{
			enSeries ser = enSeries.Standard;
			switch (sr)
			{
				case "VARISPD":
					ser = enSeries.VELVORA_VARISPEED;
					break;
                case "TEU":
				    ser = enSeries.VELVORA_TEU;
				    break;
			}
			return ser;
		}


        /// <summary>
        /// Maps the compressor-kind column: TANDEM, CO2SUB and CO2TRK are recognised, and null or
        /// any other text becomes Single, which matches the "is null" filter used for Single in
        /// GetComprList_Sql.
        /// </summary>
        public override enComprKind GetComprData_ComprKind(string ck)
        {
            enComprKind ctype = enComprKind.Single;
            switch (ck)
            {
                case "TANDEM":
                    ctype = enComprKind.Tandem;
                    break;
                case "CO2SUB":
                    ctype = enComprKind.VELVORA_CO2Sub;
                    break;
                case "CO2TRK":
                    ctype = enComprKind.VELVORA_CO2Trans;
                    break;
            }
            return ctype;
        }

        /// <summary>
        /// Runs VELVORA_TechData for one compressor and formats its power. For example, o_Mult 2
        /// and o_PC 12.34 give "2 x 12.3 kW", and o_Mult 1 gives "12.3 kW", with the decimal
        /// separator taken from the current culture. Any nonzero result, including the exception
        /// code, returns an empty string.
        /// </summary>
        protected override string GetTechData_PMAX(string compr)
        {
            int calcres = 0;
            string pmax = "";
            VELVORA_TechData myCalc = new VELVORA_TechData(Input, Options, compr);
            try
            {
                calcres = myCalc.Invoke();
            }
            catch (Exception)
            {
                calcres = -999857;
            }
            if (calcres == 0)
            {
                if (myCalc.Output.o_Mult > 1)
                {
                    pmax = myCalc.Output.o_Mult.ToString() + " x ";
                }
                pmax += myCalc.Output.o_PC.ToString("0.0") + " kW";
            }
            return pmax;
        }

		public override GetLiqTempListModeResult GetLiqTempModeList(bool reset = false)
		{
			var r = new GetLiqTempListModeResult();
			int newindex = -1;
			int bestindex = -1;
			r.ErrorCode = 0;
			r.ErrorText = "";
			r.WarningAutoChange = false;
            // Gas cooler outlet is the only mode for R744 with the transcritical kind in
            // transcritical op mode. In every other case subcooling (the fallback) and liquid
            // temperature are offered.
            if (Input.Refrigerant == enRef.R744 && Input.ComprKind == enComprKind.VELVORA_CO2Trans && Input.OpMode == enOpMode.VELVORA_CO2transcr)
            {
                GetLiqTempModeList_Fill(r, enLiqTempMode.VELVORA_GasCoolOutl, ref newindex);
                bestindex = newindex;
            }
            else
            {
                GetLiqTempModeList_Fill(r, enLiqTempMode.LiquidSubcooling, ref newindex);
                bestindex = newindex;
                GetLiqTempModeList_Fill(r, enLiqTempMode.LiquidTemp, ref newindex);
            }
            if (r.NewItemIndex < 0)
			{
				r.NewItemIndex = bestindex;
				r.WarningAutoChange = true;
			}
			return r;
		}

        /// <summary>
        /// Offers superheat, then suction temperature. The fallback is superheat for R744 and
        /// suction temperature otherwise. With reset (the default), a refrigerant change across the
        /// R744 boundary forces the fallback; for example, going from R410A to R744 selects
        /// superheat. The selection is always written into Input.SucTempMode.
        /// </summary>
        public override GetSucTempModeListResult GetSucTempModeList(bool reset = true)
        {
            var r = new GetSucTempModeListResult();
            int newindex = -1;
            int bestindex = -1;
            r.ErrorCode = 0;
            r.ErrorText = "";
            r.WarningAutoChange = false;
            GetSucTempModeList_Fill(r, enSucTempMode.SuctionSuperheat, ref newindex);
            bestindex = newindex;
            GetSucTempModeList_Fill(r, enSucTempMode.SuctionTemp, ref newindex);
            if (Input.Refrigerant != enRef.R744) bestindex = newindex;
            bool changed = false;
            if (reset)
            {
                if (Input.Refrigerant == enRef.R744 && Input.LastRefrigerant != enRef.R744 ||
                    Input.Refrigerant != enRef.R744 && Input.LastRefrigerant == enRef.R744)
                {
                    changed = true;
                }
            }
            if (r.NewItemIndex < 0 | changed)
            {
                r.NewItemIndex = bestindex;
                r.WarningAutoChange = true;
            }
            // NewItemIndex must be a valid position in r.Data after the fallback step.
            Input.SucTempMode = r.Data[r.NewItemIndex].type;
            return r;
        }

        /// <summary>
        /// Standard is always offered and is the fallback. externalSC and innerHtEx appear only in
        /// PAR mode; Input_SubcMethodChanged then sets the subcooler and useful-superheat flags to
        /// match.
        /// </summary>
        public override GetSubcMethodListResult GetSubcMethodList(bool reset = true)
        {
            var r = new GetSubcMethodListResult();
            int newindex = -1;
            int bestindex = -1;
            r.ErrorCode = 0;
            r.ErrorText = "";
            r.WarningAutoChange = false;
            GetSubcMethodList_Fill(r, enSubcMethod.Standard, ref newindex);
            bestindex = newindex;
			if (Input.ModePAR)
			{
				GetSubcMethodList_Fill(r, enSubcMethod.externalSC, ref newindex);
				GetSubcMethodList_Fill(r, enSubcMethod.innerHtEx, ref newindex);
			}
            if (r.NewItemIndex < 0)
            {
                r.NewItemIndex = bestindex;
                r.WarningAutoChange = true;
            }
            return r;
        }

        /// <summary>
        /// For R744, the transcritical kind offers transcritical (the fallback) and then
        /// subcritical, and other kinds offer subcritical only. Other refrigerants start with Auto
        /// as the fallback and, only without capacity preselection, add the modes that the selected
        /// compressor's data lists.
        /// </summary>
        public override GetOpModeListResult GetOpModeList(bool reset = false)
        {
            var r = new GetOpModeListResult();
            int newindex = -1;
            int bestindex = -1;
            r.ErrorCode = 0;
            r.ErrorText = "";
            r.WarningAutoChange = false;
            if (Input.Refrigerant == enRef.R744)
            {
				if (Input.ComprKind == enComprKind.VELVORA_CO2Trans)
				{
					GetOpModeList_Fill(r, enOpMode.VELVORA_CO2transcr, ref newindex);
					bestindex = newindex;
					GetOpModeList_Fill(r, enOpMode.VELVORA_CO2subcr, ref newindex);
				}
				else
				{
					GetOpModeList_Fill(r, enOpMode.VELVORA_CO2subcr, ref newindex);
					bestindex = newindex;
				}
			}
            else
            {
                GetOpModeList_Fill(r, enOpMode.Auto, ref newindex);
                bestindex = newindex;
                if (!Input.Flags_PreselCapa)
                {
					// An exception during the compressor lookup or the fills is caught and
					// ignored, so the list keeps Auto and whatever entries were added before it.
					try
					{
						string comprtype = Input.ComprType;
						var cdata = GetComprData(comprtype);
						// Standard1 is added here for refrigerants other than R134a, R404A and
						// R22. Those three add it, or the SLA variant, in their own branches
						// below, so it appears once per refrigerant.
						if (!(Input.Refrigerant == enRef.R134a || Input.Refrigerant == enRef.R404A || Input.Refrigerant == enRef.R22))
						{
							GetOpModeList_Fill(r, enOpMode.Standard1, ref newindex);
						}
						if (Input.Refrigerant == enRef.R134a)
						{
							// R134a compressors that support VaricSLB get StdSLA and VaricSLB
							// instead of Standard1. CIC, and for BIM or OEM users Booster, are
							// added when the data lists them.
							if (cdata.OpModes.Contains(enOpMode.VELVORA_VaricSLB))
							{
								GetOpModeList_Fill(r, enOpMode.VELVORA_StdSLA, ref newindex);
								GetOpModeList_Fill(r, enOpMode.VELVORA_VaricSLB, ref newindex);
							}
							else
							{
								GetOpModeList_Fill(r, enOpMode.Standard1, ref newindex);
							}
							if (cdata.OpModes.Contains(enOpMode.VELVORA_CIC))
							{
								GetOpModeList_Fill(r, enOpMode.VELVORA_CIC, ref newindex);
							}
							if (cdata.OpModes.Contains(enOpMode.VELVORA_BoosterR404A))
							{
								if (Options.UserGroup == enUserGroup.BIM || Options.UserGroup == enUserGroup.OEM)
								{
									GetOpModeList_Fill(r, enOpMode.VELVORA_Booster, ref newindex);
								}
							}
						}
						// R404A and R22 check for BoosterR22 in the data but add the plain Booster
						// entry.
						if (Input.Refrigerant == enRef.R404A || Input.Refrigerant == enRef.R22)
						{
							GetOpModeList_Fill(r, enOpMode.Standard1, ref newindex);
							if (cdata.OpModes.Contains(enOpMode.VELVORA_BoosterR22))
							{
								GetOpModeList_Fill(r, enOpMode.VELVORA_Booster, ref newindex);
							}
						}
						if (Input.Refrigerant == enRef.R449A || Input.Refrigerant == enRef.R452A)
						{
							if (cdata.OpModes.Contains(enOpMode.VELVORA_RI))
							{
								GetOpModeList_Fill(r, enOpMode.VELVORA_RI, ref newindex);
							}
						}
						if (Input.Refrigerant == enRef.R454C || Input.Refrigerant == enRef.R507)
						{
							if (cdata.OpModes.Contains(enOpMode.VELVORA_RI))
							{
								GetOpModeList_Fill(r, enOpMode.VELVORA_RI, ref newindex);
							}
						}
					}
					catch
					{

					}
				}
            }
            // reset defaults to false here, unlike the suction and subcooling lists, so a valid
            // current op mode is kept.
            if (r.NewItemIndex < 0 | reset)
            {
                r.NewItemIndex = bestindex;
                r.WarningAutoChange = true;
            }
            return r;
        }

        /// <summary>
        /// Decides whether the 60 Hz checkbox applies: for R744 unless the series is TEU or the
        /// converter is internal, and for other refrigerants only without a frequency converter.
        /// </summary>
        public override bool HasPowerFreqList_60HzUL()
        {
            // this is special because there is no list, just a checkbox
            if (Input.Refrigerant == enRef.R744)
            {
                return Input.Series != enSeries.VELVORA_TEU &&  Input.FCType != enFCType.Internal;
            }
            else
            {
                return Input.FCType == enFCType.WithoutFC; // no 60/30 Hz
            }
        }

        /// <summary>
        /// 100% is always first and is the fallback. Lower steps are added only without capacity
        /// preselection, without an inverter and outside PAR mode. Visible is computed separately
        /// and does not gate the entries.
        /// </summary>
        public override GetCapacityRegulationListResult GetCapacityRegulationList()
        {
            var r = new GetCapacityRegulationListResult();
            int newindex = -1;
            int bestindex = -1;
            r.ErrorCode = 0;
            r.ErrorText = "";
            r.WarningAutoChange = false;
            r.Visible = Input.FCType == enFCType.WithoutFC && !Input.ModePAR;

            {
                GetCapacityRegulationList_Fill(r, 100, ref newindex);
                bestindex = newindex;
                if (!Input.Flags_PreselCapa &&
                    (Input.PowerCtrlType != enPowCtrlType.FIInternal && Input.PowerCtrlType != enPowCtrlType.FIExternal) && !Input.ModePAR)
                {
                    // The first six refrigerants qualify in any op mode; the second group
                    // qualifies only in Auto or StdSLA mode.
                    if (Input.Refrigerant == enRef.R410A
                        || Input.Refrigerant == enRef.R407F
                        || Input.Refrigerant == enRef.R449A
                        || Input.Refrigerant == enRef.R452A
                        || Input.Refrigerant == enRef.R1234ze
                        || Input.Refrigerant == enRef.R1234yf
                        || ((Input.Refrigerant == enRef.R134a
                             || Input.Refrigerant == enRef.R404A
                             || Input.Refrigerant == enRef.R22
                             || Input.Refrigerant == enRef.R454C
                             || Input.Refrigerant == enRef.R507
                             || Input.Refrigerant == enRef.R1234zeEHFC01234zeIMF50
                             || Input.Refrigerant == enRef.R407C
                             || Input.Refrigerant == enRef.R407A)
                            && (Input.OpMode == enOpMode.Auto || Input.OpMode == enOpMode.VELVORA_StdSLA)))
                    {
                        string comprtype = Input.ComprType;
                        // CRCount from the compressor data selects the step set: 2 gives 50; 3
                        // gives 66 and 33; 33 gives 75 and 50; 4 gives 75, 50 and 25; 6 gives 83,
                        // 66, 50, 33 and 17. A count of 5, or any count not listed, adds nothing.
                        switch (GetComprData(comprtype).CRCount)
                        {
                            case 5: // no regulation, just single values, so same as no regulation
                                break;
                            case 2:
                                GetCapacityRegulationList_Fill(r, 50, ref newindex);
                                break;
                            case 3:
                                GetCapacityRegulationList_Fill(r, 66, ref newindex);
                                GetCapacityRegulationList_Fill(r, 33, ref newindex);
                                break;
                            case 33: // three types very few
                                GetCapacityRegulationList_Fill(r, 75, ref newindex);
                                GetCapacityRegulationList_Fill(r, 50, ref newindex);
                                break;
                            case 4:
                                GetCapacityRegulationList_Fill(r, 75, ref newindex);
                                GetCapacityRegulationList_Fill(r, 50, ref newindex);
                                GetCapacityRegulationList_Fill(r, 25, ref newindex);
                                break;
                            case 6:
                                GetCapacityRegulationList_Fill(r, 83, ref newindex);
                                GetCapacityRegulationList_Fill(r, 66, ref newindex);
                                GetCapacityRegulationList_Fill(r, 50, ref newindex);
                                GetCapacityRegulationList_Fill(r, 33, ref newindex);
                                GetCapacityRegulationList_Fill(r, 17, ref newindex);
                                break;
                        }
                    }
                    else if (Input.Refrigerant == enRef.R744)
                    {
                        if (Input.Series == enSeries.Standard || Input.Series == enSeries.VELVORA_TEU)
                        {
                            if (!string.IsNullOrEmpty(Input.ComprType))
                            {
                                // For R744 in Standard or TEU series, the first character of the
                                // type name decides: '4' gives 50, '6' gives 66 and 33, and any
                                // other character adds nothing.
                                switch (Input.ComprType[0])
                                {
                                    case '2': // no regulation
                                        break;
                                    case '3': // no regulation
                                        break;
                                    case '4':
                                        GetCapacityRegulationList_Fill(r, 50, ref newindex);
                                        break;
                                    case '6':
                                        GetCapacityRegulationList_Fill(r, 66, ref newindex);
                                        GetCapacityRegulationList_Fill(r, 33, ref newindex);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            if (r.NewItemIndex < 0)
            {
                r.NewItemIndex = bestindex;
                r.WarningAutoChange = true;
            }
            return r;
        }

        /// <summary>
        /// Default SI capacity: 150 in PAR mode, 16 otherwise.
        /// </summary>
        public override double GetCapacityEdit_CapaSI()
        {
			if (Input.ModePAR)
				return 150.0d;
			return 16.0d;
        }

        /// <summary>
        /// IP counterpart: 800 in PAR mode, 80 otherwise.
        /// </summary>
        public override double GetCapacityEdit_CapaIP()
        {
			if (Input.ModePAR)
				return 800.0d;
			return 80.0d;
        }

        /// <summary>
        /// Builds the evaporating-temperature edit and writes its value back into Input.Temp0.
        /// GetEdit_CheckMinMax receives reset by ref, so it can turn a keep into a reset based on
        /// the current value. On reset, later GetEdit_Fill calls override earlier ones: non-R744
        /// gets -10 SI / 20 IP, R744 with the transcritical kind gets -5 / 25, and other R744 kinds
        /// get -35 / -30.
        /// </summary>
        public override EditResult GetTemp0Edit(bool reset = true)
        {
			EditResult r = new EditResult();
			r.Min = -200;
			r.Max = 200;
			GetEdit_CheckMinMax(r, ref reset, Input.Temp0);
			if (reset)
			{
				GetEdit_Fill(r, -10.0d, 20.0d); // SI/IP
				if (Input.Refrigerant == enRef.R744)
				{
					if (Input.ComprKind == enComprKind.VELVORA_CO2Trans)
					{
						GetEdit_Fill(r, -5.0d, 25.0d); // SI/IP
					}
					else
					{
						GetEdit_Fill(r, -35.0d, -30.0d); // SI/IP
					}
				}
			}
			else
			{
				r.Value = Input.Temp0;
			}
			r.Text = Dbl2Str(r.Value);
			r.Unit = Units(enUnits.T);
			Input.Temp0 = r.Value;
            return r;
        }

        public override EditResult GetConcentrationEdit(bool reset = true)
        {
			var r = new EditResult();
			r.Max = 100;
			r.Min = 0.0d;
			// Concentration is disabled for water, Syltherm800 and DowthermJ and enabled for every
			// other fluid; only the range and enabled state are set.
			if (Input.HeatingFluid is enHeatingFluid.Wasser or enHeatingFluid.Syltherm800 or enHeatingFluid.DowthermJ)
			{
				r.Enabled = false;
			}
			else
			{
				r.Enabled = true;
			}
			return r;

        }

        /// <summary>
        /// The default depends on the first shell input: capacity 500 SI or 1706.07 IP, RMFR 12784
        /// or 28183.896, and shell flow 85.8 or 377.52. Without reset the stored ShellSide1Number
        /// is returned, and unlike GetTemp0Edit nothing is written back into Input.
        /// </summary>
        public override EditResult GetEvaporatorCapacityEdit(bool reset = true)
        {
	        string valueUnit;
	        double value;
	        if (Input.ShellSide1 == enShellSide1.Cap)
	        {
		        valueUnit = DCE.Units(enUnits.Q, Input.Flags_IPUnits);
		        value = Input.Flags_IPUnits ? 1706.07 : 500.0;
	        }
	        else if (Input.ShellSide1 == enShellSide1.RMFR)
	        {
		        valueUnit = DCE.Units(enUnits.m, Input.Flags_IPUnits);
		        value = Input.Flags_IPUnits ? 28183.896 : 12784.0;
	        }
	        else
	        {
		        valueUnit = DCE.Units(enUnits.m, Input.Flags_IPUnits);
		        value = Input.Flags_IPUnits ? 377.52 : 85.8;
	        }

	        return new EditResult()
	        {
		        Max = 99999.0,
		        Min = 0.0,
		        Unit = valueUnit,
		        Value = reset ? value : Input.ShellSide1Number
	        };

        }

        /// <summary>
        /// Volume flow gets 85.8 SI / 377.52 IP within 0 to 99999999; a temperature input gets 12
        /// SI / 53.6 IP within -99 to 999.
        /// </summary>
        public override EditResult GetShellSide2Edit(bool reset = true)
        {
			EditResult r = new EditResult();
			string valueUnit;
			double value;
			if (Input.ShellSide2 == enShellSide2.VFR)
			{
				valueUnit = DCE.Units(enUnits.m, Input.Flags_IPUnits);
				value = Input.Flags_IPUnits ? 377.52 : 85.8;
				r.Max = 99999999;
				r.Min = 0.0;
			}
			else
			{
				valueUnit = DCE.Units(enUnits.T, Input.Flags_IPUnits);
				value = Input.Flags_IPUnits ? 53.6 : 12.0;
				r.Max = 999.0;
				r.Min = -99.0;
			}
			r.Unit = valueUnit;
			r.Value = reset ? value : Input.ShellSide2Number;
			return r;

        }

        /// <summary>
        /// The inlet default is 12 SI / 53.6 IP and the outlet default is 7 SI / 44.6 IP; both
        /// allow -99 to 999.
        /// </summary>
        public override EditResult GetShellSide3Edit(bool reset = true)
        {
			string valueUnit =  DCE.Units(enUnits.T, Input.Flags_IPUnits);
			var value = 0.0;
			if (Input.ShellSide3 == enShellSide3.Tin)
			{
				value = Input.Flags_IPUnits ? 53.6 : 12.0;
			}
			else
			{
				value = Input.Flags_IPUnits ? 44.6 : 7.0;
			}

			return new EditResult()
			{
				Max = 999.0,
				Min = -99.0,
				Unit = valueUnit,
				Value = reset ? value : Input.ShellSide3Number
			};

        }

        /// <summary>
        /// Default 50 SI or 7.252 IP within 0 to 99999; without reset the stored MaxPressureDrop is
        /// returned.
        /// </summary>
        public override EditResult GetMaxPreassureDrop(bool reset = true)
        {
            double value = Input.Flags_IPUnits ? 7.252 : 50.0;

            return new EditResult()
            {
                Max = 99999.0,
                Min = 0.0,
                Unit = DCE.Units(enUnits.psi, Input.Flags_IPUnits),
                Value = reset ? value : Input.MaxPressureDrop
            };
        }

        /// <summary>
        /// Water gets the smaller default and all other fluids the larger one. The pair of values
        /// switches with Options.IpUnits, while the unit label follows Input.Flags_IPUnits.
        /// </summary>
        public override EditResult GetFoulingEdit(bool reset = true)
        {
            double kaValueSi = 0.000018;
            double caValueSi = 0.000043;
            if (Options.IpUnits)
            {
                kaValueSi = 0.000102;
                caValueSi = 0.000243;
            }

            double value = Input.HeatingFluid == enHeatingFluid.Wasser ? kaValueSi : caValueSi;
            return new EditResult()
            {
                Max = 99.0,
                Min = 0.0,
                Unit = DCE.Units(enUnits.Rw, Input.Flags_IPUnits),
                Value = reset ? value : Input.Fouling
            };
        }

        /// <summary>
        /// The reset default is 0.000001 in either unit system.
        /// </summary>
        public override EditResult GetFoulingFactor(bool reset = true)
        {
            return new EditResult()
            {
                Max = 99.0,
                Min = 0.0,
                Unit = DCE.Units(enUnits.Rw, Input.Flags_IPUnits),
                Value = reset ? 0.000001 : Input.FoulingFactor,
            };
        }

        /// <summary>
        /// Default 50 SI / 122 IP within -273 to 999; without reset TCBub is returned.
        /// </summary>
        public override EditResult GetRefrigerantParameter(bool reset = true)
        {
            double value = Input.Flags_IPUnits ? 122.0 : 50.0;
            return new EditResult()
            {
                Max = 999.0,
                Min = -273.0,
                Unit = DCE.Units(enUnits.T, Input.Flags_IPUnits),
                Value = reset ? value : Input.TCBub
            };

        }

        /// <summary>
        /// Default 5 SI / 9 IP; without reset the stored Subcooling is returned.
        /// </summary>
        public override EditResult GetSubcooling(bool reset = true)
        {
            double value = Input.Flags_IPUnits ? 9.0 : 5.0;
           return new EditResult()
            {
                Max = 999.0,
                Min = 0.0,
                Unit = DCE.Units(enUnits.dT, Input.Flags_IPUnits),
                Value = reset ? value : Input.Subcooling
            };
        }

        /// <summary>
        /// Default 4 SI / 39.2 IP; without reset EvapTempDew is returned.
        /// </summary>
        public override EditResult GetEvapTempDew(bool reset = true)
        {
            double value = Input.Flags_IPUnits ? 39.2 : 4;
            return new EditResult()
            {
                Max = 999.0,
                Min = -99.0,
                Unit = DCE.Units(enUnits.T, Input.Flags_IPUnits),
                Value = reset ? value : Input.EvapTempDew
            };
        }

        /// <summary>
        /// A reset gives 0 in either unit system.
        /// </summary>
        public override EditResult GetEvapTempStart(bool reset = true)
        {
            return new EditResult()
            {
                Max = 999.0,
                Min = -99.0,
                Unit = DCE.Units(enUnits.T, Input.Flags_IPUnits),
                Value = reset ? 0 : Input.EvapTempStart
            };
        }

        public override EditResult GetEvapTempMean(bool reset = true)
        {
			return new EditResult()
			{
				Max = 999.0,
				Min = -99.0,
				Unit = DCE.Units(enUnits.T, Input.Flags_IPUnits),
				Value = reset ? 0 : Input.EvapTempMean
			};
		}

        /// <summary>
        /// Default 5 SI / 9 IP within 0 to 999.
        /// </summary>
        public override EditResult GetSuperheating(bool reset = true)
        {
			double value = Input.Flags_IPUnits ? 9 : 5;
			return new EditResult()
			{
				Max = 999.0,
				Min = 0.0,
				Unit = DCE.Units(enUnits.dT, Input.Flags_IPUnits),
				Value = reset ? value : Input.Superheating
			};
		}

        /// <summary>
        /// Default 250 SI / 36.26 IP within 0 to 99999.
        /// </summary>
        public override EditResult GetMaxHEXPressureDrop(bool reset = true)
        {
            double value = Input.Flags_IPUnits ? 36.26 : 250;
			return new EditResult()
			{
				Max = 99999.0,
				Min = 0.0,
				Unit = DCE.Units(enUnits.psi, Input.Flags_IPUnits),
				Value = reset ? value : Input.MaxHEXPressureDrop
			};
		}

        /// <summary>
        /// Default 170 SI / 1.7 IP within 0 to 9999.
        /// </summary>
        public override EditResult GetOilViscosity(bool reset = true)
        {
            double value = Input.Flags_IPUnits ? 1.7 : 170;
			return new EditResult()
			{
				Max = 9999.0,
				Min = 0.0,
				Unit = DCE.Units(enUnits.Centipoise, Input.Flags_IPUnits),
				Value = reset ? value : Input.OilViscosity
			};
		}

        /// <summary>
        /// Default 0.5 SI / 0.9 IP within 0 to 999.
        /// </summary>
        public override EditResult GetTeDewRange(bool reset = true)
        {
            double value = Input.Flags_IPUnits ? 0.9 : 0.5;
			return new EditResult()
			{
				Max = 999.0,
				Min = 0.0,
				Unit = DCE.Units(enUnits.dT, Input.Flags_IPUnits),
				Value = reset ? value : Input.TeDewRange
			};
		}

        /// <summary>
        /// Default 20 or 2.901, chosen by Options.IpUnits, while the unit label uses
        /// Input.Flags_IPUnits.
        /// </summary>
        public override EditResult GetShellRange(bool reset = true)
        {
            double value = Options.IpUnits ? 2.901 : 20;
			return new EditResult()
			{
				Max = 99999.0,
				Min = 0.0,
				Unit = DCE.Units(enUnits.psi, Input.Flags_IPUnits),
				Value = reset ? value : Input.ShellRange
			};
		}

        /// <summary>
        /// Builds the condensing edit and writes its value back into Input.TempCond. On reset,
        /// non-R744 gets 45 SI / 110 IP. R744 with the transcritical kind gets 15 / 60 only outside
        /// transcritical op mode and otherwise keeps 45 / 110, and other R744 kinds get -5 / 40.
        /// </summary>
        public override EditResult GetTempCondEdit(bool reset = true)
        {
			EditResult r = new EditResult();
			r.Min = -200;
			r.Max = 200;
			GetEdit_CheckMinMax(r, ref reset, Input.TempCond);
			if (reset)
			{
				GetEdit_Fill(r, 45.0d, 110.0d); // SI/IP
				if (Input.Refrigerant == enRef.R744)
				{
					if (Input.ComprKind == enComprKind.VELVORA_CO2Trans)
					{
						if (Input.OpMode != enOpMode.VELVORA_CO2transcr)
						{
							GetEdit_Fill(r, 15.0d, 60.0d); // SI/IP
						}
					}
					else
					{
						GetEdit_Fill(r, -5.0d, 40.0d); // SI/IP
					}
				}
			}
			else
			{
				r.Value = Input.TempCond;
			}
			r.Text = Dbl2Str(r.Value);
			r.Unit = Units(enUnits.T);
			Input.TempCond = r.Value;
			return r;
        }

        /// <summary>
        /// Relative liquid default in SI: 2 in PAR mode, 0 otherwise.
        /// </summary>
        public override double GetTempLiquidEdit_relSI()
        {
			if (Input.ModePAR)
				return 2.0d;
			return 0.0d;
        }

        /// <summary>
        /// Relative liquid default in IP: 5 in PAR mode, 15 otherwise.
        /// </summary>
        public override double GetTempLiquidEdit_relIP()
        {
			if (Input.ModePAR)
				return 5.0d;
			return 15.0d;
        }

        /// <summary>
        /// Returns true only when reset is requested and either the refrigerant crossed the R744
        /// boundary or refchanged is false; &amp;&amp; binds tighter than ||, so the three
        /// conditions are alternatives. For example, R410A to R404A through
        /// Input_RefrigerantChanged (refchanged true) gives false and keeps the suction value,
        /// while Input_SucTempModeChanged (refchanged false) gives true.
        /// </summary>
        public override bool GetTempSuctionEdit_Reset(bool reset)
        {
            bool changed = false;
            if (reset)
            {
                if (Input.Refrigerant == enRef.R744 && Input.LastRefrigerant != enRef.R744 ||
                    (Input.Refrigerant != enRef.R744 && Input.LastRefrigerant == enRef.R744 ||
                     !refchanged))
                {
                    changed = true;
                }
            }
            return changed;
        }

        public override EditResult GetCondPressEdit(bool reset = true)
        {
            // we have no default for the condensing press
            // this value is calculated via condensing temperature
            // or just set to 0 ( if StandardData) 
            var r = new EditResult();
            // In manual mode the range is 0 to 3000, and a reset fills 90 SI / 1300 IP only for
            // R744 transcritical; for any other case a reset leaves Value as the new EditResult
            // holds it.
            if (Input.CondPressManu)
            {
                r.Min = 0.0;
                r.Max = 3000;
				GetEdit_CheckMinMax(r, ref reset, Input.CondPress);
				if (reset)
				{
					if (Input.Refrigerant == enRef.R744 && Input.ComprKind == enComprKind.VELVORA_CO2Trans && Input.OpMode == enOpMode.VELVORA_CO2transcr)
					{
						GetEdit_Fill(r, 90.0d, 1300.0d);
					}
				}
				else
				{
					r.Value = Input.CondPress;
				}
				r.Text = Dbl2Str(r.Value);
				r.Unit = Units(enUnits.p);
			}
            else
            {
                // In automatic mode a disabled "Auto" with value 0 is shown. In both modes the
                // value is written into Input.CondPress.
                r.Min = 0.0d;
                r.Max = 0.0d;
                r.Value = 0.0d;
                r.Text = "Auto";
                r.Unit = "";
                r.Enabled = false;
            }
            Input.CondPress = r.Value;
            return r;
        }

        /// <summary>
        /// Maps the design's numeric op mode. For R744 with the transcritical kind, 5 is
        /// transcritical and any other number subcritical. For R134a, 1 is StdSLA when the
        /// compressor supports VaricSLB and Standard otherwise. In the remaining cases 1, 2, 3, 4
        /// and 6 map to Standard, VaricSLB, CIC, Booster and RI, and any other number gives
        /// Standard.
        /// </summary>
        public override enOpMode OpModeFromDLL(int i, string type)
        {
            enOpMode opmode = enOpMode.Standard;
            if (Input.Refrigerant == enRef.R744 && Input.ComprKind == enComprKind.VELVORA_CO2Trans)
            {
                if (i == 5)
                {
                    opmode = enOpMode.VELVORA_CO2transcr;
                }
                else
                {
                    opmode = enOpMode.VELVORA_CO2subcr;
                }
            }
            else if (i == 1 && Input.Refrigerant == enRef.R134a)
            {
                if (GetComprData(type).OpModes.Contains(enOpMode.VELVORA_VaricSLB))
                {
                    opmode = enOpMode.VELVORA_StdSLA;
                }
                else
                {
                    opmode = enOpMode.Standard;
                }
            }
            else
            {
                switch (i)
                {
                    case 1:
                        opmode = enOpMode.Standard;
                        break;
                    case 2:
                        opmode = enOpMode.VELVORA_VaricSLB;
                        break;
                    case 3:
                        opmode = enOpMode.VELVORA_CIC;
                        break;
                    case 4:
                        opmode = enOpMode.VELVORA_Booster;
                        break;
                    case 6:
                        opmode = enOpMode.VELVORA_RI;
                        break;
                }
            }
            return opmode;
        }

		/// <summary>
		/// Expanded limits are shown and kept only for BIM users; for any other user
		/// Input.Flags_ExpLimits is forced to false.
		/// </summary>
		public override CheckResult GetExpandedLimitsCheck(bool reset = true)
		{
			var r = new CheckResult();
			if (Options.UserGroup == enUserGroup.BIM)
			{
				r.Visible = true;
				r.Enabled = true;
				r.Value = Input.Flags_ExpLimits;
			}
			else
			{
				r.Visible = false;
				r.Enabled = false;
				r.Value = false;
			}
			Input.Flags_ExpLimits = r.Value;
			return r;
		}

        public override GetDocResult GetDoc(string typ)
        {
            return base.GetDoc(typ);
        }

        /// <summary>
        /// With a compressor name, that compressor's own limit class is used, and an empty lookup
        /// returns an empty string rather than the defaults. Without a name, VARISPEED gives
        /// F_NwEco and other series give NewEco, and R744 overrides both with TK1 for the
        /// transcritical kind or SL otherwise.
        /// </summary>
        public override string GetLimitsDrawingData_Limitclass(string compr)
        {
            // Make the limits depending on the compliance to ASHARE (or OEM)
            string limitclass = "";
            if (!string.IsNullOrEmpty(compr))
            {
                var singleLimitClass = GetLimitClassForCompressor(compr);
                if (!string.IsNullOrEmpty(singleLimitClass)) limitclass = singleLimitClass;
            }
            else
            {
				if (Input.Series == enSeries.VELVORA_VARISPEED)
                {
					limitclass = "F_NwEco";
                }
				else
                {
					limitclass = "NewEco";
                }
				if (Input.Refrigerant == enRef.R744)
				{
					if (Input.ComprKind == enComprKind.VELVORA_CO2Trans)
					{
						limitclass = "TK1";
					}
					else
					{
						limitclass = "SL";
					}
				}
			}
            return limitclass;
        }

        /// <summary>
        /// In Auto mode the op mode comes from the calculation result for this compressor, or from
        /// LastOpMode when none was found; 0 marks "not found". Explicit op modes then set the
        /// string directly, including both booster variants, and standard modes give an empty
        /// string.
        /// </summary>
        public override string GetLimitsDrawingData_Opmode(string compr)
        {
            string opstring = "";
            if (Input.OpMode == enOpMode.Auto)
            {
                enOpMode op = 0;
                if (Output.CalcResList != null && !string.IsNullOrEmpty(compr))
                {
                    foreach (OpPointResult res in Output.CalcResList)
                    {
                        if (res.ComprType == compr)
                        {
                            op = res.OpMode;
                            break;
                        }
                    }
                }
                // if we have no opmode, maybe there was no calculation, then choose last operating mode
                if (op == 0)
                {
                    op = Input.LastOpMode;
                }
                if (op == enOpMode.VELVORA_Booster)
                {
                    opstring = "BOOSTER";
                }
                if (op == enOpMode.VELVORA_VaricSLB)
                {
                    opstring = "SLB";
                }
                if (op == enOpMode.VELVORA_CIC)
                {
                    opstring = "CIC";
                }
                if (op == enOpMode.VELVORA_RI)
                {
                    opstring = "RI";
                }
            }
            if (Input.OpMode == enOpMode.VELVORA_VaricSLB)
            {
                opstring = "SLB";
            }
            if (Input.OpMode == enOpMode.VELVORA_CIC)
            {
                opstring = "CIC";
            }
            if (Input.OpMode == enOpMode.VELVORA_RI)
            {
                opstring = "RI";
            }
            if (Input.OpMode == enOpMode.VELVORA_Booster || Input.OpMode == enOpMode.VELVORA_BoosterR404A || Input.OpMode == enOpMode.VELVORA_BoosterR22)
            {
                opstring = "BOOSTER";
            }
            return opstring;
        }

        /// <summary>
        /// Counts the capacity-regulation limits to draw, only with a selected compressor, without
        /// capacity preselection and without an external inverter; otherwise the count is 0.
        /// </summary>
        public override int GetLimitsDrawingData_CR()
        {
            // number of capacity regulation limits
            int nstufe = 0;
            if (!Input.Flags_PreselCapa && Input.ComprType != "" && Input.PowerCtrlType != enPowCtrlType.FIExternal)
            {
                nstufe = GetCrCountForCompressor(Input.ComprType);
            }

            return nstufe;
        }

        /// <summary>
        /// These schema getters return "n/a" when there is no output or no calculation result, and
        /// otherwise the output value with the temperature unit appended.
        /// </summary>
        public override string GetSchemaDrawing_SQDInT(CEvapOutStr sqdOutput)
        {
            if (sqdOutput == null || !Output.CalcResList.Any())
            {
				return "n/a";
            }
            return sqdOutput.strBrineInTemp + DCE.Units(enUnits.T, Input.Flags_IPUnits);
        }

        public override string GetSchemaDrawing_SQDOutT(CEvapOutStr sqdOutput)
        {
            if (sqdOutput == null || !Output.CalcResList.Any())
            {
                return "n/a";
            }

            return sqdOutput.strBrineOutTemp + DCE.Units(enUnits.T, Input.Flags_IPUnits);
        }

		public override string GetSchemaDrawing_SQDTeDew(CEvapOutStr sqdOutput)
        {
            if (sqdOutput == null || !Output.CalcResList.Any())
            {
                return "n/a";
            }
            return sqdOutput.strTeDewCalc + DCE.Units(enUnits.T, Input.Flags_IPUnits);
		}

        public override string GetSchemaDrawing_SQDTRefOut(CEvapOutStr sqdOutput)
        {
			if (sqdOutput == null || !Output.CalcResList.Any())
			{
                return "n/a";
            }
            return sqdOutput.strTRefOut + DCE.Units(enUnits.T, Input.Flags_IPUnits);
		}

        public override string GetSchemaDrawing_SQDTExpVIn(CEvapOutStr sqdOutput)
        {
            if (sqdOutput == null || !Output.CalcResList.Any())
            {
                return "n/a";
            }
            return sqdOutput.strT_ExpV_In + DCE.Units(enUnits.T, Input.Flags_IPUnits);
        }

        /// <summary>
        /// The model name gives an empty string instead of "n/a".
        /// </summary>
        public override string GetSchemaDrawing_SQDModelName(CEvapOutStr sqdOutput)
        {
            if (sqdOutput == null || !Output.CalcResList.Any())
            {
                return string.Empty;
            }
            return sqdOutput.strModel;
        }

        /// <summary>
        /// Gives the liquid temperature at point 7 of the schema, with -200 meaning no value, which
        /// shows as "n/a". Transcritical mode shows TempLiquid directly. Subcooling mode subtracts
        /// TempLiquid from the GetTCBubble value at condensing; for example, 45 and subcooling 3
        /// give 42, and PAR or EER modes use the first op point's TempCA instead of TempCond. Auto
        /// subcooler mode prefers the first result's liquid temperature when it is above -200.
        /// </summary>
        public override string GetSchemaDrawing_T7()
        {
            double temp = -200;
            if (Input.OpMode == enOpMode.VELVORA_CO2transcr)
            {
                return GetSchemaDrawing_Temp(7, Input.TempLiquid, enUnits.T);
            }
            if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
            {
                temp = GetTCBubble(Input.ModePAR || Input.ModeEER ? Input.SelPerOpPoints[0].TempCA : Input.TempCond) - Input.TempLiquid;
            }
            if (Input.LiqTempMode == enLiqTempMode.LiquidTemp)
            {
                temp = Input.TempLiquid;
            }
            if (Input.LiqTempSubcMode == enLiqTempSubcMode.HSCS_Auto && Output != null && Output.CalcResList.Count > 0)
            {
                double lastTemp = Output.CalcResList[0].TempLiquid;
                if (lastTemp > -200) temp = lastTemp;
            }
            // The value, including the -200 marker, is kept in schema_t7_c1 before formatting.
            schema_t7_c1 = temp;
            if (temp > -200)
            {
                return GetSchemaDrawing_Temp(7, temp, enUnits.T);
            }
            else
            {
                return "n/a";
            }
        }

        /// <summary>
        /// Places six values on the evaporator schema file, each at fixed x/y coordinates.
        /// </summary>
        public override SchemaDrawingDataResult GetSchemaDrawing_Points()
        {
            var r = new SchemaDrawingDataResult();
            r.FileName = "schema_sqd_evaporator";
            // with "name" the value displayed on the svg is mapped
            // 1) number > display
            // 2) string > display
            // 3) empty > no display
            r.AddPoint(enSchemaPoint.sqdTExpVIn, "", 10, 45);
            r.AddPoint(enSchemaPoint.sqdTRefOut, "", 350, 45);
            r.AddPoint(enSchemaPoint.sqdInT, "", 10, 105);
            r.AddPoint(enSchemaPoint.sqdModelName, "", 200, 125);
            r.AddPoint(enSchemaPoint.sqdOutT, "", 350, 105);
            r.AddPoint(enSchemaPoint.t7, "", 0, 216);
            return r;
		}

		/// <summary>
		/// A new UILogicSQD bound to this instance is created on each call.
		/// </summary>
		public override UILogicBase GetUILogic()
        {
            return new UILogicSQD(this);
        }

        /// <summary>
        /// Resets the capacity-table ranges only when the stored unit system or mode no longer
        /// matches, or a condensing list is null or empty; otherwise ranges edited by the user
        /// stay. The mode is OTHER, CO2SUBCR for the subcritical kind, or CO2TRSUB or CO2TRANS for
        /// the transcritical kind depending on op mode. CapTab_Extra is set to the same value
        /// afterwards, so the next call can compare against it.
        /// </summary>
        public override void GetCapTabRange()
        {
            // condition depend on refrigerant and operating mode
            string mode = "OTHER";
            if (Input.ComprKind == enComprKind.VELVORA_CO2Trans)
            {
                mode = Input.OpMode == enOpMode.VELVORA_CO2subcr ? "CO2TRSUB" : "CO2TRANS";
            }
            if (Input.ComprKind == enComprKind.VELVORA_CO2Sub)
            {
                mode = "CO2SUBCR";
            }
            // filling of condensing temp is different for capacity table than for condensing temp it self, therefore need the following decision
            if (Input.CapTab_UnitSystem == "" || Input.CapTab_UnitSystem != Options.UnitSystem.ToString() ||
                Input.CapTab_Extra != mode ||
                Input.CapTab_TempCond == null || Input.CapTab_TempCond.Count == 0 ||
                Input.CapTab_TempCond_List == null || Input.CapTab_TempCond_List.Count == 0)
            {
                GetCapTabRange_Default();
                if (mode == "CO2SUBCR")
                {
                    if (Options.UnitSystem == enUnitSystem.SI)
                    {
                        Input.CapTab_Temp0_Start = -20;
                        Input.CapTab_TempCond_List = new List<double>();
                        // -30 to 30 in steps of 5, which is 13 values; i < 31 includes 30.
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
                        // -10 to 60 in steps of 5, which is 15 values.
                        for (double i = -10; i < 61; i += 5) // °F
                        {
                            Input.CapTab_TempCond_List.Add(i);
                        }
                        Input.CapTab_TempCond = new List<double>();
                        Input.CapTab_TempCond.Add(0);
                        Input.CapTab_TempCond.Add(15);
                        Input.CapTab_TempCond.Add(30);
                    }
                }
                // The transcritical kind in subcritical mode changes only the start and the three
                // chosen condensing values, so the condensing list stays as GetCapTabRange_Default
                // set it.
                if (mode == "CO2TRSUB")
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
                        Input.CapTab_Temp0_Start = 30; // °F
                        Input.CapTab_TempCond = new List<double>();
                        Input.CapTab_TempCond.Add(60);
                        Input.CapTab_TempCond.Add(75);
                        Input.CapTab_TempCond.Add(85);
                    }
                }
                if (mode == "CO2TRANS")
                {
                    if (Options.UnitSystem == enUnitSystem.SI)
                    {
                        Input.CapTab_TempCond_List = new List<double>();
                        // 60 to 120 in steps of 5, which is 13 values.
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
                        // 900 to 1700 in steps of 100, which is 9 values.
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
                Input.CapTab_UnitSystem = Options.UnitSystem.ToString();
                Input.CapTab_Extra = "OTHER";
                if (Input.ComprKind == enComprKind.VELVORA_CO2Trans)
                {
                    Input.CapTab_Extra = Input.OpMode == enOpMode.VELVORA_CO2subcr ? "CO2TRSUB" : "CO2TRANS";
                }
                if (Input.ComprKind == enComprKind.VELVORA_CO2Sub)
                {
                    Input.CapTab_Extra = "CO2SUBCR";
                }
                // Nine result columns are stored; heat-loss calculation switches the fifth column
                // between QH and QC.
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
        /// Always lists the three accessory kinds, but also sets Input.Acc_Kind: R744 forces
        /// GeneralOptions, and other refrigerants keep ExtFrequInverter or GeneralOptions and
        /// otherwise switch to the horizontal liquid receiver.
        /// </summary>
        public override Dictionary<string, string> GetAccKindList()
        {
            var res = new Dictionary<string, string>()
            {
                {enAccKind.LiqReceiverHoriz.ToString(), DCE.AccKindToken(enAccKind.LiqReceiverHoriz, Options.Lang)},
                {
                    enAccKind.ExtFrequInverter.ToString(), DCE.AccKindToken(enAccKind.ExtFrequInverter, Options.Lang)
                },
                {
                    enAccKind.GeneralOptions.ToString(), DCE.AccKindToken(enAccKind.GeneralOptions, Options.Lang)
                }
            };
            if (Input.Refrigerant != enRef.R744)
            {
                if (Input.Acc_Kind != enAccKind.ExtFrequInverter && Input.Acc_Kind != enAccKind.GeneralOptions)
                {
                    Input.Acc_Kind = enAccKind.LiqReceiverHoriz;
                }
            }
            else
            {
                Input.Acc_Kind = enAccKind.GeneralOptions;
            }
            return res;
        }

        /// <summary>
        /// Starts from the base answer. For R744 the receiver and inverter modules are hidden, and
        /// GeneralOptions is shown only with an external frequency inverter; other kinds keep the
        /// base answer.
        /// </summary>
        public override bool IsAccModulVisible(enAccKind acckind)
        {
            bool res = base.IsAccModulVisible(acckind);
            if (acckind == enAccKind.LiqReceiverHoriz || acckind == enAccKind.ExtFrequInverter)
            {
                if (Input.Refrigerant == enRef.R744)
                {
                    res = false;
                }
            }
            if (acckind == enAccKind.GeneralOptions)
            {
                if (Input.PowerCtrlType != enPowCtrlType.FIExternal)
                {
                    res = false;
                }
            }
            return res;
        }

        public override bool IsAccModulEnabled(enAccKind acckind)
        {
            return true;
        }

        /// <summary>
        /// The accessory icon is disabled when the receiver and GeneralOptions are both hidden;
        /// ExtFrequInverter visibility is not considered here.
        /// </summary>
        public override bool GetIconEnabledStatus(enIcon ico, UserData myUser)
        {
            bool retval = base.GetIconEnabledStatus(ico, myUser);
            if (ico == enIcon.acc)
            {
                if (retval)
                {
                    if (IsAccModulVisible(enAccKind.LiqReceiverHoriz) == false && IsAccModulVisible(enAccKind.GeneralOptions) == false)
                    {
                        retval = false;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// None is hidden for VARISPEED. Stepless regulation is shown for R744 with the
        /// transcritical kind in Standard or TEU series, hidden for other R744 and for VARISPEED,
        /// and shown otherwise. Steps are hidden for VARISPEED, R744 and PAR mode. External
        /// inverter is hidden for VARISPEED, R717, R513A, R1233zd and tandem. Any type without a
        /// case, such as FIInternal, returns false.
        /// </summary>
        public override bool IsPowerControlTypeVisible(enPowCtrlType pctype)
        {
            bool res = false;
            switch (pctype)
            {
                case enPowCtrlType.None:
                    if (Input.Series == enSeries.VELVORA_VARISPEED)
                    {
                        res = false;
                    }
                    else
                    {
                        res = true;
                    }
                    break;
                case enPowCtrlType.CRStepless:
                    if (Input.Refrigerant == enRef.R744 && Input.ComprKind == enComprKind.VELVORA_CO2Trans)
                    {
                        if (Input.Series == enSeries.Standard || Input.Series == enSeries.VELVORA_TEU)
                        {
                            res = true;
                            break;
                        }
                    }
                    if (Input.Series == enSeries.VELVORA_VARISPEED || Input.Refrigerant == enRef.R744)
                    {
                        res = false;
                    }
                    else
                    {
                        res = true;
                    }
                    break;
                case enPowCtrlType.CRSteps:
                    if (Input.Series == enSeries.VELVORA_VARISPEED || Input.Refrigerant == enRef.R744)
                    {
                        res = false;
                    }
                    else
                    {
                        res = !Input.ModePAR;
                    }
                    break;
                case enPowCtrlType.FIExternal:
                    if (Input.Series == enSeries.VELVORA_VARISPEED ||
                        Input.Refrigerant == enRef.R717 || Input.Refrigerant == enRef.R513A ||
                        Input.Refrigerant == enRef.R1233zd || Input.ComprKind == enComprKind.Tandem)
                    {
                        res = false;
                    }
                    else
                    {
                        res = true;
                    }
                    break;
            }
            return res;
        }

        /// <summary>
        /// The IQ module is shown only with a selected compressor, no capacity preselection,
        /// outside PAR, for refrigerants other than the three R1234 variants, and when the
        /// compressor data has accessory option groups.
        /// </summary>
        public override bool ShowIQModul()
        {
            if (!Input.Flags_PreselCapa && !string.IsNullOrEmpty(Input.ComprType) && !Input.ModePAR &&
                Input.Refrigerant != enRef.R1234ze && Input.Refrigerant != enRef.R1234yf && Input.Refrigerant != enRef.R1234zeEHFC01234zeIMF50 &&
                !string.IsNullOrEmpty(GetComprData(Input.ComprType).AccOptionsGroups)
            )
                return true;
            else
                return false;
        }

        /// <summary>
        /// The icon also appears with an external frequency inverter even when the IQ module itself
        /// is not shown.
        /// </summary>
        public override bool ShowIQIcon()
        {
            if (!Input.Flags_PreselCapa && !string.IsNullOrEmpty(Input.ComprType))
            {
                if (ShowIQModul() || Input.PowerCtrlType == enPowCtrlType.FIExternal)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// PAR mode returns its template at once. Otherwise the high-pressure template is used only
        /// for R744 in transcritical op mode, and the condensing-temperature template in every
        /// other case.
        /// </summary>
        public static string GetPdfFilenameTemplate(CalculationInput input)
        {
            string template = "";
            if (input.ModePAR)
            {
                // Q0; Refrigerant; t0; tc
                return "Q0 [TQ0]; [KÄLTEMITTEL]*; t0 [T0P1]; tc [TCP1]";
            }
            if (input.Refrigerant == enRef.R744 && input.OpMode == enOpMode.VELVORA_CO2transcr)
            {
                // CompressorName; Refrigerant; t0; HP
                template = "[VERDICHTERNAME]; [KÄLTEMITTEL]; t0 [T0]; HP [HOCHDRUCK]";
            }
            else
            {
                // CompressorName; Refrigerant; t0; tc
                template = "[VERDICHTERNAME]; [KÄLTEMITTEL]; t0 [T0]; tc [TC]";
            }
            return template;
        }

        /// <summary>
        /// Instance template for the evaporator report name, separate from the static compressor
        /// template above.
        /// </summary>
        protected override string GetPdfFilenameTemplate()
        {
            return "[EVAP_MODEL]; [KÄLTEMITTEL]; to [ETD]; tc [CT]; tin [IN_TEMP]; tout [OUT_TEMP]";
        }
    }
}
