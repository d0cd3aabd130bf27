/*
 * Builds lookup lists and result-matrix header rows for a calculation object, taking its settings
 * from this.Input and this.Options. GetTechDocuList queries the product table for the given type
 * names and collects document numbers from per-row document columns and document groups. It then
 * resolves each number through a DocuPool into keyed rows, adding a title row for each sort group.
 * GetAccTypeList picks one SQL query per accessory kind and turns the rows into key/label pairs,
 * and GetCurrents runs up to three motor lookups before formatting electrical values, falling back
 * to "--". GetResultMatrix_Head dispatches to a standard or a parallel header builder; both reset
 * resmxrowcnt and append rows to Output.ResMatrix.Mx, with one cell per CalcResList entry.
 */
namespace Tordalio
{
    using System;
    using System.Collections.Generic;

    using GalreVel;

    using BelraNex;

    using PdfSharpCore;
    using PdfSharpCore.Pdf;



    /// <summary>
    /// class CalculationBase.
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    public partial class CalculationBase : IDisposable
    {
        /// <summary>
        /// Gets the tech docu list.
        /// </summary>
        /// <param name="types">The types.</param>
        /// <returns>TechDocuResultList.</returns>
        public virtual TechDocuResultList GetTechDocuList(SortedDictionary<string, string> types)
        {
            // The result stays empty and is returned as is when types has no entries, the pool
            // table is empty, or no document groups exist.
            var res = new TechDocuResultList();

            if (types.Count > 0)
            {
                // The pool instance is kept because it also resolves every collected document
                // number into versions further down.
                var docupool = new DocuPool();
                var docutable = docupool.Load(this.Options.CountryCode);

                // The groups are looked up below by upper-cased group name. Each hit yields a list
                // of entries that are treated like document column values.
                var docgroups = DocuPool.DocuGroups;

                if (docutable.Count > 0 && docgroups.Set.Count > 0)
                {
                    // Both lists are shared across every product row. Group names gathered from
                    // earlier rows are therefore walked again for each later row.
                    var docnrlist = new List<string>();
                    var docgrplist = new List<string>();

                    // The edition code comes from country group, user group and country code. The
                    // query below compares it with the edition and notedition columns.
                    var edition = Converter.EditionDLL(this.Options.CountryGroup, this.Options.UserGroup, this.Options.CountryCode);

                    //  get type rows
                    var where = "";
                    // Each type key gets its own named parameter, @type0, @type1 and so on, so the
                    // type names themselves are never concatenated into the SQL text.
                    var parameters = new Dictionary<string, object>();
                    var pidx = 0;
                    foreach (var item in types)
                    {
                        var pname = "@type" + pidx.ToString();
                        pidx++;
                        parameters.Add(pname, item.Key);
                        where += (where == "" ? "" : " OR ") + " (name0=" + pname + " OR name8=" + pname + " OR name9=" + pname + ") ";
                    }

                    // A row must match one of the types, have no edition or the current edition,
                    // not carry the current edition in notedition, and have software set to '1'.
                    var sql = " SELECT *" +
                              " FROM product" +
                              " where " +
                              " (" + where + ")" +
                              " AND " +
                              "   (" +
                              "    (edition is null)" +
                              "    OR" +
                              " (edition = '" + edition.ToString() + "')" +
                              "    )" +
                              " AND " +
                              "   (" +
                              "    (notedition is null)" +
                              "    OR" +
                              " (notedition not like '" + edition.ToString() + "')" +
                              "    )" +
                              " AND " +
                              "    software LIKE '1'" +
                              "";

                    var sdb = new SqlDataBase();
                    var sdbr = sdb.SqlQuery(sql, parameters);
                    // When the query fails, no numbers are collected, and the loop over docnrlist
                    // further down runs over an empty list.
                    if (sdbr.Success)
                    {
                        foreach (var odr in sdbr.Data)
                        {
                            // Each document column's text is handed to SplitAndAddDocs, which
                            // appends into docnrlist through the ref parameter.
                            this.SplitAndAddDocs(odr["docp50"].s, ref docnrlist);
                            this.SplitAndAddDocs(odr["docp60"].s, ref docnrlist);
                            this.SplitAndAddDocs(odr["docb"].s, ref docnrlist);
                            this.SplitAndAddDocs(odr["doch"].s, ref docnrlist);
                            this.SplitAndAddDocs(odr["doce"].s, ref docnrlist);
                            this.SplitAndAddDocs(odr["docc"].s, ref docnrlist);
                            this.SplitAndAddDocs(odr["docv"].s, ref docnrlist);
                            this.SplitAndAddDocs(odr["docw"].s, ref docnrlist);
                            this.SplitAndAddDocs(odr["doci"].s, ref docnrlist);

                            // The row's document group names go into the separate group list
                            // rather than into the document numbers.
                            this.SplitAndAddDocs(odr["docgrp"].s, ref docgrplist);

                            // OmusVariant is mapped to Omus so that both share one module group,
                            // named "MOD" plus the enum's integer value.
                            var mid = this.Input.ModulID == enModulID.OmusVariant ? enModulID.Omus : this.Input.ModulID;
                            // This name is added once per product row, so docgrplist can hold the
                            // same module group several times when several rows match.
                            docgrplist.Add($"MOD{(int)mid}");

                            foreach (var grp in docgrplist)
                            {
                                var a = new List<string>();
                                try
                                {
                                    // Any exception from the lookup, for example from a null group
                                    // name, is swallowed and leaves a as the empty list. A lookup
                                    // that yields no list is handled by the null check below.
                                    _ = docgroups.Set.TryGetValue(grp.ToUpper(), out a);
                                }
                                catch (Exception)
                                {
                                }
                                if (a != null)
                                {
                                    foreach (var docg in a)
                                    {
                                        // Entries of a matched group go through SplitAndAddDocs
                                        // exactly like the document column values.
                                        this.SplitAndAddDocs(docg, ref docnrlist);
                                    }
                                }
                            }
                        }
                    }

                    // Sorting makes the pool lookups, and so the order of insertion into res.Data,
                    // follow document-number order.
                    docnrlist.Sort();

                    // The same fixed query string is passed to every pool lookup below.
                    var utmCode = "utm_source=TordalioSW&utm_campaign=pdf&utm_medium=Verweis";

                    foreach (var docnr in docnrlist)
                    {
                        // One document number can resolve to several versions for the chosen
                        // language, unit system and country code, and all of them are added.
                        var doculist = docupool.SelectDocuVersionFromPool(docnr, this.Options.Lang, this.Options.UnitSystem, this.Options.CountryCode, utmCode, true);

                        for (var j = 0; j < doculist.Count; j++)
                        {
                            var data = doculist[j];
                            var minorgrp = data.minorgrp;
                            // Any minor group without an entry in DocuPool.DocuOrder falls into
                            // sort value 99.
                            var sort = 99;

                            if (DocuPool.DocuOrder.ContainsKey(minorgrp))
                            {
                                sort = DocuPool.DocuOrder[minorgrp];
                            }
                            // The key starts with the two-digit sort value and three spaces, so
                            // sort value 3 gives "03   ". Appending docucode and the version index
                            // j gives every version of a document its own key.
                            var skey = sort.ToString("00") + "   ";
                            res.Data.Add(skey + data.docucode + j, data);

                            // The title key shares the two-digit prefix with its group's
                            // documents. Only the first document seen for a sort value creates it,
                            // so minor groups sharing a sort value, including all unlisted ones at
                            // 99, get a single heading named after the first of them.
                            var skeyhead = skey + "11111Title";
                            if (!res.Data.ContainsKey(skeyhead))
                            {
                                var headln = new TechDocuResultList.datarow();
                                headln.isheadln = true;
                                // The heading text is the language token "GLOB_Doku_" followed by
                                // the minor group.
                                headln.headlntitle = DataBase.Token("GLOB_Doku_" + data.minorgrp, this.Options.Lang);
                                res.Data.Add(skeyhead, headln);
                            }
                        }
                    }
                }
            }

            return res;
        }


        public virtual Dictionary<string, string> GetAccKindList()
        {
            // This virtual hook returns an empty dictionary here.
            return new Dictionary<string, string>();
        }


        /// <summary>
        /// Gets the accumulator bank compressor count list.
        /// </summary>
        /// <returns>System.Collections.Generic.Dictionary{System.String, System.String}.</returns>
        public virtual Dictionary<string, string> GetAccCompCountList()
        {
            var res = new Dictionary<string, string>();

            // The keys and values are identical, "1" through "6".
            for (var i = 1; i < 7; i++)
            {
                res.Add(i.ToString(), i.ToString());
            }

            // Besides building the list, this resets an out-of-range Acc_CompCount to 1. For
            // example, 0 or 7 both become 1.
            if (this.Input.Acc_CompCount < 1 || this.Input.Acc_CompCount > 6)
            {
                this.Input.Acc_CompCount = 1;
            }

            return res;
        }


        /// <summary>
        /// Gets the accessory type list.
        /// </summary>
        /// <returns>System.Collections.Generic.Dictionary{System.String, System.String}.</returns>
        public virtual Dictionary<string, string> GetAccTypeList()
        {
            var res = new Dictionary<string, string>();
            // The empty key labelled "Auto" always comes first. It stays available when no query
            // applies or the query fails.
            res.Add("", "Auto");

            var sql = "";
            // freq changes only for motor couplings, where it feeds both the query and every label
            // that is built.
            var freq = "50 Hz";
            // parameters stays null for every kind except MotorCoupl, the only query that binds a
            // value.
            Dictionary<string, object> parameters = null;

            // The receiver queries filter on comprkind and require 'X' in the refrigerant column
            // whose name this.Ref builds from the chosen refrigerant.
            if (this.Input.Acc_Kind == enAccKind.LiqReceiverHoriz)
            {
                sql = " SELECT *" +
                      " FROM product" +
                      " WHERE " +
                      " modul LIKE 'ACC'" +
                      " AND " +
                      "   comprkind LIKE 'HORIZ'" +
                      " AND " +
                      "   " + this.Ref(this.Input.Refrigerant, false) + " like 'X'" +
                      " AND " +
                      "    software LIKE '1'" +
                      " ORDER BY comprid ";
            }

            // This query is the same as the horizontal receiver query, apart from comprkind VERT.
            if (this.Input.Acc_Kind == enAccKind.LiqReceiverVert)
            {
                sql = " SELECT *" +
                      " FROM product" +
                      " WHERE " +
                      " modul LIKE 'ACC'" +
                      " AND " +
                      "   comprkind LIKE 'VERT'" +
                      " AND " +
                      "   " + this.Ref(this.Input.Refrigerant, false) + " like 'X'" +
                      " AND " +
                      "    software LIKE '1'" +
                      " ORDER BY comprid ";
            }

            if (this.Input.Acc_Kind == enAccKind.OilSepar)
            {
                // Oil separators ignore the refrigerant except for R290, which selects series OA-A
                // instead of OA.
                if (this.Input.Refrigerant == enRef.R290)
                {
                    sql = " SELECT *" +
                " FROM product" +
                " WHERE " +
                " modul LIKE 'ACC'" +
                " AND " +
                "   (series LIKE 'OA-A')" +
                " AND " +
                "    software LIKE '1'" +
                " ORDER BY comprid ";
                }
                else
                {
                    sql = " SELECT *" +
                          " FROM product" +
                          " WHERE " +
                          " modul LIKE 'ACC'" +
                          " AND " +
                          "   (series LIKE 'OA')" +
                          " AND " +
                          "    software LIKE '1'" +
                          " ORDER BY comprid ";
                }
            }

            // Motor couplings read the cpalloc table instead of product and list motor powers
            // rather than names.
            if (this.Input.Acc_Kind == enAccKind.MotorCoupl)
            {
                var type = this.Input.ComprType;
                // For module OS, the compressor type collapses to a family name when "53", "74" or
                // "85" occurs after its first character. The checks run in order, so the last
                // match wins. For example, a type with "74" at index 3 becomes "OS.74".
                if (this.Input.ModulID == enModulID.OS)
                {
                    if (type.IndexOf("53") > 0)
                    {
                        type = "OS.53";
                    }
                    if (type.IndexOf("74") > 0)
                    {
                        type = "OS.74";
                    }
                    if (type.IndexOf("85") > 0)
                    {
                        type = "OS.85";
                    }
                }

                // A motor speed of 1750 or a compressor speed of 3500 switches to "60 Hz". All
                // other speeds keep "50 Hz".
                if (this.Input.MotorRPM == 1750f || this.Input.ComprRPM == 3500)
                {
                    freq = "60 Hz";
                }

                parameters = new Dictionary<string, object>();
                // Only the type is bound as a parameter; the module and the frequency are written
                // into the SQL text.
                parameters.Add("@type", type);

                sql = " SELECT *" +
                      " FROM cpalloc" +
                      " WHERE " +
                      " modul LIKE '" + this.Input.ModulID + "'" +
                      " AND " +
                      "   type LIKE @type" +
                      " AND " +
                      "   speed LIKE '" + freq + "' ";
            }

            // Air oil coolers use series OCA for every refrigerant.
            if (this.Input.Acc_Kind == enAccKind.OilCoolerAir)
            {
                sql = " SELECT *" +
                      " FROM product" +
                      " WHERE " +
                      " modul LIKE 'ACC'" +
                      " AND " +
                      "   series LIKE 'OCA'" +
                      " AND " +
                      "    software LIKE '1'" +
                      " ORDER BY comprid ";
            }

            if (this.Input.Acc_Kind == enAccKind.OilCoolerWater)
            {
                // Water oil coolers use series OCW-A for R290 and OCW for all other refrigerants.
                if (this.Input.Refrigerant == enRef.R290)
                {
                    sql = " SELECT *" +
                          " FROM product" +
                          " WHERE " +
                          " modul LIKE 'ACC'" +
                          " AND " +
                          "   series LIKE 'OCW-A'" +
                          " AND " +
                          "    software LIKE '1'" +
                          " ORDER BY comprid ";
                }
                else
                {
                    sql = " SELECT *" +
                          " FROM product" +
                          " WHERE " +
                          " modul LIKE 'ACC'" +
                          " AND " +
                          "   series LIKE 'OCW'" +
                          " AND " +
                          "    software LIKE '1'" +
                          " ORDER BY comprid ";
                }
            }

            // Kinds that match none of the branches leave sql empty, so only the "Auto" entry is
            // returned.
            if (sql != "")
            {
                var sdb = new SqlDataBase();
                var sdbr = sdb.SqlQuery(sql, parameters);

                if (sdbr.Success)
                {
                    foreach (var odr in sdbr.Data)
                    {
                        if (this.Input.Acc_Kind == enAccKind.MotorCoupl)
                        {
                            // The columns motor01 to motor09 are read, and values of zero or below
                            // are skipped. A value of 7500 gives key "7500" and label "7.5 kW (50
                            // Hz)".
                            for (var i = 1; i < 10; i++)
                            {
                                var p = odr["motor0" + i.ToString()].i;
                                if (p > 0)
                                {
                                    var m = (p / 1000.0).ToString("0.0") + " kW (" + freq + ")";
                                    // Dictionary.Add requires each power value, and each name0
                                    // below, to be unique across all returned rows.
                                    res.Add(p.ToString(), m);
                                }
                            }
                        }
                        else
                        {
                            // Every other kind lists products by name0, which serves as both key
                            // and label.
                            var txt = odr["name0"].s;
                            res.Add(txt, txt);
                        }
                    }
                }
            }

            // A null Acc_Type is turned into "", which matches the "Auto" key added at the start.
            if (string.IsNullOrEmpty(this.Input.Acc_Type))
            {
                this.Input.Acc_Type = "";
            }

            return res;
        }


        /// <summary>
        /// Determines whether [is acc modul visible] [the specified acckind].
        /// </summary>
        /// <param name="acckind">The acckind.</param>
        /// <returns><c>true</c> if [is acc modul visible] [the specified acckind]; otherwise, <c>false</c>.</returns>
        public virtual bool IsAccModulVisible(enAccKind acckind)
        {
            // Every kind is visible in this base version.
            return true;
        }


        /// <summary>
        /// Determines whether [is acc modul enabled] [the specified acckind].
        /// </summary>
        /// <param name="acckind">The acckind.</param>
        /// <returns><c>true</c> if [is acc modul enabled] [the specified acckind]; otherwise, <c>false</c>.</returns>
        public virtual bool IsAccModulEnabled(enAccKind acckind)
        {
            // Every kind is enabled in this base version.
            return true;
        }


        /// <summary>
        /// Gets the currents.
        /// </summary>
        /// <param name="comprdata">The comprdata.</param>
        /// <returns>GetCurrentsResult.</returns>
        public virtual GetCurrentsResult GetCurrents(ref ComprDataResult comprdata)
        {
            var res = new GetCurrentsResult();
            string sval;
            string svaly;

            // comprdata starts with the motor ID, design and voltage from the input. Only
            // successful lookups below overwrite these values.
            comprdata.DataOfNumber = this.Input.MotorID;
            comprdata.DataOfDesign = this.Input.MotorDesign;
            comprdata.DataOfOpVolt = this.Input.MotorVoltage;

            var error = 0;

            // sbnp is the main technical-data lookup. Its type and edition are set before
            // Input_Number, as set up by its constructor, is checked.
            var sbnp = new BNP_TechDataS(this.Input, this.Options);
            sbnp.Input_Typ = comprdata.Type;
            sbnp.input_Edition = Converter.EditionDLL(this.Options.CountryGroup, this.Options.UserGroup, this.Options.CountryCode);

            // Only motor numbers 100, 200, 300 or 400 go through the extra lookups. Any other
            // number goes straight to sbnp.Invoke.
            if (sbnp.Input_Number == 100 || sbnp.Input_Number == 200 || sbnp.Input_Number == 300 || sbnp.Input_Number == 400)
            {
                if (comprdata.Type != null)
                {
                    if (this.Input.ModePAR)
                    {
                        error = 0;
                        var m = new BNP_Motor(this.Input, this.Options);
                        try
                        {
                            error = m.Invoke();
                        }
                        catch (Exception)
                        {
                        }

                        // When the motor lookup returns 0, the chained assignments copy its net
                        // number, design and operating voltage into both sbnp and comprdata.
                        if (error == 0)
                        {
                            comprdata.DataOfNumber = sbnp.Input_Number = m.Output.o_Net;
                            comprdata.DataOfDesign = sbnp.Input_Design = m.Output_Design;
                            comprdata.DataOfOpVolt = sbnp.Input_OpVolt = m.Input.i_OpVolt;
                        }
                    }

                    // The number is checked again because the motor step may have replaced it. If
                    // it is still one of the four values, BNP_Standard resolves it from frequency,
                    // type and edition.
                    if (sbnp.Input_Number == 100 || sbnp.Input_Number == 200 || sbnp.Input_Number == 300 || sbnp.Input_Number == 400)
                    {
                        var sb = new BNP_Standard();

                        sb.Input_Freq = this.Input.PowerFrequence;
                        sb.Input_Typ = comprdata.Type;
                        sb.input_Edition = Converter.EditionDLL(this.Options.CountryGroup, this.Options.UserGroup, this.Options.CountryCode);

                        try
                        {
                            error = sb.Invoke();
                        }
                        catch (Exception)
                        {
                            // An exception becomes a distinct nonzero code, so the standard
                            // outputs are not copied and sbnp keeps its current inputs.
                            error = -999989;
                        }
                        if (error == 0)
                        {
                            sbnp.Input_Number = sb.Output_Number;
                            sbnp.Input_Design = sb.Output_Design;
                            sbnp.Input_OpVolt = sb.Output_OpVolt;

                            comprdata.DataOfNumber = sb.Output_Number;
                            comprdata.DataOfDesign = sb.Output_Design;
                            comprdata.DataOfOpVolt = sb.Output_OpVolt;
                        }
                    }
                }

            }

            try
            {
                error = sbnp.Invoke();
            }
            catch (Exception)
            {
                // Any nonzero result, including this code for an exception, sends control to the
                // branch that fills every field with "--".
                error = -999988;
            }
            if (error == 0)
            {
                sval = "";

                // This switch reads comprdata.DataOfDesign, which holds either the resolved design
                // or Input.MotorDesign. Dreieck gives "D-3-", Stern "Y-3-", PW "PW-3-", Asynchron
                // and PM "-3-", and anything else "-".
                switch (comprdata.DataOfDesign)
                {
                    case enMotorWindingType.Dreieck:
                        sval = "D-3-";
                        break;

                    case enMotorWindingType.Stern:
                        sval = "Y-3-";
                        break;

                    case enMotorWindingType.PW:
                        sval = "PW-3-";
                        break;

                    case enMotorWindingType.Asynchron:
                    case enMotorWindingType.PM:
                        sval = "-3-";
                        break;

                    default:
                        sval = "-";
                        break;
                }
                // For example, Output_VR "380-420" with Dreieck gives "380-420V D-3-" followed by
                // the frequency text from Converter.PowerFreq.
                res.VoltRange = sbnp.Output_VR + "V " + sval + Converter.PowerFreq(this.Input.PowerFrequence);

                //  start current
                sval = "";
                // With an empty Output_SCy only Output_SCyy is shown. Otherwise both are joined as
                // "SCy / SCyy".
                if (sbnp.Output_SCy == "")
                {
                    sval = sbnp.Output_SCyy;
                }
                else
                {
                    sval = sbnp.Output_SCy;
                    svaly = sbnp.Output_SCyy;
                    sval = sval + " / " + svaly;
                }

                res.StartCurr = sval;

                //  working current
                sval = sbnp.Output_WC;
                res.WorkCurr = sval;

                //  winding relation
                switch (sbnp.Output_WR)
                {
                    case 1:
                        res.WindRel = "50/50";
                        break;

                    case 2:
                        res.WindRel = "60/40";
                        break;

                    default:
                        res.WindRel = "--";
                        break;
                }

                //  MCC
                if (sbnp.Output_MCC != "")
                {
                    res.MaxContCurr = sbnp.Output_MCC;
                }
                else
                {
                    res.MaxContCurr = "--";
                }

                // RLA acc to miniservice 14
                if (sbnp.Output_RLA14 != "")
                {
                    res.RLA14 = sbnp.Output_RLA14;
                }
                else
                {
                    res.RLA14 = "--";
                }

                // RLA acc to miniservice 15
                if (sbnp.Output_RLA15 != "")
                {
                    res.RLA15 = sbnp.Output_RLA15;
                }
                else
                {
                    res.RLA15 = "--";
                }
            }
            else
            {
                res.WorkCurr = "--";
                res.StartCurr = "--";
                res.VoltRange = "--";
                res.WindRel = "--";
                res.MaxContCurr = "--";
                res.RLA14 = "--";
                res.RLA15 = "--";
            }

            return res;
        }


        /// <summary>
        /// Gets the normen.
        /// </summary>
        /// <returns>List of Strings.</returns>
        public virtual List<string> GetNormen()
        {
            // This virtual hook returns an empty list here.
            return new List<string>();
        }


        /// <summary>
        /// Gets the result matrix head.
        /// </summary>
        public virtual void GetResultMatrix_Head()
        {
            // Any one of the four modes selects the parallel layout. Without any of them, the
            // standard layout is used.
            if (this.Input.ModePAR || this.Input.ModeEER || this.Input.ModeACP || this.Input.ModeCO2)
            {
                this.GetResultMatrix_Head_Parallel();
            }
            else
            {
                this.GetResultMatrix_Head_Standard();
            }
        }


        /// <summary>
        /// Gets the result matrix head standard.
        /// </summary>
        public virtual void GetResultMatrix_Head_Standard()
        {
            // The row counter is reset, but Mx is not cleared, so the header rows are appended
            // after whatever rows it already holds.
            this.resmxrowcnt = 0;
            var cell = new List<ResultMatrixCell>();

            var ccel = new ResultMatrixCell();

            //  row 1
            if (!this.Input.Flags_PreselCapa)
            {
                if (this.Input.ComprList.Count > 0)
                {
                    var idx = this.Input.ComprList.FindIndex(typ => typ == this.Input.ComprType);
                    if (idx < this.Input.ComprList.Count - 1)
                    {
                        ccel = new ResultMatrixCell
                        {
                            Special = "TYPVORG_GR",
                            Link = this.Input.ComprList[idx + 1]
                        };
                    }
                }
            }
            cell.Add(ccel);

            ccel = new ResultMatrixCell();
            // The legend cell takes its text token from the module: LH and ZystemsTandem share
            // one, while WV and Octans each have their own.
            if (this.Input.ModulID == enModulID.LH || this.Input.ModulID == enModulID.ZystemsTandem)
            {
                ccel.Text1 = DataBase.Token("FLH_Typ", this.Options.Lang);
            }
            else if (this.Input.ModulID == enModulID.WV)
            {
                ccel.Text1 = DataBase.Token("FWV_Typ", this.Options.Lang);
            }
            else if (this.Input.ModulID == enModulID.Octans)
            {
                ccel.Text1 = DataBase.Token("labRGModel", this.Options.Lang);
            }
            else
            {
                ccel.Text1 = DataBase.Token("PAR_outCompr", this.Options.Lang);
            }
            ccel.Style = "HDLN1_leg";
            cell.Add(ccel);

            foreach (var odr in this.Output.CalcResList)
            {
                ccel = new ResultMatrixCell();
                ccel.Style = "HDLN1";
                // With preselection, every column header links to its type through ComprTypeInt,
                // extended by fields separated by "|".
                if (this.Input.Flags_PreselCapa)
                {
                    ccel.Text1 = this.GetComprDisplayName(odr);
                    ccel.Special = "TYPVORG";
                    ccel.Link = odr.ComprTypeInt;
                    if (this.Input.ModulID == enModulID.WV)
                    {
                        // For WV, the pass count and the volume flow are appended, so "T|2|1.5" is
                        // possible. The "#" format prints an empty field for zero.
                        ccel.Link += "|" + odr.PassCnt.ToString("#") + "|" + odr.VolFlow.ToString("#.###");
                    }
                    // Only these module and power-control combinations append the inverter
                    // frequency as one more field.
                    if ((this.Input.ModulID == enModulID.Omutec
                            && (this.Input.PowerCtrlType == enPowCtrlType.FIExternal || this.Input.PowerCtrlType == enPowCtrlType.FIInternal))
                        || (this.Input.ModulID == enModulID.Hybreed && this.Input.PowerCtrlType == enPowCtrlType.FIExternal)
                        || (this.Input.ModulID == enModulID.Hybreed_BOT && this.Input.PowerCtrlType == enPowCtrlType.FIExternal)
                        || (this.Input.ModulID == enModulID.Tandem && this.Input.PowerCtrlType == enPowCtrlType.FIExternal)
                        || ((this.Input.ModulID == enModulID.LH && this.Input.Series == enSeries.LH_LHV)
                            || (this.Input.ModulID == enModulID.Omus && (this.Input.Series == enSeries.OMSK || this.Input.Series == enSeries.Omus610)))
                        )
                    {
                        ccel.Link += "|" + odr.FCFrequence.ToString("#");
                    }
                }
                else if (odr.CRStepNo == 1)
                {
                    ccel.Text1 = this.GetComprDisplayName(odr);
                }

                // Octans always shows the raw ComprType, whatever the branches above set.
                if (this.Input.ModulID == enModulID.Octans)
                {
                    ccel.Text1 = odr.ComprType;
                }
                cell.Add(ccel);
            }

            // The closing DOWNLD cell gives this row N+3 cells for N results: navigation, legend,
            // the N result cells and the download cell.
            ccel = new ResultMatrixCell
            {
                Style = "",
                Special = "DOWNLD"
            };
            cell.Add(ccel);

            this.Output.ResMatrix.Mx.Add(cell);

            //  row 2
            cell = new List<ResultMatrixCell>();

            // The second row's first cell links to the previous entry in ComprList, and only when
            // the current type exists and is not the first entry.
            ccel = new ResultMatrixCell();
            if (!this.Input.Flags_PreselCapa)
            {
                if (this.Input.ComprList.Count > 0)
                {
                    var idx = this.Input.ComprList.FindIndex(typ => typ == this.Input.ComprType);
                    if (idx > 0)
                    {
                        ccel.Special = "TYPVORG_KL";
                        ccel.Link = this.Input.ComprList[idx - 1];
                    }
                }
            }
            cell.Add(ccel);
            // For Octans the second row holds only this navigation cell.
            if (this.Input.ModulID != enModulID.Octans)
            {
                ccel = new ResultMatrixCell();
                // The legend shows passes for WV, frequency when an inverter is present, and
                // otherwise capacity steps, with a separate token for OS.
                if (this.Input.ModulID == enModulID.WV)
                {
                    ccel.Text1 = DataBase.Token("FWV_Pass", this.Options.Lang);
                }
                else if (this.Input.FCType != enFCType.WithoutFC)
                {
                    ccel.Text1 = DataBase.Token("FLH_ComprFreq", this.Options.Lang);
                }
                else
                {
                    ccel.Text1 = DataBase.Token(this.Input.ModulID == enModulID.OS ? "PAR_CapStepsOS" : "PAR_CapSteps", this.Options.Lang);
                }
                ccel.Style = "HDLN2_leg";
                cell.Add(ccel);

                foreach (var odr in this.Output.CalcResList)
                {
                    ccel = new ResultMatrixCell();
                    if (this.Input.ModulID == enModulID.WV)
                    {
                        // WV shows the pass count, and other modules show the CRStep text.
                        ccel.Text1 = odr.PassCnt.ToString("#");
                    }
                    else
                    {
                        ccel.Text1 = odr.CRStep;
                    }
                    ccel.Style = "HDLN2";

                    cell.Add(ccel);
                }
            }

            this.Output.ResMatrix.Mx.Add(cell);
        }


        /// <summary>
        /// Gets the result matrix head parallel.
        /// </summary>
        public virtual void GetResultMatrix_Head_Parallel()
        {
            // The first parallel row starts with two empty cells. After them, only system columns,
            // those with CircleNo 0, get an operating-point label.
            this.resmxrowcnt = 0;
            var cell = new List<ResultMatrixCell>();

            var ccel = new ResultMatrixCell();
            cell.Add(ccel);

            ccel = new ResultMatrixCell();
            cell.Add(ccel);

            var jc = 0;
            foreach (var odr in this.Output.CalcResList)
            {
                ccel = new ResultMatrixCell();
                if (odr.CircleNo == 0)
                {
                    if (this.Input.ModeEER)
                    {
                        // In EER mode the label comes from OppointNo: 1 gives 100%, 2 gives 75%, 3
                        // gives 50% and 4 gives 25%, because the "0%" format multiplies by 100.
                        ccel.Text1 = (1.0 - ((odr.OppointNo - 1) * 0.25)).ToString("0%");
                    }
                    else if (this.Input.ModeCO2)
                    {
                        ccel.Text1 = "";
                    }
                    else
                    {
                        // Otherwise the label comes from IndexToLetterString with the zero-based
                        // point index.
                        ccel.Text1 = Converter.IndexToLetterString(odr.OppointNo - 1);
                    }
                    // Points with an error, and every point in ACP mode, get OPNCLS0; all others
                    // get OPNCLS.
                    if (odr.ErrorNr < 0 || this.Input.ModeACP)
                    {
                        ccel.Special = "OPNCLS0";
                    }
                    else
                    {
                        ccel.Special = "OPNCLS";
                    }
                    // jc counts every result, not just system columns, so the link equals the
                    // column position after the two leading cells.
                    ccel.Link = jc.ToString();
                    ccel.Style = "OPPOINT";
                }
                cell.Add(ccel);
                jc++;
            }
            this.Output.ResMatrix.Mx.Add(cell);

            // CO2 mode skips both temperature rows.
            if (!this.Input.ModeCO2)
            {
                cell = new List<ResultMatrixCell>();

                ccel = new ResultMatrixCell();
                cell.Add(ccel);
                ccel = new ResultMatrixCell();
                ccel.Text1 = DataBase.Token("GLOB_TTo", this.Options.Lang);
                ccel.Style = "STD_leg";
                cell.Add(ccel);

                foreach (var odr in this.Output.CalcResList)
                {
                    ccel = new ResultMatrixCell();

                    if (odr.CircleNo == 0)
                    {
                        if (this.Input.ModeCO2)
                        {
                            ccel.Text1 = this.ResDbl(this.Input.Temp0, enUnits.T, false);
                        }
                        else
                        {
                            // OppointNo is used 1-based, so it must lie between 1 and the number
                            // of entries in SelPerOpPoints.
                            ccel.Text1 = this.ResDbl(this.Input.SelPerOpPoints[odr.OppointNo - 1].Temp0, enUnits.T, false);
                        }

                        // Text2 takes the unit label for enUnits.Q, in IP form when the unit
                        // system is IP.
                        ccel.Text2 = Converter.Units(enUnits.Q, this.Options.UnitSystem == enUnitSystem.IP);
                    }
                    cell.Add(ccel);
                }
                this.Output.ResMatrix.Mx.Add(cell);
            }

            if (!this.Input.ModeCO2)
            {
                cell = new List<ResultMatrixCell>();
                ccel = new ResultMatrixCell();
                cell.Add(ccel);
                ccel = new ResultMatrixCell();
                // In EER mode the legend names the water temperature for ChillerWC and the ambient
                // temperature otherwise. Outside EER mode it names the condensing temperature.
                if (this.Input.ModeEER)
                {
                    if (this.Input.UsageType == enUsageType.ChillerWC)
                    {
                        ccel.Text1 = DataBase.Token("FWV_TWE", this.Options.Lang);
                    }
                    else
                    {
                        ccel.Text1 = DataBase.Token("FLH_Tamb", this.Options.Lang);
                    }
                }
                else
                {
                    ccel.Text1 = DataBase.Token("GLOB_TTc", this.Options.Lang);
                }
                ccel.Style = "STD_leg";
                cell.Add(ccel);

                foreach (var odr in this.Output.CalcResList)
                {
                    ccel = new ResultMatrixCell();

                    if (odr.CircleNo == 0)
                    {
                        if (this.Input.ModeCO2)
                        {
                            ccel.Text1 = this.ResDbl(this.Input.TempCond, enUnits.T, false);
                        }
                        else
                        {
                            ccel.Text1 = this.ResDbl(this.Input.SelPerOpPoints[odr.OppointNo - 1].TempCA, enUnits.T, false);
                        }
                        ccel.Text2 = Converter.Units(enUnits.Q, this.Options.UnitSystem == enUnitSystem.IP);
                    }
                    cell.Add(ccel);
                }
                this.Output.ResMatrix.Mx.Add(cell);
            }

            //  exclude last row with type selection
            if (this.Input.ModeACP)
            {
                return;
            }

            cell = new List<ResultMatrixCell>();
            ccel = new ResultMatrixCell();
            if (this.Input.ModeACP && !this.Input.Flags_PreselCapa)
            {
                if (this.Input.ComprList.Count > 0)
                {
                    var idx = this.Input.ComprList.FindIndex(typ => typ == this.Input.ComprType);
                    if (idx < this.Input.ComprList.Count - 1)
                    {
                        ccel = new ResultMatrixCell
                        {
                            Special = "TYPVORG_GR",
                            Link = this.Input.ComprList[idx + 1]
                        };
                    }
                }
            }
            cell.Add(ccel);

            ccel = new ResultMatrixCell();
            // The legend token is FLH_Typ for LH and ZystemsTandem, ACP_Typ for ACP, and
            // PAR_outCompr for every other module.
            if (this.Input.ModulID == enModulID.LH || this.Input.ModulID == enModulID.ZystemsTandem)
            {
                ccel.Text1 = DataBase.Token("FLH_Typ", this.Options.Lang);
            }
            else if (this.Input.ModulID == enModulID.ACP)
            {
                ccel.Text1 = DataBase.Token("ACP_Typ", this.Options.Lang);
            }
            else
            {
                ccel.Text1 = DataBase.Token("PAR_outCompr", this.Options.Lang);
            }
            ccel.Style = "HDLN1_leg";
            cell.Add(ccel);

            foreach (var odr in this.Output.CalcResList)
            {
                ccel = new ResultMatrixCell();
                ccel.Style = "HDLN1";
                // System columns show the total token, or the error token with the error style
                // when ErrorNr is negative. Circle columns, those with ComprNo 0, show the circle
                // label with its number.
                if (odr.CircleNo == 0 && !this.Input.ModeACP)
                {
                    ccel.Text1 = DataBase.Token("PAR_Total", this.Options.Lang);
                    if (odr.ErrorNr < 0)
                    {
                        ccel.Text1 = DataBase.Token("PAR_error", this.Options.Lang);
                        ccel.Style = "HDLN1_err";
                    }
                }
                else if (odr.ComprNo == 0)
                {
                    ccel.Text1 = DataBase.Token("PAR_Circle", this.Options.Lang) + " " + odr.CircleNo.ToString();
                    ccel.Style = "HDLN1_circ";
                }
                else
                {
                    // A compressor name appears only at its first step: CRStepNo 1 normally,
                    // CapStepNo 1 in EER mode.
                    if ((!this.Input.ModeEER && odr.CRStepNo == 1) || (this.Input.ModeEER && odr.CapStepNo == 1))
                    {
                        ccel.Text1 = this.GetComprDisplayName(odr);
                    }
                    if (this.Input.ModeACP)
                    {
                        ccel.Special = "TYPVORG";
                        ccel.Link = odr.ComprTypeInt;
                    }
                    if (this.Input.ModeCO2)
                    {
                        // CO2 replaces the text with "#" and the compressor number, for example
                        // "#2".
                        ccel.Text1 = "#" + odr.ComprNo.ToString("0");
                    }
                }
                cell.Add(ccel);
            }

            ccel = new ResultMatrixCell
            {
                Style = "",
                Special = "DOWNLD"
            };
            cell.Add(ccel);

            this.Output.ResMatrix.Mx.Add(cell);

            if (!this.Input.ModeCO2)
            {
                cell = new List<ResultMatrixCell>();

                ccel = new ResultMatrixCell();
                if (this.Input.ModeACP && !this.Input.Flags_PreselCapa)
                {
                    if (this.Input.ComprList.Count > 0)
                    {
                        var idx = this.Input.ComprList.FindIndex(typ => typ == this.Input.ComprType);
                        if (idx > 0)
                        {
                            ccel.Special = "TYPVORG_KL";
                            ccel.Link = this.Input.ComprList[idx - 1];
                        }
                    }
                }
                cell.Add(ccel);

                ccel = new ResultMatrixCell();
                // The legend checks conditions in order: inverter first, then EER, then the ACP
                // variants, then CO2, and finally capacity steps.
                if (this.Input.FCType != enFCType.WithoutFC)
                {
                    ccel.Text1 = DataBase.Token("FLH_ComprFreq", this.Options.Lang);
                }
                else if (this.Input.ModeEER)
                {
                    ccel.Text1 = DataBase.Token("PAR_perfsteps", this.Options.Lang);
                }
                else if (this.Input.ModeACP && this.Input.Flags_PreselCapa)
                {
                    ccel.Text1 = DataBase.Token("ACP_ratio", this.Options.Lang);
                }
                else if (this.Input.ModeACP && !this.Input.Flags_PreselCapa)
                {
                    ccel.Text1 = DataBase.Token(this.Input.ModulID == enModulID.OS ? "GLOB_LeistReglOS" : "GLOB_LeistRegl", this.Options.Lang);
                }
                else if (this.Input.ModeCO2)
                {
                    ccel.Text1 = "NK-Stufe";
                }
                else
                {
                    ccel.Text1 = DataBase.Token(this.Input.ModulID == enModulID.OS ? "PAR_CapStepsOS" : "PAR_CapSteps", this.Options.Lang);
                }
                ccel.Style = "HDLN2_leg";
                cell.Add(ccel);

                // jd counts all results, like jc above, so every toggle link carries its own
                // column index.
                var jd = 0;
                foreach (var odr in this.Output.CalcResList)
                {
                    ccel = new ResultMatrixCell();
                    if (this.Input.ModeACP)
                    {
                        // With preselection, n is the ratio of result capacity to requested
                        // capacity, so 9 against 10 prints "90.0 %". Without it, n is fixed at 100
                        // %.
                        var n = this.Input.Flags_PreselCapa ? odr.Capacity / this.Input.Capacity : 1.0;
                        ccel.Text1 = n.ToString("##0.0 %");
                    }
                    else if (this.Input.ModeCO2)
                    {
                        ccel.Text1 = jd == 0 ? "10°C" : "";
                    }
                    else
                    {
                        ccel.Text1 = this.Input.ModeEER ? odr.CapStep : odr.CRStep;
                    }
                    ccel.Style = "HDLN2";
                    // The style marks system and circle columns first. Only compressor columns at
                    // their first step get a toggle.
                    if (odr.CircleNo == 0)
                    {
                        ccel.Style = "HDLN2_sys";
                    }
                    else if (odr.ComprNo == 0)
                    {
                        ccel.Style = "HDLN2_circ";
                    }
                    else if ((!this.Input.ModeEER && odr.CRStepNo == 1) || (this.Input.ModeEER && odr.CapStepNo == 1))
                    {
                        ccel.Special = "OPNCLS";
                        if (!this.Input.ModeEER)
                        {
                            // Outside EER mode, the toggle is shown closed when the compressor's
                            // selection, found by zero-based compressor index and circle number,
                            // has InclCR false.
                            if (!this.Input.GetSelPerCompr(odr.ComprNo - 1, odr.CircleNo).InclCR)
                            {
                                ccel.Special = "OPNCLS0";
                            }
                        }
                        // In EER mode the first operating point always gets the closed toggle.
                        if (this.Input.ModeEER && odr.OppointNo == 1)
                        {
                            ccel.Special = "OPNCLS0";
                        }

                        ccel.Link = jd.ToString();
                    }
                    cell.Add(ccel);
                    jd++;
                }

                this.Output.ResMatrix.Mx.Add(cell);
            }
        }


        /// <summary>
        /// Gets the result matrix current voltage.
        /// </summary>
        /// <returns>System.String.</returns>
        protected virtual string GetResultMatrixCurrentVoltage()
        {
            string sval = null;

            // With an external inverter running below supply frequency, the voltage is scaled
            // linearly and truncated. For example, 400 V at 35 Hz on a 50 Hz supply gives
            // (int)(400*35/50) = "280".
            if (this.Input.PowerCtrlType == enPowCtrlType.FIExternal)
            {
                var hz = Converter.PowerFreqHz(this.Input.PowerFrequence);
                if (this.Input.FCMotorFrequence < hz)
                {
                    sval = (int)((this.Input.MotorVoltage * (double)this.Input.FCMotorFrequence) / hz) + "";
                }
            }
            // Without scaling, a positive MotorVoltage is used as is. If it is not positive, "400"
            // is used for MotorID 100 and "460" for every other ID.
            if (string.IsNullOrEmpty(sval))
            {
                if (this.Input.MotorVoltage > 0)
                {
                    sval = this.Input.MotorVoltage.ToString();
                }
                else
                {
                    if (this.Input.MotorID == 100)
                    {
                        sval = "400";
                    }
                    else
                    {
                        sval = "460";
                    }
                }
            }

            return sval;
        }
    }
}
