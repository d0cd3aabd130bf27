/*
 * Builds the tabular result output of a calculation as lists of ResultMatrixCell rows, each row a
 * List of cells with text, style, image or special markers. GetResultMatrix_Ovw clears and then
 * rebuilds Output.ResMatrixOvw. It lays out a legend column, then one group of three cells per
 * operating point (four with ModePAR), then a trailing cell. GetResultMatrix_Logo and
 * GetResultMatrixAcc_Head do not clear Output.ResMatrix; they append rows to it, so the order in
 * which callers invoke them sets the row order. GetUnitByTokenId maps an input token name to its
 * unit, and the two cell hooks plus GetResultMatrix are empty defaults for derived classes to
 * override.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.Eventing.Reader;
using System.Dynamic;
using System.Runtime.CompilerServices;

namespace Tordalio
{
    public partial class CalculationBase : IDisposable
    {
        // -----------------------------------------------------------
        // Get the unit for an input token
        // -----------------------------------------------------------
        public virtual enUnits GetUnitByTokenId(string tokenId)
        {
            // Any token not listed below keeps this value, so unknown tokens, and a null tokenId
            // (a switch on a null string matches no case), yield enUnits.undefined.
            enUnits functionReturnValue = enUnits.undefined;

            // Matching is exact and case-sensitive; stacked case labels fall through to one
            // assignment. For example, "labRGMargin" and "labConc" both give enUnits.pct.
            switch(tokenId)
            {
                case "EvapCapacity": functionReturnValue = enUnits.Q; break;
                case "labShell": functionReturnValue = enUnits.degree; break;
                case "labTubeLength": functionReturnValue = enUnits.L; break;

                case "labRGMargin":
                case "labConc": functionReturnValue = enUnits.pct; break;

                case "labRGXSh":
                case "labRGvfrShMin":
                case "labRGvfrShMax":
                case "lab_volumeflowrate_min":
                case "lab_volumeflowrate_max":
                case "lab_volumeflowrate": functionReturnValue = enUnits.V2; break;

                case "lab_temp_out":
                case "labFreezPoint":
                case "FreezingPoint":
                case "labRGToutSh":
                case "lab_temp_in":
                case "labRGTReoSL":
                case "labRGTinSh":
                case "lab_hex_evaptempdewinput":
                case "lab_hex_evaptempdewcalc":
                case "lab_hex_condtempdew":
                case "labRGTeDEWcalcSL":
                case "labRGTeDEWcalcHC":
                case "labRGTRti":
                case "labRGTRdi": functionReturnValue = enUnits.T; break;

                case "labRGDpRExV":
                case "labRGDpRTOT":
                case "lab_sqd_dpdistplustube":
                case "labRGDpRefExDist":
                case "labRGDpSh":
                case "FWV_DP":
                case "lab_hex_dptube":
                case "labRGDpRefDist": functionReturnValue = enUnits.psi; break;

                case "DewEvapP": functionReturnValue = enUnits.p; break;

                case "labRGRMFRminC":
                case "lab_massflowrate":
                case "labRGRMFR": 
                case "lab_hex_minmassflowratecircuit": functionReturnValue = enUnits.m; break;
                
                case "lab_massflux": 
                case "labRGGRef": functionReturnValue = enUnits.V5; break;

                case "labRGHF": functionReturnValue = enUnits.ThermCond1; break;
                case "labRGSext": functionReturnValue = enUnits.enthalpy; break;

                case "labRGHTCmean": functionReturnValue = enUnits.ThermCond2; break;

                case "GLOB_TTn":
                case "lab_totalsubcooling":
                case "labRGLMTD": functionReturnValue = enUnits.dT; break;

                case "labRGxRti":
                case "labRGxRdi": functionReturnValue = enUnits.Rw; break;

                case "labRGvelRefOC":
                case "labRGvelShWin":
                case "labRGvelShNoz":
                case "VaporVelocity":
                case "labRGvelRefTubes":
                case "labRGvelShCross":
                case "lab_hex_crossflowvelocity": functionReturnValue = enUnits.G; break;

                // This maps to the same unit as the "labConc" group above; it is kept as a
                // separate case.
                case "labRGTLEff": functionReturnValue = enUnits.pct; break;

                case "GLOB_KLeisErf": functionReturnValue = enUnits.Q; break;

                // "Fouling" gets enUnits.Rw, the same unit as the "labRGxRti"/"labRGxRdi" pair.
                case "Fouling": functionReturnValue = enUnits.Rw; break;

                case "MeanDensity":
                case "labDens": functionReturnValue = enUnits.Density; break;

                case "labSpecHeat":
                case "MeanSpecificHeat": functionReturnValue = enUnits.SpecHeat; break;

                case "labThermCond":
                case "MeanConductivity": functionReturnValue = enUnits.ThermCond; break;

                case "MeanViscosity":
                case "labDynVisc": functionReturnValue = enUnits.V4; break;
            }

            return functionReturnValue;
        }

        // -----------------------------------------------------------
        // Create result matrix row for an op point value
        // -----------------------------------------------------------
        protected virtual bool GetResultMatrixRowCell(string tok, string var, OpPointResult res, ResultMatrixCell cell)
        {
            // The base version leaves the cell untouched and reports false; derived calculations
            // override it to fill a cell for one token/variable of one result.
            return false;
        }

        // -----------------------------------------------------------
        // Create result matrix row for legend at left side
        // -----------------------------------------------------------
        protected virtual bool GetResultMatrixLegendCell(string tok, string var, ResultMatrixCell cell)
        {
            // Same default as GetResultMatrixRowCell: nothing is written into the cell and false
            // is returned unless a derived class overrides it.
            return false;
        }

        // -----------------------------------------------------------
        // Create result matrix logo for each op point (old Asercom.exe)
        // -----------------------------------------------------------
        public virtual void GetResultMatrix_Logo()
        {
            // Builds one row of certificate images, with one cell per calculation result after two
            // leading empty cells.
            List<ResultMatrixCell> row;
            ResultMatrixCell cell;

            // create row
            row = new List<ResultMatrixCell>();

            // insert empty cells in all matrix columns
            cell = new ResultMatrixCell();
            // The two leading cells take the same two columns that the rows of
            // GetResultMatrixAcc_Head use for their blank first cell and their label cell.
            row.Add(cell);
            cell = new ResultMatrixCell();
            row.Add(cell);


            // The row gets one cell per entry of CalcResList, so its width follows the result
            // list, not NumbOfOpPoints.
            foreach (OpPointResult res in this.Output.CalcResList)
            {
                cell = new ResultMatrixCell();
                // 120.. ASERCOM cert
                if (res.ShowAsercomCert)
                {
                    // The image name depends on the module. For an EVAP module it becomes
                    // "asercomcert2", for any other module "asercomcert"; results without the flag
                    // get an empty cell.
                    cell.Image = "asercomcert" + (this.Input.ModulID == enModulID.EVAP ? "2" : "");
                }
                row.Add(cell);
            }

            // add row to result matrix
            Output.ResMatrix.Mx.Add(row);
        }

        // -----------------------------------------------------------
        // Create result matrix params by operating points overview
        // -----------------------------------------------------------
        public virtual void GetResultMatrix_Ovw()
        {
            // Rows are appended in a fixed order: op point header, optional temperature rows,
            // parameter names, units, totals, then circuit and compressor rows. Each data row has
            // a legend cell, value groups, and one trailing cell.
            List<ResultMatrixCell> row;
            ResultMatrixCell cell;

            // clear matrix
            this.Output.ResMatrixOvw.Mx.Clear();

            // OP Point header
            //
            row = new List<ResultMatrixCell>();
            // The row is added before it is filled; the matrix holds a reference to the List, so
            // cells added afterwards still appear in it.
            this.Output.ResMatrixOvw.Mx.Add(row);

            // insert empty cell in first column
            cell = new ResultMatrixCell();
            // The legend cell of the header row stays empty; only its style is set.
            cell.Style = "STD_leg";
            row.Add(cell);

            // Counts op points from 1, unlike the later header loops that count from 0; both run
            // NumbOfOpPoints times, so every row gets the same number of groups.
            for (int opPointNo = 1; opPointNo <= this.Input.NumbOfOpPoints; opPointNo++)
            {
                // op point
                cell = new ResultMatrixCell();
                // In EER mode (outside SEPR) the label is a load percentage falling by 25 points
                // per op point: op point 1 gives 1.0 as "100%", 2 gives "75%", 3 "50%", 4 "25%".
                // Otherwise the zero-based index goes to Converter.IndexToLetterString.
                if (this.Input.ModeEER && this.Input.CalcMethod != enCalcMethod.SEPR)
                    cell.Text1 = ((1.0 - (opPointNo - 1) * 0.25).ToString("0%"));
                else
                    cell.Text1 = Converter.IndexToLetterString(opPointNo - 1);
                cell.Style = "OPPOINT";
                row.Add(cell);

                // The two blank cells widen the op point label so it spans the same three columns
                // as the value, power and efficiency cells below it.
                cell = new ResultMatrixCell();
                row.Add(cell);

                cell = new ResultMatrixCell();
                row.Add(cell);

                // With ModePAR every group gets a fourth column, the capacity ratio column named
                // in the parameter header row.
                if (this.Input.ModePAR)
                {
                    cell = new ResultMatrixCell();
                    row.Add(cell);
                }
            }

            // empty cell
            cell = new ResultMatrixCell();
            // The trailing cell gives every row one extra column after the last op point group.
            row.Add(cell);


            // Both temperature rows are built only in PAR, EER or ACP mode; in other modes the
            // matrix starts directly with the parameter header.
            if (this.Input.ModePAR || this.Input.ModeEER || this.Input.ModeACP)
            {
                // TEMP OUT header
                //
                row = new List<ResultMatrixCell>();
                this.Output.ResMatrixOvw.Mx.Add(row);

                cell = new ResultMatrixCell();
                cell.Text1 = DataBase.Token("GLOB_TTo", this.Options.Lang);
                cell.Style = "STD_leg";
                row.Add(cell);

                for (int opPointNo = 1; opPointNo <= this.Input.NumbOfOpPoints; opPointNo++)
                {
                    // temp out
                    cell = new ResultMatrixCell();
                    // SelPerOpPoints is read with a zero-based index, so it must hold at least
                    // NumbOfOpPoints entries.
                    cell.Text1 = ResDbl(this.Input.SelPerOpPoints[opPointNo - 1].Temp0, enUnits.undefined, false);
                    row.Add(cell);

                    // temp out unit
                    cell = new ResultMatrixCell();
                    // The unit text is chosen by the unit system: IP units when Options.UnitSystem
                    // is IP, otherwise the non-IP form.
                    cell.Text1 = Converter.Units(enUnits.T, this.Options.UnitSystem == enUnitSystem.IP);
                    row.Add(cell);

                    // empty cell
                    cell = new ResultMatrixCell();
                    row.Add(cell);

                    if (this.Input.ModePAR)
                    {
                        cell = new ResultMatrixCell();
                        row.Add(cell);
                    }
                }

                // empty cell
                cell = new ResultMatrixCell();
                row.Add(cell);
            }

            if (this.Input.ModePAR || this.Input.ModeEER || this.Input.ModeACP)
            {
                // TEMP AMB header
                //
                row = new List<ResultMatrixCell>();
                this.Output.ResMatrixOvw.Mx.Add(row);

                cell = new ResultMatrixCell();
                // The legend depends on mode. EER mode on a water-cooled chiller uses token
                // "FWV_TWE", other EER cases "FLH_Tamb", and PAR/ACP mode "GLOB_TTc".
                if (this.Input.ModeEER)
                {
                    if (this.Input.UsageType == enUsageType.ChillerWC)
                        cell.Text1 = DataBase.Token("FWV_TWE", this.Options.Lang);
                    else
                        cell.Text1 = DataBase.Token("FLH_Tamb", this.Options.Lang);
                }
                else
                    cell.Text1 = DataBase.Token("GLOB_TTc", this.Options.Lang);
                // This row uses the STD3 styles on its legend and on every cell of each op point
                // group; only the trailing cell is left unstyled.
                cell.Style = "STD3_leg";
                row.Add(cell);

                for (int opPointNo = 1; opPointNo <= this.Input.NumbOfOpPoints; opPointNo++)
                {
                    // temp amb
                    cell = new ResultMatrixCell();
                    cell.Text1 = ResDbl(this.Input.SelPerOpPoints[opPointNo - 1].TempCA, enUnits.undefined, false);
                    cell.Style = "STD3"; 
                    row.Add(cell);

                    // temp amb unit
                    cell = new ResultMatrixCell();
                    cell.Text1 = Converter.Units(enUnits.T, this.Options.UnitSystem == enUnitSystem.IP);
                    cell.Style = "STD3"; 
                    row.Add(cell);

                    // empty cell
                    cell = new ResultMatrixCell();
                    cell.Style = "STD3";
                    row.Add(cell);

                    if (this.Input.ModePAR)
                    {
                        cell = new ResultMatrixCell();
                        cell.Style = "STD3";
                        row.Add(cell);
                    }
                }

                // empty cell
                cell = new ResultMatrixCell();
                row.Add(cell);
            }

            // RESULT param - unit header
            //
            row = new List<ResultMatrixCell>();
            this.Output.ResMatrixOvw.Mx.Add(row);

            // emtpy cell
            cell = new ResultMatrixCell();
            row.Add(cell);

            // Only the count matters here; the names Qe and Pe are fixed strings, not language
            // tokens.
            for (int opPointNo = 0; opPointNo < this.Input.NumbOfOpPoints; opPointNo++)
            {

                // capacity
                cell = new ResultMatrixCell();
                cell.Text1 = "Qe";
                row.Add(cell);
                // power
                cell = new ResultMatrixCell();
                cell.Text1 = "Pe";
                row.Add(cell);
                // efficiency
                cell = new ResultMatrixCell();
                // The efficiency column is titled "COP" for the SEPR method and "EER" for all
                // other methods.
                cell.Text1 = (this.Input.CalcMethod == enCalcMethod.SEPR ? "COP" : "EER");
                row.Add(cell);

                if (this.Input.ModePAR)
                {
                    cell = new ResultMatrixCell();
                    // The fourth column title comes from the language token "PAR_outPct", matching
                    // the capacity ratio cells written in PAR mode.
                    cell.Text1 = DataBase.Token("PAR_outPct", this.Options.Lang);
                    row.Add(cell);
                }

            }

            // empty cell
            cell = new ResultMatrixCell();
            row.Add(cell);

            // RESULT param - unit header
            //
            row = new List<ResultMatrixCell>();
            this.Output.ResMatrixOvw.Mx.Add(row);

            // emtpy cell
            cell = new ResultMatrixCell();
            row.Add(cell);

            for (int opPointNo = 0; opPointNo < this.Input.NumbOfOpPoints; opPointNo++)
            {
                // units
                // capacity unit
                cell = new ResultMatrixCell();
                // Each unit cell sits under the matching name from the row above: Q under Qe, Pe
                // under Pe, SEER under COP/EER, and pct under the ratio column.
                cell.Text1 = Converter.Units(enUnits.Q, this.Options.UnitSystem == enUnitSystem.IP);
                row.Add(cell);
                // power unit
                cell = new ResultMatrixCell();
                cell.Text1 = Converter.Units(enUnits.Pe, this.Options.UnitSystem == enUnitSystem.IP);
                row.Add(cell);
                // efficienty unit
                cell = new ResultMatrixCell();
                cell.Text1 = Converter.Units(enUnits.SEER, this.Options.UnitSystem == enUnitSystem.IP);
                row.Add(cell);

                if (this.Input.ModePAR)
                {
                    cell = new ResultMatrixCell();
                    cell.Text1 = Converter.Units(enUnits.pct, this.Options.UnitSystem == enUnitSystem.IP);
                    row.Add(cell);
                }
            }

            // empty cell
            cell = new ResultMatrixCell();
            row.Add(cell);


            // The TOTAL row is left out entirely for the SEPR method.
            if (this.Input.CalcMethod != enCalcMethod.SEPR)
            {
                // TOTAL header
                //
                row = new List<ResultMatrixCell>();
                this.Output.ResMatrixOvw.Mx.Add(row);

                cell = new ResultMatrixCell();
                cell.Text1 = DataBase.Token("PAR_Total", this.Options.Lang);
                cell.Style = "HDLN1_leg";
                row.Add(cell);

                foreach (OpPointResult res in this.Output.CalcResList)
                {
                    // Only results with CircleNo 0 feed this row, one group per such result. The
                    // columns line up with the header only when there is one such result per op
                    // point, in op point order.
                    if(0 == res.CircleNo)
                    {

                        cell = new ResultMatrixCell();
                        cell.Text1 = ResDbl(res.CapacityEvap, enUnits.undefined, true);
                        cell.Style = "HDLN1_small";
                        row.Add(cell);

                        cell = new ResultMatrixCell();
                        cell.Text1 = ResDbl(res.PowerConsum, enUnits.undefined, true);
                        cell.Style = "HDLN1_small";
                        row.Add(cell);

                        cell = new ResultMatrixCell();
                        // A positive COP takes precedence. For example, COP 3.2 and EER 2.9 shows
                        // 3.2, while COP 0 falls back to EER.
                        if (res.COP > 0)
                            cell.Text1 = ResDbl(res.COP, enUnits.undefined, true);
                        else
                            cell.Text1 = ResDbl(res.EER, enUnits.undefined, true);
                        cell.Style = "HDLN1_small";
                        row.Add(cell);

                        if (this.Input.ModePAR)
                        {
                            cell = new ResultMatrixCell();
                            // The ratio is shown only when Flags_PreselCapa is set; otherwise 0 is
                            // formatted in its place.
                            cell.Text1 = ResDbl((this.Input.Flags_PreselCapa ? res.CapacityEvapRatio : 0), enUnits.undefined, true);
                            cell.Style = "HDLN1_small";
                            row.Add(cell);
                        }
                    }
                }

                // empty cell
                cell = new ResultMatrixCell();
                cell.Style = "";
                // This trailing cell is the one cell in this method with a Special marker
                // ("DOWNLD"), and its style is explicitly empty.
                cell.Special = "DOWNLD";
                row.Add(cell);

            }

            // The circuit subtotal rows appear only when the second circuit has compressors; with
            // a single circuit the compressor rows follow the totals directly.
            if (this.Input.NumbOfCompr2 > 0)
            {
                // CIRCUIT header
                //
                row = new List<ResultMatrixCell>();
                this.Output.ResMatrixOvw.Mx.Add(row);

                cell = new ResultMatrixCell();
                cell.Text1 = DataBase.Token("PAR_Circle", this.Options.Lang) + " 1";
                cell.Style = "HDLN2_leg";
                row.Add(cell);

                foreach (OpPointResult res in this.Output.CalcResList)
                {
                    // ComprNo 0 selects the circuit's summed result rather than a single
                    // compressor.
                    if (res.CircleNo == 1 && res.ComprNo == 0)
                    {
                        cell = new ResultMatrixCell();
                        cell.Text1 = ResDbl(res.CapacityEvap, enUnits.undefined, true);
                        cell.Style = "HDLN2_small";
                        row.Add(cell);

                        cell = new ResultMatrixCell();
                        cell.Text1 = ResDbl(res.PowerConsum, enUnits.undefined, true);
                        cell.Style = "HDLN2_small";
                        row.Add(cell);

                        cell = new ResultMatrixCell();
                        // Circuit rows always show EER; the COP-first rule used for totals and
                        // compressor rows is not applied here.
                        cell.Text1 = ResDbl(res.EER, enUnits.undefined, true);
                        cell.Style = "HDLN2_small";
                        row.Add(cell);

                        if (this.Input.ModePAR)
                        {
                            cell = new ResultMatrixCell();
                            cell.Text1 = ResDbl((this.Input.Flags_PreselCapa ? res.CapacityEvapRatio : 0), enUnits.undefined, true);
                            cell.Style = "HDLN2_small";
                            row.Add(cell);
                        }

                    }
                }

                // empty cell
                cell = new ResultMatrixCell();
                row.Add(cell);
            }

            // isCoolingMode is true only for the SEPR method. It switches the compressor rows to
            // HDLN1 styles and to required capacity.
            bool isCoolingMode = this.Input.CalcMethod == enCalcMethod.SEPR;
            // Builds one row per compressor of circuit 1, numbered from 1 to NumbOfCompr1.
            for (int comprNo = 1; comprNo <= this.Input.NumbOfCompr1; comprNo++)
            {

                // RESULT header
                //
                row = new List<ResultMatrixCell>();
                this.Output.ResMatrixOvw.Mx.Add(row);

                foreach (OpPointResult res in this.Output.CalcResList)
                {
                    // A result with a negative ErrorNr adds a "--" group (plus a "--" legend at op
                    // point 1) regardless of its circuit or compressor, so it appears in every
                    // compressor row. Other results count only when they are circuit 1, this
                    // compressor, CR step 1 and capacity step 1.
                    if (res.ErrorNr < 0)
                    {
                        if (res.OppointNo == 1)
                        {
                            cell = new ResultMatrixCell();
                            cell.Text1 = "--";
                            cell.Style = (isCoolingMode ? "HDLN1_leg" : "");
                            row.Add(cell);
                        }

                        cell = new ResultMatrixCell();
                        cell.Text1 = "--";
                        cell.Style = (isCoolingMode ? "HDLN1_small" : "");
                        row.Add(cell);

                        cell = new ResultMatrixCell();
                        cell.Text1 = "--";
                        cell.Style = (isCoolingMode ? "HDLN1_small" : "");
                        row.Add(cell);

                        cell = new ResultMatrixCell();
                        cell.Text1 = "--";
                        cell.Style = (isCoolingMode ? "HDLN1_small" : "");
                        row.Add(cell);

                        if (this.Input.ModePAR)
                        {
                            cell = new ResultMatrixCell();
                            cell.Text1 = "--";
                            cell.Style = (isCoolingMode ? "HDLN1_small" : "");
                            row.Add(cell);
                        }
                    }
                    else if (res.CircleNo == 1 && res.ComprNo == comprNo && res.CRStepNo == 1 && res.CapStepNo == 1)
                    {
                        // The legend cell is written only while handling op point 1. It lands in
                        // the first column only if that op point's result is met before the others
                        // for this compressor.
                        if (res.OppointNo == 1)
                        {
                            cell = new ResultMatrixCell();
                            // An empty ComprTypeMC shows the plain ComprType; any other value
                            // makes GetComprDisplayName build the label from the whole result.
                            cell.Text1 = (res.ComprTypeMC == "" ? res.ComprType : GetComprDisplayName(res));
                            cell.Style = (isCoolingMode ? "HDLN1_leg" : "");
                            row.Add(cell);
                        }

                        cell = new ResultMatrixCell();
                        // For SEPR the capacity column shows CapacityRequ; for other methods it
                        // shows CapacityEvap.
                        cell.Text1 = ResDbl(isCoolingMode ? res.CapacityRequ : res.CapacityEvap, enUnits.undefined, true);
                        cell.Style = (isCoolingMode ? "HDLN1_small" : "");
                        row.Add(cell);

                        cell = new ResultMatrixCell();
                        cell.Text1 = ResDbl(res.PowerConsum, enUnits.undefined, true);
                        cell.Style = (isCoolingMode ? "HDLN1_small" : "");
                        row.Add(cell);

                        cell = new ResultMatrixCell();
                        if (res.COP > 0)
                            cell.Text1 = ResDbl(res.COP, enUnits.undefined, true);
                        else
                            cell.Text1 = ResDbl(res.EER, enUnits.undefined, true);
                        cell.Style = (isCoolingMode ? "HDLN1_small" : "");
                        row.Add(cell);

                        if (this.Input.ModePAR)
                        {
                            cell = new ResultMatrixCell();
                            // Compressor rows use CapacityRatio, which is not gated by
                            // Flags_PreselCapa, unlike the total and circuit rows that use
                            // CapacityEvapRatio.
                            cell.Text1 = ResDbl(res.CapacityRatio, enUnits.undefined, true);
                            cell.Style = (isCoolingMode ? "HDLN1_small" : "");
                            row.Add(cell);
                        }
                    }
                }

                // empty cell
                cell = new ResultMatrixCell();
                // The trailing cell closes each compressor row so it has the same width as the
                // header rows.
                row.Add(cell);
            }

            if (this.Input.NumbOfCompr2 > 0)
            {
                // CIRCUIT header
                //
                row = new List<ResultMatrixCell>();
                this.Output.ResMatrixOvw.Mx.Add(row);

                cell = new ResultMatrixCell();
                // The circuit 2 legend is built from the "PAR_Circle" token plus " 2", mirroring
                // the circuit 1 row.
                cell.Text1 = DataBase.Token("PAR_Circle", this.Options.Lang) + " 2";
                cell.Style = "HDLN2_leg";
                row.Add(cell);

                foreach (OpPointResult res in this.Output.CalcResList)
                {
                    if (res.CircleNo == 2 && res.ComprNo == 0)
                    {
                        cell = new ResultMatrixCell();
                        cell.Text1 = ResDbl(res.CapacityEvap, enUnits.undefined, true);
                        cell.Style = "HDLN2_small";
                        row.Add(cell);

                        cell = new ResultMatrixCell();
                        cell.Text1 = ResDbl(res.PowerConsum, enUnits.undefined, true);
                        cell.Style = "HDLN2_small";
                        row.Add(cell);

                        cell = new ResultMatrixCell();
                        // Like circuit 1, the circuit 2 subtotal shows EER only.
                        cell.Text1 = ResDbl(res.EER, enUnits.undefined, true);
                        cell.Style = "HDLN2_small";
                        row.Add(cell);

                        if (this.Input.ModePAR)
                        {
                            cell = new ResultMatrixCell();
                            cell.Text1 = ResDbl((this.Input.Flags_PreselCapa ? res.CapacityEvapRatio : 0), enUnits.undefined, true);
                            cell.Style = "HDLN2_small";
                            row.Add(cell);
                        }

                    }
                }

                // empty cell in first column
                cell = new ResultMatrixCell();
                // Closes the circuit 2 subtotal row before the compressor rows of circuit 2 begin.
                row.Add(cell);

                // One row per compressor of circuit 2, filtered the same way as circuit 1 but with
                // CircleNo 2.
                for (int comprNo = 1; comprNo <= this.Input.NumbOfCompr2; comprNo++)
                {

                    // RESULT header
                    //
                    row = new List<ResultMatrixCell>();
                    this.Output.ResMatrixOvw.Mx.Add(row);

                    foreach (OpPointResult res in this.Output.CalcResList)
                    {
                        // Placeholders here carry no style, except the PAR ratio cell, which takes
                        // the SEPR style.
                        if (res.ErrorNr < 0)
                        {
                            if (res.OppointNo == 1)
                            {
                                cell = new ResultMatrixCell();
                                cell.Text1 = "--";
                                row.Add(cell);
                            }

                            cell = new ResultMatrixCell();
                            cell.Text1 = "--";
                            row.Add(cell);

                            cell = new ResultMatrixCell();
                            cell.Text1 = "--";
                            row.Add(cell);

                            cell = new ResultMatrixCell();
                            cell.Text1 = "--";
                            row.Add(cell);

                            if (this.Input.ModePAR)
                            {
                                cell = new ResultMatrixCell();
                                cell.Text1 = "--";
                                // Only this PAR cell is styled in circuit 2 rows, so in SEPR it is
                                // the one highlighted cell of the group.
                                cell.Style = (isCoolingMode ? "HDLN1_small" : "");
                                row.Add(cell);
                            }
                        }
                        else if (res.CircleNo == 2 && res.ComprNo == comprNo && res.CRStepNo == 1 && res.CapStepNo == 1)
                        {
                            if (res.OppointNo == 1)
                            {
                                cell = new ResultMatrixCell();
                                // Same naming rule as circuit 1: ComprType when ComprTypeMC is
                                // empty, otherwise GetComprDisplayName.
                                cell.Text1 = (res.ComprTypeMC == "" ? res.ComprType : GetComprDisplayName(res));
                                row.Add(cell);
                            }

                            cell = new ResultMatrixCell();
                            // Circuit 2 rows always use CapacityEvap, even for SEPR, where circuit
                            // 1 rows switch to CapacityRequ.
                            cell.Text1 = ResDbl(res.CapacityEvap, enUnits.undefined, true);
                            row.Add(cell);

                            cell = new ResultMatrixCell();
                            cell.Text1 = ResDbl(res.PowerConsum, enUnits.undefined, true);
                            row.Add(cell);

                            cell = new ResultMatrixCell();
                            // As in circuit 1, COP is shown when it is positive,
                            // otherwise EER.
                            if (res.COP > 0)
                                cell.Text1 = ResDbl(res.COP, enUnits.undefined, true);
                            else
                                cell.Text1 = ResDbl(res.EER, enUnits.undefined, true);
                            row.Add(cell);

                            if (this.Input.ModePAR)
                            {
                                cell = new ResultMatrixCell();
                                cell.Text1 = ResDbl(res.CapacityRatio, enUnits.undefined, true);
                                cell.Style = (isCoolingMode ? "HDLN1_small" : "");
                                row.Add(cell);
                            }
                        }
                    }

                    // empty cell
                    cell = new ResultMatrixCell();
                    row.Add(cell);
                }
            }
        }

        // -----------------------------------------------------------
        // Create result matrix for each op point, row-wise (old Asercom.exe)
        // -----------------------------------------------------------
        public virtual void GetResultMatrix()
        {
        }

        // -----------------------------------------------------------
        // Create result matrix for each op point, row-wise (old Asercom.exe), 
        // accessory header
        // -----------------------------------------------------------
        public virtual void GetResultMatrixAcc_Head()
        {
            // Appends the accessory header rows to Output.ResMatrix without clearing it. Each row
            // has a blank cell, a label cell, and one cell per entry of AccRes.ResList.
            List<ResultMatrixCell> row;
            ResultMatrixCell cell;

            // resmxrowcnt is set to 2 on every call, before any header row is appended.
            resmxrowcnt = 2;

            // outputs header
            //
            row = new List<ResultMatrixCell>();

            // empty cell in first column
            cell = new ResultMatrixCell();
            row.Add(cell);

            // Compressor
            cell = new ResultMatrixCell();
            // The compressor row lists each result's ComprTitle, so each following row's cells
            // belong to the same compressor column.
            cell.Text1 = DataBase.Token("PAR_outCompr", this.Options.Lang) + ": ";
            row.Add(cell);

            // The column count follows AccRes.ResList; an empty list leaves only the blank and
            // label cells.
            foreach (AccResultList Rl in this.Output.AccRes.ResList)
            {
                cell = new ResultMatrixCell();
                cell.Text1 = Rl.ComprTitle;
                row.Add(cell);
            }

            // add row to result matrix
            Output.ResMatrix.Mx.Add(row);

            // Recommendation
            //
            row = new List<ResultMatrixCell>();

            // empty cell in first column
            cell = new ResultMatrixCell();
            row.Add(cell);

            // Empfehlung
            cell = new ResultMatrixCell();
            // The recommendation text per accessory result comes straight from RecommText.
            cell.Text1 = DataBase.Token("GLOB_Empfehlung", this.Options.Lang) + ": ";
            row.Add(cell);

            foreach (AccResultList Rl in this.Output.AccRes.ResList)
            {
                cell = new ResultMatrixCell();
                cell.Text1 = Rl.RecommText;
                row.Add(cell);
            }

            // add row to result matrix
            Output.ResMatrix.Mx.Add(row);

            // Selection
            //
            if (this.Input.Acc_Kind == enAccKind.MotorCoupl)
            {
                // The selection row is built only for motor couplings; other accessory kinds skip
                // straight to the type row.
                row = new List<ResultMatrixCell>();

                // empty cell in first column
                cell = new ResultMatrixCell();
                row.Add(cell);

                // Auswahl
                cell = new ResultMatrixCell();
                cell.Text1 = DataBase.Token("GLOB_Auswahl", this.Options.Lang) + ": ";
                row.Add(cell);

                foreach (AccResultList Rl in this.Output.AccRes.ResList)
                {
                    cell = new ResultMatrixCell();
                    cell.Text1 = Rl.SelectText;
                    row.Add(cell);
                }

                // add row to result matrix
                Output.ResMatrix.Mx.Add(row);
            }


            // accessory type, motorsize
            //
            row = new List<ResultMatrixCell>();

            // empty cell
            cell = new ResultMatrixCell();
            row.Add(cell);

            // name of accessory type
            cell = new ResultMatrixCell();
            // The label names a motor size for motor couplings and a selection for every other
            // accessory kind.
            if (Input.Acc_Kind == enAccKind.MotorCoupl)
                cell.Text1 = DataBase.Token("Acc_CPMotorsize", this.Options.Lang);
            else
                cell.Text1 = DataBase.Token("GLOB_Auswahl", this.Options.Lang);
            cell.Style = "HDLN1_leg";
            row.Add(cell);

            foreach (AccResultList Rl in this.Output.AccRes.ResList)
            {
                // value
                cell = new ResultMatrixCell();
                cell.Style = "HDLN1";
                // The values follow the same choice as the label: MotorSize for motor couplings,
                // Type otherwise.
                if (Input.Acc_Kind == enAccKind.MotorCoupl)
                    cell.Text1 = Rl.MotorSize;
                else
                    cell.Text1 = Rl.Type;
                row.Add(cell);

            }

            // add row to result matrix
            Output.ResMatrix.Mx.Add(row);


            if (this.Input.Acc_Kind == enAccKind.ExtFrequInverter)
            {
                // The compressor frequency row is added only for external frequency inverters.
                row = new List<ResultMatrixCell>();

                // empty cell
                cell = new ResultMatrixCell();
                row.Add(cell);

                // name for inverter frequency
                cell = new ResultMatrixCell();
                cell.Text1 = DataBase.Token("FLH_ComprFreq", this.Options.Lang) + ": ";
                cell.Style = "HDLN2_leg";
                row.Add(cell);

                foreach (AccResultList Rl in this.Output.AccRes.ResList)
                {
                    cell = new ResultMatrixCell();
                    cell.Style = "HDLN2";
                    // EFI_CompFreq is placed as text as it stands, without unit formatting.
                    cell.Text1 = Rl.EFI_CompFreq;
                    row.Add(cell);
                }

                // add row to result matrix
                Output.ResMatrix.Mx.Add(row);
            }


            // Recommended op. point
            //
            row = new List<ResultMatrixCell>();

            // emtpy cell
            cell = new ResultMatrixCell();
            row.Add(cell);

            cell = new ResultMatrixCell();
            // The label comes from the "ACC_RecomOpPoint" token with a colon appended, like the
            // other label cells.
            cell.Text1 = DataBase.Token("ACC_RecomOpPoint", this.Options.Lang) + ": ";
            row.Add(cell);

            foreach (AccResultList Rl in this.Output.AccRes.ResList)
            {
                cell = new ResultMatrixCell();
                // RecommOpPoint is one-based and is passed zero-based to IndexToLetterString. A CR
                // step above 1 adds a suffix: step 2 appends " (CR2)", while step 1 adds nothing.
                cell.Text1 = Converter.IndexToLetterString(Rl.RecommOpPoint - 1) + (Rl.RecommCRStepNo > 1 ? " (CR" + Rl.RecommCRStepNo.ToString() + ")" : "");
                row.Add(cell);
            }

            // add row to result matrix
            Output.ResMatrix.Mx.Add(row);


            // Selected op. point
            //
            row = new List<ResultMatrixCell>();

            // emtpy cell
            cell = new ResultMatrixCell();
            row.Add(cell);

            cell = new ResultMatrixCell();
            // This row uses the same layout as the recommended op point row, but reads the
            // selected op point and CR step.
            cell.Text1 = DataBase.Token("ACC_SelOpPoint", this.Options.Lang) + ": ";
            row.Add(cell);

            foreach (AccResultList Rl in this.Output.AccRes.ResList)
            {
                cell = new ResultMatrixCell();
                // When no op point was selected (OppointNo 0 or less) the recommended op point is
                // shown instead. The CR suffix still comes from CRStepNo, not RecommCRStepNo.
                string opPoint = (Rl.OppointNo > 0) ? Converter.IndexToLetterString(Rl.OppointNo - 1) : Converter.IndexToLetterString(Rl.RecommOpPoint - 1);
                cell.Text1 = opPoint + (Rl.CRStepNo > 1 ? " (CR" + Rl.CRStepNo.ToString() + ")" : "");
                row.Add(cell);
            }

            // add row to result matrix
            Output.ResMatrix.Mx.Add(row);

        }

        // -----------------------------------------------------------
        // Create result matrix line for each op point, row-wise (old Asercom.exe)
        // for accessories if output tokens are defined in .access file (group-name=Output)
        // -----------------------------------------------------------
        public virtual void GetResultMatrixAcc_Row(string tok, string tok2="")
        {
            // call overloaded method with accessory result list of calculation object
            GetResultMatrixAcc_Row(tok, tok2, Output.AccRes.ResList);
        }

    }
}
