namespace Tordalio
{
    using BelraNex;

    /// <summary>
    /// Saturation temperature of CO2 at a pressure; the flags tell the engine the unit system of
    /// both values (1 for IP units, 0 otherwise).
    /// </summary>
    public class CO2CALC_Pressure2Temperature : TordalioFunction
    {
        public CO2CALC_Pressure2Temperature(bool ipUnits, double pressure)
        {
            this.Input.i_Flags = ipUnits ? 1 : 0;
            this.Input.i_Pressure = pressure;
        }

        protected override void Execute()
        {
            this.Output = TordalioDLL.CO2CALC_Pressure2Temperature(this.Input);
            base.error = this.Output.result;
        }

        public CO2CALC_Pressure2Temperature_Input Input { get; set; } = new CO2CALC_Pressure2Temperature_Input();

        public CO2CALC_Pressure2Temperature_Output Output { get; set; } = new CO2CALC_Pressure2Temperature_Output();
    }
}
