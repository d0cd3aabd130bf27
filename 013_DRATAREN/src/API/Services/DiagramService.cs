/*
 * Renders calculation results as PNG images for an ASP.NET API. It produces a schema picture with
 * text labels, limit diagrams, pressure–enthalpy and temperature–enthalpy charts, a legend swatch,
 * a CO2 schema and an EER/capacity chart. A limit diagram is built from a serialized .diagram file
 * under GlobalOptions.PathToImagesDirectory, or else from a pre-rendered PNG with one plotted
 * point. The image methods draw a Bitmap, make white transparent, save it as PNG into a
 * MemoryStream rewound to 0 and wrap that in a FileStreamResult. Bad input gives an empty PNG
 * stream or a bitmap with grey error text at (10,10). A limit request with a setpoint also writes
 * the point into the calculation input and stores that input in the session.
 */
using GalreVel;
using API.DTOs;
using API.IServices;
using API.Utils;
using Tordalio;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using static API.Utils.Helpers;
using API.Models;
using Microsoft.ApplicationInsights;
using System.Collections.Generic;

namespace API.Services
{
    /// <summary>
    /// The only instance state is the two injected services. Every image is built from the method
    /// arguments, the shared GlobalOptions and image files on disk.
    /// </summary>
    public class DiagramService : IDiagramService
    {
        /// <summary>
        /// Used only by OnSetPointChanged, to store the changed calculation input under the session
        /// key "CalcInput".
        /// </summary>
        private readonly ISessionService _sessionService;
        /// <summary>
        /// Receives exceptions from limit-diagram creation and from saving the limit PNG; most
        /// other failures are swallowed or written with GlobalOptions.WriteLog.
        /// </summary>
        private readonly TelemetryClient _telemetryClient;

        public DiagramService(ISessionService sessionService, TelemetryClient telemetryClient)
        {
            _sessionService = sessionService;
            _telemetryClient = telemetryClient;
        }

        /// <summary>
        /// Generate schema from image file and it's text blocks from data
        /// </summary>
        /// <param name="calc">Calculation class</param>
        /// <param name="theme">"light" or "dark" theme switch</param>
        /// <param name="type">Base64 encoded text blocks "x;y;text" separated by '|'</param>
        /// <param name="fileName">Name of the schema file (without extension)</param>
        /// <returns>FileStreamResult for an ASP.NET Web API application</returns>
        public FileStreamResult GenerateSchema(CalculationBase calc, string theme, string type, string fileName)
        {
            // A null drawing model ends the method before any file or parameter is read.
            SchemaDrawingDataResult model = calc.GetSchemaDrawingData();
            if (model == null)
            {
                // The caller gets a zero-length body with an image/png content type rather than an
                // exception.
                return new FileStreamResult(new MemoryStream(), "image/png");
            }

            string path = string.Empty;
            if (!string.IsNullOrEmpty(fileName))
            {
                // The path is joined with backslashes onto PathToImagesDirectory, so that setting
                // is expected to end with a separator.
                path = GlobalOptions.PathToImagesDirectory + "schema\\400x240\\" + fileName + ".png";
                // A fileName that resolves outside the schema folder, for example one containing
                // "..\", is treated like a missing file. The empty path then selects the blank
                // bitmap further down.
                if (!IsPathInsideFolder(GlobalOptions.PathToImagesDirectory + "schema\\400x240\\", path) || !File.Exists(path))
                {
                    path = string.Empty;
                }
            }
            string str = Base64Decode(type);
            string[] array = null;
            if (!string.IsNullOrEmpty(str))
            {
                // Each '|' segment is expected as "x;y;text". For example, "10;20;Qo|10;40;Pe"
                // gives two labels at pixel rows 20 and 40.
                array = str.Split('|');
            }

            Bitmap bitmap;
            int bmpHeight = 220;
            int bmpWidth = 400;
            // Any theme other than exactly "light", including null, gives white text on black
            // boxes.
            Brush brushBack = theme == "light" ? Brushes.White : Brushes.Black;
            Brush brushText = theme == "light" ? Brushes.Black : Brushes.White;

            if (path != string.Empty)
            {
                bitmap = new Bitmap(path);
                Graphics graphics = Graphics.FromImage(bitmap);
                Font font = new Font(new FontFamily(FontFamily.GenericSansSerif.Name), 12, FontStyle.Regular, GraphicsUnit.Pixel);
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                if (array != null)
                {
                    string[] array2 = array;
                    foreach (string resultLine in array2)
                    {
                        // Only the first three ';' fields are used, so "10;20;a;b" draws just "a".
                        // A segment with fewer fields or with non-integer coordinates throws out
                        // of this method.
                        string[] resultData = resultLine.Split(';');
                        int x = Convert.ToInt32(resultData[0]);
                        int y = Convert.ToInt32(resultData[1]);
                        string text = resultData[2];
                        // The text is measured first so the background box matches the label size
                        // and the label stays readable over the schema lines.
                        SizeF sizeF = graphics.MeasureString(text, font);
                        graphics.FillRectangle(brushBack, x, y, sizeF.Width, sizeF.Height);
                        graphics.DrawString(text, font, brushText, new PointF(x, y));
                    }
                }
                // Labels are drawn only when the schema file exists; without a file the text
                // blocks are ignored.
                graphics.Flush();
            }
            else
            {
                bitmap = new Bitmap(bmpWidth, bmpHeight);
            }

            MemoryStream memoryStream = new MemoryStream();
            // In the light theme the white label boxes become transparent too, so only the black
            // text stays opaque. Dark-theme boxes stay black.
            bitmap.MakeTransparent(Color.White);
            bitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
            // The bitmap is disposed once its bytes are in the stream; the stream itself now
            // belongs to the returned FileStreamResult.
            bitmap.Dispose();
            // The stream is rewound so the response is read from the first PNG byte instead of
            // from the end.
            memoryStream.Position = 0L;

            return new FileStreamResult(memoryStream, "image/png");
        }

