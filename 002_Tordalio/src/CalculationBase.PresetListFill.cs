/*
 * Turns one entry code into one or more label/value rows appended to Output.PresetProperties,
 * giving a readable summary of the calculation inputs. Each call handles a single code in a string
 * switch. Labels come from DataBase.Token in Options.Lang, and values come from Input fields
 * formatted through ResDbl, Units, Converter helpers or further tokens. The method only appends,
 * so callers must call it once per code in the order the rows should appear. In the multi-point
 * modes ModePAR, ModeEER and ModeACP, several codes join per-operating-point values with " / "
 * instead of showing one value.
 */
using System;

namespace Tordalio
{
    public partial class CalculationBase : IDisposable
    {
        /// <summary>
        /// Virtual, so a derived calculation can replace or extend the mapping. Matching is exact
        /// and case-sensitive. A code with no case, including null, falls through the switch and
        /// adds nothing. Most codes add one row. TEMPL adds one or two, ADDCOOL two, DRIVE one or
        /// three, and ACC none or four to five.
        /// </summary>
        public virtual void GetPresetList_Fill(string entry)
        {
            // Accumulator for the codes that join per-point values. It starts empty on every call,
            // so the first item gets no leading separator. Only one case runs per call, so no case
            // ever sees text left by another.
            string value = "";

            switch (entry)
            {
                // Three exclusive layouts add exactly one row: a preselected capacity wins over
                // PAR mode, and PAR mode wins over the compressor type row.
                case "LEIST":
                    if (Input.Flags_PreselCapa)
                    {
                        PresetProperties cap = new PresetProperties();

                        // Heat pump method takes its own label whatever the module. Otherwise
                        // module 6100 swaps the default capacity label key.
                        if (Input.Method == enMethod.heatpump)
                        {
                            cap.Label = DataBase.Token("GLOB_Heatcap", Options.Lang);
                        }
                        else
                        {
                            string capKey = "GLOB_KLeis";

                            if ((int)Input.ModulID == 6100)
                            {
                                capKey = "FWV_QC";
                            }

                            cap.Label = DataBase.Token(capKey, Options.Lang);
                        }

                        // The capacity is formatted with unit Q. The same ResDbl call shape
                        // (value, unit, flag) is used for every numeric row in this method.
                        cap.Value = ResDbl(Input.Capacity, enUnits.Q, true);
                        Output.PresetProperties.Add(cap);
                    }
                    else if (Input.ModePAR)
                    {
                        // The value token key is built from the module's integer id, so ModulID
                        // 1700 looks up "PAR_mod1700". Each module id therefore needs its own
                        // token.
                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token("HKLH_Bauart", Options.Lang),
                            Value = DataBase.Token("PAR_mod" + ((int)Input.ModulID).ToString(), Options.Lang)
                        });
                    }
                    else
                    {
                        string typeKey = "GLOB_Typ";

                        // The two id checks test distinct values, so at most one override applies.
                        // Any other module keeps GLOB_Typ.
                        if ((int)Input.ModulID == 5100 || (int)Input.ModulID == 5300)
                        {
                            typeKey = "FLH_Typ";
                        }

                        if ((int)Input.ModulID == 6100)
                        {
                            typeKey = "FWV_Typ";
                        }

                        // The compressor type text is shown as stored in Input, without a token
                        // lookup.
                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token(typeKey, Options.Lang),
                            Value = Input.ComprTypeTxt
                        });
                    }
                    break;
                // METH, SERIE, REF and BEZTEMP each add one row whose value comes from a Converter
                // helper. REF passes false instead of the language.
                case "METH":
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_Mode", Options.Lang),
                        Value = Converter.Method(Input.Method, Options.Lang)
                    });
                    break;
                case "SERIE":
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_Serie", Options.Lang),
                        Value = Converter.SeriesStr(Input.Series, Options.Lang)
                    });
                    break;
                case "REF":
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_Ref", Options.Lang),
                        Value = Converter.Ref(Input.Refrigerant, false)
                    });
                    break;
                case "BEZTEMP":
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_BezTemp", Options.Lang),
                        Value = Converter.BaseTemp(Input.BaseTemp, Options.Lang)
                    });
                    break;
                case "LAST_OP":
                    PresetProperties p = new PresetProperties
                    {
                        Label = DataBase.Token("PAR_perfsteps", Options.Lang)
                    };

                    // Runs to NumbOfOpPoints but checks Count before indexing, so a shorter
                    // SelPerOpPoints list skips the missing points instead of throwing. With zero
                    // points the value stays empty. Example: three points whose loads format as A,
                    // B and C give "A / B / C".
                    for (int i = 0; i < Input.NumbOfOpPoints; i++)
                    {
                        if (Input.SelPerOpPoints.Count > i)
                        {
                            // The separator is prefixed only once value already holds text, which
                            // keeps it off the front of the first item.
                            value += (value != "" ? " / " : "") + ResDbl(Input.SelPerOpPoints[i].Load, enUnits.pct, false);
                        }
                    }

                    p.Value = value;
                    Output.PresetProperties.Add(p);
                    break;
                case "TEMP0":
                    PresetProperties t0 = new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_TTo", Options.Lang)
                    };

                    // Only the multi-point modes list a temperature per operating point. Otherwise
                    // the single Temp0 input is shown.
                    if (Input.ModePAR || Input.ModeEER || Input.ModeACP)
                    {
                        for (int i = 0; i < Input.NumbOfOpPoints; i++)
                        {
                            if (Input.SelPerOpPoints.Count > i)
                            {
                                value += (value != "" ? " / " : "") + ResDbl(Input.SelPerOpPoints[i].Temp0, enUnits.T, false);
                            }
                        }
                        t0.Value = value;
                    }
                    else
                    {
                        t0.Value = ResDbl(Input.Temp0, enUnits.T, false);
                    }

                    Output.PresetProperties.Add(t0);
                    break;
                case "TEMPC":
                    PresetProperties tc = new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_TTc", Options.Lang)
                    };

                    // The point modes read TempCA from each point. The single-value branch reads
                    // TempCond instead.
                    if (Input.ModePAR || Input.ModeEER || Input.ModeACP)
                    {
                        for (int i = 0; i < Input.NumbOfOpPoints; i++)
                        {
                            if (Input.SelPerOpPoints.Count > i)
                            {
                                value += (value != "" ? " / " : "") + ResDbl(Input.SelPerOpPoints[i].TempCA, enUnits.T, false);
                            }
                        }
                        tc.Value = value;
                    }
                    else
                    {
                        tc.Value = ResDbl(Input.TempCond, enUnits.T, false);
                    }

                    Output.PresetProperties.Add(tc);
                    break;
                case "HPRESS":
                    PresetProperties hp = new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_Highpressure", Options.Lang)
                    };

                    if (Input.CondPressManu)
                    {
                        hp.Value = ResDbl(Input.CondPress, enUnits.p, true);
                    }
                    else
                    {
                        hp.Value = "Auto";
                    }

                    Output.PresetProperties.Add(hp);
                    break;
                // Both codes share one body, and only the label depends on which code arrived. In
                // the point modes the per-point TempCA values are listed, the same field TEMPC
                // reads. Otherwise TempAmbient is shown.
                case "TEMPAMB":
                case "TEMPAQU":
                    PresetProperties ta = new PresetProperties();

                    if (entry == "TEMPAMB")
                    {
                        ta.Label = DataBase.Token("FLH_Tamb", Options.Lang);
                    }
                    else
                    {
                        ta.Label = DataBase.Token("Acc_WaterTemp", Options.Lang);
                    }

                    if (Input.ModePAR || Input.ModeEER || Input.ModeACP)
                    {
                        for (int i = 0; i < Input.NumbOfOpPoints; i++)
                        {
                            if (Input.SelPerOpPoints.Count > i)
                            {
                                value += (value != "" ? " / " : "") + ResDbl(Input.SelPerOpPoints[i].TempCA, enUnits.T, false);
                            }
                        }
                        ta.Value = value;
                    }
                    else
                    {
                        ta.Value = ResDbl(Input.TempAmbient, enUnits.T, false);
                    }

                    Output.PresetProperties.Add(ta);
                    break;
                case "WGHT_OP":
                    // Unlike the temperature codes, the weights are listed without checking the
                    // mode. The unit passed is default(enUnits), the enum's zero member.
                    for (int i = 0; i < Input.NumbOfOpPoints; i++)
                    {
                        if (Input.SelPerOpPoints.Count > i)
                        {
                            value += (value != "" ? " / " : "") + ResDbl(Input.SelPerOpPoints[i].Wght, default(enUnits), false);
                        }
                    }
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("PAR_Weight", Options.Lang),
                        Value = value
                    });
                    break;
                case "TEMPL":
                    // The label itself names the chosen liquid temperature mode, so one row covers
                    // every mode.
                    PresetProperties l = new PresetProperties
                    {
                        Label = Converter.LiqTempMode(Input.LiqTempMode, Options.Lang)
                    };

                    // Subcooling is a temperature difference, so it takes dT. Every other mode
                    // shows an absolute temperature with T.
                    if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
                    {
                        l.Value = ResDbl(Input.TempLiquid, enUnits.dT, false);
                    }
                    else
                    {
                        l.Value = ResDbl(Input.TempLiquid, enUnits.T, false);
                    }

                    Output.PresetProperties.Add(l);

                    // Add subcool info if needed
                    if (Input.OpMode == enOpMode.HSCS_ECO || Input.SubcMethod == enSubcMethod.ECO || Input.Flags_Subcooler)
                    {
                        PresetProperties s = new PresetProperties
                        {
                            Label = Converter.LiqTempSubcMode(Input.LiqTempSubcMode, Options.Lang)
                        };

                        // SC and DeltaTEco show a difference in dT, and HSCS_Auto shows the
                        // literal "Auto" without a value. Any other mode, including ones added to
                        // the enum later, falls to default and shows an absolute temperature.
                        switch (Input.LiqTempSubcMode)
                        {
                            case enLiqTempSubcMode.LiquidSubcSC:
                                s.Value = ResDbl(Input.TempLiquidSubc, enUnits.dT, false);
                                break;
                            case enLiqTempSubcMode.HSCS_Auto:
                                s.Value = "Auto";
                                break;
                            case enLiqTempSubcMode.HSCS_DeltaTEco:
                                s.Value = ResDbl(Input.TempLiquidSubc, enUnits.dT, false);
                                break;
                            default:
                                s.Value = ResDbl(Input.TempLiquidSubc, enUnits.T, false);
                                break;
                        }

                        Output.PresetProperties.Add(s);
                    }
                    break;
                case "TEMPS":
                    // Same pattern as TEMPL: the label comes from the suction mode, and superheat
                    // is shown as a difference while other modes are absolute.
                    PresetProperties ts = new PresetProperties
                    {
                        Label = Converter.SucTempMode(Input.SucTempMode, Options.Lang)
                    };

                    if (Input.SucTempMode == enSucTempMode.SuctionSuperheat)
                    {
                        ts.Value = ResDbl(Input.TempSuction, enUnits.dT, false);
                    }
                    else
                    {
                        ts.Value = ResDbl(Input.TempSuction, enUnits.T, false);
                    }

                    Output.PresetProperties.Add(ts);
                    break;
                case "OPMODE":
                    // OPMODE, OPMODESUBC and SUBCLR all use the GLOB_Betr label, so a list that
                    // contains more than one shows the same label twice.
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_Betr", Options.Lang),
                        Value = Converter.OpModeStr(Input.OpMode, Options.Lang)
                    });
                    break;
                case "OPMODESUBC":
                    // The value is the enum member's name as text, not a localized token.
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_Betr", Options.Lang),
                        Value = Input.SubcMethod.ToString()
                    });
                    break;
                case "CALCMETH":
                    // The token key appends the text of CalcMethod. USAGETYPE, DTCOND, CONDTEMPCAP
                    // and VOLFLOW/WATEROUT build keys the same way, so each possible value needs a
                    // matching token.
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("PAR_CalcType", Options.Lang),
                        Value = DataBase.Token("SEL_CalcMethod_" + Input.CalcMethod, Options.Lang)
                    });
                    break;
                case "USAGETYPE":
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_UsageType", Options.Lang),
                        Value = DataBase.Token("SEL_UsageType_" + Input.UsageType, Options.Lang)
                    });
                    break;
                case "DTCOND":
                    // Here the label, not the value, depends on a mode. The difference itself is
                    // always formatted as dT.
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("SEL_TempDiffCondMode_" + Input.TempDiffCondMode, Options.Lang),
                        Value = ResDbl(Input.TempDiffCond, enUnits.dT, false)
                    });
                    break;
                case "DTSUBC":
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_TLrelSc", Options.Lang),
                        Value = ResDbl(Input.TempDiffSubc, enUnits.dT, false)
                    });
                    break;
                case "PWRSUPL":
                    // The supply text is built from motor id, voltage and frequency together by
                    // one Converter helper.
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_Netz", Options.Lang),
                        Value = Converter.PowerSupplyStr(Input.MotorID, Input.MotorVoltage, Input.PowerFrequence)
                    });
                    break;
                case "CR":
                    PresetProperties cr = new PresetProperties
                    {
                        Label = DataBase.Token((int)Input.ModulID == 1700 ? "GLOB_LeistReglOS" : "GLOB_LeistRegl", Options.Lang)
                    };

                    // The exact values 1000 and 1001 are compared as codes that pick a token
                    // instead of a percentage. Any other value is shown as a percentage.
                    if (Input.CapReg == 1000d)
                    {
                        cr.Value = DataBase.Token("SEL_CapReg_without", Options.Lang);
                    }
                    else if (Input.CapReg == 1001d)
                    {
                        cr.Value = DataBase.Token("SEL_CapReg_with", Options.Lang);
                    }
                    else
                    {
                        // Math.Abs drops the sign before printing, so -25 shows as "25%". The
                        // number uses default double formatting, so 37.5 shows as "37.5%".
                        cr.Value = Math.Abs(Input.CapReg) + "%";
                    }

                    Output.PresetProperties.Add(cr);
                    break;
                case "FU":
                    PresetProperties fu = new PresetProperties
                    {
                        Label = DataBase.Token("FLH_ComprFreq", Options.Lang)
                    };

                    // Series GWS and GWH express the frequency as a percentage. All other series
                    // show it in Hz.
                    if (Input.Series == enSeries.GWS || Input.Series == enSeries.GWH)
                    {
                        fu.Value = ResDbl(Input.FCMotorFrequence, enUnits.pct, true);
                    }
                    else
                    {
                        fu.Value = ResDbl(Input.FCMotorFrequence, enUnits.Hz, true);
                    }

                    Output.PresetProperties.Add(fu);
                    break;
                case "TEMPN":
                    PresetProperties tn = new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_TTn", Options.Lang)
                    };

                    // With the useful superheat flag off, the row shows the literal "100%" instead
                    // of a temperature.
                    if (Input.Flags_UsefulSuperheat)
                    {
                        tn.Value = ResDbl(Input.TempUsefSuperh, enUnits.dT, true);
                    }
                    else
                    {
                        tn.Value = "100%";
                    }

                    Output.PresetProperties.Add(tn);
                    break;
                case "ADDCOOL":
                    // Adds two rows: the cooling method token, then the maximum discharge
                    // temperature.
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("HSOS_ZKLeist", Options.Lang),
                        Value = DataBase.Token("SEL_CoolingMethod_" + Input.CoolingMethod, Options.Lang)
                    });

                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOBAL_THM", Options.Lang),
                        Value = ResDbl(Input.TempMaxDischrg, enUnits.T, true)
                    });
                    break;
                case "DRIVE":
                    // The individual drive option shows only the compressor speed. The other
                    // branch shows the motor speed plus a drive row.
                    if (Input.DriveIndiv)
                    {
                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token("FOHF_VDreh", Options.Lang),
                            Value = Input.ComprRPM + " /min"
                        });
                    }
                    else
                    {
                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token("FOHK_MDreh", Options.Lang),
                            Value = Input.MotorRPM + " /min"
                        });

                        PresetProperties dr = new PresetProperties
                        {
                            Label = DataBase.Token("GROUP_Drive", Options.Lang)
                        };

                        // A belt drive shows its diameter when one is set. A diameter of zero or
                        // less counts as unset and shows " (auto)". Example: 180.4 gives " (180
                        // mm)" because the "0" format rounds to a whole number.
                        if (Input.DriveType == enDriveType.Riemen)
                        {
                            string d = " (auto)";

                            if (Input.DriveDiameter > 0)
                            {
                                d = " (" + Input.DriveDiameter.ToString("0") + " mm)";
                            }

                            dr.Value = DataBase.Token("FOHK_Riemen", Options.Lang) + d;
                        }
                        else
                        {
                            // Any drive type other than Riemen is shown as a coupling with a fixed
                            // " (1:1)" ratio.
                            dr.Value = DataBase.Token("FOHK_Kupplg", Options.Lang) + " (1:1)";
                        }

                        Output.PresetProperties.Add(dr);
                    }
                    break;
                case "SPEED":
                    // Shows the same ComprRPM value as the individual DRIVE branch, but under the
                    // FOS_TNet label.
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("FOS_TNet", Options.Lang),
                        Value = Input.ComprRPM + " /min"
                    });
                    break;
                case "SUBCLR":
                    PresetProperties subclr = new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_Betr", Options.Lang)
                    };

                    if (Input.Flags_Subcooler)
                    {
                        subclr.Value = DataBase.Token("F2HK_CUk", Options.Lang);
                    }
                    else
                    {
                        subclr.Value = DataBase.Token("F2HK_withoutSubcooler", Options.Lang);
                    }

                    Output.PresetProperties.Add(subclr);
                    break;
                case "PASSCNT":
                    // The pass count is written with its default ToString.
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("FWV_Pass", Options.Lang),
                        Value = Input.PassCount.ToString()
                    });
                    break;
                case "COOLMED":
                    string coolMedStr = Converter.CoolMedStr(Input.CoolingMedium, Options.Lang);

                    // Only these five media get the concentration appended. Example: WaterConc 30
                    // gives "... (30%)". Other media show the name alone.
                    if (Input.CoolingMedium == enCoolMedium.AntifrogenN || 
                        Input.CoolingMedium == enCoolMedium.AntifrogenL || 
                        Input.CoolingMedium == enCoolMedium.Ethylenglykol || 
                        Input.CoolingMedium == enCoolMedium.Propylenglykol || 
                        Input.CoolingMedium == enCoolMedium.CaCl2)
                    {
                        coolMedStr += " (" + Input.WaterConc + "%)";
                    }

                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("FWV_Medium", Options.Lang),
                        Value = coolMedStr
                    });
                    break;
                case "CONDTEMPCAP":
                    // The same TempCond input is used for both meanings. It is formatted as Q in
                    // CondCap mode and as a temperature in every other mode, and the label follows
                    // the mode.
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("SEL_CondTempCapMode_" + Input.CondTempCapMode, Options.Lang),
                        Value = ResDbl(Input.TempCond, Input.CondTempCapMode == enCondTempCapMode.CondCap ? enUnits.Q : enUnits.T, true)
                    });
                    break;
                case "HSOS_TTh":
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("HSOS_TTh", Options.Lang),
                        Value = ResDbl(Input.DischargeGasTemp, enUnits.T, true)
                    });
                    break;
                case "WATERIN":
                    // HSOS_TTh and WATERIN each show one temperature input under a fixed label.
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("FWV_TWE", Options.Lang),
                        Value = ResDbl(Input.WaterInTemp, enUnits.T, true)
                    });
                    break;
                case "VOLFLOW":
                case "WATEROUT":
                    // Both codes produce the identical row. The unit is V2 when the mode is
                    // VolumeFlow, otherwise T, with the label key built from the mode.
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("SEL_WaterOutTempVolMode_" + Input.WaterOutTempVolMode, Options.Lang),
                        Value = ResDbl(Input.WaterOutTempVol, Input.WaterOutTempVolMode == enWaterOutTempVolMode.VolumeFlow ? enUnits.V2 : enUnits.T, true)
                    });
                    break;
                case "FOULING":
                    // Fouling is printed with six fixed decimals and the Rw unit text from Units,
                    // bypassing ResDbl. Example: 0.00005 gives "0.000050".
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("FWV_Ri", Options.Lang),
                        Value = Input.Fouling.ToString("0.000000") + " " + Units(enUnits.Rw)
                    });
                    break;
                case "ACC":
                    // With ModeACC off, nothing is added. Otherwise a block is added: a header row
                    // whose value is a single space, then the count and type rows, at most one row
                    // for the kind, and a blank spacer row.
                    if (Input.ModeACC)
                    {
                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token("Acc_Acc", Options.Lang) + ": ",
                            Value = " "
                        });
                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token("Acc_Count", Options.Lang) + " " + DataBase.Token("PAR_outCompr", Options.Lang),
                            Value = Input.Acc_CompCount.ToString("0")
                        });
                        // An empty type string is shown as "Auto".
                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token("Acc_SelType", Options.Lang),
                            Value = Input.Acc_Type != "" ? Input.Acc_Type : "Auto"
                        });

                        // Each check below compares Acc_Kind with a different member, so at most
                        // one kind-specific row is added. MotorCoupl and ExtFrequInverter both use
                        // the enclosure class label but read different inputs.
                        if (Input.Acc_Kind == enAccKind.MotorCoupl)
                        {
                            Output.PresetProperties.Add(new PresetProperties
                            {
                                Label = DataBase.Token("td_enclclass", Options.Lang),
                                Value = Converter.IPProtClass(Input.Acc_IP)
                            });
                        }

                        if (Input.Acc_Kind == enAccKind.OilCoolerAir)
                        {
                            Output.PresetProperties.Add(new PresetProperties
                            {
                                Label = DataBase.Token("Acc_AmbTemp", Options.Lang),
                                Value = ResDbl(Input.Acc_TAmb, enUnits.T, true)
                            });
                        }

                        if (Input.Acc_Kind == enAccKind.OilCoolerWater)
                        {
                            Output.PresetProperties.Add(new PresetProperties
                            {
                                Label = DataBase.Token("Acc_WaterTemp", Options.Lang),
                                Value = ResDbl(Input.Acc_TWater, enUnits.T, true)
                            });
                        }

                        if (Input.Acc_Kind == enAccKind.ExtFrequInverter)
                        {
                            Output.PresetProperties.Add(new PresetProperties
                            {
                                Label = DataBase.Token("td_enclclass", Options.Lang),
                                Value = Converter.IPProtClass(Input.ExtFIProtectionClass)
                            });
                        }

                        // A row of single spaces separates this block from the rows that follow.
                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = " ",
                            Value = " "
                        });
                    }
                    break;
                case "CAPREG":
                    // Unlike CR, the value is rounded to a whole number with the pct unit text. It
                    // has no handling for the 1000/1001 codes, and the label is always
                    // GLOB_LeistReglOS whatever the module.
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_LeistReglOS", Options.Lang),
                        Value = Input.CapReg.ToString("0") + " " + Units(enUnits.pct)
                    });
                    break;
            }
        }
    }
}
