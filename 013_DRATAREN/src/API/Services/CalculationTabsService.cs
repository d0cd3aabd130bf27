/*
 * Builds the data for three tabs of a calculation view: technical data, dimensions and
 * documentation. Each method reads from a CalculationBase and maps its results into DTOs. The
 * first two methods choose the product to show, fall back to the first used product when the
 * requested one is not in the list, and write the choice back into calc.Input so a later call
 * without a name reuses it. Technical data rows and documentation rows are both split into groups,
 * where each group starts at a headline row. The dimensions method also runs a database query to
 * decide whether the IQ module checkbox is visible.
 */
using API.DTOs;
using API.IServices;
using API.Utils;
using Tordalio;
using TordalioTypes.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using static Tordalio.DataBase;

namespace API.Services
{
    public class CalculationTabsService : ICalculationTabsService
    {
        /// <summary>
        /// Returns one product selectbox plus the product's technical data rows, split into one
        /// list per headline section.
        /// </summary>
        public TechDataDto GenerateTechDataDto(CalculationBase calc, string comprName)
        {
            SortedDictionary<string, string> comprList = calc.GetListOfUsedProducts(notUsedOnly: false, CO2Step: enCO2Step.Sum);
            // A null name falls back to the type stored in calc.Input by an earlier call.
            var selectedType = comprName ?? calc.Input.TechData_SelectedType;
            // The fallback is the first key in the sorted dictionary's order, so a request for "C"
            // against keys {"A","B"} selects "A". If the product list is empty, the requested
            // value is kept as it is, even when it is null.
            if (comprList.Any() && !comprList.ContainsKey(selectedType))
            {
                selectedType = comprList.First().Key;
            }
            // Stores the resolved choice so later calls stay on the same product; a null choice is
            // stored as an empty string.
            calc.Input.TechData_SelectedType = selectedType ?? string.Empty;
            ComprDataResult comprData = calc.GetComprData(selectedType);
            InputElementsDto elements = new InputElementsDto()
            {
                Type = InputElementType.selectboxgroup.ToString()
            };

            FieldsDto comprFields = new FieldsDto()
            {
                Type = InputFieldType.selectbox.ToString(),
                Value = selectedType,
                Visible = true,
                Enabled = true,
            };
            foreach (var kvp in comprList)
            {
                comprFields.Elements.Add(new ElementsDto
                {
                    Value = kvp.Key,
                    NameOrToken = kvp.Value
                });
            }
            elements.Fields.AddRange(new List<FieldsDto>() { comprFields });
            List<List<TechDataResultDto>> techDataResultList = new();
            // Collects the index of every "HDLN" row and then appends the row count as an end
            // marker. For extras [HDLN, x, x, HDLN, x] this gives [0, 3, 5], so the groups are
            // rows 0–2 and 3–4. Rows before the first headline fall into no group. With no
            // headline at all, the result is an empty list.
            List<int> tHindexs = comprData.TechDataList.Data.Select((d, i) => d.extra == "HDLN" ? i : -1).Where(d => d != -1).ToList();
            tHindexs.Add(comprData.TechDataList.Data.Count);
            for (int k = 0; k < tHindexs.Count - 1; k++)
            {
                int start = tHindexs[k];
                int end = tHindexs[k + 1];
                List<TechDataResultList.datarow> Data = comprData.TechDataList.Data.GetRange(start, end - start);
                List<TechDataResultDto> TechDataResult = new();
                for (var i = 0; i < Data.Count; i++)
                {
                    // The Id uses the row's index within its own group, so the numbering restarts
                    // at 0 in each group and is made distinct by the legend.
                    TechDataResult.Add(new TechDataResultDto()
                    {
                        Value = Data[i].value,
                        Legend = Data[i].legend,
                        Extra = Data[i].extra,
                        Id = $"{i}_{Data[i].legend}"
                    });
                }
                techDataResultList.Add(TechDataResult);
            }
            
            return new TechDataDto()
            {
                InputElement = elements,
                TechDataResultList = techDataResultList
            };
        }

