/*
 * Applications numbered 0 to 7 in declaration order; ChillerAC_ProcessCoolingHT_AC is 0 and
 * therefore the default value.
 */
namespace Tordalio
{
    public enum enHELICOMApplication
    {
        ChillerAC_ProcessCoolingHT_AC = 0,
        ChillerWC_ProcessCoolingHT_WC = 1,
        ProcessCoolingMT = 2,
        ProcessCoolingMT_WC = 3,
        DataCenterCooling = 4,
        HeatingReversible = 5,
        DistrictHeatingHT = 6,
        DistrictHeatingLT = 7
    }
}
