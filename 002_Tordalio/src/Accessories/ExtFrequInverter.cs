/*
 * Sizes one external frequency inverter per compressor from that compressor's power consumption at
 * the selected operating point. Every setting is read from and written to Calculation.Input, so
 * this object holds no state of its own. Calculate walks the compressors in order and builds a
 * fresh engine call for each. It turns the engine's return code into errors and hints and stores
 * one result row per compressor. CombineResult runs at the end of every path, the disabled one
 * included.
 */
using System;
using System.Collections.Generic;

namespace Tordalio.Accessories
{
    /// <summary>
    /// External frequency inverter per compressor, chosen by the engine for the compressor's
    /// motor at the selected point, the ambient temperature, the site altitude and the protection
    /// class the user sets.
    /// </summary>
    public class ExtFrequInverter : AccessoryBase
    {
        public override bool Enabled
        {
            get { return Calculation.Input.ExtFrequInverterEnabled; }
            // The enabled event fires only on a real change, so setting the same value twice
            // raises it once.
            set
            {
                if (Calculation.Input.ExtFrequInverterEnabled != value)
                {
                    Calculation.Input.ExtFrequInverterEnabled = value;
                    FireOnEnabledEvent();
                }
            }
        }

        public override enAccOpPoints SelectedOpPoint
        {
            get { return Calculation.Input.ExtFrequInverterSelectedOpPoint; }
            set { Calculation.Input.ExtFrequInverterSelectedOpPoint = value; }
        }

        public override enAccKind Type
        {
            get { return enAccKind.ExtFrequInverter; }
        }

        /// <summary>
        /// Whether types no longer offered are listed too.
        /// </summary>
        public bool IncludeOldTypes
        {
            get { return Calculation.Input.ExtFrequInverterIncOldTypes; }
            set { Calculation.Input.ExtFrequInverterIncOldTypes = value; }
        }

        public double TempAmbient
        {
            get { return Calculation.Input.EfiTempAmbient; }
            set { Calculation.Input.EfiTempAmbient = value; }
        }

        public double SeaHeight
        {
            get { return Calculation.Input.EfiSeaHeight; }
            set { Calculation.Input.EfiSeaHeight = value; }
        }

        public enAccIP ProtectionClass
        {
            get { return Calculation.Input.ExtFIProtectionClass; }
            set { Calculation.Input.ExtFIProtectionClass = value; }
        }

        public string OptionText
        {
            get { return Calculation.User.GetToken("Acc_ProtClass"); }
        }

        public List<AccessoryOption<enAccIP>> GetOptions()
        {
            List<AccessoryOption<enAccIP>> l = new List<AccessoryOption<enAccIP>>();
            // Only these two classes are offered. The entry equal to ProtectionClass is marked
            // selected, and if the stored class is neither, no entry is.
            foreach (enAccIP ip in new enAccIP[] { enAccIP.IP20, enAccIP.IP55 })
            {
                l.Add(new AccessoryOption<enAccIP>(ip.ToString(), ip, ProtectionClass == ip));
            }
            return l;
        }

        public override string GetSelectedAccessoryType(int index)
        {
            return Calculation.Input.GetExtFrequInverterSelectedType(index);
        }

        public override void SetSelectedAccessoryType(int index, string type)
        {
            Calculation.Input.SetExtFrequInverterSelectedType(index, type);
        }

        public override void Calculate()
        {
            // base.Calculate runs before the enabled check, so it runs even when the accessory is
            // off.
            base.Calculate();
            if (!Enabled)
            {
                // When disabled, no compressor is sized, but -9001 still goes through
                // SetErrorAndHints and the results are still combined.
                SetErrorAndHints(-9001, "");
                CombineResult();
                return;
            }
            try
            {
                for (int i = 0; i < Compressors.Count; i++)
                {
                    AccessoryCompressor ac = Compressors[i];
                    OpPointResult point = GetCompressorPoint(ac);
                    if (point == null)
                    {
                        // A compressor with no point at the selected operating point gets -156 and
                        // no result, while the loop goes on with the others.
                        SetErrorAndHints(-156, "", 0, 0, ac);
                        continue;
                    }
                    // A new engine object per compressor keeps one compressor's inputs and outputs
                    // out of the next one's call.
                    EFI_Design f = new EFI_Design(Calculation.Input, Calculation.Options, Calculation.Output);
                    f.Input.i_Data.i_CTyp = ac.CompressorType;
                    f.Input.i_Data.i_Pe = point.PowerConsum;
                    string chosen = GetSelectedAccessoryType(i);
                    // A null or empty choice leaves i_FITyp as the engine object set it. Only a
                    // type stored for this compressor's index is passed on.
                    if (!string.IsNullOrEmpty(chosen))
                    {
                        f.Input.i_FITyp = chosen;
                    }
                    int ret;
                    try
                    {
                        ret = f.Invoke();
                    }
                    catch (Exception)
                    {
                        // An exception from the engine becomes an error code, so it is handled
                        // like any failed sizing of this compressor and the loop continues.
                        ret = (int)AccessoryErrors.EFI_DesignException;
                    }
                    // When SetErrorAndHints returns false, this compressor is skipped without a
                    // result.
                    if (!SetErrorAndHints(ret, f.ErrorText, f.Hint1, f.Hint2, ac, f.Hint3))
                    {
                        continue;
                    }
                    AccResultList r = new AccResultList();
                    r.Type = f.Output.o_FITyp;
                    r.AccCount = 1;
                    r.ProtectClass = ProtectionClass.ToString();
                    // Power and current are stored as text with their unit. For example, o_Pe 7.5
                    // gives "7.50" and o_Ie 12.34 gives "12.3", each followed by the unit for the
                    // current unit system.
                    r.EFI_P = f.Output.o_Pe.ToString("0.00") + " " + Converter.Units(enUnits.Pe, Calculation.Options.IpUnits);
                    r.EFI_I = f.Output.o_Ie.ToString("0.0") + " " + Converter.Units(enUnits.I, Calculation.Options.IpUnits);
                    StoreResults(ac, i, point, new List<AccResultList>() { r });
                }
            }
            catch (Exception e)
            {
                // Any other exception ends the loop for all remaining compressors, and its message
                // is reported with -9990.
                SetErrorAndHints(-9990, e.Message);
            }
            CombineResult();
        }
    }
}
