/*
 * Gathers compressor selection inputs from a CalculationInput and GlobalOptions, passes them to
 * TordalioDLL.ESC_Design, and splits the paired results into two output objects. The constructor
 * converts each input through Converter where a code number is needed and stores it in a private
 * field. Execute copies those fields into the shared ESC_Design_Input, makes the call, and records
 * the result code and error text. Only when the result is 0 does it copy each value ending in 1
 * into Outputs1 and each value ending in 2 into Outputs2.
 */
using System;
using BelraNex;

namespace Tordalio
{
  /// <summary>
  /// ESC_Design
  /// looks up all analogous compressors
  /// returns specification data
  /// </summary>
  public class ESC_Design : TordalioFunction
  {
    #region Local Inputs
    /// <summary>
    /// Both paths are filled from the GlobalOptions static path properties in the constructor, so
    /// they follow the settings that are current when the object is built.
    /// </summary>
    string input_RPath = "";
    public string Input_RPath { get { return input_RPath; } set { input_RPath = value; } }
    string input_NPath = "";
    public string Input_NPath { get { return input_NPath; } set { input_NPath = value; } }
    int input_Flags;
    public int Input_Flags { get { return input_Flags; } set { input_Flags = value; } }
    int input_Serie;
    public int Input_Serie { get { return input_Serie; } set { input_Serie = value; } }
    string input_Typ = "";
    public string Input_Typ { get { return input_Typ; } set { input_Typ = value; } }
    /// <summary>
    /// Write-only; holds the edition number that Converter.EditionDLL derives from country group,
    /// user group and country code, and is sent as i_CC.
    /// </summary>
    int input_Edition;
    public int Input_Edition { set { input_Edition = value; } }
    /// <summary>
    /// Stored as the string form from Converter.Ref(value, false), not as the enum; the property
    /// has only a setter.
    /// </summary>
    string input_Ref = "";
    public enRef Input_Ref { set { input_Ref = Converter.Ref(value, false); } }
    double input_Q;
    public double Input_Q { get { return input_Q; } set { this.input_Q = value; } }
    double input_T0;
    public double Input_T0 { get { return input_T0; } set { input_T0 = value; } }
    double input_TC;
    public double Input_TC { get { return input_TC; } set { input_TC = value; } }
    double input_TS;
    public double Input_TS { get { return input_TS; } set { input_TS = value; } }
    double input_TL;
    public double Input_TL { get { return input_TL; } set { input_TL = value; } }
    /// <summary>
    /// Defaults to 1, but the constructor always replaces it with Converter.TMDLLNo(input).
    /// </summary>
    int input_TM = 1;
    public int Input_TM { get { return input_TM; } set { input_TM = value; } }
    double input_TLC;
    public double Input_TLC { get { return input_TLC; } set { input_TLC = value; } }
    double input_TN;
    public double Input_TN { get { return input_TN; } set { input_TN = value; } }
    int input_Net;
    public int Input_Net { get { return input_Net; } set { input_Net = value; } }
    /// <summary>
    /// Defaults to 1; the setter stores the enMotorWindingType as its integer value.
    /// </summary>
    int input_DS = 1;
    public enMotorWindingType Input_DS { set { input_DS = (int)value; } }
    int input_OV;
    public int Input_OV { get { return input_OV; } set { input_OV = value; } }
    /// <summary>
    /// Kept as an int so it can be copied straight into i_FI; the getter casts it back to enFCType.
    /// </summary>
    int input_FI;
    public enFCType Input_FI { get { return (enFCType)input_FI; } set { input_FI = (int)value; } }
    double input_FCF;
    public double Input_FCF { get { return input_FCF; } set { input_FCF = value; } }
    int input_FCV;
    public int Input_FCV { get { return input_FCV; } set { input_FCV = value; } }
    int input_FCOF;
    public int Input_FCOF { get { return input_FCOF; } set { input_FCOF = value; } }
    int input_FCMV;
    public int Input_FCMV { get { return input_FCMV; } set { input_FCMV = value; } }
    int input_OP;
    public int Input_OP { get { return input_OP; } set { input_OP = value; } }
    float input_CR;
    public float Input_CR { get { return input_CR; } set { input_CR = value; } }

