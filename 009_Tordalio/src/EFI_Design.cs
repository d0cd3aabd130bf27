/*
 * Wraps one call to the EFI_Design function of TordalioDLL. The constructor copies the calculation
 * input, the chosen step and the earlier results into an input structure. Execute passes that
 * structure to the DLL, keeps the returned output and stores its result code in error. When
 * dumping is on, Execute also appends a JSON record of the call to a dump file. Output, ErrorText
 * and the Hint properties then read the returned structure.
 */
using BelraNex;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;

namespace Tordalio
{
    public class EFI_Design : Tordalio.TordalioFunction
    {
        public BelraNex.EFI_Design_Input Input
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

        public BelraNex.EFI_Design_Output Output
        {
            get
            {
                return this.output;
            }
        }

        /// <summary>
        /// output starts non-null from its field initializer, so the fallback text appears only
        /// after Execute has stored a null result.
        /// </summary>
        public string ErrorText
        {
            get
            {
                if (output == null) { return "<unknown error>"; }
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

        public int Hint3
        {
            get
            {
                if (output == null)
                {
                    return 0;
                }
                return output.o_Hint3;
            }
        }

        private BelraNex.EFI_Design_Input input = new BelraNex.EFI_Design_Input();

        private BelraNex.EFI_Design_Output output = new BelraNex.EFI_Design_Output();

        public EFI_Design(CalculationInput input, GlobalOptions options, CalculationOutput output, int co2step = 0)
        {
            Input.i_RPath = GlobalOptions.PathToRefrigerantFiles;
            Input.i_Flags = input.Flags;
            Input.i_Mode = (int)input.Method;
            Input.i_Data.i_CTyp = input.ComprType;
            // For the CO2 module the frequency is the FCMotorFrequAry entry at index co2step, and
            // an index past the end sends 0: with three entries, co2step 3 sends 0. Other modules
            // use the single FCMotorFrequence.
            if (input.ModulID == enModulID.CO2)
            {
                if (input.FCMotorFrequAry.Length > co2step)
                {
                    Input.i_Data.i_FCF = input.FCMotorFrequAry[co2step];
                }
                else
                {
                    Input.i_Data.i_FCF = 0;
                }
            }
            else
            {
                Input.i_Data.i_FCF = input.FCMotorFrequence;
            }
            Input.i_Data.i_Net = input.MotorID;
            Input.i_Data.i_OV = input.MotorVoltage;
            Input.i_Data.i_OP = Converter.OpModeDLLNo(input, false);
            Input.i_Data.i_Modul = (int)input.ModulID;
            // The DLL receives the VELVORA module number in place of CO2.
            if (Input.i_Data.i_Modul == (int)enModulID.CO2) { Input.i_Data.i_Modul = (int)enModulID.VELVORA; }
            Input.i_Ref = Converter.Ref(input.Refrigerant, false);
            Input.i_T0 = input.Temp0;
            Input.i_TC = input.TempCond;
            Input.i_EC = (int)input.ExtFIProtectionClass;
            // In the R744 transcritical case the condensing value is replaced: by CondPress when
            // CondPressManu is set, otherwise by OptimCondPress of the first CalcResList entry.
            // With no results, the TempCond set above stays.
            if ((input.Refrigerant == enRef.R744) &&
                (input.ComprKind == enComprKind.VELVORA_CO2Trans) &&
                (input.OpMode == enOpMode.VELVORA_CO2transcr))
            {
                // für CO2 Trans: am Ende den optimalen Hochdruck von BNP wieder einsetzen !!
                if (input.CondPressManu)
                { 
                    Input.i_TC = input.CondPress;
                }
                else if(output.CalcResList.Count > 0)
                {
                    foreach (var r in output.CalcResList)
                    {
                        Input.i_TC = r.OptimCondPress;
                        break;
                    }
                }
            }
            Input.i_TS = input.TempSuction;
            Input.i_TL = input.TempLiquid;
            Input.i_TM = Converter.TMDLLNo(input);
            Input.i_TLC = input.TempLiquidSubc;
            Input.i_TN = input.TempUsefSuperh;
            Input.i_Tamb = input.EfiTempAmbient;
            Input.i_Altitude = input.EfiSeaHeight;
            Input.i_FCV = input.FCVoltage;
            Input.i_FCOF = input.FCPowerFrequence;
            // Frequency limits and the remaining data fields are sent as 0, and the inverter type
            // as "Auto".
            Input.i_Data.i_FCFmin = 0;
            Input.i_Data.i_FCFmax = 0;
            Input.i_FITyp = "Auto";
            Input.i_Data.i_Pe = 0;
            Input.i_Data.i_Ie = 0;
            Input.i_Data.i_VG = 0;
            Input.i_Data.i_VH = 0;
            Input.i_Data.i_WC = 0;
        }

        protected override void Execute()
        {
            // error, a field of TordalioFunction, takes the result code returned by the DLL.
            this.output = TordalioFunction.TordalioDLL.EFI_Design(this.input);
            error = output.result;
            if (GlobalOptions.DumpDllCalls)
            {
                // Any exception while dumping is swallowed, so a failed write does not change the
                // outcome of the call.
                try
                {
                    using (FileStream fs = File.Open(GlobalOptions.DllCallDumpFile, FileMode.Append))
                    {
                        var sw = new StreamWriter(fs);
                        sw.WriteLine("--- EFIDesign ---");
                        sw.WriteLine("[Aufrufparameter]");
                        sw.WriteLine("[");
                        // The writer is flushed before each serializer write because the
                        // serializer writes straight to the base stream; without the flush, the
                        // header text would land after the JSON. The record is a bracketed pair:
                        // the input JSON, then the output JSON.
                        sw.Flush();
                        var dcjs = new DataContractJsonSerializer(typeof(BelraNex.EFI_Design_Input));
                        dcjs.WriteObject(sw.BaseStream, input);
                        sw.Flush();
                        sw.WriteLine(",");
                        sw.Flush();
                        dcjs = new DataContractJsonSerializer(typeof(BelraNex.EFI_Design_Output));
                        dcjs.WriteObject(sw.BaseStream, output);
                        sw.Flush();
                        sw.WriteLine("");
                        sw.WriteLine("]");
                        sw.Flush();
                        fs.Close();
                    }
                }
                catch { }
            }

        }
    }
}
