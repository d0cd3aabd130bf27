/*
 * Builds the option lists and numeric edit fields for calculation settings, each list holding
 * display texts, underlying values and the index to preselect. Each list method passes a counter
 * starting at -1 through its _Fill helper, which appends an item and records that item's index
 * when it equals the value stored in Input. The method also marks a fallback index and selects it,
 * with WarningAutoChange, when nothing matched or when a reset is honoured. Which items appear
 * depends on Input flags, module, series, mode, power frequency and unit system. GetMotorList, the
 * CO2 step wrappers and GetCapacityEdit write their choices back into Input, and the wrappers set
 * co2step, which the power-control fill reads.
 */
using System;
using System.IO;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using System.Diagnostics.Eventing;

namespace Tordalio
{
    public partial class CalculationBase : IDisposable
    {
        //---------------------------------------------------------------------
        public virtual GetCondTempCapModeListResult GetCondTempCapModeList()
        {
            GetCondTempCapModeListResult result = new GetCondTempCapModeListResult();
            // currentFillIndex is passed by ref to each _Fill call, so after n calls it holds n-1,
            // the index of the item just added. lastCountItemIndex copies it right after the
            // fallback item has been added.
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;

            // Results start with no error and no automatic change; only the fallback step below
            // sets the warning.
            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;

            // CondTemp is always listed first, at index 0, and is the fallback. CondCap follows at
            // index 1 only when capacity is not preselected.
            GetCondTempCapModeList_Fill(result, enCondTempCapMode.CondTemp, ref currentFillIndex);
            lastCountItemIndex = currentFillIndex;
            if (!Input.Flags_PreselCapa) GetCondTempCapModeList_Fill(result, enCondTempCapMode.CondCap, ref currentFillIndex);

            // A negative NewItemIndex means no Fill call found the mode stored in Input, for
            // example Input holds CondCap while Flags_PreselCapa has removed it. Index 0
            // (CondTemp) is then chosen and flagged as an automatic change.
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            return result;
        }

