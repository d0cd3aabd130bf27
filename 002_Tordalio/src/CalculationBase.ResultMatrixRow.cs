/*
 * Builds one row of the result matrix and appends it to Output.ResMatrix.Mx. Each row is one empty
 * cell, then a legend cell, then one value cell for each operating point in Output.CalcResList
 * that passes the module filter. The token tok decides both the legend text and which
 * OpPointResult property fills each value cell. GetResultMatrixLegendCell and
 * GetResultMatrixRowCell can fill cells first; the built-in legend lookup runs only when the first
 * returns false, and GetResultMatrixRowCell is the fallback for tokens the switch does not handle.
 * The counter resmxrowcnt persists across calls and gives every third row the "STD3" style
 * variants, so rows must be added in display order after CalcResList has been filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tordalio
{
    public partial class CalculationBase : IDisposable
    {
        /// <summary>
        /// Adds exactly one row per call. var is only passed on to the two cell hooks. addDivider
        /// is read only when Input.ModulID is InventoryList, where it switches the legend cell to
        /// "STD3_leg".
        /// </summary>
        public virtual void GetResultMatrix_Row(string tok, string var = "", bool addDivider = false)
        {
            // Cells are collected here and the list is added to the matrix only at the end, so the
            // row stays out of the matrix until all its cells are built.
            List<ResultMatrixCell> row = new List<ResultMatrixCell>();

            // The counter is raised before any style is chosen, so this row's own number decides
            // the striping: once it reaches 3, 6, 9 and so on, the legend and value cells get the
            // "STD3" variants.
            resmxrowcnt = resmxrowcnt + 1;

            // The first cell is always left empty, so the legend is always the second column and
            // value columns start at the third.
            ResultMatrixCell c = new ResultMatrixCell();
            row.Add(c);

            c = new ResultMatrixCell();
            // The hook gets a fresh cell. If it returns true, its text is kept and the token
            // lookup below is skipped. Style selection further down still runs for both outcomes.
            if (!GetResultMatrixLegendCell(tok, var, c))
            {
                // The "--" tokens have no legend entry of their own. They borrow the label of
                // GLOB_LAufn or GLOB_LZ, while their value cells always show "--".
                string tokenLegend = tok;
                if (tok == "GLOB_LAufn--") tokenLegend = "GLOB_LAufn";
                if (tok == "GLOB_LZ--") tokenLegend = "GLOB_LZ";

                // Resolves the token to display text in the language set by Options.Lang.
                string e = DataBase.Token(tokenLegend, Options.Lang);
                // For current rows outside the CaliforniaFan module, the plain label is replaced
                // by the label plus the voltage in parentheses. For example, if the voltage text
                // is "400", Text1 becomes the GLOB_Strom text, then " (400", then the unit text
                // for enUnits.U, then ")".
                if ((tok == "GLOB_Strom") && (InheritedModule != enModulID.CaliforniaFan))
                {
                    e = GetResultMatrixCurrentVoltage();
                    e = DataBase.Token("GLOB_Strom", Options.Lang) + " (" + e + Units(enUnits.U) + ")";
                }


                // m is always empty here, so Text1 ends up equal to e.
                string m = "";

                c.Text1 = e + m;
            }

            // In InventoryList the legend style is set only for divider rows, and any style the
            // hook set is overwritten there. Other modules fill the style only when the hook left
            // it empty.
            if ((Input.ModulID == enModulID.InventoryList))
            {
                if (addDivider)
                {
                    c.Style = "STD3_leg";
                }
            }
            else if (String.IsNullOrEmpty(c.Style))
            {
                // Choose Style
                if (resmxrowcnt % 3 == 0)
                {
                    c.Style = "STD3_leg";
                }
                else
                {
                    c.Style = "STD_leg";
                }
            }
            row.Add(c);

            // CaliforniaFan keeps only the points whose CircleNo equals co2step + 1; for example,
            // co2step 0 keeps circle 1. Every other module keeps all points, so the row has 2 +
            // CalcResList.Count cells.
            foreach (OpPointResult op in Output.CalcResList)
            {
                if ((Input.ModulID != enModulID.CaliforniaFan) || (op.CircleNo == (int)co2step + 1))
                {
                    c = new ResultMatrixCell();

                    // Most cases pass "" with a numeric property and a unit to SetTexts. The last
                    // argument is a flag computed from that value, usually value <= 0. The lab*
                    // cases instead pass an op field as the first argument with number 0 and the
                    // unit that GetUnitByTokenId returns for the token.
                    switch (tok)
                    {
                        case "GLOB_KLeis":
                            c.SetTexts("", op.Capacity, enUnits.Q, Options, (op.Capacity <= 0));
                            break;

                        case "GLOB_QHGas":
                            c.SetTexts("", op.CapacityCondH, enUnits.Q, Options, (op.CapacityCondH <= 0));
                            break;

                        case "GLOB_QCGas":
                            c.SetTexts("", op.CapacityCond, enUnits.Q, Options, (op.CapacityCond <= 0));
                            break;

                        case "GLOB_MCGas":
                            // Here the flag comes from op.ComprNo > 0 and not from CO2_MCond, so
                            // every compressor point is flagged whatever its mass flow. GLOB_MC
                            // and GLOB_VdpfM follow the same rule.
                            c.SetTexts("", op.CO2_MCond, enUnits.m, Options, (op.ComprNo > 0));
                            break;

                        case "GLOB_VdpfL":
                            c.SetTexts("", op.CapacityEvap, enUnits.Q, Options, (op.CapacityEvap <= 0));
                            break;

                        case "GLOB_LAufn":
                            c.SetTexts("", op.PowerConsum, enUnits.Pe, Options, (op.PowerConsum <= 0));
                            break;

                        case "FOHK_LAufn":
                            c.SetTexts("", op.PowerConsum, enUnits.Pe, Options, (op.PowerConsum <= 0));
                            break;

                        case "FWV_Volmin":
                            c.SetTexts("", op.VolFlowMin, enUnits.V2, Options, (op.VolFlowMin <= 0));
                            break;

                        case "GLOB_Strom":
                            c.SetTexts("", op.CurrentConsum, enUnits.I, Options, (op.CurrentConsum <= 0));
                            break;

                        case "GLOB_MassN":
                            c.SetTexts("", op.MassFlowLow, enUnits.m, Options, (op.MassFlowLow <= 0));
                            break;

                        case "GLOB_MassH":
                            c.SetTexts("", op.MassFlow, enUnits.m, Options, (op.MassFlow <= 0));
                            break;

                        case "HSOS_ZKVol":
                            c.SetTexts("", op.OilVolFlow, enUnits.V2, Options, (op.OilVolFlow <= 0));
                            break;

                        case "PAR_outPct":
                            // The evaporator ratio is shown only when it is positive and either
                            // capacity preselection is on or the module is CaliforniaFan.
                            // Otherwise CapacityRatio is shown, even when the evaporator ratio is
                            // positive.
                            if (((op.CapacityEvapRatio > 0) && (Input.Flags_PreselCapa || (Input.ModulID == enModulID.CaliforniaFan))))
                            {
                                c.SetTexts("", op.CapacityEvapRatio, enUnits.pct, Options, (op.CapacityEvapRatio <= 0));
                            }
                            else
                            {
                                c.SetTexts("", op.CapacityRatio, enUnits.pct, Options, (op.CapacityRatio <= 0));
                            }

                            break;

                        case "FOHK_VDreh":
                            c.SetTexts("", op.ComprRPM, enUnits.rpm, Options, (op.ComprRPM <= 0));
                            break;

                        case "labRGTinSh":
                            // BrineInTemp is passed as the first argument with 0 as the number.
                            // Its unit comes from the token table rather than a fixed enUnits
                            // value, unlike the "GLOB_" cases.
                            c.SetTexts(op.BrineInTemp, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "FOHK_Motor":
                            c.SetTexts("", op.DrivingMotor, enUnits.Pe, Options, (op.DrivingMotor <= 0));
                            break;

                        case "GLOB_MassE":
                            c.SetTexts("", op.MassFlowECO, enUnits.m, Options, (op.MassFlowECO <= 0));
                            break;

                        case "FWV_Volmax":
                            c.SetTexts("", op.VolFlowMax, enUnits.V2, Options, (op.VolFlowMax <= 0));
                            break;

                        case "GLOB_VdpfM":
                            c.SetTexts("", op.CO2_MEvap, enUnits.m, Options, (op.ComprNo > 0));
                            break;

                        case "labDelTime":
                            // DelTime is passed as the first argument with enUnits.undefined, so
                            // no token-based unit is looked up for it.
                            c.SetTexts(op.DelTime, 0, enUnits.undefined, Options);
                            break;

                        case "labRGTLEff":
                            c.SetTexts(op.TubeL, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "GLOB_KLeisN":
                            c.SetTexts("", op.CapacityStnd, enUnits.Q, Options, (op.CapacityStnd <= 0));
                            break;

                        case "GLOB_cosPhi":
                            c.SetTexts("", op.CosinusPhi, enUnits.undefined, Options, (op.CosinusPhi <= 0));
                            break;

                        case "HSOS_ZKTemp":
                            c.SetTexts("", op.OilCoolOutlTemp, enUnits.T, Options, (op.OilCoolOutlTemp <= 0));
                            break;

                        case "HSOS_FETemp":
                            c.SetTexts("", op.LiqInjectTemp, enUnits.T, Options, (op.LiqInjectTemp <= 0));
                            break;

                        case "GLOB_HGTemp":
                            c.SetTexts("", op.TempHotGas, enUnits.T, Options, (op.TempHotGas <= 0));
                            break;

                        case "FLH_VentCap":
                            c.SetTexts("", op.PowerConsumFan, enUnits.Pe, Options, (op.PowerConsumFan <= 0));
                            break;

                        case "PAR_runtime":
                            // Runtime is shown as a percentage and flagged when it is zero or
                            // negative.
                            c.SetTexts("", op.Runtime, enUnits.pct, Options, op.Runtime <= 0);
                            break;

                        case "FOHF_Hubvol":
                            c.SetTexts("", op.CylinderVolume, enUnits.V, Options, (op.CylinderVolume <= 0));
                            break;

                        case "labRGMargin":
                            c.SetTexts(op.Margin, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGToutSh":
                            c.SetTexts(op.BrineOutTemp, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGDpRTOT":
                            c.SetTexts(op.RefDp, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGTReoSL":
                            c.SetTexts(op.TRefOut, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGDpRExV":
                            c.SetTexts(op.RefDpCondExpV, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "GLOB_Heatcap":
                            c.SetTexts("", op.Capacity, enUnits.Q, Options, (op.Capacity <= 0));
                            break;

                        case "GLOB_LAufn--":
                            // Placeholder row: every point gets the fixed text "--" with the flag
                            // forced to true, whatever its data.
                            c.SetTexts("--", 0, enUnits.undefined, Options, true);
                            break;

                        case "GLOB_COP_EER":
                            c.SetTexts("", op.COP, enUnits.undefined, Options, (op.COP <= 0));
                            break;

                        case "HSOS_ECOMass":
                            c.SetTexts("", op.MassFlowECO, enUnits.m, Options, (op.MassFlowECO <= 0));
                            break;

                        case "HSOS_ECOTemp":
                            // The threshold is -200 rather than 0, so negative temperatures above
                            // -200 are not flagged. Only values at or below -200 get the flag.
                            // GLOB_MiddTemp, HSOS_TL and HSOS_TLsc use the same bound.
                            c.SetTexts("", op.TempECO, enUnits.T, Options, (op.TempECO <= -200));
                            break;

                        case "HSOS_ZKLeist":
                            c.SetTexts("", op.CapacityAddc, enUnits.Q, Options, (op.CapacityAddc <= 0));
                            break;

                        case "HSOS_FEDruck":
                            c.SetTexts("", op.LiqInjectPress, enUnits.pa, Options, (op.LiqInjectPress <= 0));
                            break;

                        case "FLH_LAufnMin":
                        case "FHHK_HeatCapMin":
                            // Builds one text holding the capacity, formatted by ResDbl, followed
                            // by the frequency rounded by the "0" format. For example, CapacityMin
                            // text "12.5 kW" with FCFrequenceMin 47.6 gives "12.5 kW (48 " plus
                            // the Hz unit text and ")". The flag depends only on CapacityMin.
                            c.SetTexts(ResDbl(op.CapacityMin, enUnits.Q, true) + " (" + op.FCFrequenceMin.ToString("0") + " " + Units(enUnits.Hz) + ")", 0, enUnits.undefined, Options, (op.CapacityMin <= 0));
                            break;

                        case "FLH_LAufnMax":
                        case "FHHK_HeatCapMax":
                            c.SetTexts(ResDbl(op.CapacityMax, enUnits.Q, true) + " (" + op.FCFrequenceMax.ToString("0") + " " + Units(enUnits.Hz) + ")", 0, enUnits.undefined, Options, (op.CapacityMax <= 0));
                            break;

                        case "EvapCapacity":
                            c.SetTexts(op.EvapCapacity, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGHTCmean":
                            c.SetTexts(op.MeanHTC, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "lab_warnings":
                            // The cell is marked "EXCEL" even when the point has no warnings, but
                            // text is set only when there is at least one. Several messages are
                            // joined with line breaks into one cell.
                            c.Special = "EXCEL";
                            if (op.WarningMessages.Any())
                                c.SetTexts(string.Join("\n", op.WarningMessages), 0, enUnits.undefined, Options);
                            break;

                        case "GLOB_SpannBer":
                            // The unit text is appended straight after the range with no space.
                            // The flag is true only when VoltageRange is exactly the empty string.
                            c.SetTexts($"{op.VoltageRange}{Units(enUnits.U)}", 0, enUnits.undefined, Options, (op.VoltageRange == ""));
                            break;

                        case "VELVORA_optHPress":
                            c.SetTexts("", op.OptimCondPress, enUnits.pa, Options, (op.OptimCondPress <= 0));
                            break;

                        case "GLOB_KLeisErf":
                            c.SetTexts("", op.CapacityRequ, enUnits.Q, Options, (op.CapacityRequ <= 0));
                            break;

                        case "GLOB_MiddTemp":
                            c.SetTexts("", op.TempMidPress, enUnits.T, Options, (op.TempMidPress <= -200));
                            break;

                        case "labTubeLength":
                            c.SetTexts(op.TubeLength, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGvfrShMin":
                            c.SetTexts(op.MinVFRShell, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGvelShWin":
                            c.SetTexts(op.vWindow, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGvfrShMax":
                            c.SetTexts(op.MaxVFRShell, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGRMFRminC":
                            c.SetTexts(op.MinRMFRCirc, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGvelRefOC":
                            c.SetTexts(op.vRefOut, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGvelShNoz":
                            c.SetTexts(op.vShellNozzle, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "GLOB_QH2":
                            c.SetTexts("", op.CapacityCondH, enUnits.Q, Options, (op.CapacityCondH <= 0));
                            break;

                        case "GLOB_QC2":
                            c.SetTexts("", op.CapacityCond, enUnits.Q, Options, (op.CapacityCond <= 0));
                            break;

                        case "GLOB_LZN":
                            c.SetTexts("", op.COPStnd, enUnits.undefined, Options, (op.COPStnd <= 0));
                            break;

                        case "GLOB_TTc":
                            c.SetTexts("", op.TempCond, enUnits.T, Options, (op.TempCond <= 0));
                            break;

                        case "GLOB_TFU":
                            c.SetTexts("", op.TempLiquidSubc, enUnits.dT, Options, (op.TempLiquidSubc <= 0));
                            break;

                        case "FLH_Tamb":
                            c.SetTexts("", op.TempAmb, enUnits.T, Options, (op.TempAmb <= 0));
                            break;

                        case "FWV_Pass":
                            // The "#" custom format prints nothing for 0, so a point with PassCnt
                            // 0 shows an empty cell, while 3 shows "3".
                            c.SetTexts(op.PassCnt.ToString("#"), 0, enUnits.undefined, Options);
                            break;

                        case "FWV_Vmax":
                            c.SetTexts("", op.FlowSpeedMax, enUnits.G, Options, (op.FlowSpeedMax <= 0));
                            break;

                        case "labShell":
                            c.SetTexts(op.ShellSize, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGXSh":
                            c.SetTexts(op.BrineFlowRate, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "DewEvapP":
                            c.SetTexts(op.Psat, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "GLOB_LZ":
                            c.SetTexts("", op.COP, enUnits.undefined, Options, (op.COP <= 0));
                            break;

                        case "HSOS_TL":
                            c.SetTexts("", op.TempLiquid, enUnits.T, Options, (op.TempLiquid <= -200));
                            break;

                        case "GLOB_QC":
                            c.SetTexts("", op.CapacityCond, enUnits.Q, Options, (op.CapacityCond <= 0));
                            break;

                        case "GLOB_MC":
                            c.SetTexts("", op.CO2_MCond, enUnits.m, Options, (op.ComprNo > 0));
                            break;

                        case "PAR_EER":
                            c.SetTexts("", op.EER, enUnits.undefined, Options, (op.EER <= 0));
                            break;

                        case "GLOB_QE":
                            c.SetTexts("", op.CapacitySubc, enUnits.Q, Options, (op.CapacitySubc <= 0));
                            break;

                        case "FWV_TWA":
                            // This is the one numeric case that passes no flag argument, so
                            // whatever SetTexts does when the flag is omitted applies to every
                            // value, including zero.
                            c.SetTexts("", op.TempWaterOut, enUnits.T, Options);
                            break;

                        case "FWV_Vol":
                            c.SetTexts("", op.VolFlow, enUnits.V2, Options, (op.VolFlow <= 0));
                            break;

                        case "ACP_TTh":
                            c.SetTexts("", op.TempHotGas, enUnits.T, Options, (op.TempHotGas <= 0));
                            break;

                        case "labRGHF":
                            c.SetTexts(op.HF, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGNT":
                            // Ntubes is passed with enUnits.undefined instead of a token-based
                            // unit; labRGReSh, labRGConf and labRGBafN do the same.
                            c.SetTexts(op.Ntubes, 0, enUnits.undefined, Options);
                            break;

                        case "GLOB_LZ--":
                            c.SetTexts("--", 0, enUnits.undefined, Options, true);
                            break;

                        case "GLOB_HCOP":
                            c.SetTexts("", op.COP, enUnits.undefined, Options, (op.COP <= 0));
                            break;

                        case "GLOB_Mass":
                            c.SetTexts("", op.MassFlow, enUnits.m, Options, (op.MassFlow <= 0));
                            break;

                        case "GLOB_Betr":
                            // The text comes from OpModeStr for the point's mode. The flag depends
                            // on a negative ErrorNr, not on the text.
                            c.SetTexts(OpModeStr(op.OpMode), 0, enUnits.undefined, Options, op.ErrorNr < 0);
                            break;

                        case "HSOS_TLsc":
                            c.SetTexts("", op.TempLiquid, enUnits.T, Options, (op.TempLiquid <= -200));
                            break;

                        case "HSOS_MDrk":
                            c.SetTexts("", op.PressECO, enUnits.pa, Options, (op.PressECO <= 0));
                            break;

                        case "F2HK_MDrk":
                            c.SetTexts("", op.MiddlePress, enUnits.pa, Options, (op.MiddlePress <= 0));
                            break;

                        case "GLOB_OlkL":
                            c.SetTexts("", op.CapacityAddc, enUnits.Q, Options, (op.CapacityAddc <= 0));
                            break;

                        case "FWV_Qwmax":
                            c.SetTexts("", op.CapacityMax, enUnits.Q, Options, (op.CapacityMax <= 0));
                            break;

                        case "labRowsTC":
                            c.SetTexts(op.BundelType, 0, enUnits.undefined, Options);
                            break;

                        case "labRGWarn":
                            string warnMsg = "";
                            // Maps the error level to a marker: "-1" and " " give a single space,
                            // and "0", "1" and "!!" give "!". Any other value, including an empty
                            // string, leaves warnMsg as "".
                            switch (op.ErrLevel)
                            {
                                case "-1":
                                case " ":
                                    warnMsg = " ";
                                    break;
                                case "0":
                                case "1":
                                case "!!":
                                    warnMsg = "!";
                                    break;
                            }

                            c.SetTexts(warnMsg, 0, enUnits.undefined, Options);
                            break;

                        case "labRGDpSh":
                            c.SetTexts(op.BrineDp, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGReSh":
                            c.SetTexts(op.ReShellCross, 0, enUnits.undefined, Options);
                            break;

                        case "labRGRMFR":
                            c.SetTexts(op.RefMassFlow, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGGRef":
                            c.SetTexts(op.GRef, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGConf":
                            c.SetTexts(op.CFG, 0, enUnits.undefined, Options);
                            break;

                        case "labRGSext":
                            c.SetTexts(op.HTSExtSmooth, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGLMTD":
                            c.SetTexts(op.LMTD, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGTRti":
                            c.SetTexts(op.TeStart, 0, GetUnitByTokenId(tok), Options);
                            break;
                        case "labRGxRti":
                            c.SetTexts(op.VaporInQuality, 0, GetUnitByTokenId(tok), Options);
                            break;
                        case "labRGTRdi":
                            c.SetTexts(op.TRefInDist, 0, GetUnitByTokenId(tok), Options);
                            break;
                        case "labRGxRdi":
                            c.SetTexts(op.xRefInDist, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGBafN":
                            c.SetTexts(op.sBaffles, 0, enUnits.undefined, Options);
                            break;

                        case "GLOB_COP_total":
                            c.SetTexts("", op.COPTotal, enUnits.undefined, Options, (op.COPTotal <= 0));
                            break;

                        case "GLOB_MassFlash":
                            c.SetTexts("", op.MassFlowFlash, enUnits.m, Options, (op.MassFlowFlash <= 0));
                            break;

                        case "HSOS_SubcLeist":
                            c.SetTexts("", op.CapacitySubc, enUnits.Q, Options, (op.CapacitySubc <= 0));
                            break;

                        case "GLOB_LeistRegl":
                            // An empty CRStep is replaced by a single space, so the cell text is
                            // never empty. The flag marks points with a negative ErrorNr.
                            c.SetTexts((op.CRStep == "") ? " " : op.CRStep, 0, enUnits.undefined, Options, (op.ErrorNr < 0));
                            break;

                        case "CSVH_KLeistMin":
                            // The capacity is formatted by ResDbl before it reaches SetTexts,
                            // which then gets 0 and enUnits.undefined so it adds no unit of its
                            // own.
                            c.SetTexts(ResDbl(op.CapacityMin, enUnits.Q, true), 0, enUnits.undefined, Options, (op.CapacityMin <= 0));
                            break;
                        case "CSVH_KLeistMax":
                            c.SetTexts(ResDbl(op.CapacityMax, enUnits.Q, true), 0, enUnits.undefined, Options, (op.CapacityMax <= 0));
                            break;

                        case "labRGDpRefDist":
                            c.SetTexts(op.RefDpDist, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "HSOS_OilVInTemp":
                            c.SetTexts("", op.OilCoolOutlTemp, enUnits.T, Options, (op.OilCoolOutlTemp <= 0));
                            break;

                        case "labRGvelShCross":
                            c.SetTexts(op.vShellCross, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "GLOB_HGTempCooled":
                            c.SetTexts("", op.HGTempCooled, enUnits.T, Options, (op.HGTempCooled <= 0));
                            break;

                        case "GLOB_totSuperheat":
                            c.SetTexts("", op.TotalSuperheat, enUnits.dT, Options, (op.TotalSuperheat <= 0));
                            break;

                        case "FWV_WI":
                            c.SetTexts("", op.FlowSpeed, enUnits.G, Options, (op.FlowSpeed <= 0));
                            break;

                        case "FWV_DP":
                            c.SetTexts("", op.PressDrop, enUnits.pa, Options, (op.PressDrop <= 0));
                            break;

                        case "labRGTeDEWcalcSL":
                            c.SetTexts(op.TeDewCalc, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGDpRefExDist":
                            c.SetTexts(op.RefDpNoDist, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGvelRefTubes":
                            c.SetTexts(op.RefVaporVel, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "labRGTeDEWcalcHC":
                            c.SetTexts(op.TeDewCalcOHC, 0, GetUnitByTokenId(tok), Options);
                            break;

                        case "PAR_EvaporatorCapacityHR":
                            c.SetTexts("", op.HeatingCapacity, enUnits.Q, Options, (op.HeatingCapacity <= 0));
                            break;

                        case "GLOB_CoolingMethod":
                            // Sets Text1 directly, bypassing SetTexts. With CapacityAddc > 0, a
                            // positive LiqInjectTemp gives "LI", otherwise the localized
                            // GLOB_Extern text. With CapacityAddc zero or below the cell shows
                            // "--". No flag is set here.
                            c.Text1 = (op.CapacityAddc > 0) ? ((op.LiqInjectTemp > 0) ? "LI" : DataBase.Token("GLOB_Extern", Options.Lang)) : "--";
                            break;

                        default:
                            // Any token not listed above goes to GetResultMatrixRowCell. If that
                            // also returns false, the cell shows "?" with the token's unit, which
                            // makes unhandled tokens visible in the matrix.
                            if (!GetResultMatrixRowCell(tok, var, op, c))
                            {
                                c.SetTexts("?", 0, GetUnitByTokenId(tok), Options);
                            }
                            break;
                    }

                    // A style set by the hook is kept. Only unstyled cells get the default "STD"
                    // or "STD3" striping, which the mode checks below may refine.
                    if (String.IsNullOrEmpty(c.Style))
                    {
                        // Choose Style
                        if (resmxrowcnt % 3 == 0)
                        {
                            c.Style = "STD3";
                        }
                        else
                        {
                            c.Style = "STD";
                        }

                        // In PAR, EER and CO2 modes the style also shows the role of the point.
                        // System means CircleNo 0, or CO2 mode with CircleNo >= 0 and ComprNo 0.
                        // Circuit means ComprNo 0 otherwise. Compressor means any other point
                        // whose CapStepNo is not 1.
                        if (Input.ModePAR || Input.ModeEER || Input.ModeCO2)
                        {
                            // In CO2 mode every point with CircleNo >= 0 and ComprNo 0 counts as
                            // system, so the circuit branch below is reached there only when
                            // CircleNo is negative.
                            if (op.CircleNo == 0 || ((Input.ModeCO2 && op.CircleNo >= 0 && op.ComprNo == 0)))
                            {
                                // System
                                if (resmxrowcnt % 3 == 0)
                                {
                                    c.Style = "STD3_sys";
                                }
                                else
                                {
                                    c.Style = "STD_sys";
                                }
                            }
                            else if (op.ComprNo == 0)
                            {
                                // Secondary Circle / Primary Circle 
                                if (resmxrowcnt % 3 == 0)
                                {
                                    // Only circle 2 gets the "2" suffix. For example, with
                                    // resmxrowcnt at 6, CircleNo 2 and ComprNo 0 in PAR mode, the
                                    // style is "STD3_circ2", while circle 1 would give
                                    // "STD3_circ".
                                    c.Style = "STD3_circ" + ((op.CircleNo == 2) ? "2" : "");
                                }
                                else
                                {
                                    c.Style = "STD_circ" + ((op.CircleNo == 2) ? "2" : "");
                                }
                            }
                            else if (op.CapStepNo != 1)
                            {
                                // Compressor
                                if (resmxrowcnt % 3 == 0)
                                {
                                    c.Style = "STD3_cr";
                                }
                                else
                                {
                                    c.Style = "STD_cr";
                                }
                            }
                        }
                    }

                    // Cells are appended in CalcResList order, so value columns follow the order
                    // of the operating points.
                    row.Add(c);
                }
            }

            // The finished row is added only here, after all of its cells have been built.
            Output.ResMatrix.Mx.Add(row);
        }
    }
}
