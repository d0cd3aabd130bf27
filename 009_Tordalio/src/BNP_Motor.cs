/*
 * Wraps one native motor query. The constructor fills Input from the calculation input and global
 * options, Execute swaps in the native reply and copies its result code to error, and
 * Output_Design converts the reply's design number into the winding enum.
 */
using BelraNex;

namespace Tordalio
{
    /// <summary>
    /// Fetches the motor of the current compressor type for the frequency and operating voltage
    /// of the input.
    /// </summary>
    public class BNP_Motor : TordalioFunction
    {
        public BNP_Motor(CalculationInput input, GlobalOptions options)
        {
            Input.i_NPath = GlobalOptions.PathToNameplateFiles;
            Input.i_Typ = input.ComprType;
            Input.i_CC = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            Input.i_Freq = (int)input.PowerFrequence;
            Input.i_OpVolt = input.MotorVoltage;
        }

        public BNP_Motor_Input Input { get; set; } = new BNP_Motor_Input();

        public BNP_Motor_Output Output { get; set; } = new BNP_Motor_Output();

        public enMotorWindingType Output_Design
        {
            get { return EnumConverter<enMotorWindingType>.FromInt(Output.o_Design); }
        }

        /// <summary>
        /// Output is replaced as a whole, so a reference to the earlier Output object taken before
        /// this call does not see the reply.
        /// </summary>
        protected override void Execute()
        {
            Output = TordalioFunction.TordalioDLL.BNP_Motor(Input);
            error = Output.result;
        }
    }
}