        //---------------------------------------------------------------------
        protected virtual void GetLiqTempModeList_Fill(GetLiqTempListModeResult result, enLiqTempMode liqtemp, ref int curridx)
        {
            // Incrementing first keeps the counter equal to the index the item gets in
            // result.Data, as long as every Add goes through a _Fill helper.
            curridx++;
            GetLiqTempListModeResult.liqtempdata liqtempdata;
            liqtempdata.text = Converter.LiqTempMode(liqtemp, Options.Lang);
            liqtempdata.type = liqtemp;

            result.Data.Add(liqtempdata);
            // Only a match with Input.LiqTempMode sets NewItemIndex; otherwise the value already
            // there is left as it is.
            if (Input.LiqTempMode == liqtempdata.type) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetLiqTempListModeResult GetLiqTempModeList(bool reset = false)
        {
            GetLiqTempListModeResult result = new GetLiqTempListModeResult();
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            // LiquidSubcooling at index 0 is the fallback. LiquidTemp is offered unless the
            // operating mode is HSCS_ECO, so in that mode a stored LiquidTemp finds no match and
            // is switched to LiquidSubcooling with a warning.
            GetLiqTempModeList_Fill(result, enLiqTempMode.LiquidSubcooling, ref currentFillIndex);
            lastCountItemIndex = currentFillIndex;
            if (Input.OpMode != enOpMode.HSCS_ECO) GetLiqTempModeList_Fill(result, enLiqTempMode.LiquidTemp, ref currentFillIndex);
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            return result;
        }

        //---------------------------------------------------------------------
        protected virtual void GetLiqTempSubcModeList_Fill(GetLiqTempSubcListModeResult result, enLiqTempSubcMode ltscmode, ref int curridx)
        {
            curridx++;
            GetLiqTempSubcListModeResult.ltscdata ltscdata;
            ltscdata.text = Converter.LiqTempSubcMode(ltscmode, Options.Lang);
            ltscdata.type = ltscmode;

            result.Data.Add(ltscdata);
            if (Input.LiqTempSubcMode == ltscdata.type) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetLiqTempSubcListModeResult GetLiqTempSubcModeList(bool reset = false)
        {
            GetLiqTempSubcListModeResult result = new GetLiqTempSubcListModeResult();
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            // Visible starts false and is turned on by any of the SubcMethod/OpMode branches
            // below. If no branch fills the list, it stays hidden and empty.
            result.Visible = false;
            // The ECO case depends on the module. Outside EcoFlex the first items depend on the
            // PAR/EER flags. For EcoFlex only HSCS_DeltaTEco is added, at index 0, which is also
            // its fallback.
            if (Input.OpMode == enOpMode.HSCS_ECO || Input.SubcMethod == enSubcMethod.ECO)
            {
                result.Visible = true;
                // Additional checks in case data is inconsistant (do not remove these checks)
                if (InheritedModule != enModulID.EcoFlex)
                {
                    // With neither PAR nor EER set, the list becomes LiquidSubcSC, LiquidTempSC,
                    // HSCS_Auto, HSCS_DeltaTEco at indices 0 to 3, with LiquidSubcSC as the
                    // fallback.
                    if (!Input.ModePAR && !Input.ModeEER)
                    {
                        GetLiqTempSubcModeList_Fill(result, enLiqTempSubcMode.LiquidSubcSC, ref currentFillIndex);
                        lastCountItemIndex = currentFillIndex;
                    }
                    if (!Input.ModeEER)
                    {
                        GetLiqTempSubcModeList_Fill(result, enLiqTempSubcMode.LiquidTempSC, ref currentFillIndex);
                        // LiquidTempSC becomes the fallback only when LiquidSubcSC was skipped,
                        // that is in PAR mode. The PAR/EER check after HSCS_DeltaTEco then moves
                        // it on, so PAR ends with fallback index 2 (HSCS_DeltaTEco).
                        if (lastCountItemIndex == -1) lastCountItemIndex = currentFillIndex;
                        GetLiqTempSubcModeList_Fill(result, enLiqTempSubcMode.HSCS_Auto, ref currentFillIndex);
                    }
                }
                else
                    lastCountItemIndex = 0;
                GetLiqTempSubcModeList_Fill(result, enLiqTempSubcMode.HSCS_DeltaTEco, ref currentFillIndex);
                // In PAR or EER mode the fallback is HSCS_DeltaTEco. Under EER it is the only
                // item, at index 0.
                if (Input.ModePAR || Input.ModeEER)
                    lastCountItemIndex = currentFillIndex;
            }
            // These branches append after any ECO items because the shared counter keeps running.
            // Each branch sets its own first item as the fallback.
            if (Input.SubcMethod == enSubcMethod.innerHtEx)
            {
                result.Visible = true;
                GetLiqTempSubcModeList_Fill(result, enLiqTempSubcMode.LiquidTempSC, ref currentFillIndex);
                lastCountItemIndex = currentFillIndex;
                GetLiqTempSubcModeList_Fill(result, enLiqTempSubcMode.HSCS_Auto, ref currentFillIndex);
            }
            if (Input.SubcMethod == enSubcMethod.externalSC)
            {
                result.Visible = true;
                GetLiqTempSubcModeList_Fill(result, enLiqTempSubcMode.LiquidSubcSC, ref currentFillIndex);
                lastCountItemIndex = currentFillIndex;
            }

            // When no branch made the list visible, the stored subcooling temperature is cleared
            // to 0, so Input keeps no value for a field that is not shown.
            if (result.Visible == false) Input.TempLiquidSubc = 0;

            // On an empty list lastCountItemIndex is still -1, so NewItemIndex ends as -1 as well,
            // with the warning set.
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            return result;
        }

        //---------------------------------------------------------------------
        protected virtual void GetTempDiffCondModeList_Fill(GetTempDiffCondModeListResult result, enTempDiffCondMode tdcmode, ref int curridx)
        {
            curridx++;
            GetTempDiffCondModeListResult.listdata listdata;
            listdata.text = Converter.TempDiffCondMode(tdcmode, Options.Lang);
            listdata.type = tdcmode;

            result.Data.Add(listdata);
            if (Input.TempDiffCondMode == listdata.type) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetTempDiffCondModeListResult GetTempDiffCondModeList(bool reset = false)
        {
            GetTempDiffCondModeListResult result = new GetTempDiffCondModeListResult();
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            // konstant at index 0 is the fallback. Here reset forces it even when Input already
            // matches variabel, and flags the change.
            GetTempDiffCondModeList_Fill(result, enTempDiffCondMode.konstant, ref currentFillIndex);
            lastCountItemIndex = currentFillIndex;
            GetTempDiffCondModeList_Fill(result, enTempDiffCondMode.variabel, ref currentFillIndex);
            if ((result.NewItemIndex < 0) || reset)
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            return result;
        }

        //---------------------------------------------------------------------
        protected virtual void GetWaterOutTempVolModeList_Fill(GetWaterOutTempVolModeListResult result, enWaterOutTempVolMode wotvmode, ref int curridx)
        {
            curridx++;
            GetWaterOutTempVolModeListResult.listdata listdata;
            listdata.text = Converter.WaterOutTempVolMode(wotvmode, Options.Lang);
            listdata.type = wotvmode;

            result.Data.Add(listdata);
            if (Input.WaterOutTempVolMode == listdata.type) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetWaterOutTempVolModeListResult GetWaterOutTempVolModeList()
        {
            GetWaterOutTempVolModeListResult result = new GetWaterOutTempVolModeListResult();
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            GetWaterOutTempVolModeList_Fill(result, enWaterOutTempVolMode.WaterOutTemp, ref currentFillIndex);
            lastCountItemIndex = currentFillIndex;
            // Here the second item takes over as fallback. Without preselected capacity VolumeFlow
            // (index 1) is the default; with it only WaterOutTemp (index 0) exists.
            if (!Input.Flags_PreselCapa)
            {
                GetWaterOutTempVolModeList_Fill(result, enWaterOutTempVolMode.VolumeFlow, ref currentFillIndex);
                lastCountItemIndex = currentFillIndex;
            }
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            return result;
        }

        //---------------------------------------------------------------------
        protected virtual void GetSucTempModeList_Fill(GetSucTempModeListResult result, enSucTempMode suctemp, ref int curridx)
        {
            curridx++;
            GetSucTempModeListResult.suctempdata suctempdata;
            suctempdata.text = Converter.SucTempMode(suctemp, Options.Lang);
            suctempdata.type = suctemp;

            result.Data.Add(suctempdata);
            if (Input.SucTempMode == suctempdata.type) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetSucTempModeListResult GetSucTempModeList(bool reset = true)
        {
            GetSucTempModeListResult result = new GetSucTempModeListResult();
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            // SuctionSuperheat (index 0) is the fallback, and SuctionTemp (index 1) is always
            // listed after it.
            GetSucTempModeList_Fill(result, enSucTempMode.SuctionSuperheat, ref currentFillIndex);
            lastCountItemIndex = currentFillIndex;
            GetSucTempModeList_Fill(result, enSucTempMode.SuctionTemp, ref currentFillIndex);
            if (result.NewItemIndex < 0)
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            return result;
        }

        //---------------------------------------------------------------------
        public virtual GetOpModeListResult GetOpModeList2(enCO2Step step, bool reset = false)
        {
            // co2step is stored before the list is built and stays set after this call returns.
            co2step = step;
            GetOpModeListResult result = GetOpModeList(reset);
            // With reset, GetOpModeList selects index 0 (Standard). That value is written into
            // this step's slot of OpModeArray: the array is read, changed and assigned back to the
            // property. step must be a valid index into that array.
            if (reset)
            {
                var newArray = Input.OpModeArray;
                newArray[(int) step] = result.Data[result.NewItemIndex].type;
                Input.OpModeArray = newArray;
            }

            return result;
        }

        //---------------------------------------------------------------------
        protected virtual void GetOpModeList_Fill(GetOpModeListResult result, enOpMode opmode, ref int curridx)
        {
            curridx++;
            GetOpModeListResult.opmodedata opmodedata;
            opmodedata.text = Converter.OpModeStr(opmode, Options.Lang);
            opmodedata.type = opmode;

            result.Data.Add(opmodedata);
            // The match uses Input.OpMode, not the per-step OpModeArray.
            if (Input.OpMode == opmodedata.type) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetOpModeListResult GetOpModeList(bool reset = false)
        {
            GetOpModeListResult result = new GetOpModeListResult();
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;

            // Standard is the only item, so the result always holds one entry and NewItemIndex
            // ends as 0, whether it matched, was reset or neither.
            GetOpModeList_Fill(result, enOpMode.Standard, ref currentFillIndex);
            lastCountItemIndex = currentFillIndex;

            if ((result.NewItemIndex < 0) || reset)
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            return result;
        }

        //---------------------------------------------------------------------
        public virtual GetPowerCtrlTypeListResult GetPowerCtrlTypeList2(enCO2Step step, bool reset = false)
        {
            // co2step must be set before GetPowerCtrlTypeList runs, because its fill reads
            // PowerCtrlTypeAry[co2step] for CO2 modules. The field keeps this value for later
            // plain calls.
            co2step = step;
            GetPowerCtrlTypeListResult result = GetPowerCtrlTypeList(reset);
            // With reset, the selected item (None, the only entry) is written into this step's
            // slot of PowerCtrlTypeAry, and the array is assigned back.
            if (reset)
            {
                var newArray = Input.PowerCtrlTypeAry;
                newArray[(int) step] = result.Data[result.NewItemIndex].type;
                Input.PowerCtrlTypeAry = newArray;
            }

            return result;
        }

        //---------------------------------------------------------------------
        protected virtual void GetPowerCtrlTypeList_Fill(GetPowerCtrlTypeListResult result, enPowCtrlType pwrctrltype, ref int curridx)
        {
            curridx++;

            GetPowerCtrlTypeListResult.pwrctrltpdata pwrctrltpdata;
            pwrctrltpdata.text = Converter.PwrCtrlTypeStr(pwrctrltype, Options.Lang);
            pwrctrltpdata.type = pwrctrltype;

            result.Data.Add(pwrctrltpdata);
            // CO2 modules keep one power-control type per step, so the match uses the slot for
            // co2step. Other modules compare the single PowerCtrlType.
            if (InheritedModule == enModulID.CO2)
            {
                if (Input.PowerCtrlTypeAry[(int) co2step] == pwrctrltpdata.type) result.NewItemIndex = curridx;
            }
            else
            {
                if (Input.PowerCtrlType == pwrctrltpdata.type) result.NewItemIndex = curridx;
            }
        }

        //---------------------------------------------------------------------
        public virtual GetPowerCtrlTypeListResult GetPowerCtrlTypeList(bool reset = false)
        {
            GetPowerCtrlTypeListResult result = new GetPowerCtrlTypeListResult();
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            // None is the only entry, so NewItemIndex always ends as 0.
            GetPowerCtrlTypeList_Fill(result, enPowCtrlType.None, ref currentFillIndex);
            lastCountItemIndex = currentFillIndex;
            if ((result.NewItemIndex < 0) || reset)
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            return result;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// returns if model requires 60 Hz UL frequency or not
        /// </summary>
        public virtual bool HasPowerFreqList_60HzUL()
        {
            // Base models offer no 60 Hz UL option. GetPowerFreqList adds Hertz60UL only when an
            // override returns true.
            return false;
        }


        //---------------------------------------------------------------------
        /// <summary>
        /// returns if model supports 60 Hz frequency or not
        /// </summary>
        public virtual bool HasPowerFreqList_60Hz()
        {
            // Every series except E40 gets the 60 Hz option.
            return input.Series != enSeries.E40;
        }

        //---------------------------------------------------------------------
        protected virtual void GetPowerFreqList_Fill(GetPowerFreqListResult result, enPowerFrequence pwrfreq, ref int curridx)
        {
            curridx++;

            GetPowerFreqListResult.freqdata freqdata;
            // Frequency texts come from Converter.PowerFreq without the language option that the
            // other lists pass.
            freqdata.text = Converter.PowerFreq(pwrfreq);
            freqdata.type = pwrfreq;

            result.Data.Add(freqdata);
            if (Input.PowerFrequence == freqdata.type) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetPowerFreqListResult GetPowerFreqList(bool reset = false)
        {
            GetPowerFreqListResult result = new GetPowerFreqListResult();
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;

            // Hertz50 is index 0 and the SI fallback. With IP units, each later option that is
            // added takes over as fallback. So IP with both 60 Hz entries ends at Hertz60UL (index
            // 2), while IP on an E40 series, which has only Hertz50, stays at 0.
            GetPowerFreqList_Fill(result, enPowerFrequence.Hertz50, ref currentFillIndex);
            lastCountItemIndex = currentFillIndex;

            if (HasPowerFreqList_60Hz())
            {
                GetPowerFreqList_Fill(result, enPowerFrequence.Hertz60, ref currentFillIndex);
                if (Options.UnitSystem == enUnitSystem.IP) lastCountItemIndex = currentFillIndex;
            }

            if (HasPowerFreqList_60HzUL())
            {
                GetPowerFreqList_Fill(result, enPowerFrequence.Hertz60UL, ref currentFillIndex);
                if (Options.UnitSystem == enUnitSystem.IP) lastCountItemIndex = currentFillIndex;
            }

            if ((result.NewItemIndex < 0) || reset)
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            return result;
        }

        //---------------------------------------------------------------------
        protected virtual void GetComprRpmList_Fill(GetComprRpmListResult result, double rpm, ref int curridx)
        {
            curridx++;

            GetComprRpmListResult.rpmdata rpmdata;
            // The double is stored as a float and later compared exactly with Input.ComprRPM. The
            // text rounds to whole numbers, so 2900.0 reads as "2900" followed by a space and the
            // rpm unit.
            rpmdata.rpm = (float) rpm;
            rpmdata.text = rpm.ToString("0") + " " + Units(enUnits.rpm);

            result.Data.Add(rpmdata);
            if (Input.ComprRPM == rpmdata.rpm) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetComprRpmListResult GetComprRpmList(bool reset = false)
        {
            GetComprRpmListResult result = new GetComprRpmListResult();
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            // 2900 is the fallback in SI. With IP units, 3500 (index 1) becomes the fallback. Here
            // reset also forces the fallback.
            GetComprRpmList_Fill(result, 2900.0, ref currentFillIndex);
            lastCountItemIndex = currentFillIndex;
            GetComprRpmList_Fill(result, 3500.0, ref currentFillIndex);
            if (Options.UnitSystem == enUnitSystem.IP) lastCountItemIndex = currentFillIndex;
            if (reset || (result.NewItemIndex < 0))
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            return result;
        }

        //---------------------------------------------------------------------
        protected virtual void GetMotorRpmList_Fill(GetMotorRpmListResult result, double rpm, ref int curridx)
        {
            curridx++;

            GetMotorRpmListResult.rpmdata rpmdata;
            rpmdata.rpm = (float) rpm;
            // Formatted like the compressor list, but matched exactly against Input.MotorRPM.
            rpmdata.text = rpm.ToString("0") + " " + Units(enUnits.rpm);

            result.Data.Add(rpmdata);
            if (Input.MotorRPM == rpmdata.rpm) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetMotorRpmListResult GetMotorRpmList(bool reset = false)
        {
            GetMotorRpmListResult result = new GetMotorRpmListResult();
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            // 1450 is the fallback unless input.Flags_IPUnits is set, in which case 1750 (index 1)
            // is chosen. This list checks that flag rather than Options.UnitSystem.
            GetMotorRpmList_Fill(result, 1450.0, ref currentFillIndex);
            lastCountItemIndex = currentFillIndex;
            GetMotorRpmList_Fill(result, 1750.0, ref currentFillIndex);
            if (input.Flags_IPUnits) lastCountItemIndex = currentFillIndex;
            if (reset || (result.NewItemIndex < 0))
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            return result;
        }

        //---------------------------------------------------------------------
        protected virtual void GetDriveTypeList_Fill(GetDriveTypeListResult result, enDriveType drivetype, int diameter, ref int curridx)
        {
            curridx++;

            GetDriveTypeListResult.drivedata drivedata;
            drivedata.type = drivetype;
            // A coupling always stores diameter 0 and a fixed ratio text. A belt stores the given
            // diameter, and 0 is shown as automatic.
            if (drivetype == enDriveType.Kupplung)
            {
                drivedata.diameter = 0;
                // For example, the coupling text is the FOHK_Kupplg token followed by " (1:1)". A
                // belt with 250 reads as the FOHK_Riemen token plus " (250 mm)".
                drivedata.text = DataBase.Token("FOHK_Kupplg", Options.Lang) + " (1:1)";
            }
            else
            {
                drivedata.diameter = diameter;
                drivedata.text = DataBase.Token("FOHK_Riemen", Options.Lang);
                if (diameter == 0)
                    drivedata.text = drivedata.text + " (auto)";
                else
                    drivedata.text = drivedata.text + " (" + diameter.ToString() + " mm)";
            }

            result.Data.Add(drivedata);
            // The match needs both the type and the diameter argument, so a belt entry is selected
            // only when Input.DriveDiameter equals its pulley size.
            if ((Input.DriveType == drivedata.type) && (Input.DriveDiameter == diameter)) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetDriveTypeListResult GetDriveTypeList(bool reset = false)
        {
            GetDriveTypeListResult result = new GetDriveTypeListResult();
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            // The coupling at index 0 is the fallback in both branches below.
            GetDriveTypeList_Fill(result, enDriveType.Kupplung, 0, ref currentFillIndex);
            lastCountItemIndex = currentFillIndex;
            // With preselected capacity, a single belt entry with diameter 0 ("auto") follows.
            // Otherwise the belt entries come from the compressor's FCMin/FCMax.
            if (Input.Flags_PreselCapa)
            {
                GetDriveTypeList_Fill(result, enDriveType.Riemen, 0, ref currentFillIndex);
            }
            else
            {
                // Compressor data is looked up for the compressor type stored in Input.
                var comprdata = GetComprData(Input.ComprType);
                // Both bounds must be positive and ordered, or else only the coupling is offered.
                // The steps run down by 20 from FCMax and stop below FCMin. For example, FCMin 180
                // and FCMax 250 give 250, 230, 210, 190. FCMin itself appears only if the
                // difference is a multiple of 20.
                if ((comprdata.FCMin > 0) && (comprdata.FCMax > comprdata.FCMin))
                {
                    for (int i = comprdata.FCMax; i >= comprdata.FCMin; i -= 20)
                            GetDriveTypeList_Fill(result, enDriveType.Riemen, i, ref currentFillIndex);
                }
            }

            if ((result.NewItemIndex < 0) || reset)
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            return result;
        }

        //---------------------------------------------------------------------
        public virtual void GetMotorList_Fill(GetMotorListResult result, int motorid, enMotorWindingType design, int voltage, string motorcode, ref int curridx)
        {
            curridx++;

            GetMotorListResult.motdata motdata;
            motdata.motorid = motorid;
            motdata.design = design;
            motdata.voltage = voltage;
            // Texts come from Converter.MotorStr, which also gets the whole Input. motorcode is
            // passed as empty by the fixed lists below.
            motdata.text = Converter.MotorStr(motorid, design, voltage, motorcode, Input);

            result.Data.Add(motdata);
            // An item matches only when its id, winding design and voltage all equal the stored
            // motor.
            if ((Input.MotorID == motorid) && (Input.MotorDesign == design) && (Input.MotorVoltage == voltage)) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetMotorListResult GetMotorList()
        {
            GetMotorListResult result = new GetMotorListResult();
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;
            int preselectedItemIndex = -1;
            int iRet = 0;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;

            // VELVORA E40 without preselected capacity allows only motor 100 at 400 V. It is
            // selected directly, written into Input without a warning, and the method returns
            // before the shared selection logic.
            if (!Input.Flags_PreselCapa && (Input.ModulID == enModulID.VELVORA) && (Input.Series == enSeries.E40))
            {
                GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 400, "", ref currentFillIndex);
                lastCountItemIndex = currentFillIndex;
                result.NewItemIndex = 0;
                result.WarningAutoChange = false;
                // These three writes make Input agree with the single allowed motor, even if Input
                // held another one.
                Input.MotorID = result.Data[result.NewItemIndex].motorid;
                Input.MotorDesign = result.Data[result.NewItemIndex].design;
                Input.MotorVoltage = result.Data[result.NewItemIndex].voltage;
                return result;
            }

            bool isCO2TranscriticalVCP = false;
            // For CO2, a power-control type other than None in either of the first two step slots
            // of PowerCtrlTypeAry marks the transcritical case.
            if (Input.ModulID == enModulID.CO2)
            {
                // if vap or liq injection, this is transcritical application and frequency inverter is needed
                if ((Input.PowerCtrlTypeAry[0] != enPowCtrlType.None) || 
                    (Input.PowerCtrlTypeAry[1] != enPowCtrlType.None))
                    {
                        isCO2TranscriticalVCP = true;
                    }
            }
            // These module/series/power-control combinations get a single inverter motor for 50 or
            // 60 Hz. For any other frequency nothing is added: the list stays empty, NewItemIndex
            // becomes 0 with a warning, and Input is not updated because Data.Count is 0.
            if (
                    (Input.ModulID == enModulID.VELVORA && Input.Series == enSeries.EcolinePlus) ||
                    (Input.ModulID == enModulID.Octagon && Input.PowerCtrlType == enPowCtrlType.FIExternal) ||
                    (Input.ModulID == enModulID.TrigoSlimline && Input.PowerCtrlType == enPowCtrlType.FIExternal) ||
                    (Input.ModulID == enModulID.TwinPack && Input.PowerCtrlType == enPowCtrlType.FIExternal) ||
                    (Input.ModulID == enModulID.TwinPackHigh && Input.PowerCtrlType == enPowCtrlType.FIExternal) ||
                    (Input.ModulID == enModulID.CO2 && isCO2TranscriticalVCP)
                )
            {
                // At 60 Hz the motor uses 400 V for VELVORA EcolinePlus and 460 V for the other
                // combinations. At 50 Hz it always uses 400 V.
                var inverterMotorVoltage = Input.ModulID == enModulID.VELVORA && Input.Series == enSeries.EcolinePlus ? 400 : 460;
                switch (Input.PowerFrequence)
                {
                    case enPowerFrequence.Hertz50:
                        GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 400, "", ref currentFillIndex);
                        break;
                    case enPowerFrequence.Hertz60:
                        GetMotorList_Fill(result, 200, enMotorWindingType.undefined, inverterMotorVoltage, "", ref currentFillIndex);
                        break;
                }
            }
            else if (Input.ModePAR || Input.ModeEER || Input.ModulID == enModulID.CO2)
            {
                // PAR, EER and the remaining CO2 cases get fixed voltage lists per frequency. Here
                // motor ids 100, 200, 300 and 400 go with 50 Hz, 60 Hz, 50 Hz UL and 60 Hz UL.
                switch (Input.PowerFrequence)
                {
                    case enPowerFrequence.Hertz50:
                        // TwinPackHigh offers 200, 380, 400 and 500 V, with 400 V (index 2) as
                        // fallback. Other modules offer 200, 230, 400, 420, 500 and 690 V, again
                        // with 400 V at index 2.
                        if (Input.ModulID == enModulID.TwinPackHigh)
                        {
                            GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 200, "", ref currentFillIndex);
                            GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 380, "", ref currentFillIndex);
                            GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 400, "", ref currentFillIndex);
                            lastCountItemIndex = currentFillIndex;
                            GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 500, "", ref currentFillIndex);
                        }
                        else
                        {
                            GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 200, "", ref currentFillIndex);
                            GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 230, "", ref currentFillIndex);
                            GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 400, "", ref currentFillIndex);
                            lastCountItemIndex = currentFillIndex;
                            GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 420, "", ref currentFillIndex);
                            GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 500, "", ref currentFillIndex);
                            GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 690, "", ref currentFillIndex);
                        }

                        break;
                    // 60 Hz offers 200, 230, 380, 460 and 575 V, and defaults to 460 V at index 3.
                    case enPowerFrequence.Hertz60:
                        GetMotorList_Fill(result, 200, enMotorWindingType.undefined, 200, "", ref currentFillIndex);
                        GetMotorList_Fill(result, 200, enMotorWindingType.undefined, 230, "", ref currentFillIndex);
                        GetMotorList_Fill(result, 200, enMotorWindingType.undefined, 380, "", ref currentFillIndex);
                        GetMotorList_Fill(result, 200, enMotorWindingType.undefined, 460, "", ref currentFillIndex);
                        lastCountItemIndex = currentFillIndex;
                        GetMotorList_Fill(result, 200, enMotorWindingType.undefined, 575, "", ref currentFillIndex);
                        break;
                    // 50 Hz UL has a single 400 V item and no marked fallback, so an unmatched
                    // selection falls through to index 0 in the final choice.
                    case enPowerFrequence.Hertz50UL:
                        GetMotorList_Fill(result, 300, enMotorWindingType.undefined, 400, "", ref currentFillIndex);
                        break;
                    case enPowerFrequence.Hertz60UL:
                        // TwinPackHigh lists 208 to 575 V with 460 V at index 3 as fallback. Other
                        // modules list 230, 460 and 575 V with 460 V at index 1.
                        if (Input.ModulID == enModulID.TwinPackHigh)
                        {
                            GetMotorList_Fill(result, 400, enMotorWindingType.undefined, 208, "", ref currentFillIndex);
                            GetMotorList_Fill(result, 400, enMotorWindingType.undefined, 230, "", ref currentFillIndex);
                            GetMotorList_Fill(result, 400, enMotorWindingType.undefined, 380, "", ref currentFillIndex);
                            GetMotorList_Fill(result, 400, enMotorWindingType.undefined, 460, "", ref currentFillIndex);
                            lastCountItemIndex = currentFillIndex;
                            GetMotorList_Fill(result, 400, enMotorWindingType.undefined, 575, "", ref currentFillIndex);
                        }
                        else
                        {
                            GetMotorList_Fill(result, 400, enMotorWindingType.undefined, 230, "", ref currentFillIndex);
                            GetMotorList_Fill(result, 400, enMotorWindingType.undefined, 460, "", ref currentFillIndex);
                            lastCountItemIndex = currentFillIndex;
                            GetMotorList_Fill(result, 400, enMotorWindingType.undefined, 575, "", ref currentFillIndex);
                        }

                        break;
                }
            }
            else if (Input.Flags_PreselCapa)
            {
                // With preselected capacity, each frequency gets one motor and no marked fallback,
                // so an unmatched stored motor is replaced by index 0 with a warning.
                switch (Input.PowerFrequence)
                {
                    case enPowerFrequence.Hertz50:
                        GetMotorList_Fill(result, 100, enMotorWindingType.undefined, 400, "", ref currentFillIndex);
                        break;
                    case enPowerFrequence.Hertz60:
                        GetMotorList_Fill(result, 200, enMotorWindingType.undefined, 460, "", ref currentFillIndex);
                        break;
                    case enPowerFrequence.Hertz50UL:
                        GetMotorList_Fill(result, 300, enMotorWindingType.undefined, 400, "", ref currentFillIndex);
                        break;
                    case enPowerFrequence.Hertz60UL:
                        GetMotorList_Fill(result, 400, enMotorWindingType.undefined, 460, "", ref currentFillIndex);
                        break;
                }
            }
            else
            {
                // get motor data from data service
                Int32 alternativeMotorId = 0;
                // The alternative stays at id 0 unless a lookup succeeds, and id 0 never
                // preselects anything below.
                enMotorWindingType alternativeMotorDesign = enMotorWindingType.undefined;
                int alternativeVoltage = 0;
                // search alternative motor id when compressor type is changing (just first time when selecting a different compressor type)
                if ((Input.MotorID > 0) && (Input.MotorID != 100) && (Input.MotorID != 200) && (Input.MotorID != 300) && (Input.MotorID != 400) && (Input.LastComprType != ""))
                {
                    // The alternative search runs only when a catalogue motor is stored (positive,
                    // and not one of the generic ids 100 to 400 used above) and a previous
                    // compressor type is recorded in LastComprType.
                    var BNP_Alt = new BNP_Alt(Input, Options);
                    try
                    {
                        // Any exception from the lookup is turned into -99001. The alternative
                        // fields are read only on a return code of 0, so a failed lookup leaves no
                        // alternative to preselect.
                        iRet = BNP_Alt.Invoke(false);
                    }
                    catch (Exception e)
                    {
                        iRet = -99001;
                    }
                    if (iRet == 0)
                    {
                        alternativeMotorId = BNP_Alt.AltMotorId;
                        alternativeMotorDesign = BNP_Alt.AltMotorDesign;
                        alternativeVoltage = BNP_Alt.AltVoltage;
                    }
                }
                // The motor catalogue for the current Input is loaded. An exception becomes -99002
                // and is reported like any other nonzero code.
                var BNP_Motors = new BNP_Motors(Input, Options);
                try
                {
                    iRet = BNP_Motors.Invoke(false);
                }
                catch (Exception e)
                {
                    iRet = -99002;
                }
                
                if (iRet == 0)
                {
                    foreach (var motor in BNP_Motors.Data)
                    {
                        GetMotorList_Fill(result, motor.motorid, motor.design, motor.opVolt, motor.motorCode, ref currentFillIndex);
                        // StandardMotorIndex counts from 1: with StandardMotorIndex 3, the third
                        // motor (index 2) becomes the fallback. A value of 0, or one beyond the
                        // list, leaves no fallback.
                        if (currentFillIndex == BNP_Motors.StandardMotorIndex - 1)
                        {
                            lastCountItemIndex = BNP_Motors.StandardMotorIndex - 1;
                        }

                        // search for alternative motor id
                        if ((alternativeMotorId > 0) && 
                            (motor.motorid == alternativeMotorId) &&
                            (motor.design == alternativeMotorDesign) &&
                            (motor.opVolt == alternativeVoltage))
                        {
                            // A motor equal in id, design and voltage to the alternative is
                            // remembered. If several match, the last one wins.
                            preselectedItemIndex = currentFillIndex;
                        }
                    }
                }
                else
                {
                    // On failure the list stays empty. The error text is the token for the code's
                    // absolute value plus the number in brackets; for example, -99002 gives the
                    // token "Err_99002" followed by " [99002]".
                    result.ErrorCode = iRet;
                    result.ErrorText = DataBase.Token("Err_" + Math.Abs(iRet).ToString(), Options.Lang) + " [" + ((iRet) * -1).ToString() + "]";
                    // Clearing MotorID also keeps the next call from starting an alternative
                    // search, since that search requires MotorID > 0.
                    Input.MotorID = 0; // invalid motor
                }
            }
        
            // The final choice goes in this order: an alternative found after a compressor change
            // (flagged, and it overrides even a direct match), then the stored motor if it
            // matched, then the fallback, then index 0.
            if (preselectedItemIndex >= 0)
            {
                result.NewItemIndex = preselectedItemIndex;
                result.WarningAutoChange = true;
                Input.LastComprType = ""; // alternative motor is set - outer logic is not needed anymore
            }
            else if (result.NewItemIndex >= 0)
            {
                // A direct match is kept and reported as unchanged.
                result.NewItemIndex = result.NewItemIndex;
                result.WarningAutoChange = false;
            }
            else if (lastCountItemIndex >= 0)
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            else
            {
                result.NewItemIndex = 0;
                result.WarningAutoChange = true;
            }

            // The chosen motor is written back into Input only when the index lies inside Data. An
            // empty list, as after a failed catalogue load, leaves Input untouched here.
            if (result.Data.Count > result.NewItemIndex)
            {
                Input.MotorID = result.Data[result.NewItemIndex].motorid;
                Input.MotorDesign = result.Data[result.NewItemIndex].design;
                Input.MotorVoltage = result.Data[result.NewItemIndex].voltage;    
            }
            return result;
        }

