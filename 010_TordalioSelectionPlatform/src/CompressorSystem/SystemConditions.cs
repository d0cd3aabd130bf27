/*
 * Records that carry the inputs for a compressor selection: refrigerant state points and derived
 * temperatures, user settings, system configuration, the calculation request and the refrigerant
 * code. SystemConditions computes subcooling and superheat on each read from its state points and
 * stored temperatures rather than storing them. As records, each type compares by value over its
 * fields.
 */
using Tordalio.FluidData.RefrigerantPoint;
using Domain.Models;
using System;

namespace Tordalio.Selection.Platform.CompressorSystem
{
    public record SystemConditions()
    {
        /// <summary>
        /// Required, so an object initializer must set it; unlike the init-only values below, it
        /// can still be replaced later, and Subcooling follows the new point.
        /// </summary>
        public required IRefrigerantPoint CondenserOutlet { get; set; }

        public required IRefrigerantPoint CompressorInlet { get; set; }

        /// <summary>
        /// Optional and may be null, unlike the two required points.
        /// </summary>
        public IRefrigerantPoint? SubcoolerOutlet { get; set; }

        public double EcoTemperatureDifference { get; set; }

        /// <summary>
        /// Init-only, so these are fixed once the object is built; only the state points and
        /// EcoTemperatureDifference can change afterwards.
        /// </summary>
        public EcoMode EcoMode { get; init; }
        public double LowPressure { get; init; }
        public double HighPressure { get; init; }
        public double EvaporatingTemperature { get; init; }
        public double CondensingTemperature { get; init; }
        public double CondensingBubbleTemperature { get; init; }
        public double EvaporatingBubbleTemperature { get; init; }
        public double UsefulSuperheat { get; init; }
        /// <summary>
        /// Bubble temperature minus the condenser outlet temperature: bubble 40 and outlet 35 give
        /// 5.
        /// </summary>
        public double Subcooling => CondensingBubbleTemperature - CondenserOutlet.Temperature;
        /// <summary>
        /// Measured against EvaporatingTemperature, not the bubble value: inlet 10 and evaporating
        /// 0 give 10.
        /// </summary>
        public double Superheat => CompressorInlet.Temperature - EvaporatingTemperature;
    }

    /// <summary>
    /// Pairs one set of conditions with the operating mode it applies to.
    /// </summary>
    public record SystemConditionsOperatingMode(SystemConditions Conditions, OperatingMode Mode);

    public record Settings()
    {
        /// <summary>
        /// Where the master/global default units are configured. It should be very rare to need to update this.
        /// </summary>
        private UnitSystem _unitSystem;
        public UnitSystem UnitSystem
        {
            get => _unitSystem;
            set => _unitSystem = value;
        }

        private UserMode _userMode;
        public UserMode UserMode
        {
            get => _userMode;
            set => _userMode = value;
        }

        private ApplicationLimits _applicationLimits;
        /// <summary>
        /// The attribute makes the compiler warn where this property is used, yet the value is
        /// still stored and copied like the others.
        /// </summary>
        [Obsolete("This setting is not considered. BIM or OEM UserMode should be used for extended application range(limits)")]
        public ApplicationLimits ApplicationLimits
        {
            get => _applicationLimits;
            set => _applicationLimits = value;
        }
    }

    public record SystemConfig
    {
        public SystemConfig()
        {
            // Gives Module a non-null starting value; the other fields keep their defaults.
            _module = "";
        }
        private SystemMode _systemMode;
        public SystemMode SystemMode
        {
            get => _systemMode;
            set => _systemMode = value;
        }

        private SystemDesign _systemDesign;
        public SystemDesign SystemDesign
        {
            get => _systemDesign;
            set => _systemDesign = value;
        }

        private HeatTransferFluid _heatTransferFluid;
        public HeatTransferFluid HeatTransferFluid
        {
            get => _heatTransferFluid;
            set => _heatTransferFluid = value;
        }

        private CalcWithFan _calcWithFan;
        public CalcWithFan CalcWithFan
        {
            get => _calcWithFan;
            set => _calcWithFan = value;
        }

        private SystemPressureDrop _systemPressureDrop;
        public SystemPressureDrop SystemPressureDrop
        {
            get => _systemPressureDrop;
            set => _systemPressureDrop = value;
        }
        private OperatingMode _operatingMode;
        public OperatingMode OperatingMode
        {
            get => _operatingMode;
            set => _operatingMode = value;
        }
        private string _module;
        public string Module
        {
            get => _module;
            set => _module = value;
        }
    }

    public record CalculationConfig()
    {
        private CalculationMode _calculationMode;
        public CalculationMode CalculationMode
        {
            get => _calculationMode;
            set => _calculationMode = value;
        }

        /// <summary>
        /// Stored as given, with no check for sign or zero.
        /// </summary>
        private double _capacityRequest;
        public double CapacityRequest
        {
            get => _capacityRequest;
            set => _capacityRequest = value;
        }
    }

    public record Refrigerant()
    {
        private string _code = string.Empty;
        public string Code
        {
            get => _code;
            set => _code = value;
        }
        /// <summary>
        /// An exact, case-sensitive comparison, so "r744" and the empty default both give false.
        /// </summary>
        public bool IsRefrigerantCO2 => Code == "R744";
    }
}
