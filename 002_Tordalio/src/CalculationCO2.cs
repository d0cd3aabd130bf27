/*
 * Runs the CO2 module of the selection program. It fixes the input to CO2 with R744. It builds the
 * edit fields and choice lists for the LT, MT, PA and EJ stages, runs the booster design and the
 * optional heat recovery design, and turns their output into result rows, result matrices, preset
 * summaries, limit-diagram points and a flow schema picture. Many per-stage helpers read or write
 * the shared co2step field, so a caller sets it, or calls a wrapper that sets it, before the
 * stage-specific query, edit or matrix method. Input arrays are read, changed and written back
 * through their setters. CalculateSingle fills Output.CalcResList and Output.Co2BoosterDesignRes
 * first; the matrices, limit drawing and schema picture then read from them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using GalreVel;
using BelraNex;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;


namespace Tordalio
{
    /// <summary>
    /// Per-stage input arrays and Output.Co2BoosterDesignRes.o_Data use index 0 for LT, 1 for MT
    /// and 2 for PA. The result rows built in CalculateSingle use CircleNo 1, 2 and 3 for the same
    /// stages, so CircleNo is always the stage index plus one.
    /// </summary>
    public class CalculationCO2 : CalculationBase
    {
        /// <summary>
        /// Optional. When it is null, every telemetry call in CalculateSingle is skipped through
        /// the null-conditional operator, and a using statement on a null operation is allowed, so
        /// the design still runs.
        /// </summary>
        private readonly TelemetryClient telemetryClient;

        /// <summary>
        /// Stage indices in the order 0 LT, 1 MT, 2 PA. This is the same order the literal indices
        /// into o_Data, Temp0Array and the other per-stage arrays use throughout this class.
        /// </summary>
        private const int STAGE_LT = 0;
        private const int STAGE_MT = 1;
        private const int STAGE_PA = 2;

        /// <summary>
        /// Read by GetComprList_Sql. When it is true and the MT or PA stage uses FIExternal power
        /// control, the compressor query is limited to the VARISPD series. Otherwise the stage's
        /// chosen series applies. The caller sets it before asking for a list.
        /// </summary>
        public bool firstcompr;

        protected override void InitInputData()
        {
            base.InitInputData();
            // The base defaults are set first, so these lines override them: the module, CO2 mode,
            // refrigerant R744 and the WithoutFC converter type are fixed whatever the base chose.
            Input.ModulID = enModulID.CO2;
            Input.ModeCO2 = true;
            Input.Refrigerant = enRef.R744;
            Input.FCType = enFCType.WithoutFC;
        }

        public override void Dispose()
        {
            // The input handlers are removed before the schema picture is disposed, so no input
            // event can reach this object while it is being torn down.
            UnregisterInputEvents();
            co2Schema.Dispose();
        }

        private void Input_ModePARChanged(object sender, EventArgs e)
        {
            // A change of the parallel mode switches to the single-point method and rebuilds the
            // operating point matrix with GetOpPointsMatrix(true).
            Input.CalcMethod = enCalcMethod.Points1;
            GetOpPointsMatrix(true);
        }

        protected override void UnregisterInputEvents()
        {
            // This must stay symmetric with RegisterInputEvents, so that every handler added there
            // is removed here and no handler is left subscribed after Dispose.
            base.UnregisterInputEvents();
            Input.SystemDesignChanged -= Input_SystemDesignChanged;
            Input.Flags_UsefulSuperheatChanged -= Input_Flags_UsefulSuperheatChanged;
            Input.ModePARChanged -= Input_ModePARChanged;
        }

        protected override void RegisterInputEvents()
        {
            base.RegisterInputEvents();
            Input.SystemDesignChanged += Input_SystemDesignChanged;
            Input.Flags_UsefulSuperheatChanged += Input_Flags_UsefulSuperheatChanged;
            Input.ModePARChanged += Input_ModePARChanged;
        }

        void Input_SystemDesignChanged(object sender, EventArgs e)
        {
            // A system design change turns capacity preselection on. GetPresetList then adds the
            // capacity row, and the capacity and ratio edits become enabled.
            Input.Flags_PreselCapa = true;
        }

        /// <summary>
        /// This handler is registered and unregistered together with the others, but it takes no
        /// action.
        /// </summary>
        void Input_Flags_UsefulSuperheatChanged(object sender, EventArgs e)
        {
        }


        protected override void CreateAccessories()
        {
            // The external frequency inverter is added after the base accessories.
            // IsAccModulVisible decides when it is shown.
            base.CreateAccessories();
            CreateExtFrequInverter();
        }

        #region schema painting
 
        // img = image, txt = text, var = variable, expr = expression
        private const string schemaConfiguration = "img;img_bkgnd;0;0;CO2Flow_Base.png\n" +
                          "img;img_glbase;80;285;CO2Flow_GLBase.png;0xff00ff\n" +
                          "img;img_par;415;207;CO2Flow_ParallelCompressor.png;0xff00ff\n" +
                          "img;img_lt;126;358;CO2LtStage.png;0xff00ff\n" +
                          "img;img_ac;11;491;CO2Flow_AC.png\n" +
                          "img;img_desup;  600;624;CO2Flow_Desuperheater.png\n" +
                          "img;img_flash;  103;197;CO2Flow_IHKFlashGas.png;0xff00ff\n" +
                          "img;img_lowtemp;103;647;CO2Flow_IHXFlow_Flash.png;0xff00ff\n" +
                          "img;img_gliwt;102;306;CO2Flow_GLIWT.png;0xff00ff\n" +
                          "img;img_bypass;201;401;CO2_Bypass.png\n" +
                          "img;img_hr1;600;45;CO2Flow_HeatReclaim.png\n" +
                          "img;img_hr2;458;45;CO2Flow_HeatReclaim.png\n" +
                          "img;img_hr3;316;45;CO2Flow_HeatReclaim.png\n" +
                          "img;img_ej;80;306;CO2Ejektor.png;0xff00ff\n" +
                          "txt;txt_lt_1;631;806;120;30;LT[Nr1=1].T\n" +
                          "txt;txt_lt_2;631;680;120;30;LT[Nr1=2].T\n" +
                          "txt;txt_lt_3;631;595;120;30;LT[Nr1=3].T\n" +
                          "txt;txt_lt_5;  7;708;120;30;LT[Nr1=5].T\n" +
                          "txt;txt_lt_11;174;844;120;30;LT[Nr1=11].T\n" +
                          "txt;txt_lt_12;418;833;120;30;LT[Nr1=12].T\n" +
                          "txt;txt_mt_1;630;419;120;30;MT[Nr1=1].T\n" +
                          "txt;txt_mt_2;631;248;120;30;MT[Nr1=2].T\n" +
                          "txt;txt_mt_4; 28; 59;120;30;MT[Nr1=4].T\n" +
                          "txt;txt_mt_5;  7;265;120;30;MT[Nr1=5].T\n" +
                          "txt;txt_mt_7;  0;448;105;30;MT[Nr1=7].T\n" +
                          "txt;txt_mt_11;172;607;120;30;MT[Nr1=11].T\n" +
                          "txt;txt_mt_12;390;617;120;30;MT[Nr1=12].T\n" +
                          "txt;txt_mt_18;400;415;120;30;MT[Nr1=18].T\n" +
                          "txt;txt_gl_3;  5;150;120;30;MT[Nr1=3].T\n" +
                          "txt;txt_gl_4;  5;370;105;30;MT[Nr1=4].T\n" +
                          "txt;txt_gl_5;220;625;120;30;MT[Nr1=5].T\n" +
                          "txt;txt_p_21;466;419;120;30;PA[Nr1=21].T\n" +
                          "txt;txt_p_22;465;260;120;30;PA[Nr1=22].T\n" +
                          "txt;txt_p_24;744; 59;120;30;PA[Nr1=24].T\n" +
                          "txt;txt_hr_1;230;150;120;30;HR:RefOutTemp\n" +
                          "var;sw_lt;     0\n" +
                          "var;sw_par;    0\n" +
                          "var;sw_ac;     0\n" +
                          "var;sw_desup;  0\n" +
                          "var;sw_flash;  0\n" +
                          "var;sw_lowtemp;0\n" +
                          "var;sw_hr1;0\n" +
                          "var;sw_hr2;0\n" +
                          "var;sw_hr3;0\n" +
                          "var;sw_glb;0\n" +
                          "var;sw_gli;0\n" +
                          "var;sw_ej;0\n" +
                          "expr;x_show_ac;sw_ac & sw_par & !sw_glb\n" +
                          "expr;x_show_flash;sw_flash & !sw_glb\n" +
                          "expr;x_show_bypass;!sw_par & !sw_glb\n" +
                          "expr;x_show_iwt_temp;!sw_par & sw_flash\n" +
                          "show;img_glbase;sw_glb\n" +
                          "show;img_gliwt;sw_gli\n" +
                          "show;img_lt;sw_lt\n" +
                          "show;img_par;sw_par\n" +
                          "show;img_ac;x_show_ac\n" +
                          "show;img_desup;sw_desup\n" +
                          "show;img_flash;x_show_flash\n" +
                          "show;img_lowtemp;sw_lowtemp\n" +
                          "show;img_bypass;x_show_bypass\n" +
                          "show;img_hr1;sw_hr1\n" +
                          "show;img_hr2;sw_hr2\n" +
                          "show;img_hr3;sw_hr3\n" +
                          "show;img_ej;sw_ej\n" +
                          "show;txt_lt_1;sw_lt\n" +
                          "show;txt_lt_2;sw_lt\n" +
                          "show;txt_lt_3;sw_desup\n" +
                          "show;txt_lt_5;sw_lowtemp\n" +
                          "show;txt_lt_11;sw_lt\n" +
                          "show;txt_lt_12;sw_lt\n" +
                          "show;txt_mt_5;x_show_flash\n" +
                          "show;txt_mt_18;x_show_iwt_temp\n" +
                          "show;txt_p_21;sw_par\n" +
                          "show;txt_p_22;sw_par\n" +
                          "show;txt_p_24;sw_par\n" +
                          "show;txt_hr_1;sw_hr1\n" +
                          "show;txt_gl_3;sw_glb\n" +
                          "show;txt_gl_4;sw_glb\n" +
                          "show;txt_gl_5;sw_glb\n";


        /// <summary>
        /// The flow schema is built from schemaConfiguration, one entry per line with
        /// semicolon-separated fields. An img entry places a picture at x;y, with an optional extra
        /// value. A txt entry places a text box at x;y;width;height; its last field names a stage
        /// point, while CreateSchemaPicture fills the texts itself. A var entry declares a switch
        /// with its start value. An expr entry combines switches with &amp; and ! into a named
        /// condition. A show entry ties an element's visibility to a switch or condition. For
        /// example, img_ac appears only when sw_ac and sw_par are 1 and sw_glb is 0.
        /// </summary>
        DynamicPicture co2Schema = new DynamicPicture();

        #endregion
        
        /// <summary>
        /// The schema is configured once, with image files taken from schema\Dynamic under the
        /// images directory. The same picture object is reused by every CreateSchemaPicture call
        /// and disposed in Dispose.
        /// </summary>
        public CalculationCO2(UserData user = null, TelemetryClient telemetryClient = null) : base(user)
        {
            co2Schema.Configure(schemaConfiguration, Path.Combine(GlobalOptions.PathToImagesDirectory, @"schema\Dynamic"));
            this.telemetryClient = telemetryClient;
         }


        /// <summary>
        /// Identifies this calculation as the CO2 module for code that asks which module a
        /// calculation belongs to.
        /// </summary>
        public override enModulID InheritedModule => enModulID.CO2;

        /// <summary>
        /// Draws the flow schema for the current input and the last result. First every switch
        /// variable is set, so the expr and show rules decide which parts appear. Then every text
        /// box is filled, and finally the image is drawn at the requested size. All switches and
        /// all texts are assigned on every call, so nothing from an earlier picture remains.
        /// </summary>
        public Image CreateSchemaPicture(int width, int height, bool keepAspectRatio = true)
        {
            // The GustavLorentzen design has its own base image. It turns off every booster part
            // and keeps only the parallel internal heat exchanger switch, which follows
            // Flags_CO2IHXParallel.
            bool bGasCooler = (Input.SystemDesign == enSystemDesign.CO2GustavLorentzen);

            if (bGasCooler)
            {
                co2Schema.SetVariable("sw_glb", 1);
                co2Schema.SetVariable("sw_gli", Input.Flags_CO2IHXParallel ? 1 : 0);
                co2Schema.SetVariable("sw_lt", 0);
                co2Schema.SetVariable("sw_par", 0);
                co2Schema.SetVariable("sw_ac", 0);
                co2Schema.SetVariable("sw_desup", 0);
                co2Schema.SetVariable("sw_flash", 0);
                co2Schema.SetVariable("sw_lowtemp", 0);
                co2Schema.SetVariable("sw_ej", 0);
            }
            else
            {
                // Booster designs take each switch from the input flags. The desuperheater and
                // low-temperature exchanger parts need the LT stage enabled as well as their own
                // flag, so they disappear when LT is off.
                co2Schema.SetVariable("sw_glb", 0);
                co2Schema.SetVariable("sw_gli", 0);
                co2Schema.SetVariable("sw_lt", Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT) ? 1 : 0);
                co2Schema.SetVariable("sw_par", Input.IsCo2ParallelMode ? 1 : 0);
                co2Schema.SetVariable("sw_ac", Input.Flags_CO2ParallelSideload ? 1 : 0);
                co2Schema.SetVariable("sw_desup", Input.Flags_CO2Deheater && Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT) ? 1 : 0);
                co2Schema.SetVariable("sw_flash", Input.Flags_CO2IHXParallel ? 1 : 0);
                co2Schema.SetVariable("sw_lowtemp", Input.Flags_CO2Iwt && Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT) ? 1 : 0);
                co2Schema.SetVariable("sw_ej", Input.CO2EjectorEnabled? 1 : 0);
            }

            // The three heat recovery exchanger images are switched in both designs, one switch
            // for each exchanger index 0 to 2.
            co2Schema.SetVariable("sw_hr1", Input.GetCo2HeatRecovery(0) ? 1 : 0);
            co2Schema.SetVariable("sw_hr2", Input.GetCo2HeatRecovery(1) ? 1 : 0);
            co2Schema.SetVariable("sw_hr3", Input.GetCo2HeatRecovery(2) ? 1 : 0);

            // The texts start empty, so points that have no result, or do not belong to the
            // current design, leave their boxes blank.
            string t1 = "";
            string t2 = "";
            string t3 = "";
            string t5 = "";
            string t11 = "";
            string t12 = "";
            string t21 = "";
            string t22 = "";
            string t4 = "";
            string mt5 = "";
            string t7 = "";
            string mt11 = "";
            string mt12 = "";
            string t18 = "";
            string p3 = "";
            string p4 = "";
            string p5 = "";
            string pa21 = "";
            string pa22 = "";
            string pa24 = "";
            string hrt = "";

            // The temperature unit suffix is appended to every value, chosen by Options.IpUnits.
            string unit = Converter.Units(enUnits.T, Options.IpUnits);

            // Without a booster result, all text boxes stay empty.
            if (Output?.Co2BoosterDesignRes!=null)
            {
                // o_Data[0] holds the LT stage. Its points are shown only for booster designs,
                // never for GustavLorentzen.
                if (Output.Co2BoosterDesignRes.o_Data[0] != null && !bGasCooler)
                {
                    t1 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[0], 1, unit);
                    t2 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[0], 2, unit);
                    t3 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[0], 3, unit);
                    t5 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[0], 5, unit);
                    t11 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[0], 11, unit);
                    t12 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[0], 12, unit);
                }
                // o_Data[1] holds the MT stage, and its points 1 and 2 are used by both designs.
                // GustavLorentzen adds points 3 and 4 plus the MT evaporating temperature taken
                // from the input. Booster designs add points 4, 5, 7, 11, 12 and 18.
                if (Output.Co2BoosterDesignRes.o_Data[1] != null)
                {
                    t21 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[1], 1, unit);
                    t22 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[1], 2, unit);
                    if (bGasCooler)
                    {
                        p3 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[1], 3, unit);
                        p4 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[1], 4, unit);
                        // This value comes from the input, not from the result, and uses the same
                        // one-decimal format as FindTemperature.
                        p5 = Input.Temp0Array[1].ToString("0.0") + unit;
                    }
                    else
                    {
                        t4 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[1], 4, unit);
                        mt5 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[1], 5, unit);
                        t7 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[1], 7, unit);
                        mt11 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[1], 11, unit);
                        mt12 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[1], 12, unit);
                        t18 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[1], 18, unit);
                    }
                }
                // o_Data[2] holds the PA stage, whose state points are numbered from 21 upward.
                if (Output.Co2BoosterDesignRes.o_Data[2] != null && !bGasCooler)
                {
                    pa21 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[2], 21, unit);
                    pa22 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[2], 22, unit);
                    pa24 = FindTemperature(Output.Co2BoosterDesignRes.o_Data[2], 24, unit);
                }
                // Only the refrigerant outlet temperature of the first exchanger is shown, with
                // one decimal and the unit.
                if (Output != null && Output.Co2HeatRecoveryRes != null)
                {
                    hrt = Output.Co2HeatRecoveryRes.o_HXArray[0].o_RefrOutTemperature.ToString("0.0")
                          + unit;
                }
            }

            co2Schema.SetText(@"txt_lt_1", t1);
            co2Schema.SetText(@"txt_lt_2", t2);
            co2Schema.SetText(@"txt_lt_3", t3);
            co2Schema.SetText(@"txt_lt_5", t5);
            co2Schema.SetText(@"txt_lt_11", t11);
            co2Schema.SetText(@"txt_lt_12", t12);
            co2Schema.SetText(@"txt_mt_1", t21);
            co2Schema.SetText(@"txt_mt_2", t22);
            co2Schema.SetText(@"txt_mt_4", t4);
            co2Schema.SetText(@"txt_mt_5", mt5);
            co2Schema.SetText(@"txt_mt_7", t7);
            co2Schema.SetText(@"txt_mt_11", mt11);
            co2Schema.SetText(@"txt_mt_12", mt12);
            co2Schema.SetText(@"txt_mt_18", t18);
            co2Schema.SetText(@"txt_gl_3", p3);
            co2Schema.SetText(@"txt_gl_4", p4);
            co2Schema.SetText(@"txt_gl_5", p5);
            co2Schema.SetText(@"txt_p_21", pa21);
            co2Schema.SetText(@"txt_p_22", pa22);
            co2Schema.SetText(@"txt_p_24", pa24);

            co2Schema.SetText(@"txt_hr_1", hrt);

            // A transparent text background lets the texts sit directly on the picture.
            co2Schema.TextBackgroundColor = Color.Transparent;

            // The picture reflects the switches and texts just set. keepAspectRatio is passed
            // straight through to CreateImage.
            return co2Schema.CreateImage(width, height, keepAspectRatio);

        }

        /// <summary>
        /// Returns the T1 of the first state point whose Nr1 equals nr1, formatted with one decimal
        /// and the unit. It returns an empty string when no entry matches or all entries are null.
        /// For example, T1 = 4.56 at Nr1 = 2 gives "4.6" followed by the unit.
        /// </summary>
        private string FindTemperature(CO2CALC_CO2Booster_OutData data, int nr1, string unit)
        {
            string res = "";

            // This is a linear scan. A later entry with the same Nr1 is ignored, because the loop
            // stops at the first match.
            foreach (CO2CALC_CO2BoosterDesign_SP sp in data.SP)
                    if (sp != null && sp.Nr1 == nr1)
                    {
                        res = sp.T1.ToString("0.0") + unit;
                        break;
                    }

            return res;
        }

        /// <summary>
        /// Rebuilds the preset summary shown beside the results. The call order sets the row order.
        /// Each call adds at most one row, except RATIO, which can add one row per compressor.
        /// Values are tab-separated into LT, MT and PA columns.
        /// </summary>
        public override void GetPresetList()
        {
            // A new list is created, so rows from an earlier calculation are dropped.
            Output.PresetProperties = new List<PresetProperties>();

            GetPresetList_Fill("SYSTEM");
            GetPresetList_Fill("SERIE");
            GetPresetList_Fill("OPMODE");
            // Capacity is an input only when preselection is on, so its row appears only then.
            if (Input.Flags_PreselCapa)
            {
                GetPresetList_Fill("LEIST");
            }
            GetPresetList_Fill("COMPRCNT");
            GetPresetList_Fill("RATIO");
            GetPresetList_Fill("TEMP0");
            GetPresetList_Fill("TEMPC");
            GetPresetList_Fill("TEMPSUC");
            GetPresetList_Fill("TEMPN"); //useful superheat
            GetPresetList_Fill("HIGHPRESS");
            GetPresetList_Fill("GASCOOLOUT");
            GetPresetList_Fill("SUBCOOLINT");
            // These rows appear only when their feature is on, and GetPresetList_Fill can still
            // skip a row when the stage or operating mode does not apply.
            if (Input.SystemDesign == enSystemDesign.CO2Flashgas)
                GetPresetList_Fill("MIDPRESS");
            if (Input.Flags_CO2ParallelSideload)
                GetPresetList_Fill("KLIMA");
            if (Input.Flags_CO2IHXParallel)
                GetPresetList_Fill("IWTPAR");
            if (Input.Flags_CO2Deheater)
                GetPresetList_Fill("DEHEAT");
            if (Input.Flags_CO2Iwt)
                GetPresetList_Fill("IWTTK");
            GetPresetList_Fill("NETFRQ");
            GetPresetList_Fill("NETVOLT");

            // Heat recovery rows come last. All of them are skipped when exchanger 1 is off.
            GetHeatRecoveryPresetList_Fill("HR_EMPTYLINE");
            GetHeatRecoveryPresetList_Fill("HR_ENABLE");
            GetHeatRecoveryPresetList_Fill("HR_INLETTEMP");
            GetHeatRecoveryPresetList_Fill("HR_OUTETTEMP");
            GetHeatRecoveryPresetList_Fill("HR_CAPACITY");
            GetHeatRecoveryPresetList_Fill("HR_FLUIDCP");  // Fluid Specific Heat Capacity
            GetHeatRecoveryPresetList_Fill("HR_MINPINCHPIOINT");
        }


        /// <summary>
        /// Rows of heat recovery selection should be in same order for different colums.
        /// </summary>
        public void GetHeatRecoveryPresetList_Fill(string entry)
        {
            // Every heat recovery row needs exchanger 1 to be on. Exchangers 2 and 3 fill their
            // columns only when enabled, but the tab for an empty column is still kept, so all
            // rows have the same column positions. For example, with exchangers 1 and 2 on,
            // HR_ENABLE yields "1\t2\t".
            if(Input.GetCo2HeatRecovery(0))
            {
                bool hc2 = Input.GetCo2HeatRecovery(1);

                bool hc3 = Input.GetCo2HeatRecovery(2);                

                switch (entry)
                {
                    case "HR_EMPTYLINE":
                        // A blank label and value separate the heat recovery rows from the booster
                        // rows above.
                        Output.PresetProperties.Add(new PresetProperties { Label = string.Empty, Value = string.Empty });
                        break;
                    case "HR_ENABLE":
                        string enable = "1";
                        enable += "\t" + (hc2 ? "2" : "");
                        enable += "\t" + (hc3 ? "3" : "");

                        Output.PresetProperties.Add(new PresetProperties
                                                    {
                                                        Label = DataBase.Token("GLOB_HX", Options.Lang),
                                                        Value = enable
                                                    });
                        break;
                    case "HR_INLETTEMP":
                        // Column 1 always holds exchanger 1's value. Columns 2 and 3 hold the
                        // value, or an empty string when that exchanger is off.
                        string fluidInletTemp = ResDbl(Input.GetCo2HcFluidInTemperature(0), enUnits.dT, false);                        
                        fluidInletTemp += "\t" + (hc2 ? ResDbl(Input.GetCo2HcFluidInTemperature(1), enUnits.dT, false) : "");
                        fluidInletTemp += "\t" + (hc3 ? ResDbl(Input.GetCo2HcFluidInTemperature(2), enUnits.dT, false) : "");

                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token("GLOB_FluidIn", Options.Lang),
                            Value = fluidInletTemp
                        });
                        break;
                    case "HR_OUTETTEMP":
                        string fluidOutletTemp = ResDbl(Input.GetCo2HcFluidOutTemperature(0), enUnits.dT, false);                        
                        fluidOutletTemp += "\t" + (hc2 ? ResDbl(Input.GetCo2HcFluidOutTemperature(1), enUnits.dT, false) : "");
                        fluidOutletTemp += "\t" + (hc3 ? ResDbl(Input.GetCo2HcFluidOutTemperature(2), enUnits.dT, false) : "");

                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token("GLOB_FluidOut", Options.Lang),
                            Value = fluidOutletTemp
                        });
                        break;
                    case "HR_CAPACITY":
                        string fluidCapacity = ResDbl(Input.GetCo2HcCapacity(0), enUnits.Q, false);                        
                        fluidCapacity += "\t" + (hc2 ? ResDbl(Input.GetCo2HcCapacity(1), enUnits.Q, false) : "");
                        fluidCapacity += "\t" + (hc3 ? ResDbl(Input.GetCo2HcCapacity(2), enUnits.Q, false) : "");

                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token("GLOB_Heatcap", Options.Lang),
                            Value = fluidCapacity
                        });
                        break;
                    case "HR_FLUIDCP":
                        string fluidSpecificHeatCapacity = ResDbl(Input.GetCo2HcFluidSpecificHeatCapacity(0), enUnits.Cp, false);          
                        fluidSpecificHeatCapacity += "\t" + (hc2 ? ResDbl(Input.GetCo2HcFluidSpecificHeatCapacity(1), enUnits.Cp, false) : "");
                        fluidSpecificHeatCapacity += "\t" + (hc3 ? ResDbl(Input.GetCo2HcFluidSpecificHeatCapacity(2), enUnits.Cp, false) : "");

                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token("GLOB_SpecHeatCap", Options.Lang),
                            Value = fluidSpecificHeatCapacity
                        });
                        break;
                    case "HR_MINPINCHPIOINT":
                        string minPinchPoint = ResDbl(Input.GetCo2HcMinPinchPoint(0), enUnits.dT, false);          
                        minPinchPoint += "\t" + (hc2 ? ResDbl(Input.GetCo2HcMinPinchPoint(1), enUnits.dT, false) : "");
                        minPinchPoint += "\t" + (hc3 ? ResDbl(Input.GetCo2HcMinPinchPoint(2), enUnits.dT, false) : "");

                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token("GLOB_MinPinchPoint", Options.Lang),
                            Value = minPinchPoint
                        });
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Adds the preset row named by entry. Tabs separate the columns: first LT, second MT,
        /// third PA. So an MT-only value starts with one tab, a PA-only value starts with two tabs,
        /// and an LT-only value ends with a tab. Entries not handled here go to the base class.
        /// </summary>
        public override void GetPresetList_Fill(string entry)
        {
            string s = "";
            
            switch(entry)
            {
                case "SYSTEM":
                    // The system design name is looked up through the localisation token
                    // SEL_SysDesign_ followed by the enum name.
                    Output.PresetProperties.Add(new PresetProperties { Label = DataBase.Token("PAR_System", Options.Lang), Value = DataBase.Token("SEL_SysDesign_" + Input.SystemDesign.ToString(), Options.Lang) });
                    break;
                case "LEIST":
                    s = "";
                    // A disabled LT stage leaves the first column empty, but the tab is still
                    // added, so MT stays in the second column.
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                        s = ResDbl(Input.CapacityArray[0], enUnits.Q, true);
                    s += "\t";
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.MT))
                        s+= ResDbl(Input.CapacityArray[1], enUnits.Q, true);
                    Output.PresetProperties.Add(new PresetProperties { Label = DataBase.Token("GLOB_KLeis", Options.Lang), Value = s});
                    break;
                case "SERIE":
                    s = "";
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                        s += Converter.SeriesStr(Input.SeriesArray[0], Options.Lang);
                    s += "\t";
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.MT))
                        s += Converter.SeriesStr(Input.SeriesArray[1], Options.Lang);
                    // The PA column and its separator are added only for an enabled PA stage, so
                    // the row has two or three columns.
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.PA))
                        s += "\t" + Converter.SeriesStr(Input.SeriesArray[2], Options.Lang);
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_Serie", Options.Lang),
                        Value = s
                    });
                    break;
                case "OPMODE":
                    s = "";
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                        s += Converter.OpModeStr(Input.OpModeArray[0], Options.Lang);
                    s += "\t";
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.MT))
                        s += Converter.OpModeStr(Input.OpModeArray[1], Options.Lang);
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.PA))
                        s += "\t" + Converter.OpModeStr(Input.OpModeArray[2], Options.Lang);
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_Betr", Options.Lang),
                        Value = s
                    });
                    break;
                case "COMPRCNT":
                    s = "";
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                        s += Input.ComprCountArray[0].ToString();
                    s += "\t";
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.MT))
                        s += Input.ComprCountArray[1].ToString();
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.PA))
                        s += "\t" + Input.ComprCountArray[2].ToString();
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("PAR_CntCompr", Options.Lang),
                        Value = s
                    });
                    break;
                case "RATIO":
                    // Adds one row per compressor position, up to 10. A row appears when any
                    // enabled stage has that many compressors. For example, 2 LT and 3 MT
                    // compressors give rows #1 to #3, and row #3 has an empty LT column.
                    if (Input.Flags_PreselCapa)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            // A stage's column is filled only while i is below that stage's
                            // compressor count and the stage is enabled.
                            bool ltStage = i < Input.ComprCountArray[0] && Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT);
                            bool mtStage = i < Input.ComprCountArray[1] && Input.Co2EnabledStage.HasFlag(enCo2StageEnable.MT);
                            bool gasCoolerStage = i < Input.ComprCountArray[2] && Input.Co2EnabledStage.HasFlag(enCo2StageEnable.PA);
                            if (ltStage || mtStage || gasCoolerStage)
                            {
                                s = ltStage
                                        ? ResDbl(Input.ComprRatioArray[0, i], enUnits.pct, true)
                                        : "";
                                s += "\t";
                                if (mtStage) s += (ResDbl(Input.ComprRatioArray[1, i], enUnits.pct, true));
                                if (gasCoolerStage) s += ("\t" + ResDbl(Input.ComprRatioArray[2, i], enUnits.pct, true));
                                Output.PresetProperties.Add(new PresetProperties
                                {
                                    Label = String.Format("#{0}", i + 1),
                                    Value = s
                                });
                            }
                        }
                    }

                    break;
                case "TEMP0":
                    s = "";
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                        s += ResDbl(Input.Temp0Array[0], enUnits.T, false);
                    s += "\t";
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.MT))
                        s += ResDbl(Input.Temp0Array[1], enUnits.T, false);
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_TTo", Options.Lang),
                        Value = s
                    });
                    break;
                case "TEMPC":
                    // The condensing temperature is shown only in the VELVORA_CO2transcr mode of
                    // MT (index 1); other modes skip the row. It sits in the MT column.
                    if (Input.OpModeArray[1] != enOpMode.VELVORA_CO2transcr)
                        break;
                    s = "\t" + ResDbl(Input.TempCondArray[1], enUnits.T, false);
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_TTc", Options.Lang),
                        Value = s
                    });
                    break;
                case "HIGHPRESS":
                    // The high pressure row belongs to the VELVORA_CO2subcr mode of MT. Without a
                    // fixed high pressure (Flags_CO2HighPressure off), it reads Auto.
                    if (Input.OpModeArray[1] != enOpMode.VELVORA_CO2subcr)
                        break;
                    s = "\t";
                    if (Input.Flags_CO2HighPressure)
                        s += ResDbl(Input.HighPressure, enUnits.p, true);
                    else
                        s += "Auto";
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_Highpressure", Options.Lang),
                        Value = s
                    });
                    break;
                case "MIDPRESS":
                    if (Input.SystemDesign == enSystemDesign.CO2Flashgas)
                    {
                        // Index 1 is the medium pressure and index 2 its computed temperature;
                        // index 0 is null. The Length check guards the access to index 2.
                        var midpres = GetMediumPressureEdit(false);
                        if (midpres.Length > 2)
                            s += ("\t" + midpres[1].Text + " " + midpres[1].Unit + " / " + midpres[2].Text + " " +
                                  midpres[2].Unit);
                    }
                    // The row is added even when the design is not Flashgas; in that case its
                    // value is empty.
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("F2HK_MDrk", Options.Lang),
                        Value = s
                    });
                    break;
                case "GASCOOLOUT":
                    if (Input.OpModeArray[1] != enOpMode.VELVORA_CO2subcr)
                        break;
                    s = "\t" + ResDbl(Input.TempGasCooler, enUnits.T, false);
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("VELVORA_GasCoolingOutlet", Options.Lang),
                        Value = s
                    });
                    break;
                // The internal subcooling row appears only in the VELVORA_CO2transcr mode of MT,
                // and it shows the MT entry (index 1) of GetSubCoolIntEdit.
                case "SUBCOOLINT":
                    if (Input.OpModeArray[1] != enOpMode.VELVORA_CO2transcr)
                        break;
                    var subcool = GetSubCoolIntEdit(false);
                    s = "\t" + subcool[1].Text + subcool[1].Unit;
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("PAR_TLrel", Options.Lang),
                        Value = s
                    });
                    break;
                case "SUBCOOLEXT":
                    // The MT value is always written. The LT value is written only for an enabled
                    // LT stage, so a disabled LT leaves the first column empty.
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                        s += ResDbl(Input.TempSubCoolExtArray[0], enUnits.dT, false);
                    s += "\t" + ResDbl(Input.TempSubCoolExtArray[1], enUnits.dT, false);
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("FCO2_SubCoolExt", Options.Lang),
                        Value = s
                    });
                    break;
                case "TEMPSUC":
                    // Both suction entries are built, but the LT text is dropped when LT is off,
                    // which leaves the first column empty.
                    var tempsuc = GetCO2TempSuctionEdit(false);
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                        s += tempsuc[0].Text + " " + tempsuc[0].Unit;
                    s += "\t" + tempsuc[1].Text + " " + tempsuc[1].Unit;
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("FCO2_EvapSuperheat", Options.Lang),
                        Value = s
                    });
                    break;
                case "TEMPN":
                    // GetCO2UsefulSuperheatEdit returns LT, MT and PA entries and turns
                    // Flags_UsefulSuperheat on. The PA column is added only for an enabled PA
                    // stage.
                    var usefsh = GetCO2UsefulSuperheatEdit(false);
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                        s += usefsh[0].Text + " " + usefsh[0].Unit;
                    s += "\t" + usefsh[1].Text + " " + usefsh[1].Unit;
                    if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.PA))
                        s += "\t" + usefsh[2].Text + " " + usefsh[2].Unit;
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("FCO2_SuperhSuctLine", Options.Lang),
                        Value = s
                    });
                    break;
                case "DEHEAT":
                    // The desuperheater temperature belongs to the LT stage, so the row is skipped
                    // without LT. The trailing tab places the value in the first column.
                    if (!Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                        break;
                    s = ResDbl(Input.TempDeheatArray[0], enUnits.T, false) + "\t";
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("cadnote_desuperheater", Options.Lang),
                        Value = s
                    });
                    break;
                case "IWTTK":
                    // Same rule for the LT internal heat exchanger: the row needs the LT stage,
                    // and its value goes in the first column.
                    if (!Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                        break;
                    var iwttk = GetCO2IwtTkStufeEdit(false);
                    s = iwttk.Text + " " + iwttk.Unit + "\t";
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("FCO2_IWTTK", Options.Lang),
                        Value = s
                    });
                    break;
                case "NETFRQ":
                    // The frequency and voltage rows show the item that is currently selected
                    // (NewItemIndex) in the respective list.
                    var freq = GetPowerFreqList(false);
                    s = freq.Data[freq.NewItemIndex].text + "\t";
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_NetFreq", Options.Lang),
                        Value = s
                    });
                    break;
                case "NETVOLT":
                    var mtr = GetMotorList();
                    s = mtr.Data[mtr.NewItemIndex].text + "\t";
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("GLOB_NetVolt", Options.Lang),
                        Value = s
                    });
                    break;
                case "KLIMA":
                    // The sideload capacity goes in the PA column, and only in parallel mode.
                    if (!Input.IsCo2ParallelMode)
                        break;
                    s = "\t\t" + ResDbl(Input.Co2ParallelSideloadCapacity, enUnits.Q, false);
                    Output.PresetProperties.Add(new PresetProperties
                    {
                        Label = DataBase.Token("FCO2_ParallelSideload", Options.Lang),
                        Value = s
                    });
                    break;
                case "IWTPAR":
                    // GustavLorentzen shows the internal heat exchanger edit in the MT column.
                    // Other designs show the parallel value in the PA column, and only in parallel
                    // mode.
                    if (Input.SystemDesign==enSystemDesign.CO2GustavLorentzen)
                    {
                        var iwtpar = GetIHXParallelEdit(false);
                        s = "\t" + iwtpar.Text + " " + iwtpar.Unit;
                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token("FCO2_IHX", Options.Lang),
                            Value = s
                        });
                    }
                    else
                    {
                        if (!Input.IsCo2ParallelMode)
                            break;
                        s = "\t\t" + ResDbl(Input.Co2IHXParallelCapacity, enUnits.dT, false);
                        Output.PresetProperties.Add(new PresetProperties
                        {
                            Label = DataBase.Token("FCO2_IHXParallel", Options.Lang),
                            Value = s
                        });
                    }
                    break;

                // Any entry not handled above is passed to the base class, which produces its row
                // or none.
                default:
                    base.GetPresetList_Fill(entry);
                    break;
            }
        }

        public override void Calculate()
        {
            // Only single-point calculation is supported; Calculate always runs CalculateSingle.
            CalculateSingle();
        }

        /// <summary>
        /// Splits a bit-flag hint into its single-bit values and appends each one not already in
        /// hints. pwr2 doubles from 1; in the default unchecked arithmetic it wraps to int.MinValue
        /// and then to 0, which ends the loop after 32 passes. For example, hint 5 adds 1 and 4,
        /// and a later hint 6 then adds only 2. Zero or negative hints add nothing.
        /// </summary>
        public virtual void Calculate_SplitHints(int hint, ref List<int> hints)
        {
            if (hint > 0)
                for (int pwr2 = 1; pwr2 != 0; pwr2 *= 2)
                {
                    if (((hint & pwr2) > 0) && !hints.Contains(pwr2))
                        hints.Add(pwr2);
                }
        }

        /// <summary>
        /// Runs one full calculation. It clears Output, logs the event and builds the preset list.
        /// It invokes the booster design and, if needed, the heat recovery design. On success it
        /// turns the stage results into OpPointResult rows, then builds the result matrix. rTot is
        /// 0 for success and negative for failure, and er carries the message. Both end up in
        /// Output.FatalErrorNr and FatalErrorTxt.
        /// </summary>
        public override void CalculateSingle()
        {
            Output.Clear();
            // ModeCO2 is forced on for every run, as InitInputData does, and GetResultMatrix_Head
            // reads it when building header labels.
            Input.ModeCO2 = true;
            int rTot = 0;
            string er = "";
            WriteUserHistory(enLoggingEvents.CALC_SINGLE);
            // Presets are built before the design runs, so they are present even when the
            // calculation fails.
            GetPresetList();

            HeatRecovery_Design hrDesign = null;

            CO2CALC_CO2BoosterDesign co2Design = new CO2CALC_CO2BoosterDesign(Input, Options);
            // The old result is cleared so that a failed run does not leave a previous result for
            // the matrix or the schema picture.
            Output.Co2BoosterDesignRes = null;
            try // safety net
            {
                // The design runs only when no fatal error is recorded at this point. Otherwise a
                // fixed error code and the PAR_noBcalc text are reported.
                if (Output.FatalErrorNr >= 0)
                {
                    telemetryClient?.TrackEvent("CalculationCO2.CalculateSingle.co2Design_Invoke-Start");
                    // The design call is wrapped in a telemetry dependency operation, with start
                    // and end events around it.
                    using (telemetryClient?.StartOperation<DependencyTelemetry>("CalculationCO2.CalculateSingle.co2Design_Invoke"))
                    {
                        rTot = co2Design.Invoke();
                    }
                    telemetryClient?.TrackEvent("CalculationCO2.CalculateSingle.co2Design_Invoke-End");

                    // The design output is stored even on failure, so its error fields (o_Err2,
                    // o_Err) can be read below.
                    Output.Co2BoosterDesignRes = co2Design.Output;
                    if (rTot < 0)
                    {
                        // o_Err2 values -1, -2 and -3 name the failing stage LT, MT or PA. Other
                        // values are shown in brackets for booster designs and left out for
                        // GustavLorentzen. For example, rTot = -7 with o_Err2 = -2 gives the MT
                        // step name, ": ", the Err_7 text, then the design's own message if it is
                        // not blank, then " [7]".
                        switch (Output.Co2BoosterDesignRes.o_Err2)
                        {
                            case -1:
                                er = GetCO2StepName(enCO2Step.LT, false);
                                break;
                            case -2:
                                er = GetCO2StepName(enCO2Step.MT, false);
                                break;
                            case -3:
                                er = GetCO2StepName(enCO2Step.PA, false);
                                break;
                            default:
                                if (Input.SystemDesign != enSystemDesign.CO2GustavLorentzen)
                                    er = String.Format("[{0}]", Output.Co2BoosterDesignRes.o_Err2);
                                else
                                    er = ""; 
                                break;
                        }
                        er += ": " + DataBase.Token(("Err_" + (rTot * -1).ToString()), Options.Lang);
                        if (!string.IsNullOrEmpty(Output.Co2BoosterDesignRes.o_Err.Trim()))
                        {
                            er += ": " + Output.Co2BoosterDesignRes.o_Err;
                        }
                        er += " [" + (rTot * -1).ToString() + "]";
                    }
                }
                else
                {
                    rTot = -999952;
                    er = DataBase.Token("PAR_noBcalc", Options.Lang);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the design becomes an internal error that carries the
                // exception message, so the caller still gets a negative rTot.
                rTot = -99998;
                er = "Internal Error [" + ex.Message + "]";
            }


            //----------------------------------------
            if (0 == rTot)
            {
                // Heat recovery runs only after a successful design, and only when exchanger 1 or
                // 2 is on, or exchanger 3 in parallel mode.
                if (Input.GetCo2HeatRecovery(0) || Input.GetCo2HeatRecovery(1) ||
                    Input.IsCo2ParallelMode && Input.GetCo2HeatRecovery(2))
                {
                    // The heat recovery design receives the booster design object, so it works
                    // from this run's booster result.
                    hrDesign = new HeatRecovery_Design(Input, co2Design);
                    
                    //----------------------------------------
                    try // safety net
                    {
                        rTot = hrDesign.Invoke();
                        if (0 == rTot)
                        {
                            // Only a successful heat recovery result is stored. GetResultMatrix
                            // adds heat recovery rows only when Co2HeatRecoveryRes is set.
                            Output.Co2HeatRecoveryRes = hrDesign.Output;
                        }
                        else
                        {
                            // An o_Err2 of 0 names heat recovery in general; any other value is
                            // added after the exchanger label as the exchanger number.
                            if (hrDesign.Output.o_Err2 == 0)
                                er = DataBase.Token("GLOB_HR", Options.Lang);
                            else
                            {
                                er = DataBase.Token("GLOB_HX", Options.Lang);
                                er += " " + hrDesign.Output.o_Err2.ToString();
                            }

                            er += ": " + DataBase.Token(("Err_" + (rTot * -1).ToString()), Options.Lang);
                            er += " [" + (rTot * -1).ToString() + "]";
                        }
                    }
                    catch (Exception ex)
                    {
                        rTot = -99998;
                        er = "Internal Error [" + ex.Message + "]";
                    }
                }
            }

            //----------------------------------------
            if (rTot < 0)
            {
                // On failure no result rows are added. GetResultMatrix below still runs, working
                // from the empty CalcResList.
                Output.FatalErrorNr = rTot;
                Output.FatalErrorTxt = er;
            }
            else
            {
                // LT part
                OpPointResult cr2 = null;
                // Each stage adds one summary row (ComprNo 0, CRStepNo 0) followed by one row per
                // compressor (ComprNo 1 to n, CRStepNo 1). CircleNo is 1 for LT, 2 for MT and 3
                // for PA. GetResultMatrix_Head, GetResultMatrix_Ovw and
                // GetLimitsDrawingData_OpPoints find rows by these numbers.
                if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
                {
                    cr2 = new OpPointResult();
                    cr2.OppointNo = 0;
                    cr2.CircleNo = 1;
                    cr2.ComprNo = 0;
                    cr2.CRStepNo = 0;

                    // Stage totals are copied from o_Data[0]. Part is a fraction and becomes a
                    // percentage by multiplying by 100, so 0.42 gives 42. Both condenser capacity
                    // fields take the same QC value as Capacity.
                    cr2.Capacity = Output.Co2BoosterDesignRes.o_Data[0].QC;
                    cr2.CapacityEvap = Output.Co2BoosterDesignRes.o_Data[0].QU;
                    cr2.CapacityEvapRatio = Output.Co2BoosterDesignRes.o_Data[0].Part * 100.0;
                    cr2.PowerConsum = Output.Co2BoosterDesignRes.o_Data[0].P;
                    cr2.CurrentConsum = Output.Co2BoosterDesignRes.o_Data[0].I;
                    cr2.COP = Output.Co2BoosterDesignRes.o_Data[0].E;
                    cr2.MassFlow = Output.Co2BoosterDesignRes.o_Data[0].M;
                    cr2.MassFlowFlash = Output.Co2BoosterDesignRes.o_Data[0].MFG;
                    cr2.TempHotGas = Output.Co2BoosterDesignRes.o_Data[0].TH;

                    cr2.OptimCondPress = Output.Co2BoosterDesignRes.o_Data[0].PC;
                    cr2.TotalSuperheat = Output.Co2BoosterDesignRes.o_Data[0].TS;
                    cr2.CapacityCond = Output.Co2BoosterDesignRes.o_Data[0].QC;
                    cr2.CapacityCondH = Output.Co2BoosterDesignRes.o_Data[0].QC;
                    cr2.Co2Step = enCO2Step.LT;
                    cr2.CO2_MEvap = Output.Co2BoosterDesignRes.o_Data[0].MEvap;
                    cr2.CO2_MCond = Output.Co2BoosterDesignRes.o_Data[0].MCond;

                    // The hints of all LT compressors are merged into three lists, one per hint
                    // field, and each single-bit flag is kept only once.
                    List<int> ListHints = new List<int>();
                    List<int> ListHints2 = new List<int>();
                    List<int> ListHints3 = new List<int>();
                    foreach (CO2CALC_CO2Booster_CompData u in Output.Co2BoosterDesignRes.o_Data[0].CompData)
                    {
                        Calculate_SplitHints(u.hint1, ref ListHints);
                        Calculate_SplitHints(u.hint2, ref ListHints2);
                        Calculate_SplitHints(u.hint3, ref ListHints3);
                    }

                    // Each hint is prefixed with the step name and ": " unless the name is blank.
                    // It is turned into text through the Mess_, Mess2_ or Mess3_ token numbered by
                    // the flag value; for example, flag 4 in hint2 gives Mess2_4.
                    string hintStartTxt = GetCO2StepName(enCO2Step.LT, false);
                    if (!string.IsNullOrWhiteSpace(hintStartTxt))
                        hintStartTxt += ": ";
                    foreach (int i in ListHints)
                    {
                        cr2.HintTxt.Add(hintStartTxt + DataBase.Token("Mess_" + i.ToString(), Options.Lang));
                    }

                    foreach (int i in ListHints2)
                    {
                        cr2.HintTxt.Add(hintStartTxt + DataBase.Token("Mess2_" + i.ToString(), Options.Lang));
                    }

                    foreach (int i in ListHints3)
                    {
                        cr2.HintTxt.Add(hintStartTxt + DataBase.Token("Mess3_" + i.ToString(), Options.Lang));
                    }


                    Output.CalcResList.Add(cr2);

                    // Compressor rows run from 1 to the input compressor count and read CompData[i
                    // - 1], so the input count must not exceed the CompData length.
                    for (int i = 1; i <= Input.ComprCountArray[0]; i++)
                    {
                        OpPointResult ltCompr = new OpPointResult();
                        ltCompr.OppointNo = 0;
                        ltCompr.CircleNo = 1;
                        ltCompr.ComprNo = i;
                        ltCompr.CRStepNo = 1;
                        // The type name is trimmed before it is mapped to the internal compressor
                        // name.
                        ltCompr.ComprType = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].Typ.Trim();
                        ltCompr.ComprTypeInt = Converter.InternalComprName(ltCompr.ComprType, enModulID.CO2, Input.Refrigerant);

                        ltCompr.Capacity = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].QC;
                        ltCompr.CapacityEvap = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].QU;
                        ltCompr.CapacityEvapRatio = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].Part * 100.0;
                        ltCompr.PowerConsum = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].P;
                        ltCompr.CurrentConsum = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].I;
                        ltCompr.VoltageRange = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].VR;
                        ltCompr.CapacityCond = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].QC;
                        ltCompr.CapacityCondH = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].QC;
                        ltCompr.COP = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].EN;
                        ltCompr.MassFlow = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].M;
                        ltCompr.TempHotGas = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].TH;
                        ltCompr.TotalSuperheat = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].TS;
                        ltCompr.FCFrequence = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].FCF;
                        ltCompr.FCFrequenceMin = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].FCFmin;
                        ltCompr.FCFrequenceMax = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].FCFmax;
                        ltCompr.DisplaceVol = Output.Co2BoosterDesignRes.o_Data[0].CompData[i - 1].VG;
                        ltCompr.Co2Step = enCO2Step.LT;

                        Output.CalcResList.Add(ltCompr);
                    }
                }

                // MT part
                OpPointResult cr = new OpPointResult();
                // cr2 is the first summary row: the LT one when LT is enabled, otherwise this MT
                // row. The hints of all stages are attached to it.
                if (cr2 == null) cr2 = cr;

                cr.OppointNo = 0;
                // The MT stage is always added, as CircleNo 2, whatever the stage flags say.
                cr.CircleNo = 2;
                cr.ComprNo = 0;
                cr.CRStepNo = 0;

                cr.Capacity = Output.Co2BoosterDesignRes.o_Data[1].QC;
                cr.CapacityEvap = Output.Co2BoosterDesignRes.o_Data[1].QU;
                cr.CapacityEvapRatio = Output.Co2BoosterDesignRes.o_Data[1].Part * 100.0;
                cr.PowerConsum = Output.Co2BoosterDesignRes.o_Data[1].P;
                cr.CurrentConsum = Output.Co2BoosterDesignRes.o_Data[1].I;
                cr.COP = Output.Co2BoosterDesignRes.o_Data[1].E;
                cr.MassFlow = Output.Co2BoosterDesignRes.o_Data[1].M;
                cr.MassFlowFlash = Output.Co2BoosterDesignRes.o_Data[1].MFG;
                cr.TempHotGas = Output.Co2BoosterDesignRes.o_Data[1].TH;
                cr.OptimCondPress = Output.Co2BoosterDesignRes.o_Data[1].PC;
                cr.TotalSuperheat = Output.Co2BoosterDesignRes.o_Data[1].TS;
                cr.CapacityCond = Output.Co2BoosterDesignRes.o_Data[1].QC;
                cr.CapacityCondH = Output.Co2BoosterDesignRes.o_Data[1].QC;
                cr.Co2Step = enCO2Step.MT;
                cr.CO2_MEvap = Output.Co2BoosterDesignRes.o_Data[1].MEvap;
                cr.CO2_MCond = Output.Co2BoosterDesignRes.o_Data[1].MCond;

                List<int> ListHints0 = new List<int>();
                List<int> ListHints20 = new List<int>();
                List<int> ListHints30 = new List<int>();
                foreach (CO2CALC_CO2Booster_CompData u in Output.Co2BoosterDesignRes.o_Data[1].CompData)
                {
                    Calculate_SplitHints(u.hint1, ref ListHints0);
                    Calculate_SplitHints(u.hint2, ref ListHints20);
                    Calculate_SplitHints(u.hint3, ref ListHints30);
                }

                string hintStartTxt1 = GetCO2StepName(enCO2Step.MT, false);
                if (hintStartTxt1.Length > 0)
                    hintStartTxt1 += ": ";
                foreach (int i in ListHints0)
                {
                    cr2.HintTxt.Add(hintStartTxt1 + DataBase.Token("Mess_" + i.ToString(), Options.Lang));
                }

                foreach (int i in ListHints20)
                {
                    cr2.HintTxt.Add(hintStartTxt1 + DataBase.Token("Mess2_" + i.ToString(), Options.Lang));
                }

                foreach (int i in ListHints30)
                {
                    cr2.HintTxt.Add(hintStartTxt1 + DataBase.Token("Mess3_" + i.ToString(), Options.Lang));
                }


                Output.CalcResList.Add(cr);

                // MT compressor rows use the same layout as the LT compressor rows, with CircleNo
                // 2.
                for (int i = 1; i <= Input.ComprCountArray[1]; i++)
                {
                    cr = new OpPointResult();
                    cr.OppointNo = 0;
                    cr.CircleNo = 2;
                    cr.ComprNo = i;
                    cr.CRStepNo = 1;
                    cr.ComprType = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].Typ.Trim();
                    cr.ComprTypeInt = Converter.InternalComprName(cr.ComprType, enModulID.CO2, Input.Refrigerant);

                    cr.Capacity = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].QC;
                    cr.CapacityEvap = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].QU;
                    cr.CapacityEvapRatio = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].Part * 100.0;
                    cr.PowerConsum = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].P;
                    cr.CurrentConsum = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].I;
                    cr.VoltageRange = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].VR;
                    cr.CapacityCond = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].QC;
                    cr.CapacityCondH = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].QC;
                    cr.COP = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].EN;
                    cr.MassFlow = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].M;
                    cr.TempHotGas = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].TH;
                    cr.TotalSuperheat = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].TS;
                    cr.FCFrequence = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].FCF;
                    cr.FCFrequenceMin = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].FCFmin;
                    cr.FCFrequenceMax = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].FCFmax;
                    cr.DisplaceVol = Output.Co2BoosterDesignRes.o_Data[1].CompData[i - 1].VG;
                    cr.Co2Step = enCO2Step.MT;

                    Output.CalcResList.Add(cr);
                }

                // PA rows are added only when the PA stage flag is set.
                if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.PA))
                {
                    // PAR part
                    cr = new OpPointResult();
                    if (cr2 == null) cr2 = cr;

                    cr.OppointNo = 0;
                    cr.CircleNo = 3;
                    cr.ComprNo = 0;
                    cr.CRStepNo = 0;

                    cr.Capacity = Output.Co2BoosterDesignRes.o_Data[2].QC;
                    cr.CapacityEvap = Output.Co2BoosterDesignRes.o_Data[2].QU;
                    cr.CapacityEvapRatio = Output.Co2BoosterDesignRes.o_Data[2].Part * 100.0;
                    cr.PowerConsum = Output.Co2BoosterDesignRes.o_Data[2].P;
                    cr.CurrentConsum = Output.Co2BoosterDesignRes.o_Data[2].I;
                    cr.COP = Output.Co2BoosterDesignRes.o_Data[2].E;
                    cr.MassFlow = Output.Co2BoosterDesignRes.o_Data[2].M;
                    cr.MassFlowFlash = Output.Co2BoosterDesignRes.o_Data[2].MFG;
                    cr.TempHotGas = Output.Co2BoosterDesignRes.o_Data[2].TH;

                    cr.OptimCondPress = Output.Co2BoosterDesignRes.o_Data[2].PC;
                    cr.TotalSuperheat = Output.Co2BoosterDesignRes.o_Data[2].TS;
                    cr.CapacityCond = Output.Co2BoosterDesignRes.o_Data[2].QC;
                    cr.CapacityCondH = Output.Co2BoosterDesignRes.o_Data[2].QC;
                    cr.Co2Step = enCO2Step.PA;
                    cr.CO2_MEvap = Output.Co2BoosterDesignRes.o_Data[2].MEvap;
                    cr.CO2_MCond = Output.Co2BoosterDesignRes.o_Data[2].MCond;

                    List<int> ListHints = new List<int>();
                    List<int> ListHints2 = new List<int>();
                    List<int> ListHints3 = new List<int>();
                    foreach (CO2CALC_CO2Booster_CompData u in Output.Co2BoosterDesignRes.o_Data[2].CompData)
                    {
                        Calculate_SplitHints(u.hint1, ref ListHints);
                        Calculate_SplitHints(u.hint2, ref ListHints2);
                        Calculate_SplitHints(u.hint3, ref ListHints3);
                    }

                    string hintStartTxt = GetCO2StepName(enCO2Step.PA, false);
                    if (hintStartTxt.Length > 0)
                        hintStartTxt += ": ";
                    // PA hints are also attached to cr2, the first summary row, not to the PA
                    // summary row.
                    foreach (int i in ListHints)
                    {
                        cr2.HintTxt.Add(hintStartTxt + DataBase.Token("Mess_" + i.ToString(), Options.Lang));
                    }

                    foreach (int i in ListHints2)
                    {
                        cr2.HintTxt.Add(hintStartTxt + DataBase.Token("Mess2_" + i.ToString(), Options.Lang));
                    }

                    foreach (int i in ListHints3)
                    {
                        cr2.HintTxt.Add(hintStartTxt + DataBase.Token("Mess3_" + i.ToString(), Options.Lang));
                    }


                    Output.CalcResList.Add(cr);

                    // The number of PA compressor rows comes from the result's NC, not from the
                    // input compressor count.
                    for (int i = 1; i <= Output.Co2BoosterDesignRes.o_Data[2].NC; i++)
                    {
                        cr = new OpPointResult();
                        cr.OppointNo = 0;
                        cr.CircleNo = 3;
                        cr.ComprNo = i;
                        cr.CRStepNo = 1;
                        cr.ComprType = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].Typ.Trim();
                        cr.ComprTypeInt = Converter.InternalComprName(cr.ComprType, enModulID.CO2, Input.Refrigerant);

                        cr.Capacity = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].QC;
                        cr.CapacityEvap = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].QU;
                        cr.CapacityEvapRatio = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].Part * 100.0;
                        cr.PowerConsum = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].P;
                        cr.CurrentConsum = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].I;
                        cr.VoltageRange = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].VR;
                        cr.CapacityCond = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].QC;
                        cr.CapacityCondH = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].QC;
                        cr.COP = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].EN;
                        cr.MassFlow = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].M;
                        cr.TempHotGas = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].TH;
                        cr.TotalSuperheat = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].TS;
                        cr.FCFrequence = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].FCF;
                        cr.FCFrequenceMin = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].FCFmin;
                        cr.FCFrequenceMax = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].FCFmax;
                        cr.DisplaceVol = Output.Co2BoosterDesignRes.o_Data[2].CompData[i - 1].VG;
                        cr.Co2Step = enCO2Step.PA;

                        Output.CalcResList.Add(cr);
                    }
                }

                // The overall efficiency coefficient is taken from the booster result, and its
                // formatted text is stored next to it.
                Output.EERCoeff = Output.Co2BoosterDesignRes.o_E;
                Output.EERCoeff_s = ResDbl(Output.EERCoeff, enUnits.undefined, true);
            }

            // The norm text and the result matrix are built both after success and after failure.
            Output.NormTxt = GetNormen();
            GetResultMatrix();
        }


        /// <summary>
        /// Rebuilds Output.ResMatrix block by block: LT when enabled, MT, PA in parallel mode, then
        /// ejector and heat recovery. co2step is set before each stage block, because
        /// GetResultMatrix_Head keeps only rows whose CircleNo is co2step plus one. After the call
        /// co2step is left at MT or PA.
        /// </summary>
        public override void GetResultMatrix()
        {
            // Only the main matrix is cleared here; the overview matrix is cleared in
            // GetResultMatrix_Ovw.
            Output.ResMatrix.Mx.Clear();
            if (Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT))
            {
                // LT part
                co2step = enCO2Step.LT;
                GetResultMatrix_Head();
                GetResultMatrix_Row("GLOB_VdpfL", "");
                // The LT block gets an extra row when MT runs in VELVORA_CO2subcr mode.
                if (Input.OpModeArray[1] == enOpMode.VELVORA_CO2subcr)
                    GetResultMatrix_Row("GLOB_VdpfM", "");
                GetResultMatrix_Row("PAR_outPct", "");
                GetResultMatrix_Row("GLOB_LAufn", "");
                GetResultMatrix_Row("GLOB_Strom", "");
                GetResultMatrix_Row("GLOB_SpannBer", ""); 
                GetResultMatrix_Row("GLOB_Mass", ""); // Massenstrom
                GetResultMatrix_Row("GLOB_totSuperheat", ""); // Totale Überhitzung
                GetResultMatrix_Row("GLOB_HGTemp", ""); // Heiggastemp.
                // The overview matrix is rebuilt only inside the LT block, so it is refreshed only
                // when the LT stage is enabled.
                GetResultMatrix_Ovw();
            }

            co2step = enCO2Step.MT;
            GetResultMatrix_Head();
            GetResultMatrix_Row("GLOB_VdpfL", "");
            if (Input.OpModeArray[1] == enOpMode.VELVORA_CO2subcr)
                GetResultMatrix_Row("GLOB_VdpfM", "");
            else
                GetResultMatrix_Row("GLOB_MC", "");

            GetResultMatrix_Row("PAR_outPct", "");
            // Here (int)co2step is 1, so this tests the MT operating mode. Transcritical shows one
            // condenser row. Other modes show gas cooler rows, with the label chosen by
            // CalcWithHeatLoss.
            if (Input.OpModeArray[(int)co2step] == enOpMode.VELVORA_CO2transcr)
                GetResultMatrix_Row("GLOB_QC", "");
            else
            {
                if (Options.CalcWithHeatLoss)
                    GetResultMatrix_Row("GLOB_QHGas", "");
                else
                    GetResultMatrix_Row("GLOB_QCGas", "");

                GetResultMatrix_Row("GLOB_MCGas", "");
            }
            GetResultMatrix_Row("GLOB_LAufn", "");
            GetResultMatrix_Row("GLOB_Strom", "");
            GetResultMatrix_Row("GLOB_SpannBer", "");
            GetResultMatrix_Row("GLOB_Mass", "");
            // Flash gas mass and total superheat rows are left out for GustavLorentzen. Flash gas
            // mass is also left out in parallel mode.
            if (Input.SystemDesign != enSystemDesign.CO2GustavLorentzen)
            {
                if (!Input.IsCo2ParallelMode)
                    GetResultMatrix_Row("GLOB_MassFlash", "");
                GetResultMatrix_Row("GLOB_totSuperheat", "");
            }
            GetResultMatrix_Row("GLOB_HGTemp", "");
            GetResultMatrix_Row("VELVORA_optHPress", "");

            // PAR part
            if (Input.IsCo2ParallelMode)
            {
                // co2step PA makes the header pick the CircleNo 3 rows.
                co2step = enCO2Step.PA;
    
                GetResultMatrix_Head();
                if(Input.Flags_CO2ParallelSideload)
                    GetResultMatrix_Row("GLOB_VdpfL", "");
                GetResultMatrix_Row("PAR_outPct", "");
                GetResultMatrix_Row("GLOB_LAufn", "");
                GetResultMatrix_Row("GLOB_Strom", "");
                GetResultMatrix_Row("GLOB_SpannBer", "");
                GetResultMatrix_Row("GLOB_Mass", "");
                GetResultMatrix_Row("GLOB_totSuperheat", "");
                GetResultMatrix_Row("GLOB_HGTemp", "");
            }

            // Ejector Part
            if (Input.CO2EjectorEnabled && Output.Co2BoosterDesignRes != null &&
                Output.Co2BoosterDesignRes.o_EjectorData!=null &&
                Output.Co2BoosterDesignRes.o_EjectorData.NE > 0)
            {
                // Ejector rows need a booster result with at least one ejector (NE > 0) and the
                // ejector option enabled.
                GetResultMatrix_EjektorHead();
                GetResultMatrix_EjektorRow("GLOB_Utilization", false);
                GetResultMatrix_EjektorRow("GLOB_PLift", true);
                GetResultMatrix_EjektorRow("GLOB_MMF", false);
                GetResultMatrix_EjektorRow("GLOB_SMF", false);
                GetResultMatrix_EjektorRow("GLOB_ER", false);
            }

            if (Output.Co2HeatRecoveryRes != null)
            {
                // Row numbers 1 to 6 are passed, so rows 3 and 6 get the underlined style in
                // GetResultMatrix_HeatRecoveryRow.
                int hrrowNr = 0;

                GetResultMatrix_HeatRecoveryHead();
                GetResultMatrix_HeatRecoveryRow("GLOB_MassflowFluid", ++hrrowNr);
                GetResultMatrix_HeatRecoveryRow("GLOB_InletDeltaT", ++hrrowNr);
                GetResultMatrix_HeatRecoveryRow("GLOB_OutletDeltaT", ++hrrowNr);
                GetResultMatrix_HeatRecoveryRow("GLOB_PinchPoint", ++hrrowNr);
                GetResultMatrix_HeatRecoveryRow("GLOB_LogDeltaT", ++hrrowNr);
                GetResultMatrix_HeatRecoveryRow("GLOB_CO2Outlet", ++hrrowNr);
            }
        }


        /// <summary>
        /// Adds an empty spacer row, then the ejector header: a blank cell, the ejector title, a
        /// total column label and one column per calculated ejector type, NE columns in all.
        /// GetResultMatrix_EjektorRow adds rows with this same column layout.
        /// </summary>
        public void GetResultMatrix_EjektorHead()
        {
            List<ResultMatrixCell> row = new List<ResultMatrixCell>();

            Output.ResMatrix.Mx.Add(row);
            row = new List<ResultMatrixCell>();

            ResultMatrixCell mc = new ResultMatrixCell();
            row.Add(mc);
            mc = new ResultMatrixCell();
            mc.Style = "HDLN1";
            mc.Text1 = DataBase.Token("GLOB_Ejector", Options.Lang);
            row.Add(mc);

            mc = new ResultMatrixCell();
            mc.Style = "HDLN1";
            mc.Text1 = DataBase.Token("FCO2_NKStufe", Options.Lang);
            row.Add(mc);

            // Reads EjectorData[0] to EjectorData[NE - 1], so EjectorData must hold at least NE
            // entries.
            for (int i = 0; i < Output.Co2BoosterDesignRes.o_EjectorData.NE; i++)
            {
                mc = new ResultMatrixCell();
                mc.Style = "HDLN1";
                mc.Text1 = Output.Co2BoosterDesignRes.o_EjectorData.EjectorData[i].Typ;
                row.Add(mc);
            }

            Output.ResMatrix.Mx.Add(row);
        }

        /// <summary>
        /// Adds one ejector row: a blank cell, the localised label, a total value from
        /// o_EjectorData, then one value per ejector. underline picks the STD3 styles. A token with
        /// no total case, such as GLOB_Utilization, gets "--" in the total column.
        /// </summary>
        protected void GetResultMatrix_EjektorRow(string tok, bool underline)
        {
            List<ResultMatrixCell> row = new List<ResultMatrixCell>();

            ResultMatrixCell mc = new ResultMatrixCell();
            row.Add(mc);

            mc = new ResultMatrixCell();
            mc.Style = underline ? "STD3_leg" : "STD_leg";
            mc.Text1 = DataBase.Token(tok, Options.Lang);

            row.Add(mc);

            ResultMatrixCell mr1 = new ResultMatrixCell();
            mr1.Style = underline ? "STD3_sys" : "STD_sys";
            switch (tok)
            {
                case "GLOB_PLift":
                    mr1.SetTexts("", Output.Co2BoosterDesignRes.o_EjectorData.PressureLift, enUnits.psi, Options, false);
                    break;
                case "GLOB_MMF":
                    mr1.SetTexts("", Output.Co2BoosterDesignRes.o_EjectorData.MotiveMassflow, enUnits.m, Options, false);
                    break;
                case "GLOB_SMF":
                    mr1.SetTexts("", Output.Co2BoosterDesignRes.o_EjectorData.SuctionMassflow, enUnits.m, Options, false);
                    break;
                case "GLOB_ER":
                    mr1.SetTexts("", Output.Co2BoosterDesignRes.o_EjectorData.EntrainmentRatio, enUnits.undefined, Options, false);
                    break;
                default:
                    mr1.Text1 = "--";
                    break;
            }

            row.Add(mr1);

            for (int i = 0; i < Output.Co2BoosterDesignRes.o_EjectorData.NE; i++)
            {
                ResultMatrixCell mr = new ResultMatrixCell();
                // Each per-ejector cell takes the style of the legend cell of this row.
                mr.Style = mc.Style;

                switch (tok)
                {
                    case "GLOB_Utilization":
                        mr.SetTexts("", Output.Co2BoosterDesignRes.o_EjectorData.EjectorData[i].Utilization, enUnits.pct, Options, false);
                        break;
                    case "GLOB_PLift":
                        mr.SetTexts("", Output.Co2BoosterDesignRes.o_EjectorData.EjectorData[i].PressureLift, enUnits.psi, Options, false);
                        break;
                    case "GLOB_MMF":
                        mr.SetTexts("", Output.Co2BoosterDesignRes.o_EjectorData.EjectorData[i].MotiveMassflow, enUnits.m, Options, false);
                        break;
                    case "GLOB_SMF":
                        mr.SetTexts("", Output.Co2BoosterDesignRes.o_EjectorData.EjectorData[i].SuctionMassflow, enUnits.m, Options, false);
                        break;
                    case "GLOB_ER":
                        mr.SetTexts("", Output.Co2BoosterDesignRes.o_EjectorData.EjectorData[i].EntrainmentRatio, enUnits.undefined, Options, false);
                        break;
                    default:
                        mr.Text1 = "--";
                        break;
                }


                row.Add(mr);
            }

            Output.ResMatrix.Mx.Add(row);
        }


        /// <summary>
        /// Adds one heat recovery row: a blank cell, the label, then one cell per exchanger. Rows
        /// whose rowNr is a multiple of 3 use the STD3 styles; for example, rows 3 and 6 of the six
        /// built in GetResultMatrix.
        /// </summary>
        protected void GetResultMatrix_HeatRecoveryRow(string tok, int rowNr)
        {
            List<ResultMatrixCell> row = new List<ResultMatrixCell>();

            ResultMatrixCell mc = new ResultMatrixCell();
            row.Add(mc);

            mc = new ResultMatrixCell();
            mc.Style = (rowNr % 3) == 0 ? "STD3_leg" : "STD_leg";
            mc.Text1 = DataBase.Token(tok, Options.Lang);

            row.Add(mc);

            int hrNr = 0;
            // Exchangers are visited in order 0 to 2, and the loop stops at the first disabled
            // one. Only a leading run of enabled exchangers gets columns, which matches the
            // header, where HX 3 needs HX 2 to be on.
            for (int i = 0; i < 3; i++)
            {
                if (Input.GetCo2HeatRecovery(i) == false) break;
                ResultMatrixCell mr = new ResultMatrixCell();

                var isDisabled = Input.GetCo2HeatRecovery(i) == false;

                if (isDisabled)

                {
                    mr.Style = (rowNr % 3) == 0 ? "STD3_sys" : "STD_sys";
                }
                else

                {
                    mr.Style = (rowNr % 3) == 0 ? "STD3" : "STD";
                }

                switch (tok)
                {
                    case "GLOB_MassflowFluid":
                        // hrNr indexes o_HXArray and moves forward once per filled cell, so the
                        // cells read the result entries in order.
                        mr.SetTexts("", Output.Co2HeatRecoveryRes.o_HXArray[hrNr].o_FluidMassflow, enUnits.m, Options, isDisabled);
                        break;
                    case "GLOB_InletDeltaT":
                        mr.SetTexts("", Output.Co2HeatRecoveryRes.o_HXArray[hrNr].o_DeltaT1, enUnits.dT, Options, isDisabled);
                        break;
                    case "GLOB_OutletDeltaT":
                        mr.SetTexts("", Output.Co2HeatRecoveryRes.o_HXArray[hrNr].o_DeltaT2, enUnits.dT, Options, isDisabled);
                        break;
                    case "GLOB_PinchPoint":
                        mr.SetTexts("", Output.Co2HeatRecoveryRes.o_HXArray[hrNr].o_PinchPoint, enUnits.dT, Options, isDisabled);
                        break;
                    case "GLOB_LogDeltaT":
                        mr.SetTexts("", Output.Co2HeatRecoveryRes.o_HXArray[hrNr].o_LogDeltaT, enUnits.dT, Options, isDisabled);
                        break;
                    case "GLOB_CO2Outlet":
                        mr.SetTexts("", Output.Co2HeatRecoveryRes.o_HXArray[hrNr].o_RefrOutTemperature, enUnits.T, Options, isDisabled);
                        break;
                    default:
                        break;

                }


                if (isDisabled == false)
                    ++hrNr;

                row.Add(mr);
            }

            Output.ResMatrix.Mx.Add(row);
        }

        /// <summary>
        /// Adds a spacer row and then the heat recovery header: blank, title, HX 1 always, HX 2
        /// when exchanger 2 is on, and HX 3 only when exchangers 2 and 3 are both on.
        /// </summary>
        public void GetResultMatrix_HeatRecoveryHead()
        {
            List<ResultMatrixCell> row = new List<ResultMatrixCell>();

            Output.ResMatrix.Mx.Add(row);
            row = new List<ResultMatrixCell>();

            ResultMatrixCell mc = new ResultMatrixCell();
            row.Add(mc);
            mc = new ResultMatrixCell();
            mc.Style = "HDLN1";
            mc.Text1 = DataBase.Token("GLOB_HR", Options.Lang);
            row.Add(mc);
            mc = new ResultMatrixCell();
            mc.Style = "HDLN1";
            mc.Text1 = DataBase.Token("GLOB_HX", Options.Lang) + " 1";
            row.Add(mc);

            if (Input.GetCo2HeatRecovery(1))
            {
                mc = new ResultMatrixCell();
                mc.Style = "HDLN1";
                mc.Text1 = DataBase.Token("GLOB_HX", Options.Lang) + " 2";
                row.Add(mc);

                if (Input.GetCo2HeatRecovery(2))
                {
                    mc = new ResultMatrixCell();
                    mc.Style = "HDLN1";
                    mc.Text1 = DataBase.Token("GLOB_HX", Options.Lang) + " 3";
                    row.Add(mc);
                }
            }

            Output.ResMatrix.Mx.Add(row);
        }


        /// <summary>
        /// Adds three header rows for the current stage block: the op-point row, the compressor row
        /// and the frequency row. Each loop keeps only CalcResList entries whose CircleNo equals
        /// co2step plus one; co2step MT, for example, keeps CircleNo 2. So every row has one column
        /// per kept entry after its two leading cells.
        /// </summary>
        public override void GetResultMatrix_Head()
        {
            List<ResultMatrixCell> row = new List<ResultMatrixCell>();
            ResultMatrixCell mc = new ResultMatrixCell();
            row.Add(mc);
            mc = new ResultMatrixCell();
            row.Add(mc);
            
            int j = 0;
            foreach (OpPointResult r in Output.CalcResList)
            {
                if (r.CircleNo != (int)this.co2step + 1) continue;
                mc = new ResultMatrixCell();
                if (r.CircleNo == 0)
                {
                    if (Input.ModeEER)
                    {
                        mc.Text1 = (1.0 - ((r.OppointNo - 1.0) * 0.25)).ToString("0%");
                    }
                    else
                    {
                        if (Input.ModeCO2)
                            mc.Text1 = "";
                        else
                            mc.Text1 = Converter.IndexToLetterString(r.OppointNo - 1);
                    }
                    mc.Link = j.ToString();
                    mc.Style = "OPPOINT";
                }
                row.Add(mc);
                j++;
            }

            Output.ResMatrix.Mx.Add(row);
            row = new List<ResultMatrixCell>();


            mc = new ResultMatrixCell();
            // In ACP mode without preselection, the first cell links to the ComprList entry after
            // the current ComprType. If ComprType is not in the list, FindIndex returns -1 and the
            // link points to the first entry. The last type in the list gets no link.
            if (Input.ModeACP && !Input.Flags_PreselCapa)
            {
                if (Input.ComprList.Count > 0)
                {
                    Int32 typidx = Input.ComprList.FindIndex(typ => typ == Input.ComprType);
                    if (typidx < Input.ComprList.Count - 1)
                    {
                        mc = new ResultMatrixCell();
                        mc.Special = "TYPVORG_GR";
                        mc.Link = Input.ComprList[typidx + 1];
                    }
                }
            }
            row.Add(mc);

            mc = new ResultMatrixCell();
            mc.Text1 = DataBase.Token("PAR_outCompr", Options.Lang);
            mc.Style = "HDLN1_leg";
            row.Add(mc);
            foreach (OpPointResult r in Output.CalcResList)
            {
                if (r.CircleNo != (int)this.co2step + 1) continue;
                mc = new ResultMatrixCell();
                mc.Style = "HDLN1";
                if (r.CircleNo == 0 && !Input.ModeACP)
                {
                    mc.Text1 = DataBase.Token("PAR_Total", Options.Lang);
                    if (r.ErrorNr < 0)
                    {
                        mc.Text1 = DataBase.Token("PAR_error", Options.Lang);
                        mc.Style = "HDLN1_err";
                    }
                }
                else if (r.ComprNo == 0)
                {
                    // Summary rows show the stage name by CircleNo: 1 gives LT, 2 gives MT, any
                    // other value gives PA. Compressor rows show their compressor type.
                    switch (r.CircleNo)
                    {
                        case 1:
                            mc.Text1 = GetCO2StepName(enCO2Step.LT, false);
                            break;
                        case 2:
                            mc.Text1 = GetCO2StepName(enCO2Step.MT, false);
                            break;
                        default:
                            mc.Text1 = GetCO2StepName(enCO2Step.PA, false);
                            break;
                    }
                    mc.Style = "HDLN1";
                } else
                    mc.Text1 = r.ComprType;
                row.Add(mc);
            }
            // The download cell is added only to the first stage block: LT, or MT when LT is
            // disabled.
            if (co2step == enCO2Step.LT || (co2step == enCO2Step.MT && !Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT)))
            {
                mc = new ResultMatrixCell();
                mc.Style = "";
                mc.Special = "DOWNLD";
                row.Add(mc);
            }

            Output.ResMatrix.Mx.Add(row);
            row = new List<ResultMatrixCell>();

            mc = new ResultMatrixCell();
            row.Add(mc);

            mc = new ResultMatrixCell();
            mc.Text1 = DataBase.Token("FLH_ComprFreq", Options.Lang);
            mc.Style = "HDLN2_leg";
            row.Add(mc);

            j = 0;
            foreach (OpPointResult r in Output.CalcResList)
            {
                if (r.CircleNo != (int)this.co2step + 1) continue;
                mc = new ResultMatrixCell();
                // Each column shows its FCFrequence in Hz. Summary columns get the HDLN2_circ
                // style.
                mc.Text1 = ResDbl(r.FCFrequence, enUnits.Hz, true);
                mc.Style = "HDLN2";

                if (r.ComprNo == 0)
                {
                    mc.Style = "HDLN2_circ";
                }
                row.Add(mc);
                j++;
            }

            Output.ResMatrix.Mx.Add(row);
        }

        /// <summary>
        /// Rebuilds the overview matrix. It starts with a one-cell row, then a label row (Qe, Pe,
        /// percentage) and a unit row. Then, for every CalcResList entry with CircleNo above 0, it
        /// adds a stage row for a summary entry or a compressor row otherwise, each showing
        /// evaporator capacity, power and capacity share. It does not filter by co2step.
        /// </summary>
        public override void GetResultMatrix_Ovw()
        {
            Output.ResMatrixOvw.Mx.Clear();
            List<ResultMatrixCell> row = new List<ResultMatrixCell>();

            Output.ResMatrixOvw.Mx.Add(row);

            ResultMatrixCell mc = new ResultMatrixCell();
            row.Add(mc);

            row = new List<ResultMatrixCell>();
            Output.ResMatrixOvw.Mx.Add(row);

            mc = new ResultMatrixCell();
            row.Add(mc);
            mc = new ResultMatrixCell();
            row.Add(mc);

            mc = new ResultMatrixCell();
            mc.Text1 = "Qe";
            row.Add(mc);

            mc = new ResultMatrixCell();
            mc.Text1 = "Pe";
            row.Add(mc);

            mc = new ResultMatrixCell();
            mc.Text1 = DataBase.Token("PAR_outPct", Options.Lang);
            row.Add(mc);

            mc = new ResultMatrixCell();
            
            row.Add(mc);

            row = new List<ResultMatrixCell>();
            Output.ResMatrixOvw.Mx.Add(row);

            mc = new ResultMatrixCell();
            row.Add(mc);

            mc = new ResultMatrixCell();
            mc.Text1 = "";
            row.Add(mc);

            mc = new ResultMatrixCell();
            // The unit texts use IP units when Options.UnitSystem is IP.
            mc.Text1 = Converter.Units(enUnits.Q, Options.UnitSystem == enUnitSystem.IP);
            row.Add(mc);

            mc = new ResultMatrixCell();
            mc.Text1 = Converter.Units(enUnits.I, Options.UnitSystem == enUnitSystem.IP);
            row.Add(mc);

            mc = new ResultMatrixCell();
            mc.Text1 = Converter.Units(enUnits.pct, Options.UnitSystem == enUnitSystem.IP);
            row.Add(mc);

            mc = new ResultMatrixCell();
            row.Add(mc);

            foreach (OpPointResult r in Output.CalcResList)
            {
                if (r.CircleNo > 0 && r.ComprNo == 0)
                {
                    row = new List<ResultMatrixCell>();
                    Output.ResMatrixOvw.Mx.Add(row);

                    mc = new ResultMatrixCell();
                    row.Add(mc);

                    mc = new ResultMatrixCell();
      


                    // CircleNo 1 gets the LT name; every other circle, PA included, gets the MT
                    // name.
                    switch (r.CircleNo)
                    {
                        case 1:
                            mc.Text1 = GetCO2StepName(enCO2Step.LT, false);
                            break;
                        default:
                            mc.Text1 = GetCO2StepName(enCO2Step.MT, false);
                            break;
                    }
                    mc.Style = "HDLN1_leg";
                    row.Add(mc);

                    mc = new ResultMatrixCell();
                    mc.Text1 = ResDbl(r.CapacityEvap, enUnits.undefined, true);
                    mc.Style = "HDLN1_small";
                    row.Add(mc);


                    mc = new ResultMatrixCell();
                    mc.Text1 = ResDbl(r.PowerConsum, enUnits.undefined, true);
                    mc.Style = "HDLN1_small";
                    row.Add(mc);


                    mc = new ResultMatrixCell();
                    mc.Text1 = ResDbl(r.CapacityEvapRatio, enUnits.undefined, true);
                    mc.Style = "HDLN1_small";
                    row.Add(mc);


                    mc = new ResultMatrixCell();
                    mc.Style = "";
                    row.Add(mc);
                }
                if (r.CircleNo > 0 && r.ComprNo > 0)
                {
                    row = new List<ResultMatrixCell>();
                    Output.ResMatrixOvw.Mx.Add(row);

                    mc = new ResultMatrixCell();
                    row.Add(mc);

                    mc = new ResultMatrixCell();
                    mc.Text1 = r.ComprType;
                    row.Add(mc);

                    mc = new ResultMatrixCell();
                    mc.Text1 = ResDbl(r.CapacityEvap, enUnits.undefined, true);
                    row.Add(mc);


                    mc = new ResultMatrixCell();
                    mc.Text1 = ResDbl(r.PowerConsum, enUnits.undefined, true);
                    row.Add(mc);


                    mc = new ResultMatrixCell();
                    mc.Text1 = ResDbl(r.CapacityEvapRatio, enUnits.undefined, true);
                    row.Add(mc);


                    mc = new ResultMatrixCell();
                    mc.Style = "";
                    row.Add(mc);
                }
            }


        }

        /// <summary>
        /// Appends one design to the list. curridx is incremented first, so after the call it
        /// equals the new item's position. When the design matches Input.SystemDesign, that
        /// position becomes NewItemIndex.
        /// </summary>
        protected override void GetCO2SystemDesignList_Fill(GetGenericListResult<enSystemDesign> result, 
            enSystemDesign sysdesign,
            ref Int32 curridx)
        {
            curridx++;
            GetGenericListResult<enSystemDesign>.ListItem item;

            // text holds a localisation token, and localize tells the consumer to translate it.
            item.text = "SEL_SysDesign_" + sysdesign.ToString();
            item.value = sysdesign;
            item.localize = true;
            result.Data.Add(item);
            if (Input.SystemDesign == item.value) result.NewItemIndex = curridx;
        }

        /// <summary>
        /// Offers Flashgas at position 0 and GustavLorentzen at position 1. When the current design
        /// is neither, or reset is asked for, Flashgas is selected and WarningAutoChange is set.
        /// </summary>
        public override GetGenericListResult<enSystemDesign> GetCO2SystemDesignList(bool reset = false)
        {
            GetGenericListResult<enSystemDesign> result = new GetGenericListResult<enSystemDesign>();
            Int32 curridx = -1;
            Int32 startidx = -1;

            GetCO2SystemDesignList_Fill(result, enSystemDesign.CO2Flashgas, ref curridx);
            startidx = curridx; // start here
            GetCO2SystemDesignList_Fill(result, enSystemDesign.CO2GustavLorentzen, ref curridx);

            // With bool operands, | evaluates both sides and gives the same result as ||.
            if (result.NewItemIndex < 0 | reset)
            {
                result.NewItemIndex = startidx;
                result.WarningAutoChange = true;
            }

            return result;
        }

        //----------------------------------------

        public override GetSeriesListResult GetSeriesList()
        {
            // Series choices depend on co2step. EJ offers only HDV. LT offers Standard and
            // VELVORA_ME. MT and PA offer Standard and VELVORA_TEU, plus All when preselection is
            // off. If no fill call selected an item, the first one is chosen and WarningAutoChange
            // is set. This list has no reset parameter.
            GetSeriesListResult res = new GetSeriesListResult();
            Int32 curridx = -1;
            Int32 startidx = -1;

            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            if (this.co2step == enCO2Step.EJ)
            {
                GetSeriesList_Fill(res, enSeries.HDV, ref curridx);
                startidx = curridx;
            }
            else
            {
                GetSeriesList_Fill(res, enSeries.Standard, ref curridx);
                startidx = curridx;

                if (this.co2step == enCO2Step.LT) GetSeriesList_Fill(res, enSeries.VELVORA_ME, ref curridx);
                else
                {
                    GetSeriesList_Fill(res, enSeries.VELVORA_TEU, ref curridx);

                    if (!Input.Flags_PreselCapa)
                        GetSeriesList_Fill(res, enSeries.All, ref curridx);
                }
            }

            if (res.NewItemIndex < 0)
            {
                res.NewItemIndex = startidx;
                res.WarningAutoChange = true;
            }

            return res;
        }

        public override GetOpModeListResult GetOpModeList(bool reset = false)
        {
            // Operating mode choices depend on co2step. EJ offers only its own current mode. PA
            // offers only the MT mode. LT offers VELVORA_CO2transcr, and MT also offers
            // VELVORA_CO2subcr as its default. A reset, or no selected item, picks the default and
            // sets WarningAutoChange.
            GetOpModeListResult res = new GetOpModeListResult();
            Int32 curridx = -1;
            Int32 startidx = -1;

            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            if (this.co2step == enCO2Step.EJ)
            {
                var opModeArray = Input.OpModeArray;
                GetOpModeList_Fill(res, opModeArray[(int)enCO2Step.EJ], ref curridx);
                startidx = curridx;
            }
            else if (this.co2step == enCO2Step.PA)
            {
                var opModeArray = Input.OpModeArray;
                GetOpModeList_Fill(res, opModeArray[(int)enCO2Step.MT], ref curridx);
                startidx = curridx;

                // Keeps the PA mode equal to the MT mode, writing the array back through the
                // setter only when the two differ.
                if(opModeArray[(int)enCO2Step.PA] != opModeArray[(int)enCO2Step.MT])
                {
                    opModeArray[(int)enCO2Step.PA] = opModeArray[(int)enCO2Step.MT];
                    Input.OpModeArray = opModeArray;
                }
            }
            else
            {
                GetOpModeList_Fill(res, enOpMode.VELVORA_CO2transcr, ref curridx);
                startidx = curridx;

                if (this.co2step == enCO2Step.MT) // MT has standard and transcritical
                {
                    GetOpModeList_Fill(res, enOpMode.VELVORA_CO2subcr, ref curridx);
                    // startidx moves to the second item, so MT defaults to VELVORA_CO2subcr while
                    // LT defaults to VELVORA_CO2transcr.
                    startidx = curridx;
                }
            }

            if (res.NewItemIndex < 0 | reset)
            {
                res.NewItemIndex = startidx;
                res.WarningAutoChange = true;
            }

            return res;
        }

        public override GetPowerCtrlTypeListResult GetPowerCtrlTypeList(bool reset = false)
        {
            GetPowerCtrlTypeListResult res = new GetPowerCtrlTypeListResult();
            Int32 curridx = -1;
            Int32 startidx = -1;

            res.ErrorCode = 0;
            res.ErrorText = "";
            res.WarningAutoChange = false;

            // PA offers only FIExternal and forces the stored PA power control type to it. Other
            // stages offer None and FIExternal. startidx is read after both fills, so their
            // default is FIExternal.
            if (this.co2step == enCO2Step.PA)
            {
                var powerCtrlTypeAry = Input.PowerCtrlTypeAry;
                GetPowerCtrlTypeList_Fill(res, enPowCtrlType.FIExternal, ref curridx);
                startidx = curridx;

                if(powerCtrlTypeAry[(int)enCO2Step.PA]!=enPowCtrlType.FIExternal)
                {
                    powerCtrlTypeAry[(int)enCO2Step.PA] = enPowCtrlType.FIExternal;
                    Input.PowerCtrlTypeAry = powerCtrlTypeAry;
                }
                
            }
            else
            {
                GetPowerCtrlTypeList_Fill(res, enPowCtrlType.None, ref curridx);
                GetPowerCtrlTypeList_Fill(res, enPowCtrlType.FIExternal, ref curridx);
                startidx = curridx;
            }

            if (res.NewItemIndex < 0 | reset)
            {
                res.NewItemIndex = startidx;
                res.WarningAutoChange = true;
            }

            return res;
        }


        /// <summary>
        /// Adds ejector products to the base product list when the EJ step is asked for, or when
        /// technical data is wanted and the ejector option is on. Key and value are both the type
        /// name, and ContainsKey prevents duplicates, so each type appears once, in sorted order.
        /// </summary>
        public override SortedDictionary<string, string> GetListOfUsedProducts(Boolean ignoreAcc = false, enCO2Step co2 = (enCO2Step)(-1), bool forTechData = false)
        {
            var ret = base.GetListOfUsedProducts(ignoreAcc, co2, forTechData);
            if (co2 == enCO2Step.EJ || (forTechData && Input.CO2EjectorEnabled))
            {
                if (Output != null && Output.Co2BoosterDesignRes != null && Output.Co2BoosterDesignRes.o_EjectorData != null &&
                    Output.Co2BoosterDesignRes.o_EjectorData.EjectorData != null)
                {
                    for (int i = 0; i < Output.Co2BoosterDesignRes.o_EjectorData.NE; i++)
                    {
                        String typ = Output.Co2BoosterDesignRes.o_EjectorData.EjectorData[i].Typ;
                        if (!string.IsNullOrEmpty(typ) && !ret.ContainsKey(typ)) ret.Add(typ, typ);
                    }
                }

                // Without preselection, the configured compressor types in the EJ row of
                // ComprTypeArray are also added, up to that stage's configured count; null entries
                // are skipped.
                if (!Input.Flags_PreselCapa)
                {
                    var stage = (int) enCO2Step.EJ;
                    var comprCountArray = Input.ComprCountArray;
                    var comprTypeArray = Input.ComprTypeArray;
                    for (int i = 0; i < comprCountArray[stage]; i++)
                    {
                        String typ = comprTypeArray[stage, i];
                        if (typ != null && !ret.ContainsKey(typ)) ret.Add(typ, typ);
                    }
                }

            }

            return ret;
        }

        /// <summary>
        /// Builds the compressor count choices 1 to 10 for stage i, passing the stage's current
        /// count so it can be selected. The base list is always built with index 0. For an index
        /// outside ComprCountArray no counts are added, and ErrorCode becomes 1 with an error text.
        /// </summary>
        public override GetGenericListResult<Int32> GetCompressorCountSelectionList(int i = 0)
        {
            GetGenericListResult<Int32> res = base.GetCompressorCountSelectionList(0);
            if (i >= 0 && i < Input.ComprCountArray.Length)
            {
                for (Int32 j = 1; j <= 10; j++)
                {
                    res.Add(j.ToString(), j, Input.ComprCountArray[i], true);
                }
            }
            else
            {
                res.ErrorCode = 1;
                res.ErrorText = "Ungüliger Index für CompressorCountArray";
            }
            return res;
        }


        /// <summary>
        /// Loads the compressor list for step and makes sure the slots chkStart to chkStart +
        /// chkCount - 1 of that stage's row in ComprTypeArray hold a listed type. co2step is set to
        /// step first and keeps that value afterwards; GetComprList_Sql and GetComprList_IsDefCompr
        /// read it. With the default chkCount of -1 no slot changes, while chkStart 0 and chkCount
        /// 3 check slots 0, 1 and 2.
        /// </summary>
        public virtual GetComprListResult GetComprList(enCO2Step step, Boolean isReset, int chkStart = 0, int chkCount = -1)
        {
            this.co2step = step;

            GetComprListResult res = base.GetComprList();
            if (res.ErrorCode == 0 && res.Data.Count > 0)
            {

                // The fill value is the selected item's text, or the first item's text when
                // NewItemIndex is out of range.
                var compr = res.NewItemIndex >= 0  && res.NewItemIndex < res.Data.Count ? res.Data[res.NewItemIndex].text
                    : res.Data[0].text;
                var comprArray = Input.ComprTypeArray;
                var stage = (int) step;

                // The range check keeps the loop inside the row length of ComprTypeArray.
                if (chkStart >= 0 && chkStart+chkCount <= comprArray.GetLength(1))
                {
                    for (int i = chkStart; i < chkStart+chkCount; i++)
                    {
                        if (isReset || string.IsNullOrEmpty(comprArray[stage, i]))
                        {
                            comprArray[stage, i] = compr;
                        }
                        else
                        {
                            // A stored type is kept when some list item's type equals it. When
                            // none matches, the slot gets the fill value.
                            var isFound = true;
                            foreach (var c in res.Data)
                            {
                                if (c.type == comprArray[stage, i]) isFound = false;
                            }

                            if (isFound) comprArray[stage, i] = compr;
                        }
                    }
                }
                // The array is written back through the setter even when no slot changed.
                Input.ComprTypeArray = comprArray;
            }
            return res;
        }

        /// <summary>
        /// Counts the calculated ejectors by type; for example, types X, X, Y give X = 2 and Y = 1.
        /// Returns an empty dictionary when there is no ejector result.
        /// </summary>
        public Dictionary<string, int> GetCalculatedEjektors()
        {
            Dictionary<string, int> retEjektors = new Dictionary<string, int>();
            if (Output != null && Output.Co2BoosterDesignRes != null && Output.Co2BoosterDesignRes.o_EjectorData != null)
            {
                for (int i = 0; i < Output.Co2BoosterDesignRes.o_EjectorData.NE; i++)
                {
                    var eTyp = Output.Co2BoosterDesignRes.o_EjectorData.EjectorData[i].Typ;
                    if (retEjektors.ContainsKey(eTyp))
                        retEjektors[eTyp] += 1;
                    else
                        retEjektors.Add(eTyp, 1);
                }
            }

            return retEjektors;
        }


        /// <summary>
        /// Marks the default compressor type for the current co2step: one fixed type for PA, one
        /// for EJ, and two possible types for LT and MT.
        /// </summary>
        protected override bool GetComprList_IsDefCompr(String type)
        {
            if (co2step == enCO2Step.PA) return type == "2KTE-7K";
            if (co2step == enCO2Step.EJ) return type == "HDV-E30";
            
            switch(type)
            {
                case "2ESL-4K": return true;
                case "4FTC-20K": return true;
                default: return false;
            }
        }


        /// <summary>
        /// Builds the product query for the current co2step. Ejectors come from the ACC module, and
        /// compressors from VELVORA filtered by refrigerant, series, kind, current edition and software
        /// flag.
        /// </summary>
        protected override String GetComprList_Sql()
        {
            // The EJ step asks only for ACC products of the HDV series. Refrigerant, edition and
            // the other conditions below do not apply to it.
            if (co2step == enCO2Step.EJ)
            {
                return " select * from product " +
                       " where modul like 'ACC' " +
                       " and series like 'HDV' " +
                       " order by comprid ";
            }

            string EditionCond = GetSql_EditionNotEdition();
            string seriesCond = "";
            string comprKind = "";
            string ResultCond = "";

            // The standard series is the default. Only LT switches to ME, and only when its series
            // is VELVORA_ME.
            seriesCond = " and series like 'STD' ";

            if(co2step==enCO2Step.LT && Input.SeriesArray[0] == enSeries.VELVORA_ME) // nur LT kann MEU sein
                seriesCond = " and series like 'ME' ";

            if (co2step == enCO2Step.MT || co2step==enCO2Step.PA)
            {
                // With frequency control (FIExternal, the one GetPowerCtrlTypeList offers), the first
                // compressor is taken from the variable-speed series and the rest follow the chosen
                // series. Without it, every compressor follows the series.
                if (Input.PowerCtrlTypeAry[(int) co2step] == enPowCtrlType.FIExternal)
                {
                    if (this.firstcompr)
                    {
                        seriesCond = " and series like 'VARISPD' ";
                    }
                    else
                    {
                        switch (Input.SeriesArray[(int) co2step])
                        {
                            case enSeries.VELVORA_TEU:
                                seriesCond = " and series in ('TEU') ";
                                break;
                            case enSeries.All:
                                seriesCond = " and series in ('STD','TEU') ";
                                break;
                            default: // 0
                                seriesCond = " and series in ('STD') ";
                                break;

                        }
                    }
                }
                else
                {
                    switch (Input.SeriesArray[(int) co2step])
                    {
                        case enSeries.VELVORA_TEU:
                            seriesCond = " and series in ('TEU') ";
                            break;
                        case enSeries.All:
                            seriesCond = " and series in ('STD','TEU') ";
                            break;
                        default: // 0
                            seriesCond = " and series in ('STD') ";
                            break;

                    }
                }
            }

            // LT asks for the CO2SUB compressor kind; every other step asks for CO2TRK.
            if (co2step == enCO2Step.LT)
            {
                comprKind = " and comprkind like 'CO2SUB' "; //LT
            }
            else
            {
                comprKind = " and comprkind like 'CO2TRK' "; //MT
            }
            // Products with a value in old are excluded. EditionCond adds the edition filter from
            // GetSql_EditionNotEdition.
            ResultCond = " and (old is null) ";

            // The refrigerant column named by Ref must hold X for a product to qualify. For
            // example, MT with FIExternal, firstcompr false and series All gives series in
            // ('STD','TEU') and comprkind CO2TRK.
            return " select * from product " +
                   " where modul like 'VELVORA' " +
                    " and " + Ref(Input.Refrigerant) + " like 'X' " +
                    seriesCond +
                    comprKind + 
                    ResultCond +  EditionCond +
                   " and software like '1' " +
                   " order by comprid ";
        }

        /// <summary>
        /// Default capacity used when the capacity edit is filled: 45 for LT and 90 for any other
        /// step, in SI.
        /// </summary>
        public override double GetCapacityEdit_CapaSI()
        {
            return co2step == enCO2Step.LT ? 45 : 90; //LT /MT
        }

        /// <summary>
        /// IP counterpart of the default capacity: 150 for LT and 400 otherwise.
        /// </summary>
        public override double GetCapacityEdit_CapaIP()
        {
            return co2step == enCO2Step.LT ? 150 : 400;
        }

        /// <summary>
        /// Returns the LT and MT capacity edits. Each gets range 0 to 10000 and the stored value
        /// from CapacityArray. With preselection, a reset, zero or flagged value is replaced by the
        /// stage default (co2step is set per row so the defaults follow the stage) and stored.
        /// Without preselection the fields are disabled. co2step is left at LT or MT.
        /// </summary>
        public virtual EditResult[] GetCO2CapacityEdit(Boolean reset = true)
        {
            co2step = enCO2Step.LT;
            var ltEdit = GetCapacityEdit(reset);
            co2step = enCO2Step.MT;
            var mtEdit = GetCapacityEdit(reset);
            var res_int = new EditResult[2] { ltEdit, mtEdit };
            var valueToStore = Input.CapacityArray;

            // case of first call after definition of capacityarray
            if (valueToStore.Length != 2)
            {
                valueToStore = new double[2];
                reset = true;
            }

            Boolean stage_var_chg = false;
            for (int reihe = 0; reihe < 2; reihe++)
            {
                // A stored value of exactly 0 is treated like a reset, so an unset capacity gets
                // its default.
                var btmp = reset || valueToStore[reihe] == 0;

                res_int[reihe].Min = 0;
                res_int[reihe].Max = 10000;
                res_int[reihe].Unit = Units(enUnits.Q);
                res_int[reihe].Value = valueToStore[reihe];
                if (Input.Flags_PreselCapa)
                {
                    GetEdit_CheckMinMax(res_int[reihe], ref btmp, valueToStore[reihe]);
                    if (btmp)
                    {
                        this.co2step = (reihe == 0 ? enCO2Step.LT : enCO2Step.MT);
                        GetEdit_Fill(res_int[reihe], GetCapacityEdit_CapaSI(), GetCapacityEdit_CapaIP());
                        valueToStore[reihe] = res_int[reihe].Value;
                        stage_var_chg = true;
                    }
                }
                else
                {
                    // Without preselection the field is disabled and shows the stored value
                    // unchanged.
                    res_int[reihe].Enabled = false;
                }
                res_int[reihe].Text = Dbl2Str(res_int[reihe].Value);
            }

            // CapacityArray is written back only when at least one row was filled with a default.
            if (stage_var_chg) Input.CapacityArray = valueToStore;
            return res_int;
        }

        /// <summary>
        /// Spreads 100 percent evenly over every ratio slot of the given stage row; for example, 4
        /// compressors give 25 in each slot. A step outside the array's first dimension leaves the
        /// array unchanged. The division is done in float, so a count of 0 yields infinity.
        /// </summary>
        public virtual void SetEvenComprRatio(Int32 step)
        {
            var ratioArray = Input.ComprRatioArray;
            for (int j = 0; step < ratioArray.GetLength(0) && j < ratioArray.GetLength(1); j++)
                ratioArray[step, j] = 100F / Input.ComprCountArray[step];

            Input.ComprRatioArray = ratioArray;
        }


        /// <summary>
        /// A read-only view of one ratio value for a stage and compressor slot, range 0 to 100
        /// percent, disabled without preselection. compridx must lie within the array's second
        /// dimension.
        /// </summary>
        public virtual EditResult GetComprRatioEdit(enCO2Step step, int compridx)
        {
            EditResult res_int = new EditResult();
                    var stage = (int)step;
            res_int.Min = 0;
            res_int.Max = 100;
            res_int.Unit = Units(enUnits.pct);
            res_int.Value = Input.ComprRatioArray[stage, compridx];
            if (Input.Flags_PreselCapa == false)
                res_int.Enabled = false;

            res_int.Text = Dbl2Str(res_int.Value);
            return res_int;
        }
        

        /// <summary>
        /// Builds the LT and MT evaporating temperature edits by setting co2step before each call.
        /// co2step is left at MT.
        /// </summary>
        public virtual EditResult[] GetCO2Temp0Edit(Boolean reset = true)
        {
            co2step = enCO2Step.LT;
            var lt = GetTemp0Edit(reset);
            co2step = enCO2Step.MT;
            var mt = GetTemp0Edit(reset);

            var res_int = new EditResult[2] { lt, mt };

            return res_int;
        }



        /// <summary>
        /// Edit for the evaporating temperature of the current co2step, range -200 to 200.
        /// GetEdit_CheckMinMax receives reset by reference and may change it. A reset fills the
        /// stage default: LT -30 SI or -22 IP, MT -8 SI or 18 IP. The final value is always written
        /// back into Temp0Array.
        /// </summary>
        public override EditResult GetTemp0Edit(Boolean reset = true) 
        {
            var res_int = new EditResult { Min = -200, Max = 200 };

            var temp0Array = Input.Temp0Array;
            var stage = (int) co2step;

            GetEdit_CheckMinMax(res_int, ref reset, Input.Temp0Array[stage]);

            if (reset)
            {
                if(co2step==enCO2Step.LT)
                    GetEdit_Fill(res_int, -30, -22);
                if (co2step == enCO2Step.MT)
                    GetEdit_Fill(res_int, -8, 18);
            }
            else
            {
                res_int.Value = Input.Temp0Array[stage];
            }
            
            res_int.Text = Dbl2Str(res_int.Value);

            
            res_int.Unit = Units(enUnits.T);

            // The value is stored even when it did not change, so a reset default persists in the
            // input.
            temp0Array[stage] = res_int.Value;
            Input.Temp0Array = temp0Array;

            return res_int;
        }


        /// <summary>
        /// Builds the LT and MT condensing temperature edits; co2step is left at MT.
        /// </summary>
        public virtual EditResult[] GetCO2TempCondEdit(Boolean reset = true)
        {
            co2step = enCO2Step.LT;
            var lt = GetTempCondEdit(reset);
            co2step = enCO2Step.MT;
            var mt = GetTempCondEdit(reset);

            var res_int = new EditResult[2] { lt, mt };

            return res_int;
        }

        /// <summary>
        /// Same pattern as GetTemp0Edit for TempCondArray. The defaults are 0 for LT in both
        /// systems, and 15 SI or 60 IP for MT.
        /// </summary>
        public override EditResult GetTempCondEdit(Boolean reset = true)
        {
            var res_int = new EditResult { Min = -200, Max = 200 };

            var tempCondArray = Input.TempCondArray;
            var stage = (int)co2step;

            GetEdit_CheckMinMax(res_int, ref reset, tempCondArray[stage]);

            if (reset)
            {
                if (this.co2step == enCO2Step.LT) {
                    GetEdit_Fill(res_int, 0, 0);
                }

                if (this.co2step == enCO2Step.MT)
                {
                    GetEdit_Fill(res_int, 15, 60);
                }
            }
            else
            {
                res_int.Value = tempCondArray[stage];
            }

            res_int.Text = Dbl2Str(res_int.Value);

            res_int.Unit = Units(enUnits.T);

            tempCondArray[stage] = res_int.Value;
            Input.TempCondArray = tempCondArray;

            return res_int;
        }

        /// <summary>
        /// Frequency slider for a stage's first compressor.
        /// </summary>
        public virtual EditResult GetCO2FreqSlider(enCO2Step step, Boolean reset = true)
        {
            EditResult res = new EditResult();


            // The slider is disabled and reads Auto with preselection, without power control, or
            // for PA.
            if (Input.Flags_PreselCapa || Input.PowerCtrlTypeAry[(int) step] == enPowCtrlType.None || step == enCO2Step.PA)
            {
                res.Enabled = false;
                res.Min = 0;
                res.Max = 0;
                res.Value = 0;
                res.Text = "Auto";
                res.Unit = "";
            }
            else
            {
                res.Enabled = true;
                var compr = Input.ComprTypeArray;
                var comprData = GetComprData(compr[(int) step, 0]);
                res.Min = comprData.FCMin;
                res.Max = comprData.FCMax;

                res.Value = Input.FCMotorFrequAry[(int) step];

                // A stored value of 0 starts at the maximum; other values are clamped into the
                // compressor's FCMin to FCMax range. With limits 30 to 70, a stored 0 or 80
                // becomes 70, and a stored 20 becomes 30.
                if (res.Value == 0) res.Value = res.Max;
                else if (res.Value > res.Max) res.Value = res.Max;
                else if (res.Value < res.Min) res.Value = res.Min;

                res.Text = string.Format("{0}{1}", res.Value, Units(enUnits.Hz));
                res.Unit = Units(enUnits.Hz);
            }

            // The value is stored back as an int, so any fraction is truncated. The disabled case
            // stores 0.
            int[] freqAry = Input.FCMotorFrequAry;
            freqAry[(int) step] = (int) res.Value;
            Input.FCMotorFrequAry = freqAry;

            return res;
        }


        /// <summary>
        /// Default suction superheat: 5 in SI and 10 in IP, whatever abs is.
        /// </summary>
        public override double GetTempSuctionEdit_Value(Boolean abs, bool si)
        {
            return si ? 5 : 10;
        }

        /// <summary>
        /// Builds only the LT and MT suction edits; co2step stays MT afterwards.
        /// </summary>
        public virtual EditResult[] GetCO2TempSuctionEdit(Boolean reset = true)
        {
            co2step = enCO2Step.LT;
            var el = GetTempSuctionEdit(reset);
            co2step = enCO2Step.MT;
            var el2 = GetTempSuctionEdit(reset);

            return new [] { el, el2 } ;
        }




        /// <summary>
        /// Useful superheat edit for the current co2step, range 0 to 100. The default is 5 when
        /// Options.UnitSystem is SI and 10 otherwise. Every call also turns Flags_UsefulSuperheat
        /// on, and the value is written back into TempUsefSuperhArray.
        /// </summary>
        public override EditResult GetUsefulSuperheatEdit(Boolean reset = true)
        {
            Input.Flags_UsefulSuperheat = true;
            var res_int = new EditResult();

            var tempUsefSuperhArray = Input.TempUsefSuperhArray;
                var stage = (int)co2step;

            res_int.Min = 0;
            res_int.Max = 100;
            GetEdit_CheckMinMax(res_int, ref reset, Input.TempUsefSuperhArray[stage]);

            if (reset)
            {
                res_int.Value = Options.UnitSystem == enUnitSystem.SI ? 5 : 10; 
            }
            else
            {
                res_int.Value = Input.TempUsefSuperhArray[stage];
            }
            res_int.Unit = Units(enUnits.dT);
            // The value is formatted by Dbl2Str with comma -1 and without decimal conversion.
            res_int.Text = Dbl2Str(res_int.Value, comma:-1, deciconv:false);

            tempUsefSuperhArray[stage] = res_int.Value;
            Input.TempUsefSuperhArray = tempUsefSuperhArray;
            return res_int;
        }

        /// <summary>
        /// Builds the LT, MT and PA edits, then restores co2step to the value it had before the
        /// call.
        /// </summary>
        public virtual EditResult[] GetCO2UsefulSuperheatEdit(Boolean reset = true)
        {
            var tmpstep = this.co2step;
            co2step = enCO2Step.LT;
            var el = GetUsefulSuperheatEdit(reset);
            co2step = enCO2Step.MT;
            var el2 = GetUsefulSuperheatEdit(reset);
            co2step = enCO2Step.PA;
            var el3 = GetUsefulSuperheatEdit(reset);
            co2step = tmpstep;

            return new EditResult[] { el, el2, el3 };
        }

        //-------

        public override EditResult GetCO2SideloadUsefulOverheatEdit(Boolean reset = true)
        {
            // Starts from the base edit, then overrides range, enabled state and value. The field
            // is enabled only with Flags_CO2Sideload, the default is 3 in SI or 6 otherwise, and
            // the final value is stored back.
            EditResult res = base.GetCO2SideloadUsefulOverheatEdit(reset);
            res.Min = 0;
            res.Max = 100;
            res.Enabled = Input.Flags_CO2Sideload;

            GetEdit_CheckMinMax(res, ref reset, Input.Co2SideloadTempUsefSuperh);

            if (reset)
            {
                res.Value = Options.UnitSystem == enUnitSystem.SI ? 3 : 6;
            }
            else
            {
                res.Value = Input.Co2SideloadTempUsefSuperh;
            }
            res.Text = Dbl2Str(res.Value, -1, false);
            res.Unit = Units(enUnits.dT);
            Input.Co2SideloadTempUsefSuperh = res.Value;

            return res;
        }


        public override EditResult GetCO2SideloadCapacityEdit(Boolean reset = true)
        {

            // Sideload capacity: range 0 to 10000, enabled by Flags_CO2Sideload, default 10 in SI
            // or 20 otherwise, stored back into Co2SideloadCapacity.
            EditResult res = base.GetCO2SideloadCapacityEdit(reset);
            res.Min = 0;
            res.Max = 10000;
            res.Enabled = Input.Flags_CO2Sideload;

            GetEdit_CheckMinMax(res, ref reset, Input.Co2SideloadCapacity);

            if (reset)
            {
                res.Value = Options.UnitSystem == enUnitSystem.SI ? 10 : 20;
            }
            else
            {
                res.Value = Input.Co2SideloadCapacity;
            }
            res.Text = Dbl2Str(res.Value, -1, false);
            res.Unit = Units(enUnits.dT);
            Input.Co2SideloadCapacity = res.Value;

            return res;
        }


        //------------------

        public override EditResult GetCO2IwtTkStufeEdit(Boolean reset = true)
        {
            // Range 0 to 100, enabled by Flags_CO2Iwt, default 10 in SI or 20 otherwise, stored
            // back into Co2IwtTkStage.
            EditResult res = base.GetCO2IwtTkStufeEdit(reset);
            res.Min = 0;
            res.Max = 100;
            res.Enabled = Input.Flags_CO2Iwt;

            GetEdit_CheckMinMax(res, ref reset, Input.Co2IwtTkStage);

            if (reset)
            {
                res.Value = Options.UnitSystem == enUnitSystem.SI ? 10 : 20;
            }
            else
            {
                res.Value = Input.Co2IwtTkStage;
            }

            res.Text = Dbl2Str(res.Value, -1, false);
            res.Unit = Units(enUnits.dT);
            Input.Co2IwtTkStage = res.Value;

            return res;
        }


        /// <summary>
        /// Temperature difference of the internal heat exchanger of the current CO2 step
        /// (TempIWTArray, one entry per step); reset sets 1 K (2 °F).
        /// </summary>
        protected virtual EditResult GetTempIWTEdit(Boolean reset = true)
        {
            EditResult res = new EditResult();
            double[] iwt = Input.TempIWTArray;
            // The index is clamped into the array, so co2step PA with a two-element TempIWTArray
            // uses index 1.
            int idx = Math.Max(0, Math.Min((int)co2step, iwt.Length - 1));
            res.Min = 0;
            res.Max = 100;
            res.Enabled = Input.Flags_CO2Iwt;
            res.Value = reset ? (Options.UnitSystem == enUnitSystem.SI ? 1 : 2) : iwt[idx];
            GetEdit_CheckMinMax(res, ref reset, res.Value);
            res.Text = Dbl2Str(res.Value, -1, false);
            res.Unit = Units(enUnits.dT);
            iwt[idx] = res.Value;
            Input.TempIWTArray = iwt;
            return res;
        }

        /// <summary>
        /// Builds the LT and MT entries; co2step stays MT.
        /// </summary>
        public virtual EditResult[] GetCO2TempIWTEdit(Boolean reset = true)
        {
            co2step = enCO2Step.LT;
            var lt = GetTempIWTEdit(reset);
            co2step = enCO2Step.MT;
            var mt = GetTempIWTEdit(reset);

            var res_int = new EditResult[2] { lt, mt };

            return res_int;
        }

        // Heat recovery
        public virtual EditResult GetHeatFluidInletTemperatureEdit(int index, bool reset)
        {
            // Edit for the fluid inlet temperature of exchanger index 0 to 2. The range is 0 to
            // 200, or 32 to 400 when Input.Flags_IPUnits is set. On reset the defaults rise with
            // the index: 20/65, 40/100 and 60/140 (SI/IP), and any other index gets 20/40. The
            // field is enabled only when that exchanger is on, and the value is always stored
            // back.
            EditResult res = new EditResult();
            if (!Input.Flags_IPUnits)
            {
                res.Min = 0;
                res.Max = 200;
            }
            else
            {
                res.Min = 32;
                res.Max = 400;
            }

            res.Value = Input.GetCo2HcFluidInTemperature(index);

            GetEdit_CheckMinMax(res, ref reset, res.Value);

            if (reset == true)
            {
                double tempSI = 20;
                double tempIP = 40;
                switch (index)
                {
                    case 0:
                        tempSI = 20;
                        tempIP = 65;
                        break;

                    case 1:
                        tempSI = 40;
                        tempIP = 100;
                        break;

                    case 2:
                        tempSI = 60;
                        tempIP = 140;
                        break;
                }

                GetEdit_Fill(res, tempSI, tempIP);
            }

            res.Text = Dbl2Str(res.Value);
            res.Unit = Units(enUnits.T);
            res.Enabled = Input.GetCo2HeatRecovery(index);
            Input.SetCo2HcFluidInTemperature(index, res.Value);

            return res;
        }


        /// <summary>
        /// Builds the edits for exchangers 0, 1 and 2 in that order.
        /// </summary>
        public virtual EditResult[] GetCO2HeatFluidInletTemperatureEdit(bool reset = true)
        {
            EditResult lt = GetHeatFluidInletTemperatureEdit(0, reset);
            EditResult mt = GetHeatFluidInletTemperatureEdit(1, reset);
            EditResult par = GetHeatFluidInletTemperatureEdit(2, reset);

            EditResult[] res_int = new EditResult[3] { lt, mt, par };

            return res_int;
        }


        /// <summary>
        /// Outlet temperature edit with the same ranges as the inlet edit. The reset defaults are
        /// 40/100, 60/140 and 80/175, so each SI default is 20 above the inlet default of the same
        /// exchanger.
        /// </summary>
        public virtual EditResult GetHeatFluidOutletTemperatureEdit(int index, bool reset)
        {
            EditResult res = new EditResult();
            if (!Input.Flags_IPUnits)
            {
                res.Min = 0;
                res.Max = 200;
            }
            else
            {
                res.Min = 32;
                res.Max = 400;
            }

            res.Value = Input.GetCo2HcFluidOutTemperature(index);

            GetEdit_CheckMinMax(res, ref reset, res.Value);

            if (reset == true)
            {
                double tempSI = 20;
                double tempIP = 40;
                switch (index)
                {
                    case 0:
                        tempSI = 40;
                        tempIP = 100;
                        break;

                    case 1:
                        tempSI = 60;
                        tempIP = 140;
                        break;

                    case 2:
                        tempSI = 80;
                        tempIP = 175;
                        break;
                }

                GetEdit_Fill(res, tempSI, tempIP);
            }

            res.Text = Dbl2Str(res.Value);
            res.Unit = Units(enUnits.T);
            res.Enabled = Input.GetCo2HeatRecovery(index);
            Input.SetCo2HcFluidOutTemperature(index, res.Value);

            return res;
        }


        public virtual EditResult[] GetCO2HeatFluidOutletTemperatureEdit(bool reset = true)
        {
            EditResult lt = GetHeatFluidOutletTemperatureEdit(0, reset);
            EditResult mt = GetHeatFluidOutletTemperatureEdit(1, reset);
            EditResult par = GetHeatFluidOutletTemperatureEdit(2, reset);

            EditResult[] res_int = new EditResult[3] { lt, mt, par };

            return res_int;
        }


        /// <summary>
        /// Heat recovery capacity of one exchanger. The range is 0.1 to 5000 in SI or 0.35 to 15000
        /// in IP, and the reset default is 10 SI or 35 IP. It is enabled only for an active
        /// exchanger and stored back.
        /// </summary>
        public virtual EditResult GetHeatRecoveryCapacityEdit(int index, bool reset)
        {
            EditResult res = new EditResult();
            if (!Input.Flags_IPUnits)
            {
                res.Min = 0.1;
                res.Max = 5000;
            }
            else
            {
                res.Min = 0.35;
                res.Max = 15000;
            }

            res.Value = Input.GetCo2HcCapacity(index);

            GetEdit_CheckMinMax(res, ref reset, res.Value);

            if (reset == true)
            {
                GetEdit_Fill(res, 10, 35);
            }

            res.Text = Dbl2Str(res.Value);
            res.Unit = Units(enUnits.Q);
            res.Enabled = Input.GetCo2HeatRecovery(index);
            Input.SetCo2HcCapacity(index, res.Value);

            return res;
        }


        public virtual EditResult[] GetCO2HeatRecoveryCapacityEdit(bool reset = true)
        {
            EditResult lt = GetHeatRecoveryCapacityEdit(0, reset);
            EditResult mt = GetHeatRecoveryCapacityEdit(1, reset);
            EditResult par = GetHeatRecoveryCapacityEdit(2, reset);

            EditResult[] res_int = new EditResult[3] { lt, mt, par };

            return res_int;
        }

        /// <summary>
        /// The bounds start from the SI values passed to the constructor and are scaled for IP by
        /// the same factor used for the default, so SI and IP agree. The default 4.186 in SI
        /// becomes about 0.9998 in IP.
        /// </summary>
        public virtual EditResult GetSpecificHeatCapacityOfHeatFluidEdit(int index, bool reset)
        {
            EditResult res = new EditResult(0.1,10.0); // si kW/K
            // GLOB_Heatcap
            if (Input.Flags_IPUnits)
            {
                res.Min *= 0.238845896627; // 2.387...e-1
                res.Max *= 0.238845896627;
            }


            res.Value = Input.GetCo2HcFluidSpecificHeatCapacity(index);

            GetEdit_CheckMinMax(res, ref reset, res.Value);

            if (reset == true)
            {
                double valSI = (double)4.186;
                double valIP = (double)valSI * 0.238845896627;

                GetEdit_Fill(res, valSI, valIP);
            }

            res.Text = Dbl2Str(res.Value, 3, true); // 3 decimal places
            res.Unit = Units(enUnits.Cp);
            res.Enabled = Input.GetCo2HeatRecovery(index);
            Input.SetCo2HcFluidSpecificHeatCapacity(index, res.Value);

            return res;
        }


        public virtual EditResult[] GetCO2SpecificHeatCapacityOfHeatFluidEdit(bool reset = true)
        {
            EditResult lt = GetSpecificHeatCapacityOfHeatFluidEdit(0, reset);
            EditResult mt = GetSpecificHeatCapacityOfHeatFluidEdit(1, reset);
            EditResult par = GetSpecificHeatCapacityOfHeatFluidEdit(2, reset);

            EditResult[] res_int = new EditResult[3] { lt, mt, par };

            return res_int;
        }


        /// <summary>
        /// Minimum pinch point: range 1 to 50 in SI or 2 to 100 in IP, default 2 SI or 4 IP. It is
        /// enabled only for an active exchanger and stored back.
        /// </summary>
        public virtual EditResult GetMinPinchPointEdit(int index, bool reset)
        {
            EditResult res = new EditResult();
            if (!Input.Flags_IPUnits)
            {
                res.Min = 1;
                res.Max = 50;
            }
            else
            {
                res.Min = 2;
                res.Max = 100;
            }
            res.Value = Input.GetCo2HcMinPinchPoint(index);
            GetEdit_CheckMinMax(res, ref reset, res.Value);

            if (reset == true)
            {
                GetEdit_Fill(res, 2, 4);
            }

            res.Text = Dbl2Str(res.Value);
            res.Unit = Units(enUnits.dT);
            res.Enabled = Input.GetCo2HeatRecovery(index);
            Input.SetCo2HcMinPinchPoint(index, res.Value);

            return res;
        }


        public virtual EditResult[] GetCO2MinPinchPointEdit(bool reset = true)
        {
            EditResult lt = GetMinPinchPointEdit(0, reset);
            EditResult mt = GetMinPinchPointEdit(1, reset);
            EditResult par = GetMinPinchPointEdit(2, reset);

            EditResult[] res_int = new EditResult[3] { lt, mt, par };

            return res_int;
        }



        /// <summary>
        /// The checkbox is enabled and visible only when the user may use ejectors. Without that
        /// right, the stored ejector flag is cleared.
        /// </summary>
        public CheckResult GetCo2EjectorEnabled()
        {
            CheckResult res = new CheckResult { Enabled = User.EnableCO2Ejektor };

            if (!res.Enabled) Input.CO2EjectorEnabled = false;
            res.Value = Input.CO2EjectorEnabled;
            res.Visible = User.EnableCO2Ejektor;
            return res;
        }


        public void SetCo2EjectorEnabled(Boolean enable)
        {
            Input.CO2EjectorEnabled = enable;

            if (enable)
            {
                // Enabling adds the PA stage flag and sets starting values, in the active unit
                // system, for LT capacity, high and medium pressure, gas cooler outlet and LT
                // desuperheater temperature. It also turns on the fixed high pressure and
                // desuperheater flags. Disabling clears only CO2EjectorEnabled; all other inputs
                // keep their values.
                Input.Co2EnabledStage |= enCo2StageEnable.PA;
                double[] capacity = Input.CapacityArray;
                double[] tempDeheat = Input.TempDeheatArray;
                if (Options.IpUnits)
                {
                    capacity[0] = 102; // LT
                    Input.HighPressure = 1305; //psi
                    Input.TempGasCooler = 95; // GC outlet temperature
                    Input.MediumPressure = 551; //psi
                    tempDeheat[0] = 100;
                }
                else
                {
                    capacity[0] = 30;
                    Input.HighPressure = 90;
                    Input.TempGasCooler = 35;
                    Input.MediumPressure = 38;
                    tempDeheat[0] = 38;
                }

                Input.CapacityArray = capacity;
                Input.TempDeheatArray = tempDeheat;
                Input.Flags_CO2HighPressure = true;
                Input.Flags_CO2Deheater = true;
            }
        }


        /// <summary>
        /// High pressure edit: range 0 to 5000, default 90 SI or 1300 IP. When
        /// Flags_CO2HighPressure is off, the text reads Auto with no unit, but the value is still
        /// stored.
        /// </summary>
        public virtual EditResult GetHighPressureEdit(Boolean reset = true)
        {
            EditResult res = new EditResult();
            res.Min = 0;
            res.Max = 5000;
            res.Enabled = Input.Flags_CO2HighPressure;

            GetEdit_CheckMinMax(res, ref reset, Input.HighPressure);

            if (reset)
            {
                GetEdit_Fill(res, 90, 1300);
            }
            else
            {
                res.Value = Input.HighPressure;
            }
            res.Text = Dbl2Str(res.Value);
            res.Unit = Units(enUnits.p);
            if (Input.Flags_CO2HighPressure == false)
            {
                res.Text = "Auto";
                res.Unit = "";
            }

            Input.HighPressure = res.Value;

            return res;
        }

        /// <summary>
        /// Edits the LT entry of TempDeheatArray only: range -200 to 200, default 28 SI or 82 IP.
        /// Its text is "--" while the desuperheater is off.
        /// </summary>
        public virtual EditResult GetDeheaterEdit(Boolean reset = true)
        {
            EditResult res = new EditResult();
            res.Min = -200;
            res.Max = 200;
            res.Enabled = Input.Flags_CO2Deheater;

            GetEdit_CheckMinMax(res, ref reset, Input.TempDeheatArray[0]);

            if (reset)
            {
                GetEdit_Fill(res, 28, 82);
            }
            else
            {
                res.Value = Input.TempDeheatArray[0];
            }

            res.Text = Dbl2Str(res.Value);
            if (!Input.Flags_CO2Deheater)
                res.Text = "--";
            res.Unit = Units(enUnits.T);
            double[] dtmp = Input.TempDeheatArray;
            dtmp[0] = res.Value;
            Input.TempDeheatArray = dtmp;
            return res;
        }



        /// <summary>
        /// Returns three entries. Index 0 is null, index 1 is the medium pressure edit, and index 2
        /// is the read-only temperature computed from that pressure. Callers must not use index 0.
        /// </summary>
        public virtual EditResult[] GetMediumPressureEdit(Boolean reset = true)
        {
            // The medium pressure uses range -200 to 2000 and defaults to 40 SI or 580 IP.
            EditResult[] res = new EditResult[3] { null, new EditResult(), new EditResult() };

            res[1].Min = -200;
            res[1].Max = 2000;
            GetEdit_CheckMinMax(res[1], ref reset, Input.MediumPressure);
            if (reset)
            {
                GetEdit_Fill(res[1], 40, 580);
            }
            else
            {
                res[1].Value = Input.MediumPressure;
            }
            res[1].Text = Dbl2Str(res[1].Value);
            res[1].Unit = Units(enUnits.p);
            Input.MediumPressure = res[1].Value;

            res[2].Enabled = false;

            Int32 br = 0;
            // The temperature comes from CO2CALC_Pressure2Temperature for the edited pressure. A
            // failed call or an exception leaves the value at 0, with the error code and its Err_
            // token text.
            CO2CALC_Pressure2Temperature calc = new CO2CALC_Pressure2Temperature(Options.IpUnits, res[1].Value);
            try // safety net
            {
                br = calc.Invoke();
            }
            catch (Exception)
            {
                br = -999989;
            }
            if (br == 0)
            {
                res[2].Value = calc.Output.o_Temperature;
                res[2].Text = Dbl2Str(res[2].Value);
            }
            else
            {
                res[2].Value = 0;
                res[2].Text = "";
                res[2].ErrorCode = br;
                res[2].ErrorMessage = DataBase.Token("Err_" + (br * -1).ToString(), Options.Lang);
            }
            res[2].Unit = Units(enUnits.T);
            return res;
        }

        /// <summary>
        /// Range -200 to 200; the value is always written back into TempGasCooler.
        /// </summary>
        public virtual EditResult GetGasCoolOutEdit(Boolean reset = true) // Gas Cooler Outlet temperature
        {
            EditResult res = new EditResult();
            res.Min = -200;
            res.Max = 200;
            GetEdit_CheckMinMax(res, ref reset, Input.TempGasCooler);
            if (reset)
            {
                GetEdit_Fill(res, 25, 75); // SI 25C, IP 75F
            }
            else
            {
                res.Value = Input.TempGasCooler;
            }
            res.Text = Dbl2Str(res.Value);
            res.Unit = Units(enUnits.T);
            Input.TempGasCooler = res.Value;

            return res;
        }

        /// <summary>
        /// The LT and MT entries share the reset flag passed by reference, so once it is set while
        /// handling LT, the MT entry is reset too. The defaults are 3 SI and 6 IP.
        /// </summary>
        public virtual EditResult[] GetSubCoolIntEdit(Boolean reset = true)
        {
            EditResult[] res = new EditResult[2] { new EditResult(), new EditResult() };
            var temp = Input.TempSubCoolIntArray;
            for (Int32 i = 0; i < 2; i++)
            {
                res[i].Min = -200;
                res[i].Max = 200;
                GetEdit_CheckMinMax(res[i], ref reset, temp[i]);
                if (reset)
                {
                    GetEdit_Fill(res[i], 3, 6);
                }
                else
                {
                    res[i].Value = temp[i];
                }
                res[i].Text = Dbl2Str(res[i].Value);
                res[i].Unit = Units(enUnits.dT);
                temp[i] = res[i].Value;

            }

            Input.TempSubCoolIntArray = temp;

            return res;
        }

        /// <summary>
        /// Same shared-reset pattern for external subcooling, with a default of 0 for both entries.
        /// </summary>
        public virtual EditResult[] GetSubCoolExtEdit(Boolean reset = true)
        {
            EditResult[] res = new EditResult[2] { new EditResult(), new EditResult() };
            var temp = Input.TempSubCoolExtArray;
            for (Int32 i = 0; i < 2; i++)
            {
                res[i].Min = -200;
                res[i].Max = 200;
                GetEdit_CheckMinMax(res[i], ref reset, temp[i]);
                if (reset)
                {
                    GetEdit_Fill(res[i], 0, 0); // for LT0 and MT0
                }
                else
                {
                    res[i].Value = temp[i];
                }
                res[i].Text = Dbl2Str(res[i].Value);
                res[i].Unit = Units(enUnits.dT);
                temp[i] = res[i].Value;

            }

            Input.TempSubCoolExtArray = temp;

            return res;
        }

        /// <summary>
        /// Range 1 to 1,000,000 and default 10 in both systems. The text is "--" while the sideload
        /// is off, but the value is still stored.
        /// </summary>
        public virtual EditResult GetParallelSideloadEdit(Boolean reset = true)
        {
            EditResult res = new EditResult();
            res.Enabled = Input.Flags_CO2ParallelSideload;
            res.Min = 1;
            res.Max = 1000000;

            GetEdit_CheckMinMax(res, ref reset, Input.Co2ParallelSideloadCapacity);

            if (reset)
            {
                GetEdit_Fill(res, 10, 10);
            }
            else
            {
                res.Value = Input.Co2ParallelSideloadCapacity;
            }

            res.Text = res.Enabled ? Dbl2Str(res.Value) : "--";
            res.Unit = Units(enUnits.Q);
            Input.Co2ParallelSideloadCapacity = res.Value;

            return res;
        }


        /// <summary>
        /// Range 0 to 360 and default 10. The text is "--" while the feature is off, but the value
        /// is still stored.
        /// </summary>
        public virtual EditResult GetIHXParallelEdit(Boolean reset = true)
        {
            EditResult res = new EditResult();
            res.Enabled = Input.Flags_CO2IHXParallel;
            res.Min = 0;
            res.Max = 360;

            GetEdit_CheckMinMax(res, ref reset, Input.Co2IHXParallelCapacity);

            if (reset)
            {
                GetEdit_Fill(res, 10, 10);
            }
            else
            {
                res.Value = Input.Co2IHXParallelCapacity;
            }
            res.Text = res.Enabled ? Dbl2Str(res.Value) : "--";
            res.Unit = Units(enUnits.dT);
            Input.Co2IHXParallelCapacity = res.Value;

            return res;
        }


        /// <summary>
        /// With preselection and no results yet, the step default class is used. Otherwise the
        /// class comes from the compressor type, falling back to the step default when it has none:
        /// 2SL for LT, Ejector for EJ, TK1 for every other step.
        /// </summary>
        public override String GetLimitsDrawingData_Limitclass(String compr)
        {
            String s = "";

            if (Input.Flags_PreselCapa && Output.CalcResList.Count == 0)
            {
                switch (this.co2step)
                {
                    case enCO2Step.LT:
                        s = "2SL";
                        break;
                    case enCO2Step.EJ:
                        s = "Ejector";
                        break;
                    default:
                        s = "TK1";
                        break;
                }
            }

            else if (!String.IsNullOrEmpty(compr))
            {
                String lim = GetLimitClassForCompressor(compr);
                if (!String.IsNullOrEmpty(lim)) s = lim;
            }

            if (s == "")
            {
                switch (this.co2step)
                {
                    case enCO2Step.LT:
                        s = "2SL";
                        break;
                    case enCO2Step.EJ:
                        s = "Ejector";
                        break;
                    default:
                        s = "TK1";
                        break;
                }
            }

            return s;
        }


        /// <summary>
        /// Returns an empty string for every compressor.
        /// </summary>
        public override String GetLimitsDrawingData_Opmode(String compr)
        {
            const String s = "";
            return s;
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public override int GetLimitsDrawingData_CR()
        {
            int retVal = 0;

            return retVal;
        }

        /// <summary>
        /// Replaces the point lists in limits with the point for the current co2step. LT uses the
        /// LT and MT evaporating temperatures directly. MT, PA and EJ use pressures, converting
        /// temperatures with TE_TempPress. A failed conversion leaves the start value 9999 in
        /// place.
        /// </summary>
        public override LimitsDrawingDataResult GetLimitsDrawingData_OpPoints(LimitsDrawingDataResult limits)
        {
            limits.Temp0.Clear();
            limits.TempC.Clear();

            double t0 = 9999;
            double tc = 9999;
            if(co2step==enCO2Step.LT)
            {
                // The LT point pairs the LT evaporating temperature with the MT evaporating
                // temperature.
                t0 = Input.Temp0Array[0];
                tc = Input.Temp0Array[1];
                limits.Temp0.Add(t0);
                limits.TempC.Add(tc);
            }

            if(co2step==enCO2Step.MT)
            {
                int br = 0;
                // The MT evaporating temperature is converted to a pressure for the lower value.
                var temp2Pressure = new TE_TempPress(Input, Input.Temp0Array[1]); // T0 MT
                try
                {
                    br = temp2Pressure.Invoke();
                }
                catch (Exception)
                {
                    br = -999991;
                }

                if (br == 0)
                {
                    t0 = temp2Pressure.O_P;
                }

                // In VELVORA_CO2subcr mode the upper value is the fixed high pressure, or else the
                // OptimCondPress of the MT summary row (CircleNo 2, ComprNo 0) from the last
                // calculation. If neither exists, 9999 remains.
                if (Input.OpModeArray[1] == enOpMode.VELVORA_CO2subcr)
                {
                    if (Input.Flags_CO2HighPressure)
                        tc = Input.HighPressure;
                    else
                    {
                        // find optimal high pressure
                        if (Output != null && Output.CalcResList.Count > 0)
                        {
                            foreach (OpPointResult cr in Output.CalcResList)
                            {
                                if (cr.CircleNo == 2 && cr.ComprNo == 0)
                                {
                                    tc = cr.OptimCondPress;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Other modes convert the MT condensing temperature to a pressure for the
                    // upper value.
                    var tempCond2Pressure = new TE_TempPress(Input, Input.TempCondArray[1]); // TC
                    try
                    {
                        br = tempCond2Pressure.Invoke();
                    }
                    catch (Exception)
                    {
                        br = -999992;
                    }

                    if (br == 0)
                    {
                        tc = tempCond2Pressure.O_P;
                    }
                }

                limits.Temp0.Add(t0);
                limits.TempC.Add(tc);
            }

            if(co2step==enCO2Step.PA)
            {
                int br = 0;
                
                // In subcritical mode the lower value is the medium pressure itself. br starts at
                // -1 when the high pressure must come from the results, so without an MT summary
                // row no point is added.
                if (Input.OpModeArray[2] == enOpMode.VELVORA_CO2subcr)
                {
                    t0 = Input.MediumPressure;
                    // high pressure
                    if (Input.Flags_CO2HighPressure)
                        tc = Input.HighPressure;
                    else
                    {
                        br = -1; // retrieve from output 
                                 // find optimal high pressure
                        if (Output != null && Output.CalcResList.Count > 0)
                        {
                            foreach (OpPointResult cr in Output.CalcResList)
                            {
                                if (cr.CircleNo == 2 && cr.ComprNo == 0)
                                {
                                    tc = cr.OptimCondPress;
                                    br = 0;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Other modes turn the medium pressure into a temperature and back into a
                    // pressure with TE_TempPress, then convert the MT condensing temperature. br
                    // holds the last conversion's code.
                    var medPress2Pressure = new CO2CALC_Pressure2Temperature(Options.IpUnits, Input.MediumPressure);
                    try
                    {
                        br = medPress2Pressure.Invoke();
                    }
                    catch (Exception)
                    {
                        br = -999989;
                    }

                    if (br == 0)
                    {
                        var temp2Pressure = new TE_TempPress(Input, medPress2Pressure.Output.o_Temperature); // T0 MT
                        try
                        {
                            br = temp2Pressure.Invoke();
                        }
                        catch (Exception)
                        {
                            br = -999991;
                        }
                        if (br == 0)
                        {
                            t0 = temp2Pressure.O_P;
                        }

                        var tempCond2Pressure = new TE_TempPress(Input, Input.TempCondArray[1]); // TC
                        try
                        {
                            br = tempCond2Pressure.Invoke();
                        }
                        catch (Exception)
                        {
                            br = -999992;
                        }

                        if (br == 0)
                        {
                            tc = tempCond2Pressure.O_P;
                        }
                    }
                }
            
                // Unlike LT and MT, PA adds its point only when br is 0.
                if (br == 0)
                {
                    limits.Temp0.Add(t0);
                    limits.TempC.Add(tc);
                }  
            }

            if (co2step == enCO2Step.EJ)
            {
                if (Input.OpModeArray[1] == enOpMode.VELVORA_CO2subcr)
                {
                    if (Input.Flags_CO2HighPressure)
                        limits.TempC.Add(Input.HighPressure);
                    else
                    {
                        // find optimal high pressure
                        if (Output != null && Output.Co2BoosterDesignRes != null && Output.Co2BoosterDesignRes.o_Data != null &&
                            Output.Co2BoosterDesignRes.o_Data.Length> 1)
                        {
                            limits.TempC.Add(Output.Co2BoosterDesignRes.o_Data[1].PC);
                        }
                    }

                    // Temp0 is added only together with a TempC value, so both lists keep the same
                    // length.
                    if (limits.TempC.Count > 0)
                        limits.Temp0.Add(Input.TempGasCooler); // gas cooler outlet, the drawing sets vertical lines to the first temperature
                
                }
                else
                {
                    // Other modes reuse the MT point by calling this method with co2step MT, then
                    // restore EJ. Temp0 is replaced by the MT condensing temperature minus the MT
                    // internal subcooling; for example, 30 and 3 give 27.
                    co2step = enCO2Step.MT;
                    GetLimitsDrawingData_OpPoints(limits);
                    co2step = enCO2Step.EJ;
                    limits.Temp0.Clear();
                    limits.Temp0.Add(Input.TempCondArray[1] - Input.TempSubCoolIntArray[1]);
                }          
            }

            return limits;
        }

        /// <summary>
        /// The parallel icon is always disabled. The accessory icon stays enabled only while the
        /// external frequency inverter is visible.
        /// </summary>
        public override bool GetIconEnabledStatus(Tordalio.enIcon ico, UserData myUser)
        {
            Boolean ret = base.GetIconEnabledStatus(ico, myUser);
            if (ico == enIcon.parallel) ret = false;
            if (ico == enIcon.acc)
            {
                if (ret && !IsAccModulVisible(enAccKind.ExtFrequInverter)) ret = false;
            }

            return ret;
        }

        /// <summary>
        /// The external frequency inverter is visible in parallel mode, or when LT or MT uses
        /// FIExternal power control.
        /// </summary>
        public override Boolean IsAccModulVisible(enAccKind acckind)
        {
            var ret = base.IsAccModulVisible(acckind);
            if (acckind == enAccKind.ExtFrequInverter)
            {
                ret = Input.IsCo2ParallelMode 
                                || Input.PowerCtrlTypeAry[(int) enCO2Step.LT] == enPowCtrlType.FIExternal 
                                || Input.PowerCtrlTypeAry[(int) enCO2Step.MT] == enPowCtrlType.FIExternal;
            }
            return ret;
        }


        /// <summary>
        /// The IQ icon is always shown for this module.
        /// </summary>
        public override bool ShowIQIcon()
        {
            return true;
        }

        /// <summary>
        /// Each call returns a new UI logic object bound to this calculation.
        /// </summary>
        public override UILogicBase GetUILogic()
        {
            return new UILogicCO2(this);
        }

        protected override string GetPdfFilenameTemplate()
        {
            return GetPdfFilenameTemplate(Input);
        }

        /// <summary>
        /// Returns a fixed template with bracketed placeholders; input is not used.
        /// </summary>
        public static string GetPdfFilenameTemplate(CalculationInput input)
        {
            return "Q0_MT [Q0MT]; Q0_LT [Q0LT]; to_LT [T0LT], to_MT [T0MT]; t_gc_out [T_GC_OUT]";
        }
    }
}
