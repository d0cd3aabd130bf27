/*
 * Turns module input DTOs into API input. The base mapping runs first, then its result is wrapped
 * and adjusted through record copies to set system design, operating mode, compressor series and
 * inverter settings.
 */
using Tordalio.Selection.Platform.CompressorSystem;
using Tordalio.Selection.Platform.Inputs;
using Tordalio.Selection.Platform.MappingProfiles;
using Tordalio.Selection.Platform.Utils;
using Domain.Models;

namespace Tordalio.Selection.Platform.VELVORA.Inputs;

public class VELVORAInputsMapper : InputMapperBase, IInputMapper<VELVORAInputsDto, VELVORAApiInput>
{
    public VELVORAApiInput MapToAPIinput(VELVORAInputsDto inputs)
    {
        var apiInput = base.MapToAPIinput(inputs);

        var velvoraApiInput = new VELVORAApiInput(apiInput);

        OperatingMode operatingMode = (OperatingMode)inputs.i_OP;
        // System design is always Package for this module, whatever the input says.
        SystemDesign systemDesign = SystemDesign.Package;

        // In technical calculation mode with i_FI 1 or 2, the inverter frequency is fixed at 50;
        // otherwise i_FCF is used. i_FI is also cast directly to the inverter type.
        return velvoraApiInput with
        {
            SystemConfig = apiInput.SystemConfig with
            {
                SystemDesign = systemDesign,
                OperatingMode = operatingMode
            },
            CompressorData = velvoraApiInput.CompressorData with { Series = GetSeries(inputs, velvoraApiInput.Flags) },
            FrequencyInverterConfig = new FrequencyInverterConfig
            {
                Frequency = velvoraApiInput is { Flags.CalculationMode: CalculationMode.Technical } && inputs is { i_FI: 1 or 2 } ? 50 : inputs.i_FCF,
                Type = (FrequencyInverterType)inputs.i_FI,
            },
        };
    }

    public static Platform.VELVORA.TechData.VELVORATechDataInput MapToVELVORATechDataInput(Platform.VELVORA.TechData.VELVORATechDataInputDto velvora_TechData_Input)
        => new() { ProductName = velvora_TechData_Input.i_Typ, MotorId = velvora_TechData_Input.i_Net };

    private static Series GetSeries(InputsDto? src, Flags flags)
    {
        // Tandem operation overrides every other input.
        if (flags.CalcWithTandem == CalcWithTandem.OperatingTandem)
        {
            return Series.Tandem;
        }

        // Arms are tried in order: i_FI 1 wins over refrigerant, and i_Serie 42 gives the same
        // series with or without R744. A null src, or R744 with any other series, falls through to
        // Standard.
        return src switch
        {
            { i_FI: 1 } => Series.Varispeed,
            { i_Ref: "R744", i_Serie: 0 } => Series.S2Plus,
            { i_Ref: "R744", i_Serie: 2 } => Series.S2S4,
            { i_Ref: "R744", i_Serie: 42 } => Series.VarispeedHhpIpP,
            { i_Serie: 42 } => Series.VarispeedHhpIpP,
            _ => Series.Standard,
        };
    }
}
