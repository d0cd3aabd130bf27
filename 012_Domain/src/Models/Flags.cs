namespace Domain.Models;

public class Flags
{
    /// <see cref="CalculationMode.CapacitySpecification"/>
    public CalculationMode CalculationMode;
    /// <see cref="SubcoolingMode.Subcooling"/>
    public SubcoolingMode SubcoolingMode;
    /// <see cref="HeatTransferFluid.Water"/>
    public HeatTransferFluid HeatTransferFluid;
    /// <see cref="CalcWithFan.WithoutFan"/>
    public CalcWithFan CalcWithFan;
    /// <see cref="UserMode.STANDARD"/>
    public UserMode UserMode;
    /// <see cref="ApplicationLimits.Standard"/>
    public ApplicationLimits ApplicationLimits;
    /// <see cref="SystemPressureDrop.None"/>
    public SystemPressureDrop SystemPressureDrop;
    /// <see cref="CalcWithTandem.Single"/>
    public CalcWithTandem CalcWithTandem;
    /// <see cref="ReferenceTemperature.Dew"/>
    public ReferenceTemperature ReferenceTemperature;
    /// <see cref="UnitSystem.SI"/>
    public UnitSystem UnitSystem;
    /// <see cref="SuperheatMode.Superheat"/> 
    public SuperheatMode SuperheatMode;
    /// <see cref="SystemMode.RefrigerationSystem"/>
    public SystemMode CalcWithHeatPump;
    /// <see cref="UsefulSuperheatMode.True"/>
    public UsefulSuperheatMode CalcWithUsefulSuperheat;

    /// <summary>
    /// Decodes a bit-packed flag value into its individual settings.
    /// </summary>
    /// <param name="flags"></param>
    /// <returns>The decoded settings.</returns>
    public static Flags ConvertFlags(int flags)
    {
        UserMode user = UserMode.STANDARD;
        // BIM is tested first, so a value with both the BIM and OEM bits set decodes as BIM.
        if ((flags & 0x40000000) != 0)
        {
            user = UserMode.BIM;
        }
        else if ((flags & 0x10000000) != 0)
        {
            user = UserMode.OEM;
        }

        SystemPressureDrop systemPressureDrop = SystemPressureDrop.None;
        // HP wins over LP when both bits are set; with neither bit set the result is None.
        if ((flags & 0x10000) != 0)
        {
            systemPressureDrop = SystemPressureDrop.HP;
        }
        else if ((flags & 0x8000) != 0)
        {
            systemPressureDrop = SystemPressureDrop.LP;
        }

        // Each field reads a single bit. A value of 0 decodes to TypeSpecification,
        // CondenserOutletTemperature, Water, WithoutFan, STANDARD, Standard, None, Single, Dew, SI,
        // CompressorInletTemperature, RefrigerationSystem and False. Bits that are tested nowhere
        // are ignored.
        return new Flags
        {
            CalculationMode = (flags & 0x2) != 0 ? CalculationMode.CapacitySpecification : CalculationMode.TypeSpecification,
            SubcoolingMode = (flags & 0x10) != 0 ? SubcoolingMode.Subcooling : SubcoolingMode.CondenserOutletTemperature,
            HeatTransferFluid = (flags & 0x40) == 0 ? HeatTransferFluid.Water : HeatTransferFluid.SeaWater,
            CalcWithFan = (flags & 0x100) == 0 ? CalcWithFan.WithoutFan : CalcWithFan.WithFan,
            UserMode = user,
            ApplicationLimits = (flags & 0x4000) == 0 ? ApplicationLimits.Standard : ApplicationLimits.Expanded,
            SystemPressureDrop = systemPressureDrop,
            CalcWithTandem = (flags & 0x200) == 0 ? CalcWithTandem.Single : CalcWithTandem.Tandem,
            ReferenceTemperature = (flags & 0x80) == 0 ? ReferenceTemperature.Dew : ReferenceTemperature.Mean,
            UnitSystem = (flags & 0x1) == 0 ? UnitSystem.SI : UnitSystem.IP,
            SuperheatMode = (flags & 0x4) != 0 ? SuperheatMode.Superheat : SuperheatMode.CompressorInletTemperature,
            CalcWithHeatPump = (flags & 0x40000) == 0 ? SystemMode.RefrigerationSystem : SystemMode.HeatPumpSystem,
            CalcWithUsefulSuperheat = (flags & 0x8) != 0 ? UsefulSuperheatMode.True : UsefulSuperheatMode.False,
        };
    }
}
