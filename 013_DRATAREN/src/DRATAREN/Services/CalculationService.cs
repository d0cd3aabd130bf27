/*
 * Connects a web frontend to the per-module calculation objects. It builds a calculation for a
 * module, restores its input and output from the session, triggers recalculation, and reshapes
 * inputs, result matrices, tabs, buttons, diagram URLs and limit diagrams into DTOs. A request
 * typically starts in GetUILogic, which rebuilds the calculation and its UILogic from the session
 * keys CalcInput and CalcOutput. CalculationHandler then applies changes and stores input and user
 * again, and CreateControlsResponse or GenerateResultsOutputDto turns that state into a response.
 * Several methods pass values through calculation input fields: Calculate_Click copies CapReg into
 * LimitTrigger_CapReg, which AddSingleLimitDiagram consumes and clears, and GenerateLimitDtos
 * writes the chosen compressor and drawing back per CO2 stage.
 */
namespace DRATAREN.Services
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Web;

    using DRATAREN.DTOs;
    using DRATAREN.IServices;
    using DRATAREN.Utils;

    using Tordalio;

    using Microsoft.ApplicationInsights;
    using Microsoft.ApplicationInsights.DataContracts;

    /// <summary>
    /// Its only fields are the four injected services. Every calculation-specific value lives in
    /// the CalculationBase, its UILogic or the session, so one instance can work on different
    /// calculations across calls.
    /// </summary>
    public class CalculationService : ICalculationService
    {
        /// <summary>
        /// Reads and writes the session keys CalcInput, CalcOutput, User and LimitDto, removes
        /// AccessoryUpdates and reads accessory updates. GetUILogic relies on what the other
        /// methods stored under those keys.
        /// </summary>
        private readonly ISessionService _sessionService;
        /// <summary>
        /// Passed into every calculation that CreateCalc builds. It is also used here to time the
        /// Calculate, UpdateAll, GetResultMatrix and matrix-filling steps as dependency operations.
        /// </summary>
        private readonly TelemetryClient _telemetryClient;
        /// <summary>
        /// Used only in GetUILogic, to rebuild accessory inputs and results when accessory mode is
        /// requested.
        /// </summary>
        private readonly IAccessoryService _accessoryService;
        /// <summary>
        /// Used only in CreateControlsResponse, to list the modules offered to the calculation's
        /// user.
        /// </summary>
        private readonly IModuleService _moduleService;

        public CalculationService(ISessionService sessionService, TelemetryClient telemetryClient,
            IAccessoryService accessoryService, IModuleService moduleService)
        {
            _sessionService = sessionService;
            _telemetryClient = telemetryClient;
            _accessoryService = accessoryService;
            _moduleService = moduleService;
        }

        /// <summary>
        /// Maps a module id to its calculation subclass and gives each the same user and telemetry
        /// client. GetUILogic calls this with the session module when one survives, and with the
        /// requested module otherwise.
        /// </summary>
        public CalculationBase CreateCalc(UserData user, enModulID module, long cid)
        {
            CalculationBase calc;
            switch (module)
            {
                case enModulID.VELVORA:
                    calc = new CalculationVELVORA(user, _telemetryClient);
                    break;
                case enModulID.OHK:
                    calc = new CalculationOHK(user, _telemetryClient);
                    break;
                case enModulID.OHF:
                    calc = new CalculationOHF(user, _telemetryClient);
                    break;
                case enModulID.SHK:
                    calc = new CalculationSHK(user, _telemetryClient);
                    break;
                case enModulID.HS:
                    calc = new CalculationHS(user, _telemetryClient);
                    break;
                case enModulID.OS:
                    calc = new CalculationOS(user, _telemetryClient);
                    break;
                case enModulID.CS:
                    calc = new CalculationCS(user, _telemetryClient);
                    break;
                case enModulID.HELICOM:
                    calc = new CalculationHELICOM(user, _telemetryClient);
                    break;
                case enModulID.ESC:
                    calc = new CalculationESC(user, _telemetryClient);
                    break;
                case enModulID.LH:
                    calc = new CalculationLH(user, _telemetryClient);
                    break;
                case enModulID.LSH:
                    calc = new CalculationLSH(user, _telemetryClient);
                    break;
                case enModulID.WV:
                    calc = new CalculationWV(user, _telemetryClient);
                    break;
                case enModulID.CO2:
                    calc = new CalculationCO2(user, _telemetryClient);
                    break;
                case enModulID.ACP:
                    calc = new CalculationACP(user, _telemetryClient);
                    break;
                case enModulID.SQD:
                    calc = new CalculationSQD(user, _telemetryClient);
                    break;
                default:
                    // Unknown modules fall back to the mVELVORA calculation.
                    calc = new CalculationVELVORA(user, _telemetryClient);
                    break;
            }

            // CalcID is assigned after construction, so the constructor cannot see the caller's
            // id. The schema, CO2 image, seasonal diagram, lot sheet and limit URLs built later
            // embed this value as cid.
            calc.CalcID = cid;

            return calc;
        }

        /// <summary>
        /// Builds the schema image URL in two shapes. CO2 sends a constant-size request whose whole
        /// query string is Base64 encoded after the '?'. Every other module sends its drawing
        /// points as one Base64 list plus a plain fileName parameter.
        /// </summary>
        public string GetSchemaUrl(CalculationBase currentCallculation)
        {
            if (currentCallculation.Input.ModulID == enModulID.CO2)
            {
                var url = new UriBuilder(UrlHelper.SchemaUrl);
                // Width and height are constants for the CO2 schema only; the other branch sends
                // no size parameters.
                const int W = 330;
                const int H = 340;
                // The x parameter carries the current time in milliseconds, so URLs built at
                // different moments differ even for the same calculation id.
                Dictionary<string, string> parameters = new Dictionary<string, string>
                    {
                        { "t", "co2" },
                        { "cid", $"{currentCallculation.CalcID}" },
                        { "w", $"{W}" },
                        { "h", $"{H}" },
                        { "x", $"{Helpers.DateTimeNowMs}" },
                    };
                var query = Helpers.BuildUrlQuery(url, parameters);
                // The query from BuildUrlQuery is turned into UTF-8 bytes and then Base64. The
                // receiver must decode everything after '?' before it can read t, cid, w, h or x.
                var plainTextBytes = Encoding.UTF8.GetBytes(query);
                return $"{UrlHelper.SchemaUrl}?{Convert.ToBase64String(plainTextBytes)}";
            }
            else
            {
                // Other modules ask the calculation for its drawing data: a file name plus a list
                // of labelled points.
                var schemaDrawingData = currentCallculation.GetSchemaDrawingData();
                string xyTextList = string.Empty;

                string fileName = schemaDrawingData.FileName;

                // Points are joined as x;y;text with '|' between them. For two points (10,20,A)
                // and (30,40,B) the list becomes 10;20;A|30;40;B before it is encoded.
                foreach (var xyPoint in schemaDrawingData.Point)
                {
                    // The separator is added only once the list is non-empty, so no leading '|'
                    // appears. An empty point list encodes an empty string.
                    if (!string.IsNullOrEmpty(xyTextList))
                    {
                        xyTextList += "|";
                    }

                    xyTextList += xyPoint.x + ";" + xyPoint.y + ";" + xyPoint.text;
                }

                xyTextList = Helpers.Base64Encode(xyTextList);
                // Only the point list is encoded; fileName is appended as it stands, after the
                // encoded list.
                return UrlHelper.SchemaUrl + "?type=" + xyTextList + "&fileName=" + fileName;
            }
        }

        /// <summary>
        /// This method creates the controls as i need it for REACT
        /// </summary>
        /// <param name="calculationHandlerDto"></param>
        /// <returns></returns>
        public async Task<CalculationDto> CreateControlsResponse(CalculationHandlerDto calculationHandlerDto)
        {
            // read the decimal character that is selected by the user to return results respecting it.
            string selectedDecimalChar =
                calculationHandlerDto.UILogic.Calculation.Options.GetDecimalChar(CultureInfo.CurrentCulture);
            // isCO2 decides the ComprType relabelling and the field padding below. The image URL
            // choice further down tests the module id again on its own.
            var isCO2 = calculationHandlerDto.UILogic.Calculation.Input.ModulID == enModulID.CO2;
            // Each visible input becomes one InputElementsDto whose ElementId is its position in
            // the visible list, not its InputID. The InputID name goes into ElementName instead,
            // so positions shift whenever visibility changes while names stay stable.
            List<InputElementsDto> controls = calculationHandlerDto.UILogic.GetVisibleInputElements().Select(
                (visibleInput, visibleInputId) =>
                    {
                        string type = visibleInput.Type.ToString();

                        ActionButtonDto primaryActionButton =
                            Helpers.GetActionButton(visibleInput.ActionButton1, type);
                        ActionButtonDto secondaryActionButton =
                            Helpers.GetActionButton(visibleInput.ActionButton2, type);

                        // ElementId is cast to UILogicBase.InputID only to get the enum name. An
                        // id with no matching member turns into its number as text.
                        string inputName = ((UILogicBase.InputID)visibleInput.ElementId).ToString();

                        return new InputElementsDto()
                               {
                                   ElementId = visibleInputId,
                                   ElementName = inputName,
                                   IsVisible = visibleInput.IsVisible,
                                   ValidationFailed = visibleInput.ValidationFailed,
                                   Type = type,
                                   PrimaryActionButton = primaryActionButton,
                                   SecondaryActionButton = secondaryActionButton,
                                   Fields = visibleInput.Fields.Select(
                                       (field, fieldIdx) =>
                                           {
                                               // Field ids combine the visible-input position and
                                               // the field position, for example 3_1 for the second
                                               // field of the fourth visible input.
                                               string fieldId = $"{visibleInputId}_{fieldIdx}";

                                               FieldsDto fieldProps =
                                                   Helpers.GetFieldPropertiesByInputType(field, fieldId);

                                               // ElementAtOrDefault returns null past either end,
                                               // including for index -1. So the first field has no
                                               // previous field and the last has no next field.
                                               var nextField = visibleInput.Fields.ElementAtOrDefault(fieldIdx + 1);
                                               var previousField =
                                                   visibleInput.Fields.ElementAtOrDefault(fieldIdx - 1);

                                               // Returning null from this Select puts a null entry
                                               // at that position rather than shortening the list.
                                               // Fields can therefore contain nulls, which later
                                               // code such as the CO2 relabelling skips with null
                                               // checks.
                                               if (field == null)
                                               {
                                                   // A null field at an even index is dropped. At an
                                                   // odd index a placeholder of type Disabled is
                                                   // emitted instead, so the field positions stay
                                                   // aligned for the frontend.
                                                   if (fieldIdx % 2 == 0)
                                                   {
                                                       return null;
                                                   }

                                                   fieldProps.Type = InputFieldType.Disabled.ToString();
                                               }

                                               // A Number field gets its value rewritten with the
                                               // user's decimal character. A null or NaN value
                                               // leaves whatever GetFieldPropertiesByInputType
                                               // already set.
                                               if (field != null && field.Type == InputFieldType.Number)
                                               {
                                                   // field.Value is cast to double for the NaN test, so
                                                   // a Number field's value has to be a boxed double
                                                   // when it is not null.
                                                   if (field.Value != null && !double.IsNaN((double)field.Value))
                                                   {
                                                       fieldProps.Value = Tordalio.Utils.ChangeDecimalSeparator(
                                                           field.ToString(),
                                                           selectedDecimalChar);
                                                   }

                                                   // for combination with decimalSeparator, dropdown (inputType=Value and next is Type)
                                                   if (nextField != null &&
                                                       nextField.Type == InputFieldType.ComboBox)
                                                   {
                                                       // When a ComboBox directly follows a Number field,
                                                       // the combo's current value becomes this field's
                                                       // Unit.
                                                       fieldProps.Unit = nextField.Value.ToString();
                                                   }
                                               }

                                               // The ComboBox right after a Number field is
                                               // replaced by a null entry, because its value
                                               // already travels as the Unit of the preceding
                                               // field. For fields [Number, ComboBox] the result is
                                               // [number with unit, null].
                                               if (previousField != null
                                                   && previousField.Type == InputFieldType.Number
                                                   && field != null && field.Type == InputFieldType.ComboBox)
                                               {
                                                   // if the element is where DS is, set to null continue and set value from
                                                   // Props in React.
                                                   return null;
                                               }

                                               return fieldProps;
                                           }).ToList(),
                               };
                    }).ToList();

            // CO2 gets two changes the generic mapping does not make: a read-only ComprType
            // display and padded field counts for the builder and op-point inputs.
            if (isCO2)
            {
                // ComprType is found by its enum name. If no such element is visible, nothing is
                // relabelled or inserted.
                var selectFilter = controls?.FirstOrDefault(x => x.ElementName == UILogicBase.InputID.ComprType.ToString());

                // Inside this block the existing combos become labels first, and only then is a
                // new empty ComboBox inserted at position 0. That insertion shifts every existing
                // field one place right, while their Ids keep the positions assigned during
                // mapping.
                if (selectFilter != null)
                {
                    // Every ComboBox in ComprType becomes a disabled, visible Label whose Text is
                    // the former value. The x?. check skips the null entries produced by the
                    // mapping.
                    selectFilter.Fields.ForEach(x =>
                        {
                            if (x?.Type == InputFieldType.ComboBox.ToString())
                            {
                                x.Type = InputFieldType.Label.ToString();
                                x.Enabled = false;
                                x.Visible = true;
                                x.Text = x.Value?.ToString();
                            }
                        });

                    // insert a value at the start of the list
                    selectFilter.Fields.Insert(0, new FieldsDto()
                    {
                        Type = InputFieldType.ComboBox.ToString(),
                        Visible = true,
                        Value = string.Empty,
                    });
                }

                // it is necessary when selecting some modules we need to fix the positions of fields
                // so the field must have an element for that.
                // now we need to fill the missing elements to make sure we have enough for
                // the render.
                int numOfFieldsForSpecificInputTypes = 9;
                // Builder and op-point inputs are padded up to index 8. Even slots get null and
                // odd slots get a Disabled placeholder, which matches the parity rule above.
                controls?.ForEach(x =>
                    {
                        // Only SpecSHKBuilder and OpPointCalculationType elements are padded. Nine
                        // slots means positions 0 to 8.
                        if (x.Type == InputElementType.SpecSHKBuilder.ToString() || x.Type == InputElementType.OpPointCalculationType.ToString())
                        {
                            // The loop starts at 1, so slot 0 is never padded. A list holding 3
                            // fields gets slot 3 Disabled, 4 null, 5 Disabled, 6 null, 7 Disabled
                            // and 8 null, ending with 9 entries. A list already holding 9 or more
                            // entries is left unchanged.
                            for (int i = 1; i < numOfFieldsForSpecificInputTypes; i++)
                            {
                                var element = x.Fields.ElementAtOrDefault(i);

                                // Count <= i makes this append only past the current end, so
                                // existing entries, even null ones, are never replaced. Each
                                // append grows Count by one, so the next index is again at the
                                // end.
                                if (element == null && x.Fields.Count <= i)
                                {
                                    if (i % 2 == 0)
                                    {
                                        x.Fields.Add(null);
                                    }
                                    else
                                    {
                                        // Placeholder ids follow the same element_position pattern
                                        // as mapped fields, for example 2_5 for the sixth slot of
                                        // the third element.
                                        x.Fields.Add(new FieldsDto() { Id = $"{x.ElementId}_{i}", Type = InputFieldType.Disabled.ToString() });
                                    }
                                }
                            }
                        }
                    });
            }

            // The seasonal diagram URL is built only in EER mode; otherwise SeasonalCalcImgUrl
            // stays null.
            string seasonalCalcImgUrl = null;
            if (calculationHandlerDto.UILogic.Calculation.Input.ModeEER)
            {
                seasonalCalcImgUrl = this.GetSeasonalCalculationDiagramUrl(calculationHandlerDto.UILogic.Calculation);
            }

            // Returns null for non-CO2 calculations, and that null is sent as PhLegend.
            var logPhLegendTableRows = this.ShowPHDiagrLegendTable(calculationHandlerDto.UILogic.Calculation);

            // Non-null only for ACP. As a side effect it writes LimitDto and CalcInput into the
            // session and may change the selected compressor and limit drawing in the input.
            var limitsUrl = await this.GetLimitsUrlForACP(calculationHandlerDto.UILogic.Calculation);

            string imageUrl = null;
            string logPhUrl = null;
            string heatRecUrl = null;

            // CO2 gets the ph image URL, plus the hr image only when GetCo2HeatRecovery(0) is
            // true, and no product image. Every other module gets only the product image.
            if (calculationHandlerDto.UILogic.Calculation.Input.ModulID == enModulID.CO2)
            {
                logPhUrl = this.GetCO2ImgUrl(calculationHandlerDto.UILogic.Calculation, "ph");
                if (calculationHandlerDto.UILogic.Calculation.Input.GetCo2HeatRecovery(0))
                {
                    heatRecUrl = this.GetCO2ImgUrl(calculationHandlerDto.UILogic.Calculation, "hr");
                }
            }
            else
            {
                imageUrl = this.GetProductImgUrl(calculationHandlerDto.UILogic.Calculation);
            }

            var tabs = this.GetModuleTabs(calculationHandlerDto.UILogic.Calculation);
            var actions = this.GetActionButtons(calculationHandlerDto.UILogic.Calculation);

            var modules = this._moduleService.GetModules(calculationHandlerDto.UILogic.Calculation.User);

            // Controls starts empty and is filled below with grouped controls. SchemaUrl is
            // computed for every module, CO2 included.
            var result = new CalculationDto()
                         {
                             Controls = new List<InputElementsDto>(),
                             Input = calculationHandlerDto.UILogic.InputData,
                             ImageUrl = imageUrl,
                             SchemaUrl = this.GetSchemaUrl(calculationHandlerDto.UILogic.Calculation),
                             LimitsUrl = limitsUrl,
                             LogPhUrl = logPhUrl,
                             HeatRecUrl = heatRecUrl,
                             SeasonalCalcImgUrl = seasonalCalcImgUrl,
                             ActionButtons = actions,
                             PhLegend = logPhLegendTableRows,
                             Tabs = tabs,
                             Modules = modules
                         };

            if (controls != null)
            {
                // Controls are nested under GroupBox elements. A synthetic visible GroupBox
                // collects everything before the first real one, and each GroupBox element then
                // becomes the parent of the controls that follow it.
                var newGroup = new InputElementsDto() { IsVisible = true, Type = InputElementType.GroupBox.ToString(), };

                foreach (var control in controls)
                {
                    if (control.Type != InputElementType.GroupBox.ToString())
                    {
                        newGroup?.Children.Add(control);
                    }
                    else
                    {
                        // A finished group is emitted only when it is visible and has children, so
                        // empty or hidden groups disappear. For example, [A, Group1, B, Group2]
                        // yields the synthetic group holding A, Group1 holding B, and then Group2
                        // from the final step.
                        if (newGroup != null && newGroup.IsVisible && newGroup.Children.Count > 0)
                        {
                            result.Controls?.Add(newGroup);
                        }

                        newGroup = control;
                    }
                }

                // The last open group is added without the visibility and child checks. A trailing
                // GroupBox, or the synthetic group when there are no real groups or no controls,
                // appears even when empty or hidden.
                result.Controls?.Add(newGroup);
            }

            return result;
        }

        /// <summary>
        /// Returns all seven tabs in a set order with localized labels. Module rules then hide,
        /// enable or add a tooltip to entries in place.
        /// </summary>
        public List<TabDto> GetModuleTabs(CalculationBase calc)
        {
            UserData userData = calc.User;
            enLanguage lang = calc.Options.Lang;

            var resultTabName = DataBase.Token("PAR_Res", lang);
            var limitsTabName = DataBase.Token("WEB_Limits", lang);
            var techDataTabName = DataBase.Token("Dat_TDat", lang);
            var dimensionsTabName = DataBase.Token("WEB_Dimensions", lang);
            var informationTabName = DataBase.Token("PAR_InfoTitle", lang);
            var accTabName = DataBase.Token("Acc_Acc", lang);
            var documentationTabName = DataBase.Token("PAR_Doku", lang);

            // just the name, so the frontend will refer to correct Tab.
            List<TabDto> preloadTabs = new List<TabDto>()
                 {
                     new TabDto("results", resultTabName),
                     new TabDto("limits", limitsTabName),
                     new TabDto("techData", techDataTabName),
                     new TabDto("dimensions", dimensionsTabName),
                     new TabDto("accessories", accTabName),
                     new TabDto("information", informationTabName),
                     new TabDto("documentation", documentationTabName),
                 };

            // Visiblility restriction
            // ModeWWP || PH_Diagram_SQD
            if (calc.Input.ModulID == enModulID.WV || calc.Input.ModulID == enModulID.SQD)
            {
                // Tabs are located by comparing Name with the localized label, and First throws
                // InvalidOperationException if no tab's Name equals it.
                var limitsTab = preloadTabs.First(x => x.Name == limitsTabName);

                limitsTab.Visible = false;
            }

            if (calc.Input.ModulID == enModulID.SQD)
            {
                var informationTab = preloadTabs.First(x => x.Name == informationTabName);

                informationTab.Visible = false;
            }

            // OHF, ESC, LH, LSH, WV, SQD and ACP get the second tooltip token; every other module
            // gets the first.
            var showAccTabWithSecondTabTooltip = calc.Input.ModulID == enModulID.OHF ||
                                     calc.Input.ModulID == enModulID.ESC || calc.Input.ModulID == enModulID.LH || calc.Input.ModulID == enModulID.LSH || calc.Input.ModulID == enModulID.WV || calc.Input.ModulID == enModulID.SQD || calc.Input.ModulID == enModulID.ACP;

            var accTab = preloadTabs.First(x => x.Name == accTabName);
            accTab.ToolTip = DataBase.Token(showAccTabWithSecondTabTooltip ? "Acc_TabToolTip2" : "Acc_TabToolTip1", lang);

            // Enabled comes from the calculation's icon rule for this user, but LH overrides it to
            // disabled regardless.
            accTab.Enabled = calc.GetIconEnabledStatus(enIcon.acc, userData);
            if (calc.Input.ModulID == enModulID.LH)
            {
                accTab.Enabled = false;
            }

            return preloadTabs;
        }

        /// <summary>
        /// Builds limit DTOs only for ACP calculations. Other modules get null without touching the
        /// session.
        /// </summary>
        private async Task<string> GetLimitsUrlForACP(CalculationBase calc)
        {
            if (calc.Input.ModulID != enModulID.ACP)
            {
                return null;
            }

            // A drawing value that is not a number parses as 0, so drawing 0 is requested unless
            // the CapReg trigger or the range check in AddSingleLimitDiagram changes it.
            int.TryParse(calc.Input.TechData_SelectedDraw, out int selectedLimitDrawing);
            var limitDtos = this.GenerateLimitDtos(calc, calc.Input.DiffComprTypes_CO2Step, calc.Input.TechData_SelectedType, selectedLimitDrawing);
            // Both the limit list and the input are stored, and the input is stored after
            // GenerateLimitDtos. That way the session input includes the compressor and drawing
            // that method wrote back into calc.Input.
            await this._sessionService.SetSessionDataAsync("LimitDto", limitDtos);

            await this._sessionService.SetSessionDataAsync("CalcInput", calc.Input);

            // Only the first DTO's URL is used. It is null when the list is empty, for example
            // after GenerateLimitDtos caught an exception, or when that DTO carries only
            // LimitsError.
            var limitsUrl = limitDtos.FirstOrDefault()?.LimitDiagramUrl;

            if (limitsUrl != null)
            {
                // AddSingleLimitDiagram starts its relative part with ?t=li, so the piece after
                // '?' holds the diagram query. w and h are overwritten with the constants here,
                // and every other parameter is kept.
                string[] limitUrlBefAndAfterParams = limitsUrl.Split("?");
                var urlParams = HttpUtility.ParseQueryString(limitUrlBefAndAfterParams[1]);
                urlParams.Set("w", "448");
                urlParams.Set("h", "250");

                // The query is rebuilt from the parsed collection rather than edited as text, so
                // the parameters are serialized again by that collection.
                limitsUrl = limitUrlBefAndAfterParams[0] + "?" + urlParams.ToString();
            }

            return limitsUrl;
        }

        /// <summary>
        /// type is a '|'-separated selection string whose parts mean different things per module.
        /// The method writes the selection into calc.Input and then reruns UpdateAll(false); it
        /// does not call Calculate itself.
        /// </summary>
        public void SelectSpecificCompressorOrUnit(string type, CalculationHandlerDto calculationHandlerDto)
        {
            var calc = calculationHandlerDto.UILogic.Calculation;
            var compressorTypeValue = type.Split('|');

            // The previous compressor is remembered before any branch may replace ComprType. In
            // the SQD branch, and in ACP when CalcResList is null, ComprType is not changed, so
            // both values end up equal.
            calc.Input.LastComprType = calc.Input.ComprType;

            if (calc.Input.ModeACP)
            {
                // In ACP the first part is an index into CalcResList. A non-number parses as 0,
                // and an index outside the list is reset to 0, so '7' with three results picks the
                // first result.
                int.TryParse(compressorTypeValue[0], out int selectedIdx);
                if (calc.Output.CalcResList != null)
                {
                    if (selectedIdx < 0 || selectedIdx >= calc.Output.CalcResList.Count)
                    {
                        selectedIdx = 0;
                    }

                    var opPointResult = calc.Output.CalcResList[selectedIdx];

                    // The compressor type comes from the first configuration only, while motor
                    // setting, size and frequency are copied for every configuration.
                    calc.Input.AcpCompressorCount = opPointResult.ACPData.o_NumCompressor;
                    calc.Input.ComprType =
                        Converter.InternalComprName(opPointResult.ACPData.o_CompressorConfig[0].i_Compressor,
                            calc.Input.ModulID, calc.Input.Refrigerant);

                    // Each configuration index also indexes AcpMotorSetting, AcpMotorSize and
                    // AcpCompressorFrequency. Those arrays need at least as many slots as
                    // o_CompressorConfig has entries.
                    for (int i = 0; i < opPointResult.ACPData.o_CompressorConfig.Length; i++)
                    {
                        calc.Input.AcpMotorSetting[i] =
                            (enAcpMotorSetting)opPointResult.ACPData.o_CompressorConfig[i].i_VSD;

                        calc.Input.AcpMotorSize[i] = 0;
                        // Motor size is cleared and the speed is divided by 60, so a speed of 3000
                        // becomes 50.
                        calc.Input.AcpCompressorFrequency[i] = opPointResult.ACPData.o_CompressorConfig[i].i_Speed / 60d;
                    }
                }

                // Flags_PreselCapa is cleared even when CalcResList is null and nothing else
                // changed.
                calc.Input.Flags_PreselCapa = false;
            } // END ACP
            else
            {
                // For WV the second part sets the pass count: exactly '4' gives 4, and anything
                // else, including no second part, gives 2. A third part that parses as a double in
                // the current culture becomes WaterOutTempVol2 and switches the mode to
                // WaterOutTemp. For example, 'X|4|7' sets 4 passes and 7.
                if (calc.Input.ModulID == enModulID.WV)
                {
                    if (compressorTypeValue.Length >= 2 && compressorTypeValue[1] == "4")
                    {
                        calc.Input.PassCount = 4;
                    }
                    else
                    {
                        calc.Input.PassCount = 2;
                    }

                    if (compressorTypeValue.Length >= 3 && double.TryParse(compressorTypeValue[2], out double outTemp))
                    {
                        calc.Input.WaterOutTempVolMode = enWaterOutTempVolMode.WaterOutTemp;
                        calc.Input.WaterOutTempVol2 = outTemp;
                    }
                }

                // For these modules and the CS_CSVH and CS_CSVW series, an integer second part
                // becomes FCMotorFrequence. A non-integer or absent part leaves the previous
                // frequency. WV and these modules still go on to the ComprType assignment below.
                if (calc.Input.ModulID == enModulID.VELVORA || calc.Input.ModulID == enModulID.SHK || calc.Input.ModulID == enModulID.LH || calc.Input.ModulID == enModulID.HS || calc.Input.ModulID == enModulID.ESC || (calc.Input.Series == enSeries.CS_CSVH) || (calc.Input.Series == enSeries.CS_CSVW))
                {
                    if (compressorTypeValue.Length >= 2 && int.TryParse(compressorTypeValue[1], out int fCMotorFrequence))
                    {
                        calc.Input.FCMotorFrequence = fCMotorFrequence;
                    }
                }

                // SQD selections are matched against the complete type string, not just its first
                // part, and copy that result's shell geometry. An unmatched string changes only
                // the two Max*Op flags.
                if (calc.Input.ModulID == enModulID.SQD)
                {
                    var relatedSqdCompressorResult = calc.Output.CalcResList.FirstOrDefault(x => x.ComprType == type);

                    if (relatedSqdCompressorResult != null)
                    {
                        calc.Input.ShellSize = relatedSqdCompressorResult.ShellIde;
                        calc.Input.TubeLength = relatedSqdCompressorResult.TubeLength;
                        calc.Input.BundleType = relatedSqdCompressorResult.NRowsC;
                        calc.Input.NumberOfBaffle = relatedSqdCompressorResult.Baffles;
                        calc.Input.Distributor = relatedSqdCompressorResult.Dist;
                    }

                    calc.Input.MaxShellSizeOp = false;
                    calc.Input.MaxTubeLengthOp = false;
                }
                else
                {
                    // The internal compressor name is derived from the first part together with
                    // the module and the refrigerant.
                    calc.Input.ComprType = Converter.InternalComprName(compressorTypeValue[0], calc.Input.ModulID, calc.Input.Refrigerant);
                    calc.Input.Flags_PreselCapa = false;
                }
            }

            // Accessory settings are reset after every selection. UpdateAll(false) then refreshes
            // the UI logic from the new input.
            calc.ResetAccessorySettings();

            calculationHandlerDto.UILogic.UpdateAll(false);
        }

        /// <summary>
        /// Builds the toolbar as eight buttons in a set order: calculate, new, save, open, pdf,
        /// parallel data, seasonal and lot sheet.
        /// </summary>
        public List<ActionButton> GetActionButtons(CalculationBase calc)
        {
            UserData userData = calc.User;
            enLanguage lang = calc.Options.Lang;

            var calcBtn = new ActionButton()
                          {
                              ToolTip = DataBase.Token("WEB_Calculate", lang),
                              ImageUrl = UrlHelper.BaseUrl + "img/ico_calculate.png"
                          };

            var proNewBtn = new ActionButton()
                            {
                                ToolTip = DataBase.Token("PAR_mProjNew", lang),
                                ImageUrl = UrlHelper.BaseUrl + "img/ico_new.png"
                            };

            var proSaveBtn = new ActionButton()
                             {
                                 ToolTip = DataBase.Token("PAR_mProjSave", lang),
                                 ImageUrl = UrlHelper.BaseUrl + "img/ico_save.png"
                             };

            var proOpenBtn = new ActionButton()
                             {
                                 ToolTip = DataBase.Token("PAR_mProjOpen", lang),
                                 ImageUrl = UrlHelper.BaseUrl + "img/ico_open.png"
                             };

            var pdfBtn = new ActionButton() { ToolTip = DataBase.Token("Drk_OutputPDF", lang), ImageUrl = UrlHelper.BaseUrl + "img/ico_pdf.png" };

            var boardDataBtn = new ActionButton()
                               {
                                   ToolTip = DataBase.Token("PAR_Title", lang),
                                   ImageUrl = UrlHelper.BaseUrl + "img/ico_par.png"
                               };

            var seasonalBtn = new ActionButton()
                              { ToolTip = DataBase.Token("WEB_SeasonalIcon", lang), ImageUrl = UrlHelper.BaseUrl + "img/ico_eer.png" };

            // The lot sheet button carries its download URL, with the calculation id and cont=lot,
            // in Value.
            var lotSheetBtn = new ActionButton()
                              {
                                  ToolTip = DataBase.Token("LOT_Sheet", lang),
                                  ImageUrl = UrlHelper.BaseUrl + "img/ico_lot.png",
                                  Value = UrlHelper.DownloadUrl + $"?cid={calc.CalcID}&cont=lot"
                              };

            // Calculate, parallel data and seasonal follow the calculation's icon rules for this
            // user. Open and save are enabled unconditionally.
            calcBtn.Enabled = calc.GetIconEnabledStatus(enIcon.calculate, userData);
            proOpenBtn.Enabled = true;
            proSaveBtn.Enabled = true;
            boardDataBtn.Enabled = calc.GetIconEnabledStatus(enIcon.parallel, userData);
            seasonalBtn.Enabled = calc.GetIconEnabledStatus(enIcon.eer, userData);

            // The lot sheet is offered only for LH, which also disables the parallel data button.
            // Other modules hide and disable the lot sheet.
            if (calc.Input.ModulID == enModulID.LH)
            {
                lotSheetBtn.Enabled = calc.GetIconEnabledStatus(enIcon.lot, userData);
                boardDataBtn.Enabled = false;
            }
            else
            {
                lotSheetBtn.Enabled = lotSheetBtn.Visible = false;
            }

            // PDF stays enabled for every module except SQD, where it needs exactly one entry in
            // DiffComprTypes.
            pdfBtn.Enabled = calc.Input.ModulID != enModulID.SQD || calc.Output.DiffComprTypes.Count == 1;

            return new List<ActionButton>()
                   {
                       calcBtn, proNewBtn, proSaveBtn, proOpenBtn, pdfBtn, boardDataBtn, seasonalBtn, lotSheetBtn,
                   };
        }

        /// <summary>
        /// Applies the given updates and stores input and user in the session.
        /// </summary>
        /// <param name="uiLogic"></param>
        /// <param name="updates"></param>
        /// <returns></returns>
        public async Task<CalculationHandlerDto> CalculationHandler(UILogicBase uiLogic, Func<UILogicBase, Task> updates = null)
        {
            // Process incoming changes through UPDATES function
            if (updates != null)
            {
                // Updates run before the session writes, so the stored CalcInput and User reflect
                // the changes. With no updates, the current state is stored as it is.
                await updates(uiLogic);
            }

            await this._sessionService.SetSessionDataAsync("CalcInput", uiLogic.InputData);
            await this._sessionService.SetSessionDataAsync("User", uiLogic.Calculation.User);

            // final result
            CalculationHandlerDto calculationHandlerDto = new CalculationHandlerDto(uiLogic);

            return calculationHandlerDto;
        }

        /// <summary>
        /// Product picture on the left...
        /// </summary>
        public string GetProductImgUrl(CalculationBase calc)
        {
            // A null or empty image name yields null rather than a URL that ends at the products
            // folder.
            string imgName = calc.GetProductImg(false, true);

            return string.IsNullOrEmpty(imgName) ? null : UrlHelper.BaseUrl + "img/products/" + imgName;
        }

        /// <summary>
        /// CO2 Log pH diagram
        /// </summary>
        public string GetCO2ImgUrl(CalculationBase calc, string type)
        {
            // Uses LimitUrl as the base. type picks the image (CreateControlsResponse passes ph or
            // hr), and x adds the current time in milliseconds.
            var url = new UriBuilder(UrlHelper.LimitUrl);
            Dictionary<string, string> parameters = new Dictionary<string, string>
                {
                    { "t", type },
                    { "cid", $"{calc.CalcID}" },
                    { "x", $"{Helpers.DateTimeNowMs}" },
                };
            var query = Helpers.BuildUrlQuery(url, parameters);

            return $"{url}?{query}";
        }

        /// <summary>
        /// Seasonal Calculation DIag
        /// </summary>
        public string GetSeasonalCalculationDiagramUrl(CalculationBase calc)
        {
            // qo and eer are scaled by 100 and truncated to non-negative integers: a capacity of
            // -12.5 gives 1250, and an EER coefficient of 2.75 gives 275. Both stay 0 when Output
            // is null or there are no results.
            var qo = 0;
            var eer = 0;
            if (calc.Output != null && calc.Output.CalcResList.Count > 0)
            {
                qo = (int)Math.Abs(calc.Output.CalcResList[0].Capacity * 100);
                eer = (int)Math.Abs(calc.Output.EERCoeff * 100);
            }

            var url = new UriBuilder(UrlHelper.DiagramUrl);
            Dictionary<string, string> parameters = new Dictionary<string, string>
                {
                    { "t", "eer" },
                    { "cid", $"{calc.CalcID}" },
                    { "qo", $"{qo}" },
                    { "eer", $"{eer}" },
                    { "meth", $"{calc.Input.CalcMethod}" },
                };

            var query = Helpers.BuildUrlQuery(url, parameters);

            return $"{url}{query}";
        }

        /// <summary>
        /// Runs the calculation. When the calculation asks for an automatic re-run, it adopts the
        /// chosen types or method and calculates a second time.
        /// </summary>
        private void Calculate_Click(UILogicBase uiLogic)
        {
            using (this._telemetryClient.StartOperation<DependencyTelemetry>("Calculate_Click > uiLogic.Calculation.Calculate()"))
            {
                uiLogic.Calculation.Calculate();
            }

            // When no re-run is wanted the method returns here, which also leaves
            // LimitTrigger_CapReg as it was.
            if (!uiLogic.Calculation.AutomRecalcWithTypeSelection())
            {
                return;
            }

            if (uiLogic.Calculation.Input.ModulID == enModulID.CO2)
            {
                // For CO2, the types found by the first pass are written into ComprTypeArray, and
                // the CO2SelectComprType element is switched before the second pass. Without that
                // element no second pass runs.
                var inDiffComp = uiLogic.Calculation.UILogic.FindElement((int)UILogicBase.InputID.CO2SelectComprType);
                if (inDiffComp != null)
                {
                    // Rows 0 to 2 hold circles 1 to 3 and row 3 the ejectors, with ten slots per
                    // row indexed by ComprNo - 1. So circle 2, compressor 3 lands in newTypes[1,
                    // 2], and slots with no result stay null.
                    var newTypes = new string[4, 10];

                    foreach (var opPointResult in uiLogic.Calculation.Output.CalcResList)
                    {
                        // Results with CircleNo outside 1 to 3, or with ComprNo 0, are ignored.
                        // For the first compressor of a circle, a positive FCFrequence is stored
                        // in FCMotorFrequAry at the circle's index.
                        if (opPointResult.CircleNo == 1 && opPointResult.ComprNo > 0)
                        {
                            newTypes[0, opPointResult.ComprNo - 1] = opPointResult.ComprTypeInt;
                            if (opPointResult.ComprNo == 1 && opPointResult.FCFrequence > 0)
                            {
                                // The array is read, changed and assigned back through the
                                // property, so the change passes through the setter.
                                var fcMotorFrequAry = uiLogic.Calculation.Input.FCMotorFrequAry;
                                fcMotorFrequAry[0] = opPointResult.FCFrequence;
                                uiLogic.Calculation.Input.FCMotorFrequAry = fcMotorFrequAry;
                            }
                        }

                        if (opPointResult.CircleNo == 2 && opPointResult.ComprNo > 0)
                        {
                            newTypes[1, opPointResult.ComprNo - 1] = opPointResult.ComprTypeInt;
                            if (opPointResult.ComprNo == 1 && opPointResult.FCFrequence > 0)
                            {
                                var fcMotorFrequAry = uiLogic.Calculation.Input.FCMotorFrequAry;
                                fcMotorFrequAry[1] = opPointResult.FCFrequence;
                                uiLogic.Calculation.Input.FCMotorFrequAry = fcMotorFrequAry;
                            }
                        }

                        if (opPointResult.CircleNo == 3 && opPointResult.ComprNo > 0)
                        {
                            newTypes[2, opPointResult.ComprNo - 1] = opPointResult.ComprTypeInt;
                            if (opPointResult.ComprNo == 1 && opPointResult.FCFrequence > 0)
                            {
                                var fcMotorFrequAry = uiLogic.Calculation.Input.FCMotorFrequAry;
                                fcMotorFrequAry[2] = opPointResult.FCFrequence;
                                uiLogic.Calculation.Input.FCMotorFrequAry = fcMotorFrequAry;
                            }
                        }
                    }

                    var existingTypes = uiLogic.Calculation.Input.ComprTypeArray;

                    for (int i = 0; i < 10; i++)
                    {
                        // Ejector slots take types from the booster design result for the first NE
                        // slots when ejectors are enabled and that data exists. All remaining
                        // slots keep the values already in ComprTypeArray.
                        if (uiLogic.Calculation.Input.CO2EjectorEnabled && uiLogic.Calculation.Output.Co2BoosterDesignRes != null
                                     && uiLogic.Calculation.Output.Co2BoosterDesignRes.o_EjectorData != null
                                     && i < uiLogic.Calculation.Output.Co2BoosterDesignRes.o_EjectorData.NE)
                        {
                            newTypes[3, i] = uiLogic.Calculation.Output.Co2BoosterDesignRes.o_EjectorData.EjectorData[i]
                                .Typ;
                        }
                        else
                        {
                            newTypes[3, i] = existingTypes[3, i];
                        }
                    }

                    uiLogic.Calculation.Input.ComprTypeArray = newTypes;

                    // Clearing Flags_PreselCapa, setting field 0 of the element and running
                    // UpdateAll all happen before the second Calculate, so that pass runs on the
                    // adopted types.
                    uiLogic.Calculation.Input.Flags_PreselCapa = false;

                    inDiffComp.SetField(0, true);

                    using (this._telemetryClient.StartOperation<DependencyTelemetry>("Calculate_Click > if > uiLogic.UpdateAll()"))
                    {
                        uiLogic.UpdateAll(false);
                    }

                    using (this._telemetryClient.StartOperation<DependencyTelemetry>("Calculate_Click > if > uiLogic.Calculation.Calculate()"))
                    {
                        uiLogic.Calculation.Calculate();
                    }
                }
            }
            else
            {
                // Other modules set field 0 of the CalcMethod element instead. If that element is
                // absent, no second pass runs.
                var inCalcMethod = uiLogic.FindElement((int)UILogicBase.InputID.CalcMethod);
                if (inCalcMethod != null)
                {
                    inCalcMethod.SetField(0, true);
                    using (this._telemetryClient.StartOperation<DependencyTelemetry>("Calculate_Click > else > uiLogic.UpdateAll()"))
                    {
                        uiLogic.UpdateAll(false);
                    }

                    using (
                        this._telemetryClient.StartOperation<DependencyTelemetry>(
                            "Calculate_Click > else > uiLogic.Calculation.Calculate()"))
                    {
                        uiLogic.Calculation.Calculate();
                    }
                }
            }

            // Reached only after an automatic re-run. AddSingleLimitDiagram later matches this
            // value against each drawing's CRStep and resets it to 0 on a match.
            uiLogic.Calculation.Input.LimitTrigger_CapReg = uiLogic.Calculation.Input.CapReg;
        }

        /// <summary>
        /// Pads shorter non-empty rows to the length of the longest row, so rows of 3 and 5 cells
        /// leave the first with two extra cells. Empty rows and an empty matrix, where
        /// DefaultIfEmpty gives 0, stay as they are.
        /// </summary>
        private void NormalizingResultsColumnsLength(List<List<ResultMatrixCell>> resultsOutputDtoMx)
        {
            var maxColumnPerRow = resultsOutputDtoMx.Select(x => x.Count).DefaultIfEmpty(0).Max();

            resultsOutputDtoMx.ForEach(
                x =>
                    {
                        if (x.Any() && x.Count < maxColumnPerRow)
                        {
                            // if missing, add at least one empty column (first row, last row, first column, last column)
                            for (int i = x.Count; i < maxColumnPerRow; i++)
                            {
                                // Each new cell copies the style of the cell before it: either the
                                // row's own last cell or the previous padding cell. Padding
                                // therefore continues the row's last style.
                                x.Add(new ResultMatrixCell() { Style = x[i - 1].Style });
                            }
                        }
                    });
        }

        /// <summary>
        /// Calculation Results
        /// </summary>
        /// <returns></returns>
        public ResultsOutputDto GenerateResultsOutputDto(UILogicBase uiLogic, string resultView = null)
        {
            // Recalculates unless in accessory mode, then collects hint and error texts and a
            // filtered copy of the result matrix. In accessory mode, a failed liquid temperature
            // check returns early with only the error filled.
            ResultsOutputDto resultsDto = new ResultsOutputDto()
            {
                HintHeader = DataBase.Token("GLOB_AddInfo", uiLogic.Calculation.Options.Lang)
            };
            Tordalio.CalculationBase calc = uiLogic.Calculation;
            // A separate list of the current results is taken before Calculate_Click. The matrix
            // filter below can then use the circle numbers and open/closed flags as they were
            // before recalculating.
            List<OpPointResult> opPointResultsBackup = calc.Output.CalcResList.ToList();

            if (!calc.Input.ModeACC)
            {
                using (this._telemetryClient.StartOperation<DependencyTelemetry>("Calculate_Click"))
                {
                    // tordalio code double calls the functions inside the method Click_Calculate
                    // because of that, bringing it in the same scope allows that code to run only
                    // once.
                    this.Calculate_Click(uiLogic);
                }
            }

            // In PAR or EER mode, a null or empty view defaults to the overview, RESOVW.
            if (!calc.Input.ModeACC)
            {
                if (calc.Input.ModePAR || calc.Input.ModeEER)
                {
                    if (string.IsNullOrEmpty(resultView))
                    {
                        resultView = "RESOVW";
                    }
                }
            }

            // Only RESOVW and RESDET are accepted as views; any other string leaves
            // Output.ResultView and the current tab unchanged.
            if (!calc.Input.ModeACC)
            {
                if (calc.Input.ModePAR || calc.Input.ModeEER)
                {
                    if (resultView == "RESOVW" || resultView == "RESDET")
                    {
                        calc.Output.ResultView = resultView;
                        calc.Input.CurrTabView = enTabView.RES;
                    }
                }
            }

            // For ACP the view is applied without checking accessory mode, and the result matrix
            // is rebuilt through GetResultMatrix.
            if (calc.InheritedModule == enModulID.ACP)
            {
                if (resultView == "RESOVW" || resultView == "RESDET")
                {
                    calc.Output.ResultView = resultView;
                    calc.Input.CurrTabView = enTabView.RES;
                    
                    using (this._telemetryClient.StartOperation<DependencyTelemetry>("GetResultMatrix"))
                    {
                        calc.GetResultMatrix();
                    }
                }
            }

            #region Norm hint = output.normtxt

            resultsDto.NormTxt = new List<string>();
            // Accessory mode takes its hints from the accessory result. Otherwise the first
            // result's hint and norm texts come before the output-level norm texts, followed by
            // non-fatal error texts when flagged. No results means no texts.
            if (calc.Input.ModeACC)
            {
                resultsDto.NormTxt.AddRange(calc.Output.AccRes.HintText);
            }
            else
            {
                if (calc.Output.CalcResList.Count > 0)
                {
                    resultsDto.NormTxt.AddRange(calc.Output.CalcResList.First().HintTxt);
                    resultsDto.NormTxt.AddRange(calc.Output.CalcResList.First().NormTxt);
                    resultsDto.NormTxt.AddRange(calc.Output.NormTxt);

                    if (calc.Output.NonFatalError)
                    {
                        resultsDto.NormTxt.AddRange(calc.Output.NonFatalErrorTxt);
                    }
                }
            }

            #endregion Norm hint = output.normtxt

            #region FatalError (warnings) = output.error

            resultsDto.FatalErrorTxt = new List<string>();
            if (calc.Input.ModeACC)
            {
                // If CheckTempLiquWCC fails, the method ends here with error number -49 and the
                // temperature text, so no matrix or summary is built.
                if (!calc.CheckTempLiquWCC(out string celsiusStr))
                {
                    resultsDto.FatalErrorNr = -49;
                    resultsDto.FatalErrorTxt.Add(DataBase.Token("Err_49", calc.Options.Lang) + ": " + celsiusStr + " [49]");
                    return resultsDto;
                }

                // Otherwise the accessory result supplies the error number and text. FatalErrorTxt
                // holds that text even when it is empty.
                resultsDto.FatalErrorNr = calc.Output.AccRes.Error;
                resultsDto.FatalErrorTxt.Add(calc.Output.AccRes.ErrorText);
            }
            else
            {
                resultsDto.FatalErrorNr = calc.Output.FatalErrorNr;
                resultsDto.FatalErrorTxt.Add(calc.Output.FatalErrorTxt);
            }

            // Op-point errors are scanned from index 1. Each non-zero number overwrites
            // FatalErrorNr, so the last failing op point sets the final number, while every
            // failing text is appended.
            for (int opPointIdx = 1; opPointIdx < calc.Output.FatalErrorTxtOpPoint.Count; opPointIdx++)
            {
                if (calc.Output.FatalErrorNrOpPoint[opPointIdx] != 0)
                {
                    resultsDto.FatalErrorNr = calc.Output.FatalErrorNrOpPoint[opPointIdx];
                    resultsDto.FatalErrorTxt.Add(calc.Output.FatalErrorTxtOpPoint[opPointIdx]);
                }
            }

            #region make sure the warnings are formatted based on the decimal separator selected by the user

            // read the decimal character that is selected by the user to return results respecting it.
            string decimalCharSeparator =
                uiLogic.Calculation.Options.GetDecimalChar(CultureInfo.CurrentCulture);

            // Every error text is rewritten with the user's decimal character, so numbers inside
            // warnings match the way inputs are shown.
            resultsDto.FatalErrorTxt =
                resultsDto.FatalErrorTxt.Select(x => Tordalio.Utils.ChangeDecimalSeparator(x, decimalCharSeparator))
                    .ToList();

            #endregion

            #endregion FatalError (warnings) = output.error

            if (calc?.Output != null)
            {
                bool hasDiffComressor = false;

                // The summary table exists only for PAR, EER or CO2, and only when the detailed
                // matrix has rows and accessory mode is off.
                if (calc.Input.ModePAR || calc.Input.ModeEER || calc.Input.ModulID == enModulID.CO2)
                {
                    if (calc.Output.ResMatrix.Mx.Count > 0 && !calc.Input.ModeACC)
                    {
                        resultsDto.ResultInfo = new ResultInfo();
                        // CO2 has no overview/detail switch, so its ResultInfo leaves Tabs unset.
                        if (calc.Input.ModulID != enModulID.CO2)
                        {
                            resultsDto.ResultInfo.Tabs = new List<ParallelCompoundTab>()
                                                      {
                                                          new ParallelCompoundTab()
                                                          {
                                                              Label = DataBase.Token("PARACC_Overv", calc.Options.Lang), Value = "RESOVW"
                                                          },
                                                          new ParallelCompoundTab()
                                                          {
                                                              Label = DataBase.Token("GLOB_Detail", calc.Options.Lang), Value = "RESDET"
                                                          }
                                                      };
                        }

                        string hintText = calc.Input.CalcMethod + " " + DataBase.Token("WEB_LegendEERCoeff", calc.Options.Lang);
                        resultsDto.ResultInfo.Table = new List<ParallelCompoundTableField>();

                        // The coefficient row appears for IPLV, prEN14825, ESEER and SEPR. CO2
                        // also gets a total COP row with the same value, so CO2 with one of those
                        // methods lists the value twice.
                        if (calc.Input.ModeEER || calc.Input.ModulID == enModulID.CO2)
                        {
                            var validTypes = new List<enCalcMethod>
                            {
                                enCalcMethod.IPLV, enCalcMethod.prEN14825,
                                enCalcMethod.ESEER, enCalcMethod.SEPR,
                            };

                            if (validTypes.Contains(calc.Input.CalcMethod))
                            {
                                resultsDto.ResultInfo.Table.Add(new ParallelCompoundTableField()
                                                    {
                                                        AltTxt = hintText,
                                                        Key = calc.Input.CalcMethod.ToString(),
                                                        Value = calc.Output.EERCoeff_s
                                                    });
                            }

                            if (calc.Input.ModulID == enModulID.CO2)
                            {
                                resultsDto.ResultInfo.Table.Add(new ParallelCompoundTableField()
                                                    {
                                                        AltTxt = hintText,
                                                        Key = DataBase.Token("GLOB_COP_total", calc.Options.Lang),
                                                        Value = calc.Output.EERCoeff_s
                                                    });
                            }
                        }

                        // SEPR in EER mode also lists the annual power consumption.
                        if (calc.Input.ModeEER && calc.Input.CalcMethod == enCalcMethod.SEPR)
                        {
                            resultsDto.ResultInfo.Table.Add(new ParallelCompoundTableField()
                                                {
                                                    AltTxt = DataBase.Token("WEB_LegendWAnnual", calc.Options.Lang),
                                                    Key = "W<sub>annual</sub>",
                                                    Value = calc.Output.AnnualPowerConsum_s
                                                });
                        }
                    } // ResMatrix.Mx.Count > 0 && !ModeACC
                }

                // The displayed matrix is a copy whose row lists are new but whose cells are the
                // same objects. The icon, link, image and special changes below therefore also
                // appear in the calculation's own matrix.
                using (this._telemetryClient.StartOperation<DependencyTelemetry>("Filling The Mx Matrix"))
                {
                    List<List<ResultMatrixCell>> cloneMx = null;

                    // The overview matrix is used when the view is RESOVW outside ACP, or when no
                    // view is set in PAR or EER mode outside accessory mode. Because && binds
                    // tighter than ||, the first condition needs both of its parts.
                    if (calc.Output.ResultView == "RESOVW" && !calc.Input.ModeACP ||
                        (string.IsNullOrEmpty(calc.Output.ResultView) && (calc.Input.ModePAR || calc.Input.ModeEER)
                                                                      && !calc
                                                                          .Input
                                                                          .ModeACC))
                    {
                        /*
                         * RESOVW does not require the filtering. CalcResList order for this
                         * resultView has the correct order to be displayed.
                         */
                        cloneMx = calc.Output.ResMatrixOvw.Mx.Select(
                                row => row.ToList())
                            .ToList();
                    }
                    else
                    {
                        // Every other case copies the detailed matrix and filters it cell by cell
                        // against the results' open/closed state.
                        cloneMx =
                            calc.Output.ResMatrix.Mx.Select(
                                    row => row.ToList())
                                .ToList();

                        for (int j = 0; j < calc.Output.ResMatrix.Mx.Count; j++)
                        {
                            // opPoint starts at -3 and is incremented before each cell, so the
                            // first two cells of a row map to -2 and -1 and the third cell to
                            // result 0. Cells before that never consult the results.
                            int opPoint = -3;
                            bool allOpInCircle = true; // open all operating points in the circle,
                            bool showInner1 = true;
                            bool showInnerRowOp = true;
                            bool showMb3Ovw = true;

                            // The loop walks the calculation's row while removals go to the copy,
                            // so removing a cell does not disturb the iteration.
                            foreach (ResultMatrixCell col in calc.Output.ResMatrix.Mx[j])
                            {
                                opPoint++;

                                // Accessory and ACP modes keep the circle flag set. Otherwise the
                                // result at this cell's position sets the flags, and positions
                                // beyond the backup list reuse the state carried over from the
                                // previous cell.
                                if (calc.Input.ModeACC || calc.Input.ModeACP)
                                {
                                    allOpInCircle = true;
                                }
                                else if (opPointResultsBackup != null && opPoint >= 0 && opPointResultsBackup.Count > opPoint)
                                {
                                    // TORDALIO made a change causing specials to appear randomly in
                                    // the UI, so needed to use the original CalcResList to then
                                    // properly filter the matrix.
                                    if (opPointResultsBackup[opPoint].CircleNo == 0)
                                    {
                                        allOpInCircle = true;

                                        // first row
                                        showInnerRowOp = true;
                                        // A circle-level result (CircleNo 0) decides through its
                                        // ShowResultOpened whether the cells after it stay
                                        // visible.
                                        showInner1 = opPointResultsBackup[opPoint].ShowResultOpened;
                                    }
                                    else if (opPointResultsBackup[opPoint].ComprNo == 0)
                                    {
                                        // first column.
                                        showInnerRowOp = true;
                                    }
                                    else if ((!calc.Input.ModeEER
                                              && opPointResultsBackup[opPoint].CRStepNo == 1)
                                             || (calc.Input.ModeEER
                                                 && opPointResultsBackup[opPoint].CapStepNo == 1))
                                    {
                                        // main body
                                        showInnerRowOp = true;
                                        // A first step (CRStepNo 1, or CapStepNo 1 in EER mode)
                                        // decides through ShowResultOpened whether the step cells
                                        // after it stay visible.
                                        showMb3Ovw = opPointResultsBackup[opPoint].ShowResultOpened;
                                    }
                                }

                                // A cell is removed from the copy unless both flags are set, but
                                // download cells are kept whatever the state.
                                if (!(allOpInCircle & showInnerRowOp) && col.Special != "DOWNLD")
                                {
                                    cloneMx[j].Remove(col);
                                }
                                else if (col.Special == "OPNCLS")
                                {
                                    // Open/close cells get COLLAPSE when their section is shown
                                    // and EXPAND when it is hidden. OPPOINT cells follow the
                                    // circle flag; all others follow the step flag.
                                    if ((col.Style == "OPPOINT" && showInner1)
                                        || (col.Style != "OPPOINT" && showMb3Ovw))
                                    {
                                        col.ButtonIcon = "COLLAPSE";
                                    }
                                    else
                                    {
                                        col.ButtonIcon = "EXPAND";
                                    }
                                }

                                // A type-selection cell makes the method fill PrevCompressor and
                                // NextCompressor further down.
                                if (col.Special == "TYPVORG_GR" || col.Special == "TYPVORG_KL")
                                {
                                    hasDiffComressor = true;
                                }

                                // Cells whose image name contains asercom get the calculation's
                                // link, a full png URL and the CERT special. Because the name is
                                // expanded in place, the cells shared with the calculation's
                                // matrix now hold the URL.
                                if (!string.IsNullOrEmpty(col.Image) &&
                                    (col.Image.Contains("asercom")))
                                {
                                    col.Link = calc.GetAsercomLink();
                                    col.Image = UrlHelper.BaseUrl + "img/" + col.Image + ".png";
                                    col.Special = "CERT";
                                }

                                // The flags set while handling this cell apply to the cells after
                                // it in the same row, and every row starts again with both flags
                                // true.
                                allOpInCircle = showInner1;

                                showInnerRowOp = showMb3Ovw;
                            }
                        }  // for LOOP
                    }

                    if (opPointResultsBackup != null)
                    {
                        // The earlier results list is put back only when at least one of its
                        // entries is open. That way the open/closed choices survive a
                        // recalculation that replaced the list.
                        if (opPointResultsBackup.Any(x => x.ShowResultOpened))
                        {
                            // If for some reason calc.Output.CalcResList has been changed during this
                            // loop above, it will be cleaned after the loop.
                            calc.Output.CalcResList = opPointResultsBackup;
                        }
                    }

                    // Cleanup order matters. The first column and special or empty rows go first,
                    // padding then measures the final row lengths, and DTO ids are assigned last
                    // from the final positions.
                    RemoveUnnecessaryMatrixRows(cloneMx);

                    NormalizingResultsColumnsLength(cloneMx);
                    resultsDto.Mx = GetResultMatrixCellDto(cloneMx, calc.Input.ModulID);
                }

                // ResultView is returned and then cleared, so the next call without a view falls
                // back to the mode defaults instead of repeating the last view.
                resultsDto.ResultView = calc.Output.ResultView;

                calc.Output.ResultView = string.Empty;

                if (hasDiffComressor)
                {
                    // Neighbours come from ComprList around the current type: for [A, B, C] with B
                    // current, previous is A and next is C. If the type is absent, FindIndex gives
                    // -1, so previous is the default value and next is the first entry.
                    var currCompressorIdx = calc.Input.ComprList.FindIndex(x => x == calc.Input.ComprType);
                    resultsDto.PrevCompressor = calc.Input.ComprList.ElementAtOrDefault(currCompressorIdx - 1);
                    resultsDto.NextCompressor = calc.Input.ComprList.ElementAtOrDefault(currCompressorIdx + 1);
                }
            }

            return resultsDto;
        }

        // remove unnecessary columns and/or rows with no data
        // EXCEL - this is a inner property for download cell.
        private void RemoveUnnecessaryMatrixRows(List<List<ResultMatrixCell>> mx)
        {
            // A cell counts as empty when every public property of ResultMatrixCell is null or
            // converts to an empty string.
            var props = typeof(ResultMatrixCell).GetProperties();

            // The first column is dropped only when every non-empty row starts with an empty cell
            // or with a cell whose Special is in ResultProperties.Specials. Empty rows do not
            // block it.
            bool hasFirstColumnWithoutData =
                mx.All(
                    x => props.All(
                        p => !x.Any() || string.IsNullOrEmpty(p.GetValue(x.First())?.ToString()) || ResultProperties.Specials.Contains(x.First().Special)));

            if (hasFirstColumnWithoutData)
            {
                mx.ForEach(x =>
                    {
                        if (!x.Any())
                        {
                            return;
                        }

                        x.RemoveAt(0);
                    });
            }

            // Each row then loses all cells whose Special is in Specials. A row is removed if what
            // remains is entirely empty or contains an EXCEL cell. Rows left with no cells at all
            // stay in the matrix.
            for (int rowIdx = 0; rowIdx < mx.Count; rowIdx++)
            {
                var row = mx[rowIdx];
                row.RemoveAll(x => ResultProperties.Specials.Contains(x.Special));

                if (row.Any())
                {
                    var hasOnlyEmptyColumns = row.All(x => props.All(p => string.IsNullOrEmpty(p.GetValue(x)?.ToString())));

                    var shouldBeRemoved = row.Any(x => x.Special == "EXCEL");

                    if (hasOnlyEmptyColumns || shouldBeRemoved)
                    {
                        mx.RemoveAt(rowIdx);

                        // Stepping back after RemoveAt makes the loop look at the row that moved
                        // into this index.
                        rowIdx--;
                    }
                }
            }
        }

        /// <summary>
        /// Converts cells to DTOs whose ids are row_column from the final, filtered positions, so
        /// ids can change between calls as sections open and close.
        /// </summary>
        private List<List<ResultMatrixCellDto>> GetResultMatrixCellDto(List<List<ResultMatrixCell>> mx, enModulID modulId)
        {
            var resultsCellDtoMx = new List<List<ResultMatrixCellDto>>();

            for (int rowIdx = 0; rowIdx < mx.Count; rowIdx++)
            {
                var row = new List<ResultMatrixCellDto>();
                for (int colIdx = 0; colIdx < mx[rowIdx].Count; colIdx++)
                {
                    var cell = mx[rowIdx][colIdx];

                    // Download cells get a link to DownloadUrl with cont=pareer and format=csv set
                    // in its query.
                    if (cell.Special == "DOWNLD")
                    {
                        // Set link for downloading Excel potentially before
                        var uriBuilder = new UriBuilder(UrlHelper.DownloadUrl + "?");
                        var query = HttpUtility.ParseQueryString(uriBuilder.Query);
                        query["cont"] = "pareer";
                        query["format"] = "csv";
                        uriBuilder.Query = query.ToString();

                        cell.Link = uriBuilder.ToString();
                    }

                    /*
                    Changing the link to Text1 because the result page shows a link icon in every cell,
                    and a link in this specfic cell was causing a redirection to this link leading
                    to a display bug in the page.
                    */

                    string link = (modulId == enModulID.SQD && cell.Style == "HDLN1") ? cell.Text1 : cell.Link;

                    row.Add(
                        new ResultMatrixCellDto()
                        {
                            Id = $"{rowIdx}_{colIdx}",
                            Text1 = cell.Text1,
                            Text2 = cell.Text2,
                            Image = cell.Image,
                            Link = link,
                            Special = cell.Special,
                            Style = cell.Style,
                            ButtonIcon = cell.ButtonIcon
                        });
                }

                resultsCellDtoMx.Add(row);
            }

            return resultsCellDtoMx;
        }

        /// <summary>
        /// Prepares the session with uiLogic and calc, then return with the same logic.
        /// </summary>
        /// <returns></returns>
        public async Task<Tordalio.UILogicBase> GetUILogic(string cid = null, string mod = null, bool? modeAcc = null, bool resetSession = false)
        {
            // First we must grab the user and calc from the session
            // This user is generated only in [POST]LogonModel file and passed towards FrontEnd using 'users/me' endpoint.
            var user = await this._sessionService.GetUserFromSessionAsync();
            // The session input and output are loaded first; both may be discarded below when the
            // module changes or a reset is requested.
            var calcInput = await this._sessionService.GetSessionDataAsync<CalculationInput>("CalcInput");
            var calcOutput = await this._sessionService.GetSessionDataAsync<CalculationOutput>("CalcOutput");

            var parsedMod = Converter.ModulID(mod);

            // ACP falls back to mVELVORA unless both the global ACP flag and the user flag allow it.
            if (parsedMod == enModulID.ACP)
            {
                if (!UserData.IncludesACP || !user.EnableACP)
                {
                    parsedMod = enModulID.VELVORA;
                }
            }

            // The stored calculation is discarded when a requested module differs from the stored
            // one, or on reset. Stored accessory updates are removed with it, so they are not
            // replayed on the next calculation. A null mod never triggers the switch.
            if ((mod != null && calcInput != null && calcInput.ModulID != parsedMod) ||
                resetSession)
            {
                calcInput = null;
                calcOutput = null;
                await this._sessionService.RemoveSessionDataAsync("CalcInput");
                await this._sessionService.RemoveSessionDataAsync("CalcOutput");
                await this._sessionService.RemoveSessionDataAsync("AccessoryUpdates");
            }

            // id is created by DateTimeNowMs (milliseconds)
            bool isValid = long.TryParse(cid, out long id);

            // Default ID
            if (!isValid || id == 0)
            {
                // A null, non-numeric or zero cid gets a new id from the current time in
                // milliseconds, so such a request is given an id rather than 0.
                id = Helpers.DateTimeNowMs;
            }

            // The module comes from the surviving session input when there is one, otherwise from
            // mod. A differing mod has already cleared the session input, so whenever both are
            // present they agree.
            CalculationBase calc = this.CreateCalc(user, calcInput?.ModulID ?? parsedMod, id);

            if (calcInput == null || resetSession)
            {
                // it will always recreate the calculation using the input logic
                // then later will apply the calculation.Input with the session calcInput
                calcInput = calc.Input;
            }

            if (calcInput != null)
            {
                // SetInputDataObject loads either the session input or, on first use or after a
                // reset, the calculation's own freshly created input.
                calc.SetInputDataObject(calcInput);
            }

            // at this point we should have the CalcInput (if not null) and the calc.Input has been filled also
            // we should have the calculation.User it previous to this step, the definition of the UI is performed in the end
            // making correct use of the (potentially) existing user.Input

            UILogicBase uiLogic = calc.UILogic;
            // Subscribing happens before ModeACC and the accessory inputs below are changed.
            uiLogic.SubscribeToChangeEvents();

            // without this the accessory that is using MODEACCESSORY will crash because the Input.ModeAcc will always be FALSE

            if (modeAcc != null)
            {
                // Only a non-null modeAcc touches ModeACC; null keeps whatever the restored input
                // already holds.
                uiLogic.Calculation.Input.ModeACC = (bool)modeAcc;
                if (uiLogic.Calculation.Input.ModeACC)
                {
                    // order of updates is important!
                    // fetch stored updates from session and filter them
                    List<KeyValuePair<string, object>> updates = await this._sessionService.GetAccessoryUpdatesAsync();

                    // The stored accessory updates are replayed in order: accessory inputs are
                    // generated from the calculation, the updates are applied to them, and results
                    // are computed for the kind stored under enAccKind.
                    AccessoryInputsDto storedInput = await this._accessoryService.GenerateAccessoryInputsDto(uiLogic.Calculation);
                    AccessoryInputsDto accInputs = await this._accessoryService.UpdateAccessoryInput(uiLogic.Calculation, storedInput, updates);
                    // Without an enAccKind entry, FirstOrDefault returns an empty pair whose Value
                    // is null, so accKind is null.
                    string accKind = updates.FirstOrDefault(x => x.Key == "enAccKind").Value?.ToString();
                    this._accessoryService.AccessoryResultDetails(uiLogic.Calculation, accKind, accInputs);
                }
            }

            // The session output replaces calc.Output last, after the accessory step. Stored
            // results, such as the open/closed flags toggled by UpdateCalcResultList, are then
            // what later calls see.
            if (calcOutput != null)
            {
                // need to overwrite the calculation output using the one from the session
                calc.Output = calcOutput;
            }

            return uiLogic;
        }

        /// <summary>
        /// Toggles one result's open/closed flag and saves the whole output as CalcOutput.
        /// GetUILogic restores it from there, and GenerateResultsOutputDto uses the flag to expand
        /// or collapse matrix sections. A non-numeric index, or one at or past the end of the list,
        /// changes nothing.
        /// </summary>
        public async Task UpdateCalcResultList(UILogicBase uiLogic, string resultIdx)
        {
            CalculationBase calc = uiLogic.Calculation;

            if (int.TryParse(resultIdx, out int opPointIdx) && calc.Output.CalcResList.Count > opPointIdx)
            {
                calc.Output.CalcResList[opPointIdx].ShowResultOpened =
                    !calc.Output.CalcResList[opPointIdx].ShowResultOpened;

                // save the updates to a session calcOutput
                await this._sessionService.SetSessionDataAsync("CalcOutput", calc.Output);
            }
        }

        /// <summary>
        /// Given a button action name as string, this method returns a mapped name that is
        /// used by the FE.
        /// </summary>
        public string GetActionButtonName(string buttonAction, UILogicBase uiLogic)
        {
            // Maps a button action to the frontend's info key. Unmatched actions, and matched ones
            // whose module has no variant, return an empty string.
            string result = string.Empty;

            switch (buttonAction)
            {
                case "TempUseSuperheat":
                    result = "info_UsefSuperh";
                    break;
                case "DTVerfl":
                    result = "info_DTVerfl";
                    break;
                // AddCool and TempMaxDischrg share one mapping that depends only on the module:
                // HS, CS and OS each get their own key.
                case "AddCool":
                case "TempMaxDischrg":
                    if (uiLogic.Calculation.Input.ModulID == enModulID.HS)
                    {
                        result = "info_AddCool_HS";
                    }

                    if (uiLogic.Calculation.Input.ModulID == enModulID.CS)
                    {
                        result = "info_AddCool_CS";
                    }

                    if (uiLogic.Calculation.Input.ModulID == enModulID.OS)
                    {
                        result = "info_AddCool_OS";
                    }

                    break;
                case "ComprType":
                    if (uiLogic.Calculation.Input.ModulID == enModulID.ESC)
                    {
                        result = "info_ORBITRefrigerants";
                    }

                    break;
                // Checks run in order and later ones win: SEPR overrides EER, which overrides the
                // PAR default. OpPointsMatrix_Hdln below uses the same precedence.
                case "CalcMethod":
                    result = "info_CalcMethod_PAR";
                    if (uiLogic.Calculation.Input.ModeEER)
                    {
                        result = "info_CalcMethod_EER";
                    }

                    if (uiLogic.Calculation.Input.CalcMethod == enCalcMethod.SEPR)
                    {
                        result = "info_CalcMethod_SEPR";
                    }

                    break;
                case "Cr2PowerControl":
                    result = "info_CRII";
                    break;
                case "VaripackPowerControl":
                case "MotorFrequenceCircleMode":
                    result = "info_VARIPACK";
                    break;
                case "OpMode":
                    result = "info_RI";
                    break;
                // Refrigerant starts from a general key, which CS, SHK and HS replace with
                // module-specific keys.
                case "Refrigerant":
                    result = "info_R448A-R513A";

                    if (uiLogic.Calculation.Input.ModulID == enModulID.CS)
                    {
                        result = "info_CS_R450A-R1234ze";
                    }

                    if (uiLogic.Calculation.Input.ModulID == enModulID.SHK || uiLogic.Calculation.Input.ModulID == enModulID.HS)
                    {
                        result = "info_SHK_R448A-R449A";
                    }

                    break;
                case "Economizer":
                case "ECO":
                    if (uiLogic.Calculation.Input.ModulID == enModulID.HS)
                    {
                        result = "info_ECO_HS";
                    }

                    if (uiLogic.Calculation.Input.ModulID == enModulID.CS)
                    {
                        result = "info_ECO_CS";
                    }

                    if (uiLogic.Calculation.Input.ModulID == enModulID.OS)
                    {
                        result = "info_ECO_OS";
                    }

                    if (uiLogic.Calculation.Input.ModulID == enModulID.ESC)
                    {
                        result = "info_ECO_ESC";
                    }

                    break;
                case "OpPointsMatrix_Hdln":
                    result = "info_OpPointMatrix_PAR";
                    if (uiLogic.Calculation.Input.ModeEER)
                    {
                        result = "info_OpPointMatrix_EER";
                    }

                    if (uiLogic.Calculation.Input.CalcMethod == enCalcMethod.SEPR)
                    {
                        result = "info_OpPointMatrix_SEPR";
                    }

                    break;
                case "Series":
                    result = "info_ORBITfamily";
                    break;
                // Input and action names are compared at runtime here because case labels must be
                // constants. The first match breaks out of the switch.
                default:
                    if (buttonAction == UILogicBase.InputID.MaxPressureDrop.ToString())
                    {
                        result = "info_Maxdp";
                        break;
                    }

                    if (buttonAction == UILogicBase.InputID.MaxHEXPressureDrop.ToString())
                    {
                        result = "info_MaxHEXdp";
                        break;
                    }

                    if (buttonAction == UILogicBase.InputID.ShellSize.ToString())
                    {
                        result = "info_Shellsize";
                        break;
                    }

                    if (buttonAction == UILogicBase.InputID.TubeLength.ToString())
                    {
                        result = "info_Tubelength";
                        break;
                    }

                    if (buttonAction == UILogicBase.InputID.TeDewRange.ToString())
                    {
                        result = "info_TedewRange";
                        break;
                    }

                    if (buttonAction == UILogicBase.InputID.ShellRange.ToString())
                    {
                        result = "info_dpshellrange";
                        break;
                    }

                    if (buttonAction == UILogicButtonAction.FastDeliveryProduct.ToString())
                    {
                        result = "info_fastdeltimeonly";
                        break;
                    }

                    break;
            }

            return result;
        }

        #region CO2 lowpressure stage Hint

        /// <summary>
        /// CO2 Booster pHdiagram shows Legend/tooltips for it with below code!
        /// </summary>
        public List<PhLegendDto> ShowPHDiagrLegendTable(CalculationBase calc)
        {
            // Only CO2 calculations get a legend; other modules and a null calculation get null. A
            // CO2 calculation without booster design data gets an empty list, and the cast below
            // requires the object to be a CalculationCO2.
            if (calc != null && calc.InheritedModule == enModulID.CO2)
            {
                List<PhLegendDto> legendRows = new List<PhLegendDto>();
                var co2Calc = (CalculationCO2)calc;

                if (co2Calc.Output.Co2BoosterDesignRes != null)
                {
                    // o_Data entries 0, 1 and 2 feed the LT, MT and PA stage legends below. The
                    // ejector data is optional and stays null when absent.
                    object[,] lp = co2Calc.Output.Co2BoosterDesignRes.CreateDrawableData(co2Calc.Output.Co2BoosterDesignRes.o_Data[0].SP);
                    object[,] mp = co2Calc.Output.Co2BoosterDesignRes.CreateDrawableData(co2Calc.Output.Co2BoosterDesignRes.o_Data[1].SP);
                    object[,] hp = co2Calc.Output.Co2BoosterDesignRes.CreateDrawableData(co2Calc.Output.Co2BoosterDesignRes.o_Data[2].SP);
                    object[,] ejector = co2Calc.Output.Co2BoosterDesignRes.o_EjectorData != null
                                            ? co2Calc.Output.Co2BoosterDesignRes.CreateDrawableData(co2Calc.Output.Co2BoosterDesignRes.o_EjectorData.SP)
                                            : null;
                    // A stage is listed only when its drawable data exists and the stage is
                    // enabled in Co2EnabledStage. The stage name becomes a headline row ahead of
                    // its entries.
                    if (lp != null && calc.Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                    {
                        string stepTitle = calc.GetCO2StepName(enCO2Step.LT, false);

                        legendRows.Add(new PhLegendDto() { IsHeadline = true, Title = stepTitle });
                        for (int row = 0; row < lp.GetLength(0); row++)
                        {
                            // A drawable row contributes a legend only when columns 0 and 8 are
                            // set and column 8 is neither empty nor EMPTY. Column 8 is a token
                            // looked up in the user's language.
                            if (lp[row, 0] != null && lp[row, 8] != null)
                            {
                                string legendText = lp[row, 8].ToString();

                                if (!string.IsNullOrEmpty(legendText) && legendText != "EMPTY")
                                {
                                    string legend = DataBase.Token(legendText, calc.Options.Lang);
                                    // The translated text is split at its first ':' into Title and
                                    // Text, and the remaining parts are joined back. 'A: b:c'
                                    // gives Title 'A' and Text ' b:c'; text without a colon
                                    // becomes Text only.
                                    string[] parts = legend.Split(":".ToCharArray());
                                    if (parts.Length > 1)
                                    {
                                        string text = parts[1];
                                        for (int i = 2; i < parts.GetLength(0); i++)
                                        {
                                            text += ":" + parts[i];
                                        }
                                        legendRows.Add(new PhLegendDto() { Title = parts[0], Text = text });
                                    }
                                    else
                                    {
                                        legendRows.Add(new PhLegendDto() { Text = legend });
                                    }
                                }
                            }
                        }
                    }

                    // Same steps as the LT block, applied to the MT stage data.
                    if (mp != null && calc.Input.Co2EnabledStage.HasFlag(enCo2StageEnable.MT))
                    {
                        string stepTitle = calc.GetCO2StepName(enCO2Step.MT, false);

                        legendRows.Add(new PhLegendDto() { IsHeadline = true, Title = stepTitle });

                        for (int row = 0; row < mp.GetLength(0); row++)
                        {
                            if (mp[row, 0] != null && mp[row, 8] != null)
                            {
                                string legendText = mp[row, 8].ToString();

                                if (!string.IsNullOrEmpty(legendText) && legendText != "EMPTY")
                                {
                                    string legend = DataBase.Token(legendText, calc.Options.Lang);
                                    string[] parts = legend.Split(":".ToCharArray());
                                    if (parts.Length > 1)
                                    {
                                        string text = parts[1];
                                        for (int i = 2; i < parts.GetLength(0); i++)
                                        {
                                            text += ":" + parts[i];
                                        }

                                        legendRows.Add(new PhLegendDto() { Title = parts[0], Text = text });
                                    }
                                    else
                                    {
                                        legendRows.Add(new PhLegendDto() { Text = legend });
                                    }
                                }
                            }
                        }
                    }

                    // Same steps again for the PA stage data.
                    if (hp != null && calc.Input.Co2EnabledStage.HasFlag(enCo2StageEnable.PA))
                    {
                        string stepTitle = calc.GetCO2StepName(enCO2Step.PA, false);

                        legendRows.Add(new PhLegendDto() { IsHeadline = true, Title = stepTitle });
                        for (int row = 0; row < hp.GetLength(0); row++)
                        {
                            if (hp[row, 0] != null && hp[row, 8] != null)
                            {
                                string legendText = hp[row, 8].ToString();

                                if (!string.IsNullOrEmpty(legendText) && legendText != "EMPTY")
                                {
                                    string legend = DataBase.Token(legendText, calc.Options.Lang);
                                    string[] parts = legend.Split(":".ToCharArray());
                                    if (parts.Length > 1)
                                    {
                                        string text = parts[1];
                                        for (int i = 2; i < parts.GetLength(0); i++)
                                        {
                                            text += ":" + parts[i];
                                        }
                                        legendRows.Add(new PhLegendDto() { Title = parts[0], Text = text });
                                    }
                                    else
                                    {
                                        legendRows.Add(new PhLegendDto() { Text = legend });
                                    }
                                }
                            }
                        }
                    }

                    // The ejector block takes its headline from the user's token instead of
                    // GetCO2StepName, and depends on CO2EjectorEnabled rather than a stage flag.
                    if (ejector != null && calc.Input.CO2EjectorEnabled)
                    {
                        string stepTitle = calc.User.GetToken("FCO2_EjectorStage");

                        legendRows.Add(new PhLegendDto() { IsHeadline = true, Title = stepTitle });
                        for (int row = 0; row < ejector.GetLength(0); row++)
                        {
                            if (ejector[row, 0] != null && ejector[row, 8] != null)
                            {
                                string legendText = ejector[row, 8].ToString();

                                if (!string.IsNullOrEmpty(legendText) && legendText != "EMPTY")
                                {
                                    string legend = DataBase.Token(legendText, calc.Options.Lang);
                                    string[] parts = legend.Split(":".ToCharArray());
                                    if (parts.Length > 1)
                                    {
                                        string text = parts[1];
                                        for (int i = 2; i < parts.GetLength(0); i++)
                                        {
                                            text += ":" + parts[i];
                                        }
                                        legendRows.Add(new PhLegendDto() { Title = parts[0], Text = text });
                                    }
                                    else
                                    {
                                        legendRows.Add(new PhLegendDto() { Text = legend });
                                    }
                                }
                            }
                        }
                    }
                }

                return legendRows;
            }

            return null;
        }

        #endregion

        #region LIMITS

        // this was the constructor of the original UPLIMITS.
        public List<LimitDto> GenerateLimitDtos(CalculationBase calc, enCO2Step co2step,
                                                                        string comprName, int? drawingVal)
        {
            // Builds one limit diagram per enabled CO2 stage in the order LT, MT, PA, ejector, or
            // a single diagram for other modules. The order matters because GetLimitsUrlForACP
            // shows only the first.
            List<LimitDto> limits = new List<LimitDto>();
            try
            {
                if (calc.InheritedModule == enModulID.CO2)
                {
                    bool mpVisible = calc.Input.Co2EnabledStage.HasFlag(enCo2StageEnable.MT);
                    bool lpVisible = calc.Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT);
                    bool hpVisible = calc.Input.Co2EnabledStage.HasFlag(enCo2StageEnable.PA);
                    bool ejectorVisible = calc.Input.CO2EjectorEnabled;

                    // LP Stage
                    if (lpVisible)
                    {
                        // The passed compressor and drawing apply only to the stage named by
                        // co2step; the other stages reuse their stored selections. An empty
                        // comprName also falls back to the stored one.
                        string lpComprName = co2step == enCO2Step.LT && !string.IsNullOrEmpty(comprName)
                                                 ? comprName
                                                 : calc.Input.TechData_SelectedType;
                        int lpDrawingIndex = co2step == enCO2Step.LT && drawingVal.HasValue
                                                 ? drawingVal.Value
                                                 : calc.Input.SelectedLimitDrawing_LT;

                        // AddSingleLimitDiagram may replace both values through ref, for example
                        // when the stored compressor is no longer offered. The corrected values
                        // are stored back so the next call starts from them.
                        LimitDto lpLimitDto = this.AddSingleLimitDiagram(
                            calc,
                            enCO2Step.LT,
                            calc.GetCO2StepName(enCO2Step.LT, false),
                            ref lpComprName,
                            ref lpDrawingIndex);
                        limits.Add(lpLimitDto);

                        calc.Input.TechData_SelectedType = lpComprName;
                        calc.Input.SelectedLimitDrawing_LT = lpDrawingIndex;
                    }

                    // MP Stage
                    if (mpVisible)
                    {
                        // MP reads and writes the second selected type and the MT drawing, in the
                        // same way as the LT block.
                        string mpComprName = co2step == enCO2Step.MT && !string.IsNullOrEmpty(comprName)
                                                 ? comprName
                                                 : calc.Input.TechData_SelectedType2;
                        int mpDrawingIndex = co2step == enCO2Step.MT && drawingVal.HasValue
                                                 ? drawingVal.Value
                                                 : calc.Input.SelectedLimitDrawing_MT;

                        var mpLimitDto = this.AddSingleLimitDiagram(
                                    calc,
                                    enCO2Step.MT,
                                    calc.GetCO2StepName(enCO2Step.MT, false),
                                    ref mpComprName,
                                    ref mpDrawingIndex);
                        limits.Add(mpLimitDto);

                        calc.Input.TechData_SelectedType2 = mpComprName;
                        calc.Input.SelectedLimitDrawing_MT = mpDrawingIndex;
                    }

                    // HP Stage
                    if (hpVisible)
                    {
                        // HP reads and writes the third selected type and the PA drawing.
                        string hpComprName = co2step == enCO2Step.PA && !string.IsNullOrEmpty(comprName)
                                                 ? comprName
                                                 : calc.Input.TechData_SelectedType3;
                        int hpDrawingIndex = co2step == enCO2Step.PA && drawingVal.HasValue
                                                 ? drawingVal.Value
                                                 : calc.Input.SelectedLimitDrawing_PA;

                        var hpLimitDto = this.AddSingleLimitDiagram(
                                     calc,
                                     enCO2Step.PA,
                                     calc.GetCO2StepName(enCO2Step.PA, false),
                                     ref hpComprName,
                                     ref hpDrawingIndex);
                        limits.Add(hpLimitDto);

                        calc.Input.TechData_SelectedType3 = hpComprName;
                        calc.Input.SelectedLimitDrawing_PA = hpDrawingIndex;
                    }

                    // The ejector reads and writes the fourth selected type and the EJ drawing.
                    if (ejectorVisible)
                    {
                        // ejector
                        string ejectorComprName = co2step == enCO2Step.EJ && !string.IsNullOrEmpty(comprName)
                                                 ? comprName
                                                 : calc.Input.TechData_SelectedType4;
                        int ejectorDrawingIndex = co2step == enCO2Step.EJ && drawingVal.HasValue
                                                 ? drawingVal.Value
                                                 : calc.Input.SelectedLimitDrawing_EJ;

                        var limitCo2Dto = this.AddSingleLimitDiagram(
                                              calc,
                                              enCO2Step.EJ,
                                              calc.GetCO2StepName(enCO2Step.EJ, false),
                                              ref ejectorComprName,
                                              ref ejectorDrawingIndex);
                        limits.Add(limitCo2Dto);

                        calc.Input.TechData_SelectedType4 = ejectorComprName;
                        calc.Input.SelectedLimitDrawing_EJ = ejectorDrawingIndex;
                    }
                }
                else
                {
                    // Outside CO2, only null falls back to the stored compressor. An empty string
                    // is passed on and, outside accessory mode, replaced by the first offered
                    // compressor.
                    string selectedComprName = comprName ?? calc.Input.TechData_SelectedType;
                    int drawingIndex = drawingVal ?? calc.Input.SelectedLimitDrawing;

                    // LT is passed as the step so that the combos and diagram are built;
                    // enCO2Step.undefined would give an element without fields.
                    LimitDto dto =
                        this.AddSingleLimitDiagram(calc, enCO2Step.LT, string.Empty, ref selectedComprName, ref drawingIndex);

                    limits.Add(dto);

                    calc.Input.TechData_SelectedType = selectedComprName;
                    calc.Input.SelectedLimitDrawing = drawingIndex;
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and the DTOs built so far are returned, so callers may
                // receive fewer entries than there are stages, or none.
                GlobalOptions.WriteLog(new string[] { "Calculate.aspx.cs:UPLimits_Refresh ", e.Message, "\r\n" + e.StackTrace });
            }

            return limits;
        }

        /// <summary>
        /// Adds a LimitDto object to the UI... Its a Diagram images placed inside Limits Tab (ModeAcp / Acc)
        /// </summary>
        /// <param name="calc">Current Calculation object</param>
        /// <param name="co2step">CO2 stage type (can be Undefined, when No CO2 stage is enabled...)</param>
        /// <param name="limitTitle"> CO2 limit title</param>
        /// <param name="selectedType">Compressor type as inout value and a return value, as it was a pointer/reference</param>
        /// <param name="selectedDrawing">LimitIndex as inout reference</param>
        /// <returns></returns>
        private LimitDto AddSingleLimitDiagram(CalculationBase calc, enCO2Step co2step, string limitTitle,
                                               ref string selectedType,
                                               ref int selectedDrawing)
        {
            // Returns a DTO holding a compressor combo and a drawing combo, in that order in
            // Fields, plus the diagram URL and legend. With an undefined step the element has no
            // fields and no URL.
            LimitDto limitDto = new LimitDto() { CO2step = co2step };
            InputElementsDto inputElementsDto = new InputElementsDto() { Type = InputElementType.Standard.ToString() };
            if (co2step != enCO2Step.undefined)
            {
                FieldsDto inp2 = new FieldsDto() { Type = InputFieldType.ComboBox.ToString(), Visible = true, Enabled = true };
                FieldsDto inp1 = new FieldsDto() { Type = InputFieldType.ComboBox.ToString(), Visible = true, Enabled = true };

                // In accessory mode the list is narrowed by FilterListOfUsedProducts with eAll.
                SortedDictionary<string, string> compressorList = calc.GetListOfUsedProducts(true, co2step, false);
                if (calc.Input.ModeACC)
                {
                    compressorList = calc.FilterListOfUsedProducts(compressorList, enProductFilter.eAll);
                }

                // Accessory mode fills the combos and builds the URL only for the external
                // frequency inverter kind. Other kinds return both combos without entries.
                if (!calc.Input.ModeACC || calc.Input.Acc_Kind == enAccKind.ExtFrequInverter)
                {
                    // A null or unoffered selection becomes '' and is then replaced by the first
                    // key in the dictionary's sort order. A stored key that is still offered stays
                    // selected, and the loop keeps running so every compressor is listed.
                    if (selectedType == null || !compressorList.ContainsKey(selectedType))
                    {
                        selectedType = "";
                    }

                    if (compressorList.Count > 0)
                    {
                        foreach (var compressor in compressorList)
                        {
                            inp2.Elements.Add(new ElementsDto() { Value = compressor.Key, NameOrToken = compressor.Value });

                            if (selectedType == "")
                            {
                                selectedType = compressor.Key; // just set the first if nothing was selected before
                            }
                        }
                    }
                    else
                    {
                        selectedType = "";
                    }

                    // An empty TechData_SelectedType is filled with this selection for any step,
                    // not only LT.
                    if (string.IsNullOrWhiteSpace(calc.Input.TechData_SelectedType))
                    {
                        calc.Input.TechData_SelectedType = selectedType;
                    }

                    inp2.Value = selectedType;

                    calc.co2step = co2step;

                    var limitDrawings = calc.GetLimitsDrawingData(selectedType);
                    var drawingItem = new LimitsDrawingDataResult.limit();
                    // With no drawings only LimitsError is set; no URL, legend or drawing entries
                    // are produced.
                    if (!limitDrawings.Data.Any())
                    {
                        limitDto.LimitsError = DataBase.Token("Dat_Err2", calc.Options.Lang);
                    }
                    else
                    {
                        for (int limitIdx = 0; limitIdx < limitDrawings.Data.Count; limitIdx++)
                        {
                            var limit = limitDrawings.Data[limitIdx];

                            // inp1.Text is overwritten on each pass, so it ends as the last
                            // drawing's title, while each drawing is added as an entry valued by
                            // its index. Untitled drawings use the Default token.
                            inp1.Text = !string.IsNullOrEmpty(limit.Title)
                                            ? limit.Title
                                            : DataBase.Token("GLOB_Default", calc.Options.Lang);

                            inp1.Elements.Add(new ElementsDto() { NameOrToken = inp1.Text, Value = limitIdx });

                            // refresh Limit and Selected.Type using controls on the web
                            if (calc.Input.LimitTrigger_CapReg > 0f &&
                                limit.CRStep == calc.Input.LimitTrigger_CapReg)
                            {
                                // The first drawing whose CRStep equals a positive
                                // LimitTrigger_CapReg becomes the selection, and the trigger is
                                // reset to 0. Later drawings cannot match, so the trigger is used
                                // once.
                                selectedDrawing = limitIdx;
                                calc.Input.LimitTrigger_CapReg = 0;
                            }
                        }

                        // reset DrawindIndex if not found
                        if (selectedDrawing >= limitDrawings.Data.Count)
                        {
                            // An index at or past the end falls back to DefDataItem; index 4 with
                            // three drawings is one such case.
                            selectedDrawing = limitDrawings.DefDataItem;
                        }

                        inp1.Value = selectedDrawing;

                        Dictionary<int, string> limitLegends = new Dictionary<int, string>();

                        // The URL is assembled by hand from the step, calculation id, size and,
                        // for each index present in both temperature lists, a to/tc pair. With two
                        // pairs it gains &to0, &tc0, &to1 and &tc1.
                        string relativeUrl = $"?t=li&co2step={co2step}";
                        relativeUrl += "&cid=" + calc.CalcID;
                        relativeUrl += "&w=" + limitDrawings.Width;
                        relativeUrl += "&h=" + limitDrawings.Height;
                        for (int i = 0; i < limitDrawings.Temp0.Count && i < limitDrawings.TempC.Count; i++)
                        {
                            relativeUrl += "&to" + i + "=" + limitDrawings.Temp0[i];
                            relativeUrl += "&tc" + i + "=" + limitDrawings.TempC[i];
                        }

                        // This adds the selected drawing's file and temperature bounds and takes
                        // its legend list. If the selection is still out of range, these
                        // parameters are left out and the legend stays empty.
                        if (limitDrawings.Data.Count > 0 && selectedDrawing < limitDrawings.Data.Count)
                        {
                            drawingItem = limitDrawings.Data[selectedDrawing];
                            relativeUrl += "&f=" + drawingItem.FileName;
                            relativeUrl += "&tomin=" + drawingItem.T0min;
                            relativeUrl += "&tomax=" + drawingItem.T0max;
                            relativeUrl += "&tcmin=" + drawingItem.TCmin;
                            relativeUrl += "&tcmax=" + drawingItem.TCmax;
                            limitLegends = drawingItem.LegendList;
                        }

                        // no carries the numeric value of the enCO2Step member.
                        string opIndex = ((int)co2step).ToString();
                        relativeUrl += "&no=" + opIndex;

                        limitDto.Limits = limitDrawings;
                        // LimitsNo falls back to 0 if the selection is still outside the drawings.
                        limitDto.LimitsNo = selectedDrawing < limitDrawings.Data.Count ? selectedDrawing : 0;

                        // Dimension X
                        string str8 = limitDrawings.Data.Count.ToString();
                        relativeUrl += "&bxcnt=" + str8;

                        // In accessory mode the current time string is added as typ, so the URL
                        // changes over time.
                        if (calc.Input.ModeACC)
                        {
                            relativeUrl += "&typ=" + DateTime.Now.ToLongTimeString();
                        }

                        // cc is the number of results, so the URL changes when a calculation adds
                        // or removes results.
                        relativeUrl += "&cc=" + calc.Output.CalcResList.Count;

                        // Already using Absolute url
                        limitDto.LimitDiagramUrl = UrlHelper.LimitUrl + relativeUrl;

                        // key ofthe dictionary => value as url link to this key
                        string strLimitRestrictionsHint = "";
                        // Only the first restriction hint is kept, as EfiNote; an empty first hint
                        // leaves EfiNote unset.
                        if (drawingItem.LimitRestrictions != null && drawingItem.LimitRestrictionsHints.Count > 0)
                        {
                            foreach (KeyValuePair<string, string> a in drawingItem.LimitRestrictionsHints)
                            {
                                strLimitRestrictionsHint = a.Value;
                                break;
                            }
                        }

                        if (!string.IsNullOrEmpty(strLimitRestrictionsHint))
                        {
                            limitDto.EfiNote = strLimitRestrictionsHint;
                        }

                        limitDto.LegendLabel = DataBase.Token("Drk_Leg", calc.Options.Lang);

                        // will be added to the Legend items.
                        if (drawingItem.LimitRestrictions != null && drawingItem.LimitRestrictions.Count > 0)
                        {
                            // Each restriction range adds a legend entry keyed by its name,
                            // pointing to the matching limits_efi png.
                            foreach (KeyValuePair<string, double[,]> range in drawingItem.LimitRestrictions)
                            {
                                string rangeImageLink = UrlHelper.BaseUrl + "img/limits_efi" + range.Key;

                                rangeImageLink += ".png";

                                limitDto.LegendItems.Add(range.Key, rangeImageLink);
                            }
                        }

                        // Get LimitsDrawingDataResult OK 5.28'ok'
                        if (limitLegends.Count > 0) // RESULT
                        {
                            // Drawing legends add entries keyed by legend text. Each URL carries
                            // the key, the drawing file and the background color as an ARGB
                            // integer.
                            foreach (KeyValuePair<int, string> legend in limitLegends)
                            {
                                string keyStr = legend.Key.ToString();

                                string url = UrlHelper.LimitsLegend +
                                             $"?t=le&k={keyStr}&f={drawingItem.FileName}&bkc={drawingItem.BkColor.ToArgb()}";
                                limitDto.LegendItems.Add(legend.Value, url);
                            }
                        }

                        Dictionary<string, string> limitOpPointLegendUrl = new Dictionary<string, string>();

                        int opCount = calc.Input.NumbOfOpPoints; // 5.28 OK

                        // Relative PATH
                        string opPointStrList = UrlHelper.BaseUrl + "img/limits_points"; // 5.28 OK

                        // The op-point legend image name is built from the ACP op-point names
                        // joined together, or from the op-point count for other modules; three op
                        // points give limits_points3.png. The entry uses the empty string as its
                        // key.
                        if (calc.InheritedModule == enModulID.ACP)
                        {
                            // list with N points in it - this is not necessary for other modules.
                            // ReSharper disable once PossibleNullReferenceException
                            foreach (string item in calc.Input.GetAcpOpPointNames())
                            {
                                opPointStrList += item;
                            }
                        }
                        else
                        {
                            opPointStrList += opCount.ToString();
                        }

                        limitOpPointLegendUrl.Add("", opPointStrList + ".png");
                        limitDto.LegendItems.Add("", opPointStrList + ".png");
                    }
                }

                // Fields receive the compressor combo first and the drawing combo second, the
                // order callers read them in.
                inputElementsDto.Fields.AddRange(new List<FieldsDto>()
                    {
                        inp2, inp1
                    });
            }

            limitDto.InputElement = inputElementsDto;
            limitDto.LimitTitle = limitTitle;

            return limitDto;
        }

        #endregion
    }
}
