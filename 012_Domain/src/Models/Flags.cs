namespace Domain.Models;

public class Flags
{
    /// <see cref="CalculationMode.ANALYTIC"/>
    public CalculationMode CalculationMode;
    /// <see cref="SubcoolingMode.DEFAULT"/>
    public SubcoolingMode SubcoolingMode;
    /// <see cref="HeatTransferFluid.VOLUMEFLOW"/>
    public HeatTransferFluid HeatTransferFluid;
    /// <see cref="CalcWithFan.WITHOUTFAN"/>
    public CalcWithFan CalcWithFan;
    /// <see cref="UserMode.STANDARD"/>
    public UserMode UserMode;
    /// <see cref="ApplicationLimits.CONDENSING"/>
    public ApplicationLimits ApplicationLimits;
    /// <see cref="SystemPressureDrop.None"/>
    public SystemPressureDrop SystemPressureDrop;
    /// <see cref="CalcWithTandem.WITHOUT"/>
    public CalcWithTandem CalcWithTandem;
    /// <see cref="ReferenceTemperature.CONDENSER"/>
    public ReferenceTemperature ReferenceTemperature;
    /// <see cref="UnitSystem.SI"/>
    public UnitSystem UnitSystem;
    /// <see cref="SuperheatMode.DEFAULT"/> 
    public SuperheatMode SuperheatMode;
    /// <see cref="SystemMode.HEATPUMP"/>
    public SystemMode CalcWithHeatPump;
    /// <see cref="UsefulSuperheatMode.USINGSUPERHEAT"/>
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

        // Each field reads a single bit. A value of 0 decodes to TABLE, DAY, VOLUMEFLOW,
        // WITHOUTFAN, STANDARD, CONDENSING, None, WITHOUT, CONDENSER, SI, CONSTANTIN, HEATPUMP and
        // NOUSINGSUPERHEAT. Bits that are tested nowhere are ignored.
        return new Flags
        {
            CalculationMode = (flags & 0x2) != 0 ? CalculationMode.ANALYTIC : CalculationMode.TABLE,
            SubcoolingMode = (flags & 0x10) != 0 ? SubcoolingMode.DEFAULT : SubcoolingMode.DAY,
            HeatTransferFluid = (flags & 0x40) == 0 ? HeatTransferFluid.VOLUMEFLOW : HeatTransferFluid.MASSFLOW,
            CalcWithFan = (flags & 0x100) == 0 ? CalcWithFan.WITHOUTFAN : CalcWithFan.INTERMEDIATE,
            UserMode = user,
            ApplicationLimits = (flags & 0x4000) == 0 ? ApplicationLimits.CONDENSING : ApplicationLimits.SUPERCRITICAL,
            SystemPressureDrop = systemPressureDrop,
            CalcWithTandem = (flags & 0x200) == 0 ? CalcWithTandem.WITHOUT : CalcWithTandem.ENABLED,
            ReferenceTemperature = (flags & 0x80) == 0 ? ReferenceTemperature.CONDENSER : ReferenceTemperature.EVAPORATOR,
            UnitSystem = (flags & 0x1) == 0 ? UnitSystem.SI : UnitSystem.IP,
            SuperheatMode = (flags & 0x4) != 0 ? SuperheatMode.DEFAULT : SuperheatMode.CONSTANTIN,
            CalcWithHeatPump = (flags & 0x40000) == 0 ? SystemMode.HEATPUMP : SystemMode.REFRIGERATION,
            CalcWithUsefulSuperheat = (flags & 0x8) != 0 ? UsefulSuperheatMode.USINGSUPERHEAT : UsefulSuperheatMode.NOUSINGSUPERHEAT,
        };
    }
}
