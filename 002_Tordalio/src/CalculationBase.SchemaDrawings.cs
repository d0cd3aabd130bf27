/*
 * Builds the text labels for the temperature points of a schema drawing and the Temp0/TempC
 * coordinate lists of a limits drawing, as virtual defaults that derived calculation classes can
 * override. GetSchemaDrawingData takes the point list from GetSchemaDrawing_Points, finds each
 * known point and fills its text from a per-point getter, which reads Input settings or entries of
 * Output.CalcResList. Getters use -200 as "no value" (shown "n/a") and -201 as "not applicable"
 * (shown "--"), and append a second circuit's value in parentheses. T5, T7 and T8 pass values
 * through the schema_t5_* and schema_t7_* fields, so they must run in that order.
 * GetLimitsDrawingData_OpPoints fills one coordinate pair per operating point, converts it through
 * external calculation classes, and uses 9999 for a missing or failed point.
 */
using TordalioTypes;
using CLSTDLLWrpr;
using Microsoft.ApplicationInsights;
using System;
using System.Linq;

namespace Tordalio
{
    public partial class CalculationBase : IDisposable
	{
        /// <summary>
        /// Resets the shared schema_t5_c1/c2 fields to the -200 sentinel, then lets each later
        /// matching branch overwrite them, so the last branch that applies wins. For example, in
        /// ACP mode without PAR or EER, TempCond is set first and then replaced by the first op
        /// point's TempCA. GetSchemaDrawing_T7 reads these fields afterwards, so this method must
        /// run before it.
        /// </summary>
        public virtual string GetSchemaDrawing_T5()
        {
            schema_t5_c1 = -200;
            schema_t5_c2 = -200;
            string str = "";
            if (!Input.ModePAR && !Input.ModeEER)
            {
                schema_t5_c1 = Input.TempCond;
            }
            // A second value is produced only when a second compressor group exists (NumbOfCompr2
            // > 0), and it copies the first circuit's value.
            if ((Input.ModePAR && (!Input.ModeEER)) || Input.ModeACP)
            {
                schema_t5_c1 = Input.SelPerOpPoints[0].TempCA;
                if (Input.NumbOfCompr2 > 0)
                {
                    schema_t5_c2 = schema_t5_c1;
                }
            }
            // In EER mode, values come from the results of op point 1. With one compressor group,
            // the circle 0 / compressor 0 entry is used. With two groups, every non-zero circle
            // with compressor 0 is used: circle 2 goes to c2 and any other circle to c1. If
            // several entries match, the last one wins.
            if (Input.ModeEER && Output.CalcResList.Count > 0)
            {
                foreach (OpPointResult res in Output.CalcResList)
                {
                    if (res.OppointNo == 1) // E-1
                    {
                        if ((Input.NumbOfCompr2 == 0 && res.CircleNo == 0 && res.ComprNo == 0) || (Input.NumbOfCompr2 > 0 && res.CircleNo != 0 && res.ComprNo == 0))
                        {
                            if (res.CircleNo != 2)
                            {
                                schema_t5_c1 = res.TempCond;
                            }
                            if (res.CircleNo == 2)
                            {
                                schema_t5_c2 = res.TempCond;
                            }
                        }
                    }
                }
            }
            // Both values are formatted as "c1 (c2)", for example "45.3 (47.0)" followed by each
            // unit suffix. A c2 without a valid c1 is never shown.
            if (schema_t5_c1 > -200)
            {
                str = GetSchemaDrawing_Temp(5, schema_t5_c1);
                if (schema_t5_c2 > -200)
                {
                    str += " (" + GetSchemaDrawing_Temp(5, schema_t5_c2) + ")";
                }
            }
            else
            {
                str = "n/a";
            }
            return str;
        }
        /// <summary>
        /// Uses the schema_t5_c1/c2 values left by the last GetSchemaDrawing_T5 call and stores its
        /// own results in schema_t7_c1/c2 for GetSchemaDrawing_T8. The "bubble" flag selects the
        /// ECO case: OpMode HSCS_ECO outside PAR/EER, or SubcMethod ECO inside them. In that case
        /// Input.TempLiquid is always read as a subcooling and subtracted from the bubble
        /// temperature.
        /// </summary>
        public virtual string GetSchemaDrawing_T7()
        {
            schema_t7_c1 = -200;
            schema_t7_c2 = -200;
            string str = "";
            bool bubble = false;
            // bubble or dew point
            if (!Input.ModePAR && !Input.ModeEER)
            {
                if (Input.OpMode == enOpMode.HSCS_ECO)
                {
                    bubble = true;
                }
            }
            else
            {
                if (Input.SubcMethod == enSubcMethod.ECO)
                {
                    bubble = true;
                }
            }
            // When the flag is not set, LiqTempMode decides what TempLiquid holds. LiquidTemp
            // takes it as the temperature itself. LiquidSubcooling takes it as a difference: if
            // GetTCBubble returns 44.5 for the point and TempLiquid is 5, the result is 39.5. With
            // any other mode, both values stay at -200 and the method returns "n/a".
            if (!bubble)
            {
                // liquid temperature known
                if (Input.LiqTempMode == enLiqTempMode.LiquidTemp)
                {
                    schema_t7_c1 = Input.TempLiquid;
                    if (Input.NumbOfCompr2 > 0)
                    {
                        schema_t7_c2 = Input.TempLiquid;
                    }
                }
                // subcooling known
                if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
                {
                    // The sentinel check keeps GetTCBubble from being called with -200 when T5
                    // found no value.
                    if (schema_t5_c1 > -200)
                    {
                        schema_t7_c1 = GetTCBubble(schema_t5_c1) - Input.TempLiquid;
                    }
                    if (Input.NumbOfCompr2 > 0 && schema_t5_c2 > -200)
                    {
                        schema_t7_c2 = GetTCBubble(schema_t5_c2) - Input.TempLiquid;
                    }
                }
            }
            // bubble point
            else
            {
                double subc;
                subc = Input.TempLiquid;
                if (schema_t5_c1 > -200)
                {
                    schema_t7_c1 = GetTCBubble(schema_t5_c1) - subc;
                }
                if (Input.NumbOfCompr2 > 0 && schema_t5_c2 > -200)
                {
                    schema_t7_c2 = GetTCBubble(schema_t5_c2) - subc;
                }
            }
            if (schema_t7_c1 > -200)
            {
                str = GetSchemaDrawing_Temp(7, schema_t7_c1);
                if (schema_t7_c2 > -200)
                {
                    str += " (" + GetSchemaDrawing_Temp(7, schema_t7_c2) + ")";
                }
            }
            else
            {
                str = "n/a";
            }
            return str;

        }

