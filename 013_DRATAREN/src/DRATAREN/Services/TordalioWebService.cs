/*
 * Builds the product catalogue DTOs (series summaries, series detail, single products with their
 * data fields, operating limits, electrical values and documents) plus the translated labels those
 * DTOs refer to. Each public method creates its own SqlDataBase and passes it down to private
 * builders, so one request's queries share that instance. Product data fields come from a
 * per-module "td_" table, with some cells replaced by values from the BNP_Standard and
 * BNP_TechDataS calls. Documents are collected from a product's code columns and group names,
 * expanded through docugrp, and then looked up in docu_vers. Section keys made from "td_HDLN_"
 * legend tokens are built the same way in BuildDataFields and BuildTokenMaps, so product sections
 * line up with the i18n group labels.
 */
using DRATAREN.DTOs;
using DRATAREN.IServices;
using Tordalio;
using System.Globalization;

namespace DRATAREN.Services;

/// <summary>
/// Serves read-only catalogue lookups; the only instance state is the download service, which
/// QueryDocuments uses to resolve relative document links.
/// </summary>
public class TordalioWebService : ITordalioWebService
{
    /// <summary>
    /// Used only to turn a relative document link into a file URL; links that are already absolute
    /// URIs are passed through unchanged.
    /// </summary>
    private readonly IDownloadService _downloadService;

    public TordalioWebService(IDownloadService downloadService)
    {
        _downloadService = downloadService;
    }

    // ─── Series ──────────────────────────────────────────────────────────────

    public SeriesDto GetSeriesSummaryList()
    {
        var sql = new SqlDataBase();
        return BuildSeriesSummaryList(sql);
    }

    /// <summary>
    /// Returns null when the query fails or the series has no products. Otherwise it returns a
    /// single item whose document list is the union across all of the series' product rows.
    /// </summary>
    public SeriesDto GetSeriesDetail(string seriesId)
    {
        var sql = new SqlDataBase();
        var result = sql.SqlQuery(
            "SELECT * FROM product WHERE series = @seriesId",
            new Dictionary<string, object> { ["seriesId"] = seriesId });
        if (!result.Success || result.Data.Count == 0)
            return null;
        var dto = new SeriesDto { Data = new List<SeriesItemDto>() };
        dto.Data.Add(new SeriesItemDto
        {
            Id = seriesId,
            Name = seriesId,
            ProductCount = result.Data.Count,
            Products = BuildProductList(result.Data),
            Documents = BuildDocuments(sql, result.Data)
        });
        return dto;
    }

