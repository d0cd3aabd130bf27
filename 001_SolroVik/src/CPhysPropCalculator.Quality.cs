/*
 * Computes a vapour quality for a fluid. Inputs are first normalised by CalcProp, and a quality
 * already given in the inputs is returned directly. Otherwise Prop1 is read as temperature and
 * Prop2 as pressure and compared with the bubble and dew temperatures at that pressure. Inside a
 * two-phase region with a temperature glide, quality comes from a volume iteration. In every other
 * case it comes from an enthalpy lever rule.
 */
using System;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        /// <summary>
        /// Prop3 keeps the -1E+35 default that the other sentinels use and is passed only to
        /// CalcProp.
        /// </summary>
        private object Quality(string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1E+35)
        {
            //'--------------------------------------------------------------------------------------------
            //'VAPOUR QUALITY CALCULATION
            //'--------------------------------------------------------------------------------------------
            bool Converged = false;
            double T_1 = -1E+35;
            double T_2 = -1E+35;
            double H_1 = -1E+35;
            double H_2 = -1E+35;
            double v_T3 = -1E+35;
            double v_T3Old = -1E+35;
            double v_T1 = -1E+35;
            double v_T2 = -1E+35;
            double v_T = -1E+35;
            dynamic Quality1 = null;
            int i = 0;
            string NewInpCode = InpCode;
            string calcProp = "";
            // CalcProp may rewrite NewInpCode and convert Prop1 and Prop2 by reference, so every
            // later branch reads only the rewritten values.
            CalcProp(FluidName, InpCode, ref NewInpCode, Units, ref Prop1, ref Prop2, Prop3);
            // error check
            if (CheckCalcPropError(Quality1, ierr) == true)
                return Trim2(herr);
            // calc prop X
            if (NewInpCode.IndexOf("X") == 0)
            {
                Quality1 = Prop1;
                return Quality1;
            }

            // An X as the first or second character of the code picks whichever property already
            // holds the quality.
            if (NewInpCode.IndexOf("X") == 1)
            {
                Quality1 = Prop2;
                return Quality1;
            }

            //'--------------------------------------------------------------------------------------------
            //'CALCULATE SATURATION PROPERTIES at P = Prop2
            //'--------------------------------------------------------------------------------------------
            // bubble temp
            CASRDecl.T_B_p(FluidName, Prop2, ref T_1);
            // dew temp
            CASRDecl.T_D_p(FluidName, Prop2, ref T_2);
            // superheated vapour
            if (Math.Round(Prop1 - T_2, 4) > 0)
            {
                // Rounding to 4 decimals means a temperature within about 0.00005 of the dew point
                // is not classed as superheated.
                calcProp = "V_TP";
            }
            // subcooled liquid
            else if (Math.Round(Prop1 - T_1, 4) < 0)
            {
                calcProp = "L_TP";
            }
            // in the two phase region
            else if (Math.Abs(Math.Round(T_2 - T_1, 4)) != 0)
            {
                // If T_2 equals T_1 after rounding, this branch is skipped and calcProp stays
                // empty for the enthalpy call.
                Converged = false;
                // saturated liquid/vapour volumes
                CASRDecl.v_B_T(FluidName, T_1, ref v_T1);
                CASRDecl.v_D_T(FluidName, T_2, ref v_T2);
                // initial quality from the temperature position between bubble and dew point
                v_T3 = (Prop1 - T_1) / (T_2 - T_1);
                // i-th iteration
                while (!(Converged || i > 50))
                {
                    // The loop runs until the rounded change is zero or i passes 50, so at most 51
                    // unconverged updates happen.
                    CASRDecl.v_Tx(FluidName, Prop1, v_T3, ref v_T);
                    v_T3Old = v_T3;
                    // Volume lever rule, where v_T1 is the bubble-point liquid volume and v_T2 the
                    // dew-point vapour volume.
                    v_T3 = (v_T - v_T1) / (v_T2 - v_T1);
                    // not converged
                    if (Math.Round(v_T3 - v_T3Old, 4) != 0)
                    {
                        // For example, old 0.5 and new 0.4 give 0.5 × 0.5 / 0.4 = 0.625 as the
                        // next estimate.
                        v_T3 = v_T3Old * (v_T3Old / v_T3);
                        Converged = false;
                        // new i
                        i += 1;
                    }
                    else
                    {
                        Converged = true;
                    }
                }

                Quality1 = v_T3;
                return Quality1;
            }
            // quality from the enthalpies of the saturated liquid and vapour
            double ent = Enthalpy(FluidName, calcProp, "", Prop1, Prop2);
            H_1 = Enthalpy(FluidName, "B_T", "", T_1);
            H_2 = Enthalpy(FluidName, "D_T", "", T_2) - H_1;
            // Superheated vapour gives a result above 1 and subcooled liquid a result below 0,
            // because ent lies outside the H_1 to H_1 + H_2 span.
            v_T3 = (ent - H_1) / H_2;
            Quality1 = v_T3;
            return Quality1;
        }
    }
}
