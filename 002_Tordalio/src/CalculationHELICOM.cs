/*
 * Sets up and runs the HELICOM compressor calculation on top of CalculationBase. The constructor
 * and InitInputData fix the module and the default inputs. RegisterInputEvents attaches handlers
 * that keep dependent inputs (operating mode, subcooling method, suction temperature,
 * frequency-converter fields) consistent when one of them changes. The Get...List, Edit and Check
 * overrides build the choices and limits the UI offers. CalculateSingle and CalculateCapTab_myres
 * both turn Input into a HELICOM_Design_Input, send it to BriroLixApiService and map the reply
 * into OpPointResult objects; a negative result or an exception becomes an error number. Static
 * tables link application type to refrigerants and Vi setups, slider type to motor-version labels,
 * and displacement and motor version to the figures in GetTechDataList.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text;

using Microsoft.ApplicationInsights;

using System;
using System.Globalization;

namespace Tordalio
{

	public class CalculationHELICOM: Tordalio.CalculationBase
	{
		/// <summary>
		/// Optional telemetry sink passed to the constructor; every use goes through ?. so a null
		/// client only turns tracking off.
		/// </summary>
		private readonly TelemetryClient telemetryClient;
		/// <summary>
		/// Runs the base defaults first, then overwrites the HELICOM-specific ones, so these
		/// assignments win over anything the base sets.
		/// </summary>
		protected override void InitInputData()
		{
			// base values
			base.InitInputData();

			// variations
			this.Input.ModulID = Tordalio.enModulID.HELICOM;
			this.Input.Refrigerant = Tordalio.enRef.R134a;
			this.Input.BaseTemp = Tordalio.enBaseTemp.DewPoint;
			this.Input.Flags_PreselCapa = false;
			this.Input.Capacity = 300.0;
			this.Input.ComprType = "";
			this.Input.ComprTypeTxt = "";
			this.Input.Temp0 = 0.0;
			this.Input.TempCond = 50.0;
			this.Input.LiqTempMode = Tordalio.enLiqTempMode.LiquidSubcooling;
			this.Input.TempLiquid = 0.0;
			this.Input.SucTempMode = Tordalio.enSucTempMode.SuctionSuperheat;
			this.Input.TempSuction = 10.0;
			this.Input.TempUsefSuperh = 0.0;
			this.Input.MotorID = 100;
			this.Input.FCType = Tordalio.enFCType.WithoutFC;
			this.Input.Series = Tordalio.enSeries.HELICOM_HC;
			this.Input.OpMode = Tordalio.enOpMode.HSCS_Standard;
		}

		/// <summary>
		/// Dispose only detaches the input event handlers, so this instance stops reacting to later
		/// Input changes.
		/// </summary>
		public override void Dispose()
		{
			UnregisterInputEvents();
		}

		/// <summary>
		/// Must detach exactly the handlers RegisterInputEvents attaches; a handler added there but
		/// not removed here stays subscribed to Input after Dispose.
		/// </summary>
		protected override void UnregisterInputEvents()
		{
			base.UnregisterInputEvents();

			this.Input.Flags_PreselCapaChanged -= Input_Flags_PreselCapaChanged;
			this.Input.SeriesChanged -= Input_SeriesChanged;
			this.Input.RefrigerantChanged -= Input_RefrigerantChanged;
			this.Input.Flags_UsefulSuperheatChanged -= Input_Flags_UsefulSuperheatChanged;
			this.Input.LiqTempModeChanged -= input_LiqTempModeChanged;
			this.Input.OpModeChanged -= Input_OpModeChanged;
			this.Input.Temp0Changed -= Input_Temp0Changed;
			this.Input.CapRegChanged -= Input_CapRegChanged;
			this.Input.NumbOfCompr1Changed -= Input_NumbOfCompr1Changed;
			this.Input.NumbOfCompr2Changed -= Input_NumbOfCompr2Changed;
			this.Input.ModePARChanged -= Input_ModePARChanged;
			this.Input.ModeEERChanged -= Input_ModeEERChanged;
			this.Input.CalcMethodChanged -= Input_CalcMethodChanged;
			this.Input.Flags_IPUnitsChanged -= Input_Flags_IPUnitsChanged;
			this.Input.SubcMethodChanged -= Input_SubcMethodChanged;
			this.Input.UsageTypeChanged -= Input_UsageTypeChanged;
		}

		/// <summary>
		/// Handler list mirrors UnregisterInputEvents one for one; keep the two lists in step when
		/// adding or removing a handler.
		/// </summary>
		protected override void RegisterInputEvents()
		{
			base.RegisterInputEvents();

			this.Input.Flags_PreselCapaChanged += Input_Flags_PreselCapaChanged;
			this.Input.SeriesChanged += Input_SeriesChanged;
			this.Input.RefrigerantChanged += Input_RefrigerantChanged;
			this.Input.Flags_UsefulSuperheatChanged += Input_Flags_UsefulSuperheatChanged;
			this.Input.LiqTempModeChanged += input_LiqTempModeChanged;
			this.Input.OpModeChanged += Input_OpModeChanged;
			this.Input.Temp0Changed += Input_Temp0Changed;
			this.Input.CapRegChanged += Input_CapRegChanged;
			this.Input.NumbOfCompr1Changed += Input_NumbOfCompr1Changed;
			this.Input.NumbOfCompr2Changed += Input_NumbOfCompr2Changed;
			this.Input.ModePARChanged += Input_ModePARChanged;
			this.Input.ModeEERChanged += Input_ModeEERChanged;
			this.Input.CalcMethodChanged += Input_CalcMethodChanged;
			this.Input.Flags_IPUnitsChanged += Input_Flags_IPUnitsChanged;
			this.Input.SubcMethodChanged += Input_SubcMethodChanged;
			this.Input.UsageTypeChanged += Input_UsageTypeChanged;
		}

		/// <summary>
		/// Usage type changes the condenser temperature-difference defaults, the capacity default
		/// (see GetCapacityEdit_CapaSI and _CapaIP) and the operating-point matrix, so all four are
		/// rebuilt with reset.
		/// </summary>
		private void Input_UsageTypeChanged(object sender, EventArgs e)
		{
			GetTempDiffCondModeList(true);
			GetTempDiffCondEdit(true);
			GetCapacityEdit(true);
			GetOpPointsMatrix(true);
		}

		/// <summary>
		/// Keeps OpMode in step with the subcooling method: ECO maps to HSCS_ECO and every other
		/// method to HSCS_Standard. Input_OpModeChanged performs the reverse mapping.
		/// </summary>
		private void Input_SubcMethodChanged(object sender, EventArgs e)
		{
			if (this.Input.SubcMethod == Tordalio.enSubcMethod.ECO)
			{
				this.Input.OpMode = Tordalio.enOpMode.HSCS_ECO;
			}
			else
			{
				this.Input.OpMode = Tordalio.enOpMode.HSCS_Standard;
			}

		}

		/// <summary>
		/// Unit-system flag changes are routed through the same handler as calculation-method
		/// changes.
		/// </summary>
		private void Input_Flags_IPUnitsChanged(object sender, EventArgs e)
		{
			Input_CalcMethodChanged(sender, e);
		}

		private void Input_CalcMethodChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Switching part-load mode starts again from standard mode with one compressor at the
		/// first index and none at the second, before the dependent lists are rebuilt.
		/// </summary>
		private void Input_ModePARChanged(object sender, EventArgs e)
		{
			this.Input.OpMode = Tordalio.enOpMode.HSCS_Standard;
			this.Input.SubcMethod = Tordalio.enSubcMethod.Standard;

			this.Input.SetNumbOfCompr(1, 1);
			this.Input.SetNumbOfCompr(2, 0);

			// In PAR mode the circle compressor list is rebuilt for the series of the compressor
			// currently chosen at selection 0,0.
			if (this.Input.ModePAR)
			{
				CalculationInput.selpercomprdata comprData = this.Input.GetSelPerCompr(0, 0);
				Tordalio.enSeries serie = GetComprData(comprData.Ctype).Series;
				Tordalio.GetComprListResult comprListResult = GetComprList();
				GetCircleComprList(true, 0, 0, serie, comprListResult);
			}

			GetSubcMethodList(true);
			GetLiqTempModeList(true);
			GetTempLiquidEdit(true);
			GetTempSuctionEdit(true);
			// PAR without EER always computes a single operating point.
			if (this.Input.ModePAR == true && this.Input.ModeEER == false)
			{
				this.Input.CalcMethod = Tordalio.enCalcMethod.Points1;
			}

			GetOpPointsMatrix(true);
		}

		/// <summary>
		/// EER mode changes the defaults for capacity, liquid and suction temperature and usage
		/// type, so each is reset before the calculation method is chosen.
		/// </summary>
		private void Input_ModeEERChanged(object sender, EventArgs e)
		{
			this.Input.OpMode = Tordalio.enOpMode.HSCS_Standard;
			this.Input.SubcMethod = Tordalio.enSubcMethod.Standard;

			GetCapacityEdit(true);
			GetSubcMethodList(true);
			GetLiqTempModeList(true);
			GetTempLiquidEdit(true);
			GetTempSuctionEdit(true);

			GetTempDiffCondModeList(true);
			GetTempDiffCondEdit(true);

			GetUsageTypeList(true);

			// EER in IP units uses IPLV, EER in SI units uses ESEER; leaving EER returns to a
			// single operating point.
			if (this.Input.ModeEER)
			{
				if (Options.UnitSystem == Tordalio.enUnitSystem.IP)
				{
					Input.CalcMethod = Tordalio.enCalcMethod.IPLV;
				}
				else
				{
					Input.CalcMethod = Tordalio.enCalcMethod.ESEER;
				}
			}
			else
			{
				this.Input.CalcMethod = Tordalio.enCalcMethod.Points1;
			}

			GetOpPointsMatrix(true);
		}
		private void Input_NumbOfCompr1Changed(object sender, EventArgs e)
		{
			// nothing
		}
		private void Input_NumbOfCompr2Changed(object sender, EventArgs e)
		{
			// nothing
		}
		/// <summary>
		/// Copies the chosen capacity step into LimitTrigger_CapReg so both fields hold the same
		/// value.
		/// </summary>
		private void Input_CapRegChanged(object sender, EventArgs e)
		{
			this.Input.LimitTrigger_CapReg = Input.CapReg;
		}
		/// <summary>
		/// Frequency-converter settings are kept only for CS_CSVH and CS_CSVW. Any other series,
		/// including HELICOM_HC, resets the converter type to WithoutFC and zeroes its voltage and
		/// frequency fields.
		/// </summary>
		private void Input_SeriesChanged(object sender, EventArgs e)
		{
			GetExpandedLimitsCheck(true);
			if ((Input.Series != Tordalio.enSeries.CS_CSVH) && (Input.Series != Tordalio.enSeries.CS_CSVW))
			{
				this.Input.FCType = Tordalio.enFCType.WithoutFC;
				this.Input.FCMaxVoltage = 0;
				this.Input.FCMotorFrequence = 0;
				this.Input.FCPowerFrequence = 0;
				this.Input.FCVoltage = 0;
			}

			GetUsageTypeList(true);
		}
		/// <summary>
		/// A new evaporating temperature re-runs the economizer check, which may force OpMode back
		/// to HSCS_Standard.
		/// </summary>
		private void Input_Temp0Changed(object sender, EventArgs e)
		{
			GetEconomizerCheck();
		}
		/// <summary>
		/// Reverse of Input_SubcMethodChanged. ECO mode also sets subcooled liquid mode; any other
		/// value is normalised to HSCS_Standard with the Standard subcooling method.
		/// </summary>
		private void Input_OpModeChanged(object sender, EventArgs e)
		{
			if (this.Input.OpMode == Tordalio.enOpMode.HSCS_ECO)
			{
				Input.LiqTempSubcMode = Tordalio.enLiqTempSubcMode.LiquidSubcSC;
				Input.SubcMethod = Tordalio.enSubcMethod.ECO;
			}
			else
			{
				Input.OpMode = Tordalio.enOpMode.HSCS_Standard;
				Input.SubcMethod = Tordalio.enSubcMethod.Standard;
			}
		}
		private void Input_Flags_UsefulSuperheatChanged(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Resets the suction default whenever the refrigerant changes. Example: series CS_CSHP
		/// with R290 in SI gives 20, any other pair in SI gives 10; in IP the values are 36 and 20.
		/// </summary>
		private void Input_RefrigerantChanged(object sender, EventArgs e)
		{
			if ((Input.Series == Tordalio.enSeries.CS_CSHP) && (Input.Refrigerant == Tordalio.enRef.R290))
			{
				// special default temp for HPP
				this.Input.TempSuction = Options.UnitSystem == Tordalio.enUnitSystem.IP ? 36 : 20;
			}
			else
			{
				// default temp
				this.Input.TempSuction = Options.UnitSystem == Tordalio.enUnitSystem.IP ? 20 : 10;
			}

			// Rechecks expanded limits because the refrigerant decides them; N40 and S40 force the
			// flag on.
			GetExpandedLimitsCheck(true);
		}
		private void Input_Flags_PreselCapaChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Liquid subcooling mode starts from a subcooling of 0; the other modes keep the existing
		/// TempLiquid.
		/// </summary>
		private void input_LiqTempModeChanged(object sender, EventArgs e)
		{
			if (this.Input.LiqTempMode == Tordalio.enLiqTempMode.LiquidSubcooling)
			{
				this.Input.TempLiquid = 0;
			}
		}

		/// <summary>
		/// Adds the water-cooled condenser after the base accessories.
		/// </summary>
		protected override void CreateAccessories()
		{
			base.CreateAccessories();

			CreateWaterCooledCondenser();
		}



		/// <summary>
		/// Sets the module ID here as well as in InitInputData, so Input carries HELICOM from
		/// construction onward.
		/// </summary>
		public CalculationHELICOM(UserData user = null, TelemetryClient telemetryClient = null) : base(user)
		{
			this.Input.ModulID = Tordalio.enModulID.HELICOM;
			this.telemetryClient = telemetryClient;
		}

		public override enModulID InheritedModule
		{
			get
			{
				return enModulID.HELICOM;
			}
		}

		/// <summary>
		/// Order matters: Output is cleared first, then the user-group and subcooler flags are
		/// copied into Input so BuildHelicomApiInput sends them in i_Flags.
		/// </summary>
		public override void CalculateSingle()
		{
			this.Output.Clear();
			this.Input.Flags_BIM = Options.UserGroup == enUserGroup.BIM;
			this.Input.Flags_OEM = Options.UserGroup == enUserGroup.OEM;
			this.Input.Flags_IncludeSubcooler = Options.IncludeSubcooler;

			// Without a configured API the method only sets the fatal error fields and computes
			// nothing.
			if (BelraNex.BriroLixApiService.Instance.IsConfigured)
			{
				try
				{
					// Mapping must come before GetPresetList and GetResultMatrix, because those
					// read Output.CalcResList and the operating mode. When the API reply carries a
					// negative result, MapApiOutputToResult sets the fatal error and the later
					// calls still run.
					var apiInput = BuildHelicomApiInput();
					var apiOutput = BelraNex.BriroLixApiService.Instance.HELICOM(apiInput);
					telemetryClient?.TrackEvent("CalculationHELICOM.CalculateSingle.PlatformApi-OK");
					MapApiOutputToResult(apiOutput);
					GetPresetList();
					WriteUserHistory(enLoggingEvents.CALC_SINGLE);
					GetResultMatrix();
				}
				catch (Exception ex)
				{
					telemetryClient?.TrackException(ex);
					Output.FatalErrorNr = -999985;
					Output.FatalErrorTxt = "Platform API error: " + ex.Message;
				}
				return;
			}

			Output.FatalErrorNr = -999985;
			Output.FatalErrorTxt = "Platform API not configured.";
		}

		/// <summary>
		/// Computes one capacity-table point through the same API call, returning errors in
		/// result.ErrorNr instead of Output. The order of checks is: API not configured, exception,
		/// negative API result (passed through as is), and finally an empty first compressor type,
		/// which gets its own error number.
		/// </summary>
		public override OpPointResult CalculateCapTab_myres()
		{
			var result = new OpPointResult();

			if (BelraNex.BriroLixApiService.Instance.IsConfigured)
			{
				try
				{
					var apiInput = BuildHelicomApiInput();
					var apiOutput = BelraNex.BriroLixApiService.Instance.HELICOM(apiInput);
					telemetryClient?.TrackEvent("CalculationHELICOM.CalculateCapTab_myres.PlatformApi-OK");

					if (apiOutput.result < 0)
					{
						result.ErrorNr = apiOutput.result;
						return result;
					}

					if (!string.IsNullOrWhiteSpace(apiOutput.o_T1))
					{
						result = MapApiOutput1ToOpPointResult(apiOutput);
					}
					else
					{
						result.ErrorNr = -999951;
					}

					return result;
				}
				catch (Exception ex)
				{
					telemetryClient?.TrackException(ex);
					result.ErrorNr = -999985;
					return result;
				}
			}

			result.ErrorNr = -999985;
			return result;
		}

		/// <summary>
		/// Returns no standard text when a fatal error exists or in EER mode. Otherwise one token
		/// is chosen by unit system and operating mode: SI Standard, SI ECO, IP Standard or IP ECO.
		/// </summary>
		public override List<string> GetNormen()
		{
			List<string> result = new List<string>();

			if ((Output.FatalErrorNr == 0))
			{
				if ((Input.ModeEER == false))
				{
					if ((Input.Flags_IPUnits == false))
					{
						if (Input.OpMode == Tordalio.enOpMode.HSCS_Standard)
						{
							result.Add(DataBase.Token("FCS_Norm1SI", Options.Lang));
						}
						else
						{
							result.Add(DataBase.Token("HSOS_NormECO", Options.Lang));
						}
					}
					else
					{
						if (Input.OpMode == Tordalio.enOpMode.HSCS_Standard)
						{
							result.Add(DataBase.Token("FCS_Norm1US", Options.Lang));
						}
						else
						{
							result.Add(DataBase.Token("FESC_NormUSorb", Options.Lang));
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Rebuilds the preset list from scratch. Example: single-point SI mode without a frequency
		/// converter, outside the table view, adds LEIST, REF, BEZTEMP, TEMP0, TEMPC, TEMPL, TEMPS,
		/// TEMPN, OPMODE, PWRSUPL, CR and ADDCOOL, plus DTSUBC when in ECO.
		/// </summary>
		public override void GetPresetList()
		{
			Output.PresetProperties = new List<PresetProperties>();

			// application data
			GetPresetList_Fill("LEIST");
			GetPresetList_Fill("REF");
			GetPresetList_Fill("BEZTEMP");

			if ((Input.ModeEER == true))
			{
				GetPresetList_Fill("CALCMETH");
				GetPresetList_Fill("USAGETYPE");
			}

			// Evaporating and condensing temperature presets are only listed for single-point
			// calculations outside the table view.
			if ((Input.CurrTabView != enTabView.TAB) && (Input.ModePAR == false) && (Input.ModeEER == false))
			{
				GetPresetList_Fill("TEMP0");
				if (Input.ModeEER == true)
				{
					if ((Input.UsageType == enUsageType.ChillerAC))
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

			if ((Input.ModeEER == true))
			{
				GetPresetList_Fill("WGHT_OP");
			}
			GetPresetList_Fill("TEMPL");
			GetPresetList_Fill("TEMPS");
			GetPresetList_Fill("TEMPN");
			GetPresetList_Fill("OPMODE");
			GetPresetList_Fill("PWRSUPL");

			// Capacity-step preset for units without a converter outside EER. Otherwise the
			// frequency preset appears only in the table view.
			if ((Input.FCType == enFCType.WithoutFC) && (Input.ModeEER == false))
			{
				GetPresetList_Fill("CR");
			}
			else if ((Input.CurrTabView == Tordalio.enTabView.TAB))
			{
				GetPresetList_Fill("FU");
			}

			GetPresetList_Fill("ADDCOOL");

			if ((Input.ModeEER))
			{
				GetPresetList_Fill("DTCOND");
			}
			if ((Input.OpMode != enOpMode.HSCS_Standard))
			{
				GetPresetList_Fill("DTSUBC");
			}
		}

		/// <summary>
		/// Rebuilds the result matrix rows in display order from the current modes and from the
		/// results already in Output.CalcResList, so it must run after the API output has been
		/// mapped.
		/// </summary>
		public override void GetResultMatrix()
		{
			Output.ResMatrix.Mx.Clear();

			GetResultMatrix_Head();

			if ((Input.ModeEER))
			{
				GetResultMatrix_Row("PAR_runtime");
				GetResultMatrix_Row("GLOB_LeistRegl");
				GetResultMatrix_Row("GLOB_TTc");
			}

			GetResultMatrix_Row("GLOB_KLeis");
			if ((Input.ModeEER == false))
			{
				GetResultMatrix_Row("GLOB_KLeisN");
			}
			GetResultMatrix_Row("GLOB_VdpfL");
			if ((Input.ModeEER))
			{
				GetResultMatrix_Row("GLOB_QC2");
			}
			if ((Input.ModePAR))
			{
				GetResultMatrix_Row("PAR_outPct");
			}
			GetResultMatrix_Row("GLOB_LAufn");
			GetResultMatrix_Row("GLOB_Strom");
			if ((Options.UserGroup == enUserGroup.BIM) && (Input.FCType == enFCType.WithoutFC))
			{
				GetResultMatrix_Row("GLOB_cosPhi");
			}
			if ((Input.ModeEER == false))
			{
				GetResultMatrix_Row("GLOB_SpannBer");
			}

			if ((Options.CalcWithHeatLoss))
			{
				GetResultMatrix_Row("GLOB_QH2");
			}
			else
			{
				GetResultMatrix_Row("GLOB_QC2");
			}

			GetResultMatrix_Row("GLOB_LZ");
			if ((Input.ModeEER == false))
			{
				GetResultMatrix_Row("GLOB_LZN");
			}
			else
			{
				GetResultMatrix_Row("PAR_EER");
			}
			GetResultMatrix_Row("GLOB_MassN");
			GetResultMatrix_Row("GLOB_MassH");

			if ((Input.FCType != enFCType.WithoutFC))
			{
				GetResultMatrix_Row("CSVH_KLeistMin");
				GetResultMatrix_Row("CSVH_KLeistMax");
			}
			GetResultMatrix_Row("GLOB_Betr");

			// STD
			if ((Input.OpMode == enOpMode.HSCS_Standard))
			{
				GetResultMatrix_Row("HSOS_TL");
			}
			else
			{
				GetResultMatrix_Row("HSOS_TLsc");
			}

			// ECO
			if ((Input.OpMode != enOpMode.HSCS_Standard))
			{
				GetResultMatrix_Row("HSOS_ECOMass");
				GetResultMatrix_Row("HSOS_SubcLeist");
				GetResultMatrix_Row("HSOS_ECOTemp");
				GetResultMatrix_Row("HSOS_MDrk");
			}

			// Non-short-circuit | is used here, but both operands are plain comparisons so the
			// outcome matches ||.
			if ((Input.Series == enSeries.CS_CSH) | (Input.Series == enSeries.CS_CSVH))
			{
				GetResultMatrix_Row("HSOS_ZKVol");
				if((Input.CoolingMethod == enAdditionalCooling.DefaultCooling))
				{
				GetResultMatrix_Row("GLOB_CoolingMethod");
				}
			}

			// prevent multiple entries when more than 1 compressor is used
			bool hasWaterCooling = false;

			foreach (OpPointResult op in Output.CalcResList)
			{
				if (op.CapacityAddc > 0)
				{
					hasWaterCooling = true;
				}
			}

			if (hasWaterCooling)
			{
				// External cooling shows the oil-cooler rows; any other method with additional
				// capacity shows the liquid-injection rows.
				if (Input.CoolingMethod == enAdditionalCooling.ExternalCooling)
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
		/// Uses the motor voltage of the first result with a positive MotorVoltage. If none has
		/// one, or Output or its list is null, the base value is used.
		/// </summary>
		protected override string GetResultMatrixCurrentVoltage()
		{
			if ((this.Output != null) && (this.Output.CalcResList != null))
			{
				foreach (Tordalio.OpPointResult op in Output.CalcResList)
				{
					if (op.MotorVoltage > 0)
					{
						return op.MotorVoltage.ToString();
					}
				}
			}

			return base.GetResultMatrixCurrentVoltage();
		}

		// HELICOM application type constants
		private static readonly Dictionary<enHELICOMApplication, HashSet<enRef>> AllowedRefrigerantsByApplication = new Dictionary<enHELICOMApplication, HashSet<enRef>>
		{
			{ enHELICOMApplication.ChillerAC_ProcessCoolingHT_AC, new HashSet<enRef> { enRef.R134a, enRef.R1234yf, enRef.R1234ze, enRef.R513A }},
			{ enHELICOMApplication.ChillerWC_ProcessCoolingHT_WC, new HashSet<enRef> { enRef.R134a, enRef.R1234yf, enRef.R1234ze, enRef.R513A }},
			{ enHELICOMApplication.ProcessCoolingMT, new HashSet<enRef> { enRef.N40, enRef.R404A, enRef.R448A, enRef.R407A, enRef.R449A, enRef.R452A, enRef.R744 }},
			{ enHELICOMApplication.ProcessCoolingMT_WC, new HashSet<enRef> { enRef.N40, enRef.R404A, enRef.R448A, enRef.R407A, enRef.R449A, enRef.R452A, enRef.R744 }},
			{ enHELICOMApplication.DataCenterCooling, new HashSet<enRef> { enRef.R134a, enRef.R1234yf, enRef.R1234ze, enRef.R513A }},
			{ enHELICOMApplication.HeatingReversible, new HashSet<enRef> { enRef.R134a, enRef.R1234yf, enRef.R513A, enRef.R450A, enRef.R290 }},
			{ enHELICOMApplication.DistrictHeatingHT, new HashSet<enRef> { enRef.R407F, enRef.R507A, enRef.R290 }},
			{ enHELICOMApplication.DistrictHeatingLT, new HashSet<enRef> { enRef.R134a, enRef.R1234yf, enRef.R407F, enRef.R507A, enRef.R290 }}
		};

		/// <summary>
		/// Returns the shared static set for the application, or null when the application has no
		/// entry. Callers must treat the set as read-only because every call returns the same
		/// instance.
		/// </summary>
		internal static HashSet<enRef> GetAllowedRefrigerantsForApplication(enHELICOMApplication application)
		{
			HashSet<enRef> allowedRefrigerants;
			AllowedRefrigerantsByApplication.TryGetValue(application, out allowedRefrigerants);
			return allowedRefrigerants;
		}

		// ViSetup groups by motor type
		private static readonly HashSet<enHELICOMViSetup> ViSetup_C_E_H = new HashSet<enHELICOMViSetup>
		{
			enHELICOMViSetup.C,
			enHELICOMViSetup.E,
			enHELICOMViSetup.H
		};

		/// <summary>
		/// Vi setups E, H, M and P; used for ChillerAC_ProcessCoolingHT_AC with the common
		/// refrigerants.
		/// </summary>
		private static readonly HashSet<enHELICOMViSetup> ViSetup_E_H_M_P = new HashSet<enHELICOMViSetup>
		{
			enHELICOMViSetup.E,
			enHELICOMViSetup.H,
			enHELICOMViSetup.M,
			enHELICOMViSetup.P
		};

		/// <summary>
		/// Vi setups H, M and P; used for heating, district heating and medium-temperature process
		/// cooling.
		/// </summary>
		private static readonly HashSet<enHELICOMViSetup> ViSetup_H_M_P = new HashSet<enHELICOMViSetup>
		{
			enHELICOMViSetup.H,
			enHELICOMViSetup.M,
			enHELICOMViSetup.P
		};

		// Common refrigerants available in most applications.
		private static readonly enRef[] ViSetupCommonRefrigerants = new enRef[]
		{
			enRef.R134a, enRef.R1234yf, enRef.R515B, enRef.R513A, enRef.R1234ze, enRef.R450A
		};

		// Defines valid (application + refrigerant) -> allowed ViSetups combos.
		private static readonly Dictionary<(enHELICOMApplication app, enRef ref_), HashSet<enHELICOMViSetup>>
			AllowedViSetupByApplicationAndRefrigerant = BuildAllowedViSetupByApplicationAndRefrigerant();

		/// <summary>
		/// Fills the table in layers. First every common refrigerant gets a set per application,
		/// then extra refrigerants are added for district heating, reversible heating and
		/// medium-temperature process cooling. A later assignment overwrites an earlier key. Pairs
		/// never written have no entry; for example (DataCenterCooling, R290) is absent, while
		/// (HeatingReversible, R290) maps to H, M and P.
		/// </summary>
		private static Dictionary<(enHELICOMApplication app, enRef ref_), HashSet<enHELICOMViSetup>> BuildAllowedViSetupByApplicationAndRefrigerant()
		{
			var dict = new Dictionary<(enHELICOMApplication, enRef), HashSet<enHELICOMViSetup>>();

			foreach (var r in ViSetupCommonRefrigerants)
			{
				dict[(enHELICOMApplication.DataCenterCooling, r)] = ViSetup_C_E_H;
				dict[(enHELICOMApplication.ChillerAC_ProcessCoolingHT_AC, r)] = ViSetup_E_H_M_P;
				dict[(enHELICOMApplication.ChillerWC_ProcessCoolingHT_WC, r)] = ViSetup_C_E_H;
				dict[(enHELICOMApplication.HeatingReversible, r)] = ViSetup_H_M_P;
				dict[(enHELICOMApplication.DistrictHeatingLT, r)] = ViSetup_H_M_P;
				dict[(enHELICOMApplication.DistrictHeatingHT, r)] = ViSetup_H_M_P;
				dict[(enHELICOMApplication.ProcessCoolingMT, r)] = ViSetup_H_M_P;
				dict[(enHELICOMApplication.ProcessCoolingMT_WC, r)] = ViSetup_H_M_P;
			}

			// Heavy Duty Refrigeration: additional refrigerants
			foreach (var r in new[] { enRef.R507A, enRef.R290, enRef.R407F })
			{
				dict[(enHELICOMApplication.DistrictHeatingLT, r)] = ViSetup_H_M_P;
				dict[(enHELICOMApplication.DistrictHeatingHT, r)] = ViSetup_H_M_P;
			}

			// Supermarket High Temp: additional refrigerant
			dict[(enHELICOMApplication.HeatingReversible, enRef.R290)] = ViSetup_H_M_P;

			// IPPC Industrial: additional refrigerants
			foreach (var r in new[] { enRef.R449A, enRef.R452A, enRef.R744, enRef.N40, enRef.R404A, enRef.R448A })
			{
				dict[(enHELICOMApplication.ProcessCoolingMT, r)] = ViSetup_H_M_P;
				dict[(enHELICOMApplication.ProcessCoolingMT_WC, r)] = ViSetup_H_M_P;
			}

			return dict;
		}

		// V-i setup accessor
		internal static HashSet<enHELICOMViSetup> GetAllowedViSetupsForApplicationAndRefrigerant(enHELICOMApplication application, enRef refrigerant)
		{
			// Returns null for any application and refrigerant pair the table does not contain; a
			// non-null result is one of the three shared static sets and must not be modified.
			if (AllowedViSetupByApplicationAndRefrigerant.TryGetValue((application, refrigerant), out var allowedSetups))
			{
				return allowedSetups;
			}

			return null;
		}

		// Application default ViSetup values
		private static readonly Dictionary<enHELICOMApplication, enHELICOMViSetup> DefaultViSetupByApplication = new Dictionary<enHELICOMApplication, enHELICOMViSetup>
		{
			{ enHELICOMApplication.ChillerAC_ProcessCoolingHT_AC, enHELICOMViSetup.H },
			{ enHELICOMApplication.ChillerWC_ProcessCoolingHT_WC, enHELICOMViSetup.H },
			{ enHELICOMApplication.ProcessCoolingMT, enHELICOMViSetup.P },
			{ enHELICOMApplication.ProcessCoolingMT_WC, enHELICOMViSetup.P },
			{ enHELICOMApplication.DataCenterCooling, enHELICOMViSetup.E },
			{ enHELICOMApplication.HeatingReversible, enHELICOMViSetup.M },
			{ enHELICOMApplication.DistrictHeatingHT, enHELICOMViSetup.P },
			{ enHELICOMApplication.DistrictHeatingLT, enHELICOMViSetup.P }
		};

		/// <summary>
		/// Returns null only for an application missing from the table; the nullable return lets
		/// callers tell that case apart from a real default.
		/// </summary>
		internal static enHELICOMViSetup? GetDefaultViSetupForApplication(enHELICOMApplication application)
		{
			if (DefaultViSetupByApplication.TryGetValue(application, out var defaultViSetup))
			{
				return defaultViSetup;
			}

			return null;
		}

		// ----- HELICOM Slider/Motor Mapping -----
		private static readonly (string Text, enHELICOMMotorVersion Value)[] ViSliderMotorVersionOptions = new[]
		{
			("290", enHELICOMMotorVersion.V0),
			("325", enHELICOMMotorVersion.V1),
			("375", enHELICOMMotorVersion.V2),
			("425", enHELICOMMotorVersion.V3),
			("450", enHELICOMMotorVersion.V4),
			("500", enHELICOMMotorVersion.V5),
			("550", enHELICOMMotorVersion.V6)
		};

		/// <summary>
		/// Same seven motor versions V0 to V6 as the Vi-slider table, with the labels shown for the
		/// CR slider.
		/// </summary>
		private static readonly (string Text, enHELICOMMotorVersion Value)[] CRSliderMotorVersionOptions = new[]
		{
			("180", enHELICOMMotorVersion.V0),
			("200", enHELICOMMotorVersion.V1),
			("230", enHELICOMMotorVersion.V2),
			("260", enHELICOMMotorVersion.V3),
			("280", enHELICOMMotorVersion.V4),
			("310", enHELICOMMotorVersion.V5),
			("340", enHELICOMMotorVersion.V6)
		};

		/// <summary>
		/// Displacement figures at 2900 rpm shown in GetTechDataList; values for other sizes fall
		/// back to Size0 there.
		/// </summary>
		private static readonly Dictionary<enHELICOMVolumeDisplacement, int> DisplacementBy2900rpm = new Dictionary<enHELICOMVolumeDisplacement, int>
		{
			{ enHELICOMVolumeDisplacement.Size0, 805 },
			{ enHELICOMVolumeDisplacement.Size5, 910 }
		};

		/// <summary>
		/// Per motor version, Idx is printed as max. operating current in A and Pidx as max. power
		/// input in kW by GetTechDataList.
		/// </summary>
		private static readonly Dictionary<enHELICOMMotorVersion, (double Idx, double Pidx)> MotorDataByVersion = new Dictionary<enHELICOMMotorVersion, (double Idx, double Pidx)>
		{
			{ enHELICOMMotorVersion.V0, (519.8, 287.0) },
			{ enHELICOMMotorVersion.V1, (573.4, 318.2) },
			{ enHELICOMMotorVersion.V2, (671.0, 367.6) },
			{ enHELICOMMotorVersion.V3, (761.9, 415.6) },
			{ enHELICOMMotorVersion.V4, (798.1, 440.5) },
			{ enHELICOMMotorVersion.V5, (934.4, 492.8) },
			{ enHELICOMMotorVersion.V6, (1002.8, 541.2) }
		};

		/// <summary>
		/// CRSlider gets its own label table; every other slider value gets the Vi-slider table.
		/// </summary>
		internal static (string Text, enHELICOMMotorVersion Value)[] GetMotorVersionOptionsForSlider(enHELICOMSlider slider)
		{
			if (slider == enHELICOMSlider.CRSlider)
			{
				return CRSliderMotorVersionOptions;
			}

			return ViSliderMotorVersionOptions;
		}

		/// <summary>
		/// Picks the middle entry, rounding down for even lengths. Both tables have 7 entries, so
		/// (7 - 1) / 2 = 3, which is V3; an empty table would give 0.
		/// </summary>
		internal static int GetDefaultMotorVersionIndexForSlider(enHELICOMSlider slider)
		{
			var options = GetMotorVersionOptionsForSlider(slider);
			return options.Length == 0 ? 0 : (options.Length - 1) / 2;
		}

		// ----- End of HELICOM Mapping -----

		public override GetRefrigerantsListResult GetRefrigerantsList(bool reset = false)
		{
			// The refrigerant choices come only from the application type in Input. When the
			// application has no entry the list stays empty, and defaultIndex stays -1.
			GetRefrigerantsListResult result = new GetRefrigerantsListResult();
			int refIndex = -1;
			int defaultIndex = -1;

			result.ErrorCode = 0;
			result.ErrorText = "";
			result.WarningAutoChange = false;

			// HELICOM uses application type to determine allowed refrigerants
			var allowedRefrigerants = GetAllowedRefrigerantsForApplication(Input.HelicomApplicationType);

			if (allowedRefrigerants != null && allowedRefrigerants.Count > 0)
			{
				foreach (var refrigerant in allowedRefrigerants)
				{
					GetRefrigerantsList_Fill(result, refrigerant, ref refIndex);
				}

				// Try to find R134a as default, otherwise use first available
				defaultIndex = result.Data.FindIndex(r => r.type == enRef.R134a);
				if (defaultIndex < 0 && result.Data.Count > 0)
				{
					defaultIndex = 0;
				}
			}

			// On reset, or when NewItemIndex is still negative after filling, the default is
			// selected and the UI is told the value changed automatically.
			if (reset || (result.NewItemIndex < 0))
			{
				result.NewItemIndex = defaultIndex;
				result.WarningAutoChange = true;
			}

			return result;
		}

		/// <summary>
		/// Clamps the frequency to 50..160 Hz. A reset or non-positive value becomes 100 first.
		/// Examples: 30 gives 50, 170 gives 160, 120 stays 120. The "#" format prints it without
		/// decimals, for example "100".
		/// </summary>
		public EditResult GetHelicomFrequencySlider(bool reset = false)
		{
			var result = new EditResult
			{
				Min = 50,
				Max = 160,
				Unit = "Hz",
				Enabled = true
			};

			double frequency = Input.HelicomFrequency;
			if (reset || (frequency <= 0))
				frequency = 100;

			if (frequency < 50)
				frequency = 50;
			else if (frequency > 160)
				frequency = 160;

			result.Value = frequency;
			result.Text = frequency.ToString("#");
			return result;
		}

		/// <summary>
		/// Copies Input into the API request. Enums are sent as their integer values and the
		/// refrigerant as its enum name, and a null compressor type is sent as an empty string.
		/// i_IsUL is true only for the two UL power-frequency choices.
		/// </summary>
		private BelraNex.HELICOM_Design_Input BuildHelicomApiInput()
		{
			CalculationInput i = Input;

			return new BelraNex.HELICOM_Design_Input
			{
				i_RPath = "",
				i_NPath = "",
				i_Flags = i.Flags,
				i_Serie = (int)i.Series,
				i_Typ = i.ComprType ?? "",
				i_Ref = i.Refrigerant.ToString(),
				i_Q = i.Capacity,
				i_T0 = i.Temp0,
				i_TC = i.TempCond,
				i_TS = i.TempSuction,
				i_TL = i.TempLiquid,
				i_TM = (int)i.LiqTempMode,
				i_TOC = (int)i.CoolingMethod,
				i_TN = i.TempUsefSuperh,
				i_NET = i.MotorID,
				i_DS = (int)i.OpMode,
				i_OV = (int)i.FCType,
				i_FI = i.FCPowerFrequence,
				i_FCV = i.FCVoltage,
				i_FCOF = Tordalio.Converter.PowerFreqHz(i.PowerFrequence),
				i_OP = Tordalio.Converter.OpModeDLLNo(i, false),
				i_CR = i.CapReg,
				i_IsUL = ((i.PowerFrequence == enPowerFrequence.Hertz60UL) || (i.PowerFrequence == enPowerFrequence.Hertz50UL)),
				i_Application = (int)i.HelicomApplicationType,
				i_Slider = (int)i.HelicomSliderType,
				i_ViSetup = (int)i.HelicomViSetupType,
				i_MotorVersion = (int)i.HelicomMotorVersionType,
				i_VolumeDisplacement = (int)i.HelicomVolumeDisplacement,
				i_Frequency = i.HelicomFrequency
			};
		}

		/// <summary>
		/// Builds the first compressor's OpPointResult from the fields ending in 1. Nullable API
		/// values become 0 or an empty string. MassFlowLow is derived, for example MassFlow 2.0
		/// minus MassFlowECO 0.3 gives 1.7.
		/// </summary>
		private OpPointResult MapApiOutput1ToOpPointResult(BelraNex.HELICOM_Design_Output o)
		{
			var op = new OpPointResult();
			op.CRStepNo = 1;

			// With a converter the step is shown as a frequency and also stored rounded in
			// FCFrequence. Without one it is the capacity percentage, for example CapReg 75 gives
			// "75%".
			if (Input.FCType != Tordalio.enFCType.WithoutFC)
			{
				op.CRStep = ResDbl(o.o_CR1, Tordalio.enUnits.Hz, true, -1);
				op.FCFrequence = (int)Math.Round(o.o_CR1);
			}
			else
			{
				op.CRStep = Input.CapReg + "%";
			}

			op.ComprType = o.o_T1.Trim();
			op.OpMode = OpModeFromDLL(o.o_OP1, op.ComprType);
			op.Capacity = o.o_Q1;
			op.CapacityMin = o.o_Qmin1 ?? 0;
			op.CapacityMax = o.o_Qmax1 ?? 0;
			op.CapacityEvap = o.o_QU1;

			op.CapacityStnd = o.o_QN1 ?? 0;
			op.CapacityCond = o.o_QC1 ?? 0;
			op.CapacityCondH = o.o_QH1 ?? 0;
			op.PowerConsum = o.output_1 ?? 0;
			op.CurrentConsum = o.o_I1 ?? 0;
			op.CosinusPhi = o.o_COS1 ?? 0;
			op.COP = o.o_E1 ?? 0;
			op.COPStnd = o.o_EN1 ?? 0;
			op.DisplaceVol = o.o_VG1;
			op.MassFlow = o.o_M1;
			op.MassFlowECO = o.o_ME1 ?? 0;
			op.MassFlowLow = op.MassFlow - op.MassFlowECO;
			op.CapacitySubc = o.o_QS1 ?? 0;
			op.TempECO = o.o_TE1 ?? 0;
			op.PressECO = o.o_PE1 ?? 0;

			op.TempLiquid = o.o_TL1 ?? 0;
			op.TempHotGas = o.o_TH1 ?? 0;
			op.CapacityAddc = o.o_QA1 ?? 0;
			op.OilVolFlow = o.o_VOL1 ?? 0;
			op.OilCoolOutlTemp = o.o_TOL1 ?? 0;
			op.LiqInjectTemp = o.o_TJ1 ?? 0;
			op.LiqInjectPress = o.o_PJ1 ?? 0;

			op.Hint1 = o.o_Hint1;
			op.Hint2 = o.o_Hint2;
			op.Hint3 = o.o_Hint3;
			op.GetHintTxt(Options.Lang);

			// GetNormen reads Output.FatalErrorNr and the current modes, so the standard texts
			// reflect the state at mapping time.
			op.NormTxt = GetNormen();

			GetMotorData(op);

			op.VoltageRange = o.o_VR1 ?? "";
			// MotorVoltage is set only when the API reports a positive voltage, rounded to an
			// integer (399.6 gives 400). Otherwise it keeps the value set earlier, which
			// GetResultMatrixCurrentVoltage relies on to skip it.
			if ((o.o_U1 ?? 0) > 0)
			{
				op.MotorVoltage = (int)Math.Round(o.o_U1 ?? 0);
			}

			// ComprTypeMC appends the integer value of the volume-displacement enum to the
			// returned type name.
			op.ComprTypeMC = op.ComprType + ((int)Input.HelicomVolumeDisplacement).ToString();
			op.ComprTypeInt = Tordalio.Converter.InternalComprName(op.ComprType, Tordalio.enModulID.HELICOM, Input.Refrigerant);

			return op;
		}

		/// <summary>
		/// Turns the API reply into Output. A negative result becomes a fatal error; otherwise up
		/// to two results are appended, one for each non-blank compressor type field.
		/// </summary>
		private void MapApiOutputToResult(BelraNex.HELICOM_Design_Output apiOutput)
		{
			if (apiOutput.result < 0)
			{
				StringBuilder msg = new StringBuilder();

				// The error number is made positive to look up its text token. Example: result -12
				// gives token "Err_12", and the message ends with " [12]", with ": " and o_Err
				// inserted before it when o_Err is not empty.
				msg.Append(DataBase.Token("Err_" + ((apiOutput.result) * (-1)).ToString(), Options.Lang));

				if (!(string.IsNullOrEmpty(apiOutput.o_Err)))
					msg.Append(": " + apiOutput.o_Err);

				msg.Append(" [" + ((apiOutput.result) * (-1)).ToString() + "]");

				this.Output.FatalErrorNr = apiOutput.result;
				this.Output.FatalErrorTxt = msg.ToString();
				return;
			}

			// The first compressor also sets Input.ComprType to its internal name, so later list
			// and check calls (economizer, stepless control, icons) see the compressor that was
			// actually selected.
			if (!string.IsNullOrWhiteSpace(apiOutput.o_T1))
			{
				OpPointResult op = MapApiOutput1ToOpPointResult(apiOutput);
				Input.ComprType = op.ComprTypeInt;
				op.OppointNo = 1;
				op.CircleNo = 1;
				op.ComprNo = 1;
				op.CapStepNo = 1;
				Output.CalcResList.Add(op);
			}

			// The second compressor repeats the first mapping with the fields ending in 2, built
			// inline rather than through MapApiOutput1ToOpPointResult.
			if (!string.IsNullOrWhiteSpace(apiOutput.o_T2))
			{
				OpPointResult op = new OpPointResult();
				op.CRStepNo = 1;

				if (Input.FCType != Tordalio.enFCType.WithoutFC)
				{
					op.CRStep = ResDbl(apiOutput.o_CR2, Tordalio.enUnits.Hz, true, -1);
					op.FCFrequence = (int)Math.Round(apiOutput.o_CR2);
				}
				else
				{
					op.CRStep = Input.CapReg + "%";
				}

				op.ComprType = apiOutput.o_T2.Trim();
				op.OpMode = OpModeFromDLL(apiOutput.o_OP2, op.ComprType);
				op.Capacity = apiOutput.o_Q2;
				op.CapacityMin = apiOutput.o_Qmin2 ?? 0;
				op.CapacityMax = apiOutput.o_Qmax2 ?? 0;
				op.CapacityEvap = apiOutput.o_QU2;
				op.CapacityStnd = apiOutput.o_QN2 ?? 0;
				op.CapacityCond = apiOutput.o_QC2 ?? 0;
				op.CapacityCondH = apiOutput.o_QH2 ?? 0;
				op.PowerConsum = apiOutput.output_2 ?? 0;
				op.CurrentConsum = apiOutput.o_I2 ?? 0;
				op.CosinusPhi = apiOutput.o_COS2 ?? 0;
				op.COP = apiOutput.o_E2 ?? 0;
				op.COPStnd = apiOutput.o_EN2 ?? 0;
				op.DisplaceVol = apiOutput.o_VG2;
				op.MassFlow = apiOutput.o_M2;
				op.MassFlowECO = apiOutput.o_ME2 ?? 0;
				op.MassFlowLow = op.MassFlow - op.MassFlowECO;
				op.CapacitySubc = apiOutput.o_QS2 ?? 0;
				op.TempECO = apiOutput.o_TE2 ?? 0;
				op.PressECO = apiOutput.o_PE2 ?? 0;

				op.TempLiquid = apiOutput.o_TL2 ?? 0;
				op.TempHotGas = apiOutput.o_TH2 ?? 0;
				op.CapacityAddc = apiOutput.o_QA2 ?? 0;
				op.OilVolFlow = apiOutput.o_VOL2 ?? 0;
				op.OilCoolOutlTemp = apiOutput.o_TOL2 ?? 0;
				op.LiqInjectTemp = apiOutput.o_TJ2 ?? 0;
				op.LiqInjectPress = apiOutput.o_PJ2 ?? 0;

				op.Hint1 = apiOutput.o_Hint1;
				op.Hint2 = apiOutput.o_Hint2;
				op.Hint3 = apiOutput.o_Hint3;
				op.GetHintTxt(Options.Lang);

				op.NormTxt = GetNormen();

				GetMotorData(op);

				op.VoltageRange = apiOutput.o_VR2 ?? "";
				if ((apiOutput.o_U2 ?? 0) > 0)
				{
					op.MotorVoltage = (int)Math.Round(apiOutput.o_U2 ?? 0);
				}

				op.ComprTypeMC = op.ComprType + ((int)Input.HelicomVolumeDisplacement).ToString();
				op.ComprTypeInt = Tordalio.Converter.InternalComprName(op.ComprType, Tordalio.enModulID.HELICOM, Input.Refrigerant);
				op.ComprNo = 1;
				op.CapStepNo = 1;

				Output.CalcResList.Add(op);
			}
		}

		/// <summary>
		/// Offers only the HELICOM_HC series, which therefore always becomes the default.
		/// </summary>
		public override GetSeriesListResult GetSeriesList()
		{
			GetSeriesListResult result = new GetSeriesListResult();
			int serIndex = -1;
			int defaultIndex = -1;
			result.ErrorCode = 0;
			result.ErrorText = "";
			result.WarningAutoChange = false;

			GetSeriesList_Fill(result, enSeries.HELICOM_HC, ref serIndex);
			defaultIndex = serIndex;

			if (result.NewItemIndex < 0)
			{
				result.NewItemIndex = defaultIndex;
				result.WarningAutoChange = true;
			}

			return result;
		}

		protected override bool GetComprList_OilMarker(string type = "")
		{
			return true;
		}

		/// <summary>
		/// Builds the compressor query for module HELICOM. The refrigerant column returned by Ref
		/// must be 'X', old types are excluded unless InclOldTypes is set, the edition condition is
		/// appended, and rows are ordered by comprid.
		/// </summary>
		protected override string GetComprList_Sql()
		{
			string editionCond = GetSql_EditionNotEdition();
			string oldCond = Input.InclOldTypes ? "" : " and (old is null) ";

			string result = " select * from product " + " where modul like 'HELICOM' " + " and " + Ref(Input.Refrigerant, false) + " like 'X' " + oldCond + editionCond + " and software like '1' " + " order by comprid ";
			return result;
		}

		protected override bool GetComprList_IsDefCompr(string type)
		{
			return false;
		}

		/// <summary>
		/// Maps a series code from the product data to the enum; any code not listed, including
		/// null, gives CS_CSH.
		/// </summary>
		protected override Tordalio.enSeries GetComprData_Series(string sr)
		{
			Tordalio.enSeries serie = new Tordalio.enSeries();
			switch (sr)
			{
				case "CSW":
					serie = Tordalio.enSeries.CS_CSW;
					break;
				case "CSVH":
					serie = Tordalio.enSeries.CS_CSVH;
					break;
				case "CSVW":
					serie = Tordalio.enSeries.CS_CSVW;
					break;
				case "CSH6":
					serie = Tordalio.enSeries.CS_CSH6;
					break;
				case "CSHP":
					serie = Tordalio.enSeries.CS_CSHP;
					break;
				default:
					serie = Tordalio.enSeries.CS_CSH;
					break;
			}

			return serie;
		}

		/// <summary>
		/// Returns the PC value from CS_TechData formatted with one decimal plus " kW", for example
		/// 12.34 gives "12.3 kW" with the current culture's decimal separator. A non-zero call
		/// result or an exception gives an empty string.
		/// </summary>
		protected override string GetTechData_PMAX(string compr)
		{
			// function variable
			int callResult = 0;
			string result = "";
			CS_TechData dllObj = new CS_TechData(Input, Options, compr);

			try
			{
				callResult = dllObj.Invoke(false);
			}
			catch (Exception)
			{
				callResult = -999852;
			}

			if (callResult == 0)
			{
				result = result + dllObj.Output.o_PC.ToString("0.0") + " kW";
			}

			return result;
		}

		/// <summary>
		/// 60 Hz UL power supply is offered for every series except CS_CSH6 and CS_CSHP.
		/// </summary>
		public override bool HasPowerFreqList_60HzUL()
		{
			switch (Input.Series)
			{
				case enSeries.CS_CSH6:
				case enSeries.CS_CSHP:
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// Default cooling is always offered and is the default; liquid injection and external
		/// cooling are added only for CS_CSH, CS_CSVH and CS_CSHP.
		/// </summary>
		public override GetCoolingMethodListResult GetCoolingMethodList()
		{
			var result = new GetCoolingMethodListResult();
			int lstIndex = -1;
			int defaultIndex = -1;
			result.ErrorCode = 0;
			result.ErrorText = "";
			result.WarningAutoChange = false;

			GetCoolingMethodList_Fill(result, enAdditionalCooling.DefaultCooling, ref lstIndex);
			defaultIndex = lstIndex;

			if ((Input.Series == enSeries.CS_CSH) | (Input.Series == enSeries.CS_CSVH) | (Input.Series == enSeries.CS_CSHP))
			{
				GetCoolingMethodList_Fill(result, enAdditionalCooling.LiquidInjection, ref lstIndex);
				GetCoolingMethodList_Fill(result, enAdditionalCooling.ExternalCooling, ref lstIndex);
			}

			if (result.NewItemIndex < 0)
			{
				result.NewItemIndex = defaultIndex;
				result.WarningAutoChange = true;
			}

			return result;
		}


		/// <summary>
		/// Offers Standard, as the default, and ECO; the reset argument is not used by this
		/// override.
		/// </summary>
		public override GetSubcMethodListResult GetSubcMethodList(bool reset = true)
		{
			var result = new GetSubcMethodListResult();
			int lstIndex = -1;
			int defaultIndex = -1;
			result.ErrorCode = 0;
			result.ErrorText = "";
			result.WarningAutoChange = false;

			GetSubcMethodList_Fill(result, enSubcMethod.Standard, ref lstIndex);
			defaultIndex = lstIndex;
			GetSubcMethodList_Fill(result, enSubcMethod.ECO, ref lstIndex);

			if (result.NewItemIndex < 0)
			{
				result.NewItemIndex = defaultIndex;
				result.WarningAutoChange = true;
			}

			return result;
		}

		/// <summary>
		/// Offers water-cooled and air-cooled chiller. Water-cooled is the default only for series
		/// CS_CSW; with HELICOM_HC from InitInputData the default is air-cooled.
		/// </summary>
		public override GetUsageTypeListResult GetUsageTypeList(bool reset = true)
		{
			var result = new GetUsageTypeListResult();
			int lstIndex = -1;
			int defaultIndex = -1;
			result.ErrorCode = 0;
			result.ErrorText = "";
			result.WarningAutoChange = false;

			GetUsageTypeList_Fill(result, enUsageType.ChillerWC, ref lstIndex);
			if (Input.Series == enSeries.CS_CSW)
			{ defaultIndex = lstIndex; }

			GetUsageTypeList_Fill(result, enUsageType.ChillerAC, ref lstIndex);
			if (Input.Series != enSeries.CS_CSW)
			{ defaultIndex = lstIndex; }

			// Resets when asked, or when NewItemIndex is still negative after filling.
			if ((result.NewItemIndex < 0) | reset)
			{
				result.NewItemIndex = defaultIndex;
				result.WarningAutoChange = true;
			}

			// Writes the chosen usage type straight back into Input, so calling this list also
			// changes the input.
			Input.UsageType = result.Data[result.NewItemIndex].type;
			return result;
		}

		// HELICOM: stepless capacity control only for specific compressor types
		// (CSW10583-290, CSW10583-360, CSW10593-360, CSW10593-400,
		//  CSW10563-210, CSW10563-240, CSW10573-240, CSW10573-290)
		public bool HasSteplessCapacityControl
		{
			// Preselected capacity and ECO mode both rule out stepless control, whatever the
			// compressor type.
			get
			{
				if (Input.Flags_PreselCapa == true) return false;
				if (Input.OpMode == enOpMode.HSCS_ECO) return false;
				switch (Input.ComprType)
				{
					case "CSW10583-290":
					case "CSW10583-360":
					case "CSW10593-360":
					case "CSW10593-400":
					case "CSW10563-210":
					case "CSW10563-240":
					case "CSW10573-240":
					case "CSW10573-290":
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// The list is visible only without a converter, without stepless control and with the CR
		/// slider. 100% is always the first entry and the default.
		/// </summary>
		public override GetCapacityRegulationListResult GetCapacityRegulationList()
		{
			var result = new GetCapacityRegulationListResult();
			int lstIndex = -1;
			int defaultIndex = -1;
			result.ErrorCode = 0;
			result.ErrorText = "";
			result.WarningAutoChange = false;

			result.Visible = Input.FCType == enFCType.WithoutFC && !HasSteplessCapacityControl && Input.HelicomSliderType == enHELICOMSlider.CRSlider;

			GetCapacityRegulationList_Fill(result, 100.0f, ref lstIndex);
			defaultIndex = lstIndex;

			if (Input.Flags_PreselCapa == false && Input.FCType == enFCType.WithoutFC && !Input.ModeEER && !Input.ModePAR)
			{
				// && binds tighter than ||: the extra steps are added for CS_CSW or CS_CSH6 in
				// standard mode, or for CS_CSH in standard mode or for the BIM group. Example:
				// CS_CSH in ECO for a BIM user still gets 75, 50 and 25.
				if ((Input.Series == enSeries.CS_CSW || Input.Series == enSeries.CS_CSH6) && Input.OpMode == enOpMode.HSCS_Standard
					|| Input.Series == enSeries.CS_CSH && (Input.OpMode == enOpMode.HSCS_Standard || Options.UserGroup == enUserGroup.BIM))
				{
					GetCapacityRegulationList_Fill(result, 75.0f, ref lstIndex);
					GetCapacityRegulationList_Fill(result, 50.0f, ref lstIndex);
					GetCapacityRegulationList_Fill(result, 25.0f, ref lstIndex);
				}
			}

			if (result.NewItemIndex < 0)
			{
				result.NewItemIndex = defaultIndex;
				result.WarningAutoChange = true;
			}

			return result;
		}

		/// <summary>
		/// When stepless control applies, the range runs from the compressor's CRSteplessMin to
		/// 100, and Input.CapReg is clamped into it. Example: CapReg 5 with a minimum of 20 is
		/// raised to 20.
		/// </summary>
		public override EditResult GetCRSteplessSlider()
		{
			var result = new EditResult();
			result.Enabled = HasSteplessCapacityControl;

			if (result.Enabled)
			{
				var cd = GetComprData(Input.ComprType);
				result.Min = cd.CRSteplessMin;
				result.Max = 100.0;

				if (Input.CapReg < result.Min)
				{
					Input.CapReg = (float)result.Min;
				}
				else if (Input.CapReg > result.Max)
				{
					Input.CapReg = (float)result.Max;
				}

				result.Value = Input.CapReg;
			}
			else
			{
				// dummy values for disabled state
				result.Min = 10;
				result.Max = 100;
				result.Value = 100;
			}

			result.Text = result.Value.ToString("#");
			result.Unit = "%";
			return result;
		}

		/// <summary>
		/// Default capacity in SI: 800 for water-cooled EER, 600 for air-cooled EER, 300 outside
		/// EER.
		/// </summary>
		public override double GetCapacityEdit_CapaSI()
		{
			if (Input.ModeEER)
			{
				if (Input.UsageType == enUsageType.ChillerWC)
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
		/// IP defaults for the same cases: 3000, 2300 and 1000.
		/// </summary>
		public override double GetCapacityEdit_CapaIP()
		{
			if (Input.ModeEER)
			{
				if (Input.UsageType == enUsageType.ChillerWC)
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
		/// GetEdit_CheckMinMax may switch reset on through the ref argument. The final value,
		/// either reset or kept, is written back into Input.Temp0.
		/// </summary>
		public override EditResult GetTemp0Edit(bool reset = true)
		{
			var result = new EditResult();
			result.Min = -200;
			result.Max = 200;

			GetEdit_CheckMinMax(result, ref reset, Input.Temp0);

			if (reset == true)
			{
				GetEdit_Fill(result, 0, 30);
			}
			else
			{
				result.Value = Input.Temp0;
			}

			result.Text = Dbl2Str(result.Value);
			result.Unit = Units(enUnits.T);
			Input.Temp0 = result.Value;

			return result;
		}

		/// <summary>
		/// Same pattern as GetTemp0Edit, applied to the condensing temperature, with the result
		/// written back into Input.TempCond.
		/// </summary>
		public override EditResult GetTempCondEdit(bool reset = true)
		{
			var result = new EditResult();
			result.Min = -200;
			result.Max = 200;

			GetEdit_CheckMinMax(result, ref reset, Input.TempCond);

			if (reset == true)
			{
				GetEdit_Fill(result, 50, 120);
			}
			else
			{
				result.Value = Input.TempCond;
			}

			result.Text = Dbl2Str(result.Value);
			result.Unit = Units(enUnits.T);
			Input.TempCond = result.Value;

			return result;
		}

		/// <summary>
		/// Liquid temperature offset in SI: 2.0 in EER mode, 0.0 otherwise.
		/// </summary>
		public override double GetTempLiquidEdit_relSI()
		{
			if (Input.ModeEER)
			{
				return 2.0;
			}
			else
			{
				return 0.0;
			}
		}

		/// <summary>
		/// Liquid temperature offset in IP: 5.0 in EER mode, 15.0 otherwise.
		/// </summary>
		public override double GetTempLiquidEdit_relIP()
		{
			if (Input.ModeEER)
			{
				return 5.0;
			}
			else
			{
				return 15.0;
			}
		}

		/// <summary>
		/// Suction superheat is the default only for R744; every other refrigerant moves the
		/// default to suction temperature, the last item filled.
		/// </summary>
		public override GetSucTempModeListResult GetSucTempModeList(bool reset = true)
		{
			var result = new GetSucTempModeListResult();
			int lstIndex = -1;
			int defaultIndex = -1;
			result.ErrorCode = 0;
			result.ErrorText = "";
			result.WarningAutoChange = false;

			GetSucTempModeList_Fill(result, enSucTempMode.SuctionSuperheat, ref lstIndex);
			defaultIndex = lstIndex;
			GetSucTempModeList_Fill(result, enSucTempMode.SuctionTemp, ref lstIndex);

			if (Input.Refrigerant != enRef.R744)
			{
				defaultIndex = lstIndex;
			}

			if (result.NewItemIndex < 0)
			{
				result.NewItemIndex = defaultIndex;
				result.WarningAutoChange = true;
			}

			return result;
		}

		/// <summary>
		/// Default maximum discharge gas temperature in SI units.
		/// </summary>
		protected override double GetMaxDischargeGasTempEdit_DefSI()
		{
			return 110;
		}

		/// <summary>
		/// Default maximum discharge gas temperature in IP units.
		/// </summary>
		protected override double GetMaxDischargeGasTempEdit_DefIP()
		{
			return 230;
		}

		/// <summary>
		/// Converts the mode number returned by the API: 1 gives standard, 2 and 3 both give ECO,
		/// and anything else gives undefined.
		/// </summary>
		public override Tordalio.enOpMode OpModeFromDLL(int i, string type)
		{
			Tordalio.enOpMode result = Tordalio.enOpMode.undefined;

			switch (i)
			{
				case 1:
					result = Tordalio.enOpMode.HSCS_Standard;
					break;

				case 2:
					result = Tordalio.enOpMode.HSCS_ECO;
					break;
				case 3:
					result = Tordalio.enOpMode.HSCS_ECO;
					break;

				default:
					result = Tordalio.enOpMode.undefined;
					break;
			}

			return result;
		}

		/// <summary>
		/// The economizer is offered for the CS series listed, and for CS_CSW only with the five
		/// refrigerants listed. Any other series, HELICOM_HC included, forces OpMode to standard
		/// and disables the check. The returned value is true only when OpMode ends as HSCS_ECO.
		/// </summary>
		public override Tordalio.CheckResult GetEconomizerCheck(bool reset = true)
		{
			Tordalio.CheckResult result = new CheckResult();
			result.ErrorCode = 0;
			result.ErrorMessage = "";
			result.WarningAutoChange = false;
			result.Visible = true;

			if ((Input.Series == Tordalio.enSeries.CS_CSH) ||
				(Input.Series == Tordalio.enSeries.CS_CSH6) ||
				(Input.Series == Tordalio.enSeries.CS_CSHP) ||
				(Input.Series == Tordalio.enSeries.CS_CSVH) ||
				(Input.Series == Tordalio.enSeries.CS_CSVW) ||
				((Input.Series == Tordalio.enSeries.CS_CSW) &&
				 (
					 (Input.Refrigerant == Tordalio.enRef.R134a) ||
					 (Input.Refrigerant == Tordalio.enRef.R449A) ||
					 (Input.Refrigerant == Tordalio.enRef.R1234ze) ||
					 (Input.Refrigerant == Tordalio.enRef.R515B) ||
					 (Input.Refrigerant == Tordalio.enRef.R1234yf)
				 )
				)
			   )
			{
				result.Enabled = true;

				// no economizer selectable for these compressor types
				if ((Input.ComprType == "CSW10583-290") ||
				(Input.ComprType == "CSW10593-360") ||
				(Input.ComprType == "CSW10563-210") ||
				(Input.ComprType == "CSW10573-240")
				)
				{
					result.Enabled = false;
				}

				// any mode other than ECO falls back to STD
				if (Input.OpMode != Tordalio.enOpMode.HSCS_ECO)
				{
					Input.OpMode = Tordalio.enOpMode.HSCS_Standard;
				}
			}
			else
			{
				Input.OpMode = Tordalio.enOpMode.HSCS_Standard;
				result.Enabled = false;
			}

			result.Value = (Input.OpMode == enOpMode.HSCS_ECO);
			return result;
		}

		/// <summary>
		/// The check is shown only to BIM and OEM users; for all others it is hidden and off.
		/// CS_CSW with R134a disables it and turns it off; N40 and S40 lock it on. The result is
		/// always written back to Input.Flags_ExpLimits.
		/// </summary>
		public override Tordalio.CheckResult GetExpandedLimitsCheck(bool reset = true)
		{
			var result = new CheckResult();

			// change visibility?
			if ((Options.UserGroup == enUserGroup.BIM) || (Options.UserGroup == enUserGroup.OEM))
			{
				result.Visible = true;

				if ((Input.Series == Tordalio.enSeries.CS_CSW) && (Input.Refrigerant == Tordalio.enRef.R134a))
				{
					result.Enabled = false;
					result.Value = false;
				}
				else
				{
					result.Enabled = true;
					result.Value = Input.Flags_ExpLimits;
					if ((Input.Refrigerant == enRef.N40) ||
						(Input.Refrigerant == enRef.S40))
					{
						result.Enabled = false;
						result.Value = true;
					}
				}
			}
			else
			{
				result.Visible = false;
				result.Enabled = false;
				result.Value = false;
			}

			// default value
			Input.Flags_ExpLimits = result.Value;
			return result;
		}

		/// <summary>
		/// The check is hidden in PAR mode. It is disabled with preselected capacity and for
		/// CS_CSVH and CS_CSVW. When hidden or disabled, Input.InclOldTypes is forced to false.
		/// </summary>
		public override Tordalio.CheckResult GetInclOldCheck(bool reset = true)
		{
			var result = new CheckResult();

			// change visibility
			result.Visible = false;
			result.Enabled = false;
			result.Value = false;

			result.Visible = (Input.ModePAR == false);
			if (result.Visible)
			{
				result.Enabled = (Input.Flags_PreselCapa == false) && ((Input.Series == Tordalio.enSeries.CS_CSVH) == false) && ((Input.Series == Tordalio.enSeries.CS_CSVW) == false);
			}

			if (result.Visible && result.Enabled)
			{
				result.Value = Input.InclOldTypes;
			}

			// default value
			Input.InclOldTypes = result.Value;
			return result;
		}

		public override Tordalio.GetDocResult GetDoc(string typ)
		{
			return base.GetDoc(typ);
		}

		/// <summary>
		/// Chooses the limit-diagram class. CS_CSW uses the compressor's own class when there is
		/// one, otherwise "CSW3". CS_CSH6 always uses "CSH6". Other series use the compressor
		/// class, or a fixed class per series when the compressor is empty or has none.
		/// </summary>
		public override string GetLimitsDrawingData_Limitclass(string compr)
		{
			string result = "";

			switch (Input.Series)
			{
				case Tordalio.enSeries.CS_CSW:
					result = "CSW3";
					if (compr != null && compr != "")
					{
						string cls = GetLimitClassForCompressor(compr);
						if (!string.IsNullOrEmpty(cls))
							result = cls;
					}
					break;
				case Tordalio.enSeries.CS_CSH6:
					result = "CSH6";
					break;
				default:
					string c = "";
					if (compr != null && compr != "")
					{
						c = GetLimitClassForCompressor(compr);
					}
					if (c == "")
					{
						// standard
						switch (Input.Series)
						{
							case Tordalio.enSeries.CS_CSVH:
								c = "CSVH25";
								break;
							case Tordalio.enSeries.CS_CSVW:
								c = "CSVW24";
								break;
							case Tordalio.enSeries.CS_CSHP:
								c = "CSHP";
								break;
							default:
								c = "CSH3";
								break;
						}
					}
					result = c;
					break;
			}

			return result;
		}

		/// <summary>
		/// Only ECO gives "ECO"; every other operating mode, undefined included, gives "STD".
		/// </summary>
		public override string GetLimitsDrawingData_Opmode(string compr)
		{
			string result = "";

			switch (Input.OpMode)
			{
				case enOpMode.HSCS_ECO:
					result = "ECO";
					break;
				default:
					result = "STD";
					break;
			}

			return result;
		}

		/// <summary>
		/// Returns "OEM" only for OEM or BIM users with expanded limits on; otherwise an empty
		/// string.
		/// </summary>
		public override string GetLimitsDrawingData_UserGrp()
		{
			string result = "";

			if ((Options.UserGroup == enUserGroup.OEM) || (Options.UserGroup == enUserGroup.BIM))
			{
				if ((Input.Flags_ExpLimits == true))
				{
					result = "OEM";
				}
			}

			return result;
		}

		/// <summary>
		/// Builds the schema file name from a usage prefix (only in EER mode), the operating mode
		/// and the cooling method, and places the matching temperature points. Example: EER with
		/// water-cooled chiller, ECO and external cooling gives "schema_cs_chiller_wc_eco_oilc";
		/// standard mode with default cooling and no additional capacity stays "schema_cs_stnd".
		/// </summary>
		public override Tordalio.SchemaDrawingDataResult GetSchemaDrawing_Points()
		{
			Tordalio.SchemaDrawingDataResult result = new SchemaDrawingDataResult();

			string usageType = "";

			if (Input.ModeEER)
			{
				if (Input.UsageType == enUsageType.ChillerWC)
				{
					usageType = "chiller_wc_";
				}
				else
				{
					usageType = "chiller_ac_";
				}
			}

			result.FileName = "schema_cs_" + usageType + "stnd";
			result.AddPoint(enSchemaPoint.note, "", 2, 216);
			result.AddPoint(enSchemaPoint.t1, "", 352, 144);
			result.AddPoint(enSchemaPoint.t3, "", 352, 80);
			result.AddPoint(enSchemaPoint.t5, "", 115, 64);
			result.AddPoint(enSchemaPoint.t9, "", 250, 216);
			if (Input.ModeEER)
			{
				result.AddPoint(enSchemaPoint.t10, "", 264, 146);
			}
			else
			{
				result.AddPoint(enSchemaPoint.t10, "", 352, 197);
			}

			if (Input.OpMode == enOpMode.HSCS_ECO)
			{
				result.AddPoint(enSchemaPoint.t7, "", 2, 128);
				if (Input.CoolingMethod == enAdditionalCooling.DefaultCooling)
				{
					// With default cooling the liquid-injection variant is used when the first
					// result reports a positive additional cooling capacity.
					if ((this.Output != null) && (Output.CalcResList.Count > 0) && (Output.CalcResList[0].CapacityAddc > 0))
					{
						result.FileName = "schema_cs_" + usageType + "eco_li";
						result.AddPoint(enSchemaPoint.t8, "", 140, 210);
						result.AddPoint(enSchemaPoint.t21, "", 240, 118);
						result.AddPoint(enSchemaPoint.tLI, "", 270, 90);
					}
					else
					{
						result.FileName = "schema_cs_" + usageType + "eco";
						result.AddPoint(enSchemaPoint.t8, "", 140, 210);
						result.AddPoint(enSchemaPoint.t21, "", 240, 118);
					}
				}

				if (Input.CoolingMethod == enAdditionalCooling.ExternalCooling)
				{
					result.FileName = "schema_cs_" + usageType + "eco_oilc";
					result.AddPoint(enSchemaPoint.t8, "", 140, 210);
					result.AddPoint(enSchemaPoint.t21, "", 190, 110);
					result.AddPoint(enSchemaPoint.t31, "", 290, 80);
				}

				if (Input.CoolingMethod == enAdditionalCooling.LiquidInjection)
				{
					result.FileName = "schema_cs_" + usageType + "eco_li";
					result.AddPoint(enSchemaPoint.t8, "", 140, 210);
					result.AddPoint(enSchemaPoint.t21, "", 240, 118);
					result.AddPoint(enSchemaPoint.tLI, "", 270, 90);
				}
			}
			else
			{
				result.AddPoint(enSchemaPoint.t7, "", 2, 128);
				if (Input.CoolingMethod == enAdditionalCooling.DefaultCooling)
				{
					if ((this.Output != null) && (Output.CalcResList.Count > 0) && (Output.CalcResList[0].CapacityAddc > 0))
					{
						result.FileName = "schema_cs_" + usageType + "stnd_li";
						result.AddPoint(enSchemaPoint.tLI, "", 270, 90);
					}
				}
				if (Input.CoolingMethod == enAdditionalCooling.ExternalCooling)
				{
					result.FileName = "schema_cs_" + usageType + "stnd_oilc";
					result.AddPoint(enSchemaPoint.t31, "", 290, 80);
				}
				if (Input.CoolingMethod == enAdditionalCooling.LiquidInjection)
				{
					result.FileName = "schema_cs_" + usageType + "stnd_li";
					result.AddPoint(enSchemaPoint.tLI, "", 270, 90);
				}
			}

			return result;
		}

		public override UILogicBase GetUILogic()
		{
			return new UILogicHELICOM(this);
		}

		/// <summary>
		/// Restores the default ranges and the ten default result columns when the table was set up
		/// in another unit system or its condensing lists are empty; otherwise the user's table
		/// settings are kept.
		/// </summary>
		public override void GetCapTabRange()
		{
			if ((Input.CapTab_UnitSystem == "") ||
				(Input.CapTab_UnitSystem != Options.UnitSystem.ToString()) ||
				(Input.CapTab_TempCond == null) ||
				(Input.CapTab_TempCond.Count == 0) ||
				(Input.CapTab_TempCond_List == null) ||
				(Input.CapTab_TempCond_List.Count == 0)
			   )
			{
				// default
				this.GetCapTabRange_Default();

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

		/// <summary>
		/// Can only turn off icons the base enabled: BilMount1 is off for two CSW10593 types and
		/// BilMount2 is off for series CS_CSHP.
		/// </summary>
		public override bool GetIconEnabledStatus(enIcon ico, UserData myUser)
		{
			bool result = base.GetIconEnabledStatus(ico, myUser);

			// custom
			if (ico == enIcon.BilMount1)
			{
				if (result == true)
				{
					if ((Input.ComprType == "CSW10593-360") || (Input.ComprType == "CSW10593-400"))
					{
						result = false;
					}
				}
			}

			if (ico == enIcon.BilMount2)
			{
				if (result == true)
				{
					if (Input.Series == enSeries.CS_CSHP)
					{
						result = false;
					}
				}
			}

			return result;
		}

		protected override string GetPdfFilenameTemplate()
		{
			return GetPdfFilenameTemplate(Input);
		}

		/// <summary>
		/// PAR and EER share the fixed template with bracketed placeholders; all other modes use
		/// the template of CalculationVELVORA.
		/// </summary>
		public static string GetPdfFilenameTemplate(CalculationInput input)
		{
			string result = "";

			// PAR and EER use their own file name template; all other modes use the template of
			// CalculationVELVORA.
			if (input.ModePAR || input.ModeEER)
			{
				result = "Q0 [Q0]; [KÄLTEMITTEL]; t0 [T0P1]; tc [TCP1]";
			}
			else
			{
				result = CalculationVELVORA.GetPdfFilenameTemplate(input);
			}

			return result;
		}

/// <summary>
/// Scales the displacement linearly from 2900 to 3500 rpm and rounds half away from zero. Example:
/// 805 × 3500 / 2900 = 971.55, which rounds to 972; 910 gives 1098.28, which rounds to 1098.
/// </summary>
private static int GetDisplacement3500rpm(int displacement2900rpm)
		{
			return (int)Math.Round((displacement2900rpm * 3500.0) / 2900.0, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Rows whose extra field is "HDLN" act as section headlines with two empty value cells.
		/// </summary>
		private static TechDataResultList.datarow CreateTechDataHeadlineRow(string legend)
		{
			return new TechDataResultList.datarow
			{
				extra = "HDLN",
				legend = legend,
				value = new string[] { "", "" }
			};
		}

		/// <summary>
		/// Normal data row: the value goes in the first cell and the second cell stays empty.
		/// </summary>
		private static TechDataResultList.datarow CreateTechDataRow(string legend, string value)
		{
			return new TechDataResultList.datarow
			{
				extra = "",
				legend = legend,
				value = new string[] { value, "" }
			};
		}

		/// <summary>
		/// Builds a fixed technical data sheet. Only the displacement and the motor rows depend on
		/// Input; an unknown displacement size falls back to Size0 and an unknown motor version to
		/// V3, so the sheet always has values.
		/// </summary>
		public override TechDataResultList GetTechDataList(string compr, ref ComprDataResult data)
		{
			TechDataResultList result = new TechDataResultList();

			if (!DisplacementBy2900rpm.TryGetValue(Input.HelicomVolumeDisplacement, out int displacement2900rpm))
			{
				displacement2900rpm = DisplacementBy2900rpm[enHELICOMVolumeDisplacement.Size0];
			}

			int displacement3500rpm = GetDisplacement3500rpm(displacement2900rpm);

			if (!MotorDataByVersion.TryGetValue(Input.HelicomMotorVersionType, out var motorData))
			{
				motorData = MotorDataByVersion[enHELICOMMotorVersion.V3];
			}

			result.Data.Add(CreateTechDataHeadlineRow("Technical Data"));
			result.Data.Add(CreateTechDataRow("Displacement (2900rpm 50 Hz)", displacement2900rpm.ToString() + " m³/h"));
			result.Data.Add(CreateTechDataRow("Displacement (3500rpm 60 Hz)", displacement3500rpm.ToString() + " m³/h"));
			result.Data.Add(CreateTechDataRow("Weight", "1370 kg"));
			result.Data.Add(CreateTechDataRow("Max. pressure (LP/HP)", "19 / 28 bar"));
			result.Data.Add(CreateTechDataRow("Connection suction line", "DN 125"));
			result.Data.Add(CreateTechDataRow("Connection discharge line", "DN 100"));
			result.Data.Add(CreateTechDataRow("Oil type R1234yf/R1234ze(E)/R450A/R513A/R515B", "BL-A30 (Standard)"));
			result.Data.Add(CreateTechDataRow("Oil type R134a/R407C/R404A/R507A/R407A/R407F", "BL-A30  (Standard)"));
			result.Data.Add(CreateTechDataRow("Oil type R290/R600a", "BL-C30  (Standard)"));

			result.Data.Add(CreateTechDataHeadlineRow("Motor data"));
			// Idx and Pidx are formatted with one decimal in the invariant culture, so the
			// separator is always a point, for example 761.9 A for V3.
			result.Data.Add(CreateTechDataRow("Max. operating current", motorData.Idx.ToString("F1", CultureInfo.InvariantCulture) + " A"));
			result.Data.Add(CreateTechDataRow("Max. power input", motorData.Pidx.ToString("F1", CultureInfo.InvariantCulture) + " kW"));

			result.Data.Add(CreateTechDataHeadlineRow("Extent of delivery (standard)"));
			result.Data.Add(CreateTechDataRow("Enclosure class", "IP54"));
			result.Data.Add(CreateTechDataRow("Oil heater", "300 W (Standard)"));
			result.Data.Add(CreateTechDataRow("Oil separator", "Standard"));
			result.Data.Add(CreateTechDataRow("Oil filter", "Standard"));
			result.Data.Add(CreateTechDataRow("Discharge gas temperature sensor", "Standard"));
			result.Data.Add(CreateTechDataRow("Built-in check valve", "Standard"));
			result.Data.Add(CreateTechDataRow("Motor protection", "SE-E4 (Standard), SE-i1 FSK (200-690V) for tc>70°C"));
			result.Data.Add(CreateTechDataRow("Oil charge", "29,0 dm³"));

			return result;
		}
	}
}