        /// <summary>
        /// Unlike T5 and T7, this method keeps its values in locals and writes no shared fields. It
        /// returns "" instead of "n/a" when no ECO case applies and the subcooling method is
        /// neither externalSC nor innerHtEx.
        /// </summary>
        public virtual string GetSchemaDrawing_T8()
        {
            double t81 = -200;
            double t82 = -200;
            string str = "";
            bool bubble = false;
            // bubble or dew point
            if (!Input.ModePAR && !Input.ModeEER)
            {
                if (Input.OpMode == enOpMode.HSCS_ECO)
                {
                    bubble = true;
                }
            }
            else
            {
                if (Input.SubcMethod == enSubcMethod.ECO)
                {
                    bubble = true;
                }
            }
            if (!bubble)
            {
                if (Input.SubcMethod == enSubcMethod.externalSC)
                {
                    // For LiquidSubcSC, TempLiquidSubc is a difference subtracted from T7. For
                    // example, T7 39.5 minus 3 gives 36.5. Otherwise TempLiquidSubc is used as the
                    // temperature itself.
                    if (Input.LiqTempSubcMode == enLiqTempSubcMode.LiquidSubcSC)
                    {
                        // T7 input required
                        if (schema_t7_c1 < -199)
                        {
                            GetSchemaDrawing_T7();
                        }
                        t81 = schema_t7_c1 - Input.TempLiquidSubc;
                    }
                    else
                    {
                        t81 = Input.TempLiquidSubc;
                    }
                }
                else if (Input.SubcMethod == enSubcMethod.innerHtEx)
                {
                    // Runs the WBCFG_Interchange calculation on the input field and uses o_TL2
                    // only for a zero return code. A non-zero code or an exception leaves t81 at
                    // -200, so the label becomes "n/a".
                    WBCFG_Interchange calc = new WBCFG_Interchange(input, 1);
                    try
                    {
                        if (calc.Invoke(false) == 0)
                        {
                            t81 = calc.Output.o_TL2;
                        }
                    }
                    catch { }
                }
                else
                {
                    return "";
                }
            }
            else
            {
                // In the ECO case the values come from the results. In PAR mode, op point 1 circle
                // 1 and circle 2 (compressor 1) fill the two values. In other modes, the first
                // result is taken and the loop stops.
                if (Output.CalcResList.Count > 0)
                {
                    foreach (OpPointResult res in Output.CalcResList)
                    {
                        if (Input.ModePAR)
                        {
                            if (res.OppointNo == 1) // E-1
                            {
                                if (res.CircleNo == 1 && res.ComprNo == 1)
                                {
                                    t81 = res.TempLiquid;
                                }
                                if (res.CircleNo == 2 && res.ComprNo == 1)
                                {
                                    t82 = res.TempLiquid;
                                }
                            }
                        }
                        else
                        {
                            t81 = res.TempLiquid;
                            break;
                        }
                    }
                }
            }
            if (t81 > -200)
            {
                // default - one compressor per circuit / or no drawing
                str = GetSchemaDrawing_Temp(8, t81);
                // two compressors per circuit
                if (t82 > -200)
                {
                    str += " (" + GetSchemaDrawing_Temp(8, t82) + ")";
                }
            }
            else
            {
                str = "n/a";
            }
            return str;
        }

