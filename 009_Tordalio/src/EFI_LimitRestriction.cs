/*
 * Wraps one call to the EFI_LimitRestriction function of TordalioDLL. The constructor fills the
 * input structure from the calculation input and from the given frequency, inverter type and wc
 * value. For motor IDs 100, 200, 300 and 400 it first asks BNP_Standard for a motor number and
 * voltage. Execute runs the DLL and keeps its output and result code, and when dumping is on it
 * appends the input as JSON to the dump file.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;

namespace Tordalio
{
    public class EFI_LimitRestriction : Tordalio.TordalioFunction
    {
        public BelraNex.EFI_LimitRestriction_Input Input
        {
            get
            {
                return this.input;
            }
            set
            {
                this.input = value;
            }
        }

        public BelraNex.EFI_LimitRestriction_Output Output
        {
            get
            {
                return this.output;
            }
        }

        /// <summary>
        /// Returns an empty string, not a placeholder text, when no output is held.
        /// </summary>
        public string ErrorText
        {
            get
            {
                if (output == null)
                {
                    return "";
                }
                return output.o_Err;
            }
        }

        public int Hint1
        {
            get
            {
                if (output == null)
                {
                    return 0;
                }
                return output.o_Hint1;
            }
        }

        public int Hint2
        {
            get
            {
                if (output == null)
                {
                    return 0;
                }
                return output.o_Hint2;
            }
        }

        private BelraNex.EFI_LimitRestriction_Input input = new BelraNex.EFI_LimitRestriction_Input();

        private BelraNex.EFI_LimitRestriction_Output output = new BelraNex.EFI_LimitRestriction_Output();

        public EFI_LimitRestriction(CalculationInput input, GlobalOptions options, int freq, string fitype, double wc)
        {
            Input.i_RPath = GlobalOptions.PathToRefrigerantFiles;
            Input.i_NPath = GlobalOptions.PathToNameplateFiles;
            Input.i_Flags = input.Flags;
            Input.i_CTyp = input.ComprType;
            // Style 1 is sent only for R744 with the VELVORA CO2 transcritical compressor kind,
            // and every other case gets 0.
            if (input.Refrigerant == enRef.R744 && input.ComprKind == enComprKind.VELVORA_CO2Trans)
            {
                Input.i_CTypStyle = 1;
            }
            else
            {
                Input.i_CTypStyle = 0;
            }
            Input.i_Ref = Converter.Ref(input.Refrigerant, false);
            Input.i_NET = input.MotorID;
            Input.i_OV = input.MotorVoltage;
            Input.i_FCF = freq;
            Input.i_FCV = input.FCVoltage;
            Input.i_FCOF = input.FCPowerFrequence;
            Input.i_OP = Converter.OpModeDLLNo(input, false);
            Input.i_Modul = (int)input.ModulID;
            // As in EFI_Design, the CO2 module is sent as VELVORA.
            if (Input.i_Modul == (int)enModulID.CO2) { Input.i_Modul = (int)enModulID.VELVORA; }
            Input.i_Tamb = input.EfiTempAmbient;
            Input.i_Altitude = input.EfiSeaHeight;
            Input.i_TM = Converter.TMDLLNo(input);
            Input.i_TLC = input.TempLiquidSubc;
            Input.i_FITyp = fitype;
            // wc is narrowed to float, so digits beyond single precision are lost.
            Input.i_WC = (float)wc;

            // For these four motor IDs, when a compressor type is given, BNP_Standard replaces NET
            // and OV with its motor number and operating voltage. On a non-zero result, or an
            // exception recorded as -999989, the values from the input stay. Execute later
            // overwrites the error set here.
            if ((input.MotorID == 100) || (input.MotorID == 200) || (input.MotorID == 300) || (input.MotorID == 400))
            {
                if (!string.IsNullOrEmpty(input.ComprType))
                {
                    BNP_Standard bnpStd = new BNP_Standard();
                    bnpStd.Input_Freq = input.PowerFrequence;
                    bnpStd.Input_Typ = input.ComprType;
                    bnpStd.input_Edition = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
                    try
                    {
                        error = bnpStd.Invoke(false);
                    }
                    catch (Exception)
                    {
                        error = -999989;
                    }
                    if (error == 0)
                    {
                        Input.i_NET = bnpStd.Output_Number;
                        Input.i_OV = bnpStd.Output_OpVolt;
                    }
                }
            }
        }

        protected override void Execute()
        {
            this.output = TordalioFunction.TordalioDLL.EFI_LimitRestriction(this.input);
            error = output.result;
            if (GlobalOptions.DumpDllCalls)
            {
                try
                {
                    // Only the header and the input JSON are written, with the writer flushed
                    // before the serializer writes to the base stream. Any failure is swallowed.
                    using (FileStream fs = File.Open(GlobalOptions.DllCallDumpFile, FileMode.Append))
                    {
                        var sw = new StreamWriter(fs);
                        sw.WriteLine("--- EFILimitRestrictions ---");
                        sw.WriteLine("[Aufrufparameter]");
                        sw.Flush();
                        var dcjs = new DataContractJsonSerializer(typeof(BelraNex.EFI_LimitRestriction_Input));
                        dcjs.WriteObject(sw.BaseStream, input);
                        sw.Flush();
                        fs.Close();
                    }
                }
                catch { }
            }
        }
    }
}
