/*
 * Keeps an in-memory pool of document version rows read from the database and picks from it the
 * newest online, non-deleted versions. The rows are grouped by version-document key, and lookups
 * ignore case. Load fills the pool through GetDocuPool, which reads the version rows and then
 * attaches language titles from a second query. The pool is the state all instance methods share:
 * Load(countryCode) reloads it first, but SelectDocuVersionFromPool only reads it, so a pool not
 * yet loaded gives that method an empty list. DocuOrder and DocuGroups are static lookups, each
 * built on first read and not tied to the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tordalio
{
    public class DocuPool
    {
        /// <summary>
        /// The key is DocumentInfo.VersionDocument, and each list holds every version and language
        /// row of that document. The OrdinalIgnoreCase comparer lets lookups such as the dcode of
        /// SelectDocuVersionFromPool match whatever their case, and keys enumerate in sorted order.
        /// </summary>
        public SortedDictionary<string, List<DocumentInfo>> DocPool { get; set; } = new SortedDictionary<string, List<DocumentInfo>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Timestamp passed to the last Load that queried. It starts at 0, so the first Load with
        /// the default argument queries only because the pool is empty.
        /// </summary>
        private int LastTimeStamp { get; set; }


        /// <summary>
        /// Backing field for DocuOrder, shared by all instances and created on first read.
        /// </summary>
        private static Dictionary<string, int> docuOrder;
        /// <summary>
        /// Fixed rank from 1 to 15 for each code. The map is built once, and the same instance is
        /// returned on every later read, so a change made through it is seen by every later reader.
        /// </summary>
        public static Dictionary<string, int> DocuOrder
        {
            get
            {
                if (docuOrder == null)
                {
                    docuOrder = new Dictionary<string, int>()
                    {
                        { "A", 1 },
                        { "P", 2 },
                        { "B", 3 },
                        { "Q", 4 },
                        { "T", 5 },
                        { "H", 6 },
                        { "W", 7 },
                        { "E", 8 },
                        { "C", 9 },
                        { "F", 10 },
                        { "V", 11 },
                        { "U", 12 },
                        { "G", 13 },
                        { "I", 14 },
                        { "IP", 15 }
                    };
                }
                return docuOrder;
            }
        }



        /// <summary>
        /// Backing field for DocuGroups. Once it is set, even to an empty set, the getter does not
        /// query the database again.
        /// </summary>
        private static DBTabDocuGrp docuGroups;

        public static DBTabDocuGrp DocuGroups
        {
            get
            {
                if (docuGroups == null)
                {
                    string sql_docugrp;

                    var groups = new DBTabDocuGrp();
                    // Each row becomes one group. Its docgrp column, upper-cased, is the key, and
                    // every other non-blank column value of that row joins the group's list.
                    sql_docugrp = " select *  from docugrp  order by docgrp ";

                    SqlDataBase sqldb = new SqlDataBase();
                    SqlDBResult resdb = sqldb.SqlQuery(sql_docugrp, null);
                    // A failed query skips the loop, but the empty group set is still cached by
                    // the assignment below, so later reads return it without retrying.
                    if (resdb.Success)
                    {
                        foreach (var row in resdb.Data)
                        {
                            string grp = row["docgrp"].s.ToUpper();
                            var clist = new List<string>();
                            foreach (var kvl in row)
                            {
                                if (kvl.Key != "docgrp")
                                {
                                    // Blank and whitespace values are dropped, so a row with only
                                    // docgrp filled gives an empty list.
                                    if (!string.IsNullOrWhiteSpace(kvl.Value.s))
                                    {
                                        clist.Add(kvl.Value.s);
                                    }
                                }
                            }
                            groups.Set.Add(grp, clist);
                        }
                    }
                    docuGroups = groups;
                }
                return docuGroups;
            }
        }


        /// <summary>
        /// Queries only when the pool is empty or the timestamp changed; the pool is rebuilt from
        /// the query, so repeated loads do not duplicate entries.
        /// </summary>
        public void Load(int timestamp = 0)
        {
            // When the query returns no rows the pool stays empty, so every later call queries
            // again, even with the same timestamp.
            if (DocPool.Count == 0 || timestamp != LastTimeStamp)
            {
                string sql_docupool;
                // Only rows whose timestamp is strictly greater than the argument and whose ignore
                // column is null or empty are read.
                sql_docupool =
                    "  SELECT *  FROM   docu_vers  WHERE  timestamp > " + timestamp.ToString() +
                    " AND   (ignore IS NULL OR ignore LIKE '') ";
                LastTimeStamp = timestamp;
                // The pool must be cleared first, because GetDocuPool appends to existing lists
                // and would otherwise add every row twice.
                DocPool.Clear();
                GetDocuPool(sql_docupool);
            }
        }

        /// <summary>
        /// Reloads when needed, then returns for each document key the newest online, non-deleted
        /// entries allowed for countryCode, each copied into a DBTabDocu. Keys whose entries all
        /// fail the checks do not appear in the result.
        /// </summary>
        public Dictionary<string, List<DBTabDocu>> Load(string countryCode, int timestamp = 0)
        {
            Load(timestamp);
            var ret = new Dictionary<string, List<DBTabDocu>>();
            foreach (var version in DocPool)
            {
                foreach (var di in version.Value)
                {
                    // An entry counts as newest when no other online, non-deleted entry of the
                    // same key has a higher VersionNo, so entries that share the highest number,
                    // such as language variants, all count. Example: with VersionNo 4 deleted, 3
                    // online and 2 online, the deleted 4 is skipped, so 3 is newest and 2 is not.
                    bool maxVersion = true;
                    foreach (var di2 in version.Value)
                    {
                        if (!di2.Deleted && di2.Online && di2.VersionNo > di.VersionNo)
                        {
                            maxVersion = false;
                            break;
                        }
                    }
                    if (maxVersion && !di.Deleted && di.Online)
                    {
                        // An empty countryCode accepts every entry. Otherwise OnlyFor and NotFor
                        // are matched as substrings: with OnlyFor "DE,AT" and code "AT" the entry
                        // passes, and with NotFor "AT" it is dropped. An empty OnlyFor or NotFor
                        // sets no limit.
                        if (string.IsNullOrEmpty(countryCode) ||
                            ((string.IsNullOrEmpty(di.OnlyFor) || (di.OnlyFor.Contains(countryCode))) &&
                            (string.IsNullOrEmpty(di.NotFor) || (!di.NotFor.Contains(countryCode)))))
                        {
                            List<DBTabDocu> cdi;
                            if (ret.ContainsKey(version.Key))
                            {
                                cdi = ret[version.Key];
                            }
                            else
                            {
                                cdi = new List<DBTabDocu>();
                                ret[version.Key] = cdi;
                            }
                            cdi.Add(new DBTabDocu(di));
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns at most two rows for document key dcode: the best PDF version and the best
        /// non-PDF version, each chosen from the newest online, non-deleted entries allowed for
        /// country cntr. An unknown key gives an empty list.
        /// </summary>
        public List<TechDocuResultList.datarow> SelectDocuVersionFromPool(
                            string dcode, enLanguage lng, enUnitSystem unt, string cntr, string google,
                            bool useHomePageDownloadLink)
        {
            List<TechDocuResultList.datarow> ret = new List<TechDocuResultList.datarow>();
            if (DocPool.ContainsKey(dcode))
            {
                var dlist = DocPool[dcode];
                // This language code drives both the choice of version and the title of each row.
                string language = Converter.LangStr(lng, false);
                DocumentInfo pdfdoc = null;
                DocumentInfo htmdoc = null;
                foreach (var di in dlist)
                {
                    bool maxVersion = true;
                    foreach (var di2 in dlist)
                    {
                        if (!di2.Deleted && di2.Online && di2.VersionNo > di.VersionNo)
                        {
                            maxVersion = false;
                            break;
                        }
                    }
                    if (maxVersion && !di.Deleted && di.Online)
                    {
                        // cntr is matched against OnlyFor and NotFor as a substring, as in
                        // Load(countryCode), but here there is no shortcut for an empty code.
                        if (string.IsNullOrEmpty(di.OnlyFor) ||
                            (di.OnlyFor.Contains(cntr)))
                        {
                            if (string.IsNullOrEmpty(di.NotFor) ||
                                (!di.NotFor.Contains(cntr)))
                            {
                                bool copTLng = di.SupportsLanguage(language);
                                bool copTENG = di.SupportsLanguage("EN");
                                bool copTLngCnt_ENG_GER_FRA = copTENG && di.SupportsLanguage("DE") && di.SupportsLanguage("FR");
                                // Entries are split by format so that one PDF winner and one
                                // non-PDF winner are kept. The first acceptable entry of each
                                // format is taken, and it is replaced only when a later candidate
                                // offers a better language match.
                                if (di.IsPDF)
                                {
                                    if (pdfdoc == null)
                                    {
                                        pdfdoc = di;
                                    }
                                    else
                                    {
                                        bool dtlng, denglng, rng;
                                        bool dcopTLng = pdfdoc.SupportsLanguage(language);
                                        bool dcopTENG = pdfdoc.SupportsLanguage("EN");
                                        bool dcopTLngCnt_ENG_GER_FRA = dcopTENG && pdfdoc.SupportsLanguage("DE") && pdfdoc.SupportsLanguage("FR");
                                        // The candidate replaces the current PDF when it has the
                                        // requested language and the current one does not. It also
                                        // replaces it when it has English and the current one has
                                        // neither the requested language nor English. Example:
                                        // requesting FR, with the current entry having only EN and
                                        // the candidate having FR, dtlng is true and the candidate
                                        // wins; if both have FR, the earlier entry stays.
                                        dtlng = copTLng && !dcopTLng;
                                        denglng = copTENG && !dcopTLng && !dcopTENG;
                                        rng = copTLngCnt_ENG_GER_FRA && !dcopTLng && !dcopTENG && !dcopTLngCnt_ENG_GER_FRA;
                                        if (dtlng || denglng || rng)
                                        {
                                            pdfdoc = di;
                                        }
                                    }
                                }
                                else
                                {
                                    if (htmdoc == null)
                                    {
                                        htmdoc = di;
                                    }
                                    else
                                    {
                                        bool dtlng, denglng, rng;
                                        bool dcopTLng = htmdoc.SupportsLanguage(language);
                                        bool dcopTENG = htmdoc.SupportsLanguage("EN");
                                        bool dcopTLngCnt_ENG_GER_FRA = dcopTENG && htmdoc.SupportsLanguage("DE") && htmdoc.SupportsLanguage("FR");
                                        // The same replacement rule as for the PDF choice, applied
                                        // to the non-PDF winner.
                                        dtlng = copTLng && !dcopTLng;
                                        denglng = copTENG && !dcopTLng && !dcopTENG;
                                        rng = copTLngCnt_ENG_GER_FRA && !dcopTLng && !dcopTENG && !dcopTLngCnt_ENG_GER_FRA;
                                        if (dtlng || denglng || rng)
                                        {
                                            htmdoc = di;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (pdfdoc != null)
                {
                    var row = new TechDocuResultList.datarow();
                    row.isheadln = false;
                    row.docucode = pdfdoc.DocumentCode;
                    row.majorgrp = pdfdoc.MajorGroup;
                    row.minorgrp = pdfdoc.MinorGroup;
                    row.htmlurl = "";
                    row.isHtml = false;
                    row.lang = "";
                    row.format = pdfdoc.FileFormat;
                    row.publishedAt = pdfdoc.Date;
                    row.orderNumber = pdfdoc.SAP_OrderNumber;
                    // Language keys are joined with " | ", so EN and DE give "EN | DE".
                    foreach(var kl in pdfdoc.Languages)
                    {
                        if (row.lang.Length > 0)
                        { 
                            row.lang += " | ";
                        }
                        row.lang += kl.Key;
                    }
                    row.docutitle = pdfdoc.DocumentTitle(language);
                    row.pathlocal = "";
                    // Query string for the software download: lower-cased language, country, unit
                    // system and version-document key, each followed by '&', then google appended
                    // unchanged.
                    row.urlSWDownload = "lng=" + lng.ToString().ToLower() + "&";
                    row.urlSWDownload += "cnt=" + cntr.ToString().ToLower() + "&";
                    row.urlSWDownload += "unt=" + unt.ToString().ToLower() + "&";
                    row.urlSWDownload += "doc=" + pdfdoc.VersionDocument.ToLower() + "&";
                    row.urlSWDownload += google;
                    // With useHomePageDownloadLink the homepage link is built from the document
                    // code. Otherwise the PDF row reuses the software download query string.
                    row.urlHPDownload = useHomePageDownloadLink ?
                                            Converter.HomepageDocuDownloadLink(pdfdoc.DocumentCode.ToLower(), OnlineResourceType.PDF, "") :
                                            row.urlSWDownload;
                    ret.Add(row);
                }
                if (htmdoc != null)
                {
                    string htmlLang;
                    var row = new TechDocuResultList.datarow();
                    row.isheadln = false;
                    row.docucode = htmdoc.DocumentCode;
                    row.majorgrp = htmdoc.MajorGroup;
                    row.minorgrp = htmdoc.MinorGroup;
                    row.isHtml = true;
                    row.htmlurl = htmdoc.URL;
                    row.lang = "";
                    row.format = htmdoc.FileFormat;
                    row.hasVideo = htmdoc.HasVideo;
                    foreach (var kl in htmdoc.Languages)
                    {
                        if (row.lang.Length > 0)
                        {
                            row.lang += " | ";
                        }
                        row.lang += kl.Key;
                    }
                    row.docutitle = htmdoc.DocumentTitle(language);
                    // The language actually served is the requested one if present, else EN, else
                    // the first available, else empty. It is passed into the homepage link.
                    htmlLang = htmdoc.DocumentLanguage(language);
                    row.pathlocal = "";
                    row.urlSWDownload = "lng=" + lng.ToString().ToLower() + "&";
                    row.urlSWDownload += "cnt=" + cntr.ToString().ToLower() + "&";
                    row.urlSWDownload += "unt=" + unt.ToString().ToLower() + "&";
                    row.urlSWDownload += "doc=" + htmdoc.VersionDocument.ToLower() + "&";
                    row.urlSWDownload += google;
                    // The HTML row always uses the homepage link, whatever useHomePageDownloadLink
                    // says. The link is built from the version-document key, not from the document
                    // code used for PDFs.
                    row.urlHPDownload = Converter.HomepageDocuDownloadLink(htmdoc.VersionDocument.ToLower(), OnlineResourceType.HTML, htmlLang);
                    ret.Add(row);
                }
            }
            return ret;
        }

        /// <summary>
        /// Appends the docu_vers rows to DocPool, grouped by VersionDocument. It then reads every
        /// docu_lang row and attaches its title to each pooled entry with the same VersionNo and
        /// VersionLanguage. The language query has no timestamp limit, and rows for keys not in the
        /// pool are ignored.
        /// </summary>
        private void GetDocuPool(string docuSql)
        {
            SqlDataBase sqldb = new SqlDataBase();
            SqlDBResult resdb = sqldb.SqlQuery(docuSql, null);
            if (resdb.Success)
            {
                // Keys that differ only in case land in the same list, because DocPool compares
                // keys without regard to case.
                foreach (var row in resdb.Data)
                {
                    var di = new DocumentInfo(row);
                    if (DocPool.ContainsKey(di.VersionDocument))
                    {
                        DocPool[di.VersionDocument].Add(di);
                    }
                    else
                    {
                        var dl = new List<DocumentInfo>();
                        dl.Add(di);
                        DocPool.Add(di.VersionDocument, dl);
                    }
                }
            }
            string sql_docuLanguegs;
            sql_docuLanguegs =
                " SELECT vers_doc, vers_no, vers_lng, lang, title  FROM   docu_lang ";

            resdb = sqldb.SqlQuery(sql_docuLanguegs, null);
            if (resdb.Success)
            {
                foreach (var row in resdb.Data)
                {
                    int vno = 0;
                    // Rows whose vers_no does not parse as an integer are skipped.
                    if (int.TryParse(row["vers_no"].s, out vno))
                    {
                        string vdoc = row["vers_doc"].s;
                        string vlng = row["vers_lng"].s;
                        string lang = row["lang"].s;
                        string title = row["title"].s;
                        if (DocPool.ContainsKey(vdoc))
                        {
                            for (int ipool = 0; ipool < DocPool[vdoc].Count;ipool++)
                            {
                                // VersionLanguage is compared with case-sensitive equality, unlike
                                // the pool key. SetLanguage ignores a blank lang, and a second row
                                // with the same lang overwrites the title.
                                if (DocPool[vdoc][ipool].VersionNo == vno &&
                                    DocPool[vdoc][ipool].VersionLanguage == vlng)
                                {
                                    DocPool[vdoc][ipool].SetLanguage(lang, title);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
