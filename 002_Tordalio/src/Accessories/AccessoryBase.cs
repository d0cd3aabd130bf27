using System;
using System.Collections.Generic;
using System.Linq;

namespace Tordalio.Accessories
{
    /// <summary>
    /// Base of the plant components (accessories) that are sized for the compressors of a
    /// calculation. An accessory keeps one AccessoryCompressor per compressor of the input, sizes
    /// its parts in Calculate and collects the per-compressor results, errors and hints in
    /// CombiResult, CombiError and CombiHint.
    /// </summary>
    public abstract class AccessoryBase
    {
        private bool enabled;
        private enAccOpPoints selectedOpPoint = enAccOpPoints.Auto;
        private enAccWaterTempDiff selectedWaterTempDiff = enAccWaterTempDiff.Auto;
        private enSeries selectedSerie = enSeries.Standard;

        /// <summary>
        /// The calculation this accessory belongs to; set by Init.
        /// </summary>
        public CalculationBase Calculation { get; private set; }

        public List<AccessoryCompressor> Compressors { get; } = new List<AccessoryCompressor>();

        /// <summary>
        /// Combined use: one accessory serves all compressors, so only the first compressor is
        /// sized.
        /// </summary>
        public bool CombiUse { get; set; }

        public List<AccResultList> CombiResult { get; } = new List<AccResultList>();
        public List<string> CombiError { get; } = new List<string>();
        public List<string> CombiHint { get; } = new List<string>();

        /// <summary>
        /// Raised when Enabled changes.
        /// </summary>
        public event EventHandler EnabledChanged;