    #endregion
    #region Input Properties
    /// <summary>
    /// A single instance is reused, and Execute overwrites every field it sends before each call.
    /// </summary>
    public ESC_Design_Input Input { get; set; } = new ESC_Design_Input();
    #endregion

    #region Output Properties
    /// <summary>
    /// Replaced by the object that TordalioDLL.ESC_Design returns on each Execute.
    /// </summary>
    public ESC_Design_Output Output { get; set; } = new ESC_Design_Output();
    /// <summary>
    /// Index 0 receives the results ending in 1 and index 1 those ending in 2. The same two
    /// instances are kept across runs, so after a non-zero result they still hold the values of the
    /// last successful run.
    /// </summary>
    ESCDesignOutput[] outputs = { new ESCDesignOutput(), new ESCDesignOutput() };
    public ESCDesignOutput Outputs1 { get { return outputs[0]; } }
    public ESCDesignOutput Outputs2 { get { return outputs[1]; } }
    /// <summary>
    /// Set from Output.o_Err on every Execute, whether or not the result is 0.
    /// </summary>
    private string errorText = string.Empty;
    public string ErrorText { get { return errorText; } }
    #endregion

    /// <summary>
    /// Builds every input from the calculation data and the global options; nothing is sent until
    /// Execute runs.
    /// </summary>
    public ESC_Design(CalculationInput input, GlobalOptions options)
    {
      Input_RPath = GlobalOptions.PathToRefrigerantFiles;
      Input_NPath = GlobalOptions.PathToNameplateFiles;

      Input_Flags = input.Flags;
      // Series number derived with false and enCO2Step.undefined; ESC_TechData derives its series
      // the same way.
      Input_Serie = Converter.SeriesNo(input, false, enCO2Step.undefined);
      // With Flags_PreselCapa set, the type is left empty; otherwise the compressor type from the
      // input is used.
      if (input.Flags_PreselCapa)
        Input_Typ = ""; // this is CRITICAL - do NOT preselect the compressor type
      else
        Input_Typ = input.ComprType;
      // The edition depends on three option values, so those options must be set before this
      // object is built.
      Input_Edition = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
      Input_Ref = input.Refrigerant;
      Input_Q = input.Capacity;
      Input_T0 = input.Temp0;
      Input_TC = input.TempCond;
      Input_TS = input.TempSuction;
      Input_TL = input.TempLiquid;
      Input_TM = Converter.TMDLLNo(input);
      Input_TLC = input.TempLiquidSubc;
      Input_OP = Converter.OpModeDLLNo(input, false);
      Input_TN = input.TempUsefSuperh;
      Input_Net = input.MotorID;
      Input_DS = input.MotorDesign;
      Input_OV = input.MotorVoltage;
      Input_CR = input.CapReg;
      Input_FCF = input.FCMotorFrequence;
      // The frequency-converter voltage reuses MotorVoltage, the same value given to Input_OV.
      Input_FCV = input.MotorVoltage;
      // Converter.PowerFreqHz turns the mains frequency setting into a number in Hz.
      Input_FCOF = Converter.PowerFreqHz(input.PowerFrequence);
      // Falls back to the motor voltage when no maximum is set: FCMaxVoltage 0 with MotorVoltage
      // 400 gives 400, while FCMaxVoltage 460 gives 460.
      Input_FCMV = ((input.FCMaxVoltage != 0) ? input.FCMaxVoltage : input.MotorVoltage);
      // Only FIExternal selects an external converter; every other control type is sent as
      // WithoutFC.
      if (input.PowerCtrlType == enPowCtrlType.FIExternal)
        Input_FI = enFCType.External;
      else
        Input_FI = enFCType.WithoutFC;
    }

