using System;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        #region Fluid properties
        /// <summary>
        /// Get Fluid vapor entropy
        /// </summary>
        /// <param name="FluidName">GenPropWrapper fluid format</param>
        /// <param name="InpCode">Input code</param>
        /// <param name="Units">Convert output values to input units</param>
        /// <param name="Prop1">First input property</param>
        /// <param name="Prop2">Second input property</param>
        /// <param name="Prop3">Third input property</param>
        /// <returns></returns>
        private dynamic VaporEntropy(string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1e35)
        {
            // -1e35 matches the default for Prop3 and marks a value not yet set.
            double PGen = -1e35;
            dynamic outp = null;
            int iret = -999;

            string InpCodeOut = InpCode;

            // CalcProp takes Prop1 and Prop2 by reference, so they may be rewritten here; the
            // value passed on below is Prop1 as CalcProp leaves it.
            CalcProp(FluidName, InpCode, ref InpCodeOut, Units, ref Prop1, ref Prop2, Prop3);

            if (CheckCalcPropError(outp, ierr) == true)
            {
                return Trim2(herr);
            }

            // Only Prop1 reaches the vapour entropy routine; Prop2 and Prop3 feed CalcProp alone.
            iret = CASRDecl.s_D_T(FluidName, Prop1, ref PGen);

            // ConvertUnits runs only when CheckASRPoutput accepts the result; otherwise outp is
            // returned as CheckASRPoutput left it.
            if (CheckASRPoutput(ref outp, PGen, iret) == true)
            {
                outp = ConvertUnits("-S", Units, FluidName, outp, 0);
            }

            return outp;

        }
        /// <summary>
        /// Get Fluid liquid entropy
        /// </summary>
        /// <param name="FluidName">GenPropWrapper fluid format</param>
        /// <param name="InpCode">Input code</param>
        /// <param name="Units">Convert output values to input units</param>
        /// <param name="Prop1">First input property</param>
        /// <param name="Prop2">Second input property</param>
        /// <param name="Prop3">Third input property</param>
        /// <returns></returns>
        private dynamic LiquidEntropy(string FluidName, string InpCode, string Units = "", dynamic Prop1 = null, dynamic Prop2 = null, double Prop3 = -1e35)
        {
            double PGen = -1e35;
            dynamic outp = null;
            int iret = -999;

            string InpCodeOut = InpCode;

            // CalcProp may rewrite Prop1 and Prop2 by reference before Prop1 is passed on below.
            CalcProp(FluidName, InpCode, ref InpCodeOut, Units, ref Prop1, ref Prop2, Prop3);

            if (CheckCalcPropError(outp, ierr) == true)
            {
                return Trim2(herr);
            }

            // This mirrors VaporEntropy but calls the liquid-side routine with the same Prop1.
            iret = CASRDecl.s_B_T(FluidName, Prop1, ref PGen);

            if (CheckASRPoutput(ref outp, PGen, iret) == true)
            {
                // The "-S" code is shared with vapour entropy, so both results convert to the same
                // units.
                outp = ConvertUnits("-S", Units, FluidName, outp, 0);
            }

            return outp;

        }
        /// <summary>
        /// Get Fluid molar mass
        /// </summary>
        /// <param name="FluidName">GenPropWrapper fluid format</param>
        /// <param name="InpCode">Input code</param>
        /// <param name="Units">Convert output values to input units</param>
        /// <param name="Prop1">First input property</param>
        /// <param name="Prop2">Second input property</param>
        /// <param name="Prop3">Third input property</param>
        /// <returns></returns>
        private dynamic MolarMass(string FluidName, string InpCode = "", string Units = "", object Prop1 = null, object Prop2 = null, double Prop3 = -1e35)
        {
            double PGen = -1e35;
            dynamic outp = null;
            int iret = -999;

            string InpCodeOut = InpCode;

            CalcProp(FluidName, InpCode, ref InpCodeOut, Units, ref Prop1, ref Prop2, Prop3);

            // An ierr of 0 or 1 lets the calculation go on; any other code returns the trimmed
            // herr text instead of a mass.
            if (ierr != 0 && ierr != 1)
            {
                outp = Trim2(herr);
                return outp;
            }

            // Mass
            iret = CASRDecl.m_mass(FluidName, ref PGen);

            if (CheckASRPoutput(ref outp, PGen, iret) == true)
            {
                // "-M" selects molar mass units for the conversion.
                outp = ConvertUnits("-M", Units, FluidName, outp, 0);
            }

            return outp;

        }
        #endregion
    }
}
