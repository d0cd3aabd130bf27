/*
 * Prepares and runs the heat recovery heat exchanger design. The constructor takes
 * refrigerant-side values from a finished CO2 booster design result. It also copies the settings
 * of each enabled heat exchanger slot from the calculation input. Execute passes the filled input
 * to TordalioDLL and stores its result code in error, and GetThCurve turns one exchanger of that
 * result into a point list. FindOutDataEntry is the lookup the constructor uses to pick single
 * entries out of the booster output data.
 */
using BelraNex;
using System.Collections.Generic;
using System.Drawing;

namespace Tordalio
{
    public class HeatRecovery_Design: TordalioFunction
    {
        public HeatRecovery_Design_Input Input { get; set; } = new HeatRecovery_Design_Input();

        public HeatRecovery_Design_Output Output { get; set; } = new HeatRecovery_Design_Output();

        /// <summary>
        /// get heat recovery thermo. curve
        /// </summary>
        /// <param name="fluidCurve">true: get fluid curve, false: get refr. curve</param>
        public static PointF[] GetThCurve(HeatRecovery_Design_Output output, int index, bool fluidCurve)
        {
            // Each segment of the chosen curve adds its end point, and the first segment also adds
            // its start point, so n segments give n + 1 points. An exchanger with no segments
            // gives an empty array.
            var Alist = new List<PointF>();
            // The loop length comes from the refrigerant curve in both modes, so the fluid curve
            // is read with the same segment count.
            for (int i = 0; i < output.o_HXArray[index].o_RefrThCurve.Length; i++)
            {
                float X;
                float Y;
                if (i == 0)
                {
                    if (fluidCurve)
                    {
                        // X is taken from the H values and Y from the T values of the segment,
                        // converted from double to float.
                        X = (float)output.o_HXArray[index].o_FluidThCurve[i].o_H1;
                        Y = (float)output.o_HXArray[index].o_FluidThCurve[i].o_T1;
                    }
                    else
                    {
                        X = (float)output.o_HXArray[index].o_RefrThCurve[i].o_H1;
                        Y = (float)output.o_HXArray[index].o_RefrThCurve[i].o_T1;
                    }
                    Alist.Add(new PointF(X, Y));
                }
                if (fluidCurve)
                {
                    X = (float)output.o_HXArray[index].o_FluidThCurve[i].o_H2;
                    Y = (float)output.o_HXArray[index].o_FluidThCurve[i].o_T2;
                }
                else
                {
                    X = (float)output.o_HXArray[index].o_RefrThCurve[i].o_H2;
                    Y = (float)output.o_HXArray[index].o_RefrThCurve[i].o_T2;
                }
                Alist.Add(new PointF(X, Y));
            }
            // Curve from low to high heat
            if (Alist.Count > 1)
            {
                // Points are reversed when the first X is larger than the last, so the returned
                // curve runs with rising X. Example: segment X values 300→250 and 250→200 give
                // points 300, 250, 200, which become 200, 250, 300. A single point is left as it
                // is.
                if (Alist[0].X > Alist[Alist.Count - 1].X)
                {
                    Alist.Reverse();
                }
            }
            return Alist.ToArray();
        }

        /// <summary>
        /// Returns the first non-null SP entry whose Nr1 and Nr2 match. A negative nr1 or nr2
        /// matches any value, and null comes back when nothing matches.
        /// </summary>
        private CO2CALC_CO2BoosterDesign_SP FindOutDataEntry(CO2CALC_CO2Booster_OutData data, int nr1, int nr2)
        {
            CO2CALC_CO2BoosterDesign_SP item = null;
            foreach (var data_SP in data.SP)
            {
                if (data_SP != null)
                {
                    if (nr1 >= 0 && data_SP.Nr1 != nr1)
                    {
                        continue;
                    }
                    if (nr2 >= 0 && data_SP.Nr2 != nr2)
                    {
                        continue;
                    }
                    item = data_SP;
                    break;
                }
            }
            return item;
        }

        public HeatRecovery_Design(CalculationInput input, CO2CALC_CO2BoosterDesign co2Design)
        {
            Input.i_Flags = input.Flags_IPUnits ? 1 : 0;

            // Parallel or flash tank
            if (input.IsCo2ParallelMode)
            {
                // In parallel mode the refrigerant inlet temperature is T1 of the first o_Data[2]
                // entry with Nr1 24, or -999 when no such entry exists. The massflow adds the M
                // values of o_Data[1] and o_Data[2].
                var item = FindOutDataEntry(co2Design.Output.o_Data[2], 24, -1);
                if (item != null)
                {
                    Input.i_RefrInTemperature = item.T1;
                }
                else
                {
                    Input.i_RefrInTemperature = -999;   // undefined
                }
                Input.i_RefrMassflow = co2Design.Output.o_Data[1].M + co2Design.Output.o_Data[2].M;
            }
            else
            {
                // Without parallel mode, temperature and massflow both come from o_Data[1] alone.
                Input.i_RefrInTemperature = co2Design.Output.o_Data[1].TH;
                Input.i_RefrMassflow = co2Design.Output.o_Data[1].M;
            }

            // Mid pressure level
            {
                // The pressure is P2 of the first o_Data[1] entry with Nr1 2, or 0 when none is
                // found.
                var item = FindOutDataEntry(co2Design.Output.o_Data[1], 2, -1);
                if (item != null)
                {
                    Input.i_RefrPressure = item.P2;
                }
                else
                {
                    Input.i_RefrPressure = 0;   // undefined
                }
            }
            Input.i_TotalCapacity = co2Design.Output.o_Data[1].QC;

            // HX 1-3
            var index = 0;
            const int HXMax = 3;
            // Enabled slots are packed from index 0 with no gaps. For example, if only slots 0 and
            // 2 are enabled, slot 0 fills i_Array[0], slot 2 fills i_Array[1] and i_NoHX becomes
            // 2. i_Array must already hold an element for each enabled slot.
            for (int i = 0; i < HXMax; i++)
            {
                if (input.GetCo2HeatRecovery(i))
                {
                    Input.i_Array[index].i_Capacity = (input.GetCo2HcCapacity(i));
                    Input.i_Array[index].i_FluidInTemperature = (input.GetCo2HcFluidInTemperature(i));
                    Input.i_Array[index].i_FluidOutTemperature = (input.GetCo2HcFluidOutTemperature(i));
                    Input.i_Array[index].i_FluidSpecHeatCapacity = (input.GetCo2HcFluidSpecificHeatCapacity(i));
                    Input.i_Array[index].i_MinPinchPoint = (input.GetCo2HcMinPinchPoint(i));
                    index++;
                }
            }
            Input.i_NoHX = index;
        }

        protected override void Execute()
        {
            # region Calculations for Heat Recovery Heat Exchangers

            // Output is replaced as a whole by the DLL result, and its result code becomes error.
            Output = TordalioDLL.HeatRecovery_Design(Input);
            error = Output.result;

            #endregion
        }
    }
}
