namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Designs water-cooled condensers for the condenser capacity, condensing temperature and the
    /// water temperatures of the input. Hint carries no engine hint for this call and stays 0.
    /// </summary>
    public class LWV_Design : TordalioFunction
    {
        public LWV_Design(CalculationInput input, GlobalOptions options)
        {
            this.Input.i_RPath = GlobalOptions.PathToRefrigerantFiles;
            this.Input.i_Flags = input.Flags;
            this.Input.i_Ref = Converter.Ref(input.Refrigerant, false);
            this.Input.i_Typ = input.ComprType;
            this.Input.i_QC = input.Capacity;
            this.Input.i_TC = input.TempCond;
            this.Input.i_TWE = input.WaterInTemp;
            // WaterOutTempVol holds the water outlet temperature only in that mode; in volume
            // flow mode the engine gets 0 and works out the outlet temperature itself.
            this.Input.i_TWA = (input.WaterOutTempVolMode == enWaterOutTempVolMode.WaterOutTemp) ? input.WaterOutTempVol : 0;
            this.Input.i_Fouling = input.Fouling;
            this.Input.i_Pass = input.PassCount;
        }

        protected override void Execute()
        {
            this.Output = TordalioDLL.LWV_Design(this.Input);
            base.error = this.Output.result;
        }

        public LWV_Design_Input Input { get; set; } = new LWV_Design_Input();

        public LWV_Design_Output Output { get; set; } = new LWV_Design_Output();

        public string ErrorText
        {
            get { return this.Output.o_Err; }
        }

        public int Hint
        {
            get { return 0; }
        }
    }
}
