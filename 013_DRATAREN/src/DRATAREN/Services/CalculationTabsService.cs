/*
 * Builds the data for three calculation tabs (technical data, dimensions and documentation) from a
 * CalculationBase. The tech-data and dimensions methods first resolve the selected product: a
 * missing name falls back to the stored selection, and a name not in the sorted product list falls
 * back to that list's first key. They write the choice back into calc.Input, so later calls
 * without a name reuse it. The tech-data and documentation methods split a flat row list into
 * groups, each starting at a headline row. The dimensions method also queries the database to
 * decide whether the optional-drawing checkbox is shown, and collects drawing, CAD download and
 * dimension-table data.
 */
using DRATAREN.DTOs;
using DRATAREN.Utils;
using Tordalio;
using System.Collections.Generic;
using System.Linq;

namespace DRATAREN.Services
{
    public class CalculationTabsService : IServices.ICalculationTabsService
    {
		/// <summary>
		/// Returns a combo box listing every used product with the resolved one selected, plus the
		/// selected product's tech-data rows grouped by headline.
		/// </summary>
		public TechDataDto GenerateTechDataDto(CalculationBase calc, string comprName)
        {
 			// Get/Set Properties
            SortedDictionary<string, string> mProducts = calc.GetListOfUsedProducts();
            string compr = comprName ?? calc.Input.TechData_SelectedType;

			// With an empty product list the resolved name is kept as it is, which may be null.
			if (mProducts.Any() && !mProducts.ContainsKey(compr))
				compr = mProducts.First().Key;
			
			// A null selection is stored as an empty string, while the combo box below still gets
			// the raw value.
			calc.Input.TechData_SelectedType = compr ?? string.Empty;

			ComprDataResult comprData = calc.GetComprData(compr);

            InputElementsDto inputElement = new()
            {
                Type = InputElementType.ComboBox.ToString()
            };

            FieldsDto selectedCompressorField = new()
            {
                Type = InputFieldType.ComboBox.ToString(),
                Value = compr,
                Visible = true,
                Enabled = true
            };

            foreach (var comp in mProducts)
            {
                selectedCompressorField.Elements.Add(new()
                {
                    Value = comp.Key,
                    NameOrToken = comp.Value
                });
            }

            inputElement.Fields.AddRange(new List<FieldsDto> { selectedCompressorField });

			List<List<TechDataResultDto>> techDataResultsList = new();
			// Collects the index of every row whose extra marker is "HDLN". With markers [HDLN, x,
			// x, HDLN, x] this gives [0, 3], and appending the row count makes [0, 3, 5], so the
			// loop builds the groups rows 0-2 and 3-4.
			List<int> headlines = comprData.TechDataList.Data.Select((d, i) => d.extra == "HDLN" ? i : -1).Where(d => d != -1).ToList();
			headlines.Add(comprData.TechDataList.Data.Count);

			// Rows before the first headline join no group, and with no headline at all the list
			// holds only the count, so no group is built.
			for (int i = 0; i < headlines.Count - 1; i++)
			{
				int start = headlines[i];
				int end = headlines[i + 1];

				var headrow = comprData.TechDataList.Data.GetRange(start, end - start);

				List<TechDataResultDto> itemGroup = new();
				// Id joins the row's position within its group with its legend, so ids can repeat
				// across groups; every group's headline gets an id starting with "0_".
				for (int j = 0; j < headrow.Count; j++)
					itemGroup.Add(new TechDataResultDto()
					{
						Value = headrow[j].value,
						Legend = headrow[j].legend,
						Extra = headrow[j].extra,
						Id = $"{j}_{headrow[j].legend}",
					});

				techDataResultsList.Add(itemGroup);
			}

			return new TechDataDto
			{
				InputElement = inputElement,
				TechDataResultList = techDataResultsList
			};
		}

