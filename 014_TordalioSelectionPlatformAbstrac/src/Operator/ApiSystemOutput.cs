namespace Tordalio.Selection.Platform.Abstractions.Operator;

/// <summary>
/// Mutable record: equality, copying with "with" and ToString compare or print every property,
/// including the nullable ones. Suffix 1 holds the first system's values and suffix 2 the second's;
/// o_Hint3 and o_Err are shared by both.
/// </summary>
public record ApiSystemOutput
{
    /// <summary>
    /// Read this code before any other member: if it is not 0, the compressor fields below are not
    /// meant to be read.
    /// </summary>
    public int result { get; set; }          // status code 0 = Data (normal output) available; 20 = No Data available (error output); otherwise service is not accessible
    /// <summary>
    /// The three string properties start as empty strings rather than null, so they are never null
    /// unless a caller sets null explicitly.
    /// </summary>
    public string o_T1 { get; set; } = string.Empty;           // compressor name, no output of compressor data i.e. status code = 0
    public string o_T2 { get; set; } = string.Empty;           // compressor name, no output of compressor data i.e. status code = 0
    public int o_OP1 { get; set; }           // operation pt, 1 (LowHumidification) 2 (HighHumidification)
    public int o_OP2 { get; set; }           // operation pt, 1 (LowHumidification) 2 (HighHumidification)
    public double o_FCF1 { get; set; }       // selection frequency, 50 or 60 Hz
    public double o_FCF2 { get; set; }       // selection frequency, 50 or 60 Hz
    public double o_FCFmin1 { get; set; }    // frequencyLimits Min value
    public double o_FCFmin2 { get; set; }    // frequencyLimits Min value
    public double o_FCFmax1 { get; set; }    // frequencyLimits Max value
    public double o_FCFmax2 { get; set; }    // frequencyLimits Max value
    public double o_Q1 { get; set; }         // compressor capacity
    public double o_Q2 { get; set; }         // compressor capacity
    /// <summary>
    /// Nullable values distinguish "not returned" (null) from a returned zero. Non-nullable doubles
    /// read 0 when absent, so on those a 0 may mean "missing".
    /// </summary>
    public double? o_Qmin1 { get; set; }     // qLimits Min value i.e.  qLower value
    public double? o_Qmin2 { get; set; }     // qLimits Min value i.e.  qLower value
    public double? o_Qmax1 { get; set; }     // qLimits Max value i.e.  qUpper value
    public double? o_Qmax2 { get; set; }     // qLimits Max value i.e.  qUpper value
    public double o_QU1 { get; set; }        // nominalEvaporatingCapacity  i.e. Cooling  + Heating 
    public double o_QU2 { get; set; }        // nominalEvaporatingCapacity  i.e. Cooling  + Heating 
    public double? o_QN1 { get; set; }       // requested evaporating capacity , posted through API
    public double? o_QN2 { get; set; }       // requested evaporating capacity , posted through API
    public double? o_QC1 { get; set; }       // Cooling
    public double? o_QC2 { get; set; }       // Cooling
    public double? o_QH1 { get; set; }       // Heating
    public double? o_QH2 { get; set; }       // Heating
    public double? output_1 { get; set; }    // remaining unmet capacity
    public double? output_2 { get; set; }    // remaining unmet capacity
    public double? o_I1 { get; set; }        // total current  of compressor
    public double? o_I2 { get; set; }        // total current  of compressor
    public double? o_U1 { get; set; }        // effective power consumption
    public double? o_U2 { get; set; }        // effective power consumption
    public string o_VR1 { get; set; } = string.Empty;          // refrigerant name
    public string o_VR2 { get; set; } = string.Empty;          // refrigerant name
    /// <summary>
    /// Worked number: with QN1 = 11.6 and ME1 = 5, COS = 11.6 / (5 * 1.16) = 2. A value of 0 can
    /// mean that an input was missing, not a real ratio.
    /// </summary>
    public double? o_COS1 { get; set; }      // COS = QN1 / ( ME1 * 1.16 ), only if QN1 & ME1 (EN1) present,  0 might returned either QN1 / ME1 no input posted.
    public double? o_COS2 { get; set; }      // COS = QN2 / ( ME2 * 1.16 ), only if QN2 & ME2 (EN2) present,  0 might returned either QN2 / ME2 no input posted.
    /// <summary>
    /// Worked number: with QN1 = 10 and U1 = 4, EER = 2.5.
    /// </summary>
    public double? o_E1 { get; set; }        // EER = QN1 / U1
    public double? o_E2 { get; set; }        // EER = QN2 / U2
    /// <summary>
    /// Worked number: ME1 = 2500 gives EN1 = 2.5.
    /// </summary>
    public double? o_EN1 { get; set; }       // ME1/1000
    public double? o_EN2 { get; set; }       // ME2/1000
    public double o_VG1 { get; set; }        // displacement
    public double o_VG2 { get; set; }        // displacement
    public double o_M1 { get; set; }         // q/m ration
    public double o_M2 { get; set; }         // q/m ration
    public double? o_TH1 { get; set; }       // condensation temp
    public double? o_TH2 { get; set; }       // condensation temp
    public double o_PC1 { get; set; }        // discharge pressure
    public double o_PC2 { get; set; }        // discharge pressure
    /// <summary>
    /// A hint of 0 carries no hint. Any value other than 0 to 7 falls outside the range documented
    /// here.
    /// </summary>
    public int o_Hint1 { get; set; }         // 0 no valid, 1 to 7 hint status
    public int o_Hint2 { get; set; }         // 0 no valid, 1 to 7 hint status
    public int o_Hint3 { get; set; }         // 0 no valid, 1 to 7 hint status
    /// <summary>
    /// Set when parameters are missing. In that case only result and this text are meaningful.
    /// </summary>
    public string o_Err { get; set; } = string.Empty;          // one or more parameters are missing, no output, on error apart from status code & error
    public double? o_VOL1 { get; set; }      // suction gas volume
    public double? o_VOL2 { get; set; }      // suction gas volume
    public double? o_ML1 { get; set; }       // mass flow
    public double? o_ML2 { get; set; }       // mass flow
    public double? o_ME1 { get; set; }       // mechanical power
    public double? o_ME2 { get; set; }       // mechanical power
    public double? o_QA1 { get; set; }       // refrigeration effect
    public double? o_QA2 { get; set; }       // refrigeration effect
    public double? o_TOL1 { get; set; }      // oil temp
    public double? o_TOL2 { get; set; }      // oil temp
    /// <summary>
    /// TJ and PJ share the label "suction pressure" here. Keep them as they are received and do not
    /// merge them.
    /// </summary>
    public double? o_TJ1 { get; set; }       // suction pressure
    public double? o_TJ2 { get; set; }       // suction pressure
    public double? o_TE1 { get; set; }       // suction temp
    public double? o_TE2 { get; set; }       // suction temp
    public double? o_PJ1 { get; set; }       // suction pressure
    public double? o_PJ2 { get; set; }       // suction pressure
    public double? o_PE1 { get; set; }       // condensation pressure
    public double? o_PE2 { get; set; }       // condensation pressure
    public double? o_TL1 { get; set; }       // liquid inlet temp
    public double? o_TL2 { get; set; }       // liquid inlet temp
    public double? o_QS1 { get; set; }       // specified heat of rejection
    public double? o_QS2 { get; set; }       // specified heat of rejection
    /// <summary>
    /// Stays unset unless both cooling and heating capacities were posted for that system.
    /// </summary>
    public double? o_CR1 { get; set; }       // cop chiller, applicable only when both QC1 (Cooling) & QH1 (Heating) capacity posted through API
    public double? o_CR2 { get; set; }       // cop chiller, applicable only when both QC2 (Cooling) & QH2 (Heating) capacity posted through API
}
