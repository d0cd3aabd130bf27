/*
 * Wraps the external routine TordalioDLL.CS_TechData for the compressor type passed in as compr.
 * The constructor writes the series, edition, flags, type and motor ID straight into the Input
 * object. Unlike CS_Design, there is no special edition for "CN". Execute passes Input to the
 * routine, keeps the raw output object and stores the result code in base.error.
 */
namespace Tordalio
{
    using BelraNex;
    using System;

    public class CS_TechData : TordalioFunction
    {
        private BelraNex.CS_TechData_Input input = new BelraNex.CS_TechData_Input();
        private BelraNex.CS_TechData_Output output = new BelraNex.CS_TechData_Output();

        public CS_TechData(CalculationInput input, GlobalOptions options, string compr)
        {
            this.Input.i_Flags = input.Flags;
            this.Input.i_CC = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            this.Input.i_Serie = Converter.SeriesNo(input, false, enCO2Step.undefined);
            this.Input.i_Typ = compr;
            this.Input.i_Net = input.MotorID;
        }

        protected override void Execute()
        {
            // Output is replaced on each run. Callers read the technical data directly from this
            // object.
            this.Output = TordalioDLL.CS_TechData(this.Input);
            base.error = this.Output.result;
        }

        public BelraNex.CS_TechData_Input Input
        {
            get => 
                this.input;
            set => 
                this.input = value;
        }

        public BelraNex.CS_TechData_Output Output
        {
            get => 
                this.output;
            set => 
                this.output = value;
        }
    }
}
