/*
 * Computes one property of a numbered fluid at a given temperature and concentration, and returns
 * either the value or a negative status code. The single method runs in fixed stages: it checks
 * the inputs, loads per-fluid limits and coefficient tables into eleven local 9-by-7 matrices, and
 * checks the limits again now that they are known. It then works out a lower temperature bound
 * from the fluid's matX table and finally chooses a helper by fluid number and quantity code. The
 * helpers are PPD_MelinderInterpolation, PPD_WaterDynViscInterp, PPD_HyCool and PPD_HyCoolVi,
 * defined elsewhere in the class. Some helper results are then passed through exponentials or
 * scale factors. Nothing is kept between calls, so each call rebuilds all of its tables from
 * scratch.
 */
using System;

namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        /// <summary>
        /// Returns the quantity selected by lngPhysQuantity (2, 4, 6, 8 or 20) for fluid
        /// lngFluidNo. Results of -999991 to -999995 mean an input was out of range, dUndefinedRef
        /// means the quantity code is not supported, and -2000000 means an exception was caught.
        /// Temperature is compared against limits that are written in the same units as the
        /// coefficient tables. For fluids flagged by blnGlycol, concentration is checked against
        /// 0..100 and then against that fluid's own range.
        /// </summary>
        private double PPD_SecondaryFluidProperty(long lngFluidNo, double dblTemperature, double dblPressure, double dblConcentration, long lngPhysQuantity)
        {
            // Holds the result, in the VB style where the function name is the return variable.
            // Every exit path assigns this variable before it returns.
            double PPD_SecondaryFluidProperty = -1e+35;
            // Set only for the six fluid numbers listed below. Only these fluids have their
            // concentration checked, both against 0..100 and against dblMinConc/dblMaxConc.
            bool blnGlycol = false;
            // dblMinConc and dblMaxConc are set in every case of the fluid switch. They are read
            // only inside the blnGlycol block, so the values given to other fluids never reject an
            // input.
            double dblMinConc = -1e+35;
            double dblMaxConc = -1e+35;
            // Used only by fluid 2. Its quantity-8 branch compares dblc with this value to choose
            // between two sets of coefficient tables.
            double dblConcLimit = -1e+35;
            // Stays at -999 for fluids whose case does not set it (the glycols, 2000 and 2004).
            // For those fluids the computed freeze temperature becomes the real lower bound,
            // because any freeze value above -999 replaces it.
            double dblMinTemp = -999.0;
            // Left at -1e+35 when lngFluidNo matches no case. Any real temperature then exceeds
            // it, so unknown fluid numbers end at the -999993 return of the upper-limit check.
            double dblMaxTemp = -1e+35;
            // Temperatures at which fluid 1 switches coefficient sets. dblMaxTempMue (110) selects
            // the viscosity set, and dblMaxTempNu (200) becomes fluid 1's upper limit once the
            // temperature reaches 99.974.
            double dblMaxTempMue = -1e+35;
            double dblMaxTempNu = -1e+35;
            // Fluid 141 uses dblMaxTempEta (70) as the point where it switches between two matEta
            // sets.
            double dblMaxTempEta = -1e+35;
            // Filled after the fluid switch and the range checks. It is returned directly for
            // quantity 20 and also raises dblMinTemp.
            double dblFreezeTemp = -1e+35;
            // dblMeanConc and dblMeanTemp are subtracted from the inputs before any interpolation.
            // The coefficient tables are therefore evaluated in offsets from these per-fluid
            // centres, not in raw values.
            double dblMeanConc = -1e+35;
            double dblMeanTemp = -1e+35;
            // Concentration offset, equal to dblConcentration minus dblMeanConc. It is the first
            // argument of every interpolation call.
            double dblc = -1e+35;
            // Reused for two purposes: first as the temperature offset at which the freeze
            // temperature is evaluated, and then as the offset of the requested temperature. The
            // later assignment overwrites the earlier one.
            double dblTDiff = -1e+35;
            // dblRho and dblLogEta are used only by fluid 2000's quantity-8 formula.
            double dblRho = -1e+35;
            double dblLogEta = -1e+35;
            // dblA, dblB and dblC start at 0.0. dblC is assigned only in fluid 2's quantity-8
            // branch, so in the quantity-2 branch it is still 0.0 when it is read.
            double dblA = 0.0;
            double dblB = 0.0;
            double dblC = 0.0;
            // Every coefficient table is 9 rows by 7 columns, so valid indices run from [0,0] to
            // [8,6]. The largest writes in this method are row 8 (fluid 2's matEta, matB1 and
            // matC1) and column 6 (fluids 1 and 143).
            double[,] matX = new double[9, 7];
            double[,] matRho = new double[9, 7];
            double[,] matCp = new double[9, 7];
            double[,] matLambda = new double[9, 7];
            double[,] matEta = new double[9, 7];
            double[,] matNu = new double[9, 7];
            // Besides matEta, fluid 1's viscosity helper also receives matB1. Fluid 2 fills matB1
            // and matC1 together with matA2, matB2 and matC2 as the two three-table sets used in
            // its quantity-8 formula. The other fluids leave these five tables at zero.
            double[,] matB1 = new double[9, 7];
            double[,] matC1 = new double[9, 7];
            double[,] matA2 = new double[9, 7];
            double[,] matB2 = new double[9, 7];
            double[,] matC2 = new double[9, 7];
            // iRow and iCol are loop counters used only by the clearing loop.
            int iRow = -1;
            int iCol = -1;
            // Any exception raised below, including one from the helper calls, is turned into the
            // -2000000 result by the catch block at the end.
            try
            {
                // Marks the fluid numbers whose concentration is validated. Other fluid numbers go
                // through without any concentration check.
                if (lngFluidNo == 4L || lngFluidNo == 13L || lngFluidNo == 14L || lngFluidNo == 15L || lngFluidNo == 5139L || lngFluidNo == 5160L)
                {
                    blnGlycol = true;
                }
                if (blnGlycol)
                {
                    // Both bounds are inclusive, so 0 and 100 pass. For example, 120 returns
                    // -999995 before any fluid-specific limit is looked at.
                    if (dblConcentration < 0.0 || dblConcentration > 100.0)
                    {
                        PPD_SecondaryFluidProperty = -999995.0;
                        return PPD_SecondaryFluidProperty;
                    }
                }
                // Rejects temperatures below -CtoK and returns -999992. This check runs for every
                // fluid, before any tables are loaded.
                if (dblTemperature < -CtoK)
                {
                    PPD_SecondaryFluidProperty = -999992.0;
                    return PPD_SecondaryFluidProperty;
                }
                // Sets all 63 cells of each of the eleven matrices to zero. Each fluid case then
                // writes only the coefficients it needs, and every other cell the helpers read
                // holds 0.0.
                for (iRow = 0; iRow <= 8; ++iRow)
                {
                    for (iCol = 0; iCol <= 6; ++iCol)
                    {
                        matX[iRow, iCol] = 0.0;
                        matRho[iRow, iCol] = 0.0;
                        matNu[iRow, iCol] = 0.0;
                        matCp[iRow, iCol] = 0.0;
                        matLambda[iRow, iCol] = 0.0;
                        matEta[iRow, iCol] = 0.0;
                        matB1[iRow, iCol] = 0.0;
                        matC1[iRow, iCol] = 0.0;
                        matA2[iRow, iCol] = 0.0;
                        matB2[iRow, iCol] = 0.0;
                        matC2[iRow, iCol] = 0.0;
                    }
                }
                // Each case sets that fluid's limits, its centre values and whichever tables its
                // later formulas read. Fluid 1 and fluid 141 also pick between coefficient sets
                // based on dblTemperature.
                switch (lngFluidNo)
                {
                    // For fluid 1 the concentration is irrelevant: dblMeanConc is 0, and the
                    // concentration limits are never checked for this fluid.
                    case 1L:
                        {
                            dblMinConc = -999.0;
                            dblMaxConc = 999.0;
                            // dblMinTemp of 0.011 also serves as fluid 1's freeze temperature,
                            // which is later copied straight from dblMinTemp.
                            dblMinTemp = 0.011;
                            dblMaxTemp = 99.974;
                            dblMaxTempMue = 110.0;
                            dblMaxTempNu = 200.0;
                            dblMeanConc = 0.0;
                            dblMeanTemp = 0.0;
                            // Chooses the lower-range tables when the temperature is below 99.974.
                            // At or above 99.974, the other branch switches to the upper tables.
                            if (dblTemperature < dblMaxTemp)
                            {
                                // matX is set here, but fluid 1 does not read it, because its
                                // freeze temperature comes from dblMinTemp.
                                matX[0, 0] = 0.011;
                                matRho[0, 0] = 999.8675;
                                matRho[0, 1] = 0.05182405;
                                matRho[0, 2] = -0.007521359;
                                matRho[0, 3] = 4.15164E-05;
                                matRho[0, 4] = -1.302574E-07;
                                matCp[0, 0] = 4219.238;
                                matCp[0, 1] = -3.240026;
                                matCp[0, 2] = 0.09851712;
                                matCp[0, 3] = -0.001455977;
                                matCp[0, 4] = 1.127261E-05;
                                matCp[0, 5] = -3.360953E-08;
                                matLambda[0, 0] = 0.5556653;
                                matLambda[0, 1] = 0.002535774;
                                matLambda[0, 2] = -2.495034E-05;
                                matLambda[0, 3] = 2.361053E-07;
                                matLambda[0, 4] = -1.691128E-09;
                                matLambda[0, 5] = 5.048683E-12;
                            }
                            else
                            {
                                // Raises fluid 1's upper limit to 200. A temperature of 150
                                // therefore passes the later upper-limit check with the upper
                                // tables, while 250 returns -999993.
                                dblMaxTemp = dblMaxTempNu;
                                matX[0, 0] = 0.011;
                                matRho[0, 0] = 1003.015;
                                matRho[0, 1] = -0.1127136;
                                matRho[0, 2] = -0.004153799;
                                matRho[0, 3] = 9.994678E-06;
                                matRho[0, 4] = -1.851216E-08;
                                matCp[0, 0] = 4225.309;
                                matCp[0, 1] = -1.609206;
                                matCp[0, 2] = 0.02026732;
                                matCp[0, 3] = -7.559082E-05;
                                matCp[0, 4] = 2.414904E-07;
                                // This upper-range matLambda row has seven coefficients and fills
                                // column 6, one more than the lower-range row.
                                matLambda[0, 0] = 1.33946;
                                matLambda[0, 1] = -0.0313869;
                                matLambda[0, 2] = 0.000580499;
                                matLambda[0, 3] = -5.47308E-06;
                                matLambda[0, 4] = 2.82348E-08;
                                matLambda[0, 5] = -7.63738E-11;
                                matLambda[0, 6] = 8.47894E-14;
                            }
                            // Chooses between the two matEta/matB1 pairs passed to
                            // PPD_WaterDynViscInterp. For example, 105 uses this first pair even
                            // though it takes the upper-range matRho tables, because 105 is above
                            // 99.974 but below 110.
                            if (dblTemperature < dblMaxTempMue)
                            {
                                matEta[0, 0] = 0.0;
                                matEta[0, 1] = 280.68;
                                matEta[0, 2] = 511.45;
                                matEta[0, 3] = 61.131;
                                matEta[0, 4] = 0.459;
                                // In this first set, matB1 carries a coefficient alongside each
                                // matEta term from columns 0 to 4.
                                matB1[0, 0] = 0.0;
                                matB1[0, 1] = -1.9;
                                matB1[0, 2] = -7.7;
                                matB1[0, 3] = -19.6;
                                matB1[0, 4] = -40.0;
                            }
                            else
                            {
                                // The set used from 110 up to the 200 limit. Here matB1 holds 0 to
                                // 5 in columns 0 to 5.
                                matEta[0, 0] = 53710.45;
                                matEta[0, 1] = -169035.2;
                                matEta[0, 2] = 216730.8;
                                matEta[0, 3] = -140562.6;
                                matEta[0, 4] = 45965.86;
                                matEta[0, 5] = -6051.313;
                                matB1[0, 0] = 0.0;
                                matB1[0, 1] = 1.0;
                                matB1[0, 2] = 2.0;
                                matB1[0, 3] = 3.0;
                                matB1[0, 4] = 4.0;
                                matB1[0, 5] = 5.0;
                            }
                            break;
                        }
                    // Fluid 2 has a temperature range of -80 to 350, and dblMeanConc and
                    // dblMeanTemp are both 0, so dblc and dblTDiff equal the raw inputs.
                    case 2L:
                        {
                            dblMinConc = 0.0;
                            dblMaxConc = 100.0;
                            // This value is compared with dblc, which equals the raw concentration
                            // for this fluid, when choosing the viscosity tables.
                            dblConcLimit = 80.0;
                            dblMaxTemp = 350.0;
                            dblMinTemp = -80.0;
                            dblMeanConc = 0.0;
                            dblMeanTemp = 0.0;
                            // This is the only matX cell fluid 2 writes. The freeze-temperature
                            // interpolation later reads this table.
                            matX[0, 0] = -999.0;
                            // Fluid 2's quantity 2 is not read from matRho directly. Instead it
                            // exponentiates interpolations of matRho and matNu, and both tables
                            // use column 0 only, in rows 0 to 4.
                            matRho[0, 0] = 6.9114;
                            matRho[1, 0] = 0.00823592;
                            matRho[2, 0] = -0.00010018;
                            matRho[3, 0] = 2.062265E-06;
                            matRho[4, 0] = -1.27117E-08;
                            matNu[0, 0] = -0.8676;
                            matNu[1, 0] = 0.0351606;
                            matNu[2, 0] = -0.00103812;
                            matNu[3, 0] = 1.51883E-05;
                            matNu[4, 0] = -7.560097E-08;
                            // matCp for fluid 2 spans rows 0 to 7 in two columns. matLambda below
                            // spans rows 0 to 5 in three columns.
                            matCp[0, 0] = 4194.75492;
                            matCp[0, 1] = 0.125604;
                            matCp[1, 0] = -35.315658;
                            matCp[1, 1] = 0.018254448;
                            matCp[2, 0] = -0.346415832;
                            matCp[2, 1] = -0.01303685784;
                            matCp[3, 0] = 0.063974304;
                            matCp[3, 1] = 0.000811736784;
                            matCp[4, 0] = -0.0028609911648;
                            matCp[4, 1] = -2.096037684E-05;
                            matCp[5, 0] = 5.321171592E-05;
                            matCp[5, 1] = 2.846144772E-07;
                            matCp[6, 0] = -4.412594124E-07;
                            matCp[6, 1] = -2.014646292E-09;
                            matCp[7, 0] = 1.3543335036E-09;
                            matCp[7, 1] = 5.8322124E-12;
                            matLambda[0, 0] = 0.5557977;
                            matLambda[0, 1] = 0.002200396;
                            matLambda[0, 2] = -9.55986E-06;
                            matLambda[1, 0] = -0.002015479;
                            matLambda[1, 1] = -4.612458E-05;
                            matLambda[1, 2] = 3.579714E-07;
                            matLambda[2, 0] = 5.696374E-05;
                            matLambda[2, 1] = 1.4716602E-06;
                            matLambda[2, 2] = -1.1776538E-08;
                            matLambda[3, 0] = -2.710953E-06;
                            matLambda[3, 1] = -3.194761E-08;
                            matLambda[3, 2] = 2.2708738E-10;
                            matLambda[4, 0] = 4.04206465E-08;
                            matLambda[4, 1] = 3.4121257E-10;
                            matLambda[4, 2] = -2.152713E-12;
                            matLambda[5, 0] = -1.9752392E-10;
                            matLambda[5, 1] = -1.3716422E-12;
                            matLambda[5, 2] = 7.782796E-15;
                            // matEta, matB1 and matC1 are the viscosity set for dblc up to 80.
                            // Each uses column 0 only, in rows 0 to 8.
                            matEta[0, 0] = -3.148914;
                            matEta[1, 0] = 0.060036;
                            matEta[2, 0] = -0.0040207;
                            matEta[3, 0] = 0.0003027867;
                            matEta[4, 0] = -1.54679E-05;
                            matEta[5, 0] = 4.47625E-07;
                            matEta[6, 0] = -7.2338E-09;
                            matEta[7, 0] = 6.09483E-11;
                            matEta[8, 0] = -2.073244E-13;
                            matB1[0, 0] = 6.02895;
                            matB1[1, 0] = -0.0119803;
                            matB1[2, 0] = -7.89748E-05;
                            matB1[3, 0] = 4.497E-05;
                            matB1[4, 0] = -9.9438E-07;
                            matB1[5, 0] = -2.75689E-09;
                            matB1[6, 0] = 3.9943E-10;
                            matB1[7, 0] = -5.62946E-12;
                            matB1[8, 0] = 2.50534E-14;
                            matC1[0, 0] = 4.70752;
                            matC1[1, 0] = -0.0022851;
                            matC1[2, 0] = -0.000674214;
                            matC1[3, 0] = 7.605523E-05;
                            matC1[4, 0] = -2.809182E-06;
                            matC1[5, 0] = 5.716719E-08;
                            matC1[6, 0] = -6.58339E-10;
                            matC1[7, 0] = 3.81768E-12;
                            matC1[8, 0] = -8.410178E-15;
                            // matA2, matB2 and matC2 are the viscosity set for dblc above 80.
                            matA2[0, 0] = -1891.14454;
                            matA2[1, 0] = 85.1859319;
                            matA2[2, 0] = -1.44008097;
                            matA2[3, 0] = 0.0108200087;
                            matA2[4, 0] = -3.04809967E-05;
                            matB2[0, 0] = -3420.80363;
                            matB2[1, 0] = 201.10053;
                            matB2[2, 0] = -4.70082133;
                            matB2[3, 0] = 0.0547420058;
                            matB2[4, 0] = -0.000317712613;
                            matB2[5, 0] = 7.35462711E-07;
                            matC2[0, 0] = -4731.66893;
                            matC2[1, 0] = 194.171291;
                            matC2[2, 0] = -2.29288928;
                            matC2[3, 0] = -0.0028140365;
                            matC2[4, 0] = 0.000160177846;
                            matC2[5, 0] = 6.48552643E-07;
                            matC2[6, 0] = -1.84775852E-08;
                            matC2[7, 0] = 7.0364125E-11;
                            break;
                        }
                    // Fluid 4 has the narrowest concentration range, 0 to 30. An input of 45
                    // passes the general 0..100 check and is then rejected with -999993.
                    case 4L:
                        {
                            dblMinConc = 0.0;
                            dblMaxConc = 30.0;
                            dblMaxTemp = 40.0;
                            // The centre values are subtracted from the inputs before evaluation.
                            // For example, concentration 20 at temperature 10 becomes dblc 1.2586
                            // and dblTDiff 2.4743.
                            dblMeanConc = 18.7414;
                            dblMeanTemp = 7.5257;
                            // Each table for this fluid uses a triangular layout. Rows 0 to 2 fill
                            // columns 0 to 3, row 3 fills three columns, row 4 two, and row 5 one.
                            matX[0, 0] = -16.21;
                            matX[0, 1] = -0.0001344;
                            matX[0, 2] = 5.073E-06;
                            matX[0, 3] = -4.82E-08;
                            matX[1, 0] = -1.555;
                            matX[1, 1] = 2.146E-05;
                            matX[1, 2] = -1.5E-06;
                            matX[1, 3] = 2.219E-08;
                            matX[2, 0] = -0.05496;
                            matX[2, 1] = 9.415E-07;
                            matX[2, 2] = 6.185E-08;
                            matX[2, 3] = -1.723E-09;
                            matX[3, 0] = -0.002624;
                            matX[3, 1] = -1.082E-07;
                            matX[3, 2] = 3.036E-09;
                            matX[4, 0] = -0.0001726;
                            matX[4, 1] = -4.396E-09;
                            matX[5, 0] = -4.494E-06;
                            // matRho, matCp, matLambda and matEta follow the same triangular
                            // layout as matX.
                            matRho[0, 0] = 1171.0;
                            matRho[0, 1] = -0.1463;
                            matRho[0, 2] = -0.001302;
                            matRho[0, 3] = -0.0001871;
                            matRho[1, 0] = 9.847;
                            matRho[1, 1] = -0.02488;
                            matRho[1, 2] = -0.000553;
                            matRho[1, 3] = 1.665E-05;
                            matRho[2, 0] = 0.03389;
                            matRho[2, 1] = -0.002302;
                            matRho[2, 2] = 3.526E-05;
                            matRho[2, 3] = 2.788E-07;
                            matRho[3, 0] = 0.001062;
                            matRho[3, 1] = 6.291E-05;
                            matRho[3, 2] = 1.806E-06;
                            matRho[4, 0] = 2.785E-05;
                            matRho[4, 1] = 6.423E-06;
                            matRho[5, 0] = -1.811E-06;
                            matCp[0, 0] = 3133.0;
                            matCp[0, 1] = 2.81;
                            matCp[0, 2] = -0.01563;
                            matCp[0, 3] = -1.233E-05;
                            matCp[1, 0] = -44.8;
                            matCp[1, 1] = 0.03271;
                            matCp[1, 2] = -0.001205;
                            matCp[1, 3] = 9.346E-06;
                            matCp[2, 0] = 0.9511;
                            matCp[2, 1] = -0.005191;
                            matCp[2, 2] = 0.0002282;
                            matCp[2, 3] = -9.29E-07;
                            matCp[3, 0] = 0.01472;
                            matCp[3, 1] = 0.0001615;
                            matCp[3, 2] = 5.073E-06;
                            matCp[4, 0] = -0.001346;
                            matCp[4, 1] = -9.754E-06;
                            matCp[5, 0] = -6.674E-05;
                            matLambda[0, 0] = 0.558;
                            matLambda[0, 1] = 0.00146;
                            matLambda[0, 2] = 3.861E-07;
                            matLambda[0, 3] = 1.307E-08;
                            matLambda[1, 0] = -0.00115;
                            matLambda[1, 1] = -1.008E-05;
                            matLambda[1, 2] = -6.54E-08;
                            matLambda[1, 3] = 4.728E-10;
                            matLambda[2, 0] = -1.784E-05;
                            matLambda[2, 1] = 3.496E-07;
                            matLambda[2, 2] = -4.84E-09;
                            matLambda[2, 3] = -2.011E-10;
                            matLambda[3, 0] = -4.415E-07;
                            matLambda[3, 1] = -3.462E-09;
                            matLambda[3, 2] = 3.922E-10;
                            matLambda[4, 0] = 4.699E-08;
                            matLambda[4, 1] = 6.179E-10;
                            matLambda[5, 0] = 2.929E-09;
                            matEta[0, 0] = 0.8939;
                            matEta[0, 1] = -0.02647;
                            matEta[0, 2] = 0.0001718;
                            matEta[0, 3] = -7.918E-07;
                            matEta[1, 0] = 0.04389;
                            matEta[1, 1] = 0.0002102;
                            matEta[1, 2] = -8.688E-07;
                            matEta[1, 3] = -4.353E-08;
                            matEta[2, 0] = 0.0009121;
                            matEta[2, 1] = 3.993E-06;
                            matEta[2, 2] = 3.785E-07;
                            matEta[2, 3] = -9.979E-09;
                            matEta[3, 0] = 1.963E-06;
                            matEta[3, 1] = -4.892E-07;
                            matEta[3, 2] = 1.526E-11;
                            matEta[4, 0] = 2.997E-07;
                            matEta[4, 1] = -3.631E-08;
                            matEta[5, 0] = 3.435E-08;
                            break;
                        }
                    // Fluid 13 uses the same layout as fluid 4, with concentration 0 to 60 and an
                    // upper temperature of 40. At 30 % and 0 degrees the offsets are dblc 0.7639
                    // and dblTDiff -8.1578.
                    case 13L:
                        {
                            dblMinConc = 0.0;
                            dblMaxConc = 60.0;
                            dblMaxTemp = 40.0;
                            dblMeanConc = 29.2361;
                            dblMeanTemp = 8.1578;
                            matX[0, 0] = -19.41;
                            matX[0, 1] = -0.0003668;
                            matX[0, 2] = -4.005E-05;
                            matX[0, 3] = 1.524E-06;
                            matX[1, 0] = -0.954;
                            matX[1, 1] = -1.209E-05;
                            matX[1, 2] = 2.877E-06;
                            matX[1, 3] = -4.394E-08;
                            matX[2, 0] = -0.002648;
                            matX[2, 1] = -3.173E-07;
                            matX[2, 2] = 8.652E-09;
                            matX[2, 3] = -3.717E-10;
                            matX[3, 0] = 0.0003851;
                            matX[3, 1] = 1.34E-08;
                            matX[3, 2] = -2.091E-09;
                            matX[4, 0] = -2.858E-07;
                            matX[4, 1] = 9.312E-10;
                            matX[5, 0] = -1.67E-07;
                            matRho[0, 0] = 961.9;
                            matRho[0, 1] = -0.5222;
                            matRho[0, 2] = -0.003281;
                            matRho[0, 3] = 1.569E-05;
                            matRho[1, 0] = -1.433;
                            matRho[1, 1] = -0.01989;
                            matRho[1, 2] = 0.000187;
                            matRho[1, 3] = -9.154E-07;
                            matRho[2, 0] = -0.0226;
                            matRho[2, 1] = 0.0002281;
                            matRho[2, 2] = -8.581E-08;
                            matRho[2, 3] = 4.056E-09;
                            matRho[3, 0] = -0.000169;
                            matRho[3, 1] = 8.594E-06;
                            matRho[3, 2] = -9.607E-08;
                            matRho[4, 0] = 1.291E-05;
                            matRho[4, 1] = -1.59E-07;
                            matRho[5, 0] = -8.318E-08;
                            matCp[0, 0] = 4204.0;
                            matCp[0, 1] = 2.319;
                            matCp[0, 2] = -0.03042;
                            matCp[0, 3] = 0.000686;
                            matCp[1, 0] = -21.02;
                            matCp[1, 1] = 0.4927;
                            matCp[1, 2] = -0.003072;
                            matCp[1, 3] = -5.69E-05;
                            matCp[2, 0] = -0.3714;
                            matCp[2, 1] = -0.002335;
                            matCp[2, 2] = -1.96E-05;
                            matCp[2, 3] = 7.461E-07;
                            matCp[3, 0] = 0.01743;
                            matCp[3, 1] = -0.0002969;
                            matCp[3, 2] = 1.901E-06;
                            matCp[4, 0] = -6.292E-05;
                            matCp[4, 1] = 5.353E-06;
                            matCp[5, 0] = -8.29E-06;
                            matLambda[0, 0] = 0.4067;
                            matLambda[0, 1] = 0.0006775;
                            matLambda[0, 2] = 3.105E-07;
                            matLambda[0, 3] = -2E-08;
                            matLambda[1, 0] = -0.005008;
                            matLambda[1, 1] = -2.377E-05;
                            matLambda[1, 2] = -3.216E-08;
                            matLambda[1, 3] = 8.362E-11;
                            matLambda[2, 0] = 2.801E-05;
                            matLambda[2, 1] = 2.669E-07;
                            matLambda[2, 2] = -3.606E-09;
                            matLambda[2, 3] = 1.552E-11;
                            matLambda[3, 0] = -2.009E-08;
                            matLambda[3, 1] = -6.813E-09;
                            matLambda[3, 2] = 1.429E-10;
                            matLambda[4, 0] = -1.506E-09;
                            matLambda[4, 1] = 1.167E-10;
                            matLambda[5, 0] = -1.653E-11;
                            matEta[0, 0] = 1.474;
                            matEta[0, 1] = -0.04745;
                            matEta[0, 2] = 0.0004314;
                            matEta[0, 3] = -3.023E-06;
                            matEta[1, 0] = 0.01565;
                            matEta[1, 1] = -4.106E-05;
                            matEta[1, 2] = -5.135E-06;
                            matEta[1, 3] = 7.004E-08;
                            matEta[2, 0] = -0.0008435;
                            matEta[2, 1] = 1.64E-05;
                            matEta[2, 2] = -1.091E-07;
                            matEta[2, 3] = -1.967E-09;
                            matEta[3, 0] = 7.552E-06;
                            matEta[3, 1] = -1.118E-07;
                            matEta[3, 2] = 1.899E-09;
                            matEta[4, 0] = 1.529E-07;
                            matEta[4, 1] = -9.481E-10;
                            matEta[5, 0] = -4.13E-09;
                            break;
                        }
                    // Fluid 14 has the same layout, with concentration 0 to 60 and a higher upper
                    // temperature of 100.
                    case 14L:
                        {
                            dblMinConc = 0.0;
                            dblMaxConc = 60.0;
                            dblMaxTemp = 100.0;
                            dblMeanConc = 30.8462;
                            dblMeanTemp = 31.728;
                            matX[0, 0] = -15.25;
                            matX[0, 1] = -1.566E-06;
                            matX[0, 2] = -2.278E-07;
                            matX[0, 3] = 2.169E-09;
                            matX[1, 0] = -0.808;
                            matX[1, 1] = -1.339E-06;
                            matX[1, 2] = 2.047E-08;
                            matX[1, 3] = -2.717E-11;
                            matX[2, 0] = -0.01334;
                            matX[2, 1] = 6.322E-08;
                            matX[2, 2] = 2.373E-10;
                            matX[2, 3] = -2.183E-12;
                            matX[3, 0] = -7.293E-05;
                            matX[3, 1] = 1.764E-09;
                            matX[3, 2] = -2.442E-11;
                            matX[4, 0] = 1.006E-06;
                            matX[4, 1] = -7.662E-11;
                            matX[5, 0] = 1.14E-09;
                            matRho[0, 0] = 1034.0;
                            matRho[0, 1] = -0.4781;
                            matRho[0, 2] = -0.002692;
                            matRho[0, 3] = 4.725E-06;
                            matRho[1, 0] = 1.311;
                            matRho[1, 1] = -0.006876;
                            matRho[1, 2] = 4.805E-05;
                            matRho[1, 3] = 1.69E-08;
                            matRho[2, 0] = 7.49E-05;
                            matRho[2, 1] = 7.855E-05;
                            matRho[2, 2] = -3.995E-07;
                            matRho[2, 3] = 4.982E-09;
                            matRho[3, 0] = -0.0001062;
                            matRho[3, 1] = 1.229E-06;
                            matRho[3, 2] = -1.153E-08;
                            matRho[4, 0] = -9.623E-07;
                            matRho[4, 1] = -7.211E-08;
                            matRho[5, 0] = 4.891E-08;
                            matCp[0, 0] = 3737.0;
                            matCp[0, 1] = 2.93;
                            matCp[0, 2] = -0.004675;
                            matCp[0, 3] = -1.389E-05;
                            matCp[1, 0] = -17.99;
                            matCp[1, 1] = 0.1046;
                            matCp[1, 2] = -0.0004147;
                            matCp[1, 3] = 1.847E-07;
                            matCp[2, 0] = -0.09933;
                            matCp[2, 1] = 0.0003516;
                            matCp[2, 2] = 5.109E-06;
                            matCp[2, 3] = -7.138E-08;
                            matCp[3, 0] = 0.00261;
                            matCp[3, 1] = -1.189E-06;
                            matCp[3, 2] = -1.643E-07;
                            matCp[4, 0] = 1.537E-05;
                            matCp[4, 1] = -4.272E-07;
                            matCp[5, 0] = -1.618E-06;
                            matLambda[0, 0] = 0.472;
                            matLambda[0, 1] = 0.0008903;
                            matLambda[0, 2] = -1.058E-06;
                            matLambda[0, 3] = -2.789E-09;
                            matLambda[1, 0] = -0.004286;
                            matLambda[1, 1] = -1.473E-05;
                            matLambda[1, 2] = 1.059E-07;
                            matLambda[1, 3] = -1.142E-10;
                            matLambda[2, 0] = 1.747E-05;
                            matLambda[2, 1] = 6.814E-08;
                            matLambda[2, 2] = -3.612E-09;
                            matLambda[2, 3] = 2.365E-12;
                            matLambda[3, 0] = 3.017E-08;
                            matLambda[3, 1] = -2.412E-09;
                            matLambda[3, 2] = 4.004E-11;
                            matLambda[4, 0] = -1.322E-09;
                            matLambda[4, 1] = 2.555E-11;
                            matLambda[5, 0] = 2.678E-11;
                            matEta[0, 0] = 0.4705;
                            matEta[0, 1] = -0.0255;
                            matEta[0, 2] = 0.0001782;
                            matEta[0, 3] = -7.669E-07;
                            matEta[1, 0] = 0.02471;
                            matEta[1, 1] = -0.0001171;
                            matEta[1, 2] = 1.052E-06;
                            matEta[1, 3] = -1.634E-08;
                            matEta[2, 0] = 3.328E-06;
                            matEta[2, 1] = 1.086E-06;
                            matEta[2, 2] = 1.051E-08;
                            matEta[2, 3] = -6.475E-10;
                            matEta[3, 0] = 1.659E-06;
                            matEta[3, 1] = 3.157E-09;
                            matEta[3, 2] = 4.063E-10;
                            matEta[4, 0] = 3.089E-08;
                            matEta[4, 1] = 1.831E-10;
                            matEta[5, 0] = -1.865E-09;
                            break;
                        }
                    // Fluid 15 has the same layout as fluid 14, with its own centre values and an
                    // upper temperature of 100.
                    case 15L:
                        {
                            dblMinConc = 0.0;
                            dblMaxConc = 60.0;
                            dblMaxTemp = 100.0;
                            dblMeanConc = 30.7031;
                            dblMeanTemp = 32.7083;
                            matX[0, 0] = -13.25;
                            matX[0, 1] = -3.82E-05;
                            matX[0, 2] = 7.865E-07;
                            matX[0, 3] = -1.733E-09;
                            matX[1, 0] = -0.6631;
                            matX[1, 1] = 6.774E-06;
                            matX[1, 2] = -6.242E-08;
                            matX[1, 3] = -7.819E-10;
                            matX[2, 0] = -0.01094;
                            matX[2, 1] = 5.332E-08;
                            matX[2, 2] = -4.169E-09;
                            matX[2, 3] = 3.288E-11;
                            matX[3, 0] = -0.0002283;
                            matX[3, 1] = -1.131E-08;
                            matX[3, 2] = 1.918E-10;
                            matX[4, 0] = -3.409E-06;
                            matX[4, 1] = 8.035E-11;
                            matX[5, 0] = 1.465E-08;
                            matRho[0, 0] = 1018.0;
                            matRho[0, 1] = -0.5406;
                            matRho[0, 2] = -0.002666;
                            matRho[0, 3] = 1.347E-05;
                            matRho[1, 0] = 0.7604;
                            matRho[1, 1] = -0.00945;
                            matRho[1, 2] = 5.541E-05;
                            matRho[1, 3] = -1.343E-07;
                            matRho[2, 0] = -0.002498;
                            matRho[2, 1] = 2.7E-05;
                            matRho[2, 2] = -4.018E-07;
                            matRho[2, 3] = 3.376E-09;
                            matRho[3, 0] = -0.000155;
                            matRho[3, 1] = 2.829E-06;
                            matRho[3, 2] = -7.175E-09;
                            matRho[4, 0] = -1.131E-06;
                            matRho[4, 1] = -2.221E-08;
                            matRho[5, 0] = 2.342E-08;
                            matCp[0, 0] = 3882.0;
                            matCp[0, 1] = 2.699;
                            matCp[0, 2] = -0.001659;
                            matCp[0, 3] = -1.032E-05;
                            matCp[1, 0] = -13.04;
                            matCp[1, 1] = 0.0507;
                            matCp[1, 2] = -4.752E-05;
                            matCp[1, 3] = 1.522E-06;
                            matCp[2, 0] = -0.1598;
                            matCp[2, 1] = 9.534E-05;
                            matCp[2, 2] = 1.167E-05;
                            matCp[2, 3] = -4.87E-08;
                            matCp[3, 0] = 0.0003539;
                            matCp[3, 1] = 3.102E-05;
                            matCp[3, 2] = -2.95E-07;
                            matCp[4, 0] = 5E-05;
                            matCp[4, 1] = -7.135E-07;
                            matCp[5, 0] = -4.959E-07;
                            matLambda[0, 0] = 0.4513;
                            matLambda[0, 1] = 0.0007955;
                            matLambda[0, 2] = 3.482E-08;
                            matLambda[0, 3] = -5.966E-09;
                            matLambda[1, 0] = -0.004795;
                            matLambda[1, 1] = -1.678E-05;
                            matLambda[1, 2] = 8.941E-08;
                            matLambda[1, 3] = 1.493E-10;
                            matLambda[2, 0] = 2.076E-05;
                            matLambda[2, 1] = 1.563E-07;
                            matLambda[2, 2] = -4.615E-09;
                            matLambda[2, 3] = 9.897E-12;
                            matLambda[3, 0] = -9.083E-08;
                            matLambda[3, 1] = -2.518E-09;
                            matLambda[3, 2] = 6.543E-11;
                            matLambda[4, 0] = -5.952E-10;
                            matLambda[4, 1] = -3.605E-11;
                            matLambda[5, 0] = 2.104E-11;
                            matEta[0, 0] = 0.6837;
                            matEta[0, 1] = -0.03045;
                            matEta[0, 2] = 0.0002525;
                            matEta[0, 3] = -1.399E-06;
                            matEta[1, 0] = 0.03328;
                            matEta[1, 1] = -0.0003984;
                            matEta[1, 2] = 4.332E-06;
                            matEta[1, 3] = -1.86E-08;
                            matEta[2, 0] = 5.453E-05;
                            matEta[2, 1] = -8.6E-08;
                            matEta[2, 2] = -1.593E-08;
                            matEta[2, 3] = -4.465E-11;
                            matEta[3, 0] = -3.9E-06;
                            matEta[3, 1] = 1.054E-07;
                            matEta[3, 2] = -1.589E-09;
                            matEta[4, 0] = -1.587E-08;
                            matEta[4, 1] = 4.475E-10;
                            matEta[5, 0] = 3.564E-09;
                            break;
                        }
                    // Fluid 141 uses only row 0 of each table. The concentration limits of ±999
                    // are never checked, because this fluid is not in the blnGlycol set.
                    case 141L:
                        {
                            dblMinConc = -999.0;
                            dblMaxConc = 999.0;
                            dblMinTemp = -61.0;
                            dblMaxTemp = 345.0;
                            // Temperatures below 70 use the first matEta row, and temperatures of
                            // 70 and above use the second.
                            dblMaxTempEta = 70.0;
                            dblMeanConc = 100.0;
                            // With dblMeanTemp set to -CtoK, dblTDiff becomes dblTemperature +
                            // CtoK. The quantity-8 branch later takes the reciprocal of that
                            // value.
                            dblMeanTemp = -CtoK;
                            // dblMinTemp starts at -61 for this fluid and is raised only if the
                            // interpolated freeze temperature comes out higher.
                            matX[0, 0] = -81.0;
                            matRho[0, 0] = 1095.0;
                            matRho[0, 1] = -0.89229;
                            matRho[0, 2] = 0.00076401;
                            matRho[0, 3] = -1.2784E-06;
                            matCp[0, 0] = 1383.9;
                            matCp[0, 1] = -0.06824;
                            matCp[0, 2] = 0.0061689;
                            matCp[0, 3] = -2.4711E-06;
                            matLambda[0, 0] = 0.13953;
                            matLambda[0, 1] = 4.5284E-05;
                            matLambda[0, 2] = -3.0481E-07;
                            matLambda[0, 3] = 2.3768E-10;
                            // The two matEta rows have zeros in different columns: column 2 in the
                            // first and column 3 in the second.
                            if (dblTemperature < dblMaxTempEta)
                            {
                                matEta[0, 0] = -4.6915;
                                matEta[0, 1] = 3874.6;
                                matEta[0, 2] = 0.0;
                                matEta[0, 3] = -182720000.0;
                                matEta[0, 4] = 24291000000.0;
                            }
                            else
                            {
                                matEta[0, 0] = 5.486;
                                matEta[0, 1] = -4786.9;
                                matEta[0, 2] = 1874400.0;
                                matEta[0, 3] = 0.0;
                                matEta[0, 4] = -49620000000.0;
                            }
                            break;
                        }
                    // Fluid 143 uses row 0 only, with the same -CtoK temperature offset as fluid
                    // 141, over a range of -40 to 400.
                    case 143L:
                        {
                            dblMinConc = -999.0;
                            dblMaxConc = 999.0;
                            dblMinTemp = -40.0;
                            dblMaxTemp = 400.0;
                            dblMeanConc = 100.0;
                            dblMeanTemp = -CtoK;
                            matX[0, 0] = -40.0;
                            matRho[0, 0] = 1268.996;
                            matRho[0, 1] = -1.520581;
                            matRho[0, 2] = 0.001790108;
                            matRho[0, 3] = -1.670592E-06;
                            // matCp for this fluid has just two coefficients, in columns 0 and 1.
                            matCp[0, 0] = 1107.941;
                            matCp[0, 1] = 1.707255;
                            matLambda[0, 0] = 0.1905546;
                            matLambda[0, 1] = -0.000191233;
                            matLambda[0, 2] = 7.546048E-09;
                            matLambda[0, 3] = -5.665631E-12;
                            // This matEta row uses all seven columns. Its result is exponentiated
                            // and multiplied by 1000 in the quantity-8 branch.
                            matEta[0, 0] = -5.909325;
                            matEta[0, 1] = -13436.4;
                            matEta[0, 2] = 16439260.0;
                            matEta[0, 3] = -8495516000.0;
                            matEta[0, 4] = 2321022000000.0;
                            matEta[0, 5] = -326325200000000.0;
                            matEta[0, 6] = 18736680000000000.0;
                            break;
                        }
                    // Fluid 2000 is not in the blnGlycol set, so its 19-to-50 concentration range
                    // is never enforced. dblMeanConc and dblMeanTemp are 0, so dblc is the raw
                    // concentration.
                    case 2000L:
                        {
                            dblMinConc = 19.0;
                            dblMaxConc = 50.0;
                            dblMaxTemp = 40.0;
                            dblMeanConc = 0.0;
                            dblMeanTemp = 0.0;
                            // This fluid's matX uses column 0 only, in rows 0 to 5.
                            matX[0, 0] = 33.8571;
                            matX[1, 0] = -5.989502;
                            matX[2, 0] = 0.369389;
                            matX[3, 0] = -0.01284869;
                            matX[4, 0] = 0.0002170443;
                            matX[5, 0] = -1.494633E-06;
                            matRho[0, 0] = 1015.0;
                            matRho[0, 1] = -40.0;
                            matRho[1, 0] = 4.62;
                            matRho[2, 0] = 0.0406;
                            // matCp[1,0] and matCp[1,1] are the only Cp cells written. The
                            // quantity-6 branch uses them directly instead of passing matCp to a
                            // helper.
                            matCp[1, 0] = -0.009;
                            matCp[1, 1] = 0.0063;
                            matLambda[0, 0] = 0.55;
                            matLambda[0, 1] = 0.18;
                            matLambda[1, 0] = -0.0015;
                            matLambda[1, 1] = -0.0016;
                            // The quantity-8 branch raises 10 to the power of the matEta
                            // interpolation and multiplies by the matRho interpolation.
                            matEta[0, 0] = 0.32;
                            matEta[0, 1] = -1.26;
                            matEta[0, 2] = 1.12;
                            matEta[0, 3] = -0.894;
                            matEta[1, 0] = -0.007;
                            matEta[2, 0] = 0.000226;
                            break;
                        }
                    // Fluid 2004 is evaluated by PPD_HyCool and PPD_HyCoolVi rather than
                    // PPD_MelinderInterpolation.
                    case 2004L:
                        {
                            dblMinConc = 20.0;
                            dblMaxConc = 50.0;
                            // The upper limit depends on concentration. Above 30 it is 20, and at
                            // 30 or below it is 50. For example, 40 % at 25 degrees returns
                            // -999993, while 25 % at 25 degrees passes.
                            if (dblConcentration > 30.0)
                            {
                                dblMaxTemp = 20.0;
                            }
                            else
                            {
                                dblMaxTemp = 50.0;
                            }
                            dblMeanConc = 0.0;
                            dblMeanTemp = 0.0;
                            // Rows 0 to 2 each fill columns 0 to 4, and row 5 column 0 is set
                            // separately. Row 2 lists 20, 30, 40, 45 and 50, the same span as
                            // dblMinConc to dblMaxConc.
                            matRho[0, 0] = -0.42918;
                            matRho[0, 1] = -0.4753508;
                            matRho[0, 2] = -0.51229;
                            matRho[0, 3] = -0.530754;
                            matRho[0, 4] = -0.5523;
                            matRho[1, 0] = 1202.2;
                            matRho[1, 1] = 1257.5;
                            matRho[1, 2] = 1304.5;
                            matRho[1, 3] = 1328.7;
                            matRho[1, 4] = 1359.0;
                            matRho[2, 0] = 20.0;
                            matRho[2, 1] = 30.0;
                            matRho[2, 2] = 40.0;
                            matRho[2, 3] = 45.0;
                            matRho[2, 4] = 50.0;
                            // matRho[5,0] and matCp[5,0] are both 999, while matLambda[5,0] and
                            // matEta[5,0] are 20. These tables are passed whole to the 2004
                            // helpers.
                            matRho[5, 0] = 999.0;
                            matCp[0, 0] = 0.0023;
                            matCp[0, 1] = 0.0023;
                            matCp[0, 2] = 0.0023;
                            matCp[0, 3] = 0.0023;
                            matCp[0, 4] = 0.0023;
                            matCp[1, 0] = 2.955;
                            matCp[1, 1] = 2.783;
                            matCp[1, 2] = 2.646;
                            matCp[1, 3] = 2.578;
                            matCp[1, 4] = 2.498;
                            matCp[2, 0] = 20.0;
                            matCp[2, 1] = 30.0;
                            matCp[2, 2] = 40.0;
                            matCp[2, 3] = 45.0;
                            matCp[2, 4] = 50.0;
                            matCp[5, 0] = 999.0;
                            // matLambda fills rows 0 to 4 in columns 0 to 4, which is two more
                            // rows than matRho and matCp, plus row 5 column 0.
                            matLambda[0, 0] = 0.001978;
                            matLambda[0, 1] = 0.00184;
                            matLambda[0, 2] = 0.00173;
                            matLambda[0, 3] = 0.001674;
                            matLambda[0, 4] = 0.00161;
                            matLambda[1, 0] = 0.5172;
                            matLambda[1, 1] = 0.498;
                            matLambda[1, 2] = 0.4826;
                            matLambda[1, 3] = 0.475;
                            matLambda[1, 4] = 0.466;
                            matLambda[2, 0] = 20.0;
                            matLambda[2, 1] = 30.0;
                            matLambda[2, 2] = 40.0;
                            matLambda[2, 3] = 45.0;
                            matLambda[2, 4] = 50.0;
                            matLambda[3, 0] = 0.001005;
                            matLambda[3, 1] = 0.001005;
                            matLambda[3, 2] = 0.00173;
                            matLambda[3, 3] = 0.001674;
                            matLambda[3, 4] = 0.00161;
                            matLambda[4, 0] = 0.5368;
                            matLambda[4, 1] = 0.514;
                            matLambda[4, 2] = 0.4826;
                            matLambda[4, 3] = 0.475;
                            matLambda[4, 4] = 0.466;
                            matLambda[5, 0] = 20.0;
                            // Only rows 2 and 5 of matEta are written for this fluid, and the
                            // whole table is passed to PPD_HyCoolVi.
                            matEta[2, 0] = 20.0;
                            matEta[2, 1] = 30.0;
                            matEta[2, 2] = 40.0;
                            matEta[2, 3] = 45.0;
                            matEta[2, 4] = 50.0;
                            matEta[5, 0] = 20.0;
                            break;
                        }
                    // Fluid 5139 uses the same triangular layout as fluid 4, with concentration 0
                    // to 60 and an upper temperature of 40.
                    case 5139L:
                        {
                            dblMinConc = 0.0;
                            dblMaxConc = 60.0;
                            dblMaxTemp = 40.0;
                            dblMeanConc = 30.5128;
                            dblMeanTemp = 3.5359;
                            matX[0, 0] = -26.29;
                            matX[0, 1] = -2.575E-06;
                            matX[0, 2] = -6.732E-06;
                            matX[0, 3] = 1.63E-07;
                            matX[1, 0] = -1.187;
                            matX[1, 1] = -1.609E-05;
                            matX[1, 2] = 3.42E-07;
                            matX[1, 3] = 5.687E-10;
                            matX[2, 0] = -0.01218;
                            matX[2, 1] = 3.865E-07;
                            matX[2, 2] = 8.768E-09;
                            matX[2, 3] = -2.095E-10;
                            matX[3, 0] = -6.823E-05;
                            matX[3, 1] = 2.137E-08;
                            matX[3, 2] = -4.271E-10;
                            matX[4, 0] = 1.297E-07;
                            matX[4, 1] = -5.407E-10;
                            matX[5, 0] = 2.363E-08;
                            matRho[0, 0] = 958.1;
                            matRho[0, 1] = -0.4151;
                            matRho[0, 2] = -0.002261;
                            matRho[0, 3] = 2.998E-07;
                            matRho[1, 0] = -1.391;
                            matRho[1, 1] = -0.0151;
                            matRho[1, 2] = 0.0001113;
                            matRho[1, 3] = -3.264E-07;
                            matRho[2, 0] = -0.01105;
                            matRho[2, 1] = 0.0001828;
                            matRho[2, 2] = -1.641E-06;
                            matRho[2, 3] = 1.51E-08;
                            matRho[3, 0] = -0.0001208;
                            matRho[3, 1] = 2.992E-06;
                            matRho[3, 2] = 1.455E-09;
                            matRho[4, 0] = 4.927E-06;
                            matRho[4, 1] = -1.325E-07;
                            matRho[5, 0] = -7.727E-08;
                            matCp[0, 0] = 3887.0;
                            matCp[0, 1] = 7.201;
                            matCp[0, 2] = -0.08979;
                            matCp[0, 3] = -0.000439;
                            matCp[1, 0] = -18.5;
                            matCp[1, 1] = 0.2984;
                            matCp[1, 2] = -0.001865;
                            matCp[1, 3] = -1.718E-05;
                            matCp[2, 0] = -0.03769;
                            matCp[2, 1] = -0.01196;
                            matCp[2, 2] = 9.801E-05;
                            matCp[2, 3] = 6.66E-07;
                            matCp[3, 0] = -0.003776;
                            matCp[3, 1] = -5.611E-05;
                            matCp[3, 2] = -7.811E-07;
                            matCp[4, 0] = -0.0001504;
                            matCp[4, 1] = 7.373E-06;
                            matCp[5, 0] = 6.433E-06;
                            matLambda[0, 0] = 0.4175;
                            matLambda[0, 1] = 0.0007271;
                            matLambda[0, 2] = 2.823E-07;
                            matLambda[0, 3] = 9.718E-09;
                            matLambda[1, 0] = -0.004421;
                            matLambda[1, 1] = -2.952E-05;
                            matLambda[1, 2] = 7.336E-08;
                            matLambda[1, 3] = 4.328E-10;
                            matLambda[2, 0] = 2.044E-05;
                            matLambda[2, 1] = 3.413E-07;
                            matLambda[2, 2] = -3.665E-09;
                            matLambda[2, 3] = -2.791E-11;
                            matLambda[3, 0] = 2.943E-07;
                            matLambda[3, 1] = -9.646E-10;
                            matLambda[3, 2] = 3.174E-11;
                            matLambda[4, 0] = -8.666E-10;
                            matLambda[4, 1] = -4.573E-13;
                            matLambda[5, 0] = -2.033E-10;
                            matEta[0, 0] = 1.153;
                            matEta[0, 1] = -0.03866;
                            matEta[0, 2] = 0.0002779;
                            matEta[0, 3] = -1.543E-06;
                            matEta[1, 0] = 0.005448;
                            matEta[1, 1] = 0.0001008;
                            matEta[1, 2] = -2.809E-06;
                            matEta[1, 3] = 9.811E-09;
                            matEta[2, 0] = -0.0005552;
                            matEta[2, 1] = 8.384E-06;
                            matEta[2, 2] = -3.997E-08;
                            matEta[2, 3] = -3.466E-10;
                            matEta[3, 0] = 3.038E-06;
                            matEta[3, 1] = -7.435E-08;
                            matEta[3, 2] = 7.442E-10;
                            matEta[4, 0] = 6.669E-08;
                            matEta[4, 1] = -9.105E-10;
                            matEta[5, 0] = -8.472E-10;
                            break;
                        }
                    // Fluid 5160 uses the same triangular layout, with concentration 0 to 60 and
                    // an upper temperature of 40.
                    case 5160L:
                        {
                            dblMinConc = 0.0;
                            dblMaxConc = 60.0;
                            dblMaxTemp = 40.0;
                            dblMeanConc = 36.1905;
                            dblMeanTemp = 8.911;
                            matX[0, 0] = -13.0;
                            matX[0, 1] = -0.0008638;
                            matX[0, 2] = 6.895E-06;
                            matX[0, 3] = 5.229E-07;
                            matX[1, 0] = -0.5742;
                            matX[1, 1] = -7.991E-06;
                            matX[1, 2] = -7.515E-07;
                            matX[1, 3] = 1.71E-08;
                            matX[2, 0] = -0.009119;
                            matX[2, 1] = 2.973E-06;
                            matX[2, 2] = 2.379E-09;
                            matX[2, 3] = -1.237E-09;
                            matX[3, 0] = -0.0001641;
                            matX[3, 1] = -5.313E-09;
                            matX[3, 2] = 4.546E-10;
                            matX[4, 0] = -2.408E-06;
                            matX[4, 1] = -1.682E-09;
                            matX[5, 0] = -7.734E-09;
                            matRho[0, 0] = 1093.0;
                            matRho[0, 1] = -0.3624;
                            matRho[0, 2] = -0.002451;
                            matRho[0, 3] = 1.547E-05;
                            matRho[1, 0] = 2.74;
                            matRho[1, 1] = -0.008373;
                            matRho[1, 2] = 9.596E-05;
                            matRho[1, 3] = -6.999E-07;
                            matRho[2, 0] = 0.004081;
                            matRho[2, 1] = 1.808E-05;
                            matRho[2, 2] = -8.516E-07;
                            matRho[2, 3] = 1.441E-08;
                            matRho[3, 0] = -4.744E-05;
                            matRho[3, 1] = 1.833E-06;
                            matRho[3, 2] = -3.077E-08;
                            matRho[4, 0] = -1.415E-06;
                            matRho[4, 1] = 1.863E-08;
                            matRho[5, 0] = -6.097E-09;
                            matCp[0, 0] = 3486.0;
                            matCp[0, 1] = 3.766;
                            matCp[0, 2] = -0.0001222;
                            matCp[0, 3] = 3.219E-05;
                            matCp[1, 0] = -22.5;
                            matCp[1, 1] = 0.1811;
                            matCp[1, 2] = 0.0003766;
                            matCp[1, 3] = -1.73E-05;
                            matCp[2, 0] = -0.03258;
                            matCp[2, 1] = 0.0007249;
                            matCp[2, 2] = -2.133E-05;
                            matCp[2, 3] = 4.907E-07;
                            matCp[3, 0] = 0.002922;
                            matCp[3, 1] = -5.346E-05;
                            matCp[3, 2] = 2.3E-07;
                            matCp[4, 0] = 2.238E-05;
                            matCp[4, 1] = -5.383E-07;
                            matCp[5, 0] = -5.944E-07;
                            matLambda[0, 0] = 0.4532;
                            matLambda[0, 1] = 0.0009782;
                            matLambda[0, 2] = -1.196E-07;
                            matLambda[0, 3] = -8.778E-09;
                            matLambda[1, 0] = -0.003223;
                            matLambda[1, 1] = -1.951E-05;
                            matLambda[1, 2] = 1.178E-07;
                            matLambda[1, 3] = 1.048E-10;
                            matLambda[2, 0] = 5.539E-06;
                            matLambda[2, 1] = -6.878E-08;
                            matLambda[2, 2] = -2.587E-09;
                            matLambda[2, 3] = 2.262E-11;
                            matLambda[3, 0] = -2.073E-07;
                            matLambda[3, 1] = -2.235E-10;
                            matLambda[3, 2] = -1.421E-11;
                            matLambda[4, 0] = 3E-09;
                            matLambda[4, 1] = 1.604E-10;
                            matLambda[5, 0] = 2.221E-10;
                            matEta[0, 0] = 1.52;
                            matEta[0, 1] = -0.03729;
                            matEta[0, 2] = 0.0003572;
                            matEta[0, 3] = -3.648E-06;
                            matEta[1, 0] = 0.0445;
                            matEta[1, 1] = -0.0002688;
                            matEta[1, 2] = 8.876E-07;
                            matEta[1, 3] = -2.209E-08;
                            matEta[2, 0] = 0.0003633;
                            matEta[2, 1] = -4.088E-06;
                            matEta[2, 2] = 6.219E-08;
                            matEta[2, 3] = 6.331E-10;
                            matEta[3, 0] = 1.069E-06;
                            matEta[3, 1] = -1.248E-07;
                            matEta[3, 2] = 3.019E-09;
                            matEta[4, 0] = 5.729E-08;
                            matEta[4, 1] = -1.78E-09;
                            matEta[5, 0] = 2.116E-09;
                            break;
                        }
                }
                // Applies the per-fluid concentration range only to blnGlycol fluids, after the
                // fluid switch has filled dblMinConc and dblMaxConc.
                if (blnGlycol)
                {
                    if (dblConcentration < dblMinConc)
                    {
                        PPD_SecondaryFluidProperty = -999994.0;
                        return PPD_SecondaryFluidProperty;
                    }
                    // A concentration above the maximum shares the code -999993 with a temperature
                    // above the maximum, so callers cannot tell the two cases apart from the
                    // result.
                    if (dblConcentration > dblMaxConc)
                    {
                        PPD_SecondaryFluidProperty = -999993.0;
                        return PPD_SecondaryFluidProperty;
                    }
                }
                // Also catches any lngFluidNo with no case above, because dblMaxTemp is then still
                // -1e+35. For fluid 1 the limit is 99.974 or 200, depending on the branch taken
                // earlier.
                if (dblTemperature > dblMaxTemp)
                {
                    PPD_SecondaryFluidProperty = -999993.0;
                    return PPD_SecondaryFluidProperty;
                }
                // The concentration offset is computed once and reused for the freeze temperature
                // and for every property formula.
                dblc = dblConcentration - dblMeanConc;
                // Chooses where the freeze temperature comes from. Fluid 1 uses its fixed minimum,
                // the listed table fluids interpolate matX, and fluid 2004 uses the negated
                // concentration.
                if (lngFluidNo == 1L)
                {
                    dblFreezeTemp = dblMinTemp;
                }
                else if (lngFluidNo == 2L || lngFluidNo == 4L || lngFluidNo == 13L || lngFluidNo == 14L || lngFluidNo == 15L || lngFluidNo == 141L || lngFluidNo == 143L || lngFluidNo == 2000L || lngFluidNo == 5139L || lngFluidNo == 5160L)
                {
                    // The freeze temperature is evaluated at a fixed temperature offset: 10 below
                    // the fluid's upper limit, relative to the fluid's mean temperature. For fluid
                    // 4 this is 40 - 10 - 7.5257 = 22.4743. For fluid 2000 it is 30, because the
                    // division by 100 happens only later.
                    dblTDiff = dblMaxTemp - 10.0 - dblMeanTemp;
                    // matX is interpolated with the same helper as the property tables, so its
                    // layout follows the same row-and-column convention.
                    dblFreezeTemp = PPD_MelinderInterpolation(dblc, dblTDiff, matX);
                }
                else if (lngFluidNo == 2004L)
                {
                    // For fluid 2004 the freeze temperature is simply minus the concentration. A
                    // 40 % input gives -40.
                    dblFreezeTemp = -dblConcentration;
                }
                // The lower bound becomes the higher of the fluid's own minimum and its freeze
                // temperature. For fluid 2004 at 40 %, the initial -999 is replaced by -40.
                if (dblMinTemp < dblFreezeTemp)
                {
                    dblMinTemp = dblFreezeTemp;
                }
                // Quantity 20 returns the freeze temperature before the lower-bound check. It
                // therefore works for temperatures below freezing, but it still needs the
                // concentration and upper-limit checks to pass.
                if (lngPhysQuantity == 20L)
                {
                    PPD_SecondaryFluidProperty = dblFreezeTemp;
                    return PPD_SecondaryFluidProperty;
                }
                // Returns -999991 when the temperature lies below the raised lower bound. For
                // example, fluid 2004 at 40 % and -45 degrees is rejected here.
                if (dblTemperature < dblMinTemp)
                {
                    PPD_SecondaryFluidProperty = -999991.0;
                    return PPD_SecondaryFluidProperty;
                }
                // This overwrites the freeze-evaluation offset with the offset of the requested
                // temperature.
                dblTDiff = dblTemperature - dblMeanTemp;
                // Fluid 2000's tables are written for temperature divided by 100, so 20 degrees
                // becomes 0.2.
                if (lngFluidNo == 2000L)
                {
                    dblTDiff /= 100.0;
                }
                // Chooses the formula family. Fluid 2004 uses the HyCool helpers, and every fluid
                // handled above uses the interpolation-based formulas.
                switch (lngFluidNo)
                {
                    case 1L:
                    case 2L:
                    case 4L:
                    case 13L:
                    case 14L:
                    case 15L:
                    case 141L:
                    case 143L:
                    case 2000L:
                    case 5139L:
                    case 5160L:
                        {
                            // Quantity codes 2, 4, 6 and 8 are handled. Any other code returns
                            // dUndefinedRef without computing anything.
                            switch (lngPhysQuantity)
                            {
                                case 2L:
                                    // Fluid 2 builds quantity 2 from two exponentiated
                                    // interpolations instead of reading matRho directly.
                                    if (lngFluidNo == 2L)
                                    {
                                        dblA = Math.Exp(PPD_MelinderInterpolation(dblc, dblTDiff, matRho));
                                        dblB = -Math.Exp(PPD_MelinderInterpolation(dblc, dblTDiff, matNu));
                                        // dblC is still 0.0 here, so the result reduces to A +
                                        // B·dblTDiff, which is A minus exp(matNu interpolation)
                                        // times the temperature.
                                        PPD_SecondaryFluidProperty = dblA + dblB * dblTDiff + dblC * Math.Pow(dblTDiff, 2.0);
                                    }
                                    else
                                    {
                                        // Every other fluid in this family reads quantity 2
                                        // straight from the matRho interpolation. For fluids 141
                                        // and 143 that interpolation is evaluated at
                                        // dblTemperature + CtoK.
                                        PPD_SecondaryFluidProperty = PPD_MelinderInterpolation(dblc, dblTDiff, matRho);
                                    }
                                    break;
                                case 4L:
                                    // Quantity 4 is a direct matLambda interpolation for every
                                    // fluid in this family.
                                    PPD_SecondaryFluidProperty = PPD_MelinderInterpolation(dblc, dblTDiff, matLambda);
                                    break;
                                case 6L:
                                    if (lngFluidNo == 2000L)
                                    {
                                        // Fluid 2000 computes quantity 6 in closed form. At 30 %
                                        // and 20 degrees (dblTDiff 0.2): 4.15·exp(-0.009·30) ≈
                                        // 3.1680, plus 0.0063·30·0.2 = 0.0378, gives 3.2058, which
                                        // times 1000 is about 3205.8.
                                        PPD_SecondaryFluidProperty = (4.15 * Math.Exp(matCp[1, 0] * dblc) + matCp[1, 1] * dblc * dblTDiff) * 1000.0;
                                    }
                                    else
                                    {
                                        // All other fluids in this family, including 141 and 143,
                                        // interpolate matCp directly.
                                        PPD_SecondaryFluidProperty = PPD_MelinderInterpolation(dblc, dblTDiff, matCp);
                                    }
                                    break;
                                case 8L:
                                    // Fluid 1's quantity 8 comes from PPD_WaterDynViscInterp. It
                                    // uses the matEta/matB1 pair chosen earlier by the 110 cut-off
                                    // and depends on temperature only.
                                    if (lngFluidNo == 1L)
                                    {
                                        PPD_SecondaryFluidProperty = PPD_WaterDynViscInterp(dblTDiff, matEta, matB1);
                                    }
                                    else if (lngFluidNo == 2L)
                                    {
                                        // Above dblConcLimit (80) the A2/B2/C2 tables are used, so
                                        // a concentration of 90 takes this first branch while 80
                                        // takes the second.
                                        if (dblc > dblConcLimit)
                                        {
                                            dblA = Math.Exp(PPD_MelinderInterpolation(dblc, dblTDiff, matA2));
                                            dblB = Math.Exp(PPD_MelinderInterpolation(dblc, dblTDiff, matB2));
                                            dblC = Math.Exp(PPD_MelinderInterpolation(dblc, dblTDiff, matC2));
                                        }
                                        else
                                        {
                                            dblA = Math.Exp(PPD_MelinderInterpolation(dblc, dblTDiff, matEta));
                                            dblB = Math.Exp(PPD_MelinderInterpolation(dblc, dblTDiff, matB1));
                                            dblC = Math.Exp(PPD_MelinderInterpolation(dblc, dblTDiff, matC1));
                                        }
                                        // Each of the three coefficients is the exponential of an
                                        // interpolation, so A, B and C are all positive, and the
                                        // result is A·exp(B/(C + dblTDiff)).
                                        PPD_SecondaryFluidProperty = dblA * Math.Exp(dblB / (dblC + dblTDiff));
                                    }
                                    else if (lngFluidNo == 141L)
                                    {
                                        // For fluid 141, dblTDiff here is dblTemperature + CtoK,
                                        // and matEta is interpolated against its reciprocal.
                                        dblTDiff = 1.0 / dblTDiff;
                                        // The exponentiated interpolation is divided by 100 for
                                        // fluid 141.
                                        PPD_SecondaryFluidProperty = Math.Exp(PPD_MelinderInterpolation(dblc, dblTDiff, matEta)) / 100.0;
                                    }
                                    else if (lngFluidNo == 143L)
                                    {
                                        // Fluid 143 takes the same reciprocal step as 141, but
                                        // multiplies by 1000 instead of dividing by 100.
                                        dblTDiff = 1.0 / dblTDiff;
                                        PPD_SecondaryFluidProperty = Math.Exp(PPD_MelinderInterpolation(dblc, dblTDiff, matEta)) * 1000.0;
                                    }
                                    else if (lngFluidNo == 2000L)
                                    {
                                        // Fluid 2000's quantity 8 combines two interpolations,
                                        // both evaluated at the temperature already divided by
                                        // 100.
                                        dblRho = PPD_MelinderInterpolation(dblc, dblTDiff, matRho);
                                        dblLogEta = PPD_MelinderInterpolation(dblc, dblTDiff, matEta);
                                        // matEta holds a base-10 logarithm, so 10 is raised to it.
                                        // The result is then multiplied by the matRho
                                        // interpolation and divided by 1000.
                                        PPD_SecondaryFluidProperty = Math.Pow(10.0, dblLogEta) * dblRho / 1000.0;
                                    }
                                    else
                                    {
                                        // Fluids 4, 13, 14, 15, 5139 and 5160 take the exponential
                                        // of their matEta interpolation.
                                        PPD_SecondaryFluidProperty = Math.Exp(PPD_MelinderInterpolation(dblc, dblTDiff, matEta));
                                    }
                                    break;
                                // An unsupported quantity code returns dUndefinedRef immediately.
                                // Code 20 never gets here because it has already returned.
                                default:
                                    PPD_SecondaryFluidProperty = dUndefinedRef;
                                    return PPD_SecondaryFluidProperty;
                            }
                            break;
                        }
                    // Fluid 2004 passes dblc and dblTDiff, which here are the raw concentration
                    // and temperature because both means are 0, to the HyCool helpers.
                    case 2004L:
                        {
                            switch (lngPhysQuantity)
                            {
                                case 2L:
                                    PPD_SecondaryFluidProperty = PPD_HyCool(dblc, dblTDiff, matRho);
                                    break;
                                case 4L:
                                    PPD_SecondaryFluidProperty = PPD_HyCool(dblc, dblTDiff, matLambda);
                                    break;
                                case 6L:
                                    // The HyCool result for matCp is multiplied by 1000, the same
                                    // factor applied to fluid 2000's quantity-6 formula.
                                    PPD_SecondaryFluidProperty = PPD_HyCool(dblc, dblTDiff, matCp) * 1000.0;
                                    break;
                                case 8L:
                                    // Quantity 8 for fluid 2004 goes to PPD_HyCoolVi rather than
                                    // PPD_HyCool.
                                    PPD_SecondaryFluidProperty = PPD_HyCoolVi(dblc, dblTDiff, matEta);
                                    break;
                                // Quantity codes other than 2, 4, 6 and 8 return dUndefinedRef for
                                // fluid 2004 as well.
                                default:
                                    PPD_SecondaryFluidProperty = dUndefinedRef;
                                    return PPD_SecondaryFluidProperty;
                            }
                            break;
                        }
                    // Unknown fluid numbers already returned at the upper-limit check, so only the
                    // cases listed above get this far with a result.
                    default:
                        break;
                }
                // Returns the value computed by whichever quantity branch ran.
                return PPD_SecondaryFluidProperty;
            }
            catch
            {
                // Any exception is reported as -2000000. This value is distinct from the -99999x
                // range codes and from dUndefinedRef.
                PPD_SecondaryFluidProperty = -2000000.0;
                return PPD_SecondaryFluidProperty;
            }
        }
    }
}
