/*
 * Sorts one input property value: iflag 1 means missing, 2 means blank, and ierr/herr report a
 * zero that was not written as "0".
 */
using System;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        private void ChkInProp(dynamic Prop, ref int iflag)
        {
            string lprop = "";
            double dprop = -1.0e35;
            ierr = 0;
            herr = "";
            // -1.0e35 marks a missing value, and only non-strings are compared numerically.
            if (Prop == null || (!(Prop is string) && Prop == -1.0e35))
            {
                iflag = 1;
            }

            if (iflag == 0)
            {
                lprop = Convert.ToString(Prop);
                if (lprop.Trim().Length == 0) iflag = 2;
                else dprop = Convert.ToDouble(Prop);

                // Text that converts to zero but is not exactly "0", such as "0.0", is rejected.
                if (iflag == 0 && dprop == 0 && lprop != "0")
                {
                    ierr = 1;
                    herr = Trim2("Invalid input: ") + Prop;
                    return;
                }
            }
        }
    }


}
