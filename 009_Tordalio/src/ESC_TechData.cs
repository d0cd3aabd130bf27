/*
 * Fetches technical data for one named compressor: the constructor fills ESC_TechData_Input with
 * edition, series, designation and motor id, and Execute sends it to TordalioDLL.ESC_TechData,
 * keeps the returned object in Output and sets error from its result code.
 */
using System;
using BelraNex;

namespace Tordalio
{
  /// <summary>
  /// ESC_TechData
  /// technical data for a specific compressor
  /// </summary>
  public class ESC_TechData : TordalioFunction
  {
    #region Input & Output Properties
    private ESC_TechData_Input input = new ESC_TechData_Input();
    private ESC_TechData_Output output = new ESC_TechData_Output();
    public ESC_TechData_Input Input { get { return input; } set { input = value; } }
    public ESC_TechData_Output Output { get { return output; } set { output = value; } }
    #endregion

    #region Constructor
    /// <summary>
    /// Only i_CC, i_Serie, i_Typ and i_Net are set here. The edition and series come from the same
    /// Converter calls that ESC_Design uses.
    /// </summary>
    public ESC_TechData(CalculationInput input, GlobalOptions options, string compr)
    {
      Input.i_CC = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
      Input.i_Serie = Converter.SeriesNo(input, false, enCO2Step.undefined);
      Input.i_Typ = compr;
      Input.i_Net = input.MotorID;
    }
    #endregion

    #region Execution
    protected override void Execute()
    {
      Output = TordalioDLL.ESC_TechData(Input);

      // Output is replaced even when the result is non-zero, so callers should check error before
      // reading it.
      error = Output.result;
    }
    #endregion
  }
}