		/// <summary>
		/// Resolves the product the same way as the tech-data tab, then the drawing, and assembles
		/// the product and drawing combo boxes, the optional-drawing checkbox, the drawing image
		/// with its legend, CAD links, dimension tables and legend text.
		/// </summary>
		public DimensionDto GenerateDimensionsDto(CalculationBase calc, string drawingVal, string comprName, bool? withIQModule)
        {
 			// Get/Set Properties
            string compr = comprName ?? calc.Input.TechData_SelectedType;
            string draw = drawingVal;
			// A null withIQModule leaves the stored flag unchanged, and the stored flag becomes
			// the checkbox value below.
			calc.Input.WithIQModule = withIQModule ?? calc.Input.WithIQModule;

            // Get List of Compressors (Dropdown)
            SortedDictionary<string, string> mProducts = calc.GetListOfUsedProducts();
            if (mProducts.Any() && !mProducts.ContainsKey(compr))
                compr = mProducts.First().Key;

            // Get Drawings List
            var drawings = calc.GetDimDrawings(compr, false, true);
            // The drawing list is fetched only after the product is resolved, so a requested
            // drawing is kept only if that product offers it; otherwise the first drawing is used.
            if (drawings.Any() && (draw == null || !drawings.ContainsKey(draw)))
                draw = drawings.First().Key;

            calc.Input.TechData_SelectedType = compr ?? string.Empty;
            calc.Input.TechData_SelectedDraw = draw ?? string.Empty;

			InputElementsDto inputElement = new()
            {
                Type = InputElementType.ComboBox.ToString()
            };

			FieldsDto selectedCompressorField = new()
            {
                Type = InputFieldType.ComboBox.ToString(),
                Value = compr,
                Visible = true,
                Enabled = true
            };

            FieldsDto drawingsField = new()
            {
                Type = InputFieldType.ComboBox.ToString(),
                Value = draw,
                Visible = true,
                Enabled = true
            };

            string showIQModuleSql = TordalioTypes.Queries.TordalioDataQueries.ShowIQModuleCheckbox(compr);

			SqlDataBase db = new();
            // The checkbox is visible only when the query returns at least one row for the
            // resolved product, which is passed as the @compressorType parameter.
            bool showIQModule = db.SqlQuery(showIQModuleSql, new Dictionary<string, object> { { "@compressorType", compr } }).Data.Count > 0;

			FieldsDto withOptionalDrawingCheckbox = new()
            {
                Type = InputFieldType.CheckButton.ToString(),
                Value = calc.Input.WithIQModule,
                Text = DataBase.Token("cb_OptionalDrawing", calc.Options.Lang),
                Visible = showIQModule,
                Enabled = true
            };

			List<string> triacPackageProducts = new();

			// Adding Compressors
			foreach (var item in mProducts)
            {
                // In TRIAC mode the list shows one entry per distinct 8-character model prefix.
                // The first key in sorted order wins for each prefix. Product names shorter than 8
                // characters are used whole.
                if (calc.InheritedModule == enModulID.SQD)
                {
                    string triacPackageModel = item.Value.Length > 8 ? item.Value.Substring(0, 8) : item.Value;
                    // In this mode only the prefix is shown as the name, but Value stays the full
                    // product key, so the selection still identifies one product.
                    if (!triacPackageProducts.Contains(triacPackageModel))
                    {
						triacPackageProducts.Add(triacPackageModel);
						selectedCompressorField.Elements.Add(new()
						{
							Value = item.Key,
							NameOrToken = triacPackageModel
						});
					}
                }
                else
                {
					selectedCompressorField.Elements.Add(new()
					{
						Value = item.Key,
						NameOrToken = item.Value
					});
				}
                
            }

            // Adding Drawings
            if (calc.InheritedModule != enModulID.SQD)
            {
				// In SQD mode the drawing combo box gets no entries, though its Value still holds
				// the resolved drawing.
				foreach (var item in drawings)
				{
					drawingsField.Elements.Add(new()
					{
						NameOrToken = item.Value,
						Value = item.Key
					});
				}
			}

            // InputElement
            inputElement.Fields.AddRange(new List<FieldsDto> { selectedCompressorField, drawingsField, withOptionalDrawingCheckbox });

			// Get Selectected Drawing
			string dimensions = string.IsNullOrEmpty(draw) ? null : UrlHelper.BaseUrl + draw;

            // Without a drawing the image URL stays null and the legend is an empty list rather
            // than null.
            List<string> drawLegend = new();
            if (!string.IsNullOrEmpty(dimensions))
				drawLegend = calc.GetDimDrawingLegend(dimensions);

			// Get CAD download
			var downloadTitle = DataBase.Token("WEB_CADDownloadTitle", calc.Options.Lang);
			var cadDownloadLinksHeaders = new List<string> {
				DataBase.Token("WEB_CADDownloadFormat", calc.Options.Lang),
				DataBase.Token("GLOB_File", calc.Options.Lang),
				DataBase.Token("WEB_CADDownloadTypes", calc.Options.Lang)
			};

			List<CadDownloadLinksDto> cadDownloadLinksDtos = new();
			var cadDLinks = calc.GetCADDownloadLinks(compr, UrlHelper.DownloadUrl);

            cadDLinks.Data.ForEach(d => cadDownloadLinksDtos.Add(new CadDownloadLinksDto()
            {
                CadFormat = d.cadformat,
                Fname = d.fname,
                Id = d.id,
                Is3D = d.is3D,
                LegLink = d.leglink,
                Link = d.link,
                Note = d.note,
                Types = d.types
            }));

 			// Get Dim table
            var dimTable = new DimensionTablesSQD();
            // Unless the condition below holds, the returned tables and headers come from a
            // freshly constructed DimensionTablesSQD.
            var isDCCompr = calc.Input.Acc_Kind == enAccKind.OilCoolerWater;
            // When triac compr or isDCCompr and calc.Input.ModeAcc include tab Dimension table
            if (calc.Input.ModulID == enModulID.SQD || (calc.Input.ModeACC && isDCCompr))
            {
                dimTable = calc.GetDimensionTables();
			}

 			// Get Dimension legend text
			var dimensionsLegendText = calc.GetDimensionsLegendText(compr);

			return new DimensionDto
			{
				InputElement = inputElement,
				DownloadTitle = downloadTitle,
				DimensionsImg = dimensions,
				CADDownloadLinksHeaders = cadDownloadLinksHeaders,
				CADDownloadLinks = cadDownloadLinksDtos,
				DrawLegend = drawLegend,
				DimTable = dimTable.DimensionTables,
				TablesHeaders = dimTable.DimensionHeaders,
				DimensionsLegendText = dimensionsLegendText
            };
		}

