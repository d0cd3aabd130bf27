/*
 * Chooses a motor coupling per compressor through the engine, sized from the compressor's type and
 * its capacity at the selected operating point. Calculation.Input holds the enabled state, the
 * operating point, the protection and efficiency classes and the chosen coupling type per
 * compressor. The accessory kind is held in this object instead. The option lists mark whichever
 * entry matches the stored setting. Calculate produces one result row per compressor that sizes
 * without error and always ends with CombineResult.
 */
using System;
using System.Collections.Generic;

namespace Tordalio.Accessories
{
    /// <summary>
    /// Motor coupling of an open compressor, chosen per compressor for the shaft load at the
    /// selected point, with the motor protection class and (for the open module) efficiency class
    /// the user sets.
    /// </summary>
    public class MotorCoupling : AccessoryBase
    {
        /// <summary>
        /// The kind starts as MotorCoupl and changes only through SetType. Unlike the other
        /// settings, it lives in this object, not in Calculation.Input.
        /// </summary>
        private enAccKind type = enAccKind.MotorCoupl;

        public override bool Enabled
        {
            get { return Calculation.Input.MotorCouplingEnabled; }
            set
            {
                if (Calculation.Input.MotorCouplingEnabled != value)
                {
                    Calculation.Input.MotorCouplingEnabled = value;
                    FireOnEnabledEvent();
                }
            }
        }

        public override enAccOpPoints SelectedOpPoint
        {
            get { return Calculation.Input.MotorCouplingSelectedOpPoint; }
            set { Calculation.Input.MotorCouplingSelectedOpPoint = value; }
        }

        public override enAccKind Type
        {
            get { return type; }
        }

        public void SetType(enAccKind type)
        {
            this.type = type;
        }

        public string OptionText
        {
            get { return Calculation.User.GetToken("Acc_ProtClass"); }
        }

        public string EfficClassText
        {
            get { return Calculation.User.GetToken("Acc_EfficClass"); }
        }

        /// <summary>
        /// Always empty.
        /// </summary>
        public string UnitText
        {
            get { return ""; }
        }

        public string WaterTempDiffUnitText
        {
            // Unit of a temperature difference for the current unit system.
            get { return Converter.Units(enUnits.dT, Calculation.Options.IpUnits); }
        }

        /// <summary>
        /// Motor protection class.
        /// </summary>
        public enAccIP Option
        {
            get { return Calculation.Input.MotorCouplingProtectionClass; }
            set { Calculation.Input.MotorCouplingProtectionClass = value; }
        }

        public enEfficClass SelectedEfficClass
        {
            get { return Calculation.Input.MC_EfficClass; }
            set { Calculation.Input.MC_EfficClass = value; }
        }

        public List<AccessoryOption<enAccIP>> GetOptions()
        {
            List<AccessoryOption<enAccIP>> l = new List<AccessoryOption<enAccIP>>();
            // Two protection classes are offered. The one equal to Option is marked selected, and
            // none is if another value is stored.
            foreach (enAccIP ip in new enAccIP[] { enAccIP.IP23, enAccIP.IP55 })
            {
                l.Add(new AccessoryOption<enAccIP>(ip.ToString(), ip, Option == ip));
            }
            return l;
        }

        public List<AccessoryOption<enEfficClass>> GetEfficClasses()
        {
            List<AccessoryOption<enEfficClass>> l = new List<AccessoryOption<enEfficClass>>();
            // IE2 and IE3 are offered the same way, matched against SelectedEfficClass.
            foreach (enEfficClass ec in new enEfficClass[] { enEfficClass.IE2, enEfficClass.IE3 })
            {
                l.Add(new AccessoryOption<enEfficClass>(ec.ToString(), ec, SelectedEfficClass == ec));
            }
            return l;
        }

        public override string GetSelectedAccessoryType(int index)
        {
            return Calculation.Input.GetMotorCouplingSelectedType(index);
        }

        public override void SetSelectedAccessoryType(int index, string type)
        {
            Calculation.Input.SetMotorCouplingSelectedType(index, type);
        }

        public override void Calculate()
        {
            base.Calculate();
            if (!Enabled)
            {
                // When disabled, no coupling is sized, but -9001 is reported and the results are
                // still combined.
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
                        // A compressor with no point gets -156 and no result; the others are still
                        // sized.
                        SetErrorAndHints(-156, "", 0, 0, ac);
                        continue;
                    }
                    // A fresh engine object per compressor receives the compressor type and its
                    // capacity at the chosen point.
                    SACC_CPDesign f = new SACC_CPDesign(Calculation.Input, Calculation.Options, ac.CompressorType, point.CapacityAddc);
                    int ret;
                    try
                    {
                        ret = f.Invoke();
                    }
                    catch (Exception)
                    {
                        // An engine exception becomes an error code for this compressor only, so
                        // the loop continues.
                        ret = (int)AccessoryErrors.SACC_CPDesignException;
                    }
                    // When SetErrorAndHints returns false, the compressor gets no result.
                    if (!SetErrorAndHints(ret, f.ErrorText, 0, 0, ac))
                    {
                        continue;
                    }
                    AccResultList r = new AccResultList();
                    r.Type = f.Output.o_Typ;
                    r.AccCount = 1;
                    // The engine's one type fills both Type and Coupling.
                    r.Coupling = f.Output.o_Typ;
                    // For example, o_P 15.27 becomes "15.3" followed by the power unit.
                    r.MotorPerf = f.Output.o_P.ToString("0.0") + " " + Converter.Units(enUnits.Pe, Calculation.Options.IpUnits);
                    // Both classes are copied from the settings at calculation time, so changing
                    // them later shows in the results only after another Calculate.
                    r.ProtectClass = Option.ToString();
                    r.EfficClass = SelectedEfficClass.ToString();
                    StoreResults(ac, i, point, new List<AccResultList>() { r });
                }
            }
            catch (Exception e)
            {
                // Any other exception stops the remaining compressors and is reported with -9990.
                SetErrorAndHints(-9990, e.Message);
            }
            CombineResult();
        }
    }
}
