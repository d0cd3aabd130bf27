/*
 * Turns calculation results and query parameters into PNG images, each returned as a
 * FileStreamResult with content type image/png. It covers annotated schema pictures, limit
 * diagrams, CO2 pressure/enthalpy and T/h heat recovery diagrams, legend swatches, the CO2 schema,
 * EER/COP diagrams and a limit tooltip text. A limit diagram is built from a serialized .diagram
 * file or a prebuilt 450x250 picture. When a click position is supplied, WindowToDiagramX/Y
 * convert it to diagram units, and OnSetPointChanged writes it into the calculation input and the
 * session before the diagram is drawn again. Each requested file name is joined under
 * GlobalOptions.PathToImagesDirectory and checked with IsInsideFolder before it is read. Every
 * image leaves through the same steps: white is made transparent, the bitmap is saved as PNG into
 * a MemoryStream, and the stream is rewound; some failures yield an image carrying a status text,
 * and others yield an empty stream.
 */
using GalreVel;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using DRATAREN.Utils;
using Tordalio;
using Microsoft.ApplicationInsights;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Web;

namespace DRATAREN.Services
{
    /// <summary>
    /// Keeps only the two injected services, so every request creates and disposes its own bitmaps
    /// and leaves no drawing state behind.
    /// </summary>
    public class DiagramService : IDiagramService
    {
        /// <summary>
        /// Used only by OnSetPointChanged, which stores the changed calculation input under the
        /// session key "CalcInput".
        /// </summary>
        private readonly ISessionService _sessionService;
        /// <summary>
        /// Records exceptions caught while drawing the limit diagram and while encoding its PNG.
        /// </summary>
        private readonly TelemetryClient _telemetryClient;

        /// <summary>
        /// Both dependencies come from the caller as they are; the constructor does no null checks.
        /// </summary>
        public DiagramService(ISessionService sessionService, TelemetryClient telemetryClient)
        {
            _sessionService = sessionService;
            _telemetryClient = telemetryClient;
        }
        //get schema
        public FileStreamResult GenerateSchema(CalculationBase calc, string theme, string type, string? fileName)
        {
            // When the calculation provides no schema drawing data, the method stops here with a
            // zero-length stream that is still labelled image/png; sddr is only tested for null.
            SchemaDrawingDataResult? sddr = calc.GetSchemaDrawingData();
            if (sddr == null) {
                return new FileStreamResult(new MemoryStream(), "image/png");
            }

            // Stays empty unless a usable picture is found; an empty value later selects the blank
            // 400x220 canvas.
            string sFile = string.Empty;
            if (!string.IsNullOrEmpty(fileName)) {
                // Built by string concatenation rather than Path.Combine, so for example fileName
                // "pump" becomes the images directory followed by schema/400x240/pump.png; the
                // directory value needs its trailing separator for this to land inside it.
                sFile = GlobalOptions.PathToImagesDirectory + @"schema/400x240/" + fileName + ".png";

                // A name that resolves outside schema/400x240, such as "../x", or a file that does
                // not exist, clears sFile, so the caller gets a blank image instead of an error.
                if (!IsInsideFolder(GlobalOptions.PathToImagesDirectory + @"schema/400x240/", sFile) || !System.IO.File.Exists(sFile)) {
                    sFile = string.Empty;
                }
            }

            // The type argument is Base64 text for annotations in the form "x;y;text" joined by
            // '|'; for example "10;20;5 kW|30;40;A" decodes to two labels. Decoded text that is
            // empty leaves aStrAnno null, and no labels are drawn.
            string strAnno = Helpers.Base64Decode(type);
            string[]? aStrAnno = null;
            if (!string.IsNullOrEmpty(strAnno)) {
                aStrAnno = strAnno.Split('|');
            }

            Bitmap bmp;
            int imgheight = 220;
            int imgwidth = 400;

            // Only the exact value "light" gives a white label box with black text; any other
            // theme, null included, gives a black box with white text.
            Brush bgWhite = theme == "light" ? Brushes.White : Brushes.Black;
            Brush fontColor = theme == "light" ? Brushes.Black : Brushes.White;

            if (!string.IsNullOrEmpty(sFile)) {
                // The annotations are painted straight onto the loaded schema picture, so the
                // picture's own size decides the output size, not the 400x220 defaults.
                bmp = new Bitmap(sFile);

                Graphics objGraphics = Graphics.FromImage(bmp);
                Font drawFont = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Regular, GraphicsUnit.Pixel);
                objGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                objGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                if (aStrAnno != null) {
                    string[] aAnno;
                    string sAnno;
                    int x, y;

                    foreach (string s in aStrAnno) {
                        aAnno = s.Split(';');
                        // Each entry must have at least three ';' parts, and the first two must be
                        // integers. Otherwise Convert.ToInt32 or the index throws, and because
                        // this method has no catch the exception reaches the caller.
                        x = Convert.ToInt32(aAnno[0]);
                        y = Convert.ToInt32(aAnno[1]);
                        sAnno = aAnno[2];

                        // The text is measured first so that a filled box of exactly that size can
                        // go behind it, keeping the label readable over the schema lines.
                        SizeF sizeOfText = objGraphics.MeasureString(sAnno, drawFont);
                        objGraphics.FillRectangle(bgWhite, x, y, sizeOfText.Width, sizeOfText.Height);
                        objGraphics.DrawString(sAnno, drawFont, fontColor, new PointF(x, y));
                    }
                }

                objGraphics.Flush();
            }
            else {
                bmp = new Bitmap(imgwidth, imgheight);
            }

            MemoryStream memStream = new MemoryStream();
            // Runs after the labels are drawn, so in the "light" theme the white label boxes turn
            // transparent along with the picture's white background.
            bmp.MakeTransparent(System.Drawing.Color.White);
            bmp.Save(memStream, ImageFormat.Png);
            // The bitmap is disposed once its bytes are in the stream; the position is then reset
            // to 0 so the result streams from the start rather than from the end of the written
            // data.
            bmp.Dispose();
            memStream.Position = 0;
            return new FileStreamResult(memStream, "image/png");
        }