        /// <summary>
        /// Builds the selectboxes for product and drawing, the IQ module checkbox, the drawing
        /// image and legend, the CAD download links and, in some modes, dimension tables.
        /// </summary>
        public DimensionDto GenerateDimensionsDto(CalculationBase calc, string drawingVal, string comprName, bool? withIQModule = null)
        {
            var selectedType = comprName ?? calc.Input.TechData_SelectedType;
            var selectedDraw = drawingVal;
            // When withIQModule is null, the stored setting is kept, so the checkbox state
            // survives calls that do not pass it.
            calc.Input.WithIQModule = withIQModule ?? calc.Input.WithIQModule;
            SortedDictionary<string, string> comprList = calc.GetListOfUsedProducts(notUsedOnly: false, CO2Step: enCO2Step.Sum);
            if (comprList.Any() && !comprList.ContainsKey(selectedType))
            {
                selectedType = comprList.First().Key;
            }
            Dictionary<string, string> dim_Drawlist = calc.GetDimDrawings(selectedType, includeONS: false, includeNA: true);
            // The drawing list is built for the resolved product, so a drawing that is null or
            // belongs to another product is replaced with the first available drawing.
            if (dim_Drawlist.Any() && (selectedDraw == null || !dim_Drawlist.ContainsKey(selectedDraw)))
            {
                selectedDraw = dim_Drawlist.First().Key;
            }
            calc.Input.TechData_SelectedType = selectedType ?? string.Empty;
            calc.Input.TechData_SelectedDraw = selectedDraw ?? string.Empty;
            InputElementsDto elements = new InputElementsDto()
            {
                Type = InputElementType.selectboxgroup.ToString()
            };
            FieldsDto comprFields = new FieldsDto()
            {
                Type = InputFieldType.selectbox.ToString(),
                Value = selectedType,
                Visible = true,
                Enabled = true,
            };
            FieldsDto drawFields = new FieldsDto()
            {
                Type = InputFieldType.selectbox.ToString(),
                Value = selectedDraw,
                Visible = true,
                Enabled = true,
            };
            string sql = TordalioDataQueries.ShowIQModuleCheckbox(selectedType);
            SqlDataBase SQD = new SqlDataBase();
            // The checkbox is shown only when the query for the selected type returns at least one
            // row. Its value comes from calc.Input in either case.
            bool showIQModuleCheckbox = SQD.SqlQuery(sql).Data.Count > 0;
            FieldsDto withIQModuleFields = new FieldsDto()
            {
                Type = InputFieldType.checkbox.ToString(),
                Value = calc.Input.WithIQModule,
                Text = Token("cb_OptionalDrawing", calc.Options.Lang),
                Visible = showIQModuleCheckbox,
                Enabled = true,
            };
            List<string> onlyshowProductVariantName = new List<string>();
            foreach (var kvp in comprList)
            {
                // In module 9000 the entries are collapsed by the first 8 characters of the
                // display name, and only the first key of each prefix is kept. A name shorter than
                // 8 characters is used whole.
                if (calc.InheritedModule == 9000)
                {
                    // For example, a display name of "ABCDEFGHIJ" becomes the label "ABCDEFGH",
                    // and a later name that shares that prefix is skipped.
                    string productVariantName = kvp.Value.Length > 8 ? kvp.Value.Substring(0, 8) : kvp.Value;
                    if (!onlyshowProductVariantName.Contains(productVariantName))
                    {
                        onlyshowProductVariantName.Add(productVariantName);
                        comprFields.Elements.Add(new ElementsDto
                        {
                            Value = kvp.Key,
                            NameOrToken = productVariantName
                        });
                    }
                }
                else
                {
                    comprFields.Elements.Add(new ElementsDto
                    {
                        Value = kvp.Key,
                        NameOrToken = kvp.Value
                    });
                }

            }

            // In module 9000 the drawing selectbox keeps its selected value but gets no options.
            // It is still added to the group below.
            if (calc.InheritedModule != 9000)
            {
                foreach (var kvp in dim_Drawlist)
                {
                    drawFields.Elements.Add(new ElementsDto
                    {
                        NameOrToken = kvp.Value,
                        Value = kvp.Key
                    });
                }
            }
            elements.Fields.AddRange(new List<FieldsDto>() { comprFields, drawFields, withIQModuleFields });
            //load legend drawings
            List<string> drawLegend = new();
            // The image URL is the base URL followed by the drawing key. The legend is fetched
            // only when a drawing was resolved; otherwise the image is null and the legend is
            // empty.
            string drawingImage = String.IsNullOrEmpty(selectedDraw) ? null : UrlHelper.BaseUrl + selectedDraw;
            if (!String.IsNullOrEmpty(drawingImage))
            {
                drawLegend = calc.GetDimDrawingLegend(drawingImage);
            }
            //load downloads links
            string downloadTitle = Token("WEB_CADDownloadTitle", calc.Options.Lang);
            List<string> cadDownloadLinksHeaders = new List<string>() { Token("WEB_CADDownloadFormat", calc.Options.Lang), Token("GLOB_File", calc.Options.Lang), Token("WEB_CADDownloadTypes", calc.Options.Lang) };
            // Links are requested for the resolved product, using the download base URL. Each row
            // is then copied field by field into a DTO.
            CADDownloadLinksResultList cadDownloadLinks = calc.GetCADDownloadLinks(selectedType, UrlHelper.DownloadUrl);
            List<CadDownloadLinksDto> cadDownloadLinksDtos = new List<CadDownloadLinksDto>();
            cadDownloadLinks.Data.ForEach(d =>
            {
                cadDownloadLinksDtos.Add(new CadDownloadLinksDto
                {
                    CadFormat = d.cadformat,
                    Fname = d.fname,
                    Id = d.id,
                    Is3D = d.is3D,
                    LegLink = d.leglink,
                    Link = d.link,
                    Note = d.note,
                    Types = d.types
                });
            });

            //load dimensions tables  
            var dimTables = new DimensionTablesSQD();
            bool IsACCspare = calc.Input.Acc_Kind == enAccKind.SpareCompressor;
            // Tables are filled only when Input.ModulID is 9000, or when accessory mode is on and
            // the kind is spare compressor. In every other case an empty, default-constructed
            // DimensionTablesSQD is returned. This test uses Input.ModulID, while the list
            // filtering above uses InheritedModule.
            if (calc.Input.ModulID == 9000 || (calc.Input.ModeACC && IsACCspare))
            {
                dimTables = calc.GetDimensionTables();
            }
            string text = calc.GetDimensionsLegendText(calc.Input.ModulID);
            return new DimensionDto()
            {
                InputElement = elements,
                DownloadTitle = downloadTitle,
                DimensionsImg = drawingImage,
                CADDownloadLinksHeaders = cadDownloadLinksHeaders,
                CADDownloadLinks = cadDownloadLinksDtos,
                DrawLegend = drawLegend,
                DimTable = dimTables.DimensionTables,
                TablesHeaders = dimTables.DimensionHeaders,
                DimensionsLegendText = text
            };
        }

