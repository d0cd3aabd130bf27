using BelraNex;

namespace Tordalio
{
    /// <summary>
    /// Designs a CO2 booster plant: the LT, MT and parallel stage (index = enCO2Step) with their
    /// capacity, temperatures, compressor count and type go to the engine in one call.
    /// </summary>
    public class CO2CALC_CO2BoosterDesign : TordalioFunction
    {
        public CO2CALC_CO2BoosterDesign_Input Input { get; set; } = new CO2CALC_CO2BoosterDesign_Input();

        public CO2CALC_CO2BoosterDesign_Output Output { get; set; } = new CO2CALC_CO2BoosterDesign_Output();

        public CO2CALC_CO2BoosterDesign(CalculationInput input, GlobalOptions options)
        {
            Input.i_RPath = GlobalOptions.PathToRefrigerantFiles;
            Input.i_NPath = GlobalOptions.PathToNameplateFiles;
            Input.i_Flags = input.Flags;
            Input.i_CC = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            Input.i_Mode = (int)input.Method;
            // Zero high pressure leaves the optimal high pressure to the engine ("Auto").
            Input.i_PHP = input.Flags_CO2HighPressure ? input.HighPressure : 0;
            Input.i_PMP = input.MediumPressure;
            Input.i_TGC = input.TempGasCooler;
            Input.i_TA = input.TempAmbient;

            // LT and MT have their own capacity and temperatures; the parallel stage only has
            // count, type and frequency, its values come from the medium pressure.
            enCo2StageEnable[] stageFlags = { enCo2StageEnable.LT, enCo2StageEnable.MT, enCo2StageEnable.PA };
            double[] capacity = input.CapacityArray;
            double[] temp0 = input.Temp0Array;
            double[] tempUsefSuperh = input.TempUsefSuperhArray;
            double[] tempSuction = input.TempSuctionArray;
            int[] comprCount = input.ComprCountArray;
            string[,] comprType = input.ComprTypeArray;
            int[] fcMotorFrequ = input.FCMotorFrequAry;
            for (int i = 0; i < stageFlags.Length; i++)
            {
                CO2CALC_CO2BoosterDesign_Input_Stage stage = Input.i_Stage[i];
                stage.i_Enabled = input.Co2EnabledStage.HasFlag(stageFlags[i]) ? 1 : 0;
                stage.i_Q = i < capacity.Length ? capacity[i] : 0;
                stage.i_T0 = i < temp0.Length ? temp0[i] : 0;
                stage.i_TN = i < tempUsefSuperh.Length ? tempUsefSuperh[i] : 0;
                stage.i_TS = i < tempSuction.Length ? tempSuction[i] : 0;
                stage.i_NC = comprCount[i];
                stage.i_Typ = input.Flags_PreselCapa ? "Auto" : comprType[i, 0];
                stage.i_FCF = i < fcMotorFrequ.Length ? fcMotorFrequ[i] : 0;
            }
        }

        protected override void Execute()
        {
            Output = TordalioDLL.CO2CALC_CO2BoosterDesign(Input);
            error = Output.result;
        }
    }
}
