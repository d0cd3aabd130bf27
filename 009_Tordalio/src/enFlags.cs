/*
 * Combinable calculation options: each CalcWith member, plus IncludeSubcooler, SkipNormCalc,
 * CalcWithOEM and CalcWithBIM, is a single power of two, and the Flags attribute lets values be
 * ORed, so CalcWithIPUnits | CalcWithSuperheat is 1 + 4 = 5. The alias block reuses these numbers
 * under second names and adds zero-valued names for a cleared bit, and which of two equal names
 * ToString prints is not fixed.
 */
using System;

namespace Tordalio
{
    [Flags]
    public enum enFlags : int
    {
        CalcWithIPUnits = 1,
        CalcWithCapacity = 2,
        CalcWithSuperheat = 4,
        CalcWithUsefulSuperheat = 8,
        CalcWithSubcooling = 16,
        CalcWithSubcooler = 32,
        CalcWithSeaWater = 64,
        CalcWithMiddleTemp = 128,
        CalcWithFan = 256,
        CalcWithTandem = 512,
        CalcWithDesuperheater = 1024,
        CalcWithExpansion = 16384,
        CalcWithLPDrop = 32768,
        CalcWithHPDrop = 65536,
        CalcWithEcoStar = 131072,
        CalcWithHeatPump = 262144,
        IncludeSubcooler = 524288,
        SkipNormCalc = 134217728,
        CalcWithOEM = 268435456,
        CalcWithBIM = 1073741824,

        //aliases
        Standard = 0,
        /// <summary>
        /// A zero-valued alias such as SIUnits names a cleared bit, so HasFlag(SIUnits) is true for
        /// every value, because every value contains 0.
        /// </summary>
        SIUnits = 0,
        IPUnits = 1,
        PreselectType = 0,
        PreselectCapa = 2,
        SuctionTempAbs = 0,
        SuctionTempRel = 4,
        WithoutUsefulSuperheat = 0,
        WithUsefulSuperheat = 8,
        LiquidTempAbs = 0,
        LiquidTempRel = 16,
        WithoutSubcooler = 0,
        WithSubcooler = 32,
        Seawater = 64,
        Dewpoint = 0,
        MiddleTemp  = 128,
        WithFan = 256,
        OnlySingleCompr = 0,
        OnlyTandemCompr = 512,
        /// <summary>
        /// CO2HighPressure 2048, CO2Sideload 4096 and CO2Iwt 8192 fill bits 11 to 13, which have no
        /// CalcWith member; ExpandedLimits shares 16384 with CalcWithExpansion.
        /// </summary>
        CO2HighPressure = 2048,
        CO2Sideload = 4096,
        CO2Iwt = 8192,
        ExpandedLimits = 16384,
        LPDrop = 32768,
        HPDrop = 65536,
        P_I_Normal = 0,
        P_I_EcoStar = 131072,
        CoolingCompr = 0,
        Heatpump = 262144,
        IncludeSubcooler_i = 524288,
        SkipNormCalculation = 134217728,
        OEM = 268435456,
        /// <summary>
        /// BIM at 1073741824 is bit 30, the highest used; no member takes bit 29 or bits 20 to 26.
        /// </summary>
        BIM = 1073741824
    };
}
