/*
 * Builds MigraDoc documents from a calculation object and renders them as PDF. The public entry
 * points store the calculation, date and result mode in fields. CreateDocument then picks a font,
 * runs the calculation and appends sections for cover, contents, results, technical data,
 * accessories or a LOT sheet, according to the page flags. Page builders add entries to the shared
 * pages list, which DefineTableOfContents reads last to fill a section reserved near the start.
 * Diagrams are saved as temporary PNG files listed in tempFiles and must stay on disk until
 * rendering, after which FreeResources deletes them. Multi-sheet LOT output runs BeginLotDocument,
 * then AddLotSheet per sheet, then EndLotDocument.
 */
using GalreVel;
using Tordalio.Accessories;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Tordalio
{
    /// <summary>
    /// Implements IDisposable only to delete the temporary image files. Dispose does the same as
    /// FreeResources, which the PDF entry points also call themselves.
    /// </summary>
    public class DocuGenerator:IDisposable
    {
        /// <summary>
        /// Read once from the IsDesktopAppBuild environment variable. When it is not exactly
        /// "true", DefinePageInfoText wraps the module info text in html, head and body tags before
        /// parsing it.
        /// </summary>
        private static readonly bool isDesktop = Environment.GetEnvironmentVariable("IsDesktopAppBuild") == "true";
        /// <summary>
        /// Calculation shared by every helper through LoadString, the Is* properties and direct
        /// reads. The PDF entry points set it and null it in their finally blocks, so helpers can
        /// only run inside such a call. PrintDocument and BeginLotDocument leave it set.
        /// </summary>
        private CalculationBase calc;
        /// <summary>
        /// Orientation of the last header built by DefineHeaderFooter. A new header is created only
        /// when a section's orientation differs from this value, so later sections of the same
        /// orientation get no header definition of their own. CreatePDF with a result mode and
        /// PrintDocument reset it to Undefined.
        /// </summary>
        private HeaderMode hdrMode = HeaderMode.Undefined;
        /// <summary>
        /// Set by PrepareDocumentCreation when any calculation call throws. Result page builders
        /// then print a calculation-error paragraph instead of input and result tables.
        /// </summary>
        private bool calcError = false;
        /// <summary>
        /// Empty section added right after the cover by AddTableOfContentsPage.
        /// DefineTableOfContents fills it once every page builder has run, so the contents page
        /// precedes the pages it lists while still seeing all their entries.
        /// </summary>
        private Section tocSection;
        /// <summary>
        /// Section for the selection overview. It is added in CreateDocument, or lazily in
        /// DefinePageAccessories, when PageOverview is set. Compressor, ejector and accessory
        /// summaries are appended to it after the accessory pages they link to are built.
        /// </summary>
        private Section sectionOverview;
        /// <summary>
        /// Chooses both which calculation PrepareDocumentCreation runs and which result page
        /// CreateDocument adds.
        /// </summary>
        private DocuResultPageMode resultPageMode;
        /// <summary>
        /// Document collected between BeginLotDocument and EndLotDocument; each AddLotSheet call
        /// appends one LOT section to it.
        /// </summary>
        private Document lotDocument;

        private string version = "";
        /// <summary>
        /// Date printed in the header and on the cover. CreatePDF overwrites it; other entry points
        /// keep the value from construction or from the previous CreatePDF call.
        /// </summary>
        DateTime clientDate = DateTime.Now;
        /// <summary>
        /// Paths of every temporary PNG written while building. The document only refers to these
        /// paths, so the files must stay on disk until the renderer has read them; FreeResources
        /// deletes them afterwards.
        /// </summary>
        private List<string> tempFiles = new List<string>();
        /// <summary>
        /// Contents entries in the form bookmark name, newline, title. DefineTableOfContents splits
        /// at the newline and links to the bookmark, so the first part must match an AddBookmark
        /// call. Any text after a second newline in a title is not shown.
        /// </summary>
        private List<string> pages = new List<string>();
        /// <summary>
        /// Shading used by CreateResultTable, FillPresetLegend, SQD_PDF_Styles and the tech data
        /// tables. colorTableHdr and colorTableHdr2 fill headline cells, colorOddRowTable stripes
        /// odd rows, colorError and colorHint sit behind message paragraphs, and colorWarning marks
        /// the SQD warnings row.
        /// </summary>
        private MigraDocCore.DocumentObjectModel.Color colorTableHdr = new MigraDocCore.DocumentObjectModel.Color(92, 167, 71);
        private MigraDocCore.DocumentObjectModel.Color colorTableHdr2 = new MigraDocCore.DocumentObjectModel.Color(209, 225, 190);
        private MigraDocCore.DocumentObjectModel.Color colorError = new MigraDocCore.DocumentObjectModel.Color(254, 208, 208);
        private MigraDocCore.DocumentObjectModel.Color colorHint = new MigraDocCore.DocumentObjectModel.Color(209, 225, 190);
        private MigraDocCore.DocumentObjectModel.Color colorOddRowTable = new MigraDocCore.DocumentObjectModel.Color(237, 237, 237);
        private MigraDocCore.DocumentObjectModel.Color colorWarning = new MigraDocCore.DocumentObjectModel.Color(255, 213, 128);

        /// <summary>
        /// Fill and border color for the bordered result cell styles at the end of
        /// CreateResultTable's style switch.
        /// </summary>
        private MigraDocCore.DocumentObjectModel.Color colorTordalioGreen = new MigraDocCore.DocumentObjectModel.Color(58, 170, 53);
        /// <summary>
        /// Per-style-code colors read by SetTableStyle. Each field serves the matrix style code
        /// with the same suffix, and several fields hold the same value, so recoloring one code
        /// means changing only its own field.
        /// </summary>
        private MigraDocCore.DocumentObjectModel.Color colorHDLN1 = new MigraDocCore.DocumentObjectModel.Color(166, 202, 240);
        private MigraDocCore.DocumentObjectModel.Color colorHDLN1_leg = new MigraDocCore.DocumentObjectModel.Color(166, 202, 240);
        private MigraDocCore.DocumentObjectModel.Color colorHDLN1_circ = new MigraDocCore.DocumentObjectModel.Color(166, 202, 240);
        private MigraDocCore.DocumentObjectModel.Color colorHDLN1_err = new MigraDocCore.DocumentObjectModel.Color(166, 202, 240);
        private MigraDocCore.DocumentObjectModel.Color colorHDLN1_small = new MigraDocCore.DocumentObjectModel.Color(166, 202, 240);
        private MigraDocCore.DocumentObjectModel.Color colorHDLN2 = new MigraDocCore.DocumentObjectModel.Color(221, 238, 255);
        private MigraDocCore.DocumentObjectModel.Color colorHDLN2_circ = new MigraDocCore.DocumentObjectModel.Color(209, 225, 190);
        private MigraDocCore.DocumentObjectModel.Color colorHDLN2_leg = new MigraDocCore.DocumentObjectModel.Color(221, 238, 255);
        private MigraDocCore.DocumentObjectModel.Color colorHDLN2_sys = new MigraDocCore.DocumentObjectModel.Color(221, 238, 255);
        private MigraDocCore.DocumentObjectModel.Color colorHDLN2_small = new MigraDocCore.DocumentObjectModel.Color(221, 238, 255);
        private MigraDocCore.DocumentObjectModel.Color colorOPPNT = MigraDocCore.DocumentObjectModel.Colors.White;
        private MigraDocCore.DocumentObjectModel.Color colorSTD = MigraDocCore.DocumentObjectModel.Colors.White;
        private MigraDocCore.DocumentObjectModel.Color colorSTD_leg = MigraDocCore.DocumentObjectModel.Colors.White;
        private MigraDocCore.DocumentObjectModel.Color colorSTD_sys = MigraDocCore.DocumentObjectModel.Colors.Gainsboro;
        private MigraDocCore.DocumentObjectModel.Color colorSTD_circ = MigraDocCore.DocumentObjectModel.Colors.White;
        private MigraDocCore.DocumentObjectModel.Color colorSTD_circ2 = MigraDocCore.DocumentObjectModel.Colors.White;
        private MigraDocCore.DocumentObjectModel.Color colorSTD_cr = MigraDocCore.DocumentObjectModel.Colors.White;
        private MigraDocCore.DocumentObjectModel.Color colorSTD3 = MigraDocCore.DocumentObjectModel.Colors.White;
        private MigraDocCore.DocumentObjectModel.Color colorSTD3_leg = MigraDocCore.DocumentObjectModel.Colors.White;
        private MigraDocCore.DocumentObjectModel.Color colorSTD3_sys = MigraDocCore.DocumentObjectModel.Colors.Gainsboro;
        private MigraDocCore.DocumentObjectModel.Color colorSTD3_circ = MigraDocCore.DocumentObjectModel.Colors.White;
        private MigraDocCore.DocumentObjectModel.Color colorSTD3_circ2 = MigraDocCore.DocumentObjectModel.Colors.White;
        private MigraDocCore.DocumentObjectModel.Color colorSTD3_cr = MigraDocCore.DocumentObjectModel.Colors.White;
        private MigraDocCore.DocumentObjectModel.Color colorDefault = MigraDocCore.DocumentObjectModel.Colors.White;

        /// <summary>
        /// Usable width in cm of the section most recently added by AddSection: page width, or page
        /// height for landscape, minus both side margins. Column widths everywhere are derived from
        /// it, so it must be read after adding the section being laid out. For a 21 cm wide
        /// portrait page it becomes 21 - 2.5 - 1.5 = 17.
        /// </summary>
        private double pageWidth = 16;
        /// <summary>
        /// Page selection flags, exposed through the properties below. The LOT entry points
        /// overwrite them and do not restore them, so later builds on the same instance keep the
        /// LOT settings unless the caller sets the flags again.
        /// </summary>
        private bool pageTitle = true;
        private bool pageResults = true;
        private bool pageTechData = true;
        private bool pageOverview = true;
        private bool pageDetails = true;
        private bool pageAccessories = false;
        private bool pageLOT = false;
        private string userTitle1 = "";
        private string userTitle2 = "";
        private string userTitle3 = "";

        /// <summary>
        /// Set these before CreatePDF or PrintDocument; CreateDocument reads them while it adds
        /// pages.
        /// </summary>
        public bool PageTitle{get { return pageTitle; }set { pageTitle = value; }}
        public bool PageResults{get { return pageResults; }set { pageResults = value; }}
        public bool PageTechData{get { return pageTechData; }set { pageTechData = value; }}
        public bool PageOverview{get { return pageOverview; }set { pageOverview = value; }}
        public bool PageDetails{get { return pageDetails; }set { pageDetails = value; }}
        public bool PageAccessories{get { return pageAccessories; }set { pageAccessories = value; }}
        public bool PageLOT{get { return pageLOT; }set { pageLOT = value; }}

        /// <summary>
        /// These module tests read calc, so they are only valid while a build has calc set.
        /// </summary>
        private bool IsCO2 { get { return calc.InheritedModule == enModulID.CO2; } }

        private bool IsACP { get { return calc.InheritedModule == enModulID.ACP; } }

        private bool IsSQD { get { return calc.InheritedModule == enModulID.SQD; } }

        private bool IsCo2OrACP { get { return IsACP || IsCO2; } }

        /// <summary>
        /// Flash-gas design check. It is used together with IsCO2 and the ejector flag to decide
        /// whether ejector rows and overviews appear.
        /// </summary>
        private bool IsFlashGas { get { return calc.Input.SystemDesign == enSystemDesign.CO2Flashgas; } }

        /// <summary>
        /// Three header lines printed one below the other next to the header image; empty strings
        /// leave blank lines.
        /// </summary>
        public string UserTitle1{get { return userTitle1; }set { userTitle1 = value; }}
        public string UserTitle2{get { return userTitle2; }set { userTitle2 = value; }}
        public string UserTitle3{get { return userTitle3; }set { userTitle3 = value; }}

        /// <summary>
        /// Font candidates in CreateDocument's order of preference, after a family named in the
        /// options. The order is the Unicode font, then a font file shipped in the Fonts folder for
        /// the languages in asianCountryCodes, then the basic font, and finally the fallback font.
        /// </summary>
        private const string unicodeFont = "Arial Unicode MS";
        private const string basicFont = "Arial";
        private const string fallbackFont = "Microsoft Sans Serif";
        private const string fallbackUnicodeFont = "NotoSansSC.ttf";
        /// <summary>
        /// Static so that the static DefineStyles can read it. Every CreateDocument overwrites it,
        /// so all instances share the font chosen by the latest build.
        /// </summary>
        private static string standardFontName;
        /// <summary>
        /// Languages for which the bundled font file is loaded when only the basic system font is
        /// installed.
        /// </summary>
        public static readonly enLanguage[] asianCountryCodes = new enLanguage[]{ enLanguage.CN, enLanguage.TH, enLanguage.JP, enLanguage.KO };
        /// <summary>
        /// Running number appended to TechData bookmark names, so compressor and accessory tech
        /// pages get distinct bookmarks. It is reset at the start of each CreateDocument.
        /// </summary>
        private int techDataBookmarkIndex = 0;
        private bool charSetError = false;
        public bool CharSetError { get { return charSetError; } set { charSetError = value; } }

        /// <summary>
        /// Starts a multi-sheet LOT document. Every page flag is cleared, so CreateDocument with
        /// multiDoc set adds only styles, skips the calculation, and adds no cover, contents or
        /// accessory pages. AddLotSheet then appends sheets, and EndLotDocument renders them.
        /// </summary>
        public void BeginLotDocument(CalculationBase calc)
        {
            PageTitle = false;
            PageTechData = false;
            PageResults = false;
            PageOverview = false;
            PageDetails = false;
            pageAccessories = false;
            pageLOT = false;
            // calc stays set until EndLotDocument clears it.
            this.calc = calc;
            // The multiDoc flag yields a document holding only styles, with no cover, contents,
            // results, tech data or accessory pages.
            lotDocument = CreateDocument( null, true);
        }

        /// <summary>
        /// Requires BeginLotDocument first, since it needs both lotDocument and calc. Every call
        /// adds a separate section holding one sheet.
        /// </summary>
        public void AddLotSheet(LotSheetData lotData){ DefinePageLOT(lotDocument, lotData); }

        /// <summary>
        /// Renders the collected LOT document into output. On failure the stream receives two plain
        /// text lines instead of a PDF, and false is returned. Either way calc and lotDocument are
        /// cleared, so another run must start with BeginLotDocument.
        /// </summary>
        public bool EndLotDocument(Stream output)
        {
            bool ret = true;
            try
            {
                // The true argument selects Unicode text encoding in the renderer, which non-Latin
                // language texts need.
                PdfDocumentRenderer pdfRenderer = new PdfDocumentRenderer(true);
                pdfRenderer.Document = lotDocument;
                pdfRenderer.RenderDocument();

                // The false argument leaves the caller's stream open.
                pdfRenderer.PdfDocument.Save(output, false);
            }
            catch (Exception ex)
            {
                // The writer is not disposed, since disposing it would close output; Flush pushes
                // the text out instead.
                StreamWriter writer = new StreamWriter(output);
                writer.WriteLine("Error: PDF generation for LOT sheet failed");
                writer.WriteLine("Reason: " + ex.Message);
                writer.Flush();
                ret = false;
            }
            finally
            {
                calc = null;
                lotDocument = null;
            }
            
            // Temporary images are deleted only after rendering has read them.
            FreeResources();
            return ret;
        }

        /// <summary>
        /// Builds the full report for calc and writes it as PDF to output. With rtf set, the
        /// document is built but nothing is rendered or written, and true is returned as long as
        /// building did not throw. Any exception while building or rendering is reported as text in
        /// output and returns false.
        /// </summary>
        public bool CreatePDF(
            CalculationBase calc,
            Stream output,
            DateTime clientDate,
            DocuResultPageMode resultPageMode = DocuResultPageMode.SingleCalculation,
            bool rtf = false)
        {
            bool ret = true;
            this.calc = calc;
            this.clientDate = clientDate;
            // Reset so the first section of this build always gets a header.
            hdrMode = HeaderMode.Undefined;
            this.resultPageMode = resultPageMode;
            try
            {
                Document document = CreateDocument();

                if (!rtf)
                {
                    PdfDocumentRenderer pdfRenderer = new PdfDocumentRenderer(true);
                    pdfRenderer.Document = document;
                    pdfRenderer.RenderDocument();

                    pdfRenderer.PdfDocument.Save(output, false);
                }
            }
            catch (Exception ex)
            {
                StreamWriter writer = new StreamWriter(output);
                writer.WriteLine("Error: PDF generation failed");
                writer.WriteLine("Reason: " + ex.Message);
                writer.Flush();
                ret = false;
            }
            finally
            {
                // Cleared on success and failure alike, so the instance holds no calculation
                // between builds.
                this.calc = null;
            }
            FreeResources();
            return ret;
        }

        /// <summary>
        /// Builds and renders a single LOT sheet. All other page flags are cleared and pageLOT is
        /// set. CreateDocument therefore skips the cover and contents, does not recalculate, and
        /// adds only the LOT page filled from lotData.
        /// </summary>
        public bool CreatePDF(CalculationBase calc, LotSheetData lotData, Stream output)
        {
            bool ret = true;
            this.calc = calc;
            PageTitle = false;
            PageTechData = false;
            PageResults = false;
            PageOverview = false;
            PageDetails = false;
            pageAccessories = false;
            // pageLOT makes CreateDocument add the LOT page instead of calling
            // DefinePageAccessories.
            pageLOT = true;

            try
            {
                Document document = CreateDocument(lotData);
                PdfDocumentRenderer pdfRenderer = new PdfDocumentRenderer(true)
                                                  {
                                                      Document = document
                                                  };
                pdfRenderer.RenderDocument();
                pdfRenderer.PdfDocument.Save(output, false);
            }
            catch (Exception ex)
            {
                StreamWriter writer = new StreamWriter(output);
                writer.WriteLine("Error: PDF generation failed");
                writer.WriteLine("Reason: " + ex.Message);
                writer.Flush();
                ret = false;
            }
            finally
            {
                this.calc = null;
            }

            FreeResources();
            return ret;
        }

        /// <summary>
        /// Deletes every temporary image of the last build. Files that cannot be deleted are
        /// skipped silently, and the list is cleared anyway, so such files are no longer tracked.
        /// </summary>
        public void FreeResources()
        {
            foreach(string file in tempFiles)
                try{File.Delete(file);}
                catch{}

            tempFiles.Clear();
        }

        /// <summary>
        /// Looks up a text token in calc's current language; valid only while calc is set.
        /// </summary>
        string LoadString(string token) { return DataBase.Token(token, calc.Options.Lang); }

        /// <summary>
        /// Builds the report without rendering it. calc stays set and the temporary images stay on
        /// disk, so the caller must render the returned document before calling FreeResources or
        /// Dispose.
        /// </summary>
        public Document PrintDocument(
            CalculationBase calc,
            DocuResultPageMode resultPageMode = DocuResultPageMode.SingleCalculation)
        {
            this.calc = calc;
            this.resultPageMode = resultPageMode;
            hdrMode = HeaderMode.Undefined;
            return CreateDocument();
        }

        /// <summary>
        /// Runs the calculation that the result pages will print, unless noCalculation is set for
        /// LOT output. Any exception is swallowed and recorded in calcError, which is also
        /// returned. CreateDocument ignores the return value; the page builders read the field.
        /// </summary>
        private bool PrepareDocumentCreation(bool noCalculation=false)
        {
            try
            {
                calcError = false;
                // Cleared here so contents entries from a previous build on the same instance are
                // not repeated.
                pages.Clear();
                if (!noCalculation)
                {
                    // Without a preselected capacity, compressor data for the current type is
                    // loaded before calculating.
                    if (!calc.Input.Flags_PreselCapa)
                        calc.GetComprData(calc.Input.ComprType);
                    // Table mode computes the capacity table. In single mode: EER mode runs SEPR
                    // for the MPAC and LHC modules and PAR then EER otherwise; PAR mode runs PAR;
                    // ACC mode runs nothing; any other case runs CalculateSingle.
                    switch (resultPageMode)
                    {
                        case DocuResultPageMode.TableCalculation:
                            calc.CalculateCapTab();
                            break;
                        case DocuResultPageMode.SingleCalculation:
                            if (calc.Input.ModeEER)
                            {
                                if (calc.Input.ModulID == enModulID.MPAC || calc.Input.ModulID == enModulID.LHC)
                                    calc.CalculateSEPR();
                                else
                                {
                                    calc.CalculatePAR();
                                    calc.CalculateEER();
                                }
                            }
                            else if (calc.Input.ModePAR)
                                calc.CalculatePAR();
                            else if (!calc.Input.ModeACC)
                                calc.CalculateSingle();
                            break;
                    }
                }
            }
            catch { calcError = true; }
            return calcError;
        }

        /// <summary>
        /// Assembles the document: selects the font, prepares the calculation, defines styles, then
        /// adds sections in a fixed order. The order is cover, contents placeholder, overview
        /// placeholder, results, tech data, info text, LOT or accessories, and finally the
        /// contents. lotData selects the single LOT sheet; multiDoc selects the empty base for
        /// BeginLotDocument. calc's language and ModeACC are restored in the finally block even
        /// when a builder throws.
        /// </summary>
        private Document CreateDocument(LotSheetData lotData = null, bool multiDoc=false)
        {
            Document document = new Document();
            // Language and ACC mode are saved here for the finally block.
            enLanguage curLanguage = calc.Options.Lang;
            bool curModeACC = calc.Input.ModeACC;
            // Reset so bookmark numbers start at 1 in every document.
            techDataBookmarkIndex = 0;

            // Record which of the preferred fonts are installed while the loop searches for the
            // family named in the options.
            bool fontFoundBasic = false;
            bool fontFoundUnicode = false;
            bool fontFoundSpecific = false;
            try
            {
                // Any failure while enumerating installed fonts is swallowed and leaves all three
                // flags false, which leads to the fallback font.
                using (System.Drawing.Text.InstalledFontCollection fontsCollection = new System.Drawing.Text.InstalledFontCollection())
                {
                    FontFamily[] installedFontFamilies = fontsCollection.Families;
                    foreach(FontFamily ff in installedFontFamilies)
                    {
                        // A matching option font wins and ends the search; otherwise the loop only
                        // notes whether the basic and Unicode fonts exist.
                        if(!string.IsNullOrEmpty(calc.Options.PdfFontFamily) && ff.Name==calc.Options.PdfFontFamily)
                        {
                            standardFontName = ff.Name;
                            fontFoundSpecific = true;
                            break;
                        }
                        else if(ff.Name==basicFont)
                            fontFoundBasic = true;
                        else if(ff.Name==unicodeFont)
                            fontFoundUnicode = true;
                    }
                }
            }catch{}
            // Without the option font, an installed Unicode font is used. For an Asian language
            // with only the basic font, the family name is read from the bundled file. Otherwise
            // the basic font is used, or the fallback when neither exists. For example, language
            // JP with only the basic font installed takes the family name of the bundled font
            // file.
            if(!fontFoundSpecific)
            {
                if(fontFoundUnicode)
                    standardFontName = unicodeFont;
                else if(fontFoundBasic && asianCountryCodes.Contains(calc.Options.Lang))
                {
                    // Fallback for Asian languages without Unicode system font: use free font as last resort
                    string fontPathName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fonts", fallbackUnicodeFont);
                    // The collection is disposed right after reading the family name, so only the
                    // name is kept for DefineStyles.
                    using (System.Drawing.Text.PrivateFontCollection pfc = new System.Drawing.Text.PrivateFontCollection())
                    {
                        pfc.AddFontFile(fontPathName);
                        standardFontName = pfc.Families[0].Name;
                    }
                }
                else if(fontFoundBasic)
                    standardFontName = basicFont;
                else
                    standardFontName = fallbackFont;
            }

            try
            {
                // ModeACC is forced off so result pages are built in normal mode; its saved value
                // is put back in finally.
                calc.Input.ModeACC = false;

                // Cleared so sections of a previous document are never written into.
                tocSection = null;
                sectionOverview = null;

                // LOT output, single or multi-sheet, skips the calculation because its values
                // arrive in lotData.
                PrepareDocumentCreation(lotData != null || multiDoc);
                Version cv = GlobalOptions.ProjectVersion;
                // Version text printed in the lower left cell of every header.
                version = "TORDALIO Software v" + cv.Major + "." + cv.Minor + "." + cv.Build + " rev" + cv.Revision;

                document.Info.Title = "TORDALIO " + LoadString("GLOB_Output");
                document.Info.Subject = LoadString("GLOB_Output");
                document.Info.Author = "TORDALIO Example Company";
                document.Info.Comment = "";

                DefineStyles(document);
                // The cover belongs only to full reports. It appears when the title page is
                // requested, or when neither results nor tech data pages are selected.
                if (lotData == null && !multiDoc)
                {
                    if (PageTitle || (!pageResults && !pageTechData))
                        DefineCover(document);
                }

                // The contents section is reserved here, before the result pages, and filled at
                // the end.
                if (pageTitle)
                    AddTableOfContentsPage(document);

                // Reserved before the result pages so the overview prints ahead of them; its
                // contents come from DefinePageAccessories.
                if (PageOverview)
                    sectionOverview = AddSection(document, true, false);

                #region "pageResults"
                if (pageResults)
                {
                    // Only one of these result builders runs per document, so the CalcResult
                    // bookmark they share cannot collide.
                    switch (resultPageMode)
                    {
                        case DocuResultPageMode.TableCalculation:
                            DefinePageResultTable(document);
                            break;
                        case DocuResultPageMode.SingleCalculation:
                            // EER and PAR modes use the multi-point page; all other modes use the
                            // single result page.
                            if (calc.Input.ModeEER || calc.Input.ModePAR)
                                DefinePageResultPAR(document);
                            else
                                DefinePageResultSingle(document);
                            break;
                    }
                }
                #endregion

                #region "pageTechData"
                if (pageTechData)
                {
                    // One tech data page per used product type that has compressor data.
                    SortedDictionary<string, string> types = calc.GetListOfUsedProducts(false, enCO2Step.undefined, true);
                    foreach (KeyValuePair<string, string> type in types)
                    {
                        string comprType = type.Key;
                        string comprTypeTxt = type.Value;
                        ComprDataResult comprData = calc.GetComprData(comprType);
                        // Types without compressor data get no page and do not advance the
                        // bookmark counter.
                        if(comprData!=null)
                            DefinePageTechData(document, comprType, comprTypeTxt, comprData, ++techDataBookmarkIndex);
                    }
                    // The module info text page follows the tech data pages; DefinePageInfoText
                    // itself skips SQD.
                    DefinePageInfoText(document);
                }
                #endregion

                #region "pageLOT"
                // A single LOT build adds only the LOT page. Every other build except the
                // multi-sheet base goes through DefinePageAccessories, which also fills the
                // overview, so it runs even when pageAccessories is off.
                if (pageLOT)
                    DefinePageLOT(document, lotData);
                else if (!multiDoc)
                    DefinePageAccessories(document);
                #endregion
                
                // Filled last, after every builder has added its entry to pages.
                if (pageTitle)
                    DefineTableOfContents(document);
            }
            finally
            {
                // Restores the values the builders may change on calc, even after an exception.
                calc.Options.Lang = curLanguage;
                calc.Input.ModeACC = curModeACC;
            }
            return document;
        }

        /// <summary>
        /// Defines the Normal, heading, header and TOC styles plus the custom styles that builders
        /// refer to by name. Every style takes standardFontName, so this must run after font
        /// selection.
        /// </summary>
        public static void DefineStyles(Document document)
        {
            // Get the predefined style Normal.
            MigraDocCore.DocumentObjectModel.Style style = document.Styles["Normal"];
            // Font sizes given as plain numbers are points; the millimetre strings below are
            // parsed by MigraDoc.
            style.Font.Size = 9;
            style.Font.Name = standardFontName;

            // Heading1
            style = document.Styles["Heading1"];
            style.Font.Name = standardFontName;
            style.Font.Size = 14;
            style.Font.Bold = true;
            style.Font.Color = Colors.DarkBlue;
            style.ParagraphFormat.SpaceAfter = "3mm";

            // Heading2
            style = document.Styles["Heading2"];
            style.Font.Name = standardFontName;
            style.Font.Size = 11;
            style.Font.Bold = true;
            style.Font.Color = Colors.Black;
            style.ParagraphFormat.PageBreakBefore = false;
            style.ParagraphFormat.SpaceAfter = "3mm";

            //Error
            MigraDocCore.DocumentObjectModel.Style styleError = document.Styles.AddStyle("Error", "Normal");
            styleError.Font.Name = standardFontName;
            styleError.Font.Size= 14;
            styleError.Font.Bold=true;
            styleError.Font.Italic=false;
            styleError.Font.Color=Colors.Red;
            styleError.ParagraphFormat.SpaceBefore="1mm";
            styleError.ParagraphFormat.SpaceAfter="1mm";

            // Header1
            MigraDocCore.DocumentObjectModel.Style myHeader1 = document.Styles.AddStyle("MyHeader1", "Normal");
            myHeader1.Font.Name = standardFontName;
            myHeader1.Font.Size = 10;
            myHeader1.Font.Bold = true;
            myHeader1.Font.Italic = true;
            myHeader1.ParagraphFormat.SpaceAfter = "2mm";

            //Standard table
            MigraDocCore.DocumentObjectModel.Style tableHdrBold = document.Styles.AddStyle("TableHdrBold", "Normal");
            tableHdrBold.Font.Name = standardFontName;
            tableHdrBold.Font.Size = "4mm";
            tableHdrBold.Font.Bold = true;
            tableHdrBold.Font.Italic = false;

            MigraDocCore.DocumentObjectModel.Style tableStd = document.Styles.AddStyle("TableStd", "Normal");
            tableStd.Font.Name = standardFontName;
            tableStd.Font.Size = "3mm";
            tableStd.Font.Bold = false;
            tableStd.Font.Italic = false;

            MigraDocCore.DocumentObjectModel.Style tableStdSub = document.Styles.AddStyle("TableStdSub", "Normal");
            tableStdSub.Font.Name = standardFontName;
            tableStdSub.Font.Size = "3mm";
            tableStdSub.Font.Bold = false;
            tableStdSub.Font.Italic = false;
            tableStdSub.Font.Subscript=true;

            MigraDocCore.DocumentObjectModel.Style tableStdBold = document.Styles.AddStyle("TableStdBold", "Normal");
            tableStdBold.Font.Name = standardFontName;
            tableStdBold.Font.Size = "3mm";
            tableStdBold.Font.Bold = true;
            tableStdBold.Font.Italic = false;

            MigraDocCore.DocumentObjectModel.Style tableStdBoldCenter = document.Styles.AddStyle("TableStdBoldCenter", "Normal");
            tableStdBoldCenter.Font.Name = standardFontName;
            tableStdBoldCenter.Font.Size = "3mm";
            tableStdBoldCenter.Font.Bold = true;
            tableStdBoldCenter.Font.Italic = false;
            tableStdBoldCenter.ParagraphFormat.Alignment=ParagraphAlignment.Center;

            MigraDocCore.DocumentObjectModel.Style tableSmall = document.Styles.AddStyle("TableSmall", "Normal");
            tableSmall.Font.Name = standardFontName;
            tableSmall.Font.Size = "2,5mm";
            tableSmall.Font.Bold = false;
            tableSmall.Font.Italic = false;
            tableSmall.ParagraphFormat.Shading.Color = MigraDocCore.DocumentObjectModel.Colors.Transparent;

            MigraDocCore.DocumentObjectModel.Style spaceFont = document.Styles.AddStyle("SpaceFont", "Normal");
            spaceFont.Font.Name = standardFontName;
            spaceFont.Font.Size = "1mm";
            spaceFont.Font.Bold = false;
            spaceFont.Font.Italic = false;
            spaceFont.ParagraphFormat.Shading.Color = MigraDocCore.DocumentObjectModel.Colors.Transparent;

            // Header
            MigraDocCore.DocumentObjectModel.Style header = document.Styles["Header"];
            header.Font.Name = standardFontName;
            header.ParagraphFormat.SpaceBefore = "1mm";
            header.ParagraphFormat.SpaceAfter = "1mm";
            header.Font.Size = 11;
            header.Font.Color = Colors.Black;
            header.Font.Italic = true;

            // Footer
            MigraDocCore.DocumentObjectModel.Style footer = document.Styles["Footer"];
            MigraDocCore.DocumentObjectModel.Style tocStyle = document.Styles.AddStyle("TOC", "Normal");
            tocStyle.Font.Name = standardFontName;
            // Right-aligned tab stop at 16 cm with a dot leader, so each contents entry shows its
            // title, a dotted line and the page number at the right.
            tocStyle.ParagraphFormat.AddTabStop("16cm", TabAlignment.Right, TabLeader.Dots);
            tocStyle.ParagraphFormat.Font.Color = Colors.Blue;
            tocStyle.ParagraphFormat.SpaceAfter = "0.25cm";

            MigraDocCore.DocumentObjectModel.Style htmH1Styke = document.Styles.AddStyle("HtmlH1", "Normal");
            htmH1Styke.Font.Name = standardFontName;
            htmH1Styke.Font.Size = "10mm";
            htmH1Styke.Font.Bold = true;
            htmH1Styke.Font.Italic = false;
            htmH1Styke.Font.Underline = Underline.None;
            htmH1Styke.Font.Color = Colors.DarkGreen;
            htmH1Styke.ParagraphFormat.SpaceBefore = "3mm";
            htmH1Styke.ParagraphFormat.SpaceAfter = "3mm";

            MigraDocCore.DocumentObjectModel.Style htmH2Styke = document.Styles.AddStyle("HtmlH2", "Normal");
            htmH2Styke.Font.Name = standardFontName;
            htmH2Styke.Font.Size = "6mm";
            htmH2Styke.Font.Bold = true;
            htmH2Styke.Font.Italic = false;
            htmH2Styke.Font.Underline = Underline.None;
            htmH2Styke.Font.Color = new MigraDocCore.DocumentObjectModel.Color(66, 66, 66);
            htmH2Styke.ParagraphFormat.SpaceBefore = "2mm";
            htmH2Styke.ParagraphFormat.SpaceAfter = "2mm";

            MigraDocCore.DocumentObjectModel.Style htmlNormalStyke = document.Styles.AddStyle("HtmlNormal", "Normal");
            htmlNormalStyke.Font.Name = standardFontName;
            htmlNormalStyke.Font.Size = "3mm";

            MigraDocCore.DocumentObjectModel.Style htmlBoldStyke = document.Styles.AddStyle("HtmlBold", "Normal");
            htmlBoldStyke.Font.Name = standardFontName;
            htmlBoldStyke.Font.Size = "3mm";
            htmlBoldStyke.Font.Bold = true;
        }

        /// <summary>
        /// Builds the page header as a two-row boxed table. The top row holds the header image and
        /// the user titles; the bottom row holds the version, date, page number and page count. It
        /// runs only when the section's orientation differs from the last header built, so only the
        /// first of several consecutive sections with one orientation gets a header definition.
        /// </summary>
        private void DefineHeaderFooter(Section section)
        {
            section.PageSetup.OddAndEvenPagesHeaderFooter = false;
            section.PageSetup.HeaderDistance = Unit.FromCentimeter(1);

            // For example, sections added as portrait, portrait, landscape, portrait build headers
            // for the first, third and fourth only.
            if (hdrMode == HeaderMode.Undefined ||
                (section.PageSetup.Orientation == Orientation.Landscape && hdrMode == HeaderMode.Portrait)||
                (section.PageSetup.Orientation == Orientation.Portrait && hdrMode == HeaderMode.Landscape))
            {
                hdrMode = section.PageSetup.Orientation == Orientation.Portrait
                              ? HeaderMode.Portrait
                              : HeaderMode.Landscape;

                // A fresh header object replaces the primary header of this section.
                HeaderFooter headerFooter = new HeaderFooter();
                section.Headers.Primary = headerFooter;

                Table table = headerFooter.AddTable();
                table.Borders.Width = 0;
                table.Format.SpaceBefore = 0;

                // The left column is 5 cm for the header image and version. The right column takes
                // the rest of pageWidth, which AddSection has already set for this section.
                Column column = table.AddColumn(Unit.FromCentimeter(5));
                column.Format.Alignment = ParagraphAlignment.Center;
                column = table.AddColumn(Unit.FromCentimeter(pageWidth - 5));

                Row row = table.AddRow();
                MigraDocCore.DocumentObjectModel.Paragraph paragraph = row.Cells[0].AddParagraph();
                paragraph.Style = "Header";
                paragraph.AddImage(Path.Combine(GlobalOptions.PathToImagesDirectory, "Tordalio.png")).Width = "4cm";
                paragraph.Format.Alignment = ParagraphAlignment.Center;

                // Right cell: the three user title lines, separated by line breaks.
                paragraph = row.Cells[1].AddParagraph();
                paragraph.Style = "Header";
                paragraph.AddText(userTitle1);
                paragraph.AddLineBreak();
                paragraph.AddText(userTitle2);
                paragraph.AddLineBreak();
                paragraph.AddText(userTitle3);

                row = table.AddRow();
                // Second row: version text at 8 points on the left.
                paragraph = row.Cells[0].AddParagraph(version);
                paragraph.Format.Alignment = ParagraphAlignment.Left;
                paragraph.Format.Font.Size=8;

                paragraph = row.Cells[1].AddParagraph();
                // Tab stop 1.5 cm before the right edge of the right column, so the page field and
                // page count after AddTab sit near the right border.
                paragraph.Format.TabStops.AddTabStop((float)table.Columns[1].Width - Unit.FromCentimeter(1.5));
                // Invariant culture gives English day and month names whatever the report
                // language.
                paragraph.AddText(clientDate.ToString("dddd d. MMMM yyyy h:mm:ss tt",CultureInfo.InvariantCulture));
                paragraph.Format.Font.Size=8;

                paragraph.AddText(" / ");

                // After the date come a separator and the localized label, then a tab and the page
                // as "n / m".
                paragraph.AddText(LoadString("Dat_Gew"));
                paragraph.AddTab();
                paragraph.AddPageField();
                paragraph.AddText(" / ");
                paragraph.AddNumPagesField();

                // A thin box around the left column over both rows, then a thicker box around the
                // whole two-by-two table.
                table.SetEdge(0, 0, 1, 2, Edge.Box, BorderStyle.Single, 0.25, Colors.Black);
                table.SetEdge(0, 0, 2, 2, Edge.Box, BorderStyle.Single, 1, Colors.Black);
            }
        }

        /// <summary>
        /// Adds a section with a private copy of the default page setup, fixed margins and optional
        /// landscape orientation, and recomputes pageWidth from it. For landscape the page height
        /// becomes the usable width: with a page height of 29.7 cm it is 29.7 - 2.5 - 1.5 = 25.7
        /// cm.
        /// </summary>
        private Section AddSection(Document document, bool withHdr, bool landscape)
        {
            Section section =document.AddSection();
            // Cloned so margin and orientation changes stay in this section and do not alter the
            // document default used by later sections.
            section.PageSetup = document.DefaultPageSetup.Clone();

            if (!landscape)
                pageWidth = section.PageSetup.PageWidth.Centimeter;
            else
            {
                section.PageSetup.Orientation=Orientation.Landscape;
                pageWidth = section.PageSetup.PageHeight.Centimeter;
            }

            section.PageSetup.TopMargin = Unit.FromCentimeter(3.5);
            section.PageSetup.LeftMargin = "2.5cm";
            section.PageSetup.RightMargin = "1.5cm";
            section.PageSetup.BottomMargin = "1cm";
            pageWidth -= (section.PageSetup.LeftMargin.Centimeter + section.PageSetup.RightMargin.Centimeter);

            // Only the cover is added without a header.
            if(withHdr)
                DefineHeaderFooter(section);

            return section;
        }

        /// <summary>
        /// Cover page without a header. It holds a spacer, the header image 10 cm wide, the output
        /// title in dark red 8 cm lower, and the creation date in invariant culture.
        /// </summary>
        private void DefineCover(Document document)
        {
            Section section = AddSection(document, false, false);

            MigraDocCore.DocumentObjectModel.Paragraph paragraph = section.AddParagraph();
            paragraph.Format.SpaceAfter = "3cm";
            section.AddImage(Path.Combine(GlobalOptions.PathToImagesDirectory, "Tordalio.png")).Width = "10cm";
            
            paragraph = section.AddParagraph("TORDALIO " + LoadString("GLOB_Output"));
            paragraph.Format.Font.Size = 16;
            paragraph.Format.Font.Color = Colors.DarkRed;
            paragraph.Format.SpaceBefore = "8cm";
            paragraph.Format.SpaceAfter = "3cm";
    
            paragraph = section.AddParagraph(LoadString("PRT_CreatedAt") + " : ");
            paragraph.AddText(clientDate.ToString("dddd d. MMMM yyyy h:mm:ss tt", CultureInfo.InvariantCulture));
        }

        private void AddTableOfContentsPage(Document document)
        {
            tocSection = AddSection(document, true, false);
        }

        /// <summary>
        /// Writes the contents heading and one hyperlinked entry per pages item. Each entry is
        /// followed by a page reference field for the same bookmark, so a title both links to its
        /// target and shows the target's page.
        /// </summary>
        private void DefineTableOfContents(Document document)
        {
            MigraDocCore.DocumentObjectModel.Paragraph paragraph = tocSection.AddParagraph(LoadString("PRT_ContentTable"));
            paragraph.Style = "Heading1";
            paragraph.Format.SpaceAfter = "1cm";
            paragraph.Format.OutlineLevel = OutlineLevel.Level1;

            // Create the item table of contents
            string[] arr;
            foreach (string toc in pages)
            {
                // Split at the first newline: bookmark name first, title second.
                arr = toc.Split('\n');
                paragraph = tocSection.AddParagraph();
                paragraph.Style = "TOC";
                Hyperlink hyperlink = paragraph.AddHyperlink(arr[0]);
                hyperlink.AddText(arr[1] + "\t");
                hyperlink.AddPageRefField(arr[0]);
            }
        }

        /// <summary>
        /// Single calculation result page: heading and bookmark, optional CO2 info box, input
        /// section, result table, limit diagrams and, for CO2, the ph and optional th diagrams. A
        /// new section starts wherever the layout changes.
        /// </summary>
        private void DefinePageResultSingle(Document document)
        {
            // CO2 results are laid out on a landscape page; other modules use portrait.
            Section section = AddSection(document, true, IsCO2);

            //head line
            string s1 = LoadString("GLOB_Ausl");
            string s2 = LoadString(Utils.GetModuleTitle(calc.Input.ModulID));
            // In ACC mode the heading names the accessory kind instead of the module.
            if (calc.Input.ModeACC)
                s2 = Converter.AccKindToken(calc.Input.Acc_Kind, calc.Options.Lang);

            string ss2 = s1 + ": " + s2;
            // SQD headings omit the leading label and colon.
            if (IsSQD)
                ss2 = s2;

            string pageName = "CalcResult";
            // Registers the contents entry. CalcResult is also the bookmark name used by the other
            // result builders, and only one of them runs per document.
            pages.Add(pageName + "\n" + ss2);

            // Outline level 1 puts the heading into the PDF outline.
            MigraDocCore.DocumentObjectModel.Paragraph paragraph = section.AddParagraph(ss2, "Heading2");
            paragraph.Format.SpaceAfter = "1mm";
            paragraph.Format.OutlineLevel = OutlineLevel.Level1;
            paragraph.AddBookmark(pageName);


            // CO2 pages show the GetEERInfo line in a bordered single-cell table, 7 cm wide, above
            // the input.
            if (IsCO2)
            {
                string co2ModuleInfoLine = GetEERInfo();
                Table table1 = section.AddTable();
                table1.AddColumn("7cm");
                paragraph = table1.AddRow().Cells[0].AddParagraph(co2ModuleInfoLine);
                paragraph.Style = "TableHdrBold";
                paragraph.Format.SpaceAfter = "1mm";
                paragraph.Format.Borders.Left.Visible=true;
                paragraph.Format.Borders.Top.Visible=true;
                paragraph.Format.Borders.Right.Visible=true;
                paragraph.Format.Borders.Bottom.Visible=true;
                paragraph.Format.Borders.Style=BorderStyle.Single;
                paragraph.Format.Borders.Width="0.1mm";
            }

            // The result table is added only when DefinePageResultInput built the input table,
            // that is, when there are results and no fatal or calculation error.
            if (DefinePageResultInput(section))
            {
                // CO2 moves the result table to a new landscape section. ACP moves it to a
                // portrait section and first rebuilds the result matrix in the RESDET-PDF view.
                if (IsCO2)
                    section = AddSection(document, true, true);

                if(IsACP)
                {
                    section = AddSection(document, true, false);
                    calc.Output.ResultView = "RESDET-PDF";
                    calc.GetResultMatrix();
                }

                // SQD pages end with the input table.
                if (!IsSQD)
                    CreateResultTable(section);
            }

            // Limit diagrams are left out in ACC mode; ACP puts them in their own section.
            if (!calc.Input.ModeACC)
            {
                if(IsACP)
                    section = AddSection(document, true, false);

                FillLimitDiagram(section);
            }

            // CO2 adds the ph diagram, and the th diagram only when the heat recovery at index 0
            // is enabled.
            if (IsCO2)
            {
                FillPhDiagram(document);
                if (calc.Input.GetCo2HeatRecovery(0))
                    FillThDiagram(document);
            }
        }

        /// <summary>
        /// Renders the rows of calc.Output.ResMatrix as a table followed by a message paragraph.
        /// With colWidth -1, the value columns share the space left by a 5 cm header column. With 0
        /// (accessory pages), they keep MigraDoc's default width. For GeneralOptions, all matrix
        /// columns share the full printable width after a 1 cm header column. Cell style codes set
        /// shading, font and borders.
        /// </summary>
        private void CreateResultTable(Section section, double colWidth=-1, AccessoryBase acc=null)
        {
            Row row;
            Cell cell;
            Column column;
            MigraDocCore.DocumentObjectModel.Paragraph paragraph;
            int j;
            int m;
            int maxCols;
            paragraph = section.AddParagraph(LoadString("PAR_Res"), "MyHeader1");
            paragraph.Format.SpaceBefore = "1mm";
            Table table = section.AddTable();
            table.LeftPadding = 0;
            table.RightPadding = 0;
            double headerColWidth = 5;
            int loopStart = 1;
            int iStart=1;
            // CO2, ACP and SQD size the table by the widest matrix row. Other modules use the
            // narrowest row, starting from int.MaxValue so the first row always lowers it.
            maxCols = IsCo2OrACP || IsSQD ? 0 : int.MaxValue;
            foreach (List<ResultMatrixCell> matrixRow in calc.Output.ResMatrix.Mx)
            {
                if (IsCo2OrACP || IsSQD)
                {
                    if (matrixRow.Count > maxCols)
                        maxCols = matrixRow.Count;
                }
                else if (matrixRow.Count < maxCols)
                    maxCols = matrixRow.Count;
            }
            // GeneralOptions keeps the first matrix column, which other callers skip, and spreads
            // the remaining printable width over maxCols - 1 columns. With a page height of 29.7
            // cm in landscape: 29.7 - 2.5 - 1.5 - 1 = 24.7 cm, and with 5 matrix columns each gets
            // 24.7 / 4 = 6.175 cm.
            if (acc is GeneralOptions)
            {
                iStart = 0;
                headerColWidth = 1;
                colWidth = (section.PageSetup.Orientation != Orientation.Portrait ? section.PageSetup.PageHeight.Centimeter : section.PageSetup.PageWidth.Centimeter) - section.PageSetup.LeftMargin.Centimeter - section.PageSetup.RightMargin.Centimeter - headerColWidth;
                colWidth /= maxCols - 1;
            }
            // loopStart is the number of table columns. It stays 1 when no row set the width
            // (maxCols still int.MaxValue or 0), which gives a single header column.
            if (maxCols < int.MaxValue && maxCols > 0)
                loopStart = maxCols - iStart;
            // Default widths: the header column keeps 5 cm and the rest is split evenly. For
            // example, 7 columns on a 25.7 cm page give (25.7 - 5) / 6 = 3.45 cm each.
            if (colWidth < 0)
            {
                if (loopStart > 1)
                    colWidth = (pageWidth - headerColWidth) / (loopStart - 1);
                else
                    colWidth = 1;
            }
            // Column 0 is the header column. The others get the computed width, or MigraDoc's
            // default when colWidth is not positive.
            for (int i = 0; i < loopStart; i++)
            {
                if (i == 0)
                    column = table.AddColumn(Unit.FromCentimeter(headerColWidth));
                else if (colWidth > 0)
                    column = table.AddColumn(Unit.FromCentimeter(colWidth));
                else
                    column = table.AddColumn();

                column.Format.Alignment = ParagraphAlignment.Left;
                column.Format.LeftIndent = 0;
            }

            // The first matrix row is dropped when all cells in the table's window are blank, so
            // an empty headline row leaves no gap.
            for (int i = 0; i < calc.Output.ResMatrix.Mx.Count; i++)
            {
                List<ResultMatrixCell> matrixRow = calc.Output.ResMatrix.Mx[i];
                if (i == 0)
                {
                    bool emptyRow = true;
                    // Only the cells inside the table window, shifted by iStart, are checked.
                    for (j = 0; j < loopStart; j++)
                    {
                        m = j + iStart;
                        if (m < matrixRow.Count && !string.IsNullOrWhiteSpace(matrixRow[m].Text1 + matrixRow[m].Text2))
                        {
                            emptyRow = false;
                            break;
                        }
                    }
                    if (emptyRow)
                        continue;
                }

                // GeneralOptions tables get a bottom rule on every row after the first, plus 1 mm
                // vertical padding.
                row = table.AddRow();
                if (acc is GeneralOptions)
                {
                    if (table.Rows.Count > 1)
                        row.Borders.Bottom.Style = BorderStyle.Single;
                    row.TopPadding = MigraDocCore.DocumentObjectModel.Unit.FromMillimeter(1);
                    row.BottomPadding = MigraDocCore.DocumentObjectModel.Unit.FromMillimeter(1);
                }

                for (j = 0; j < loopStart; j++)
                {
                    m = j + iStart;
                    // Rows shorter than the table leave their trailing cells empty.
                    if (m >= matrixRow.Count)
                        break;
                    ResultMatrixCell matrixCell = matrixRow[j + iStart];
                    cell = row.Cells[j];
                    paragraph = cell.AddParagraph(matrixCell.Text1 + matrixCell.Text2);
                    paragraph.Style = "TableStd";
                    // Odd rows are striped, unless any cell of the row names an image containing
                    // the string tested here.
                    if (i % 2 != 0)
                    {
                        if (!matrixRow.Any(x => x.Image.Contains("asercom")))
                            paragraph.Format.Shading.Color = colorOddRowTable;
                    }
                    if (i == 0 && !string.IsNullOrEmpty(matrixCell.Text1 + matrixCell.Text2))
                    {
                        int k;
                        for (k = j + iStart; k < loopStart && k < matrixRow.Count; k++)
                        {
                            if (!string.IsNullOrEmpty(matrixRow[k].Text1 + matrixRow[k].Text2))
                                break;
                        }
                        cell.MergeRight = k - j - iStart;
                    }
                    // A cell image is loaded from the images folder as the image name plus
                    // _large.png; a missing file or a load error just leaves the text. The size
                    // numbers are points.
                    if (matrixCell.Image != "")
                    {
                        string imagePath = Path.Combine(GlobalOptions.PathToImagesDirectory, matrixCell.Image + "_large.png");
                        if (File.Exists(imagePath))
                        {
                            try
                            {
                                MigraDocCore.DocumentObjectModel.Shapes.Image img = cell.AddImage(imagePath);
                                img.Width = 62;
                                img.Height = 48;
                            }
                            catch { }
                        }
                    }
                    // Style codes of the matrix cell; codes not listed keep TableStd with the
                    // stripe only. The suffixes l, r, b, lb and br draw only the left, right,
                    // bottom, left-and-bottom or bottom-and-right edge of a 2-point border.
                    switch (matrixCell.Style)
                    {
                        case "HDLN1":
                            paragraph.Format.Shading.Color = colorTableHdr;
                            paragraph.Format.Font.Bold = true;
                            paragraph.Format.Font.Color = Colors.White;
                            break;
                        case "HDLN1_leg":
                            paragraph.Format.Shading.Color = colorTableHdr;
                            paragraph.Format.Font.Bold = true;
                            paragraph.Format.Font.Color = Colors.White;
                            break;
                        case "HDLN2":
                        case "HDLN2_leg":
                            paragraph.Format.Shading.Color = colorTableHdr2;
                            break;
                        case "HDLN2_circ":
                            paragraph.Format.Shading.Color = colorHDLN2_circ;
                            break;
                        case "STD3_sys":
                            paragraph.Format.Shading.Color = colorSTD3_sys;
                            break;
                        case "STD_sys":
                            paragraph.Format.Shading.Color = colorSTD_sys;
                            break;
                        case "TORDALIO1":
                            paragraph.Format.Shading.Color = colorTordalioGreen;
                            paragraph.Format.Font.Color = Colors.White;
                            paragraph.Format.Font.Bold = true;
                            paragraph.Format.Borders.Width = 2;
                            paragraph.Format.Borders.Color = colorTordalioGreen;
                            paragraph.Format.Borders.Top.Style = BorderStyle.Single;
                            paragraph.Format.Borders.Left.Style = BorderStyle.Single;
                            paragraph.Format.Borders.Bottom.Style = BorderStyle.Single;
                            paragraph.Format.Borders.Right.Style = BorderStyle.Single;
                            break;
                        case "TORDALIO2":
                            paragraph.Format.Font.Bold = true;
                            break;
                        case "TORDALIO2l":
                            paragraph.Format.Font.Bold = true;
                            paragraph.Format.Borders.Width = 0;
                            paragraph.Format.Borders.Color = colorTordalioGreen;
                            paragraph.Format.Borders.Left.Width = 2;
                            paragraph.Format.Borders.Left.Style = BorderStyle.Single;
                            break;
                        case "TORDALIO2r":
                            paragraph.Format.Font.Bold = true;
                            paragraph.Format.Borders.Width = 0;
                            paragraph.Format.Borders.Color = colorTordalioGreen;
                            paragraph.Format.Borders.Right.Width = 2;
                            paragraph.Format.Borders.Right.Style = BorderStyle.Single;
                            break;
                        case "TORDALIO2lb":
                            paragraph.Format.Font.Bold = true;
                            paragraph.Format.Borders.Width = 0;
                            paragraph.Format.Borders.Color = colorTordalioGreen;
                            paragraph.Format.Borders.Left.Style = BorderStyle.Single;
                            paragraph.Format.Borders.Left.Width = 2;
                            paragraph.Format.Borders.Bottom.Style = BorderStyle.Single;
                            paragraph.Format.Borders.Bottom.Width = 2;
                            break;
                        case "TORDALIO2b":
                            paragraph.Format.Font.Bold = true;
                            paragraph.Format.Borders.Width = 0;
                            paragraph.Format.Borders.Color = colorTordalioGreen;
                            paragraph.Format.Borders.Bottom.Style = BorderStyle.Single;
                            paragraph.Format.Borders.Bottom.Width = 2;
                            break;
                        case "TORDALIO2br":
                            paragraph.Format.Font.Bold = true;
                            paragraph.Format.Borders.Width = 0;
                            paragraph.Format.Borders.Color = colorTordalioGreen;
                            paragraph.Format.Borders.Bottom.Style = BorderStyle.Single;
                            paragraph.Format.Borders.Bottom.Width = 2;
                            paragraph.Format.Borders.Right.Style = BorderStyle.Single;
                            paragraph.Format.Borders.Right.Width = 2;
                            break;
                    }
                }
            }

            // Message paragraph below the table. In ACC mode it shows the accessory error text
            // when an error is set, otherwise the hints. Outside ACC mode it lists hints and norm
            // texts and is shaded red when non-fatal errors exist.
            paragraph = section.AddParagraph();
            paragraph.Format.SpaceBefore = "2mm";
            paragraph.Style = "TableStd";

            if (calc.Input.ModeACC)
            {
                if (!string.IsNullOrWhiteSpace(calc.Output.AccRes.ErrorText))
                {
                    // Error text without a non-zero error code prints nothing, and the hints are
                    // skipped as well in that case.
                    if (calc.Output.AccRes.Error != 0)
                    {
                        paragraph.AddText(calc.Output.AccRes.ErrorText);
                        paragraph.AddLineBreak();
                        paragraph.Format.Shading.Color = colorError;
                    }
                }
                else if (calc.Output.AccRes.HintText.Count > 0)
                {
                    foreach (string s in calc.Output.AccRes.HintText)
                    {
                        paragraph.AddText(s);
                        paragraph.AddLineBreak();
                    }
                    paragraph.Format.Shading.Color = colorHint;
                }
            }
            else
            {
                // Reads the first calculation result. On the single result page this runs only
                // after DefinePageResultInput has found at least one.
                foreach (string s in calc.Output.CalcResList[0].HintTxt)
                {
                    paragraph.AddText(s);
                    paragraph.AddLineBreak();
                }
                foreach (string s in calc.Output.CalcResList[0].NormTxt)
                {
                    paragraph.AddText(s);
                    paragraph.AddLineBreak();
                }
                foreach (string s in calc.Output.NormTxt)
                {
                    paragraph.AddText(s);
                    paragraph.AddLineBreak();
                }
                if (calc.Output.NonFatalError)
                {
                    foreach (string s in calc.Output.NonFatalErrorTxt)
                    {
                        paragraph.AddText(s);
                        paragraph.AddLineBreak();
                    }
                    paragraph.Format.Shading.Color = colorError;
                }
                else
                    paragraph.Format.Shading.Color = colorHint;
            }
        }

        /// <summary>
        /// Writes the input part of a result page: a heading, then the fatal error text, a
        /// calculation error note, or a table of preset values. That table has the system schema,
        /// an optional EER diagram and an ejector list beside it. Returns true only when the table
        /// was built; callers use this to decide whether result tables follow.
        /// </summary>
        private bool DefinePageResultInput(Section section)
        {
            string s1 = string.Empty;
            // SQD pages get an empty heading text.
            if(!IsSQD)
                s1 = LoadString("Drk_Vorg");

            // The heading doubles as a bookmark under its own localized text. CO2 places the
            // heading inside the table further down instead.
            if (!IsCO2)
                section.AddParagraph(s1, "MyHeader1").AddBookmark(s1);

            if (calc.Output.FatalErrorNr != 0)
            {
                // Fatal error text, with its decimal separator adapted to the current culture.
                section.AddParagraph(Utils.ChangeDecimalSeparator(calc.Output.FatalErrorTxt, calc.Options.GetDecimalChar(CultureInfo.CurrentCulture)), "Error");
            }
            else if (calcError)
            {
                section.AddParagraph(LoadString("PRT_ErrorOfCalculation"));
            }
            else if (calc.Output.CalcResList.Count > 0)
            {
                // Borderless table holding the legend, schema and diagram side by side.
                Table table = section.AddTable();
                table.Borders.Width = 0;

                double column1Width, column2Width, column3Width, column4Width;
                double col5 = 0.15;
                // Column widths are fractions of pageWidth. Landscape CO2 gets a fifth column for
                // the schema: on a 25.7 cm page the widths are 5.14, 3.08, 3.08, 3.08 and 10.28
                // cm.
                if (section.PageSetup.Orientation == Orientation.Portrait)
                {
                    column1Width = 0.25;
                    column2Width = 0.25;
                    column3Width = 0.5;
                    column4Width = 0.1;
                }
                else
                {
                    if (!IsCO2)
                    {
                        column1Width = 0.20;
                        column2Width = 0.3;
                        column3Width = 0.3;
                        column4Width = 0.15;
                    }
                    else
                    {
                        column1Width = 0.20;
                        column2Width = 0.12;
                        column3Width = 0.12;
                        column4Width = 0.12;
                        col5 = 0.4;
                    }
                }
                table.AddColumn(Unit.FromCentimeter(pageWidth * column1Width)).Format.Alignment = ParagraphAlignment.Left;
                table.AddColumn(Unit.FromCentimeter(pageWidth * column2Width)).Format.Alignment = ParagraphAlignment.Left;
                table.AddColumn(Unit.FromCentimeter(pageWidth * column3Width)).Format.Alignment = ParagraphAlignment.Left;
                table.AddColumn(Unit.FromCentimeter(pageWidth * column4Width)).Format.Alignment = ParagraphAlignment.Left;
                if (IsCO2)
                    table.AddColumn(Unit.FromCentimeter(pageWidth * col5)).Format.Alignment = ParagraphAlignment.Left;

                // The legend rows must exist before the schema and EER diagram are placed, because
                // both merge their cell in row 0 down over the rows already in the table.
                FillPresetLegend(table);
                if (!IsCO2)
                    FillSchema(table, 2);
                else
                {
                    FillSchema(table, 4);
                    // CO2 puts the input heading, with its bookmark, into the first cell of the
                    // first table row, since the section-level heading was skipped.
                    if(table.Rows.Count>0)
                    {
                        MigraDocCore.DocumentObjectModel.Paragraph paragraph=table.Rows[0].Cells[0].AddParagraph(s1);
                        paragraph.Style = "MyHeader1";
                        paragraph.AddBookmark(s1);
                    }
                }

                if (calc.Input.ModeEER)
                    FillEERDiagram(table);

                #region "AddEjectorType"
                // Lists each ejector of the design result as "#n: type" in the second cell of one
                // row, numbered from 1.
                if (IsCO2 && IsFlashGas && calc.Input.CO2EjectorEnabled)
                {
                    Row row = table.AddRow();
                    string t = LoadString("GLOB_Ejector");
                    row.Cells[0].AddParagraph(t).Style = "MyHeader1";
                    if(calc.Output != null && calc.Output.Co2BoosterDesignRes!=null && calc.Output.Co2BoosterDesignRes.o_EjectorData!=null)
                    {
                        for (int i = 0; i < calc.Output.Co2BoosterDesignRes.o_EjectorData.NE; i++)
                        {
                            t = calc.Output.Co2BoosterDesignRes.o_EjectorData.EjectorData[i].Typ;
                            row.Cells[1].AddParagraph(string.Format("#{0}: {1}", i + 1, t));
                        }
                    }
                }
                #endregion

                return true;
            }
            return false;
        }
        /// <summary>
        /// Marks matrix columns holding any non-blank Text1 outside the DOWNLD style, sizes
        /// usedColumns to the widest row, and returns the number of marked columns. For rows ["a",
        /// "", "b"] and ["", "", "c"], the flags are true, false, true and the result is 2.
        /// </summary>
        private int GetUsedResultColumns(List<List<ResultMatrixCell>> result, out List<bool> usedColumns)
        {
            int ret = 0;
            usedColumns = new List<bool>();
            foreach (List<ResultMatrixCell> row in result)
            {
                for (int i = 0; i < row.Count; i++)
                {
                    while (i >= usedColumns.Count)
                        usedColumns.Add(false);
                    if (!string.IsNullOrWhiteSpace(row[i].Text1) && row[i].Style!="DOWNLD")
                        usedColumns[i] = true;
                }
            }
            foreach (bool used in usedColumns)
                if (used)
                    ret++;
            return ret;
        }

        /// <summary>
        /// Adds a one-row table. The first cell holds the title, the second the boxed coefficient
        /// line from GetEERInfo, and the third a boxed W with subscript annual plus the annual
        /// power value. An empty info leaves its cell blank. Returns the title paragraph so callers
        /// can restyle or bookmark it.
        /// </summary>
        private MigraDocCore.DocumentObjectModel.Paragraph DefineEERInfo(Section section, string s1)
        {
            string co2ModuleInfoLine;
            string wAnnualInfo;
            MigraDocCore.DocumentObjectModel.Paragraph paragraph;
            Table table = section.AddTable();
            // Column widths are 4, 4 and 5 cm.
            table.AddColumn("4cm");
            table.AddColumn("4cm");
            table.AddColumn("5cm");
            Row row = table.AddRow();
            paragraph = row.Cells[0].AddParagraph(s1);
            paragraph.Style = "MyHeader1";
            paragraph.Format.SpaceBefore = 0;
            paragraph.Format.SpaceAfter = 0;
            MigraDocCore.DocumentObjectModel.Paragraph titleParagraph = paragraph;
            co2ModuleInfoLine = GetEERInfo();
            if (!string.IsNullOrEmpty(co2ModuleInfoLine))
            {
                paragraph = row.Cells[1].AddParagraph(co2ModuleInfoLine);
                paragraph.Style = "MyHeader1";
                paragraph.Format.SpaceBefore = 0;
                paragraph.Format.SpaceAfter = 0;
                paragraph.Format.Alignment = ParagraphAlignment.Center;
                row.Cells[1].Borders.Visible = true;
            }
            wAnnualInfo = GetWAnnualInfo();
            if (!string.IsNullOrEmpty(wAnnualInfo))
            {
                paragraph = row.Cells[2].AddParagraph();
                paragraph.AddFormattedText("W", "MyHeader1");
                paragraph.AddFormattedText("annual", "MyHeader1").Subscript = true;
                paragraph.AddFormattedText(": ", "MyHeader1");
                paragraph.AddFormattedText(wAnnualInfo, "MyHeader1");
                paragraph.Format.SpaceBefore = 0;
                paragraph.Format.SpaceAfter = 0;
                paragraph.Format.Alignment = ParagraphAlignment.Center;
                row.Cells[2].Borders.Visible = true;
            }
            return titleParagraph;
        }

        /// <summary>
        /// Overview table of calc.Output.ResMatrixOvw, limited to used columns and styled by
        /// SetTableStyle. The first column is 15 % of pageWidth; every other column is 1.1 cm.
        /// </summary>
        private void DefinePageResultOverview(Section section)
        {
            MigraDocCore.DocumentObjectModel.Paragraph p;
            p = section.AddParagraph(" ", "SpaceFont");
            p.Format.SpaceAfter = "3mm";

            p = DefineEERInfo(section, LoadString("PARACC_Overv"));

            p = section.AddParagraph(" ", "SpaceFont");
            p.Format.SpaceAfter = "1mm";

            Table table = section.AddTable();
            List<bool> usedColumns;
            // Only columns with content become table columns.
            int numCols = GetUsedResultColumns(calc.Output.ResMatrixOvw.Mx, out usedColumns);
            if (numCols > 0)
            {
                for (int i = 0; i < usedColumns.Count; i++)
                {
                    if (!usedColumns[i])
                        continue;
                    Column column;
                    if (i == 0)
                        column = table.AddColumn(Unit.FromCentimeter(pageWidth * 0.15));
                    else
                        column = table.AddColumn(Unit.FromCentimeter(1.1));
                    column.Format.Alignment = ParagraphAlignment.Left;
                }
                bool firstRow = true;
                string lastLabelText = "";
                foreach (List<ResultMatrixCell> matrixRow in calc.Output.ResMatrixOvw.Mx)
                {
                    Row row = table.AddRow();
                    // The table cell index counts only used columns, so it differs from the matrix
                    // index j.
                    int rowCellNo = 0;
                    for (int j = 0; j < usedColumns.Count && j < matrixRow.Count; j++)
                    {
                        if (!usedColumns[j])
                            continue;

                        string s = matrixRow[j].Text1;
                        p = row.Cells[rowCellNo].AddParagraph(s);
                        p.Format.SpaceAfter = "0.5mm";
                        SetTableStyle(matrixRow[j].Style, p, row.Cells[rowCellNo]);
                        // In the first row, an empty cell after a non-empty label merges into that
                        // label. For ["Point", "", "X"] the label spans two columns. A second
                        // empty cell does not extend the merge, because lastLabelText is then
                        // empty.
                        if (firstRow && rowCellNo > 0 && string.IsNullOrEmpty(s) && !string.IsNullOrEmpty(lastLabelText))
                            row.Cells[rowCellNo - 1].MergeRight = 1;
                        lastLabelText = s;
                        rowCellNo++;
                    }
                    firstRow = false;
                }
            }
        }

        /// <summary>
        /// Applies a result matrix style code to a paragraph and its cell. All borders are hidden
        /// first; then the paragraph style and the shading of both are set, with bottom or left
        /// silver borders for some codes. Null and unknown codes get TableSmall on colorDefault.
        /// Returns true only for STD3_circ2 and STD_circ2, which show a left border, so the caller
        /// can also show the previous cell's right border.
        /// </summary>
        private bool SetTableStyle(string style, MigraDocCore.DocumentObjectModel.Paragraph paragraph, Cell cell)
        {
            bool ret = false;
            // Borders are reset first so a cell keeps no borders from a style applied earlier.
            cell.Borders.Color=Colors.Silver;
            cell.Borders.Style=BorderStyle.Single;
            cell.Borders.Left.Visible = false;
            cell.Borders.Bottom.Visible = false;
            cell.Borders.Right.Visible = false;
            cell.Borders.Top.Visible = false;
            if (style != null)
                switch (style)
                {
                    case "OPPOINT":
                        paragraph.Style = "TableHdrBold";
                        paragraph.Format.Shading.Color = colorOPPNT;
                        cell.Shading.Color = colorOPPNT;
                        break;
                    case "STD_leg":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorSTD_leg;
                        cell.Shading.Color = colorSTD_leg;
                        break;
                    case "STD_sys":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorSTD_sys;
                        cell.Shading.Color = colorSTD_sys;
                        break;
                    case "STD3_cr":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorSTD3_cr;
                        cell.Shading.Color = colorSTD3_cr;
                        cell.Borders.Color=Colors.Silver;
                        cell.Borders.Bottom.Visible=true;
                        cell.Borders.Style=BorderStyle.Single;
                        break;
                    case "HDLN1":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Font.Bold = true;
                        paragraph.Format.Shading.Color = colorHDLN1;
                        cell.Shading.Color = colorHDLN1;
                        break;
                    case "HDLN2":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorHDLN2;
                        cell.Shading.Color = colorHDLN2;
                        break;
                    case "HDLN1_circ":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorHDLN1_circ;
                        cell.Shading.Color = colorHDLN1_circ;
                        break;
                    case "HDLN2_circ":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorHDLN2_circ;
                        cell.Shading.Color = colorHDLN2_circ;
                        break;
                    case "STD3_circ2":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorSTD3_circ2;
                        cell.Shading.Color = colorSTD3_circ2;
                        cell.Borders.Color=Colors.Silver;
                        cell.Borders.Bottom.Visible=true;
                        // The chained assignment shows the left border and sets the return flag in
                        // one step.
                        cell.Borders.Left.Visible=ret=true;
                        cell.Borders.Style=BorderStyle.Single;
                        break;
                    case "HDLN1_leg":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorHDLN1_leg;
                        cell.Shading.Color = colorHDLN1_leg;
                        break;
                    case "HDLN2_leg":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorHDLN2_leg;
                        cell.Shading.Color = colorHDLN2_leg;
                        break;
                    case "HDLN2_sys":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorHDLN2_sys;
                        cell.Shading.Color = colorHDLN2_sys;
                        break;
                    case "STD_circ2":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorSTD_circ2;
                        cell.Shading.Color = colorSTD_circ2;
                        cell.Borders.Color=Colors.Silver;
                        cell.Borders.Left.Visible=ret=true;
                        cell.Borders.Style=BorderStyle.Single;
                        break;
                    case "STD3_circ":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorSTD3_circ;
                        cell.Shading.Color = colorSTD3_circ;
                        cell.Borders.Color=Colors.Silver;
                        cell.Borders.Bottom.Visible=true;
                        cell.Borders.Style=BorderStyle.Single;
                        break;
                    case "HDLN1_small":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Font.Bold = true;
                        paragraph.Format.Shading.Color = colorHDLN1_small;
                        cell.Shading.Color = colorHDLN1_small;
                        break;
                    case "HDLN2_small":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorHDLN2_small;
                        cell.Shading.Color = colorHDLN2_small;
                        break;
                    case "STD_circ":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorSTD_circ;
                        cell.Shading.Color = colorSTD_circ;
                        break;
                    case "STD3_leg":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorSTD3_leg;
                        cell.Shading.Color = colorSTD3_leg;
                        cell.Borders.Color=Colors.Silver;
                        cell.Borders.Bottom.Visible=true;
                        cell.Borders.Style=BorderStyle.Single;
                        break;
                    case "STD3_sys":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorSTD3_sys;
                        cell.Shading.Color = colorSTD3_sys;
                        cell.Borders.Color=Colors.Silver;
                        cell.Borders.Bottom.Visible=true;
                        cell.Borders.Style=BorderStyle.Single;
                        break;
                    case "STD":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorSTD;
                        cell.Shading.Color = colorSTD;
                        break;
                    case "STD_cr":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorSTD_cr;
                        cell.Shading.Color = colorSTD_cr;
                        break;
                    case "STD3":
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorSTD3;
                        cell.Shading.Color = colorSTD3;
                        cell.Borders.Color=Colors.Silver;
                        cell.Borders.Bottom.Visible=true;
                        cell.Borders.Style=BorderStyle.Single;
                        break;
                    default:
                        paragraph.Style = "TableSmall";
                        paragraph.Format.Shading.Color = colorDefault;
                        cell.Shading.Color = colorDefault;
                        break;
                }
            else
            {
                paragraph.Style = "TableSmall";
                paragraph.Format.Shading.Color = colorDefault;
                cell.Shading.Color = colorDefault;
            }
            return ret;
        }

        /// <summary>
        /// Multi-point result pages for PAR and EER modes. The page has a landscape input section,
        /// an overview table, limit diagrams grouped by diagram file, and the result matrix split
        /// into column chunks over further landscape sections. Hint and norm texts come last.
        /// </summary>
        private void DefinePageResultPAR(Document document)
        {
            Section section = AddSection(document, true, true);

            //head line
            string s1 = LoadString("GLOB_Ausl");
            string s2 = LoadString(Utils.GetModuleTitle(calc.Input.ModulID));
            string ss2 = s1 + ": " + s2;

            // Bookmark of the overview page; the chunked result tables later add CalcResult.
            string pageName = "CalcOverview";
            pages.Add(pageName + "\n" + ss2);

            MigraDocCore.DocumentObjectModel.Paragraph paragraph = section.AddParagraph(ss2, "Heading2");
            paragraph.Format.SpaceAfter = "3mm";
            paragraph.Format.OutlineLevel = OutlineLevel.Level1;
            paragraph.AddBookmark(pageName);

            // Everything after this needs DefinePageResultInput to succeed; otherwise only the
            // heading and the error remain.
            if (DefinePageResultInput(section))
            {
                DefinePageResultOverview(section);

                int imageNo = 0;
                SortedDictionary<string, string> types = calc.GetListOfUsedProducts(false);
                Dictionary<string, List<string>> limitDiagrams = new Dictionary<string, List<string>>();
                // Product types that share a diagram file are grouped, so that file is drawn once
                // with every type of the group in its title. If types A and B both use file f, one
                // diagram titled "A, B" is drawn with A's data.
                foreach (KeyValuePair<string, string> type in types)
                {
                    string fileName = GetLimitDiagramFileName(type.Key);
                    if (!string.IsNullOrWhiteSpace(fileName))
                    {
                        if (!limitDiagrams.ContainsKey(fileName))
                            limitDiagrams.Add(fileName, new List<string>());
                        limitDiagrams[fileName].Add(type.Key);
                    }
                }
                // Localized limit diagram title, reused for every diagram heading.
                s1 = LoadString("Dat_Grz");

                foreach (KeyValuePair<string, List<string>> dia in limitDiagrams)
                {
                    // Two diagrams per portrait section: a new section starts before diagrams 0,
                    // 2, 4 and so on.
                    if (imageNo % 2 == 0)
                        section = AddSection(document, true, false);

                    s2 = "";
                    foreach (string ss in dia.Value)
                    {
                        if (s2.Length != 0)
                            s2 += ", ";
                        s2 += ss;
                    }
                    paragraph = section.AddParagraph(s1, "Heading2");
                    paragraph.Format.SpaceAfter = "2mm";

                    // Only the first diagram gets a contents entry and bookmark.
                    if (imageNo == 0)
                        {
                            pageName = "LimitDiagramm" + imageNo.ToString();
                            pages.Add(pageName + "\n" + s1);
                            paragraph.AddBookmark(pageName);
                        }

                    paragraph = section.AddParagraph(s2, "Heading2");
                    paragraph.Format.SpaceAfter = "2mm";

                    // Drawn with the first type of the group.
                    FillLimitDiagram(section, dia.Value[0]);

                    imageNo++;
                }

                List<bool> usedColumns;
                int numCols = GetUsedResultColumns(calc.Output.ResMatrix.Mx, out usedColumns);
                if (numCols > 0)
                {
                    // firstCol is the first used matrix column and serves as row label in every
                    // chunk; the other used columns are spread over the chunks.
                    int rowNo = 0;
                    int firstCol = 0;
                    while (firstCol < usedColumns.Count && !usedColumns[firstCol])
                        firstCol++;
                    int firstColToStart = firstCol+1;
                    int numColsToStart = 1;
                    s2 = GetEERInfo();
                    // numColsToStart and numColsToEnd count used columns, with the label column as
                    // number 0. The loop runs until all numCols have been placed.
                    while (numColsToStart < numCols)
                    {
                        // Two chunk tables per landscape section. The first section also carries
                        // the CalcResult heading and bookmark.
                        if (rowNo % 2 == 0)
                        {
                            section = AddSection(document, true, true);
                            s1 = LoadString("PAR_Res");
                            // DefineEERInfo returns the title paragraph, which is restyled as
                            // Heading2.
                            paragraph = DefineEERInfo(section, s1);
                            paragraph.Style = "Heading2";

                            if (rowNo == 0)
                            {
                                pageName = "CalcResult";
                                pages.Add(pageName + "\n" + s1);
                                paragraph.AddBookmark(pageName);
                            }


                            paragraph = section.AddParagraph(" ", "SpaceFont");
                            paragraph.Format.SpaceAfter = "1mm";
                        }
                        rowNo++;
                        // A 4 cm label column plus value columns of at least 2 cm. On a 25.7 cm
                        // page, (25.7 - 4) / 2 = 10.85, so each chunk gets 10 columns of 2.17 cm.
                        int maxCols = (int)((pageWidth - 4) / 2);
                        double maxColWidth = (pageWidth - 4) / maxCols;
                        // Example: 13 used columns and 10 per chunk give a first table for columns
                        // 1 to 10 and a second for columns 11 and 12.
                        int numColsToEnd = numColsToStart + maxCols;
                        if (numColsToEnd > numCols)
                            numColsToEnd = numCols;

                        Table table = section.AddTable();
                        table.Format.SpaceBefore = "2mm";
                        // Fixed 4 cm label column, then one value column per used column in this
                        // chunk.
                        table.AddColumn("4cm");
                        for (int i = numColsToStart; i < numColsToEnd; i++)
                            table.AddColumn(Unit.FromCentimeter(maxColWidth));

                        // firstColToStart is the matrix index where this chunk begins. firstColNew
                        // records the index after the last column placed, so the next chunk
                        // resumes there.
                        int firstColNew = firstColToStart;
                        for (int rowNumber = 0; rowNumber < calc.Output.ResMatrix.Mx.Count; rowNumber++)
                        {
                            Row row = table.AddRow();
                            s1 = calc.Output.ResMatrix.Mx[rowNumber][firstCol].Text1;
                            string style = calc.Output.ResMatrix.Mx[rowNumber][firstCol].Style;
                            paragraph = row.Cells[0].AddParagraph(s1);
                            SetTableStyle(style, paragraph, row.Cells[0]);

                            int cellId = 1;
                            for (int i = firstColToStart; i < usedColumns.Count; i++)
                            {
                                if (!usedColumns[i])
                                    continue;

                                s1 = calc.Output.ResMatrix.Mx[rowNumber][i].Text1 + calc.Output.ResMatrix.Mx[rowNumber][i].Text2;
                                style = calc.Output.ResMatrix.Mx[rowNumber][i].Style;
                                paragraph = row.Cells[cellId].AddParagraph(s1);
                                // A cell that shows its left border also turns on the right border
                                // of the preceding cell.
                                if (SetTableStyle(style, paragraph, row.Cells[cellId]))
                                    row.Cells[cellId-1].Borders.Right.Visible=true;

                                // Stops once every value column of this chunk is filled.
                                if (++cellId>numColsToEnd - numColsToStart)
                                {
                                    firstColNew = i + 1;
                                    break;
                                }
                            }
                        }
                        numColsToStart = numColsToEnd;
                        firstColToStart = firstColNew;
                    }
                }

                // Each hint and norm line is preceded by a line break, so these paragraphs start
                // with an empty line.
                paragraph = section.AddParagraph("");
                if (calc.Output.CalcResList.Count > 0)
                {
                    foreach (string s in calc.Output.CalcResList[0].HintTxt)
                    {
                        paragraph.AddLineBreak();
                        paragraph.AddText(s);
                    }
                    paragraph.Format.SpaceBefore = "1mm";
                }

                paragraph = section.AddParagraph("");
                foreach (string s in calc.Output.NormTxt)
                {
                    paragraph.AddLineBreak();
                    paragraph.AddText(s);
                }
                paragraph.Format.SpaceBefore = "1mm";
            }
        }

        /// <summary>
        /// In EER mode, builds the label and coefficient text for the chosen method: ESEER, IPLV,
        /// ISEER for prEN14825, or SEPR. The CO2 module always shows the localized total COP label
        /// with the same coefficient instead. Otherwise the result is empty.
        /// </summary>
        private string GetEERInfo()
        {
            string co2ModuleInfoLine = "";
            if (calc.Input.ModeEER)
            {
                if (calc.Input.CalcMethod == enCalcMethod.ESEER)
                    co2ModuleInfoLine = "ESEER: " + calc.Output.EERCoeff_s;
                if (calc.Input.CalcMethod == enCalcMethod.IPLV)
                    co2ModuleInfoLine = "IPLV: " + calc.Output.EERCoeff_s;
                if (calc.Input.CalcMethod == enCalcMethod.prEN14825)
                    co2ModuleInfoLine = "ISEER: " + calc.Output.EERCoeff_s;
                if (calc.Input.CalcMethod == enCalcMethod.SEPR)
                    co2ModuleInfoLine = "SEPR: " + calc.Output.EERCoeff_s;
            }
            if (calc.Input.ModulID == enModulID.CO2)
                co2ModuleInfoLine = LoadString("GLOB_COP_total") + ": " + calc.Output.EERCoeff_s;
            return co2ModuleInfoLine;
        }

        /// <summary>
        /// Annual power text only in EER mode with the SEPR method; empty otherwise.
        /// </summary>
        private string GetWAnnualInfo()
        {
            string wAnnualInfo = "";
            if (calc.Input.ModeEER && calc.Input.CalcMethod == enCalcMethod.SEPR)
                wAnnualInfo = calc.Output.AnnualPowerConsum_s;
            return wAnnualInfo;
        }

        /// <summary>
        /// Capacity table result page. After the heading and input heading comes either an error
        /// note, which returns before any diagram, or three tables. These are a preset legend, a
        /// two-column legend of result kinds, and a table with a row per CapTab_TempCond value and
        /// result kind against each CapTab_Temp0 step. The limit diagram follows.
        /// </summary>
        private void DefinePageResultTable(Document document)
        {
            Section section = AddSection(document, true, false);

            //head line
            string s1 = LoadString("GLOB_Ausl");
            string s2 = LoadString(Utils.GetModuleTitle(calc.Input.ModulID));
            string ss2 = s1 + ": " + s2;

            string pageName = "CalcResult";
            pages.Add(pageName + "\n" + ss2);

            MigraDocCore.DocumentObjectModel.Paragraph paragraph = section.AddParagraph(ss2, "Heading2");
            paragraph.Format.OutlineLevel = OutlineLevel.Level1;
            paragraph.AddBookmark(pageName);

            // Input heading, bookmarked under its localized text.
            s1 = LoadString("Drk_Vorg");
            paragraph = section.AddParagraph(s1, "MyHeader1");
            paragraph.AddBookmark(s1);

            if (calc.Output.FatalErrorNr != 0)
            {
                paragraph = section.AddParagraph(Utils.ChangeDecimalSeparator(calc.Output.FatalErrorTxt, calc.Options.GetDecimalChar(CultureInfo.CurrentCulture)), "Error");
                return;
            }
            else if (calcError)
            {
                section.AddParagraph(LoadString("PRT_ErrorOfCalculation"));
                return;
            }
            else if (calc.Output.PresetProperties.Any())
            {
                Table table = section.AddTable();
                table.Borders.Width = 0;
                // The preset table splits the width 60/40 into two label/value pairs: on 17 cm,
                // labels get 5.1 cm and values 3.4 cm each.
                double pageWidth1 = pageWidth * 6 / 10;
                double pageWidth2 = pageWidth - pageWidth1;
                pageWidth1 /= 2;
                pageWidth2 /= 2;

                table.AddColumn(Unit.FromCentimeter(pageWidth1)).Format.Alignment = ParagraphAlignment.Left;
                table.AddColumn(Unit.FromCentimeter(pageWidth2)).Format.Alignment = ParagraphAlignment.Left;
                table.AddColumn(Unit.FromCentimeter(pageWidth1)).Format.Alignment = ParagraphAlignment.Left;
                table.AddColumn(Unit.FromCentimeter(pageWidth2)).Format.Alignment = ParagraphAlignment.Left;
                FillPresetLegend(table);

                paragraph = section.AddParagraph(LoadString("PAR_Res"), "MyHeader1");

                table = section.AddTable();
                table.LeftPadding = 0;
                table.RightPadding = 0;
                table.Format.SpaceBefore = "2mm";
                table.Format.SpaceAfter = "1mm";
                // The result kind legend uses a 30/70 split: 2.55 cm codes and 5.95 cm texts on a
                // 17 cm page.
                pageWidth1 = pageWidth * 3 / 10;
                pageWidth2 = pageWidth - pageWidth1;
                pageWidth1 /= 2;
                pageWidth2 /= 2;
                table.AddColumn(Unit.FromCentimeter(pageWidth1)).Format.Alignment = ParagraphAlignment.Left;
                table.AddColumn(Unit.FromCentimeter(pageWidth2)).Format.Alignment = ParagraphAlignment.Left;
                table.AddColumn(Unit.FromCentimeter(pageWidth1)).Format.Alignment = ParagraphAlignment.Left;
                table.AddColumn(Unit.FromCentimeter(pageWidth2)).Format.Alignment = ParagraphAlignment.Left;
                // Two-column layout: the first half of the items, rounded up, fills new rows on
                // the left; the rest fills the same rows on the right. With 5 items, rows is 3,
                // and item 3 goes into row 0, cells 2 and 3.
                int rows = (calc.Input.CapTab_Results.Count + 1) / 2;
                for (int i = 0; i < calc.Input.CapTab_Results.Count; i++)
                {
                    Row row;
                    int col_s = i / rows * 2;
                    if (i < rows)
                        row = table.AddRow();
                    else
                    {
                        int ix = i % rows;
                        row = table.Rows[ix];
                    }

                    // The plain CapTabLeg call fills the left cell; the call with true fills the
                    // right cell.
                    string s = calc.CapTabLeg(calc.Input.CapTab_Results[i]);
                    Cell cell = row.Cells[col_s];
                    paragraph = cell.AddParagraph(s);
                    paragraph.Style = "TableSmall";

                    s = calc.CapTabLeg(calc.Input.CapTab_Results[i], true);
                    cell = row.Cells[col_s + 1];
                    paragraph = cell.AddParagraph(s);
                    paragraph.Style = "TableSmall";
                }

                paragraph = section.AddParagraph(" ", "SpaceFont");
                paragraph.Format.SpaceAfter = "2mm";

                table = section.AddTable();
                
                table.LeftPadding = 0;
                table.RightPadding = 0;
                // A label column and a result kind column precede one column per CapTab_Temp0
                // step, and all columns share pageWidth equally.
                int numCols = calc.Input.CapTab_Temp0_Count + 2;
                double colWidth = pageWidth / numCols;
                for (int i = 0; i < numCols; i++)
                {
                    Column column1 = table.AddColumn(Unit.FromCentimeter(colWidth));
                    column1.Format.Alignment = ParagraphAlignment.Left;
                    column1.Format.LeftIndent = 0;
                }

                Row row1 = table.AddRow();
                Cell cell1 = row1.Cells[0];
                string ss;
                string unit = calc.Units(enUnits.T);
                string unit1;
                // The label of the first header cell depends on the operating mode and module. The
                // pressure unit replaces the temperature unit only in the first branch.
                if (calc.Input.OpMode == enOpMode.VELVORA_CO2transcr)
                {
                    ss = "Pc";
                    unit1 = calc.Units(enUnits.pa);
                }
                else
                {
                    if (calc.Input.ModulID == enModulID.MPAC || calc.Input.ModulID == enModulID.LHC)
                        ss = "tamb";
                    else
                        ss = "tc";
                    unit1 = unit;
                }
                paragraph = cell1.AddParagraph(ss);
                paragraph.Style = "TableSmall";
                paragraph.Format.Font.Bold = true;

                cell1 = row1.Cells[1];
                paragraph = cell1.AddParagraph("to");
                paragraph.Style = "TableSmall";
                paragraph.Format.Font.Bold = true;

                for (int i = 0; i < calc.Input.CapTab_Temp0_Count; i++)
                {
                    // Header temperatures descend from the start value by the step: start -10,
                    // step 5 and count 3 give -10, -15 and -20.
                    double to1 = calc.Input.CapTab_Temp0_Start - calc.Input.CapTab_Temp0_Step * i;
                    cell1 = row1.Cells[i + 2];
                    paragraph = cell1.AddParagraph(to1 + unit);
                    paragraph.Style = "TableSmall";
                    paragraph.Format.Font.Bold = true;
                }

                // For every CapTab_TempCond value, one row per result kind is added; kinds with
                // fewer values than columns are skipped. The first row printed in a group carries
                // the value and a top rule.
                for (int i = 0; i < calc.Input.CapTab_TempCond.Count; i++)
                {
                    double tc = calc.Input.CapTab_TempCond[i];
                    bool firstRow = true;
                    for (int j = 0; j < calc.Input.CapTab_Results.Count; j++)
                    {
                        if (calc.Output.CapTabRes[i][j].Count < calc.Input.CapTab_Temp0_Count)
                            continue;

                        row1 = table.AddRow();
                        cell1 = row1.Cells[0];
                        if (firstRow)
                        {
                            row1.Format.Borders.Width = 1;
                            row1.Format.Borders.Top.Style = BorderStyle.Single;
                            paragraph = cell1.AddParagraph(tc + unit1);
                            paragraph.Style = "TableSmall";
                            paragraph.Format.Font.Bold = true;
                        }
                        else
                            paragraph = cell1.AddParagraph();

                        cell1 = row1.Cells[1];
                        paragraph = cell1.AddParagraph(calc.CapTabLeg(calc.Input.CapTab_Results[j]));
                        paragraph.Style = "TableSmall";

                        for (int k = 0; k < calc.Input.CapTab_Temp0_Count; k++)
                        {
                            cell1 = row1.Cells[k + 2];
                            paragraph = cell1.AddParagraph(calc.Output.CapTabRes[i][j][k]);
                            paragraph.Style = "TableSmall";
                        }
                        if (firstRow)
                        {
                            row1.Borders.Top.Visible = true;
                            row1.Borders.Top.Width = 0.25;
                            row1.Borders.Top.Style = BorderStyle.Single;
                            row1.TopPadding = "0.5mm";
                        }
                        firstRow = false;
                    }
                }

                // Shading is applied after filling, to the first two columns and the header row.
                table.Columns[0].Shading.Color = colorTableHdr;
                table.Columns[1].Shading.Color = colorTableHdr2;
                table.Rows[0].Shading.Color = colorTableHdr;
                table.Rows[0].BottomPadding = "0.5mm";

                s2 = LoadString("Tab_Err");
                paragraph = section.AddParagraph(s2);
                foreach (string s in calc.Output.NormTxt)
                {
                    paragraph.AddLineBreak();
                    paragraph.AddText(s);
                }
                paragraph.Style = "TableSmall";
                paragraph.Format.SpaceBefore = "1mm";
            }
            // Also reached when there are no preset properties, so the limit diagram is drawn even
            // without tables.
            FillLimitDiagram(section, null);
        }

        /// <summary>
        /// ph diagram page for CO2. It holds a heading with bookmark, a 1600 x 800 diagram image at
        /// full width and half that height, and a table of localized point descriptions per enabled
        /// stage. Failures after the heading are reported as an ERROR paragraph.
        /// </summary>
        private void FillPhDiagram(Document document)
        {
            Section section=AddSection(document, true, false);
            string s=calc.User.GetToken("FCO2_phDiagram");

            string pageName = "PHDiagram";
            pages.Add(pageName + "\n" + s);

            MigraDocCore.DocumentObjectModel.Paragraph p=section.AddParagraph(s,"Heading2");
            
            p.Format.SpaceAfter="0.5cm";
            p.Format.OutlineLevel = OutlineLevel.Level1;
            p.AddBookmark(pageName);
            
            try
            {
                // The cast requires a CO2 calculation; any exception ends in the catch below.
                CalculationCO2 calc=(CalculationCO2)this.calc;
                // Without design results the page keeps only its heading.
                if (calc.Output.Co2BoosterDesignRes == null)
                    return;

                // Index 2 of the design data feeds dataSuc, index 1 dataGas and index 0 dataCon.
                // Draw takes them as gas, con and suc, plus the optional ejector data.
                object[,] dataSuc=calc.Output.Co2BoosterDesignRes.CreateDrawableData(calc.Output.Co2BoosterDesignRes.o_Data[2].SP);
                object[,] dataGas=calc.Output.Co2BoosterDesignRes.CreateDrawableData(calc.Output.Co2BoosterDesignRes.o_Data[1].SP);
                object[,] dataCon=calc.Output.Co2BoosterDesignRes.CreateDrawableData(calc.Output.Co2BoosterDesignRes.o_Data[0].SP);
                object[,] dataEjc=calc.Output.Co2BoosterDesignRes.o_EjectorData!=null ? calc.Output.Co2BoosterDesignRes.CreateDrawableData(calc.Output.Co2BoosterDesignRes.o_EjectorData.SP) : null;

                PHDiagram phDiagram=new PHDiagram(calc.Input.Flags_IPUnits, calc.Input.CO2EjectorEnabled);
                phDiagram.ScaleFontSize=20;
                phDiagram.LegendFontSize=20;
                phDiagram.OpPointFontSize=20;
                phDiagram.LegendX=calc.User.GetToken("FCO2_enthalpy");
                phDiagram.LegendY=calc.User.GetToken("FCO2_pressure");
                string fname="";

                Bitmap img=phDiagram.Draw(1600, 800, dataGas, dataCon, dataSuc, dataEjc);
                if(img!=null)
                {
                    // Saved to a temporary file because the document refers to images by path.
                    fname=Path.GetTempFileName();
                    tempFiles.Add(fname);
                    img.Save(fname, ImageFormat.Png);
                    img.Dispose();
                }

                MigraDocCore.DocumentObjectModel.Shapes.Image image1=section.AddImage(fname);
                image1.Width=Unit.FromCentimeter(pageWidth);
                // Half the width keeps the 2:1 ratio of the 1600 x 800 bitmap.
                image1.Height=(float)image1.Width*0.5;


                Table table=section.AddTable();
                table.Borders.Width=0;
                table.Format.SpaceBefore="3mm";
                // Narrow column for the text before the first colon, wide column for the rest.
                table.AddColumn(Unit.FromCentimeter(pageWidth*0.1)).Format.Alignment=ParagraphAlignment.Left;
                table.AddColumn(Unit.FromCentimeter(pageWidth*0.8)).Format.Alignment=ParagraphAlignment.Left;
                Row row;
                #region "Condenser"
                // Each block runs only when its data exists and its stage flag is set; a header
                // row names the stage.
                if (dataCon!=null && calc.Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                {
                    row=table.AddRow();
                    string s1=calc.GetCO2StepName(enCO2Step.LT,false);
                    MigraDocCore.DocumentObjectModel.Paragraph p1=row.Cells[1].AddParagraph(s1);
                    p1.Style="TableHdrBold";
                    p1.Format.SpaceAfter="2mm";

                    for(int i=0;i<dataCon.GetLength(0);i++)
                    {
                        if(i>=dataCon.GetLength(0))
                            break;
                        // Column 8 of a data row holds a text token; empty and EMPTY tokens are
                        // skipped. The localized text is split at colons: the first part goes to
                        // the narrow column, the remaining parts, rejoined with colons, to the
                        // wide one. "A: x: y" becomes "A" and " x: y"; text without a colon lands
                        // in the wide column only.
                        if(dataCon[i,8]!=null)
                        {
                            string token=(string)Convert.ChangeType(dataCon[i,8], typeof(string));
                            if(!string.IsNullOrEmpty(token) && token!="EMPTY")
                            {
                                row=table.AddRow();
                                s1 = LoadString(token);
                                string[] ss=s1.Split(":".ToCharArray());
                                if(ss.Length>1)
                                {
                                    string s2=ss[1];
                                    for(int k=2;k<ss.GetLength(0);k++)
                                        s2+=":"+ss[k];
                                    row.Cells[0].AddParagraph(ss[0]).Style="TableStd";
                                    row.Cells[1].AddParagraph(s2).Style="TableStd";
                                }
                                else
                                {
                                    row.Cells[0].AddParagraph("").Style="TableStd";
                                    row.Cells[1].AddParagraph(ss[0]).Style="TableStd";
                                }
                            }
                        }
                    }

                }
                #endregion
                #region "Start Stage"
                if (dataGas!=null && calc.Input.Co2EnabledStage.HasFlag(enCo2StageEnable.MT))
                {
                    row=table.AddRow();
                    string s1=calc.GetCO2StepName(enCO2Step.MT,false);
                    MigraDocCore.DocumentObjectModel.Paragraph p1=row.Cells[1].AddParagraph(s1);
                    p1.Style="TableHdrBold";
                    p1.Format.SpaceBefore="2mm";
                    p1.Format.SpaceAfter="2mm";

                    for(int i=0;i<dataGas.GetLength(0);i++)
                    {
                        if(i>=dataGas.GetLength(0))
                            break;
                        if(dataGas[i,8]!=null)
                        {
                            string token=(string)Convert.ChangeType(dataGas[i,8], typeof(string));
                            if(!string.IsNullOrEmpty(token) && token!="EMPTY")
                            {
                                row=table.AddRow();
                                s1 = LoadString(token);
                                string[] ss=s1.Split(":".ToCharArray());
                                if(ss.Length>1)
                                {
                                    string s2=ss[1];
                                    for(int k=2;k<ss.GetLength(0);k++)
                                        s2+=":"+ss[k];
                                    row.Cells[0].AddParagraph(ss[0]).Style="TableStd";
                                    row.Cells[1].AddParagraph(s2).Style="TableStd";
                                }
                                else
                                {
                                    row.Cells[0].AddParagraph("").Style="TableStd";
                                    row.Cells[1].AddParagraph(ss[0]).Style="TableStd";
                                }
                            }
                        }
                    }

                }
                #endregion
                #region "Parallel Stage"
                if (dataSuc!=null && calc.Input.Co2EnabledStage.HasFlag(enCo2StageEnable.PA))
                {
                    row=table.AddRow();
                    string s1=calc.GetCO2StepName(enCO2Step.PA,false);
                    MigraDocCore.DocumentObjectModel.Paragraph p1=row.Cells[1].AddParagraph(s1);
                    p1.Style="TableHdrBold";
                    p1.Format.SpaceBefore="2mm";
                    p1.Format.SpaceAfter="2mm";

                    for(int k=0;k<dataSuc.GetLength(0);k++)
                    {
                        if(dataSuc[k,8]!=null)
                        {
                            string token=(string)Convert.ChangeType(dataSuc[k,8], typeof(string));
                            if(!string.IsNullOrEmpty(token) && token!="EMPTY")
                            {
                                row=table.AddRow();
                                s1 = LoadString(token);
                                string[] ss=s1.Split(":".ToCharArray());
                                if(ss.Length>1)
                                {
                                    string s2=ss[1];
                                    for(int n=2;n<ss.GetLength(0);n++)
                                        s2+=":"+ss[n];
                                    row.Cells[0].AddParagraph(ss[0]).Style="TableStd";
                                    row.Cells[1].AddParagraph(s2).Style="TableStd";
                                }
                                else
                                {
                                    row.Cells[0].AddParagraph("").Style="TableStd";
                                    row.Cells[1].AddParagraph(ss[0]).Style="TableStd";
                                }
                            }
                        }
                    }
                }
                #endregion
                #region "AddEjectorType"
                // Ejector points appear only when ejector data exists and the ejector is enabled.
                if (dataEjc!=null && calc.Input.CO2EjectorEnabled)
                {
                    row=table.AddRow();
                    s=calc.User.GetToken("FCO2_EjectorStage");
                    MigraDocCore.DocumentObjectModel.Paragraph p1=row.Cells[1].AddParagraph(s);
                    p1.Style="TableHdrBold";
                    p1.Format.SpaceBefore="2mm";
                    p1.Format.SpaceAfter="2mm";

                    for(int i=0;i<dataEjc.GetLength(0);i++)
                    {
                        if(i>=dataEjc.GetLength(0))
                            break;
                        if(dataEjc[i,8]!=null)
                        {
                            s=(string)Convert.ChangeType(dataEjc[i,8], typeof(string));
                            if(!string.IsNullOrEmpty(s) && s!="EMPTY")
                            {
                                row=table.AddRow();
                                string s1 = LoadString(s);
                                string[] ss=s1.Split(":".ToCharArray());
                                if(ss.Length>1)
                                {
                                    string s2=ss[1];
                                    for(int k=2;k<ss.GetLength(0);k++)
                                        s2+=":"+ss[k];
                                    row.Cells[0].AddParagraph(ss[0]).Style="TableStd";
                                    row.Cells[1].AddParagraph(s2).Style="TableStd";
                                }
                                else
                                {
                                    row.Cells[0].AddParagraph("").Style="TableStd";
                                    row.Cells[1].AddParagraph(ss[0]).Style="TableStd";
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            catch(Exception ex)
            {
                // Any failure adds its message after whatever the page already contains.
                section.AddParagraph("ERROR:"+ex.Message);
            }
        }

        /// <summary>
        /// th diagram page for CO2 heat recovery. The curves default to empty arrays, so the
        /// diagram is drawn even without results. The water curves come from recovery index 0, the
        /// air curves from index 1, and the two index 2 curves only when that recovery is enabled.
        /// </summary>
        private void FillThDiagram(Document document)
        {
            Section section=AddSection(document, true, false);
            
            string s=calc.User.GetToken("FCO2_thDiagram");

            string pageName = "THDiagram";
            pages.Add(pageName + "\n" + s);

            MigraDocCore.DocumentObjectModel.Paragraph p=section.AddParagraph(s,"Heading2");
            p.Format.SpaceAfter="0.5cm";
            p.Format.OutlineLevel = OutlineLevel.Level1;
            p.AddBookmark(pageName);
            
            try
            {
                CalculationCO2 calc=(CalculationCO2)this.calc;
                PointF[] curveWaterOut=new PointF[0];
                PointF[] curveAirOut=new PointF[0];
                PointF[] curveAirCond=new PointF[0];
                PointF[] curveAirSuc=new PointF[0];
                PointF[] curveWaterOut_ncoResult=new PointF[0];
                PointF[] curveAirOut_ncoResult=new PointF[0];

                if (calc.Output.Co2BoosterDesignRes!=null && calc.Output.Co2HeatRecoveryRes!=null)
                {
                    curveWaterOut=HeatRecovery_Design.GetThCurve(calc.Output.Co2HeatRecoveryRes, 0, false);
                    curveWaterOut_ncoResult=HeatRecovery_Design.GetThCurve(calc.Output.Co2HeatRecoveryRes, 0, true);

                    if (calc.Input.GetCo2HeatRecovery(1))
                    {
                        curveAirOut=HeatRecovery_Design.GetThCurve(calc.Output.Co2HeatRecoveryRes, 1, false);
                        curveAirOut_ncoResult=HeatRecovery_Design.GetThCurve(calc.Output.Co2HeatRecoveryRes, 1, true);
                    }
                    if (calc.Input.GetCo2HeatRecovery(2))
                    {
                        curveAirCond=HeatRecovery_Design.GetThCurve(calc.Output.Co2HeatRecoveryRes, 2, false);
                        curveAirSuc=HeatRecovery_Design.GetThCurve(calc.Output.Co2HeatRecoveryRes, 2, true);
                    }
                }

                THDiagram thDiagram=new THDiagram(calc.Input.Flags_IPUnits);
                string fname="";
                thDiagram.ScaleFontSize=20;
                thDiagram.LegendFontSize=20;
                thDiagram.LegendX=calc.User.GetToken("FCO2_enthalpy");
                thDiagram.LegendY=calc.User.GetToken("FCO2_temperature");
                thDiagram.CurveLegendFontSize=18;

                // The curves are passed in the order the Draw call expects; the image is placed at
                // full width and half height.
                Bitmap img=thDiagram.Draw(1600, 800, curveWaterOut, curveAirOut, curveAirCond, curveWaterOut_ncoResult, curveAirOut_ncoResult, curveAirSuc);
                if(img!=null)
                {
                    fname=Path.GetTempFileName();
                    tempFiles.Add(fname);
                    img.Save(fname, ImageFormat.Png);
                    img.Dispose();
                }

                MigraDocCore.DocumentObjectModel.Shapes.Image image1=section.AddImage(fname);
                image1.Width=Unit.FromCentimeter(pageWidth);
                image1.Height=(float)image1.Width*0.5;
            }
            catch(Exception ex)
            {
                section.AddParagraph("ERROR:"+ex.Message);
            }
        }

        /// <summary>
        /// File name of the first limit entry for a type, or an empty string when there is none.
        /// </summary>
        private string GetLimitDiagramFileName(string comprType)
        {
            LimitsDrawingDataResult drawingData = calc.GetLimitsDrawingData(comprType);
            if (drawingData.Data.Count <= 0)
                return "";
            return drawingData.Data[0].FileName;
        }

        /// <summary>
        /// Draws limit diagrams. It acts as a dispatcher when no type is given, or for non-CO2
        /// calls with neither varipack nor a title. As dispatcher, CO2 draws every used type per
        /// stage, and other modules draw the selected type or one diagram per diagram file. Calls
        /// that skip the dispatcher draw one diagram as a three-column table with image, legend and
        /// operating point key.
        /// </summary>
        private void FillLimitDiagram(Section section,string comprType = null, bool varipack = false, string addTitle = null)
        {
            if (comprType == null || (!varipack && !IsCO2 && addTitle == null))
            {
                if (IsCO2)
                {
                    int imageCt = 0;
                    // A new portrait section starts with every third diagram (every second in
                    // varipack mode); with divider 3 that is at imageCt 0, 3 and 6.
                    int divider = varipack ? 2 : 3;
                    // PowerCtrlTypeAry index 2 decides this for the PA stage; indexes 1 and 0 are
                    // used for MT and LT below.
                    bool isVarispeed = calc.Input.PowerCtrlTypeAry[2] == enPowCtrlType.FIExternal;
                    if (calc.Input.Co2EnabledStage.HasFlag(enCo2StageEnable.PA))
                    {
                        SortedDictionary<string, string> dict = calc.GetListOfUsedProducts(true, enCO2Step.PA);
                        foreach (KeyValuePair<string, string> types in dict)
                        {
                            // When varipack is set and this stage runs FIExternal, only the type
                            // in ComprTypeArray[2, 0] is drawn.
                            bool varispeed = varipack && isVarispeed;
                            if (varispeed && types.Key != calc.Input.ComprTypeArray[2, 0])
                                continue;
                            if (imageCt++ % divider == 0)
                            section = AddSection(section.Document, true, false);
                            // co2step is set before each drawing call and is left at the last
                            // stage afterwards.
                            calc.co2step = enCO2Step.PA;
                            // The recursive call passes a type and a title, so it skips the
                            // dispatcher and draws one diagram. varipack is passed only for the PA
                            // type in ComprTypeArray[2, 0] under FIExternal.
                            FillLimitDiagram(section, types.Key, isVarispeed && types.Key == calc.Input.ComprTypeArray[2, 0], "(" + calc.GetCO2StepName(enCO2Step.PA, false) + ")");
                        }
                    }

                    SortedDictionary<string, string> dict2 = calc.GetListOfUsedProducts(true, enCO2Step.MT);
                    bool isVarispeed1 = calc.Input.PowerCtrlTypeAry[1] == enPowCtrlType.FIExternal;
                    foreach (KeyValuePair<string, string> types in dict2)
                    {
                        bool varispeed = varipack && isVarispeed1;
                        if (varispeed && types.Key != calc.Input.ComprTypeArray[1, 0])
                            continue;
                        if (imageCt++ % divider == 0)
                        section = AddSection(section.Document, true, false);
                        calc.co2step = enCO2Step.MT;
                        FillLimitDiagram(section, types.Key, isVarispeed1 && types.Key == calc.Input.ComprTypeArray[1, 0], "(" + calc.GetCO2StepName(enCO2Step.MT, false) + ")");
                    }

                    if (calc.Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                    {
                        SortedDictionary<string, string> dict3 = calc.GetListOfUsedProducts(true, enCO2Step.LT);
                        bool isVarispeed2 = calc.Input.PowerCtrlTypeAry[0] == enPowCtrlType.FIExternal;
                        foreach (KeyValuePair<string, string> types in dict3)
                        {
                            bool varispeed = varipack && isVarispeed2;
                            if (varispeed && types.Key != calc.Input.ComprTypeArray[0, 0])
                                continue;
                            if (imageCt++ % divider == 0)
                            section = AddSection(section.Document, true, false);
                            calc.co2step = enCO2Step.LT;
                            FillLimitDiagram(section, types.Key, types.Key == calc.Input.ComprTypeArray[0, 0], "(" + calc.GetCO2StepName(enCO2Step.LT, false) + ")");
                        }
                    }

                    if (calc.Input.CO2EjectorEnabled)
                    {
                        // Ejector types are never drawn in varipack mode.
                        SortedDictionary<string, string> dict4 = calc.GetListOfUsedProducts(true, enCO2Step.EJ);
                        foreach (KeyValuePair<string, string> types in dict4)
                        {
                            if (imageCt++ % divider == 0)
                            section = AddSection(section.Document, true, false);
                            calc.co2step = enCO2Step.EJ;
                            FillLimitDiagram(section, types.Key, false, "(" + calc.GetCO2StepName(enCO2Step.EJ, false) + ")");
                        }
                    }
                    return;
                }
                else
                {
                    // Non-CO2: a selected type that is among the used types is drawn directly
                    // below. Otherwise one diagram per diagram file is drawn for the used types,
                    // titled with all types sharing that file.
                    comprType = calc.Input.TechData_SelectedType;
                    SortedDictionary<string, string> types = calc.GetListOfUsedProducts(false);
                    if (types.Count > 0)
                    {
                        if (string.IsNullOrEmpty(comprType) || !types.ContainsKey(comprType))
                        {
                            Dictionary<string, List<string>> limitDiagrams = new Dictionary<string, List<string>>();
                            foreach (KeyValuePair<string, string> type in types)
                            {
                                LimitsDrawingDataResult drawingData = calc.GetLimitsDrawingData(type.Key);
                                if (drawingData.Data.Count <= 0)
                                    continue;
                                if (string.IsNullOrEmpty(drawingData.Data[0].FileName))
                                    continue;
                                if (!limitDiagrams.ContainsKey(drawingData.Data[0].FileName))
                                {
                                    List<string> l1 = new List<string>();
                                    l1.Add(type.Key);
                                    limitDiagrams.Add(drawingData.Data[0].FileName, l1);
                                }
                                else
                                    limitDiagrams[drawingData.Data[0].FileName].Add(type.Key);
                            }

                            {
                                StringBuilder sb = new StringBuilder();
                                foreach (KeyValuePair<string, List<string>> dia in limitDiagrams)
                                {
                                    foreach (string ss in dia.Value)
                                    {
                                        if (sb.Length > 0)
                                            sb.Append(", ");
                                        sb.Append(ss);
                                    }
                                    // Each group is drawn with its first type and the joined type
                                    // list as title; the builder is then cleared for the next
                                    // group.
                                    FillLimitDiagram(section, dia.Value[0], false, sb.ToString());
                                    sb.Clear();
                                }
                                return;
                            }
                        }
                    }
                    else
                        comprType = "";
                }
            }
            // The global settings are deep-cloned, so marker, zoom and style changes for this
            // diagram stay local.
            LimitDiagramSettings ldSettings = Utils.DeepClone(GlobalOptions.LimitDiagramSettings);
            LimitsDrawingDataResult drawingData1 = calc.GetLimitsDrawingData(comprType);
            LimitsDrawingDataResult.limit curLimit = new LimitsDrawingDataResult.limit();
            int it = 0;
            // Picks the limit entry for the capacity step. CapReg 0 or 100 keeps entry 0. A
            // positive value selects the last entry whose CRStep equals it. A negative value
            // selects the lowest index whose CRStep is at most its magnitude: steps 100, 75, 50,
            // 25 with CapReg -60 give index 2. With no match, entry 0 is kept.
            if (calc.Input.CapReg != 100 && calc.Input.CapReg != 0)
            {
                if (calc.Input.CapReg > 0)
                {
                    for (int i = 0; i < drawingData1.Data.Count; i++)
                    {
                        if (drawingData1.Data[i].CRStep == calc.Input.CapReg)
                            it = i;
                    }
                }
                else
                {
                    float crStep = Math.Abs(calc.Input.CapReg);
                    for (int i = drawingData1.Data.Count - 1; i >= 0; i--)
                    {
                        if (crStep >= drawingData1.Data[i].CRStep)
                            it = i;
                    }
                }
            }

            // With no limit entries, nothing is drawn.
            if (it < drawingData1.Data.Count)
            {
                VirtualLimitDiagram lda = new VirtualLimitDiagram(ldSettings);
                curLimit = drawingData1.Data[it];

                string fileName = curLimit.FileName;
                string pngName = "";
                Bitmap img = null;
                System.Drawing.Color bkColor = System.Drawing.Color.White;

                fileName = Path.Combine(GlobalOptions.PathToImagesDirectory, "limits");
                Path.Combine(fileName, "LimitEditor.style");       
                fileName = Path.Combine(fileName, curLimit.FileName + ".diagram");
                // A serialized .diagram file is preferred and drawn as a vector diagram at 1800 x
                // 1000. Otherwise a prerendered 450 x 250 PNG is used, with red dots for the
                // operating points. Any failure in either path leaves img null, and no table is
                // added.
                if (File.Exists(fileName))
                {
                    try
                    {
                        using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            BinaryFormatter formatter = new BinaryFormatter();
                            // BinaryFormatter restores the object; any other type yields null
                            // through the as cast, and nothing is drawn.
                            LimitData limitData = formatter.Deserialize(fileStream) as LimitData;
                            if (limitData != null)
                            {
                            limitData.SetDefaultStyles(ldSettings);
                                // One marker per operating point, as many as the shorter of the
                                // Temp0 and TempC lists; Marker must hold at least that many
                                // entries.
                                int size = drawingData1.Temp0.Count < drawingData1.TempC.Count ? drawingData1.Temp0.Count : drawingData1.TempC.Count;
                            for (int j = 0; j < size; j++)
                                {
                                    ldSettings.Marker[j].Show = true;
                                    ldSettings.Marker[j].Position = new PointF((float)drawingData1.Temp0[j], (float)drawingData1.TempC[j]);
                            }
                            // This fill color is also used as the background of the legend
                            // swatches below.
                            bkColor = limitData.GetDiagramFillColor(ldSettings);
                            // In varipack mode, the restriction matrices are handed to the drawer
                            // so they appear in the diagram.
                            if (varipack)
                            {
                                    if (drawingData1.Data[it].LimitRestrictions != null)
                                    {
                                        foreach (KeyValuePair<string, double[,]> restriction in curLimit.LimitRestrictions)
                                        {
                                            lda.LimitRestriction[restriction.Key] = restriction.Value;
                            }
                        }
                            }
                                // Zoom is raised to 4 for drawing and restored in finally.
                                lda.Settings.ShowSetPoint = false;
                                float backupZoomFactor = lda.Settings.ZoomFactor;
                                lda.Settings.ZoomFactor = 4;
                                try{
                            img = lda.Draw(limitData, 1800, 1000);
                                }finally{
                                    lda.Settings.ZoomFactor = backupZoomFactor;
                        }
                            }
                        fileStream.Close();
                    }
                }
                    catch { }
                }
                else
                {
                    fileName = Path.Combine(GlobalOptions.PathToImagesDirectory, "limits/450x250");
                    fileName = Path.Combine(fileName, curLimit.FileName + ".png");
                    if (File.Exists(fileName))
                    {
                        try
                        {
                            Bitmap img1 = new Bitmap(fileName);
                            // Dots are drawn only when Temp0 and TempC have equal counts, and
                            // points outside the limit's ranges are skipped. To2X and Tc2Y convert
                            // the values to pixel positions in the 450 x 250 image.
                            if (drawingData1.Temp0.Count == drawingData1.TempC.Count)
                            {
                                for (int j = 0; j < drawingData1.Temp0.Count; j++)
                                {
                                    if (drawingData1.Temp0[j] < curLimit.T0min || drawingData1.Temp0[j] > curLimit.T0max || drawingData1.TempC[j] < curLimit.TCmin || drawingData1.TempC[j] > curLimit.TCmax)
                                        continue;
                                    int xx = To2X(drawingData1.Temp0[j], curLimit.T0min, curLimit.T0max);
                                    int yy = Tc2Y(drawingData1.TempC[j], curLimit.TCmin, curLimit.TCmax);
                                    Graphics g = Graphics.FromImage(img1);
                                    g.CompositingQuality = CompositingQuality.HighQuality;
                                    g.SmoothingMode = SmoothingMode.AntiAlias;
                                    int diameter = 10;
                                    RectangleF r = new RectangleF(xx, yy, diameter, diameter);
                                    // Shifting by half the 10 px diameter centers the circle on
                                    // the point.
                                    r.Offset(-diameter / 2, -diameter / 2);
                                    g.FillEllipse(new SolidBrush(System.Drawing.Color.Red), r);
                                }
                            }
                            // The marked image is copied into a new 450 x 250 bitmap, scaled to
                            // fit.
                            img = new Bitmap(450, 250);
                            Graphics gg = Graphics.FromImage(img);
                            gg.DrawImage(img1, new Rectangle(0, 0, img.Width, img.Height));
                        }
                        catch { }
                    }
                }

                if (img != null)
                {
                    // Written to a temporary file because MigraDoc reads images from paths; an
                    // empty pngName below means no diagram.
                    pngName = Path.GetTempFileName();
                    tempFiles.Add(pngName);
                    img.Save(pngName, ImageFormat.Png);
                    img.Dispose();
                }

                // Three columns: 70 % of the width less 1 cm for the image, a 1 cm swatch column,
                // and 30 % for legend texts. On 17 cm that is 11.2, 1 and 4.8 cm.
                if (pngName != "")
                {
                    Table table = section.AddTable();
                    table.Borders.Width = 0;
                    table.Format.SpaceBefore = "3mm";

                    double right_width = 1;
                    table.AddColumn(Unit.FromCentimeter((pageWidth - right_width) * 7 / 10)).Format.Alignment = ParagraphAlignment.Left;
                    table.AddColumn(Unit.FromCentimeter(right_width)).Format.Alignment = ParagraphAlignment.Left;
                    table.AddColumn(Unit.FromCentimeter((pageWidth - right_width) * 3 / 10)).Format.Alignment = ParagraphAlignment.Left;

                    Row row = table.AddRow();
                    Cell cell = row.Cells[0];
                    // The title row spans all three columns.
                    cell.MergeRight = 2;

                    string s = "";
                    // PAR mode omits the localized prefix, leaving only the type or title and
                    // addTitle.
                    if (!calc.Input.ModePAR)
                        s = LoadString("Dat_Grz");

                    // CO2 titles name the compressor type; other titles use the limit's own title
                    // when it has one.
                    if (IsCO2)
                        s += " " + comprType;
                    else if (!string.IsNullOrWhiteSpace(curLimit.Title))
                        s += " " + curLimit.Title;
                    if (!string.IsNullOrEmpty(addTitle))
                        s += " " + addTitle;
                    MigraDocCore.DocumentObjectModel.Paragraph p1 = cell.AddParagraph(s);
                    p1.Style = "Heading2";
                    p1.Format.SpaceBefore = "5mm";

                    row = table.AddRow();
                    cell = row.Cells[0];

                    MigraDocCore.DocumentObjectModel.Paragraph paragraph;

                    // The image is created from the temporary file and sized to the image column's
                    // width.
                    MigraDocCore.DocumentObjectModel.Shapes.Image image = new MigraDocCore.DocumentObjectModel.Shapes.Image() { Source = MigraDocImages.FromFile(pngName) };
                    image.Width = cell.Column.Width;
                    // The height keeps the 450:250 aspect ratio of the image.
                    image.Height = (float)image.Width * 250 / 450;
                    cell.AddParagraph().Add(image);
                    // trd counts legend rows for the image cell's vertical merge.
                    int trd = 0;

                    cell = row.Cells[1];
                    paragraph = cell.AddParagraph(LoadString("Drk_Leg"));
                    paragraph.Format.Font.Bold = true;
                    paragraph.Format.Alignment = ParagraphAlignment.Left;
                    paragraph.Format.SpaceAfter = "1mm";
                    // The legend heading spans the swatch and text columns.
                    cell.MergeRight = 1;

                    int b;
                    // Varipack adds one legend row for each restriction matrix holding any value
                    // above -900. t counts every restriction, so swatch numbers follow restriction
                    // order even when some rows are skipped.
                    if (varipack)
                    {
                        int w = 32;
                        int h = 20;
                        if (drawingData1.Data[it].LimitRestrictions != null)
                        {
                            int t = 0;
                            foreach (KeyValuePair<string, double[,]> restriction in curLimit.LimitRestrictions)
                            {
                                double[,] matrix = restriction.Value;
                                int matrix_ud = matrix.GetUpperBound(0);
                                int matrix_rd = matrix.GetUpperBound(1);
                                bool legendAdded = false;
                                for (int u = matrix.GetLowerBound(0); u <= matrix_ud && !legendAdded; u++)
                                {
                                    for (int r = matrix.GetLowerBound(1); r <= matrix_rd; r++)
                                    {
                                        if (matrix[u, r] > -900)
                                        {
                                            Row row1 = table.AddRow();
                                            row1.BottomPadding = "1mm";
                                            cell = row1.Cells[1];
                                            Cell cell1 = row1.Cells[2];
                                            Bitmap img1 = lda.DrawRestrictionLegend(t, w, h);
                                            pngName = Path.GetTempFileName();
                                            tempFiles.Add(pngName);
                                            img1.Save(pngName, ImageFormat.Png);
                                            img1.Dispose();
                                            cell.AddImage(pngName);
                                            paragraph = cell1.AddParagraph(restriction.Key);
                                            paragraph.Style = "TableStd";
                                            paragraph.Format.Alignment = ParagraphAlignment.Left;
                                            trd++;
                                            legendAdded = true;
                                            break;
                                        }
                                    }
                                }
                                t++;
                            }
                        }
                    }
                    // One swatch and text row per legend entry. The key is split into thousands
                    // and remainder for DrawLegend, so 2005 passes 2 and 5.
                    foreach (KeyValuePair<int, string> leg in curLimit.LegendList)
                    {
                        Row row1 = table.AddRow();
                        row1.BottomPadding = "1mm";
                        cell = row1.Cells[1];
                        Cell cell1 = row1.Cells[2];
                        Bitmap img1 = ldSettings.Style.DrawLegend(bkColor, leg.Key / 1000, leg.Key % 1000, 32, 20);
                        pngName = Path.GetTempFileName();
                        tempFiles.Add(pngName);
                        img1.Save(pngName, ImageFormat.Png);
                        img1.Dispose();

                        cell.AddImage(pngName);
                        paragraph = cell1.AddParagraph(leg.Value);
                        paragraph.Style = "TableStd";
                        paragraph.Format.Alignment = ParagraphAlignment.Left;
                        trd++;
                    }

                    // Final row: the operating point key image, 4 mm high with its aspect ratio
                    // locked.
                    Row row2 = table.AddRow();
                    row2.BottomPadding = "1mm";
                    cell = row2.Cells[1];
                    Cell cell2 = row2.Cells[2];
                    MigraDocCore.DocumentObjectModel.Shapes.Image image1;

                    {
                        // Operating point key image: CO2 always uses the single-point file; other
                        // modules use the file numbered by NumbOfOpPoints.
                        b = IsCO2 ? 1 : calc.Input.NumbOfOpPoints;

                        string fileName1 = Path.Combine(GlobalOptions.PathToImagesDirectory, "limits_points" + b.ToString() + ".png");
                        image1 = cell2.AddImage(fileName1);
                        image1.Height = "4mm";
                        image1.LockAspectRatio = true;

                        // The image cell spans its own row, every legend row counted in trd, and
                        // the key row.
                        row.Cells[0].MergeDown = trd + 1;
                        string s4 = "";
                        // Only the first restriction hint is printed, as a paragraph after the
                        // table.
                        if (curLimit.LimitRestrictions != null && curLimit.LimitRestrictionsHints.Count > 0)
                        {
                            foreach (KeyValuePair<string, string> restrictionsHint in curLimit.LimitRestrictionsHints)
                            {
                                s4 = restrictionsHint.Value;
                                break;
                            }
                        }
                        if (!string.IsNullOrEmpty(s4))
                        {
                            section.AddParagraph(s4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the preset legend into a table. Non-CO2 rows hold label and value pairs, split
        /// into two pairs per row in table mode. CO2 adds a stage header row and spreads
        /// tab-separated values over one cell per stage. SQD rows are restyled by SQD_PDF_Styles.
        /// </summary>
        private void FillPresetLegend(Table table)
        {
            int num = calc.Output.PresetProperties.Count;
            int num2 = num;
            string style = "TableStd";
            if (resultPageMode == DocuResultPageMode.TableCalculation)
            {
                // Table mode puts the first half, rounded up, in the left pair and the rest in the
                // right pair; 7 items give 4 rows.
                num2 = (num + 1) / 2;
                style = "TableSmall";
            }
            if (IsCO2)
            {
                // Stage header row: LT and MT names in cells 1 and 2, and PA in cell 3 in parallel
                // mode.
                Row row = table.AddRow();
                row.Format.SpaceBefore = "2mm";
                row.Format.SpaceAfter = "1mm";
                MigraDocCore.DocumentObjectModel.Paragraph paragraph = row.Cells[1].AddParagraph(calc.GetCO2StepName(enCO2Step.LT, false));
                paragraph.Style = "TableHdrBold";
                paragraph.Format.Alignment = ParagraphAlignment.Left;
                MigraDocCore.DocumentObjectModel.Paragraph paragraph2 = row.Cells[2].AddParagraph(calc.GetCO2StepName(enCO2Step.MT, false));
                paragraph2.Style = "TableHdrBold";
                paragraph2.Format.Alignment = ParagraphAlignment.Left;
                if (calc.Input.IsCo2ParallelMode)
                {
                    MigraDocCore.DocumentObjectModel.Paragraph paragraph3 = row.Cells[3].AddParagraph(calc.GetCO2StepName(enCO2Step.PA, false));
                    paragraph3.Style = "TableHdrBold";
                    paragraph3.Format.Alignment = ParagraphAlignment.Left;
                }
            }
            for (int i = 0; i < num; i++)
            {
                // Start column of the item's block: pairs of 2 cells, or blocks of 3 for CO2. With
                // 7 items in table mode, item 5 goes to row 1, starting at cell 2.
                int num3 = i / num2 * 2;
                Row row;
                if (i < num2)
                {
                    row = table.AddRow();
                    row.Format.SpaceAfter = "0.5mm";
                }
                else
                {
                    // CO2 reuses rows shifted by one because of the stage header row.
                    int index = IsCO2 ? (i % num2 + 1) : (i % num2);
                    row = table.Rows[index];
                }
                if (IsCO2)
                {
                    num3 = i / num2 * 3;
                }
                Cell cell = row.Cells[num3];
                MigraDocCore.DocumentObjectModel.Paragraph paragraph4 = cell.AddParagraph(calc.Output.PresetProperties[i].Label);
                paragraph4.Style = style;
                if (!IsCO2)
                {
                    Cell cell2 = row.Cells[num3 + 1];
                    MigraDocCore.DocumentObjectModel.Paragraph paragraph5 = cell2.AddParagraph(calc.Output.PresetProperties[i].Value);
                    paragraph5.Style = style;

                    // SQD styling also receives the cell after the value, which holds the schema.
                    if (IsSQD)
                        SQD_PDF_Styles(paragraph4, paragraph5, cell, cell2, row.Cells[num3 + 2],
                            calc.Output.PresetProperties[i].Label);
                }
                else
                {
                    // Values with tabs fill the stage columns in order. A single value is centered
                    // across two stage columns, or three in parallel mode, and the first item is
                    // bold.
                    string[] array = calc.Output.PresetProperties[i].Value.Split("\t".ToCharArray());
                    if (array.Length > 1)
                    {
                        paragraph4 = row.Cells[num3 + 1].AddParagraph(array[0]);
                        paragraph4.Style = style;
                        paragraph4.Format.Alignment = ParagraphAlignment.Left;
                        paragraph4 = row.Cells[num3 + 2].AddParagraph(array[1]);
                        paragraph4.Style = style;
                        paragraph4.Format.Alignment = ParagraphAlignment.Left;
                        if (array.Length > 2)
                        {
                            paragraph4 = row.Cells[num3 + 3].AddParagraph(array[2]);
                            paragraph4.Style = style;
                            paragraph4.Format.Alignment = ParagraphAlignment.Left;
                        }
                    }
                    else
                    {
                        paragraph4 = row.Cells[num3 + 1].AddParagraph(array[0]);
                        paragraph4.Style = style;
                        paragraph4.Format.Alignment = ParagraphAlignment.Center;
                        if (i == 0)
                        {
                            paragraph4.Format.Font.Bold = true;
                        }
                        row.Cells[num3 + 1].MergeRight = ((!calc.Input.IsCo2ParallelMode) ? 1 : 2);
                    }
                }
            }
            // SQD non-fatal errors follow the table as one hint-shaded paragraph in the table's
            // section.
            if (IsSQD && calc.Output.NonFatalError)
            {
                MigraDocCore.DocumentObjectModel.Paragraph paragraph6 = table.Section.AddParagraph();
                paragraph6.Format.SpaceBefore = "2mm";
                foreach (string s in calc.Output.NonFatalErrorTxt)
                {
                    paragraph6.AddText(s);
                    paragraph6.AddLineBreak();
                }
                paragraph6.Format.Shading.Color = colorHint;
            }
        }
        
        /// <summary>
        /// Places the system schema image in the given cell of the first row, at column width and
        /// merged down. CO2 asks the calculation for a picture; other modules draw the schema
        /// labels onto the module's base PNG. Any failure is swallowed and leaves the cell empty.
        /// The temporary file is registered before writing, so it is deleted in any case.
        /// </summary>
        private void FillSchema(Table table, int cell)
        {
            try
            {
                string file = Path.GetTempFileName();
                tempFiles.Add(file);
                if (IsCO2)
                {
                    Image image = ((CalculationCO2)calc).CreateSchemaPicture(0, 1024, true);
                    image.Save(file, ImageFormat.Png);
                    image.Dispose();
                }
                else
                {
                    SchemaDrawingDataResult schemaDrawingData = calc.GetSchemaDrawingData();
                    // The base image is chosen by the schema file name from the 1600x960 folder.
                    Bitmap bitmap = new Bitmap(Path.Combine(GlobalOptions.PathToImagesDirectory, "schema/1600x960/" + schemaDrawingData.FileName + ".png"));
                    Graphics graphics = Graphics.FromImage(bitmap);
                    System.Drawing.Font font = new System.Drawing.Font(FontFamily.GenericSansSerif, 10f);
                    foreach (SchemaDrawingDataResult.datarow current in schemaDrawingData.Point)
                    {
                        // Label coordinates are scaled by 4 onto the base bitmap; each label sits
                        // on a white box sized to its text.
                        float x = current.x * 4;
                        float y = current.y * 4;
                        SizeF sizef = graphics.MeasureString(current.text, font);
                        graphics.FillRectangle(Brushes.White, x, y, sizef.Width, sizef.Height);
                        graphics.DrawString(current.text, font, Brushes.Black, x, y);
                    }
                    bitmap.Save(file, ImageFormat.Png);
                    bitmap.Dispose();
                }
                if (table.Rows.Count == 0)
                {
                    table.AddRow();
                }
                table.Rows[0].Cells[cell].AddImage(file).Width = table.Columns[cell].Width;
                // SQD merges over a fixed 9 following rows; other modules merge over every
                // remaining row.
                int mergeDown = IsSQD ? 9 : (table.Rows.Count - 1);
                table.Rows[0].Cells[cell].MergeDown = mergeDown;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Styles one SQD preset row by comparing its label with the localized texts of several
        /// tokens. Labels that match none keep their style, apart from the right-aligned value.
        /// Changing a token's translation therefore changes which rows are highlighted.
        /// </summary>
        private void SQD_PDF_Styles(MigraDocCore.DocumentObjectModel.Paragraph labelParagraph,
            MigraDocCore.DocumentObjectModel.Paragraph valueParagraph,
            Cell labelCell, Cell valueCell, Cell schemaCell, string presetLegend)
        {
            // Both cells shaded with colorTableHdr; text bold in colorDefault.
            void DarkBlueBackground()
            {
                valueCell.Shading.Color = labelCell.Shading.Color = colorTableHdr;
                labelParagraph.Format.Font.Color = valueParagraph.Format.Font.Color = colorDefault;
                labelParagraph.Format.Font.Bold = valueParagraph.Format.Font.Bold = true;
            }

            // Bold label and value only.
            void BiggerFontBlack()
            {
                labelParagraph.Format.Font.Bold = valueParagraph.Format.Font.Bold = true;
            }
            // Bold text with colorTableHdr2 on the label, value and schema cells.
            void BiggerFontBlackNoBorder()
            {
                labelParagraph.Format.Font.Bold = valueParagraph.Format.Font.Bold = true;
                valueCell.Shading.Color = labelCell.Shading.Color = schemaCell.Shading.Color = colorTableHdr2;
            }

            // Section heading row: the label cell spans the value and schema cells and shows the
            // label in upper case, bold and italic, on colorTableHdr2.
            void LightBlueAndMerge(MigraDocCore.DocumentObjectModel.Paragraph label)
            {
                labelCell.MergeRight = 2;
                labelParagraph.Elements.Clear();
                labelParagraph.AddText(presetLegend.ToUpper());
                labelParagraph.Format.Font.Bold = valueParagraph.Format.Font.Bold = true;
                labelParagraph.Format.Font.Italic = valueParagraph.Format.Font.Italic = true;
                valueCell.Shading.Color = labelCell.Shading.Color = colorTableHdr2;
            }
            // Every SQD value is right-aligned.
            valueParagraph.Format.Alignment = ParagraphAlignment.Right;

            string str = presetLegend;
            if (str == DataBase.Token("GLOB_Serie", calc.Options.Lang))
            {
                BiggerFontBlack();
            }
            else if (str == DataBase.Token("lab_sqd_modelconfig", calc.Options.Lang))
            {
                DarkBlueBackground();
            }
            else if (str == DataBase.Token("GLOB_KLeisErf", calc.Options.Lang))
            {
                BiggerFontBlack();
            }
            else if (str == DataBase.Token("ShellSide", calc.Options.Lang))
            {
                LightBlueAndMerge(labelParagraph);
            }
            else if (str == DataBase.Token("lab_hex_heattransferfluid", calc.Options.Lang))
            {
                BiggerFontBlackNoBorder();
            }
            else if (str == DataBase.Token("TubeSide", calc.Options.Lang))
            {
                LightBlueAndMerge(labelParagraph);
            }
            else if (str == DataBase.Token("GLOB_Ref", calc.Options.Lang))
            {
                BiggerFontBlackNoBorder();
            }
            else if (str == DataBase.Token("lab_warnings", calc.Options.Lang))
            {
                // Warning row: an italic label spanning the row on colorWarning.
                labelCell.MergeRight = 2;
                labelParagraph.Format.Font.Italic = true;
                labelCell.Shading.Color = valueCell.Shading.Color = colorWarning;
            }
        }

        /// <summary>
        /// Draws the capacity and coefficient curve diagram into cell 3 of the first row, merged
        /// down over the table. Up to four points are taken. For SEPR these are the results of
        /// steps A to D, with required capacity and COP; otherwise the results of circle 0, with
        /// capacity and EER. Axes are rounded up to round values, and any failure skips the
        /// diagram.
        /// </summary>
        private void FillEERDiagram(Table table)
        {
            try
            {
                double eerMin = 0, eerMax = 0, coeffMin = 0, coeffMax = 0;
                List<double> eer = new List<double> { 0, 0, 0, 0 };
                List<double> coeff = new List<double> { 0, 0, 0, 0 };
                double coeffEer = 0;

                if (calc.Output.CalcResList.Count > 0 && calc.Output.FatalErrorNr == 0)
                {
                    int cnt = 0;
                    // At most four points are taken; later matching results are ignored.
                    foreach (OpPointResult opPointResult in calc.Output.CalcResList)
                        if ((calc.Input.CalcMethod == enCalcMethod.SEPR && (opPointResult.CapStep == "A" || opPointResult.CapStep == "B" || opPointResult.CapStep == "C" || opPointResult.CapStep == "D")) || (calc.Input.CalcMethod != enCalcMethod.SEPR && opPointResult.CircleNo == 0))
                        {
                            eer[cnt] = calc.Input.CalcMethod == enCalcMethod.SEPR ? opPointResult.CapacityRequ : opPointResult.Capacity;
                            if (eer[cnt] > eerMax) eerMax = eer[cnt];
                            if (eer[cnt] < eerMin || eerMin == 0) eerMin = eer[cnt];

                            coeff[cnt] = calc.Input.CalcMethod == enCalcMethod.SEPR ? opPointResult.COP : opPointResult.EER;
                            if (coeff[cnt] > coeffMax) coeffMax = coeff[cnt];
                            if (coeff[cnt] < coeffMin || coeffMin == 0) coeffMin = coeff[cnt];

                            cnt++;
                            if (cnt > 3)
                                break;
                        }
                    // The overall coefficient widens the coefficient range so its level line fits
                    // on the scale.
                    coeffEer = calc.Output.EERCoeff;
                    if (coeffEer > coeffMax) coeffMax = coeffEer;
                    if (coeffEer < coeffMin || coeffMin == 0) coeffMin = coeffEer;
                }

                EERDiagram eerdiagram = new EERDiagram();
                // SEPR labels the four load points A to D; other methods show percentages.
                if (calc.Input.CalcMethod == enCalcMethod.SEPR)
                {
                    eerdiagram.XAxis.Add(new XValue(100, "A"));
                    eerdiagram.XAxis.Add(new XValue(75, "B"));
                    eerdiagram.XAxis.Add(new XValue(50, "C"));
                    eerdiagram.XAxis.Add(new XValue(25, "D"));
                    eerdiagram.XUnit = "";
                }
                else
                {
                    eerdiagram.XAxis.Add(new XValue(100, null));
                    eerdiagram.XAxis.Add(new XValue(75, null));
                    eerdiagram.XAxis.Add(new XValue(50, null));
                    eerdiagram.XAxis.Add(new XValue(25, null));
                    eerdiagram.XUnit = "[%]";
                }

                #region "Cooling Capacity"
                eerdiagram.LeftCurve = new Curve();
                eerdiagram.LeftCurve.Name = "Qo";
                // The capacity unit is IP or SI according to the options.
                eerdiagram.LeftCurve.Unit = "[" + Converter.Units(enUnits.Q, calc.Options.UnitSystem == enUnitSystem.IP) + "]";
                eerdiagram.LeftCurve.Color = System.Drawing.Color.Blue;
                eerdiagram.LeftCurve.LineWidth *= 4;
                // The top is rounded up to an even number of tens, or of hundreds above 100, so
                // the middle tick is round. 37.2 becomes 40 (ticks 0, 20, 40); 23 becomes 40 via 3
                // and 4; 345 becomes 400.
                if (eerMax > 0)
                {
                    eerMin = 0;
                    if (eerMax > 100)
                    {
                        eerMax = Math.Ceiling(eerMax / 100);
                        if (eerMax % 2 == 1)
                            eerMax += 1;
                        eerMax *= 100;
                    }
                    else
                    {
                        eerMax = Math.Ceiling(eerMax / 10);
                        if (eerMax % 2 == 1)
                            eerMax += 1;
                        eerMax *= 10;
                    }
                    eerdiagram.LeftCurve.YScale.Add(eerMin);
                    eerdiagram.LeftCurve.YScale.Add((eerMax - eerMin) / 2);
                    eerdiagram.LeftCurve.YScale.Add(eerMax);

                    eerdiagram.LeftCurve.Y.Add(eer[0]);
                    eerdiagram.LeftCurve.Y.Add(eer[1]);
                    eerdiagram.LeftCurve.Y.Add(eer[2]);
                    eerdiagram.LeftCurve.Y.Add(eer[3]);
                }
                else
                {
                    // Without capacity values, a default scale of 0 to 1000 is drawn with no
                    // points.
                    eerdiagram.LeftCurve.YScale.Add(0);
                    eerdiagram.LeftCurve.YScale.Add(500);
                    eerdiagram.LeftCurve.YScale.Add(1000);
                }
                eerdiagram.LeftCurve.DrawLevel = false;
                eerdiagram.LeftCurve.Level = 0;
                #endregion

                #region "COP"
                eerdiagram.RightCurve = new Curve();
                eerdiagram.RightCurve.Name = calc.Input.CalcMethod == enCalcMethod.SEPR ? "COP" : "EER";
                eerdiagram.RightCurve.Unit = "";
                eerdiagram.RightCurve.Color = System.Drawing.Color.Green;
                eerdiagram.RightCurve.LineWidth *= 4;
                if (coeffMax > 0)
                {
                    coeffMin = 0;
                    // The coefficient top is rounded up to an even integer: 4.3 gives 5, then 6,
                    // with ticks 0, 3 and 6.
                    coeffMax = Math.Ceiling(coeffMax);
                    if (coeffMax % 2 == 1)
                        coeffMax += 1;
                    eerdiagram.RightCurve.YScale.Add(coeffMin);
                    eerdiagram.RightCurve.YScale.Add((coeffMax - coeffMin) / 2);
                    eerdiagram.RightCurve.YScale.Add(coeffMax);

                    eerdiagram.RightCurve.Y.Add(coeff[0]);
                    eerdiagram.RightCurve.Y.Add(coeff[1]);
                    eerdiagram.RightCurve.Y.Add(coeff[2]);
                    eerdiagram.RightCurve.Y.Add(coeff[3]);
                    eerdiagram.RightCurve.Level = coeffEer;
                    // The level line is labeled with the method name; other methods draw no level
                    // line.
                    switch (calc.Input.CalcMethod)
                    {
                        case enCalcMethod.ESEER:
                            eerdiagram.RightCurve.NameLevel = "ESEER";
                            eerdiagram.RightCurve.DrawLevel = true;
                            break;
                        case enCalcMethod.IPLV:
                            eerdiagram.RightCurve.NameLevel = "IPLV";
                            eerdiagram.RightCurve.DrawLevel = true;
                            break;
                        case enCalcMethod.prEN14825:
                            eerdiagram.RightCurve.NameLevel = "ISEER";
                            eerdiagram.RightCurve.DrawLevel = true;
                            break;
                        case enCalcMethod.SEPR:
                            eerdiagram.RightCurve.NameLevel = "SEPR";
                            eerdiagram.RightCurve.DrawLevel = true;
                            break;
                        default:
                            eerdiagram.RightCurve.NameLevel = "";
                            eerdiagram.RightCurve.DrawLevel = false;
                            break;
                    }
                }
                else
                {
                    // Without coefficient values, a default scale of 0 to 8 is used, without a
                    // level line.
                    eerdiagram.RightCurve.YScale.Add(0);
                    eerdiagram.RightCurve.YScale.Add(4);
                    eerdiagram.RightCurve.YScale.Add(8);
                    eerdiagram.RightCurve.DrawLevel = false;
                }
                #endregion

                // Font and grid width are set for the 800 x 880 bitmap, which is then fitted to
                // the column width.
                eerdiagram.DiagramFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 40f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                eerdiagram.GridPenWidth = 4;

                using (Bitmap img = eerdiagram.CreateDiagram(800, 880))
                {
                    string fileName = Path.GetTempFileName();
                    tempFiles.Add(fileName);
                    img.Save(fileName, ImageFormat.Png);

                    // The image is sized to column 3 and merged over all rows, so it sits beside
                    // the legend.
                    MigraDocCore.DocumentObjectModel.Shapes.Image image = table.Rows[0].Cells[3].AddImage(fileName);
                    image.Width = table.Columns[3].Width;
                    table.Rows[0].Cells[3].MergeDown = table.Rows.Count - 1;
                }
            }
            catch { }
        }

        /// <summary>
        /// Turns a dimension legend fragment into a full HTML document. Replacing the opening
        /// htmlinfo div closes the head and opens the body before it; without that marker, the
        /// fragment stays inside head. Superscript entities become bracketed numbers, and doubled
        /// closing tag starts are collapsed.
        /// </summary>
        internal static string WrapDimLegendHtml(string dimLegendHtml)
        {
            return @"<html><head><title></title>
                        " + dimLegendHtml.Replace("<div id='htmlinfo'>", @"</head><body><div id=""htmlinfo"">") + @"
                        </body></html>"
                   // MigraDoc does not support subscript or superscript---
                   .Replace("&sup1;", " [1]")
                   .Replace("&sup2;", " [2]")
                   .Replace("&sup3;", " [3]")
                   .Replace("</</", "</");
        }

        /// <summary>
        /// Tech data page for one product type. It holds a heading with bookmark TechData plus num,
        /// the dimension drawing, SQD dimension tables, the HTML dimension legend, and the tech
        /// data table in a new section. The drawing is scaled to full width and limited in height.
        /// </summary>
        private void DefinePageTechData(Document document, string comprType, string comprTypeTxt, ComprDataResult comprData, int num)
        {
            Section section = AddSection(document, true, false);
            string s1 = LoadString("Dat_TDat");
            string s2 = s1 + ": " + comprTypeTxt;

            string pageName = "TechData" + num;
            pages.Add(pageName + "\n" + s2);

            MigraDocCore.DocumentObjectModel.Paragraph p1 = section.AddParagraph(s2, "Heading1");
            p1.AddBookmark(pageName);
            p1.Format.SpaceAfter = "2mm";
            double sideWidth = pageWidth / 2;

            s2 = LoadString("Dat_Mass");
            p1 = section.AddParagraph(s2, "Heading2");
            p1.Format.SpaceAfter = "2mm";
            // The drawing file is the product's dimensional drawing name plus .jpg, in the
            // drawings folder.
            s2 = Path.Combine(GlobalOptions.PathToImagesDirectory, "drawings/" + comprData.DimensionalDrawing + ".jpg");
            if(File.Exists(s2))
            {
                MigraDocCore.DocumentObjectModel.Shapes.Image img = section.AddImage(s2);
                img.Width = Unit.FromCentimeter(pageWidth);
                using (Image img1 = Image.FromFile(s2))
                {
                    // The available height is the page height minus the top and bottom margins and
                    // 3 cm more: 29.7 - 3.5 - 1 - 3 = 22.2 cm.
                    double ny = section.PageSetup.PageHeight.Centimeter - section.PageSetup.TopMargin.Centimeter - section.PageSetup.BottomMargin.Centimeter;
                    ny -= 3;
                    // At full width, the height follows the source image's aspect ratio: a 1000 x
                    // 1500 image at 17 cm becomes 25.5 cm high.
                    img.Height = Unit.FromCentimeter(img.Width.Centimeter * img1.Height / img1.Width);
                    // An image that is too tall is limited to the available height, with
                    // ScaleWidth shrunk by the same factor (22.2 / 25.5, about 0.87, in the
                    // example). The content after it starts in a new section.
                    if (img.Height.Centimeter > ny)
                    { 
                        double oldHeight = img.Height.Centimeter;
                        img.Height = Unit.FromCentimeter(ny);
                        img.ScaleWidth = ny / oldHeight;
                        img.ScaleHeight = 1;
                        section = AddSection(document, true, false);
                    }
                }
            }
            else
            {
                // A missing drawing gives a note with the expected name.
                section.AddParagraph(LoadString("PRT_DrawingNotFound") + ": " + comprData.DimensionalDrawing);
            }

            // SQD adds its dimension and connection tables below the drawing.
            if (calc.Input.ModulID == enModulID.SQD)
                AddDimensionsTablesSQD(section);

            // Errors while reading or converting the legend HTML are ignored and leave the page
            // without it.
            try
            {
                string dimLegendHtml = calc.GetDimensionsLegendText(comprType);

                if (!string.IsNullOrWhiteSpace(dimLegendHtml))
                {
                    HtmlToPdf h2p = new HtmlToPdf();
                    s2 = WrapDimLegendHtml(dimLegendHtml);
                    h2p.Read(section, s2);
                }
            }
            catch { }
            TechDataResultList techData = comprData.TechDataList;
            // The widest row sets the number of value columns, at least one.
            int techDataValueColumns = 1;
            foreach (TechDataResultList.datarow row in techData.Data)
                if (row.value.Length > techDataValueColumns)
                    techDataValueColumns = row.value.Length;
            if (techData.Data.Count > 0)
            {
                // The tech data table starts in its own section.
                section = AddSection(document, true, false);
                p1 = section.AddParagraph(s1, "Heading2");
                p1.Format.SpaceBefore = "2mm";
                p1.Format.SpaceAfter = "2mm";

                // Several value columns leave a 7 cm legend column; a single value column splits
                // the page in half. Three columns on 17 cm get (17 - 7) / 3, about 3.33 cm each.
                double col1Width = techDataValueColumns > 1 ? 7 : sideWidth;
                double otherColsWidth = (pageWidth - col1Width) / techDataValueColumns;

                Table table = section.AddTable();
                table.Borders.Width = 0;
                Column column = table.AddColumn(Unit.FromCentimeter(col1Width));
                column.Format.Alignment = ParagraphAlignment.Left;
                column.RightPadding = 0;
                for (int j = 0; j < techDataValueColumns; j++)
                {
                    Column column1 = table.AddColumn(Unit.FromCentimeter(otherColsWidth));
                    column1.Format.Alignment = ParagraphAlignment.Left;
                    column1.LeftPadding = 0;
                    column1.RightPadding = 0;
                }

                for (int i = 0; i < techData.Data.Count; i++)
                {
                    TechDataResultList.datarow row = techData.Data[i];
                    Row row1 = table.AddRow();
                    row1.Cells[0].AddParagraph(row.legend);
                    // HDLN rows are headline rows; other odd rows are striped.
                    if (row.extra == "HDLN")
                    {
                        row1.Format.Shading.Color = colorTableHdr;
                        row1.Format.Font.Bold = true;
                        row1.Format.Font.Color = Colors.White;
                    }
                    else if (i % 2 != 0)
                    {
                        row1.Format.Shading.Color = colorOddRowTable;
                    }
                    for (int j = 0; j < row.value.Length; j++)
                    {
                        string val = row.value[j];
                        // A leading control character 1, 2 or 3 selects left, right or center
                        // alignment, and every occurrence of that character is removed from the
                        // text.
                        if (val.StartsWith("\u0001"))
                            row1.Cells[j + 1].AddParagraph(val.Replace("\u0001", "")).Format.Alignment = ParagraphAlignment.Left;
                        else if (val.StartsWith("\u0002"))
                            row1.Cells[j + 1].AddParagraph(val.Replace("\u0002", "")).Format.Alignment = ParagraphAlignment.Right;
                        else if (val.StartsWith("\u0003"))
                            row1.Cells[j + 1].AddParagraph(val.Replace("\u0003", "")).Format.Alignment = ParagraphAlignment.Center;
                        else
                            row1.Cells[j + 1].AddParagraph(val);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the first two SQD dimension tables as one two-column table. Each part has a shaded
        /// headline row, then one row per entry with odd rows striped, and an empty row separates
        /// the parts.
        /// </summary>
        private void AddDimensionsTablesSQD(Section section)
        {
            double sideWidth = pageWidth / 2;
            double columnWidth= pageWidth - sideWidth;

            Table table = section.AddTable();
            table.Borders.Width = 0;
            Column column = table.AddColumn(Unit.FromCentimeter(sideWidth));
            column.Format.Alignment = ParagraphAlignment.Left;
            column.RightPadding = 0;

            DimensionTablesSQD dimTabs = calc.GetDimensionTables();

            Column column1 = table.AddColumn(Unit.FromCentimeter(columnWidth));
            column1.Format.Alignment = ParagraphAlignment.Left;
            column1.LeftPadding = 0;
            column1.RightPadding = 0;

            // ElementAtOrDefault gives null when fewer tables exist.
            List<Dictionary<string, string>> dT0 = dimTabs.DimensionTables.ElementAtOrDefault(0);
            List<Dictionary<string, string>> dT1 = dimTabs.DimensionTables.ElementAtOrDefault(1);

            Row header = table.AddRow();
            header.Cells[0].AddParagraph(DataBase.Token("lab_dim_dimensionstabhead", calc.Options.Lang));
            header.Cells[1].AddParagraph();
            header.Format.Shading.Color = colorTableHdr;
            header.Format.Font.Bold = true;
            header.Format.Font.Color = Colors.White;

            for (int i = 0; i < dT0.Count; i++)
            {
                bool distinctColors = i % 2 != 0;

                Row row1 = table.AddRow();
                // Only the first key and value of each entry are shown.
                KeyValuePair<string, string> cell = dT0[i].FirstOrDefault();
                row1.Cells[0].AddParagraph(cell.Key);
                row1.Cells[1].AddParagraph(cell.Value);

                if (distinctColors)
                    row1.Format.Shading.Color = colorOddRowTable;
            }

            table.AddRow();

            Row header2 = table.AddRow();
            header2.Cells[0].AddParagraph(
                DataBase.Token("lab_dim_connectionstabhead", calc.Options.Lang));
            header2.Cells[1].AddParagraph();
            header2.Format.Shading.Color = colorTableHdr;
            header2.Format.Font.Bold = true;
            header2.Format.Font.Color = Colors.White;

            for (int i = 0; i < dT1.Count; i++)
            {
                bool distinctColors = i % 2 != 0;

                Row row1 = table.AddRow();
                KeyValuePair<string, string> cell = dT1[i].FirstOrDefault();
                row1.Cells[0].AddParagraph(cell.Key);
                row1.Cells[1].AddParagraph(cell.Value);

                if (distinctColors)
                    row1.Format.Shading.Color = colorOddRowTable;
            }
        }

        /// <summary>
        /// Adds the module info text page, except for SQD. The heading is written in white at 1 mm,
        /// so it carries the bookmark the contents page links to while hardly showing. The HTML is
        /// preprocessed before parsing; parse failures fall back to the raw text in one paragraph.
        /// </summary>
        private void DefinePageInfoText(Document document, string bookmark = "")
        {
            if (IsSQD)
                return;

            if (calc != null)
            {
                // Module data is loaded before its info text is checked.
                calc.GetModulData();
                if (calc.ModulData.ModulInfoText != null && calc.ModulData.ModulInfoText.Length > 0)
                {
                    Section section = AddSection(document, true, false);
                    string s1 = LoadString("PAR_InfoTitle");
                    string s2 = calc.ModulData.ModulInfoTitle;
                    // The bookmark argument is empty for the module page and is the accessory type
                    // for accessory pages, so the bookmark names of several info pages stay
                    // distinct.
                    string pageName = "InfoPage" + bookmark;
                    pages.Add(pageName + "\n" + s1 + ": " + s2);
                    MigraDocCore.DocumentObjectModel.Paragraph p2 = section.AddParagraph(calc.ModulData.ModulInfoTitle, "Heading1");
                    p2.AddBookmark(pageName);
                    p2.Format.Font.Color = Colors.White;
                    p2.Format.Font.Size = "1mm";
                    p2.Format.SpaceBefore = 0;
                    p2.Format.SpaceAfter = 0;
                    try
                    {
                        HtmlToPdf h2p=new HtmlToPdf();
                        List<string> links=new List<string>();
                        string str=calc.ModulData.ModulInfoText;
                        // Non-desktop builds wrap the text in html, head and body, using the same
                        // div replacement as WrapDimLegendHtml.
                        if(!isDesktop)
                            str="<html><head><title></title>"+str.Replace("<div id='htmlinfo'>", @"</head><body><div id=""htmlinfo"">")+"</body></html>";

                        int pos=0;
                        string refPrefix="<a ";
                        str=str.Replace("&sup1;"," [1]");
                        str=str.Replace("&sup2;"," [2]");
                        str=str.Replace("&sup3;"," [3]");

                        // Every href value inside an a tag is moved into links and replaced by its
                        // index, so <a href="x"> becomes <a href="0">. Only double-quoted values
                        // before the tag's closing > are handled.
                        bool loop=true;
                        while(loop)
                        {
                            int href1=str.IndexOf(refPrefix, pos);
                            if(href1<0)
                                break;
                            
                            int href2=str.IndexOf(">", href1);
                            if(href2>0)
                            {
                                // The href must lie inside the current tag, that is, before its
                                // closing >.
                                int ix=str.IndexOf("href=", href1);
                                if(ix>=0 &&ix<href2)
                                {
                                    ix=str.IndexOf("\"", ix);
                                    if(ix>=0 && ix<href2)
                                    {
                                        int ix1=str.IndexOf("\"", ix+1);
                                        if(ix1>=0 && ix1<href2)
                                        {
                                            links.Add(str.Substring(ix+1, ix1-ix-1));
                                            str=str.Substring(0, ix+1)+Convert.ToString(links.Count-1)+str.Substring(ix1);
                                        }
                                    }
                                }
                            }
                            // Advances past the current "<a " so each anchor is visited once.
                            pos=href1+3;
                        }

                        str = str.Replace("</</", "</");

                        // Numeric character entities without a terminating semicolon get one inserted.
                        var p = 0;
                        // Scans every "&#" numeric character reference and inserts a semicolon
                        // where the digits end without one, so the HTML reader gets terminated
                        // entities. Hex digits count only after an "x" or "X" prefix. For example
                        // "&#169 text" becomes "&#169; text", and "&#x41Z" becomes "&#x41;Z".
                        while (true)
                        {
                            var ishex = false;
                            p = str.IndexOf("&#", p);
                            if (p < 0)
                                break;
                            p += 2;
                            if(str[p] == 'x' || str[p] == 'X')
                            {
                                ishex = true;
                                p++;
                            }
                            while(p < str.Length)
                            {
                                var c = str[p];
                                if (c == ';')
                                    break;
                                if(c >= '0' && c <= '9' || ishex && (c >= 'a' && c <= 'f' || c >= 'A' && c <= 'F'))
                                {
                                    p++;
                                    continue;
                                }
                                str = str.Insert(p, ";");
                                break;
                            }
                        }

                        // Any exception during parsing falls back to the unprocessed text.
                        h2p.Read(section, str);
                    }
                    catch(Exception)
                    {
                        section.AddParagraph(calc.ModulData.ModulInfoText);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the overview and the accessory result pages. calc's accessory kind, ModeACC, result
        /// matrix and accessory result list are saved first and restored at the end, because each
        /// accessory page overwrites them.
        /// </summary>
        private void DefinePageAccessories(Document document)
        {
            enAccKind accKind = calc.Input.Acc_Kind;
            bool modeAcc = calc.Input.ModeACC;
            List<List<ResultMatrixCell>> matrix = calc.Output.ResMatrix.Mx;
            // A fresh empty matrix list is installed; the original list object is put back at the
            // end.
            calc.Output.ResMatrix.Mx = new List<List<ResultMatrixCell>>();
            List<AccResultList> accResultList = new List<AccResultList>();
            // Snapshot of the current entries, taken before any accessory page overwrites the
            // list.
            accResultList.AddRange(calc.Output.AccRes.ResList);
            if (PageOverview && sectionOverview==null)
                sectionOverview = AddSection(document, true, false);

            string s1 = LoadString("PARPRT_SelOverview");
            if (PageOverview)
            {
                string overviewPageName = "Overview";
                // Inserted at position 0 so the overview heads the contents even though it is
                // filled last.
                pages.Insert(0, overviewPageName + "\n" + s1);
                MigraDocCore.DocumentObjectModel.Paragraph p2=sectionOverview.AddParagraph(s1, "Heading1");
                p2.AddBookmark(overviewPageName);
                p2.Format.SpaceAfter="2mm";

                // Compressor and ejector summaries come first; accessory entries follow below
                // them.
                AddCompressorOverview(sectionOverview);
                AddEjectorOverview(sectionOverview);
            }

            if (pageAccessories && calc.HasAccessories)
            {
                string s12 = LoadString("PARACC_OvTitle");
                if (PageOverview)
                {
                    MigraDocCore.DocumentObjectModel.Paragraph p3 = sectionOverview.AddParagraph(s12, "MyHeader1");
                    p3.Format.SpaceBefore = "2mm";
                    p3.Format.SpaceAfter = "2mm";
                }
                // With capacity preselected, only a hint is written to the overview and no
                // accessory pages are built.
                if (calc.Input.Flags_PreselCapa)
                {
                    if (PageOverview)
                        sectionOverview.AddParagraph(LoadString("CapTab_SelectType"));
                }
                else
                {
                    // Accessories are collected in a fixed order, each only when present, enabled
                    // and visible. The frequency inverter also needs PowerCtrlType FIInternal, the
                    // oil cooler NeedsAdditionalCooling, and the general options ShowIQModul.
                    List<AccessoryBase> usedAcc = new List<AccessoryBase>();
                    ExtFrequInverter varispeedAcc = calc.GetAccessoryType<ExtFrequInverter>(false);
                    if (varispeedAcc != null && varispeedAcc.Enabled && calc.Input.PowerCtrlType == enPowCtrlType.FIInternal && varispeedAcc.IsVisible)
                    {
                        // The compressor list is refreshed before the page reads it.
                        varispeedAcc.UpdateCompressorList();
                        usedAcc.Add(varispeedAcc);
                    }

                    MotorCoupling motcpAcc = calc.GetAccessoryType<MotorCoupling>(false);
                    if (motcpAcc != null && motcpAcc.Enabled && motcpAcc.IsVisible)
                        usedAcc.Add(motcpAcc);

                    LiquidReceiver ricvAcc = calc.GetAccessoryType<LiquidReceiver>(false);
                    if (ricvAcc != null && ricvAcc.Enabled && ricvAcc.IsVisible)
                        usedAcc.Add(ricvAcc);

                    OilCooler oilCoolAcc = calc.GetAccessoryType<OilCooler>(false);
                    if (oilCoolAcc != null && oilCoolAcc.Enabled && oilCoolAcc.IsVisible && calc.NeedsAdditionalCooling)
                        usedAcc.Add(oilCoolAcc);

                    OilSeparator oilsepAcc = calc.GetAccessoryType<OilSeparator>(false);
                    if (oilsepAcc != null && oilsepAcc.Enabled && oilsepAcc.IsVisible)
                        usedAcc.Add(oilsepAcc);

                    WaterCooledCondenser wcondAcc = calc.GetAccessoryType<WaterCooledCondenser>(false);
                    if (wcondAcc != null && wcondAcc.Enabled && wcondAcc.IsVisible)
                        usedAcc.Add(wcondAcc);

                    GeneralOptions optAcc = calc.GetAccessoryType<GeneralOptions>(false);
                    if (optAcc != null && optAcc.Enabled && calc.ShowIQModul() && optAcc.IsVisible)
                        usedAcc.Add(optAcc);

                    // Each accessory gets a result page; its counts of used types feed the
                    // overview entry.
                    foreach (AccessoryBase acc in usedAcc)
                    {
                        Dictionary<string, int> types = CreateAccessoryResultPage(document, acc);
                        if (PageOverview)
                            AddAccessoryOverview(sectionOverview, acc, types);
                    }
                }
            }
            calc.Input.Acc_Kind = accKind;
            calc.Input.ModeACC = modeAcc;
            calc.Output.ResMatrix.Mx = matrix;
            // The result list that the last accessory run filled is cleared and refilled with
            // the saved results.
            calc.Output.AccRes.ResList.Clear();
            calc.Output.AccRes.ResList.AddRange(accResultList);
        }

        /// <summary>
        /// Operating point table with one 15 mm column per point, lettered A, B, C and so on, and
        /// rows for Temp0 and TempCA under the hdln2 and hdln3 labels. Outside PAR and EER mode,
        /// every point is first given Input.Temp0 and Input.TempCond.
        /// </summary>
        private void AddOperatingPointTableHorizontal(Section section)
        {
            MigraDocCore.DocumentObjectModel.Paragraph paragraph = section.AddParagraph(LoadString("GROUP_OperatingPoints"), "MyHeader1");
            paragraph.Format.SpaceBefore = "2mm";
            paragraph.Format.SpaceAfter = "2mm";
            Table table = section.AddTable();
            table.Borders.Width = 0;

            // The headline labels come from the operating point matrix.
            GetOpPointsMatrixResult opPointsMatrix = calc.GetOpPointsMatrix();
            Column column = table.AddColumn(Unit.FromMillimeter(15));
            column.Format.Alignment = ParagraphAlignment.Left;
            column.RightPadding = 0;
            for (int i = 0; i < calc.Input.NumbOfOpPoints; i++)
            {
                Column column1 = table.AddColumn(Unit.FromMillimeter(15));
                column1.Format.Alignment = ParagraphAlignment.Center;
                column1.RightPadding = 0;
            }

            Row row1 = table.AddRow();
            Row row2 = table.AddRow();
            Row row3 = table.AddRow();
            row2.Cells[0].AddParagraph(opPointsMatrix.hdln2);
            row3.Cells[0].AddParagraph(opPointsMatrix.hdln3);

            // Column letters count up from A, one per operating point.
            char curChar = 'A';
            for (int i = 0; i < calc.Input.NumbOfOpPoints; i++)
            {
                CalculationInput.selperoppointdata selperoppointdata = calc.Input.SelPerOpPoints[i];
                if (!calc.Input.ModePAR &&!calc.Input.ModeEER)
                {
                    selperoppointdata.Temp0=calc.Input.Temp0;
                    selperoppointdata.TempCA=calc.Input.TempCond;
                }
                MigraDocCore.DocumentObjectModel.Paragraph paragraph2 = row1.Cells[i + 1].AddParagraph(Convert.ToString(curChar));
                paragraph2.Style = "TableHdrBold";
                paragraph2.Format.Alignment = ParagraphAlignment.Center;
                row2.Cells[i + 1].AddParagraph(Convert.ToString(selperoppointdata.Temp0)).Format.Alignment = ParagraphAlignment.Center;
                row3.Cells[i + 1].AddParagraph(Convert.ToString(selperoppointdata.TempCA)).Format.Alignment = ParagraphAlignment.Center;
                curChar++;
            }
        }

        /// <summary>
        /// Vertical variant: one row per operating point with its letter, Temp0 and TempCA, in
        /// columns of default width.
        /// </summary>
        private void AddOperatingPointTableVertical(Section section)
        {
            MigraDocCore.DocumentObjectModel.Paragraph paragraph = section.AddParagraph(LoadString("GROUP_OperatingPoints"), "MyHeader1");
            paragraph.Format.SpaceBefore = "2mm";
            paragraph.Format.SpaceAfter = "2mm";
            Table table = section.AddTable();
            table.Borders.Width = 0;

            table.AddColumn().Format.Alignment = ParagraphAlignment.Left;
            table.Columns[0].RightPadding = 0;

            table.AddColumn().Format.Alignment = ParagraphAlignment.Left;
            table.Columns[1].LeftPadding = 0;

            table.AddColumn().Format.Alignment = ParagraphAlignment.Left;
            table.Columns[2].LeftPadding = 0;

            GetOpPointsMatrixResult opPointsMatrix = calc.GetOpPointsMatrix();
            Row row = table.AddRow();
            row.Cells[1].AddParagraph(opPointsMatrix.hdln2);
            row.Cells[2].AddParagraph(opPointsMatrix.hdln2);
            row.Format.SpaceAfter = "1mm";

            char curChar = 'A';
            for (int i = 0; i < calc.Input.NumbOfOpPoints; i++)
            {
                CalculationInput.selperoppointdata selperoppointdata = calc.Input.SelPerOpPoints[i];
                Row row1 = table.AddRow();
                row1.Cells[0].AddParagraph(Convert.ToString(curChar));
                row1.Cells[1].AddParagraph(Convert.ToString(selperoppointdata.Temp0));
                row1.Cells[2].AddParagraph(Convert.ToString(selperoppointdata.TempCA));
                curChar++;
            }
        }

        /// <summary>
        /// Overview block. The heading depends on the module (WV and SQD have their own). A 10/1/6
        /// cm table follows with a count such as "2x" and a type per row, and the module title in
        /// the first cell of the first row. An empty type list still gets one row, so the title
        /// appears.
        /// </summary>
        private void AddCompressorOverview(Section section)
        {
            string s2;
            switch (calc.Input.ModulID)
            {
                case enModulID.WV:
                    s2 = LoadString("PARPRT_OvCond");
                    break;
                case enModulID.SQD:
                    s2 = LoadString("PARPRT_OvEvap");
                    break;
                default:
                    s2 = LoadString("PARPRT_OvCompr");
                    break;
            }
            MigraDocCore.DocumentObjectModel.Paragraph paragraph = section.AddParagraph(s2, "MyHeader1");
            paragraph.Format.SpaceBefore = "5mm";
            paragraph.Format.SpaceAfter = "2mm";

            Table table = section.AddTable();
            table.Borders.Width = 0;
            Column column = table.AddColumn(Unit.FromCentimeter(10));
            column.Format.Alignment = ParagraphAlignment.Left;
            column.RightPadding = 0;
            Column column1 = table.AddColumn(Unit.FromCentimeter(1));
            column1.Format.Alignment = ParagraphAlignment.Left;
            column1.LeftPadding = 0;
            Column column2 = table.AddColumn(Unit.FromCentimeter(6));
            column2.Format.Alignment = ParagraphAlignment.Left;
            column2.LeftPadding = 0;

            // Counts and names of the calculated compressor types.
            foreach (KeyValuePair<string, int> type in calc.GetCalculatedCompressorTypes())
            {
                Row row = table.AddRow();
                row.Cells[1].AddParagraph(type.Value.ToString()+"x");
                row.Cells[2].AddParagraph(type.Key);
            }
            if (table.Rows.Count == 0)
                table.AddRow();
            s2 = LoadString(Utils.GetModuleTitle(calc.Input.ModulID));
            table.Rows[0].Cells[0].AddParagraph(s2);
            MigraDocCore.DocumentObjectModel.Paragraph paragraph1 = section.AddParagraph(" ", "SpaceFont");
            paragraph1.Format.SpaceAfter = "5mm";
        }

        /// <summary>
        /// Same layout for ejectors, only for CO2 flash-gas systems with the ejector enabled.
        /// </summary>
        private void AddEjectorOverview(Section section)
        {
            if (IsCO2 && IsFlashGas && calc.Input.CO2EjectorEnabled)
            {
                string s2 = LoadString("PARPRT_OvEjec");
                MigraDocCore.DocumentObjectModel.Paragraph paragraph = section.AddParagraph(s2, "MyHeader1");
                paragraph.Format.SpaceBefore = "5mm";
                paragraph.Format.SpaceAfter = "2mm";

                Table table = section.AddTable();
                table.Borders.Width = 0;
                Column column = table.AddColumn(Unit.FromCentimeter(10));
                column.Format.Alignment = ParagraphAlignment.Left;
                column.RightPadding = 0;
                Column column1 = table.AddColumn(Unit.FromCentimeter(1));
                column1.Format.Alignment = ParagraphAlignment.Left;
                column1.LeftPadding = 0;
                Column column2 = table.AddColumn(Unit.FromCentimeter(6));
                column2.Format.Alignment = ParagraphAlignment.Left;
                column2.LeftPadding = 0;

                foreach (KeyValuePair<string, int> type in ((CalculationCO2)calc).GetCalculatedEjektors())
                {
                    Row row = table.AddRow();
                    row.Cells[1].AddParagraph(type.Value + "x");
                    row.Cells[2].AddParagraph(type.Key);
                }
                if (table.Rows.Count == 0)
                    table.AddRow();
                s2 = LoadString("GLOB_Ejector");
                table.Rows[0].Cells[0].AddParagraph(s2);
                MigraDocCore.DocumentObjectModel.Paragraph paragraph1 = section.AddParagraph(" ", "SpaceFont");
                paragraph1.Format.SpaceAfter = "5mm";
            }
        }

        /// <summary>
        /// Overview entry for one accessory: counts and type names with the two-character prefix
        /// stripped (T: or M: from CreateAccessoryResultPage). The first cell holds an underlined
        /// link to the accessory page's bookmark, built the same way as the page's bookmark name.
        /// </summary>
        private void AddAccessoryOverview(Section section, AccessoryBase acc, Dictionary<string, int> types)
        {
            Table table = section.AddTable();
            table.Borders.Width = 0;
            Column column = table.AddColumn(Unit.FromCentimeter(10));
            column.Format.Alignment = ParagraphAlignment.Left;
            column.RightPadding = 0;
            Column column1 = table.AddColumn(Unit.FromCentimeter(1));
            column1.Format.Alignment = ParagraphAlignment.Left;
            column1.LeftPadding = 0;
            Column column2 = table.AddColumn(Unit.FromCentimeter(6));
            column2.Format.Alignment = ParagraphAlignment.Left;
            column2.LeftPadding = 0;

            foreach (KeyValuePair<string, int> type in types)
            {
                Row row = table.AddRow();
                row.Cells[1].AddParagraph(type.Value.ToString()+"x");
                row.Cells[2].AddParagraph(type.Key.Substring(2));
            }
            if (table.Rows.Count == 0)
                table.AddRow();
            MigraDocCore.DocumentObjectModel.Paragraph paragraph = table.Rows[0].Cells[0].AddParagraph();
            paragraph.Format.Font.Underline=Underline.Single;
            paragraph.Format.Font.Color = Colors.Blue;
            paragraph.AddHyperlink("Accessories:"+Convert.ToString(acc.Type)).AddText(acc.AccessoryType);
        }

        /// <summary>
        /// Numbered list of the accessory's compressors by name.
        /// </summary>
        private void AddCompressorTable(Section section, AccessoryBase acc)
        {
            string s2 = calc.User.GetToken("PARPRT_OvCompr");
            MigraDocCore.DocumentObjectModel.Paragraph paragraph = section.AddParagraph(s2, "MyHeader1");
            paragraph.Format.SpaceBefore = "2mm";
            paragraph.Format.SpaceAfter = "2mm";

            Table table = section.AddTable();
            table.Borders.Width = 0;
            Column column = table.AddColumn();
            column.Format.Alignment = ParagraphAlignment.Left;
            column.RightPadding = 0;
            Column column1 = table.AddColumn();
            column1.Format.Alignment = ParagraphAlignment.Left;
            column1.LeftPadding = 0;

            Row row = table.AddRow();
            row.Cells[0].AddParagraph("Nr.");
            row.Cells[1].AddParagraph("Typ");
            row.Format.SpaceAfter = "1mm";
            for (int i = 0; i < acc.Compressors.Count; i++)
            {
                Row row1 = table.AddRow();
                row1.Cells[0].AddParagraph((i+1).ToString());
                row1.Cells[1].AddParagraph(acc.Compressors[i].CompressorName);
            }
        }

        /// <summary>
        /// Adds one row for the first selected operating point option; adds nothing when none is
        /// selected.
        /// </summary>
        private void AddSelectedOpPoint(Table table, List<AccessoryOption<enAccOpPoints>> opPnts)
        {
            foreach(AccessoryOption<enAccOpPoints> op in opPnts)
            {
                if (op.Selected)
                {
                    Row row=table.AddRow();
                    row.Cells[0].AddParagraph(LoadString("GLOB_OpPoint"));
                    row.Cells[1].AddParagraph(op.Text);
                    break;
                }
            }
        }

        /// <summary>
        /// One row per used type, with the prefix stripped and its count: "T:X" counted 2 becomes
        /// "X (2x)". The legend and extra spacing go on the first row only.
        /// </summary>
        private void AddUsedTypes(Table table, Dictionary<string, int> types, string legend)
        {
            bool AddLegend = true;
            foreach (KeyValuePair<string, int> type in types)
            {
                Row row = table.AddRow();
                if (AddLegend)
                {
                    row.Format.SpaceBefore="1mm";
                    row.Cells[0].AddParagraph(legend);
                    AddLegend = false;
                }
                row.Cells[1].AddParagraph(type.Key.Substring(2) + " (" + type.Value.ToString() + "x)");
            }
        }

        /// <summary>
        /// Result page for one accessory. It writes the input block, runs the accessory
        /// calculation, copies the combined results into calc.Output.AccRes, and adds a result
        /// table in ACC mode. The frequency inverter also gets a varipack limit diagram, and the
        /// types used get tech data and info pages. Returns the count of each used type key for the
        /// overview. It leaves calc in ACC mode; DefinePageAccessories restores it.
        /// </summary>
        private Dictionary<string, int> CreateAccessoryResultPage(Document document, AccessoryBase acc)
        {
            // Landscape for every accessory except the frequency inverter.
            Section section = AddSection(document, true, !(acc is ExtFrequInverter));
            string pageName;
            string s2;
            string s3;
            Dictionary<string, int> listOfUsedAccessories;
            Dictionary<string, string> listOfTypes;
            // Bookmark name shared with the link in AddAccessoryOverview.
            pageName = "Accessories:" + Convert.ToString(acc.Type);
            string s1 = LoadString("GLOB_Ausl");
            s3 = acc.AccessoryType;
            s2 = s1 + ": " + s3;
            pages.Add(pageName + "\n" + s2);
            MigraDocCore.DocumentObjectModel.Paragraph p = section.AddParagraph(s2, "Heading1");
            p.AddBookmark(pageName);
            p.Format.SpaceAfter = "2mm";

            #region "Input"
            // GeneralOptions pages have no input block.
            if (!(acc is GeneralOptions))
            {
                if(!IsCO2)
                {
                    s1 = LoadString("Drk_Vorg");
                    section.AddParagraph(s1, "MyHeader1").Format.SpaceAfter = "2mm";
                }

                // Borderless input table of three 4 cm columns.
                Table table = section.AddTable(); table.Borders.Width = 0;
                Column column = table.AddColumn(Unit.FromCentimeter(4)); column.Format.Alignment = ParagraphAlignment.Left; column.RightPadding = 0;
                Column column1 = table.AddColumn(Unit.FromCentimeter(4)); column1.Format.Alignment = ParagraphAlignment.Left;
                Column column2 = table.AddColumn(Unit.FromCentimeter(4)); column2.Format.Alignment = ParagraphAlignment.Left;

                column1.LeftPadding = 0;
                column2.LeftPadding = 0;
                Row row = table.AddRow();
                // Combined-use row, left out for the frequency inverter.
                if (!(acc is ExtFrequInverter))
                {
                    row.Cells[0].AddParagraph(LoadString("GLOB_Together"));
                    row.Cells[1].AddParagraph(LoadString(acc.CombiUse ? "GLOB_Yes" : "GLOB_No"));
                }

                if (acc is MotorCoupling)
                {
                    MotorCoupling mc = (MotorCoupling)acc;
                    row = table.AddRow();
                    row.Cells[0].AddParagraph(mc.OptionText);
                    row.Cells[1].AddParagraph(mc.Option.ToString());
                    // Efficiency class only for the OHK module.
                    if (calc.Input.ModulID == enModulID.OHK)
                    {
                        row = table.AddRow();
                        row.Cells[0].AddParagraph(mc.EfficClassText);
                        row.Cells[1].AddParagraph(mc.SelectedEfficClass.ToString());
                    }
                }
                else if (acc is LiquidReceiver)
                {
                    LiquidReceiver ricv = (LiquidReceiver)acc;
                    foreach (AccessoryOption<enLiquidReceiverOption> opt in ricv.GetOptions())
                    {
                        if (opt.Selected)
                        {
                            row = table.AddRow();
                            row.Cells[0].AddParagraph(opt.Text);
                            // The Auto option shows an empty value; other options show their
                            // value, formatted with the decimal setting, plus the unit.
                            row.Cells[1].AddParagraph(((opt.Value == enLiquidReceiverOption.Auto) ? "" : Converter.DblStr(ricv.GetOption(opt.Value), calc.Options.DecimalCharMode, false, -1) + " " + opt.Unit));
                            break;
                        }
                    }                    
                }
                else if (acc is OilCooler)
                {
                    OilCooler oilc = (OilCooler)acc;
                    row = table.AddRow();
                    row.Cells[0].AddParagraph(oilc.OptionText);
                    row.Cells[1].AddParagraph(oilc.Option.ToString() + oilc.UnitText);
                }
                else if (acc is OilSeparator)
                {
                    OilSeparator oils = (OilSeparator)acc;
                }
                else if (acc is WaterCooledCondenser)
                {
                    WaterCooledCondenser wcon = (WaterCooledCondenser)acc;
                    // Water inlet temperature and fouling rows show the condenser calculation's
                    // edit texts with their units.
                    string costWaterLabel = DataBase.Token("Acc_WaterTemp", calc.Options.Lang);
                    string costWaterValue = wcon.WVCalc.GetWaterInTempEdit(true).Text + Converter.Units(enUnits.T, calc.Options.IpUnits);
                    row = table.AddRow();
                    row.Cells[0].AddParagraph(costWaterLabel);
                    row.Cells[1].AddParagraph(costWaterValue);
                    string coolFluidRi = wcon.WVCalc.GetFoulingEdit(true).Text + Converter.Units(enUnits.Rw, calc.Options.IpUnits);
                    row = table.AddRow();
                    row.Cells[0].AddParagraph(DataBase.Token("FWV_Ri", calc.Options.Lang));
                    row.Cells[1].AddParagraph(coolFluidRi);
                }

                // Non-CO2 accessories add the selected operating point row and the horizontal
                // operating point table.
                if (!IsCO2)
                {
                    AddSelectedOpPoint(table, acc.GetOpPoints(false));
                    section.AddParagraph().Format.SpaceAfter = "2mm";
                    AddOperatingPointTableHorizontal(section);
                }
                section.AddParagraph().Format.SpaceAfter = "3mm";
            }
            #endregion

            #region "Output"
            // Results must be computed before they are copied into calc.Output below.
            acc.Calculate();

            {
                #region "Output WCond"
                if (acc is WaterCooledCondenser)
                {
                    WaterCooledCondenser wc = (WaterCooledCondenser)acc;
                    
                    // Water-cooled condensers fill each compressor's result from its selected
                    // accessory before copying.
                    for (int i = 0; i < wc.Compressors.Count; i++)
                        wc.FillSelectedResult(i, wc.Compressors[i].SelectedAccessory);
                }
                #endregion
                // calc.Output.AccRes now holds this accessory's results. Errors are joined with
                // line breaks and set Error to -1.
                calc.Output.AccRes.ResList.Clear();
                calc.Output.AccRes.ResList.AddRange(acc.CombiResult);
                calc.Output.AccRes.Error = 0;
                calc.Output.AccRes.ErrorText = "";
                if (acc.CombiError.Count > 0)
                {
                    calc.Output.AccRes.Error = -1;
                    foreach (string errorText in acc.CombiError)
                        calc.Output.AccRes.ErrorText += errorText + "\r\n";
                }
                calc.Output.AccRes.HintText.Clear();
                if (acc.CombiHint.Count > 0)
                {
                    foreach (string hint in acc.CombiHint)
                        calc.Output.AccRes.HintText.Add(hint);
                }
            }

            // Counts per type key for the overview; listOfTypes maps type names to titles for the
            // tech data pages.
            listOfUsedAccessories = new Dictionary<string, int>();
            listOfTypes = new Dictionary<string, string>();
            foreach (AccResultList item in calc.Output.AccRes.ResList)
            {
                // Motor couplings count each motor, coupling and housing combination under an "M:"
                // key, and collect coupling and housing as tech data types. Other accessories
                // count "T:" plus the type, titled by ComprTitle; oil separators also add their
                // secondary type.
                if (acc.Type == enAccKind.MotorCoupl)
                {
                    if (item.MotorSize != null && item.Coupling != null && item.CpHouse != null)
                    {
                        InsertAccessoryType(listOfUsedAccessories, "M:" + item.MotorSize + " / " + item.Coupling + " / " + item.CpHouse);
                        // Keys are added once, so each type gets one tech data page.
                        if (!listOfTypes.ContainsKey(item.Coupling))
                            listOfTypes.Add(item.Coupling, item.Coupling);
                        if (!listOfTypes.ContainsKey(item.CpHouse))
                            listOfTypes.Add(item.CpHouse, item.CpHouse);
                    }
                }
                else
                {
                    if (item.Type != null)
                    {
                        InsertAccessoryType(listOfUsedAccessories, "T:" + item.Type);
                        if (!listOfTypes.ContainsKey(item.Type))
                            listOfTypes.Add(item.Type, item.ComprTitle);
                        if (acc.Type == enAccKind.OilSepar)
                        {
                            string secType=item.TypeSecund;
                            if (!string.IsNullOrEmpty(secType) && !listOfTypes.ContainsKey(secType))
                                listOfTypes.Add(secType, secType);
                        }
                    }
                }
            }
            // GeneralOptions adds its tech data types, each counted once.
            if (acc is GeneralOptions)
            {
                foreach (KeyValuePair<string, string> type in ((GeneralOptions)acc).GetTechDataTypes())
                {
                    listOfTypes.Add(type.Key, type.Value);
                    listOfUsedAccessories.Add("T:" + type.Key, 1);
                }
            }
            // ACC mode and kind are set before GetPresetList and GetResultMatrixAcc are called;
            // CreateResultTable also reads ModeACC to print the accessory messages.
            calc.Input.Acc_Kind = acc.Type;
            calc.Input.ModeACC = true;
            calc.GetPresetList();
            calc.GetResultMatrixAcc();
            // colWidth 0 leaves the value columns at default width, except for GeneralOptions.
            CreateResultTable(section, 0, acc);
            // The inverter page adds the varipack limit diagram of its first compressor.
            if(acc.Type==enAccKind.ExtFrequInverter)
                FillLimitDiagram(section, acc.Compressors.First().CompressorType, true);
            if(PageTechData)
            {
                // One tech data page per collected type that has data, numbered by the shared
                // bookmark counter.
                foreach (KeyValuePair<string, string> type in listOfTypes)
                {
                    ComprDataResult comprData = calc.GetComprData(type.Key);
                    if (comprData != null && comprData.TechDataList.Data.Count > 0)
                        DefinePageTechData(document, type.Key, type.Key, comprData, ++techDataBookmarkIndex);
                }
                // LastViewedAccResult is switched to this accessory while the info page is built
                // and put back afterwards.
                enAccKind newViewedAccResult=calc.LastViewedAccResult;
                calc.LastViewedAccResult=acc.Type;
                DefinePageInfoText(document, acc.AccessoryType);
                calc.LastViewedAccResult=newViewedAccResult;
            }
            #endregion

            return listOfUsedAccessories;
        }

        /// <summary>
        /// Counts keys: the first occurrence of t adds 1 and each repeat increments it, so "T:A"
        /// seen three times holds 3.
        /// </summary>
        private void InsertAccessoryType(Dictionary<string, int> types, string t)
        {
            if (!types.ContainsKey(t))
                types.Add(t, 1);
            else
                types[t] += 1;
        }

        /// <summary>
        /// Maps to linearly from tomin..tomax onto pixels 91..374 of the 450 x 250 limit image. The
        /// midpoint gives 232.5, which Convert.ToInt32 rounds to the even value 232.
        /// </summary>
        public int To2X(double to, double tomin, double tomax) 
        {
            int min = 91, max = 374;
            return Convert.ToInt32(min + (to - tomin) / (tomax - tomin) * (max - min));
        }

        /// <summary>
        /// Maps tc onto pixels 222 (tcmin) to 10 (tcmax), inverted because image y grows downward;
        /// the midpoint gives 116.
        /// </summary>
        public int Tc2Y(double tc, double tcmin, double tcmax) 
        {
            int min = 10, max = 222;
            return Convert.ToInt32(max - (tc - tcmin) / (tcmax - tcmin) * (max - min));
        }

        /// <summary>
        /// LOT sheet: a portrait section with a contents entry whose bookmark is the localized
        /// title. It holds the model and refrigerant lines, the calculation messages, and one
        /// bordered table. The table has declared values per operating point, further items, a
        /// document link, contact lines and footnotes. lower5kW switches between COP and SEPR
        /// declaration and drops the Q and SEPR rows and points C and D.
        /// </summary>
        private void DefinePageLOT(Document document, LotSheetData lotData)
        {
            // Page 1
            Section section = AddSection(document, true, false);
            // The localized LOT title serves as heading, contents text and bookmark name.
            string lot = LoadString("LOT_Output");
            string id = lot;
            pages.Add(id + "\n" + lot);
            MigraDocCore.DocumentObjectModel.Paragraph p = section.AddParagraph(lot, "Heading1");
            p.AddBookmark(id);
            p.Format.SpaceAfter = "2mm";
            
            lot = lotData.lower5kW ? LoadString("LOT_COPDecl") : LoadString("LOT_SEPRDecl");
            section.AddParagraph(lot + " " + LoadString("LOT_Model") + ": " + lotData.Model, "Heading2");
            section.AddParagraph(LoadString("LOT_Refrigerant") + ": " + lotData.Refrigerant, "Heading2").Format.SpaceAfter = "2mm";
            
            // Calculation messages
            // Hint3: Bit 1=SuctionPressureLimit, Bit 2=DischargePressureLimit, Bit 4=CompressionRatio
            int messages = calc.Output.Hint3;
            bool suctionPressureLimit = ((messages & 0x01) == 0x01);
            bool dischargePressureLimit = ((messages & 0x02) == 0x02);
            bool compressionRatio = ((messages & 0x04) == 0x04);
            // The message texts are joined without separators into one paragraph.
            if (suctionPressureLimit || dischargePressureLimit || compressionRatio)
            {
                string msg = "";
                if (suctionPressureLimit)
                    msg += LoadString("Mess3_1");
                if (dischargePressureLimit)
                    msg += LoadString("Mess3_2");
                if (compressionRatio)
                    msg += LoadString("Mess3_4");
                section.AddParagraph(msg, "").Format.SpaceAfter = "2mm";
                // Blanks the value columns affected by the limits: suction limit or ratio clears
                // SeprResult[0], discharge limit or ratio clears SeprResult[1]. This changes the
                // caller's lotData.
                if (suctionPressureLimit || compressionRatio)
                    lotData.SeprResult[0] = null;
                if (dischargePressureLimit || compressionRatio)
                    lotData.SeprResult[1] = null;
            }
            // Five columns adding up to pageWidth: item text takes pageWidth - 10 cm, then symbol
            // 3 cm, two value columns of 2 cm each, and unit 3 cm.
            Table table = section.AddTable();
            table.Borders.Width = 0.25;
            // The table font is fixed to basicFont at 3 mm, independent of standardFontName.
            table.Format.Font.ApplyFont(new MigraDocCore.DocumentObjectModel.Font(basicFont, "3mm"));
            Column column = table.AddColumn(Unit.FromCentimeter(pageWidth - 10));
            column.Format.Alignment = ParagraphAlignment.Left;
            column.RightPadding = 0;
            Column column1 = table.AddColumn(Unit.FromCentimeter(3));
            column1.Format.Alignment = ParagraphAlignment.Center;
            column1.LeftPadding = 0;
            Column column2 = table.AddColumn(Unit.FromCentimeter(2));
            column2.Format.Alignment = ParagraphAlignment.Center;
            column2.LeftPadding = 0;
            Column column3 = table.AddColumn(Unit.FromCentimeter(2));
            column3.Format.Alignment = ParagraphAlignment.Center;
            column3.LeftPadding = 0;
            Column column4 = table.AddColumn(Unit.FromCentimeter(3));
            column4.Format.Alignment = ParagraphAlignment.Center;
            column4.LeftPadding = 0;

            Row row = table.AddRow();
            row.Format.Font.Bold = true;
            row.Cells[0].AddParagraph(LoadString("LOT_Item"));
            row.Cells[1].AddParagraph(LoadString("LOT_Symbol") + "*");
            row.Cells[2].AddParagraph(LoadString("GLOB_Wert"));
            row.Cells[4].AddParagraph(LoadString("LOT_Unit"));
            // The value header spans both value columns.
            row.Cells[2].MergeRight = 1;

            row = table.AddRow();
            row.Cells[0].AddParagraph(LoadString("LOT_EvapTemp")).Format.Font.Bold = true;
            row.Cells[1].AddParagraph("t");
            // Columns 2 and 3 show SeprResult[0] and SeprResult[1]; a null entry leaves its cell
            // empty.
            if (lotData.SeprResult[0] != null)
                row.Cells[2].AddParagraph(lotData.SeprResult[0].T);
            if (lotData.SeprResult[1] != null)
                row.Cells[3].AddParagraph(lotData.SeprResult[1].T);
            row.Cells[4].AddParagraph("°C");
            // Only when lower5kW is false: the Q and SEPR rows.
            if (!lotData.lower5kW)
            {
                row = table.AddRow();
                row.Cells[0].AddParagraph(LoadString("LOT_AnnElConsum")).Format.Font.Bold = true;
                row.Cells[1].AddParagraph("Q");
                if (lotData.SeprResult[0] != null)
                    row.Cells[2].AddParagraph(lotData.SeprResult[0].Q);
                if (lotData.SeprResult[1] != null)
                    row.Cells[3].AddParagraph(lotData.SeprResult[1].Q);
                row.Cells[4].AddParagraph("kWh/a");
                row = table.AddRow();
                row.Cells[0].AddParagraph(LoadString("LOT_SeasEnPerfRatio")).Format.Font.Bold = true;
                row.Cells[1].AddParagraph("SEPR");
                if (lotData.SeprResult[0] != null)
                    row.Cells[2].AddParagraph(lotData.SeprResult[0].SEPR);
                if (lotData.SeprResult[1] != null)
                    row.Cells[3].AddParagraph(lotData.SeprResult[1].SEPR);
            }

            // Points A, B and E are always added; C and D only when lower5kW is false. The index
            // selects the data entry, 0 to 4.
            AddLotTableOpPoint(table, "A", "32", lotData, 0);
            AddLotTableOpPoint(table, "B", "25", lotData, 1);
            if (!lotData.lower5kW)
            {
                AddLotTableOpPoint(table, "C", "15", lotData, 2);
                AddLotTableOpPoint(table, "D", "5", lotData, 3);
            }
            AddLotTableOpPoint(table, "E", "43", lotData, 4);

            row = table.AddRow();
            MigraDocCore.DocumentObjectModel.Paragraph p1 = row.Cells[0].AddParagraph(LoadString("LOT_OtherItems"));
            p1.Format.SpaceBefore = "3mm";
            p1.Format.SpaceAfter = "1mm";
            p1.Format.Font.Bold = true;
            row.Cells[0].MergeRight = 4;
            // Section rows span all five columns, with their outer side borders cleared.
            row.Cells[0].Borders.Left.Clear();
            row.Cells[4].Borders.Right.Clear();

            // The capacity control text spans the symbol, value and unit columns.
            row = table.AddRow();
            row.Cells[0].AddParagraph(LoadString("GLOB_LeistRegl"));
            row.Cells[1].AddParagraph(lotData.CapacityControl);
            row.Cells[1].MergeRight = 3;

            row = table.AddRow();
            row.Cells[0].AddParagraph(LoadString("GLOB_BezTemp"));
            row.Cells[1].AddParagraph(LoadString("GLOB_DewPoint"));
            row.Cells[1].MergeRight = 3;
            
            row = table.AddRow();
            // The next two rows place their value across both value columns.
            row.Cells[0].AddParagraph(LoadString("GLOB_SucTempA"));
            row.Cells[1].AddParagraph("toh");
            row.Cells[2].AddParagraph(lotData.SauggasTemp);
            row.Cells[2].MergeRight = 1;

            row = table.AddRow();
            row.Cells[0].AddParagraph(LoadString("GLOB_NetVolt"));
            row.Cells[1].AddParagraph("Net");
            row.Cells[2].AddParagraph(lotData.NetPower);
            row.Cells[2].MergeRight = 1;

            // The Cd row and its "**" footnote share one condition, so marker and note appear
            // together.
            if (!lotData.lower5kW && lotData.series != enSeries.ZC_CO2)
            {
                row = table.AddRow();
                row.Cells[0].AddParagraph(LoadString("LOT_CoeffDegradCapacUnits") + "**");
                row.Cells[1].AddParagraph("Cdc");
                row.Cells[2].AddParagraph(lotData.Cd);
                row.Cells[2].MergeRight = 1;
            }
            
            // Empty 4 mm spacer row spanning the table, with its outer side borders cleared.
            row = table.AddRow();
            row.Height = "4mm";
            row.Cells[0].MergeRight = 4;
            row.Cells[0].Borders.Left.Clear();
            row.Cells[4].Borders.Right.Clear();

            // Gray italic row with the hyperlink to the additional document; the link text shows
            // ad in upper case.
            row = table.AddRow();
            row.Shading.Color = Colors.LightGray;
            row.Format.SpaceBefore = "1mm";
            row.Format.SpaceAfter = "1mm";
            row.Cells[0].Format.Font.Italic = true;
            row.Cells[0].MergeRight = 4;
            MigraDocCore.DocumentObjectModel.Paragraph paragraph9 = row.Cells[0].AddParagraph(LoadString("LOT_AddDocument") + ": ");
            string ad = "ac-001";
            Hyperlink link2 = paragraph9.AddHyperlink("https://www.tordalio.example/websoftware/Download.aspx?lng=de&cnt=de&unt=si&doc=" + ad + "&utm_source=TordalioSW&utm_campaign=pdf&utm_medium=Verweis", HyperlinkType.Web);
            link2.AddText(LoadString("LOT_ConfDecl") + " " + ad.ToUpper());
            link2.Font.Color = Colors.Blue;
            
            row = table.AddRow();
            MigraDocCore.DocumentObjectModel.Paragraph paragraph10 = row.Cells[0].AddParagraph(LoadString("LOT_ContactDetails") + ":");
            paragraph10.Format.SpaceBefore = "3mm";
            paragraph10.Format.SpaceAfter = "1mm";
            paragraph10.Format.Font.Bold = true;
            row.Cells[0].MergeRight = 4;
            row.Cells[0].Borders.Left.Clear();
            row.Cells[4].Borders.Right.Clear();

            row = table.AddRow();
            row.Cells[0].AddParagraph("TORDALIO Example Company");
            row.Cells[0].AddParagraph("Example Street 1");
            row.Cells[0].AddParagraph("12345 Example City");
            row.Cells[0].AddParagraph("Deutschland");
            row.Cells[0].AddParagraph("Tel +00 (0) 00 00 000-0");
            row.Cells[0].AddParagraph("Fax +00 (0) 00 00 000-1");
            row.Cells[0].AddParagraph("E-Mail: info@tordalio.example");
            row.Cells[0].AddParagraph("Internet: www.tordalio.example");
            row.Cells[0].MergeRight = 4;

            row = table.AddRow();
            row.Height = "4mm";
            row.Cells[0].MergeRight = 4;
            row.Cells[0].Borders.Left.Clear();
            row.Cells[4].Borders.Right.Clear();

            // Gray italic footnote row: the symbol note always, the second note under the Cd
            // condition.
            row = table.AddRow();
            row.Shading.Color = Colors.LightGray;
            row.Format.SpaceBefore = "1mm";
            row.Format.SpaceAfter = "1mm";
            row.Cells[0].Format.Font.Italic = true;
            row.Cells[0].AddParagraph("* " + LoadString("LOT_NoteSymbols"));
            if (!lotData.lower5kW && lotData.series != enSeries.ZC_CO2)
            {
                row.Cells[0].AddParagraph("** " + LoadString("LOT_FooterNote"));
            }
            row.Cells[0].MergeRight = 4;
        }

        /// <summary>
        /// Adds a heading row and the P, D and COP rows for one operating point, with the point
        /// letter as subscript. Indexes 0 and 4 use the full-load header, others part-load; only
        /// index 0 uses the rated labels. &amp;&amp; binds tighter than ||, so the note appears for
        /// E always and for B only when lower5kW.
        /// </summary>
        private void AddLotTableOpPoint(Table table, string point, string temp, LotSheetData lotData, int index)
        {
            string paramHeader;
            switch (index)
            {
                case 0:
                case 4:
                    paramHeader = LoadString("LOT_ParamTitleFullLoad");
                    break;
                default:
                    paramHeader = LoadString("LOT_ParamTitlePartLoad");
                    break;
            }
            string coolingCapacityDesc = index == 0 ? LoadString("LOT_RatedCoolCap") : LoadString("LOT_DeclaredCoolCap");
            string powerInputDesc = index == 0 ? LoadString("LOT_RatedPowerInp") : LoadString("LOT_DeclaredPowerInp");
            string copDesc = index == 0 ? LoadString("LOT_RatedCOP") : LoadString("LOT_DeclaredCOP");
            string note = (lotData.lower5kW && point == "B" || point == "E") ? "(" + LoadString("LOT_forInformation") + ")" : "";

            Row row = table.AddRow();
            // Heading: localized point label, letter, colon, load header, temperature with degree
            // sign, and the note.
            MigraDocCore.DocumentObjectModel.Paragraph paragraph = row.Cells[0].AddParagraph(string.Format(LoadString("Opt_Point") + " {0}: {1} {2}°C {3}", point, paramHeader, temp, note));
            paragraph.Format.SpaceBefore = "3mm";
            paragraph.Format.SpaceAfter = "1mm";
            paragraph.Format.Font.Bold = true;
            row.Cells[0].MergeRight = 4;
            row.Cells[0].Borders.Left.Clear();
            row.Cells[4].Borders.Right.Clear();

            row = table.AddRow();
            row.Cells[0].AddParagraph(coolingCapacityDesc);
            // The point letter is set as subscript through the TableStdSub style.
            row.Cells[1].AddParagraph("P").AddFormattedText(point, "TableStdSub");
            if (lotData.SeprResult[0] != null)
                row.Cells[2].AddParagraph(lotData.SeprResult[0].Data[index].P);
            if (lotData.SeprResult[1] != null)
                row.Cells[3].AddParagraph(lotData.SeprResult[1].Data[index].P);
            row.Cells[4].AddParagraph("kW");
            
            row = table.AddRow();
            row.Cells[0].AddParagraph(powerInputDesc);
            row.Cells[1].AddParagraph("D").AddFormattedText(point, "TableStdSub");
            if (lotData.SeprResult[0] != null)
                row.Cells[2].AddParagraph(lotData.SeprResult[0].Data[index].D);
            if (lotData.SeprResult[1] != null)
                row.Cells[3].AddParagraph(lotData.SeprResult[1].Data[index].D);
            row.Cells[4].AddParagraph("kW");
            
            // The COP row is bold and has no unit cell.
            row = table.AddRow();
            row.Format.Font.Bold = true;
            row.Cells[0].AddParagraph(copDesc);
            row.Cells[1].AddParagraph("COP").AddFormattedText(point, "TableStdSub");
            if (lotData.SeprResult[0] != null)
                row.Cells[2].AddParagraph(lotData.SeprResult[0].Data[index].COP);
            if (lotData.SeprResult[1] != null)
                row.Cells[3].AddParagraph(lotData.SeprResult[1].Data[index].COP);
        }

        #region "ResourceFree"
        /// <summary>
        /// Deletes the temporary images; calc and the documents are left alone.
        /// </summary>
        public void Dispose()
        {
            FreeResources();
        }
        #endregion

        /// <summary>
        /// Orientation of the last header built, compared by DefineHeaderFooter against each new
        /// section.
        /// </summary>
        private enum HeaderMode
        {
            Undefined,
            Portrait,
            Landscape
        }
    }
}