        /// <summary>
        /// The suction label takes its base from the first setting that applies. The
        /// useful-superheat flag adds TempUsefSuperh to the dew point. The SuctionSuperheat mode
        /// adds TempSuction to it. Otherwise TempSuction is the absolute temperature. For example,
        /// a dew point of -10 with a superheat of 10 gives 0.0.
        /// </summary>
        public virtual string GetSchemaDrawing_T10()
        {
            double tsuc = -200;
            if (Input.Flags_UsefulSuperheat)
            {
                tsuc = GetT0Dewpoint() + Input.TempUsefSuperh;
            }
            else if (Input.SucTempMode == enSucTempMode.SuctionSuperheat)
            {
                tsuc = GetT0Dewpoint() + Input.TempSuction;
            }
            else
            {
                tsuc = Input.TempSuction;
            }
            if (tsuc > -200)
            {
                return GetSchemaDrawing_Temp(10, tsuc);
            }
            else
            {
                return "n/a";
            }
        }

        /// <summary>
        /// Outside PAR and EER, the first result's TempECO is used. Inside them, op point 1 circles
        /// 1 and 2 (compressor 1) fill the primary and the bracketed value. Without results the
        /// label is "n/a".
        /// </summary>
        public virtual string GetSchemaDrawing_T21()
        {
            double teco1 = -200;
            double teco2 = -200;
            string str = "";
            // TECO
            if (Output.CalcResList.Count > 0)
            {
                foreach (OpPointResult res in Output.CalcResList)
                {
                    if (!Input.ModePAR && !Input.ModeEER)
                    {
                        teco1 = res.TempECO;
                        break;
                    }
                    else
                    {
                        if (res.OppointNo == 1) // E-1
                        {
                            if (res.CircleNo == 1 && res.ComprNo == 1)
                            {
                                teco1 = res.TempECO;
                            }
                            if (res.CircleNo == 2 && res.ComprNo == 1)
                            {
                                teco2 = res.TempECO;
                            }
                        }
                    }
                }
            }
            if (teco1 > -200)
            {
                // default - one compressor per circuit / or no drawing
                str = GetSchemaDrawing_Temp(21, teco1);
                // two compressors per circuit
                if (teco2 > -200)
                {
                    str += " (" + GetSchemaDrawing_Temp(21, teco2) + ")";
                }
            }
            else
            {
                str = "n/a";
            }
            return str;
        }
        /// <summary>
        /// Reads only the first result. If its CapacityAddc is not positive, the point does not
        /// apply and -201 makes the label "--". With no Output or no results the value stays at
        /// -200 and the label is "n/a".
        /// </summary>
        public virtual string GetSchemaDrawing_T31()
        {
            double t31 = -200;
            // T31
            if (Output != null && Output.CalcResList.Count > 0)
            {
                if (Output.CalcResList[0].CapacityAddc > 0)
                {
                    t31 = Output.CalcResList[0].OilCoolOutlTemp;
                }
                else
                {
                    t31 = -201;
                }
            }

            if (t31 > -200)
            {
                return GetSchemaDrawing_Temp(31, t31);
            }
            else
            {
                if (t31==-201)
                {
                    return "--";
                }
                else
                {
                    return "n/a";
                }
            }
        }
        /// <summary>
        /// Follows the same rules as T31: the first result's LiqInjectTemp is shown only when
        /// CapacityAddc is positive, "--" marks a point that does not apply, and "n/a" marks
        /// missing results.
        /// </summary>
        public virtual string GetSchemaDrawing_TLI()
        {
            double tli = -200;
            // TLI
            if (Output != null && Output.CalcResList.Count > 0)
            {
                if (Output.CalcResList[0].CapacityAddc > 0)
                {
                    tli = Output.CalcResList[0].LiqInjectTemp;
                }
                else
                {
                    tli = -201;
                }
            }
            if (tli > -200)
            {
                return GetSchemaDrawing_Temp(099, tli);
            }
            else
            {
                if (tli == -201)
                {
                    return "--";
                }
                else
                {
                    return "n/a";
                }
            }
        }
        /// <summary>
        /// When a first result exists but its TempMidPress is at or below the -200 sentinel, the
        /// value is mapped to -201. The label then shows "--" instead of "n/a", which separates
        /// "result has no value" from "no results at all".
        /// </summary>
        public virtual string GetSchemaDrawing_TI()
        {
            double ti = -200;
            // TI
            if (Output != null && Output.CalcResList.Count > 0)
            {
                ti = Output.CalcResList[0].TempMidPress;
                if (ti <= -200)
                {
                    ti = -201;
                }
            }

            if (ti > -200)
            {
                return GetSchemaDrawing_Temp(98, ti);
            }
            else
            {
                if (ti == -201)
                {
                    return "--";
                }
                else
                {
                    return "n/a";
                }
            }
        }
        /// <summary>
        /// Comes straight from the input water temperature. The label is "n/a" only when that input
        /// is at or below -200.
        /// </summary>
        public virtual string GetSchemaDrawing_TWI()
        {
            double twi = -200;
            // TWI
            twi = Input.WaterInTemp;
            if (twi > -200)
            {
                return GetSchemaDrawing_Temp(0, twi);
            }
            else
            {
                return "n/a";
            }
        }
        /// <summary>
        /// Uses the same -201 mapping as TI. An invalid TempWaterOut in an existing first result
        /// shows "--", and missing results show "n/a".
        /// </summary>
        public virtual string GetSchemaDrawing_TWO()
        {
            double two = -200;
            // TWO
            if (Output != null && Output.CalcResList.Count > 0)
            {
                two = Output.CalcResList[0].TempWaterOut;
                if (two <= -200)
                {
                    two = -201;
                }
            }

            if (two > -200)
            {
                return GetSchemaDrawing_Temp(98, two);
            }
            else
            {
                if (two == -201)
                {
                    return "--";
                }
                else
                {
                    return "n/a";
                }
            }
        }
        /// <summary>
        /// These virtual defaults return "n/a" for points that only derived classes compute. The
        /// SQD getters take the design output, which may be null.
        /// </summary>
        public virtual string GetSchemaDrawing_TL()
        {
            return "n/a";
        }
        public virtual string GetSchemaDrawing_TDIS()
        {
            return "n/a";
        }
        public virtual string GetSchemaDrawing_SQDInT(CEvapOutStr sqdOutput)
        {
            return "n/a";
        }
        public virtual string GetSchemaDrawing_SQDOutT(CEvapOutStr sqdOutput)
        {
            return "n/a";
        }
        public virtual string GetSchemaDrawing_SQDTeDew(CEvapOutStr sqdOutput)
        {
            return "n/a";
        }
        public virtual string GetSchemaDrawing_SQDTRefOut(CEvapOutStr sqdOutput)
        {
            return "n/a";
        }
        public virtual string GetSchemaDrawing_SQDTExpVIn(CEvapOutStr sqdOutput)
        {
            return "n/a";
        }
        public virtual string GetSchemaDrawing_SQDModelName(CEvapOutStr sqdOutput) { return string.Empty; }
        /// <summary>
        /// Formats t with exactly one decimal and appends the unit text that Converter.Units gives
        /// for unt and the IP-units flag. For example, 45.26 becomes "45.3" plus that suffix.
        /// </summary>
        public virtual string GetSchemaDrawing_Temp(int no, double t, enUnits unt = enUnits.T)
        {
            return t.ToString("0.0") + Converter.Units(unt, Input.Flags_IPUnits);
        }