		/// <summary>
		/// Returns documentation grouped by headline, either for the single named product (with an
		/// empty display value) or for every used product when no name is given.
		/// </summary>
		public List<List<DocumentationDataDto>> GenerateDocumentationDto(CalculationBase calc, string comprName)
        {
            // Compr. dependent documentation
            SortedDictionary<string, string> comprList = new();
            if (!string.IsNullOrEmpty(comprName))
                comprList.Add(comprName, string.Empty);

            SortedDictionary<string, string> products = string.IsNullOrEmpty(comprName) ? calc.GetListOfUsedProducts() : comprList;
            TechDocuResultList docuList = calc.GetTechDocuList(products);

			List<List<DocumentationDataDto>> documentationItems = new();

            // Uses the same grouping as the tech-data tab: a group starts at each row flagged as a
            // headline and runs to the next, and rows before the first headline are left out.
            List<int> headlines = docuList.Data.Select((d, i) => d.Value.isheadln ? i : -1).Where(d => d != -1).ToList();
            headlines.Add(docuList.Data.Count);

			// With no data, headlines holds only the count 0, so the loop would not run anyway and
			// an empty list is returned.
			if (docuList.Data.Count > 0)
			{
				for (int i = 0; i < headlines.Count - 1; i++)
				{
                    int start = headlines[i];
                    int end = headlines[i + 1];

                    List<System.Collections.Generic.KeyValuePair<string, TechDocuResultList.datarow>> headrow = docuList.Data.ToList().GetRange(start, end - start);
                    List<DocumentationDataDto> itemGroup = new();

                    headrow.ForEach(kvp =>
                    {
                        TechDocuResultList.datarow data = kvp.Value;

                        // The key joins the entry key with the headline title and turns each run
                        // of whitespace into one underscore, so "A1" with "Safety notes" gives
                        // "A1Safety_notes".
                        itemGroup.Add(new DocumentationDataDto
						{
							Key = System.Text.RegularExpressions.Regex.Replace(kvp.Key + data.headlntitle, @"\s+", "_"),
							DocuCode = data.docucode,
							DocuTitle = data.docutitle,
							Format = data.format,
							HeadlnTitle = data.headlntitle,
							HtmlUrl = data.htmlurl,
							IsHeadln = data.isheadln,
							IsHtml = data.isHtml,
							Lang = data.lang,
							MajorGrp = data.majorgrp,
							MinorGrp = data.minorgrp,
							PathLocal = data.pathlocal,
							UrlHPDownload = data.urlHPDownload,
							UrlSWDownload = data.urlSWDownload,
                            HasVideo = data.hasVideo
						});
					});

					documentationItems.Add(itemGroup);
				}
			}
			return documentationItems;
        }
    }
}
