/*
 * Evaluates fitted property correlations: a two-variable polynomial, a reduced-temperature power
 * series, and piecewise tables that locate the concentration interval around x, evaluate both
 * interval ends at y and interpolate linearly between them. PPD_HyCoolVi gets its end values from
 * PPD_HyCoolExp and writes them into row 3 of the caller's table. Each evaluator turns any
 * exception, such as an index outside the table, into -2e06. The two check methods turn a status
 * code into a success flag.
 */
using System;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        long nc = 1;

        /// <summary>
        /// Sums CC[m,n]·x^m·y^n for m from 0 to 8 and n from 0 to 6, so CC needs at least 9 rows
        /// and 7 columns or the result is -2e06.
        /// </summary>
        private double PPD_MelinderInterpolation(double dblX, double dblY, double[,] CC)
        {
            int m = -1;
            int n = -1;
            double PPD_cumulsum = 0; ;

            try
            {
                for (m = 0; m <= 8; m++)
                {
                    for (n = 0; n <= 6; n++)
                    {
                        PPD_cumulsum = PPD_cumulsum + CC[m, n] * Math.Pow(dblX, m) * Math.Pow(dblY, n);
                    }
                }

                return PPD_cumulsum;
            }
            catch
            {
                return -2e06;
            }
        }

        /// <summary>
        /// Returns 1 for any of the thirteen listed fluid codes and 0 for every other number.
        /// </summary>
        private long PPD_SecondaryFluidCheck(long lngFluidNo)   
        {
            long returnValue = 0;
            try
            {
                if (lngFluidNo == 1 || lngFluidNo == 2 || lngFluidNo == 13 || lngFluidNo == 14 || lngFluidNo == 15 || lngFluidNo == 4 || lngFluidNo == 141 || lngFluidNo == 68 || lngFluidNo == 5139 || lngFluidNo == 2000 || lngFluidNo == 143 || lngFluidNo == 5160 || lngFluidNo == 2004)
                {
                    returnValue = 1;
                }
                else
                {
                    returnValue = 0;
                }
                return returnValue;
            }
            catch
            {
                returnValue = -2000000;
                return returnValue;
            }
        }

        /// <summary>
        /// With t = (CtoK + y) / 300, sums CVi[m,i]·t^CViB[m,i] over a 9 by 7 table, each exponent
        /// read from the matching CViB cell, then divides by 1000. A negative t with a non-integer
        /// exponent makes Math.Pow return NaN, so the result is NaN rather than -2e06.
        /// </summary>
        private double PPD_WaterDynViscInterp(double dblY, double[,] CVi, double[,] CViB)
        {
            double PPD_WaterDynVisc = 0;
            double PVWaterInterp = -1e35;
            int m = -1;
            int i = -1;

            try
            {
                PVWaterInterp = (CtoK + dblY) / 300;
                for (m = 0; m <= 8; m++)
                {
                    for (i = 0; i <= 6; i++)
                    {
                        PPD_WaterDynVisc = PPD_WaterDynVisc + CVi[m, i] * Math.Pow(PVWaterInterp, CViB[m, i]);
                    }
                }

                return PPD_WaterDynVisc / 1000;
            }
            catch
            {
                return -2e06;
            }
        }
        private double PPD_HyCoolVi(double dblXHCV, double dblYHCV, double[,] CCHCV)
        {
            int i = -1;
            int j = -1;
            int l = -1;
            try
            {
                // Finds the first of the five tabulated concentrations in row 2 that reaches x and
                // takes the interval ending there; the 0.9999 factor lets an x equal to a table
                // point match despite rounding. If none matches, i stays -1 and the indexing below
                // throws, giving -2e06.
                for (j = 0; j <= 4; j++)
                {
                    if (CCHCV[2, j] >= dblXHCV * 0.9999)
                    {
                        i = Math.Max(j - 1, 0);
                        break;
                    }
                }

                // At or above the threshold in CCHCV[5,0], l = 1 switches concentrations 0 and 1
                // to quadratics in y and adds 0.2 to concentration 4.
                if (dblYHCV < CCHCV[5, 0])
                {
                    l = 0;
                }
                else
                {
                    l = 1;
                }

                // j = 0 fills CCHCV[3,0] for concentration i and j = 1 fills CCHCV[3,1] for
                // concentration i + 1; i is at most 3, so cases 0 to 4 cover every pair.
                for (j = 0; j <= 1; j++)
                {
                    switch (i + j)
                    {
                        case 0:
                            if (l == 0)
                            {
                                CCHCV[3, j] = PPD_HyCoolExp(dblYHCV, 524.75,  142.05,  0.0719);
                            }
                            else
                            {
                                CCHCV[3, j] = 0.0005524 * dblYHCV * dblYHCV - 0.06281 * dblYHCV + 2.8536;
                            }
                            break;
                        case 1:
                            if (l == 0)
                            {
                                CCHCV[3, j] = PPD_HyCoolExp(dblYHCV, 408.17, 123.15, 0.111);
                            }
                            else
                            {
                                CCHCV[3, j] = 0.000295 * Math.Pow(dblYHCV, 2) - 0.0441 * dblYHCV + 2.6836;
                            }
                            break;
                        case 2:
                            CCHCV[3, j] = PPD_HyCoolExp(dblYHCV, 498.13, 130.25, 0.0783);
                            break;
                        case 3:
                            CCHCV[3, j] = PPD_HyCoolExp(dblYHCV, 479.09, 126.55, 0.0899);
                            break;
                        case 4:
                            CCHCV[3, j] = PPD_HyCoolExp(dblYHCV, 581.12, 129.05, 0.0491);
                            if (l == 1)
                            {
                                CCHCV[3, j] = CCHCV[3, j] + 2e-1;
                            }
                            break;
                    }
                }

                // Example: with row 2 holding 10, 20, 30, 40, 50 and x = 25, the search stops at j
                // = 2, so i = 1, and the weight (25 − 20) / (30 − 20) = 0.5 lands midway between
                // the two end values. An x below the first entry gives i = 0 and a negative
                // weight, which extrapolates along the first interval.
                return CCHCV[3, 0] + (dblXHCV - CCHCV[2, i]) / (CCHCV[2, i + 1] - CCHCV[2, i]) * (CCHCV[3, 1] - CCHCV[3, 0]);
            }
            catch
            {
                return -2e06;
            }
        }

        /// <summary>
        /// Uses the same interval search as PPD_HyCoolVi, but each end value is a line in y, with
        /// the slope from row k and the intercept from row k + 1 of that concentration's column.
        /// </summary>
        private double PPD_HyCool(double dblXHC, double dblYHC, double[,] CCHC)
        {
            double YSum1 = -1e35;
            double YSum2 = -1e35;
            int i = -1;
            int j = -1;
            int k = -1;

            try
            {
                for (j = 0; j <= 4; j++)
                {
                    if (CCHC[2, j] >= dblXHC * 0.9999)
                    {
                        i = Math.Max(j - 1, 0);
                        break;
                    }
                }

                // Rows 0 and 1 apply below the threshold in CCHC[5,0]; rows 3 and 4 apply at or
                // above it.
                if (dblYHC < CCHC[5, 0])
                {
                    k = 0;
                }
                else
                {
                    k = 3;
                }

                YSum1 = CCHC[k, i] * dblYHC + CCHC[1 + k, i];
                YSum2 = CCHC[k, i + 1] * dblYHC + CCHC[1 + k, i + 1];
                return YSum1 + (dblXHC - CCHC[2, i]) / (CCHC[2, i + 1] - CCHC[2, i]) * (YSum2 - YSum1); 
            }
            catch
            {
                return -2e06;
            }
        }

        /// <summary>
        /// Returns C3·exp(C1 / (T + C2)) with the exponent clamped to ±50 so Math.Exp stays finite.
        /// For T = 20 with 524.75, 142.05 and 0.0719: 524.75 / 162.05 ≈ 3.238, exp gives about
        /// 25.5, and the result is about 1.83.
        /// </summary>
        private double PPD_HyCoolExp(double dblTHCV, double C1, double C2, double C3)
        {

            double X = -1e35;
            try
            {
                X = C1 / (dblTHCV + C2);
                if (X > 50)
                {
                    X = 50;
                }

                if (X < -50)
                {
                    X = -50;
                }
                return C3 * Math.Exp(X);
            }
            catch
            {
                return -2e06;
            }
        }
        /// <summary>
        /// A nonzero status is stored in ierr and dValue becomes -3000000 plus that status, so
        /// status 5 gives -2999995, and the method returns false. A zero status clears ierr, copies
        /// dRes to dValue and returns true.
        /// </summary>
        private bool CheckASRPoutput(ref dynamic dValue, dynamic dRes, int iOutASRP)
        {
            bool returnValue = false;
            if (iOutASRP != 0)
            {
                ierr = (long)iOutASRP;
                dValue = -3000000 + ierr;
            }
            else
            {
                ierr = 0;
                dValue = dRes;
                returnValue = true;
            }

            return returnValue;
        }
        /// <summary>
        /// Returns true exactly when iErrLevel is nonzero.
        /// </summary>
        private bool CheckCalcPropError(dynamic dVar, long iErrLevel)
        {
            bool returnValue = false;
            if (iErrLevel != 0)
            {
                dVar = Trim2(herr);
                returnValue = true;
            }

            return returnValue;
        }
    }
}
