/*
 * Sizes liquid receivers through the engine. By default it sizes one receiver for the summed
 * capacity of all compressors, since the constructor turns CombiUse on. The sizing load is the
 * compressors' cooling capacity at the selected operating point, unless the user picks a fixed
 * cooling power or a refrigerant mass. These values, the receiver kind and every other setting are
 * kept in Calculation.Input. Calculate keeps each receiver the engine returns as a candidate,
 * hands the list to StoreResults, and ends every path with CombineResult.
 */
using System;
using System.Collections.Generic;

namespace Tordalio.Accessories
{
    /// <summary>
    /// Liquid receiver, horizontal or vertical, sized per compressor for its cooling capacity at
    /// the selected operating point, or for the cooling power or refrigerant mass the user gives.
    /// </summary>
    public class LiquidReceiver : AccessoryBase
    {
        public LiquidReceiver()
        {
            // With CombiUse on, Calculate sizes at most one receiver, at the first compressor,
            // using the total capacity.
            CombiUse = true;
        }

        public override bool Enabled
        {
            get { return Calculation.Input.LiquidReceiverEnabled; }
            set
            {
                if (Calculation.Input.LiquidReceiverEnabled != value)
                {
                    Calculation.Input.LiquidReceiverEnabled = value;
                    FireOnEnabledEvent();
                }
            }
        }

        public override enAccOpPoints SelectedOpPoint
        {
            get { return Calculation.Input.LiquidReceiverSelectedOpPoint; }
            set { Calculation.Input.LiquidReceiverSelectedOpPoint = value; }
        }

        public override enAccKind Type
        {
            // Type is read from the input rather than fixed, so it is whichever horizontal or
            // vertical kind SetType stored.
            get { return Calculation.Input.LiquidReceiverType; }
        }

        public void SetType(enAccKind type)
        {
            Calculation.Input.LiquidReceiverType = type;
        }

        public List<AccessoryOption<enAccKind>> Types
        {
            get
            {
                List<AccessoryOption<enAccKind>> l = new List<AccessoryOption<enAccKind>>();
                // Exactly two entries, horizontal then vertical, with the one matching the stored
                // Type marked selected.
                l.Add(new AccessoryOption<enAccKind>(Converter.AccKindToken(enAccKind.LiqReceiverHoriz, Calculation.Options.Lang), enAccKind.LiqReceiverHoriz, Type == enAccKind.LiqReceiverHoriz));
                l.Add(new AccessoryOption<enAccKind>(Converter.AccKindToken(enAccKind.LiqReceiverVert, Calculation.Options.Lang), enAccKind.LiqReceiverVert, Type == enAccKind.LiqReceiverVert));
                return l;
            }
        }

        public enLiquidReceiverOption SelectedOption
        {
            get { return Calculation.Input.LiquidReceiverSelectedOption; }
            set { Calculation.Input.LiquidReceiverSelectedOption = value; }
        }

        public List<AccessoryOption<enLiquidReceiverOption>> GetOptions()
        {
            List<AccessoryOption<enLiquidReceiverOption>> l = new List<AccessoryOption<enLiquidReceiverOption>>();
            // Auto carries no unit, while the two numeric options carry the unit from
            // GetOptionUnit.
            l.Add(new AccessoryOption<enLiquidReceiverOption>(Calculation.User.GetToken("PAR_auto"), enLiquidReceiverOption.Auto, SelectedOption == enLiquidReceiverOption.Auto));
            l.Add(new AccessoryOption<enLiquidReceiverOption>(Calculation.User.GetToken("Acc_LRCoolingPower"), enLiquidReceiverOption.CoolingPower, SelectedOption == enLiquidReceiverOption.CoolingPower, GetOptionUnit(enLiquidReceiverOption.CoolingPower)));
            l.Add(new AccessoryOption<enLiquidReceiverOption>(Calculation.User.GetToken("Acc_LRRefrigerantMass"), enLiquidReceiverOption.RefrigerantMass, SelectedOption == enLiquidReceiverOption.RefrigerantMass, GetOptionUnit(enLiquidReceiverOption.RefrigerantMass)));
            return l;
        }

        public double GetOption(enLiquidReceiverOption option)
        {
            switch (option)
            {
                case enLiquidReceiverOption.CoolingPower:
                    return Calculation.Input.LiquidReceiverCoolingPower;
                case enLiquidReceiverOption.RefrigerantMass:
                    return Calculation.Input.LiquidReceiverRefrigerantMass;
                // Auto has no stored value, so it reads as 0.
                default:
                    return 0;
            }
        }

        public void SetOption(enLiquidReceiverOption option, double value)
        {
            // A value given for Auto is dropped; only the two numeric options are stored.
            switch (option)
            {
                case enLiquidReceiverOption.CoolingPower:
                    Calculation.Input.LiquidReceiverCoolingPower = value;
                    break;
                case enLiquidReceiverOption.RefrigerantMass:
                    Calculation.Input.LiquidReceiverRefrigerantMass = value;
                    break;
            }
        }

