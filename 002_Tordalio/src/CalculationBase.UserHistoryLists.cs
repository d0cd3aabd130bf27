/*
 * Logs a user's calculation inputs to the history store and supplies the option lists and icon
 * states that the input screens are built from. WriteUserHistory reads the current Input and
 * Options and flattens them into an ordered list of display strings. It passes that list, with the
 * event kind, to User.SaveUserHistory. GetIconEnabledStatus decides for each icon, from module,
 * series, current tab and mode flags, whether it can be used. The list builders share one pattern:
 * a Get...List method creates a result object and calls a protected _Fill helper once per offered
 * value with a shared counter, and each helper appends an item and marks it as the new selection
 * when it equals the value held in Input. Many public list getters return an empty result in this
 * base class; they are virtual, so subclasses can supply the entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace Tordalio
{
    using selpercomprdata = CalculationInput.selpercomprdata;
    using selperoppointdata = CalculationInput.selperoppointdata;

    #region CalcBase

    public partial class CalculationBase : IDisposable
    {
        #region UserHistory

        // Abspeichern in Datei von den Benutzerdaten (Log-File schreiben)
        // Dieser Prozess kann von außen kommen, falls der Benutzer einen
        // Kalkulations-Knopf betätigt oder es geht wegen eines totalen Fehlers
        public virtual void WriteUserHistory(enLoggingEvents loggevnt)
        {
            // Kontrolle
            if (      (loggevnt == enLoggingEvents.CALC_SINGLE)
                || (loggevnt == enLoggingEvents.CALC_CAPTAB)
                || (loggevnt == enLoggingEvents.CALC_EER)
                || (loggevnt == enLoggingEvents.CALC_PAR)
                || (loggevnt == enLoggingEvents.CALC_POLYNM)
                || (loggevnt == enLoggingEvents.CALC_SEPR))
            {
                // alle Daten holen

                List<String> hlp = new List<string>();

                // Version
                hlp.Add(Options.UnitSystem.ToString());

                // Modulart
                hlp.Add(Input.ModulID.ToString());

                // Methode
                hlp.Add(Input.Method.ToString());

                // Kältemittel
                hlp.Add(Input.Refrigerant.ToString());

                // Serie
                hlp.Add(Input.Series.ToString());

                // Verdichterausführung
                hlp.Add(Input.ModulID == enModulID.ESC ? Input.ComprKind.ToString() : " -- ");

                // Kälteleistung
                hlp.Add(Input.Flags_PreselCapa ? ResDbl(Input.Capacity, enUnits.Q, true, -1) : " -- ");

                // Verdichtertype
                hlp.Add(!Input.Flags_PreselCapa ? Input.ComprTypeTxt : " -- ");

                // Verdampfungstemperatur
                hlp.Add(ResDbl(Input.Temp0, enUnits.T, false, -1));

                // Verflüssigungstemperatur
                if (Input.OpMode == enOpMode.VELVORA_CO2transcr)
                {
                    // In transcritical CO2 operation the condensing side is logged as a pressure:
                    // the entered CondPress when CondPressManu is set, otherwise the literal
                    // "Auto". Every other operating mode logs the condensing temperature. Each
                    // branch adds exactly one entry, so the positions of all later fields stay the
                    // same.
                    if (Input.CondPressManu)
                        hlp.Add(ResDbl(Input.CondPress, enUnits.p, true, -1));
                    else
                        hlp.Add("Auto");
                }
                else
                    hlp.Add(ResDbl(Input.TempCond, enUnits.T, false, -1));

                // Flüssigkeitstemperatur
                hlp.Add(Input.LiqTempMode.ToString());                      // Modus
                // How the liquid value is logged depends on the subcooling mode. LiquidSubcSC and
                // HSCS_DeltaTEco treat TempLiquid as a temperature difference (dT). HSCS_Auto
                // writes "Auto" without reading it. Any other mode formats it as an absolute
                // temperature. Every case adds one entry, which keeps the list layout fixed.
                switch (Input.LiqTempSubcMode)
                {
                    case enLiqTempSubcMode.LiquidSubcSC: hlp.Add(ResDbl(Input.TempLiquid, enUnits.dT, false, -1)); break;
                    case enLiqTempSubcMode.HSCS_Auto: hlp.Add("Auto"); break;
                    case enLiqTempSubcMode.HSCS_DeltaTEco: hlp.Add(ResDbl(Input.TempLiquid, enUnits.dT, false, -1)); break;
                    default: hlp.Add(ResDbl(Input.TempLiquid, enUnits.T, true, -1)); break;
                }

                // Saugtemperatur
                hlp.Add(Input.SucTempMode.ToString());                      // Modus
                // With suction superheat selected, TempSuction is a difference and uses the dT
                // unit; otherwise it is logged as an absolute suction temperature.
                if (Input.SucTempMode == enSucTempMode.SuctionSuperheat)
                    hlp.Add(ResDbl(Input.TempSuction, enUnits.dT, false, -1));
                else
                    hlp.Add(ResDbl(Input.TempSuction, enUnits.T, true, -1));

                // Nutzbarer Sauggasanteil oder Überhitzung über 0 [K]
                hlp.Add(Input.Flags_UsefulSuperheat ? ResDbl(Input.TempUsefSuperh, enUnits.dT, false, -1) : "100%");

                // Betriebsart
                hlp.Add(Input.OpMode.ToString());

                // Netzfrequenz
                hlp.Add(Input.PowerFrequence.ToString());

                // Motortyp
                hlp.Add(Converter.MotorStr(Input.MotorID, Input.MotorDesign, Input.MotorVoltage, "", Input));

                // FC Motor Frequenz
                hlp.Add(Input.FCType != enFCType.WithoutFC ? ResDbl(Input.FCMotorFrequence, enUnits.Hz, true, -1) : " -- ");

                // Kühlung
                hlp.Add((Input.ModulID == enModulID.HS || Input.ModulID == enModulID.CS) ? Input.CoolingMethod.ToString() : " -- ");

                // T max  Discharge
                hlp.Add(Input.CoolingMethod != enAdditionalCooling.DefaultCooling ? ResDbl(Input.TempMaxDischrg, enUnits.T, true, -1) : " -- ");

                // Schreiben der Daten
                switch (loggevnt)
                {
                    // Single-point and polynomial calculations store only the common fields
                    // collected above.
                    case enLoggingEvents.CALC_SINGLE:
                    case enLoggingEvents.CALC_POLYNM:
                        User.SaveUserHistory(loggevnt, hlp);
                        break;

                    // Capacity tables append two compact fields. The first joins the first three
                    // CapTab_TempCond entries, so that array must hold at least three values; with
                    // 30, 40 and 50 it reads "tc:30/40/50". The second joins the evaporating
                    // start, step and count in that order.
                    case enLoggingEvents.CALC_CAPTAB:
                        hlp.Add("tc:" + Input.CapTab_TempCond[0].ToString() + "/" + Input.CapTab_TempCond[1].ToString() + "/" + Input.CapTab_TempCond[2].ToString());
                        hlp.Add("to:" + Input.CapTab_Temp0_Start.ToString() + "/" + Input.CapTab_Temp0_Step.ToString() + "/" + Input.CapTab_Temp0_Count.ToString());
                        User.SaveUserHistory(loggevnt, hlp);
                        break;

                    // Part-load, EER and SEPR runs append, in this order: the calculation method,
                    // the usage type (empty unless ModeEER is set), both compressor groups, the
                    // operating points and the two temperature differences.
                    case enLoggingEvents.CALC_PAR:
                    case enLoggingEvents.CALC_EER:
                    case enLoggingEvents.CALC_SEPR:
                        // Kalkulationsart
                        hlp.Add(Input.CalcMethod.ToString());

                        // EER-Art
                        hlp.Add(Input.ModeEER ? Input.UsageType.ToString() : "");

                        // Verdichter
                        string c1type = "";
                        string c1incl = "";
                        // The compressor count of the first group is always written. The type and
                        // inclusion strings are built only in ModePAR and stay empty otherwise,
                        // but they are still added so that the number of fields does not change.
                        hlp.Add(Input.NumbOfCompr1.ToString());
                        if (Input.ModePAR)
                            for (int i = 0; i < Input.NumbOfCompr1; i++)
                            {
                                // Group number 1 selects the first compressor group; i runs from 0
                                // to NumbOfCompr1 - 1.
                                selpercomprdata curr = Input.GetSelPerCompr(i, 1);
                                // With preselected capacity each compressor is described by its
                                // share, rounded to a whole percent; otherwise it is described by
                                // its type text. Two compressors with shares 60 and 40 give "60%
                                // 40% ", with a trailing space.
                                if (Input.Flags_PreselCapa)
                                    c1type += curr.Part.ToString("0") + "% ";
                                else
                                    c1type += curr.Ctype + " ";

                                // One mark per compressor, "X " when InclCR is set and "- "
                                // otherwise, so two compressors with only the first included give
                                // "X - ".
                                c1incl += (curr.InclCR ? "X " : "- ");
                            }
                        hlp.Add(c1type);
                        hlp.Add(c1incl);

                        string c2type = "";
                        string c2incl = "";
                        // The second group uses the same layout, read with group number 2.
                        hlp.Add(Input.NumbOfCompr2.ToString());
                        if (Input.ModePAR)
                            for (int i = 0; i < Input.NumbOfCompr2; i++)
                            {
                                selpercomprdata curr = Input.GetSelPerCompr(i, 2);
                                if (Input.Flags_PreselCapa)
                                    c2type += curr.Part.ToString("0") + "% ";
                                else
                                    c2type += curr.Ctype + " ";

                                c2incl += (curr.InclCR ? "X " : "- ");
                            }
                        hlp.Add(c2type);
                        hlp.Add(c2incl);
                    
                        // Teillastpunkte
                        string l = "";
                        string t0 = "";
                        string tc = "";
                        string w = "";

                        // The loop runs to NumbOfOpPoints but reads only indices that exist in
                        // SelPerOpPoints. If the count is larger than the list, the extra points
                        // are skipped and no exception is thrown.
                        for (int i = 0; i < Input.NumbOfOpPoints; i++)
                        {
                            if (Input.SelPerOpPoints.Count > i)
                            {
                                // Each format string adds a literal trailing space, and the
                                // decimal separator follows the current culture. A point with load
                                // 75, Temp0 -10, TempCA 35 and weight 0.25 contributes "75 ",
                                // "-10.0 ", "35.0 " and "0.25 " to the four strings.
                                l += Input.SelPerOpPoints[i].Load.ToString("0 ");
                                t0 += Input.SelPerOpPoints[i].Temp0.ToString("0.0 ");
                                tc += Input.SelPerOpPoints[i].TempCA.ToString("0.0 ");
                                w += Input.SelPerOpPoints[i].Wght.ToString("0.00 ");
                            }
                        }
                        // The four strings are added in a fixed order: loads, evaporating
                        // temperatures, condensing temperatures, weights.
                        hlp.Add(l);
                        hlp.Add(t0);
                        hlp.Add(tc);
                        hlp.Add(w);

                        // TCond diff
                        hlp.Add(Input.TempDiffCond.ToString());

                        // TSubc diff
                        hlp.Add(Input.TempDiffSubc.ToString());

                        // Schreiben der Daten
                        User.SaveUserHistory(loggevnt, hlp);

                        break;
                }
            }

        // Schreiben von weiteren Daten, falls in einem
        // speziellen Modul - nur in der CS-Anwendung -, falls spezielle Einstellungen nötig sind
            switch (loggevnt)
            {
                // Session, PDF and CSV events carry no details and are saved with an empty list.
                // Events that belong to neither this group nor the calculation group above are not
                // written at all.
                case enLoggingEvents.SESS_START:
                case enLoggingEvents.SESS_MYBITZER:
                case enLoggingEvents.PDF_SINGLE:
                case enLoggingEvents.PDF_CAPTAB:
                case enLoggingEvents.CSV_CAPTAB:
                case enLoggingEvents.CSV_POLYNM:
                    List<String> hlp2 = new List<string>();
                    User.SaveUserHistory(loggevnt, hlp2);
                    break;
            }
        }

        #endregion

        #region PublicFuncs

        #region query-Functions

        /// <summary>
        /// Decides whether a toolbar icon is enabled, using the current Input, Options and Output.
        /// The result starts false, and only the block for the requested icon can set it. An icon
        /// with no block, or a module not listed for that icon, stays disabled.
        /// </summary>
        public virtual bool GetIconEnabledStatus(enIcon ico, UserData myUser)
        {
            bool ena = false;

            if (ico == enIcon.projectOpenSave)
            {
                // Project open and save need the user to have a non-empty MyTordalioAzID.
                if (!String.IsNullOrEmpty(myUser.MyTordalioAzID)) ena = true;
            }
            if (ico == enIcon.parallel)
            {
                // For the parallel icon, CS is enabled only outside the two CO2 series and ESC
                // only outside OCTAGON and SemiHermetics. In every listed module the RES tab must
                // not be the current view.
                switch (Input.ModulID)
                {
                    case enModulID.CS:
                        if ((Input.Series != enSeries.CO2Subcritical) && (Input.Series != enSeries.CO2Transcritical))
                            if (Input.CurrTabView != enTabView.RES)
                                ena = true;
                        break;
                    case enModulID.VELVORA:
                    case enModulID.OHK:
                    case enModulID.HS:
                    case enModulID.OS:
                        // VELVORA, OHK, HS and OS only require that the RES tab is not shown.
                        if (Input.CurrTabView != enTabView.RES)
                            ena = true;
                        break;
                    case enModulID.ESC:
                        if ((Input.Series != enSeries.OCTAGON) && (Input.Series != enSeries.SemiHermetics))
                            if (Input.CurrTabView != enTabView.RES)
                                ena = true;
                        break;
                }
                // ModeACC is checked after the switch, so it overrides any enablement set above.
                if (Input.ModeACC) ena = false;
            }
            if (ico == enIcon.captab)
            {
                // For capacity tables, CS is allowed outside the CO2 series, LH only with the SI
                // unit system, and ESC outside OCTAGON and SemiHermetics and only when
                // PowerCtrlType is None. The RES tab disables the icon in every case.
                switch (Input.ModulID)
                {
                    case enModulID.CS:
                        if ((Input.Series != enSeries.CO2Subcritical) && (Input.Series != enSeries.CO2Transcritical))
                            if (Input.CurrTabView != enTabView.RES)
                                ena = true;
                        break;
                    case enModulID.LH:
                        if ((Options.UnitSystem == enUnitSystem.SI))
                            if (Input.CurrTabView != enTabView.RES)
                                ena = true;
                        break;
                    case enModulID.ESC:
                        if ((Input.Series != enSeries.OCTAGON) && (Input.Series != enSeries.SemiHermetics))
                            if (Input.CurrTabView != enTabView.RES && Input.PowerCtrlType == enPowCtrlType.None)
                                ena = true;
                        break;
                }
                if (Input.ModeACC) ena = false;
            }

            if (ico == enIcon.calculate)
            {
                // Calculate is available only when none of the part-load, EER or ACC modes is
                // active and the module is neither WV nor ACP.
                if (!Input.ModePAR && !Input.ModeEER && !Input.ModeACC && Input.ModulID != enModulID.WV && Input.ModulID != enModulID.ACP) ena = true;
            }
            if (ico == enIcon.eer)
            {
                switch (Input.ModulID)
                {
                    case enModulID.VELVORA:
                    case enModulID.SHK:
                    // The when clause removes OHK from this group when the country code is "US";
                    // none of the other listed modules depends on the country.
                    case enModulID.OHK when Options.CountryCode != "US":
                    case enModulID.HS:
                    case enModulID.OS:
                    case enModulID.CS:
                    case enModulID.CO2:
                        // The conditions are evaluated left to right, so Output is checked for
                        // null before CalcResList is read. At least one calculated result must
                        // exist, capacity must not be preselected, EER mode must not already be
                        // on, and the RES tab must not be shown.
                        if (Input.CurrTabView != enTabView.RES && !Input.Flags_PreselCapa && !Input.ModeEER && Output != null && Output.CalcResList.Count > 0)
                            ena = true;
                        break;
                }
            }

            if (ico == enIcon.acc)
            {
                // The ACC icon ignores module and view. It depends only on there being no input
                // error: empty error text and error code 0.
                ena = Input.InputErrorText.Length == 0 && Input.InputErrorCode == 0;
            }

            return ena;
        }

        /// <summary>
        /// The base class reports every power control type as hidden; a subclass can override this
        /// to return true for the types it supports.
        /// </summary>
        public virtual bool IsPowerControlTypeVisible(enPowCtrlType pctype)
        {
            return false;
        }

        /// <summary>
        /// Builds the module selector, mapping each module id to a title looked up by token from
        /// the user's data. Every id is added once, because Dictionary.Add throws on a repeated
        /// key. ACP is included only when both the static IncludesACP flag and the user's EnableACP
        /// are true. SQD gets the literal title "SQD" instead of a token.
        /// </summary>
        public static Dictionary<enModulID, string> GetListOfCalcModules(UserData user)
        {
            Dictionary<enModulID, string> list = new Dictionary<enModulID, string>();
            list.Add(enModulID.VELVORA, user.GetToken("modtitle_VELVORA"));
            list.Add(enModulID.SHK, user.GetToken("modtitle_SHK"));
            list.Add(enModulID.OHK, user.GetToken("modtitle_OHK"));
            list.Add(enModulID.OHF, user.GetToken("modtitle_OHF"));
            list.Add(enModulID.LH, user.GetToken("modtitle_LH"));
            list.Add(enModulID.LSH, user.GetToken("modtitle_LSH"));
            list.Add(enModulID.HS, user.GetToken("modtitle_HS"));
            list.Add(enModulID.CS, user.GetToken("modtitle_CS"));
            list.Add(enModulID.OS, user.GetToken("modtitle_OS"));
            list.Add(enModulID.ESC, user.GetToken("modtitle_ESC"));
            list.Add(enModulID.WV, user.GetToken("modtitle_WV"));
            if (UserData.IncludesACP && user.EnableACP)
                list.Add(enModulID.ACP, user.GetToken("modtitle_ACP"));
            list.Add(enModulID.CO2, user.GetToken("modtitle_CO2"));
            list.Add(enModulID.SQD, "SQD");
            return list;
        }

        #endregion
        
        #region Fill lists

        #region CommonParameters
        /// <summary>
        /// Every _Fill helper below follows this step. curridx is advanced before the item is
        /// added, so a counter started at -1 equals the new item's zero-based position. When the
        /// item equals the value held in Input, NewItemIndex is set to that position, and the
        /// getter checks it afterwards.
        /// </summary>
        protected virtual void GetMethodList_Fill(GetMethodListResult result, enMethod method, ref int curridx)
        {
            curridx += 1;
            GetMethodListResult.methoddata data = new GetMethodListResult.methoddata();
            data.text = Converter.Method(method, Options.Lang);
            data.type = method;
            result.Data.Add(data);
            if (Input.Method == data.type) result.NewItemIndex = curridx;
        }

        public virtual GetMethodListResult GetMethodList()
        {
            GetMethodListResult result = new GetMethodListResult();
            int curridx = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;

            GetMethodList_Fill(result, enMethod.cooling, ref curridx);
            // The method list offers only cooling. After the fill the selection is forced to index
            // 0 whether or not Input.Method matched, and WarningAutoChange stays false.
            result.NewItemIndex = 0;

            return result;
        }

        protected virtual void GetRefrigerantsList_Fill(GetRefrigerantsListResult result, enRef refr, ref int curridx)
        {
            // The text comes from the class's Ref formatter; the selection follows
            // Input.Refrigerant.
            curridx += 1;
            GetRefrigerantsListResult.refdata data = new GetRefrigerantsListResult.refdata();
            data.text = Ref(refr, true);
            data.type = refr;
            result.Data.Add(data);
            if (Input.Refrigerant == data.type) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// The base class offers no refrigerants and returns an empty result; the reset flag is not
        /// read here.
        /// </summary>
        public virtual GetRefrigerantsListResult GetRefrigerantsList(Boolean reset = false)
        {
            return new GetRefrigerantsListResult();
        }
        #endregion COMMON PARAMETERS

        #region SQD PARAMETERS
        /// <summary>
        /// In the base class each SQD getter returns an empty result and ignores its parameters.
        /// The protected SQD _Fill helpers further down are available to overrides that populate
        /// these lists.
        /// </summary>
        public virtual GetGenericListResult<enAppVersion> GetAppVersionList(Boolean reset = false)
        {
            return new GetGenericListResult<enAppVersion>();
        }

        public virtual GetGenericListResult<enHeatingFluid> GetHeatingFluidList(Boolean reset = false)
        {
           return new GetGenericListResult<enHeatingFluid>();
        }

        public virtual GetGenericListResult<enOilConcentrationMass> OilConcentrationMassList(Boolean reset = false)
        {
            return new GetGenericListResult<enOilConcentrationMass>();
        }

        /// <summary>
        /// Returns a shell side 1 list under the evaporator capacity name; it pairs with
        /// GetSQDEvaporatorCapacity_Fill below.
        /// </summary>
        public virtual GetGenericListResult<enShellSide1> GetEvaporatorCapacityList()
        {
            return new GetGenericListResult<enShellSide1>();
        }

        public virtual GetGenericListResult<enShellSide2> GetShellSide2List()
        {
            return new GetGenericListResult<enShellSide2>();
        }

        public virtual GetGenericListResult<enShellSide3> GetShellSide3List()
        {
            return new GetGenericListResult<enShellSide3>();
        }

        public virtual GetGenericListResult<enRefrigerantCT> GetRefrigerantCTList(Boolean reset = false)
        {
            return new GetGenericListResult<enRefrigerantCT>();
        }

        public virtual GetGenericListResult<enTubeMaterial> GetTubeMaterialList(Boolean reset = false)
        {
            return new GetGenericListResult<enTubeMaterial>();
        }

        public virtual GetGenericListResult<enNumberOfCircuits> GetNumberOfCircuitsList(Boolean reset = false)
        {
            return new GetGenericListResult<enNumberOfCircuits>();
        }

        /// <summary>
        /// Active circuits use the same enNumberOfCircuits type as the circuit count list.
        /// </summary>
        public virtual GetGenericListResult<enNumberOfCircuits> GetNumberOfActiveCircuitsList(Boolean reset = false)
        {
            return new GetGenericListResult<enNumberOfCircuits>();
        }

        public virtual GetGenericListResult<String> GetShellSizeList(Boolean reset = false)
        {
            return new GetGenericListResult<String>();
        }

        public virtual GetGenericListResult<String> GetTubeLengthList(Boolean reset = false)
        {
            return new GetGenericListResult<String>();
        }

        public virtual GetGenericListResult<String> GetBundleTypeList(Boolean reset = false)
        {
            return new GetGenericListResult<String>();
        }

        public virtual GetGenericListResult<String> GetNumberOfBaffleList(Boolean reset = false)
        {
            return new GetGenericListResult<String>();
        }

        public virtual GetGenericListResult<enBafflesOption> GetBafflesOptionList(Boolean reset = false)
        {
            return new GetGenericListResult<enBafflesOption>();
        }

        public virtual GetGenericListResult<String> GetDistributorList(Boolean reset = false)
        {
            return new GetGenericListResult<String>();
        }

        public virtual GetGenericListResult<enFlowType> GetFlowTypeList(Boolean reset = false)
        {
            return new GetGenericListResult<enFlowType>();
        }

        public virtual GetGenericListResult<enNumberOfRefPasses> GetNumberOfRefPassesList(Boolean reset = false)
        {
            return new GetGenericListResult<enNumberOfRefPasses>();
        }

        #endregion SQD PARAMETERS

        /// <summary>
        /// Basistemperatur (DIN, ZVEI, AHRI, EU, China)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="basetemp"></param>
        /// <param name="curridx"></param>
        protected virtual void GetBaseTempList_Fill(GetBaseTempListResult result, enBaseTemp basetemp, ref int curridx)
        {
            curridx += 1;
            GetBaseTempListResult.basetempdata data = new GetBaseTempListResult.basetempdata();
            // The label comes from the converter in the options language; the selection follows
            // Input.BaseTemp.
            data.text = Converter.BaseTemp(basetemp, Options.Lang);
            data.type = basetemp;
            result.Data.Add(data);
            if (Input.BaseTemp == data.type) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// Basistemperatur (DIN, ZVEI, AHRI, EU, China)
        /// </summary>
        /// <returns></returns>
        public virtual GetBaseTempListResult GetBaseTempList()
        {
            GetBaseTempListResult result = new GetBaseTempListResult();
            // Starting at -1 lets the first fill place its item at index 0.
            int curridx = -1;

            // The result starts with no error and no auto-change warning; only the fallback below
            // changes the warning.
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;

            // DIN
            int idxDIN = 0;
            // The dew point entry is always offered and sits at index 0, which is also the
            // fallback position.
            GetBaseTempList_Fill(result, enBaseTemp.DewPoint, ref curridx);

            // ZVEI
            int idxZVEI = idxDIN;
            // The mid temperature entry is added only for the listed refrigerants, and R455A and
            // R32 qualify only in the VELVORA module. For any other refrigerant the list has a
            // single entry.
            if ((Input.Refrigerant == enRef.R407F) || (Input.Refrigerant == enRef.R448A) || (Input.Refrigerant == enRef.R449A)
                || (Input.Refrigerant == enRef.R449B) || (Input.Refrigerant == enRef.R450A) || (Input.Refrigerant == enRef.R513A)
                || ((Input.Refrigerant == enRef.R455A) && (Input.ModulID == enModulID.VELVORA))
                || (Input.Refrigerant == enRef.R454A) || (Input.Refrigerant == enRef.R454C) || ((Input.Refrigerant == enRef.R32) && (Input.ModulID == enModulID.VELVORA)))
                GetBaseTempList_Fill(result, enBaseTemp.MiddleTemp, ref curridx);

            // A negative NewItemIndex after the fills, for example when Input.BaseTemp is
            // MiddleTemp but the refrigerant does not offer it, makes the selection fall back to
            // index 0 (dew point). WarningAutoChange then tells the caller that the value was
            // changed.
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = idxZVEI;
                result.WarningAutoChange = true;
            }

            return result;
        }

        public virtual GetSeriesListResult GetSeriesList2(enCO2Step step)
        {
            // The step is stored in the co2step field before delegating, so an overriding
            // GetSeriesList can read it. A direct call to GetSeriesList sees whatever step was
            // stored last.
            co2step = step;
            return GetSeriesList();
        }

        protected virtual void GetSeriesList_Fill(GetSeriesListResult result, enSeries serie, ref int curridx)
        {
            curridx += 1;
            GetSeriesListResult.seriesdata data = new GetSeriesListResult.seriesdata();
            // The label comes from the class's Series formatter; matching is against Input.Series.
            data.text = Series(serie);
            data.type = serie;
            result.Data.Add(data);
            if (Input.Series == data.type) result.NewItemIndex = curridx;
        }

        protected virtual void GetSQDAppVersion_Fill(GetGenericListResult<enAppVersion> result, enAppVersion appVersion, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enAppVersion>.ListItem data = new GetGenericListResult<enAppVersion>.ListItem();
            // The label is a token key built from a prefix plus the enum member name, so renaming
            // a member changes the key that is looked up. The SQD helpers that use tokens all
            // follow this scheme.
            data.text = DataBase.Token("cboApp" + appVersion.ToString(), Options.Lang);
            data.value = appVersion;
            data.localize = true;
            result.Data.Add(data);
            if (Input.AppVersion == data.value) result.NewItemIndex = curridx;
        }

        protected virtual void GetSQDHeatingFluid_Fill(GetGenericListResult<enHeatingFluid> result, enHeatingFluid heatingFluid, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enHeatingFluid>.ListItem data = new GetGenericListResult<enHeatingFluid>.ListItem();
            data.text = GetSQDHeatingFluidLabel(heatingFluid);
            data.value = heatingFluid;
            data.localize = true;
            result.Data.Add(data);
            if (Input.HeatingFluid == data.value) result.NewItemIndex = curridx;
        }

        protected virtual String GetSQDHeatingFluidLabel(enHeatingFluid heatingFluid)
        {
            // The Other fluid uses the cboHF prefix; every other fluid uses the SEL_CoolMedium_
            // prefix followed by its member name.
            return heatingFluid == enHeatingFluid.Other ? DataBase.Token("cboHF" + enHeatingFluid.Other.ToString(), Options.Lang) : DataBase.Token("SEL_CoolMedium_" + heatingFluid.ToString(), Options.Lang);
        }

        protected virtual void GetSQDOilConcentrationMass_Fill(GetGenericListResult<enOilConcentrationMass> result, enOilConcentrationMass oilConcentrationMass, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enOilConcentrationMass>.ListItem data = new GetGenericListResult<enOilConcentrationMass>.ListItem();
            // The label shows the member's underlying integer, so the enum values serve as the
            // displayed numbers.
            data.text = ((int)oilConcentrationMass).ToString();
            data.value = oilConcentrationMass;
            data.localize = true;
            result.Data.Add(data);
            if (Input.OilConcentrationMass == data.value) result.NewItemIndex = curridx;   
        }

        /// <summary>
        /// Evaporator capacity (SQD)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="evaporatorCapacity"></param>
        /// <param name="curridx"></param>
        protected virtual void GetSQDEvaporatorCapacity_Fill(GetGenericListResult<enShellSide1> result, enShellSide1 evaporatorCapacity, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enShellSide1>.ListItem data = new GetGenericListResult<enShellSide1>.ListItem();
            // This uses the same cboSG1 token and the same Input.ShellSide1 comparison as
            // GetSQDShellSide1_Fill, so both helpers produce identical items for the same value.
            data.text = DataBase.Token("cboSG1" + evaporatorCapacity.ToString(), Options.Lang); ;
            data.value = evaporatorCapacity;
            data.localize = true;
            result.Data.Add(data);
            if (Input.ShellSide1 == data.value) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// Evaporator model (SQD)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="evaporatorModel"></param>
        /// <param name="curridx"></param>
        protected virtual void GetSQDEvaporatorModel_Fill(GetGenericListResult<String> result, String evaporatorModel, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<String>.ListItem data = new GetGenericListResult<String>.ListItem();
            // Model strings are shown unchanged, and the same string is the value compared with
            // Input.EvaporatorModel.
            data.text = evaporatorModel;
            data.value = evaporatorModel;
            data.localize = true;
            result.Data.Add(data);
            if (Input.EvaporatorModel == data.value) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// Shell side 1 (SQD)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="shellSide1"></param>
        /// <param name="curridx"></param>
        protected virtual void GetSQDShellSide1_Fill(GetGenericListResult<enShellSide1> result, enShellSide1 shellSide1, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enShellSide1>.ListItem data = new GetGenericListResult<enShellSide1>.ListItem();
            data.text = DataBase.Token("cboSG1" + shellSide1.ToString(), Options.Lang);
            data.value = shellSide1;
            data.localize = true;
            result.Data.Add(data);
            if (Input.ShellSide1 == data.value) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// Shell side 2 (SQD)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="shellSide2"></param>
        /// <param name="curridx"></param>
        protected virtual void GetSQDShellSide2_Fill(GetGenericListResult<enShellSide2> result, enShellSide2 shellSide2, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enShellSide2>.ListItem data = new GetGenericListResult<enShellSide2>.ListItem();
            data.text = shellSide2.ToString();
            // The shown label ends up as the cboSG2Sh token for the member.
            data.text = DataBase.Token("cboSG2Sh" + shellSide2.ToString(), Options.Lang);
            data.value = shellSide2;
            data.localize = true;
            result.Data.Add(data);
            if (Input.ShellSide2 == data.value) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// Shell side 3 (SQD)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="shellSide3"></param>
        /// <param name="curridx"></param>
        protected virtual void GetSQDShellSide3_Fill(GetGenericListResult<enShellSide3> result, enShellSide3 shellSide3, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enShellSide3>.ListItem data = new GetGenericListResult<enShellSide3>.ListItem();
            data.text = DataBase.Token("cboSG3Sh" + shellSide3.ToString(), Options.Lang);
            data.value = shellSide3;
            data.localize = true;
            result.Data.Add(data);
            if (Input.ShellSide3 == data.value) result.NewItemIndex = curridx;
        }

        protected virtual void GetSQDRefrigerantCT_Fill(GetGenericListResult<enRefrigerantCT> result, enRefrigerantCT refrigerantCT, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enRefrigerantCT>.ListItem data = new GetGenericListResult<enRefrigerantCT>.ListItem();
            // Condensing refrigerant labels use the cboTCond token prefix.
            data.text = DataBase.Token("cboTCond" + refrigerantCT.ToString(), Options.Lang);
            data.value = refrigerantCT;
            data.localize = true;
            result.Data.Add(data);
            if (Input.RefrigerantCT == data.value) result.NewItemIndex = curridx;
        }

        protected virtual void GetSQDTubeMaterial_Fill(GetGenericListResult<enTubeMaterial> result, enTubeMaterial tubeMaterial, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enTubeMaterial>.ListItem data = new GetGenericListResult<enTubeMaterial>.ListItem();
            // Tube materials show the bare member name, with no token lookup.
            data.text = tubeMaterial.ToString();
            data.value = tubeMaterial;
            data.localize = true;
            result.Data.Add(data);
            if (Input.TubeMaterial == data.value) result.NewItemIndex = curridx;
        }

        protected virtual void GetSQDNumberOfCircuits_Fill(GetGenericListResult<enNumberOfCircuits> result, enNumberOfCircuits circuits, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enNumberOfCircuits>.ListItem data = new GetGenericListResult<enNumberOfCircuits>.ListItem();
            // Circuit counts show the member's integer value; a member with value 2 is listed as
            // "2".
            data.text = ((int)circuits).ToString();

            data.value = circuits;
            data.localize = true;
            result.Data.Add(data);
            if (Input.NumberOfCircuits == data.value) result.NewItemIndex = curridx;
        }

        protected virtual void GetSQDNumberOfActiveCircuits_Fill(GetGenericListResult<enNumberOfCircuits> result, enNumberOfCircuits activeCircuits, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enNumberOfCircuits>.ListItem data = new GetGenericListResult<enNumberOfCircuits>.ListItem();
            data.text = ((int)activeCircuits).ToString();
            data.value = activeCircuits;
            data.localize = true;
            result.Data.Add(data);
            if (Input.NumberOfActiveCircuits == data.value) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// Shell Size (SQD)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="shellSize"></param>
        /// <param name="curridx"></param>
        protected virtual void GetSQDShellSize_Fill(GetGenericListResult<String> result, String shellSize, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<String>.ListItem data = new GetGenericListResult<String>.ListItem();
            // The sentinel string "ALL" shows the localized all-series text, and any other size
            // string is shown as given. The value stays the raw string in both cases, so
            // Input.ShellSize must hold "ALL" for that entry to be selected.
            if (shellSize == "ALL")
            {
                data.text = DataBase.Token("SEL_Serie_All", Options.Lang);
            }
            else
            {
                // Hardcoded shell sizes not supported by the resources files.
                data.text = shellSize;
            } 
            data.value = shellSize;
            data.localize = true;
            result.Data.Add(data);
            if (Input.ShellSize == data.value) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// BundleType (SQD)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="bundleType"></param>
        /// <param name="curridx"></param>
        protected virtual void GetSQDBundleType_Fill(GetGenericListResult<String> result, String bundleType, Int32 curridx)
        {
            // Unlike the other fills, curridx is passed by value and is not advanced here. The
            // caller must pass the position this item will take in result.Data and keep its own
            // counter in step.
            GetGenericListResult<String>.ListItem data = new GetGenericListResult<String>.ListItem();
            if (bundleType == "ALL")
            {
                data.text = DataBase.Token("SEL_Serie_All", Options.Lang);
            }
            else
            {
                // Hardcoded bundle types not supported by the resources files.
                data.text = bundleType;
            } 
            data.value = bundleType;
            data.localize = true;
            result.Data.Add(data);
            if (Input.BundleType == data.value) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// NumberOfBaffle (SQD)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="numberOfBaffle"></param>
        /// <param name="curridx"></param>
        protected virtual void GetSQDNumberOfBaffle_Fill(GetGenericListResult<String> result, String numberOfBaffle, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<String>.ListItem data = new GetGenericListResult<String>.ListItem();

            // Same "ALL" handling as the shell size list, compared against Input.NumberOfBaffle.
            if (numberOfBaffle == "ALL")
            {
                data.text = DataBase.Token("SEL_Serie_All", Options.Lang);
            }
            else
            {
                // Hardcoded baffle numbers not supported by the resources files.
                data.text = numberOfBaffle;
            } 
            
            data.value = numberOfBaffle;
            data.localize = true;
            result.Data.Add(data);
            if (Input.NumberOfBaffle == data.value) result.NewItemIndex = curridx;
        }

        protected virtual void GetSQDBafflesOption_Fill(GetGenericListResult<enBafflesOption> result, enBafflesOption bafflesOption, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enBafflesOption>.ListItem data = new GetGenericListResult<enBafflesOption>.ListItem();

            // The Baffles member is shown as a dash; every other option uses a token built from
            // "cbo" and its name.
            if (bafflesOption == enBafflesOption.Baffles)
            {
                data.text = "-";
            }
            else
            {
                data.text = DataBase.Token("cbo" + bafflesOption.ToString(), Options.Lang);
            }
            data.value = bafflesOption;
            data.localize = true;
            result.Data.Add(data);
            if (Input.BafflesOption == data.value) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// Distributor (SQD)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="distributor"></param>
        /// <param name="curridx"></param>
        protected virtual void GetSQDDistributor_Fill(GetGenericListResult<String> result, String distributor, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<String>.ListItem data = new GetGenericListResult<String>.ListItem();
            // Same "ALL" handling, compared against Input.Distributor.
            if (distributor == "ALL")
            {
                data.text = DataBase.Token("SEL_Serie_All", Options.Lang);
            }
            else
            {
                // Hardcoded distributors not supported by the resources files.
                data.text = distributor;
            }   
            data.value = distributor;
            data.localize = true;
            result.Data.Add(data);
            if (Input.Distributor == data.value) result.NewItemIndex = curridx;
        }

        protected virtual void GetSQDFlowType_Fill(GetGenericListResult<enFlowType> result, enFlowType flowType, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enFlowType>.ListItem data = new GetGenericListResult<enFlowType>.ListItem();

            // Flow types are labeled by the "cbo" token plus the member name.
            data.text = DataBase.Token("cbo" + flowType.ToString(), Options.Lang);
            data.value = flowType;
            data.localize = true;
            result.Data.Add(data);
            if (Input.FlowType == data.value) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// NumberOfRefPasses (SQD)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="refPasses"></param>
        /// <param name="curridx"></param>
        protected virtual void GetSQDNumberOfRefPasses_Fill(GetGenericListResult<enNumberOfRefPasses> result, enNumberOfRefPasses refPasses, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<enNumberOfRefPasses>.ListItem data = new GetGenericListResult<enNumberOfRefPasses>.ListItem();

            // The RefPasses member is shown as a dash; every other member is shown as its integer
            // value.
            if (refPasses == enNumberOfRefPasses.RefPasses)
            {
                data.text = "-";
            }
            else
            {
                data.text = ((int)refPasses).ToString();
            }
            data.value = refPasses;
            data.localize = true;
            result.Data.Add(data);
            if (Input.NumberOfRefPasses == data.value) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// Tube length (SQD)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="tubeLength"></param>
        /// <param name="curridx"></param>
        protected virtual void GetSQDTubeLength_Fill(GetGenericListResult<String> result, String tubeLength, ref int curridx)
        {
            curridx += 1;
            GetGenericListResult<String>.ListItem data = new GetGenericListResult<String>.ListItem();
            
            // Same "ALL" handling, compared against Input.TubeLength.
            if (tubeLength == "ALL")
            {
                data.text = DataBase.Token("SEL_Serie_All", Options.Lang); ;
            }
            else
            {
                // Hardcoded tube lenth sizes not supported by the resources files.
                data.text = tubeLength;
            }
            
            data.value = tubeLength;
            data.localize = true;
            result.Data.Add(data);
            if (Input.TubeLength == data.value) result.NewItemIndex = curridx;
        }
        
        /// <summary>
        /// Returns an empty result in the base class; GetSeriesList2 calls this method after
        /// storing the CO2 step.
        /// </summary>
        public virtual GetSeriesListResult GetSeriesList()
        {
            return new GetSeriesListResult();
        }

        #region Cooling medium

        protected virtual void GetCoolingMediumList_Fill(GetCoolingMediumListResult result, enCoolMedium cool, ref int curridx)
        {
            curridx += 1;
            GetCoolingMediumListResult.cmdata data = new GetCoolingMediumListResult.cmdata();
            // The label comes from the converter's cooling medium text in the options language.
            data.text = Converter.CoolMedStr(cool, Options.Lang);
            data.type = cool;
            result.Data.Add(data);
            if (Input.CoolingMedium == data.type) result.NewItemIndex = curridx;
        }

        public virtual GetCoolingMediumListResult GetCoolingMediumList()
        {
            GetCoolingMediumListResult result = new GetCoolingMediumListResult();
            int curridx = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;

            // air
            int idxAir = 0;
            // Wasser is the first entry, at index 0, which is the position used as the fallback
            // below.
            GetCoolingMediumList_Fill(result, enCoolMedium.Wasser, ref curridx);

            // Water
            int idxWater = idxAir;
            // The remaining media follow in a fixed order. All seven entries are always offered,
            // so their indices never depend on the input.
            GetCoolingMediumList_Fill(result, enCoolMedium.Ethylenglykol, ref curridx);
            GetCoolingMediumList_Fill(result, enCoolMedium.Propylenglykol, ref curridx);
            GetCoolingMediumList_Fill(result, enCoolMedium.CaCl2, ref curridx);
            GetCoolingMediumList_Fill(result, enCoolMedium.Tyxofit, ref curridx);

            // others
            GetCoolingMediumList_Fill(result, enCoolMedium.Temper20, ref curridx);
            GetCoolingMediumList_Fill(result, enCoolMedium.Temper40, ref curridx);

            // A negative NewItemIndex after the fills selects index 0 (Wasser) and raises
            // WarningAutoChange.
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = idxWater;
                result.WarningAutoChange = true;
            }

            return result;
        }
        
        #endregion

        #region Compressor


        protected virtual void GetComprKindList_Fill(GetComprKindListResult result, enComprKind comprkind, ref int curridx)
        {
            curridx += 1;
            GetComprKindListResult.comprkinddata data = new GetComprKindListResult.comprkinddata();
            // The label comes from the converter in the options language; matching is against
            // Input.ComprKind.
            data.text = Converter.ComprKindStr(comprkind, Options.Lang);
            data.type = comprkind;
            result.Data.Add(data);
            if (Input.ComprKind == data.type) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// Returns an empty result in the base class.
        /// </summary>
        public virtual GetComprKindListResult GetComprKindList()
        {
            return new GetComprKindListResult();
        }
        #endregion

        #region Motor

        protected virtual void GetMotorSeriesList_Fill(GetMotorSeriesListResult result, enMotorSeries motorseries, ref int curridx)
        {
            curridx += 1;
            GetMotorSeriesListResult.msdata data = new GetMotorSeriesListResult.msdata();
            data.text = "";
            // Only All and Motor1 to Motor3 get a label; any other member keeps the empty text set
            // above. Motor2, for example, shows the GLOB_Motor token followed by " 2".
            switch (motorseries)
            {
                case enMotorSeries.All:
                    data.text = DataBase.Token("SEL_Serie_All", Options.Lang);
                    break;
                case enMotorSeries.Motor1:
                    data.text = DataBase.Token("GLOB_Motor", Options.Lang) + " 1";
                    break;
                case enMotorSeries.Motor2:
                    data.text = DataBase.Token("GLOB_Motor", Options.Lang) + " 2";
                    break;
                case enMotorSeries.Motor3:
                    data.text = DataBase.Token("GLOB_Motor", Options.Lang) + " 3";
                    break;
            }
            data.type = motorseries;
            result.Data.Add(data);
            if (Input.MotorSeries == data.type) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// Returns an empty result in the base class.
        /// </summary>
        public virtual GetMotorSeriesListResult GetMotorSeriesList()
        {
            return new GetMotorSeriesListResult();
        }

        #endregion

        #endregion
        #endregion

    }

    #endregion


}