        public virtual bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    FireOnEnabledEvent();
                }
            }
        }

        public virtual enAccKind Type
        {
            get { return enAccKind.undefined; }
        }

        /// <summary>
        /// Title of the accessory in the language of the user.
        /// </summary>
        public virtual string AccessoryType
        {
            get { return Converter.AccKindToken(Type, Calculation.Options.Lang); }
        }

        public bool IsVisible
        {
            get { return Calculation != null && Calculation.IsAccModulVisible(Type); }
        }

        public string OpPointText
        {
            get { return Calculation.User.GetToken("GLOB_OpPoint"); }
        }

        public virtual enAccOpPoints SelectedOpPoint
        {
            get { return selectedOpPoint; }
            set { selectedOpPoint = value; }
        }

        public virtual enAccWaterTempDiff SelectedWaterTempDiff
        {
            get { return selectedWaterTempDiff; }
            set { selectedWaterTempDiff = value; }
        }

        public virtual enSeries SelectedSerie
        {
            get { return selectedSerie; }
            set { selectedSerie = value; }
        }

        protected void FireOnEnabledEvent()
        {
            EnabledChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Type the user chose for the compressor at index ("" = automatic choice).
        /// </summary>
        public virtual string GetSelectedAccessoryType(int index)
        {
            return "";
        }

        public virtual void SetSelectedAccessoryType(int index, string type)
        {
        }

        public virtual void Init(CalculationBase calc)
        {
            Calculation = calc;
            UpdateCompressorList();
        }

        public virtual void Reset()
        {
            SelectedOpPoint = enAccOpPoints.Auto;
            CombiResult.Clear();
            CombiError.Clear();
            CombiHint.Clear();
        }

        /// <summary>
        /// Every compressor goes back to the automatic choice.
        /// </summary>
        public void ResetSelectedAccessory()
        {
            for (int i = 0; i < Compressors.Count; i++)
            {
                Compressors[i].SelectedAccessory = 0;
                SetSelectedAccessoryType(i, "");
            }
        }

        /// <summary>
        /// Rebuilds the compressor list from the compressors of the input (both circuits; a
        /// calculation without a compressor count has its one compressor type), with each
        /// compressor's type list and the type the user chose for it.
        /// </summary>
        public virtual void UpdateCompressorList()
        {
            Compressors.Clear();
            if (Calculation == null)
            {
                return;
            }
            CalculationInput input = Calculation.Input;
            for (int circle = 1; circle <= 2; circle++)
            {
                List<CalculationInput.selpercomprdata> sel = (circle == 1) ? input.selPerCompr1 : input.selPerCompr2;
                int count = input.GetNumbOfCompr(circle);
                if (circle == 1 && count == 0 && !string.IsNullOrEmpty(input.ComprType))
                {
                    count = 1;
                }
                for (int i = 0; i < count && sel != null && i < sel.Count; i++)
                {
                    string type = sel[i].Ctype ?? "";
                    AccessoryCompressor ac = new AccessoryCompressor();
                    ac.CompressorType = type;
                    ac.CompressorName = type;
                    ac.CircleNo = circle;
                    ac.ComprNo = i + 1;
                    Compressors.Add(ac);
                }
            }
            UpdateAccessoryList();
        }

        /// <summary>
        /// Reloads the type list of every compressor and selects the type stored for it.
        /// </summary>
        public virtual void UpdateAccessoryList()
        {
            for (int i = 0; i < Compressors.Count; i++)
            {
                AccessoryCompressor ac = Compressors[i];
                ac.AccessoryTypes = GetAccessoryTypeList(ac.CompressorType);
                string sel = GetSelectedAccessoryType(i);
                int idx = ac.AccessoryTypes.FindIndex(t => t.Key == sel);
                ac.SelectedAccessory = (idx > 0) ? idx : 0;
            }
        }

        /// <summary>
        /// The types offered for a compressor; entry 0 is the automatic choice.
        /// </summary>
        public virtual List<KeyValuePair<string, string>> GetAccessoryTypeList(string compr)
        {
            List<KeyValuePair<string, string>> res = new List<KeyValuePair<string, string>>();
            res.Add(new KeyValuePair<string, string>("", Calculation.User.GetToken("PAR_auto")));
            return res;
        }

        /// <summary>
        /// The operating points an accessory can be sized for: the automatic choice (the point
        /// with the highest capacity) and each operating point of the output.
        /// </summary>
        public List<AccessoryOption<enAccOpPoints>> GetOpPoints(bool reset = false)
        {
            if (reset)
            {
                SelectedOpPoint = enAccOpPoints.Auto;
            }
            List<AccessoryOption<enAccOpPoints>> res = new List<AccessoryOption<enAccOpPoints>>();
            res.Add(new AccessoryOption<enAccOpPoints>(Calculation.User.GetToken("PAR_auto"), enAccOpPoints.Auto, SelectedOpPoint == enAccOpPoints.Auto));
            if (Calculation.Output != null && Calculation.Output.CalcResList != null)
            {
                foreach (int opno in Calculation.Output.CalcResList.Select(r => r.OppointNo).Where(n => n > 0 && n <= 6).Distinct().OrderBy(n => n))
                {
                    enAccOpPoints op = (enAccOpPoints)opno;
                    res.Add(new AccessoryOption<enAccOpPoints>(op.ToString(), op, SelectedOpPoint == op));
                }
            }
            return res;
        }

        /// <summary>
        /// The full-load result of a compressor at the selected operating point; with the
        /// automatic choice the point with the highest capacity. Null when there is none.
        /// </summary>
        protected OpPointResult GetCompressorPoint(AccessoryCompressor ac)
        {
            if (Calculation.Output == null || Calculation.Output.CalcResList == null)
            {
                return null;
            }
            int selop = (int)SelectedOpPoint % 10;
            OpPointResult best = null;
            foreach (OpPointResult r in Calculation.Output.CalcResList)
            {
                if (r.CircleNo != ac.CircleNo || r.ComprNo != ac.ComprNo || r.CapStepNo != 1)
                {
                    continue;
                }
                if (selop > 0)
                {
                    if (r.OppointNo == selop)
                    {
                        best = r;
                    }
                }
                else if (best == null || r.CapacityAddc > best.CapacityAddc)
                {
                    best = r;
                }
            }
            return best;
        }

        /// <summary>
        /// Hands the accessory data to the input before the engine calls.
        /// </summary>
        protected virtual void PrepareInputData()
        {
            Calculation.Input.Acc_Kind = Type;
            Calculation.Input.Acc_CompCount = Compressors.Count;
        }

        /// <summary>
        /// Base part of every calculation: input prepared, earlier results cleared.
        /// </summary>
        public virtual void Calculate()
        {
            PrepareInputData();
            foreach (AccessoryCompressor ac in Compressors)
            {
                ac.Result.Clear();
                ac.HintText.Clear();
                ac.Error = 0;
                ac.ErrorText = "";
            }
            CombiResult.Clear();
            CombiError.Clear();
            CombiHint.Clear();
        }

        /// <summary>
        /// Records an engine result code with its message and hint bits, for one compressor or
        /// (ac null) for the accessory as a whole. Returns true when the code is no error.
        /// </summary>
        protected bool SetErrorAndHints(int error, string text, int hint1 = 0, int hint2 = 0, AccessoryCompressor ac = null, int hint3 = 0)
        {
            enLanguage lang = Calculation.Options.Lang;
            List<string> hints = new List<string>();
            AddHints(hints, "Mess_", hint1, lang);
            AddHints(hints, "Mess2_", hint2, lang);
            AddHints(hints, "Mess3_", hint3, lang);
            foreach (string h in hints)
            {
                if (!CombiHint.Contains(h))
                {
                    CombiHint.Add(h);
                }
            }
            if (ac != null)
            {
                ac.HintText.AddRange(hints);
            }
            if (error >= 0)
            {
                return true;
            }
            string txt = DataBase.Token("Err_" + (-error).ToString(), lang);
            if (!string.IsNullOrEmpty(text))
            {
                txt += ": " + text;
            }
            txt += " [" + (-error).ToString() + "]";
            if (ac != null)
            {
                ac.Error = error;
                ac.ErrorText = txt;
            }
            else if (!CombiError.Contains(txt))
            {
                CombiError.Add(txt);
            }
            return false;
        }

        private static void AddHints(List<string> hints, string prefix, int mask, enLanguage lang)
        {
            for (int i = 1; i > 0 && mask > 0; i <<= 1)
            {
                if ((mask & i) != 0)
                {
                    hints.Add(DataBase.Token(prefix + i.ToString(), lang));
                }
            }
        }

        /// <summary>
        /// Collects the results and errors of all compressors into CombiResult and CombiError.
        /// </summary>
        protected void CombineResult()
        {
            CombiResult.Clear();
            foreach (AccessoryCompressor ac in Compressors)
            {
                CombiResult.AddRange(ac.Result);
                if (ac.Error < 0 && !string.IsNullOrEmpty(ac.ErrorText) && !CombiError.Contains(ac.ErrorText))
                {
                    CombiError.Add(ac.ErrorText);
                }
            }
        }

        /// <summary>
        /// Shared end of a per-compressor sizing: the result list of one compressor from the
        /// engine's candidates, the first being the recommended one unless the user chose a type.
        /// </summary>
        protected void StoreResults(AccessoryCompressor ac, int index, OpPointResult point, List<AccResultList> candidates)
        {
            ac.ResultBuffer.Clear();
            ac.ResultBuffer.AddRange(candidates);
            string chosen = GetSelectedAccessoryType(index);
            AccResultList pick = candidates.FirstOrDefault(c => !string.IsNullOrEmpty(chosen) && c.Type == chosen) ?? candidates.FirstOrDefault();
            if (pick == null)
            {
                return;
            }
            AccResultList recomm = candidates[0];
            ac.RecommText = recomm.Type;
            ac.RecommOpPoint = point.OppointNo;
            pick.IsRecomm = (pick == recomm);
            pick.RecommText = recomm.Type;
            pick.RecommOpPoint = point.OppointNo;
            pick.RecommComprNo = ac.ComprNo;
            pick.RecommCRStepNo = point.CRStepNo;
            pick.OppointNo = point.OppointNo;
            pick.ComprNo = ac.ComprNo;
            pick.CRStepNo = point.CRStepNo;
            pick.ComprTitle = ac.CompressorName;
            ac.Result.Add(pick);
        }
    }
}
