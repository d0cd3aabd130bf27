namespace Tordalio
{
    using BelraNex;

    // The two condenser checks read a design result (OpPointResult, a type of this part), so they
    // are built here rather than with the other engine wrappers in TordalioBase.

    /// <summary>
    /// Checks the water side of one designed condenser: the highest water velocity and the lowest
    /// and highest water volume flow for its capacity and water temperatures.
    /// </summary>
    public class LWV_VolflowCheck : TordalioFunction
    {
        public LWV_VolflowCheck(CalculationInput input, GlobalOptions options, OpPointResult result)
        {
            this.Input.i_Flags = input.Flags;
            this.Input.i_Typ = result.ComprType;
            this.Input.i_QC = result.CapacityCond;
            this.Input.i_TWE = input.WaterInTemp;
            this.Input.i_TWA = result.TempWaterOut;
        }

        protected override void Execute()
        {
            this.Output = TordalioDLL.LWV_VolflowCheck(this.Input);
            base.error = this.Output.result;
        }

        public LWV_VolflowCheck_Input Input { get; set; } = new LWV_VolflowCheck_Input();

        public LWV_VolflowCheck_Output Output { get; set; } = new LWV_VolflowCheck_Output();
    }

    /// <summary>
    /// Gives the highest condenser capacity one designed condenser reaches at its condensing
    /// temperature and water temperatures.
    /// </summary>
    public class LWV_CapacityCheck : TordalioFunction
    {
        public LWV_CapacityCheck(CalculationInput input, GlobalOptions options, OpPointResult result)
        {
            this.Input.i_RPath = GlobalOptions.PathToRefrigerantFiles;
            this.Input.i_Flags = input.Flags;
            this.Input.i_Ref = Converter.Ref(input.Refrigerant, false);
            this.Input.i_Typ = result.ComprType;
            this.Input.i_TC = result.TempCond;
            this.Input.i_TWE = input.WaterInTemp;
            this.Input.i_TWA = result.TempWaterOut;
        }

        protected override void Execute()
        {
            this.Output = TordalioDLL.LWV_CapacityCheck(this.Input);
            base.error = this.Output.result;
        }

        public LWV_CapacityCheck_Input Input { get; set; } = new LWV_CapacityCheck_Input();

        public LWV_CapacityCheck_Output Output { get; set; } = new LWV_CapacityCheck_Output();
    }
}
