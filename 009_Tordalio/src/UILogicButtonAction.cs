/*
 * Actions a UI logic button can trigger. No member has an explicit value, so each equals its
 * position from 0, TempUseSuperheatInfo 0 through MotorFrequencyInfo 21, and inserting a member
 * shifts every later number.
 */
namespace Tordalio
{
    public enum UILogicButtonAction
    {
        TempUseSuperheatInfo,
        AdditionalCoolingInfo,
        CalcMethodInfo,
        OpPointMatrixInfo,
        TempDiffCondInfo,
        EconomizerInfo,
        RefrigerantInfo,
        ComprTypeInfo,
        VaripackPowerControlInfo,
        Cr2PowerControlInfo,
        OpmodeInfo,
        SeriesInfo,
        PlayTutorial,
        MaxDp,
        MaxHEXDp,
        MaxShellSizeOption,
        MaxTubeLengthOption,
        TeDewRange,
        ShellRange,
        FastDeliveryProduct,
        MaxDischargeInfo,
        MotorFrequencyInfo
    };
}
