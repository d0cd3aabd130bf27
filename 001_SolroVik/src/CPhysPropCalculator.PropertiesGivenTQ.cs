using System;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        /// <summary>
        /// Dispatcher for temperature/quality inputs: dblProp1 is the temperature and dblProp2 the
        /// quality, and lngPhysQuantity selects one M_CALCTYPE property. Any failed or non-numeric
        /// sub-result leaves the -1e+35 sentinel in place, so callers must test for it rather than
        /// expect an exception.
        /// </summary>
        private double PPD_TQ(long lngPhysQuantity, string sFluidName, string sinpCode, string sText, double dblProp1, double dblProp2)
        {
            // Declared dynamic because the property routines return either a number or a
            // non-numeric marker, and results such as objProp * 1000 rely on runtime binding
            // before the cast to double.
            dynamic objProp = null;
            // -1e+35 marks "not computed"; TP, TVAP and TLIQ keep it when their lookup is not
            // numeric.
            double TP = dErrorValue;
            double TVAP = dErrorValue;
            double TLIQ = dErrorValue;
            double PF = dErrorValue;

            try
            {
                // Liquid and vapour names start as the same fluid name; only the conductivity and
                // viscosity cases use these separate variables.
                var sLiquidFluidName = sFluidName;
                var sVaporFluidName = sFluidName;

                //Determine pressure for the given temperature and quality
                objProp = Pressure(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                //Check if the result is numeric
                if (CAPPUtil.IsNumeric(objProp) == true)
                {
                    // Pressure is always evaluated first, even for requests that do not need it,
                    // because the glide case (TQ_DTQ) feeds TP into the saturation temperature
                    // lookups.
                    TP = (Double)objProp;
                }

                // Pressure requests return straight away, before the switch.
                if (lngPhysQuantity == (long)M_CALCTYPE.TQ_P)
                {
                    // For TQ_P, TP is returned unchanged, including the -1e+35 sentinel when
                    // Pressure gave no number.
                    PF = TP;
                    return PF;
                }
                switch (lngPhysQuantity)
                {
                    // TQ_D returns the input temperature shifted by CtoK with no fluid lookup,
                    // e.g. 293.15 - 273.15 = 20 if CtoK holds that offset.
                    case (long)M_CALCTYPE.TQ_D:
                        //Convert to Celsius
                        PF = dblProp1 - CtoK;
                        break;
                    case (long)M_CALCTYPE.TQ_HL:
                        //Determine density
                        objProp = LiquidDensity(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_HV:
                        //Determine density
                        objProp = VaporDensity(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_KL:
                        //Determine Thermal Conductivity
                        objProp = ThermalConductivity(sLiquidFluidName, sinpCode, sText, dblProp1, (long)M_PHASEID.FS_LIQUID);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_KV:
                        //Determine Thermal Conductivity
                        objProp = ThermalConductivity(sVaporFluidName, sinpCode, sText, dblProp1, (long)M_PHASEID.FS_VAPOR);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_CPL:
                        //Determine specific heat
                        objProp = LiquidCp(sFluidName, sinpCode, sText, dblProp1, (long)M_PHASEID.FS_LIQUID);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_CPV:
                        //Determine the specific heat
                        objProp = VaporCp(sFluidName, sinpCode, sText, dblProp1, (long)M_PHASEID.FS_VAPOR);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_VL:
                        //Determine the viscosity
                        objProp = Viscosity(sLiquidFluidName, sinpCode, sText, dblProp1, (long)M_PHASEID.FS_LIQUID);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            // The factor 1000 turns the Viscosity result into centipoise, e.g.
                            // 0.0012 becomes 1.2 cP.
                            PF = (Double)(objProp * 1000); //[cP]
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_VV:
                        //Determine the viscosity
                        objProp = Viscosity(sVaporFluidName, sinpCode, sText, dblProp1, (long)M_PHASEID.FS_VAPOR);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)(objProp * 1000);//[cP]
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_HF:
                        //Determine the latent heat of evaporation
                        objProp = LatentHeat(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_SL:
                        //Determine the surface tension
                        objProp = SurfaceTension(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_INL:
                        //Determine the liquid enthalpy 
                        objProp = LiquidEnthalpy(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_INV:
                        //Determine the vapor enthalpy 
                        objProp = VaporEnthalpy(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_ENL:
                        //Determine the liquid entropy 
                        objProp = LiquidEntropy(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_ENV:
                        //Determine the vapor entropy 
                        objProp = VaporEntropy(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }

                        break;
                    // Glide is the vapour minus liquid saturation temperature at the pressure TP
                    // found above, so it depends on that earlier Pressure call.
                    case (long)M_CALCTYPE.TQ_DTQ:
                        //Determine the saturated vapor temperature
                        objProp = Temperature(sFluidName, "PVAP", sText, TP, null);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            // A non-numeric saturation result leaves TVAP or TLIQ at -1e+35, and
                            // the subtraction below then gives a huge value or 0 instead of the
                            // sentinel. Callers cannot rely on a sentinel check for this case.
                            TVAP = (double)objProp;
                        }
                        //Determine the saturated liquid temperature
                        objProp = Temperature(sFluidName, "PLIQ", sText, TP, null);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            TLIQ = (double)objProp;
                        }
                        //Calculate the temperature difference
                        PF = TVAP - TLIQ;
                        break;
                    case (long)M_CALCTYPE.TQ_TT:
                        //Determine the triple point temperature
                        objProp = Temperature(sFluidName, "trip", sText, null, null);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            // The triple point temperature is returned after subtracting CtoK,
                            // unlike the other temperature-based results.
                            PF = (Double)(objProp - CtoK);
                        }
                        break;
                    // TQ_EK echoes the input quality dblProp2 with no lookup.
                    case (long)M_CALCTYPE.TQ_EK:
                        PF = dblProp2;
                        break;
                    case (long)M_CALCTYPE.TQ_H:
                        //Determine the enthalpy 
                        objProp = Enthalpy(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_R:
                        //Determine the density 
                        objProp = Density(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_S:
                        //Determine the entropy
                        objProp = Entropy(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    // TQ_SS and TQ_SV differ only in the phase id given to SpeedOfSound: liquid
                    // for TQ_SS, vapour for TQ_SV.
                    case (long)M_CALCTYPE.TQ_SS:
                        //Determine the sound speed
                        objProp = SpeedOfSound(sFluidName, sinpCode, sText, dblProp1, (long)M_PHASEID.FS_LIQUID);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    case (long)M_CALCTYPE.TQ_SV:
                        //Determine the sound speed
                        objProp = SpeedOfSound(sFluidName, sinpCode, sText, dblProp1, (long)M_PHASEID.FS_VAPOR);
                        //Check if the result is numeric
                        if (CAPPUtil.IsNumeric(objProp) == true)
                        {
                            PF = (Double)objProp;
                        }
                        break;
                    default:
                        // -999997 is the error marker for an unsupported request. Callers compare
                        // against this exact value, so it must stay distinct from the -1e+35 "not
                        // computed" sentinel.
                        PF = dUndefinedRef;
                        break;
                }
                return PF;
            }
            catch
            {
                // Any exception returns whatever PF held at that point, which is usually the
                // -1e+35 sentinel. Errors are never rethrown to the caller.
                return PF;
            }
        }
    }
}