        //get limit diagram
        public async Task<FileStreamResult> GenerateLimitDiagram(UILogicBase uiLogic, Dictionary<string, string> allParams, List<LimitDto> limitDtos)
        {
            // Dispatches on the "t" parameter: "li" gives a limit diagram, "ph" a
            // pressure/enthalpy diagram and "hr" a T/h heat recovery diagram. Any other value, or
            // any exception caught by the outer handler, ends in the empty PNG at the bottom.
            CalculationBase calc = uiLogic.Calculation;

            try {
                // Shared by all three branches. Only the "li" branch sets it to false, and the
                // "ph" and "hr" branches draw only while it is still true.
                var ok = true;
                // FirstOrDefault on the dictionary yields a default pair for a missing key, so
                // par_t and the other parameters read this way are null when absent.
                var par_t = allParams.FirstOrDefault(x => x.Key == "t").Value;
                var par_co2step = allParams.FirstOrDefault(x => x.Key == "co2step").Value;
                // Selects the limit entry whose CO2step, as a string, equals the "co2step"
                // parameter. It is null when limitDtos is null or nothing matches, and in that
                // case the limit restrictions further down are left untouched.
                var calcInputCo2Step = limitDtos?.FirstOrDefault(x => x.CO2step.ToString() == par_co2step);

                if (par_t == "li")   //get limit diagram
                {
                    // Fallback canvas. It stays blank unless one of the drawing paths below
                    // replaces it, and any error text is written onto it.
                    Bitmap bmp = new Bitmap(450, 250);

                    var par_f = allParams.FirstOrDefault(x => x.Key == "f").Value;

                    #region Ermittlung der Bilder, Parameter

                    string sFileDiag = string.Empty;
                    string sFilePic = string.Empty;
                    string sFileStyle = string.Empty;
                    string error_text = "";

                    // A null "f" value also passes this test. Concatenating null with ".diagram"
                    // gives ".diagram", so the path then points at a file with that bare name in
                    // the limits folder.
                    if (par_f != "") {
                        sFileDiag = Path.Combine(GlobalOptions.PathToImagesDirectory, "limits");
                        sFileStyle = Path.Combine(sFileDiag, "LimitEditor.style");
                        sFileDiag = Path.Combine(sFileDiag, par_f + ".diagram");

                        sFilePic = Path.Combine(GlobalOptions.PathToImagesDirectory, "limits");
                        sFilePic = Path.Combine(sFilePic, "450x250");
                        sFilePic = Path.Combine(sFilePic, par_f + ".png");

                        string limitsFolder = Path.Combine(GlobalOptions.PathToImagesDirectory, "limits");
                        // Both the .diagram path and the 450x250 .png path must resolve inside
                        // their folders. If either does not, both are cleared and the error text
                        // is set.
                        if (!IsInsideFolder(limitsFolder, sFileDiag) || !IsInsideFolder(Path.Combine(limitsFolder, "450x250"), sFilePic)) {
                            sFileDiag = string.Empty;
                            sFilePic = string.Empty;
                            error_text = "Incorrect parameter format";
                            ok = false;
                        }
                    }
                    else {
                        error_text = "Parameter missing";
                        ok = false;
                    }

                    #endregion

                    #region Ermittlung der Parameter

                    // Placeholders only; the parsing below replaces them or leaves ok false.
                    int imgwidth = 100;
                    int imgheight = 100;
                    float tomin = 0; float tomax = 0; float tcmin = 0; float tcmax = 0;
                    double to1 = 0; double tc1 = 0;
                    string sno = "";
                    List<double> pntx = new List<double>();
                    List<double> pnty = new List<double>();
                    
                    try {
                        string par_w = allParams.FirstOrDefault(x => x.Key == "w").Value;
                        // Accepted ranges: width and height 1..999; tomin -100..200; tomax at
                        // least -100, below 10000 and not below tomin; tcmin -100..10000; tcmax
                        // -100..10000 and not below tcmin. From the height onward each check is
                        // chained onto ok, so the first failure keeps it false. For example w=450,
                        // h=250, tomin=-40, tomax=20 passes, while tomin=-40 with tomax=-50 fails.
                        ok = Int32.TryParse(par_w, out imgwidth) && imgwidth > 0 && imgwidth < 1000;
                        par_w = allParams.FirstOrDefault(x => x.Key == "h").Value;
                        ok = ok && Int32.TryParse(par_w, out imgheight) && imgheight > 0 && imgheight < 1000;
                        par_w = allParams.FirstOrDefault(x => x.Key == "tomin").Value;
                        ok = ok && float.TryParse(par_w, out tomin) && tomin >= -100 && tomin <= 200;
                        par_w = allParams.FirstOrDefault(x => x.Key == "tomax").Value;
                        ok = ok && float.TryParse(par_w, out tomax) && tomax >= -100 && tomax < 10000 && tomin <= tomax;
                        par_w = allParams.FirstOrDefault(x => x.Key == "tcmin").Value;
                        ok = ok && float.TryParse(par_w, out tcmin) && tcmin >= -100 && tcmin <= 10000;
                        par_w = allParams.FirstOrDefault(x => x.Key == "tcmax").Value;
                        ok = ok && float.TryParse(par_w, out tcmax) && tcmax >= -100 && tcmax <= 10000 && tcmin <= tcmax;

                        if (ok) {
                            // PAR, EER and ACP modes read NumbOfOpPoints pairs named "to0"/"tc0",
                            // "to1"/"tc1" and so on; other modes read only the first pair.
                            int nr = calc.Input.ModePAR || calc.Input.ModeEER || calc.Input.ModeACP ? calc.Input.NumbOfOpPoints : 1;
                            for (int i = 0; i < nr; i++) {
                                par_w = allParams.FirstOrDefault(x => x.Key == "to" + i).Value;
                                // A missing or unparsable value becomes 9999. That fails the range
                                // test just below, so the pair is skipped. For example to0=-10,
                                // tc0=45 is kept, but a missing to1 drops pair 1.
                                if (!double.TryParse(par_w, out to1)) {
                                    to1 = 9999;
                                }
                                par_w = allParams.FirstOrDefault(x => x.Key == "tc" + i).Value;
                                if (!double.TryParse(par_w, out tc1)) {
                                    tc1 = 9999;
                                }
                                // Only pairs with to below 2000 and tc below 5000 are kept. pntx
                                // and pnty always grow together, so they keep the same length.
                                if (to1 < 2000 && tc1 < 5000) {
                                    pntx.Add(to1);
                                    pnty.Add(tc1);
                                }
                            }
                        }
                        
                        par_w = allParams.FirstOrDefault(x => x.Key == "no").Value;
                        sno = par_w;
                    }
                    catch {
                        ok = false;
                        error_text = "Incorrect parameter format";
                    }
                    #endregion

                    if (ok) {
                        //check if diagram can be generated on target
                        if (System.IO.File.Exists(sFileDiag)) {
                            try {
                                // open diagram file
                                using (FileStream file = new FileStream(sFileDiag, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                                    var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                                    // The cast uses 'as', so a file holding some other type yields
                                    // null. In that case nothing is drawn, ok stays true, and the
                                    // blank 450x250 canvas is returned with no message.
                                    var data = formatter.Deserialize(file) as GalreVel.LimitData;
                                    if (data != null) {
                                        // Works on a deep clone of the global settings, because
                                        // the marker visibility, positions and set point flag
                                        // changed below are request specific and must not leak
                                        // into GlobalOptions.LimitDiagramSettings.
                                        LimitDiagramSettings diagram = Tordalio.Utils.DeepClone<LimitDiagramSettings>(GlobalOptions.LimitDiagramSettings);

                                        try {
                                            // set default styles
                                            data.SetDefaultStyles(diagram);

                                            // set operation points
                                            int actualOpPointCount = pntx.Count < pnty.Count ? pntx.Count : pnty.Count;
                                            for (int i = 0; i < diagram.Marker.Count; i++) {
                                                if (i < actualOpPointCount) {
                                                    diagram.Marker[i].Show = true;
                                                    diagram.Marker[i].Position = new PointF((float)pntx[i], (float)pnty[i]);
                                                }
                                                else {
                                                    diagram.Marker[i].Show = false;
                                                }
                                            }

                                            //set plot point
                                            string x = allParams.FirstOrDefault(x => x.Key == "x").Value;
                                            string y = allParams.FirstOrDefault(x => x.Key == "y").Value;
                                            // A click position is handled only when both "x" and
                                            // "y" are non-empty; these are pixel positions in the
                                            // drawn image, not diagram units.
                                            bool ok2 = !string.IsNullOrEmpty(x) && !string.IsNullOrEmpty(y);

                                            // create virtual diagram
                                            VirtualLimitDiagram virtualDiagram = new VirtualLimitDiagram(diagram);
                                            // The first drawing has no set point and a zoom of 1,
                                            // so the image matches the raw diagram.
                                            virtualDiagram.Settings.ShowSetPoint = false;
                                            virtualDiagram.Settings.ZoomFactor = 1.0f;

                                            // set limit restrictions
                                            if (calcInputCo2Step?.Limits != null && calcInputCo2Step.LimitsNo >= 0) {
                                                var currLimit = calcInputCo2Step.Limits.Data[calcInputCo2Step.LimitsNo];
                                                virtualDiagram.LimitRestriction.Clear();
                                                if (currLimit.LimitRestrictions != null) {
                                                    foreach (var pair in currLimit.LimitRestrictions) {
                                                        virtualDiagram.LimitRestriction[pair.Key] = pair.Value;
                                                    }
                                                }
                                            }

                                            // create limit diagram
                                            bmp = virtualDiagram.Draw(data, imgwidth, imgheight);

                                            // Modules listed in
                                            // LimitConstants.SpecialDiagramModules never take a
                                            // click, even when x and y are given.
                                            if (ok2 && !LimitConstants.SpecialDiagramModules.Contains(calc.Input.ModulID)) {
                                                    // get new limit diagram data
                                                    LimitsDrawingDataResult? currLimit = calc.GetLimitsDrawingData(calc.Input.TechData_SelectedType);

                                                    // update ui options
                                                    UpdateLimitDiagramOpPoints(currLimit, diagram, data, calc);

                                                    // convert window to diagram coordinates
                                                    data.SetPointX = WindowToDiagramX(float.Parse(x), data, virtualDiagram);
                                                    data.SetPointY = WindowToDiagramY(float.Parse(y), data, virtualDiagram);

                                                    // Takes effect only when UpdateLimitDiagramOpPoints
                                                    // turned on ShowSetPoint, which it does for a single
                                                    // operating point. In that case the input is changed
                                                    // and saved to the session before the second
                                                    // drawing.
                                                    await OnSetPointChanged(diagram, data, uiLogic);

                                                    // draw limit diagram with set point and return image
                                                    bmp = virtualDiagram.Draw(data, imgwidth, imgheight);
                                            }
                                        }
                                        catch (Exception ex) {
                                            ok = false;
                                            error_text = "Limit diagram creation error [ " + par_f + " ]";
                                            _telemetryClient.TrackException(ex);
                                        }
                                    }
                                    file.Close();
                                }
                            }
                            catch {
                                ok = false;
                                error_text = "Limit diagram creation error [ " + par_f + " ]";
                            }
                        }
                        else if (System.IO.File.Exists(sFilePic))    //get picture and draw running point
                        {
                            try {
                                // In this path only the first point is drawn, and only when it
                                // lies inside the tomin..tomax and tcmin..tcmax window. With no
                                // points, the pntx[0] access throws and the catch below sets the
                                // error text.
                                bmp = new Bitmap(sFilePic);
                                if (pntx[0] >= tomin && pntx[0] <= tomax && pnty[0] >= tcmin && pnty[0] <= tcmax) {
                                    int xVec = To2X(pntx[0], tomin, tomax);
                                    int yVec = Tc2Y(pnty[0], tcmin, tcmax);
                                    using (Graphics gr = Graphics.FromImage(bmp)) {
                                        gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                                        gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                                        int w = 10; int h = w;
                                        // A 10x10 rectangle is shifted by -5,-5, so the red dot is
                                        // centred on the point given by To2X/Tc2Y.
                                        RectangleF ellipseRect = new Rectangle(xVec, yVec, w, h);
                                        ellipseRect.Offset(-w / 2, -h / 2);
                                        gr.FillEllipse(new SolidBrush(Color.Red), ellipseRect);
                                    }
                                }
                            }
                            catch {
                                ok = false;
                                error_text = "Limit diagram creation error [ " + par_f + " ]";
                            }
                        }
                        else {
                            ok = false;
                            error_text = "Limit diagram not available [ " + par_f + " ]";
                        }
                    }

                    #region Output of error/warn icon

                    // The message is drawn at (10,10) on whatever bitmap is current: silver text
                    // on a white box sized to the text.
                    if (!ok) {
                        Graphics objGraphics = Graphics.FromImage(bmp);

                        Font drawFont = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Regular, GraphicsUnit.Pixel);
                        objGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        objGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                        SizeF sizeOfText = objGraphics.MeasureString(error_text, drawFont);
                        objGraphics.FillRectangle(Brushes.White, 10, 10, sizeOfText.Width, sizeOfText.Height);
                        objGraphics.DrawString(error_text, drawFont, Brushes.Silver, new PointF(10, 10));

                        objGraphics.Flush();
                    }

                    #endregion
                    // If encoding fails, the exception goes to telemetry. Execution then falls
                    // through to the "ph" and "hr" tests, which do not match "li", and finally to
                    // the empty PNG.
                    try {
                        MemoryStream ms = new MemoryStream();
                        bmp.MakeTransparent(System.Drawing.Color.White);
                        bmp.Save(ms, ImageFormat.Png);
                        bmp.Dispose();
                        ms.Position = 0;
                        return new FileStreamResult(ms, "image/png");
                    }
                    catch (Exception ex) {
                        _telemetryClient.TrackException(ex);
                    }
                }

                //get pressure/enthalpy diagram
                if (par_t == "ph") {
                    // init default image
                    int imgwidth = 600;
                    // A blank 600x400 image is returned when the calculation is not a CO2 module.
                    int imgheight = 400;
                    Bitmap bmp = new Bitmap(imgwidth, imgheight);
                    string errorText = "";

                    // Only calculations whose InheritedModule is CO2 are drawn, which is what
                    // makes the cast to CalculationCO2 valid.
                    if (ok && calc.InheritedModule == enModulID.CO2) {
                        var co2Calc = (CalculationCO2)calc;

                        // init inputs
                        var co2SaturatedData = new object[0, 0];
                        // Empty arrays are the defaults, so the diagram is still drawn, without
                        // data curves, when Co2BoosterDesignRes is null.
                        var co2OilData = new object[0, 0];
                        var co2RefData = new object[0, 0];
                        object[,]? ejectorData = null;

                        if (co2Calc.Output.Co2BoosterDesignRes != null) {
                            // The entries o_Data[2], o_Data[1] and o_Data[0] feed the saturated,
                            // oil and ref arrays in that order. The ejector data stays null unless
                            // o_EjectorData is present.
                            co2SaturatedData = co2Calc.Output.Co2BoosterDesignRes.CreateDrawableData(co2Calc.Output.Co2BoosterDesignRes.o_Data[2].SP);
                            co2OilData = co2Calc.Output.Co2BoosterDesignRes.CreateDrawableData(co2Calc.Output.Co2BoosterDesignRes.o_Data[1].SP);
                            co2RefData = co2Calc.Output.Co2BoosterDesignRes.CreateDrawableData(co2Calc.Output.Co2BoosterDesignRes.o_Data[0].SP);
                            ejectorData = co2Calc.Output.Co2BoosterDesignRes.o_EjectorData != null ? co2Calc.Output.Co2BoosterDesignRes.CreateDrawableData(co2Calc.Output.Co2BoosterDesignRes.o_EjectorData.SP) : null;
                        }

                        // create diagram settings
                        var diagram = new PHDiagram(co2Calc.Input.Flags_IPUnits, co2Calc.Input.CO2EjectorEnabled);
                        // The three font sizes are fixed at 10 for this 600x400 output. The axis
                        // legends are taken from the user's "FCO2_enthalpy" and "FCO2_pressure"
                        // tokens.
                        diagram.ScaleFontSize = 10;
                        diagram.LegendFontSize = 10;
                        diagram.OpPointFontSize = 10;
                        diagram.LegendX = co2Calc.User.GetToken("FCO2_enthalpy");
                        diagram.LegendY = co2Calc.User.GetToken("FCO2_pressure");

                        // The arguments go in the order oil, ref, saturated, ejector, which
                        // differs from the order in which they were built above.
                        bmp = diagram.Draw(imgwidth, imgheight, co2OilData, co2RefData, co2SaturatedData, ejectorData);
                    }

                    #region Output of error/warn icon

                    if (!ok) {
                        Graphics objGraphics = Graphics.FromImage(bmp);

                        Font drawFont = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Regular, GraphicsUnit.Pixel);
                        objGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        objGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                        SizeF sizeOfText = objGraphics.MeasureString(errorText, drawFont);
                        objGraphics.FillRectangle(Brushes.White, 10, 10, sizeOfText.Width, sizeOfText.Height);
                        objGraphics.DrawString(errorText, drawFont, Brushes.Silver, new PointF(10, 10));

                        objGraphics.Flush();
                    }

                    #endregion
                    // An encoding failure here is ignored, and the request ends in the empty PNG
                    // at the bottom.
                    try {
                        MemoryStream ms = new MemoryStream();
                        bmp.MakeTransparent(System.Drawing.Color.White);
                        bmp.Save(ms, ImageFormat.Png);
                        bmp.Dispose();
                        ms.Position = 0;
                        return new FileStreamResult(ms, "image/png");
                    }
                    catch {
                    }
                }

                //get T/h diagram
                if (par_t == "hr") {
                    // init default image
                    int imgwidth = 600;
                    // Same blank 600x400 fallback as the pressure/enthalpy branch, returned when
                    // the module is not CO2 or heat recovery 0 is off.
                    int imgheight = 400;
                    Bitmap bmp = new Bitmap(imgwidth, imgheight);
                    string errorText = "";

                    if (ok && calc.InheritedModule == enModulID.CO2) {
                        var co2Calc = (CalculationCO2)calc;

                        // Heat recovery index 0 must be enabled. Otherwise nothing is drawn and
                        // the blank image is returned.
                        if (co2Calc.Input.GetCo2HeatRecovery(0)) {
                            // init inputs
                            PointF[] watercold = new PointF[0];
                            PointF[] watercold_hs = new PointF[0];
                            PointF[] watercond = new PointF[0];
                            PointF[] watercond_hs = new PointF[0];
                            PointF[] water02 = new PointF[0];
                            PointF[] water02_hs = new PointF[0];

                            // Curves are built only when both the booster design result and the
                            // heat recovery result exist. Index 0 is always read; indices 1 and 2
                            // are read only when enabled. For each index, GetThCurve is called
                            // once with false and once with true.
                            if (co2Calc.Output.Co2BoosterDesignRes != null && co2Calc.Output.Co2HeatRecoveryRes != null) {
                                watercold = HeatRecovery_Design.GetThCurve(co2Calc.Output.Co2HeatRecoveryRes, 0, false);
                                watercond = HeatRecovery_Design.GetThCurve(co2Calc.Output.Co2HeatRecoveryRes, 0, true);
                                if (co2Calc.Input.GetCo2HeatRecovery(1)) {
                                    watercold_hs = HeatRecovery_Design.GetThCurve(co2Calc.Output.Co2HeatRecoveryRes, 1, false);
                                    watercond_hs = HeatRecovery_Design.GetThCurve(co2Calc.Output.Co2HeatRecoveryRes, 1, true);
                                }
                                if (co2Calc.Input.GetCo2HeatRecovery(2)) {
                                    water02 = HeatRecovery_Design.GetThCurve(co2Calc.Output.Co2HeatRecoveryRes, 2, false);
                                    water02_hs = HeatRecovery_Design.GetThCurve(co2Calc.Output.Co2HeatRecoveryRes, 2, true);
                                }
                            }

                            // create diagram settings
                            var diagram = new THDiagram(co2Calc.Input.Flags_IPUnits);
                            diagram.LegendX = co2Calc.User.GetToken("FCO2_enthalpy");
                            diagram.LegendY = co2Calc.User.GetToken("FCO2_temperature");

                            // The water arrays go in the order cold, cold_hs, 02, cond, cond_hs,
                            // 02_hs. Arrays for disabled indices stay empty.
                            bmp = diagram.Draw(imgwidth, imgheight, watercold, watercold_hs, water02, watercond, watercond_hs, water02_hs);
                        }
                    }

                    #region Output of error/warn icon

                    if (!ok) {
                        Graphics objGraphics = Graphics.FromImage(bmp);

                        Font drawFont = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Regular, GraphicsUnit.Pixel);
                        objGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        objGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                        SizeF sizeOfText = objGraphics.MeasureString(errorText, drawFont);
                        objGraphics.FillRectangle(Brushes.White, 10, 10, sizeOfText.Width, sizeOfText.Height);
                        objGraphics.DrawString(errorText, drawFont, Brushes.Silver, new PointF(10, 10));

                        objGraphics.Flush();
                    }

                    #endregion
                    try {
                        MemoryStream ms = new MemoryStream();
                        bmp.MakeTransparent(System.Drawing.Color.White);
                        bmp.Save(ms, ImageFormat.Png);
                        bmp.Dispose();
                        ms.Position = 0;
                        return new FileStreamResult(ms, "image/png");
                    }
                    catch {
                    }
                }

            }
            catch (Exception ex) {
                // Any exception not handled inside a branch is written to the log with its message
                // and stack trace, and the caller then gets the empty PNG.
                GlobalOptions.WriteLog("limits.ashx.cs:ProcessRequest ", ex.Message, "\r\n" + ex.StackTrace);
            }

            // Zero-length fallback that is still labelled image/png.
            return new FileStreamResult(new MemoryStream(), "image/png");
        }

        //get legend from limit diagram
        public FileStreamResult GetLimitDiagramLegendImg(Dictionary<string, string> allParams)
        {
            // Only t="le" produces a legend; any other value returns the empty stream.
            var par_t = allParams.FirstOrDefault(x => x.Key == "t").Value;

            if (par_t == "le") {
                try {
                    Bitmap bmp = null;
                    //legend color
                    var par_c = allParams.FirstOrDefault(x => x.Key == "bkc").Value;
                    // Gainsboro is used unless "bkc" parses as an int. Color.FromArgb(int) reads
                    // that int as packed ARGB; for example -16776961 (0xFF0000FF) gives opaque
                    // blue.
                    Color bkcolor = Color.Gainsboro;
                    if (int.TryParse(par_c, out int rgb)) {
                        bkcolor = Color.FromArgb(rgb);
                    }
                    //legend number
                    var par_no = allParams.FirstOrDefault(x => x.Key == "k").Value;
                    // The value of "k" carries two numbers: the thousands part and the remainder.
                    // For example 12003 passes 12 and 3 to DrawLegend, drawn as a 32x20 swatch.
                    // Zero, a negative value or text that is not a number gives a blank 32x20
                    // image.
                    if (int.TryParse(par_no, out int nr) && nr > 0) {
                        string sFile = Path.Combine(GlobalOptions.PathToImagesDirectory, "limits");
                        string sFileStyle = Path.Combine(sFile, "LimitEditor.style");
                        // The global settings object is used directly here, without the clone
                        // taken for the limit diagram, because the legend is only drawn from it.
                        LimitDiagramSettings diagram = GlobalOptions.LimitDiagramSettings;
                        bmp = diagram.Style.DrawLegend(bkcolor, nr / 1000, nr % 1000, 32, 20);
                    }
                    else {
                        bmp = new Bitmap(32, 20);
                    }
                    var ms = new MemoryStream();
                    bmp.MakeTransparent(System.Drawing.Color.White);
                    bmp.Save(ms, ImageFormat.Png);
                    bmp.Dispose();
                    ms.Position = 0;
                    return new FileStreamResult(ms, "image/png");
                }
                catch {
                }
            }
            return new FileStreamResult(new MemoryStream(), "image/png");
        }

        /// <summary>
        /// Returns one line for each legend whose regions contain the given point, then a last line
        /// with the point in diagram units, such as "-10 / 45". An empty string is returned when
        /// the diagram name leaves the limits folder. This method has no catch, so errors from the
        /// limit data or the file reach the caller.
        /// </summary>
        public string GetLimitToolTip(CalculationBase calc, string diagramName, float pointX, float pointY)
        {
            StringBuilder sb = new StringBuilder();

            //create file path
            string filePath = Path.Combine(Path.Combine(GlobalOptions.PathToImagesDirectory, "limits"), diagramName + ".diagram");
            if (!IsInsideFolder(Path.Combine(GlobalOptions.PathToImagesDirectory, "limits"), filePath)) {
                return sb.ToString();
            }

            // get new limit diagram data
            LimitsDrawingDataResult? limitDataResult = calc.GetLimitsDrawingData(calc.Input.TechData_SelectedType);
            // Uses the LegendList of the first drawing data entry. When that list is null, no
            // region test runs and not even the coordinate line is appended.
            Dictionary<int, string> legendList = limitDataResult.Data.FirstOrDefault().LegendList;

            // open diagram file
            using (FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                var data = formatter.Deserialize(file) as GalreVel.LimitData;

                if (data != null && legendList != null) {
                    // set default styles
                    LimitDiagramSettings diagram = GlobalOptions.LimitDiagramSettings;

                    // create virtual diagram
                    VirtualLimitDiagram virtualDiagram = new VirtualLimitDiagram(diagram);

                    // create limit diagram
                    virtualDiagram.Draw(data, limitDataResult.Width, limitDataResult.Height);

                    //search in DiagramData with multiple points instead of Opoint
                    data.SetPointX = WindowToDiagramX(pointX, data, virtualDiagram);
                    data.SetPointY = WindowToDiagramY(pointY, data, virtualDiagram);

                    // get all hits for point in diagram
                    foreach (var legend in legendList) {
                        // Integer division drops the last three digits and truncates toward zero;
                        // for example 12003 gives 12 and -12003 gives -12. The result is compared
                        // with each region's fillStyle.
                        int LegendKey = legend.Key / 1000;  // there are problems with negative numbers (same object has negative and positive key value for the same color) - only use temperature values
                        // Every closed region is tested against every legend, so a legend text
                        // appears once for each matching region, and several times if several
                        // regions of the same style contain the point.
                        foreach (var region in data.regions) {
                            if (region.IsClosed) {
                                region.MakePath();
                                System.Drawing.Region r = new System.Drawing.Region(region.path);
                                // The point is tested inside the region built from the region's
                                // path. A match also needs the region's fill style to equal the
                                // shortened legend key and the legend text to be non-empty.
                                if (r.IsVisible(data.SetPointX, data.SetPointY) && region.fillStyle == LegendKey && !String.IsNullOrEmpty(legend.Value)) {
                                    sb.AppendLine(legend.Value);
                                }
                            }
                        }
                    }
                    sb.Append($"{data.SetPointX} / {data.SetPointY}");
                }
            }
            return sb.ToString();
        }

        //helper function to check that a file path stays within its base folder
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            // An empty base folder means the current directory. A separator is appended so that a
            // base of ".../limits" does not also accept ".../limits2/file".
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar) && !fullBase.EndsWith(Path.AltDirectorySeparatorChar)) {
                fullBase += Path.DirectorySeparatorChar;
            }
            // GetFullPath resolves "..", so ".../limits/../x.diagram" becomes ".../x.diagram" and
            // fails. The comparison ignores case, and a path equal to the base folder itself, with
            // no trailing separator, also fails.
            return Path.GetFullPath(path).StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        #region helper function to convert coordinates
        private float WindowToDiagramX(float x, LimitData data, VirtualLimitDiagram virtualDiagram)
        {
            float m_x;
            // Linear map from RectDiag to the diagram's X range. For example, with Left 50, Width
            // 300, XMin -40 and XMax 20, x=200 gives 150*60/300 - 40 = -10.
            m_x = ((x - virtualDiagram.RectDiag.Left) * (data.XMax - data.XMin)) / virtualDiagram.RectDiag.Width + data.XMin;
            // Rounded to a whole number, so set points and tooltip coordinates are always
            // integral.
            return (float)Math.Round(m_x);
        }

        private float WindowToDiagramY(float y, LimitData data, VirtualLimitDiagram virtualDiagram)
        {
            float m_y;
            // Window Y grows downward, so the top edge maps to YMax. For example, with Top 20,
            // Height 200, YMin 0 and YMax 80, y=70 gives 80 - 50*80/200 = 60.
            m_y = data.YMax - ((y - virtualDiagram.RectDiag.Top) * (data.YMax - data.YMin)) / virtualDiagram.RectDiag.Height;
            return (float)Math.Round(m_y);
        }
        #endregion

        //helper function to update setpoint in limit diagram
        private async Task OnSetPointChanged(LimitDiagramSettings limitDiagram, LimitData data, UILogicBase uiLogic)
        {
            // Leaves the input alone unless the diagram shows a set point and a compressor kind is
            // selected.
            CalculationBase calc = uiLogic.Calculation;
            // update settings
            if (!limitDiagram.ShowSetPoint || calc.Input.ComprKind == enComprKind.undefined) {
                return;
            }

            switch (calc.InheritedModule) {
                case enModulID.ACP:
                    // For ACP the set point goes into the first selected operating point as Temp0
                    // and TempCA, and that entry is stored back at index 0; every other module
                    // writes Temp0 and TempCond on the input.
                    CalculationInput.selperoppointdata selectedOpPoint = calc.Input.SelPerOpPoints[0];
                    selectedOpPoint.Temp0 = data.SetPointX;
                    selectedOpPoint.TempCA = data.SetPointY;
                    calc.Input.SelPerOpPoints[0] = selectedOpPoint;
                    break;
                default:
                    calc.Input.Temp0 = data.SetPointX;
                    calc.Input.TempCond = data.SetPointY;
                    break;
            }

            // Called after the new temperatures are in the input and before the input is saved, so
            // UpdateAll(false) runs on the changed values.
            uiLogic.UpdateAll(false);

            // Stores the changed input under "CalcInput", so later requests read the new set point
            // from the session.
            await _sessionService.SetSessionDataAsync<CalculationInput>("CalcInput", calc.Input);
        }
        //update limit diagram operating points
        private void UpdateLimitDiagramOpPoints(LimitsDrawingDataResult limitDataResult, LimitDiagramSettings limitDiagram, GalreVel.LimitData data, CalculationBase calc)
        {
            // With no limit data, every marker and the set point are hidden.
            if (limitDataResult != null) {
                //set operation point
                int actualOpPointCount = limitDataResult.Temp0.Count < limitDataResult.TempC.Count
                                       ? limitDataResult.Temp0.Count : limitDataResult.TempC.Count;

                // The point count is the shorter of the two temperature lists, capped by the
                // number of markers. For example, 5 points and 4 markers show 4.
                if (actualOpPointCount > limitDiagram.Marker.Count) {
                    actualOpPointCount = limitDiagram.Marker.Count;
                }

                //single point
                if (actualOpPointCount == 1 && calc.InheritedModule != enModulID.LH && calc.InheritedModule != enModulID.LSH) {
                    limitDiagram.ShowSetPoint = true;
                    data.SetPointX = (float)limitDataResult.Temp0[0];
                    data.SetPointY = (float)limitDataResult.TempC[0];

                    for (int i = 0; i < limitDiagram.Marker.Count; i++) {
                        limitDiagram.Marker[i].Show = false;
                    }
                }
                else //multi-point
                {
                    limitDiagram.ShowSetPoint = false;

                    for (int i = 0; i < limitDiagram.Marker.Count; i++) {
                        // Markers 0 up to the point count are shown at Temp0[i]/TempC[i]; the rest
                        // are hidden and keep their old positions.
                        limitDiagram.Marker[i].Show = i < actualOpPointCount;
                        if (i < actualOpPointCount) {
                            limitDiagram.Marker[i].Position = new PointF((float)limitDataResult.Temp0[i], (float)limitDataResult.TempC[i]);
                        }
                    }
                }
            }
            else {
                // hide set point and missing marker
                limitDiagram.ShowSetPoint = false;
                for (int i = 0; i < limitDiagram.Marker.Count; i++) {
                    limitDiagram.Marker[i].Show = false;
                }
            }

            // Reset in every case, so the next drawing is unzoomed.
            limitDiagram.ZoomFactor = 1.0f;
        }

        //convert location of picture element in internal object here: min value is set, max value is fixed
        public int To2X(double to, double tomin, double tomax)
        {
            // Maps tomin..tomax linearly onto pixels 91..374. For example, tomin -40, tomax 20 and
            // to=-10 give 91 + 0.5*283 = 232.5, which Convert.ToInt32 rounds to even as 232. If
            // tomax equals tomin, the division gives NaN or infinity, and Convert.ToInt32 throws
            // OverflowException.
            int px = 91;
            int pxmax = 374;
            int sx = Convert.ToInt32(px + ((to - tomin) / (tomax - tomin)) * (pxmax - px));
            return sx;
        }

        //same for height
        public int Tc2Y(double tc, double tcmin, double tcmax)
        {
            // Inverted mapping: tcmin lands at pixel 222 and tcmax at pixel 10. For example, tcmin
            // 0, tcmax 80 and tc=60 give 222 - 0.75*212 = 63.
            int py = 10;
            int pymax = 222;
            int sy = Convert.ToInt32(pymax - ((tc - tcmin) / (tcmax - tcmin)) * (pymax - py));
            return sy;
        }

        //get CO2 schema
        public FileStreamResult GenerateCO2Schema(CalculationBase calc)
        {
            // initi variables
            bool ok = true;
            // Default message, replaced only when parsing the built query throws.
            string error_text = "Wrong parameter format";

            string? type = string.Empty;
            // The schema is always rendered at this fixed 330x340 size.
            const int w = 330;
            const int h = 340;

            // init url
            var urlBuilder = new UriBuilder(UrlHelper.SchemaUrl);
            var queryParams = new Dictionary<string, string?> {
                { "t", "co2" },
                { "cid", calc.CalcID.ToString() },
                { "w", w.ToString() },
                { "h", h.ToString() },
                { "x", Helpers.DateTimeNowMs.ToString() }    // just to be sure, that it is a new call
            };

            // Build the query string
            var url = Helpers.BuildUrlQuery(urlBuilder, queryParams);

            // check params
            try {
                // Parse the query string into individual parameters
                NameValueCollection queryParameters = HttpUtility.ParseQueryString(url);

                // Find the parameter with the specified key
                foreach (string key in queryParameters.AllKeys) {
                    // Stops at the first "t" key. If none is found, type stays empty and the
                    // request is treated as a wrong parameter.
                    if (key == "t") {
                        type = queryParameters[key] ?? string.Empty;
                        break;
                    }
                }

                if (type != "co2") {   /* schema type */
                    ok = false;
                }

            }
            catch {
                ok = false;
                error_text = "Incorrect parameter format";
            }

            //get schema
            if (ok && type == "co2") {
                // The cast requires a CalculationCO2; any other calculation type throws
                // InvalidCastException, which this method does not catch.
                Bitmap bmp = new Bitmap(((CalculationCO2)calc).CreateSchemaPicture(w, h, true));
                MemoryStream ms = new MemoryStream();
                bmp.MakeTransparent(System.Drawing.Color.White);
                bmp.Save(ms, ImageFormat.Png);
                bmp.Dispose();
                ms.Position = 0;
                return new FileStreamResult(ms, "image/png");
            }

            #region Output of error/warn icon
            if (!ok) {
                // Error output is a 450x250 image with the message at (10,10), encoded the same
                // way as the schema.
                Bitmap bmp = new Bitmap(450, 250);
                Graphics objGraphics = Graphics.FromImage(bmp);

                Font drawFont = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Regular, GraphicsUnit.Pixel);
                objGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                objGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;


                SizeF sizeOfText = objGraphics.MeasureString(error_text, drawFont);
                objGraphics.FillRectangle(Brushes.White, 10, 10, sizeOfText.Width, sizeOfText.Height);
                objGraphics.DrawString(error_text, drawFont, Brushes.Silver, new PointF(10, 10));

                objGraphics.Flush();

                MemoryStream ms = new MemoryStream();
                bmp.MakeTransparent(System.Drawing.Color.White);
                bmp.Save(ms, ImageFormat.Png);
                bmp.Dispose();
                ms.Position = 0;
                return new FileStreamResult(ms, "image/png");
            }
            #endregion

            return new FileStreamResult(new MemoryStream(), "image/png");
        }

        //get diagram
        public FileStreamResult GenerateDiagram(CalculationBase calc, string diagramParams)
        {
            // get dynamic params
            var paramsDict = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(diagramParams);

            // init default diagram
            int imgwidth = 200;
            // A blank 200x220 image is the result for every diagram type other than "eer".
            int imgheight = 220;
            Bitmap bmp = new Bitmap(imgwidth, imgheight);

            // check if eer diagram type
            string diagramType = paramsDict.FirstOrDefault(x => x.Key == "t").Value.ToString();
            if (diagramType == "eer")   /* EER Diagram */
            {
                string par_w = paramsDict.FirstOrDefault(x => x.Key == "w").Value.ToString();
                _ = Int32.TryParse(par_w, out imgwidth);   //width 
                par_w = paramsDict.FirstOrDefault(x => x.Key == "h").Value.ToString();
                _ = Int32.TryParse(par_w, out imgheight);  //height

                double Qomax = 0; double Qomin = 0; double EERmax = 0; double EERmin = 0;
                // Four fixed slots, so at most four operating points are plotted. Unfilled slots
                // stay 0 and are still added to the curves.
                List<double> Qo = new List<double>() { 0, 0, 0, 0 };
                List<double> EER = new List<double>() { 0, 0, 0, 0 };

                double dLevel = 0.0;
                // Values are collected only when results exist and no fatal error is set;
                // otherwise both scales use the defaults below.
                if (calc.Output.CalcResList.Count > 0 && calc.Output.FatalErrorNr == 0) {
                    int j = 0;
                    foreach (OpPointResult op in calc.Output.CalcResList) {
                        // SEPR takes the points whose CapStep is A, B, C or D. Other methods take
                        // the points with CircleNo 0. Points are taken in list order.
                        if (
                            calc.Input.CalcMethod == enCalcMethod.SEPR && (op.CapStep == "A" || op.CapStep == "B" || op.CapStep == "C" || op.CapStep == "D") ||
                            calc.Input.CalcMethod != enCalcMethod.SEPR && op.CircleNo == 0
                           ) {
                            if (calc.Input.CalcMethod == enCalcMethod.SEPR) {
                                Qo[j] = op.CapacityRequ;
                            }
                            else {
                                Qo[j] = op.Capacity;
                            }
                            if (Qo[j] > Qomax) {
                                Qomax = Qo[j];
                            }
                            // Zero serves as "not yet set". A smaller value, or any value while
                            // the minimum is still 0, becomes the new minimum.
                            if (Qo[j] < Qomin || Qomin == 0) {
                                Qomin = Qo[j];
                            }

                            if (calc.Input.CalcMethod == enCalcMethod.SEPR) {
                                EER[j] = op.COP;
                            }
                            else {
                                EER[j] = op.EER;
                            }
                            if (EER[j] > EERmax) {
                                EERmax = EER[j];
                            }
                            if (EER[j] < EERmin || EERmin == 0) {
                                EERmin = EER[j];
                            }

                            ++j;
                            // Leaves the loop once four slots are filled, so further matching
                            // points are ignored.
                            if (j > 3) {
                                break;
                            }
                        }
                    }

                    // The seasonal coefficient is added to the EER range so its level line fits
                    // inside the right-hand scale.
                    dLevel = calc.Output.EERCoeff;
                    if (dLevel > EERmax) {
                        EERmax = dLevel;
                    }
                    if (dLevel < EERmin || EERmin == 0) {
                        EERmin = dLevel;
                    }
                }
                EERDiagram Diagr = new EERDiagram();

                #region X-Axis with 5 ticks (75%,50%,25%, 0% are not shown) and unit

                // SEPR labels the four positions A to D with no unit; other methods show plain
                // percentages with "[%]".
                if (calc.Input.CalcMethod == enCalcMethod.SEPR) {
                    Diagr.XAxis.Add(new XValue(100.0, "A"));
                    Diagr.XAxis.Add(new XValue(75.0, "B"));
                    Diagr.XAxis.Add(new XValue(50.0, "C"));
                    Diagr.XAxis.Add(new XValue(25.0, "D"));
                    Diagr.XUnit = "";
                }
                else {
                    Diagr.XAxis.Add(new XValue(100.0));
                    Diagr.XAxis.Add(new XValue(75.0));
                    Diagr.XAxis.Add(new XValue(50.0));
                    Diagr.XAxis.Add(new XValue(25.0));
                    Diagr.XUnit = "[%]";
                }

                #endregion

                #region LeftCurve: Qo

                Diagr.LeftCurve = new Curve();
                Diagr.LeftCurve.Name = "Qo";
                Diagr.LeftCurve.Unit = "[" + Converter.Units(enUnits.Q, calc.Options.UnitSystem == enUnitSystem.IP) + "]";
                Diagr.LeftCurve.Color = Color.Blue;

                if (Qomax > 0) { //if <> <empty> then left curve must be drawn with 4 values
                    Qomin = 0; //always use zero as baseline
                    if (Qomax > 100) {
                        // Rounds up to an even number of hundreds, so the middle tick is a whole
                        // multiple of 100. For example 347 becomes 4, giving 400, and 250 becomes
                        // 3, then 4, giving 400.
                        Qomax = Math.Ceiling(Qomax / 100);
                        if ((Qomax % 2) == 1) {
                            Qomax++;
                        }

                        Qomax *= 100;
                    }
                    else {
                        // Same rule in tens for maxima up to 100. For example 37 becomes 4, giving
                        // 40, and 23 becomes 3, then 4, giving 40.
                        Qomax = Math.Ceiling(Qomax / 10);
                        if ((Qomax % 2) == 1) {
                            Qomax++;
                        }

                        Qomax *= 10;
                    }
                    Diagr.LeftCurve.YScale.Add(Qomin);
                    Diagr.LeftCurve.YScale.Add((Qomax - Qomin) / 2);
                    Diagr.LeftCurve.YScale.Add(Qomax);
                    Diagr.LeftCurve.Y.Add(Qo[0]);
                    Diagr.LeftCurve.Y.Add(Qo[1]);
                    Diagr.LeftCurve.Y.Add(Qo[2]);
                    Diagr.LeftCurve.Y.Add(Qo[3]);
                }
                else {
                    // With no capacity data the scale is fixed at 0/500/1000, and no points are
                    // added.
                    Diagr.LeftCurve.YScale.Add(0);
                    Diagr.LeftCurve.YScale.Add(500.0);
                    Diagr.LeftCurve.YScale.Add(1000.0);
                }
                Diagr.LeftCurve.DrawLevel = false;
                Diagr.LeftCurve.Level = 0;
                #endregion

                #region RightCurve: EER

                Diagr.RightCurve = new Curve();
                Diagr.RightCurve.Name = calc.Input.CalcMethod == enCalcMethod.SEPR ? "COP" : "EER";
                Diagr.RightCurve.Unit = "";
                Diagr.RightCurve.Color = Color.Green;

                if (EERmax > 0) {
                    EERmin = 0; //always use zero as base value
                    // Rounds up to an even whole number so the middle tick is whole. For example
                    // 3.4 gives 0/2/4, and 4.6 rounds to 5, then 6, giving 0/3/6.
                    EERmax = Math.Ceiling(EERmax);
                    if ((EERmax % 2) == 1) {
                        EERmax++;
                    }

                    Diagr.RightCurve.YScale.Add(EERmin);
                    Diagr.RightCurve.YScale.Add((EERmax - EERmin) / 2);
                    Diagr.RightCurve.YScale.Add(EERmax);
                    Diagr.RightCurve.Y.Add(EER[0]);
                    Diagr.RightCurve.Y.Add(EER[1]);
                    Diagr.RightCurve.Y.Add(EER[2]);
                    Diagr.RightCurve.Y.Add(EER[3]);

                    // The level line shows EERCoeff. prEN14825 is labelled "ISEER", ESEER, IPLV
                    // and SEPR use their own names, and every other method draws no line.
                    Diagr.RightCurve.Level = dLevel;
                    switch (calc.Input.CalcMethod) {
                        case enCalcMethod.ESEER:
                            Diagr.RightCurve.NameLevel = enCalcMethod.ESEER.ToString();
                            Diagr.RightCurve.DrawLevel = true;
                            break;
                        case enCalcMethod.IPLV:
                            Diagr.RightCurve.NameLevel = enCalcMethod.IPLV.ToString();
                            Diagr.RightCurve.DrawLevel = true;
                            break;
                        case enCalcMethod.prEN14825:
                            Diagr.RightCurve.NameLevel = "ISEER";
                            Diagr.RightCurve.DrawLevel = true;
                            break;
                        case enCalcMethod.SEPR:
                            Diagr.RightCurve.NameLevel = enCalcMethod.SEPR.ToString();
                            Diagr.RightCurve.DrawLevel = true;
                            break;
                        default:
                            Diagr.RightCurve.NameLevel = string.Empty;
                            Diagr.RightCurve.DrawLevel = false;
                            break;
                    }
                }
                else {
                    // Default scale 0/4/8 when no EER value above zero was collected.
                    Diagr.RightCurve.YScale.Add(0);
                    Diagr.RightCurve.YScale.Add(4);
                    Diagr.RightCurve.YScale.Add(8);

                    Diagr.RightCurve.DrawLevel = false;
                }
                #endregion

                // The EER diagram is always created at 200x220, regardless of the "w" and "h"
                // values read above.
                bmp = Diagr.CreateDiagram(200, 220);
            }
            
            // Shared encoding for the EER diagram and for the blank default.
            MemoryStream ms = new MemoryStream();
            bmp.MakeTransparent(System.Drawing.Color.White);
            bmp.Save(ms, ImageFormat.Png);
            bmp.Dispose();
            ms.Position = 0;
            return new FileStreamResult(ms, "image/png");
        }
    }
}
