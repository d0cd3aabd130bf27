/*
 * Sizes an air- or water-cooled oil cooler for the compressors of a calculation, and builds the
 * choice lists and captions shown for it. Every setting is read from and written to
 * Calculation.Input, so the class keeps no state of its own, and SetType, Reset and Init all act
 * on that shared input. Calculate first uses GetCalcResPoints to pick the operating point with the
 * largest summed capacity and runs the air or water design call for it. It then repeats the design
 * for a chosen operating point and again with chosen accessory types; each rerun replaces the
 * compressor results but carries over the first recommendation. GetAccessoryTypeList queries the
 * product table for the types offered per compressor, filtered by cooler kind, refrigerant and
 * series, and SetType rebuilds those lists.
 */
using BelraNex;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tordalio.Accessories
{
    /// <summary>
    /// Accessories set designed for Optima.
    /// </summary>
    public class OilCooler : AccessoryBase
    {
        /// <summary>
        /// Enabling of Oil-Cooler
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return Calculation.Input.OilCoolerEnabled;
            }
            set
            {
                // Only a real change writes the flag, reruns Calculate and raises the enabled
                // event, so assigning the current value does nothing and the event fires once per
                // toggle.
                if (Calculation.Input.OilCoolerEnabled != value)
                {
                    Calculation.Input.OilCoolerEnabled = value;
                    // Calculate runs before the event is raised, so handlers see results that
                    // already reflect the new state.
                    Calculate();
                    FireOnEnabledEvent();
                }
            }
        }

        /// <summary>
        /// Selected Operating point
        /// </summary>
        public override enAccOpPoints SelectedOpPoint
        {
            get
            {
                return Calculation.Input.OilCoolerSelectedOpPoint;
            }
            set
            {
                Calculation.Input.OilCoolerSelectedOpPoint = value;
            }
        }

        /// <summary>
        /// Selected Water Temperature Difference Possibility
        /// </summary>
        public override enAccWaterTempDiff SelectedWaterTempDiff
        {
            get
            {
                return Calculation.Input.OilCoolerSelectedWaterTempDiff;
            }
            set
            {
                Calculation.Input.OilCoolerSelectedWaterTempDiff = value;
            }
        }

        /// <summary>
        /// Type of series (Normal or Boreal) selected
        /// </summary>
        public override enSeries SelectedSerie
        {
            get
            {
                return Calculation.Input.OilCoolerSeries;
            }
            set
            {
                Calculation.Input.OilCoolerSeries = value;
            }
        }

        /// <summary>
        /// Numeric temperature difference kept in Calculation.Input. InitWaterTempDiff sets it to
        /// 60 in IP units or 15 otherwise, and to 0 while the Manual choice is active.
        /// </summary>
        public double WaterTempDiff
        {
            get
            {
                return Calculation.Input.OilCoolerWaterTempDiff;
            }
            set
            {
                Calculation.Input.OilCoolerWaterTempDiff = value;
            }
        }

        /// <summary>
        /// Get selected acc type for oil cooler
        /// </summary>
        /// <param name="index">Compr index.</param>
        /// <returns>Selected acc type</returns>
        public override string GetSelectedAccessoryType(int index)
        {
            // Reads the per-compressor type name stored in Calculation.Input. This is separate
            // from AccessoryCompressor.SelectedAccessory, which is what Calculate reads to
            // override types.
            return Calculation.Input.GetOilCoolerSelectedType(index);
        }

        /// <summary>
        /// Set selected accessory type for oil cooler
        /// </summary>
        /// <param name="index">Compr index</param>
        /// <param name="type">Accessory type</param>
        public override void SetSelectedAccessoryType(int index, string type)
        {
            Calculation.Input.SetOilCoolerSelectedType(index, type);
        }

        /// <summary>
        /// Environment temperature
        /// </summary>
        public double EnvrionmentTemperature
        {
            get
            {
                return Calculation.Input.OilCoolerEnvrionmentTemperature;
            }
            set
            {
                Calculation.Input.OilCoolerEnvrionmentTemperature = value;
            }
        }

        /// <summary>
        /// Water temperature IN
        /// </summary>
        public double WaterInletTemperature
        {
            get
            {
                return Calculation.Input.OilCoolerWaterInletTemperature;
            }
            set
            {
                Calculation.Input.OilCoolerWaterInletTemperature = value;
            }
        }

        /// <summary>
        /// Oil cooler type
        /// </summary>
        public override enAccKind Type
        {
            get
            {
                // Read-only here; the kind is changed through SetType so that the compressor type
                // lists follow it.
                return Calculation.Input.OilCoolerType;
            }
        }

        /// <summary>
        /// Show old types
        /// </summary>
        public bool IncludeOldTypes
        {
            get
            {
                return Calculation.Input.OilCoolerIncOldTypes;
            }
            set
            {
                Calculation.Input.OilCoolerIncOldTypes = value;
            }
        }

        /// <summary>
        /// Set oil cooler type (air / water)
        /// </summary>
        /// <param name="type">OC type.</param>
        public void SetType(enAccKind type)
        {
            // The kind is stored first because GetAccessoryTypeList, called just below, reads
            // this.Type to choose its product filter; reversing the order would build lists for
            // the previous kind.
            Calculation.Input.OilCoolerType = type;

            foreach (AccessoryCompressor ac in Compressors)
            {
                ac.AccessoryTypes = GetAccessoryTypeList(ac.CompressorType);
                // Calculate treats index 0 as no explicit choice, so switching kind drops any type
                // picked per compressor, whose index would refer to the old list.
                ac.SelectedAccessory = 0;
            }
        }

        /// <summary>
        /// Initialize oil cooler according to input.
        /// </summary>
        /// <param name="calc"></param>
        public override void Init(CalculationBase calc)
        {
            base.Init(calc);

            //Initialize simple properties
            Enabled = calc.Input.OilCoolerEnabled;

            // This is the step with visible effect: it rebuilds every compressor's type list for
            // the stored kind and resets each selection to 0.
            SetType(calc.Input.OilCoolerType);
            EnvrionmentTemperature = calc.Input.OilCoolerEnvrionmentTemperature;
            WaterInletTemperature = calc.Input.OilCoolerWaterInletTemperature;
            SelectedWaterTempDiff = calc.Input.OilCoolerSelectedWaterTempDiff;
            SelectedSerie = calc.Input.OilCoolerSeries;
            IncludeOldTypes = calc.Input.OilCoolerIncOldTypes;
        }

        /// <summary>
        /// The default temperatures for air and water.
        /// </summary>
        private void InitTemperatures()
        {
            // Both temperatures are set whatever the cooler kind, because Option switches between
            // them depending on Type.
            if (Calculation.Options.IpUnits)
            {
                this.EnvrionmentTemperature = 90; // °F
                this.WaterInletTemperature = 80; // °F
            }
            else
            {
                this.EnvrionmentTemperature = 32; // °C
                this.WaterInletTemperature = 27; // °C
            }
        }

        /// <summary>
        /// Init water temp diff, don't re-init if NEW has been selected
        /// </summary>
        public void InitWaterTempDiff()
        {
            // Any choice other than Manual gets the default difference, 60 in IP units or 15 K
            // otherwise; Manual sets it to 0.
            if (Calculation.Input.OilCoolerSelectedWaterTempDiff != enAccWaterTempDiff.Manual)
            {
                if (Calculation.Options.IpUnits)
                {
                    WaterTempDiff = 60; // F
                }
                else
                {
                    WaterTempDiff = 15; // K
                }
            }
            else
            {
                WaterTempDiff = 0;
            }
        }

        /// <summary>
        /// Reset for oil cooler.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            // SelectedWaterTempDiff becomes Manual before InitWaterTempDiff runs, so a reset
            // always leaves WaterTempDiff at 0.
            SelectedOpPoint = enAccOpPoints.Auto;
            SelectedWaterTempDiff = enAccWaterTempDiff.Manual;
            SelectedSerie = enSeries.Standard;

            IncludeOldTypes = false;
            // InitTemperatures reads Options.IpUnits, so the defaults match the unit system active
            // at reset time.
            InitTemperatures();
            InitWaterTempDiff();
            // SetType comes last, after IncludeOldTypes is false and the series is Standard.
            // GetAccessoryTypeList filters on both, so the rebuilt water-cooler lists use the
            // reset values.
            SetType(enAccKind.OilCoolerWater);
        }

        /// <summary>
        /// Prepare input data for the oil cooler.
        /// </summary>
        protected override void PrepareInputData()
        {
            // Both temperatures are copied into the shared accessory inputs whichever kind is
            // active. The design objects in CalculateAir_DLL and CalculateWater_DLL are
            // constructed from Calculation.Input.
            base.PrepareInputData();

            //Air
            Calculation.Input.Acc_TAmb = this.EnvrionmentTemperature;

            //Water
            Calculation.Input.Acc_TWater = this.WaterInletTemperature;
        }

        /// <summary>
        /// List of OC types
        /// </summary>
        public List<AccessoryOption<enAccKind>> Types
        {
            get
            {
                // A new list is built on every get, with captions from the user's token table. The
                // entry equal to the current Type is flagged as selected; if Type is neither kind,
                // no entry is flagged.
                List<AccessoryOption<enAccKind>> l = new List<AccessoryOption<enAccKind>>();
                AccessoryOption<enAccKind> itemAir =
                    new AccessoryOption<enAccKind>(
                        this.Calculation.User.GetToken("PAR_aircooled"),
                        enAccKind.OilCoolerAir,
                        this.Type == enAccKind.OilCoolerAir);
                l.Add(itemAir);

                AccessoryOption<enAccKind> itemWater =
                    new AccessoryOption<enAccKind>(
                        this.Calculation.User.GetToken("PAR_coolantcooled"),
                        enAccKind.OilCoolerWater,
                        this.Type == enAccKind.OilCoolerWater);
                l.Add(itemWater);

                return l;
            }
        }

        /// <summary>
        /// List of series.
        /// </summary>
        public List<AccessoryOption<enSeries>> Series
        {
            get
            {
                // Only Standard and ESC_ORBITBoreal are offered, captioned by Converter.SeriesStr
                // in the user's language, and the entry equal to SelectedSerie is flagged.
                List<AccessoryOption<enSeries>> l = new List<AccessoryOption<enSeries>>();

                AccessoryOption<enSeries> itemNormal =
                    new AccessoryOption<enSeries>(
                        Converter.SeriesStr(enSeries.Standard, this.Calculation.User.Options.Lang),
                        enSeries.Standard,
                        this.SelectedSerie == enSeries.Standard);
                l.Add(itemNormal);

                AccessoryOption<enSeries> itemBoreal =
                    new AccessoryOption<enSeries>(
                        Converter.SeriesStr(enSeries.ESC_ORBITBoreal, this.Calculation.User.Options.Lang),
                        enSeries.ESC_ORBITBoreal,
                        this.SelectedSerie == enSeries.ESC_ORBITBoreal);
                l.Add(itemBoreal);

                return l;
            }
        }
        /// <summary>
        /// Caption of the water temperature difference choice.
        /// </summary>
        public string WaterTempDiffText
        {
            get
            {
                return this.Calculation.User.GetToken("Acc_WaterTempDiff");
            }
        }

        /// <summary>
        /// Choices of the water temperature difference: the default or a value of the user.
        /// </summary>
        public List<AccessoryOption<enAccWaterTempDiff>> GetWaterTempDiff()
        {
            // Two choices, Auto and Manual; only the Manual entry carries the unit text of the
            // difference as an extra argument.
            List<AccessoryOption<enAccWaterTempDiff>> l = new List<AccessoryOption<enAccWaterTempDiff>>();
            l.Add(new AccessoryOption<enAccWaterTempDiff>(this.Calculation.User.GetToken("PAR_auto"), enAccWaterTempDiff.Auto, this.SelectedWaterTempDiff == enAccWaterTempDiff.Auto));
            l.Add(new AccessoryOption<enAccWaterTempDiff>(this.Calculation.User.GetToken("PAR_manual"), enAccWaterTempDiff.Manual, this.SelectedWaterTempDiff == enAccWaterTempDiff.Manual, this.WaterTempDiffUnitText));
            return l;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public OilCooler()
        {
        }

        #region Accessory Base

        /// <summary>
        /// Accessory type name.
        /// </summary>
        public override string AccessoryType
        {
            get
            {
                // Any kind other than OilCoolerAir gets the water-cooled caption.
                if (this.Type == enAccKind.OilCoolerAir)
                {
                    return this.Calculation.User.GetToken("Acc_OCA");
                }
                else
                {
                    return this.Calculation.User.GetToken("Acc_OCW");
                }
            }
        }

        /// <summary>
        /// Option text.
        /// </summary>
        public string OptionText
        {
            get
            {
                if (this.Type == enAccKind.OilCoolerAir)
                {
                    return this.Calculation.User.GetToken("Acc_AmbTemp");
                }
                else
                {
                    return this.Calculation.User.GetToken("Acc_WaterTemp");
                }
            }
        }

        /// <summary>
        /// Text after text box with unit.
        /// </summary>
        public string UnitText
        {
            get
            {
                // The IP choice comes from Options.UnitSystem here, whereas WaterTempDiffUnitText
                // uses Options.IpUnits.
                return Converter.Units(enUnits.T, Calculation.Options.UnitSystem == enUnitSystem.IP);
            }
        }

        /// <summary>
        /// Text after text box with unit (Water Temp Difference).
        /// </summary>
        public string WaterTempDiffUnitText
        {
            get
            {
                return Converter.Units(enUnits.dT, Calculation.Options.IpUnits);
            }
        }

        /// <summary>
        /// The option value.
        /// </summary>
        public double Option
        {
            get
            {
                // The single option value maps to the ambient temperature for air coolers and to
                // the water inlet temperature for every other kind, matching the caption chosen by
                // OptionText.
                if (this.Type == enAccKind.OilCoolerAir)
                {
                    return this.EnvrionmentTemperature;
                }
                else
                {
                    return this.WaterInletTemperature;
                }
            }
            set
            {
                if (this.Type == enAccKind.OilCoolerAir)
                {
                    this.EnvrionmentTemperature = value;
                }
                else
                {
                    this.WaterInletTemperature = value;
                }
            }
        }

        /// <summary>
        /// Calculate oil cooler.
        /// </summary>
        public override void Calculate()
        {
            // The caller's Acc_Type is saved, blanked for the whole calculation and restored in
            // the finally block, so it comes back even when base.Calculate or a design call
            // throws.
            string acctype = Calculation.Input.Acc_Type;
            Calculation.Input.Acc_Type = "";
            try
            {
                base.Calculate();

                // recommOpPoint keeps the operating point found by the automatic first pass.
                // SelOpPointNo stays 0 unless a specific point is chosen, and 0 makes later
                // GetCalcResPoints calls fall back to the largest-capacity point.
                int recommOpPoint = 0;
                List<string> calctypes = new List<string>();
                List<string> recalctypes = new List<string>();
                int SelOpPointNo = 0; // Selected operating point
                double TmpVal = 0;
                bool isAnotherOne = false;
                List<int> points = new List<int>();
                int calcOpPointNo = 0;

                try
                {
                    // Without output rows nothing is sized, no error is set here, and only
                    // CombineResult runs.
                    if (Calculation.Output != null)
                    {
                        // Get OpPoint number and Point with maximal capacity
                        GetCalcResPoints(0, true, out points, out recommOpPoint, out TmpVal);
                        // Compressor with higher capacity with capacity steps = 0
                        if (TmpVal > 0)
                        {
                            // A disabled cooler is reported with -9001 only after a positive
                            // summed capacity was found; a zero or negative capacity gives -156
                            // whatever the enabled state.
                            if (this.Enabled)
                            {
                                // First pass: no types are passed, so the design call picks the
                                // types itself for the points of the largest-capacity operating
                                // point, and those results become the recommendation.
                                switch (this.Type)
                                {
                                    case enAccKind.OilCoolerAir:
                                        CalculateAir_DLL(points, null, out calctypes);
                                        break;

                                    case enAccKind.OilCoolerWater:
                                        CalculateWater_DLL(points, null);
                                        break;

                                    default:
                                        break;
                                }

                                // Get recommended accessory type names list for all compressors
                                List<string> AccestypeList = new List<string>();
                                // In combined use only the first compressor is handled: with three
                                // compressors and CombiUse set, ncomp is 1 and AccestypeList holds
                                // one entry.
                                int ncomp = CombiUse ? 1 : this.Compressors.Count;
                                for (int i = 0; i < ncomp; i++)
                                {
                                    // An empty string marks a compressor that got no result; it
                                    // later blocks the rerun with explicit types.
                                    AccestypeList.Add(this.Compressors[i].Result.Count > 0 ? this.Compressors[i].Result[0].Type : "");
                                }

                                //Second calculation, if another operation point is selected
                                if (this.SelectedOpPoint != enAccOpPoints.Auto)
                                {
                                    isAnotherOne = true;
                                    // The enum value is used directly as a 1-based operating point
                                    // number. A value outside the range of operating point lists
                                    // makes GetCalcResPoints fall back to the largest-capacity
                                    // point.
                                    SelOpPointNo = (int)this.SelectedOpPoint;
                                    GetCalcResPoints(SelOpPointNo, true, out points, out calcOpPointNo, out TmpVal);

                                    switch (this.Type)
                                    {
                                        case enAccKind.OilCoolerAir:
                                            // This rerun replaces each compressor's results. The
                                            // design methods copy the recommendation fields from
                                            // the previous first result, so the first pass stays
                                            // the recommendation.
                                            CalculateAir_DLL(points, null, out calctypes);
                                            break;

                                        case enAccKind.OilCoolerWater:
                                            CalculateWater_DLL(points, null);
                                            break;
                                    }

                                    for (int i = 0; i < ncomp; i++)
                                    {
                                        AccestypeList[i] = this.Compressors[i].Result.Count > 0 ? this.Compressors[i].Result[0].Type : "";
                                    }
                                }

                                //Third calculation, if another accessory type is selected
                                for (int i = 0; i < ncomp; i++)
                                {
                                    if (this.Compressors[i].SelectedAccessory != 0)
                                    {
                                        isAnotherOne = true;

                                        // The Key of the chosen entry is the type name sent to the
                                        // design call. Its Value, the displayed text (in
                                        // parentheses for old types), is stored as SelectText on
                                        // the current first result.
                                        AccestypeList[i] = this.Compressors[i].AccessoryTypes[this.Compressors[i].SelectedAccessory].Key;
                                        if (this.Compressors[i].Result.Count > 0)
                                        {
                                            this.Compressors[i].Result[0].SelectText = this.Compressors[i].AccessoryTypes[this.Compressors[i].SelectedAccessory].Value;
                                        }
                                    }
                                }
                                // The explicit-type rerun needs a name for every handled
                                // compressor. One empty entry turns fromBef false, the rerun is
                                // skipped, and the earlier results remain.
                                bool fromBef = true;
                                foreach (string item in AccestypeList)
                                {
                                    if (string.IsNullOrEmpty(item))
                                    {
                                        fromBef = false;
                                    }
                                }
                                if (isAnotherOne && fromBef)
                                {
                                    // Points are fetched again for SelOpPointNo. With Auto (0) the
                                    // rerun uses the largest-capacity point again; with a chosen
                                    // point it uses that point.
                                    GetCalcResPoints(SelOpPointNo, true, out points, out calcOpPointNo, out TmpVal);
                                    switch (this.Type)
                                    {
                                        case enAccKind.OilCoolerAir:
                                            CalculateAir_DLL(points, AccestypeList, out recalctypes);
                                            break;

                                        case enAccKind.OilCoolerWater:
                                            CalculateWater_DLL(points, AccestypeList);
                                            break;
                                    }
                                }
                                // Set recommended operating point for all compressors and their results
                                for (int i = 0; i < ncomp; i++)
                                {
                                    // Every compressor and each of its results get the operating
                                    // point from the first pass, overwriting the values the reruns
                                    // took from their own points.
                                    this.Compressors[i].RecommOpPoint = recommOpPoint;

                                    foreach (AccResultList item in this.Compressors[i].Result)
                                    {
                                        item.RecommOpPoint = recommOpPoint;
                                    }
                                }
                            }
                            else
                            {
                                this.SetErrorAndHints(-9001, "", 0, 0);
                            }
                        }
                        else
                        {
                            this.SetErrorAndHints(-156, "", 0, 0);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception in the passes becomes error -9990 carrying its message, and
                    // CombineResult still runs afterwards.
                    this.SetErrorAndHints(-9990, e.Message, 0, 0);
                }
                CombineResult();
            }
            finally
            {
                Calculation.Input.Acc_Type = acctype;
            }
        }

        /// <summary>
        /// Provides operating point number according selected OP for accessories,
        /// maximal cooling capacity and points list to calculate accessories for each compressor
        /// </summary>
        /// <param name="selop">Selected number of OP</param>
        /// <param name="withcr">Can be with capacity steps</param>
        /// <param name="points">List of result points numbers </param>
        /// <param name="opno">Selected OP number</param>
        /// <param name="maxcapa">Maximal cooling capacity</param>
        public void GetCalcResPoints(int selop, bool withcr, out List<int> points, out int opno, out double maxcapa)
        {
            // All outputs are set first. With no usable rows the outcome is points [-1], opno 1
            // and maxcapa 0, which Calculate reports as error -156.
            points = new List<int>();
            opno = 0;
            maxcapa = 0;
            double maxc1cs = 0;
            int point1cs = -1;
            int latOp = 0;
            int latCompr = 0;
            List<int> pts1cs = new List<int>();
            List<double> caps1cs = new List<double>();
            List<List<int>> OPpts1cs = new List<List<int>>();
            List<List<double>> OPcaps1cs = new List<List<double>>();
            // pn is the row index in CalcResList. It is incremented before the skips, so stored
            // points index that list directly.
            int pn = -1;

            // Search OP point for accessories
            foreach (OpPointResult item in Calculation.Output.CalcResList)
            {
                pn++;
                // Rows with CircleNo 0 or ComprNo 0 join no group and never become a point.
                if (item.CircleNo == 0)
                {
                    continue;
                }
                if (item.ComprNo == 0)
                {
                    continue;
                }

                // A compressor/OP group ends when either number changes; its best point is flushed
                // to the current OP's list before the new group starts. point1cs is kept across
                // groups, so the test only skips the initial -1.
                if (item.ComprNo != latCompr || item.OppointNo != latOp)
                {
                    if (point1cs >= 0)
                    {
                        pts1cs.Add(point1cs);
                        caps1cs.Add(maxc1cs);
                    }
                }
                // New OP
                if (item.OppointNo != latOp)
                {
                    // This runs after the group flush above, so the last compressor's point of the
                    // finished operating point lands in that point's list before a new list
                    // starts. An operating point without usable rows adds no entry.
                    if (pts1cs.Count > 0)
                    {
                        OPpts1cs.Add(pts1cs);
                        OPcaps1cs.Add(caps1cs);
                    }
                    pts1cs = new List<int>();
                    caps1cs = new List<double>();
                }

                // A capacity step 1 row always resets the group's best point. With withcr set,
                // later rows with steps above 1 replace it only when their CapacityAddc is larger.
                if (item.CapStepNo == 1)
                {
                    maxc1cs = item.CapacityAddc;
                    point1cs = pn;
                }

                if (withcr && item.CapStepNo > 1)
                {
                    // Oil cooler TZ switched on after DLL 7.08.2015, it calculates oil cooler TZ when capacity step 100%
                    if (item.CapacityAddc > maxc1cs)
                    {
                        maxc1cs = item.CapacityAddc;
                        point1cs = pn;
                    }
                }

                // latOp and latCompr start at 0, so the first usable row always opens a new group
                // and a new operating point list.
                latOp = item.OppointNo;
                latCompr = item.ComprNo;
            }
            // The last group is never closed inside the loop, so it is added here without the
            // point1cs >= 0 test; with no usable rows this adds point -1 with capacity 0.
            pts1cs.Add(point1cs);
            caps1cs.Add(maxc1cs);

            OPpts1cs.Add(pts1cs);
            OPcaps1cs.Add(caps1cs);

            //Get points and number of OP for accessories
            if ((selop > 0) && (selop <= OPpts1cs.Count))
            {
                // selop is 1-based over the operating point lists in the order they appear. With
                // the example rows below, selop 1 gives points [1,2], opno 1 and maxcapa 20.
                points = OPpts1cs[selop - 1];
                opno = selop;
                foreach (double item in OPcaps1cs[selop - 1])
                {
                    maxcapa = maxcapa + item;
                }
            }
            else //Worst Point for accessories was selected
            {
                // Example: rows OP1/C1 step1 10 (row 0), OP1/C1 step2 12 (row 1), OP1/C2 step1 8
                // (row 2), OP2/C1 step1 11 (row 3) and OP2/C2 step1 10 (row 4). With withcr these
                // give OP1 points [1,2] summing 20 and OP2 points [3,4] summing 21, so this branch
                // returns [3,4], opno 2 and maxcapa 21.
                int worstop = 0;
                double worstcapa = 0;
                for (int i = 0; i < OPpts1cs.Count; i++)
                {
                    double tmpcapa = 0;
                    for (int j = 0; j < OPpts1cs[i].Count; j++)
                    {
                        tmpcapa += OPcaps1cs[i][j];
                    }
                    // Strictly greater keeps the first of equal sums, and sums that are all 0
                    // leave index 0, so this picks the operating point with the largest total
                    // capacity.
                    if (tmpcapa > worstcapa)
                    {
                        worstcapa = tmpcapa;
                        worstop = i;
                    }
                }
                points = OPpts1cs[worstop];
                // opno is the list position plus one, not an OppointNo read from the rows.
                opno = worstop + 1;
                maxcapa = worstcapa;
            }
        }

        /// <summary>
        /// Check OCA for running conditions for all Compressors
        /// </summary>
        /// <param name="points">Results list points</param>
        /// <param name="seltypes">Types list</param>
        /// <param name="calctypes">Types list</param>
        public void CalculateAir_DLL(List<int> points, List<string> seltypes, out List<string> calctypes)
        {
            calctypes = new List<string>();

            // The design runs only when there is one point per compressor; otherwise nothing is
            // computed, no error is set and the compressor results stay as they were.
            if (points.Count == this.Compressors.Count)
            {
                int ret = -997000;
                
                SACC_OCADesign f = new SACC_OCADesign(Calculation.Input, Calculation.Options, 0, 0, 0);

                int numOfT = 0;
                numOfT = this.Compressors.Count;
                try
                {
                    f.Input.i_Com = this.CombiUse ? 1 : 0; // Combi Use: Yes/No

                    for (int i = 0; i < points.Count; i++)
                    {
                        f.Input.i_TTyp[i].i_Typ = Calculation.Output.CalcResList[points[i]].ComprType; // Type

                        f.Input.i_TTyp[i].i_NTyp = 1;  // NO of accessories
                        f.Input.i_TTyp[i].i_QOL = Calculation.Output.CalcResList[points[i]].CapacityAddc; // Worst cooling capacity (?? addc or not) (kW)
                        f.Input.i_TTyp[i].i_OV = Calculation.Output.CalcResList[points[i]].OilVolFlow;    // swept volume flow rate (for oil volume flow rate calculation)
                        f.Input.i_TTyp[i].i_TOL = Calculation.Input.TempMaxDischrg; // Oilcooler leaving temperature - should be equal to max. discharge gas temperature (°C)
                    }
                    // if oca types selected
                    if (seltypes != null && seltypes.Count > 0)
                    {
                        // Clearing the bit of value 2 in i_Flags goes together with the explicit
                        // names written to i_TCTyp. numOfT becomes the number of names, so with
                        // CombiUse only one output entry is read.
                        f.Input.i_Flags &= ~2; // Input direct accessory type as i_Typ[5] don't check
                        for (int i = 0; i < seltypes.Count; i++)
                        {
                            f.Input.i_TCTyp[i] = seltypes[i];
                            numOfT = i + 1;
                        }
                    }

                    ret = f.Invoke();

                    if (ret == CalculationBase.ERR_SUCCESS)
                    {
                        // Test if all results are with errors
                        bool noerr = true;
                        // After a successful call, the result counts as failed only when every
                        // read entry has a nonzero o_Err. For example, errors on both of two
                        // compressors make ret the first one's code.
                        for (int i = 0; i < numOfT; i++)
                        {
                            if (f.Output.o_TData[i].o_Err == 0)
                            {
                                noerr = false;
                            }
                        }
                        if (noerr)
                        {
                            ret = f.Output.o_TData[0].o_Err;
                        }
                    }
                }
                catch (Exception)
                {
                    ret = -996994;
                }
                // The overall code and hints are passed with the first compressor. A true result
                // lets the per-compressor outputs be stored; otherwise every compressor after the
                // first gets Error -1.
                if (SetErrorAndHints(ret, f.ErrorText, f.Hint1, f.Hint2, this.Compressors[0]))
                {
                    // Save data
                    for (int i = 0; i < numOfT; i++)
                    {
                        SACC_OCADesign_Output_Data od = f.Output.o_TData[i];
                        if (od.o_Err != 0)
                        {
                            SetErrorAndHints(od.o_Err, "", 0, 0, this.Compressors[i]);
                        }
                        else
                        {
                            AccResultList accTmpRes = new AccResultList();
                            bool firstrun = true;
                            // An existing first result means an earlier pass already ran: its
                            // recommendation fields are carried over, the list is cleared, and the
                            // new entry is not marked recommended.
                            if (Compressors[i].Result.Count > 0)
                            {
                                accTmpRes.RecommText = Compressors[i].Result[0].RecommText;
                                accTmpRes.RecommOpPoint = Compressors[i].Result[0].RecommOpPoint;
                                accTmpRes.RecommComprNo = Compressors[i].Result[0].RecommComprNo;
                                accTmpRes.RecommCRStepNo = Compressors[i].Result[0].RecommCRStepNo;
                                accTmpRes.ComprTitle = Compressors[i].Result[0].ComprTitle;
                                accTmpRes.IsRecomm = false;
                                Compressors[i].Result.Clear();
                                firstrun = false;
                            }
                            accTmpRes.AccCount = od.o_NTyp;
                            accTmpRes.Type = od.o_Typ;

                            // Values that are zero or negative show as a dash; others get one
                            // decimal and the unit of the active unit system.
                            accTmpRes.OCCapa = (od.o_QOL > 0) ? od.o_QOL.ToString("0.0") + " " + Converter.Units(enUnits.Q, Calculation.Options.IpUnits) : "-";
                            accTmpRes.OCUsage = (od.o_QOD > 0) ? od.o_QOD.ToString("0.0") + " " + Converter.Units(enUnits.pct, Calculation.Options.IpUnits) : "-";

                            accTmpRes.OilVolume = (od.o_OV > 0) ? od.o_OV.ToString("0.0") + " " + Converter.Units(enUnits.V2, Calculation.Options.IpUnits) : "-";
                            accTmpRes.OilVolUsage = (od.o_OVD > 0) ? od.o_OVD.ToString("0.0") + " " + Converter.Units(enUnits.pct, Calculation.Options.IpUnits) : "-";
                            accTmpRes.Error = od.o_Err;
                            Compressors[i].Error = accTmpRes.Error;
                            // Operating point and step number come from the first point's row for
                            // every compressor, while ComprNo comes from the compressor itself.
                            accTmpRes.OppointNo = Calculation.Output.CalcResList[points[0]].OppointNo;
                            accTmpRes.ComprNo = Compressors[i].ComprNo;
                            accTmpRes.CRStepNo = Calculation.Output.CalcResList[points[0]].CRStepNo;
                            // Only a result built with no earlier result becomes the
                            // recommendation, and its recommended text and numbers point at
                            // itself.
                            if (firstrun)
                            {
                                accTmpRes.IsRecomm = true;
                                Compressors[i].RecommText = accTmpRes.Type;
                                accTmpRes.RecommText = accTmpRes.Type;
                                accTmpRes.RecommOpPoint = accTmpRes.OppointNo;
                                accTmpRes.RecommComprNo = accTmpRes.ComprNo;
                                accTmpRes.RecommCRStepNo = accTmpRes.CRStepNo;

                                // The shared "all" title is used only in combined use when the
                                // design call reports o_Total of 1; otherwise the compressor type
                                // is the title.
                                if (CombiUse && f.Output.o_Total == 1)
                                {
                                    accTmpRes.ComprTitle = "(" + this.Calculation.User.GetToken("PAR_all") + ")";
                                }
                                else
                                {
                                    accTmpRes.ComprTitle = Compressors[i].CompressorType;
                                }
                            }

                            Compressors[i].Result.Add(accTmpRes);
                        }
                    }
                }
                else
                {
                    // Starts at 1 because the first compressor was already passed to
                    // SetErrorAndHints above.
                    for (int i = 1; i < this.Compressors.Count; i++)
                    {
                        this.Compressors[i].Error = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Check OCW for running conditions
        /// </summary>
        /// <param name="points">Results list points</param>
        /// <param name="seltypes">Types list</param>
        public void CalculateWater_DLL(List<int> points, List<string> seltypes)
        {
            // Follows the same flow as CalculateAir_DLL with the water design object and its own
            // exception code. Hint3 is passed to SetErrorAndHints in place of Hint2.
            if (points.Count == this.Compressors.Count)
            {
                int ret = -997000;
                
                SACC_OCWDesign f = new SACC_OCWDesign(Calculation.Input, Calculation.Options, 0, 0, 0);

                int numOfT = 0;
                numOfT = this.Compressors.Count;
                try
                {
                    f.Input.i_Com = this.CombiUse ? 1 : 0; // Combi Use: Yes/No

                    for (int i = 0; i < points.Count; i++)
                    {
                        f.Input.i_TTyp[i].i_Typ = Calculation.Output.CalcResList[points[i]].ComprType; // Type

                        f.Input.i_TTyp[i].i_NTyp = 1;  // NO of accessories
                        f.Input.i_TTyp[i].i_QOL = Calculation.Output.CalcResList[points[i]].CapacityAddc; // Worst cooling capacity (?? addc or not) (kW)
                        f.Input.i_TTyp[i].i_OV = Calculation.Output.CalcResList[points[i]].OilVolFlow;    // swept volume flow rate (for oil volume flow rate calculation)
                        f.Input.i_TTyp[i].i_TOL = Calculation.Input.TempMaxDischrg; // Oilcooler leaving temperature - should be equal to max. discharge gas temperature (°C)
                    }
                    // if ocw types selected
                    if (seltypes != null && seltypes.Count > 0)
                    {
                        f.Input.i_Flags &= ~2; // Input direct accessory type as i_Typ[5] don't check
                        for (int i = 0; i < seltypes.Count; i++)
                        {
                            f.Input.i_TCTyp[i] = seltypes[i];
                            numOfT = i + 1;
                        }
                    }

                    ret = f.Invoke();

                    if (ret == CalculationBase.ERR_SUCCESS)
                    {
                        // Test if all results are with errors
                        bool noerr = true;
                        for (int i = 0; i < numOfT; i++)
                        {
                            if (f.Output.o_TData[i].o_Err == 0)
                            {
                                noerr = false;
                            }
                        }
                        if (noerr)
                        {
                            ret = f.Output.o_TData[0].o_Err;
                        }
                    }
                }
                catch (Exception)
                {
                    ret = -996993;
                }
                if (SetErrorAndHints(ret, f.ErrorText, f.Hint1, 0, this.Compressors[0], f.Hint3))
                {
                    // Save data
                    for (int i = 0; i < numOfT; i++)
                    {
                        SACC_OCWDesign_Output_Data od = f.Output.o_TData[i];
                        if (od.o_Err != 0)
                        {
                            SetErrorAndHints(od.o_Err, "", 0, 0, this.Compressors[i]);
                        }
                        else
                        {
                            // An entry with o_NTyp 0 ends the whole method, so compressors after
                            // it get no new result in this run and keep their earlier results.
                            if (od.o_NTyp == 0)
                            {
                                return;
                            }
                            AccResultList accTmpRes = new AccResultList();
                            bool firstrun = true;
                            if (Compressors[i].Result.Count > 0)
                            {
                                accTmpRes.RecommText = Compressors[i].Result[0].RecommText;
                                accTmpRes.RecommOpPoint = Compressors[i].Result[0].RecommOpPoint;
                                accTmpRes.RecommComprNo = Compressors[i].Result[0].RecommComprNo;
                                accTmpRes.RecommCRStepNo = Compressors[i].Result[0].RecommCRStepNo;
                                accTmpRes.ComprTitle = Compressors[i].Result[0].ComprTitle;
                                accTmpRes.IsRecomm = false;
                                Compressors[i].Result.Clear();
                                firstrun = false;
                            }
                            accTmpRes.AccCount = od.o_NTyp;
                            accTmpRes.Type = od.o_Typ;

                            // The pass count and outlet oil temperature are always formatted, even
                            // at zero, while the other values fall back to a dash unless positive.
                            accTmpRes.OCPass = od.o_Pass.ToString("0");
                            accTmpRes.OCCapa = (od.o_QOL > 0) ? od.o_QOL.ToString("0.0") + " " + Converter.Units(enUnits.Q, Calculation.Options.IpUnits) : "-";
                            accTmpRes.OTOilout = od.o_TOilout.ToString("0.0") + " " + Converter.Units(enUnits.T, Calculation.Options.IpUnits);
                            accTmpRes.OCUsage = (od.o_QOD > 0) ? od.o_QOD.ToString("0.0") + " " + Converter.Units(enUnits.pct, Calculation.Options.IpUnits) : "-";
                            accTmpRes.OCTWO = (od.o_TWO > 0) ? od.o_TWO.ToString("0.00") + " " + Converter.Units(enUnits.T, Calculation.Options.IpUnits) : "-";
                            accTmpRes.OCVI = (od.o_VI > 0) ? od.o_VI.ToString("0.00") + " " + Converter.Units(enUnits.V2, Calculation.Options.IpUnits) : "-";
                            accTmpRes.OVWaterMin = (od.o_Vwatermin > 0) ? od.o_Vwatermin.ToString("0.00") + " " + Converter.Units(enUnits.V2, Calculation.Options.IpUnits) : "-";
                            accTmpRes.OVWaterMax = (od.o_Vwatermax > 0) ? od.o_Vwatermax.ToString("0.00") + " " + Converter.Units(enUnits.V2, Calculation.Options.IpUnits) : "-";
                            accTmpRes.ODPWater = (od.o_DPwater > 0) ? od.o_DPwater.ToString("0.00") + " " + Converter.Units(enUnits.Pressure, Calculation.Options.IpUnits) : "-";
                            accTmpRes.OCDP = (od.o_DP > 0) ? od.o_DP.ToString("0.00") + " " + Converter.Units(enUnits.Pressure, Calculation.Options.IpUnits) : "-";
                            accTmpRes.WV_Volmax = (od.o_OV > 0) ? od.o_OV.ToString("0.0") + " " + Converter.Units(enUnits.V2, Calculation.Options.IpUnits) : "-";
                            accTmpRes.OilVolUsage = (od.o_OVD > 0) ? od.o_OVD.ToString("0.0") + " " + Converter.Units(enUnits.pct, Calculation.Options.IpUnits) : "-";

                            accTmpRes.Error = od.o_Err;
                            Compressors[i].Error = accTmpRes.Error;
                            accTmpRes.OppointNo = Calculation.Output.CalcResList[points[0]].OppointNo;
                            accTmpRes.CRStepNo = Calculation.Output.CalcResList[points[0]].CRStepNo;
                            // Here ComprNo is the 1-based position in the compressor list, not the
                            // compressor's own ComprNo as in the air path.
                            accTmpRes.ComprNo = i + 1;
                            if (firstrun)
                            {
                                accTmpRes.IsRecomm = true;
                                Compressors[i].RecommText = accTmpRes.Type;
                                accTmpRes.RecommText = accTmpRes.Type;
                                accTmpRes.RecommOpPoint = accTmpRes.OppointNo;
                                accTmpRes.RecommComprNo = accTmpRes.ComprNo;
                                accTmpRes.RecommCRStepNo = accTmpRes.CRStepNo;

                                if (CombiUse && f.Output.o_Total == 1)
                                {
                                    accTmpRes.ComprTitle = "(" + this.Calculation.User.GetToken("PAR_all") + ")";
                                }
                                else
                                {
                                    accTmpRes.ComprTitle = Compressors[i].CompressorType;
                                }
                            }
                            Compressors[i].Result.Add(accTmpRes);
                        }
                    }
                }
                else
                {
                    for (int i = 1; i < this.Compressors.Count; i++)
                    {
                        this.Compressors[i].Error = -1;
                    }
                }
            }
        }


        /// <summary>
        /// Get OC types for optima
        /// </summary>
        /// <param name="compr">Compr type</param>
        /// <returns>List of keyvaluepairs (type, text)</returns>
        public override List<KeyValuePair<string, string>> GetAccessoryTypeList(string compr)
        {
            // The base entries come first, and matching product rows are appended after them.
            List<KeyValuePair<string, string>> res = base.GetAccessoryTypeList(compr);
            string bindsql = string.Empty;
            if (this.Type == enAccKind.OilCoolerAir)
            {
                bindsql = " AND series LIKE 'OCA' ";
            }

            if (this.Type == enAccKind.OilCoolerWater)
            {
                // Refrigerant R744 uses the OCW-A series
                if (Calculation.Input.Refrigerant == enRef.R744) 
                {
                    bindsql = " AND series LIKE 'OCW-A' ";
                }
                else if (Calculation.Input.OilCoolerSeries == enSeries.Standard)
                {
                    bindsql = " AND (serienid LIKE 'KEOC2024' OR serienid LIKE 'Oilcooler2014') ";
                }
                else if (Calculation.Input.OilCoolerSeries == enSeries.ESC_ORBITBoreal)
                {
                    bindsql = " AND (serienid LIKE 'KEOCBoreal2024' OR serienid LIKE 'OilcoolerBoreal2014') ";
                }
                else
                {
                    bindsql = " AND series LIKE 'OCW' ";
                }
            }
            // Only a kind that is neither air nor water leaves the filter empty; the base list is
            // then returned without running a query.
            if (string.IsNullOrEmpty(bindsql))
            {
                return res;
            }
            string sql =
                " SELECT *  FROM product  WHERE  modul LIKE 'ACC' " + bindsql +
                " AND      software LIKE '1'  ORDER BY comprid ";
            SqlDataBase db = new SqlDataBase();
            SqlDBResult result = db.SqlQuery(sql);
            // A failed query leaves only the base entries in the list.
            if (result.Success)
            {
                foreach (Dictionary<string, SqlDBResult.value> item in result.Data)
                {
                    string key = item["name0"].s;
                    // Rows with a non-empty "old" column are added only when IncludeOldTypes is
                    // set, with the text wrapped in parentheses. For example, an old type X shows
                    // as (X) while its key stays X.
                    if (!string.IsNullOrEmpty(item["old"].s))
                    {
                        if (this.IncludeOldTypes)
                        {
                            res.Add(new KeyValuePair<string, string>(key, "(" + key + ")"));
                        }
                    }
                    else
                    {
                        res.Add(new KeyValuePair<string, string>(key, key));
                    }
                }
            }
            return res;
        }
        #endregion
    }
}
