/*
 * Holds the result types that the program's calculations and lookups fill in: compressor data,
 * technical data and document rows, accessory selections, CAD links, schema points,
 * application-limit drawings and polynomial coefficients. Most types only carry data, and their
 * collection members start as empty containers, so a reader can enumerate them before anything is
 * filled. Only a few types have logic. AccResult turns the bit flags in Hint1 and Hint2 into text
 * lines through DataBase.Token. CalculationHistory is a bounded cache that keeps the most recently
 * used entries. The static classes at the end supply fixed string codes and lookup tables.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Tordalio
{
    /// <summary>
    /// Each list and container property starts as a new empty instance for each object. Assigning
    /// one of them swaps the whole reference, so a caller that still holds the old list no longer
    /// sees the current contents.
    /// </summary>
    public class ComprDataResult
    {
        public int DataOfNumber { get; set; }
        public enMotorWindingType DataOfDesign { get; set; }
        public int DataOfOpVolt { get; set; }
        public enLanguage DataOfLang { get; set; }
        public enUnitSystem DataOfUnits { get; set; }
        public enCountryGroup DataOfCntryGrp { get; set; }
        public enSeries DataOfSeries { get; set; }
        public string Type { get; set; }
        public string TypeTxt { get; set; }
        public enSeries Series { get; set; }
        public enComprKind ComprKind { get; set; }
        public bool OldType { get; set; }
        public enMotorSeries MotorSeries { get; set; }
        public string LimitClass { get; set; }
        private List<enRef> refr = new List<enRef>();
        /// <summary>
        /// The setter stores whatever it receives, including null. The non-null start value is only
        /// guaranteed until the first assignment.
        /// </summary>
        public List<enRef> Refr { get { return refr; } set { refr = value; } }
        public int CRCount { get; set; }
        public float CRSteplessMin { get; set; }
        public string ProductPhoto { get; set; }
        public int FCMin { get; set; }
        public int FCMax { get; set; }
        public int Motorsize { get; set; }
        public double PowerConsumFan50Hz { get; set; }
        public double PowerConsumFan60Hz { get; set; }
        private List<enOpMode> opModes = new List<enOpMode>();
        public List<enOpMode> OpModes { get { return opModes; } set { opModes = value; } }
        public bool DoppelDreieckMotor { get; set; } = false;
        public string DimensionalDrawing { get; set; }
        private List<string> dimensionalDrawings = new List<string>();
        public List<string> DimensionalDrawings {  get { return dimensionalDrawings; } set { dimensionalDrawings = value; } }
        public string CAD2DFiles { get; set; }
        public string CAD3DFiles { get; set; }
        public string AccOptionsGroups { get; set; }
        /// <summary>
        /// TechDataList and TechDocuList are created per instance, so two ComprDataResult objects
        /// never share rows unless a caller assigns the same container to both.
        /// </summary>
        private TechDataResultList techDataList = new TechDataResultList();
        public TechDataResultList TechDataList { get { return techDataList; } set { techDataList = value; } }
        private TechDocuResultList techDocuList = new TechDocuResultList();
        public TechDocuResultList TechDocuList { get { return techDocuList; } set { techDocuList = value; } }
        public string MiniTool { get; set; }
    }

    /// <summary>
    /// Data has only a getter, so the list itself cannot be replaced. Rows can still be added,
    /// removed or cleared through it.
    /// </summary>
    public class TechDataResultList
    {
        private List<datarow> data = new List<datarow>();
        public List<datarow> Data { get { return data; } }

        /// <summary>
        /// datarow is a struct, so reading Data[i] returns a copy, and assigning Data[i].legend
        /// does not compile. To change a row, copy it out, change it and write it back. The value
        /// array is a reference, so copies of one row share the same array.
        /// </summary>
        public struct datarow
        {
            public String extra;
            public String legend;
            public String[] value;
        }
    }

    /// <summary>
    /// Unlike the other result lists, rows here are a class, so a row taken from Data can be edited
    /// in place and the list sees the change.
    /// </summary>
    public class AccOptionsResultList
    {
        private List<datarow> data = new List<datarow>();
        public string BasicModule { get; set; }
        public string Mode { get; set; }
        public string ExtensionBoard { get; set; }
        public List<datarow> Data { get { return data; } }

        /// <summary>
        /// A new row starts with enabled false, value 0 and dropDownList null, while isVisible
        /// starts true. A row is therefore shown by default until something hides it.
        /// </summary>
        public class datarow
        {
            public string title;
            public string type;
            public int value;
            public List<int> dropDownList;
            public string id;
            public bool enabled;
            public bool isVisible = true;
        }
    }

    /// <summary>
    /// Rows are structs held in a List, so changing a field means copying the row out and storing
    /// it back at its index. A default row has is3D false and all strings null.
    /// </summary>
    public class CADDownloadLinksResultList
    {
        private List<datarow> data = new List<datarow>();
        public List<datarow> Data { get { return data; } }

        public struct datarow
        {
            public bool is3D;
            public string id;
            public string fname;
            public string link;
            public string types;
            public string note;
            public string leglink;
            public string cadformat;
        }
    }

    /// <summary>
    /// Documents are kept in a SortedDictionary keyed by string, so enumeration follows key order
    /// under the default string comparer, not insertion order. Calling Add with a key already
    /// present throws, while the indexer silently replaces the row.
    /// </summary>
    public class TechDocuResultList
    {
        private SortedDictionary<string, datarow> data = new SortedDictionary<string, datarow>();
        public SortedDictionary<string, datarow> Data { get { return data; } }
        /// <summary>
        /// The dictionary holds these structs by value, so editing a document means reading the
        /// entry, changing the copy and assigning it back through the indexer.
        /// </summary>
        public struct datarow
        {
            public bool isheadln;
            public string headlntitle;
            public string docucode;
            public string docutitle;
            public string majorgrp;
            public string minorgrp;
            public string pathlocal;
            public string urlSWDownload;
            public string urlHPDownload;
            public string lang;
            public string htmlurl;
            public bool isHtml;
            public string format;
            public bool hasVideo;
            public string publishedAt;
            public Int32 orderNumber;
        }
    }

    /// <summary>
    /// Collects labelled points for one drawing file. Points are appended in the order they are
    /// added, and they are found by their enSchemaPoint type.
    /// </summary>
    public class SchemaDrawingDataResult
    {
        public string FileName { get; set; }
        private List<datarow> point = new List<datarow>();
        public List<datarow> Point { get { return point; } set { point = value; } }
        /// <summary>
        /// Appends without checking for an existing point of the same type, so duplicates are
        /// possible. After a duplicate, Find keeps returning the earlier one.
        /// </summary>
        public void AddPoint(enSchemaPoint type, string text, int x, int y)
        {
            datarow data = new datarow();
            data.type = type;
            data.text = text;
            data.x = x;
            data.y = y;
            point.Add(data);
        }
        /// <summary>
        /// List.Find returns the first matching row, or null when no point has that type, because
        /// datarow is a class. Callers must check for null before reading x or y.
        /// </summary>
        public datarow Find(enSchemaPoint type)
        {
            return point.Find(t => t.type == type);
        }
        /// <summary>
        /// Because this is a class, the row returned by Find is the stored object itself, and
        /// changing its x, y or text changes the point in the list.
        /// </summary>
        public class datarow
        {
            public enSchemaPoint type;
            public string text;
            public int x;
            public int y;
        }
    }

    /// <summary>
    /// Temp0 and TempC are separate value lists. Data holds one limit entry per drawn curve set,
    /// and LegInfo holds the shared legend entries.
    /// </summary>
    public class LimitsDrawingDataResult
    {
        public int Width { get; set; }
        public int Height { get; set; }

        private List<double> temp0 = new List<double>();
        public List<double> Temp0 { get { return temp0; } set { temp0 = value; } }

        private List<double> tempC = new List<double>();
        public List<double> TempC { get { return tempC; } set { tempC = value; } }

        private List<limit> data = new List<limit>();
        public List<limit> Data { get { return data; } set { data = value; } }
        /// <summary>
        /// DefDataItem is a plain int and is not checked against Data.Count here, so any code that
        /// indexes Data with it must check the range itself.
        /// </summary>
        public int DefDataItem { get; set; }

        private List<legendinfo> legInfo = new List<legendinfo>();
        public List<legendinfo> LegInfo { get { return legInfo; } set { legInfo = value; } }

        /// <summary>
        /// limit is a struct with reference-type members. Copying a limit copies the string and
        /// number fields but shares the dictionaries and lists, so changing LegendList through one
        /// copy is visible in every copy. In default(limit) all collections are null.
        /// </summary>
        public struct limit
        {
            private string refrigerant;
            public string Refrigerant { get { return refrigerant; } set { refrigerant = value; } }

            private string fileName;
            public string FileName { get { return fileName; } set { fileName = value; } }

            private string title;
            public string Title { get { return title; } set { title = value; } }

            private string condition;
            public string Condition { get { return condition; } set { condition = value; } }

            private double t0min;
            public double T0min { get { return t0min; } set { t0min = value; } }

            private double t0max;
            public double T0max { get { return t0max; } set { t0max = value; } }

            private double tcmin;
            public double TCmin { get { return tcmin; } set { tcmin = value; } }

            private double tcmax;
            public double TCmax { get { return tcmax; } set { tcmax = value; } }
            private string opmode;
            public string Opmode { get { return opmode; } set { opmode = value; } }

            private string limitClass;
            public string LimitClass { get { return limitClass; } set { limitClass = value; } }

            private int cr;
            public int CR { get { return cr; } set { cr = value; } }

            private int crStep;
            public int CRStep { get { return crStep; } set { crStep = value; } }
            private string userGrp;
            public string UserGrp { get { return userGrp; } set { userGrp = value; } }

            /// <summary>
            /// Nothing creates these collections, so LegendList, LegendList_tmp and LegendList_tmp2
            /// stay null until a caller assigns them.
            /// </summary>
            private Dictionary<int, string> legendlist;
            public Dictionary<int, string> LegendList { get { return legendlist; } set { legendlist = value; } }

            private List<legendinfo> legendlist_tmp;
            public List<legendinfo> LegendList_tmp { get { return legendlist_tmp; } set { legendlist_tmp = value; } }

            private List<legendinfo> legendlist_tmp2;
            public List<legendinfo> LegendList_tmp2 { get { return legendlist_tmp2; } set { legendlist_tmp2 = value; } }

            private Color bkColor;
            public Color BkColor { get { return bkColor; } set { bkColor = value; } }
            /// <summary>
            /// Holds one two-dimensional array of doubles per string key, with
            /// LimitRestrictionsHints keyed by strings alongside it. Both stay null until they are
            /// assigned, and the arrays are shared by reference between copies of the struct.
            /// </summary>
            private Dictionary<string, double[,]> limitRestrictions;
            public Dictionary<string, double[,]> LimitRestrictions { get { return limitRestrictions; } set { limitRestrictions = value; } }

            private Dictionary<string, string> limitRestrictionsHints;
            public Dictionary<string, string> LimitRestrictionsHints { get { return limitRestrictionsHints; } set { limitRestrictionsHints = value; } }
        }

        /// <summary>
        /// This is a struct with auto-properties, so a statement such as LegInfo[i].Prio = 1 does
        /// not compile. Change a copy and store it back at the same index.
        /// </summary>
        public struct legendinfo
        {
            public int FillStyle { get; set; }
            public int LineStyle { get; set; }
            public int Prio { get; set; }
            public string Token { get; set; }
            public string Add1_SI { get; set; }
            public string Add1_IP { get; set; }
            public string Add2_SI { get; set; }
            public string Add2_IP { get; set; }
        }
    }

    /// <summary>
    /// The four coefficient lists are independent and start empty. Nothing here checks that they
    /// have equal or expected lengths, and Error and ErrorText are plain values set by whoever
    /// fills the result.
    /// </summary>
    public class PolynomResult
    {
        public int Error { get; set; }
        public string ErrorText { get; set; }
        public int Spec { get; set; }
        public double TOmin { get; set; }
        public double TOmax { get; set; }
        public double TCmin { get; set; }
        public double TCmax { get; set; }

        private List<double> coefQ = new List<double>();
        public List<double> CoefQ { get { return coefQ; } set { coefQ = value; } }

        private List<double> coefP = new List<double>();
        public List<double> CoefP { get { return coefP; } set { coefP = value; } }

        private List<double> coefM = new List<double>();
        public List<double> CoefM { get { return coefM; } set { coefM = value; } }

        private List<double> coefI = new List<double>();
        public List<double> CoefI { get { return coefI; } set { coefI = value; } }
    }

    public class AccResult
    {
        private int error;
        public int Error { get { return error; } set { error = value; } }
        public string ErrorText { get; set; }
        public int Hint1 { get; set; }
        public int Hint2 { get; set; }
        private List<AccResultList> resList = new List<AccResultList>();
        /// <summary>
        /// ResList and HintText are created empty per instance. HintText is rebuilt by GetHintTxt
        /// rather than kept in sync with Hint1 or Hint2 automatically.
        /// </summary>
        public List<AccResultList> ResList { get { return resList; } set { resList = value; } }

        private List<string> hintText = new List<string>();
        public List<string> HintText { get { return hintText; } set { hintText = value; } }
        /// <summary>
        /// Clears HintText and rebuilds it from the current Hint1 and Hint2, so it must be called
        /// again after either flag value changes. Texts for Hint1 come first, then texts for Hint2,
        /// each in ascending bit order.
        /// </summary>
        public void GetHintTxt(enLanguage lang)
        {
            hintText.Clear();
            // A zero or negative Hint1 adds nothing. Because Hint1 must be positive, bit 31 is
            // always clear when the loop runs.
            if (Hint1 > 0)
            {
                // i walks 1, 2, 4 and so on up to 2^30. The next shift overflows to int.MinValue,
                // which ends the loop on i > 0, so bits 0 to 30 are tested.
                for (int i = 1; i > 0; i = i << 1)
                {
                    if ((Hint1 & i) != 0)
                    {
                        // The key is the bit value as a number, not the bit position. For example,
                        // Hint1 = 5 (binary 101) looks up "Mess_1" and then "Mess_4".
                        hintText.Add(DataBase.Token("Mess_" + i.ToString(), lang, null));
                    }
                }
            }

            // Same scheme for the second flag word, with the prefix "Mess2_". For example, Hint2 =
            // 8 adds only the text for "Mess2_8".
            if (Hint2 > 0)
            {
                for (int i = 1; i > 0; i = i << 1)
                {
                    if ((Hint2 & i) != 0)
                    {
                        hintText.Add(DataBase.Token("Mess2_" + i.ToString(), lang, null));
                    }
                }
            }
        }
    }

    /// <summary>
    /// One row of an accessory result. Most members are plain strings or numbers that stay null or
    /// zero unless filled in.
    /// </summary>
    public class AccResultList
    {
        /// <summary>
        /// The recommendation indexes start explicitly at 0, the same as an unset int.
        /// </summary>
        private int recommOpPoint = 0;
        private int recommComprNo = 0;
        private int recommCRStepNo = 0;
        public string Type { get; set; }
        public bool IsRecomm { get; set; }
        public int OppointNo { get; set; }
        public int ComprNo { get; set; }
        public string ComprTitle { get; set; }
        public int CRStepNo { get; set; }
        public string RecommText { get { return recommText; } set { recommText = value; } }
        public int RecommOpPoint { get { return recommOpPoint; } set { recommOpPoint = value; } }
        public int RecommComprNo { get { return recommComprNo; } set { recommComprNo = value; } }
        public int RecommCRStepNo { get { return recommCRStepNo; } set { recommCRStepNo = value; } }
        public string SelectText { get { return selectText; } set { selectText = value; } }
        public string RailLower { get; set; }
        public string RailUpper { get; set; }
        public string PlateUpper { get; set; }
        /// <summary>
        /// Starts at enCO2Step.undefined instead of default(enCO2Step), so a row that never sets
        /// Co2Step reports undefined.
        /// </summary>
        public enCO2Step Co2Step { get; set; } = enCO2Step.undefined;
        public int Delivery { get; set; }
        public double Volume { get; set; }
        public double Charge { get; set; }
        public double Util { get; set; }
        public string CpHouse { get; set; }
        public string Coupling { get; set; }
        public string MotorSize { get; set; }
        public string MotorPerf { get; set; }
        public string ShaftDiameter { get; set; }
        public string ShaftLength { get; set; }
        public string HubLength { get; set; }
        public string ProtectClass { get; set; }
        public string EfficClass { get; set; }
        public string FlangeDiameter { get; set; }
        public int AccCount { get; set; }
        public string TypePrimary { get; set; }
        public int AccCountSec { get; set; }
        public string TypeSecund { get; set; }
        public string PrimaryMassFlow { get; set; }
        public double PMF { get; set; }
        public string PrimaryMassUsage { get; set; }
        public float PMFU { get; set; }
        public string OilVolume { get; set; }
        public double OV { get; set; }
        public string OilVolUsage { get; set; }
        public float OVU { get; set; }
        public string SecundMassFlow { get; set; }
        public double SMF { get; set; }
        public string SecundMassUsage { get; set; }
        public float SMFU { get; set; }
        public string OCCapa { get; set; }
        public string OCUsage { get; set; }
        public int Error { get; set; }
        public string ErrTxt { get; set; }
        /// <summary>
        /// recommText and selectText start as empty strings, so RecommText and SelectText return ""
        /// rather than null until they are assigned. All other string properties start as null.
        /// </summary>
        private string recommText = "";
        private string selectText = "";
        public string OCPass { get; set; }
        public string OCTWO { get; set; }
        public string OCVI { get; set; }
        public string OVWaterMin { get; set; }
        public string OVWaterMax { get; set; }
        public string ODPWater { get; set; }
        public string OTOilout { get; set; }
        public string OCDP { get; set; }
        public string WV_Pass { get; set; }
        public string WV_QC { get; set; }
        public string WV_Qwmax { get; set; }
        public string WV_TCond { get; set; }
        public string WV_Volmin { get; set; }
        public string WV_Volmax { get; set; }
        public string WV_WI { get; set; }
        public string WV_DP { get; set; }
        public string EFI_P { get; set; }
        public string EFI_I { get; set; }
        public string EFI_IMax { get; set; }
        public string EFI_QMin { get; set; }
        public string EFI_QMax { get; set; }
        public string EFI_FCFMin { get; set; }
        public string EFI_FCFMax { get; set; }
        public string EFI_CompFreq { get; set; }
    }

    /// <summary>
    /// A bounded cache of input/output pairs kept as a singly linked list, with the most recently
    /// found or added entry at the head. When the size passes the limit, the tail entry is dropped,
    /// which is the one used least recently. Inputs are matched with Equals, so INPUTTYPE needs
    /// value-style equality for lookups to hit.
    /// </summary>
    public class CalculationHistory<INPUTTYPE, OUTPUTTYPE>
    {
        /// <summary>
        /// One list node. Next points toward less recently used entries, and the last node has Next
        /// null.
        /// </summary>
        private class Result<INPUT, OUTPUT>
        {
            public INPUT Input { get; set; }
            public OUTPUT Output { get; set; }
            public Result<INPUT, OUTPUT> Next { get; set; }
        }

        private Result<INPUTTYPE, OUTPUTTYPE> First { get; set; }
        /// <summary>
        /// Tracks the number of nodes. It goes up once for each new input in AddResult and back
        /// down when the tail is dropped, so it stays at or below MAX_COUNT.
        /// </summary>
        public int Count { get; set; } = 0;

        private int MAX_COUNT = 100;

        /// <summary>
        /// Values outside 10 to 100000 are ignored without an error. For example, new
        /// CalculationHistory&lt;A, B&gt;(5) keeps the default limit of 100.
        /// </summary>
        public CalculationHistory(int maxCount = 100)
        {
            if (maxCount >= 10 && maxCount <= 100000)
                MAX_COUNT = maxCount;
        }

        /// <summary>
        /// Returns the stored output and moves the matching node to the head. On a miss it returns
        /// default(OUTPUTTYPE), which cannot be told apart from a stored default output.
        /// </summary>
        public OUTPUTTYPE FindResult(INPUTTYPE input)
        {
            OUTPUTTYPE output = default(OUTPUTTYPE);

            if (First != null)
            {
                // A hit at the head is returned without relinking, because the node is already in
                // front.
                if (First.Input.Equals(input))
                {
                    output = First.Output;
                }
                else
                {
                    // entry is always the node before the one being tested. That lets a match be
                    // unlinked by rewiring entry.Next.
                    Result<INPUTTYPE, OUTPUTTYPE> entry = First;

                    while (entry.Next != null)
                    {
                        if (entry.Next.Input.Equals(input))
                        {
                            output = entry.Next.Output;

                            // Unlinks the match and pushes it in front. For example, with A→B→C,
                            // looking up C finds it through B, sets B.Next to null, sets C.Next to
                            // A and makes C the head, giving C→A→B.
                            Result<INPUTTYPE, OUTPUTTYPE> impl = entry.Next;
                            entry.Next = entry.Next.Next;

                            impl.Next = First;
                            First = impl;
                            break;
                        }
                        entry = entry.Next;
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Stores or replaces the output for input. The lookup first moves any existing entry to
        /// the head, which is why a hit can be updated through First. An existing entry is updated
        /// in place even when its stored output equals default.
        /// </summary>
        public void AddResult(INPUTTYPE input, OUTPUTTYPE output)
        {
            OUTPUTTYPE entry = FindResult(input);

            if (First != null && First.Input.Equals(input))
            {
                First.Output = output;
            }
            else
            {
                // An input that is not yet stored becomes a new head node, so the newest entry is
                // the first one compared on the next lookup.
                Result<INPUTTYPE, OUTPUTTYPE> list = new Result<INPUTTYPE, OUTPUTTYPE>() { Input = input, Output = output };

                list.Next = First;
                First = list;
                Count++;
                // The limit is at least 10, so when Count exceeds it the list has at least 11
                // nodes and the walk below always finds a second-to-last node. For example, with a
                // limit of 10, the 11th distinct add drops the oldest entry and Count returns to
                // 10.
                if (Count > MAX_COUNT)
                {
                    // Walks from the new head until list.Next is the last node, then cuts that
                    // last node off.
                    while (list.Next != null)
                    {
                        if (list.Next.Next == null)
                        {
                            list.Next = null;
                            break;
                        }
                        list = list.Next;
                    }
                    Count--;
                }
            }
        }
    }

    /// <summary>
    /// Fixed string codes. Specials groups the two TYPVORG variants so callers can test membership
    /// in one step.
    /// </summary>
    public static class ResultProperties
    {
        public const string DOWNLD = "DOWNLD";
        public const string OPNCLS = "OPNCLS";
        public const string OPPOINT = "OPPOINT";
        public const string TYPVORG = "TYPVORG";
        public const string TYPVORG_GR = "TYPVORG_GR";
        public const string TYPVORG_KL = "TYPVORG_KL";
        public const string OPNCLS0 = "OPNCLS0";
        public const string CERT = "CERT";
        public const string EXPAND = "EXPAND";
        public const string COLLAPSE = "COLLAPSE";
        public const string EXCEL = "EXCEL";
        /// <summary>
        /// Specials is a public static mutable list, so anything that adds to it changes the result
        /// for every caller in the process.
        /// </summary>
        public static List<string> Specials = new List<string>() { TYPVORG_GR, TYPVORG_KL };
    }

    /// <summary>
    /// Option code tables. In each group, "ALL" is listed next to the specific codes.
    /// </summary>
    public static class SQDOptions
    {
        public static class BundleTypes
        {
            public const string All = "ALL";
            public const string Type02 = "02";
            public const string Type03 = "03";
            public const string Type04 = "04";
            public const string Type05 = "05";
            public const string Type06 = "06";
            public const string Type07 = "07";
            public const string Type08 = "08";
            public const string Type09 = "09";
            public const string Type10 = "10";
            public const string Type11 = "11";
            public const string Type12 = "12";
            public const string Type13 = "13";
            public const string Type14 = "14";
            public const string Type15 = "15";
            public const string Type16 = "16";
            public const string Type17 = "17";
            public const string Type18 = "18";
            public const string Type20 = "20";
            public const string Type22 = "22";
            public const string Type24 = "24";
            /// <summary>
            /// Each circuit list starts with All. Circuit1 holds the even codes 04 to 24, Circuit2
            /// holds every bundle type defined above, and Circuit3 holds 05 to 11.
            /// </summary>
            public static List<string> Circuit1 = new List<string> { All, Type04, Type06, Type08, Type10, Type12, Type14, Type16, Type18, Type20, Type22, Type24 };
            public static List<string> Circuit2 = new List<string> { All, Type02, Type03, Type04, Type05, Type06, Type07, Type08, Type09, Type10, Type11, Type12, Type13, Type14, Type15, Type16, Type17, Type18, Type20, Type22, Type24 };
            public static List<string> Circuit3 = new List<string> { All, Type05, Type06, Type07, Type08, Type09, Type10, Type11 };
        }

        public static class ShellSizes
        {
            public const string All = "ALL";
            public const string ShellSize150 = "150";
            public const string ShellSize200 = "200";
            public const string ShellSize250 = "250";
            public const string ShellSize300 = "300";
            public const string ShellSize350 = "350";
            public const string ShellSize400 = "400";
            public const string ShellSize450 = "450";
            public const string ShellSize500 = "500";
        }

        public static class Distributors
        {
            public const string All = "ALL";
            public const string Distributor6033 = "6033";
            public const string Distributor6034 = "6034";
            public const string Distributor6035 = "6035";
            public const string Distributor6036 = "6036";
            public const string Distributor6037 = "6037";
            public const string Distributor6038 = "6038";
            public const string Distributor6039 = "6039";
            public const string Distributor6040 = "6040";
            public const string Distributor6041 = "6041";
            public const string Distributor6042 = "6042";
            public const string Distributor6043 = "6043";
            public const string Distributor6044 = "6044";
            public const string Distributor6045 = "6045";
            public const string Distributor6046 = "6046";
            public const string Distributor6047 = "6047";
            public const string Distributor6048 = "6048";
        }

        public static class TubeLengths
        {
            public const string All = "ALL";
            public const string TubeLength1843 = "1843";
            public const string TubeLength2243 = "2243";
            public const string TubeLength2543 = "2543";
            public const string TubeLength2793 = "2793";
            public const string TubeLength3048 = "3048";
            public const string TubeLength3343 = "3343";
            public const string TubeLength3643 = "3643";
            public const string TubeLength3943 = "3943";
        }

        public static class NumberOfBaffles
        {
            public const string All = "ALL";
            public const string NumberOfBaffle3 = "3";
            public const string NumberOfBaffle5 = "5";
            public const string NumberOfBaffle7 = "7";
            public const string NumberOfBaffle9 = "9";
            public const string NumberOfBaffle11 = "11";
            public const string NumberOfBaffle13 = "13";
            public const string NumberOfBaffle15 = "15";
            public const string NumberOfBaffle17 = "17";
            public const string NumberOfBaffle19 = "19";
            public const string NumberOfBaffle21 = "21";
            public const string NumberOfBaffle23 = "23";
            public const string NumberOfBaffle25 = "25";
            public const string NumberOfBaffle27 = "27";
            public const string NumberOfBaffle29 = "29";
            public const string NumberOfBaffle31 = "31";
        }

        public static class EvaporatorModels
        {
            public const string All = "ALL";
        }

        /// <summary>
        /// Maps refrigerant names to integer codes, with "undefined" mapped to 0. Keys must be
        /// unique, because a duplicate in this initializer would throw while the static class is
        /// first initialized.
        /// </summary>
        public static Dictionary<string, int> Refrigerants = new Dictionary<string, int>() { { "undefined", 0 }, { "R1234yf", 5117 }, { "R1234ze", 5118 }, { "R1270", 63 }, { "R134a", 81 }, { "R290", 52 }, { "R32", 145 }, { "R404A", 1001 }, { "R407C", 1004 }, { "R410A", 1005 }, { "R449A", 5135 }, { "R450A", 5136 }, { "R454C", 5146 }, { "R507", 1007 }, { "R513A", 5140 }, { "R515B", 5158 } };
    }
}
