/*
 * Sizes an oil separator per compressor through the engine from the refrigerant mass flow and
 * OilVolFlow at the selected operating point. The design choice is kept in Calculation.Input with
 * the other settings and reaches the engine as flag bits. Each compressor that sizes without error
 * gets one result row with its mass flow, the engine's efficiency and the pressure drop.
 * CombineResult closes every path.
 */
using System;
using System.Collections.Generic;

namespace Tordalio.Accessories
{
    /// <summary>
    /// Oil separator per compressor, horizontal, vertical or of the engine's choice, sized for the
    /// refrigerant mass flow and swept volume flow of the compressor at the selected point.
    /// </summary>
    public class OilSeparator : AccessoryBase
    {
        public override bool Enabled
        {
            get { return Calculation.Input.OilSeparatorEnabled; }
            set
            {
                if (Calculation.Input.OilSeparatorEnabled != value)
                {
                    Calculation.Input.OilSeparatorEnabled = value;
                    FireOnEnabledEvent();
                }
            }
        }

        public override enAccOpPoints SelectedOpPoint
        {
            get { return Calculation.Input.OilSeparatorSelectedOpPoint; }
            set { Calculation.Input.OilSeparatorSelectedOpPoint = value; }
        }

        public override enAccKind Type
        {
            // The kind is fixed, unlike the receiver's.
            get { return enAccKind.OilSepar; }
        }

        public enAccOSDesign Design
        {
            get { return Calculation.Input.OilSeparatorDesign; }
            set { Calculation.Input.OilSeparatorDesign = value; }
        }

        public List<AccessoryOption<enAccOSDesign>> GetDesigns()
        {
            List<AccessoryOption<enAccOSDesign>> l = new List<AccessoryOption<enAccOSDesign>>();
            // The horizontal and vertical labels reuse the liquid receiver kind tokens, and the
            // entry equal to Design is marked selected.
            l.Add(new AccessoryOption<enAccOSDesign>(Calculation.User.GetToken("PAR_auto"), enAccOSDesign.auto, Design == enAccOSDesign.auto));
            l.Add(new AccessoryOption<enAccOSDesign>(Converter.AccKindToken(enAccKind.LiqReceiverHoriz, Calculation.Options.Lang), enAccOSDesign.horiz, Design == enAccOSDesign.horiz));
            l.Add(new AccessoryOption<enAccOSDesign>(Converter.AccKindToken(enAccKind.LiqReceiverVert, Calculation.Options.Lang), enAccOSDesign.vert, Design == enAccOSDesign.vert));
            return l;
        }

        public override string GetSelectedAccessoryType(int index)
        {
            return Calculation.Input.GetOilSeparatorSelectedType(index);
        }

        public override void SetSelectedAccessoryType(int index, string type)
        {
            Calculation.Input.SetOilSeparatorSelectedType(index, type);
        }

        public override void Reset()
        {
            base.Reset();
            // Reset returns the design to automatic choice.
            Design = enAccOSDesign.auto;
        }

        public override void Calculate()
        {
            base.Calculate();
            if (!Enabled)
            {
                // When disabled, nothing is sized, but -9001 is reported and the results are still
                // combined.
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
                    // A new engine object per compressor, so flag bits set for one compressor
                    // never carry over to the next.
                    SACC_OSDesign f = new SACC_OSDesign(Calculation.Input, Calculation.Options, ac.CompressorType, point.MassFlow, point.OilVolFlow);
                    // The design choice travels in the flags (bit 4 horizontal, bit 8 vertical).
                    if (Design == enAccOSDesign.horiz) f.Input.i_Flags |= 4;
                    // The OR keeps whatever flags were already set. Auto adds neither bit.
                    if (Design == enAccOSDesign.vert) f.Input.i_Flags |= 8;
                    int ret;
                    try
                    {
                        ret = f.Invoke();
                    }
                    catch (Exception)
                    {
                        // An engine exception becomes an error code for this compressor only, so
                        // the loop continues.
                        ret = (int)AccessoryErrors.SACC_OSDesignException;
                    }
                    // When SetErrorAndHints returns false, the compressor gets no result.
                    if (!SetErrorAndHints(ret, f.ErrorText, 0, 0, ac))
                    {
                        continue;
                    }
                    AccResultList r = new AccResultList();
                    r.Type = f.Output.o_Typ;
                    r.AccCount = 1;
                    // The mass flow is kept both as a number and as text. For example, 1.234 gives
                    // "1.23" followed by the mass-flow unit.
                    r.PMF = point.MassFlow;
                    r.PrimaryMassFlow = point.MassFlow.ToString("0.00") + " " + Converter.Units(enUnits.m, Calculation.Options.IpUnits);
                    r.Util = f.Output.o_Eff;
                    // The pressure drop is formatted with two decimals and the pressure unit of
                    // the current unit system.
                    r.OCDP = f.Output.o_DP.ToString("0.00") + " " + Converter.Units(enUnits.p, Calculation.Options.IpUnits);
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
