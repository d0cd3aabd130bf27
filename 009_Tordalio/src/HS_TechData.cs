namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Fetches technical data for one HS compressor type; Execute stores the engine result as it
    /// comes back.
    /// </summary>
    public class HS_TechData : TordalioFunction
    {
        public HS_TechData(CalculationInput input, GlobalOptions options, string compr)
        {
            this.Input.i_Flags = input.Flags;
            this.Input.i_CC = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            this.Input.i_Serie = Converter.SeriesNo(input, false, enCO2Step.undefined);
            this.Input.i_Typ = compr;
            this.Input.i_Net = input.MotorID;
        }

        protected override void Execute()
        {
            this.Output = TordalioDLL.HS_TechData(this.Input);
            base.error = this.Output.result;
        }

        public HS_TechData_Input Input { get; set; } = new HS_TechData_Input();

        public HS_TechData_Output Output { get; set; } = new HS_TechData_Output();
    }
}