        //---------------------------------------------------------------------
        protected virtual void GetCoolingMethodList_Fill(GetCoolingMethodListResult result, enAdditionalCooling coolmeth, ref int curridx)
        {
            curridx++;
            GetCoolingMethodListResult.coolingmethoddata cmdata;
            // The token key is "SEL_CoolingMethod_" plus the enum member name.
            cmdata.text = DataBase.Token("SEL_CoolingMethod_" + coolmeth.ToString(), Options.Lang);
            cmdata.type = coolmeth;

            result.Data.Add(cmdata);
            if (Input.CoolingMethod == cmdata.type) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetCoolingMethodListResult GetCoolingMethodList()
        {
            // The base version adds no items; an override can build the list with
            // GetCoolingMethodList_Fill.
            return new GetCoolingMethodListResult();
        }

        //---------------------------------------------------------------------
        public virtual GetExternalOilCoolingMethodListResult GetExternalOilCoolingMethodList()
        {
            // The base version returns a new result without items.
            return new GetExternalOilCoolingMethodListResult();
        }

        //---------------------------------------------------------------------
        protected virtual void GetSubcMethodList_Fill(GetSubcMethodListResult result, enSubcMethod scmeth, ref int curridx)
        {
            curridx++;
            GetSubcMethodListResult.subcmethoddata subcdata;
            // Token keys use the enum member name; for example, enSubcMethod.ECO looks up
            // "SEL_SubcMethod_ECO".
            subcdata.text = DataBase.Token("SEL_SubcMethod_" + scmeth.ToString(), Options.Lang);
            subcdata.type = scmeth;

            result.Data.Add(subcdata);
            if (Input.SubcMethod == subcdata.type) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetSubcMethodListResult GetSubcMethodList(bool reset = true)
        {
            // The base version adds no items; GetSubcMethodList_Fill is available to overrides.
            return new GetSubcMethodListResult();
        }

        //---------------------------------------------------------------------
        protected virtual void GetCalcMethodList_Fill(GetCalcMethodListResult result, enCalcMethod cmeth, ref int curridx)
        {
            curridx++;
            GetCalcMethodListResult.calcmethoddata calcdata;
            // For example, enCalcMethod.Points1 looks up "SEL_CalcMethod_Points1".
            calcdata.text = DataBase.Token("SEL_CalcMethod_" + cmeth.ToString(), Options.Lang);
            calcdata.type = cmeth;

            result.Data.Add(calcdata);
            if (Input.CalcMethod == calcdata.type) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetCalcMethodListResult GetCalcMethodList(bool reset = false)
        {
            GetCalcMethodListResult result = new GetCalcMethodListResult();
            int currentFillIndex = -1;
            int lastCountItemIndex = -1;

            result.ErrorCode = 0;
            result.ErrorText = "";
            result.WarningAutoChange = false;
            // The branches depend on PAR/EER. Neither flag gives Points1 only. PAR without EER
            // gives Points1 (fallback), Points2, Points4 and Points6. EER, with or without PAR,
            // gives ESEER, IPLV and prEN14825.
            if (!Input.ModePAR && !Input.ModeEER)
            {
                GetCalcMethodList_Fill(result, enCalcMethod.Points1, ref currentFillIndex);
                lastCountItemIndex = currentFillIndex;
            }
            if (Input.ModePAR && !Input.ModeEER)
            {
                GetCalcMethodList_Fill(result, enCalcMethod.Points1, ref currentFillIndex);
                lastCountItemIndex = currentFillIndex;
                GetCalcMethodList_Fill(result, enCalcMethod.Points2, ref currentFillIndex);
                GetCalcMethodList_Fill(result, enCalcMethod.Points4, ref currentFillIndex);
                GetCalcMethodList_Fill(result, enCalcMethod.Points6, ref currentFillIndex);
            }
            if (Input.ModeEER)
            {
                GetCalcMethodList_Fill(result, enCalcMethod.ESEER, ref currentFillIndex);
                lastCountItemIndex = currentFillIndex;
                GetCalcMethodList_Fill(result, enCalcMethod.IPLV, ref currentFillIndex);
                // Under EER the fallback is ESEER in SI and IPLV (index 1) with IP units.
                if (Options.UnitSystem == enUnitSystem.IP) lastCountItemIndex = currentFillIndex;
                GetCalcMethodList_Fill(result, enCalcMethod.prEN14825, ref currentFillIndex);
            }
            // These warnings depend only on the stored CalcMethod and the unit system, not on
            // which items were listed. Each sets WarningCode and WarningText, a token followed by
            // a <br> break.
            if ((Input.CalcMethod == enCalcMethod.ESEER) && (Options.UnitSystem == enUnitSystem.IP))
            {
                result.WarningCode = -10001;
                result.WarningText = (DataBase.Token("PAR_ChangeToSI", Options.Lang) + "<br>");
            }
            if ((Input.CalcMethod == enCalcMethod.IPLV) && (Options.UnitSystem == enUnitSystem.SI))
            {
                result.WarningCode = -10002;
                result.WarningText = (DataBase.Token("PAR_ChangeToIP", Options.Lang) + "<br>");
            }
            // reset forces the fallback even when the stored method matched.
            if ((result.NewItemIndex < 0) || reset)
            {
                result.NewItemIndex = lastCountItemIndex;
                result.WarningAutoChange = true;
            }
            return result;
        }

        //---------------------------------------------------------------------
        protected virtual void GetUsageTypeList_Fill(GetUsageTypeListResult result, enUsageType utype, ref int curridx)
        {
            curridx++;
            GetUsageTypeListResult.usagetypedata utdata;
            utdata.text = DataBase.Token("SEL_UsageType_" + utype.ToString(), Options.Lang);
            utdata.type = utype;

            result.Data.Add(utdata);
            if (Input.UsageType == utdata.type) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetUsageTypeListResult GetUsageTypeList(bool reset = true)
        {
            // The base version returns a result without items.
            return new GetUsageTypeListResult();
        }

        //---------------------------------------------------------------------
        protected virtual void GetCapacityRegulationList_Fill(GetCapacityRegulationListResult result, float crstep, ref int curridx)
        {
            curridx++;

            GetCapacityRegulationListResult.capregdata crdata;
            // The text is crstep.ToString() plus "%", so 50 gives "50%". Matching compares the
            // float exactly with Input.CapReg.
            crdata.text = crstep.ToString() + "%";
            crdata.value = crstep;

            result.Data.Add(crdata);
            if (Input.CapReg == crdata.value) result.NewItemIndex = curridx;
        }

        //---------------------------------------------------------------------
        public virtual GetCapacityRegulationListResult GetCapacityRegulationList()
        {
            // The base version returns a result without items.
            return new GetCapacityRegulationListResult();
        }

        //---------------------------------------------------------------------
        public virtual CheckResult GetCapacityRadio(bool reset = true)
        {
            // The radio is always visible and enabled; its checked state mirrors Flags_PreselCapa.
            CheckResult result = new CheckResult();
            result.Visible = true;
            result.Enabled = true;
            result.Value = Input.Flags_PreselCapa;

            return result;
        }

        //---------------------------------------------------------------------
        protected virtual void GetEdit_CheckMinMax(EditResult result, ref bool reset, double chkvalue)
        {
            // The value is checked only while reset is still false. A value outside [Min, Max]
            // sets reset through the ref parameter and flags the automatic change; for example,
            // 12000 against 0 to 10000 does this. The caller then decides whether to refill.
            if (!reset)
            {
                if ((chkvalue < result.Min) || (chkvalue > result.Max))
                {
                    reset = true;
                    result.WarningAutoChange = true;
                }
            }
        }

        //---------------------------------------------------------------------
        protected virtual void GetEdit_Fill(EditResult result, double valueSI, double valueIP)
        {
            // The SI or IP value is chosen by Input.Flags_IPUnits.
            if (!Input.Flags_IPUnits)
            {
                result.Value = valueSI;
            }
            else
            {
                result.Value = valueIP;
            }
        }

        //---------------------------------------------------------------------
        public virtual EditResult GetWaterConcEdit(bool reset = true)
        {
            // The base version returns an EditResult without values set.
            return new EditResult();
        }

        //---------------------------------------------------------------------
        public virtual double GetCapacityEdit_CapaSI()
        {
            // This is the default SI capacity used when the capacity edit is reset;
            // GetCapacityEdit reads it through this virtual method.
            return 50;
        }

        //---------------------------------------------------------------------
        public virtual double GetCapacityEdit_CapaIP()
        {
            // This is the default IP capacity, the counterpart of GetCapacityEdit_CapaSI.
            return 200;
        }

        //---------------------------------------------------------------------
        public virtual EditResult GetCapacityEdit(bool reset = true)
        {
            EditResult result = new EditResult();

            result.Min = 0;
            result.Max = 10000;
            // The field is editable only when capacity is preselected.
            result.Enabled = Input.Flags_PreselCapa;
            result.Unit = Units(enUnits.Q);
            // reset loads the default for the current unit system; otherwise the stored capacity
            // is shown.
            if (reset)
            {
                GetEdit_Fill(result, GetCapacityEdit_CapaSI(), GetCapacityEdit_CapaIP());
            }
            else
            {
                result.Value = Input.Capacity;
            }
            // With preselected capacity, the stored value is validated: a value out of range or
            // exactly 0 forces the default. For example, in SI with Capacity 0 and reset false, 0
            // lies within 0 to 10000 so no warning is set, but the zero check still replaces it
            // with 50.
            if (Input.Flags_PreselCapa)
            {
                GetEdit_CheckMinMax(result, ref reset, Input.Capacity);
                // Unlike an out-of-range value, the zero check does not set WarningAutoChange.
                if (Input.Capacity == 0) reset = true;
                if (reset) GetEdit_Fill(result, GetCapacityEdit_CapaSI(), GetCapacityEdit_CapaIP());
                // Text is filled only in this branch.
                result.Text = Dbl2Str(result.Value, -1, true);
            }
            // The value is always written back, so a reset without preselected capacity also
            // replaces Input.Capacity with the default.
            Input.Capacity = result.Value;
            return result;
        }

        //---------------------------------------------------------------------
        public virtual EditResult GetTemp0Edit(bool reset = true)
        {
            // The base version returns an EditResult without values set.
            return new EditResult();
        }

        //---------------------------------------------------------------------
        public virtual EditResult GetTempCondEdit(bool reset = true)
        {
            // The base version returns an EditResult without values set.
            return new EditResult();
        }
    }
}