    /// <summary>
    /// Grouping is by series, onlyfor and notfor together. A series whose products differ in
    /// country lists therefore shows up once per distinct combination, each with its own product
    /// count. Rows with an empty series name are skipped.
    /// </summary>
    private static SeriesDto BuildSeriesSummaryList(SqlDataBase sql)
    {
        var result = sql.SqlQuery(@"
            SELECT * FROM (
                SELECT
                    series,
                    onlyfor,
                    notfor,
                    COUNT(comprid) AS product_count
                FROM product
                GROUP BY series, onlyfor, notfor
            ) AS grouped_series;", null);
        var dto = new SeriesDto { Total = result.Data.Count, Data = new List<SeriesItemDto>() };
        foreach (var row in result.Data)
        {
            var series = row["series"].s;
            if (string.IsNullOrEmpty(series))
                continue;
            dto.Data.Add(new SeriesItemDto
            {
                Id = series,
                Name = series,
                ProductCount = row["product_count"].i,
                CountryAvailability = new CountryAvailabilityDto
                {
                    Type = string.IsNullOrEmpty(row["onlyfor"].s) ? "all" : "allowlist",
                    Countries = row["onlyfor"].s.Split(',').Select(c => c.Trim()).Where(c => !string.IsNullOrEmpty(c)).ToArray()
                }
            });
        }

        return dto;
    }

    // ─── Product ─────────────────────────────────────────────────────────────

    internal static List<SeriesProductDto> BuildProductList(
        List<Dictionary<string, SqlDBResult.value>> rows)
    {
        // Each product row maps to a DTO whose Id and ModelNumber are both name0, with country
        // availability parsed from onlyfor as a comma list.
        return rows.Select(dbRow => new SeriesProductDto
        {
            Id = dbRow["name0"].s,
            ModelNumber = dbRow["name0"].s,
            CountryAvailability = new CountryAvailabilityDto
            {
                Type = string.IsNullOrEmpty(dbRow["onlyfor"].s) ? "all" : "allowlist",
                Countries = dbRow["onlyfor"].s.Split(',').Select(c => c.Trim()).Where(c => !string.IsNullOrEmpty(c)).ToArray()
            }
        }).ToList();
    }

    /// <summary>
    /// Returns null when the product is not found. Only the first matching row is used, and modul
    /// is lowercased so it can serve both as the enum name and as the "td_" table suffix.
    /// </summary>
    public ProductDto GetProduct(string productId)
    {
        var sql = new SqlDataBase();

        var result = sql.SqlQuery(
            "SELECT name0, series, modul, limitclass, onlyfor, mot, " +
            "docp50, docp60, docb, doch, doce, docc, docv, docw, doci, docgrp " +
            "FROM product " +
            "WHERE name0 = @productId",
            new Dictionary<string, object> { ["productId"] = productId });

        if (!result.Success || result.Data.Count == 0)
            return null;

        var row = result.Data[0];
        var modul = row["modul"].s?.ToLower();
        var limitClass = row["limitclass"].s;
        int motorSeries = row["mot"].i;

        var dataFields = BuildDataFields(sql, productId, modul, motorSeries);
        var operatingLimits = BuildOperatingLimits(sql, modul, limitClass);
        // Operating limits are stored as an extra section under "operating_limits". If
        // BuildDataFields produced a section with that key, this replaces it.
        if (operatingLimits != null)
            dataFields["operating_limits"] = operatingLimits;

        var documents = BuildDocuments(sql, row);

        return new ProductDto
        {
            Id = row["name0"].s,
            ModelNumber = row["name0"].s,
            SeriesId = row["series"].s,
            CountryAvailability = new CountryAvailabilityDto
            {
                Type = string.IsNullOrEmpty(row["onlyfor"].s) ? "all" : "allowlist",
                Countries = row["onlyfor"].s.Split(',').Select(c => c.Trim()).Where(c => !string.IsNullOrEmpty(c)).ToArray()
            },
            DataFields = dataFields,
            Documents = documents
        };
    }

    // ─── DataFields core logic ─────────────────────────────────────────────

    private static Dictionary<string, Dictionary<string, ValueUnitPairDto>> BuildDataFields(
        SqlDataBase sql, string productId, string modul, int mot)
    {
        // Legend names beginning with this prefix open a section; the rest of the name,
        // lowercased, becomes the section key.
        const string HeadlinePrefix = "td_HDLN_";
        var dataFields = new Dictionary<string, Dictionary<string, ValueUnitPairDto>>();
        // Case-insensitive parse: only a module that names an enModulID member reaches the table
        // name below. Any other module, including null, yields an empty result.
        if (!Enum.TryParse<enModulID>(modul, true, out var enModul))
            return dataFields;

        var tableName = "td_" + modul;
        var fieldNames = new List<string>();
        var fieldIpFields = new List<string>();
        var fieldValuesSi = new List<string>();
        var fieldValuesIp = new List<string>();
        // Fixed from the first row seen in either pass as the number of columns whose names start
        // with "data"; every later row is read as data01 up to that count.
        int numDataCols = -1;

        // Runs two passes, SI then IP. Each pass returns the product's row for that unit plus the
        // shared Legend and Extra rows, so those shared rows come back twice.
        foreach (var sysUnit in new[] { "SI", "IP" })
        {
            var query = $"SELECT * FROM {tableName} WHERE (type = @productId AND unit = @unit)" +
                        "    OR type = 'Extra'" +
                        "    OR type = 'Legend'" +
                        "  ORDER BY type";
            var queryParams = new Dictionary<string, object>
            {
                ["productId"] = productId,
                ["unit"] = sysUnit
            };
            var queryResult = sql.SqlQuery(query, queryParams);
            if (!queryResult.Success)
                continue;

            // Carried over from the previous pass, so the Legend and Extra rows are captured once,
            // in the SI pass when it succeeds.
            bool gotLegend = fieldNames.Count > 0;
            bool gotExtra = fieldIpFields.Count > 0;

            foreach (var row in queryResult.Data)
            {
                var typeValue = row["type"].s;
                if (numDataCols < 0)
                    numDataCols = row.Keys.Count(k => k.StartsWith("data"));

                var rowData = Enumerable.Range(1, numDataCols)
                    .Select(i => row.ContainsKey($"data{i:D2}") ? row[$"data{i:D2}"].s : "")
                    .ToList();

                if (typeValue == "Legend" && !gotLegend)
                {
                    fieldNames.AddRange(rowData);
                    gotLegend = true;
                    continue;
                }
                if (typeValue == "Extra" && !gotExtra)
                {
                    fieldIpFields.AddRange(rowData);
                    gotExtra = true;
                    continue;
                }
                // Drops repeat Legend and Extra rows, including those returned again in the IP
                // pass, and any with different letter case, so they are never taken as product
                // values.
                if (string.Equals(typeValue, "Legend", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(typeValue, "Extra", StringComparison.OrdinalIgnoreCase))
                    continue;

                // Only the first product row per unit is kept.
                if (sysUnit == "SI" && fieldValuesSi.Count == 0)
                    fieldValuesSi.AddRange(rowData);
                if (sysUnit == "IP" && fieldValuesIp.Count == 0)
                    fieldValuesIp.AddRange(rowData);
            }
        }

        // Requires a legend and an Extra row of full width, plus a product row in at least one
        // unit. Because the lists are either empty or full length, the last test fails only when
        // neither unit had a row.
        if (numDataCols <= 0 ||
            fieldNames.Count != numDataCols ||
            fieldIpFields.Count != numDataCols ||
            (fieldValuesSi.Count != numDataCols && fieldValuesIp.Count != numDataCols))
            return dataFields;

        // A unit with no row is filled with "--", which the skip test and MapValueUnit treat as no
        // value.
        while (fieldValuesSi.Count < numDataCols)
            fieldValuesSi.Add("--");
        while (fieldValuesIp.Count < numDataCols)
            fieldValuesIp.Add("--");

        // SI values are taken at 50 Hz and IP values at 60 Hz, always with edition 0.
        var dllValuesSi = GetDllValues(productId, enPowerFrequence.Hertz50, 0, mot);
        var dllValuesIp = GetDllValues(productId, enPowerFrequence.Hertz60, 0, mot);
        string currentSectionKey = null;

        // Walks columns in legend order. For example, with legend ["td_HDLN_ABC","F1","F2"], Extra
        // ["","X",""], SI ["","1.5","--"] and IP ["","2",""], it opens section "abc". F1 gets
        // {1.5, 2}, unless "X" is a DLL key, in which case that DLL value replaces it. F2 is
        // dropped because both its values are empty.
        for (int i = 0; i < numDataCols; i++)
        {
            var fieldName = fieldNames[i];
            var fieldIpField = fieldIpFields[i];
            var valueSi = fieldValuesSi[i];
            var valueIp = fieldValuesIp[i];

            // A column whose Extra cell is "ONLYWS" is left out entirely; it does not even open a
            // section.
            if (fieldIpField == "ONLYWS")
                continue;

            if (fieldName.StartsWith(HeadlinePrefix))
            {
                var strippedSection = fieldName.Substring(
                    HeadlinePrefix.Length,
                    fieldName.Length - HeadlinePrefix.Length);
                currentSectionKey = strippedSection.ToLower();
                dataFields[currentSectionKey] = new Dictionary<string, ValueUnitPairDto>();
                continue;
            }

            // Fields that come before the first headline column, and columns with an empty legend
            // name, are ignored.
            if (currentSectionKey == null || string.IsNullOrEmpty(fieldName))
                continue;

            // A non-empty Extra cell names a key in the DLL dictionaries. When that key exists,
            // its value replaces the table value for that unit alone.
            if (!string.IsNullOrEmpty(fieldIpField))
            {
                if (dllValuesSi.TryGetValue(fieldIpField, out var dllSi))
                    valueSi = dllSi;
                if (dllValuesIp.TryGetValue(fieldIpField, out var dllIp))
                    valueIp = dllIp;
            }

            if ((valueSi == "--" || string.IsNullOrEmpty(valueSi)) &&
                (valueIp == "--" || string.IsNullOrEmpty(valueIp)))
                continue;

            dataFields[currentSectionKey][fieldName] = new ValueUnitPairDto
            {
                Si = MapValueUnit(valueSi),
                Ip = MapValueUnit(valueIp)
            };
        }

        return dataFields;
    }

    // ─── Operating limits (LIMITALLOC + LIMITS) ──────────────────────────────

    private static Dictionary<string, ValueUnitPairDto> BuildOperatingLimits(
        SqlDataBase sql, string modul, string limitClass)
    {
        // Returns null, so no section is added, when either the module or the limit class is
        // missing.
        if (string.IsNullOrEmpty(modul) || string.IsNullOrEmpty(limitClass))
            return null;

        // Matches allocations for the uppercased module whose limit class equals the product's or
        // is null, with no operating mode, CR of 0 and no user group. If several rows match, only
        // the first returned is used.
        var result = sql.SqlQuery(@"SELECT l.SI_tcmax, l.IP_tcmax, l.SI_tomin, l.IP_tomin
              FROM LIMITALLOC la
              INNER JOIN LIMITS l ON la.LIMITID = l.limitid
              WHERE la.MODUL = @modul
                AND (la.LIMITCLASS = @limitClass OR la.LIMITCLASS IS NULL)
                AND (la.OPMODE IS NULL OR la.OPMODE = '')
                AND la.CR = 0
                AND (la.USERGRP IS NULL OR la.USERGRP = '')",
            new Dictionary<string, object> { ["modul"] = modul.ToUpper(), ["limitClass"] = limitClass });

        if (!result.Success || result.Data.Count == 0)
            return null;

        var row = result.Data[0];
        return new Dictionary<string, ValueUnitPairDto>
        {
            ["max_condensing_temp"] = new ValueUnitPairDto
            {
                Si = new ValueUnitDto { Value = row["SI_tcmax"].d, Unit = "°C" },
                Ip = new ValueUnitDto { Value = row["IP_tcmax"].d, Unit = "°F" }
            },
            ["min_evaporating_temp"] = new ValueUnitPairDto
            {
                Si = new ValueUnitDto { Value = row["SI_tomin"].d, Unit = "°C" },
                Ip = new ValueUnitDto { Value = row["IP_tomin"].d, Unit = "°F" }
            }
        };
    }

    // ─── DLL electrical values ───────────────────────────────────────────────

    private static Dictionary<string, string> GetDllValues(
        string comprType, enPowerFrequence freq, int edition, int motorSeries)
    {
        // The dictionary keys match the Extra-row codes that BuildDataFields looks up. If either
        // call throws or returns a non-zero code, the dictionary comes back empty and table values
        // stay in place.
        var result = new Dictionary<string, string>();
        if (string.IsNullOrEmpty(comprType))
            return result;

        var dll = new BNP_Standard();
        dll.Input_Typ = comprType;
        dll.input_Edition = edition;
        dll.Input_Freq = freq;
        int rc;
        try { rc = dll.Invoke(false); } catch { return result; }
        if (rc != 0) return result;

        // The second call is fed the number, design and operating voltage output by the first, so
        // the two calls must run in this order.
        var tech = new BNP_TechDataS();
        tech.Input_Typ = comprType;
        tech.input_Edition = edition;
        tech.Input_Number = dll.Output_Number;
        tech.Input_Design = dll.Output_Design;
        tech.Input_OpVolt = dll.Output_OpVolt;
        try { rc = tech.Invoke(false); } catch { return result; }
        if (rc != 0) return result;

        string designCode = dll.Output_Design switch
        {
            enMotorWindingType.Dreieck => "D-3-",
            enMotorWindingType.Stern => "Y-3-",
            enMotorWindingType.PW => "PW-3-",
            enMotorWindingType.Asynchron => "-3-",
            enMotorWindingType.PM => "-3-",
            _ => "-"
        };

        // Gives "SCy / SCyy" when both are present; when SCy is empty it gives SCyy alone.
        string scValue = string.IsNullOrEmpty(tech.Output_SCy)
            ? tech.Output_SCyy
            : tech.Output_SCy + " / " + tech.Output_SCyy;
        // Joins the voltage text, a space, the winding code from the switch above and
        // Converter.PowerFreq's text for the requested frequency.
        result["SPANN"] = tech.Output_VR + "V " + designCode + Converter.PowerFreq(freq);
        result["BSTR"] = tech.Output_WC;
        result["ASTR"] = scValue;
        // Only codes 1 and 2 have a ratio text; any other code gives "--".
        result["WICKLVH"] = tech.Output_WR switch
        {
            1 => "50/50",
            2 => "60/40",
            _ => "--"
        };
        result["O_MCC"] = !string.IsNullOrEmpty(tech.Output_MCC) ? tech.Output_MCC : "--";
        result["O_RLA14"] = !string.IsNullOrEmpty(tech.Output_RLA14) ? tech.Output_RLA14 : "--";
        result["O_RLA15"] = !string.IsNullOrEmpty(tech.Output_RLA15) ? tech.Output_RLA15 : "--";
        result["MOTV"] = motorSeries.ToString();

        return result;
    }

    // ─── Value parsing helpers ───────────────────────────────────────────────

    internal static ValueUnitDto MapValueUnit(string raw)
    {
        if (string.IsNullOrEmpty(raw) || raw == "--")
            return null;
        if (double.TryParse(raw, NumberStyles.Any, CultureInfo.InvariantCulture, out var d))
            return new ValueUnitDto { Value = d };
        return new ValueUnitDto { Value = raw };
    }

    // ─── Documents ───────────────────────────────────────────────────────────

    /// <summary>
    /// Builds document list from a series product list (union of all product codes).
    /// </summary>
    private List<DocumentDto> BuildDocuments(
        SqlDataBase sql, List<Dictionary<string, SqlDBResult.value>> rows)
    {
        var docCodes = new List<string>();
        var docGrpNames = new List<string>();

        foreach (var dbRow in rows)
        {
            foreach (var field in new[] { "docp50", "docp60", "docb", "doch", "doce", "docc", "docv", "docw", "doci" })
            {
                var codes = dbRow[field].s;
                if (string.IsNullOrEmpty(codes)) continue;
                foreach (var c in codes.Split(',').Select(x => x.Trim()).Where(x => !string.IsNullOrEmpty(x)))
                    if (!docCodes.Contains(c)) docCodes.Add(c);
            }
            var grpName = dbRow["docgrp"].s;
            if (!string.IsNullOrEmpty(grpName))
                foreach (var g in grpName.Split(',').Select(x => x.Trim().ToUpper()).Where(x => !string.IsNullOrEmpty(x)))
                    if (!docGrpNames.Contains(g)) docGrpNames.Add(g);
        }

        return QueryDocuments(sql, docCodes, docGrpNames);
    }

    /// <summary>
    /// Builds document list from a single product's code fields.
    /// </summary>
    private List<DocumentDto> BuildDocuments(
        SqlDataBase sql, Dictionary<string, SqlDBResult.value> productRow)
    {
        var docCodes = new List<string>();
        var docGrpNames = new List<string>();

        foreach (var field in new[] { "docp50", "docp60", "docb", "doch", "doce", "docc", "docv", "docw", "doci" })
        {
            var codes = productRow[field].s;
            if (string.IsNullOrEmpty(codes)) continue;
            foreach (var c in codes.Split(',').Select(x => x.Trim()).Where(x => !string.IsNullOrEmpty(x)))
                if (!docCodes.Contains(c)) docCodes.Add(c);
        }

        var grpName = productRow["docgrp"].s;
        if (!string.IsNullOrEmpty(grpName))
            foreach (var g in grpName.Split(',').Select(x => x.Trim().ToUpper()).Where(x => !string.IsNullOrEmpty(x)))
                if (!docGrpNames.Contains(g)) docGrpNames.Add(g);

        return QueryDocuments(sql, docCodes, docGrpNames);
    }

    private List<DocumentDto> QueryDocuments(
        SqlDataBase sql, List<string> docCodes, List<string> docGrpNames)
    {
        // Expand docugrp membership into individual doc codes
        if (docGrpNames.Count > 0)
        {
            var paramDict = new Dictionary<string, object>();
            var paramNames = new List<string>();
            // One named parameter per value (docGrp0, docGrp1, …) keeps the IN list parameterised
            // at any length.
            for (int i = 0; i < docGrpNames.Count; i++)
            {
                var pName = $"docGrp{i}";
                paramNames.Add("@" + pName);
                paramDict[pName] = docGrpNames[i];
            }
            var inClause = string.Join(",", paramNames);
            var grpResult = sql.SqlQuery(
                $"SELECT * FROM docugrp WHERE UPPER(docgrp) IN ({inClause})", paramDict);
            if (grpResult.Success)
            {
                foreach (var row in grpResult.Data)
                {
                    foreach (var kv in row)
                    {
                        if (kv.Key == "docgrp") continue;
                        if (!string.IsNullOrWhiteSpace(kv.Value.s) && !docCodes.Contains(kv.Value.s))
                            docCodes.Add(kv.Value.s);
                    }
                }
            }
        }

        // No codes, either direct or from groups, means no documents and skips the main query.
        if (docCodes.Count == 0)
            return new List<DocumentDto>();

        var queryParams = new Dictionary<string, object>();
        var codeList = new List<string>();
        for (int i = 0; i < docCodes.Count; i++)
        {
            var pName = $"docCode{i}";
            codeList.Add("@" + pName);
            queryParams[pName] = docCodes[i];
        }
        var codesValues = string.Join(",", codeList);

        // Excludes deleted and ignored versions. Ordering by code, then newest version, then
        // language puts each code's preferred row first for the de-duplication below.
        var docQuery = $@"SELECT dv.vers_doc, dv.vers_no, dv.vers_lng, dv.fullcode, dv.fileformat,
                      dv.majorgrp, dv.minorgrp, dv.sapnr, dv.date, dv.online,
                      dv.onlyfor, dv.notfor, dl.lang, dl.title
               FROM docu_vers dv
               LEFT JOIN docu_lang dl ON dv.vers_doc = dl.vers_doc
                                     AND dv.vers_no  = dl.vers_no
                                     AND dv.vers_lng = dl.vers_lng
               WHERE dv.vers_doc IN ({codesValues})
                 AND (dv.deleted IS NULL OR dv.deleted = '')
                 AND (dv.ignore  IS NULL OR dv.ignore  = '')
               ORDER BY dv.vers_doc, dv.vers_no DESC, dl.lang";

        var docResult = sql.SqlQuery(docQuery, queryParams);
        var documents = new List<DocumentDto>();
        if (!docResult.Success) return documents;

        var seen = new HashSet<string>();
        foreach (var row in docResult.Data)
        {
            var docId = row["vers_doc"].s;
            // Keeps only the first row per document code: its highest version, with a single
            // language and title.
            if (!seen.Add(docId)) continue;

            var fullCode = row["fullcode"].s;
            string url = null;
            // Without a fullcode the document has no URL. HTML documents are linked by their
            // lowercased code, and all others by their lowercased fullcode as a PDF.
            if (!string.IsNullOrEmpty(fullCode))
            {
                var fileFormat = row["fileformat"].s?.ToUpper();
                url = fileFormat == "HTML"
                    ? Converter.HomepageDocuDownloadLink(docId.ToLower(), OnlineResourceType.HTML, "")
                    : Converter.HomepageDocuDownloadLink(fullCode.ToLower(), OnlineResourceType.PDF, "");
            }

            var fileUrl = (!string.IsNullOrEmpty(url) && !Uri.IsWellFormedUriString(url, UriKind.Absolute))
                ? _downloadService.GetFileUrl(url)
                : url;

            var minorGrp = row["minorgrp"].s;
            // A missing or non-numeric sapnr leaves the order number at 0.
            int.TryParse(row["sapnr"].s, out var orderNumber);

            documents.Add(new DocumentDto
            {
                Id = docId,
                Type = !string.IsNullOrEmpty(minorGrp)
                    ? DataBase.Token("GLOB_Doku_" + minorGrp, enLanguage.EN, null)
                    : row["majorgrp"].s,
                Title = row["title"].s,
                Lang = row["lang"].s,
                Url = fileUrl,
                OrderNumber = orderNumber,
                PublishedAt = row["date"].dt != default
                    ? row["date"].dt.ToString("yyyy-MM-dd")
                    : null
            });
        }
        return documents;
    }

    // ─── i18n ────────────────────────────────────────────────────────────────

    public I18nDto GetI18n(string lang)
    {
        var enLang = Converter.Lang(lang.ToUpper());
        var sql = new SqlDataBase();

        var tdTables = GetTdTableNames(sql);
        var (groups, fields) = BuildTokenMaps(sql, tdTables, enLang);
        var docTypes = BuildDocumentTypes(enLang);

        return new I18nDto
        {
            Lang = enLang.ToString(),
            Groups = groups,
            Fields = fields,
            DocumentTypes = docTypes
        };
    }

    private static List<string> GetTdTableNames(SqlDataBase sql)
    {
        // Lists base tables only, so views are left out. Returns an empty list if the query fails.
        var query = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME LIKE 'td_%' AND TABLE_TYPE = 'BASE TABLE'";
        var result = sql.SqlQuery(query, null);
        if (!result.Success)
            return new List<string>();
        return result.Data
            .Select(r => r["TABLE_NAME"].s)
            .Where(n => !string.IsNullOrEmpty(n))
            .ToList();
    }

    /// <summary>
    /// Each table's legend row is read; headline tokens become group labels under the same
    /// lowercased section key BuildDataFields uses, and all other tokens become field labels keyed
    /// by the token id itself. When a token appears in several tables, the first table's
    /// translation is kept.
    /// </summary>
    private static (Dictionary<string, string> groups, Dictionary<string, string> fields) BuildTokenMaps(
        SqlDataBase sql, List<string> tdTables, enLanguage enLang)
    {
        var groups = new Dictionary<string, string>();
        var fields = new Dictionary<string, string>();
        const string GroupPrefix = "td_HDLN_";

        foreach (var tname in tdTables)
        {
            var query = $"SELECT * FROM {tname} WHERE type = 'Legend'";
            var result = sql.SqlQuery(query, null);
            if (!result.Success || result.Data.Count == 0)
                continue;

            var row = result.Data[0];
            // The row's total column count serves only as an upper bound; indexes with no matching
            // dataNN column are skipped.
            int colCount = row.Count;

            for (int i = 1; i <= colCount; i++)
            {
                var key = $"data{i:D2}";
                if (!row.ContainsKey(key))
                    continue;

                var tokenId = row[key].s;
                if (string.IsNullOrEmpty(tokenId))
                    continue;

                if (tokenId.StartsWith(GroupPrefix))
                {
                    var groupKey = tokenId.Substring(GroupPrefix.Length, tokenId.Length - GroupPrefix.Length).ToLower();
                    if (!groups.ContainsKey(groupKey))
                        groups[groupKey] = DataBase.Token(tokenId, enLang);
                    continue;
                }

                if (!fields.ContainsKey(tokenId))
                    fields[tokenId] = DataBase.Token(tokenId, enLang);
            }
        }

        return (groups, fields);
    }

    /// <summary>
    /// Maps four fixed tokens to the document-type labels in the requested language.
    /// </summary>
    private static I18nDocumentTypesDto BuildDocumentTypes(enLanguage enLang)
    {
        return new I18nDocumentTypesDto
        {
            Brochure = DataBase.Token("GLOB_Doku_P", enLang),
            Certificate = DataBase.Token("Certificate", enLang),
            Datasheet = DataBase.Token("Dat_Dbl", enLang),
            Operating_instructions = DataBase.Token("GLOB_Doku_B", enLang),
        };
    }
}
