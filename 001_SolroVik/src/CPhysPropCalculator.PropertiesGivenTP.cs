/*
 * Computes one physical property of a named fluid from a quantity code, a quality value and two
 * state inputs. The switch on the quantity code picks which property routine to call and which
 * input-mode string to pass it. For most phase-specific quantities, the quality picks the branch:
 * at or above 1 is treated as all vapor, at or below 0 as all liquid, and anything between as
 * two-phase. The branch result goes into a dynamic holder and becomes the return value only if
 * CAPPUtil.IsNumeric accepts it. Any exception is swallowed and dErrorValue is returned.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        //******************************************
        //  Calculate physical properties
        private double PPD_TP(double dblCQ, long lngPhysQuantity, String sFluidName, String sinpCode, String sText, double dblProp1, double dblProp2)
        {
            // Declared dynamic so it can take whatever each property routine returns; the
            // IsNumeric check after the switch decides whether it is used. Starting at dErrorValue
            // matters for the latent heat and surface tension cases, which have quality values
            // that assign nothing.
            dynamic dblTemp = dErrorValue;
            // Stays dErrorValue unless the final numeric check passes, so every failing or
            // throwing path returns it.
            double PPD_TP = dErrorValue;
            // dblTV and dblTL are used only by the transition quality case. Each stays dErrorValue
            // when its lookup fails or comes back negative.
            double dblTV = dErrorValue;
            double dblTL = dErrorValue;

            // The empty catch below turns any exception from a property routine into a dErrorValue
            // result.
            try
            {
                // lngPhysQuantity is compared against ePQ members. Many quantities come in liquid
                // and vapor pairs that refuse the phase which cannot exist at the given quality.
                switch (lngPhysQuantity)
                {
                    // Calls Pressure with dblProp1, using "D_T" for vapor or "B_T" for liquid. In
                    // the two-phase case dblProp2 is returned unchanged, so dblCQ 0.5 with
                    // dblProp2 = 200 yields 200.
                    case ePQ.ptTransitionTemp: //Temperature

                        //Quality is 100% vapor, should be superheated first, input p,T
                        if (dblCQ >= 1.0)
                        {
                            //Try D, T
                            dblTemp = Pressure(sFluidName, "D_T", sText, dblProp1);
                        }
                        else if (dblCQ <= 0.0)
                        {
                            //Quality is 100% liquid, we need P, T
                            //Try B, T
                            dblTemp = Pressure(sFluidName, "B_T", sText, dblProp1);
                        }
                        else
                        {
                            dblTemp = dblProp2;
                        }

                        break;


                    // All three branches subtract CtoK, so the result has the same offset
                    // whichever branch runs. The two-phase branch returns dblProp1 minus CtoK
                    // without calling any routine.
                    case ePQ.ptTransitionPressure:

                        //Quality is vapor, try D, P
                        if (dblCQ >= 1.0)
                        {
                            dblTemp = Temperature(sFluidName, "D_P", sText, dblProp2) - CtoK;

                            //quality is liquid, try B, P
                        }
                        else if (dblCQ <= 0.0)
                        {
                            dblTemp = Temperature(sFluidName, "B_P", sText, dblProp2) - CtoK;

                        }
                        else
                        {
                            dblTemp = dblProp1 - CtoK;
                        }

                        break;



                    //'Density

                    case ePQ.ptDensityTransitionLiquid://Liquid

                        //quality = 100% vapor, no available liquid, return -1e+35
                        if (dblCQ >= 1.0)
                        {
                            dblTemp = dErrorValue;
                            //Quality=100%liquid, try T,P inputs
                        }
                        else if (dblCQ <= 0.0)
                        {
                            // Liquid-only state passes both state inputs to Density with "L_TP".
                            // The two-phase branch passes the caller's sinpCode and uses the
                            // quality in place of dblProp2.
                            dblTemp = Density(sFluidName, "L_TP", sText, dblProp1, dblProp2);

                            //Use T,q inputs, E or F
                        }
                        else
                        {
                            dblTemp = LiquidDensity(sFluidName, sinpCode, sText, dblProp1, dblCQ);
                        }
                        break;


                    // Mirror of the liquid case: quality at or below 0 has no vapor, quality at or
                    // above 1 uses "V_TP", and two-phase goes to VaporDensity.
                    case ePQ.ptDensityTransitionVapor: //"Vapor":

                        //Quality = 100% liquid, no vapor available, return -1e+35

                        if (dblCQ <= 0.0)
                        {
                            dblTemp = dErrorValue;
                            //Quality is 100% vapor, use T,P
                        }
                        else if (dblCQ >= 1.0)
                        {
                            dblTemp = Density(sFluidName, "V_TP", sText, dblProp1, dblProp2);

                            //Quality is liquid and vapor need T,q 
                        }
                        else
                        {
                            dblTemp = VaporDensity(sFluidName, sinpCode, sText, dblProp1, dblCQ);
                        }
                        break;


                    //'Thermal conductivity
                    case ePQ.ptThermalConductivityTransitionLiquid://"Liquid":

                        //quality = 100% vapor, no available liquid, return -1e+35
                        if (dblCQ >= 1.0)
                        {
                            dblTemp = dErrorValue;

                            //Quality=100% liquid, try T,P inputs
                        }
                        else if (dblCQ <= 0.0)
                        {
                            dblTemp = ThermalConductivity(sFluidName, "L_TP", sText, dblProp1, dblProp2);

                            //Use T,q inputs, E or F
                        }
                        else
                        {
                            // In two-phase, the liquid case and the vapor case make the same "TX"
                            // call with dblProp1 and the quality, so both return the same value.
                            dblTemp = ThermalConductivity(sFluidName, "TX", sText, dblProp1, dblCQ);
                        }
                        break;


                    case ePQ.ptThermalConductivityTransitionVapor: //"Vapor":

                        //Quality = 100% liquid, no vapor available, return -1e+35

                        if (dblCQ <= 0.0)
                        {
                            dblTemp = dErrorValue;

                            //Quality is 100% vapor, use T,P
                        }
                        else if (dblCQ >= 1.0)
                        {
                            dblTemp = ThermalConductivity(sFluidName, "V_TP", sText, dblProp1, dblProp2);

                            //Quality is liquid and vapor need T,q 
                        }
                        else
                        {
                            dblTemp = ThermalConductivity(sFluidName, "TX", sText, dblProp1, dblCQ);
                        }

                        break;


                    //'Constant Pressure Specific Heat
                    case ePQ.ptCP_J_per_kg_K_relative_to_temp: //"Cp":

                        //quality = 100% vapor, no available liquid, return -1e+35
                        if (dblCQ >= 1.0)
                        {
                            dblTemp = dErrorValue;
                        }
                        else
                        {
                            dblTemp = SpecHeatP(sFluidName, sinpCode, sText, dblProp1, dblProp2, dblCQ);
                        }
                        break;


                    // Same call as the liquid Cp case. Here only a quality at or below 0 is
                    // refused.
                    case ePQ.ptCPTransitionVapor://"CP_Vapor":

                        //quality = 100% liquid, no available vapor, return -1e+35
                        if (dblCQ <= 0.0)
                        {
                            dblTemp = dErrorValue;
                        }
                        else
                        {
                            dblTemp = SpecHeatP(sFluidName, sinpCode, sText, dblProp1, dblProp2, dblCQ);
                        }
                        break;


                    ///'Viscosity
                    case ePQ.ptViscosityTransitionLiquid: //"Liquid":

                        //quality = 100% vapor, no available liquid, return -1e+35
                        if (dblCQ >= 1.0)
                        {
                            dblTemp = dErrorValue;
                        }
                        else
                        {
                            // The routine's result is multiplied by 1000, so 0.0012 becomes 1.2.
                            // The vapor case below applies the same factor.
                            dblTemp = Viscosity(sFluidName, sinpCode, sText, dblProp1, dblProp2, dblCQ) * 1000;
                        }
                        break;


                    case ePQ.ptViscosityTransitionVapor://"Vapor":

                        //quality = 100% liquid, no available vapor, return -1e+35
                        if (dblCQ <= 0.0)
                        {
                            dblTemp = dErrorValue;
                        }
                        else
                        {
                            dblTemp = Viscosity(sFluidName, sinpCode, sText, dblProp1, dblProp2, dblCQ) * 1000;
                        }
                        break;


                    //'Latent heat 
                    case ePQ.ptLatentHeat: //"LatentHeat":

                        // The single | evaluates both comparisons, but on booleans it gives the
                        // same result as ||. A quality strictly between 0 and 1 matches none of
                        // the three branches, so dblCQ = 0.5 leaves dblTemp at its initial
                        // dErrorValue.
                        if (dblCQ < 0.0 | dblCQ > 1.0)
                        {
                            dblTemp = dErrorValue;

                            //saturated liquid
                        }
                        else if (dblCQ == 0.0)
                        {
                            // Exact floating-point equality is used, so only a quality of exactly
                            // 0 selects "Tliq" and exactly 1 selects "Tvap"; 0.9999999 falls
                            // through to dErrorValue.
                            dblTemp = LatentHeat(sFluidName, "Tliq", sText, dblProp1, dblProp2);
                            //saturated vapor
                        }
                        else if (dblCQ == 1.0)
                        {
                            dblTemp = LatentHeat(sFluidName, "Tvap", sText, dblProp1, dblProp2);
                        }

                        break;

                    //'Surface tension
                    case ePQ.ptSurfaceTension: //"SurfaceTension":

                        // Same quality rules as latent heat: out of range or strictly two-phase
                        // gives dErrorValue, and exactly 0 or 1 picks "Tliq" or "Tvap".
                        if (dblCQ < 0.0 | dblCQ > 1.0)
                        {
                            dblTemp = dErrorValue;

                            //saturated liquid
                        }
                        else if (dblCQ == 0.0)
                        {
                            dblTemp = SurfaceTension(sFluidName, "Tliq", sText, dblProp1, dblProp2);

                            //saturated vapor
                        }
                        else if (dblCQ == 1.0)
                        {
                            dblTemp = SurfaceTension(sFluidName, "Tvap", sText, dblProp1, dblProp2);
                        }
                        break;


                    //'Enthalpy

                    case ePQ.ptEnthalpyTransitionLiquid: //"Liquid":

                        //quality = 100% vapor, no available liquid, return -1e+35
                        if (dblCQ >= 1.0)
                        {
                            dblTemp = dErrorValue;
                        }
                        else
                        {
                            // Non-vapor states pass the caller's sinpCode and quality straight to
                            // Enthalpy. The vapor case below makes the identical call and refuses
                            // only a quality at or below 0.
                            dblTemp = Enthalpy(sFluidName, sinpCode, sText, dblProp1, dblProp2, dblCQ);
                        }

                        break;



                    case ePQ.ptEnthalpyTransitionVapor: //"Vapor":

                        //quality = 100% liquid, no available vapor, return -1e+35
                        if (dblCQ <= 0.0)
                        {
                            dblTemp = dErrorValue;
                        }
                        else
                        {
                            dblTemp = Enthalpy(sFluidName, sinpCode, sText, dblProp1, dblProp2, dblCQ);
                        }
                        break;



                    //'Entropy
                    case ePQ.ptEntropyTransitionLiquid: //"Liquid":
                        // Same pattern as enthalpy: the liquid case refuses a quality at or above
                        // 1, and the vapor case refuses a quality at or below 0.
                        if (dblCQ >= 1.0)
                        {
                            dblTemp = dErrorValue;
                        }
                        else
                        {
                            dblTemp = Entropy(sFluidName, sinpCode, sText, dblProp1, dblProp2, dblCQ);
                        }
                        break;



                    case ePQ.ptEntropyTransitionVapor: //"Vapor":

                        //Quality = 100% liquid, no available vapor, return -1e+35

                        if (dblCQ <= 0.0)
                        {
                            dblTemp = dErrorValue;
                        }
                        else
                        {
                            dblTemp = Entropy(sFluidName, sinpCode, sText, dblProp1, dblProp2, dblCQ);
                        }
                        break;


                    //'Saturated Temperature ("Saturated_Temp"), Transition Quality is Zero
                    case ePQ.ptTransitionQuality: // "Transition_Quality":
                        //'input p,T
                        dblTemp = Temperature(sFluidName, "PVAP", sText, dblProp2);
                        // Calls Temperature with the "PVAP" mode and dblProp2. The result is kept
                        // only if it is numeric and non-negative; otherwise dblTV keeps
                        // dErrorValue.
                        if (CAPPUtil.IsNumeric(dblTemp) && dblTemp >= 0)
                        {
                            dblTV = dblTemp;
                        }
                        // dblTemp is reused for the second lookup, so the "PVAP" value survives
                        // only in dblTV.
                        dblTemp = Temperature(sFluidName, "PLIQ", sText, dblProp2);
                        if (CAPPUtil.IsNumeric(dblTemp) && dblTemp >= 0)
                        {
                            dblTL = dblTemp;
                        }
                        // If either lookup was rejected, dErrorValue takes part in the
                        // subtraction. With both accepted, for example 300.2 and 300.0, the result
                        // is 0.2.
                        dblTemp = dblTV - dblTL;
                        // The difference is discarded only when the quality is outside 0..1 and
                        // the difference is not zero after rounding. For dblCQ 1.5, a difference
                        // of 0.0000004 rounds to 0 and is returned, while 0.2 becomes dErrorValue.
                        // Any quality within 0..1 returns the difference as computed.
                        if (dblCQ < 0.0 | dblCQ > 1.0)
                        {
                            if (Math.Round(dblTemp, 6) != 0)
                            {
                                dblTemp = dErrorValue;
                            }
                        }
                        break;


                    //','Triple temperature ("Triple_Temp")
                    case ePQ.ptTriplePointTemp: // "TriplePointTemp":
                        // This is the only call without a state input: the "trip" mode with just
                        // the fluid name and text, then CtoK is subtracted as in the other
                        // temperature results.
                        dblTemp = Temperature(sFluidName, "trip", sText) - CtoK;
                        break;


                    //'Enthalpy                Enthalphy         23
                    case ePQ.ptEnthalpy: //"Enthalpy":

                        // The plain enthalpy, density and entropy quantities have no quality
                        // guard. They pass sinpCode, both inputs and the quality straight to the
                        // routine.
                        dblTemp = Enthalpy(sFluidName, sinpCode, sText, dblProp1, dblProp2, dblCQ);
                        break;


                    //'Density                     Density           24
                    case ePQ.ptDensity: // "Density":
                        dblTemp = Density(sFluidName, sinpCode, sText, dblProp1, dblProp2, dblCQ);
                        break;


                    //'Entropy                Entropy           25
                    case ePQ.ptEntropy: // "Entropy":

                        dblTemp = Entropy(sFluidName, sinpCode, sText, dblProp1, dblProp2, dblCQ);
                        break;


                    //'Speed of Sound
                    case ePQ.ptVelocityTransitionLiquid: // "LiquidSpeedOfSound":

                        //quality = 100%vapor,no available liquid,return -1e+35
                        if (dblCQ >= 1.0)
                        {
                            dblTemp = dErrorValue;
                        }
                        else
                        {
                            // Speed of sound follows the same liquid/vapor refusal pattern, with
                            // the caller's sinpCode forwarded in both allowed branches.
                            dblTemp = SpeedOfSound(sFluidName, sinpCode, sText, dblProp1, dblProp2, dblCQ);
                        }

                        break;



                    case ePQ.ptVelocityTransitionVapor: //"VaporSpeedOfSound":

                        //quality = 100% liquid,no available vapor, return -1e+35

                        if (dblCQ <= 0.0)
                        {
                            dblTemp = dErrorValue;
                        }
                        else
                        {
                            dblTemp = SpeedOfSound(sFluidName, sinpCode, sText, dblProp1, dblProp2, dblCQ);
                        }
                        break;


                    default:
                        // An unrecognised quantity code gives dUndefinedRef rather than
                        // dErrorValue, so callers can tell an unknown code apart from a failed
                        // calculation.
                        dblTemp = dUndefinedRef; //Default: //-999997

                        break;
                } //end select pq.type

                // A non-numeric result from any branch leaves the return value at dErrorValue.
                if (CAPPUtil.IsNumeric(dblTemp))
                {
                    PPD_TP = dblTemp;
                }
            }
            catch
            {

            }
            // Reached both after the switch and after a swallowed exception.
            return PPD_TP;
        }

    }
}
