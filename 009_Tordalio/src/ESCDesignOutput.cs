using System;

namespace Tordalio
{
  /// <summary>
  /// Output data from ESC_Design
  /// </summary>
  public class ESCDesignOutput
  {
    #region Private Fields
    /// <summary>
    /// Filled only by ESC_Design.Execute, and only when the engine returns result 0, so after a
    /// failed run these keep the values of the previous successful run.
    /// </summary>
    internal String output_T = "";
    internal double output_Q, output_Qmin, output_Qmax;
    internal double output_QU, output_QN, output_QC, output_QH;
    internal double output_P, output_I, output_COS;
    internal double output_E, output_EN, output_VG;
    internal double output_M, output_ME;
    internal double output_QS, output_TE, output_PE, output_TL, output_TH;
    internal int output_Hint;
    #endregion
    #region Public Properties (Outputs)
    /// <summary>
    /// designation of the selected compressor
    /// </summary>
    public string Output_T
    {
      get { return output_T; }
    }
    /// <summary>
    /// Frequency converter frequency
    /// </summary>
    public int Output_FCF { get; internal set; }
    /// <summary>
    /// Frequency converter frequency minimum
    /// </summary>
    public int Output_FCFmin { get; internal set; }
    /// <summary>
    /// Frequency converter frequency maximum
    /// </summary>
    public int Output_FCFmax { get; internal set; }
    /// <summary>
    /// cooling capacity in W
    /// </summary>
    public double Output_Q
    {
      get { return output_Q; }
    }
    /// <summary>
    /// cooling capacity minimum in W
    /// </summary>
    public double Output_Qmin
    {
      get { return output_Qmin; }
    }
    /// <summary>
    /// cooling capacity maximum in W
    /// </summary>
    public double Output_Qmax
    {
      get { return output_Qmax; }
    }
    /// <summary>
    /// usable cooling capacity in W
    /// </summary>
    public double Output_QU
    {
      get { return output_QU; }
    }
    /// <summary>
    /// nominal cooling capacity in W
    /// </summary>
    public double Output_QN
    {
      get { return output_QN; }
    }
    /// <summary>
    /// cooling capacity in W
    /// </summary>
    public double Output_QC
    {
      get { return output_QC; }
    }
    /// <summary>
    /// heat rejection in W
    /// </summary>
    public double Output_QH
    {
      get { return output_QH; }
    }
    /// <summary>
    /// motor power in W
    /// </summary>
    public double Output_P
    {
      get { return output_P; }
    }
    /// <summary>
    /// current in A
    /// </summary>
    public double Output_I
    {
      get { return output_I; }
    }
    /// <summary>
    /// power factor
    /// </summary>
    public double Output_COS
    {
      get { return output_COS; }
    }
    /// <summary>
    /// energy efficiency ratio
    /// </summary>
    public double Output_E
    {
      get { return output_E; }
    }
    /// <summary>
    /// nominal energy efficiency ratio
    /// </summary>
    public double Output_EN
    {
      get { return output_EN; }
    }
    /// <summary>
    /// volumetric flow in m3/h
    /// </summary>
    public double Output_VG
    {
      get { return output_VG; }
    }
    /// <summary>
    /// mass flow in kg/h
    /// </summary>
    public double Output_M
    {
      get { return output_M; }
    }
    /// <summary>
    /// nominal mass flow in kg/h
    /// </summary>
    public double Output_ME
    {
      get { return output_ME; }
    }
    /// <summary>
    /// subcooling in K
    /// </summary>
    public double Output_QS
    {
      get { return output_QS; }
    }
    /// <summary>
    /// discharge temperature
    /// </summary>
    public double Output_TE
    {
      get { return output_TE; }
    }
    /// <summary>
    /// Copied from the engine's o_PE field as is; the unit is not set here.
    /// </summary>
    public double Output_PE
    {
      get { return output_PE; }
    }
    public double Output_TL
    {
      get { return output_TL; }
    }
    public double Output_TH
    {
      get { return output_TH; }
    }
    /// <summary>
    /// Hint code passed through from the engine unchanged; its meaning is defined by the engine.
    /// </summary>
    public int Output_Hint
    {
      get { return output_Hint; }
    }
    
    #endregion
  }
}
