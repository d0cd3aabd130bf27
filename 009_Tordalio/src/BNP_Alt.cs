/*
 * Wraps one native lookup. The constructor copies the type names, edition code, frequency and the
 * input's motor number, design and voltage into Input. Execute replaces Output with the native
 * reply and keeps its result code in error, and the three Alt properties read fields of that
 * reply.
 */
using BelraNex;

namespace Tordalio
{
    /// <summary>
    /// Looks up the motor of the new compressor type that matches the motor chosen for the last
    /// type (number, winding and operating voltage).
    /// </summary>
    public class BNP_Alt : TordalioFunction
    {
        public BNP_Alt(CalculationInput input, GlobalOptions options)
        {
            Input.i_NPath = GlobalOptions.PathToNameplateFiles;
            Input.i_Typ = input.ComprType;
            Input.i_LastTyp = input.LastComprType;
            Input.i_CC = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            Input.i_Freq = (int)input.PowerFrequence;
            Input.i_Number = input.MotorID;
            Input.i_Design = (int)input.MotorDesign;
            Input.i_OpVolt = input.MotorVoltage;
        }

        public BNP_Alt_Input Input { get; set; } = new BNP_Alt_Input();

        public BNP_Alt_Output Output { get; set; } = new BNP_Alt_Output();

        public int AltMotorId
        {
            get { return Output.o_Number; }
        }

        public enMotorWindingType AltMotorDesign
        {
            get { return EnumConverter<enMotorWindingType>.FromInt(Output.o_Design); }
        }

        public int AltVoltage
        {
            get { return Output.o_OpVolt; }
        }

        /// <summary>
        /// Until this has run, Output is the freshly constructed object, so the Alt properties
        /// return whatever that object holds rather than a lookup result.
        /// </summary>
        protected override void Execute()
        {
            Output = TordalioFunction.TordalioDLL.BNP_Alt(Input);
            error = Output.result;
        }
    }
}
