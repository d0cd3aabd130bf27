using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Domain.Models;
using Domain.Records;
using Domain.Utils;

namespace Tordalio.Selection.Platform.MappingProfiles;

/// <summary>
/// Maps the request fields every module shares (the i_* values of <see cref="InputsDto"/>) to the
/// pipeline input. A module's mapper calls this first and sets its own fields on a copy; it names
/// the series of the request.
/// </summary>
public abstract class InputMapperBase
{
    public APIinput MapToAPIinput(InputsDto inputs)
    {
        // i_Flags carries the unit system, user mode, calculation mode and the meaning of the
        // superheat and subcooling values.
        var flags = Flags.ConvertFlags(inputs.i_Flags);
        var unitSystem = flags.UnitSystem;
        // i_FCOF is the grid frequency in Hz; anything but 60 is taken as 50 Hz.
        var gridFrequency = inputs.i_FCOF == 60 ? GridFrequency.Hz60 : GridFrequency.Hz50;

        return new APIinput
        {
            Flags = flags,
            CalculationConfig = new CalculationConfig
            {
                CalculationMode = flags.CalculationMode,
                CapacityRequest = ToWatt(inputs.i_Q, unitSystem)
            },
            SystemConfig = new SystemConfig
            {
                SystemMode = flags.CalcWithHeatPump,
                HeatTransferFluid = flags.HeatTransferFluid,
                CalcWithFan = flags.CalcWithFan,
                SystemPressureDrop = flags.SystemPressureDrop,
                OperatingMode = (OperatingMode)inputs.i_OP,
                Module = inputs.ModuleId
            },
            RefrigerantData = new RefrigerantData { Code = inputs.i_Ref },
            OperatingPoints = [new OperatingPoint(ToKelvin(inputs.i_T0, unitSystem), ToKelvin(inputs.i_TC, unitSystem))],
            OperatingConditions = new OperatingConditions
            {
                ReferenceTemperature = flags.ReferenceTemperature,
                // Superheat and subcooling are temperature differences in their normal mode and
                // temperatures (°C) otherwise.
                SuperheatMode = flags.SuperheatMode,
                SuperheatModeTemperature = flags.SuperheatMode == SuperheatMode.Superheat
                    ? ToKelvinDifference(inputs.i_TS, unitSystem)
                    : ToCelsius(inputs.i_TS, unitSystem),
                SubcoolingMode = flags.SubcoolingMode,
                SubcoolingModeTemperature = flags.SubcoolingMode == SubcoolingMode.Subcooling
                    ? ToKelvinDifference(inputs.i_TL, unitSystem)
                    : ToCelsius(inputs.i_TL, unitSystem),
                UsefulSuperheatMode = flags.CalcWithUsefulSuperheat,
                UsefulSuperheat = ToKelvinDifference(inputs.i_TN, unitSystem)
            },
            Products = inputs.i_ProductTypes.Select(productName => new ProductInfo { ProductName = productName }).ToList(),
            CompressorData = new CompressorData
            {
                Series = GetSeries(inputs, flags),
                CapacityRegulation = (int)inputs.i_CR,
                Motor = new Motor
                {
                    MotorId = inputs.i_NET,
                    Winding = (WindingType)inputs.i_DS,
                    IsUL = inputs.i_IsUL
                }
            },
            FrequencyInverterConfig = new FrequencyInverterConfig
            {
                Type = (FrequencyInverterType)inputs.i_FI,
                Frequency = gridFrequency.HzToInt()
            },
            ElectricGrid = new ElectricityGrid { Frequency = gridFrequency, Voltage = inputs.i_OV },
            Settings = new Settings { UnitSystem = unitSystem, UserMode = flags.UserMode }
        };
    }

    protected abstract Series GetSeries(InputsDto src, Flags flags);

    // Capacities come in kW (metric) or kBtu/h (imperial); the pipeline works in W.
    private static double ToWatt(double capacity, UnitSystem unitSystem) =>
        unitSystem == UnitSystem.SI ? capacity.KiloWattToWatt() : capacity / UnitConverter.WattTokBtuPerHour(1);

    private static double ToKelvin(double temperature, UnitSystem unitSystem) =>
        unitSystem == UnitSystem.SI ? temperature.CelsiusToKelvin() : temperature.FahrenheitToKelvin();

    private static double ToCelsius(double temperature, UnitSystem unitSystem) =>
        unitSystem == UnitSystem.SI ? temperature : temperature.FahrenheitToCelsius();

    private static double ToKelvinDifference(double difference, UnitSystem unitSystem) =>
        unitSystem == UnitSystem.SI ? difference : difference.FahrenheitToKelvinDifference();
}
