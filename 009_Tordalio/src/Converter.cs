using System;
using System.Collections.Generic;

namespace Tordalio
{
    /// <summary>
    /// diverse Umwandlungen
    /// </summary>
    public class Converter
    {
        /// <summary>
        /// Testet einen String daraufhin, ob er nur alphanumerische Zeichen und die im string addchars als regulären Ausdruck übergebenen
        /// zusätzlichen Zeichen enthält.
        /// </summary>
        /// <param name="str">Zu testender string</param>
        /// <param name="addchars">weitere Zeichen, ggf. als regulaerer Ausdruck</param>
        /// <param name="maxlen">Maximallänge</param>
        /// <returns>gültig oder nicht</returns>
        public static bool IsValidAlphaNumericString(string str, string addchars = "", int maxlen = 100)
        {
            // addchars is placed straight into a regex character class, so it must be valid inside
            // [...]. A "]" or "\" changes the pattern, and a malformed class makes the Regex
            // constructor throw. maxlen must be at least 1, otherwise the quantifier {1,0} is
            // invalid. Example: addchars "_-" with maxlen 8 gives ^[A-Za-z0-9_-]{1,8}$.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^[A-Za-z0-9" + addchars + "]{1," + maxlen.ToString() + "}$");
            // The string is trimmed only for the test, so leading or trailing spaces pass. An
            // empty or all-blank string fails because at least one character is required. A null
            // str throws here.
            return reg.IsMatch(str.Trim());
        }

        /// <summary>
        /// Liefert den String str zurück, falls er valide ist, sonst wird fallback zurückgeliefert.
        /// </summary>
        /// <param name="str">string to check</param>
        /// <param name="addchars">whitelist von erlaubten zusätzlichen Zeichen</param>
        /// <param name="maxlen">Maximale Länge des Strings</param>
        /// <param name="fallback">Fallback-Rückgabewert</param>
        /// <returns>der valide String oder das übergebene fallback</returns>
        public static string ValidAlphaNumericString(string str, string addchars = "", int maxlen = 100, string fallback = "")
        {
            if (IsValidAlphaNumericString(str, addchars, maxlen))
            {
                // The original, untrimmed str is returned, so surrounding whitespace that passed
                // the check is still there.
                return str;
            }
            else
            {
                return fallback;
            }
        }


        /// <summary>
        /// Editionsnummer des Rechenkerns
        /// </summary>
        /// <param name="cg">Landesgruppe gemäß enCountryGroup</param>
        /// <param name="ug">Benutzer-Gruppe gemäß enUserGroup</param>
        /// <param name="countryCode">Ländercode</param>
        /// <returns>Editionsnummer</returns>
        public static int EditionDLL(enCountryGroup cg, enUserGroup ug, string countryCode)
        {
            int edi = 0;
            switch (cg)
            {
                case enCountryGroup.US:
                    // Inside the US group, country code "CA" is the one exception and gets edition
                    // 0 instead of 9. The comparison is exact, so "ca" or " CA" gets 9.
                    if (countryCode == "CA")   // Kanada!
                    {
                        edi = 0;
                    }
                    else
                    {
                        edi = 9;
                    }
                    break;

                case enCountryGroup.CN:
                    edi = 86;
                    break;
                default:
                    edi = 0;
                    break;
            }


            // The user group overrides the country-group result: Renrotro, Zalvalin and Mivalio
            // give 6, 7 and 8 whatever the country, and every other user group keeps the country
            // value.
            switch (ug)
            {
                case enUserGroup.Renrotro:
                    edi = 6;
                    break;
                case enUserGroup.Zalvalin:
                    edi = 7;
                    break;
                case enUserGroup.Mivalio:
                    edi = 8;
                    break;
            }


            return edi;
        }

        /// <summary>
        /// Erzeugt den Link zur Tordalio Homepage mit dem angegebenen Ziel und der angegebenen Sprache
        /// </summary>
        /// <param name="destination">Ziel der Homepage</param>
        /// <param name="lang">gewünschte Sprach</param>
        /// <returns>eine URL</returns>
        public static string HomepageHref(string destination, enLanguage lang)
        {
            // Languages with no case here, for example PT or JP, fall back to the "eng" path
            // segment.
            string lgstr = "eng";
            switch (lang)
            {
                case enLanguage.DE: lgstr = "ger"; break;
                case enLanguage.EN: lgstr = "eng"; break;
                case enLanguage.FR: lgstr = "fre"; break;
                case enLanguage.IT: lgstr = "ita"; break;
                case enLanguage.ES: lgstr = "esl"; break;
                case enLanguage.CN: lgstr = "chi"; break;
            }

            string proto = "";
            // Only these two exact destinations get https. Every other destination, including
            // variants with a different query string, is built with http.
            if (destination == "forms/login?software=1" || destination == "protected/welcome")
            {
                proto = "https://";
            }
            else
            {
                proto = "http://";
            }

            string href = proto + "www.vendor.example/" + lgstr + "/" + destination;
            return href;
        }

        /// <summary>
        /// Erzeugt einen Http-Hyperlink zur Tordalio Homepage mit der angegebenen Sprache
        /// </summary>
        /// <param name="destination">Ziel (relativ zur Root). Achtung:  wenn die Zielseite auf der HTTPS-Adresse der Homepage liegt, ist der
        /// Seitenanfang ("Proto") https://, ansonsten immer http://</param>
        /// <param name="text">Anzeigetext des Links</param>
        /// <param name="lang">gewünschte Sprache</param>
        /// <param name="cssclass">CSS-Klasse fuer den Stil des Hyperlinks</param>
        /// <returns>HTML-String mit dem Hyperlink</returns>
        public static string HomepageLink(string destination, string text, enLanguage lang, string cssclass = "")
        {
            // destination, text and cssclass are inserted without HTML encoding. A quote in
            // cssclass ends the attribute, and markup in text is rendered as markup.
            return "<a href=\"" + HomepageHref(destination, lang) + "\"  class=\"" + cssclass + "\">" + text + "</a>";
        }

        public static string HomepageDocuDownloadLink(string resourceName, OnlineResourceType resourceType, string lang = "")
        {
            string furePart = "";
            string targetPart = "";
            string utmCampaign = "";
            switch (resourceType)
            {
                case OnlineResourceType.CAD:
                    furePart = "/cad/";
                    targetPart = resourceName ?? "";
                    utmCampaign = "cad";
                    // CAD returns a direct media path and never reaches the document-view URL
                    // below, so no tracking parameters are added. A null resourceName becomes an
                    // empty tail.
                    return "https://www.vendor.example/shared_media/cad/" + targetPart;
                case OnlineResourceType.PDF:
                    furePart = "/doc/";
                    // A null resourceName gives just ".pdf" here, because string concatenation
                    // treats null as empty.
                    targetPart = resourceName + ".pdf";
                    utmCampaign = "pdf";
                    break;
                case OnlineResourceType.HTML:
                default:
                    furePart = "/html/" + resourceName;
                    if (!string.IsNullOrEmpty(lang))
                    {
                        // The language text goes through Lang, so an unknown code becomes EN and
                        // then "en-GB". Example: "DE" gives /html/<name>/de-DE.
                        string ddlLang = LangCultureStr(Lang(lang));
                        furePart = "/html/" + resourceName + "/" + ddlLang;
                    }
                    targetPart = "index.html";
                    utmCampaign = "html";
                    break;
            }

            // furePart and targetPart are not URL-encoded. Names containing & or spaces change the
            // query string.
            string href = "https://www.vendor.example/document-view.jsp?P=" + furePart + "&N=" + targetPart + "&utm_source=TordalioSW&utm_campaign=" + utmCampaign + "&utm_medium=Verweis";
            return href;
        }

        /// <summary>
        /// Sprachcode enum (Kurzform)
        /// </summary>
        /// <param name="lang">enum</param>
        /// <param name="fulltxt">true für langen Namen</param>
        /// <returns>Sprachcode als Text</returns>
        public static string LangStr(enLanguage lang, bool fulltxt = false)
        {
            string ls = lang.ToString();
            if (fulltxt)
            {
                // The long name comes from the token "SEL_Language_<code>", looked up in the same
                // language. Example: DE looks up SEL_Language_DE.
                ls = DataBase.Token("SEL_Language_" + ls, lang);
            }
            return ls;
        }

        /// <summary>
        /// String (Kurzform) zum Sprachencode
        /// </summary>
        /// <param name="str">Kürzel für die Sprache (Thailändisch=TH); falls nicht vorhanden wird EN zurückgegeben</param>
        /// <returns>entsprechende Sprache im Auswahltyp enLanguage</returns>
        public static Tordalio.enLanguage Lang(string str)
        {
            enLanguage value = enLanguage.EN;
            // Only enum values 0 to 13 are checked, so any enLanguage member numbered 14 or higher
            // can never be found. The match is exact and case-sensitive, so "de" gives EN.
            for (int i = 0; i < 14; i++)
            {
                if (((enLanguage)i).ToString() == str)
                {
                    value = (enLanguage)i;
                    break;
                }
            }
            return value;
        }

