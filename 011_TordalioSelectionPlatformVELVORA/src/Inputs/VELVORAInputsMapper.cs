/*
 * Builds the VELVORA API input from the user DTO. It starts from the base mapping, narrows the
 * operating points for transcritical mode and stores the operating mode and frequency-inverter
 * settings. It also picks the product series from the tandem flag and DTO fields.
 */
using Tordalio.Selection.Platform.Abstractions.CompressorSystem;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.MappingProfiles;
using Tordalio.Selection.Platform.VELVORA.Inputs;
using Tordalio.Selection.Platform.MappingProfiles;
using Domain.Models;
using Domain.Records;
using Domain.Utils;

namespace Tordalio.Selection.Platform.VELVORA.Inputs;

/// <summary>
/// Gives a default mapping functionality + with some additional information that must be sent to processing.
/// E.g. Tandem configuration.
/// </summary>
public class VELVORAInputsMapper : InputMapperBase, IInputMapper<VELVORAInputsDto, VELVORAApiInput>
{
    /// <inheritdoc/>
    public new VELVORAApiInput MapToAPIinput(VELVORAInputsDto inputs)
    {
        var apiInput = base.MapToAPIinput(inputs);
        var output = new VELVORAApiInput(apiInput);
        var operatingMode = (OperatingMode)inputs.i_OP;
        // Transcritical mode keeps a single point: the first point's T0 plus the user's i_TC
        // converted from bar to pascal. This needs at least one base operating point.
        var operatingPoints = operatingMode switch
        {
            OperatingMode.TRANSCRITICAL =>
            [
                new OperatingPoint(apiInput.OperatingPoints[0].T0,inputs.i_TC.BarToPascal())
            ],
            _ => apiInput.OperatingPoints.ToArray()
        };
        
        // Frequency is forced to 50 only when the mode is TypeSpecification and i_FI is 1 or 2.
        // Otherwise the user's i_FCF is used. i_FI is cast directly to the inverter type.
        var results = output with {
            SystemConfig = apiInput.SystemConfig with
            {
                OperatingMode = operatingMode
            },
            OperatingPoints = operatingPoints,
            FrequencyInverterConfig = new FrequencyInverterConfig
            {
                Frequency = (output.Flags.CalculationMode == CalculationMode.TypeSpecification && inputs.i_FI is 1 or 2 ) ?
                    50 : inputs.i_FCF,
                Type = (FrequencyInverterType)inputs.i_FI
            }
        }; 
        
        return results;
    }

    /// <inheritdoc />
    protected override Domain.Models.Series GetSeries(InputsDto? src, Flags flags)
    {
        // The tandem flag takes priority over every DTO-based rule below.
        if (flags.CalcWithTandem == CalcWithTandem.Tandem)
        {
            return Domain.Models.Series.TANDEM;
        }
        
        // The first matching arm wins, so i_FI 1 gives VARISPD even for R744. A null src matches
        // only the discard and yields STD.
        return src switch
        {
            { i_FI: 1 } => Domain.Models.Series.VARISPD,
            { i_Ref: "R744", i_Serie: 0 } => Domain.Models.Series.STDCO2SUB,
            { i_Ref: "R744", i_Serie: 2 } => Domain.Models.Series.STDCO2TRANS,
            { i_Serie: 44} => Domain.Models.Series.XHHK,
            { i_Serie: 45} => Domain.Models.Series.XHGS,
            _ => Domain.Models.Series.STD
        };
    }
}