        /// <summary>
        /// Dispatches on parameter "t": "li" draws a limit diagram, "ph" a pressure–enthalpy chart
        /// and "hr" a temperature–enthalpy chart. Any other value, and any exception caught by the
        /// outer handler, ends in the empty PNG at the bottom. Only the "li" path awaits anything,
        /// and only when a setpoint is given.
        /// </summary>
        public async Task<FileStreamResult> GenerateLimitDiagram(UILogicBase uiLogic, Dictionary<string, string> allParams, List<LimitDto> limitDtos)
        {
            CalculationBase calc = uiLogic.Calculation;

            try
            {
                bool ok = true;
                // FirstOrDefault on the dictionary yields a default pair when the key is absent,
                // so par_t is then null and no branch below matches.
                string par_t = allParams.FirstOrDefault(x => x.Key == "t").Value;
                string par_co2step = allParams.FirstOrDefault(x => x.Key == "co2step").Value;
                // The limit set is picked by comparing CO2step as text with the co2step parameter.
                // It stays null when limitDtos is null or nothing matches, and then no restriction
                // curves are applied.
                LimitDto limits = limitDtos?.FirstOrDefault(x => x.CO2step.ToString() == par_co2step);

                // limit diagrams
                if (par_t == "li")
                {
                    // This blank 450x250 canvas is what gets returned, possibly with error text,
                    // whenever neither a .diagram file nor a PNG produces an image.
                    Bitmap bitmap = new Bitmap(450, 250);    // default IP
                    string par_f = allParams.FirstOrDefault(x => x.Key == "f").Value;
                    string filePathDiag = "";
                    string filePathPng = "";
                    string filePathStyle = "";

                    string error_text = "";
                    // The .diagram file and the 450x250 PNG share the base name f, and the style
                    // path is computed next to them under the limits folder.
                    if (par_f != "")
                    {
                        filePathDiag = Path.Combine(GlobalOptions.PathToImagesDirectory, "limits");
                        filePathStyle = Path.Combine(filePathDiag, "LimitEditor.style");
                        filePathDiag = Path.Combine(filePathDiag, par_f + ".diagram");
                        filePathPng = Path.Combine(GlobalOptions.PathToImagesDirectory, "limits");
                        filePathPng = Path.Combine(filePathPng, "450x250");
                        filePathPng = Path.Combine(filePathPng, par_f + ".png");

                        string limitsDirectory = Path.Combine(GlobalOptions.PathToImagesDirectory, "limits");
                        // A path that resolves outside its folder is blanked. File.Exists("") is
                        // false, so that source is then skipped exactly like a missing file.
                        if (!IsPathInsideFolder(limitsDirectory, filePathDiag))
                        {
                            filePathDiag = "";
                        }
                        if (!IsPathInsideFolder(Path.Combine(limitsDirectory, "450x250"), filePathPng))
                        {
                            filePathPng = "";
                        }
                    }
                    else
                    {
                        // Parameter missing
                        error_text = "Parameter missing";
                        ok = false;
                    }

                    // Other params
                    int imgwidth = 100;
                    int imgheight = 100;
                    float tomin = 0, tomax = 0, tcmin = 0, tcmax = 0;
                    double to_req = 0, tc_req = 0;
                    string par_no = "";

                    List<double> to_req_l = new List<double>();
                    List<double> tc_req_l = new List<double>();
                    try
                    {
                        // Dimensions
                        string par_w = allParams.FirstOrDefault(x => x.Key == "w").Value;
                        // Each check is chained with ok && …, so the first failing parameter keeps
                        // ok false. Width and height must be 1..999. The parse uses the current
                        // culture, so a decimal separator in the axis values must match it.
                        ok = int.TryParse(par_w, out imgwidth) && (imgwidth > 0) && (imgwidth < 1000);

                        string par_h = allParams.FirstOrDefault(x => x.Key == "h").Value;
                        ok = ok && int.TryParse(par_h, out imgheight) && (imgheight > 0) && (imgheight < 1000);

                        string par_tomin = allParams.FirstOrDefault(x => x.Key == "tomin").Value;
                        ok = ok && float.TryParse(par_tomin, out tomin) && (tomin >= -100) && (tomin <= 200);

                        string par_tomax = allParams.FirstOrDefault(x => x.Key == "tomax").Value;
                        // Axis limits must lie in their ranges and be ordered. For example,
                        // tomin=-40 and tomax=20 pass, while tomin=20 with tomax=-40 fails.
                        ok = ok && float.TryParse(par_tomax, out tomax) && (tomax >= -100) && (tomax < 10000) && (tomin <= tomax);

                        string par_tcmin = allParams.FirstOrDefault(x => x.Key == "tcmin").Value;
                        ok = ok && float.TryParse(par_tcmin, out tcmin) && (tcmin >= -100) && (tcmin <= 10000);

                        string par_tcmax = allParams.FirstOrDefault(x => x.Key == "tcmax").Value;
                        ok = ok && float.TryParse(par_tcmax, out tcmax) && (tcmax >= -100) && (tcmax <= 10000) && (tcmin <= tcmax);

                        // operation points to start
                        if (ok)
                        {
                            int opCnt = 1;
                            // Only the PAR, EER and ACP modes read several operating points; every
                            // other mode reads just to0/tc0.
                            if (calc.Input.ModePAR || calc.Input.ModeEER || calc.Input.ModeACP)
                            {
                                // virtual cycle
                                opCnt = calc.Input.NumbOfOpPoints;
                            }

                            for (int opNo = 0; opNo < opCnt; opNo++)
                            {
                                // Points come from keys "to0","tc0","to1","tc1",…. A missing or
                                // unparsable value becomes 9999, which fails the test below and
                                // drops the pair. For example, if tc1 is absent, point 1 is
                                // skipped while point 0 is kept.
                                string par_to_req = allParams.FirstOrDefault(x => x.Key == "to" + opNo.ToString()).Value;
                                if (!double.TryParse(par_to_req, out to_req)) { to_req = 9999; }

                                string par_tc_req = allParams.FirstOrDefault(x => x.Key == "tc" + opNo.ToString()).Value;
                                if (!double.TryParse(par_tc_req, out tc_req)) { tc_req = 9999; };

                                if ((to_req < 2000) && (tc_req < 5000))
                                {
                                    // Both values are added together, so to_req_l and tc_req_l
                                    // always have the same length and the same index means the
                                    // same point.
                                    to_req_l.Add(to_req);
                                    tc_req_l.Add(tc_req);
                                }
                            }
                        }

                        // Limitation for number on map
                        par_no = allParams.FirstOrDefault(x => x.Key == "no").Value;
                    }
                    catch
                    {
                        ok = false;
                        error_text = "Incorrect parameter format";
                    }

                    // INTERPOLATED LIMIT
                    if (ok == true)
                    {
                        // A serialized .diagram file is preferred; the PNG path is only tried when
                        // no .diagram file exists.
                        if (File.Exists(filePathDiag))
                        {
                            try
                            {
                                using (FileStream fs = new FileStream(filePathDiag, FileMode.Open, FileAccess.Read, FileShare.Read))
                                {
                                    BinaryFormatter bf = new BinaryFormatter();
                                    // The "as" cast yields null for another stored type. Then
                                    // nothing is drawn, ok stays true and the blank default canvas
                                    // is returned without error text.
                                    LimitData data = bf.Deserialize(fs) as LimitData;
                                    if (data != null)
                                    {
                                        // *** create virtual diagram ***
                                        LimitDiagramSettings limitDiagram = Tordalio.Utils.DeepClone<LimitDiagramSettings>(GlobalOptions.LimitDiagramSettings);
                                        try
                                        {
                                            // styles

                                            data.SetDefaultStyles(limitDiagram);

                                            // marker
                                            int markerXY = to_req_l.Count < tc_req_l.Count ? to_req_l.Count : tc_req_l.Count;
                                            for (int i = 0; i < limitDiagram.Marker.Count; i++)
                                            {
                                                if (i < markerXY)
                                                {
                                                    limitDiagram.Marker[i].Show = true;
                                                    limitDiagram.Marker[i].Position = new PointF((float)to_req_l[i], (float)tc_req_l[i]);
                                                }
                                                else
                                                {
                                                    limitDiagram.Marker[i].Show = false;
                                                }
                                            }

                                            // optional setpoint
                                            string par_currX = allParams.FirstOrDefault(x => x.Key == "x").Value;
                                            string par_currY = allParams.FirstOrDefault(x => x.Key == "y").Value;
                                            // A setpoint needs both x and y; one of them alone is
                                            // ignored.
                                            bool useSetPoint = !string.IsNullOrEmpty(par_currX) && !string.IsNullOrEmpty(par_currY);

                                            // Generate
                                            GalreVel.VirtualLimitDiagram virtualDiagram = new GalreVel.VirtualLimitDiagram(limitDiagram);
                                            // The setpoint is hidden and zoom reset for the first
                                            // draw; the setpoint branch below decides separately
                                            // whether a setpoint is shown.
                                            virtualDiagram.Settings.ShowSetPoint = false;
                                            virtualDiagram.Settings.ZoomFactor = 1f;

                                            // LimitsNo indexes Limits.Data, so a negative value
                                            // skips restrictions. Clearing first keeps
                                            // restrictions from the diagram defaults from mixing
                                            // with this limit's own.
                                            if (limits?.Limits != null && limits.LimitsNo >= 0)
                                            {
                                                LimitsDrawingDataResult.limit limit = limits.Limits.Data[limits.LimitsNo];
                                                virtualDiagram.LimitRestriction.Clear();
                                                if (limit.LimitRestrictions != null)
                                                {
                                                    foreach (KeyValuePair<string, double[,]> restriction in limit.LimitRestrictions)
                                                    {
                                                        // Assigning by key replaces an entry with the same
                                                        // name instead of throwing on a duplicate.
                                                        virtualDiagram.LimitRestriction[restriction.Key] = restriction.Value;
                                                    }
                                                }
                                            }

                                            // Diagram with markers
                                            bitmap = virtualDiagram.Draw(data, imgwidth, imgheight);

                                            // Setpoint only
                                            if (useSetPoint && !LimitConstants.SpecialDiagramModules.Contains(calc.Input.ModulID))
                                            {
                                                LimitsDrawingDataResult limitDataResult = calc.GetLimitsDrawingData(calc.Input.TechData_SelectedType);
                                                // This sets ShowSetPoint on limitDiagram, which
                                                // OnSetPointChanged checks. With one calculated
                                                // point the calculation input is updated; with
                                                // several, only the markers change.
                                                UpdateLimitDiagramOpPoints(limitDataResult, limitDiagram, data, calc);

                                                // x and y are pixel positions in the drawn image and
                                                // are converted to whole diagram units. A
                                                // non-numeric value throws here and is reported by
                                                // the catch below as a creation error.
                                                data.SetPointX = WindowToDiagramX(float.Parse(par_currX), data, virtualDiagram);
                                                data.SetPointY = WindowToDiagramY(float.Parse(par_currY), data, virtualDiagram);

                                                // Awaited before redrawing, so the session holds the
                                                // new input before the image is returned.
                                                await OnSetPointChanged(limitDiagram, data, uiLogic);
                                                // Redrawn so the image reflects the setpoint and the
                                                // markers set above.
                                                bitmap = virtualDiagram.Draw(data, imgwidth, imgheight);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Failures while building the virtual diagram go to
                                            // telemetry; file-read failures in the outer catch
                                            // below are only turned into error text.
                                            ok = false;
                                            error_text = "Limit diagram creation error [ " + par_f + " ]";
                                            _telemetryClient.TrackException(ex);
                                        }

                                    }
                                    fs.Close();
                                }
                            }
                            catch
                            {
                                // can't read file - ignore
                                ok = false;
                                error_text = "Limit diagram creation error [ " + par_f + " ]";
                            }
                        }
                        else
                        {
                            // READ PNG
                            if (File.Exists(filePathPng))
                            {
                                try
                                {
                                    bitmap = new Bitmap(filePathPng);

                                    // If no valid operating point was collected, to_req_l[0]
                                    // throws and the catch below reports a creation error.
                                    // Otherwise the red point is drawn only when the first point
                                    // lies inside both axis ranges.
                                    if ((to_req_l[0] >= tomin) && (to_req_l[0] <= tomax) && (tc_req_l[0] >= tcmin) && (tc_req_l[0] <= tcmax))
                                    {
                                        // *** draw point ***
                                        int x = To2X((double)to_req_l[0], tomin, tomax);
                                        int y = Tc2Y((double)tc_req_l[0], tcmin, tcmax);
                                        Graphics graphics = Graphics.FromImage(bitmap);
                                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                                        int markerSize = 10;
                                        RectangleF rect1 = new RectangleF(x, y, markerSize, markerSize);
                                        // The rectangle is shifted by half its size (10/2 = 5 px)
                                        // so the circle is centred on the point.
                                        rect1.Offset(-markerSize / 2, -markerSize / 2);
                                        graphics.FillEllipse(new SolidBrush(Color.Red), rect1);
                                    }
                                }
                                catch
                                {
                                    // can't read file - ignore
                                    ok = false;
                                    error_text = "Limit diagram creation error [ " + par_f + " ]";
                                }
                            }
                            else
                            {
                                // no diagram available
                                ok = false;
                                error_text = "Limit diagram not available [ " + par_f + " ]";
                            }
                        }
                    }

                    // The error text is drawn on whatever bitmap exists: the blank canvas or a
                    // loaded PNG.
                    if (!ok)
                    {
                        // Create error bitmap
                        Graphics graphics = Graphics.FromImage(bitmap);
                        Font font = new Font(new FontFamily(FontFamily.GenericSansSerif.Name), 12, FontStyle.Regular, GraphicsUnit.Pixel);

                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;

                        SizeF textSize = graphics.MeasureString(error_text, font);

                        // The white box behind the text becomes transparent at save time, leaving
                        // only the silver text visible.
                        graphics.FillRectangle(Brushes.White, 10, 10, textSize.Width, textSize.Height);
                        graphics.DrawString(error_text, font, Brushes.Silver, new PointF(10, 10));
                        graphics.Flush();
                    }

                    // save bitmap
                    try
                    {
                        // Send diagram to response stream
                        MemoryStream ms = new MemoryStream();
                        bitmap.MakeTransparent(Color.White);
                        bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        bitmap.Dispose();
                        ms.Position = 0L;
                        return new FileStreamResult(ms, "image/png");
                    }
                    catch (Exception ex)
                    {
                        // After a save failure control falls through: the "ph" and "hr" tests do
                        // not match, so the method returns the empty PNG.
                        _telemetryClient.TrackException(ex);
                    }
                }
                // pressure enthalpy
                if (par_t == "ph")
                {
                    Bitmap bitmap = new Bitmap(600, 400);
                    string error_text = "";
                    int imgwidth = 600;
                    int imgheight = 400;

                    // Only a calculation whose module value is 8000 is cast to CalculationCO2 and
                    // drawn. Any other module returns the blank 600x400 bitmap.
                    if (ok && (int)calc.InheritedModule == 8000)
                    {
                        // -------------
                        // CREATE DIAGRAM
                        // -------------
                        CalculationCO2 cco2 = (CalculationCO2)calc;

                        // The empty arrays stand in when no booster design result exists, so Draw
                        // still gets three curves; the ejector data then stays null.
                        object[,] pCurve2Data = new object[0, 0];
                        object[,] pCurve1Data = new object[0, 0];
                        object[,] pCurve0Data = new object[0, 0];
                        object[,] ejectorData = null;

                        if (cco2.Output.Co2BoosterDesignRes != null)
                        {
                            // Result sets 2, 1 and 0 are converted here but passed to Draw below
                            // in the order 1, 0, 2, followed by the ejector data.
                            pCurve2Data = cco2.Output.Co2BoosterDesignRes.CreateDrawableData(cco2.Output.Co2BoosterDesignRes.o_Data[2].SP);
                            pCurve1Data = cco2.Output.Co2BoosterDesignRes.CreateDrawableData(cco2.Output.Co2BoosterDesignRes.o_Data[1].SP);
                            pCurve0Data = cco2.Output.Co2BoosterDesignRes.CreateDrawableData(cco2.Output.Co2BoosterDesignRes.o_Data[0].SP);
                            ejectorData = cco2.Output.Co2BoosterDesignRes.CreateDrawableData(cco2.Output.Co2BoosterDesignRes.o_EjectorData.SP);
                        }
                        // The unit flag selects IP or metric scales, and the ejector flag is
                        // passed along with the ejector curve data.
                        PHDiagram phDiagram = new PHDiagram(cco2.Input.Flags_IPUnits, cco2.Input.CO2EjectorEnabled);

                        phDiagram.ScaleFontSize = 10f;
                        phDiagram.LegendFontSize = 10f;
                        phDiagram.OpPointFontSize = 10f;

                        // Axis titles come from the user's token texts rather than fixed strings.
                        phDiagram.LegendX = cco2.User.GetToken("FCO2_enthalpy");
                        phDiagram.LegendY = cco2.User.GetToken("FCO2_pressure");

                        bitmap = phDiagram.Draw(imgwidth, imgheight, pCurve1Data, pCurve0Data, pCurve2Data, ejectorData);
                    }

                    // Draws error_text onto the bitmap when ok is false, using the same layout as
                    // the limit branch.
                    if (!ok)
                    {
                        // Create error bitmap
                        Graphics graphics = Graphics.FromImage(bitmap);
                        Font font = new Font(new FontFamily(FontFamily.GenericSansSerif.Name), 12, FontStyle.Regular, GraphicsUnit.Pixel);

                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;

                        SizeF textSize = graphics.MeasureString(error_text, font);

                        graphics.FillRectangle(Brushes.White, 10, 10, textSize.Width, textSize.Height);
                        graphics.DrawString(error_text, font, Brushes.Silver, new PointF(10, 10));
                        graphics.Flush();
                    }

                    try
                    {
                        // Send diagram to response stream
                        MemoryStream ms = new MemoryStream();
                        bitmap.MakeTransparent(Color.White);
                        bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        bitmap.Dispose();
                        ms.Position = 0L;
                        return new FileStreamResult(ms, "image/png");
                    }
                    catch { }
                }
                // temperature recovery
                if (par_t == "hr")
                {
                    int imgwidth = 600;
                    int imgheight = 400;

                    Bitmap bitmap = new Bitmap(imgwidth, imgheight);
                    string error_text = "";

                    // Same module gate as the pressure–enthalpy branch. Heat-recovery circuit 0
                    // must also be enabled, or the blank bitmap is returned.
                    if (ok && (int)calc.InheritedModule == 8000)
                    {
                        // -------------
                        // CREATE DIAGRAM
                        // -------------
                        CalculationCO2 cco2 = (CalculationCO2)calc;
                        if (cco2.Input.GetCo2HeatRecovery(0))
                        {
                            // Disabled circuits, or missing design or heat-recovery results, leave
                            // their curves as empty arrays.
                            PointF[] points1 = new PointF[0];
                            PointF[] points2 = new PointF[0];
                            PointF[] points3 = new PointF[0];
                            PointF[] points4 = new PointF[0];
                            PointF[] points5 = new PointF[0];
                            PointF[] points6 = new PointF[0];
                            if (cco2.Output.Co2BoosterDesignRes != null && cco2.Output.Co2HeatRecoveryRes != null)
                            {
                                // For each circuit, the toMin:false curve fills slots 1..3 and the
                                // toMin:true curve fills slots 4..6. Circuits 1 and 2 are added
                                // only when enabled.
                                points1 = HeatRecovery_Design.GetThCurve(cco2.Output.Co2HeatRecoveryRes, 0, toMin: false);
                                points4 = HeatRecovery_Design.GetThCurve(cco2.Output.Co2HeatRecoveryRes, 0, toMin: true);
                                if (cco2.Input.GetCo2HeatRecovery(1))
                                {
                                    points2 = HeatRecovery_Design.GetThCurve(cco2.Output.Co2HeatRecoveryRes, 1, toMin: false);
                                    points5 = HeatRecovery_Design.GetThCurve(cco2.Output.Co2HeatRecoveryRes, 1, toMin: true);
                                }
                                if (cco2.Input.GetCo2HeatRecovery(2))
                                {
                                    points3 = HeatRecovery_Design.GetThCurve(cco2.Output.Co2HeatRecoveryRes, 2, toMin: false);
                                    points6 = HeatRecovery_Design.GetThCurve(cco2.Output.Co2HeatRecoveryRes, 2, toMin: true);
                                }
                            }

                            THDiagram thDiagram = new THDiagram(cco2.Input.Flags_IPUnits);

                            thDiagram.LegendX = cco2.User.GetToken("FCO2_enthalpy");
                            thDiagram.LegendY = cco2.User.GetToken("FCO2_temperature");

                            bitmap = thDiagram.Draw(imgwidth, imgheight, points1, points2, points3, points4, points5, points6);
                        }
                    }

                    if (!ok)
                    {
                        // Create error bitmap
                        Graphics graphics = Graphics.FromImage(bitmap);
                        Font font = new Font(new FontFamily(FontFamily.GenericSansSerif.Name), 12, FontStyle.Regular, GraphicsUnit.Pixel);

                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;

                        SizeF textSize = graphics.MeasureString(error_text, font);

                        graphics.FillRectangle(Brushes.White, 10, 10, textSize.Width, textSize.Height);
                        graphics.DrawString(error_text, font, Brushes.Silver, new PointF(10, 10));
                        graphics.Flush();
                    }

                    // save bitmap
                    try
                    {
                        // Send diagram to response stream
                        MemoryStream ms = new MemoryStream();
                        bitmap.MakeTransparent(Color.White);
                        bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        bitmap.Dispose();
                        ms.Position = 0L;
                        return new FileStreamResult(ms, "image/png");
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                // Unexpected exceptions are written to the global log with message and stack trace
                // rather than to telemetry.
                GlobalOptions.WriteLog(new string[] { "limits.ashx.cs:ProcessRequest ", ex.Message, "\r\n" + ex.StackTrace });
            }
            return new FileStreamResult(new MemoryStream(), "image/png");
        }

        /// <summary>
        /// Returns a 32x20 legend swatch only for t="le"; any other t, or any exception, yields an
        /// empty PNG stream.
        /// </summary>
        public FileStreamResult GetLimitDiagramLegendImg(Dictionary<string, string> allParams)
        {
            string par_t = allParams.FirstOrDefault(x => x.Key == "t").Value;
            if (par_t == "le")
            {
                try
                {
                    Bitmap bitmap = null;
                    string par_bk = allParams.FirstOrDefault(x => x.Key == "bkc").Value;
                    Color col_bk = Color.Gainsboro;
                    int col_ik = 0;
                    // bkc is read as a packed ARGB integer; a missing or non-numeric value keeps
                    // Gainsboro.
                    if (int.TryParse(par_bk, out col_ik))
                    {
                        col_bk = Color.FromArgb(col_ik);
                    }
                    string par_k = allParams.FirstOrDefault(x => x.Key == "k").Value;
                    int value_k = 0;
                    // k packs two numbers: value_k / 1000 and value_k % 1000. For example, k=2005
                    // passes 2 and 5 to DrawLegend. A value of zero or below gives a blank swatch.
                    if (int.TryParse(par_k, out value_k) && (value_k > 0))
                    {
                        string filePathDiag = Path.Combine(GlobalOptions.PathToImagesDirectory, "limits");
                        string filePathStyle = Path.Combine(filePathDiag, "LimitEditor.style");

                        // The shared settings are used directly here, not cloned, since only the
                        // style is read for the legend.
                        LimitDiagramSettings limitDiagram = GlobalOptions.LimitDiagramSettings;
                        bitmap = limitDiagram.Style.DrawLegend(col_bk, value_k / 1000, value_k % 1000, 32, 20);
                    }
                    else
                    {
                        bitmap = new Bitmap(32, 20);
                    }

                    // Send diagram to response stream
                    MemoryStream ms = new MemoryStream();
                    bitmap.MakeTransparent(Color.White);
                    bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    bitmap.Dispose();
                    ms.Position = 0L;
                    return new FileStreamResult(ms, "image/png");
                }
                catch { }
            }
            return new FileStreamResult(new MemoryStream(), "image/png");
        }

        /// <summary>
        /// Builds a text tooltip for a pixel position in a limit diagram. It lists each legend text
        /// whose fill style matches a closed region containing the point, then the point in diagram
        /// units. A name resolving outside the limits folder throws FileNotFoundException before
        /// any file is opened.
        /// </summary>
        public string GetLimitToolTip(CalculationBase calc, string diagramName, float pointX, float pointY)
        {
            StringBuilder toolTip = new StringBuilder();
            string file = Path.Combine(Path.Combine(GlobalOptions.PathToImagesDirectory, "limits"), diagramName + ".diagram");
            if (!IsPathInsideFolder(Path.Combine(GlobalOptions.PathToImagesDirectory, "limits"), file))
            {
                throw new FileNotFoundException("Limit diagram not available", diagramName);
            }
            LimitsDrawingDataResult data1 = calc.GetLimitsDrawingData(calc.Input.TechData_SelectedType);
            // The legend list comes from the first drawing-data entry, so Data is expected to hold
            // at least one entry.
            Dictionary<int, string> legendList = data1.Data.FirstOrDefault().LegendList;
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                LimitData data = binaryFormatter.Deserialize(fs) as LimitData;
                if ((data != null) && (legendList != null))
                {
                    // create virtual diagram
                    LimitDiagramSettings limitDiagram = GlobalOptions.LimitDiagramSettings;
                    VirtualLimitDiagram virtualDiagram = new VirtualLimitDiagram(limitDiagram);
                    // The drawn bitmap is discarded; the draw uses the client's image size so the
                    // pixel-to-diagram conversion below matches the image the client clicked.
                    virtualDiagram.Draw(data, data1.Width, data1.Height);
                    data.SetPointX = WindowToDiagramX(pointX, data, virtualDiagram);
                    data.SetPointY = WindowToDiagramY(pointY, data, virtualDiagram);

                    foreach (KeyValuePair<int, string> item in legendList)
                    {
                        // Legend keys use the same packing as parameter k of the legend image. For
                        // example, key 3007 selects regions with fillStyle 3.
                        int fillArea = item.Key / 1000;
                        foreach (RegionData regData in data.regions)
                        {
                            if (regData.IsClosed)
                            {
                                regData.MakePath();
                                // Only closed regions are tested. Several regions with the same
                                // fill style containing the point add the same text more than
                                // once.
                                Region region = new Region(regData.path);
                                if (region.IsVisible(data.SetPointX, data.SetPointY) && (regData.fillStyle == fillArea))
                                {
                                    if (!String.IsNullOrEmpty(item.Value))
                                    {
                                        toolTip.AppendLine(item.Value);
                                    }
                                }
                            }
                        }
                    }
                    // The last line always shows the converted coordinates, for example "-10 /
                    // 45".
                    toolTip.Append($"{data.SetPointX} / {data.SetPointY}");
                }
            }

            return toolTip.ToString();
        }

        /// <summary>
        /// Both paths are resolved to absolute form before comparing. The base gets a trailing
        /// separator so that "…\limits" does not accept "…\limitsX\a.diagram". The comparison is
        /// ordinal and so case-sensitive. Invalid or null input makes GetFullPath throw, which
        /// returns false.
        /// </summary>
        private static bool IsPathInsideFolder(string baseFolder, string path)
        {
            try
            {
                string fullBase = Path.GetFullPath(baseFolder);
                if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    fullBase += Path.DirectorySeparatorChar;
                }
                return Path.GetFullPath(path).StartsWith(fullBase, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Maps a pixel x inside RectDiag linearly onto XMin..XMax and rounds to a whole number,
        /// with midpoints rounded to even. For example, Left=50, Width=300, XMin=-40, XMax=20 and
        /// x=200 give 150*60/300 - 40 = -10.
        /// </summary>
        private float WindowToDiagramX(float x, LimitData data, VirtualLimitDiagram virtualDiagram)
        {
            float xPos = (x - virtualDiagram.RectDiag.Left) * (data.XMax - data.XMin) / virtualDiagram.RectDiag.Width + data.XMin;
            return (float)Math.Round(xPos);
        }

        /// <summary>
        /// The y axis is inverted: pixel Top maps to YMax. For example, Top=10, Height=200,
        /// YMin=20, YMax=70 and y=110 give 70 - 100*50/200 = 45.
        /// </summary>
        private float WindowToDiagramY(float y, LimitData data, VirtualLimitDiagram virtualDiagram)
        {
            float yPos = data.YMax - (y - virtualDiagram.RectDiag.Top) * (data.YMax - data.YMin) / virtualDiagram.RectDiag.Height;
            return (float)Math.Round(yPos);
        }

        /// <summary>
        /// Writes the setpoint into the calculation input only when the settings show a setpoint
        /// and the compressor kind is not VScrollCapacVarInj. Afterwards it recalculates and stores
        /// the input in the session. Otherwise nothing is changed.
        /// </summary>
        private async Task OnSetPointChanged(LimitDiagramSettings limitDiagram, LimitData data, UILogicBase uiLogic)
        {
            CalculationBase calc = uiLogic.Calculation;

            if (limitDiagram.ShowSetPoint && (calc.Input.ComprKind != enComprKind.VScrollCapacVarInj))
            {
                if (calc.InheritedModule != enCalcModule.CondCooler)
                {
                    calc.Input.Temp0 = (double)data.SetPointX;
                    calc.Input.TempCond = (double)data.SetPointY;
                }
                else
                {
                    // Condenser-cooler calculations keep the point in the first selected operating
                    // point; it is read into a local, changed and assigned back so the list
                    // element holds the new values.
                    var point = calc.Input.SelPerOpPoints[0];
                    point.Temp0 = data.SetPointX;
                    point.TempCA = data.SetPointY;
                    calc.Input.SelPerOpPoints[0] = point;
                }

                uiLogic.UpdateAll(false); // no compressor also update pressures when To and Tc changes

                // Saved after UpdateAll so the session holds the input as updated by the
                // recalculation.
                await _sessionService.SetSessionDataAsync<CalculationInput>("CalcInput", calc.Input);
            }
        }

        /// <summary>
        /// Moves the calculated operating points onto limitDiagram. One point becomes the setpoint,
        /// several become markers, and none hides everything. Zoom is reset to 100% in every case.
        /// </summary>
        private void UpdateLimitDiagramOpPoints(LimitsDrawingDataResult limitDataResult, LimitDiagramSettings limitDiagram, LimitData data, CalculationBase calc)
        {
            if (limitDataResult != null)
            {
                // The point count is the shorter of the two temperature lists, capped at the
                // number of markers. For example, 4 and 3 entries with 2 markers give 2.
                int opnt = limitDataResult.Temp0.Count < limitDataResult.TempC.Count ? limitDataResult.Temp0.Count : limitDataResult.TempC.Count;
                if (opnt > limitDiagram.Marker.Count)
                {
                    opnt = limitDiagram.Marker.Count;
                }
                // Modules 5100 and 5300 always use markers, even for a single point; only other
                // modules switch to the setpoint, which OnSetPointChanged then reads.
                if ((opnt == 1) && ((int)calc.InheritedModule != 5100) && ((int)calc.InheritedModule != 5300))
                {
                    // one setpoint
                    limitDiagram.ShowSetPoint = true;
                    data.SetPointX = (float)limitDataResult.Temp0[0];
                    data.SetPointY = (float)limitDataResult.TempC[0];
                    for (int i = 0; i < limitDiagram.Marker.Count; i++)
                    {
                        limitDiagram.Marker[i].Show = false;
                    }
                }
                else
                {
                    // marker
                    limitDiagram.ShowSetPoint = false;
                    for (int i = 0; i < limitDiagram.Marker.Count; i++)
                    {
                        // Markers beyond the point count are hidden and keep their old positions.
                        limitDiagram.Marker[i].Show = (i < opnt);
                        if (i < opnt)
                        {
                            limitDiagram.Marker[i].Position = new PointF((float)limitDataResult.Temp0[i], (float)limitDataResult.TempC[i]);
                        }
                    }
                }
            }
            else
            {
                limitDiagram.ShowSetPoint = false;
                for (int i = 0; i < limitDiagram.Marker.Count; i++)
                {
                    limitDiagram.Marker[i].Show = false;
                }
            }

            limitDiagram.ZoomFactor = 1f;   //Zoom 100%
        }

        /// <summary>
        /// Maps an evaporating temperature onto the fixed pixel columns 91..374 of the 450x250
        /// PNGs. For example, to=-10, tomin=-40 and tomax=20 give 91 + 0.5*283 = 232.5, which
        /// Convert.ToInt32 rounds to even as 232. Equal min and max make the ratio infinite or NaN,
        /// and the conversion throws.
        /// </summary>
        public int To2X(double to, double tomin, double tomax)
        {
            // Wertebereich der Achsen muss übergeben werden
            int x_min = 91; 
            int x_max = 374;   
            

            // Umrechnung in Diagrammkoordinaten
            int xbild = Convert.ToInt32(x_min + (to - tomin) / (tomax - tomin) * (x_max - x_min));

            return xbild;
        }

        /// <summary>
        /// Rows run from 222 at tcmin up to 10 at tcmax, since pixel y grows downward. For example,
        /// tc=45, tcmin=20 and tcmax=70 give 222 - 0.5*212 = 116.
        /// </summary>
        public int Tc2Y(double tc, double tcmin, double tcmax)
        {

            int y_min = 10;
            int y_max = 222;

            // Umrechnung in Diagrammkoordinaten
            int ybild = Convert.ToInt32(y_max - ((tc - tcmin) / (tcmax - tcmin) * (y_max - y_min)));

            return ybild;
        }

        public FileStreamResult GenerateCO2Schema(CalculationBase calc)
        {
            bool ok = true;
            string error_text = "Wrong parameter format";
            string diagram_type = "";
            int imagewidth = 330;
            int imageheight = 340;

            // The parameters are assembled into a URL and parsed back. The image is drawn only if
            // the parsed "t" value equals "co2"; otherwise an error bitmap is returned.
            var uriBuilderDrawHandler = new UriBuilder(UrlHelper.SchemaUrl);
            var parametersD = new Dictionary<string, string>
            {
                {"t", "co2"},
                { "cid", $"{calc.CalcID}"},
                { "w", imagewidth.ToString() },
                { "h", imageheight.ToString() },
                { "x", DateTimeNowMs.ToString() }
            };

            string uriD = BuildUrlQuery(uriBuilderDrawHandler, parametersD);

            try
            {
                NameValueCollection allParams = HttpUtility.ParseQueryString(uriD);
                // The loop stops at the first key named "t"; a missing value becomes an empty
                // string, which fails the check below.
                foreach (var key in allParams.AllKeys)
                {
                    if (key == "t")
                    {
                        diagram_type = allParams[key] ?? string.Empty;
                        break;
                    }
                }
                if (diagram_type != "co2")
                    ok = false;
            }
            catch
            {
                //Error - couldn't read parameters
                ok = false;
                error_text = "Incorrect parameter format";
            }

            if (ok == true && diagram_type == "co2")
            {
                // calc must be a CalculationCO2; any other type throws InvalidCastException here,
                // outside the try block.
                Bitmap bitmap = new Bitmap(((CalculationCO2)calc).CreateSchemaPicture(imagewidth, imageheight, true));
                MemoryStream ms = new MemoryStream();
                bitmap.MakeTransparent(Color.White);
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                bitmap.Dispose();
                ms.Position = 0L;
                return new FileStreamResult(ms, "image/png");
            }
            else
            {
                // The 450x250 error canvas shows error_text, which keeps its initial text unless
                // parsing threw.
                Bitmap bitmap = new Bitmap(450, 250);    // default IP
                Graphics graphics = Graphics.FromImage(bitmap);
                Font font = new Font(new FontFamily(FontFamily.GenericSansSerif.Name), 12, FontStyle.Regular, GraphicsUnit.Pixel);

                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                SizeF textSize = graphics.MeasureString(error_text, font);

                graphics.FillRectangle(Brushes.White, 10, 10, textSize.Width, textSize.Height);
                graphics.DrawString(error_text, font, Brushes.Silver, new PointF(10, 10));
                graphics.Flush();

                MemoryStream ms = new MemoryStream();
                bitmap.MakeTransparent(Color.White);
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                bitmap.Dispose();
                ms.Position = 0L;
                return new FileStreamResult(ms, "image/png");
            }
        }

        /// <summary>
        /// Draws a capacity and EER/COP chart for t="eer" from up to four operating-point results.
        /// Any other t returns a blank 200x220 transparent image.
        /// </summary>
        public FileStreamResult GenerateDiagram(CalculationBase calc, string diagramParams)
        {
           var parameters = QueryHelpers.ParseQuery(diagramParams);
           int imagewidth = 200;
           int imageheight = 220;

           Bitmap bitmap = new Bitmap(imagewidth, imageheight);

           if (parameters.FirstOrDefault(x => x.Key == "t").Value.ToString() == "eer")
           {
               // generate diagram in EER(COP etc.) /Capacity

               var par_w = parameters.FirstOrDefault(x => x.Key == "w").Value.ToString();
               int.TryParse(par_w, out imagewidth);

               var par_h = parameters.FirstOrDefault(x => x.Key == "h").Value.ToString();
               int.TryParse(par_h, out imageheight);

               double capacityMin = 0, capacityMax = 0, eerMin = 0, eerMax = 0;
               var capacity = new List<double>() { 0, 0, 0, 0 };
               var eer = new List<double>() { 0, 0, 0, 0 };
               double eerCoeff = 0;

               // Values are collected only when results exist and no fatal error is set; otherwise
               // the chart gets default scales and no points.
               if ((calc.Output.CalcResList.Count > 0) && (calc.Output.FatalErrorNr == 0))
               {
                   // get values
                   int opNr = 0;
                   foreach (var opPointResult in calc.Output.CalcResList)
                   {
                       // With EnergyConsumpEfficiency, the rows whose capacity step is A, B, C or
                       // D are taken; with any other method, rows with CircleNo 0 are taken. Rows
                       // are used in list order, at most four.
                       if ((((calc.Input.CalcMethod == enCalcMethod.EnergyConsumpEfficiency)
                           && ((opPointResult.CapStep == "A") || (opPointResult.CapStep == "B") || (opPointResult.CapStep == "C") || (opPointResult.CapStep == "D")))
                           || ((calc.Input.CalcMethod != enCalcMethod.EnergyConsumpEfficiency)
                           && (opPointResult.CircleNo == 0))))
                       {
                           if (calc.Input.CalcMethod == enCalcMethod.EnergyConsumpEfficiency)
                           {
                               capacity[opNr] = opPointResult.CapacityRequ;
                           }
                           else
                           {
                               capacity[opNr] = opPointResult.Capacity;
                           }
                           if (capacity[opNr] > capacityMax)
                           {
                               capacityMax = capacity[opNr];
                           }
                           // A zero minimum counts as unset, so the first value always becomes the
                           // minimum. The minima are reset to 0 below whenever a positive maximum
                           // exists.
                           if ((capacity[opNr] < capacityMin) || (capacityMin == 0))
                           {
                               capacityMin = capacity[opNr];
                           }

                           if (calc.Input.CalcMethod == enCalcMethod.EnergyConsumpEfficiency)
                           {
                               eer[opNr] = opPointResult.COP;
                           }
                           else
                           {
                               eer[opNr] = opPointResult.EER;
                           }
                           if (eer[opNr] > eerMax)
                           {
                               eerMax = eer[opNr];
                           }
                           if ((eer[opNr] < eerMin) || (eerMin == 0))
                           {
                               eerMin = eer[opNr];
                           }

                           opNr++;
                           if (opNr > 3)
                           {
                               // Stops after the fourth selected row, since capacity and eer hold
                               // exactly four slots; unfilled slots stay 0.
                               break;
                           }
                       }
                   }

                   // The coefficient is folded into the EER range so its level line fits inside
                   // the right-hand scale.
                   eerCoeff = calc.Output.EERCoeff;
                   if (eerCoeff > eerMax)
                   {
                       eerMax = eerCoeff;
                   }
                   if ((eerCoeff < eerMin) || (eerMin == 0))
                   {
                       eerMin = eerCoeff;
                   }
               }

               // diagram
               GalreVel.EERDiagram eerDiagram = new GalreVel.EERDiagram();
               if (calc.Input.CalcMethod == enCalcMethod.EnergyConsumpEfficiency)
               {
                   // Capacity steps A–D are placed at 100, 75, 50 and 25 percent and labelled with
                   // their letters instead of a unit.
                   eerDiagram.XAxis.Add(new GalreVel.XValue(100, "A"));
                   eerDiagram.XAxis.Add(new GalreVel.XValue(75, "B"));
                   eerDiagram.XAxis.Add(new GalreVel.XValue(50, "C"));
                   eerDiagram.XAxis.Add(new GalreVel.XValue(25, "D"));
                   eerDiagram.XUnit = ""; // text for A-D
               }
               else
               {
                   eerDiagram.XAxis.Add(new GalreVel.XValue(100));
                   eerDiagram.XAxis.Add(new GalreVel.XValue(75));
                   eerDiagram.XAxis.Add(new GalreVel.XValue(50));
                   eerDiagram.XAxis.Add(new GalreVel.XValue(25));
                   eerDiagram.XUnit = "[%]";
               }
               eerDiagram.LeftCurve = new GalreVel.Curve();
               eerDiagram.LeftCurve.Name = "Qo";
               eerDiagram.LeftCurve.Unit = "[" + Converter.Units(enUnits.Capacity, calc.Options.UnitSystem == enUnitSystem.Imperial) + "]";
               eerDiagram.LeftCurve.Color = Color.Blue;
               // The maximum is rounded up to an even multiple of 100, or of 10 below 100. For
               // example, 345 → ceil(3.45)=4 → 400, 250 → 3 → 4 → 400 and 87 → 9 → 10 → 100. The
               // scale shows 0, half and max.
               if (capacityMax > 0)
               {
                   capacityMin = 0; // from 0 ...
                   if (capacityMax > 100) // round
                   {
                       capacityMax = Math.Ceiling(capacityMax / 100);
                       if (capacityMax % 2 == 1)
                       {
                           capacityMax++; // max 2...10
                       }
                       capacityMax *= 100;
                   }
                   else
                   {
                       capacityMax = Math.Ceiling(capacityMax / 10);
                       if (capacityMax % 2 == 1)
                       {
                           capacityMax++; // max 2...10
                       }
                       capacityMax *= 10;
                   }
                   eerDiagram.LeftCurve.YScale.Add(capacityMin);
                   eerDiagram.LeftCurve.YScale.Add((capacityMax - capacityMin) / 2);
                   eerDiagram.LeftCurve.YScale.Add(capacityMax);
                   eerDiagram.LeftCurve.Y.Add(capacity[0]);
                   eerDiagram.LeftCurve.Y.Add(capacity[1]);
                   eerDiagram.LeftCurve.Y.Add(capacity[2]);
                   eerDiagram.LeftCurve.Y.Add(capacity[3]);
               }
               else
               {
                   // Without positive capacities the axis gets a 0/500/1000 scale and no curve
                   // points.
                   eerDiagram.LeftCurve.YScale.Add(0);
                   eerDiagram.LeftCurve.YScale.Add(500);
                   eerDiagram.LeftCurve.YScale.Add(1000);
               }
               eerDiagram.LeftCurve.DrawLevel = false;
               eerDiagram.LeftCurve.Level = 0;
               eerDiagram.RightCurve = new GalreVel.Curve();
               eerDiagram.RightCurve.Name = calc.Input.CalcMethod == enCalcMethod.EnergyConsumpEfficiency ? "COP" : "EER";
               eerDiagram.RightCurve.Unit = "";
               eerDiagram.RightCurve.Color = Color.Green;
               if (eerMax > 0)
               {
                   eerMin = 0; // from 0 ...
                   // For example, 3.2 becomes 4, and 4.5 becomes 5, which is odd and so becomes 6.
                   eerMax = Math.Ceiling(eerMax);  // round up to next even int number
                   if (eerMax % 2 == 1)
                   {
                       eerMax++; // max 2...12
                   }
                   eerDiagram.RightCurve.YScale.Add(eerMin);
                   eerDiagram.RightCurve.YScale.Add((eerMax - eerMin) / 2);
                   eerDiagram.RightCurve.YScale.Add(eerMax);
                   eerDiagram.RightCurve.Y.Add(eer[0]);
                   eerDiagram.RightCurve.Y.Add(eer[1]);
                   eerDiagram.RightCurve.Y.Add(eer[2]);
                   eerDiagram.RightCurve.Y.Add(eer[3]);
                   // The level line sits at EERCoeff. The switch below names it after the method
                   // and draws it only for the four listed methods.
                   eerDiagram.RightCurve.Level = eerCoeff;
                   switch (calc.Input.CalcMethod)
                   {
                       case enCalcMethod.Eurovent:
                           eerDiagram.RightCurve.NameLevel = enCalcMethod.Eurovent.ToString();
                           eerDiagram.RightCurve.DrawLevel = true;
                           break;
                       case enCalcMethod.NationalCond:
                           eerDiagram.RightCurve.NameLevel = enCalcMethod.NationalCond.ToString();
                           eerDiagram.RightCurve.DrawLevel = true;
                           break;
                       case enCalcMethod.ISEER:
                           eerDiagram.RightCurve.NameLevel = "ISEER";
                           eerDiagram.RightCurve.DrawLevel = true;
                           break;
                       case enCalcMethod.EnergyConsumpEfficiency:
                           eerDiagram.RightCurve.NameLevel = enCalcMethod.EnergyConsumpEfficiency.ToString();
                           eerDiagram.RightCurve.DrawLevel = true;
                           break;
                       default:
                           eerDiagram.RightCurve.NameLevel = String.Empty;
                           eerDiagram.RightCurve.DrawLevel = false;
                           break;
                   }
               }
               else
               {
                   // Without positive EER values the axis gets a 0/4/8 scale, no points and no
                   // level line.
                   eerDiagram.RightCurve.YScale.Add(0);
                   eerDiagram.RightCurve.YScale.Add(4);
                   eerDiagram.RightCurve.YScale.Add(8);
                   eerDiagram.RightCurve.DrawLevel = false;
               }

               // The chart is drawn at a fixed 200x220.
               bitmap = eerDiagram.CreateDiagram(200, 220);
           }

           // Return datastream
           MemoryStream ms = new MemoryStream();
           bitmap.MakeTransparent(Color.White);
           bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
           bitmap.Dispose();
           ms.Position = 0L;

           return new FileStreamResult(ms, "image/png");
        }

    }
}