        /// <summary>
        /// Liefert kulturelle Bezeichnung des Sprachencodes.
        /// </summary>
        /// <param name="lang">Sprach-Code</param>
        /// <param name="DocuQuickLink">true: nur de-DE, ja-JP oder en-GB</param>
        /// <returns>kulturelle Bezeichnung des Sprachencodes, z.B. de-DE, it-IT...</returns>
        public static string LangCultureStr(enLanguage lang, bool DocuQuickLink = false)
        {
            string ls = "en-GB";
            // In quick-link mode only DE and JP keep their own culture; every other language,
            // including FR, becomes en-GB.
            if (DocuQuickLink)
            {
                switch (lang)
                {
                    case enLanguage.DE: ls = "de-DE"; break;
                    case enLanguage.JP: ls = "ja-JP"; break;
                    default: ls = "en-GB"; break;
                }
            }
            else
            {
                // Languages without a case keep the "en-GB" default set above.
                switch (lang)
                {
                    case enLanguage.DE: ls = "de-DE"; break;
                    case enLanguage.EN: ls = "en-GB"; break;
                    case enLanguage.FR: ls = "fr-FR"; break;
                    case enLanguage.IT: ls = "it-IT"; break;
                    case enLanguage.ES: ls = "es-ES"; break;
                    case enLanguage.PT: ls = "pt-PT"; break;
                    case enLanguage.CN: ls = "zh-CN"; break;
                    case enLanguage.JP: ls = "ja-JP"; break;
                    case enLanguage.RU: ls = "ru-RU"; break;
                    case enLanguage.KO: ls = "ko-KR"; break;
                    case enLanguage.FI: ls = "fi-FI"; break;
                    case enLanguage.ID: ls = "id-ID"; break;
                    case enLanguage.VN: ls = "vi-VN"; break;
                    case enLanguage.TH: ls = "th-TH"; break;
                }
            }

            return ls;
        }

        /// <summary>
        /// Ermittelt, ob die übergebene Sprache von rechts nach links geschrieben und gelesen wird.
        /// Aktuell für keine Programmsprache zutreffend, aber evtl. in Zukunft für Arabisch benötigt.
        /// </summary>
        /// <param name="lang">zu testende Sprach</param>
        /// <returns>true, falls von rechts nach links geschrieben und gelesen wird</returns>
        public static bool LangIsRightToLeft(enLanguage lang)
        {
            return false;
        }

        /// <summary>
        /// Modulnummer enum
        /// </summary>
        /// <param name="mod">ID des Moduls aus 'enModulID'</param>
        /// <returns>Modulnummer 4xY</returns>
        public static string ModulStr(enModulID mod)
        {
            return mod.ToString();
        }

