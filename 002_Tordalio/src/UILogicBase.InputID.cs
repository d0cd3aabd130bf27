namespace Tordalio
{
	using System;

	public partial class UILogicBase : IDisposable
	{
		/// <summary>
		/// Members without an explicit value are numbered from zero in declaration order, so
		/// inserting, removing or reordering any member before OpPointsMatrix_Line shifts every
		/// later implicit value. Any code that stores or compares these as integers would then see
		/// different members.
		/// </summary>
		public enum InputID
		{
			/// <summary>
			/// Mode (CO2: Compressor, condensing or heat pump unit)
			/// </summary>
			Method,

			/// <summary>
			/// Refrigerant
			/// </summary>
			Refrigerant,

			/// <summary>
			/// Base temp
			/// </summary>
			BaseTemp,

			/// <summary>
			/// Series (CO2: CT 101, CT 201)
			/// </summary>
			Series,

			/// <summary>
			/// Application (CO2: Tk, Nk, Par)
			/// </summary>
			Application,

			/// <summary>
			/// Group1 to Group6 take sequential values like any other member, so moving one also
			/// renumbers everything after it.
			/// </summary>
			Group1,

			/// <summary>
			/// Desired cooling capacity (CO2: Capacity)
			/// </summary>
			Capacity,

			/// <summary>
			/// Compressor type
			/// </summary>
			ComprType,

			/// <summary>
			/// Old Types
			/// </summary>
			IncludeOldTypes,

			Group2,

			/// <summary>
			/// T0: Evaporating temperature
			/// </summary>
			Temp0,

			/// <summary>
			/// Tc: Condensing temperature
			/// </summary>
			TempCond,

			/// <summary>
			/// Tl: Liquid temperature
			/// </summary>
			TempLiquid,

			/// <summary>
			/// Tsug: Return gas temperature
			/// </summary>
			TempSuction,

			/// <summary>
			/// SH: Superheat compared to evaporating temperature
			/// </summary>
			TempUseSuperheat,

			Group3,

			/// <summary>
			/// Operation mode
			/// </summary>
			OpMode,

			/// <summary>
			/// Power system frequency
			/// </summary>
			PowerFrequence,

			/// <summary>
			/// Motor voltage
			/// </summary>
			MotorVoltage,

			/// <summary>
			/// Set frequency
			/// </summary>
			Motorfrequence,

			/// <summary>
			/// Compressor frequency (CO2: Set frequency)
			/// </summary>
			MotorFrequenceCircleMode,

			/// <summary>
			/// OpModeCO2 has no summary of its own. Its value is one more than
			/// MotorFrequenceCircleMode.
			/// </summary>
			OpModeCO2,

			/// <summary>
			/// pc: Condensing pressure
			/// </summary>
			CondPress,

			/// <summary>
			/// Economizer
			/// </summary>
			Economizer,

			/// <summary>
			/// p0: Evaporating pressure
			/// </summary>
			TempPress,

			/// <summary>
			/// Condenser type (optional)
			/// </summary>
			CoolingMethod,

			/// <summary>
			/// Tdis: Discharge gas temperature
			/// </summary>
			TempMaxDischrg,

			/// <summary>
			/// Extend limits (optional)
			/// </summary>
			ExpandedLimits,

			/// <summary>
			/// Compressor group
			/// </summary>
			ComprKind,

			/// <summary>
			/// VSD
			/// </summary>
			CapaRegulation,

			/// <summary>
			/// Ambient temperature
			/// </summary>
			TempAmbient,

			/// <summary>
			/// Motor speed
			/// </summary>
			ComprRPM,

			// not an input control
			MotorRPM,

			/// <summary>
			/// Drive type
			/// </summary>
			DriveType,

			/// <summary>
			/// Compressor speed
			/// </summary>
			ComprRPM2,

			/// <summary>
			/// Subcooling
			/// </summary>
			SubcoolMethod,

			/// <summary>
			/// Calculation method
			/// </summary>
			CalcMethod,

			/// <summary>
			/// Used oil type
			/// </summary>
			UsageType,

			Group4,

			/// <summary>
			/// Temperature difference at condenser (TTDc)
			/// </summary>
			TempDiffCond,

			/// <summary>
			/// Subcooling temperature amount
			/// </summary>
			TempDiffSubc,

			/// <summary>
			/// Condenser subcooling
			/// </summary>
			LiquidSubCooler,

			/// <summary>
			/// Cooling medium
			/// </summary>
			CoolingMedium,

			/// <summary>
			/// Glycol content
			/// </summary>
			WaterConc,

			/// <summary>
			/// Number of passes of the gas cooler (CO2: CO2PassCount)
			/// </summary>
			PassCount,

			CondTempCap,

			/// <summary>
			/// Tin: Water into condenser temperature
			/// </summary>
			WaterInTemp,

			/// <summary>
			/// Discharge gas temperature at condenser
			/// </summary>
			DischargeGasTemp,

			/// <summary>
			/// Tout: Water temperature at outlet condenser
			/// Input as: Temperature difference, volume flow, power
			/// </summary>
			WaterOutTempVol,

			/// <summary>
			/// Condenser fouling
			/// </summary>
			Fouling,

			/// <summary>
			/// Liquid temperature subcooling
			/// </summary>
			TempLiquidSubc,

			CRStepless,

			/// <summary>
			/// Motor series
			/// </summary>
			MotorSeries,

			Group5,

			NoPowerControl,

			VaripackPowerControl,

			Cr2PowerControl,

			SteppedPowerControl,

			SlidingPowerControl,

			CapacityDropDown,

			UsesFrequencyConverter,

			/// <summary>
			/// Operating range
			/// </summary>
			OperatingRange,

			/// <summary>
			/// Compressor count
			/// </summary>
			CompressorCountSelection,

			/// <summary>
			/// SEP, CO2EP selection
			/// </summary>
			ModelSelection,

			AutoManuSwitch,

			CompressorHeader,

			CompressorFrequency,

			/// <summary>
			/// From here to OpPointsMatrix_HdlnACP the members carry no summaries. Their values
			/// still follow from position alone.
			/// </summary>
			OpPointCount,
			OilSeparator,
			VsdMode,

			CO2SelectCapacity,
			CO2SelectComprType,
			CO2TkHeader,
			CO2NkHeader,
			CO2ParHeader,
			CO2Header,
			CO2Capacity,
			CO2CompressorCount,
			CO2WithFU,
			CO2TkCapacity,
			CO2NkCapacity,
			CO2TkCompressorCount,
			CO2NkCompressorCount,
			CO2ParCompressorCount,
			CO2TkWithFU,
			CO2NkWithFU,
			CO2ParWithFU,

			CO2OpMode,
			CO2Temp0,
			CO2TempCond,
			CO2TempSuction,
			CO2EnableUsefSuperheat,
			CO2TempUsefSuperheat,
			CO2TempIWT,
			CO2MidPressure,
			CO2EnableHighPressure,
			CO2HighPressure,
			CO2SystemDesign,
			CO2SideloadGroup,
			CO2SideloadPower,
			CO2SideloadUsefulOverheat,
			CO2IwtGroup,
			CO2IwtTkStage,
			CO2PowerGroup,
			CO2Deheater,
			CO2Series2,
			CO2OpMode2,
			CO2GasCoolOut,
			CO2SubCoolInt,
			CO2SubCoolExt,
			CO2FreqInv2,
			CO2ParallelSideload,
			CO2IHXParallel,

			Group6,
			CO2HcEnable,
			CO2HcFluidIn,
			CO2HcFluidOut,
			CO2HcCapacity,
			CO2HcFluidSpecificHeatCapacity,
			CO2HcMinPinchPoint,

			ExtOilCollingTitle,
			ExtOilColling,
			HELICOMCompressorSetupGroup,
			HELICOMSlider,
			HELICOMViSetup,
			HELICOMMotorVersion,
			HELICOMVolumeDisplacement,
			HELICOMFrequency,
			/// <summary>
			/// The implicit run ends here. Adding members until they reach 500 would collide with
			/// OpPointsMatrix_Line, because the compiler allows duplicate enum values without an
			/// error.
			/// </summary>
			OpPointsMatrix_Hdln,
			OpPointsMatrix_HdlnACP,
			LimitDiagramSetpointX,
			LimitDiagramSetpointY,
			ExternalCoolingLabel,
			/// <summary>
			/// This value is fixed at 500 and does not depend on the members above it, as long as
			/// they stay below 500.
			/// </summary>
			OpPointsMatrix_Line = 500,
			/// <summary>
			/// Each of these values is explicit and the steps between them are 10000. A member
			/// added right after one of them, without its own value, would take the next integer,
			/// for example 10001.
			/// </summary>
			CircleComprList1 = 10000,
			CircleComprList2 = 20000,
			CircleComprList3 = 30000,
			TitleBar = 40000,
			/// <summary>
			/// These two are only 100 apart: 50000 and 50100. An implicit member after
			/// AddInput_CO2_CompressorType would become 50001.
			/// </summary>
			AddInput_CO2_CompressorType = 50000,
			AddInput_CO2_CompressorCapacity = 50100,

			/// <summary>
			/// From here on every member is written with an explicit, consecutive value from 60000
			/// to 60048. Reordering these lines therefore does not change any number. A new member
			/// needs its own value, and 60049 is the next free one.
			/// </summary>
			CoolingFluid = 60000,
			HeatingFluid = 60001,
			HeatingFluidName = 60002,
			HeatingFluidDensity = 60003,
			HeatingFluidSpecHeat = 60004,
			HeatingFluidThermCond = 60005,
			HeatingFluidDynVisc = 60006,
			HeatingFluidFreezP = 60007,
			Concentration = 60008,
			EvaporatorCapacity = 60009,
			EvaporatorRadioButton = 60010,
			EvaporatorModel = 60011,
			ShellSide1 = 60012,
			ShellSide2 = 60013,
			ShellSide3 = 60014,
			MaxPressureDrop = 60015,
			RefrigerantParameter = 60016,
			Subcooling = 60017,
			EvapTempDew = 60018,
			EvapTempStart = 60019,
			EvapTempMean = 60020,
			Superheating = 60021,
			MaxHEXPressureDrop = 60022,
			FoulingFactor = 60023,
			OilConcentrationMass = 60024,
			OilViscosity = 60025,
			FastDeliveryProduct = 60026,
			TubeMaterial = 60027,
			NumberOfCircuits = 60028,
			NumberOfActiveCircuits = 60029,
			ShellSize = 60030,
			MaxShellSizeOption = 60031,
			TubeLength = 60032,
			MaxTubeLengthOption = 60033,
			BundleType = 60034,
			NumberOfBaffle = 60035,
			BafflesOption = 60036,
			Distributor = 60037,
			FlowType = 60038,
			NumberOfRefPasses = 60039,
			TeDewRange = 60040,
			ShellRange = 60041,
			CircuitCalculation = 60042,
			Circuit1 = 60043,
			Circuit2 = 60044,
			Circuit3 = 60045,
			Circuit4 = 60046,
			Evaporators = 60047,
			/// <summary>
			/// An implicit member added after AppVersion would become 60049.
			/// </summary>
			AppVersion = 60048
		}
	}
}
