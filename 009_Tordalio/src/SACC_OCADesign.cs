namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Sizes air-cooled oil coolers for up to ten compressors; the caller fills one i_TTyp entry per
    /// compressor. Bit 2 of the flags lets the engine choose the cooler types; a caller that
    /// sends its own types in i_TCTyp clears it. com is the combined use (1: one cooler for all
    /// compressors); count and addFlags are the number of coolers per compressor and further
    /// flag bits. This call reports no message text or hints, so ErrorText is empty and the
    /// hints are 0.
    /// </summary>
    public class SACC_OCADesign : TordalioFunction
    {
        public SACC_OCADesign(CalculationInput input, GlobalOptions options, int com, int count, int addFlags)
        {
            this.Input.i_Flags = input.Flags | 2 | addFlags;
            this.Input.i_Com = com;
            foreach (SACC_OCADesign_Input_TTyp t in this.Input.i_TTyp)
            {
                t.i_NTyp = count;
            }
        }

        protected override void Execute()
        {
            this.Output = TordalioDLL.SACC_OCADesign(this.Input);
            base.error = this.Output.result;
        }

        public SACC_OCADesign_Input Input { get; set; } = new SACC_OCADesign_Input();

        public SACC_OCADesign_Output Output { get; set; } = new SACC_OCADesign_Output();

        public string ErrorText
        {
            get { return ""; }
        }

        public int Hint1
        {
            get { return 0; }
        }

        public int Hint2
        {
            get { return 0; }
        }

        public int Hint3
        {
            get { return 0; }
        }
    }
}