        /// <summary>
        /// The base version returns an empty result, so GetSchemaDrawingData fills nothing unless a
        /// derived class supplies a file name and points.
        /// </summary>
        public virtual SchemaDrawingDataResult GetSchemaDrawing_Points()
        {
            SchemaDrawingDataResult data = new SchemaDrawingDataResult();
         
            return data;
        }
        /// <summary>
        /// Rows are filled only when the result's FileName differs from "" and it holds at least
        /// one point. Each known point is looked up with Find, and absent points are skipped. T5 is
        /// filled before T7, and T7 before T8, because those getters hand values on through shared
        /// fields.
        /// </summary>
        public virtual SchemaDrawingDataResult GetSchemaDrawingData()
        {
            SchemaDrawingDataResult data = GetSchemaDrawing_Points();

            if (data.FileName != "" && data.Point.Count > 0)
            {
                SchemaDrawingDataResult.datarow row;
                // T1
                row = data.Find(enSchemaPoint.t1);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_T1();
                }
                // T3
                row = data.Find(enSchemaPoint.t3);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_T3();
                }
                // T5
                row = data.Find(enSchemaPoint.t5);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_T5();
                }
                // T6
                row = data.Find(enSchemaPoint.tamb);
                if (row != null)
                {
                    // In PAR and EER modes the ambient value comes from the first selected op
                    // point, so SelPerOpPoints must be non-empty there. Passing 5 applies the same
                    // formatting as T5.
                    row.text = "tamb = " + GetSchemaDrawing_Temp(5, (Input.ModePAR || Input.ModeEER ? Input.SelPerOpPoints[0].TempCA : Input.TempAmbient));
                }
                // T7
                row = data.Find(enSchemaPoint.t7);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_T7();
                }
                // T8
                row = data.Find(enSchemaPoint.t8);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_T8();
                }
                // T9
                row = data.Find(enSchemaPoint.t9);
                if (row != null)
                {
                    // PAR, EER and ACP read Temp0 from the first selected op point, and other
                    // modes read the single Input.Temp0. The value is formatted as given, with no
                    // sentinel check.
                    row.text = GetSchemaDrawing_Temp(9, (Input.ModePAR || Input.ModeEER || Input.ModeACP ? Input.SelPerOpPoints[0].Temp0 : Input.Temp0));
                }
                // T10
                row = data.Find(enSchemaPoint.t10);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_T10();
                }
                // T21
                row = data.Find(enSchemaPoint.t21);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_T21();
                }
                // T31
                row = data.Find(enSchemaPoint.t31);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_T31();
                }
                // TLI
                row = data.Find(enSchemaPoint.tLI);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_TLI();
                }
                // TI
                row = data.Find(enSchemaPoint.tI);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_TI();
                }
                // TWI
                row = data.Find(enSchemaPoint.tWI);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_TWI();
                }
                // TWO
                row = data.Find(enSchemaPoint.tWO);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_TWO();
                }
                // TL
                row = data.Find(enSchemaPoint.tTL);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_TL();
                }
                // TDIS
                row = data.Find(enSchemaPoint.tDis);
                if (row != null)
                {
                    row.text = GetSchemaDrawing_TDIS();
                }
                // The SQD rows are filled after the generic rows and before the note row.
                if (Input.ModulID == enModulID.SQD)
                {
                    GetSQDSchemaDrawingData(data);
                }
                // compressor type and no
                row = data.Find(enSchemaPoint.note);
                // The note starts empty. It gets the first result's compressor type, then its
                // CRStep in parentheses when capacity preselection is off, the type is non-empty
                // and the step is not blank. In PAR/EER with a second compressor group, it appends
                // the localized "PAR_Circle" token and " 1 (2)". That matches the "c1 (c2)" form
                // of the temperature labels.
                if (row != null)
                {
                    row.text = "";
                    if (Output is null == false && Output.CalcResList.Count > 0)
                    {
                        row.text += Output.CalcResList[0].ComprType;
                        if (Input.Flags_PreselCapa == false && Output.CalcResList[0].ComprType != "" && String.IsNullOrWhiteSpace(Output.CalcResList[0].CRStep) == false)
                        {
                            row.text += " (" + Output.CalcResList[0].CRStep + ")";
                        }
                    }
                    if (Input.ModePAR || Input.ModeEER)
                    {
                        if (Input.NumbOfCompr2 > 0)
                        {
                            row.text += " " + DataBase.Token("PAR_Circle", Options.Lang) + " 1 (2)";
                        }
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Runs the SQD_Design calculation only when results exist. The first of its outputs is
        /// passed to the virtual SQD getters for each row found. With no results, an exception, a
        /// non-zero code or no outputs, sqdOutput stays null, and the getters receive null.
        /// </summary>
        public void GetSQDSchemaDrawingData(SchemaDrawingDataResult data)
        {
            CEvapOutStr sqdOutput = null;
            if (Output.CalcResList.Any())
            {
                SQD_Design SQD_Design_cls = new SQD_Design(Input, Options);
                int retVal;
                try
                {
                    retVal = SQD_Design_cls.Invoke(false);
                }
                catch (Exception ex)
                {
                    // The exception is turned into a distinct negative code, so only the zero
                    // check below decides whether outputs are used.
                    retVal = -999993;
                }

                if (retVal == 0 && SQD_Design_cls.Outputs.Any())
                {
                    sqdOutput = SQD_Design_cls.Outputs.First();
                }
            }

            // TINT
            SchemaDrawingDataResult.datarow row = data.Find(enSchemaPoint.sqdInT);
            if (row != null)
            {
                row.text = GetSchemaDrawing_SQDInT(sqdOutput);
            }
            // TOUT
            row = data.Find(enSchemaPoint.sqdOutT);
            if (row != null)
            {
                row.text = GetSchemaDrawing_SQDOutT(sqdOutput);
            }
            // TeDew
            row = data.Find(enSchemaPoint.sqdTeDew);
            if (row != null)
            {
                row.text = GetSchemaDrawing_SQDTeDew(sqdOutput);
            }
            // TRef_Out
            row = data.Find(enSchemaPoint.sqdTRefOut);
            if (row != null)
            {
                row.text = GetSchemaDrawing_SQDTRefOut(sqdOutput);
            }
            // TEXP_Vin
            row = data.Find(enSchemaPoint.sqdTExpVIn);
            if (row != null )
            {
                row.text = GetSchemaDrawing_SQDTExpVIn(sqdOutput);
            }
            // Modellname
            row = data.Find(enSchemaPoint.sqdModelName);
            if (row != null)
            {
                row.text = GetSchemaDrawing_SQDModelName(sqdOutput);
            }
        }



        /// <summary>
        /// Returns the TempC value for one operating point. The value 0 means the single-point case
        /// and returns Input.TempCond. In EER mode, the first result whose OppointNo equals oppoint
        /// is used. Otherwise the value comes from SelPerOpPoints with a 1-based index, so oppoint
        /// 2 reads element 1. If nothing matches, -200 is returned.
        /// </summary>
        public virtual double GetLimitsDrawingData_TC(int oppoint = 0)
        {
            double tc = -200;
            // AHP, WMA & SAM
            if (oppoint==0)
            {
                tc = Input.TempCond;
            }
            // EER & PAR
            else if (Input.ModeEER)
            {
                if (Output != null && Output.CalcResList.Count > 0)
                {
                    foreach (OpPointResult res in Output.CalcResList)
                    {
                        if (res.OppointNo == oppoint) // depends on E-oppoints displayed in column of GUI
                        {
                            tc = res.TempCond;
                            break;
                        }
                    }
                }
            }
            else if (Input.SelPerOpPoints.Count >= oppoint)
            {
                tc = Input.SelPerOpPoints[oppoint-1].TempCA;
            }

            return tc;
        }

        public virtual string GetLimitsDrawingData_Limitclass(string compr)
        {
            return "";
        }

        public virtual string GetLimitsDrawingData_Opmode(string compr)
        {
            return "";
        }
        public virtual int GetLimitsDrawingData_CR()
        {
            return 0;
        }

        /// <summary>
        /// Both BIM and OEM user groups map to the text "OEM". Every other group gets "".
        /// </summary>
        public virtual string GetLimitsDrawingData_UserGrp()
        {
            string str = "";
            if (Options.UserGroup == enUserGroup.BIM || Options.UserGroup == enUserGroup.OEM)
            {
                str = "OEM";
            }
            return str;
        }
        /// <summary>
        /// Clears and refills the caller's Temp0/TempC lists and returns the same object. PAR, EER
        /// and PRS modes add one pair per configured op point, with 9999 where no selected point
        /// exists. Other modes add one pair and set Input.NumbOfOpPoints to 1, which changes the
        /// input. Each pair is then converted in place, and 9999 replaces any value whose
        /// conversion fails.
        /// </summary>
        public virtual LimitsDrawingDataResult GetLimitsDrawingData_OpPoints(LimitsDrawingDataResult limits)
        { 
            limits.Temp0.Clear();
            limits.TempC.Clear();
            if (Input.ModePAR || Input.ModeEER || InheritedModule == enModulID.PRS) // based on op-points
            {
                for (int i = 0; i < Input.NumbOfOpPoints; i++)
                {
                    if (Input.SelPerOpPoints.Count > i)
                    {
                        limits.Temp0.Add(Input.SelPerOpPoints[i].Temp0);
                        limits.TempC.Add(GetLimitsDrawingData_TC(i + 1));
                    }
                    else
                    {
                        limits.Temp0.Add(9999);
                        limits.TempC.Add(9999);
                    }
                }
            }
            else // single operating point
            {
                limits.Temp0.Add(Input.Temp0);
                limits.TempC.Add(GetLimitsDrawingData_TC());
                Input.NumbOfOpPoints = 1;
            }
            for (int i = 0; i < Input.NumbOfOpPoints; i++)
            {
                if (limits.Temp0.Count > i && limits.TempC.Count > i)
                {
                    // boiling or useful superheat temperature -> exversive
                    if (Input.BaseTemp == enBaseTemp.MiddleTemp)
                    {
                        int retVal;
                        TE_TempRef TE_TempRef_cls = new TE_TempRef(Input, limits.Temp0[i], limits.TempC[i]);
                        try
                        {
                            retVal = TE_TempRef_cls.Invoke(false);
                        }
                        catch (Exception ex)
                        {
                            retVal = -999992;
                        }
                        if (retVal == 0)
                        {
                            limits.Temp0[i] = TE_TempRef_cls.O_T0D;
                            limits.TempC[i] = TE_TempRef_cls.O_TCD;
                        }
                        else
                        {
                            limits.Temp0[i] = 9999;
                            limits.TempC[i] = 9999;
                        }
                    }
                    // for refprop fluids: convert temperature to pressure
                    if (Input.Refrigerant == enRef.R1270 && Input.ComprKind == enComprKind.Tandem)
                    {
                        int retVal;
                        TE_TempPress TE_TempPress_cls = new TE_TempPress(Input, limits.Temp0[i]);
                        try
                        {
                            retVal = TE_TempPress_cls.Invoke(false);
                        }
                        catch (Exception ex)
                        {
                            retVal = -999991;
                        }
                        if (retVal == 0)
                        {
                            limits.Temp0[i] = TE_TempPress_cls.O_P;
                        }
                        else
                        {
                            limits.Temp0[i] = 9999;
                        }
                        if (Input.OpMode == enOpMode.VELVORA_CO2transcr)
                        {
                            if (Input.CondPressManu)
                            {
                                limits.TempC[i] = Input.CondPress;
                            }
                            else if (Output != null && Output.CalcResList.Count > 0)
                            {
                                limits.TempC[i] = Output.CalcResList[0].OptimCondPress;
                            }
                            else
                            {
                                limits.TempC[i] = 9999;
                            }
                        }
                        else
                        {
                            int retVal2;
                            TE_TempPress TE_TempPress_cls2 = new TE_TempPress(Input, limits.TempC[i]);
                            try
                            {
                                retVal2 = TE_TempPress_cls2.Invoke(false);
                            }
                            catch (Exception ex)
                            {
                                retVal2 = -999990;
                            }
                            if (retVal2 == 0)
                            {
                                limits.TempC[i] = TE_TempPress_cls2.O_P;
                            }
                            else
                            {
                                limits.TempC[i] = 9999;
                            }
                        }
                    }
                }
            }

            return limits;
        }

    }


}
