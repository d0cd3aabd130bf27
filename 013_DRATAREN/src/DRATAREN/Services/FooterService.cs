/*
 * Supplies two footer pieces for a user: a version history read from the info table and a fixed
 * licence and disclaimer text. GenerateVersionHistory queries rows whose class matches 'vers',
 * newest infoID first, and turns each row into an HTML heading plus a body text chosen by language
 * fallback. Any failure in it yields an empty list. GenerateDisclaimer needs no data access and
 * picks one of two hard-coded texts by the user's language. Both methods read only
 * user.Options.Lang from the user.
 */
using System;
using System.Collections.Generic;
using DRATAREN.DTOs;
using Tordalio;

namespace DRATAREN.Services
{
    public class FooterService : IServices.IFooterService
    {
        /// <summary>
        /// Returns a flat list of alternating entries, heading then body, so query row n lands at
        /// indexes 2n and 2n+1 and the count is always even. A failed query or any exception gives
        /// an empty list rather than a partial one.
        /// </summary>
        public List<string> GenerateVersionHistory(UserData user)
        {
            try
            {
                // The language enum's name is used as a column name, so the query reads DE, EN and
                // the user's own language column under the alias LNG. For an English user LNG and
                // EN hold the same text.
                String lng = user.Options.Lang.ToString();
                String SQL = " select infoID, DE, EN, " + lng + "  as LNG  from info  where class like 'vers'  order by infoID desc ";

                String tmp = "";
                String info = "";

                SqlDataBase sqlDB = new SqlDataBase();
                SqlDBResult sqlDBResult = sqlDB.SqlQuery(SQL);

                // When Success is false the block is skipped and control falls through to the
                // empty list at the end.
                if (sqlDBResult.Success)
                {
                    List<string> versionHistoryHeaderAndContent= new List<string>();

                    foreach (Dictionary<string, SqlDBResult.value> d in sqlDBResult.Data)
                    {
                        tmp = d["infoID"].s;

                        // The heading keeps infoID from its sixth character on. An infoID shorter
                        // than five characters makes Substring throw, and the catch then turns the
                        // whole history into an empty result.
                        info = "<h3><b>" + DataBase.Token("PARPRT_verstit", user.Options.Lang) + " " + tmp.Substring(5) + "</b></h3>";


                        // The body falls back from the user's language to English and then to
                        // German, skipping empty strings. German is used even if it is empty too.
                        if (d["LNG"].s != "")
                        {
                            tmp = d["LNG"].s;
                        }
                        else if (d["EN"].s != "")
                        {
                            tmp = d["EN"].s;
                        }
                        else
                        {
                            tmp = d["DE"].s;
                        }
                        // The header goes in before its body so callers can read the list in
                        // pairs.
                        versionHistoryHeaderAndContent.Add(info);
                        versionHistoryHeaderAndContent.Add(tmp);
                    }
                    return versionHistoryHeaderAndContent;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the stack trace.
                GlobalOptions.WriteLog("Versions.aspx.cs:GetVersionsHistory ", ex.Message);           
            }
            return new List<string>();
        }

        /// <summary>
        /// German users get the German licence and disclaimer, and every other language value falls
        /// through to the English text. New objects and lists are built on each call, so callers
        /// may change them without affecting later calls.
        /// </summary>
        public DisclaimerDto GenerateDisclaimer(UserData user)
        {
            if (user.Options.Lang == enLanguage.DE)
            {
                return new DisclaimerDto
                {
                    Heading1 = "TORDALIO Software - Lizenzabkommen",
                    DisclaimerContent1 = new List<string>
                    {
                        "Dieses Software-Lizenzabkommen ist eine rechtsgültige Vereinbarung zwischen Ihnen (als natürlicher oder juristischer Person) und der TORDALIO Kältetechnik GmbH (TORDALIO) zur Nutzung der TORDALIO Software. Durch Installation, Kopie oder Nutzung der TORDALIO Software stimmen Sie den Bedingungen dieses Lizenzabkommens zu. Die TORDALIO Software ist durch Urheberrechts-Gesetze und internationale Urheberrechts-Abkommen, sowie durch andere Gesetze und Abkommen zum Schutze geistigen Eigentums geschützt. Die TORDALIO Software wird lizenziert, nicht verkauft."
                    },
                    Heading2 = "Haftungsausschluss",
                    DisclaimerContent2 = new List<string>
                    {
                        "Diese TORDALIO Software ist nur als Hilfsmittel zu verstehen und ersetzt nicht das erforderliche Fachwissen und die Erfahrung bei der Auslegung von Kälte- und Klimaanlagen. Wir bemühen uns um ständige Pflege und Verbesserung der TORDALIO Software. Dennoch können wir weder garantieren noch gewährleisten, dass die TORDALIO Software frei von Fehlern ist.",
                        "Für die Verwendbarkeit der TORDALIO Software oder dessen Eignung zu einem bestimmten Zweck wird von TORDALIO keinerlei Haftung übernommen.",
                        "Jede Haftung für direkt oder indirekt verursachte Schäden oder Folgeschäden, die durch die Verwendung des Software Produkts entstehen könnten, ist ausgeschlossen. Ausgenommen hiervon ist die Haftung bei der Verletzung von Leben, Körper, Gesundheit oder bei grober Fahrlässigkeit und Vorsatz."
                    },
                    DisclaimerFooterContent = new List<string>
                    {
                        "Wenn Sie Fragen oder Anregungen haben, wenden Sie sich bitte an:",
                        "TORDALIO Kältetechnik GmbH",
                        "Musterplatz 1",
                        "D-00000 Musterstadt",
                        "Tel.: +49 (0)000 000-0",
                        "Fax: +49 (0)000 000-1",
                        "email: info@vendor.example"
                    }
                };
            }

            // Uses the same field layout as the German object: a heading with one licence
            // paragraph, a heading with three disclaimer paragraphs, and contact lines in
            // DisclaimerFooterContent.
            return new DisclaimerDto
            {
                Heading1 = "TORDALIO Software - Licence agreement",
                DisclaimerContent1 = new List<string>
                {
                    "This software licence agreement is a legally binding contract between you (a natural or legal person) and TORDALIO Kältetechnik GmbH (TORDALIO) concerning the use of the TORDALIO Software. By installing, copying or using the TORDALIO Software, you agree to the terms of this licence agreement. The TORDALIO Software is protected by copyright legislation and international copyright agreements, as well as by other laws and agreements on the protection of intellectual property. The TORDALIO Software is licensed, not sold."
                },
                Heading2 = "Disclaimer",
                DisclaimerContent2 = new List<string>
                {
                    "The TORDALIO Software is merely to be considered an auxiliary and is not a substitute for the necessary expertise and experience in the design of refrigeration and air conditioning systems. We strive to maintain and improve the TORDALIO Software continuously. Nevertheless, we can neither guarantee nor assure that the TORDALIO Software is free from defects.",
                    "TORDALIO accepts no liability of any kind for the usability of the TORDALIO Software or for its suitability for a given purpose.",
                    "All liability for direct or indirect damage or consequential damage that might be caused by the use of the software is excluded. This does not apply to liability for injuries to life, limb or health or instances of gross negligence or intent."
                },
                DisclaimerFooterContent = new List<string>
                {
                    "If you have any questions or suggestions, please contact:",
                    "TORDALIO Kältetechnik GmbH",
                    "Musterplatz 1"
                }
            };
        }
    }
}
