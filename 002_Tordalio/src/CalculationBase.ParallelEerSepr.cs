/*
 * Runs compressor ratings by calling external calculation packages and turning their output into
 * rows of Output.CalcResList. CalculatePAR loops over operating points and, when there is a second
 * circle, over both circles. It splits the capacity between the circles and adds a summary row, a
 * circle row and one row per compressor step. CalculateEER calls the seasonal coefficient package
 * once and lays out rows for four load steps per circle and per compressor. CalculateSEPR_SEPR
 * reads back rows tagged by CapStep to feed the SEPR package. Input fields changed during a
 * calculation are saved first and written back afterwards, and package failures become negative
 * error numbers with localized texts on Output.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using BelraNex;
using TordalioTypes;
using GalreVel;
using CLDLLWrapper;

namespace Tordalio
{
    public partial class CalculationBase : IDisposable
    {
        //
        // --- Compressor Rating ---
        //
        public virtual void CalculatePAR()
        {
            Output.Clear();
            
            // --- set some specific flags ---
            Input.Flags_BIM = Options.UserGroup== enUserGroup.BIM;
            // This user-group value is what tmpOEM saves below and what is restored at the end,
            // because Flags_OEM is forced to true for the package calls in between.
            Input.Flags_OEM = Options.UserGroup == enUserGroup.OEM;
            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler; 

            // --- user history ---
            if (!Input.ModeEER) WriteUserHistory(enLoggingEvents.CALC_PAR);

            // --- Internal ---
            int           fErrNr = 0;
            string        fErrText = "";
            // Holds the index in CalcResList of the current operating point's summary row
            // (CircleNo 0), or -1 while none exists. It lets the second circle add its totals to
            // that row, or write its error into it.
            int           ixSumResult = -1;
            GetPresetList();

            // ----------------------------
            // --- to add in result-list --
            // ----------------------------
            double       tmpTemp0    = Input.Temp0;
            // The loop overwrites some input values: Capacity for each circle, Flags_PreselCapa
            // after each point and Flags_OEM just below. All of these, plus Temp0 and TempCond,
            // are saved here and written back after the loop.
            double       tmpTempCond = Input.TempCond;
            double       tmpCapa     = Input.Capacity;
            bool         tmpPresel   = Input.Flags_PreselCapa;
            bool         tmpOEM      = Input.Flags_OEM;
            // Forced on for every package call in this run; the user-group value saved in tmpOEM
            // comes back at the end.
            Input.Flags_OEM = true;

            double       tmpCapa1 = 0.0;
            double       tmpCapa2 = 0.0;
            if (Input.NumbOfCompr2 > 0)
            {
                // Splits the requested capacity in proportion to the compressor counts. For
                // example, Capacity 100 with 3 compressors in circle 1 and 1 in circle 2 gives 100
                // * 3 / 4 = 75 for circle 1.
                tmpCapa1 = Input.Capacity * Input.NumbOfCompr1 / (Input.NumbOfCompr1 + Input.NumbOfCompr2);
                // Circle 2 gets the remainder, 100 - 75 = 25 in the example, so the two shares add
                // up to the requested capacity.
                tmpCapa2 = Input.Capacity - tmpCapa1;
            }
            else
            {
                // Without a second circle the whole capacity goes to circle 1, and loopCircles
                // stays 1, so circle 2 is never run.
                tmpCapa1 = Input.Capacity;
                tmpCapa2 = 0;
            }

            // ----------------------------
            // --- loop opPoints
            // ----------------------------
            int          loopCount = 1;
            // PAR mode runs one pass per configured operating point. The EER check comes after it,
            // so EER mode always runs a single pass even when ModePAR is also set.
            if (Input.ModePAR) loopCount = Input.NumbOfOpPoints;
            if (Input.ModeEER) loopCount = 1;
            int          loopCircles = 1;
            
            // With a second circle each operating point runs the package twice, once per circle,
            // each time with that circle's capacity share.
            if (Input.NumbOfCompr2 > 0) loopCircles = 2;
            for (int iLoop = 1; iLoop <= loopCount; iLoop++)
            {
                // Each operating point gets its own summary row, so the index left over from the
                // previous point must not be reused.
                ixSumResult = -1;

                // ----------------------------
                // --- loop only if 2nd circle
                // ----------------------------
                for (int iLoopCircles = 1; iLoopCircles <= loopCircles; iLoopCircles++)
                {
                    // --- set circle cpacity ---
                    if (iLoopCircles == 2)
                        Input.Capacity = tmpCapa2;
                    else
                        Input.Capacity = tmpCapa1;

                    // Input.Capacity has already been set to this circle's share, and the package
                    // below is built from Input as well, so setting the capacity must stay before
                    // these two steps.
                    WBCFG_Package_Input in_PackageIn1 = CalculatePAR_Input(iLoopCircles, iLoop);

                    // --- Call DLL and Read Results---
                    WBCFG_Package bmCFG = 
                      new WBCFG_Package(Input, Options, iLoopCircles, iLoop, in_PackageIn1);

                    try
                    {
                        // Once the first operating point has failed, FatalErrorNr is negative, and
                        // every later pass skips the package call and records the no-calculation
                        // text instead. Errors on later points only go into the per-point arrays,
                        // so they do not stop the points after them.
                        if (Output.FatalErrorNr >= 0)
                        {
                            fErrNr = bmCFG.Invoke(false);
                            if (fErrNr < 0)
                            {
                                // The error text starts with the operating point label from
                                // IndexToLetterString(iLoop - 1). Then come the localized token
                                // for the positive error number, the package's own text when it
                                // has one, and the number in brackets. For example, fErrNr -12
                                // looks up token Err_12 and ends in [12].
                                fErrText = Converter.IndexToLetterString(iLoop - 1) + ": ";
                                fErrText = fErrText + DataBase.Token("Err_" + (fErrNr*-1).ToString(), Options.Lang);
                                if (bmCFG.ErrorText != "") fErrText = fErrText + ": " + bmCFG.ErrorText;
                                fErrText = fErrText + " [" + (fErrNr*-1).ToString() + "]";
                            }
                        }
                        else
                        {
                            // A fixed negative number, so the error handling below treats the
                            // skipped call like a failed one.
                            fErrNr = -999952;
                            fErrText = Converter.IndexToLetterString(iLoop - 1) + ": " + 
                                DataBase.Token("PAR_noBcalc", Options.Lang);
                        }
                    }
                    catch (Exception Err) 
                    {
                        // An exception from the call or from building the text becomes a negative
                        // error carrying the exception message, so one failing point does not
                        // leave the loop.
                        fErrNr = -99998;
                        fErrText = "Internal Error [" + Err.Message + "]";
                    }

                    if (fErrNr < 0)
                    {
                        // Only a failure on the first operating point becomes the fatal error.
                        // Through the check above, that fatal error also blocks the package for
                        // every later point.
                        if (iLoop == 1)
                        {
                            Output.FatalErrorNr = fErrNr;
                            Output.FatalErrorTxt = fErrText;
                        }
                        Output.FatalErrorNrOpPoint[iLoop - 1] = fErrNr;
                        Output.FatalErrorTxtOpPoint[iLoop - 1] = fErrText;

                        // When circle 1 has already added the summary row, circle 2's error is
                        // written into that row. The break leaves the circle loop, so the failed
                        // pass adds no circle or compressor rows.
                        if (ixSumResult > -1)
                        {
                            Output.CalcResList[ixSumResult].ErrorNr = fErrNr;
                            Output.CalcResList[ixSumResult].ErrorTxt = fErrText;
                            break;
                        }
                        else
                        {
                            // With no summary row yet (circle 1 failed, or there is only one
                            // circle), an error-only summary row is added so the point still
                            // appears in the list. The break then skips circle 2.
                            var guiSum = new OpPointResult
                            {
                                OppointNo = iLoop,
                                CircleNo = 0,
                                ComprNo = 0,
                                CRStepNo = 0,
                                ErrorNr = fErrNr,
                                ErrorTxt = fErrText
                            };

                            ixSumResult = Output.CalcResList.Count;
                            Output.CalcResList.Add(guiSum);
                            break;
                        }
                    }

                    // ----- DLL ok -------

                    var guiRes = new OpPointResult
                    {
                        OppointNo = iLoop,
                        CircleNo = iLoopCircles,
                        ComprNo = 0,
                        CRStepNo = 0
                    };

                    // Circle totals come from the package's circle-level output fields, while the
                    // compressor rows below read the per-row data in o_TData.
                    guiRes.Capacity = bmCFG.Output.o_Q0C;
                    guiRes.CapacityEvap = bmCFG.Output.o_QC;
                    guiRes.CapacityEvapRatio = bmCFG.Output.o_QCR;
                    guiRes.CapacityCond = bmCFG.Output.o_QCC;
                    guiRes.CapacityCondH = bmCFG.Output.o_QHC;
                    guiRes.CapacitySubc = bmCFG.Output.o_QSC;
                    guiRes.PowerConsum = bmCFG.Output.o_PC;
                    guiRes.COP = bmCFG.Output.o_EC;
                    guiRes.CurrentConsum = bmCFG.Output.o_IC;
                    guiRes.MaxWorkCurrent = bmCFG.Output.o_WCC;
                    guiRes.MassFlow = bmCFG.Output.o_MC;
                    guiRes.MassFlowECO = bmCFG.Output.o_MEC;
                    // Low-stage mass flow is derived as total minus economizer flow, for example
                    // 1.20 - 0.30 = 0.90.
                    guiRes.MassFlowLow = guiRes.MassFlow - guiRes.MassFlowECO;
                    guiRes.CapacityAddc = bmCFG.Output.o_QAC;
                    guiRes.TempECO = bmCFG.Output.o_TEC;
                    guiRes.TempHotGas = bmCFG.Output.o_THC;
                    guiRes.OilVolFlow = bmCFG.Output.o_VOLC;
                    guiRes.OilCoolOutlTemp = bmCFG.Output.o_TOLC;
                    guiRes.HGTempCooled = bmCFG.Output.o_THCC;
                    // Circle rows get the fixed value -200 here, while compressor rows take o_TL
                    // from the package.
                    guiRes.TempLiquid = -200;

                    guiRes.OpMode = OpModeFromDLL(bmCFG.Output.o_OP1, "");
                    // Only the first circle of the first operating point sets LastOpMode.
                    if ((iLoop == 1) && (iLoopCircles == 1))
                    {
                        Input.LastOpMode = guiRes.OpMode;
                    }
                    guiRes.Hint1 = bmCFG.Hint1;
                    guiRes.Hint2 = bmCFG.Hint2;
                    guiRes.ErrorTxt = bmCFG.ErrorText;
                    guiRes.GetHintTxt(Options.Lang);

                    //
                    // --- save results ---
                    //
                    if (loopCircles == 1)
                    {
                        // With one circle the circle row itself serves as the summary. CircleNo
                        // becomes 0 and its index is kept, so no separate summary row is created.
                        guiRes.CircleNo = 0;
                        ixSumResult = Output.CalcResList.Count;
                        Output.CalcResList.Add(guiRes);
                    }
                    else
                    {
                        // With two circles, circle 1's pass creates the summary from its own
                        // totals and circle 2's pass adds to it. Only Capacity, CapacityEvap,
                        // PowerConsum and CurrentConsum are summed, so the other summary fields
                        // hold circle 1 values or defaults. For example, 75 + 25 gives a summary
                        // Capacity of 100.
                        if (iLoopCircles == 1)
                        {
                            // --- sum of 1st+2nd circle ---
                            var guiSum = new OpPointResult
                            {
                                OppointNo = iLoop,
                                CircleNo = 0,
                                ComprNo = 0,
                                CRStepNo = 0,
                                TempLiquid = -200,
                                ErrorNr = guiRes.ErrorNr,
                                Capacity = guiRes.Capacity,
                                CapacityEvap = guiRes.CapacityEvap,
                                PowerConsum = guiRes.PowerConsum,
                                CurrentConsum = guiRes.CurrentConsum,
                                OpMode = guiRes.OpMode
                            };

                            ixSumResult = Output.CalcResList.Count;
                            Output.CalcResList.Add(guiSum);
                        }
                        else if (ixSumResult > -1)
                        {
                            Output.CalcResList[ixSumResult].Capacity += guiRes.Capacity;
                            Output.CalcResList[ixSumResult].CapacityEvap += guiRes.CapacityEvap;
                            Output.CalcResList[ixSumResult].PowerConsum += guiRes.PowerConsum;
                            Output.CalcResList[ixSumResult].CurrentConsum += guiRes.CurrentConsum;
                            // The summary's OpMode follows the last circle added, which is circle
                            // 2.
                            Output.CalcResList[ixSumResult].OpMode = guiRes.OpMode;
                        }

                        // The per-point list order is: summary, circle 1 row and its compressor
                        // rows, then circle 2 row and its compressor rows.
                        Output.CalcResList.Add(guiRes);
                    }

                    // --- res single compr ---
                    int fCRStepNo = 1;
                    // Adds one row per compressor and capacity step that the package reports for
                    // this circle.
                    foreach (var fDatRow in bmCFG.Output.o_TData)
                    {
                        var guiSub = new OpPointResult
                        {
                            OppointNo = iLoop,
                            CircleNo = iLoopCircles,
                            ComprNo = fDatRow.o_No,
                            DisplaceVol = fDatRow.o_VG
                        };

                        // A row with o_CR 100 restarts the step numbering for a new compressor;
                        // any other value continues it. For example, o_CR values 100, 75, 50, 100
                        // give steps 1, 2, 3, 1. The counter starts at 1, so a first row below 100
                        // would get step 2.
                        if (fDatRow.o_CR == 100)
                        {
                            fCRStepNo = 1;
                        }
                        else
                        {
                            fCRStepNo = fCRStepNo + 1;
                        }
                        guiSub.CRStepNo = fCRStepNo;

                        // o_No counts from 1, hence the -1 when indexing the type array and the
                        // selection table. A blank type falls back to the Ctext stored for that
                        // compressor in the current circle's selection.
                        guiSub.ComprType = bmCFG.Output.o_TTyp[fDatRow.o_No - 1].Trim();
                        if (guiSub.ComprType == "")
                        {
                            if (iLoopCircles == 1)  guiSub.ComprType = Input.GetSelPerCompr(fDatRow.o_No - 1, 1).Ctext;
                            if (iLoopCircles == 2)  guiSub.ComprType = Input.GetSelPerCompr(fDatRow.o_No - 1, 2).Ctext;
                        }

                        guiSub.ComprTypeInt = Converter.InternalComprName(guiSub.ComprType, Input.ModulID, Input.Refrigerant);
                        // The selection table is written back only from the first operating
                        // point's step-1 rows, so later points and part-load steps do not change
                        // the stored types.
                        if ((iLoop == 1) && (fCRStepNo == 1))
                        {
                            // --- refresh selection table ---
                            CalculationInput.selpercomprdata fwritedata = Input.GetSelPerCompr(fDatRow.o_No - 1, iLoopCircles);
                            fwritedata.Ctype = guiSub.ComprTypeInt;
                            fwritedata.Ctext = guiSub.ComprType;
                            Input.SetSelPerCompr(fwritedata, fDatRow.o_No - 1, iLoopCircles);
                        }

                        // A negative Hint1 marks a failed compressor. Its reason (point label,
                        // compressor number, localized token and number) goes into the circle
                        // row's HintTxt, and the compressor row is still added with only its
                        // identifying fields filled. OpPointResult is a class, so adding to guiRes
                        // after it was listed changes the listed row.
                        if (fDatRow.o_Hint1 < 0)
                        {
                            string reason = Converter.IndexToLetterString(iLoop - 1) + 
                                            " (" + fDatRow.o_No.ToString() + ") : ";
                            reason += DataBase.Token("Err_" + (fDatRow.o_Hint1 * -1).ToString(), Options.Lang);
                            reason += " [" + (fDatRow.o_Hint1 * -1).ToString() + "]";

                            guiRes.HintTxt.Add(reason);
                        }
                        else
                        {
                            // Unlike the circle-level call, the operating mode here is resolved
                            // with the compressor type.
                            guiSub.OpMode = OpModeFromDLL(fDatRow.o_OPS, guiSub.ComprType);

                            // With a frequency converter, the step shows the package frequency
                            // formatted in Hz, or the supply frequency when the package reports
                            // none (o_FCF 0 or less). Without a converter it shows the regulation
                            // percentage, so 75 gives "75%".
                            if (Input.FCType != enFCType.WithoutFC)
                            {
                                // --- FC ---
                                if (fDatRow.o_FCF > 0)
                                {
                                    guiSub.CRStep = ResDbl(fDatRow.o_FCF, enUnits.Hz, true);
                                } else
                                {
                                    guiSub.CRStep = Converter.PowerFreq(Input.PowerFrequence);
                                }
                            }
                            else
                            {
                                // --- STEP ---
                                guiSub.CRStep = fDatRow.o_CR + "%";
                            }
                            guiSub.Capacity = fDatRow.o_Q0;
                            guiSub.CapacityEvap = fDatRow.o_Q;
                            guiSub.CapacityCond = fDatRow.o_QCS;
                            guiSub.CapacityCondH = fDatRow.o_QHS;
                            guiSub.CapacityRatio = fDatRow.o_Part;
                            guiSub.CapacityStnd = fDatRow.o_QN;
                            guiSub.CapacitySubc = fDatRow.o_QS;
                            guiSub.PowerConsum = fDatRow.o_P;
                            guiSub.CurrentConsum = fDatRow.o_I;
                            guiSub.CosinusPhi = fDatRow.o_COS;
                            guiSub.COP = fDatRow.o_E;
                            guiSub.COPStnd = fDatRow.o_ENS;
                            // The motor value is rounded to two decimals; the other fields are
                            // taken as delivered.
                            guiSub.DrivingMotor = Math.Round(fDatRow.o_Mot, 2);
                            guiSub.MassFlow = fDatRow.o_M;
                            guiSub.MassFlowECO = fDatRow.o_MES;
                            guiSub.MassFlowLow = guiSub.MassFlow - guiSub.MassFlowECO;
                            guiSub.TempECO = fDatRow.o_TES;
                            guiSub.PressECO = fDatRow.o_PES;
                            guiSub.TempLiquid = fDatRow.o_TL;
                            guiSub.TempHotGas = fDatRow.o_THS;
                            guiSub.CapacityAddc = fDatRow.o_QA;
                            guiSub.OilVolFlow = fDatRow.o_VOL;
                            guiSub.OilCoolOutlTemp = fDatRow.o_TOL;
                            guiSub.HGTempCooled = fDatRow.o_THCS;
                            guiSub.LiqInjectTemp = fDatRow.o_TJS;
                            guiSub.LiqInjectPress = fDatRow.o_PJS;
                            guiSub.MotorCode = fDatRow.o_MCode;
                            guiSub.MotorID = fDatRow.o_Net;
                            guiSub.MotorDesign = (enMotorWindingType)fDatRow.o_DS;
                            guiSub.MaxWorkCurrent = fDatRow.o_WC;
                            guiSub.Hint1 = fDatRow.o_Hint1;
                            guiSub.Hint2 = fDatRow.o_Hint2;
                            guiSub.CapacityMin = fDatRow.o_Qmin;
                            guiSub.CapacityMax = fDatRow.o_Qmax;
                            guiSub.FCFrequence = fDatRow.o_FCF;
                            guiSub.FCFrequenceMin = fDatRow.o_FCFmin;
                            guiSub.FCFrequenceMax = fDatRow.o_FCFmax;

                            // --- Modbus: Preselection FC function GVP-(V)/2B/4B ---
                            if ((Input.PowerCtrlType == enPowCtrlType.FIExternal) && (Input.Flags_PreselCapa) && (Input.ModePAR) && (Input.ModulID == enModulID.ModBus))
                            {
                                // Flags_PreselCapa is cleared after each operating point, so this
                                // write can only happen during the first point. Only a positive
                                // package frequency replaces FCMotorFrequence.
                                if (fDatRow.o_FCF > 0)
                                {
                                    Input.FCMotorFrequence = fDatRow.o_FCF;
                                }
                            }

                            // The display name joins type and motor code with '-', uses '_' for
                            // TWM, and is the bare type for LSH and TBP.
                            guiSub.ComprTypeMC = guiSub.ComprType + "-" + guiSub.MotorCode;
                            if (Input.ModulID == enModulID.TWM)
                            {
                                guiSub.ComprTypeMC = guiSub.ComprType + "_" + guiSub.MotorCode;
                            }
                            if ((Input.ModulID == enModulID.LSH) || (Input.ModulID == enModulID.TBP))
                            {
                                guiSub.ComprTypeMC = guiSub.ComprType;
                            }

                            guiSub.GetHintTxt(Options.Lang);
                        }

                        Output.CalcResList.Add(guiSub);
                    }
                }
                // Preselection therefore applies to the first operating point only; the caller's
                // flag comes back from tmpPresel after the loop.
                Input.Flags_PreselCapa = false;
            }

            // --- Result Texts ---
            Output.NormTxt = GetNormen();

            // --- restore ---
            Input.Temp0 = tmpTemp0;
            // Capacity was replaced with each circle's share and Flags_OEM was forced on, so
            // writing the saved values back hands the caller its own input again.
            Input.TempCond = tmpTempCond;
            Input.Capacity = tmpCapa;
            Input.Flags_PreselCapa = tmpPresel;
            Input.Flags_OEM = tmpOEM;

            // --- postprocessing for 10 unit result matrix
            // skip it for EER calculation, then the result is taken from the most right opPoint
            if ((Input.ModePAR) && (!Input.ModeEER)) GetResultMatrix();
        }

        // ------------------
        // --- EER / SEER ---
        // ------------------
        protected virtual OpPointResult CalculateEER_myres(WBSEER_SEERCoefficient_Output_Data data)
        {
            // Maps one coefficient-package data block to a result row. COP and EER both take O_E,
            // MassFlowLow is O_M minus O_ME, CRStep is O_CR with a percent sign, and OpMode starts
            // undefined. Callers fill in the identifying fields and override values as each row
            // needs.
            var guiRes = new OpPointResult
            {
                Capacity = data.O_Q0,
                CapacityEvap = data.O_QU,
                CapacityCond = data.O_QC,
                CapacityCondH = data.O_QH,
                PowerConsum = data.O_P,
                CurrentConsum = data.O_I,
                CosinusPhi = data.O_COS,
                Temp0 = data.O_T0,
                TempCond = data.O_TC,
                COP = data.O_E, 
                EER = data.O_E, 
                MassFlow = data.O_M,
                MassFlowECO = data.O_ME,
                MassFlowLow = data.O_M - data.O_ME,
                CapacitySubc = data.O_QS, 
                TempECO = data.O_TE,
                TempLiquid = data.O_TLS, 
                TempHotGas = data.O_TH, 
                CapacityAddc = data.O_QA,
                OilVolFlow = data.O_VOL,
                CRStep = data.O_CR + "%",
                OpMode = enOpMode.undefined
            };

            return guiRes;
        }

        public virtual void CalculateEER()
        {
            // --- set some specific flags ---
            Input.Flags_BIM = Options.UserGroup == enUserGroup.BIM;
            // The flags are set from the options before the package is built from Input, as in
            // CalculatePAR.
            Input.Flags_OEM = Options.UserGroup == enUserGroup.OEM;
            Input.Flags_IncludeSubcooler = Options.IncludeSubcooler; 
            
            // --- user history ---
            WriteUserHistory(enLoggingEvents.CALC_EER);

            // --- Clear Results ---
            var         compType1 = new List<string>();
            var         compType2 = new List<string>();
            foreach (var oppoint in Output.CalcResList)
            {
                if ((oppoint.CircleNo == 1) && (oppoint.ComprNo > 0) && (oppoint.CRStepNo == 1)) compType1.Add(oppoint.ComprType);
                if ((oppoint.CircleNo == 2) && (oppoint.ComprNo > 0) && (oppoint.CRStepNo == 1)) compType2.Add(oppoint.ComprType);
            }
            // Previous results are dropped, so afterwards the list holds only rows from this EER
            // run.
            Output.CalcResList.Clear();
            var         tmpPresel = Input.Flags_PreselCapa;
            // Preselection is off for the package call. The saved value is put back after the rows
            // are built, on both the success and the error path.
            Input.Flags_PreselCapa = false;

            // --- Call DLL and Read Results---
            WBSEER_SEERCoefficient bmCFG = new WBSEER_SEERCoefficient(Input, Options);
            int         fErrNr = 0;
            string      fErrText = "";

            try
            {
                // Invoke returns a negative number on failure. The message is built from the
                // localized token, the package text and the number, as in CalculatePAR, but
                // without an operating point prefix.
                fErrNr = bmCFG.Invoke(false);
                if (fErrNr < 0)
                {
                    fErrText = fErrText + DataBase.Token("Err_" + (fErrNr * -1).ToString(), Options.Lang);
                    if (bmCFG.ErrorText != "") fErrText = fErrText + ": " + bmCFG.ErrorText;
                    fErrText = fErrText + " [" + (fErrNr * -1).ToString() + "]";
                }
            }
            catch (Exception Err)
            {
                // Any exception becomes a fixed negative error carrying the exception message.
                fErrNr = -999997;
                fErrText = "Internal Error [" + Err.Message + "]";
            }

            if (fErrNr < 0)
            {
                // On failure no rows are added, but GetResultMatrix still runs at the end.
                Output.FatalErrorNr = fErrNr;
                Output.FatalErrorTxt = fErrText;
            }
            else
            {
                Output.EERCoeff = bmCFG.Output.o_SEER;
                // EERCoeff keeps the raw value and EERCoeff_s its formatted text.
                Output.EERCoeff_s = ResDbl(Output.EERCoeff, enUnits.undefined, true);
                Output.Hint1 = bmCFG.Output.o_Hint1;
                Output.Hint2 = bmCFG.Output.o_Hint2;
                Output.NormTxt = GetNormen();

                // --- Summary ---
                for (int i = 1; i < 5; i++)
                {
                    // There are four load steps, i = 1 to 4, each read from array index i - 1.
                    // CapStep is (5 - i) * 0.25 formatted as a percentage, giving 100%, 75%, 50%
                    // and 25%.
                    var guiRes = CalculateEER_myres(bmCFG.Output.o_MeanAryC[i - 1]);
                    guiRes.OppointNo = i;
                    guiRes.CircleNo = 0;
                    guiRes.ComprNo = 0;
                    guiRes.CapStepNo = 0;
                    guiRes.CapStep = ((5 - i) * 0.25).ToString("0%");
                    guiRes.CRStep = "";
                    // The overall summary row keeps EER and sets COP to 0.
                    guiRes.COP = 0;
                    // -- all ecos are same ---
                    guiRes.TempECO = bmCFG.Output.o_MeanAryC1[0].O_TE;
                    Output.CalcResList.Add(guiRes);

                    // --- Summary 2nd circle---
                    if (Input.NumbOfCompr2 > 0)
                    {
                        // With a second circle, a circle-1 summary from o_MeanAryC1 follows the
                        // overall summary, with CircleNo 1 instead of 0.
                        guiRes = CalculateEER_myres(bmCFG.Output.o_MeanAryC1[i - 1]);
                        guiRes.OppointNo = i;
                        guiRes.CircleNo = 1;
                        guiRes.ComprNo = 0;
                        guiRes.CapStepNo = 0;
                        guiRes.CapStep = ((5 - i) * 0.25).ToString("0%");
                        guiRes.CRStep = "";
                        guiRes.COP = 0;
                        Output.CalcResList.Add(guiRes);
                    }

                    // Counts compressors from 1 to NumbOfCompr1 and indexes the [compressor, step]
                    // arrays with comp - 1 and i - 1.
                    for (int comp = 1; comp < Input.NumbOfCompr1 + 1; comp++)
                    {
                        guiRes = CalculateEER_myres(bmCFG.Output.o_MeanAry1[comp - 1, i - 1]);
                        guiRes.OppointNo = i;
                        guiRes.CircleNo = 1;
                        guiRes.ComprNo = comp;
                        // ComprType comes from the selection table's Ctype for this compressor,
                        // and ComprTypeInt is derived from it.
                        guiRes.ComprType = Input.GetSelPerCompr(comp - 1, 1).Ctype;
                        guiRes.ComprTypeInt = Converter.InternalComprName(guiRes.ComprType, Input.ModulID, Input.Refrigerant);
                        guiRes.CapStepNo = 1;
                        guiRes.CapStep = ((5 - i) * 0.25).ToString("0%");
                        // Only the full-load step (i = 1) shows a 100% regulation step and keeps
                        // its COP. At that step OpMode also depends on whether the subcooling
                        // method is ECO.
                        if (i==1)
                            guiRes.CRStep = "100%";
                        else
                            guiRes.CRStep = "";
                        if (i != 1)
                        {
                            guiRes.COP = 0;
                        }                           
                        if (i == 1)
                        {
                            if (Input.SubcMethod == enSubcMethod.ECO)
                                guiRes.OpMode = enOpMode.HSCS_ECO;
                            else
                                guiRes.OpMode = enOpMode.HSCS_Standard;
                        }

                        Output.CalcResList.Add(guiRes);
                        // Each part-load step, i = 2 to 4, adds an over row from column opara - 1
                        // of o_OpAry1, which is column 1, 3 or 5. The next switch adds a below row
                        // from column 2, 4 or 6. Step 1 gets neither row, and column 0 is not read
                        // here.
                        int opara = 0;
                        switch (i)
                        {
                            case 1: opara = 0; break;
                            case 2: opara = 2; break;
                            case 3: opara = 4; break;
                            case 4: opara = 6; break;
                        }
                        if (opara > 0)
                        {
                            guiRes = CalculateEER_myres(bmCFG.Output.o_OpAry1[comp - 1, opara-1]);
                            guiRes.OppointNo = i;
                            guiRes.CircleNo = 1;
                            guiRes.ComprNo = comp;
                            guiRes.CapStepNo = 2;
                            guiRes.CapStep = DataBase.Token("PAR_over", Options.Lang) + " " + ((5 - i) * 0.25).ToString("0%");
                            // The over row takes the step's runtime from o_RTAry, and the below
                            // row gets 100 minus it. A runtime of 30 therefore gives rows showing
                            // 30 and 70.
                            guiRes.Runtime = bmCFG.Output.o_RTAry[i - 1];
                            guiRes.EER = 0;
                            // Only the 75% step's over row can be ECO; every other over row and
                            // every below row is standard.
                            if (i == 2)
                            {
                                if (Input.SubcMethod == enSubcMethod.ECO)
                                    guiRes.OpMode = enOpMode.HSCS_ECO;
                                else
                                    guiRes.OpMode = enOpMode.HSCS_Standard;
                            }else
                            {
                                guiRes.OpMode = enOpMode.HSCS_Standard;
                            }
                            Output.CalcResList.Add(guiRes);
                        }
                        opara = 0;
                        switch (i)
                        {
                            case 1: opara = 0; break;
                            case 2: opara = 3; break;
                            case 3: opara = 5; break;
                            case 4: opara = 7; break;
                        }
                        if (opara > 0)
                        {
                            guiRes = CalculateEER_myres(bmCFG.Output.o_OpAry1[comp - 1, opara-1]);
                            guiRes.OppointNo = i;
                            guiRes.CircleNo = 1;
                            guiRes.ComprNo = comp;
                            guiRes.CapStepNo = 3; 
                            guiRes.CapStep = DataBase.Token("PAR_below", Options.Lang) + " " + ((5 - i) * 0.25).ToString("0%");
                            guiRes.Runtime = 100 - bmCFG.Output.o_RTAry[i - 1];
                            guiRes.EER = 0;
                            guiRes.OpMode = enOpMode.HSCS_Standard;
                            Output.CalcResList.Add(guiRes);
                        }
                    }

                    // --- Circle 2 ---
                    if (Input.NumbOfCompr2 > 0)
                    {
                        // Circle 2 gets its own summary from o_MeanAryC2, then per-compressor rows
                        // from o_MeanAry2 and o_OpAry2. These follow the same step, over/below and
                        // runtime layout as circle 1.
                        guiRes = CalculateEER_myres(bmCFG.Output.o_MeanAryC2[i - 1]);
                        guiRes.OppointNo = i;
                        guiRes.CircleNo = 2;
                        guiRes.ComprNo = 0;
                        guiRes.CapStepNo = 0;
                        guiRes.CapStep = ((5 - i) * 0.25).ToString("0%");
                        guiRes.CRStep = "";
                        if (i != 1)
                        {
                            guiRes.COP = 0;
                        }
                        Output.CalcResList.Add(guiRes);
                        // The circle-2 compressor count comes from GetNumbOfCompr(2), while the
                        // block itself is entered on NumbOfCompr2 > 0.
                        for (int comp = 1; comp < Input.GetNumbOfCompr(2) + 1; comp++)
                        {
                            guiRes = CalculateEER_myres(bmCFG.Output.o_MeanAry2[comp - 1, i - 1]);
                            guiRes.OppointNo = i;
                            guiRes.CircleNo = 2;
                            guiRes.ComprNo = comp;
                            guiRes.ComprType = Input.GetSelPerCompr(comp - 1, 2).Ctype;
                            guiRes.CapStepNo = 1;
                            guiRes.CapStep = ((5 - i) * 0.25).ToString("0%");
                            if (i == 1)
                                guiRes.CRStep = "100%";
                            else
                                guiRes.CRStep = "";
                            Output.CalcResList.Add(guiRes);
                            int opara = 0;
                            switch (i)
                            {
                                case 1: opara = 0; break;
                                case 2: opara = 2; break;
                                case 3: opara = 4; break;
                                case 4: opara = 6; break;
                            }
                            if (opara > 0)
                            {
                                guiRes = CalculateEER_myres(bmCFG.Output.o_OpAry2[comp - 1, opara - 1]);
                                guiRes.OppointNo = i;
                                guiRes.CircleNo = 2;
                                guiRes.ComprNo = comp;
                                guiRes.CapStepNo = 2;
                                guiRes.CapStep = DataBase.Token("PAR_over", Options.Lang) + " " + ((5 - i) * 0.25).ToString("0%");
                                guiRes.Runtime = bmCFG.Output.o_RTAry[i - 1];
                                guiRes.EER = 0;
                                Output.CalcResList.Add(guiRes);
                            }
                            opara = 0;
                            switch (i)
                            {
                                case 1: opara = 0; break;
                                case 2: opara = 3; break;
                                case 3: opara = 5; break;
                                case 4: opara = 7; break;
                            }
                            if (opara > 0)
                            {
                                guiRes = CalculateEER_myres(bmCFG.Output.o_OpAry2[comp - 1, opara - 1]);
                                guiRes.OppointNo = i;
                                guiRes.CircleNo = 2;
                                guiRes.ComprNo = comp;
                                guiRes.CapStepNo = 3;
                                guiRes.CapStep = DataBase.Token("PAR_below", Options.Lang) + " " + ((5 - i) * 0.25).ToString("0%");
                                guiRes.Runtime = 100 - bmCFG.Output.o_RTAry[i - 1];
                                guiRes.EER = 0;
                                Output.CalcResList.Add(guiRes);
                            }
                        }
                    }
                }
            }Input.Flags_PreselCapa = tmpPresel;

            // --- postprocessing for 10 unit result matrix ---
            GetResultMatrix();
        }


        // ------------
        // --- SEER ---
        // ------------
        protected virtual OpPointResult CalculateSEPR_myres(object data, double powconfan, int hint2, int hint3)
        {
            var bmOut = (LLSH_Design_OutputData)data;

            var guiRes = new OpPointResult();
            return guiRes;
        }

        protected virtual void CalculateSEPR_copy(OpPointResult copyfrom, OpPointResult copyto)
        {
            // Copies calculated values plus type and motor data from one row to another. Position
            // fields such as OppointNo, CircleNo, ComprNo and CapStep are not copied, so the
            // target keeps its place and label in the list.
            copyto.CRStep = copyfrom.CRStep;
            copyto.CRStepNo = copyfrom.CRStepNo;
            copyto.ComprType = copyfrom.ComprType;
            copyto.OpMode = copyfrom.OpMode;
            copyto.FCFrequence = copyfrom.FCFrequence;
            copyto.FCFrequenceMin = copyfrom.FCFrequenceMin;
            copyto.FCFrequenceMax = copyfrom.FCFrequenceMax;
            copyto.Capacity = copyfrom.Capacity;
            copyto.CapacityMin = copyfrom.CapacityMin;
            copyto.CapacityMax = copyfrom.CapacityMax;
            copyto.CapacityEvap = copyfrom.CapacityEvap;
            copyto.PowerConsum = copyfrom.PowerConsum;
            copyto.CurrentConsum = copyfrom.CurrentConsum;
            copyto.MassFlow = copyfrom.MassFlow;
            copyto.TempCond = copyfrom.TempCond;
            copyto.TempCondAmb = copyfrom.TempCondAmb;
            copyto.TempLiquidSubc = copyfrom.TempLiquidSubc;
            copyto.PowerConsumFan = copyfrom.PowerConsumFan;
            copyto.MotorCode = copyfrom.MotorCode;
            copyto.VoltageRange = copyfrom.VoltageRange;
            copyto.MotorID = copyfrom.MotorID;
            copyto.MotorDesign = copyfrom.MotorDesign;
            copyto.MotorVoltage = copyfrom.MotorVoltage;
            copyto.ComprTypeMC = copyfrom.ComprTypeMC;
            copyto.ComprTypeInt = copyfrom.ComprTypeInt;
            copyto.COP = copyfrom.COP;
            copyto.EER = copyfrom.EER;
            copyto.Hint2 = copyfrom.Hint2;
            copyto.Hint3 = copyfrom.Hint3;
        }

        /// <summary>
        /// Removes the result rows at the given indices, highest first, so that every index still
        /// names its row when it is removed.
        /// </summary>
        protected void RemoveCalcResRows(List<int> rows)
        {
            // The caller's list is sorted in place. An empty list removes nothing. A duplicated
            // index removes two rows: the second is the one that moved into that index after the
            // first removal.
            rows.Sort();
            for (int i = rows.Count - 1; i >= 0; i--)
            {
                Output.CalcResList.RemoveAt(rows[i]);
            }
        }

        public virtual double CalculateSEPR_SEPR(string sPlus, int iPlus, string sMin, int iMin)
        {
            // Seven slots in the order A, B+, B-, C+, C-, D+, D-, each holding a capacity and a
            // power input. The package is only called when every slot is filled.
            var Q = new WBSEPR_SEPRCoefficient_Input_QPArray[7];

            for (int i = 0; i < Output.CalcResList.Count; i++)
            {
                // For A the last matching row wins, because this branch has no null check.
                if (Output.CalcResList[i].CapStep == "A")
                {
                    // PE adds the fan power to the compressor power, so both count toward the
                    // input for the coefficient.
                    Q[0] = new WBSEPR_SEPRCoefficient_Input_QPArray
                    {
                        Q0 = Output.CalcResList[i].Capacity,
                        PE = (Output.CalcResList[i].PowerConsum + Output.CalcResList[i].PowerConsumFan)
                    };
                }

                if (Output.CalcResList[i].CapStep == "B+")
                {
                    // For each +/- step, when sPlus (or sMin) names that step, only the row at
                    // iPlus (or iMin) is taken; otherwise the first row with that step is used.
                    // For example, sPlus "C+" with iPlus 12 fills Q[3] from row 12 even if earlier
                    // C+ rows exist, while B+ and D+ still take their first rows.
                    if (((sPlus != "B+") && (Q[1] == null)) || ((sPlus == "B+") && (i == iPlus)))
                    {
                        Q[1] = new WBSEPR_SEPRCoefficient_Input_QPArray
                               {
                                   Q0 = Output.CalcResList[i].Capacity,
                                   PE = (Output.CalcResList[i].PowerConsum + Output.CalcResList[i].PowerConsumFan)
                               };
                    }
                }

                if (Output.CalcResList[i].CapStep == "B-")
                {
                    // If iMin does not point to a row with the named step, that slot stays null
                    // and the method returns 0.
                    if (((sMin != "B-") && (Q[2] == null)) || ((sMin == "B-") && (i == iMin)))
                    {
                        Q[2] = new WBSEPR_SEPRCoefficient_Input_QPArray
                               {
                                   Q0 = Output.CalcResList[i].Capacity,
                                   PE = (Output.CalcResList[i].PowerConsum + Output.CalcResList[i].PowerConsumFan)
                               };
                    }
                }

                if (Output.CalcResList[i].CapStep == "C+")
                {
                    if (((sPlus != "C+") && (Q[3] == null)) || ((sPlus == "C+") && (i == iPlus)))
                    {
                        Q[3] = new WBSEPR_SEPRCoefficient_Input_QPArray
                               {
                                   Q0 = Output.CalcResList[i].Capacity,
                                   PE = (Output.CalcResList[i].PowerConsum + Output.CalcResList[i].PowerConsumFan)
                               };
                    }
                }

                if (Output.CalcResList[i].CapStep == "C-")
                {
                    if (((sMin != "C-") && (Q[4] == null)) || ((sMin == "C-") && (i == iMin)))
                    {
                        Q[4] = new WBSEPR_SEPRCoefficient_Input_QPArray
                               {
                                   Q0 = Output.CalcResList[i].Capacity,
                                   PE = (Output.CalcResList[i].PowerConsum + Output.CalcResList[i].PowerConsumFan)
                               };
                    }
                }

                if (Output.CalcResList[i].CapStep == "D+")
                {
                    if (((sPlus != "D+") && (Q[5] == null)) || ((sPlus == "D+") && (i == iPlus)))
                    {
                        Q[5] = new WBSEPR_SEPRCoefficient_Input_QPArray
                               {
                                   Q0 = Output.CalcResList[i].Capacity,
                                   PE = (Output.CalcResList[i].PowerConsum + Output.CalcResList[i].PowerConsumFan)
                               };
                    }
                }

                if (Output.CalcResList[i].CapStep == "D-")
                {
                    if (((sMin != "D-") && (Q[6] == null)) || ((sMin == "D-") && (i == iMin)))
                    {
                        Q[6] = new WBSEPR_SEPRCoefficient_Input_QPArray
                               {
                                   Q0 = Output.CalcResList[i].Capacity,
                                   PE = (Output.CalcResList[i].PowerConsum + Output.CalcResList[i].PowerConsumFan)
                               };
                    }
                }

            }

            // --- Call DLL and Read Results---
            var         fErrNr = 0;
            var         Res = 0.0;
            var         complete = true;
            // Any empty slot marks the set as incomplete.
            for (int i = 0; i < Q.Length; i++)
            {
                if (Q[i] == null) complete = false;
            }

            // Incomplete input, a negative return from Invoke or an exception all yield 0.0; only
            // a successful call returns o_SEPR.
            if (complete)
            {
                var         bmCFG = new WBSEPR_SEPRCoefficient(Input, Options, Q);
                try
                {
                    fErrNr = bmCFG.Invoke(false);
                }
                catch (Exception)
                {
                    fErrNr = -999996;
                }

                if (fErrNr < 0)
                    Res = 0.0;
                else
                    Res = bmCFG.Output.o_SEPR;
            }
            return Res;
        }

        public virtual void CalculateSEPR()
        { }
    }
}