    #region Execute
    /// <summary>
    /// Copies all stored inputs, calls the calculation, then maps its results.
    /// </summary>
    protected override void Execute()
    {
      Input.i_RPath = input_RPath;
      Input.i_NPath = input_NPath;
      Input.i_Flags = input_Flags;
      Input.i_Serie = input_Serie;
      Input.i_Typ = input_Typ;
      // The edition value is sent under the name i_CC.
      Input.i_CC = input_Edition;
      Input.i_Ref = input_Ref;
      Input.i_Q = input_Q;
      Input.i_T0 = input_T0;
      Input.i_TC = input_TC;
      Input.i_TS = input_TS;
      Input.i_TL = input_TL;
      Input.i_TM = input_TM;
      Input.i_TLC = input_TLC;
      Input.i_TN = input_TN;
      Input.i_NET = input_Net;
      Input.i_DS = input_DS;
      Input.i_OV = input_OV;
      Input.i_FI = input_FI;
      Input.i_FCF = input_FCF;
      Input.i_FCV = input_FCV;
      Input.i_FCOF = input_FCOF;
      Input.i_FCMV = input_FCMV;
      Input.i_OP = input_OP;
      Input.i_CR = input_CR;
      // The returned object replaces Output, so the raw results of this call can also be read
      // there.
      Output = TordalioDLL.ESC_Design(Input);

      // error takes the call's result code; the check below treats 0 as success.
      error = Output.result;
      errorText = Output.o_Err;

      if (error == 0)
      {
        outputs[0].output_T = Output.o_T1;
        outputs[1].output_T = Output.o_T2;
        // The frequency fields go through internal setters, while the other values are written
        // straight to internal fields of ESCDesignOutput.
        outputs[0].Output_FCF = Output.o_FCF1;
        outputs[1].Output_FCF = Output.o_FCF2;
        outputs[0].Output_FCFmin = Output.o_FCFmin1;
        outputs[1].Output_FCFmin = Output.o_FCFmin2;
        outputs[0].Output_FCFmax = Output.o_FCFmax1;
        outputs[1].Output_FCFmax = Output.o_FCFmax2;
        outputs[0].output_Q = Output.o_Q1;
        outputs[1].output_Q = Output.o_Q2;
        outputs[0].output_Qmin = Output.o_Qmin1;
        outputs[1].output_Qmin = Output.o_Qmin2;
        outputs[0].output_Qmax = Output.o_Qmax1;
        outputs[1].output_Qmax = Output.o_Qmax2;
        outputs[0].output_QU = Output.o_QU1;
        outputs[1].output_QU = Output.o_QU2;
        outputs[0].output_QN = Output.o_QN1;
        outputs[1].output_QN = Output.o_QN2;
        outputs[0].output_QC = Output.o_QC1;
        outputs[1].output_QC = Output.o_QC2;
        outputs[0].output_QH = Output.o_QH1;
        outputs[1].output_QH = Output.o_QH2;
        outputs[0].output_P = Output.o_P1;
        outputs[1].output_P = Output.o_P2;
        outputs[0].output_I = Output.o_I1;
        outputs[1].output_I = Output.o_I2;
        outputs[0].output_COS = Output.o_COS1;
        outputs[1].output_COS = Output.o_COS2;
        outputs[0].output_E = Output.o_E1;
        outputs[1].output_E = Output.o_E2;
        outputs[0].output_EN = Output.o_EN1;
        outputs[1].output_EN = Output.o_EN2;
        outputs[0].output_VG = Output.o_VG1;
        outputs[1].output_VG = Output.o_VG2;
        outputs[0].output_M = Output.o_M1;
        outputs[1].output_M = Output.o_M2;
        outputs[0].output_ME = Output.o_ME1;
        outputs[1].output_ME = Output.o_ME2;
        outputs[0].output_QS = Output.o_QS1;
        outputs[1].output_QS = Output.o_QS2;
        outputs[0].output_TE = Output.o_TE1;
        outputs[1].output_TE = Output.o_TE2;
        outputs[0].output_PE = Output.o_PE1;
        outputs[1].output_PE = Output.o_PE2;
        outputs[0].output_TL = Output.o_TL1;
        outputs[1].output_TL = Output.o_TL2;
        outputs[0].output_TH = Output.o_TH1;
        outputs[1].output_TH = Output.o_TH2;
        outputs[0].output_Hint = Output.o_Hint1;
        outputs[1].output_Hint = Output.o_Hint2;
      }
    }
    #endregion
  }
}
