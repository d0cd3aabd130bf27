/*
 * Builds module-specific calculation objects and turns their state into DTOs for a web client.
 * CreateCalc picks the calculation class, GetUILogic restores input and output from the session
 * and wires the UI logic, and CalculationHandler applies updates and writes the input back.
 * CreateControlsResponse groups the visible inputs under headings and gathers the image, schema,
 * limit and diagram URLs, tabs, buttons and modules. GenerateResultsOutputDto recalculates
 * (outside accessory mode) and filters the result matrix for display. The session keys
 * "CalcInput", "CalcOutput", "User", "LimitDto" and "AccessoryUpdates" carry state between calls,
 * so what GetUILogic restores depends on earlier writes by CalculationHandler,
 * UpdateCalcResultList and GetLimitsUrlForACP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using API.DTOs;
using API.IServices;
using API.Utils;
using Tordalio;
using Microsoft.AspNetCore.Http;
using Microsoft.ApplicationInsights;
using System.Web;
using System.Globalization;
using System.Data;

namespace API.Services
{
    /// <summary>
    /// Holds no state besides the four injected services, so all state between calls lives in the
    /// session or in the calculation objects passed in.
    /// </summary>
    public class CalculationService : ICalculationService
    {
        /// <summary>
        /// Reads and writes the session entries that let a later request rebuild the calculation
        /// made by an earlier one.
        /// </summary>
        private readonly ISessionService _sessionService;
        /// <summary>
        /// Handed to every calculation object CreateCalc builds, and used to time Calculate,
        /// UpdateAll and result matrix work.
        /// </summary>
        private readonly TelemetryClient _telemetryClient;
        /// <summary>
        /// Used only when GetUILogic switches a calculation into accessory mode.
        /// </summary>
        private readonly IAccessoryService _accessoryService;
        /// <summary>
        /// Supplies the module list for the user in CreateControlsResponse.
        /// </summary>
        private readonly IModuleService _moduleService;

        public CalculationService(ISessionService sessionService, TelemetryClient telemetryClient, IAccessoryService accessoryService, IModuleService moduleService)
        {
            _sessionService = sessionService;
            _telemetryClient = telemetryClient;
            _accessoryService = accessoryService;
            _moduleService = moduleService;
        }

        /// <summary>
        /// Returns a fresh calculation with its default input, stamped with cid; it loads nothing
        /// from the session, so GetUILogic calls SetInputDataObject on the result afterwards.
        /// </summary>
        public CalculationBase CreateCalc(UserData user, enModulID module, long cid)
        {
            // Unknown module ids fall back to the VELVORA calculation.
            CalculationBase currentCalculation =  module switch
            {
                enModulID.VELVORA => new CalculationVELVORA(user, _telemetryClient),
                enModulID.OHK => new CalculationOHK(user, _telemetryClient),
                enModulID.OHF => new CalculationOHF(user, _telemetryClient),
                enModulID.SHK => new CalculationSHK(user, _telemetryClient),
                enModulID.HS => new CalculationHS(user, _telemetryClient),
                enModulID.OS => new CalculationOS(user, _telemetryClient),
                enModulID.CS => new CalculationCS(user, _telemetryClient),
                enModulID.ESC => new CalculationESC(user, _telemetryClient),
                enModulID.LH => new CalculationLH(user, _telemetryClient),
                enModulID.LSH => new CalculationLSH(user, _telemetryClient),
                enModulID.WV => new CalculationWV(user, _telemetryClient),
                enModulID.CO2 => new CalculationCO2(user, _telemetryClient),
                enModulID.ACP => new CalculationACP(user, _telemetryClient),
                enModulID.SQD => new CalculationSQD(user, _telemetryClient),
                _ => new CalculationVELVORA(user, _telemetryClient)
            };

            // CalcID is embedded in the schema, CO2, seasonal, limit and LOT URLs built later, so
            // those URLs carry whatever id is set here.
            currentCalculation.CalcID = cid;

            return currentCalculation;
        }

        /// <summary>
        /// Produces the schema image URL in one of two formats: an encoded key/value query for CO2,
        /// or an encoded point list plus file name for every other module.
        /// </summary>
        public string GetSchemaUrl(CalculationBase currentCallculation)
        {
            // The CO2 branch does not use GetSchemaDrawingData; it sends only the calculation id
            // and a fixed size.
            if (currentCallculation.Input.ModulID == enModulID.CO2)
            {
                var schemaUrl = new UriBuilder(UrlHelper.SchemaUrl);

                // Fixed width and height sent as "w" and "h" for the CO2 schema.
                var schemaW = 330; var schemaH = 340;

                        // "x" carries the current time in milliseconds from Helpers.DateTimeNowMs,
                        // so two calls made at different moments yield different URLs.
                        var schemaQuery = new Dictionary<string, string>
                        {
                            { "t", "co2" },
                            { "cid", currentCallculation.CalcID.ToString() },
                            { "w", schemaW.ToString() },
                            { "h", schemaH.ToString() },
                            { "x", Helpers.DateTimeNowMs.ToString() }
                        };
                // The built query is UTF-8 encoded and then Base64 encoded, so everything after
                // the "?" is a single token with no visible key=value pairs.
                string schemaBuildQuery = Helpers.BuildUrlQuery(schemaUrl, schemaQuery);
                byte[] toEncodeAsBytes = Encoding.UTF8.GetBytes(schemaBuildQuery);
                var schemaImgUrl = UrlHelper.SchemaUrl + "?" + Convert.ToBase64String(toEncodeAsBytes);

                return schemaImgUrl;
            }
            else
            {
                // Non-CO2 modules take their points and file name from the calculation's own
                // schema drawing data.
                SchemaDrawingDataResult drawingData = currentCallculation.GetSchemaDrawingData();
                string pointstring = string.Empty;
                string filename = drawingData.FileName;
                // Points are joined as "x;y;text" entries separated by "|"; for example points
                // (10, 20, "A") and (30, 40, "B") give "10;20;A|30;40;B" before encoding.
                foreach (var pts in drawingData.Point)
                {
                    // The separator is added only before the second and later entries, so there is
                    // no leading "|", and an empty point list leaves an empty string.
                    if (pointstring != "")
                        pointstring += "|";
                    pointstring += pts.x.ToString() + ";" + pts.y.ToString() + ";" + pts.text;
                }
                // The joined string is Base64 encoded, so its ";" and "|" separators reach the URL
                // as part of one token passed as "type".
                pointstring = Helpers.Base64Encode(pointstring);
                string schemaImgUrl = UrlHelper.SchemaUrl + "?type=" + pointstring + "&fileName=" + filename;

                return schemaImgUrl;
            }
        }

        /// <summary>
        /// Builds the full page response: visible input controls grouped under headings, the image,
        /// schema, limit and diagram URLs, tabs, action buttons and module list for the current
        /// calculation.
        /// </summary>
        public async Task<CalculationDto> CreateControlsResponse(CalculationHandlerDto calculationHandlerDto)
        {
            // Decimal character chosen from the calculation options against the current culture;
            // used below to rewrite double field values.
            string selectedDecimalChar = calculationHandlerDto.UILogic.Calculation.Options.GetDecimalChar(CultureInfo.CurrentCulture);
            // For CO2 the control list is later reshaped into a different column layout.
            bool isHypoCommModule = calculationHandlerDto.UILogic.Calculation.Input.ModulID == enModulID.CO2;

            // Select with an index, so each DTO's ElementId is its position among the visible
            // inputs, not the element's own id; that id only survives as ElementName.
            List<InputElementsDto> controls = calculationHandlerDto.UILogic.GetVisibleInputElements().Select((visibleInput, visibleInputId) =>
            {
                string inputType = visibleInput.Type.ToString();
                ActionButtonDto primaryActionButton = visibleInput.ActionButton1.GetActionButton(inputType);
                ActionButtonDto secondaryActionButton = visibleInput.ActionButton2.GetActionButton(inputType);
                // The element id is cast to InputID and its name kept; the CO2 branch below finds
                // the operational-limits control by this name.
                string inputName = ((Tordalio.UILogicBase.InputID)visibleInput.ElementId).ToString();

                return new InputElementsDto
                {
                    ElementId = visibleInputId,
                    ElementName = inputName,
                    IsVisible = visibleInput.IsVisible,
                    ValidationFailed = visibleInput.ValidationFailed,
                    Type = inputType,
                    PrimaryActionButton = primaryActionButton,
                    SecondaryActionButton = secondaryActionButton,
                    Fields = visibleInput.Fields.Select((field, fieldIdx) =>
                    {
                        // Field ids combine the element position and the field position, for
                        // example "3_2" for the third field of the fourth visible input.
                        string fieldId = $"{visibleInputId}_{fieldIdx}";
                        FieldsDto fieldDto = field.GetFieldPropertiesByInputType(fieldId);

                        // ElementAtOrDefault returns null past either end, so the first field has
                        // no previous field and the last has no following one.
                        InputField followingField = visibleInput.Fields.ElementAtOrDefault(fieldIdx + 1);
                        InputField previousField = visibleInput.Fields.ElementAtOrDefault(fieldIdx - 1);

                        // A null field at an even position becomes a null entry in Fields; at an
                        // odd position it becomes a LABEL. Null entries stay in the list, which is
                        // why later code reads fields with "?.".
                        if (field == null)
                        {
                            if (fieldIdx % 2 == 0)
                            {
                                return null;
                            }
                            fieldDto.Type = InputFieldType.LABEL.ToString();
                        }
                        // Only DOUBLE fields holding a non-NaN value get their text rewritten with
                        // the selected decimal character; NaN keeps whatever
                        // GetFieldPropertiesByInputType produced.
                        if (field != null && field.Type == InputFieldType.DOUBLE && field.Value != null && !double.IsNaN((double)field.Value))
                        {
                            fieldDto.Value = Tordalio.Utils.ChangeDecimalSeparator(field.ToString(), selectedDecimalChar);
                        }
                        // A VALUE field right after a DOUBLE is used as that DOUBLE's unit.
                        if (field != null && field.Type == InputFieldType.DOUBLE && followingField != null && followingField.Type == InputFieldType.VALUE)
                        {
                            fieldDto.Unit = followingField.Value.ToString();
                        }
                        // The VALUE field already used as a unit is replaced by null; for fields
                        // [DOUBLE 12.5, VALUE "K"] the first gets Unit "K" and the second becomes
                        // null.
                        if (previousField != null && previousField.Type == InputFieldType.DOUBLE && field != null && field.Type == InputFieldType.VALUE) //readonly TB unit
                        {
                            return null;
                        }

                        return fieldDto;
                    }).ToList()
                };
            }).ToList();

            // CO2 controls are reshaped after building: the operational-limits control gets an
            // extra leading column, and COMBOBOX and IPWD controls are padded to a fixed field
            // count.
            if (isHypoCommModule) //mapping fields to HypoMod control layout
            {
                var operationalLimitsCtrl = controls?.FirstOrDefault(x => x.ElementName == UILogicBase.InputID.CO2_PAR_OPLIMIT.ToString());

                // Its VALUE fields become disabled, visible TEXT fields showing their value, and
                // an empty VALUE field is then inserted at index 0, shifting every field right by
                // one; ids of shifted fields are not renumbered.
                if (operationalLimitsCtrl != null) // insert empty column at the beginning
                {
                    operationalLimitsCtrl.Fields.ForEach(x =>
                    {
                        if (x?.Type == InputFieldType.VALUE.ToString())
                        {
                            x.Type = InputFieldType.TEXT.ToString();
                            x.Enabled = false;
                            x.Visible = true;
                            x.Text = x.Value?.ToString();
                        }
                    });
                    operationalLimitsCtrl.Fields.Insert(0, new FieldsDto { Type = InputFieldType.VALUE.ToString(), Visible = true, Value = string.Empty });
                }

                // COMBOBOX and IPWD controls are padded up to nine fields. A control with 3 fields
                // gains a LABEL at 3, null at 4, LABEL at 5, and so on until it holds 9; controls
                // already at 9 or more are unchanged.
                int numOfFieldsForSpecificInputTypes = 9;
                controls?.ForEach(control =>
                {
                    if (control.Type == InputElementType.COMBOBOX.ToString() || control.Type == InputElementType.IPWD.ToString())
                    {
                        for (int i = 1; i < numOfFieldsForSpecificInputTypes; i++)
                        {
                            var field = control.Fields.ElementAtOrDefault(i);
                            // A new entry is appended only when the list is no longer than i, so
                            // each missing slot is filled in order; odd slots get a LABEL with an
                            // id, even slots a null.
                            if (field == null && control.Fields.Count <= i)
                            {
                                if (i % 2 == 0)
                                {
                                    control.Fields.Add(null);
                                    continue;
                                }
                                control.Fields.Add(new FieldsDto { Id = $"{control.ElementId}_{i}", Type = InputFieldType.LABEL.ToString() });
                            }
                        }
                    }
                });
            }

            // The seasonal diagram URL is built only in EER mode; otherwise it stays null.
            string seasonalCalcImgUrl = null;
            if (calculationHandlerDto.UILogic.Calculation.Input.ModeEER)
            {
                seasonalCalcImgUrl = GetSeasonalCalculationDiagramUrl(calculationHandlerDto.UILogic.Calculation);
            }

            // Null for non-CO2 calculations, per ShowPHDiagrLegendTable.
            List<PhLegendDto> phLegend = ShowPHDiagrLegendTable(calculationHandlerDto.UILogic.Calculation);

            // Null unless the module is ACP; for ACP this also writes the limit DTOs and the input
            // to the session.
            var limitsUrl = await GetLimitsUrlForACP(calculationHandlerDto.UILogic.Calculation);

            string productImgUrl = null;
            string phDiagramImgUrl = null;
            string heatRecovery = null;

            // CO2 gets a ph diagram, plus a heat-recovery diagram when GetCo2HeatRecovery(0) is
            // true; product images are built only for other modules.
            if (calculationHandlerDto.UILogic.Calculation.Input.ModulID == enModulID.CO2)
            {
                phDiagramImgUrl = GetCO2ImgUrl(calculationHandlerDto.UILogic.Calculation, "ph");

                if (calculationHandlerDto.UILogic.Calculation.Input.GetCo2HeatRecovery(0))
                {
                    heatRecovery = GetCO2ImgUrl(calculationHandlerDto.UILogic.Calculation, "hr");
                }
            }
            else
            {
                productImgUrl = GetProductImgUrl(calculationHandlerDto.UILogic.Calculation);
            }

            List<TabDto> tabs = GetModuleTabs(calculationHandlerDto.UILogic.Calculation);
            List<ActionButton> actionButtons = GetActionButtons(calculationHandlerDto.UILogic.Calculation);
            ModulesDto modules = _moduleService.GetModules(calculationHandlerDto.UILogic.Calculation.User);

            // Controls starts empty and is filled below with heading nodes rather than the flat
            // list.
            var calculationDto = new CalculationDto
            {
                Controls = new List<InputElementsDto>(),
                Input = calculationHandlerDto.UILogic.InputData,
                ImageUrl = productImgUrl,
                SchemaUrl = GetSchemaUrl(calculationHandlerDto.UILogic.Calculation),
                LimitsUrl = limitsUrl,
                LogPhUrl = phDiagramImgUrl,
                HeatRecUrl = heatRecovery,
                SeasonalCalcImgUrl = seasonalCalcImgUrl,
                ActionButtons = actionButtons,
                PhLegend = phLegend,
                Tabs = tabs,
                Modules = modules
            };

            // Groups the flat list under headings. A root NODETYPE node collects controls before
            // the first heading; each heading becomes the new parent, and the previous parent is
            // added only if visible with at least one child. [A, H1, B, C, H2] gives root{A},
            // H1{B, C}, H2{}.
            if (controls != null)
            {
                InputElementsDto parent = new InputElementsDto
                {
                    IsVisible = true,
                    Type = InputElementType.NODETYPE.ToString()
                };
                foreach (InputElementsDto ctrl in controls)
                {
                    // parent; children => parent is either the last control in the list which is not a child OR a preceeding heading (if not invisible!)
                    if (ctrl.Type != InputElementType.NODETYPE.ToString())
                    {
                        parent.Children.Add(ctrl);
                    }
                    else // the current control is a heading
                    {
                        // An invisible heading or one with no children is dropped along with its
                        // subtree, and the root is dropped when the list starts with a heading.
                        if (parent.IsVisible && parent.Children.Count > 0)
                        {
                            calculationDto.Controls?.Add(parent);
                        }
                        parent = ctrl;
                    }
                }
                // The last parent is added with no visibility or child check, so a trailing empty
                // or invisible heading still appears.
                calculationDto.Controls?.Add(parent);
            }
            return calculationDto;
        }

        /// <summary>
        /// Builds seven tabs in fixed order with translated names, then hides or disables some per
        /// module.
        /// </summary>
        public List<TabDto> GetModuleTabs(CalculationBase calc)
        {
            UserData user = calc.User;
            enLanguage lang = calc.Options.Lang;

            string resultsTabName = DataBase.Token("PAR_Res", lang);
            string limitsTabName = DataBase.Token("WEB_Limits", lang);
            string technicalTabName = DataBase.Token("Dat_TDat", lang);
            string dimensionsTabName = DataBase.Token("WEB_Dimensions", lang);
            string informationTabName = DataBase.Token("PAR_InfoTitle", lang);
            string accTabName = DataBase.Token("Acc_Acc", lang);
            string documentationTabName = DataBase.Token("PAR_Doku", lang);

            List<TabDto> tabs = new List<TabDto>
            {
                new TabDto("results", resultsTabName),
                new TabDto("limits", limitsTabName),
                new TabDto("techData", technicalTabName),
                new TabDto("dimensions", dimensionsTabName),
                new TabDto("accessories", accTabName), 
                new TabDto("information", informationTabName),
                new TabDto("documentation", documentationTabName)
            };

            // WV and SQD hide the limits tab; SQD also hides the information tab.
            bool isWvOrSqd = calc.Input.ModulID == enModulID.WV || calc.Input.ModulID == enModulID.SQD;
            if (isWvOrSqd)
            {
                TabDto limitsTab = tabs.First(x => x.Name == limitsTabName);
                limitsTab.Visible = false;
            }

            if (calc.Input.ModulID == enModulID.SQD)
            {
                TabDto informationTab = tabs.First(x => x.Name == informationTabName);
                informationTab.Visible = false;
            }

            // OHF, ESC, LH, WV, SQD and ACP get the second accessories tooltip; all other modules
            // get the first.
            bool specialModulesWithSpecialAccessoriesTabtoolTip = calc.Input.ModulID == enModulID.OHF
                            || calc.Input.ModulID == enModulID.ESC
                            || calc.Input.ModulID == enModulID.LH
                            || calc.Input.ModulID == enModulID.LSH
                            || calc.Input.ModulID == enModulID.WV
                            || calc.Input.ModulID == enModulID.SQD
                            || calc.Input.ModulID == enModulID.ACP;

            TabDto accTab = tabs.First(x => x.Name == accTabName);
            accTab.ToolTip = DataBase.Token(specialModulesWithSpecialAccessoriesTabtoolTip ? "Acc_TabToolTip2" : "Acc_TabToolTip1", lang);
            // The accessories tab follows the calculation's icon status, but LH always disables it
            // afterwards.
            accTab.Enabled = calc.GetIconEnabledStatus(enIcon.fmAccessories, user);

            if (calc.Input.ModulID == enModulID.LH)
            {
                accTab.Enabled = false;
            }

            return tabs;
        }
        /// <summary>
        /// Only ACP calculations get a limits URL here; every other module returns null without
        /// touching the session.
        /// </summary>
        private async Task<string> GetLimitsUrlForACP(CalculationBase calc)
        {
            if (calc.Input.ModulID != enModulID.ACP)
            {
                return null;
            }

            // A non-numeric or missing drawing text leaves selectedDraw at 0, and because 0 is
            // passed as a value it overrides the stored drawing selection.
            int.TryParse(calc.Input.TechData_SelectedDraw, out int selectedDraw);

            // GenerateLimitDtos writes the chosen type and drawing back into calc.Input, so the
            // input stored next already includes them.
            List<LimitDto> limitDtos =  GenerateLimitDtos(
                    calc: calc, 
                    co2step: calc.Input.DiffComprTypes_CO2Step, 
                    comprName: calc.Input.TechData_SelectedType, 
                    drawingVal: selectedDraw
                );

            // Limit DTOs and the updated input are stored together so a later request can reuse
            // them.
            await _sessionService.SetSessionDataAsync("LimitDto", limitDtos);
            await _sessionService.SetSessionDataAsync("CalcInput", calc.Input);

            // Only the first limit DTO's URL is used; it is null when the list is empty or no
            // drawing data existed.
            var result = limitDtos.FirstOrDefault()?.LimitDiagramUrl;

            if (result != null)
            {
                // The URL is split at "?" and its query reparsed so "w" and "h" become 448 and 250
                // while every other parameter is kept; the query is re-encoded by ToString.
                string[] firstHalf = result.Split("?");
                var parsedParams = HttpUtility.ParseQueryString(firstHalf[1]);
                parsedParams.Set("w", "448");
                parsedParams.Set("h", "250");
                result = firstHalf[0] + "?" + parsedParams.ToString();
            }

            return result;
        }

        /// <summary>
        /// Applies a type string chosen by the user. Its meaning depends on mode and module: an
        /// operating-point index in ACP mode, the full result type in SQD, and otherwise
        /// "type|extra|extra" pieces split at '|'.
        /// </summary>
        public void SelectSpecificCompressorOrUnit(string type, CalculationHandlerDto calculationHandlerDto)
        {
            CalculationBase calc = calculationHandlerDto.UILogic.Calculation;

            string[] typePieces = type.Split('|');

            // The previous compressor type is saved before any branch changes it.
            calc.Input.LastComprType = calc.Input.ComprType;

            // In ACP mode the first piece is an index into CalcResList; an unparsable or
            // out-of-range value falls back to 0, so "7" with three results selects result 0.
            if (calc.Input.ModeACP)
            {
                int.TryParse(typePieces[0], out int idxOpPointResult);
                if (calc.Output.CalcResList != null)
                {
                    if (idxOpPointResult < 0 || idxOpPointResult >= calc.Output.CalcResList.Count)
                    {
                        idxOpPointResult = 0;
                    }
                    var currentOpPoint = calc.Output.CalcResList[idxOpPointResult];
                    // Compressor count, type and per-compressor settings are copied from the
                    // chosen operating point; the type comes from its first configuration entry.
                    calc.Input.AcpCompressorCount = currentOpPoint.ACPData.o_NumCompressor;
                    calc.Input.ComprType = Converter.InternalComprName(currentOpPoint.ACPData.o_CompressorConfig[0].i_Compressor, calc.Input.ModulID, calc.Input.Refrigerant);

                    for (int i = 0; i < currentOpPoint.ACPData.o_CompressorConfig.Length; i++)
                    {
                        // The input arrays are indexed by configuration position, so they need at
                        // least as many slots as o_CompressorConfig has entries.
                        calc.Input.AcpMotorSetting[i] = (enAcpMotorSetting)currentOpPoint.ACPData.o_CompressorConfig[i].i_VSD;
                        calc.Input.AcpMotorSize[i] = 0;
                        // Speed is divided by 60, so 3000 becomes 50.0.
                        calc.Input.AcpCompressorFrequency[i] = currentOpPoint.ACPData.o_CompressorConfig[i].i_Speed / 60d;
                    }

                }
                // The preselection flag is cleared in ACP mode even when there is no result list.
                calc.Input.Flags_PreselCapa = false;
            }
            else
            {
                // For WV the second piece selects 4 passes only when it is exactly "4", otherwise
                // 2; a numeric third piece switches to VarioFlow with that limit, so "T|4|12.5"
                // gives 4 passes and 12.5.
                if(calc.Input.ModulID == enModulID.WV)
                {
                    if (typePieces.Length >= 2 && typePieces[1] == "4") // we recognise 2 or 4 passes
                    {
                        calc.Input.PassCount = 4;
                    }
                    else
                    {
                        calc.Input.PassCount = 2;
                    }

                    // double.TryParse uses the current culture here, so the decimal separator of
                    // the third piece must match it.
                    if (typePieces.Length >= 3 && double.TryParse(typePieces[2], out double waterOutTempLimit))
                    {
                        calc.Input.WaterOutTempVolMode = enWaterOutTempVolMode.VarioFlow;
                        calc.Input.WaterOutTempVol2 = waterOutTempLimit;
                    }
                }
                // For these modules and series a numeric second piece sets the motor frequency,
                // for example "X|60" gives 60; a non-numeric piece leaves the frequency unchanged.
                if (calc.Input.ModulID == enModulID.VELVORA || calc.Input.ModulID == enModulID.SHK || calc.Input.ModulID == enModulID.LH || calc.Input.ModulID == enModulID.HS || calc.Input.ModulID == enModulID.ESC || calc.Input.Series == enSeries.tVARIPACK || calc.Input.Series == enSeries.CV)
                {
                    if (typePieces.Length >= 2 && int.TryParse(typePieces[1], out int motorFrequency))
                    {
                        calc.Input.FCMotorFrequence = motorFrequency;
                    }
                }
                // SQD matches the whole type string against each result's ComprType and copies
                // that result's shell, tube, bundle, baffle and distributor values; the two "max"
                // flags are cleared even when nothing matches.
                if (calc.Input.ModulID == enModulID.SQD)
                {
                    OpPointResult match = calc.Output.CalcResList.FirstOrDefault(x => x.ComprType == type);
                    if (match != null)
                    {
                        calc.Input.ShellSize = match.ShellIde;
                        calc.Input.TubeLength = match.TubeLength;
                        calc.Input.BundleType = match.NRowsC;
                        calc.Input.NumberOfBaffle = match.Baffles;
                        calc.Input.Distributor = match.Dist;
                    }
                    calc.Input.MaxShellSizeOp = false;
                    calc.Input.MaxTubeLengthOp = false;
                }
                else
                {
                    // All non-SQD modules store the internal name derived from the first piece and
                    // clear the preselection flag.
                    calc.Input.ComprType = Converter.InternalComprName(typePieces[0], calc.Input.ModulID, calc.Input.Refrigerant);
                    calc.Input.Flags_PreselCapa = false;
                }
            }

            // Every selection resets accessory settings and refreshes the UI logic afterwards.
            calc.ResetAccessorySettings();
            calculationHandlerDto.UILogic.UpdateAll();
        }

        /// <summary>
        /// Returns eight buttons in fixed order: refresh, new, save, open, print, info, seasonal,
        /// LOT.
        /// </summary>
        public List<ActionButton> GetActionButtons(CalculationBase calc)
        {
            UserData user = calc.User;
            enLanguage lang = calc.Options.Lang;

            var btnRefresh = new ActionButton()
            {
                ToolTip = DataBase.Token("WEB_Calculate", lang),
                ImageUrl = UrlHelper.BaseUrl + "img/ico_calculate.png"
            };

            var btnNew = new ActionButton()
            {
                ToolTip = DataBase.Token("PAR_mProjNew", lang),
                ImageUrl = UrlHelper.BaseUrl + "img/ico_new.png"
            };

            var btnProjectSave = new ActionButton()
            {
                ToolTip = DataBase.Token("PAR_mProjSave", lang),
                ImageUrl = UrlHelper.BaseUrl + "img/ico_save.png"
            };

            var btnProjectOpen = new ActionButton()
            {
                ToolTip = DataBase.Token("PAR_mProjOpen", lang),
                ImageUrl = UrlHelper.BaseUrl + "img/ico_open.png"
            };

            var btnPrint = new ActionButton()
            {
                ToolTip = DataBase.Token("Drk_OutputPDF", lang),
                ImageUrl = UrlHelper.BaseUrl + "img/ico_pdf.png"
            };

            var btnInfo = new ActionButton()
            {
                ToolTip = DataBase.Token("PAR_Title", lang),
                ImageUrl = UrlHelper.BaseUrl + "img/ico_par.png"
            };

            var btnSeasonal = new ActionButton()
            {
                ToolTip = DataBase.Token("WEB_SeasonalIcon", lang),
                ImageUrl = UrlHelper.BaseUrl + "img/ico_eer.png"
            };

            // The LOT button's value is a download URL carrying the calculation id.
            var btnLOT = new ActionButton()
            {
                ToolTip = DataBase.Token("LOT_Sheet", lang),
                ImageUrl = UrlHelper.BaseUrl + "img/ico_lot.png",
                Value = UrlHelper.DownloadUrl + "?cid=" + calc.CalcID.ToString() + "&cont=lot"
            };

            btnRefresh.Enabled = calc.GetIconEnabledStatus(enIcon.fmRefresh, user);
            btnProjectSave.Enabled = true;
            btnProjectOpen.Enabled = true;
            btnInfo.Enabled = calc.GetIconEnabledStatus(enIcon.fmHints, user);
            btnSeasonal.Enabled = calc.GetIconEnabledStatus(enIcon.fmSeasonalCalculation, user);

            // LOT is offered only for LH, enabled by icon status there, and LH also disables info;
            // for all other modules LOT is hidden and disabled.
            if (calc.Input.ModulID == enModulID.LH)
            {
                btnLOT.Enabled = calc.GetIconEnabledStatus(enIcon.fmLOT, user);
                btnInfo.Enabled = false;
            }
            else
            {
                btnLOT.Enabled = btnLOT.Visible = false;
            }

            // Print is enabled for every module except SQD, where it needs exactly one entry in
            // DiffComprTypes.
            btnPrint.Enabled = !(calc.Input.ModulID == enModulID.SQD) || calc.Output.DiffComprTypes.Count == 1;

            return new List<ActionButton>() { btnRefresh, btnNew, btnProjectSave, btnProjectOpen, btnPrint, btnInfo, btnSeasonal, btnLOT };
        }

        /// <summary>
        /// Awaits the optional update callback first, so the input and user written to the session
        /// include its changes; the output is not stored here.
        /// </summary>
        public async Task<CalculationHandlerDto> CalculationHandler(UILogicBase uiLogic, Func<UILogicBase, Task> updates = null)
        {
            if (updates != null)
            {
                await updates(uiLogic);
            }

            await _sessionService.SetSessionDataAsync("CalcInput", uiLogic.InputData);
            await _sessionService.SetSessionDataAsync("User", uiLogic.Calculation.User);

            return new CalculationHandlerDto(uiLogic);
        }

        /// <summary>
        /// Returns null when the calculation yields no product image name.
        /// </summary>
        public string GetProductImgUrl(CalculationBase calc)
        {
            string imageName = calc.GetProductImg(false, true);
            if (!string.IsNullOrEmpty(imageName))
            {
                return UrlHelper.BaseUrl + "img/products/" + imageName;
            }
            return null;
        }

        /// <summary>
        /// Builds a URL on LimitUrl with the given type ("ph" or "hr" from CreateControlsResponse),
        /// the calculation id and the current time in milliseconds.
        /// </summary>
        public string GetCO2ImgUrl(CalculationBase calc, string type)
        {
            var urlb = new UriBuilder(UrlHelper.LimitUrl);
            var query = new Dictionary<string, string>
            {
                { "t", type },
                { "cid", calc.CalcID.ToString() },
                { "x", Helpers.DateTimeNowMs.ToString() }
            };
            string q = Helpers.BuildUrlQuery(urlb, query);
            return $"{urlb}?{q}";
        }

        /// <summary>
        /// Builds the seasonal diagram URL with capacity and EER coefficient as whole hundredths.
        /// </summary>
        public string GetSeasonalCalculationDiagramUrl(CalculationBase calc)
        {

            int qo = 0, eer = 0;
            // Both stay 0 without output or results; otherwise the absolute value is scaled by 100
            // and truncated, so capacity -12.345 becomes 1234 and EER 3.217 becomes 321.
            if (calc.Output != null && calc.Output.CalcResList.Count > 0)
            {
                qo = (int)Math.Abs(calc.Output.CalcResList[0].Capacity * 100);
                eer = (int)Math.Abs(calc.Output.EERCoeff * 100);
            }
            var eerUrlb = new UriBuilder(UrlHelper.DiagramUrl);
            var eerQuery = new Dictionary<string, string>
            {
                { "t", "eer" },
                { "cid", calc.CalcID.ToString() },
                { "qo", qo.ToString() },
                { "eer", eer.ToString() },
                { "meth", calc.Input.CalcMethod.ToString() }
            };
            string eerUrlq = Helpers.BuildUrlQuery(eerUrlb, eerQuery);
            return $"{eerUrlb}{eerUrlq}";
        }

        /// <summary>
        /// Runs the calculation, and when AutomRecalcWithTypeSelection reports true, fixes the
        /// resulting type selection into the input and calculates a second time.
        /// </summary>
        private void Calculate_Click(UILogicBase uiLogic)
        {
            using (var e = _telemetryClient.StartOperation<Microsoft.ApplicationInsights.DataContracts.DependencyTelemetry>("Calculate_Click > uiLogic.Calculation.Calculate()"))
            {
                uiLogic.Calculation.Calculate();
            }
            if (uiLogic.Calculation.AutomRecalcWithTypeSelection())
            {
                if (uiLogic.Calculation.Input.ModulID == enModulID.CO2)
                {
                    InputElement el = uiLogic.Calculation.UILogic.FindElement((int)UILogicBase.InputID.CO2_COMP_LIST);
                    if (el != null)
                    {
                        // Rows 0 to 2 hold the types of circuits 1 to 3, row 3 holds ejector
                        // types; the column is ComprNo - 1, so ComprNo must lie between 1 and 10.
                        var comprTypeArr = new string[4, 10];
                        string[,] inputComprArr;
                        foreach (var res in uiLogic.Calculation.Output.CalcResList)
                        {
                            if (res.CircleNo == 1 && res.ComprNo > 0)
                            {
                                comprTypeArr[0, res.ComprNo - 1] = res.ComprTypeInt;
                                // Only compressor 1 of a circuit with a positive frequency sets
                                // that circuit's entry; the array is read, changed and assigned
                                // back so the property setter receives it.
                                if (res.ComprNo == 1 && res.FCFrequence > 0)
                                {
                                    int[] frequencies = uiLogic.Calculation.Input.FCMotorFrequAry;
                                    frequencies[0] = res.FCFrequence;
                                    uiLogic.Calculation.Input.FCMotorFrequAry = frequencies;
                                }
                            }

                            if (res.CircleNo == 2 && res.ComprNo > 0)
                            {
                                comprTypeArr[1, res.ComprNo - 1] = res.ComprTypeInt;
                                if (res.ComprNo == 1 && res.FCFrequence > 0)
                                {
                                    int[] frequencies = uiLogic.Calculation.Input.FCMotorFrequAry;
                                    frequencies[1] = res.FCFrequence;
                                    uiLogic.Calculation.Input.FCMotorFrequAry = frequencies;
                                }
                            }

                            if (res.CircleNo == 3 && res.ComprNo > 0)
                            {
                                comprTypeArr[2, res.ComprNo - 1] = res.ComprTypeInt;
                                if (res.ComprNo == 1 && res.FCFrequence > 0)
                                {
                                    int[] frequencies = uiLogic.Calculation.Input.FCMotorFrequAry;
                                    frequencies[2] = res.FCFrequence;
                                    uiLogic.Calculation.Input.FCMotorFrequAry = frequencies;
                                }
                            }
                        }

                        inputComprArr = uiLogic.Calculation.Input.ComprTypeArray;
                        // Ejector types come from the design result for the first NE ejectors when
                        // ejectors are enabled; every other slot keeps the current input value.
                        for (int i = 0; i < 10; i++)
                        {
                            //ejectors
                            if (uiLogic.Calculation.Input.CO2EjectorEnabled && uiLogic.Calculation.Output.Co2BoosterDesignRes != null && uiLogic.Calculation.Output.Co2BoosterDesignRes.o_EjectorData != null && i < uiLogic.Calculation.Output.Co2BoosterDesignRes.o_EjectorData.NE)
                            {
                                comprTypeArr[3, i] = uiLogic.Calculation.Output.Co2BoosterDesignRes.o_EjectorData.EjectorData[i].Typ;
                            }
                            else
                            {
                                comprTypeArr[3, i] = inputComprArr[3, i];
                            }
                        }

                        // The new table is stored and field 0 of the compressor list element set
                        // before UpdateAll, so the second Calculate runs on the fixed selection.
                        uiLogic.Calculation.Input.ComprTypeArray = comprTypeArr;
                        uiLogic.Calculation.Input.Flags_PreselCapa = false;
                        el.SetField(0, true);

                        using (var e = _telemetryClient.StartOperation<Microsoft.ApplicationInsights.DataContracts.DependencyTelemetry>("Calculate_Click > if > uiLogic.UpdateAll()"))
                        {
                            uiLogic.UpdateAll();
                        }

                        using (var e = _telemetryClient.StartOperation<Microsoft.ApplicationInsights.DataContracts.DependencyTelemetry>("Calculate_Click > if > uiLogic.Calculation.Calculate()"))
                        {
                            uiLogic.Calculation.Calculate();
                        }
                    }
                }
                else
                {
                    // Other modules set field 0 of the power consumption element and recalculate;
                    // if that element is not found, no second calculation runs.
                    InputElement el = uiLogic.FindElement((int)UILogicBase.InputID.OpPoint_PwrCons);
                    if (el != null)
                    {
                        el.SetField(0, true);

                        using (var e = _telemetryClient.StartOperation<Microsoft.ApplicationInsights.DataContracts.DependencyTelemetry>("Calculate_Click > else > uiLogic.UpdateAll()"))
                        {
                            uiLogic.UpdateAll();
                        }

                        using (var e = _telemetryClient.StartOperation<Microsoft.ApplicationInsights.DataContracts.DependencyTelemetry>("Calculate_Click > else > uiLogic.Calculation.Calculate()"))
                        {
                            uiLogic.Calculation.Calculate();
                        }
                    }
                }
                // Copied after any automatic recalculation; AddSingleLimitDiagram uses this value
                // to jump to the matching drawing and resets it to 0.
                uiLogic.Calculation.Input.LimitTrigger_CapReg = uiLogic.Calculation.Input.CapReg;
            }
        }

        /// <summary>
        /// Pads every non-empty row to the longest row length with blank cells copying the last
        /// cell's style, so rows of 3 and 5 cells both end with 5; empty rows stay empty and an
        /// empty matrix gives a maximum of 0.
        /// </summary>
        private void NormalizingResultsColumnsLength(List<List<ResultMatrixCell>> resultsOutputDtoMx)
        {
            //NORMALIZING ROW/COLUMNS
            var maxColumnPerRow = (resultsOutputDtoMx.Select(x => x.Count)).DefaultIfEmpty(0).Max();
            resultsOutputDtoMx.ForEach(x =>
            {
                if (x.Any() && x.Count < maxColumnPerRow)
                {
                    for (int i = x.Count; i < maxColumnPerRow; i++)
                    {
                        x.Add(new ResultMatrixCell() { Style = x[i - 1].Style });
                    }
                }
            });
        } 

        /// <summary>
        /// Recalculates unless in accessory mode, then collects hint and error texts and a
        /// filtered, padded result matrix for display.
        /// </summary>
        public ResultsOutputDto GenerateResultsOutputDto(UILogicBase uiLogic, string resultView = null)
        {
            ResultsOutputDto resultsOutputDto = new ResultsOutputDto()
            {
                HintHeader = DataBase.Token("GLOB_AddInfo", uiLogic.Calculation.Options.Lang)
            };
            var calc = uiLogic.Calculation;
            // Snapshot taken before recalculation; its ShowResultOpened flags drive which rows are
            // shown, and it may be written back to the output below.
            var calcResList = calc.Output.CalcResList.ToList(); //saving old copy in order to show '+/-' buttons

            if (!calc.Input.ModeACC)
            {
                using (var e = _telemetryClient.StartOperation<Microsoft.ApplicationInsights.DataContracts.DependencyTelemetry>("Calculate_Click"))
                {
                    Calculate_Click(uiLogic);
                }
            }

            // In PAR or EER mode outside accessory mode a missing view defaults to the overview.
            if (!calc.Input.ModeACC && (calc.Input.ModePAR || calc.Input.ModeEER) && string.IsNullOrEmpty(resultView))
                resultView = "RESOVW";

            // Only "RESOVW" and "RESDET" are applied; any other value leaves the output's view and
            // tab unchanged.
            if (!calc.Input.ModeACC && (calc.Input.ModePAR || calc.Input.ModeEER))
            {
                if (resultView == "RESOVW" || resultView == "RESDET")
                {
                    calc.Output.ResultView = resultView;
                    calc.Input.CurrTabView = enTabView.Put10Sch;
                }
            }

            // ACP calculations also rebuild the result matrix for either view, which is the only
            // place this method calls GetResultMatrix.
            if (calc.InheritedModule == enModulID.ACP)
            {
                if (resultView == "RESOVW" || resultView == "RESDET")
                {
                    calc.Output.ResultView = resultView;
                    calc.Input.CurrTabView = enTabView.Put10Sch;
                    using (var e = _telemetryClient.StartOperation<Microsoft.ApplicationInsights.DataContracts.DependencyTelemetry>("GetResultMatrix"))
                    {
                        calc.GetResultMatrix();
                    }
                }
            }

            // Accessory mode shows the accessory hints; otherwise the first result's hints and
            // norms, the output's norm texts and, when flagged, non-fatal errors, in that order.
            resultsOutputDto.NormTxt = new List<string>();
            if (calc.Input.ModeACC)
            {
                resultsOutputDto.NormTxt.AddRange(calc.Output.AccRes.HintText);
            }
            else if (calc.Output.CalcResList.Count > 0)
            {
                resultsOutputDto.NormTxt.AddRange(calc.Output.CalcResList.First().HintTxt);
                resultsOutputDto.NormTxt.AddRange(calc.Output.CalcResList.First().NormTxt);
                resultsOutputDto.NormTxt.AddRange(calc.Output.NormTxt);
                if (calc.Output.NonFatalError)
                {
                    resultsOutputDto.NormTxt.AddRange(calc.Output.NonFatalErrorTxt);
                }
            }

            resultsOutputDto.FatalErrorTxt = new List<string>();

            if (calc.Input.ModeACC)
            {
                // A failed liquid temperature check returns at once with error -49 and its
                // message, skipping the result matrix.
                if (!calc.CheckTempLiquWCC(out string fmt))
                {
                    resultsOutputDto.FatalErrorNr = -49;
                    resultsOutputDto.FatalErrorTxt.Add(DataBase.Token("Err_49", calc.Options.Lang) + ": " + fmt + " [49]");
                    return resultsOutputDto;
                }
                resultsOutputDto.FatalErrorNr = calc.Output.AccRes.Error;
                resultsOutputDto.FatalErrorTxt.Add(calc.Output.AccRes.ErrorText);
            }
            else
            {
                resultsOutputDto.FatalErrorNr = calc.Output.FatalErrorNr;
                resultsOutputDto.FatalErrorTxt.Add(calc.Output.FatalErrorTxt);
            }
            // Operating points are read from index 1; each non-zero error appends its text and
            // overwrites FatalErrorNr, so the last failing point's number is reported.
            for (int i = 1; i < calc.Output.FatalErrorTxtOpPoint.Count; i++)
            {
                if (calc.Output.FatalErrorNrOpPoint[i] != 0)
                {
                    resultsOutputDto.FatalErrorNr = calc.Output.FatalErrorNrOpPoint[i];
                    resultsOutputDto.FatalErrorTxt.Add(calc.Output.FatalErrorTxtOpPoint[i]);
                }
            }

            // Every error text gets the selected decimal character, matching the field values
            // built in CreateControlsResponse.
            string decimalCharSeparator = uiLogic.Calculation.Options.GetDecimalChar(CultureInfo.CurrentCulture);
            resultsOutputDto.FatalErrorTxt = resultsOutputDto.FatalErrorTxt.Select(x => Tordalio.Utils.ChangeDecimalSeparator(x, decimalCharSeparator))
                .ToList();

            if (calc?.Output != null)
            {
                // Set when any matrix cell marks a type selection, which later fills the previous
                // and next compressor names.
                bool isShelltubeCheckingTyp = false;
                if (calc.Input.ModePAR || calc.Input.ModeEER || calc.Input.ModulID == enModulID.CO2)
                {
                    // The info block exists only when the detail matrix has rows and accessory
                    // mode is off; non-CO2 modules also get overview and detail tabs.
                    if (calc.Output.ResMatrix.Mx.Count > 0 && !calc.Input.ModeACC)
                    {
                        resultsOutputDto.ResultInfo = new ResultInfo();
                        if (calc.Input.ModulID != enModulID.CO2)
                        {
                            resultsOutputDto.ResultInfo.Tabs = new List<ParallelCompoundTab>()
                            {
                                new ParallelCompoundTab(){ Label = DataBase.Token("PARACC_Overv", calc.Options.Lang), Value = "RESOVW" },
                                new ParallelCompoundTab(){ Label = DataBase.Token("GLOB_Detail", calc.Options.Lang), Value = "RESDET" }
                            };
                        }
                        string legendEERCoeff = calc.Input.CalcMethod.ToString() + " " + DataBase.Token("WEB_LegendEERCoeff", calc.Options.Lang);
                        resultsOutputDto.ResultInfo.Table = new List<ParallelCompoundTableField>();
                        // A coefficient row is added for the four seasonal methods listed, a total
                        // COP row for CO2, and an annual power row for SCOP in EER mode.
                        if (calc.Input.ModeEER || calc.Input.ModulID == enModulID.CO2)
                        {
                            List<enCalcMethod> enCalcMethods = new List<enCalcMethod>() { enCalcMethod.PAR_COP15, enCalcMethod.PAR_COP50, enCalcMethod.PAR_SEPR, enCalcMethod.PAR_SCOP };
                            if (enCalcMethods.Contains(calc.Input.CalcMethod))
                            {
                                resultsOutputDto.ResultInfo.Table.Add(new ParallelCompoundTableField() { AltTxt = legendEERCoeff, Key = calc.Input.CalcMethod.ToString(), Value = calc.Output.EERCoeff_s });
                            }

                            if (calc.Input.ModulID == enModulID.CO2)
                            {
                                resultsOutputDto.ResultInfo.Table.Add(new ParallelCompoundTableField() { AltTxt = legendEERCoeff, Key = DataBase.Token("GLOB_COP_total", calc.Options.Lang), Value = calc.Output.EERCoeff_s });
                            }
                        }
                        if (calc.Input.ModeEER && calc.Input.CalcMethod == enCalcMethod.PAR_SCOP)
                        {
                            resultsOutputDto.ResultInfo.Table.Add(new ParallelCompoundTableField() { AltTxt = DataBase.Token("WEB_LegendWAnnual", calc.Options.Lang), Key = "W<sub>annual</sub>", Value = calc.Output.AnnualPowerConsum_s });
                        }
                    }
                }

                //FILLING THE MX
                using (var e = _telemetryClient.StartOperation<Microsoft.ApplicationInsights.DataContracts.DependencyTelemetry>("Filling The Mx Matrix"))
                {
                    List<List<ResultMatrixCell>> mx = null;
                    // && binds tighter than ||: the overview matrix is used for "RESOVW" outside
                    // ACP mode, or for an empty view in PAR or EER mode outside accessory mode;
                    // every other case uses the detail matrix with collapse handling.
                    if (calc.Output.ResultView == "RESOVW" && !calc.Input.ModeACP || string.IsNullOrEmpty(calc.Output.ResultView) && (calc.Input.ModePAR || calc.Input.ModeEER) && !calc.Input.ModeACC)
                    {
                        mx = calc.Output.ResMatrixOvw.Mx.Select(row => row.ToList()).ToList();
                    }
                    else
                    {
                        // ToList copies each row, so removals touch only the copy, while the cells
                        // themselves are shared, so ButtonIcon, Link and Image changes below also
                        // reach the output's matrix.
                        mx = calc.Output.ResMatrix.Mx.Select(row => row.ToList()).ToList();
                        for (int k = 0; k < calc.Output.ResMatrix.Mx.Count; k++)
                        {
                            // Starts at -3 and is incremented before use, so the first two items
                            // of each row map to no result and item 2 maps to result 0.
                            int matrixOpRow = -3;
                            bool showOpenedPrevious = true;
                            bool showClosed = true;
                            bool showClosedPrevious = true;
                            bool showOpened = true;
                            foreach (var opRow in calc.Output.ResMatrix.Mx[k])
                            {
                                matrixOpRow++;
                                // In accessory or ACP mode every item is treated as following a
                                // shown item.
                                if (calc.Input.ModeACC || calc.Input.ModeACP)
                                {
                                    showOpenedPrevious = true;
                                }
                                else if(calcResList != null && matrixOpRow >= 0 && calcResList.Count > matrixOpRow)
                                {

                                    // A result with CircleNo 0 shows itself and its own flag
                                    // decides the next items; ComprNo 0 shows itself; the first
                                    // capacity step (CRStepNo, or CapStepNo in EER) sets whether
                                    // its sub-items are open.
                                    if (calcResList[matrixOpRow].CircleNo == 0)
                                    {
                                        showOpenedPrevious = true;
                                        showClosedPrevious = true;
                                        showClosed = calcResList[matrixOpRow].ShowResultOpened;
                                    }
                                    else if (calcResList[matrixOpRow].ComprNo == 0)
                                        showClosedPrevious = true;
                                    else if ((!calc.Input.ModeEER && calcResList[matrixOpRow].CRStepNo == 1) || (calc.Input.ModeEER && calcResList[matrixOpRow].CapStepNo == 1))
                                    {
                                        showClosedPrevious = true;
                                        showOpened = calcResList[matrixOpRow].ShowResultOpened;
                                    }
                                }

                                // Items are dropped from the copy unless both carried flags are
                                // true; DOWNLD items are never dropped.
                                if (!(showOpenedPrevious && showClosedPrevious) && (opRow.Special != "DOWNLD"))
                                {
                                    mx[k].Remove(opRow);
                                }
                                else if (opRow.Special == "OPNCLS")
                                {
                                    // OPNCLS items get COLLAPSE or EXPAND: OPPOINT-styled ones
                                    // follow showClosed, all others showOpened.
                                    if (opRow.Style == "OPPOINT" && showClosed || opRow.Style != "OPPOINT" && showOpened)
                                    {
                                        opRow.ButtonIcon = "COLLAPSE";
                                    }
                                    else
                                    {
                                        opRow.ButtonIcon = "EXPAND";
                                    }
                                }

                                if (opRow.Special == "TYPVORG_GR" || opRow.Special == "TYPVORG_KL")
                                {
                                    isShelltubeCheckingTyp = true;
                                }

                                // Cells whose image name contains "asercom" become CERT cells with
                                // a link from the calculation and a png URL.
                                if (!string.IsNullOrEmpty(opRow.Image) && opRow.Image.Contains("asercom"))
                                {
                                    opRow.Link = calc.GetAsercomLink();
                                    opRow.Image = UrlHelper.BaseUrl + "img/" + opRow.Image + ".png";
                                    opRow.Special = "CERT";
                                }

                                // Carries this item's flags to the next item in the row.
                                showOpenedPrevious = showClosed;
                                showClosedPrevious = showOpened;
                            }
                        }
                    }

                    // The pre-calculation list is written back only when some entry was expanded,
                    // so toggle state survives the recalculation; otherwise the fresh list stays.
                    if (calcResList != null)
                    {
                        if (calcResList.Any(x => x.ShowResultOpened))
                        {
                            calc.Output.CalcResList = calcResList;
                        }
                    }

                    // Cleanup must precede padding, which pads to the longest remaining row, and
                    // both precede DTO conversion, whose ids follow final positions.
                    RemoveUnnecessaryMatrixRows(mx);

                    NormalizingResultsColumnsLength(mx);

                    resultsOutputDto.Mx = GetResultMatrixCellDto(mx, calc.Input.ModulID);
                }

                // The view is reported and then cleared, so the next call without a view falls
                // back to the default again.
                resultsOutputDto.ResultView = calc.Output.ResultView;
                calc.Output.ResultView = string.Empty;

                if (isShelltubeCheckingTyp)
                {
                    // Previous and next are the neighbours of the current type in ComprList; when
                    // the type is absent, FindIndex gives -1, so previous is null and next is the
                    // first entry.
                    var currentIdx = calc.Input.ComprList.FindIndex(x => x == calc.Input.ComprType);
                    resultsOutputDto.PrevCompressor = calc.Input.ComprList.ElementAtOrDefault(currentIdx - 1);
                    resultsOutputDto.NextCompressor = calc.Input.ComprList.ElementAtOrDefault(currentIdx + 1);
                }
            }
            return resultsOutputDto;
        }

        /// <summary>
        /// Removes empty leading cells, special cells and blank rows from the matrix in place.
        /// </summary>
        private void RemoveUnnecessaryMatrixRows(List<List<ResultMatrixCell>> mx)
        {
            //we first check if the entire first row of the matrix is empty
            var properties = typeof(ResultMatrixCell).GetProperties();
            // True when, for every row, the row is empty, its first cell is special, or every
            // public property of that cell is null or has an empty string form; then each
            // non-empty row loses its first cell.
            bool isFirstRowEmpty = mx.All(x => properties.All(p => !x.Any() || string.IsNullOrEmpty(p.GetValue(x.First())?.ToString()) || ResultProperties.Specials.Contains(x.First().Special)));

            if (isFirstRowEmpty)
            {
                mx.ForEach(x => {
                    if (!x.Any())
                    {
                        return;
                    }
                    x.RemoveAt(0); //we delete it
                });
            }

            // Each row loses its special cells; a row still holding cells is removed when they are
            // all blank or any is an EXCEL cell, and i steps back so the next row is not skipped.
            for (int i = 0; i < mx.Count; i++)
            {
                List<ResultMatrixCell> row = mx[i];

                row.RemoveAll(x => ResultProperties.Specials.Contains(x.Special));

                // A row emptied by RemoveAll is kept.
                if (row.Any())
                {
                    bool allPropertiesEmpty = row.All(x => properties.All(p => string.IsNullOrEmpty(p.GetValue(x)?.ToString())));
                    bool isSpecialRowEmpty = row.Any(x => x.Special == "EXCEL");

                    if (allPropertiesEmpty || isSpecialRowEmpty)
                    {
                        mx.RemoveAt(i);
                        i--;
                    }
                }
            }
        }


        /// <summary>
        /// Converts cells to DTOs with ids "row_column" taken from positions in the already
        /// filtered matrix.
        /// </summary>
        private List<List<ResultMatrixCellDto>> GetResultMatrixCellDto(List<List<ResultMatrixCell>> mx, enModulID modulId)
        {
            var resultsOutputDtoMx = new List<List<ResultMatrixCellDto>>();
            for (int i = 0; i < mx.Count; i++)
            {
                var row = new List<ResultMatrixCellDto>();
                for (int j = 0; j < mx[i].Count; j++)
                {
                    var currentResultMatrixCell = mx[i][j];
                    string tmpLink;

                    if (currentResultMatrixCell.Special == "DOWNLD")
                    {
                        // DOWNLD cells get a download URL with "cont" and "format" set; any query
                        // already in DownloadUrl is kept, and these two keys are set or replaced.
                        var downloadUrl = new UriBuilder(UrlHelper.DownloadUrl + "?");
                        var url = HttpUtility.ParseQueryString(downloadUrl.Query);
                        url.Set("cont", "pareer");
                        url.Set("format", "csv");
                        downloadUrl.Query = url.ToString();
                        currentResultMatrixCell.Link = downloadUrl.ToString();
                    }

                    // In SQD headline cells (HDLN1) the first text is sent as the link; every
                    // other cell keeps its own link.
                    if (modulId == enModulID.SQD)
                    {
                        //Product selection
                        tmpLink = currentResultMatrixCell.Style == "HDLN1" ? currentResultMatrixCell.Text1 : currentResultMatrixCell.Link;
                    }
                    else
                    {
                        tmpLink = currentResultMatrixCell.Link;
                    }

                    row.Add(new ResultMatrixCellDto
                    {
                        Id = $"{i}_{j}",
                        Text1 = currentResultMatrixCell.Text1,
                        Text2 = currentResultMatrixCell.Text2,
                        Image = currentResultMatrixCell.Image,
                        Link = tmpLink,
                        Special = currentResultMatrixCell.Special,
                        Style = currentResultMatrixCell.Style,
                        ButtonIcon = currentResultMatrixCell.ButtonIcon
                    });
                }
                resultsOutputDtoMx.Add(row);
            }

            return resultsOutputDtoMx;
        }

        /// <summary>
        /// Rebuilds the calculation and its UI logic from the session, optionally switching module,
        /// clearing the session or entering accessory mode.
        /// </summary>
        public async Task<UILogicBase> GetUILogic(string cid = null, string mod = null, bool? modeAcc = null, bool resetSession = false)
        {
            UserData user = await _sessionService.GetUserFromSessionAsync();
            CalculationInput calcInput = await _sessionService.GetSessionDataAsync<CalculationInput>("CalcInput");
            CalculationOutput calcOutput = await _sessionService.GetSessionDataAsync<CalculationOutput>("CalcOutput");
            // ACP is requested only when it is both included in the build and enabled for this
            // user; otherwise VELVORA is used, and the comparison below uses that result.
            enModulID parsedMod = Converter.ModulID(mod);

            // ACP falls back to VELVORA unless it is both included in the build and enabled for this
            // user.
            if (parsedMod == enModulID.ACP && (!UserData.IncludesACP || !user.EnableACP))
            {
                parsedMod = enModulID.VELVORA;
            }

            // Asking for a different module than the stored input, or passing resetSession, clears
            // stored input, output and accessory updates so the new calculation starts from
            // defaults.
            if ((mod != null && calcInput != null && calcInput.ModulID != parsedMod) || resetSession)
            {
                calcInput = null;
                calcOutput = null;

                await _sessionService.RemoveSessionDataAsync("CalcInput");
                await _sessionService.RemoveSessionDataAsync("CalcOutput");
                await _sessionService.RemoveSessionDataAsync("AccessoryUpdates");
            }

            // A missing, non-numeric or zero cid is replaced by the current time in milliseconds.
            bool hasCID = long.TryParse(cid, out long intCid) && intCid != 0;

            if (!hasCID)
            {
                intCid = Helpers.DateTimeNowMs;
            }

            // The stored input's module wins over the requested one, so a call without mod keeps
            // the module already in the session.
            CalculationBase calc = CreateCalc(user, calcInput?.ModulID ?? parsedMod, intCid);

            //if there is no instance in session. create a new one
            if (calcInput == null || resetSession)
            {
                calcInput = calc.Input;
            }

            if (calcInput != null)
            {
                calc.SetInputDataObject(calcInput);
            }

            UILogicBase uiLogic = calc.UILogic;
            // Change events are subscribed after the input is set.
            uiLogic.SubscribeToChangeEvents();

            // Accessory mode changes only when modeAcc is given; turning it on replays the stored
            // accessory updates and the stored "enAccKind" value through the accessory service.
            if (modeAcc != null)
            {
                uiLogic.Calculation.Input.ModeACC = modeAcc.Value;

                if (uiLogic.Calculation.Input.ModeACC)
                {
                    var updates = await _sessionService.GetAccessoryUpdatesAsync();
                    var inputDto = await _accessoryService.GenerateAccessoryInputsDto(uiLogic.Calculation);
                    var updatedInputDto = await _accessoryService.UpdateAccessoryInput(uiLogic.Calculation, inputDto, updates);
                    var enAccKind = updates.FirstOrDefault(x => x.Key == "enAccKind");
                    var value = enAccKind.Value?.ToString();

                    _accessoryService.AccessoryResultDetails(uiLogic.Calculation, value, updatedInputDto);
                }
            }

            // Stored output replaces the calculation's output last, after any accessory
            // processing.
            if (calcOutput != null)
            {
                calc.Output = calcOutput;
            }

            return uiLogic;
        }

        /// <summary>
        /// Toggles the opened state of one result and stores the output; a non-numeric index or one
        /// not below the result count does nothing.
        /// </summary>
        public async Task UpdateCalcResultList(UILogicBase uiLogic, string resultIdx)
        {
            CalculationBase calc = uiLogic.Calculation;
            if(int.TryParse(resultIdx, out int idx) && calc.Output.CalcResList.Count > idx)
            {
                calc.Output.CalcResList[idx].ShowResultOpened = !calc.Output.CalcResList[idx].ShowResultOpened;
                await _sessionService.SetSessionDataAsync("CalcOutput", calc.Output);
            }
        }

        /// <summary>
        /// Maps a button action to an info key, returning empty when nothing matches.
        /// </summary>
        public string GetActionButtonName(string buttonAction, UILogicBase uiLogic)
        {
            string res = string.Empty;
            switch (buttonAction)
            {
                case "TempUseSuperheat":
                    res = "info_UsefSuperh";
                    break;
                case "DTVerfl":
                    res = "info_DTVerfl";
                    break;
                case "AddCool":
                case "TempMaxDischrg":
                    if (uiLogic.Calculation.Input.ModulID == enModulID.HS)
                        res = "info_AddCool_HS";
                    if (uiLogic.Calculation.Input.ModulID == enModulID.CS)
                        res = "info_AddCool_CS";
                    if (uiLogic.Calculation.Input.ModulID == enModulID.OS)
                        res = "info_AddCool_OS";
                    break;
                case "ComprType":
                    if (uiLogic.Calculation.Input.ModulID == enModulID.ESC)
                        res = "info_ORBITRefrigerants";
                    break;
                // Later checks override earlier ones, so EER mode with PAR_SCOP ends with the SEPR
                // key.
                case "CalcMethod":
                    {
                        res = "info_CalcMethod_PAR";
                        if (uiLogic.Calculation.Input.ModeEER)
                            res = "info_CalcMethod_EER";
                        if (uiLogic.Calculation.Input.CalcMethod == enCalcMethod.PAR_SCOP)
                            res = "info_CalcMethod_SEPR";
                    }
                    break;
                case "Cr2PowerControl":
                    res = "info_CRII";
                    break;
                case "VaripackPowerControl":
                case "MotorFrequenceCircleMode":
                    res = "info_VARIPACK";
                    break;
                case "OpMode":
                    res = "info_RI";
                    break;
                // The default key applies unless the module is CS, or SHK or HS, which each have
                // their own.
                case "Refrigerant":
                    {
                        res = "info_R448A-R513A";
                        if (uiLogic.Calculation.Input.ModulID == enModulID.CS)
                            res = "info_CS_R450A-R1234ze";
                        if (uiLogic.Calculation.Input.ModulID == enModulID.SHK || uiLogic.Calculation.Input.ModulID == enModulID.HS)
                            res = "info_SHK_R448A-R449A";
                    }
                    break;
                case "Economizer":
                case "ECO":
                    if (uiLogic.Calculation.Input.ModulID == enModulID.HS)
                        res = "info_ECO_HS";
                    if (uiLogic.Calculation.Input.ModulID == enModulID.CS)
                        res = "info_ECO_CS";
                    if (uiLogic.Calculation.Input.ModulID == enModulID.OS)
                        res = "info_ECO_OS";
                    if (uiLogic.Calculation.Input.ModulID == enModulID.ESC)
                        res = "info_ECO_ESC";
                    break;
                case "OpPointsMatrix_Hdln":
                    {
                        res = "info_OpPointMatrix_PAR";
                        if (uiLogic.Calculation.Input.ModeEER)
                            res = "info_OpPointMatrix_EER";
                        if (uiLogic.Calculation.Input.CalcMethod == enCalcMethod.PAR_SCOP)
                            res = "info_OpPointMatrix_SEPR";
                    }
                    break;
                case "Series":
                    res = "info_ORBITfamily";
                    break;
                // Compares against enum member names, so the action must equal that name exactly.
                default:
                    if (buttonAction == UILogicBase.InputID.OpPoint_Maxdp.ToString()) //"Maxdp"
                        res = "info_Maxdp";
                    if (buttonAction == UILogicBase.InputID.OpPoint_MaxHEXdp.ToString()) //"MaxHEXdp"
                        res = "info_MaxHEXdp";
                    if (buttonAction == UILogicBase.InputID.OpPoint_Shellsize.ToString()) //"Shellsize"
                        res = "info_Shellsize";
                    if (buttonAction == UILogicBase.InputID.OpPoint_Tubelength.ToString()) //"Tubelength"
                        res = "info_Tubelength";
                    if (buttonAction == UILogicBase.InputID.OpPoint_TedewRange.ToString()) //"TedewRange"
                        res = "info_TedewRange";
                    if (buttonAction == UILogicBase.InputID.OpPoint_dpshellrange.ToString()) //"dpshellrange"
                        res = "info_dpshellrange";
                    if (buttonAction == UILogicButtonAction.FastTimeoutDelete.ToString())
                        res = "info_fastdeltimeonly";
                    break;
            }
            return res;
        }

        /// <summary>
        /// Builds the ph diagram legend only for calculations whose inherited module is CO2; others
        /// get null, and a CO2 calculation without a booster design result gets an empty list.
        /// </summary>
        public List<PhLegendDto> ShowPHDiagrLegendTable(CalculationBase calc)
        {
            if (calc != null && calc.InheritedModule == enModulID.CO2)
            {
                List<PhLegendDto> legendDtos = new List<PhLegendDto>();
                CalculationCO2 calcCO2 = (CalculationCO2)calc;

                if (calcCO2.Output.Co2BoosterDesignRes != null)
                {
                    // Stages one to three come from the first three design data entries; the
                    // ejector table exists only when ejector data is present.
                    object[,] stage1 = calcCO2.Output.Co2BoosterDesignRes.CreateDrawableData(calcCO2.Output.Co2BoosterDesignRes.o_Data[0].SP);
                    object[,] stage2 = calcCO2.Output.Co2BoosterDesignRes.CreateDrawableData(calcCO2.Output.Co2BoosterDesignRes.o_Data[1].SP);
                    object[,] stage3 = calcCO2.Output.Co2BoosterDesignRes.CreateDrawableData(calcCO2.Output.Co2BoosterDesignRes.o_Data[2].SP);
                    object[,] ejector = calcCO2.Output.Co2BoosterDesignRes.o_EjectorData != null ? calcCO2.Output.Co2BoosterDesignRes.CreateDrawableData(calcCO2.Output.Co2BoosterDesignRes.o_EjectorData.SP) : null;

                    // Each section starts with a headline; stage 1 depends on the HeatRecovery
                    // flag, stage 2 on MT, stage 3 on PA, and the ejector on CO2EjectorEnabled.
                    if (stage1 != null && ((enCo2StageEnable)calc.Input.Co2EnabledStage).HasFlag(enCo2StageEnable.HeatRecovery))
                    {//LP
                        string stage1Name = calc.GetCO2StepName(enCO2Step.StageLP);
                        legendDtos.Add(new PhLegendDto() { IsHeadline = true, Title = stage1Name });
                        for (int i = 0; i < stage1.GetLength(0); i++)
                        {
                            // Rows need values in columns 0 and 8; column 8 holds a token key, and
                            // "EMPTY" or blank keys are skipped.
                            if (stage1[i, 0] != null && stage1[i, 8] != null)
                            {
                                var text = stage1[i, 8].ToString();
                                if (!string.IsNullOrEmpty(text) && text != "EMPTY")
                                {
                                    string token = DataBase.Token(text, calc.Options.Lang);
                                    // The translated text splits at its first colon into title and
                                    // text, keeping later colons, so "Title:a:b" gives title
                                    // "Title" and text "a:b"; text without a colon has no title.
                                    string[] parts = token.Split(":".ToCharArray());
                                    if (parts.Length > 1)
                                    {
                                        string renderText = parts[1];
                                        for (int x = 2; x < parts.GetLength(0); x++)
                                        {
                                            renderText = renderText + ":" + parts[x];
                                        }
                                        legendDtos.Add(new PhLegendDto() { Title = parts[0], Text = renderText });
                                    }
                                    else
                                    {
                                        legendDtos.Add(new PhLegendDto() { Text = token });
                                    }
                                }
                            }
                        }
                    }

                    if (stage2 != null && ((enCo2StageEnable)calc.Input.Co2EnabledStage).HasFlag(enCo2StageEnable.MT))
                    {
                        string stage1Name = calc.GetCO2StepName(enCO2Step.StageMT);
                        legendDtos.Add(new PhLegendDto() { IsHeadline = true, Title = stage1Name });
                        for (int i = 0; i < stage2.GetLength(0); i++)
                        {
                            if (stage2[i, 0] != null && stage2[i, 8] != null)
                            {
                                var text = stage2[i, 8].ToString();
                                if (!string.IsNullOrEmpty(text) && text != "EMPTY")
                                {
                                    string token = DataBase.Token(text, calc.Options.Lang);
                                    string[] parts = token.Split(":".ToCharArray());
                                    if (parts.Length > 1)
                                    {
                                        string renderText = parts[1];
                                        for (int x = 2; x < parts.GetLength(0); x++)
                                        {
                                            renderText = renderText + ":" + parts[x];
                                        }
                                        legendDtos.Add(new PhLegendDto() { Title = parts[0], Text = renderText });
                                    }
                                    else
                                    {
                                        legendDtos.Add(new PhLegendDto() { Text = token });
                                    }
                                }
                            }
                        }
                    }

                    if (stage3 != null && ((enCo2StageEnable)calc.Input.Co2EnabledStage).HasFlag(enCo2StageEnable.PA))
                    {
                        string stage1Name = calc.GetCO2StepName(enCO2Step.StagePA);
                        legendDtos.Add(new PhLegendDto() { IsHeadline = true, Title = stage1Name });
                        for (int i = 0; i < stage3.GetLength(0); i++)
                        {
                            if (stage3[i, 0] != null && stage3[i, 8] != null)
                            {
                                var text = stage3[i, 8].ToString();
                                if (!string.IsNullOrEmpty(text) && text != "EMPTY")
                                {
                                    string token = DataBase.Token(text, calc.Options.Lang);
                                    string[] parts = token.Split(":".ToCharArray());
                                    if (parts.Length > 1)
                                    {
                                        string renderText = parts[1];
                                        for (int x = 2; x < parts.GetLength(0); x++)
                                        {
                                            renderText = renderText + ":" + parts[x];
                                        }
                                        legendDtos.Add(new PhLegendDto() { Title = parts[0], Text = renderText });
                                    }
                                    else
                                    {
                                        legendDtos.Add(new PhLegendDto() { Text = token });
                                    }
                                }
                            }
                        }
                    }

                    if (ejector != null && calc.Input.CO2EjectorEnabled)
                    {
                        // The ejector headline is taken from the user's tokens, unlike the stage
                        // names.
                        string ejectorName = calc.User.GetToken("FCO2_EjectorStage");
                        legendDtos.Add(new PhLegendDto() { IsHeadline = true, Title = ejectorName });
                        for (int i = 0; i < ejector.GetLength(0); i++)
                        {
                            if (ejector[i, 0] != null && ejector[i, 8] != null)
                            {
                                var text = ejector[i, 8].ToString();
                                if (!string.IsNullOrEmpty(text) && text != "EMPTY")
                                {
                                    string token = DataBase.Token(text, calc.Options.Lang);
                                    string[] parts = token.Split(":".ToCharArray());
                                    if (parts.Length > 1)
                                    {
                                        string renderText = parts[1];
                                        for (int x = 2; x < parts.GetLength(0); x++)
                                        {
                                            renderText = renderText + ":" + parts[x];
                                        }
                                        legendDtos.Add(new PhLegendDto() { Title = parts[0], Text = renderText });
                                    }
                                    else
                                    {
                                        legendDtos.Add(new PhLegendDto() { Text = token });
                                    }
                                }
                            }
                        }
                    }
                }

                return legendDtos;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Builds one limit DTO per enabled CO2 stage (HeatRecovery as StageLP, MT, PA, ejector) or
        /// a single one for other modules, writing each chosen type and drawing back into the
        /// input.
        /// </summary>
        public List<LimitDto> GenerateLimitDtos(CalculationBase calc, enCO2Step co2step, string comprName, int? drawingVal)
        {
            List<LimitDto> limitDtos = new List<LimitDto>();

            try
            {
                if (calc.InheritedModule == enModulID.CO2)
                {
                    var isHeatRecovery = ((enCo2StageEnable)calc.Input.Co2EnabledStage).HasFlag(enCo2StageEnable.HeatRecovery);
                    var isLP = ((enCo2StageEnable)calc.Input.Co2EnabledStage).HasFlag(enCo2StageEnable.MT);
                    var isHP = ((enCo2StageEnable)calc.Input.Co2EnabledStage).HasFlag(enCo2StageEnable.PA);
                    var isFanCoil = calc.Input.CO2EjectorEnabled;

                    if (isHeatRecovery)
                    {

                        // The given type and drawing apply only to the stage matching co2step;
                        // other stages reuse their stored selections.
                        var generatedCompresstionType = co2step == enCO2Step.StageLP && !string.IsNullOrEmpty(comprName) ? comprName : calc.Input.TechData_SelectedType;
                        var generatedDrawingVal = co2step == enCO2Step.StageLP && drawingVal.HasValue ? drawingVal.Value : calc.Input.SelectedLimitDrawing_LT;
                        var limitDto = AddSingleLimitDiagram(calc, enCO2Step.StageLP, calc.GetCO2StepName(enCO2Step.StageLP), ref generatedCompresstionType, ref generatedDrawingVal);
                        limitDtos.Add(limitDto);

                        calc.Input.TechData_SelectedType = generatedCompresstionType;
                        calc.Input.SelectedLimitDrawing_LT = generatedDrawingVal;
                    }

                    if (isLP)
                    {
                        var generatedCompresstionType = co2step == enCO2Step.StageMT && !string.IsNullOrEmpty(comprName) ? comprName : calc.Input.TechData_SelectedType2;
                        var generatedDrawingVal = co2step == enCO2Step.StageMT && drawingVal.HasValue ? drawingVal.Value : calc.Input.SelectedLimitDrawing_MT;
                        var limitDto = AddSingleLimitDiagram(calc, enCO2Step.StageMT, calc.GetCO2StepName(enCO2Step.StageMT), ref generatedCompresstionType, ref generatedDrawingVal);
                        limitDtos.Add(limitDto);

                        calc.Input.TechData_SelectedType2 = generatedCompresstionType;
                        calc.Input.SelectedLimitDrawing_MT = generatedDrawingVal;
                    }

                    if (isHP)
                    {
                        var generatedCompresstionType = co2step == enCO2Step.StagePA && !string.IsNullOrEmpty(comprName) ? comprName : calc.Input.TechData_SelectedType3;
                        var generatedDrawingVal = co2step == enCO2Step.StagePA && drawingVal.HasValue ? drawingVal.Value : calc.Input.SelectedLimitDrawing_PA;
                        var limitDto = AddSingleLimitDiagram(calc, enCO2Step.StagePA, calc.GetCO2StepName(enCO2Step.StagePA), ref generatedCompresstionType, ref generatedDrawingVal);
                        limitDtos.Add(limitDto);

                        calc.Input.TechData_SelectedType3 = generatedCompresstionType;
                        calc.Input.SelectedLimitDrawing_PA = generatedDrawingVal;
                    }

                    if (isFanCoil)
                    {
                        // Like the other stages, the ejector stage uses the given name and drawing
                        // only for its own step, and keeps its type in slot 4.
                        var generatedCompresstionType = co2step == enCO2Step.StageEjector && !string.IsNullOrEmpty(comprName) ? comprName : calc.Input.TechData_SelectedType4;
                        var generatedDrawingVal = co2step == enCO2Step.StageEjector && drawingVal.HasValue ? drawingVal.Value : calc.Input.SelectedLimitDrawing_EJ;
                        var limitDto = AddSingleLimitDiagram(calc, enCO2Step.StageEjector, calc.GetCO2StepName(enCO2Step.StageEjector), ref generatedCompresstionType, ref generatedDrawingVal);
                        limitDtos.Add(limitDto);

                        calc.Input.TechData_SelectedType4 = generatedCompresstionType;
                        calc.Input.SelectedLimitDrawing_EJ = generatedDrawingVal;
                    }
                }
                else
                {
                    // Outside CO2 the given type and drawing are used when present, a single
                    // StageLP diagram with an empty title is built, and the results are stored in
                    // the plain selection fields.
                    var generatedCompresstionType = comprName ?? calc.Input.TechData_SelectedType;
                    var generatedDrawingVal = drawingVal ?? calc.Input.SelectedLimitDrawing;
                    var limitDto = AddSingleLimitDiagram(calc, enCO2Step.StageLP, string.Empty, ref generatedCompresstionType, ref generatedDrawingVal);
                    limitDtos.Add(limitDto);

                    calc.Input.TechData_SelectedType = generatedCompresstionType;
                    calc.Input.SelectedLimitDrawing = generatedDrawingVal;
                }

            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed; the list returned holds the DTOs added
                // before the failure, and selections already written back remain.
                GlobalOptions.WriteLog("Calculate.aspx.cs:UPLimits_Refresh ", ex.Message, "\r\n" + ex.StackTrace);
            }

            return limitDtos;
        }


        /// <summary>
        /// Builds one limit diagram with its type and drawing comboboxes, URL and legend; the
        /// selected type and drawing are passed by ref and corrected in place.
        /// </summary>
        private LimitDto AddSingleLimitDiagram(CalculationBase calc, enCO2Step co2step, string limitTitle, ref string selectedType, ref int selectedDrawing)
        {
            var limitDto = new LimitDto()
            {
                CO2step = co2step,
            };

            var inputElementDto = new InputElementsDto() { Type = InputElementType.LIMITS.ToString() };
            // NOT_SET yields an empty LIMITS element with no fields.
            if (co2step != enCO2Step.NOT_SET)
            {
                var limitsTypeFieldDto = new FieldsDto
                {
                    Type = InputFieldType.COMBOBOX.ToString(),
                    Visible = true,
                    Enabled = true
                };
                var limitsDrawingFieldDto = new FieldsDto()
                {
                    Type = InputFieldType.COMBOBOX.ToString(),
                    Visible = true,
                    Enabled = true,
                };
                // Product list for this step; accessory mode narrows it to active products.
                SortedDictionary<string, string> list = calc.GetListOfUsedProducts(true, co2step);
                if (calc.Input.ModeACC)
                {
                    list = calc.FilterListOfUsedProducts(list, enProductFilter.ActiveProduct);
                }
                // The list is filled only outside accessory mode or for WccF accessories;
                // otherwise both comboboxes stay empty but are still added.
                if (!calc.Input.ModeACC || calc.Input.Acc_Kind == enAccKind.WccF)
                {
                    // An unknown type falls back to the first key of the sorted list, so "Z" with
                    // keys "A1" and "B2" becomes "A1"; an empty list leaves an empty type.
                    if (selectedType == null || !list.ContainsKey(selectedType)) { selectedType = ""; }

                    if (list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            limitsTypeFieldDto.Elements.Add(new ElementsDto { Value = item.Key, NameOrToken = item.Value });
                            if (selectedType == "")
                            {
                                selectedType = item.Key;
                            }
                        }
                    }
                    else
                    {
                        selectedType = "";
                    }
                    // A blank plain type field is filled with this step's choice, whichever step
                    // is being drawn.
                    if (string.IsNullOrWhiteSpace(calc.Input.TechData_SelectedType))
                    {
                        calc.Input.TechData_SelectedType = selectedType;
                    }
                    limitsTypeFieldDto.Value = selectedType;

                    // The calculation's step is set just before fetching drawing data and stays at
                    // this step afterwards.
                    calc.co2step = co2step;
                    Tordalio.LimitsDrawingDataResult limitsDrawingDataResult = calc.GetLimitsDrawingData(selectedType);
                    LimitsDrawingDataResult.limit limit = new LimitsDrawingDataResult.limit();

                    // Without drawing data only an error text is set; no URL, legend or drawing
                    // index is produced.
                    if (!limitsDrawingDataResult.Data.Any())
                    {
                        limitDto.LimitsError = DataBase.Token("Dat_Err2", calc.Options.Lang);
                    }
                    else
                    {
                        // Drawing options are numbered by position, and the field's Text ends as
                        // the last title; a pending capacity trigger selects the first drawing
                        // with a matching step and resets to 0, so later items cannot match.
                        for (int i = 0; i < limitsDrawingDataResult.Data.Count; i++)
                        {
                            var item = limitsDrawingDataResult.Data[i];
                            limitsDrawingFieldDto.Text = !string.IsNullOrEmpty(item.Title) ? item.Title : DataBase.Token("GLOB_Default", calc.Options.Lang);
                            limitsDrawingFieldDto.Elements.Add(new ElementsDto { NameOrToken = limitsDrawingFieldDto.Text, Value = i });

                            if (calc.Input.LimitTrigger_CapReg > 0) //reset the Diagram to 'CAPAREG' only if CAPAREG is set
                            {
                                if (item.CRStep == calc.Input.LimitTrigger_CapReg)
                                {
                                    selectedDrawing = i;
                                    calc.Input.LimitTrigger_CapReg = 0;
                                }
                            }
                        }
                        // An index beyond the list falls back to the data's default item.
                        if (selectedDrawing >= limitsDrawingDataResult.Data.Count) { selectedDrawing = limitsDrawingDataResult.DefDataItem; }

                        limitsDrawingFieldDto.Value = selectedDrawing;

                        // LIMIT DIAGRAM
                        var legendList = new Dictionary<int, string>();
                        //dynamic
                        var limAry = $"?t=li&co2step={co2step}";
                        limAry += "&cid=" + calc.CalcID.ToString();
                        limAry += "&w=" + limitsDrawingDataResult.Width.ToString();
                        limAry += "&h=" + limitsDrawingDataResult.Height.ToString();
                        for (int i = 0; i < limitsDrawingDataResult.Temp0.Count; i++)
                        {
                            if (i < limitsDrawingDataResult.TempC.Count)
                            {
                                limAry += "&to" + i.ToString() + "=" + limitsDrawingDataResult.Temp0[i].ToString();
                                limAry += "&tc" + i.ToString() + "=" + limitsDrawingDataResult.TempC[i].ToString();
                            }
                        }
                        //complete
                        if (limitsDrawingDataResult.Data.Count > 0 && selectedDrawing < limitsDrawingDataResult.Data.Count)
                        {
                            limit = limitsDrawingDataResult.Data[selectedDrawing];
                            limAry += "&f=" + limit.FileName;
                            limAry += "&tomin=" + limit.T0min.ToString();
                            limAry += "&tomax=" + limit.T0max.ToString();
                            limAry += "&tcmin=" + limit.TCmin.ToString();
                            limAry += "&tcmax=" + limit.TCmax.ToString();
                            legendList = limit.LegendList;
                        }
                        var cont0_10 = ((int)co2step).ToString();

                        limAry += "&no=" + cont0_10;

                        limitDto.Limits = limitsDrawingDataResult;
                        // Drawing number falls back to 0 when the selection is still out of range.
                        limitDto.LimitsNo = selectedDrawing < limitsDrawingDataResult.Data.Count ? selectedDrawing : 0;

                        limAry += "&bxcnt=" + limitsDrawingDataResult.Data.Count.ToString();
                        if (calc.Input.ModeACC)
                        {
                            limAry += "&typ=" + DateTime.Now.ToLongTimeString();
                        }
                        limAry += "&cc=" + calc.Output.CalcResList.Count.ToString();

                        limitDto.LimitDiagramUrl = UrlHelper.LimitUrl + limAry;

                        // LEGEND TABLE

                        //EFI messages
                        string efiMessage = "";

                        // Only the first restriction hint becomes the note.
                        if (limit.LimitRestrictions != null && limit.LimitRestrictionsHints.Count > 0)
                        {
                            foreach (var r in limit.LimitRestrictionsHints)
                            {
                                efiMessage = r.Value;
                                break;
                            }
                        }

                        if (!string.IsNullOrEmpty(efiMessage))
                        {
                            limitDto.EfiNote = efiMessage;
                        }

                        limitDto.LegendLabel = DataBase.Token("Drk_Leg", calc.Options.Lang);

                        // Legend entries: restriction keys map to efi images, legend list entries
                        // to legend URLs with key, file and background colour, and the empty key
                        // to the operating point image.
                        if (limit.LimitRestrictions != null && limit.LimitRestrictions.Count > 0)
                        {
                            foreach (var item in limit.LimitRestrictions)
                            {
                                var imgUrl = UrlHelper.BaseUrl + "img/limits_efi" + item.Key + ".png";
                                limitDto.LegendItems.Add(item.Key, imgUrl);
                            }
                        }

                        if (legendList.Count > 0)
                        {
                            foreach (var item in legendList)
                            {
                                var typ = item.Key.ToString();
                                var limityp = UrlHelper.LimitsLegend;
                                var url = limityp + "?" + "t" + "=" + "le" +
                                                        "&" + "k" + "=" + typ +
                                                        "&" + "f" + "=" + limit.FileName +
                                                        "&" + "bkc" + "=" + limit.BkColor.ToArgb().ToString();
                                limitDto.LegendItems.Add(item.Value, url);
                            }
                        }

                        var dictOp = new Dictionary<string, string>();
                        var anzOP = calc.Input.NumbOfOpPoints;
                        // ACP appends every operating point name to the image name; others append
                        // the count, so three points give "limits_points3.png".
                        string url2 = UrlHelper.BaseUrl + "img/limits_points";
                        if (calc.InheritedModule == enModulID.ACP)
                        {
                            string[] names = calc.Input.GetAcpOpPointNames();
                            foreach (var name in names)
                            {
                                url2 += name;
                            }
                        }
                        else
                        {
                            url2 += anzOP.ToString();
                        }

                        dictOp.Add("", url2 + ".png");
                        limitDto.LegendItems.Add("", url2 + ".png");
                    }
                }

                // Type combobox first, drawing combobox second.
                inputElementDto.Fields.AddRange(new List<FieldsDto>(2) { limitsTypeFieldDto, limitsDrawingFieldDto });
            }

            limitDto.InputElement = inputElementDto;
            limitDto.LimitTitle = limitTitle;

            return limitDto;
        }

    }
}
