/*
 * Works out the vapour quality of the active fluid (CAPPLIB_Decl.pintFluid[1]) from enthalpy and
 * pressure, enthalpy and temperature, or temperature and pressure, plus a starting evaporation
 * temperature from enthalpy and pressure. Each public method first screens the state through
 * GetPhysProp and reports out-of-range cases as a warning in sMsg. Only then does it call a
 * private PPD_GetQ_* helper, which strips a ".MIX" suffix from the fluid name and asks Quality for
 * the value. The sentinel -1e+035 means "no quality". The helpers return -2000000 when they catch
 * their own exception.
 */
using System;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        //******************************************** 
        // GetQuality_GivenHP 
        //******************************************** 
        public float GetQuality_GivenHP(float flH, float flP, ref string sMsg)
        {
            // Sentinel result. Every exit returns it except the subcooled and superheated branches
            // and a successful helper call.
            float qual = -1e+035F;
            float hf, hg;
            string temp_str = "";
            string sub_name = "GetQuality_GivenHP";

            try
            {
                // Saturated liquid and vapour enthalpy at flP. The temperature slot gets -1e+035F
                // widened to double, and qual (still the sentinel) fills the quality slot. The
                // property call's message in temp_str is ignored.
                hf = (float)GetPhysProp(ppProperty.ppENTHALPY_LIQUID, -1.0000000409184788E+35, flP, qual, 1, ref temp_str);
                hg = (float)GetPhysProp(ppProperty.ppENTHALPY_VAPOR, -1.0000000409184788E+35, flP, qual, 1, ref temp_str);

                // A latent heat of zero or less means no two-phase region exists, so the sentinel
                // is returned with warning W004.
                if (hg - hf <= 0)
                {
                    sMsg = "W004_GetQuality_GivenHP: the calculated latent heat (Hv-Hl) is 0!";
                    return qual;
                }
                else if (flH < hf)
                {
                    // Below saturated liquid enthalpy, the state is clamped to quality 0. For
                    // example, hf = 200 and hg = 400 give 0 for flH = 150, 1 for flH = 450, and a
                    // helper call for flH = 300.
                    qual = 0.0F;
                    sMsg = "W002_2Phase fluid: subcooled liquid";
                    return qual;
                }
                else if (flH > hg)
                {
                    qual = 1.0F;
                    sMsg = "W003_2Phase fluid: superheated vapor";
                    return qual;
                }
                // The helper signals its own failures by value: -1e+035 for an out-of-range or
                // non-numeric result, -2000000 for a caught exception. Both come back here as the
                // quality, with sMsg left unchanged.
                qual = Convert.ToSingle(PPD_GetQ_PH(CAPPLIB_Decl.pintFluid[1], (double)flP, (double)flH));
                return qual;
            }
            catch
            {
                // Any exception is passed to the shared error handler, and the sentinel is
                // returned.
                CAPPLIB_Decl.CheckForError(CAPPLIB_Decl.psEM, sub_name);
                return qual;
            }
        }

        //******************************************** 
        // GetQuality_GivenHT 
        //******************************************** 
        public float GetQuality_GivenHT(float flH, float flT, ref string sMsg)
        {

            float qual = -1e+035F;
            float hf, hg;
            string temp_str = "";
            string sub_name = "GetQuality_GivenHT";

            try
            {
                // Same bracket as the pressure version, but taken at temperature flT with the
                // pressure slot set to the widened sentinel.
                hf = (float)GetPhysProp(ppProperty.ppENTHALPY_LIQUID, flT, -1.0000000409184788E+35, qual, 1, ref temp_str);
                hg = (float)GetPhysProp(ppProperty.ppENTHALPY_VAPOR, flT, -1.0000000409184788E+35, qual, 1, ref temp_str);

                if (hg - hf <= 0)
                {
                    sMsg = "W004_GetQuality_GivenHP: the calculated latent heat (Hv-Hl) is 0!";
                    return qual;
                }
                else if (flH < hf)
                {
                    qual = 0.0F;
                    sMsg = "W002_2Phase fluid: subcooled liquid";
                    return qual;
                }
                else if (flH > hg)
                {
                    qual = 1.0F;
                    sMsg = "W003_2Phase fluid: superheated vapor";
                    return qual;
                }
                // flT goes to the helper as given; PPD_GetQ_TH adds CtoK itself before calling
                // Quality.
                qual = Convert.ToSingle(PPD_GetQ_TH(CAPPLIB_Decl.pintFluid[1], flT, flH));

                return qual;
            }
            catch
            {
                CAPPLIB_Decl.CheckForError(CAPPLIB_Decl.psEM, sub_name);
                return qual;
            }
        }

        //******************************************** 
        // GetQuality_GivenTP 
        //******************************************** 
        public float GetQuality_GivenTP(float flT, float flP, ref string sMsg)
        {
            float qual = -1e+035F;
            long fluidID = -1;
            string temp_str = "";
            string sub_name = "GetQuality_GivenTP";

            try
            {

                // A glide of zero or less makes the fluid ineligible, so the sentinel and W001 are
                // returned without calling the helper.
                if (GetPhysProp(ppProperty.ppGLIDE, flT, flP, qual, 1, ref temp_str) <= 0)
                {
                    sMsg = "W001_Quality calculation not appliable to the active fluid";
                    return qual;
                }
                else
                {
                    fluidID = CAPPLIB_Decl.pintFluid[1];
                    // The result is narrowed to float. A helper failure value (-1e+035 or
                    // -2000000) therefore reaches the caller with no message.
                    qual = Convert.ToSingle(PPD_GetQ_TP(fluidID, (double)flT, (double)flP));
                    return qual;
                }
            }
            catch
            {
                CAPPLIB_Decl.CheckForError(CAPPLIB_Decl.psEM, sub_name);
                return qual;
            }
        }

        //******************************************** 
        // PPD_GetQ_PH 
        //******************************************** 
        double PPD_GetQ_PH(long lngFluidNo, double dblPres, double dblHbulk)
        {
            // Stays -1e+035 unless Quality yields a number in [0, 1].
            double PPD_GetQ_PH = -1e+035;
            dynamic outValue = null;
            string fluidName = "";
            string CurrentUnitSelection = "";
            double rp_pres = -1e+035;
            double en_bulk = -1e+035;
            double vp_quality = -1e+035;
            // The unit selection is read from psUnit on each call and passed straight to Quality.
            CurrentUnitSelection = psUnit;
            try
            {

                fluidName = PPD_GetFluidName(lngFluidNo);

                // The ".MIX" suffix is matched case-insensitively and removed, so "abc.mix"
                // becomes "abc" before the lookup.
                if (fluidName.EndsWith(".MIX", StringComparison.InvariantCultureIgnoreCase))
                    fluidName = fluidName.Substring(0, fluidName.Length - ".MIX".Length);


                en_bulk = dblHbulk;
                rp_pres = dblPres;

                // Mode "PH" takes pressure then enthalpy. The unused third state argument is
                // filled with the sentinel.
                outValue = Quality(fluidName, "PH", CurrentUnitSelection, rp_pres, en_bulk, -1e+035);
                // A non-numeric result leaves vp_quality at -1e+035, which then fails the range
                // test below.
                if (CAPPUtil.IsNumeric(outValue))
                {
                    vp_quality = outValue;
                }

                // Only qualities inside [0, 1] count; anything else gives the -1e+035 sentinel.
                if (vp_quality >= 0D && vp_quality <= 1D)
                {
                    PPD_GetQ_PH = vp_quality;
                    return PPD_GetQ_PH;
                }
                else
                {
                    return PPD_GetQ_PH;
                }

            }
            catch
            {
                // A distinct failure value, so callers can tell an exception apart from an
                // out-of-range result.
                PPD_GetQ_PH = -2000000.0;
                return PPD_GetQ_PH;
            }
        }

        //******************************************** 
        // PPD_GetQ_TH 
        //******************************************** 
        double PPD_GetQ_TH(long lngFluidNo, double dblTemp, double dblHbulk)
        {

            double PPD_GetQ_TH = -1e+035;
            dynamic outValue = null;
            string fluidName = "";
            string CurrentUnitSelection = "";
            double rp_temp = -1e+035;
            double en_bulk = -1e+035;
            double vp_quality = -1e+035;

            CurrentUnitSelection = psUnit;
            try
            {

                fluidName = PPD_GetFluidName(lngFluidNo);

                if (fluidName.EndsWith(".MIX", StringComparison.InvariantCultureIgnoreCase))
                    fluidName = fluidName.Substring(0, fluidName.Length - ".MIX".Length);


                en_bulk = dblHbulk;
                // The caller's temperature is shifted by CtoK before it reaches Quality.
                rp_temp = (dblTemp + CtoK);

                // Mode string "TH<" is passed exactly as written, with temperature then enthalpy.
                outValue = Quality(fluidName, "TH<", CurrentUnitSelection, rp_temp, en_bulk, -1e+035);

                if (CAPPUtil.IsNumeric(outValue))
                {
                    vp_quality = outValue;
                }

                if (vp_quality >= 0D && vp_quality <= 1D)
                {
                    PPD_GetQ_TH = vp_quality;
                    return PPD_GetQ_TH;
                }
                else
                {
                    return PPD_GetQ_TH;
                }
            }
            catch
            {
                PPD_GetQ_TH = -2000000.0;
                return PPD_GetQ_TH;
            }
        }

        //******************************************** 
        // PPD_GetQ_TP 
        //******************************************** 
        double PPD_GetQ_TP(long lngFluidNo, double dblTemp, double dblPres)
        {
            double PPD_GetQ_TP = -1e+035;
            dynamic outValue = null;
            string fluidName = "";
            string CurrentUnitSelection = "";
            double rp_temp = -1e+035;
            double rp_pres = -1e+035;
            double vp_quality = -1e+035;
            CurrentUnitSelection = psUnit;
            try
            {

                CurrentUnitSelection = psUnit;
                fluidName = PPD_GetFluidName(lngFluidNo);

                // Only names ending in ".MIX" are evaluated. Any other fluid returns the sentinel
                // without calling Quality.
                if (!fluidName.EndsWith(".MIX", StringComparison.InvariantCultureIgnoreCase))
                {
                    return PPD_GetQ_TP;
                }
                else
                {
                    fluidName = fluidName.Substring(0, fluidName.Length - ".MIX".Length);
                }


                // As in the TH helper, CtoK is added to the temperature; pressure passes through
                // unchanged.
                rp_temp = (dblTemp + CtoK);
                rp_pres = dblPres;

                outValue = Quality(fluidName, "TP", CurrentUnitSelection, rp_temp, rp_pres, -1e+035);
                if (CAPPUtil.IsNumeric(outValue))
                {
                    // The result is converted through float, so it carries only single precision
                    // even though the method returns double.
                    vp_quality = Convert.ToSingle(outValue);
                }

                if (vp_quality >= 0D && vp_quality <= 1D)
                {
                    PPD_GetQ_TP = vp_quality;
                    return PPD_GetQ_TP;
                }
                else
                {
                    return PPD_GetQ_TP;
                }
            }
            catch
            {
                PPD_GetQ_TP = -2000000.0;
                return PPD_GetQ_TP;
            }
        }

        //******************************************** 
        // GetStartingEvapTemp 
        //******************************************** 
        public float GetStartingEvapTemp(float flH, float flP, ref string sMsg)
        {
            float flTemp = -1e+035F;
            float qual;
            string tempstr = "";
            string sub_name = "GetStartingEvapTemp";

            try
            {
                // sMsg is cleared first so that any warning set by GetQuality_GivenHP can be
                // detected below.
                sMsg = "";
                qual = GetQuality_GivenHP(flH, flP, ref sMsg);

                // Any warning, including the subcooled (quality 0) and superheated (quality 1)
                // cases, stops the calculation and returns the sentinel temperature.
                if (sMsg != "")
                {
                    return flTemp;
                }
                else
                {
                    // Saturation temperature at flP for the computed quality. The temperature slot
                    // is the widened sentinel, and the message in tempstr is ignored.
                    flTemp = Convert.ToSingle(GetPhysProp(ppProperty.ppSATURATION_TEMPERATURE, -1.0000000409184788E+35, flP, qual, 1, ref tempstr));
                    return flTemp;
                }
            }
            catch
            {
                // Exceptions go to the shared error handler, and the sentinel temperature is
                // returned.
                CAPPLIB_Decl.CheckForError(CAPPLIB_Decl.psEM, sub_name);
                return flTemp;
            }
        }
    }
}