        /// <summary>
        /// Modul-Nr 4xy zum enum
        /// </summary>
        /// <param name="str">Modulnummer 4xy</param>
        /// <returns>enum</returns>
        public static Tordalio.enModulID ModulID(string str)
        {
            enModulID ret;
            // Any unknown text, including null, maps to VELVORA, so a misspelled module cannot be told
            // apart from a real VELVORA.
            switch (str)
            {
                case "VELVORA": ret = enModulID.VELVORA; break;
                case "OHK": ret = enModulID.OHK; break;
                case "OHF": ret = enModulID.OHF; break;
                case "SHK": ret = enModulID.SHK; break;
                case "ZOK": ret = enModulID.ZOK; break;
                case "HSC": ret = enModulID.HSC; break;
                case "HS": ret = enModulID.HS; break;
                case "OS": ret = enModulID.OS; break;
                case "CS": ret = enModulID.CS; break;
                case "HELICOM": ret = enModulID.HELICOM; break;
                case "ESC": ret = enModulID.ESC; break;
                case "LH": ret = enModulID.LH; break;
                case "LSH": ret = enModulID.LSH; break;
                case "WV": ret = enModulID.WV; break;
                case "CO2": ret = enModulID.CO2; break;
                case "ACP": ret = enModulID.ACP; break;
                case "SQD": ret = enModulID.SQD; break;

                default:
                    ret = enModulID.VELVORA;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Wandelt double in string um: Sonderzeichen für NaN, Einheiten, Dezimalpunkt/-komma usw.
        /// </summary>
        /// <param name="dbl">Umzuwandelnder Wert</param>
        /// <param name="decimode">Aktuelles Dezimaltrennzeichen</param>
        /// <param name="polyn">polynomialschreibweise aktivieren (nur explizit aufgerufen)</param>
        /// <param name="decimals">Anzahl Dezimalstellen (ohne Formatstrings)</param>
        /// <returns>double als String</returns>
        public static string DblStr(double dbl, string decimode, bool polyn = false, int decimals = -1)
        {
            string ds = "";
            // NaN and both infinities print as "--" before any decimal-mode handling.
            if (double.IsNaN(dbl) || double.IsInfinity(dbl))
            {
                ds = "--";
            }
            else
            {
                if (polyn)
                {
                    // The polynomial form always shows 20 fixed decimals.
                    ds = dbl.ToString("0.00000000000000000000");
                }
                else if (decimals < 0)
                {
                    // The checks run one after another, and later ones overwrite earlier ones.
                    // Negative values always get two decimals. Positive values get 0.00 up to 20,
                    // 0.0 above 20, and no decimals above 200. Example: 20.0 gives "20.00", 20.5
                    // gives "20.5", 250.4 gives "250".
                    if (dbl < 0)
                    {
                        ds = dbl.ToString("0.00");
                    }
                    if (dbl == 0)
                    {
                        ds = "0";
                    }
                    if (dbl > 0)
                    {
                        ds = dbl.ToString("0.00");
                    }
                    if (dbl > 20.0)
                    {
                        ds = dbl.ToString("0.0");
                    }
                    if (dbl > 200.0)
                    {
                        // Format "0." shows no decimal separator, so 250.6 prints "251".
                        ds = dbl.ToString("0.");
                    }
                }
                else
                {
                    // Decimals are capped at 6, and decimals=0 gives "0.", which is the integer
                    // form. Example: decimals 3 with 1.23456 gives "1.235".
                    string formatstr = "0.";
                    for (int i = 0; i < decimals && i < 6; i++)
                    {
                        formatstr = formatstr + "0";
                    }
                    ds = dbl.ToString(formatstr);
                }

                // ToString uses the current culture, so ds may already contain either separator.
                // "K" forces a comma and "P" forces a point. Any other mode leaves the culture
                // output unchanged. Group separators are not used by these format strings.
                if (decimode == "K")
                {
                    ds = ds.Replace('.', ',');
                }
                if (decimode == "P")
                {
                    ds = ds.Replace(',', '.');
                }
            }

            return ds;
        }

        /// <summary>
        /// Liefert Methode als Bezeichnung
        /// </summary>
        /// <param name="method">enum Methode</param>
        /// <param name="lang">Sprache enum enXYZ</param>
        /// <returns>Ergebnis als Bezeichnung</returns>
        public static string Method(enMethod method, enLanguage lang)
        {
            string ms = "";
            switch (method)
            {
                case enMethod.cooling:
                    ms = DataBase.Token("GLOB_ModeRef", lang);
                    break;
                case enMethod.heatpump:
                    ms = DataBase.Token("GLOB_ModeHeatp", lang);
                    break;
            }

            return ms;
        }

        /// <summary>
        /// Liefert Refrigerant als Enum-Name für Datenbank-Anzeige
        /// </summary>
        /// <param name="refr">enum Refrigerant </param>
        /// <returns>Refrigerant als Enum-Name für Datenbank-Anzeige</returns>
        public static string Ref(enRef refr, bool forShow = false)
        {
            string rs = "";
            string show = "";
            switch (refr)
            {
                case enRef.undefined: rs = ""; show = ""; break;
                case enRef.R717: rs = "R717"; show = "R717 (NH3)"; break;
                case enRef.R744: rs = "R744"; show = "R744 (CO2)"; break;
                case enRef.R1234ze: rs = "R1234ze"; show = "R1234ze(E)"; break;
                case enRef.R245fa: rs = "R245fa"; show = "R245fa"; break;
                case enRef.R1233zd: rs = "R1233zd"; show = "R1233zd(E)"; break;
                // Refrigerants not listed here use the enum name for both the stored and the
                // display form.
                default: rs = refr.ToString(); show = rs; break;
            }


            if (forShow)
            {
                return show;
            }
            return rs;
        }

        /// <summary>
        /// Liefert Refrigerant als enum
        /// </summary>
        /// <param name="str">Refrigerant als Enum-Name für Datenbank-Anzeige</param>
        /// <returns>Refrigerant als enum</returns>
        public static enRef RefEnum(string str)
        {
            enRef refr = enRef.undefined;
            // The exact enum name is tried first. The uppercase spellings below are only a
            // fallback for ze and yf.
            foreach (enRef r in Enum.GetValues(typeof(enRef)))
            {
                if (r.ToString() == str)
                {
                    refr = r;
                    break;
                }
            }

            // A name that matches nothing, including null, stays undefined.
            if (refr == enRef.undefined)
            {
                switch (str)
                {
                    case "R1234ZE":
                        refr = enRef.R1234ze;
                        break;
                    case "R1234YF":
                        refr = enRef.R1234yf;
                        break;
                }
            }

            return refr;
        }

        /// <summary>
        /// Liefert die Basistemperatur als Zeichenkette
        /// </summary>
        /// <param name="basetemp">Basistemperatur als enum</param>
        /// <param name="lang">Sprache enum enXYZ</param>
        /// <returns>Basistemperatur als Zeichenkette</returns>
        public static string BaseTemp(enBaseTemp basetemp, enLanguage lang)
        {
            string bs = "";
            switch (basetemp)
            {
                case enBaseTemp.DewPoint: bs = DataBase.Token("GLOB_DewPoint", lang); break;
                case enBaseTemp.MiddleTemp: bs = DataBase.Token("GLOB_MiddTemp", lang); break;
            }

            return bs;
        }


        /// <summary>
        /// Liefert Serie als Zeichenkette für Anzeige
        /// </summary>
        /// <param name="serie">Serien-ID aus enSeries</param>
        /// <param name="lang">Sprach-Code</param>
        /// <returns>Serie als Zeichenkette für Anzeige</returns>
        public static string SeriesStr(enSeries serie, enLanguage lang)
        {
            return DataBase.Token("SEL_Serie_" + serie.ToString(), lang);
        }


        /// <summary>
        /// Liefert die Seriennummer als Ganzzahl (0:Standard, 1:VARISpeed/CSH, 2:ME/CSW...)
        /// </summary>
        /// <param name="input">CalculationInput</param>
        /// <param name="package">true: package-Serie: START/MT...</param>
        /// <param name="co2step">CO2-Schritt</param>
        /// <returns>Seriennummer als Ganzzahl (0:Standard, 1:VARISpeed/CSH, 2:ME/CSW...)</returns>
        public static int SeriesNo(CalculationInput input, bool package = false, enCO2Step co2step = enCO2Step.undefined)
        {
            // A co2step picks a fixed slot of SeriesArray: LT 0, MT 1, PA 2, EJ 3. The array
            // needs four entries for EJ, otherwise indexing throws.
            enSeries ser = input.Series;

            if (co2step == enCO2Step.LT)
            {
                ser = input.SeriesArray[0];
            }
            if (co2step == enCO2Step.MT)
            {
                ser = input.SeriesArray[1];
            }
            if (co2step == enCO2Step.PA)
            {
                ser = input.SeriesArray[2];
            }
            if (co2step == enCO2Step.EJ)
            {
                ser = input.SeriesArray[3];
            }

            int serno = 0;
            // Several of these codes are single bits (8192, 16384, 4194304) while others are small
            // counts, so the values are not comparable across modules. Series not listed give 0.
            switch (ser)
            {
                case enSeries.Standard:
                    // Standard counts as series 1 only in a CO2 step of the CO2GustavLorentzen
                    // design; otherwise it is 0.
                    if (co2step != enCO2Step.undefined && input.SystemDesign == enSystemDesign.CO2GustavLorentzen)
                    {
                        serno = 1;
                    }
                    else
                    {
                        serno = 0;
                    }
                    break;
                case enSeries.ATEX: serno = 44; break;
                case enSeries.ATEX_Zone2: serno = 45; break; // neue Serie, Anzahl -> Compressor Software
                case enSeries.VELVORA_VARISPEED: serno = 0; break; // Serie 226, neue Auswahl
                case enSeries.VELVORA_StdVARISPEED: serno = 1; break;
                case enSeries.VELVORA_ME: serno = 2; break;
                case enSeries.VELVORA_TEU: serno = 4; break;
                case enSeries.CS_CSH: serno = 1; break;
                case enSeries.CS_CSW: serno = 2; break;
                case enSeries.CS_CSVH: serno = 1; break;
                case enSeries.CS_CSVW: serno = 2; break;
                case enSeries.CS_CSH6: serno = 4; break; // neue Serie, Anzahl -> Compressor Software
                case enSeries.CS_CSHP: serno = 8192; break;// neue Serie, Anzahl -> Compressor Software
                case enSeries.CS_CSH2T: serno = 16384; break;// neue Serie, Anzahl -> Compressor Software
                case enSeries.HELICOM_HC: serno = 1; break; // neue Serie, Anzahl -> Compressor Software
                case enSeries.ESC_ESSerie: serno = 1; break;// neue Serie, Anzahl -> Compressor Software
                case enSeries.ESC_ORBIT: serno = 2; break;// neue Serie, Anzahl -> Compressor Software
                case enSeries.ESC_ORBITBoreal: serno = 4; break; // neue Serie, Anzahl -> Compressor Software
                case enSeries.ESC_ORBITPRO: serno = 6; break;// neue Serie, Anzahl -> Compressor Software
                case enSeries.ESC_ELH: serno = 8; break;// neue Serie, Anzahl -> Compressor Software
                case enSeries.ESC_ORBITPlus: serno = 8192; break; // neue Serie, Anzahl -> Compressor Software
                case enSeries.ESC_ORBITFIT: serno = 4194304; break;// neue Serie, Anzahl -> Compressor Software
                case enSeries.LH_LH: serno = 1; break; // neue Serie, Anzahl -> Compressor Software
                case enSeries.LH_LHZ: serno = 2; break; // neue Serie, Anzahl -> Compressor Software
                case enSeries.LH_LHQ: serno = 3; break;// neue Serie, Anzahl -> Compressor Software
                case enSeries.LH_LD: serno = 4; break;// neue Serie, Anzahl -> Compressor Software
                case enSeries.LH_LHV: serno = 5; break; // neue Serie, Anzahl -> Compressor Software
                case enSeries.LH_LHL: serno = 6; break; // neue Serie, Anzahl -> Compressor Software
                case enSeries.HS_HSK: serno = 1; break;// neue Serie, Anzahl -> Compressor Software
                case enSeries.HS_HSN: serno = 2; break; // neue Serie, Anzahl -> Compressor Software
                case enSeries.OS_OSK: serno = 1; break; // neue Serie, Anzahl -> Compressor Software
                case enSeries.OS_OSN: serno = 2; break;// neue Serie, Anzahl -> Compressor Software
                case enSeries.HDV: serno = 0; break;// für VELVORA, wie Standard hier, aber anderes Modul im DataBase-Layer
            }

            // For CO2 transcritical compressor kind this overrides every value above with 1,
            // unless input.Series is TEU. That check uses input.Series, not the series chosen by
            // the step.
            if (input.ComprKind == enComprKind.VELVORA_CO2Trans && input.Series != enSeries.VELVORA_TEU) // TEU ist als weiteres Bauteil mit dabei
            {
                serno = 1;
            }

            return serno;
        }



        /// <summary>
        /// Liefert die Serie als enum
        /// </summary>
        /// <param name="str">Serien-ID aus 'Table.SerieId'</param>
        /// <returns>die Serie als enum</returns>
        public static enSeries Series(string str)
        {
            // Only the three WV sea-water and P variants are recognised here; every other text,
            // including a valid series name, gives Standard.
            enSeries ser = enSeries.Standard;
            switch (str)
            {
                case "WV_Seawater":
                    ser = enSeries.WV_Seawater;
                    break;
                case "WV_P":
                    ser = enSeries.WV_P;
                    break;
                case "WV_P_Seawater":
                    ser = enSeries.WV_P_Seawater;
                    break;
            }
            return ser;
        }

        /// <summary>
        /// Liefert die Serie als enum
        /// </summary>
        /// <param name="str">Serien-ID aus 'Table.SerieId'</param>
        /// <returns>die Serie als enum</returns>
        public static enSeries SeriesNew(string str)
        {
            enSeries ser = enSeries.All;
            // No break, so if several members share a name through aliases the last one wins. An
            // unmatched string gives All.
            foreach (enSeries val in Enum.GetValues(typeof(enSeries)))
            {
                if (str == val.ToString())
                {
                    ser = val;
                }
            }
            return ser;
        }



        /// <summary>
        /// Liefert die Bezeichnung des Kühlmediums abhängig von der Sprache
        /// </summary>
        /// <param name="cool">Kühlmedium als enum</param>
        /// <param name="lang">Sprach-Code</param>
        /// <returns>die Bezeichnung des Kühlmediums</returns>
        public static string CoolMedStr(enCoolMedium cool, enLanguage lang)
        {
            return DataBase.Token("SEL_CoolMedium_" + cool.ToString(), lang);
        }


        /// <summary>
        /// Übergibt die ID des Kühlmediums
        /// 
        /// </summary>
        /// <param name="cool">Kühlmedium</param>
        /// <returns>ID des Kühlmediums</returns>
        public static int CoolMedium(enCoolMedium cool)
        {
            // The number passed on is the enum value, except 11 becomes 1 and 21 becomes 2. Every
            // other medium passes its raw value, so renumbering the enum changes it.
            int med = (int)cool;
            // Übergabe an Verflüssigerberechnung und Expansionsventil/ExValstart-DLL
            switch (med)
            {
                case 11: med = 1; break; // Wasser, alle Fälle im Kältemittelnamen ausser WasserCH, das bleibt bei 1, ansosnten 11->1
                case 21: med = 2; break; // Purcal CH -> 2
            }
            return med;
        }

        /// <summary>
        /// Liefert den Kompressortyp als Zeichenkette
        /// </summary>
        /// <param name="compr">Kompressortyp</param>
        /// <param name="modID">Modul-ID</param>
        /// <param name="refrigerant">Kältemittel</param>
        /// <returns>Kompressortyp als Zeichenkette</returns>
        public static string InternalComprName(string compr, enModulID modID, enRef refrigerant)
        {
            if (!(string.IsNullOrEmpty(compr)))
            {
                // Steps run in this order and each removes at most one suffix. Example: "AB(C)PY"
                // becomes "ABCP", and then "ABC" when the module is neither WV nor HS.
                compr = compr.Replace("(", string.Empty);
                compr = compr.Replace(")", string.Empty);
                if (compr.EndsWith("Y"))
                {
                    compr = compr.Remove(compr.Length - 1);
                }

                if (compr.EndsWith("P"))
                {
                    if (modID != enModulID.WV && modID != enModulID.HS)
                    {
                        compr = compr.Remove(compr.Length - 1);
                    }
                }

                // A trailing Z is stripped only for the refrigerants R290, R1270 and R600a.
                if (compr.EndsWith("Z"))
                {
                    if (refrigerant == enRef.R290 || refrigerant == enRef.R1270 || refrigerant == enRef.R600a)
                    {
                        compr = compr.Remove(compr.Length - 1);
                    }
                }

                // This runs last, so "X-KY" loses Y and then "-K", giving "X".
                if (compr.EndsWith("-K"))
                {
                    compr = compr.Remove(compr.Length - 2);
                }

                return compr;
            }
            return "";
        }


        /// <summary>
        /// Liefert den Kompressorart als Zeichenkette
        /// </summary>
        /// <param name="comprkind">Kompressorart</param>
        /// <param name="lang">Sprach-Code</param>
        /// <returns>Kompressorart als Zeichenkette</returns>
        public static string ComprKindStr(enComprKind comprkind, enLanguage lang)
        {
            return DataBase.Token("SEL_ComprKind_" + comprkind.ToString(), lang);
        }

        /// <summary>
        /// Liefert den Kompressorart als enum
        /// </summary>
        /// <param name="str">Kompressorart als String</param>
        /// <returns>Kompressorart als enum</returns>
        public static enComprKind ComprKind(string str)
        {
            enComprKind compressorkind = enComprKind.Single;
            // The last match wins, and unknown text gives Single.
            foreach (enComprKind val in Enum.GetValues(typeof(enComprKind)))
            {
                if (str == val.ToString())
                {
                    compressorkind = val;
                }
            }
            return compressorkind;
        }

        /// <summary>
        /// Liefert die gültige Kapazitätsabstufung als Zahlenwerte in Prozent zurück.
        /// </summary>
        /// <param name="crcount">Anzahl der Kapazitätsstufen</param>
        /// <param name="incl100">mit 100% als erstem Wert</param>
        /// <returns>als Zahlenwerte in Prozent</returns>
        public static System.Collections.Generic.List<int> CRList(int crcount, bool incl100 = false)
        {
            System.Collections.Generic.List<int> crlist = new System.Collections.Generic.List<int>();            
            if (incl100)
            {
                crlist.Add(100);
            }
                // Levels are percentages, largest first. 33 is a separate code meaning 75/50.
                // Codes 5 and any unknown give no levels, just the optional 100.
                switch (crcount)
                {
                    case 2: crlist.Add(50); break;
                    case 3: crlist.Add(66); crlist.Add(33); break;
                    case 33: crlist.Add(75); crlist.Add(50); break;
                    case 4: crlist.Add(75); crlist.Add(50); crlist.Add(25); break;
                    case 6: crlist.Add(83); crlist.Add(66); crlist.Add(50); crlist.Add(33); crlist.Add(17); break;
                    case 5: break; // alle Kontorllstufen sind selber  := < 1
                }
            
            return crlist;
        }

        /// <summary>
        /// Vergleich im string-Array
        /// </summary>
        /// <param name="input">Rohdaten</param>
        /// <param name="circle">Kaelte- oder Waermepumpenkreis</param>
        /// <returns>Anzahl der verschiedenen Verdichter</returns>
        public static int EqualOrIndivSteps(CalculationInput input, int circle)
        {
            int retVal = 0;

            // Returns 1 as soon as two neighbouring compressors differ. Circle 1 and circle 2 each
            // use their own count and read their own entries. With preselected
            // capacity, Part is compared; otherwise Ctype. Fewer than two compressors give 0.
            if (input.Flags_PreselCapa)
            {
                if (circle == 1)
                {
                    for (int i = 1; i < input.NumbOfCompr1; i++)
                    {
                        if (input.GetSelPerCompr(i, 1).Part != input.GetSelPerCompr(i - 1, 1).Part)
                        {
                            retVal = 1;
                            break;
                        }
                    }
                }

                if (circle == 2)
                {
                    for (int i = 1; i < input.NumbOfCompr2; i++)
                    {
                        if (input.GetSelPerCompr(i, 2).Part != input.GetSelPerCompr(i - 1, 2).Part)
                        {
                            retVal = 1;
                            break;
                        }
                    }
                }
            }
            else
            {
                if (circle == 1)
                {
                    for (int i = 1; i < input.NumbOfCompr1; i++)
                    {
                        if (input.GetSelPerCompr(i, 1).Ctype != input.GetSelPerCompr(i - 1, 1).Ctype)
                        {
                            retVal = 1;
                            break;
                        }
                    }
                }

                if (circle == 2)
                {
                    for (int i = 1; i < input.NumbOfCompr2; i++)
                    {
                        if (input.GetSelPerCompr(i, 2).Ctype != input.GetSelPerCompr(i - 1, 2).Ctype)
                        {
                            retVal = 1;
                            break;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Liefert den Verflüssigertemperatureingabemodus als Bezeichnung
        /// </summary>
        /// <param name="ctcmode">Verflüssigertemperatureingabemodus als enum</param>
        /// <param name="lang">Sprach-Code</param>
        /// <returns>der Verflüssigertemperatureingabemodus</returns>
        public static string CondTempCapMode(enCondTempCapMode ctcmode, enLanguage lang)
        {
            return DataBase.Token("SEL_CondTempCapMode_" + ctcmode.ToString(), lang);
        }

        /// <summary>
        /// Liefert den Verflüssigertemperatureingabemodus als Bezeichnung
        /// </summary>
        /// <param name="wotvmode">Verflüssigertemperatureingabemodus als enum</param>
        /// <param name="lang">Sprach-Code</param>
        /// <returns>der Verflüssigertemperatureingabemodus</returns>
        public static string WaterOutTempVolMode(enWaterOutTempVolMode wotvmode, enLanguage lang)
        {
            return DataBase.Token("SEL_WaterOutTempVolMode_" + wotvmode.ToString(), lang);
        }

        /// <summary>
        /// Liefert den Flüssigkeitstemperatureingabemodus als Bezeichnung
        /// </summary>
        /// <param name="liqtemp">Flüssigkeitstemperatureingabemodus als enum</param>
        /// <param name="lang">Sprach-Code</param>
        /// <returns>der Verflüssigertemperatureingabemodus</returns>
        public static string LiqTempMode(enLiqTempMode liqtemp, enLanguage lang)
        {
            return DataBase.Token("SEL_LiqTempMode_" + liqtemp.ToString(), lang);
        }

        /// <summary>
        /// Liefert den Unterkühlungseingabemodus als Bezeichnung
        /// </summary>
        /// <param name="ltscmode">Unterkühlungseingabemodus als enum</param>
        /// <param name="lang">Sprach-Code</param>
        /// <returns>der Unterkühlungseingabemodus</returns>
        public static string LiqTempSubcMode(enLiqTempSubcMode ltscmode, enLanguage lang)
        {
            return DataBase.Token("SEL_LiqTempSubcMode_" + ltscmode.ToString(), lang);
        }

        /// <summary>
        /// Liefert den Temperaturdifferenz Verflüssigereingabemodus als Bezeichnung
        /// </summary>
        /// <param name="tdcmode">die Temperaturdifferenz Verflüssigereingabemodus als enum</param>
        /// <param name="lang">Sprach-Code</param>
        /// <returns>die Temperaturdifferenz Verflüssigereingabemodus</returns>
        public static string TempDiffCondMode(enTempDiffCondMode tdcmode, enLanguage lang)
        {
            return DataBase.Token("SEL_TempDiffCondMode_" + tdcmode.ToString(), lang);
        }

        /// <summary>
        /// Temperaturmodus-Nr. je Steuerung ermitteln
        /// </summary>
        /// <param name="input">Rohdaten</param>
        /// <returns>Temperaturmodusnummer (stand alone software)</returns>
        public static int TMDLLNo(CalculationInput input)
        {
            int tm = 0;

            enOpMode opmode = input.OpMode;
            enLiqTempMode tmode = input.LiqTempMode;
            enLiqTempSubcMode subcmod = input.LiqTempSubcMode;


            // A mode number is only set when there is a subcooler or HSCS_ECO; otherwise the
            // result is 0. The second check runs after the first, so HSCS_DeltaTEco overrides 1
            // with 2.
            if (input.Flags_Subcooler || input.OpMode == enOpMode.HSCS_ECO)
            {
                if (subcmod == enLiqTempSubcMode.LiquidSubcSC)
                {
                    tm = 1;
                }
                if (opmode == enOpMode.HSCS_ECO && subcmod == enLiqTempSubcMode.HSCS_DeltaTEco)
                {
                    tm = 2;
                }
            }


            return tm;
        }


        /// <summary>
        /// Liefert den Saugtemperatureingabemodus als Bezeichnung
        /// </summary>
        /// <param name="suctemp">Saugtemperatureingabemodus als enum</param>
        /// <param name="lang">Sprach-Code</param>
        /// <returns>der Saugtemperatureingabemodus</returns>
        public static string SucTempMode(enSucTempMode suctemp, enLanguage lang)
        {
            string ret = "";

            switch (suctemp)
            {
                case enSucTempMode.SuctionTemp:
                    ret = DataBase.Token("GLOB_SucTempA", lang);
                    break;
                case enSucTempMode.SuctionSuperheat:
                    ret = DataBase.Token("GLOB_SucTempR", lang);
                    break;
            }

            return ret;
        }

        
        /// <summary>
        /// Liefert den Betriebsmodus als Bezeichnung
        /// </summary>
        /// <param name="opm">Betriebsmodus als enum</param>
        /// <param name="lang">Sprach-Code</param>
        /// <returns>der Betriebsmodus als Bezeichnung</returns>
        public static string OpModeStr(enOpMode opm, enLanguage lang)
        {
            // An undefined mode shows " -- " without a token lookup.
            if (opm == enOpMode.undefined)
            {
                return " -- ";
            }
            else
            {
                return DataBase.Token("SEL_OpMode_" + opm.ToString(), lang);
            }            
        }

        /// <summary>
        /// Betriebsmodus-Nr. je Steuerung ermitteln
        /// </summary>
        /// <param name="input">Rohdaten</param>
        /// <param name="FU">FU? nur für die CS-Serie!</param>
        /// <returns>Betriebsmodus-Nummer</returns>
        public static int OpModeDLLNo(CalculationInput input, bool FU = false)
        {
            int om = 0;

            enOpMode opmode = input.OpMode;
            enLiqTempMode tmode = input.LiqTempMode;
            enLiqTempSubcMode subcmod = input.LiqTempSubcMode;

            switch (opmode)
            {
                case enOpMode.undefined: om = 0; break;
                case enOpMode.Auto: om = 0; break; // bis zur Erstellung in der Eingabe wird die Zahl nach Standard umgerechnet
                case enOpMode.Standard: om = 0; break;
                case enOpMode.Standard1: om = 1; break;
                case enOpMode.VELVORA_StdSLA: om = 1; break;
                case enOpMode.VELVORA_VaricSLB: om = 2; break;// wirkt nur für VELVORA
                case enOpMode.VELVORA_CIC: om = 3; break; // neuer Betriebsmodus, Anzahl -> Compressor Software
                case enOpMode.VELVORA_Booster: om = 4; break;
                case enOpMode.VELVORA_CO2subcr: om = 1; break;
                case enOpMode.VELVORA_CO2transcr: om = 5; break;// neuer Betriebsmodus, Anzahl -> Compressor Software
                case enOpMode.VELVORA_RI: om = 6; break;
                case enOpMode.HSCS_Standard: om = 1; break;// neuer Betriebsmodus, Anzahl -> Compressor Software
                case enOpMode.HSCS_ECO:
                    // In ECO, automatic subcooling selects 3 and every other subcooling mode
                    // selects 2.
                    if (subcmod == enLiqTempSubcMode.HSCS_Auto)
                        om = 3;
                    else
                        om = 2;
                    break;// neuer Betriebsmodus, Anzahl -> Compressor Software
                case enOpMode.HSCS_FU: om = 4; break;// neuer Betriebsmodus, Anzahl -> Compressor Software
                default: om = 0; break;
            }

            // With FU set, LHV_eco and LHV_quiet override the result; other modes keep the number
            // from the switch above.
            if (FU) // nur für die CS-Serie!
            {
                switch (opmode)
                {
                    case enOpMode.LHV_eco: om = 0; break;
                    case enOpMode.LHV_quiet: om = 1; break;
                }
            }

            return om;
        }

        /// <summary>
        /// Liefert als Bezeichnung den Leistungssteuerungstyp als Bezeichnung
        /// </summary>
        /// <param name="pct">Leistungssteuerungstyp als enum</param>
        /// <param name="lang">Sprach-Code</param>
        /// <returns>der Leistungssteuerungstyp als Bezeichnung</returns>
        public static string PwrCtrlTypeStr(enPowCtrlType pct, enLanguage lang)
        {
            return DataBase.Token("SEL_PowCtrlType_" + pct.ToString(), lang);
        }

        /// <summary>
        /// Liefert die Modus-Nr. des gewünschten Unterkühlungstyps 
        /// </summary>
        /// <param name="scm">Unterkühlungstyp als enum</param>
        /// <returns>die Modus-Nr. des gewünschten Unterkühlungstyps </returns>
        public static int SubcMethodDLLNo(enSubcMethod scm)
        {
            int sc = 0; // Standardmodus

            switch (scm)
            {
                case enSubcMethod.externalSC: sc = 1; break;
                case enSubcMethod.innerHtEx: sc = 2; break; // neuer Modus, Anzahl -> Compressor Software
                default: sc = 0; break;
            }

            return sc;
        }


        /// <summary>
        /// Liefert die Modus-Nr. des gewünschten Ansauggastemperaturabsenkertyps 
        /// </summary>
        /// <param name="cool">Ansauggastemperaturabsenkertyp als enum</param>
        /// <returns>die Modus-Nr. des gewünschten Ansauggastemperaturabsenkertyps </returns>
        public static int AddCoolingNo(enAdditionalCooling cool)
        {
            int a = 0; // Standardmodus

            switch (cool)
            {
                case enAdditionalCooling.LiquidInjection: a = 1; break;
                case enAdditionalCooling.ExternalCooling: a = 2; break;
                default: a = 0; break;
            }

            return a;
        }

        /// <summary>
        /// Liefert die Einheiten entsprechend in SI-/ Npn-SI-Einheiten
        /// </summary>
        /// <param name="unt">Einheiten als enum</param>
        /// <param name="ipunits">wenn auf true gesetzt, werden inch pound-Einheiten verwendet</param>
        /// <returns>die Einheiten</returns>
        public static string Units(enUnits unt, bool ipunits)
        {
            string siunit = "";
            string ipunit = "";
            switch (unt)
            {
                case enUnits.undefined: siunit = ""; ipunit = ""; break;
                case enUnits.Q: siunit = "kW"; ipunit = "kBtu/h"; break;
                case enUnits.Q2: siunit = "W"; ipunit = "Btu/h"; break;
                case enUnits.Pe: siunit = "kW"; ipunit = "kW"; break;
                case enUnits.Pe2: siunit = "W"; ipunit = "W"; break;
                case enUnits.I: siunit = "A"; ipunit = "A"; break;
                case enUnits.Hz: siunit = "Hz"; ipunit = "Hz"; break;
                case enUnits.T: siunit = "°C"; ipunit = "°F"; break;
                case enUnits.dT: siunit = "K"; ipunit = "°F"; break;
                case enUnits.m: siunit = "kg/h"; ipunit = "lb/h"; break;
                case enUnits.m2: siunit = "m²"; ipunit = "ft²"; break;
                case enUnits.mm: siunit = "mm"; ipunit = "mm"; break;
                case enUnits.mmF: siunit = "mm"; ipunit = "mm"; break;
                case enUnits.kgs: siunit = "kg/s"; ipunit = "lb/s"; break;
                case enUnits.p: siunit = "bar"; ipunit = "psig"; break;
                case enUnits.psi: siunit = "bar"; ipunit = "psi"; break;
                case enUnits.pa: siunit = "bar(a)"; ipunit = "psia"; break;
                case enUnits.V: siunit = "m³/h"; ipunit = "CFM"; break;
                case enUnits.V2: siunit = "m³/h"; ipunit = "gpm"; break;
                case enUnits.V3: siunit = "m³/h"; ipunit = "CFH"; break;
                case enUnits.V4: siunit = "m²/s"; ipunit = "in²/min"; break;
                case enUnits.V5: siunit = "kg/(m²s)"; ipunit = "lb/(ft²s)"; break;
                case enUnits.Rw: siunit = "m²K/W"; ipunit = "ft²h°F/Btu"; break;
                case enUnits.G: siunit = "m/s"; ipunit = "ft/s"; break;
                case enUnits.Vol: siunit = "cm³"; ipunit = "CID"; break;
                case enUnits.VolFl: siunit = "dm³"; ipunit = "fl.oz."; break;
                case enUnits.Gew: siunit = "kg"; ipunit = "lb"; break;
                case enUnits.kg2: siunit = "kg/kg"; ipunit = "lb/lb"; break;
                case enUnits.SEER: siunit = "W/W"; ipunit = "Btu/h/W"; break;
                case enUnits.U: siunit = "V"; ipunit = "V"; break;
                case enUnits.rpm: siunit = "/min"; ipunit = "/min"; break;
                case enUnits.pct: siunit = "%"; ipunit = "%"; break;
                case enUnits.W: siunit = "kWh"; ipunit = "kWh"; break;
                case enUnits.L: siunit = "m"; ipunit = "ft"; break;
                case enUnits.Cp: siunit = "kJ/(kg*K)"; ipunit = "BTU/(lb*°F)"; break;
                case enUnits.Liter: siunit = "l"; ipunit = "fl.oz."; break;
                case enUnits.Pressure: siunit = "kPa"; ipunit = "psi"; break;
                case enUnits.Pascal: siunit = "Pa"; ipunit = "In H2O"; break;
                case enUnits.Centipoise: siunit = "cP"; ipunit = "cP"; break;
                case enUnits.Density: siunit = "kg/m³"; ipunit = "lb/ft³"; break;
                case enUnits.SpecHeat: siunit = "J/kgK"; ipunit = "Btu/(lb°F)"; break;
                case enUnits.ThermCond: siunit = "W/mK"; ipunit = "Btu/(fth°F)"; break;
                case enUnits.ThermCond1: siunit = "kW/m²"; ipunit = "kW/in²"; break;
                case enUnits.ThermCond2: siunit = "W/m²K"; ipunit = "Btu/(h·ft²·°F)"; break;
                default: siunit = ""; ipunit = ""; break;
            }

            if (ipunits)
                return ipunit;

            return siunit;
        }

        /// <summary>
        /// Slectc
        /// </summary>
        /// <param name="pwrcty">Vergleich</param>
        /// <returns>Vergleich</returns>
        public static int PowerCtrlType2FI(enPowCtrlType pwrcty)
        {
            int cv = 0;
            switch (pwrcty)
            {
                case enPowCtrlType.CRSteps:
                    cv = 0;
                    break;
                case enPowCtrlType.CRStepless:
                    cv = 0;
                    break;
                case enPowCtrlType.FIInternal:
                    cv = 1;
                    break;
                case enPowCtrlType.FIExternal:
                    cv = 2;
                    break;
                default:
                    cv = 0;
                    break;
            }
            return cv;
        }

        /// <summary>
        /// Liefert die Frequenz als Zeichenkette
        /// </summary>
        /// <param name="pwrfreq">die Stromfrequenz als enum</param>
        /// <returns>Frequenz als Zeichenkette</returns>
        public static string PowerFreq(enPowerFrequence pwrfreq)
        {
            string ret = "";
            switch (pwrfreq)
            {
                case enPowerFrequence.Hertz50: ret = "50Hz"; break;
                case enPowerFrequence.Hertz60: ret = "60Hz"; break;
                case enPowerFrequence.Hertz50UL: ret = "50Hz UL"; break;
                case enPowerFrequence.Hertz60UL: ret = "60Hz UL"; break;
            }
            return ret;
        }

        /// <summary>
        /// Liefert die Frequenz-Nummer als Ganzzahl
        /// </summary>
        /// <param name="pwrfreq">die Stromfrequenz als enum</param>
        /// <returns>Frequenz als Ganzzahl</returns>
        public static int PowerFreqHz(enPowerFrequence pwrfreq)
        {
            int ret = 0;
            switch (pwrfreq)
            {
                case enPowerFrequence.Hertz50: ret = 50; break;
                case enPowerFrequence.Hertz60: ret = 60; break;
                case enPowerFrequence.Hertz50UL: ret = 50; break;
                case enPowerFrequence.Hertz60UL: ret = 60; break;
            }
            return ret;
        }

        /// <summary>
        /// Liefert den Motortyp
        /// </summary>
        /// <param name="motorid">Motortyp-ID</param>
        /// <param name="design">Wicklungsart als enum</param>
        /// <param name="voltage">Spannung</param>
        /// <param name="motorcode">Motor-ID</param>
        /// <param name="input">Rohdaten-Input</param>
        /// <returns>der Motortyp als Zeichenketten</returns>
        public static string MotorStr(int motorid, enMotorWindingType design, int voltage, string motorcode, CalculationInput input)
        {
            string ms = "";
            // In PAR, EER or ACP mode, for LHV, or for the CO2 module, the label is just the
            // voltage. Example: 400 gives "400V".
            if (input.ModePAR || input.ModeEER || input.ModeACP || input.Series == enSeries.LH_LHV || input.ModulID == enModulID.CO2)
            {
                ms = voltage.ToString() + "V";
            }
            else
            {
                switch (motorid)
                {
                    case 100:
                    case 300: ms = "Standard (400V)"; break;
                    case 200:
                    case 400:
                        // LH_LHV cannot reach this branch, because it is caught above, so 200 and
                        // 400 give "Standard (460V)".
                        if (input.ModulID == enModulID.LH && input.Series == enSeries.LH_LHV)
                        {
                            ms = "Standard (400V)";
                        }
                        else
                        {
                            ms = "Standard (460V)";
                        }
                        break;
                }
            }

            // Motor ids without a fixed label build voltage plus a winding suffix, then the code
            // in brackets when there is one. Example: 230, Stern, "K1" gives "230V-Y (K1)". A null
            // motorcode also gets appended, as " ()".
            if (ms == "")
            {
                ms = voltage.ToString() + "V";

                switch (design)
                {
                    case enMotorWindingType.Dreieck: ms = ms + "-D"; break;
                    case enMotorWindingType.Stern: ms = ms + "-Y"; break;
                    case enMotorWindingType.PW: ms = ms + "-PW"; break;
                    case enMotorWindingType.Asynchron: ms = ms + "-AS"; break;
                    case enMotorWindingType.PM: ms = ms + "-PM"; break;
                }

                if (motorcode != "")
                    ms = ms + " (" + motorcode + ")";
            }
            return ms;

        }

        /// <summary>
        /// Liefert die Ausgangsspannung und -frequenz als Zeichenkette
        /// </summary>
        /// <param name="motorid">Motortyp-ID</param>
        /// <param name="voltage">Spannung</param>
        /// <param name="freq">die Stromfrequenz als enum</param>
        /// <returns>der Ausgangsspannung und -frequenz als Zeichenketten</returns>
        public static string PowerSupplyStr(int motorid, int voltage, enPowerFrequence freq)
        {
            string ps = "";
            ps = voltage.ToString() + "V";
            // A voltage of 0 is replaced by the nominal voltage of the motor id. Example: 200 with
            // Hertz60 gives "460V-3-60Hz". Unknown ids keep "0V".
            if (voltage == 0)
            {
                switch (motorid)
                {
                    case 100: ps = "400V"; break;
                    case 200: ps = "460V"; break;
                    case 300: ps = "400V"; break;
                    case 400: ps = "460V"; break;
                    default: ps = voltage.ToString() + "V"; break;
                }
            }
            // An unknown frequency leaves a trailing "-3-".
            ps = ps + "-3-" + PowerFreq(freq);
            return ps;
        }

        /// <summary>
        /// Verschlüsselt ein übergebenes Textfragement ("E-Mail") in einen Base64-String.
        /// </summary>
        /// <param name="data">das zu verschlüsselnde Textfragement</param>
        /// <returns>der verschlüsselte base64-Text</returns>
        public static string base64Encode(string data)
        {
            try
            {
                string ret = "";
                if (data != null)
                {
                    ret = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(data));
                }
                return ret;
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Encode " + ex.Message);
            }
        }

        /// <summary>
        /// Entschlüsselt ein übergebenes Base64-Fragement ("ZUBiYS4=") in einen String.
        /// </summary>
        /// <param name="data">das zu entzu entschlüsselnde Textfragement</param>
        /// <returns>der entschlüsselte Text</returns>
        public static string base64Decode(string data)
        {
            try
            {
                string ret = "";
                if (data != null)
                {
                    System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
                    System.Text.Decoder utf8Decode = encoder.GetDecoder();
                    // Invalid base64 throws a FormatException, which is rethrown as a plain
                    // Exception that keeps only the message. Invalid UTF-8 bytes become
                    // replacement characters.
                    byte[] todecode_byte = Convert.FromBase64String(data);
                    int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
                    char[] decoded_char = new char[charCount];
                    utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
                    ret = new String(decoded_char);
                }
                return ret;
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Decode " + ex.Message);
            }
        }

        /// <summary>
        /// Liefert A, B, C... von 0=A, 1=B, 2=C...
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>den Index in der Buchstabenform</returns>
        public static string IndexToLetterString(int index)
        {
            // Only 0 to 25 give A to Z. Other indexes give other characters, because the cast does
            // no range check.
            return ((char)(65 + index)).ToString();
        }

        /// <summary>
        /// Entfernt aus einem string Sonderzeichen, kürzt ihn und entfernt am Anfang/Ende Leerzeichen.
        /// </summary>
        /// <param name="str">String, der zu prüfen ist</param>
        /// <returns>gültiger string</returns>
        public static string CleanString(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                // Truncation happens before the replacements. Removing quotes can shorten the
                // result further; nothing pads it back up.
                str = str.Length > 100 ? str.Remove(100) : str;
                str = str.Replace("'", "");
                str = str.Replace("\"", "");
                str = str.Replace("\\", "/");
                str = str.Replace(";", ",");
            }
            else
                str = "";

            return str;
        }

        /// <summary>
        /// Zeichenkette in Accessoire ID (enum) umweandeln
        /// </summary>
        /// <param name="str">AccKind als Zeichenkette</param>
        /// <returns>der Accessoire enum</returns>
        public static enAccKind AccKind(string str)
        {
            enAccKind accKind = enAccKind.undefined;
            switch (str)
            {
                case "LiqReceiverHoriz": accKind = enAccKind.LiqReceiverHoriz; break;
                case "LiqReceiverVert": accKind = enAccKind.LiqReceiverVert; break;
                case "MotorCoupl": accKind = enAccKind.MotorCoupl; break;
                case "OilCoolerAir": accKind = enAccKind.OilCoolerAir; break;
                case "OilCoolerWater": accKind = enAccKind.OilCoolerWater; break;
                case "OilSepar": accKind = enAccKind.OilSepar; break;
            }

            return accKind;
        }

        /// <summary>
        /// An unlisted kind passes an empty token key to the lookup.
        /// </summary>
        public static string AccKindToken(enAccKind acckind, enLanguage lang)
        {
            string ret = "";
            switch (acckind)
            {
                case enAccKind.LiqReceiverHoriz:
                    ret = "Acc_LRhTitle";
                    break;
                case enAccKind.LiqReceiverVert:
                    ret = "Acc_LRvTitle";
                    break;
                case enAccKind.MotorCoupl:
                    ret = "Acc_CPTitle";
                    break;
                case enAccKind.OilSepar:
                    ret = "Acc_OS";
                    break;
                case enAccKind.OilCoolerAir:
                    ret = "Acc_OCA";
                    break;
                case enAccKind.OilCoolerWater:
                    ret = "Acc_OCW";
                    break;
            }
            return DataBase.Token(ret, lang);
        }

        /// <summary>
        /// Von einem string auf den IP-Code enum abbilden.
        /// </summary>
        /// <param name="ip">IP-Code als string</param>
        /// <returns>ip als enum</returns>
        public static enAccIP IPProtClass(string ip)
        {
            // The default set here is replaced: unknown text maps to IP55_66, while the exact
            // string "IP55" gives IP55.
            enAccIP IPProtClass = enAccIP.IP55;
            switch (ip)
            {
                case "IP20":
                    IPProtClass = enAccIP.IP20;
                    break;
                case "IP23":
                    IPProtClass = enAccIP.IP23;
                    break;
                case "IP44":
                    IPProtClass = enAccIP.IP44;
                    break;
                case "IP55":
                    IPProtClass = enAccIP.IP55;
                    break;
                case "IP66":
                    IPProtClass = enAccIP.IP66;
                    break;
                default:
                    IPProtClass = enAccIP.IP55_66;
                    break;
            }
            return IPProtClass;
        }

        /// <summary>
        /// Zeichenkette für den IP-Code liefern
        /// </summary>
        /// <param name="ip">IP-Code als enum</param>
        /// <returns>die Zeichenkette für den IP-Code</returns>
        public static string IPProtClass(enAccIP ip)
        {
            string IPProtClass;
            switch (ip)
            {
                case enAccIP.IP20:
                    IPProtClass = "IP20";
                    break;
                case enAccIP.IP23:
                    IPProtClass = "IP23";
                    break;
                case enAccIP.IP44:
                    IPProtClass = "IP44";
                    break;
                case enAccIP.IP55:
                    IPProtClass = "IP55";
                    break;
                case enAccIP.IP66:
                    IPProtClass = "IP66";
                    break;
                case enAccIP.IP55_66:
                    IPProtClass = "IP55/66";
                    break;
                default:
                    IPProtClass = "";
                    break;
            }
            return IPProtClass;
        }

        /// <summary>
        /// Stringt das EffizensKlasse in das EffizensKlasse zu enum um.
        /// </summary>
        /// <param name="ec">EffizensKlasse als string</param>
        /// <returns>EffizensKlasse als enum</returns>
        public static enEfficClass EfficClass(string ec)
        {
            enEfficClass efficClass = enEfficClass.Undefined;
            switch (ec)
            {
                case "IE2":
                    efficClass = enEfficClass.IE2;
                    break;
                case "IE3":
                    efficClass = enEfficClass.IE3;
                    break;
            }
            return efficClass;
        }

        /// <summary>
        /// Stringt die OpPoint Zeiechenkette in das enum OpPoint um.
        /// </summary>
        /// <param name="op">OpPoint-Zeiechenkette - DataPacket.AccCalcInput.OpPoint.ToString();</param>
        /// <returns>umgestingten Accessoire-OpPoint als enum</returns>
        public static enAccOpPoints OpPoint(string op)
        {
            enAccOpPoints opPoint = enAccOpPoints.Auto;
            switch (op)
            {
                case "A":
                    opPoint = enAccOpPoints.A;
                    break;

                case "A_cr":
                    opPoint = enAccOpPoints.A_cr;
                    break;

                case "B":
                    opPoint = enAccOpPoints.B;
                    break;

                case "B_cr":
                    opPoint = enAccOpPoints.B_cr;
                    break;

                case "C":
                    opPoint = enAccOpPoints.C;
                    break;

                case "C_cr":
                    opPoint = enAccOpPoints.C_cr;
                    break;

                case "D":
                    opPoint = enAccOpPoints.D;
                    break;

                case "D_cr":
                    opPoint = enAccOpPoints.D_cr;
                    break;

                case "E":
                    opPoint = enAccOpPoints.E;
                    break;

                case "E_cr":
                    opPoint = enAccOpPoints.E_cr;
                    break;

                case "F":
                    opPoint = enAccOpPoints.F;
                    break;

                case "F_cr":
                    opPoint = enAccOpPoints.F_cr;
                    break;

                default:
                    opPoint = enAccOpPoints.Auto;
                    break;
            }
            return opPoint;
        }


        /// <summary>
        /// Liefert die Art der Wasser-Temperaturdifferenzermittlung als Bezeichnung
        /// </summary>
        /// <param name="waterTempDiff">Art der Wasser-Temperaturdifferenzermittlung als enum</param>
        /// <returns>die Art der Wasser-Temperaturdifferenzermittlung</returns>
        public static enAccWaterTempDiff WaterTempDiff(string waterTempDiff)
        {
            enAccWaterTempDiff ret;
            if (waterTempDiff == enAccWaterTempDiff.Manual.ToString())
                ret = enAccWaterTempDiff.Manual;
            else
                ret = enAccWaterTempDiff.Auto;

            return ret;
        }


        /// <summary>
        /// Stringt das Design in das Design (enum) um.
        /// </summary>
        /// <param name="des">OS-Design als string</param>
        /// <returns>OS-Design als enum</returns>
        public static enAccOSDesign OsDesign(string des)
        {
            enAccOSDesign OsDesign = enAccOSDesign.auto;
            switch (des)
            {
                case "horiz":
                    OsDesign = enAccOSDesign.horiz;
                    break;

                case "vert":
                    OsDesign = enAccOSDesign.vert;
                    break;

                default:
                    OsDesign = enAccOSDesign.auto;
                    break;
            }
            return OsDesign;
        }

        /// <summary>
        /// Liefert die CoolMedium Zeichenkette als enum
        /// </summary>
        /// <param name="str">CoolMedFluid als enum</param>
        /// <returns>die CoolMedium Zeichenkette</returns>
        public static enCoolMedium CoolMedium(string str)
        {
            enCoolMedium ret = enCoolMedium.Wasser;
            switch (str)
            {
                case "Wasser":
                    ret = enCoolMedium.Wasser;
                    break;
                case "Ethylenglykol":
                    ret = enCoolMedium.Ethylenglykol;
                    break;
                case "Propylenglykol":
                    ret = enCoolMedium.Propylenglykol;
                    break;
                case "CaCl2":
                    ret = enCoolMedium.CaCl2;
                    break;
                case "Tyxofit":
                    ret = enCoolMedium.Tyxofit;
                    break;
                case "Temper20":
                    ret = enCoolMedium.Temper20;
                    break;
                case "Temper40":
                    ret = enCoolMedium.Temper40;
                    break;
                case "AntifrogenN":
                    ret = enCoolMedium.AntifrogenN;
                    break;
                case "AntifrogenL":
                    ret = enCoolMedium.AntifrogenL;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// MotorSettings in Zeichenkettenform zurückliefern
        /// </summary>
        /// <param name="ms">Motoreinstellung als enum</param>
        /// <param name="pf">die Stromfrequenz als enum</param>
        /// <returns>der Motoreinstellung als Bezeichnung</returns>
        public static string AcpMotorSetting(enAcpMotorSetting ms, enPowerFrequence pf)
        {
            string ret = "";
            switch (ms)
            {
                case enAcpMotorSetting.FixedPowerFrequence: ret = PowerFreq(pf) + " (fixed)"; break;
                case enAcpMotorSetting.VSD_25_50: ret = "25-50Hz (VSD)"; break;
                case enAcpMotorSetting.VSD_25_60: ret = "25-60Hz (VSD)"; break;
                case enAcpMotorSetting.VSD_20_70: ret = "20-70Hz (VSD)"; break;
            }

            return ret;
        }

        /// <summary>
        /// Rechnet einen Wert gemäß der angegebenen Umrechnungsart in eine andere Einheit um.
        /// </summary>
        /// <param name="input">die Eingabe, die umgerechnet werden soll</param>
        /// <param name="conv">die Umrechnungsart</param>
        /// <returns>die umgerechnete Einheit</returns>
        public static double UnitConversion(double input, enUnitConversion conv)
        {
            // An unlisted conversion returns 0, not the input.
            double ret = 0;
            switch (conv)
            {
                case Tordalio.enUnitConversion.Celsius_Fahrenh:
                    ret = input * 1.8 + 32;
                    break;
                case Tordalio.enUnitConversion.Fahrenh_Celsius:
                    ret = (input - 32) / 1.8;
                    break;
                case Tordalio.enUnitConversion.bar_psi:
                    ret = input * 14.5038;
                    break;
                case Tordalio.enUnitConversion.psi_bar:
                    ret = input / 14.5038;
                    break;
                case Tordalio.enUnitConversion.Meter_Inch:
                    // The factors are rounded, so these pairs only roughly reverse each other.
                    // Meter_Inch uses 39.37 while Inch_Meter uses 0.0254 (1/0.0254 is 39.3701).
                    ret = input * 39.37;
                    break;
                case Tordalio.enUnitConversion.Inch_Meter:
                    ret = input * 0.0254;
                    break;
                case Tordalio.enUnitConversion.kW_kBtuh:
                    ret = input * 3.4121;
                    break;
                case Tordalio.enUnitConversion.kBtuh_kW:
                    ret = input / 3.4121;
                    break;
                case Tordalio.enUnitConversion.kg_lb:
                    ret = input * 2.205;
                    break;
                case Tordalio.enUnitConversion.lb_kg:
                    ret = input / 2.205;
                    break;
                case Tordalio.enUnitConversion.Liter_floz:
                    ret = input / 0.0284131;
                    break;
                case Tordalio.enUnitConversion.floz_Liter:
                    ret = input * 0.0284131;
                    break;
                case Tordalio.enUnitConversion.m3h_cfm:
                    // Example: 1.699 m³/h gives 1 cfm. cfh is cfm times 60.
                    ret = input / 1.699;
                    break;
                case Tordalio.enUnitConversion.cfm_m3h:
                    ret = input * 1.699;
                    break;
                case Tordalio.enUnitConversion.m3h_cfh:
                    ret = (input / 1.699) * 60;
                    break;
                case Tordalio.enUnitConversion.cfh_m3h:
                    ret = (input / 60) * 1.699;
                    break;
                case Tordalio.enUnitConversion.kJ_kcal:
                    ret = input / 4.19;
                    break;
                case Tordalio.enUnitConversion.kcal_kJ:
                    ret = input * 4.19;
                    break;
                case Tordalio.enUnitConversion.kW_kcalh:
                    ret = input * 860;
                    break;
                case Tordalio.enUnitConversion.kcalh_kW:
                    ret = input / 860;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Erstelle Liste der gültigen Einheiten
        /// </summary>
        /// <returns>Dictionary-Liste der gültigen Einheiten</returns>
        public static Dictionary<enUnitConversion, string> UnitConvsList()
        {
            Dictionary<enUnitConversion, string> list = new Dictionary<enUnitConversion, string>();

            // The desktop build uses the ASCII arrow "-->" instead of "→", and only the exact
            // value "true" counts.
            string arrow = Environment.GetEnvironmentVariable("IsDesktopAppBuild") == "true" ? "-->" : "→";

            list.Add(enUnitConversion.Celsius_Fahrenh, " °C " + arrow + " °F ");
            list.Add(enUnitConversion.Fahrenh_Celsius, " °F " + arrow + " °C ");
            list.Add(enUnitConversion.bar_psi, " bar " + arrow + " psi ");
            list.Add(enUnitConversion.psi_bar, " psi " + arrow + " bar ");
            list.Add(enUnitConversion.Meter_Inch, " m " + arrow + " inch ");
            list.Add(enUnitConversion.Inch_Meter, " inch " + arrow + " m ");
            list.Add(enUnitConversion.kW_kBtuh, " kW " + arrow + " kBTU/h ");
            list.Add(enUnitConversion.kBtuh_kW, " kBTU/h " + arrow + " kW ");
            list.Add(enUnitConversion.kg_lb, " kg " + arrow + " lb ");
            list.Add(enUnitConversion.lb_kg, " lb " + arrow + " kg ");
            list.Add(enUnitConversion.Liter_floz, " l (dm³) " + arrow + " fl.oz ");
            list.Add(enUnitConversion.floz_Liter, " fl.oz " + arrow + " l (dm³) ");
            list.Add(enUnitConversion.m3h_cfm, " m³/h " + arrow + " cfm ");
            list.Add(enUnitConversion.cfm_m3h, " cfm " + arrow + " m³/h ");
            list.Add(enUnitConversion.m3h_cfh, " m³/h " + arrow + " cfh ");
            list.Add(enUnitConversion.cfh_m3h, " cfh " + arrow + " m³/h ");
            list.Add(enUnitConversion.kJ_kcal, " kJ " + arrow + " kcal ");
            list.Add(enUnitConversion.kcal_kJ, " kcal " + arrow + " kJ ");
            list.Add(enUnitConversion.kW_kcalh, " kW " + arrow + " kcal/h ");
            list.Add(enUnitConversion.kcalh_kW, " kcal/h " + arrow + " kW ");

            return list;
        }
    }
};