        /// <summary>
        /// Returns the documentation entries for all used products, grouped into lists that each
        /// begin at a headline entry. It reads no selection and changes nothing in calc.Input.
        /// </summary>
        public List<List<DocumentationDataDto>> GenerateDocumentationDto(CalculationBase calc)
        {
            string groupCaption = Token("PAR_Doku", calc.Options.Lang);
            List<DocumentationDataDto> ListOfDocumentationData = new List<DocumentationDataDto>();
            SortedDictionary<string, string> afCompressors = calc.GetListOfUsedProducts(notUsedOnly: false, CO2Step: enCO2Step.Sum);

            TechDocuResultList d1 = calc.GetTechDocuList(afCompressors);
            List<List<DocumentationDataDto>> techDocuResultList = new();
            // This uses the same grouping as the technical data: the indices of headline entries,
            // plus the total count as an end marker. Entries before the first headline are left
            // out, and with no headline the result is empty.
            List<int> tHindexs = d1.Data.Select((d, i) => d.Value.isheadln ? i : -1).Where(d => d != -1).ToList();
            tHindexs.Add(d1.Data.Count);
            if (d1.Data.Count > 0)
            {
                for (int k = 0; k < tHindexs.Count - 1; k++)
                {
                    int start = tHindexs[k];
                    int end = tHindexs[k + 1];
                    // The pairs are copied to a list so a range can be taken by position; this
                    // relies on the same enumeration order that the index pass used.
                    List<KeyValuePair<string, TechDocuResultList.datarow>> Data = d1.Data.ToList().GetRange(start, end - start);
                    List<DocumentationDataDto> itemGroup = new();

                    Data.ForEach(kvp =>
                    {
                        var value = kvp.Value;
                        // The Key joins the dictionary key and the headline title and replaces
                        // each run of whitespace with one underscore, so "12 A" plus "Main  Group"
                        // becomes "12_AMain_Group".
                        itemGroup.Add(new()
                        {
                            Key = Regex.Replace(kvp.Key + value.headlntitle, @"\s+", "_"),
                            DocuCode = value.docucode,
                            DocuTitle = value.docutitle,
                            Format = value.format,
                            HeadlnTitle = value.headlntitle,
                            HtmlUrl = value.htmlurl,
                            IsHeadln = value.isheadln,
                            IsHtml = value.isHtml,
                            Lang = value.lang,
                            MajorGrp = value.majorgrp,
                            MinorGrp = value.minorgrp,
                            PathLocal = value.pathlocal,
                            UrlHPDownload = value.urlHPDownload,
                            UrlSWDownload = value.urlSWDownload,
                            HasVideo = value.hasVideo
                        });
                    });
                    techDocuResultList.Add(itemGroup);
                }
            }
            return techDocuResultList;
        }

    }
}
