/*
 * Turns a property input code and its two values into a phase code that names the saturation or
 * single-phase state for a later property call. The code is upper-cased, and IsCodeDefault passes
 * a recognised phase code straight through. Otherwise the code is split into a first and second
 * property letter, and Prop1 and Prop2 go into the matching state variables after boCheckFlag
 * checks their flags. The phase code then comes from the letters and, with quality inputs, from q;
 * some cases call CASRDecl or CFluidStatus for a volume or the whole status. Failures return an
 * empty code, with messages left in the shared herr and ierr fields.
 */
using System;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {

        // Class for Thermophysical Properties Calculation

        private string GetPhaseInput(string sFluid, string InputCode, ref dynamic Prop1, ref dynamic Prop2, int iflag1, int iflag2, Double q = -0.1E+36)
        {

            // Every state variable starts at -0.1E+36, which the method treats as "not given"; q
            // defaults to the same value so the quality branches can tell an omitted quality from
            // a real one.
            double V = -0.1E+36;
            double H = -0.1E+36;
            double P = -0.1E+36;
            double S = -0.1E+36;
            double U = -0.1E+36;
            double T = -0.1E+36;

            string Code;
            string sFirst;
            string sSecond;
            string sTrip;

            // An empty string is the failure result, so every early return before a phase is
            // chosen hands back "".
            string PhaseCode = "";

            // Convert To UpperCase
            Code = InputCode.ToUpperInvariant().Trim();

            // Check For Special Pure Phase Code
            if (IsCodeDefault(Code, out PhaseCode))
            {
                // A code that is already a phase code, such as "_b_t", comes back upper-cased
                // without its leading underscore, here "B_T".
                return PhaseCode;
            }


            // Extract First Character
            sFirst = Code.Substring(0, 1);
            sSecond = "";

            if (Code.Length == 2)
            {
                // A two-letter code such as "PH" gives sSecond "H"; longer codes such as "TLIQ"
                // leave it empty unless a later rule sets it.
                sSecond = Code.Substring(1, 1);
            }

            if (Code.Length == 3)
            {
                // A three-character code gets a second letter only when it ends in '&', '<' or
                // '>', so "PH>" is read as P then H.
                sTrip = Code.Substring(Code.Length - 1);
                if (sTrip == "&" || sTrip == "<" || sTrip == ">")
                {
                    sSecond = Code.Substring(1, 1);
                }
            }

            // Handle Two Phase Codes
            if (Code.Substring(0, 2) == "TP" || Code.Substring(0, 2) == "PT")
            {
                // Any code starting with TP or PT, whatever its length, takes its second character
                // as the second property.
                sSecond = Code.Substring(1, 1);
            }

            if (sFirst == "T")
            {
                // Each first-letter branch stores Prop1 in its state variable and returns "" when
                // boCheckFlag rejects iflag1; an unknown letter stores nothing.
                T = Prop1;
                if (!boCheckFlag(iflag1))
                {
                    return PhaseCode;
                }
            }
            else if (sFirst == "P")
            {
                P = Prop1;
                if (!boCheckFlag(iflag1))
                {
                    return PhaseCode;
                }
            }
            else if (sFirst == "D")
            {
                if (Prop1 != 0 && Code.Length == 2)
                {
                    // Density becomes specific volume, e.g. D = 800 gives V = 0.00125; a zero
                    // density or a code not two characters long leaves V unset.
                    V = 1 / Prop1;
                    Code = CAPPUtil.Mid(Code, 1, Convert.ToChar("V"));
                }
                if (!boCheckFlag(iflag1))
                {
                    return PhaseCode;
                }
            }
            else if (sFirst == "V")
            {
                V = Prop1;
                if (!boCheckFlag(iflag1))
                {
                    return PhaseCode;
                }
            }
            else if (sFirst == "E")
            {
                U = Prop1;
                if (!boCheckFlag(iflag1))
                {
                    return PhaseCode;
                }
            }
            else if (sFirst == "H")
            {
                H = Prop1;
                if (!boCheckFlag(iflag1))
                {
                    return PhaseCode;
                }

            }
            else if (sFirst == "S")
            {
                S = Prop1;
                if (!boCheckFlag(iflag1))
                {
                    return PhaseCode;
                }
            }
            else if (sFirst == "Q")
            {
                // A quality given as a property replaces the q argument.
                q = Prop1;
                if (!boCheckFlag(iflag1))
                {
                    return PhaseCode;
                }
            }

            if (sSecond == "T")
            {
                // The second letter is handled the same way, using Prop2 and iflag2.
                T = Prop2;
                if (!boCheckFlag(iflag2))
                {
                    return PhaseCode;
                }

            }
            else if (sSecond == "P")
            {
                P = Prop2;
                if (!boCheckFlag(iflag2))
                {
                    return PhaseCode;
                }
            }
            else if (sSecond == "D")
            {
                if (Prop2 != 0 && Code.Length == 2)
                {
                    V = 1 / Prop2;
                    Code = CAPPUtil.Mid(Code, 2, Convert.ToChar("V"));
                }
                if (!boCheckFlag(iflag2))
                {
                    return PhaseCode;
                }
            }
            else if (sSecond == "V")
            {
                V = Prop2;
                if (!boCheckFlag(iflag2))
                {
                    return PhaseCode;
                }
            }
            else if (sSecond == "E")
            {
                U = Prop2;
                if (!boCheckFlag(iflag2))
                {
                    return PhaseCode;
                }
            }
            else if (sSecond == "H")
            {
                H = Prop2;
                if (!boCheckFlag(iflag2))
                {
                    return PhaseCode;
                }
            }
            else if (sSecond == "S")
            {
                S = Prop2;
                if (!boCheckFlag(iflag2))
                {
                    return PhaseCode;
                }
            }
            else if (sSecond == "Q")
            {
                q = Prop2;
                if (!boCheckFlag(iflag2))
                {
                    return PhaseCode;
                }
            }

            if (sFirst == "T" || sSecond == "T")
            {
                if (T <= 0)
                {
                    // A temperature input must be positive, so T = 0 or T = -5 sets herr and
                    // returns "".
                    herr = Trim2("Input temperature is zero");
                    return PhaseCode;
                }
            }

            // The shared phase field becomes 1 when the code's second character is L, as in "TL"
            // or "PLIQ", and 2 otherwise.
            phase = 2;
            if (Code.Length > 1)
            {
                if (Code.Substring(1, 1).ToUpperInvariant() == "L")
                {
                    phase = 1;
                }
            }

            // Determine Phase Situation Of The Low Temperature Corner	   

            if (Code == "TL" || Code == "TLIQ" || Code == "TBUB")
            {
                // Liquid or bubble codes map to B_, vapour or dew codes to D_, with the suffix
                // naming whether T or P is the fixed variable; these codes match no branch below.
                PhaseCode = "B_T";
            }

            else if (Code == "TV" || Code == "TVAP" || Code == "TDEW")
            {
                PhaseCode = "D_T";
            }

            else if (Code == "PL" || Code == "PLIQ" || Code == "PBUB")
            {
                PhaseCode = "B_P";
            }

            else if (Code == "PV" || Code == "PVAP" || Code == "PDEW")
            {
                PhaseCode = "D_P";
            }

            // Determine Phase Situation Based On Quality
            if (Code == "TP" || Code == "PT")
            {
                // Two Phase Situation
                if (Math.Round(q / -0.1E+36 - 1, 6) == 0)
                {
                    // Rounding q / -0.1E+36 - 1 to six places tests whether q still holds its
                    // default, and then no phase can be chosen.
                    return PhaseCode;
                }

                // Determine Quality
                if (Math.Round(q, 6) == 0)
                {
                    // A q within 1e-6 of 0 is saturated liquid and one within 1e-6 of 1 is
                    // saturated vapour; a value strictly between gives TX with q copied into
                    // Prop2, e.g. q = 0.3 gives TX and Prop2 = 0.3.
                    PhaseCode = "B_T";
                }

                else if (Math.Round(q - 1, 6) == 0)
                {
                    PhaseCode = "D_T";
                }

                else if (q > 0 && q < 1)
                {
                    PhaseCode = "TX";
                    Prop2 = q;
                }

                else if (q < 0)
                {
                    // A negative q is treated as liquid. If v_L_Tp returns 1, v_B_T supplies the
                    // saturated liquid volume and the result is B_T, with Prop2 reset to the
                    // default.
                    if (CASRDecl.v_L_Tp(sFluid, T, P, ref V) == 1)
                    {
                        // Calculate Saturated Liquid Density
                        if (CASRDecl.v_B_T(sFluid, T, ref V) != 0)
                        {
                            return PhaseCode;
                        }
                        PhaseCode = "B_T";
                        Prop2 = -0.1E+36;
                    }

                    else
                    {
                        // For any other status v_L_Tp is called again; a nonzero return gives "",
                        // while success puts the liquid volume in Prop2 with L_TV.
                        if (CASRDecl.v_L_Tp(sFluid, T, P, ref V) != 0)
                        {
                            return PhaseCode;
                        }
                        Prop2 = V; PhaseCode = "L_TV";
                    }

                }

                else if (q > 1)
                {
                    // A q above 1 is treated as vapour: the vapour volume at T and P becomes Prop2
                    // with V_TV, or the result is "" if v_V_Tp fails.
                    if (CASRDecl.v_V_Tp(sFluid, T, P, ref V) != 0)
                    {
                        return PhaseCode;
                    }
                    Prop2 = V; PhaseCode = "V_TV";
                }
            }

            // Determine Based On Mixed Codes
            else if (Code.Substring(0, 2) == "TH" || Code.Substring(0, 2) == "HT")
            {
                // Codes starting with TH or HT are settled by CFluidStatus.TH_Status, which gets
                // Prop1 and Prop2 by reference; its answer is returned as is.
                PhaseCode = CFluidStatus.TH_Status(sFluid, T, H, ref Prop1, ref Prop2);
                return PhaseCode;
            }

            else if (Code == "TQ" || Code == "QT")
            {
                // Two Phase Situation
                if (Math.Round(q / -0.1E+36 - 1, 6) == 0)
                {
                    return PhaseCode;
                }

                // Quality Is Considered
                if (Math.Round(q, 6) == 0)
                {
                    // These quality tests follow the TP case, but TX here leaves Prop2 as the
                    // caller supplied it.
                    PhaseCode = "B_T";
                }

                if (Math.Round(q - 1, 6) == 0)
                {
                    PhaseCode = "D_T";
                }

                if (q > 0 && q < 1)
                {
                    PhaseCode = "TX";
                }

                if (q < 0)
                {
                    // A negative q gives the liquid volume with L_TV and a q above 1 the vapour
                    // volume with V_TV; either returns "" when the volume call fails.
                    if (CASRDecl.v_L_Tp(sFluid, T, P, ref V) != 0)
                    {
                        return PhaseCode;
                    }
                    Prop2 = V; PhaseCode = "L_TV";
                }


                if (q > 1)
                {
                    if (CASRDecl.v_V_Tp(sFluid, T, P, ref V) != 0)
                    {
                        return PhaseCode;
                    }
                    Prop2 = V; PhaseCode = "V_TV";
                }
            }

            else if (Code == "PH" || Code == "HP")
            {
                // Only the exact codes PH and HP reach PH_Status, whose result is returned
                // unchanged.
                PhaseCode = CFluidStatus.PH_Status(sFluid, P, H, ref Prop1, ref Prop2);
                return PhaseCode;
            }

            else if (Code == "PQ" || Code == "QP")
            {
                // Check Phase Situation
                if (Math.Round(q, 6) == 0)
                {
                    PhaseCode = "B_P";
                }
                if (Math.Round(q - 1, 6) == 0)
                {
                    PhaseCode = "D_P";
                }

                if (q > 0 && q < 1)
                {
                    // Only a q strictly between 0 and 1 gives PX; any other q returns at once,
                    // keeping B_P or D_P if one of the tests above matched.
                    PhaseCode = "PX";
                }
                else
                {
                    return PhaseCode;
                }
            }

            // A code that no branch matched, such as "TS", returns "" without setting herr.
            return PhaseCode;
        }

        /// <summary>
        /// Strips one leading underscore, upper-cases the text and checks it against a fixed set of
        /// phase codes, returning true with the code in OutProp or false with OutProp empty; the
        /// input must be non-empty, since Substring(0, 1) is read first.
        /// </summary>
        private bool IsCodeDefault(string InpProp, out string OutProp)
        {
            // // Check Whether Input Code is Actual Default Flag 

            bool exists = false;

            if (InpProp.Substring(0, 1) == "_")
            {
                InpProp = InpProp.Substring(1);
            }

            // Convert To UpperCase
            InpProp = InpProp.ToUpperInvariant();

            if (InpProp == "B_T" || InpProp == "D_T" || InpProp == "C_T")
            {
                // For example "_v_tv" becomes "V_TV", is accepted and is passed back in that form.
                OutProp = InpProp; exists = true;
                return exists;
            }

            else if (InpProp == "B_P" || InpProp == "D_P" || InpProp == "C_P")
            {
                OutProp = InpProp; exists = true;
                return exists;
            }

            else if (InpProp == "V_TV" || InpProp == "L_TV")
            {
                OutProp = InpProp; exists = true;
                return exists;
            }

            else if (InpProp == "V_PV" || InpProp == "L_PV")
            {
                OutProp = InpProp; exists = true;
                return exists;
            }

            else if (InpProp == "TX" || InpProp == "PX")
            {
                OutProp = InpProp; exists = true;
                return exists;
            }

            else if (InpProp == "V_TP" || InpProp == "L_TP")
            {
                OutProp = InpProp; exists = true;
                return exists;
            }

            else if (InpProp == "V_PS" || InpProp == "L_PS")
            {
                OutProp = InpProp; exists = true;
                return exists;
            }

            else if (InpProp == "V_HS" || InpProp == "L_HS")
            {
                OutProp = InpProp; exists = true;
                return exists;
            }

            else if (InpProp == "V_HP" || InpProp == "L_HP")
            {
                OutProp = InpProp; exists = true;
                return exists;
            }

            else
            {
                OutProp = ""; exists = false;
                return exists;
            }
        }

        private bool boCheckFlag(Int32 iflag)
        {
            bool RetBool = true;
            // Any flag of 1 or more counts as a missing value: ierr is set to 1, herr gets a
            // message and false makes the caller stop, while zero or a negative flag passes.
            if (iflag >= 1)
            {
                ierr = 1; herr = Trim2("First property missing"); RetBool = false;
            }
            return RetBool;
        }
    }
}
