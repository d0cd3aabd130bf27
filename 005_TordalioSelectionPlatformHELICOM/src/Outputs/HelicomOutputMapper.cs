using Domain.Models;
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.MappingProfiles;

namespace Tordalio.Selection.Platform.HELICOM.Outputs;

/// <summary>
/// Output mapper for the HELICOM platform (mock). The calculator returns the shared
/// CompressorSystemOutput; the module-specific outputs are the motor voltage and
/// voltage-range fields of both outputs.
/// </summary>
public class HelicomOutputMapper : OutputMapperBase
{
    /// <summary>
    /// Second-output fields stay null when there is no second output.
    /// </summary>
    public override void SetModuleSpecificOutputs(
        ApiSystemOutput output,
        CompressorSystemOutput firstOutput,
        CompressorSystemOutput? secondOutput,
        UnitSystem unitSystem,
        ReferenceTemperature referenceTemperature)
    {
        output.o_U1 = firstOutput.MotorVoltage;
        output.o_U2 = secondOutput?.MotorVoltage;
        output.o_VR1 = firstOutput.VoltageRangeText;
        output.o_VR2 = secondOutput?.VoltageRangeText;
    }

    // HELICOM provides DGT directly on the output.
    public override double? GetDischargeGasTemperature(
        CompressorSystemOutput output,
        Abstractions.CompressorSystem.RefrigerantData refrigerant,
        UnitSystem unitSystem,
        UserMode userMode)
        => ConvertTemperature(output.DGT, unitSystem);

    // HELICOM has no additional operating mode.
    public override double? GetAdditionalCoolingCapacity(CompressorSystemOutput output, UnitSystem unitSystem)
        => null;

    /// <summary>
    /// No additional operating mode, so there is no additional inlet mass flow either.
    /// </summary>
    public override double? GetAdditionalCompressorInletMassflow(CompressorSystemOutput output, UnitSystem unitSystem)
        => null;

    // HELICOM does not compute a liquid temperature; leave it empty.
    public override double? GetLiquidTemperatureOutput(CompressorSystemOutput output, UnitSystem unitSystem)
        => null;

    // HELICOM has no economizer modes: the output's operating mode is passed through as is.
    public override int GetOperatingMode(EcoMode ecoMode, CompressorSystemOutput systemOutput)
        => (int)systemOutput.OperatingMode;

    // Normal conditions are never shown for HELICOM.
    public override bool ShouldShowNormConditions(
        bool isRefrigerationSystem,
        int selectedCR,
        FrequencyInverterType fiType)
        => false;
}
