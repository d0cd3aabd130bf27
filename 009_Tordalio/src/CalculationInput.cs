/*
 * Holds every input setting of a refrigeration calculation in one serializable object. Most
 * settings are private fields behind properties that store a new value only when it differs from
 * the old one, then raise that property's own EventHandler through FireChangeEvent. Array settings
 * are handed out and taken in as clones, and several are padded to their expected length when
 * read, so arrays that come back shorter from storage can still be indexed safely. Compressor
 * choices sit in two lists of selpercomprdata, one per circuit, which the constructor and the
 * post-load hook fill to ten entries each. On load, SetValuesOnDeserialized compares the stored
 * serializedVersion with the version constants and resets the field groups tied to every higher
 * constant; on save, UpdateSaveVersion stamps SaveVersion first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Tordalio
{
	/// <summary>
	/// Serializable makes every instance field part of the stored data, including the hidden
	/// backing fields of the auto-properties. Each event is marked field: NonSerialized, so
	/// subscribed delegates and their targets are never written into the stream. After a load every
	/// event is null until something subscribes again, and FireChangeEvent tolerates that.
	/// </summary>
	[Serializable()]
	public class CalculationInput
	{

		/// <summary>
		/// Each of these six arrays holds one value per CO2 stage, three stages in all, indexed by
		/// the stage argument of the Get/Set pairs below. The matching Init methods write the same
		/// starting values again when SetValuesOnDeserialized upgrades a save stored below
		/// SERIALIZE_VERSION_CO2_HEAT_RECOVERY_ADDED.
		/// </summary>
		public bool[] co2HeatRecoveryEnabled { get; set; } = new bool[3];
		public double[] co2HcFluidInTemperature { get; set; } = new double[] { 20.0, 40.0, 60.0 };
		public double[] co2HcFluidOutTemperature { get; set; } = new double[] { 40.0, 60.0, 80.0 };

		public double[] co2HcCapacity { get; set; } = new double[] { 10.0, 10.0, 10.0 };

		public double[] co2HcFluidSpecificHeatCapacity { get; set; } = new double[] { 4.186, 4.186, 4.186 };

		public double[] co2HcMinPinchPoint { get; set; } = new double[] { 2.0, 2.0, 2.0 };

		/// <summary>
		/// Version numbers for the stored data. SetValuesOnDeserialized resets a field group
		/// whenever the loaded serializedVersion is below that group's constant. ACP_ADDED and
		/// CO2_ADDED share the value 3, so a save at version 2 or lower gets both groups reset in
		/// the same pass. A new group needs a new constant above 12, and CURRENT_SERIALIZE_VERSION
		/// must move to it, or the gate in SetValuesOnDeserialized will not open for older files.
		/// </summary>
		private const int SERIALIZE_VERSION_ACCESSORY_ADDED = 1;
		private const int SERIALIZE_VERSION_ACCESSORY_WCC_ADDED = 2;
		private const int SERIALIZE_VERSION_ACP_ADDED = 3;
		private const int SERIALIZE_VERSION_CO2_ADDED = 3;
		private const int SERIALIZE_VERSION_GEN_OPT_ADDED = 4;
		private const int SERIALIZE_VERSION_CO2PARALLEL_ADDED = 5;
		private const int SERIALIZE_VERSION_CO2_HEAT_RECOVERY_ADDED = 6;
		private const int SERIALIZE_VERSION_CO2_STAGE_MODE_CHANGED = 7;
		private const int SERIALIZE_VERSION_EFI_PROT_CLASS = 8;
		private const int SERIALIZE_VERSION_EXT_OIL_COOLING = 9;
		private const int SERIALIZE_VERSION_EXT_FREQ_INV_ENH = 10;
		private const int SERIALIZE_VERSION_ACP_2021 = 11;
		private const int SERIALIZE_VERSION_CO2_EJECTOR = 12;
		private const int CURRENT_SERIALIZE_VERSION = SERIALIZE_VERSION_CO2_EJECTOR;
		/// <summary>
		/// New instances start at the current version, 12, so every save records 12. A loaded
		/// object first holds whatever number its file carried, and SetValuesOnDeserialized then
		/// lifts it to 12. A stored number above 12 also opens the upgrade gate, because the gate
		/// tests for inequality; every less-than check then fails, and the number is simply set
		/// back to 12.
		/// </summary>
		private int serializedVersion = CURRENT_SERIALIZE_VERSION;
		/// <summary>
		/// Written by UpdateSaveVersion just before each save. SetValuesOnDeserialized treats a
		/// null or empty value after loading as a marker for its legacy series and tech-data
		/// adjustments.
		/// </summary>
		private string _saveVersion = "";

		public CalculationInput()
		{
			// Fills both compressor lists to ten entries at once. ComprType, ComprTypeTxt and
			// LastComprType read selPerCompr1[0] directly, and GetSelPerCompr indexes up to entry
			// 9, so they need these entries in place.
			InitCompressorData();
		}

		/// <summary>
		/// Most settings follow the pattern below: a private field, a NonSerialized event, and a
		/// property whose setter stores the value and fires the event only when the value actually
		/// differs. Assigning the same value again therefore stays silent, and handlers cannot loop
		/// by writing back the value they just received.
		/// </summary>
		enTabView currTabView;
		[field: NonSerialized] public event EventHandler CurrTabViewChanged;
		public enTabView CurrTabView { get { return currTabView; } set { if (currTabView != value) { currTabView = value; FireChangeEvent(CurrTabViewChanged); } } }

		enModulID modulID = enModulID.VELVORA;

		[field: NonSerialized] public event EventHandler ModuleIdChanged;
		public enModulID ModulID { get { return modulID; } set { if (modulID != value) { modulID = value; FireChangeEvent(ModuleIdChanged); } } }

		bool modePAR;
		[field: NonSerialized] public event EventHandler ModePARChanged;
		public bool ModePAR { get { return modePAR; } set { if (modePAR != value) { modePAR = value; FireChangeEvent(ModePARChanged); } } }

		bool modeEER;
		[field: NonSerialized] public event EventHandler ModeEERChanged;
		public bool ModeEER { get { return modeEER; } set { if (modeEER != value) { modeEER = value; FireChangeEvent(ModeEERChanged); } } }

		bool modeACC;
		[field: NonSerialized] public event EventHandler ModeACCChanged;
		public bool ModeACC { get { return modeACC; } set { if (modeACC != value) { modeACC = value; FireChangeEvent(ModeACCChanged); } } }

		bool modeACP;
		/// <summary>
		/// ModeACP and ModeCO2 store their value without a change check and without an event, so
		/// nothing is notified when they are switched.
		/// </summary>
		public bool ModeACP { get { return modeACP; } set { modeACP = value; } }

		bool modeCO2;
		public bool ModeCO2 { get { return modeCO2; } set { modeCO2 = value; } }

		enCalcMethod calcMethod = enCalcMethod.Points2;
		[field: NonSerialized] public event EventHandler CalcMethodChanged;
		public enCalcMethod CalcMethod { get { return calcMethod; } set { if (calcMethod != value) { calcMethod = value; FireChangeEvent(CalcMethodChanged); } } }

		enUsageType usageType;
		[field: NonSerialized] public event EventHandler UsageTypeChanged;
		public enUsageType UsageType { get { return usageType; } set { if (usageType != value) { usageType = value; FireChangeEvent(UsageTypeChanged); } } }

		int inputErrorCode;
		[field: NonSerialized] public event EventHandler InputErrorCodeChanged;
		public int InputErrorCode { get { return inputErrorCode; } set { if (inputErrorCode != value) { inputErrorCode = value; FireChangeEvent(InputErrorCodeChanged); } } }

		string inputErrorText = "";
		[field: NonSerialized] public event EventHandler InputErrorTextChanged;
		public string InputErrorText { get { return inputErrorText; } set { if (inputErrorText != value) { inputErrorText = value; FireChangeEvent(InputErrorTextChanged); } } }
		#region NewFlags
		bool flags_IPUnits;
		[field: NonSerialized] public event EventHandler Flags_IPUnitsChanged;
		public bool Flags_IPUnits { get { return flags_IPUnits; } set { if (flags_IPUnits != value) { flags_IPUnits = value; FireChangeEvent(Flags_IPUnitsChanged); } } }

		/// <summary>
		/// Starts as true, so a new input begins in capacity preselection. While it stays true,
		/// DiffComprTypes returns an empty dictionary and GetCO2EjektorTyp answers "Auto" for every
		/// index.
		/// </summary>
		bool flags_PreselCapa = true;
		[field: NonSerialized] public event EventHandler Flags_PreselCapaChanged;
		public bool Flags_PreselCapa { get { return flags_PreselCapa; } set { if (flags_PreselCapa != value) { flags_PreselCapa = value; FireChangeEvent(Flags_PreselCapaChanged); } } }

		bool flags_UsefulSuperheat;
		[field: NonSerialized] public event EventHandler Flags_UsefulSuperheatChanged;
		public bool Flags_UsefulSuperheat { get { return flags_UsefulSuperheat; } set { if (flags_UsefulSuperheat != value) { flags_UsefulSuperheat = value; FireChangeEvent(Flags_UsefulSuperheatChanged); } } }

		bool flags_Subcooler;
		[field: NonSerialized] public event EventHandler Flags_SubcoolerChanged;
		public bool Flags_Subcooler { get { return flags_Subcooler; } set { if (flags_Subcooler != value) { flags_Subcooler = value; FireChangeEvent(Flags_SubcoolerChanged); } } }

		bool flags_Seawater;
		[field: NonSerialized] public event EventHandler Flags_SeawaterChanged;
		public bool Flags_Seawater { get { return flags_Seawater; } set { if (flags_Seawater != value) { flags_Seawater = value; FireChangeEvent(Flags_SeawaterChanged); } } }

		bool flags_Fan;
		[field: NonSerialized] public event EventHandler Flags_FanChanged;
		public bool Flags_Fan { get { return flags_Fan; } set { if (flags_Fan != value) { flags_Fan = value; FireChangeEvent(Flags_FanChanged); } } }

		bool flags_ExpLimits;
		[field: NonSerialized] public event EventHandler Flags_ExpLimitsChanged;
		public bool Flags_ExpLimits { get { return flags_ExpLimits; } set { if (flags_ExpLimits != value) { flags_ExpLimits = value; FireChangeEvent(Flags_ExpLimitsChanged); } } }

		bool flags_LPDrop;
		[field: NonSerialized] public event EventHandler Flags_LPDropChanged;
		public bool Flags_LPDrop { get { return flags_LPDrop; } set { if (flags_LPDrop != value) { flags_LPDrop = value; FireChangeEvent(Flags_LPDropChanged); } } }

		bool flags_HPDrop;
		[field: NonSerialized] public event EventHandler Flags_HPDropChanged;
		public bool Flags_HPDrop { get { return flags_HPDrop; } set { if (flags_HPDrop != value) { flags_HPDrop = value; FireChangeEvent(Flags_HPDropChanged); } } }

		bool flags_PIEcoStar;
		[field: NonSerialized] public event EventHandler Flags_PIEcoStarChanged;
		public bool Flags_PIEcoStar { get { return flags_PIEcoStar; } set { if (flags_PIEcoStar != value) { flags_PIEcoStar = value; FireChangeEvent(Flags_PIEcoStarChanged); } } }

		bool flags_IncludeSubcooler;
		[field: NonSerialized] public event EventHandler Flags_IncludeSubcoolerChanged;
		public bool Flags_IncludeSubcooler { get { return flags_IncludeSubcooler; } set { if (flags_IncludeSubcooler != value) { flags_IncludeSubcooler = value; FireChangeEvent(Flags_IncludeSubcoolerChanged); } } }

		bool flags_SkipNormCalc;	// skip the calculation of the normal compressor-operation (used for PA-calculation only)
		[field: NonSerialized] public event EventHandler Flags_SkipNormCalcChanged;
		public bool Flags_SkipNormCalc { get { return flags_SkipNormCalc; } set { if (flags_SkipNormCalc != value) { flags_SkipNormCalc = value; FireChangeEvent(Flags_SkipNormCalcChanged); } } }

		bool flags_OEM;	// OEM-Calculation
		[field: NonSerialized] public event EventHandler Flags_OEMChanged;
		public bool Flags_OEM { get { return flags_OEM; } set { if (flags_OEM != value) { flags_OEM = value; FireChangeEvent(Flags_OEMChanged); } } }

		bool flags_BIM;			// BIM-Calculation
		[field: NonSerialized] public event EventHandler Flags_BIMChanged;
		public bool Flags_BIM { get { return flags_BIM; } set { if (flags_BIM != value) { flags_BIM = value; FireChangeEvent(Flags_BIMChanged); } } }

		// CO2 additional options
		bool flags_CO2Sideload;
		[field: NonSerialized] public event EventHandler Flags_CO2SideloadChanged;
		public bool Flags_CO2Sideload { get { return flags_CO2Sideload; } set { if (flags_CO2Sideload != value) { flags_CO2Sideload = value; FireChangeEvent(Flags_CO2SideloadChanged); } } }

		bool flags_CO2Iwt;
		[field: NonSerialized] public event EventHandler Flags_CO2IwtChanged;
		public bool Flags_CO2Iwt { get { return flags_CO2Iwt; } set { if (flags_CO2Iwt != value) { flags_CO2Iwt = value; FireChangeEvent(Flags_CO2IwtChanged); } } }

		bool flags_CO2HighPressure;
		[field: NonSerialized] public event EventHandler Flags_CO2HighPressureChanged;
		public bool Flags_CO2HighPressure { get { return flags_CO2HighPressure; } set { if (flags_CO2HighPressure != value) { flags_CO2HighPressure = value; FireChangeEvent(Flags_CO2HighPressureChanged); } } }

		bool flags_CO2Deheater;
		[field: NonSerialized] public event EventHandler Flags_CO2DeheaterChanged;
		public bool Flags_CO2Deheater { get { return flags_CO2Deheater; } set { if (flags_CO2Deheater != value) { flags_CO2Deheater = value; FireChangeEvent(Flags_CO2DeheaterChanged); } } }

		bool flags_CO2ParallelSideload = false; //(v5)
		[field: NonSerialized] public event EventHandler Flags_CO2ParallelSideloadChanged;
		public bool Flags_CO2ParallelSideload { get { return flags_CO2ParallelSideload; } set { if (flags_CO2ParallelSideload != value) { flags_CO2ParallelSideload = value; FireChangeEvent(Flags_CO2ParallelSideloadChanged); } } }

		double co2ParallelSideloadCapacity = 10.0; // (v5)
		[field: NonSerialized] public event EventHandler Co2ParallelSideloadCapacityChanged;
		public double Co2ParallelSideloadCapacity { get { return co2ParallelSideloadCapacity; } set { if (co2ParallelSideloadCapacity != value) { co2ParallelSideloadCapacity = value; FireChangeEvent(Co2ParallelSideloadCapacityChanged); } } }

		bool flags_CO2IHXParallel = true; // Internal heat exchanger in parallel mode (v5)
		[field: NonSerialized] public event EventHandler Flags_CO2IHXParallelChanged;
		public bool Flags_CO2IHXParallel { get { return flags_CO2IHXParallel; } set { if (flags_CO2IHXParallel != value) { flags_CO2IHXParallel = value; FireChangeEvent(Flags_CO2IHXParallelChanged); } } }

		double co2IHXParallelCapacity = 10.0; // (v5)
		[field: NonSerialized] public event EventHandler Co2IHXParallelCapacityChanged;
		public double Co2IHXParallelCapacity { get { return co2IHXParallelCapacity; } set { if (co2IHXParallelCapacity != value) { co2IHXParallelCapacity = value; FireChangeEvent(Co2IHXParallelCapacityChanged); } } }

		/// <summary>
		/// Each Init method replaces its array with a new three-entry array of starting values.
		/// SetValuesOnDeserialized calls all six when the stored version is below 6, so saves from
		/// before that version get defined per-stage heat-recovery data.
		/// </summary>
		private void InitCo2HeatRecoveryEnabled()
		{
			co2HeatRecoveryEnabled = new bool[3];
		}

		/// <summary>
		/// A stage outside 0..2 reads as false instead of throwing. Callers can therefore ask about
		/// any stage number without checking it first.
		/// </summary>
		public bool GetCo2HeatRecovery(int stage)
		{
			if (stage < 0 || stage >= co2HeatRecoveryEnabled.Length)
				return false;
			return co2HeatRecoveryEnabled[stage];
		}

		/// <summary>
		/// An out-of-range stage is ignored without error. This write raises no event, unlike most
		/// setters in the class.
		/// </summary>
		public void SetCo2HeatRecovery(int stage, bool enable)
		{
			if (stage >= 0 && stage < co2HeatRecoveryEnabled.Length)
				co2HeatRecoveryEnabled[stage] = enable;
		}

		private void InitCo2HcFluidInTemperature()
		{
			co2HcFluidInTemperature = new double[] { 20.0, 40.0, 60.0 };
		}

		/// <summary>
		/// The fluid getters below return 0 for an out-of-range stage. That 0 cannot be told apart
		/// from a stored 0, so callers must pass a valid stage, 0 to 2, to get a meaningful value.
		/// </summary>
		public double GetCo2HcFluidInTemperature(int stage)
		{
			if (stage < 0 || stage >= co2HcFluidInTemperature.Length)
				return 0;
			return co2HcFluidInTemperature[stage];
		}

		public void SetCo2HcFluidInTemperature(int stage, double temp)
		{
			if (stage >= 0 && stage < co2HcFluidInTemperature.Length)
				co2HcFluidInTemperature[stage] = temp;
		}

		private void InitCo2HcFluidOutTemperature()
		{
			co2HcFluidOutTemperature = new double[] { 40.0, 60.0, 80.0 };
		}

		public double GetCo2HcFluidOutTemperature(int stage)
		{
			if (stage < 0 || stage >= co2HcFluidOutTemperature.Length)
				return 0;
			return co2HcFluidOutTemperature[stage];
		}

		public void SetCo2HcFluidOutTemperature(int stage, double temp)
		{
			if (stage >= 0 && stage < co2HcFluidOutTemperature.Length)
				co2HcFluidOutTemperature[stage] = temp;
		}

		/// <summary>
		/// Uses AcpOilCoolerCoolantVolumeFlowDefaultSi, which is 10. That is the same number as the
		/// field initializer, so new and upgraded objects start with equal capacities.
		/// </summary>
		private void InitCo2HcCapacity()
		{
			co2HcCapacity = new double[] {
				AcpOilCoolerCoolantVolumeFlowDefaultSi, AcpOilCoolerCoolantVolumeFlowDefaultSi, AcpOilCoolerCoolantVolumeFlowDefaultSi };
		}
		public double GetCo2HcCapacity(int stage)
		{
			if (stage < 0 || stage >= co2HcCapacity.Length)
				return 0;
			return co2HcCapacity[stage];
		}
		public void SetCo2HcCapacity(int stage, double value)
		{
			if (stage >= 0 && stage < co2HcCapacity.Length)
				co2HcCapacity[stage] = value;
		}

		private void InitCo2HcFluidSpecificHeatCapacity()
		{
			co2HcFluidSpecificHeatCapacity = new double[] { 4.186, 4.186, 4.186 };
		}
		public double GetCo2HcFluidSpecificHeatCapacity(int stage)
		{
			if (stage < 0 || stage >= co2HcFluidSpecificHeatCapacity.Length)
				return 0;
			return co2HcFluidSpecificHeatCapacity[stage];
		}
		public void SetCo2HcFluidSpecificHeatCapacity(int stage, double value)
		{
			if (stage >= 0 && stage < co2HcFluidSpecificHeatCapacity.Length)
				co2HcFluidSpecificHeatCapacity[stage] = value;
		}

		private void InitCo2HcMinPinchPoint()
		{
			co2HcMinPinchPoint = new double[] { 2.0, 2.0, 2.0 };
		}
		public double GetCo2HcMinPinchPoint(int stage)
		{
			if (stage < 0 || stage >= co2HcMinPinchPoint.Length)
				return 0;
			return co2HcMinPinchPoint[stage];
		}
		public void SetCo2HcMinPinchPoint(int stage, double value)
		{
			if (stage >= 0 && stage < co2HcMinPinchPoint.Length)
				co2HcMinPinchPoint[stage] = value;
		}

		/// <summary>
		/// CO2EjectorEnabled is reset to false for any save stored below
		/// SERIALIZE_VERSION_CO2_EJECTOR. The ejector type strings themselves live in the
		/// enCO2Step.EJ row of comprTypeArray.
		/// </summary>
		public bool CO2EjectorEnabled { get; set; } = false;
		public const string DefaultCO2Ejektor = "HDV-E30";

		/// <summary>
		/// Capacity preselection takes priority: it returns "Auto" before the stored row is even
		/// read. An index outside the column count returns the empty string. A cell that was never
		/// set comes back as null, because a new string[,] starts with null cells.
		/// </summary>
		public string GetCO2EjektorTyp(int index)
		{
			// Makes sure the array has the fourth row used for the EJ step before indexing it.
			AllocComprTypeArray();
			if (Flags_PreselCapa)
				return "Auto";
			string res = "";
			if (index >= 0 && index < comprTypeArray.GetLength(1))
				res = comprTypeArray[(int)enCO2Step.EJ, index];
			return res;
		}
		/// <summary>
		/// Writes in place into the EJ row with no change check and no event. Subscribers to
		/// ComprTypeArrayChanged are therefore not told about ejector type changes made here.
		/// </summary>
		public void SetCO2EjectorTyp(int index, string typ)
		{
			AllocComprTypeArray();
			if (index >= 0 && index < comprTypeArray.GetLength(1))
				comprTypeArray[(int)enCO2Step.EJ, index] = typ;
		}
		// Berechnungsklasse mit neuen flags versorgen, bevorzugte methode
		public int Flags
		{
			// Builds the bit mask sent to the calculation by OR-ing one enFlags bit for each
			// active condition. Some bits come from mode enums rather than booleans: SucTempMode,
			// LiqTempMode, BaseTemp, ComprKind and Method. The sea-water bit comes only from
			// Series; Flags_Seawater is not read. For example, IP units on, preselection on and
			// SucTempMode SuctionSuperheat, with everything else off, yields Standard |
			// CalcWithIPUnits | CalcWithCapacity | CalcWithSuperheat cast to int.
			get
			{
				enFlags f = enFlags.Standard;
				if (Flags_IPUnits)
					f |= enFlags.CalcWithIPUnits;
				if (Flags_PreselCapa)
					f |= enFlags.CalcWithCapacity;
				if (SucTempMode == enSucTempMode.SuctionSuperheat)
					f |= enFlags.CalcWithSuperheat;
				if (Flags_UsefulSuperheat)
					f |= enFlags.CalcWithUsefulSuperheat;
				if (LiqTempMode == enLiqTempMode.LiquidSubcooling)
					f |= enFlags.CalcWithSubcooling;
				if (Flags_Subcooler)
					f |= enFlags.CalcWithSubcooler;
				if (Series == enSeries.WV_Seawater || Series == enSeries.WV_P_Seawater)
					f |= enFlags.CalcWithSeaWater;
				if (BaseTemp == enBaseTemp.MiddleTemp)
					f |= enFlags.CalcWithMiddleTemp;
				if (Flags_Fan)
					f |= enFlags.CalcWithFan;
				if (ComprKind == enComprKind.Tandem)
					f |= enFlags.CalcWithTandem;
				if (Flags_CO2HighPressure)
					f |= enFlags.CO2HighPressure;
				if (Flags_CO2Sideload)
					f |= enFlags.CO2Sideload;
				if (Flags_CO2Iwt)
					f |= enFlags.CO2Iwt;
				if (Flags_ExpLimits)
					f |= enFlags.CalcWithExpansion;
				if (Flags_LPDrop)
					f |= enFlags.CalcWithLPDrop;
				if (Flags_HPDrop)
					f |= enFlags.CalcWithHPDrop;
				if (Flags_PIEcoStar)
					f |= enFlags.CalcWithEcoStar;
				if (Method == enMethod.heatpump)
					f |= enFlags.CalcWithHeatPump;
				if (Flags_IncludeSubcooler)
					f |= enFlags.IncludeSubcooler;
				if (Flags_SkipNormCalc)
					f |= enFlags.SkipNormCalc;
				if (Flags_OEM)
					f |= enFlags.CalcWithOEM;
				if (Flags_BIM)
					f |= enFlags.CalcWithBIM;
				return (int)f;
			}
			// Decodes a mask back into the properties. Each property assignment fires its own
			// change event when the value differs. A value holding only CalcWithCapacity leaves IP
			// units off and preselection on, sets SucTempMode to SuctionTemp, LiqTempMode to
			// LiquidTemp, BaseTemp to DewPoint and Method to cooling, and clears every other
			// listed flag. The LP and HP drop bits are not read, so Flags_LPDrop and Flags_HPDrop
			// keep their current values.
			set
			{
				Flags_IPUnits = (value & (int)enFlags.CalcWithIPUnits) != 0;
				Flags_PreselCapa = (value & (int)enFlags.CalcWithCapacity) != 0;
				if ((value & (int)enFlags.CalcWithSuperheat) != 0)
					SucTempMode = enSucTempMode.SuctionSuperheat;
				else
					SucTempMode = enSucTempMode.SuctionTemp;
				Flags_UsefulSuperheat = (value & (int)enFlags.CalcWithUsefulSuperheat) != 0;
				if ((value & (int)enFlags.CalcWithSubcooling) != 0)
					LiqTempMode = enLiqTempMode.LiquidSubcooling;
				else
					LiqTempMode = enLiqTempMode.LiquidTemp;
				Flags_Subcooler = (value & (int)enFlags.CalcWithSubcooler) != 0;
				// Derived from Series, not from the mask's sea-water bit. This matches the getter,
				// which also takes that bit from Series.
				Flags_Seawater = Series == enSeries.WV_Seawater || Series == enSeries.WV_P_Seawater;
				if ((value & (int)enFlags.CalcWithMiddleTemp) != 0)
					BaseTemp = enBaseTemp.MiddleTemp;
				else
					BaseTemp = enBaseTemp.DewPoint;
				Flags_Fan = (value & (int)enFlags.CalcWithFan) != 0;
				// A set tandem bit makes ComprKind Tandem. A clear bit leaves ComprKind as it was,
				// so decoding a mask never switches a tandem selection back.
				if ((value & (int)enFlags.CalcWithTandem) != 0)
					ComprKind = enComprKind.Tandem;
				Flags_CO2HighPressure = (value & (int)enFlags.CO2HighPressure) != 0;
				Flags_CO2Sideload = (value & (int)enFlags.CO2Sideload) != 0;
				Flags_CO2Iwt = (value & (int)enFlags.CO2Iwt) != 0;
				Flags_ExpLimits = (value & (int)enFlags.CalcWithExpansion) != 0;
				Flags_PIEcoStar = (value & (int)enFlags.CalcWithEcoStar) != 0;
				if ((value & (int)enFlags.CalcWithHeatPump) != 0)
					Method = enMethod.heatpump;
				else
					Method = enMethod.cooling;
				Flags_IncludeSubcooler = (value & (int)enFlags.IncludeSubcooler) != 0;
				Flags_SkipNormCalc = (value & (int)enFlags.SkipNormCalc) != 0;
				Flags_OEM = (value & (int)enFlags.CalcWithOEM) != 0;
				Flags_BIM = (value & (int)enFlags.CalcWithBIM) != 0;
			}
		}
		#endregion

		// Calculation classes
		#region CalcClass_GLB
		enSeries series;
		[field: NonSerialized] public event EventHandler SeriesChanged;
		public enSeries Series { get { return series; } set { if (series != value) { series = value; FireChangeEvent(SeriesChanged); } } }

		enSeries[] seriesArray = new enSeries[] { enSeries.Standard, enSeries.Standard, enSeries.Standard, enSeries.HDV };
		[field: NonSerialized] public event EventHandler SeriesArrayChanged;
		/// <summary>
		/// The getter always returns at least four entries. A null array becomes {Standard,
		/// Standard, Standard, HDV}. A shorter array keeps its leading values and gains defaults
		/// from that same list; for example, a stored {WV_Seawater, Standard, Standard} comes back
		/// as {WV_Seawater, Standard, Standard, HDV}. The padded array is kept, and a clone is
		/// returned, so editing the result does not change stored state.
		/// </summary>
		public enSeries[] SeriesArray
		{
			get
			{
				if (seriesArray == null) seriesArray = new enSeries[] { enSeries.Standard, enSeries.Standard, enSeries.Standard, enSeries.HDV };
				if (seriesArray.Length < 4)
				{
					enSeries[] newValues = new enSeries[] { enSeries.Standard, enSeries.Standard, enSeries.Standard, enSeries.HDV };
					for (int i = 0; i < seriesArray.Length; i++) newValues[i] = seriesArray[i];
					seriesArray = newValues;
				}
				return (enSeries[])seriesArray.Clone();
			}
			set
			{
				// A different length counts as a change. Otherwise the arrays are compared element
				// by element, and the first difference stops the scan. A clone of value is stored,
				// so the caller's array stays independent. The value must not be null.
				bool changed = value.Length != seriesArray.Length;
				if (!changed) for (int i = 0; i < value.Length; i++) if (seriesArray[i] != value[i]) { changed = true; break; }
				if (changed) { seriesArray = (enSeries[])value.Clone(); FireChangeEvent(SeriesArrayChanged); }
			}
		}

		enComprKind comprKind;
		[field: NonSerialized] public event EventHandler ComprKindChanged;
		public enComprKind ComprKind { get { return comprKind; } set { if (comprKind != value) { comprKind = value; FireChangeEvent(ComprKindChanged); } } }

		enMotorSeries motorSeries;
		[field: NonSerialized] public event EventHandler MotorSeriesChanged;
		public enMotorSeries MotorSeries { get { return motorSeries; } set { if (motorSeries != value) { motorSeries = value; FireChangeEvent(MotorSeriesChanged); } } }

		enMethod method;
		[field: NonSerialized] public event EventHandler MethodChanged;
		public enMethod Method { get { return method; } set { if (method != value) { method = value; FireChangeEvent(MethodChanged); } } }

		enSystemDesign sysdesign;
		[field: NonSerialized] public event EventHandler SystemDesignChanged;
		public enSystemDesign SystemDesign { get { return sysdesign; } set { if (sysdesign != value) { sysdesign = value; FireChangeEvent(SystemDesignChanged); } } }

		enCo2StageEnable co2enabledStages = enCo2StageEnable.LT | enCo2StageEnable.MT;
		[field: NonSerialized] public event EventHandler Co2EnabledStagesChanged;
		/// <summary>
		/// Starts with the LT and MT stages enabled. Saves stored below
		/// SERIALIZE_VERSION_CO2_STAGE_MODE_CHANGED are reset to that same pair on load.
		/// </summary>
		public enCo2StageEnable Co2EnabledStage { get { return co2enabledStages; } set { if (co2enabledStages != value) { co2enabledStages = value; FireChangeEvent(Co2EnabledStagesChanged); } } }

		/// <summary>
		/// True whenever the PA bit is set, whatever other stages are enabled too.
		/// </summary>
		public bool IsCo2ParallelMode { get { return Co2EnabledStage.HasFlag(enCo2StageEnable.PA); } }

		enBaseTemp baseTemp;
		[field: NonSerialized] public event EventHandler BaseTempChanged;
		public enBaseTemp BaseTemp { get { return baseTemp; } set { if (baseTemp != value) { baseTemp = value; FireChangeEvent(BaseTempChanged); } } }

		double shellSide1Number;
		[field: NonSerialized] public event EventHandler ShellSide1NumberChanged;
		public double ShellSide1Number { get { return shellSide1Number; } set { if (shellSide1Number != value) { shellSide1Number = value; FireChangeEvent(ShellSide1NumberChanged); } } }

		double shellSide2Number;
		[field: NonSerialized] public event EventHandler ShellSide2NumberChanged;
		public double ShellSide2Number { get { return shellSide2Number; } set { if (shellSide2Number != value) { shellSide2Number = value; FireChangeEvent(ShellSide2NumberChanged); } } }

		double refMassFlowRate;
		[field: NonSerialized] public event EventHandler RefMassFlowRateChanged;
		public double RefMassFlowRate { get { return refMassFlowRate; } set { if (refMassFlowRate != value) { refMassFlowRate = value; FireChangeEvent(RefMassFlowRateChanged); } } }


		double shellSide3Number;
		[field: NonSerialized] public event EventHandler ShellSide3NumberChanged;
		public double ShellSide3Number { get { return shellSide3Number; } set { if (shellSide3Number != value) { shellSide3Number = value; FireChangeEvent(ShellSide3NumberChanged); } } }
		#endregion

		#region CalcClass_TK

		enRefrigerantCT refrigerantCT = enRefrigerantCT.DEW;
		[field: NonSerialized] public event EventHandler RefrigerantCTChanged;
		public enRefrigerantCT RefrigerantCT { get { return refrigerantCT; } set { if (refrigerantCT != value) { refrigerantCT = value; FireChangeEvent(RefrigerantCTChanged); } } }

		double tcBub;
		[field: NonSerialized] public event EventHandler TCBubChanged;
		public double TCBub { get { return tcBub; } set { if (tcBub != value) { tcBub = value; FireChangeEvent(TCBubChanged); } } }

		#endregion

		#region ACP - Settings

		/// <summary>
		/// Each ACP setting comes with a Default constant. SetValuesOnDeserialized assigns those
		/// constants when upgrading saves stored below SERIALIZE_VERSION_ACP_2021, so new objects
		/// and upgraded ones start from the same values.
		/// </summary>
		public enAcpApplication AcpApplication { get; set; } = enAcpApplication.All;
		public const enAcpApplication AcpApplicationDefault = enAcpApplication.All;

		public const int AcpCompressorCountMin = 2;
		public const int AcpCompressorCountMax = 3;
		public int AcpCompressorCount { get; set; } = AcpCompressorCountDefault;
		public const int AcpCompressorCountDefault = 2;

		public enAcpVsdMode AcpVsdMode { get; set; } = enAcpVsdMode.Auto;
		public const enAcpVsdMode AcpVsdModeDefault = enAcpVsdMode.Auto;

		/// <summary>
		/// These three arrays hold one entry per ACP compressor, and three matches
		/// AcpCompressorCountMax. By default the first compressor has a VSD_20_70 motor setting and
		/// the other two use a fixed power frequency, all at 50 in the frequency array.
		/// </summary>
		public enAcpMotorSetting[] AcpMotorSetting { get; set; } = new enAcpMotorSetting[] { enAcpMotorSetting.VSD_20_70, enAcpMotorSetting.FixedPowerFrequence, enAcpMotorSetting.FixedPowerFrequence };
		public const enAcpMotorSetting AcpMotorSettingDefault1 = enAcpMotorSetting.VSD_20_70;
		public const enAcpMotorSetting AcpMotorSettingDefault2 = enAcpMotorSetting.FixedPowerFrequence;
		public const enAcpMotorSetting AcpMotorSettingDefault3 = enAcpMotorSetting.FixedPowerFrequence;
		public double[] AcpCompressorFrequency { get; set; } = new double[] { 50, 50, 50 };
		public double[] AcpMotorSize { get; set; } = new double[] { 0, 0, 0 };

		/// <summary>
		/// Two evaporating and two condensing temperatures, matching the Max op-point count of 2 on
		/// each axis. GetAcpOpPoints combines the first AcpOpPointCountT0 entries with the first
		/// AcpOpPointCountTC entries.
		/// </summary>
		public double[] _acpT0 { get; set; } = new double[2] { -10, -30 };       // only for ACP
		public double[] _acpTC { get; set; } = new double[2] { 40, 50 };   // only for ACP
		private int mAcpOpPointCountT0 = AcpOpPointCountT0Min;
		private int mAcpOpPointCountTC = AcpOpPointCountTCMin;
		public const int AcpOpPointCountT0Min = 1;
		public const int AcpOpPointCountT0Max = 2;
		public const int AcpOpPointCountTCMin = 1;
		public const int AcpOpPointCountTCMax = 2;

		/// <summary>
		/// Changing either count rebuilds the op-point list at once through GetAcpOpPoints. The
		/// counts must not exceed the array lengths of 2, because the rebuild indexes _acpT0 and
		/// _acpTC directly with them.
		/// </summary>
		public int AcpOpPointCountT0 { get { return mAcpOpPointCountT0; } set { if (value != mAcpOpPointCountT0) { mAcpOpPointCountT0 = value; GetAcpOpPoints(); } } }
		public int AcpOpPointCountTC { get { return mAcpOpPointCountTC; } set { if (value != mAcpOpPointCountTC) { mAcpOpPointCountTC = value; GetAcpOpPoints(); } } }
		/// <summary>
		/// The number of grid points, for example 2 × 2 = 4 when both axes use two temperatures.
		/// </summary>
		public int AcpOpPointCount { get { return AcpOpPointCountT0 * AcpOpPointCountTC; } }

		/// <summary>
		/// Plain array access with no bounds check: an index outside 0..1 throws
		/// IndexOutOfRangeException. The setters rebuild the op-point list after every write.
		/// </summary>
		public double GetAcpT0(int index)
		{
			return _acpT0[index];
		}
		public void SetAcpT0(int index, double value)
		{
			_acpT0[index] = value;
			GetAcpOpPoints();
		}
		public double GetAcpTC(int index)
		{
			return _acpTC[index];
		}
		public void SetAcpTC(int index, double value)
		{
			_acpTC[index] = value;
			GetAcpOpPoints();
		}

		/// <summary>
		/// Builds the grid of evaporating and condensing temperatures with the evaporating index on
		/// the outer loop. The method also clears SelPerOpPoints and refills it with one entry per
		/// grid point, each with load and weight 0. Any load or weight previously set through
		/// SetSelPerOpPoints is lost. With both counts at 2 and the default temperatures, the rows
		/// are (-10, 40), (-10, 50), (-30, 40), (-30, 50). The same row order is used by
		/// GetAcpOpPointNames.
		/// </summary>
		public double[,] GetAcpOpPoints()
		{
			double[,] opPoints = new double[AcpOpPointCountT0 * AcpOpPointCountTC, 2];
			selPerOpPoints.Clear();
			int index = 0;
			for (int t0 = 0; t0 < AcpOpPointCountT0; t0++)
			{
				for (int tc = 0; tc < AcpOpPointCountTC; tc++)
				{
					opPoints[index, 0] = GetAcpT0(t0);
					opPoints[index, 1] = GetAcpTC(tc);
					selperoppointdata oppnt = new selperoppointdata();
					oppnt.Load = 0.0;
					oppnt.Temp0 = opPoints[index, 0];
					oppnt.TempCA = opPoints[index, 1];
					oppnt.Wght = 0.0;
					selPerOpPoints.Add(oppnt);
					index++;
				}
			}
			// Keeps NumbOfOpPoints equal to the rebuilt list size. Its setter fires
			// NumbOfOpPointsChanged only when that count actually changes.
			NumbOfOpPoints = selPerOpPoints.Count;
			return opPoints;
		}

		/// <summary>
		/// Labels each grid point with a digit for the evaporating-temperature index followed by a
		/// letter for the condensing-temperature index. The loops match GetAcpOpPoints, so label i
		/// belongs to row i of its result.
		/// </summary>
		public string[] GetAcpOpPointNames()
		{
			string[] names = new string[AcpOpPointCountT0 * AcpOpPointCountTC];
			int index = 0;
			for (int t0 = 0; t0 < AcpOpPointCountT0; t0++)
			{
				// Character arithmetic: index 0 gives '1' and index 1 gives '2'. In the inner
				// loop, 0 gives 'A' and 1 gives 'B'. Two by two counts therefore produce "1A",
				// "1B", "2A", "2B".
				char t0Char = (char)('1' + t0);
				for (int tc = 0; tc < AcpOpPointCountTC; tc++)
				{
					char tcChar = (char)('A' + tc);
					names[index] = string.Format("{0}{1}", t0Char, tcChar);
					index++;
				}
			}
			return names;
		}

		public string AcpOilSeparator { get; set; } = AcpOilSeparatorDefault;
		public const string AcpOilSeparatorDefault = "Auto";

		public string AcpOilCooler { get; set; } = AcpOilCoolerDefault;
		public const string AcpOilCoolerDefault = "Auto";

		public enCoolant AcpOilCoolerCoolant { get; set; } = AcpOilCoolerCoolantDefault;
		public const enCoolant AcpOilCoolerCoolantDefault = enCoolant.Water;

		public double AcpOilCoolerCoolantInletTemp { get; set; } = AcpOilCoolerCoolantInletTempDefaultSi;
		public const double AcpOilCoolerCoolantInletTempDefaultSi = 30; // °C
		public const double AcpOilCoolerCoolantInletTempDefaultIp = 86; // °F

		public double AcpOilCoolerCoolantOutletTemp { get; set; } = AcpOilCoolerCoolantOutletTempDefaultSi;
		public const double AcpOilCoolerCoolantOutletTempDefaultSi = 35; // °C
		public const double AcpOilCoolerCoolantOutletTempDefaultIp = 95; // °F

		public double AcpOilCoolerCoolantVolumeFlow { get; set; } = AcpOilCoolerCoolantVolumeFlowDefaultSi;
		/// <summary>
		/// The SI value 10 is also the default for several CO2 capacities and temperatures in this
		/// class: InitCo2HcCapacity and the CO2 and CO2-parallel upgrade blocks all assign it.
		/// </summary>
		public const double AcpOilCoolerCoolantVolumeFlowDefaultSi = 10; // l/h
		public const double AcpOilCoolerCoolantVolumeFlowDefaultIp = 6;  // ft³/h
		public enAcpOilCoolerFlag AcpOilCoolerCoolantFlag { get; set; } = AcpOilCoolerCoolantFlagDefault;
		public const enAcpOilCoolerFlag AcpOilCoolerCoolantFlagDefault = enAcpOilCoolerFlag.OutletTemp;

		public enSubcMethod AcpSubcoolingMethod { get; set; } = AcpSubcoolingMethodDefault;
		public const enSubcMethod AcpSubcoolingMethodDefault = enSubcMethod.openECO;

		#endregion

		#region HELICOM

		/// <summary>
		/// The HELICOM settings are plain auto-properties without events. Each initializer refers
		/// to its Default constant, so the starting value is defined in one place.
		/// </summary>
		public enHELICOMApplication HelicomApplicationType { get; set; } = HelicomApplicationTypeDefault;
		public const enHELICOMApplication HelicomApplicationTypeDefault = enHELICOMApplication.DataCenterCooling;

		public enHELICOMSlider HelicomSliderType { get; set; } = HelicomSliderTypeDefault;
		public const enHELICOMSlider HelicomSliderTypeDefault = enHELICOMSlider.ViSlider;

		public enHELICOMViSetup HelicomViSetupType { get; set; } = HelicomViSetupTypeDefault;
		public const enHELICOMViSetup HelicomViSetupTypeDefault = enHELICOMViSetup.C;

		public enHELICOMVolumeDisplacement HelicomVolumeDisplacement { get; set; } = VolumeDisplacementDefault;
		public const enHELICOMVolumeDisplacement VolumeDisplacementDefault = enHELICOMVolumeDisplacement.Size0;

		public enHELICOMMotorVersion HelicomMotorVersionType { get; set; } = HelicomMotorVersionTypeDefault;
		public const enHELICOMMotorVersion HelicomMotorVersionTypeDefault = enHELICOMMotorVersion.V3;

		public double HelicomFrequency { get; set; } = HelicomFrequencyDefault;
		public const double HelicomFrequencyDefault = 100.0;

		#endregion

		#region CalcClass_SPT
		/// <summary>
		/// Safe to call repeatedly. It creates a list that is null, which can happen after a load,
		/// then appends blank entries until each list holds ten. Entries that already exist are
		/// never replaced or trimmed.
		/// </summary>
		private void InitCompressorData()
		{
			if (selPerCompr1 == null) selPerCompr1 = new List<selpercomprdata>();
			while (selPerCompr1.Count < 10) { selPerCompr1.Add(new selpercomprdata()); }
			if (selPerCompr2 == null) selPerCompr2 = new List<selpercomprdata>();
			while (selPerCompr2.Count < 10) { selPerCompr2.Add(new selpercomprdata()); }
		}

		int numbOfCompr1 = 0;
		[field: NonSerialized] public event EventHandler NumbOfCompr1Changed;
		public int NumbOfCompr1 { get { return numbOfCompr1; } set { if (numbOfCompr1 != value) { numbOfCompr1 = value; FireChangeEvent(NumbOfCompr1Changed); } } }

		int numbOfCompr2 = 0;
		[field: NonSerialized] public event EventHandler NumbOfCompr2Changed;
		public int NumbOfCompr2 { get { return numbOfCompr2; } set { if (numbOfCompr2 != value) { numbOfCompr2 = value; FireChangeEvent(NumbOfCompr2Changed); } } }

		/// <summary>
		/// Any circle number other than 2 reads circuit 1, so 0 or 3 silently map to the first
		/// circuit.
		/// </summary>
		public int GetNumbOfCompr(int circle)
		{
			return (circle == 2) ? numbOfCompr2 : numbOfCompr1;
		}

		/// <summary>
		/// Works only for circle 1 or 2, and only when the count actually changes. In that case the
		/// existing entries are re-weighted. The first count entries get an equal Part share of
		/// 100, rounded to one decimal, and all later entries get 0. If the count is unchanged or
		/// the circle is neither 1 nor 2, itemCount stays 0 and nothing is touched.
		/// </summary>
		public void SetNumbOfCompr(int circle, int count)
		{
			int itemCount = 0;
			if (circle == 1 && numbOfCompr1 != count)
			{
				numbOfCompr1 = count;
				FireChangeEvent(NumbOfCompr1Changed);
				itemCount = selPerCompr1.Count;
			}
			if (circle == 2 && numbOfCompr2 != count)
			{
				numbOfCompr2 = count;
				FireChangeEvent(NumbOfCompr2Changed);
				itemCount = selPerCompr2.Count;
			}
			// Freq neu berechnen
			if (itemCount > 0)
			{
				// For count 3 this is Math.Round(33.33…, 1) = 33.3, so three entries get 33.3 and
				// the rest 0. For count 0 the division gives infinity, but the condition i < 0
				// never holds, so every entry gets 0.
				double frequ = Math.Round(100.0 / count, 1);
				for (int i = 0; i < itemCount; i++)
				{
					// Takes a clone, changes its Part, and passes it back through SetSelPerCompr.
					// The stored entry is replaced only if IsNotEqual reports a difference, and
					// that call raises SelPerCompr1Changed or SelPerCompr2Changed.
					var data = GetSelPerCompr(i, circle);
					if (i < count)
						data.Part = frequ;
					else
						data.Part = 0.0;
					SetSelPerCompr(data, i, circle);
				}
			}
		}

		// note: GetSelPerCompr() and SetSelPerCompr() are serialized to LastUsedParameters
		public List<selpercomprdata> selPerCompr1 { get; set; } = new List<selpercomprdata>();
		[field: NonSerialized] public event EventHandler SelPerCompr1Changed;
		public List<selpercomprdata> selPerCompr2 { get; set; } = new List<selpercomprdata>();
		[field: NonSerialized] public event EventHandler SelPerCompr2Changed;

		/// <summary>
		/// Returns a copy, so changing the result does not alter stored data; write it back with
		/// SetSelPerCompr. Any circle other than 2 reads circuit 1. An index outside the list
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public selpercomprdata GetSelPerCompr(int index = 0, int circle = 1)
		{
			if (circle == 2)
				return selPerCompr2[index].Clone();
			return selPerCompr1[index].Clone();
		}

		/// <summary>
		/// Stores the caller's instance itself, not a copy, and fires the circuit's event only when
		/// IsNotEqual reports a difference. IsNotEqual ignores LastCtype, so a data object that
		/// differs only in LastCtype is not stored.
		/// </summary>
		public void SetSelPerCompr(selpercomprdata data, int index = 0, int circle = 1)
		{
			if (circle == 2)
			{
				if (selPerCompr2[index].IsNotEqual(data))
				{
					selPerCompr2[index] = data;
					FireChangeEvent(SelPerCompr2Changed);
				}
			}
			else
			{
				if (selPerCompr1[index].IsNotEqual(data))
				{
					selPerCompr1[index] = data;
					FireChangeEvent(SelPerCompr1Changed);
				}
			}
		}

		public int GetSelPerComprArrayCount(int circle = 1)
		{
			return circle == 2 ? selPerCompr2.Count : selPerCompr1.Count;
		}

		string comprType = "";
		[field: NonSerialized] public event EventHandler ComprTypeChanged;
		/// <summary>
		/// Reads and writes selPerCompr1[0] in place. The comprType field is not used by this
		/// property; SetValuesOnDeserialized copies a non-empty stored comprType into the first
		/// entry through this setter.
		/// </summary>
		public string ComprType { get { return selPerCompr1[0].Ctype; } set { if (selPerCompr1[0].Ctype != value) { selPerCompr1[0].Ctype = value; FireChangeEvent(ComprTypeChanged); } } }

		string techData_SelectedType = "";
		[field: NonSerialized] public event EventHandler techData_SelectedTypeChanged;
		public string TechData_SelectedType { get { return techData_SelectedType; } set { if (techData_SelectedType != value) { techData_SelectedType = value; FireChangeEvent(techData_SelectedTypeChanged); } } }

		string techData_SelectedType2 = "";
		[field: NonSerialized] public event EventHandler techData_SelectedType2Changed;
		public string TechData_SelectedType2 { get { return techData_SelectedType2; } set { if (techData_SelectedType2 != value) { techData_SelectedType2 = value; FireChangeEvent(techData_SelectedType2Changed); } } }

		string techData_SelectedType3 = "";
		[field: NonSerialized] public event EventHandler techData_SelectedType3Changed;
		public string TechData_SelectedType3 { get { return techData_SelectedType3; } set { if (techData_SelectedType3 != value) { techData_SelectedType3 = value; FireChangeEvent(techData_SelectedType3Changed); } } }

		/// <summary>
		/// Not stored, so after a load this field holds null: the formatter runs neither
		/// constructors nor field initializers. The getter turns null into an empty string and
		/// keeps it, so callers never see null. This property raises no event.
		/// </summary>
		[NonSerialized()]
		string techData_SelectedType4 = "";
 		public string TechData_SelectedType4 { get { if (techData_SelectedType4 == null) techData_SelectedType4 = ""; return techData_SelectedType4; } set { if (techData_SelectedType4 != value) { techData_SelectedType4 = value; } } }

		string techData_SelectedDraw = "";
		[field: NonSerialized] public event EventHandler techData_SelectedDrawChanged;
		public string TechData_SelectedDraw { get { return techData_SelectedDraw; } set { if (techData_SelectedDraw != value) { techData_SelectedDraw = value; FireChangeEvent(techData_SelectedDrawChanged); } } }

		public int SelectedLimitDrawing { get; set; }
		public int SelectedLimitDrawing_LT { get; set; }
		public int SelectedLimitDrawing_MT { get; set; }
		public int SelectedLimitDrawing_PA { get; set; }
		public int SelectedLimitDrawing_EJ { get; set; }

		string limits_SelectedDiagr = "";
		[field: NonSerialized] public event EventHandler limits_SelectedDiagrChanged;
		public string Limits_SelectedDiagr { get { return limits_SelectedDiagr; } set { if (limits_SelectedDiagr != value) { limits_SelectedDiagr = value; FireChangeEvent(limits_SelectedDiagrChanged); } } }

		int schema_SelectedOpPoint = 1;
		[field: NonSerialized] public event EventHandler schema_SelectedOpPointChanged;
		public int Schema_SelectedOpPoint { get { return schema_SelectedOpPoint; } set { if (schema_SelectedOpPoint != value) { schema_SelectedOpPoint = value; FireChangeEvent(schema_SelectedOpPointChanged); } } }

		int schema_SelectedCircle = 1;
		[field: NonSerialized] public event EventHandler schema_SelectedCircleChanged;
		public int Schema_SelectedCircle { get { return schema_SelectedCircle; } set { if (schema_SelectedCircle != value) { schema_SelectedCircle = value; FireChangeEvent(schema_SelectedCircleChanged); } } }
		#endregion

		#region CalcClass_MWT

		bool withIQModule;
		[field: NonSerialized] public event EventHandler WithIQModuleChanged;
		public bool WithIQModule { get { return withIQModule; } set { if (withIQModule != value) { withIQModule = value; FireChangeEvent(WithIQModuleChanged); } } }

		bool inclOldTypes;
		[field: NonSerialized] public event EventHandler InclOldTypesChanged;
		public bool InclOldTypes { get { return inclOldTypes; } set { if (inclOldTypes != value) { inclOldTypes = value; FireChangeEvent(InclOldTypesChanged); } } }

		enRef refrigerant;
		[field: NonSerialized] public event EventHandler RefrigerantChanged;
		/// <summary>
		/// Before storing the new refrigerant, the previous one is written straight into
		/// lastRefrigerant. LastRefrigerantChanged is not raised on that path.
		/// </summary>
		public enRef Refrigerant { get { return refrigerant; } set { if (refrigerant != value) { lastRefrigerant = refrigerant; refrigerant = value; FireChangeEvent(RefrigerantChanged); } } }

		enHeatingFluid heatingFluid = enHeatingFluid.Wasser;
		[field: NonSerialized] public event EventHandler HeatingFluidChanged;
		public enHeatingFluid HeatingFluid { get { return heatingFluid; } set { if (heatingFluid != value) { heatingFluid = value; FireChangeEvent(HeatingFluidChanged); } } }

		string heatingFluidName = "";
		[field: NonSerialized] public event EventHandler HeatingFluidNameChanged;
		public string HeatingFluidName { get { return heatingFluidName; } set { if (heatingFluidName != value) { heatingFluidName = value; FireChangeEvent(HeatingFluidNameChanged); } } }

		/// <summary>
		/// NaN marks a fluid property as not yet set. NaN compares unequal to every value, itself
		/// included, so assigning NaN while the field is NaN still passes the check and fires the
		/// change event.
		/// </summary>
		double heatingFluidDensity = Double.NaN;
		[field: NonSerialized] public event EventHandler HeatingFluidDensityChanged;
		public double HeatingFluidDensity { get { return heatingFluidDensity; } set { if (heatingFluidDensity != value) { heatingFluidDensity = value; FireChangeEvent(HeatingFluidDensityChanged); } } }

		double heatingFluidThermCond = Double.NaN;
		[field: NonSerialized] public event EventHandler HeatingFluidThermCondChanged;
		public double HeatingFluidThermCond { get { return heatingFluidThermCond; } set { if (heatingFluidThermCond != value) { heatingFluidThermCond = value; FireChangeEvent(HeatingFluidThermCondChanged); } } }

		double heatingFluidSpecHeat = Double.NaN;
		[field: NonSerialized] public event EventHandler HeatingFluidSpecHeatChanged;
		public double HeatingFluidSpecHeat { get { return heatingFluidSpecHeat; } set { if (heatingFluidSpecHeat != value) { heatingFluidSpecHeat = value; FireChangeEvent(HeatingFluidSpecHeatChanged); } } }

		double heatingFluidDynVisc = Double.NaN;
		[field: NonSerialized] public event EventHandler HeatingFluidDynViscChanged;
		public double HeatingFluidDynVisc { get { return heatingFluidDynVisc; } set { if (heatingFluidDynVisc != value) { heatingFluidDynVisc = value; FireChangeEvent(HeatingFluidDynViscChanged); } } }

		double heatingFluidFreezP = Double.NaN;
		[field: NonSerialized] public event EventHandler HeatingFluidFreezPChanged;
		public double HeatingFluidFreezP { get { return heatingFluidFreezP; } set { if (heatingFluidFreezP != value) { heatingFluidFreezP = value; FireChangeEvent(HeatingFluidFreezPChanged); } } }

		enShellSide1 evapCapacity;
		[field: NonSerialized] public event EventHandler EvapCapacityChanged;
		/// <summary>
		/// The ShellSide1 property is backed by evapCapacity and raises EvapCapacityChanged.
		/// Listeners must subscribe to that event name to follow it.
		/// </summary>
		public enShellSide1 ShellSide1 { get { return evapCapacity; } set { if (evapCapacity != value) { evapCapacity = value; FireChangeEvent(EvapCapacityChanged); } } }
		string evaporatorModel = "SQD3509211-09-6037";
		[field: NonSerialized] public event EventHandler EvaporatorModelChanged;
		public string EvaporatorModel { get { return evaporatorModel; } set { if (evaporatorModel != value) { evaporatorModel = value; FireChangeEvent(EvaporatorModelChanged); } } }

		enAppVersion appVersion = enAppVersion.NominalData;
		[field: NonSerialized] public event EventHandler AppVersionChanged;
		public enAppVersion AppVersion { get { return appVersion; } set { if (appVersion != value) { appVersion = value; FireChangeEvent(AppVersionChanged); } } }

		enShellSide2 shellSide2;
		[field: NonSerialized] public event EventHandler ShellSide2Changed;
		public enShellSide2 ShellSide2 { get { return shellSide2; } set { if (shellSide2 != value) { shellSide2 = value; FireChangeEvent(ShellSide2Changed); } } }

		enShellSide3 shellSide3 = enShellSide3.Tout;
		[field: NonSerialized] public event EventHandler ShellSide3Changed;
		public enShellSide3 ShellSide3 { get { return shellSide3; } set { if (shellSide3 != value) { shellSide3 = value; FireChangeEvent(ShellSide3Changed); } } }

		enOilConcentrationMass oilConcentrationMass = enOilConcentrationMass.oilMass1;
		[field: NonSerialized] public event EventHandler OilConcentrationMassChanged;
		public enOilConcentrationMass OilConcentrationMass { get { return oilConcentrationMass; } set { if (oilConcentrationMass != value) { oilConcentrationMass = value; FireChangeEvent(OilConcentrationMassChanged); } } }

		double concentration;
		[field: NonSerialized] public event EventHandler ConcentrationChanged;
		public double Concentration { get { return concentration; } set { if (concentration != value) { concentration = value; FireChangeEvent(ConcentrationChanged); } } }

		double maxPressureDrop;
		[field: NonSerialized] public event EventHandler MaxPressureDropChanged;
		public double MaxPressureDrop { get { return maxPressureDrop; } set { if (maxPressureDrop != value) { maxPressureDrop = value; FireChangeEvent(MaxPressureDropChanged); } } }

		double subcooling;
		[field: NonSerialized] public event EventHandler SubcoolingChanged;
		public double Subcooling { get { return subcooling; } set { if (subcooling != value) { subcooling = value; FireChangeEvent(SubcoolingChanged); } } }

		double evapTempDew;
		[field: NonSerialized] public event EventHandler EvapTempDewChanged;
		public double EvapTempDew { get { return evapTempDew; } set { if (evapTempDew != value) { evapTempDew = value; FireChangeEvent(EvapTempDewChanged); } } }

		double evapTempStart;
		[field: NonSerialized] public event EventHandler EvapTempStartChanged;
		public double EvapTempStart { get { return evapTempStart; } set { if (evapTempStart != value) { evapTempStart = value; FireChangeEvent(EvapTempStartChanged); } } }

		double evapTempMean;
		[field: NonSerialized] public event EventHandler EvapTempMeanChanged;
		public double EvapTempMean { get { return evapTempMean; } set { if (evapTempMean != value) { evapTempMean = value; FireChangeEvent(EvapTempMeanChanged); } } }

		double superheating = 5.0;
		[field: NonSerialized] public event EventHandler SuperheatingChanged;
		public double Superheating { get { return superheating; } set { if (superheating != value) { superheating = value; FireChangeEvent(SuperheatingChanged); } } }

		double maxHEXPressureDrop;
		[field: NonSerialized] public event EventHandler MaxHEXPressureDropChanged;
		public double MaxHEXPressureDrop { get { return maxHEXPressureDrop; } set { if (maxHEXPressureDrop != value) { maxHEXPressureDrop = value; FireChangeEvent(MaxHEXPressureDropChanged); } } }

		double foulingFactor;
		[field: NonSerialized] public event EventHandler FoulingFactorChanged;
		public double FoulingFactor { get { return foulingFactor; } set { if (foulingFactor != value) { foulingFactor = value; FireChangeEvent(FoulingFactorChanged); } } }

		double oilViscosity;
		[field: NonSerialized] public event EventHandler OilViscosityChanged;
		public double OilViscosity { get { return oilViscosity; } set { if (oilViscosity != value) { oilViscosity = value; FireChangeEvent(OilViscosityChanged); } } }

		enTubeMaterial tubeMaterial = enTubeMaterial.Cu;
		[field: NonSerialized] public event EventHandler TubeMaterialChanged;
		public enTubeMaterial TubeMaterial { get { return tubeMaterial; } set { if (tubeMaterial != value) { tubeMaterial = value; FireChangeEvent(TubeMaterialChanged); } } }

		enNumberOfCircuits numberOfCircuits = enNumberOfCircuits.Circuit2;
		[field: NonSerialized] public event EventHandler NumberOfCircuitsChanged;
		public enNumberOfCircuits NumberOfCircuits { get { return numberOfCircuits; } set { if (numberOfCircuits != value) { numberOfCircuits = value; FireChangeEvent(NumberOfCircuitsChanged); } } }

		enNumberOfCircuits numberOfActiveCircuits = enNumberOfCircuits.Circuit2;
		[field: NonSerialized] public event EventHandler NumberOfActiveCircuitsChanged;
		public enNumberOfCircuits NumberOfActiveCircuits { get { return numberOfActiveCircuits; } set { if (numberOfActiveCircuits != value) { numberOfActiveCircuits = value; FireChangeEvent(NumberOfActiveCircuitsChanged); } } }

		string shellSize = "";
		[field: NonSerialized] public event EventHandler ShellSizeChanged;
		public string ShellSize { get { return shellSize; } set { if (shellSize != value) { shellSize = value; FireChangeEvent(ShellSizeChanged); } } }

		bool maxShellSizeOp;
		[field: NonSerialized] public event EventHandler MaxShellSizeOpChanged;
		public bool MaxShellSizeOp { get { return maxShellSizeOp; } set { if (maxShellSizeOp != value) { maxShellSizeOp = value; FireChangeEvent(MaxShellSizeOpChanged); } } }

		string tubeLength = "";
		[field: NonSerialized] public event EventHandler TubeLengthChanged;
		public string TubeLength { get { return tubeLength; } set { if (tubeLength != value) { tubeLength = value; FireChangeEvent(TubeLengthChanged); } } }

		bool maxTubeLengthOp;
		[field: NonSerialized] public event EventHandler MaxTubeLengthOpChanged;
		public bool MaxTubeLengthOp { get { return maxTubeLengthOp; } set { if (maxTubeLengthOp != value) { maxTubeLengthOp = value; FireChangeEvent(MaxTubeLengthOpChanged); } } }

		string bundleType = "";
		[field: NonSerialized] public event EventHandler BundleTypeChanged;
		public string BundleType { get { return bundleType; } set { if (bundleType != value) { bundleType = value; FireChangeEvent(BundleTypeChanged); } } }

		string numberOfBaffle = "";
		[field: NonSerialized] public event EventHandler NumberOfBaffleChanged;
		public string NumberOfBaffle { get { return numberOfBaffle; } set { if (numberOfBaffle != value) { numberOfBaffle = value; FireChangeEvent(NumberOfBaffleChanged); } } }

		enBafflesOption bafflesOption;
		[field: NonSerialized] public event EventHandler BafflesOptionChanged;
		public enBafflesOption BafflesOption { get { return bafflesOption; } set { if (bafflesOption != value) { bafflesOption = value; FireChangeEvent(BafflesOptionChanged); } } }

		string distributor = "";
		[field: NonSerialized] public event EventHandler DistributorChanged;
		public string Distributor { get { return distributor; } set { if (distributor != value) { distributor = value; FireChangeEvent(DistributorChanged); } } }
		enFlowType flowType = enFlowType.Counter;
		[field: NonSerialized] public event EventHandler FlowTypeChanged;
		public enFlowType FlowType { get { return flowType; } set { if (flowType != value) { flowType = value; FireChangeEvent(FlowTypeChanged); } } }

		enNumberOfRefPasses numberOfRefPasses;
		[field: NonSerialized] public event EventHandler NumberOfRefPassesChanged;
		public enNumberOfRefPasses NumberOfRefPasses { get { return numberOfRefPasses; } set { if (numberOfRefPasses != value) { numberOfRefPasses = value; FireChangeEvent(NumberOfRefPassesChanged); } } }

		double teDewRange = 0.5;
		[field: NonSerialized] public event EventHandler TeDewRangeChanged;
		public double TeDewRange { get { return teDewRange; } set { if (teDewRange != value) { teDewRange = value; FireChangeEvent(TeDewRangeChanged); } } }

		double shellRange = 20.0;
		[field: NonSerialized] public event EventHandler ShellRangeChanged;
		public double ShellRange { get { return shellRange; } set { if (shellRange != value) { shellRange = value; FireChangeEvent(ShellRangeChanged); } } }

		enMethod unbalancedCircuitCalculation;
		[field: NonSerialized] public event EventHandler UnbalancedCircuitCalculationChanged;
		public enMethod UnbalancedCircuitCalculation { get { return unbalancedCircuitCalculation; } set { if (unbalancedCircuitCalculation != value) { unbalancedCircuitCalculation = value; FireChangeEvent(UnbalancedCircuitCalculationChanged); } } }

		double circuit1;
		[field: NonSerialized] public event EventHandler Circuit1Changed;
		public double Circuit1 { get { return circuit1; } set { if (circuit1 != value) { circuit1 = value; FireChangeEvent(Circuit1Changed); } } }

		double circuit2;
		[field: NonSerialized] public event EventHandler Circuit2Changed;
		public double Circuit2 { get { return circuit2; } set { if (circuit2 != value) { circuit2 = value; FireChangeEvent(Circuit2Changed); } } }

		double circuit3;
		[field: NonSerialized] public event EventHandler Circuit3Changed;
		public double Circuit3 { get { return circuit3; } set { if (circuit3 != value) { circuit3 = value; FireChangeEvent(Circuit3Changed); } } }

		double circuit4;
		[field: NonSerialized] public event EventHandler Circuit4Changed;
		public double Circuit4 { get { return circuit4; } set { if (circuit4 != value) { circuit4 = value; FireChangeEvent(Circuit4Changed); } } }

		bool flagFDP;
		[field: NonSerialized] public event EventHandler FlagFDPChanged;
		public bool FlagFDP { get { return flagFDP; } set { if (flagFDP != value) { flagFDP = value; FireChangeEvent(FlagFDPChanged); } } }

		enRef lastRefrigerant;
		[field: NonSerialized] public event EventHandler LastRefrigerantChanged;
		public enRef LastRefrigerant { get { return lastRefrigerant; } set { if (lastRefrigerant != value) { lastRefrigerant = value; FireChangeEvent(LastRefrigerantChanged); } } }

		#endregion

		#region CalcClass_BMT

		enCoolMedium coolingMedium = enCoolMedium.Wasser;
		[field: NonSerialized] public event EventHandler CoolingMediumChanged;
		public enCoolMedium CoolingMedium { get { return coolingMedium; } set { if (coolingMedium != value) { coolingMedium = value; FireChangeEvent(CoolingMediumChanged); } } }

		double waterConc;
		[field: NonSerialized] public event EventHandler WaterConcChanged;
		public double WaterConc { get { return waterConc; } set { if (waterConc != value) { waterConc = value; FireChangeEvent(WaterConcChanged); } } }

		double capacity;
		[field: NonSerialized] public event EventHandler CapacityChanged;
		public double Capacity { get { return capacity; } set { if (capacity != value) { capacity = value; FireChangeEvent(CapacityChanged); } } }

		// CO2 additional options
		double co2SideloadCapacity = 10.0;
		[field: NonSerialized] public event EventHandler Co2SideloadCapacityChanged;
		public double Co2SideloadCapacity { get { return co2SideloadCapacity; } set { if (co2SideloadCapacity != value) { co2SideloadCapacity = value; FireChangeEvent(Co2SideloadCapacityChanged); } } }

		double co2IwtTkStage = 10.0;
		[field: NonSerialized] public event EventHandler Co2IwtTkStageChanged;
		public double Co2IwtTkStage { get { return co2IwtTkStage; } set { if (co2IwtTkStage != value) { co2IwtTkStage = value; FireChangeEvent(Co2IwtTkStageChanged); } } }

		double[] capacityArray = new double[] { 100.0, 100.0 };
		[field: NonSerialized] public event EventHandler CapacityArrayChanged;
		/// <summary>
		/// The getter replaces a null array with {100, 100} and returns a clone. The setter detects
		/// a change either from a different length or from the first differing element, then stores
		/// a clone.
		/// </summary>
		public double[] CapacityArray
		{
			get { if (capacityArray == null) capacityArray = new double[] { 100.0, 100.0 }; return (double[])capacityArray.Clone(); }
			set
			{
				bool changed = value.Length != capacityArray.Length;
				if (!changed) for (int i = 0; i < value.Length; i++) if (capacityArray[i] != value[i]) { changed = true; break; }
				if (changed) { capacityArray = (double[])value.Clone(); FireChangeEvent(CapacityArrayChanged); }
			}
		}

		int[] comprCountArray = new int[] { 3, 3, 1, 1 };
		[field: NonSerialized] public event EventHandler ComprCountArrayChanged;
		public int[] ComprCountArray
		{
			// The getter pads to four counts from {3, 3, 1, 1}, keeping any leading stored values.
			// A save upgraded from below version 3 gets {3, 3, 1} on load and reads back as {3, 3,
			// 1, 1}. DiffComprTypes reads the field directly, without this padding, for the LT, MT
			// and PA stages.
			get { if (comprCountArray == null) comprCountArray = new int[] { 3, 3, 1, 1 }; if (comprCountArray.Length < 4) { int[] newValues = new int[] { 3, 3, 1, 1 }; for (int i = 0; i < comprCountArray.Length; i++) newValues[i] = comprCountArray[i]; comprCountArray = newValues; } return (int[])comprCountArray.Clone(); }
			set
			{
				bool changed = value.Length != comprCountArray.Length;
				if (!changed) for (int i = 0; i < value.Length; i++) if (comprCountArray[i] != value[i]) { changed = true; break; }
				if (changed) { comprCountArray = (int[])value.Clone(); FireChangeEvent(ComprCountArrayChanged); }
			}
		}

		/// <summary>
		/// One row per step and ten columns per row, one for each compressor slot. The ejector row
		/// is reached through enCO2Step.EJ. The getters and setters call AllocComprTypeArray first,
		/// so an array restored smaller from storage is grown before they use it.
		/// </summary>
		string[,] comprTypeArray = new string[4, 10];
		/// <summary>
		/// Grows the array only when it has fewer than four rows or fewer than ten columns. It
		/// copies the overlapping cells into a new 4×10 array, and the added cells stay null. A
		/// 3×10 array from an upgraded save becomes 4×10 with an empty fourth row. An array of at
		/// least 4×10 is left unchanged.
		/// </summary>
		private void AllocComprTypeArray()
		{
			if (comprTypeArray == null) comprTypeArray = new string[4, 10];
			int dim1 = comprTypeArray.GetLength(0);
			int dim2 = comprTypeArray.GetLength(1);
			if (dim1 < 4 || dim2 < 10)
			{
				string[,] newValues = new string[4, 10];
				for (int i = 0; i < 4 && i < dim1; i++)
					for (int k = 0; k < 10 && k < dim2; k++)
						newValues[i, k] = comprTypeArray[i, k];
				comprTypeArray = newValues;
			}
		}
		[field: NonSerialized] public event EventHandler ComprTypeArrayChanged;
		public string[,] ComprTypeArray
		{
			// Returns a clone, so writing into the result does not change stored types; assign it
			// back to ComprTypeArray instead.
			get	{ AllocComprTypeArray(); return (string[,])comprTypeArray.Clone(); }
			set
			{
				bool changed = false;
				AllocComprTypeArray();
				// Copies only the cells that both arrays share, writing them into the existing
				// array in place. Cells of value outside 4×10 are dropped, and stored cells that
				// value does not cover keep their old contents. The event fires once after the
				// loop if any cell differed.
				for (int i = 0; (i < value.GetLength(0)) && (i < comprTypeArray.GetLength(0)); i++) for (int k = 0; (k < value.GetLength(1)) && (k < comprTypeArray.GetLength(1)); k++) if (comprTypeArray[i, k] != value[i, k]) { changed = true; comprTypeArray[i, k] = value[i, k]; }
				if (changed) { FireChangeEvent(ComprTypeArrayChanged); }
			}
		}

		float[,] comprRatioArray = new float[3, 10];
		[field: NonSerialized] public event EventHandler ComprRatioArrayChanged;
		public float[,] ComprRatioArray
		{
			// The setter scans a fixed 3×10 block, so value must be at least that large. When a
			// difference is found, the whole value is cloned in.
			get { if (comprRatioArray == null) comprRatioArray = new float[3, 10]; return (float[,])comprRatioArray.Clone(); }
			set
			{
				bool changed = false;
				for (int i = 0; i < 3; i++) for (int k = 0; k < 10; k++) if (comprRatioArray[i, k] != value[i, k]) { changed = true; break; }
				if (changed) { comprRatioArray = (float[,])value.Clone(); FireChangeEvent(ComprRatioArrayChanged); }
			}
		}

		// restrict getting different comp. types to a CO2 step
		public enCO2Step DiffComprTypes_CO2Step { get; set; }
		SortedDictionary<string, string> diffComprTypes = new SortedDictionary<string, string>();
		/// <summary>
		/// Rebuilt from scratch on every read, so the result reflects the current state and callers
		/// may edit it freely. It stays empty under capacity preselection. In the CO2 module it
		/// gathers the types of the enabled LT, MT and PA stages, narrowed by
		/// DiffComprTypes_CO2Step, with each key mapped to itself. In parallel mode it gathers the
		/// types from both circuits, mapped to their texts. Otherwise it holds only ComprType. Keys
		/// are sorted, and the first occurrence of a duplicate type wins.
		/// </summary>
		public SortedDictionary<string, string> DiffComprTypes
		{
			get
			{
				diffComprTypes = new SortedDictionary<string, string>();
				if (!Flags_PreselCapa)
				{
					// The ejector row is never read here, so ejector types do not appear among the
					// different compressor types.
					if (modulID == enModulID.CO2)
					{
						// dict.Add() -> doppelte Einträge sind Fehler
						if (Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
						{
							if (DiffComprTypes_CO2Step == enCO2Step.undefined || DiffComprTypes_CO2Step == enCO2Step.LT)
							{
								int stage = (int)enCO2Step.LT;
								// Walks only the first comprCountArray[stage] slots of that
								// stage's row. The count must not exceed the ten columns of
								// comprTypeArray. Null cells are skipped.
								for (int k = 0; k < comprCountArray[stage]; k++)
								{
									string ct = comprTypeArray[stage, k];
									if (ct != null)
									{
										if (!diffComprTypes.ContainsKey(ct))
											diffComprTypes.Add(ct, ct);
									}
								}
							}
						}
						if (Co2EnabledStage.HasFlag(enCo2StageEnable.MT))
						{
							if (DiffComprTypes_CO2Step == enCO2Step.undefined || DiffComprTypes_CO2Step == enCO2Step.MT)
							{
								int stage = (int)enCO2Step.MT;
								for (int k = 0; k < comprCountArray[stage]; k++)
								{
									string ct = comprTypeArray[stage, k];
									if (ct != null)
									{
										if (!diffComprTypes.ContainsKey(ct))
											diffComprTypes.Add(ct, ct);
									}
								}
							}
						}
						// The PA stage joins only when PA is enabled and the step filter is
						// undefined or PA. It uses the same slot walk as LT and MT.
						if (Co2EnabledStage.HasFlag(enCo2StageEnable.PA) && (DiffComprTypes_CO2Step == enCO2Step.undefined || DiffComprTypes_CO2Step == enCO2Step.PA))
						{
							int stage = (int)enCO2Step.PA;
							for (int k = 0; k < comprCountArray[stage]; k++)
							{
								string ct = comprTypeArray[stage, k];
								if (ct != null)
								{
									if (!diffComprTypes.ContainsKey(ct))
										diffComprTypes.Add(ct, ct);
								}
							}
						}
					}
					else if (ModePAR)
					{
						// Only the active entries of each circuit count, up to NumbOfCompr1 and
						// NumbOfCompr2. A type already added from circuit 1 keeps circuit 1's
						// text.
						for (int i = 0; i < NumbOfCompr1; i++)
						{
							selpercomprdata scd = selPerCompr1[i];
							if (scd.Ctype != null)
							{
								if (!diffComprTypes.ContainsKey(scd.Ctype))
									diffComprTypes.Add(scd.Ctype, scd.Ctext);
							}
						}
						for (int i = 0; i < NumbOfCompr2; i++)
						{
							selpercomprdata scd = selPerCompr2[i];
							if (scd.Ctype != null)
							{
								if (!diffComprTypes.ContainsKey(scd.Ctype))
									diffComprTypes.Add(scd.Ctype, scd.Ctext);
							}
						}
					}
					else
					{
						// ComprType reads selPerCompr1[0].Ctype, which can be null for a blank
						// entry; in that case the dictionary stays empty.
						if (ComprType != null)
							diffComprTypes.Add(ComprType, ComprTypeTxt);
					}
				}
				return diffComprTypes;
			}
		}

		[field: NonSerialized] public event EventHandler ComprTypeTxtChanged;
		/// <summary>
		/// Like ComprType, this edits selPerCompr1[0] in place rather than through SetSelPerCompr,
		/// so SelPerCompr1Changed is not raised.
		/// </summary>
		public string ComprTypeTxt
		{
			get { return selPerCompr1[0].Ctext; }
			set { if (selPerCompr1[0].Ctext != value) { selPerCompr1[0].Ctext = value; FireChangeEvent(ComprTypeTxtChanged); } }
		}

		[NonSerialized()]
		private List<string> comprList = new List<string>();

		public List<string> ComprList
		{
			get { return comprList; }
			set { comprList = value; }
		}

		[field: NonSerialized] public event EventHandler LastComprTypeChanged;
		/// <summary>
		/// Stored on the first circuit-1 entry. Because IsNotEqual ignores LastCtype, this property
		/// is the way to change it.
		/// </summary>
		public string LastComprType { get { return selPerCompr1[0].LastCtype; } set { if (selPerCompr1[0].LastCtype != value) { selPerCompr1[0].LastCtype = value; FireChangeEvent(LastComprTypeChanged); } } }

		int numbOfOpPoints = 1;
		[field: NonSerialized] public event EventHandler NumbOfOpPointsChanged;
		public int NumbOfOpPoints
		{
			get { return numbOfOpPoints; }
			set	{ if (numbOfOpPoints != value) { numbOfOpPoints = value; FireChangeEvent(NumbOfOpPointsChanged); } }
		}

		/// <summary>
		/// A value type: GetSelPerOpPoints returns a copy, so a change takes effect only after it
		/// is passed back to SetSelPerOpPoints. Equality compares all four doubles exactly.
		/// </summary>
		[Serializable()]
		public struct selperoppointdata
		{
			public double Load;
			public double Temp0;
			public double TempCA;
			public double Wght;
			public bool IsEqual(selperoppointdata rhs)
			{
				return (Load == rhs.Load && Temp0 == rhs.Temp0 && TempCA == rhs.TempCA && Wght == rhs.Wght);
			}

			public bool IsNotEqual(selperoppointdata rhs)
			{
				return !IsEqual(rhs);
			}
		}

		List<selperoppointdata> selPerOpPoints = new List<selperoppointdata>();
		[field: NonSerialized] public event EventHandler SelPerOpPointsChanged;
		/// <summary>
		/// The setter compares references only. Assigning the same list instance after changing its
		/// contents does not fire SelPerOpPointsChanged. The getter hands out the live list, not a
		/// copy.
		/// </summary>
		public List<selperoppointdata> SelPerOpPoints
		{
			get
			{
				if (selPerOpPoints == null) selPerOpPoints = new List<selperoppointdata>();
				return selPerOpPoints;
			}
			set
			{
				if ((object)selPerOpPoints != (object)value) { selPerOpPoints = value; FireChangeEvent(SelPerOpPointsChanged); }
			}
		}
		public selperoppointdata GetSelPerOpPoints(int index)
		{
			return selPerOpPoints[index];
		}
		/// <summary>
		/// The stored point is replaced and the event fired only when at least one of the four
		/// values differs. An index outside the list throws ArgumentOutOfRangeException.
		/// </summary>
		public void SetSelPerOpPoints(int index, selperoppointdata oppnt)
		{
			if (selPerOpPoints[index].IsNotEqual(oppnt))
			{
				selPerOpPoints[index] = oppnt;
				FireChangeEvent(SelPerOpPointsChanged);
			}
		}

		int passCount = 2;
		[field: NonSerialized] public event EventHandler PassCountChanged;
		public int PassCount { get { return passCount; } set { if (passCount != value) { passCount = value; FireChangeEvent(PassCountChanged); } } }

		double temp0;
		[field: NonSerialized] public event EventHandler Temp0Changed;
		public double Temp0 { get { return temp0; } set { if (temp0 != value) { temp0 = value; FireChangeEvent(Temp0Changed); } } }

		double[] temp0Array = new double[] { 1.0, 1.0 };
		[field: NonSerialized] public event EventHandler Temp0ArrayChanged;
		/// <summary>
		/// The getter replaces a null array with {1.0, 1.0}. The arrays for condensing, suction and
		/// IWT temperatures follow the same null-default, clone-in and clone-out rules.
		/// </summary>
		public double[] Temp0Array
		{
			get { if (temp0Array == null) temp0Array = new double[] { 1.0, 1.0 }; return (double[])temp0Array.Clone(); }
			set
			{
				bool changed = value.Length != temp0Array.Length;
				if (!changed) for (int i = 0; i < value.Length; i++) if (temp0Array[i] != value[i]) { changed = true; break; }
				if (changed) { temp0Array = (double[])value.Clone(); FireChangeEvent(Temp0ArrayChanged); }
			}
		}

		double tempCond;
		[field: NonSerialized] public event EventHandler TempCondChanged;
		public double TempCond { get { return tempCond; } set { if (tempCond != value) { tempCond = value; FireChangeEvent(TempCondChanged); } } }

		double[] tempCondArray = new double[] { 1.0, 1.0 };
		[field: NonSerialized] public event EventHandler TempCondArrayChanged;
		public double[] TempCondArray
		{
			get { if (tempCondArray == null) tempCondArray = new double[] { 1.0, 1.0 }; return (double[])tempCondArray.Clone(); }
			set
			{
				bool changed = value.Length != tempCondArray.Length;
				if (!changed) for (int i = 0; i < value.Length; i++) if (tempCondArray[i] != value[i]) { changed = true; break; }
				if (changed) { tempCondArray = (double[])value.Clone(); FireChangeEvent(TempCondArrayChanged); }
			}
		}

		/// <summary>
		/// De-heat and subcooling arrays default to two zeros. A null array is replaced the same
		/// way, and the same change test applies.
		/// </summary>
		double[] tempDeheatArray = new double[2];
		[field: NonSerialized] public event EventHandler TempDeheatArrayChanged;
		public double[] TempDeheatArray
		{
			get { if (tempDeheatArray == null) tempDeheatArray = new double[2]; return (double[])tempDeheatArray.Clone(); }
			set
			{
				bool changed = value.Length != tempDeheatArray.Length;
				if (!changed) for (int i = 0; i < value.Length; i++) if (tempDeheatArray[i] != value[i]) { changed = true; break; }
				if (changed) { tempDeheatArray = (double[])value.Clone(); FireChangeEvent(TempDeheatArrayChanged); }
			}
		}

		double[] tempSubCoolIntArray = new double[2];
		[field: NonSerialized] public event EventHandler TempSubCoolIntChanged;
		public double[] TempSubCoolIntArray
		{
			get { if (tempSubCoolIntArray == null) tempSubCoolIntArray = new double[2]; return (double[])tempSubCoolIntArray.Clone(); }
			set
			{
				bool changed = value.Length != tempSubCoolIntArray.Length;
				if (!changed) for (int i = 0; i < value.Length; i++) if (tempSubCoolIntArray[i] != value[i]) { changed = true; break; }
				if (changed) { tempSubCoolIntArray = (double[])value.Clone(); FireChangeEvent(TempSubCoolIntChanged); }
			}
		}

		double[] tempSubCoolExtArray = new double[2];
		[field: NonSerialized] public event EventHandler TempSubCoolExtChanged;
		public double[] TempSubCoolExtArray
		{
			get { if (tempSubCoolExtArray == null) tempSubCoolExtArray = new double[2]; return (double[])tempSubCoolExtArray.Clone(); }
			set
			{
				bool changed = value.Length != tempSubCoolExtArray.Length;
				if (!changed) for (int i = 0; i < value.Length; i++) if (tempSubCoolExtArray[i] != value[i]) { changed = true; break; }
				if (changed) { tempSubCoolExtArray = (double[])value.Clone(); FireChangeEvent(TempSubCoolExtChanged); }
			}
		}

		double tempAmbient;
		[field: NonSerialized] public event EventHandler TempAmbientChanged;
		public double TempAmbient { get { return tempAmbient; } set { if (tempAmbient != value) { tempAmbient = value; FireChangeEvent(TempAmbientChanged); } } }

		double waterOutTempVol;
		[field: NonSerialized] public event EventHandler WaterOutTempVolChanged;
		public double WaterOutTempVol { get { return waterOutTempVol; } set { if (waterOutTempVol != value) { waterOutTempVol = value; FireChangeEvent(WaterOutTempVolChanged); } } }

		double waterOutTempVol2;
		[field: NonSerialized] public event EventHandler WaterOutTempVol2Changed;
		public double WaterOutTempVol2 { get { return waterOutTempVol2; } set { if (waterOutTempVol2 != value) { waterOutTempVol2 = value; FireChangeEvent(WaterOutTempVol2Changed); } } }

		double condPress = 0.0;
		[field: NonSerialized] public event EventHandler CondPressChanged;
		public double CondPress { get { return condPress; } set { if (condPress != value) { condPress = value; FireChangeEvent(CondPressChanged); } } }

		bool condPressManu = false;
		[field: NonSerialized] public event EventHandler CondPressManuChanged;
		public bool CondPressManu { get { return condPressManu; } set { if (condPressManu != value) { condPressManu = value; FireChangeEvent(CondPressManuChanged); } } }

		double tempSuction;
		[field: NonSerialized] public event EventHandler TempSuctionChanged;
		public double TempSuction { get { return tempSuction; } set { if (tempSuction != value) { tempSuction = value; FireChangeEvent(TempSuctionChanged); } } }

		double[] tempSuctionArray = new double[] { 1.0, 1.0 };
		[field: NonSerialized] public event EventHandler TempSuctionArrayChanged;
		public double[] TempSuctionArray
		{
			get { if (tempSuctionArray == null) tempSuctionArray = new double[] { 1.0, 1.0 }; return (double[])tempSuctionArray.Clone(); }
			set
			{
				bool changed = value.Length != tempSuctionArray.Length;
				if (!changed) for (int i = 0; i < value.Length; i++) if (tempSuctionArray[i] != value[i]) { changed = true; break; }
				if (changed) { tempSuctionArray = (double[])value.Clone(); FireChangeEvent(TempSuctionArrayChanged); }
			}
		}

		enSucTempMode sucTempMode = enSucTempMode.SuctionSuperheat;
		[field: NonSerialized] public event EventHandler SucTempModeChanged;
		public enSucTempMode SucTempMode { get { return sucTempMode; } set { if (sucTempMode != value) { sucTempMode = value; FireChangeEvent(SucTempModeChanged); } } }

		double tempLiquid;
		[field: NonSerialized] public event EventHandler TempLiquidChanged;
		public double TempLiquid { get { return tempLiquid; } set { if (tempLiquid != value) { tempLiquid = value; FireChangeEvent(TempLiquidChanged); } } }

		enLiqTempMode liqTempMode = enLiqTempMode.LiquidSubcooling;
		[field: NonSerialized] public event EventHandler LiqTempModeChanged;
		public enLiqTempMode LiqTempMode { get { return liqTempMode; } set { if (liqTempMode != value) { liqTempMode = value; FireChangeEvent(LiqTempModeChanged); } } }

		double tempLiquidSubc;
		[field: NonSerialized] public event EventHandler TempLiquidSubcChanged;
		public double TempLiquidSubc { get { return tempLiquidSubc; } set { if (tempLiquidSubc != value) { tempLiquidSubc = value; FireChangeEvent(TempLiquidSubcChanged); } } }

		enLiqTempSubcMode liqTempSubcMode = enLiqTempSubcMode.LiquidSubcSC;
		[field: NonSerialized] public event EventHandler LiqTempSubcModeChanged;
		public enLiqTempSubcMode LiqTempSubcMode { get { return liqTempSubcMode; } set { if (liqTempSubcMode != value) { liqTempSubcMode = value; FireChangeEvent(LiqTempSubcModeChanged); } } }

		double waterInTemp;
		[field: NonSerialized] public event EventHandler WaterInTempChanged;
		public double WaterInTemp { get { return waterInTemp; } set { if (waterInTemp != value) { waterInTemp = value; FireChangeEvent(WaterInTempChanged); } } }

		double dischargeGasTemp;
		[field: NonSerialized] public event EventHandler DischargeGasTempChanged;
		public double DischargeGasTemp { get { return dischargeGasTemp; } set { if (dischargeGasTemp != value) { dischargeGasTemp = value; FireChangeEvent(DischargeGasTempChanged); } } }

		enWaterOutTempVolMode waterOutTempVolMode;
		[field: NonSerialized] public event EventHandler WaterOutTempVolModeChanged;
		public enWaterOutTempVolMode WaterOutTempVolMode { get { return waterOutTempVolMode; } set { if (waterOutTempVolMode != value) { waterOutTempVolMode = value; FireChangeEvent(WaterOutTempVolModeChanged); } } }

		double fouling;
		[field: NonSerialized] public event EventHandler FoulingChanged;
		public double Fouling { get { return fouling; } set { if (fouling != value) { fouling = value; FireChangeEvent(FoulingChanged); } } }

		enCondTempCapMode condTempCapMode;
		[field: NonSerialized] public event EventHandler CondTempCapModeChanged;
		public enCondTempCapMode CondTempCapMode { get { return condTempCapMode; } set { if (condTempCapMode != value) { condTempCapMode = value; FireChangeEvent(CondTempCapModeChanged); } } }

		double tempDiffCond;
		[field: NonSerialized] public event EventHandler TempDiffCondChanged;
		public double TempDiffCond { get { return tempDiffCond; } set { if (tempDiffCond != value) { tempDiffCond = value; FireChangeEvent(TempDiffCondChanged); } } }

		enTempDiffCondMode tempDiffCondMode = enTempDiffCondMode.variabel;
		[field: NonSerialized] public event EventHandler TempDiffCondModeChanged;
		public enTempDiffCondMode TempDiffCondMode { get { return tempDiffCondMode; } set { if (tempDiffCondMode != value) { tempDiffCondMode = value; FireChangeEvent(TempDiffCondModeChanged); } } }

		double tempDiffSubc;
		[field: NonSerialized] public event EventHandler TempDiffSubcChanged;
		public double TempDiffSubc { get { return tempDiffSubc; } set { if (tempDiffSubc != value) { tempDiffSubc = value; FireChangeEvent(TempDiffSubcChanged); } } }

		double tempGasCooler;
		[field: NonSerialized] public event EventHandler TempGasCoolerChanged;
		public double TempGasCooler { get { return tempGasCooler; } set { if (tempGasCooler != value) { tempGasCooler = value; FireChangeEvent(TempGasCoolerChanged); } } }

		double tempUsefSuperh;
		[field: NonSerialized] public event EventHandler TempUsefSuperhChanged;
		public double TempUsefSuperh { get { return tempUsefSuperh; } set { if (tempUsefSuperh != value) { tempUsefSuperh = value; FireChangeEvent(TempUsefSuperhChanged); } } }

		double co2SideloadTempUsefSuperh = 10.0;
		[field: NonSerialized] public event EventHandler Co2SideloadTempUsefSuperhChanged;
		public double Co2SideloadTempUsefSuperh { get { return co2SideloadTempUsefSuperh; } set { if (co2SideloadTempUsefSuperh != value) { co2SideloadTempUsefSuperh = value; FireChangeEvent(Co2SideloadTempUsefSuperhChanged); } } }

		double[] tempUsefSuperhArray = new double[] { 1.0, 1.0, 1.0 };
		[field: NonSerialized] public event EventHandler TempUsefSuperhArrayChanged;
		/// <summary>
		/// Normalised to exactly three entries on every read. A null array becomes {1, 1, 1}. An
		/// array of any other length keeps up to its first three values and fills the rest with 1,
		/// so the stored two-entry array from an upgraded save reads back as {1, 1, 1}, and a
		/// four-entry array loses its last value.
		/// </summary>
		public double[] TempUsefSuperhArray
		{
			get
			{
				if (tempUsefSuperhArray == null) tempUsefSuperhArray = new double[] { 1.0, 1.0, 1.0 };
				else if (tempUsefSuperhArray.Length != 3)
				{
					double[] newArray = new double[] { 1.0, 1.0, 1.0 };
					if (tempUsefSuperhArray.Length > 0) newArray[0] = tempUsefSuperhArray[0];
					if (tempUsefSuperhArray.Length > 1) newArray[1] = tempUsefSuperhArray[1];
					if (tempUsefSuperhArray.Length > 2) newArray[2] = tempUsefSuperhArray[2];
					tempUsefSuperhArray = newArray;
				}
				return (double[])tempUsefSuperhArray.Clone();
			}
			set
			{
				bool changed = value.Length != tempUsefSuperhArray.Length;
				if (!changed) for (int i = 0; i < value.Length; i++) if (tempUsefSuperhArray[i] != value[i]) { changed = true; break; }
				if (changed) { tempUsefSuperhArray = (double[])value.Clone(); FireChangeEvent(TempUsefSuperhArrayChanged); }
			}
		}

		double[] tempIWTArray = new double[] { 1.0, 1.0 };
		[field: NonSerialized] public event EventHandler TempIWTArrayChanged;
		public double[] TempIWTArray
		{
			get { if (tempIWTArray == null) tempIWTArray = new double[] { 1.0, 1.0 }; return (double[])tempIWTArray.Clone(); }
			set
			{
				bool changed = value.Length != tempIWTArray.Length;
				if (!changed) for (int i = 0; i < value.Length; i++) if (tempIWTArray[i] != value[i]) { changed = true; break; }
				if (changed) { tempIWTArray = (double[])value.Clone(); FireChangeEvent(TempIWTArrayChanged); }
			}
		}

		double highPressure = 0.0;
		[field: NonSerialized] public event EventHandler HighPressureChanged;
		public double HighPressure { get { return highPressure; } set { if (highPressure != value) { highPressure = value; FireChangeEvent(HighPressureChanged); } } }

		double mediumPressure = 0.0;
		[field: NonSerialized] public event EventHandler MediumPressureChanged;
		public double MediumPressure { get { return mediumPressure; } set { if (mediumPressure != value) { mediumPressure = value; FireChangeEvent(MediumPressureChanged); } } }

		int motorID;
		[field: NonSerialized] public event EventHandler MotorIDChanged;
		public int MotorID { get { return motorID; } set { if (motorID != value) { motorID = value; FireChangeEvent(MotorIDChanged); } } }

		enPowerFrequence powerFrequence = enPowerFrequence.Hertz50;
		[field: NonSerialized] public event EventHandler PowerFrequenceChanged;
		public enPowerFrequence PowerFrequence { get { return powerFrequence; } set { if (powerFrequence != value) { powerFrequence = value; FireChangeEvent(PowerFrequenceChanged); } } }

		enMotorWindingType motorDesign;
		[field: NonSerialized] public event EventHandler MotorDesignChanged;
		public enMotorWindingType MotorDesign { get { return motorDesign; } set { if (motorDesign != value) { motorDesign = value; FireChangeEvent(MotorDesignChanged); } } }

		int motorVoltage;
		[field: NonSerialized] public event EventHandler MotorVoltageChanged;
		public int MotorVoltage { get { return motorVoltage; } set { if (motorVoltage != value) { motorVoltage = value; FireChangeEvent(MotorVoltageChanged); } } }

		enFCType fCType;
		[field: NonSerialized] public event EventHandler FCTypeChanged;
		/// <summary>
		/// FCType and PowerCtrlType keep each other in step. Setting Internal or External here
		/// assigns the matching FI control type. Any other value clears an FI control type back to
		/// None. The nested setter then assigns FCType again, but the field already holds the new
		/// value, so that inner assignment does nothing and the recursion stops after one round.
		/// </summary>
		public enFCType FCType
		{
			get { return fCType; }
			set
			{
				if (fCType != value)
				{
					fCType = value;
					switch (FCType)
					{
						case enFCType.Internal: PowerCtrlType = enPowCtrlType.FIInternal; break;
						case enFCType.External: PowerCtrlType = enPowCtrlType.FIExternal; break;
						// Only an FI control type is reset here. A CR step or stepless setting
						// stays as it is when the converter type changes.
						default: if (PowerCtrlType == enPowCtrlType.FIExternal || PowerCtrlType == enPowCtrlType.FIInternal) PowerCtrlType = enPowCtrlType.None; break;
					}
					FireChangeEvent(FCTypeChanged);
				}
			}
		}

		enPowCtrlType powerCtrlType = enPowCtrlType.None;
		[field: NonSerialized] public event EventHandler PowerCtrlTypeChanged;
		/// <summary>
		/// The reverse mapping: None and both CR types mean no frequency converter, and the FI
		/// types select internal or external. PowerCtrlTypeChanged fires after the nested FCType
		/// update, so handlers already see both values in step.
		/// </summary>
		public enPowCtrlType PowerCtrlType
		{
			get { return powerCtrlType; }
			set
			{
				if (powerCtrlType != value)
				{
					powerCtrlType = value;
					switch (powerCtrlType)
					{
						case enPowCtrlType.None:
						case enPowCtrlType.CRSteps:
						case enPowCtrlType.CRStepless: FCType = enFCType.WithoutFC; break;
						case enPowCtrlType.FIInternal: FCType = enFCType.Internal; break;
						case enPowCtrlType.FIExternal: FCType = enFCType.External; break;
					}
					FireChangeEvent(PowerCtrlTypeChanged);
				}
			}
		}
		enPowCtrlType[] powerCtrlTypeAry = new enPowCtrlType[] { enPowCtrlType.FIExternal, enPowCtrlType.FIExternal, enPowCtrlType.FIExternal };
		[field: NonSerialized] public event EventHandler PowerCtrlTypeAryChanged;
		/// <summary>
		/// The setter compares only the first three entries, so value must hold at least three. If
		/// any of those differ, the whole value is cloned in.
		/// </summary>
		public enPowCtrlType[] PowerCtrlTypeAry
		{
			get { if (powerCtrlTypeAry == null) powerCtrlTypeAry = new enPowCtrlType[3]; return (enPowCtrlType[])powerCtrlTypeAry.Clone(); }
			set
			{
				bool changed = false;
				for (int i = 0; i < 3; i++) if (powerCtrlTypeAry[i] != value[i]) { changed = true; break; }
				if (changed) { powerCtrlTypeAry = (enPowCtrlType[])value.Clone(); FireChangeEvent(PowerCtrlTypeAryChanged); }
			}
		}

		int fCTypeLT = 0;
		[field: NonSerialized] public event EventHandler FCTypeLTChanged;
		public int FCTypeLT { get { return fCTypeLT; } set { if (fCTypeLT != value) { fCTypeLT = value; FireChangeEvent(FCTypeLTChanged); } } }

		int fCMotorFrequence = 80;
		[field: NonSerialized] public event EventHandler FCMotorFrequenceChanged;
		public int FCMotorFrequence { get { return fCMotorFrequence; } set { if (fCMotorFrequence != value) { fCMotorFrequence = value; FireChangeEvent(FCMotorFrequenceChanged); } } }

		int[] fCMotorFrequAry = new int[3];
		[field: NonSerialized] public event EventHandler FMotorFrequAryChanged;
		/// <summary>
		/// Same three-entry comparison rule as PowerCtrlTypeAry. The initial array holds three
		/// zeros.
		/// </summary>
		public int[] FCMotorFrequAry
		{
			get { if (fCMotorFrequAry == null) fCMotorFrequAry = new int[3]; return (int[])fCMotorFrequAry.Clone(); }
			set
			{
				bool changed = false;
				for (int i = 0; i < 3; i++) if (fCMotorFrequAry[i] != value[i]) { changed = true; break; }
				if (changed) { fCMotorFrequAry = (int[])value.Clone(); FireChangeEvent(FMotorFrequAryChanged); }
			}
		}

		int fCVoltage = 0;
		[field: NonSerialized] public event EventHandler FCVoltageChanged;
		public int FCVoltage { get { return fCVoltage; } set { if (fCVoltage != value) { fCVoltage = value; FireChangeEvent(FCVoltageChanged); } } }

		int fCPowerFrequence = 0;
		[field: NonSerialized] public event EventHandler FCPowerFrequenceChanged;
		public int FCPowerFrequence { get { return fCPowerFrequence; } set { if (fCPowerFrequence != value) { fCPowerFrequence = value; FireChangeEvent(FCPowerFrequenceChanged); } } }

		int fCMaxVoltage = 0;
		[field: NonSerialized] public event EventHandler FCMaxVoltageChanged;
		public int FCMaxVoltage { get { return fCMaxVoltage; } set { if (fCMaxVoltage != value) { fCMaxVoltage = value; FireChangeEvent(FCMaxVoltageChanged); } } }

		double comprRPM = 0.0;
		[field: NonSerialized] public event EventHandler ComprRPMChanged;
		public double ComprRPM { get { return comprRPM; } set { if (comprRPM != value) { comprRPM = value; FireChangeEvent(ComprRPMChanged); } } }

		float motorRPM;
		[field: NonSerialized] public event EventHandler MotorRPMChanged;
		public float MotorRPM { get { return motorRPM; } set { if (motorRPM != value) { motorRPM = value; FireChangeEvent(MotorRPMChanged); } } }

		bool driveIndiv;
		[field: NonSerialized] public event EventHandler DriveIndivChanged;
		public bool DriveIndiv { get { return driveIndiv; } set { if (driveIndiv != value) { driveIndiv = value; FireChangeEvent(DriveIndivChanged); } } }

		enDriveType driveType;
		[field: NonSerialized] public event EventHandler DriveTypeChanged;
		public enDriveType DriveType { get { return driveType; } set { if (driveType != value) { driveType = value; FireChangeEvent(DriveTypeChanged); } } }

		int driveDiameter;
		[field: NonSerialized] public event EventHandler DriveDiameterChanged;
		public int DriveDiameter { get { return driveDiameter; } set { if (driveDiameter != value) { driveDiameter = value; FireChangeEvent(DriveDiameterChanged); } } }

		enOpMode opMode;
		[field: NonSerialized] public event EventHandler OpModeChanged;
		public enOpMode OpMode { get { return opMode; } set { if (opMode != value) { opMode = value; FireChangeEvent(OpModeChanged); } } }

		enOpMode[] opModeArray = new enOpMode[] { enOpMode.undefined, enOpMode.undefined, enOpMode.Ejec_Control, enOpMode.Ejec_Control };
		[field: NonSerialized] public event EventHandler OpModeArrayChanged;
		/// <summary>
		/// The getter pads to four modes. A shorter stored array keeps its leading entries, and the
		/// missing ones come from {undefined, undefined, undefined, Ejec_Control}. A three-entry
		/// array therefore reads back with Ejec_Control in slot 3.
		/// </summary>
		public enOpMode[] OpModeArray
		{
			get { if (opModeArray == null) opModeArray = new enOpMode[] { enOpMode.undefined, enOpMode.undefined, enOpMode.undefined, enOpMode.Ejec_Control }; if (opModeArray.Length < 4) { enOpMode[] newValues = new enOpMode[] { enOpMode.undefined, enOpMode.undefined, enOpMode.undefined, enOpMode.Ejec_Control }; for (int i = 0; i < opModeArray.Length; i++) newValues[i] = opModeArray[i]; opModeArray = newValues; } return (enOpMode[])opModeArray.Clone(); }
			set
			{
				bool changed = value.Length != opModeArray.Length;
				if (!changed) for (int i = 0; i < value.Length; i++) if (opModeArray[i] != value[i]) { changed = true; break; }
				if (changed) { opModeArray = (enOpMode[])value.Clone(); FireChangeEvent(OpModeArrayChanged); }
			}
		}

		enOpMode lastOpMode = enOpMode.Auto;
		[field: NonSerialized] public event EventHandler LastOpModeChanged;
		public enOpMode LastOpMode { get { return lastOpMode; } set { if (lastOpMode != value) { lastOpMode = value; FireChangeEvent(LastOpModeChanged); } } }

		enSubcMethod subcMethod;
		[field: NonSerialized] public event EventHandler SubcMethodChanged;
		public enSubcMethod SubcMethod { get { return subcMethod; } set { if (subcMethod != value) { subcMethod = value; FireChangeEvent(SubcMethodChanged); } } }

		float capReg = 100.0f;
		[field: NonSerialized] public event EventHandler CapRegChanged;
		public float CapReg { get { return capReg; } set { if (capReg != value) { capReg = value; FireChangeEvent(CapRegChanged); } } }
		#endregion

		#region CalcClass_TORDALIO specific

		/// <summary>
		/// Taking the event as a parameter means the null test and the call use the same delegate
		/// snapshot. The sender is this object, and the event args are null rather than
		/// EventArgs.Empty, so handlers must not dereference their second argument.
		/// </summary>
		private void FireChangeEvent(EventHandler ev)
		{
			if (ev != null)
				ev(this, null);
		}

		private float limitTrigger_CapReg;
		/// <summary>
		/// The trigger properties are plain stores: no change check and no event.
		/// </summary>
		public float LimitTrigger_CapReg
		{
			get { return limitTrigger_CapReg; }
			set { limitTrigger_CapReg = value; }
		}
		private bool rpmtrigger_std;
		public bool Rpmtrigger_std
		{
			get { return rpmtrigger_std; }
			set { rpmtrigger_std = value; }
		}
		private bool rpmtrigger_par;
		public bool Rpmtrigger_par
		{
			get { return rpmtrigger_par; }
			set { rpmtrigger_par = value; }
		}
		#endregion

		#region CalcClass_Output
		enAdditionalCooling coolingMethod;
		[field: NonSerialized] public event EventHandler CoolingMethodChanged;
		public enAdditionalCooling CoolingMethod { get { return coolingMethod; } set { if (coolingMethod != value) { coolingMethod = value; FireChangeEvent(CoolingMethodChanged); } } }

		enExternalOilCooling externalOilCoolingMethod;
		[field: NonSerialized] public event EventHandler ExternalOilCoolingMethodChanged;
		public enExternalOilCooling ExternalOilCoolingMethod { get { return externalOilCoolingMethod; } set { if (externalOilCoolingMethod != value) { externalOilCoolingMethod = value; FireChangeEvent(ExternalOilCoolingMethodChanged); } } }

		private double extOilCoolingMaxGasTemp = 80.0;
		[field: NonSerialized] public event EventHandler ExternalOilCoolingMaxGasTempChanged;
		public double ExternalOilCoolingMaxGasTemp { get { return extOilCoolingMaxGasTemp; } set { if (extOilCoolingMaxGasTemp != value) { extOilCoolingMaxGasTemp = value; FireChangeEvent(ExternalOilCoolingMaxGasTempChanged); } } }

		private double extOilCoolingOilInjectionTemp = 60.0;
		[field: NonSerialized] public event EventHandler ExternaltOilCoolingOilInjectionTempChanged;
		public double ExternaltOilCoolingOilInjectionTemp { get { return extOilCoolingOilInjectionTemp; } set { if (extOilCoolingOilInjectionTemp != value) { extOilCoolingOilInjectionTemp = value; FireChangeEvent(ExternaltOilCoolingOilInjectionTempChanged); } } }

		double tempMaxDischrg;
		[field: NonSerialized] public event EventHandler TempMaxDischrgChanged;
		public double TempMaxDischrg { get { return tempMaxDischrg; } set { if (tempMaxDischrg != value) { tempMaxDischrg = value; FireChangeEvent(TempMaxDischrgChanged); } } }

		List<string> capTab_Results = new List<string>();
		[field: NonSerialized] public event EventHandler CapTab_ResultsChanged;
		/// <summary>
		/// Like SelPerOpPoints, the setter compares references only. A null list is replaced with
		/// an empty one on read. The same applies to the two condensing-temperature lists below.
		/// </summary>
		public List<string> CapTab_Results { get { if (capTab_Results == null) capTab_Results = new List<string>(); return capTab_Results; } set { if ((object)capTab_Results != (object)value) { capTab_Results = value; FireChangeEvent(CapTab_ResultsChanged); } } }

		double capTab_Temp0_Start = 10.0;
		[field: NonSerialized] public event EventHandler CapTab_Temp0_StartChanged;
		public double CapTab_Temp0_Start { get { return capTab_Temp0_Start; } set { if (capTab_Temp0_Start != value) { capTab_Temp0_Start = value; FireChangeEvent(CapTab_Temp0_StartChanged); } } }

		double capTab_Temp0_Step = 5.0;
		[field: NonSerialized] public event EventHandler CapTab_Temp0_StepChanged;
		public double CapTab_Temp0_Step { get { return capTab_Temp0_Step; } set { if (capTab_Temp0_Step != value) { capTab_Temp0_Step = value; FireChangeEvent(CapTab_Temp0_StepChanged); } } }

		int capTab_Temp0_Count = 8;
		[field: NonSerialized] public event EventHandler CapTab_Temp0_CountChanged;
		public int CapTab_Temp0_Count { get { return capTab_Temp0_Count; } set { if (capTab_Temp0_Count != value) { capTab_Temp0_Count = value; FireChangeEvent(CapTab_Temp0_CountChanged); } } }

		List<double> capTab_TempCond_List = new List<double>();
		[field: NonSerialized] public event EventHandler CapTab_TempCond_List_Changed;
		public List<double> CapTab_TempCond_List { get { if (capTab_TempCond_List == null) capTab_TempCond_List = new List<double>(); return capTab_TempCond_List; } set { if ((object)capTab_TempCond_List != (object)value) { capTab_TempCond_List = value; FireChangeEvent(CapTab_TempCond_List_Changed); } } }

		List<double> capTab_TempCond = new List<double>();
		[field: NonSerialized] public event EventHandler CapTab_TempCond_Changed;
		public List<double> CapTab_TempCond { get { if (capTab_TempCond == null) capTab_TempCond = new List<double>(); return capTab_TempCond; } set { if ((object)capTab_TempCond != (object)value) { capTab_TempCond = value; FireChangeEvent(CapTab_TempCond_Changed); } } }

		string capTab_UnitSystem = "";
		/// <summary>
		/// The unit system, output and project fields below are plain stored values with no change
		/// events.
		/// </summary>
		public string CapTab_UnitSystem { get { return capTab_UnitSystem; } set { capTab_UnitSystem = value; } }

		string capTab_Extra = "";
		public string CapTab_Extra { get { return capTab_Extra; } set { capTab_Extra = value; } }

		bool output_Pages1 = true;
		public bool Output_Pages1 { get { return output_Pages1; } set { output_Pages1 = value; } }

		bool output_Pages2 = true;
		public bool Output_Pages2 { get { return output_Pages2; } set { output_Pages2 = value; } }

		bool output_Pages3 = true;
		public bool Output_Pages3 { get { return output_Pages3; } set { output_Pages3 = value; } }

		bool output_Pages4 = true;
		public bool Output_Pages4 { get { return output_Pages4; } set { output_Pages4 = value; } }

		bool output_Pages5 = true;
		public bool Output_Pages5 { get { return output_Pages5; } set { output_Pages5 = value; } }

		string output_Headline1 = "";
		public string Output_Headline1 { get { return output_Headline1; } set { output_Headline1 = value; } }

		string output_Headline2 = "";
		public string Output_Headline2 { get { return output_Headline2; } set { output_Headline2 = value; } }

		string output_Headline3 = "";
		public string Output_Headline3 { get { return output_Headline3; } set { output_Headline3 = value; } }

		int project_SelOpen = 0;
		public int Project_SelOpen { get { return project_SelOpen; } set { project_SelOpen = value; } }

		string project_Title = "";
		public string Project_Title { get { return project_Title; } set { project_Title = value; } }
		#endregion

		#region CalcClass_ACC

		enAccKind acc_Kind;
		[field: NonSerialized] public event EventHandler Acc_KindChanged;
		public enAccKind Acc_Kind { get { return acc_Kind; } set { if (acc_Kind != value) { acc_Kind = value; FireChangeEvent(Acc_KindChanged); } } }

		int acc_CompCount = 1;
		[field: NonSerialized] public event EventHandler Acc_CompCountChanged;
		public int Acc_CompCount { get { return acc_CompCount; } set { if (acc_CompCount != value) { acc_CompCount = value; FireChangeEvent(Acc_CompCountChanged); } } }
		string acc_Type = "";
		[field: NonSerialized] public event EventHandler Acc_TypeChanged;
		public string Acc_Type { get { return acc_Type; } set { if (acc_Type != value) { acc_Type = value; FireChangeEvent(Acc_TypeChanged); } } }
		enAccIP acc_IP = enAccIP.IP55;
		[field: NonSerialized] public event EventHandler Acc_IPChanged;
		public enAccIP Acc_IP { get { return acc_IP; } set { if (acc_IP != value) { acc_IP = value; FireChangeEvent(Acc_IPChanged); } } }
		double acc_TAmb = 32.0;
		[field: NonSerialized] public event EventHandler Acc_TAmbChanged;
		public double Acc_TAmb { get { return acc_TAmb; } set { if (acc_TAmb != value) { acc_TAmb = value; FireChangeEvent(Acc_TAmbChanged); } } }
		double acc_TWater = 27.0;
		[field: NonSerialized] public event EventHandler Acc_TWaterChanged;
		public double Acc_TWater { get { return acc_TWater; } set { if (acc_TWater != value) { acc_TWater = value; FireChangeEvent(Acc_TWaterChanged); } } }
		SortedDictionary<string, string> diffAccTypes = new SortedDictionary<string, string>();
		/// <summary>
		/// Rebuilt on every read: empty when acc_Type is null or empty, otherwise one entry mapping
		/// the type to itself.
		/// </summary>
		public SortedDictionary<string, string> DiffAccTypes
		{
			get
			{
				diffAccTypes = new SortedDictionary<string, string>();
				if (!string.IsNullOrEmpty(acc_Type))
					diffAccTypes.Add(acc_Type, acc_Type);
				return diffAccTypes;
			}
		}
		bool acc_CapaVol = true;												// true = Capacity, false = Volume
		[field: NonSerialized] public event EventHandler Acc_CapaVolChanged;
		public bool Acc_CapaVol { get { return acc_CapaVol; } set { if (acc_CapaVol != value) { acc_CapaVol = value; FireChangeEvent(Acc_CapaVolChanged); } } }
		double acc_Capa = 100.0;
		[field: NonSerialized] public event EventHandler Acc_CapaChanged;
		public double Acc_Capa { get { return acc_Capa; } set { if (acc_Capa != value) { acc_Capa = value; FireChangeEvent(Acc_CapaChanged); } } }
		double acc_Vol = 100.0;
		[field: NonSerialized] public event EventHandler Acc_VolChanged;
		public double Acc_Vol { get { return acc_Vol; } set { if (acc_Vol != value) { acc_Vol = value; FireChangeEvent(Acc_VolChanged); } } }
		int acc_SecOSCount = 1;
		[field: NonSerialized] public event EventHandler Acc_SecOSCountChanged;
		public int Acc_SecOSCount { get { return acc_SecOSCount; } set { if (acc_SecOSCount != value) { acc_SecOSCount = value; FireChangeEvent(Acc_SecOSCountChanged); } } }

		double acc_WorkCurr;
		[field: NonSerialized] public event EventHandler Acc_WorkCurrChanged;
		public double Acc_WorkCurr { get { return acc_WorkCurr; } set { if (acc_WorkCurr != value) { acc_WorkCurr = value; FireChangeEvent(Acc_WorkCurrChanged); } } }

		// Liquid receiver
		bool liquidReceiverEnabled = true;
		[field: NonSerialized] public event EventHandler LiquidReceiverEnabledChanged;
		public bool LiquidReceiverEnabled { get { return liquidReceiverEnabled; } set { if (value != liquidReceiverEnabled) { liquidReceiverEnabled = value; FireChangeEvent(LiquidReceiverEnabledChanged); } } }

		enAccOpPoints liquidReceiverSelectedOpPoint = enAccOpPoints.Auto;
		[field: NonSerialized] public event EventHandler LiquidReceiverSelectedOpPointChanged;
		public enAccOpPoints LiquidReceiverSelectedOpPoint { get { return liquidReceiverSelectedOpPoint; } set { if (value != liquidReceiverSelectedOpPoint) { liquidReceiverSelectedOpPoint = value; FireChangeEvent(LiquidReceiverSelectedOpPointChanged); } } }

		enAccKind liquidReceiverType = enAccKind.LiqReceiverHoriz;
		[field: NonSerialized] public event EventHandler LiquidReceiverTypeChanged;
		public enAccKind LiquidReceiverType { get { return liquidReceiverType; } set { if (value != liquidReceiverType) { liquidReceiverType = value; FireChangeEvent(LiquidReceiverTypeChanged); } } }

		double liquidReceiverCoolingPower = 6.78;
		[field: NonSerialized] public event EventHandler LiquidReceiverCoolingPowerChanged;
		public double LiquidReceiverCoolingPower { get { return liquidReceiverCoolingPower; } set { if (value != liquidReceiverCoolingPower) { liquidReceiverCoolingPower = value; FireChangeEvent(LiquidReceiverCoolingPowerChanged); } } }

		double liquidReceiverRefrigerantMass = 100.0;
		[field: NonSerialized] public event EventHandler LiquidReceiverRefrigerantMassChanged;
		public double LiquidReceiverRefrigerantMass { get { return liquidReceiverRefrigerantMass; } set { if (value != liquidReceiverRefrigerantMass) { liquidReceiverRefrigerantMass = value; FireChangeEvent(LiquidReceiverRefrigerantMassChanged); } } }

		enLiquidReceiverOption liquidReceiverSelectedOption = enLiquidReceiverOption.Auto;
		[field: NonSerialized] public event EventHandler LiquidReceiverSelectedOptionChanged;
		public enLiquidReceiverOption LiquidReceiverSelectedOption { get { return liquidReceiverSelectedOption; } set { if (value != liquidReceiverSelectedOption) { liquidReceiverSelectedOption = value; FireChangeEvent(LiquidReceiverSelectedOptionChanged); } } }

		/// <summary>
		/// Each accessory keeps ten type strings; the size comes from
		/// SERIALIZE_VERSION_EXT_FREQ_INV_ENH, whose value is 10. Indices 0 through 9 are valid for
		/// the Get/Set pairs.
		/// </summary>
		string[] liquidReceiverSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
		[field: NonSerialized] public event EventHandler LiquidReceiverSelectedTypeChanged;
		/// <summary>
		/// Never returns null. A null array is recreated, and an out-of-range index or an unset
		/// slot both give an empty string.
		/// </summary>
		public string GetLiquidReceiverSelectedType(int index)
		{
			if (liquidReceiverSelectedType == null) liquidReceiverSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
			string result = "";
			if (index >= 0 && index < liquidReceiverSelectedType.Length)
				result = liquidReceiverSelectedType[index] != null ? liquidReceiverSelectedType[index] : "";		// avoid returning null
			return result;
		}
		/// <summary>
		/// Out-of-range indices are ignored. This setter relies on the array already existing; the
		/// field initializer, the accessory upgrade block or an earlier Get call provides it.
		/// </summary>
		public void SetLiquidReceiverSelectedType(int index, string type)
		{
			if (index >= 0 && index < liquidReceiverSelectedType.Length)
			{
				if (liquidReceiverSelectedType[index] != type)
				{
					liquidReceiverSelectedType[index] = type;
					FireChangeEvent(LiquidReceiverSelectedTypeChanged);
				}
			}
		}

		// Motor coupling
		bool motorCouplingEnabled = true;
		[field: NonSerialized] public event EventHandler MotorCouplingEnabledChanged;
		public bool MotorCouplingEnabled { get { return motorCouplingEnabled; } set { if (value != motorCouplingEnabled) { motorCouplingEnabled = value; FireChangeEvent(MotorCouplingEnabledChanged); } } }

		enAccOpPoints motorCouplingSelectedOpPoint = enAccOpPoints.Auto;
		[field: NonSerialized] public event EventHandler MotorCouplingSelectedOpPointChanged;
		public enAccOpPoints MotorCouplingSelectedOpPoint { get { return motorCouplingSelectedOpPoint; } set { if (value != motorCouplingSelectedOpPoint) { motorCouplingSelectedOpPoint = value; FireChangeEvent(MotorCouplingSelectedOpPointChanged); } } }

		enEfficClass mC_EfficClass = enEfficClass.IE2;
		[field: NonSerialized] public event EventHandler MC_EfficClassChanged;
		public enEfficClass MC_EfficClass { get { return mC_EfficClass; } set { if (value != mC_EfficClass) { mC_EfficClass = value; FireChangeEvent(MC_EfficClassChanged); } } }

		enAccIP motorCouplingProtectionClass = enAccIP.IP55;
		[field: NonSerialized] public event EventHandler MotorCouplingProtectionClassChanged;
		/// <summary>
		/// This setter and ExtFIProtectionClass store and fire on every assignment, even when the
		/// value is unchanged.
		/// </summary>
		public enAccIP MotorCouplingProtectionClass
		{
			get { return motorCouplingProtectionClass; }
			set { motorCouplingProtectionClass = value; FireChangeEvent(MotorCouplingProtectionClassChanged); }
		}

		enAccIP extFIProtectionClass = enAccIP.IP55_66;
		[field: NonSerialized] public event EventHandler ExtFIProtectionClassChanged;
		public enAccIP ExtFIProtectionClass
		{
			get { return extFIProtectionClass; }
			set { extFIProtectionClass = value; FireChangeEvent(ExtFIProtectionClassChanged); }
		}

		string[] motorCouplingSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
		[field: NonSerialized] public event EventHandler MotorCouplingSelectedTypeChanged;
		public string GetMotorCouplingSelectedType(int index)
		{
			if (motorCouplingSelectedType == null) motorCouplingSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
			string result = "";
			if (index >= 0 && index < motorCouplingSelectedType.Length)
				result = motorCouplingSelectedType[index] != null ? motorCouplingSelectedType[index] : "";		// avoid returning null
			return result;
		}
		public void SetMotorCouplingSelectedType(int index, string type)
		{
			if (index >= 0 && index < motorCouplingSelectedType.Length)
			{
				if (motorCouplingSelectedType[index] != type)
				{
					motorCouplingSelectedType[index] = type;
					FireChangeEvent(MotorCouplingSelectedTypeChanged);
				}
			}
		}

		// Oil cooler
		bool oilCoolerEnabled = true;
		[field: NonSerialized] public event EventHandler OilCoolerEnabledChanged;
		public bool OilCoolerEnabled { get { return oilCoolerEnabled; } set { if (value != oilCoolerEnabled) { oilCoolerEnabled = value; FireChangeEvent(OilCoolerEnabledChanged); } } }

		enAccOpPoints oilCoolerSelectedOpPoint = enAccOpPoints.Auto;
		[field: NonSerialized] public event EventHandler OilCoolerSelectedOpPointChanged;
		public enAccOpPoints OilCoolerSelectedOpPoint { get { return oilCoolerSelectedOpPoint; } set { if (value != oilCoolerSelectedOpPoint) { oilCoolerSelectedOpPoint = value; FireChangeEvent(OilCoolerSelectedOpPointChanged); } } }

		enAccWaterTempDiff oilCoolerSelectedWaterTempDiff = enAccWaterTempDiff.Auto;
		[field: NonSerialized] public event EventHandler OilCoolerSelectedWaterTempDiffChanged;
		public enAccWaterTempDiff OilCoolerSelectedWaterTempDiff { get { return oilCoolerSelectedWaterTempDiff; } set { if (value != oilCoolerSelectedWaterTempDiff) { oilCoolerSelectedWaterTempDiff = value; FireChangeEvent(OilCoolerSelectedWaterTempDiffChanged); } } }

		double oilCoolerEnvrionmentTemperature = 32.0;
		[field: NonSerialized] public event EventHandler OilCoolerEnvrionmentChanged;
		public double OilCoolerEnvrionmentTemperature { get { return oilCoolerEnvrionmentTemperature; } set { if (value != oilCoolerEnvrionmentTemperature) { oilCoolerEnvrionmentTemperature = value; FireChangeEvent(OilCoolerEnvrionmentChanged); } } }

		double oilCoolerWaterTempDiff;
		[field: NonSerialized] public event EventHandler WilCoolerWaterTempDiffChanged;
		/// <summary>
		/// The oil cooler water temperature difference raises an event spelled
		/// WilCoolerWaterTempDiffChanged, and subscribers must use that name.
		/// </summary>
		public double OilCoolerWaterTempDiff { get { return oilCoolerWaterTempDiff; } set { if (value != oilCoolerWaterTempDiff) { oilCoolerWaterTempDiff = value; FireChangeEvent(WilCoolerWaterTempDiffChanged); } } }

		double oilCoolerWaterInletTemperature = 27.0;
		[field: NonSerialized] public event EventHandler OilCoolerWaterInletChanged;
		public double OilCoolerWaterInletTemperature { get { return oilCoolerWaterInletTemperature; } set { if (value != oilCoolerWaterInletTemperature) { oilCoolerWaterInletTemperature = value; FireChangeEvent(OilCoolerWaterInletChanged); } } }

		enAccKind oilCoolerType = enAccKind.OilCoolerAir;
		[field: NonSerialized] public event EventHandler OilCoolerTypeChanged;
		public enAccKind OilCoolerType { get { return oilCoolerType; } set { if (value != oilCoolerType) { oilCoolerType = value; FireChangeEvent(OilCoolerTypeChanged); } } }

		enSeries oilCoolerSeries = enSeries.Standard;
		[field: NonSerialized] public event EventHandler OilCoolerSeriesChanged;
		public enSeries OilCoolerSeries { get { return oilCoolerSeries; } set { if (value != oilCoolerSeries) { oilCoolerSeries = value; FireChangeEvent(OilCoolerSeriesChanged); } } }

		string[] oilCoolerSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
		[field: NonSerialized] public event EventHandler OilCoolerSelectedTypeChanged;
		public string GetOilCoolerSelectedType(int index)
		{
			if (oilCoolerSelectedType == null) oilCoolerSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
			string result = "";
			if (index >= 0 && index < oilCoolerSelectedType.Length)
				result = oilCoolerSelectedType[index] != null ? oilCoolerSelectedType[index] : "";		// avoid returning null
			return result;
		}
		public void SetOilCoolerSelectedType(int index, string type)
		{
			if (index >= 0 && index < oilCoolerSelectedType.Length)
			{
				if (oilCoolerSelectedType[index] != type)
				{
					oilCoolerSelectedType[index] = type;
					FireChangeEvent(OilCoolerSelectedTypeChanged);
				}
			}
		}

		private bool oilCoolerIncOldTypes;
		/// <summary>
		/// Stored without an event, so a change is not announced to listeners.
		/// </summary>
		public bool OilCoolerIncOldTypes { get { return oilCoolerIncOldTypes; } set { if (value != oilCoolerIncOldTypes) { oilCoolerIncOldTypes = value; } } }

		// Oil separator
		bool oilSeparatorEnabled = true;
		[field: NonSerialized] public event EventHandler OilSeparatorEnabledChanged;
		public bool OilSeparatorEnabled { get { return oilSeparatorEnabled; } set { if (value != oilSeparatorEnabled) { oilSeparatorEnabled = value; FireChangeEvent(OilSeparatorEnabledChanged); } } }

		enAccOpPoints oilSeparatorSelectedOpPoint = enAccOpPoints.Auto;
		[field: NonSerialized] public event EventHandler OilSeparatorSelectedOpPointChanged;
		public enAccOpPoints OilSeparatorSelectedOpPoint { get { return oilSeparatorSelectedOpPoint; } set { if (value != oilSeparatorSelectedOpPoint) { oilSeparatorSelectedOpPoint = value; FireChangeEvent(OilSeparatorSelectedOpPointChanged); } } }

		enAccOSDesign oilSeparatorDesign;
		[field: NonSerialized] public event EventHandler OilSeparatorDesignChanged;
		public enAccOSDesign OilSeparatorDesign { get { return oilSeparatorDesign; } set { if (value != oilSeparatorDesign) { oilSeparatorDesign = value; FireChangeEvent(OilSeparatorDesignChanged); } } }

		string[] oilSeparatorSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
		[field: NonSerialized] public event EventHandler OilSeparatorSelectedTypeChanged;
		public string GetOilSeparatorSelectedType(int index)
		{
			if (oilSeparatorSelectedType == null) oilSeparatorSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
			string result = "";
			if (index >= 0 && index < oilSeparatorSelectedType.Length)
				result = oilSeparatorSelectedType[index] != null ? oilSeparatorSelectedType[index] : "";		// avoid returning null
			return result;
		}
		public void SetOilSeparatorSelectedType(int index, string type)
		{
			if (index >= 0 && index < oilSeparatorSelectedType.Length)
			{
				if (oilSeparatorSelectedType[index] != type)
				{
					oilSeparatorSelectedType[index] = type;
					FireChangeEvent(OilSeparatorSelectedTypeChanged);
				}
			}
		}

		// Water cooled condenser
		bool waterCooledCondenserEnabled = true;
		[field: NonSerialized] public event EventHandler WaterCooledCondenserEnabledChanged;
		public bool WaterCooledCondenserEnabled { get { return waterCooledCondenserEnabled; } set { if (value != waterCooledCondenserEnabled) { waterCooledCondenserEnabled = value; FireChangeEvent(WaterCooledCondenserEnabledChanged); } } }

		bool waterCooledCondenserCombiUse = true;
		[field: NonSerialized] public event EventHandler WaterCooledCondenserCombiUseChanged;
		public bool WaterCooledCondenserCombiUse { get { return waterCooledCondenserCombiUse; } set { if (value != waterCooledCondenserCombiUse) { waterCooledCondenserCombiUse = value; FireChangeEvent(WaterCooledCondenserCombiUseChanged); } } }

		enAccOpPoints waterCooledCondenserSelectedOpPoint = enAccOpPoints.Auto;
		[field: NonSerialized] public event EventHandler WaterCooledCondenserSelectedOpPointChanged;
		public enAccOpPoints WaterCooledCondenserSelectedOpPoint { get { return waterCooledCondenserSelectedOpPoint; } set { if (value != waterCooledCondenserSelectedOpPoint) { waterCooledCondenserSelectedOpPoint = value; FireChangeEvent(WaterCooledCondenserSelectedOpPointChanged); } } }

		string[] waterCooledCondenserSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
		[field: NonSerialized] public event EventHandler WaterCooledCondenserSelectedTypeChanged;
		public string GetWaterCooledCondenserSelectedType(int index)
		{
			if (waterCooledCondenserSelectedType == null) waterCooledCondenserSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
			string result = "";
			if (index >= 0 && index < waterCooledCondenserSelectedType.Length)
				result = waterCooledCondenserSelectedType[index] != null ? waterCooledCondenserSelectedType[index] : "";		// avoid returning null
			return result;
		}
		public void SetWaterCooledCondenserSelectedType(int index, string type)
		{
			if (index >= 0 && index < waterCooledCondenserSelectedType.Length)
			{
				if (waterCooledCondenserSelectedType[index] != type)
				{
					waterCooledCondenserSelectedType[index] = type;
					FireChangeEvent(WaterCooledCondenserSelectedTypeChanged);
				}
			}
		}

		// External frequency inverter
		bool extFrequInverterEnabled = true;
		[field: NonSerialized] public event EventHandler ExtFrequInverterEnabledChanged;
		public bool ExtFrequInverterEnabled { get { return extFrequInverterEnabled; } set { if (value != extFrequInverterEnabled) { extFrequInverterEnabled = value; FireChangeEvent(ExtFrequInverterEnabledChanged); } } }

		private bool extFrequInverterIncOldTypes;
		[field: NonSerialized] public event EventHandler ExtFrequInverterIncOldTypesChanegd;
		public bool ExtFrequInverterIncOldTypes { get { return extFrequInverterIncOldTypes; } set { if (value != extFrequInverterIncOldTypes) { extFrequInverterIncOldTypes = value; FireChangeEvent(ExtFrequInverterIncOldTypesChanegd); } } }

		enAccOpPoints extFrequInverterSelectedOpPoint = enAccOpPoints.Auto;
		[field: NonSerialized] public event EventHandler ExtFrequInverterSelectedOpPointChanged;
		public enAccOpPoints ExtFrequInverterSelectedOpPoint { get { return extFrequInverterSelectedOpPoint; } set { if (value != extFrequInverterSelectedOpPoint) { extFrequInverterSelectedOpPoint = value; FireChangeEvent(ExtFrequInverterSelectedOpPointChanged); } } }

		private double efiTempAmbient = 32.0;
		[field: NonSerialized] public event EventHandler EfiTempAmbientChanged;
		public double EfiTempAmbient { get { return efiTempAmbient; } set { if (value != efiTempAmbient) { efiTempAmbient = value; FireChangeEvent(EfiTempAmbientChanged); } } }

		private double efiSeaHeight;
		[field: NonSerialized] public event EventHandler EfiSeaHeightChanged;
		public double EfiSeaHeight { get { return efiSeaHeight; } set { if (value != efiSeaHeight) { efiSeaHeight = value; FireChangeEvent(EfiSeaHeightChanged); } } }

		/// <summary>
		/// A public auto-property whose backing field is stored like the private accessory arrays.
		/// Because callers can assign null, both Get and Set recreate the array when it is missing.
		/// </summary>
		public string[] extFrequInverterSelectedType { get; set; } = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
		[field: NonSerialized] public event EventHandler ExtFrequInverterSelectedTypeChanged;
		public string GetExtFrequInverterSelectedType(int index)
		{
			if (extFrequInverterSelectedType == null) extFrequInverterSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
			string result = "";
			if (index >= 0 && index < extFrequInverterSelectedType.Length)
				result = extFrequInverterSelectedType[index] != null ? extFrequInverterSelectedType[index] : "";		// avoid returning null
			return result;
		}
		public void SetExtFrequInverterSelectedType(int index, string type)
		{
			if (extFrequInverterSelectedType == null) extFrequInverterSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
			if (index >= 0 && index < extFrequInverterSelectedType.Length)
			{
				if (extFrequInverterSelectedType[index] != type)
				{
					extFrequInverterSelectedType[index] = type;
					FireChangeEvent(ExtFrequInverterSelectedTypeChanged);
				}
			}
		}

		// general accessories
		bool generalOptionsEnabled = true;
		[field: NonSerialized] public event EventHandler GeneralOptionsEnabledChanged;
		public bool GeneralOptionsEnabled { get { return generalOptionsEnabled; } set { if (value != generalOptionsEnabled) { generalOptionsEnabled = value; FireChangeEvent(GeneralOptionsEnabledChanged); } } }
		/// <summary>
		/// Free-form accessory options keyed by id. A missing key reads as the caller's default
		/// rather than throwing. The setter adds a new key or overwrites an existing one. A null id
		/// throws ArgumentNullException, as Dictionary does.
		/// </summary>
		Dictionary<string, int> generalAccessoryOptions = new Dictionary<string, int>();
		public int GetGeneralAccessoryOption(string id, int defvalue)
		{
			if (!generalAccessoryOptions.ContainsKey(id)) return defvalue;
			return generalAccessoryOptions[id];
		}
		public void SetGeneralAccessoryOption(string id, int value)
		{
			generalAccessoryOptions[id] = value;
		}
		/// <summary>
		/// Removes every option, so all later reads return their defaults. The Enabled flag above
		/// is left as it is.
		/// </summary>
		public void ClearGeneralAccessoryOption()
		{
			generalAccessoryOptions.Clear();
		}

		// ACP
		private enOptWithOrWithout usesFrequencyConverter;
		[field: NonSerialized] public event EventHandler Acp_UsesFrequenceConverter;
		public enOptWithOrWithout UsesFrequencyConverter { get { return usesFrequencyConverter; } set { if (usesFrequencyConverter != value) { usesFrequencyConverter = value; FireChangeEvent(Acp_UsesFrequenceConverter); } } }

		private enUsageType operatingTemperatureRange = enUsageType.MediumTemp;
		[field: NonSerialized] public event EventHandler Acp_OperatingTemperatureRange;
		public enUsageType OperatingTemperatureRange { get { return operatingTemperatureRange; } set { if (operatingTemperatureRange != value) { operatingTemperatureRange = value; FireChangeEvent(Acp_OperatingTemperatureRange); } } }

		private int compressorCountSelection; //0..x, 0=auto
		[field: NonSerialized] public event EventHandler CompressorCountSelectionChanged;
		public int CompressorCountSelection { get { return compressorCountSelection; } set { if (compressorCountSelection != value) { compressorCountSelection = value; FireChangeEvent(CompressorCountSelectionChanged); } } }
		#endregion

		public void DumpData()
		{
			return;
		}

		/// <summary>
		/// One compressor slot: its type and display text, the previous type, a list index, a share
		/// of capacity in percent (see SetNumbOfCompr) and a flag. Every field is a string or a
		/// value type, so the shallow Clone gives a fully independent copy.
		/// </summary>
		[System.Serializable]
		public class selpercomprdata
		{
			string ctext;
			string ctype;
			string lastctype;
			int newItemIndex;
			double part;
			bool inclCR;

			public string Ctext { get { return ctext; } set { ctext = value; } }
			public string Ctype { get { return ctype; } set { ctype = value; } }
			public string LastCtype { get { return lastctype; } set { lastctype = value; } }
			public int NewItemIndex { get { return newItemIndex; } set { newItemIndex = value; } }
			public double Part { get { return part; } set { part = value; } }
			public bool InclCR { get { return inclCR; } set { inclCR = value; } }

			public selpercomprdata Clone()
			{
				return (selpercomprdata)MemberwiseClone();
			}

			/// <summary>
			/// Compares every field except LastCtype, with exact double equality on Part.
			/// SetSelPerCompr uses the result to decide whether to store a slot and fire its event.
			/// </summary>
			public bool IsNotEqual(selpercomprdata rhs)
			{
				return (Ctext != rhs.Ctext || Ctype != rhs.Ctype || InclCR != rhs.InclCR || NewItemIndex != rhs.NewItemIndex || Part != rhs.Part);
			}
		}

		/// <summary>
		/// Runs just before serialization and writes the current project version into SaveVersion.
		/// The stored value is therefore never empty after a save from this code, and an empty one
		/// on load sends SetValuesOnDeserialized into its legacy branch.
		/// </summary>
		[OnSerializing]
		private void UpdateSaveVersion(StreamingContext context)
		{
			SaveVersion = GlobalOptions.ProjectVersion.ToString();
		}

		public string SaveVersion
		{
			get { return _saveVersion; }
			set { _saveVersion = value; }
		}

		// this method will be called after OpenProject or IO-Calculation-assign
		//   - read a project data file: after creating the object the fields are initialized with standard settings
		//     while deserialization the fields saved are assigned their old value
		//   - calcluation class IO-Operations: deserializing the input parameters
		// if missing parameters are found on deserializing, correct values can be assigned
		[OnDeserialized]
		private void SetValuesOnDeserialized(StreamingContext context)
		{
			// Non-serialized lists come back null after a load, so they are recreated before
			// anything reads them. The two capacity-table lists are recreated here too, in case
			// their stored value was null.
			if (comprList == null) comprList = new List<string>();
			if (capTab_TempCond_List == null) capTab_TempCond_List = new List<double>();
			if (capTab_TempCond == null) capTab_TempCond = new List<double>();

			// Skipped entirely for a save at the current version. Otherwise each block below runs
			// independently when the stored version is below its constant. For example, a save at
			// version 5 resets the heat-recovery arrays, CO2 stages, EFI protection class,
			// external oil cooling, inverter old-types flag, ACP settings and ejector flag, but
			// keeps everything from versions 1 to 4.
			if (serializedVersion != CURRENT_SERIALIZE_VERSION)
			{
				if (serializedVersion < SERIALIZE_VERSION_GEN_OPT_ADDED)
				{
					generalOptionsEnabled = true;
					if (generalAccessoryOptions == null) generalAccessoryOptions = new Dictionary<string, int>();
				}
				// Resets the liquid receiver, motor coupling, oil cooler and oil separator to
				// their defaults only for saves below version 1, which includes any version of 0.
				if (serializedVersion < SERIALIZE_VERSION_ACCESSORY_ADDED)
				{
					liquidReceiverEnabled = true;
					liquidReceiverSelectedOpPoint = enAccOpPoints.Auto;
					liquidReceiverType = enAccKind.LiqReceiverHoriz;
					liquidReceiverCoolingPower = 6.78;
					liquidReceiverRefrigerantMass = 100.0;
					liquidReceiverSelectedOption = enLiquidReceiverOption.Auto;
					liquidReceiverSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];

					motorCouplingEnabled = true;
					motorCouplingSelectedOpPoint = enAccOpPoints.Auto;
					motorCouplingProtectionClass = enAccIP.IP55;
					motorCouplingSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];

					oilCoolerEnabled = true;
					oilCoolerSelectedOpPoint = enAccOpPoints.Auto;
					oilCoolerType = enAccKind.OilCoolerAir;
					oilCoolerEnvrionmentTemperature = 32.0;
					oilCoolerWaterInletTemperature = 27.0;
					oilCoolerSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];

					oilSeparatorEnabled = true;
					oilSeparatorSelectedOpPoint = enAccOpPoints.Auto;
					oilSeparatorSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
				}
				if (serializedVersion < SERIALIZE_VERSION_ACCESSORY_WCC_ADDED)
				{
					waterCooledCondenserEnabled = true;
					waterCooledCondenserCombiUse = true;
					waterCooledCondenserSelectedOpPoint = enAccOpPoints.Auto;
					waterCooledCondenserSelectedType = new string[SERIALIZE_VERSION_EXT_FREQ_INV_ENH];
				}
				// This block and the CO2 block below share the threshold 3, so both run together
				// for any save below version 3.
				if (serializedVersion < SERIALIZE_VERSION_ACP_ADDED)
				{
					usesFrequencyConverter = enOptWithOrWithout.IncludeAll;
					operatingTemperatureRange = enUsageType.MediumTemp;
					compressorCountSelection = 0;
				}
				if (serializedVersion < SERIALIZE_VERSION_CO2_ADDED)
				{
					// Both CO2 stage capacities are seeded from the single capacity value that was
					// just loaded. Compressor counts get three entries and the type grid three
					// rows; the ComprCountArray getter and AllocComprTypeArray later grow these to
					// four.
					capacityArray = new double[] { capacity, capacity };
					comprCountArray = new int[] { 3, 3, 1 };
					comprTypeArray = new string[3, 10];
					tempSuctionArray = new double[] { 1.0, 1.0 };
					tempUsefSuperhArray = new double[] { 1.0, 1.0 };
					tempIWTArray = new double[] { 1.0, 1.0 };
					highPressure = 0.0;
					mediumPressure = 0.0;
					powerCtrlType = enPowCtrlType.None;
					extFrequInverterEnabled = true;
					extFrequInverterSelectedOpPoint = enAccOpPoints.Auto;
					flags_CO2HighPressure = false;
					flags_CO2Sideload = false;
					flags_CO2Iwt = false;
					// These CO2 capacities and temperatures all take the coolant volume-flow SI
					// default of 10, which equals their field initializers.
					co2SideloadCapacity = AcpOilCoolerCoolantVolumeFlowDefaultSi;
					co2SideloadTempUsefSuperh = AcpOilCoolerCoolantVolumeFlowDefaultSi;
					co2IwtTkStage = AcpOilCoolerCoolantVolumeFlowDefaultSi;
				}
				if (serializedVersion < SERIALIZE_VERSION_CO2PARALLEL_ADDED)
				{
					flags_CO2ParallelSideload = false;
					co2ParallelSideloadCapacity = AcpOilCoolerCoolantVolumeFlowDefaultSi;
					flags_CO2IHXParallel = false;
					co2IHXParallelCapacity = AcpOilCoolerCoolantVolumeFlowDefaultSi;
				}
				// Rebuilds all six per-stage heat-recovery arrays with three entries each. That
				// restores the lengths the stage accessors check against, and the starting values.
				if (serializedVersion < SERIALIZE_VERSION_CO2_HEAT_RECOVERY_ADDED)
				{
					InitCo2HeatRecoveryEnabled();
					InitCo2HcFluidInTemperature();
					InitCo2HcFluidOutTemperature();
					InitCo2HcCapacity();
					InitCo2HcFluidSpecificHeatCapacity();
					InitCo2HcMinPinchPoint();

				}
				if (serializedVersion < SERIALIZE_VERSION_CO2_STAGE_MODE_CHANGED)
				{
					// Goes through the property setter. Any handler attached during
					// deserialization would receive Co2EnabledStagesChanged, though events are
					// normally still null at this point.
					Co2EnabledStage = enCo2StageEnable.LT | enCo2StageEnable.MT;
				}
				if (serializedVersion < SERIALIZE_VERSION_EFI_PROT_CLASS)
				{
					ExtFIProtectionClass = enAccIP.IP55_66;
				}
				if (serializedVersion < SERIALIZE_VERSION_EXT_OIL_COOLING) 
				{
					externalOilCoolingMethod = enExternalOilCooling.Auto;
					extOilCoolingMaxGasTemp = 80.0;
					extOilCoolingOilInjectionTemp = 60.0;
				}
				if (serializedVersion < SERIALIZE_VERSION_EXT_FREQ_INV_ENH)
				{
					extFrequInverterIncOldTypes = false;
				}
				// Restores every ACP setting to its Default constant. Flags_IPUnits has already
				// been loaded, so the coolant defaults follow the saved unit system, for example
				// 86 and 95 in IP instead of 30 and 35 in SI.
				if (serializedVersion < SERIALIZE_VERSION_ACP_2021)
				{
					AcpApplication = enAcpApplication.All;
					AcpVsdMode = AcpVsdModeDefault;
					AcpCompressorCount = AcpCompressorCountDefault;
					AcpMotorSetting = new enAcpMotorSetting[] { AcpMotorSettingDefault1, AcpMotorSettingDefault2, AcpMotorSettingDefault3 };
					AcpCompressorFrequency = new double[] { 50.0, 50.0, 50.0 };
					AcpMotorSize = new double[] { 0.0, 0.0, 0.0 };
					AcpOilSeparator = AcpOilSeparatorDefault;
					AcpSubcoolingMethod = AcpSubcoolingMethodDefault;
					AcpOilCooler = AcpOilCoolerDefault;
					AcpOilCoolerCoolant = AcpOilCoolerCoolantDefault;
					if (Flags_IPUnits)
					{
						AcpOilCoolerCoolantInletTemp = AcpOilCoolerCoolantInletTempDefaultIp;
						AcpOilCoolerCoolantOutletTemp = AcpOilCoolerCoolantOutletTempDefaultIp;
						AcpOilCoolerCoolantVolumeFlow = AcpOilCoolerCoolantVolumeFlowDefaultIp;
					}
					else
					{
						AcpOilCoolerCoolantInletTemp = AcpOilCoolerCoolantInletTempDefaultSi;
						AcpOilCoolerCoolantOutletTemp = AcpOilCoolerCoolantOutletTempDefaultSi;
						AcpOilCoolerCoolantVolumeFlow = AcpOilCoolerCoolantVolumeFlowDefaultSi;
					}
					AcpOilCoolerCoolantFlag = AcpOilCoolerCoolantFlagDefault;
					_acpT0 = new double[] { -10.0, -30.0 };
					_acpTC = new double[] { 40.0, 50.0 };
					// If either count differs from 1, its setter calls GetAcpOpPoints. That
					// rebuilds SelPerOpPoints and NumbOfOpPoints from the ACP temperatures and
					// replaces the loaded operating points.
					AcpOpPointCountT0 = AcpOpPointCountT0Min;
					AcpOpPointCountTC = AcpOpPointCountTCMin;
				}
				if (serializedVersion < SERIALIZE_VERSION_CO2_EJECTOR)
				{
					CO2EjectorEnabled = false;
				}
				// After this, a second save writes version 12, so the file does not go through
				// these upgrades again.
				serializedVersion = SERIALIZE_VERSION_CO2_EJECTOR;
			}

			// Legacy branch for saves without a SaveVersion. When seriesArray is also null, a
			// Series at or after WV_Seawater is moved four positions later in enSeries, so the
			// result depends on that enum's declaration order. The check on seriesArray must come
			// before it is recreated below.
			if (string.IsNullOrEmpty(SaveVersion))
			{
				// load old project: version < 2.6.1
				//	- no tandem available
				//	- CO2-copmpressortyp is transcritic - 
				// combinations fnished to be replaced:
				// WV.. -> WV_.. | WV_.._K
				// .._RSD -> .._RSD_K
				if (Series >= enSeries.WV_Seawater && seriesArray == null)
					Series += 4;
				// Creates a three-entry array of default series values. The SeriesArray getter
				// later pads it to four, with HDV in the last slot.
				if (seriesArray == null)
					seriesArray = new enSeries[3];
				if (techData_SelectedType2 == null)
					techData_SelectedType2 = "";
			}

			// Runs on every load, after the upgrades, because a stored list may be shorter than
			// ten or missing. Without it, ComprType below would index an empty list.
			InitCompressorData();
			// Moves a non-empty stored comprType into the first circuit-1 slot through the
			// ComprType setter, which fires ComprTypeChanged if the slot held a different type.
			if (!string.IsNullOrEmpty(comprType))
				ComprType = comprType;
		}
	}
}
