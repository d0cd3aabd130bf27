/*
 * Turns a HELICOMInputsDto into a HelicomApiInput. The base mapping supplies the common input,
 * which is then overridden with standard operating mode, subcooling mode, the inverter frequency,
 * an optional product name and a HelicomSetup built from the DTO's integer codes. Each code is
 * cast to its enum and translated by a switch that throws on any value it does not list, so an
 * unknown code fails the whole mapping. The series is fixed to S4G whatever the DTO holds.
 */
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.MappingProfiles;
using Tordalio.Selection.Platform.MappingProfiles;
using Domain.Models;
using Domain.Records;

namespace Tordalio.Selection.Platform.HELICOM.Inputs;

public class HelicomInputsMapper : InputMapperBase, IInputMapper<HELICOMInputsDto, HelicomApiInput>
{
    public HelicomApiInput MapToAPIinput(HELICOMInputsDto inputs)
    {
        APIinput baseInput = base.MapToAPIinput(inputs);

        var compressorInput = new HelicomApiInput(baseInput);

        // The slider is resolved first because it decides below whether ViAlternative is kept.
        var slider = GetSlider(inputs.i_Slider);

        (double viSetup, double viAlternative) = GetViPair((HelicomViSetup)inputs.i_ViSetup);

        // A blank or whitespace i_Typ keeps the base mapping's product list; otherwise the list is
        // replaced by a single product with that name.
        return compressorInput with
        {
            Products = !string.IsNullOrWhiteSpace(inputs.i_Typ)
                ? new List<ProductInfo> { new ProductInfo { ProductName = inputs.i_Typ } }
                : compressorInput.Products,
            SystemConfig = baseInput.SystemConfig with { OperatingMode = OperatingMode.STANDARD },
            OperatingConditions = baseInput.OperatingConditions with { SubcoolingMode = SubcoolingMode.Subcooling },
            FrequencyInverterConfig = baseInput.FrequencyInverterConfig with
            {
                Frequency = inputs.i_Frequency
            },
            HelicomSetup = new HelicomSetup
            {
                VolumeDisplacement = GetVolumeDisplacement((HelicomVolumeDisplacement)inputs.i_VolumeDisplacement),
                Slider = slider,
                ViSetup = viSetup,
                // Second analysis point joins the response only for CR — the two Vi values
                // bound the unknown CR part-load condition. Vi always has exactly one.
                ViAlternative = slider == HelicomSlider.CRSlider ? viAlternative : null,
                MotorVersion = GetMotorVersion((HelicomMotorVersion)inputs.i_MotorVersion)
            }
        };
    }

    protected override Series GetSeries(InputsDto src, Flags flags)
    {
        return Series.S4G;
    }

    /// <summary>
    /// Size0 maps to 805 and Size5 to 910, and HelicomCompressor scales this value into the
    /// geometric displacement.
    /// </summary>
    private static int GetVolumeDisplacement(HelicomVolumeDisplacement volumeDisplacement)
    {
        return volumeDisplacement switch
        {
            HelicomVolumeDisplacement.Size0 => 805,
            HelicomVolumeDisplacement.Size5 => 910,
            _ => throw new Exception($"Unsupported volume displacement: {volumeDisplacement}")
        };
    }

    /// <summary>
    /// Casting first and then matching means an int outside the two listed sliders throws instead
    /// of passing through as an undefined enum value.
    /// </summary>
    private static HelicomSlider GetSlider(int slider)
    {
        return (HelicomSlider)slider switch
        {
            HelicomSlider.ViSlider => HelicomSlider.ViSlider,
            HelicomSlider.CRSlider => HelicomSlider.CRSlider,
            _ => throw new Exception($"Unsupported slider: {slider}")
        };
    }

    /// <summary>
    /// User-facing Vi setup to the analysis-point pair. Both are always computed — for Vi the
    /// alternative is simply unused downstream.
    /// </summary>
    private static (double Primary, double Alternative) GetViPair(HelicomViSetup viSetup)
    {
        // Primary is the larger ratio in every pair. For example, setup H gives 3.00, plus 2.20 as
        // a second request only for CR.
        return viSetup switch
        {
            HelicomViSetup.P => (4.00, 2.60),
            HelicomViSetup.M => (3.60, 2.40),
            HelicomViSetup.H => (3.00, 2.20),
            HelicomViSetup.E => (2.40, 1.80),
            HelicomViSetup.C => (2.00, 1.60),
            _ => throw new Exception($"Unsupported Vi setup: {viSetup}")
        };
    }

    /// <summary>
    /// The resulting number goes to the motor current lookup and, as Motor, into each API request.
    /// </summary>
    private static int GetMotorVersion(HelicomMotorVersion motorVersion)
    {
        return motorVersion switch
        {
            HelicomMotorVersion.V290 => 290,
            HelicomMotorVersion.V325 => 325,
            HelicomMotorVersion.V375 => 375,
            HelicomMotorVersion.V425 => 425,
            HelicomMotorVersion.V450 => 450,
            HelicomMotorVersion.V500 => 500,
            HelicomMotorVersion.V550 => 550,
            _ => throw new Exception($"Unsupported motor version: {motorVersion}")
        };
    }
}
