/*
 * Holds one document version row read from the database. The constructor maps known column names
 * onto properties, converts typed values through AsBool, AsString and AsInteger, and fills
 * Languages from paired language and title columns. SetLanguage can add titles afterwards.
 * SupportsLanguage, DocumentTitle and DocumentLanguage read Languages, falling back to English and
 * then to the first entry. IsPDF and URL are derived from FileFormat and DocumentCode.
 */
using GalreVel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tordalio
{
    public class DocumentInfo
    {
        public string VersionDocument { get; set; }
        public int VersionNo { get; set; }
        public string VersionLanguage { get; set; }
 
        /// <summary>
        /// Maps a language code to a title. Keys use the default case-sensitive comparer, so "EN"
        /// and "en" are separate entries. The field is readonly, but its contents change through
        /// SetLanguage.
        /// </summary>
        public readonly Dictionary<string, string> Languages;
        public string FileFormat { get; set; }
        public string MajorGroup { get; set; }
        public string MinorGroup { get; set; }
        public int SAP_OrderNumber { get; set; }
        public string Date { get; set; }
        /// <summary>
        /// The date as whole Unix seconds in text, or the Date text itself when it cannot be
        /// parsed.
        /// </summary>
        public string DateTs { get; set; }
        public int Timestamp { get; set; }
        public bool Deleted { get; set; }
        public bool Online { get; set; }
        public bool HasVideo { get; set; }
        public string WsBlackList { get; set; }
        public string WsWhiteList { get; set; }
        public string NotFor { get; set; }
        public string OnlyFor { get; set; }
        public bool Print { get; set; }
        public string Note { get; set; }

        /// <summary>
        /// True only for the exact text "PDF". The constructor upper-cases fileformat, so "pdf" in
        /// the database also counts.
        /// </summary>
        public bool IsPDF { get { return FileFormat == "PDF"; } }
        public string DocumentCode { get; set; }

        /// <summary>
        /// A relative path built from DocumentCode: code X1 gives img/info/X1/index.html.
        /// </summary>
        public string URL
        {
            get
            {
                return "img/info/" + DocumentCode + "/index.html";
            }
        }

        public bool SupportsLanguage(string lang)
        {
            return Languages.ContainsKey(lang);
        }

        /// <summary>
        /// Falls back from the requested language to EN, then to the first entry, and finally to
        /// DocumentCode when no language is known.
        /// </summary>
        public string DocumentTitle(string lang)
        {
            string ret;
            if (Languages.ContainsKey(lang))
            {
                ret = Languages[lang];
            }
            else if (Languages.ContainsKey("EN"))
            {
                ret = Languages["EN"];
            }
            else if (Languages.Count > 0)
            {
                ret = Languages.First().Value; // use first
            }
            else
            {
                ret = DocumentCode;
            }
            return ret; 
        }

        /// <summary>
        /// Uses the same fallback as DocumentTitle but returns the language code. When Languages is
        /// empty it returns an empty string, not DocumentCode.
        /// </summary>
        public string DocumentLanguage(string lang)
        {
            string ret;
            if (!Languages.ContainsKey(lang))
            {
                if (Languages.ContainsKey("EN"))
                {
                    ret = "EN";
                }
                else if (Languages.Count > 0)
                {
                    ret = Languages.First().Key; // use first
                }
                else
                {
                    ret = "";
                }
            }
            else
            {
                ret = lang;
            }
            return ret;
        }

        /// <summary>
        /// Walks every column of the row and ignores unknown columns. When two columns set the same
        /// property, such as dcode and vers_doc or vers_no and version, the one enumerated later
        /// wins.
        /// </summary>
        public DocumentInfo(Dictionary<string, SqlDBResult.value> dbrow)
        {
            Languages = new Dictionary<string, string>();
            foreach (var col in dbrow)
            {
                // Each language column, l1 to l3, needs its title column, t1 to t3, in the same
                // row, since the lookup by key has no fallback. A blank language value adds
                // nothing.
                if (col.Key == "l1" || col.Key == "l2" || col.Key == "l3")
                {
                    //l1,t1,l2,t2,l3,t3
                    string linnr = "t" + col.Key[1].ToString(); // title-col
                    SetLanguage(col.Value.s, dbrow[linnr].s);
                }
                else
                {
                    switch (col.Key)
                    {
                        case "dcode":
                        case "vers_doc":
                            VersionDocument = col.Value.s;
                            break;
                        case "vers_lng":
                            VersionLanguage = col.Value.s;
                            break;
                        case "fullcode":
                            DocumentCode = col.Value.s;
                            break;
                        case "fileformat":
                            FileFormat = col.Value.s.ToUpper();
                            break;
                        case "majorgrp":
                            MajorGroup = col.Value.s;
                            break;
                        case "minorgrp":
                            MinorGroup = col.Value.s;
                            break;
                        case "sapnr":
                            SAP_OrderNumber = AsInteger(col.Value);
                            break;
                        case "date":
                            Date = AsString(col.Value);
                            // th-TH defaults to the Thai Buddhist calendar, so the current culture
                            // is switched to the Gregorian calendar before parsing. The change
                            // stays on that culture after the constructor returns.
                            if (System.Globalization.CultureInfo.CurrentCulture.Name == "th-TH")
                            {
                                System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.Calendar = new System.Globalization.GregorianCalendar();
                            }
                            DateTime dt;
                            if (DateTime.TryParse(this.Date, out dt))
                            {
                                DateTs = UnixSeconds(dt).ToString();
                            }
                            else
                            {
                                DateTs = Date;
                            }
                            break;
                        case "timestamp":
                            Timestamp = AsInteger(col.Value);
                            break;
                        case "note":
                            Note = col.Value.s;
                            break;
                        case "deleted":
                            // Any non-blank text marks the row as deleted, whatever the text says.
                            Deleted = !string.IsNullOrWhiteSpace(col.Value.s);
                            break;
                        case "online":
                            Online = AsBool(col.Value);
                            break;
                        case "vers_no":
                            {
                                int n = 0;
                                // An unparsable number gives -1, so the entry loses to any
                                // non-negative version in the newest-version check of DocuPool.
                                VersionNo = (int.TryParse(col.Value.s, out n)) ? n : -1;
                            }
                            break;
                        case "version":
                            {
                                // The column has the form number-language. "3-EN" gives VersionNo
                                // 3 and VersionLanguage "EN", "3" gives an empty language, and a
                                // non-numeric first part gives -1. Parts after a second dash are
                                // dropped.
                                var va = dbrow["version"].s.Split('-'); 
                                int ivno = 0;
                                VersionNo = (int.TryParse(va[0], out ivno)) ? ivno : -1;
                                VersionLanguage = (va.Length > 1) ? va[1] : "";
                            }
                            break;
                        case "notfor":
                            NotFor = col.Value.s;
                            break;
                        case "onlyfor":
                            OnlyFor = col.Value.s;
                            break;
                        case "wsblacklist":
                            WsBlackList = col.Value.s;
                            break;
                        case "wswhitelist":
                            WsWhiteList = col.Value.s;
                            break;
                        case "print":
                            Print = AsBool(col.Value);
                            break;
                        case "hasvideo":
                            HasVideo = AsBool(col.Value);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Bool is taken as is, Dbl is true from 0.5 up, and Int is true above 0. Any other type,
        /// text included, gives false. Example: Dbl 0.4 gives false and Int 2 gives true.
        /// </summary>
        private bool AsBool(SqlDBResult.value v)
        {
            bool ret = false;
            switch (v.type)
            {
                case enSqlResType.Bool:
                    ret = v.b;
                    break;
                case enSqlResType.Dbl:
                    ret = v.d >= 0.5;
                    break;
                case enSqlResType.Int:
                    ret = v.i > 0;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// DateTime values use the current culture's short date format, and unhandled types give an
        /// empty string.
        /// </summary>
        private string AsString(SqlDBResult.value v)
        {
            switch (v.type)
            {
                case enSqlResType.Str:
                    return v.s;
                case enSqlResType.Int:
                    return v.i.ToString();
                case enSqlResType.Dbl:
                    return v.d.ToString();
                case enSqlResType.DateTime:
                    return v.dt.ToShortDateString();
            }
            return "";
        }

        /// <summary>
        /// Whole Unix seconds of a date. File time counts 100 ns ticks, so dividing by 10,000,000
        /// gives seconds; for 1970-01-02 UTC this is 86400.
        /// </summary>
        private static long UnixSeconds(DateTime dt)
        {
            var start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return (dt.ToFileTimeUtc() - start.ToFileTimeUtc()) / 10000000;
        }

        /// <summary>
        /// Unparsable text gives 0, because TryParse sets the out value to 0 on failure. Dbl is
        /// truncated toward zero, so 3.9 gives 3 and -3.9 gives -3. Unhandled types give 0.
        /// </summary>
        private int AsInteger(SqlDBResult.value v)
        {
            int ret = 0;
            switch (v.type)
            {
                case enSqlResType.Str:
                    int.TryParse(v.s, out ret);
                    break;
                case enSqlResType.Int:
                    ret = v.i;
                    break;
                case enSqlResType.Dbl:
                    ret = (int)v.d;
                    break;
                case enSqlResType.DateTime:
                    // Whole Unix seconds, as DateTs holds them.
                    ret = (int)UnixSeconds(v.dt);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Blank codes are ignored, and a code that already exists has its title replaced.
        /// </summary>
        public void SetLanguage(string language, string title)
        {
            if (!string.IsNullOrWhiteSpace(language))
            {
                Languages[language] = title;
            }
        }

    }
}
