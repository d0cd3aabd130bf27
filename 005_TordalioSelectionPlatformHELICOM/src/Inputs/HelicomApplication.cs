/*
 * Defines the eight application choices a HELICOM selection can target, covering air and water
 * cooled chillers, process and data-center cooling, and heating.
 */
namespace Tordalio.Selection.Platform.HELICOM.Inputs;

/// <summary>Mapped to BI-1247979 <c>application</c> query parameter.</summary>
public enum HelicomApplication
{
    ChillerAC_ProcessCoolingHT_AC,
    ChillerWC_ProcessCoolingHT_WC,
    ProcessCoolingMT,
    ProcessCoolingMT_WC,
    DataCenterCooling,
    HeatingReversible,
    DistrictHeatingHT,
    DistrictHeatingLT,
}
