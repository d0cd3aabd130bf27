/*
 * Describes one document entry, built either from a DocumentInfo or from a database row in one of
 * two column layouts. Up to three language codes with matching titles are stored in numbered
 * slots. A format check, a code-plus-version identifier and a relative page path are derived from
 * the stored values. SupportsLanguage tests a language code against the three slots.
 */
namespace Tordalio
{
    using System;
    using System.Collections.Generic;

    public class DBTabDocu
    {
        public string DocCode { get; set; }

        public string Format { get; set; }

        public int VersNo { get; set; }

        public string VersLang { get; set; }

        public string MajorGroup { get; set; }

        public string MinorGroup { get; set; }

        public int SAP_OrderNumber { get; set; }

        public string Date { get; set; }

        public int Timestamp { get; set; }

        public bool Deleted { get; set; }

        public string Language_1 { get; set; }

        public string Language_2 { get; set; }

        public string Language_3 { get; set; }

        public string Title_1 { get; set; }

        public string Title_2 { get; set; }

        public string Title_3 { get; set; }

        public bool Online { get; set; }

        public string WsBlackList { get; set; }

        public string WsWhiteList { get; set; }

        public string NotFor { get; set; }

        public string OnlyFor { get; set; }

        /// <summary>
        /// Compares case-insensitively, so "PDF" from the row constructors also matches. Format
        /// must not be null, so this fails on an instance made by the empty constructor until
        /// Format is set.
        /// </summary>
        public bool IsPDF =>
            this.Format.ToLower() == "pdf";

        /// <summary>
        /// Joins code and version with a hyphen, for example DocCode "X12" with VersNo 3 gives
        /// "X12-3".
        /// </summary>
        public string DocumentCode =>
            $"{this.DocCode}-{this.VersNo}";

        /// <summary>
        /// Relative page path built from DocumentCode, for example "img/info/X12-3/index.html".
        /// </summary>
        public string URL =>
            ("img/info/" + this.DocumentCode + "/index.html");

        /// <summary>
        /// Leaves every string null and every number zero.
        /// </summary>
        public DBTabDocu()
        {
        }

        /// <summary>
        /// Copies the fields straight across. Language and title slots start empty, and the first
        /// three entries of doc.Languages fill slots 1 to 3 in enumeration order.
        /// </summary>
        public DBTabDocu(DocumentInfo doc)
        {
            this.DocCode = doc.VersionDocument;
            this.VersNo = doc.VersionNo;
            this.VersLang = doc.VersionLanguage;
            this.Format = doc.FileFormat;
            this.MajorGroup = doc.MajorGroup;
            this.MinorGroup = doc.MinorGroup;
            this.SAP_OrderNumber = doc.SAP_OrderNumber;
            this.Date = doc.Date;
            this.Timestamp = doc.Timestamp;
            this.Deleted = doc.Deleted;
            this.Online = doc.Online;
            this.WsBlackList = doc.WsBlackList;
            this.WsWhiteList = doc.WsWhiteList;
            this.NotFor = doc.NotFor;
            this.OnlyFor = doc.OnlyFor;
            this.Language_1 = "";
            this.Language_2 = "";
            this.Language_3 = "";
            this.Title_1 = "";
            this.Title_2 = "";
            this.Title_3 = "";
            // Counts entries already seen. Entries from the fourth onward match no branch and are
            // ignored.
            int num = 0;
            using (Dictionary<string, string>.Enumerator enumerator = doc.Languages.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<string, string> current = enumerator.Current;
                    // Takes the index before incrementing it, so the first entry gets 0 and fills
                    // slot 1.
                    int num2 = num++;
                    if (num2 == 1)
                    {
                        this.Language_2 = current.Key;
                        this.Title_2 = current.Value;
                        continue;
                    }
                    if (num2 == 2)
                    {
                        this.Language_3 = current.Key;
                        this.Title_3 = current.Value;
                        continue;
                    }
                    if (num2 == 0)
                    {
                        this.Language_1 = current.Key;
                        this.Title_1 = current.Value;
                    }
                }
            }
        }

        /// <summary>
        /// The presence of the "vers_doc" column selects the layout. Without it, the row must
        /// contain the "dcode", "version" and l1–l3/t1–t3 columns.
        /// </summary>
        public DBTabDocu(Dictionary<string, SqlDBResult.value> dbrow)
        {
            int num;
            if (dbrow.ContainsKey("vers_doc"))
            {
                this.DocCode = dbrow["vers_doc"].s;
                num = 0;
                // A version number that does not parse becomes -1.
                this.VersNo = int.TryParse(dbrow["vers_no"].s, out num) ? num : -1;
                this.VersLang = dbrow["vers_lng"].s;
                // Stored in upper case, so the same format compares equal regardless of how it is
                // written in the database.
                this.Format = dbrow["fileformat"].s.ToUpper();
                this.MajorGroup = dbrow["majorgrp"].s;
                this.MinorGroup = dbrow["minorgrp"].s;
                this.SAP_OrderNumber = dbrow["sapnr"].i;
                this.Date = dbrow["date"].s;
                this.Timestamp = dbrow["timestamp"].i;
                // Any non-empty text in "deleted" marks the entry as deleted.
                this.Deleted = !string.IsNullOrEmpty(dbrow["deleted"].s);
                // Online is true only for exactly 1.
                this.Online = dbrow["online"].i == 1;
                // In this layout the language and title slots are never set and stay null.
                this.WsBlackList = dbrow["wsblacklist"].s;
                this.WsWhiteList = dbrow["wswhitelist"].s;
                this.NotFor = dbrow["notfor"].s;
                this.OnlyFor = dbrow["onlyfor"].s;
            }
            else
            {
                this.DocCode = dbrow["dcode"].s;
                this.Format = dbrow["fileformat"].s.ToUpper();
                // The "version" column holds number and language joined by '-'. For example,
                // "3-en" gives VersNo 3 and VersLang "en", "3" gives VersLang "", and "x-en" gives
                // VersNo -1.
                string[] strArray = dbrow["version"].s.Split("-".ToCharArray());
                num = 0;
                this.VersNo = (strArray.Length >= 1) ? (int.TryParse(strArray[0], out num) ? num : -1) : -1;
                this.VersLang = (strArray.Length >= 2) ? strArray[1] : "";
                this.MajorGroup = dbrow["majorgrp"].s;
                this.MinorGroup = dbrow["minorgrp"].s;
                this.SAP_OrderNumber = dbrow["sapnr"].i;
                this.Date = dbrow["date"].s;
                this.Timestamp = dbrow["timestamp"].i;
                this.Deleted = !string.IsNullOrEmpty(dbrow["deleted"].s);
                this.Language_1 = dbrow["l1"].s;
                this.Language_2 = dbrow["l2"].s;
                this.Language_3 = dbrow["l3"].s;
                this.Title_1 = dbrow["t1"].s;
                this.Title_2 = dbrow["t2"].s;
                this.Title_3 = dbrow["t3"].s;
                this.Online = dbrow["online"].i == 1;
                this.WsBlackList = dbrow["wsblacklist"].s;
                this.WsWhiteList = dbrow["wswhitelist"].s;
                this.NotFor = dbrow["notfor"].s;
                this.OnlyFor = dbrow["onlyfor"].s;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against the three slots. Entries with fewer languages have
        /// empty slots, so an empty code also matches.
        /// </summary>
        public bool SupportsLanguage(string lang) => 
            ((this.Language_1 == lang) || ((this.Language_2 == lang) || (this.Language_3 == lang)));
    }
}