        public string GetOptionUnit()
        {
            // Uses the current selection, so Auto gives an empty unit.
            return GetOptionUnit(SelectedOption);
        }

        public string GetOptionUnit(enLiquidReceiverOption option)
        {
            switch (option)
            {
                case enLiquidReceiverOption.CoolingPower:
                    return Converter.Units(enUnits.Q, Calculation.Options.IpUnits);
                case enLiquidReceiverOption.RefrigerantMass:
                    return Converter.Units(enUnits.Gew, Calculation.Options.IpUnits);
                default:
                    return "";
            }
        }

        public override string GetSelectedAccessoryType(int index)
        {
            return Calculation.Input.GetLiquidReceiverSelectedType(index);
        }

        public override void SetSelectedAccessoryType(int index, string type)
        {
            Calculation.Input.SetLiquidReceiverSelectedType(index, type);
        }

        public override void Reset()
        {
            base.Reset();
            // Reset returns to sizing from capacity and to the horizontal kind.
            SelectedOption = enLiquidReceiverOption.Auto;
            SetType(enAccKind.LiqReceiverHoriz);
        }

        /// <summary>
        /// One receiver per compressor (with combined use one for the summed capacity of all),
        /// sized by the engine; every receiver it offers is kept, the first is the recommended one.
        /// </summary>
        public override void Calculate()
        {
            base.Calculate();
            if (!Enabled)
            {
                SetErrorAndHints(-9001, "");
                CombineResult();
                return;
            }
            try
            {
                // Math.Min keeps the combined case at one receiver, or none when there are no
                // compressors. For example, three compressors give a count of 1 with CombiUse and
                // 3 without.
                int count = CombiUse ? Math.Min(1, Compressors.Count) : Compressors.Count;
                double sum = 0;
                if (CombiUse)
                {
                    foreach (AccessoryCompressor ac in Compressors)
                    {
                        OpPointResult p = GetCompressorPoint(ac);
                        // A compressor with no point adds 0 instead of failing. For example,
                        // compressors at 40 and 60 plus one without a point sum to 100.
                        sum += (p != null) ? p.CapacityAddc : 0;
                    }
                }
                for (int i = 0; i < count; i++)
                {
                    // In the combined case this is always the first compressor. If it has no
                    // point, no receiver is sized, even though the other compressors added to the
                    // sum.
                    AccessoryCompressor ac = Compressors[i];
                    OpPointResult point = GetCompressorPoint(ac);
                    if (point == null)
                    {
                        SetErrorAndHints(-156, "", 0, 0, ac);
                        continue;
                    }
                    // The load defaults to the summed or own capacity. A user cooling power
                    // replaces it. A refrigerant mass keeps the capacity and is passed as fill,
                    // which otherwise stays 0.
                    double q = CombiUse ? sum : point.CapacityAddc;
                    double fill = 0;
                    if (SelectedOption == enLiquidReceiverOption.CoolingPower)
                    {
                        q = GetOption(enLiquidReceiverOption.CoolingPower);
                    }
                    else if (SelectedOption == enLiquidReceiverOption.RefrigerantMass)
                    {
                        fill = GetOption(enLiquidReceiverOption.RefrigerantMass);
                    }
                    // For example, with RefrigerantMass chosen, a summed capacity of 100 and a
                    // mass of 25, the engine gets q 100 and fill 25.
                    RECEIV_Design f = new RECEIV_Design(Calculation.Input, Calculation.Options, q, fill);
                    int ret;
                    try
                    {
                        ret = f.Invoke();
                    }
                    catch (Exception)
                    {
                        ret = (int)AccessoryErrors.RECEIV_DesignException;
                    }
                    // Only the engine's error text is forwarded here; both hint values are passed
                    // as 0.
                    if (!SetErrorAndHints(ret, f.ErrorText, 0, 0, ac))
                    {
                        continue;
                    }
                    List<AccResultList> candidates = new List<AccResultList>();
                    // Each receiver the engine returns becomes a candidate, in the engine's order.
                    // An empty output gives an empty candidate list.
                    foreach (BelraNex.RECEIV_Design_OutputData d in f.Output.o_Data)
                    {
                        AccResultList r = new AccResultList();
                        r.Type = d.o_Typ;
                        r.AccCount = 1;
                        r.Volume = d.o_Vol;
                        r.Charge = d.o_Charge;
                        r.Util = d.o_Fill;
                        candidates.Add(r);
                    }
                    // In the combined case the index stored with the results is 0.
                    StoreResults(ac, i, point, candidates);
                }
            }
            catch (Exception e)
            {
                // An exception outside the engine call stops the loop and is reported with -9990;
                // results are still combined below.
                SetErrorAndHints(-9990, e.Message);
            }
            CombineResult();
        }
    }
}
