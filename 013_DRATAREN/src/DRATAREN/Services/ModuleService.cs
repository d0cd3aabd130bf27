/*
 * Assembles the module selection for a user: a fixed list of calculation and link tiles, entries
 * gated by user flags, and a reference report tile appended last. Labels come from DataBase.Token
 * lookups in the user's language. External links switch between German and other-language
 * addresses. After the list is built, one pass derives each tile's image URL and full name from
 * its enum name, and then the HELICOM tile's image is overridden. The result pairs the list with a
 * localized selection heading.
 */
using DRATAREN.DTOs;
using DRATAREN.IServices;
using DRATAREN.Utils;
using Tordalio;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATAREN.Services
{
    public class ModuleService : IModuleService
    {
        public ModulesDto GetModules(UserData user)
        {
            var lang = user.Options.Lang;
            // Each Name is an enModulID member name. Later steps parse it back with Enum.TryParse
            // and lowercase it for the image file, so it must stay equal to an enum member. Label
            // holds the technology token, followed by a design token where one applies.
            List<ModuleDto> moduleList = new List<ModuleDto>
            {
                // Reciprocating Compressor
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.VELVORA), Label = new List<string> {DataBase.Token("Technology_ReciprocatingCompressor", lang), DataBase.Token("Design_SemiHermetic", lang)} },
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.SHK), Label = new List<string> {DataBase.Token("Technology_ReciprocatingCompressor", lang), DataBase.Token("Design_SemiHermetic2Stage", lang)} },
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.OHK), Label = new List<string> {DataBase.Token("Technology_ReciprocatingCompressor", lang), DataBase.Token("Design_OpenDrive", lang)} },
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.OHF), Label = new List<string> {DataBase.Token("Technology_ReciprocatingCompressor", lang), DataBase.Token("Design_OpenDriveTransport", lang)} },
                // Screw Compressor
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.HS), Label = new List<string> {DataBase.Token("Technology_ScrewCompressor", lang), DataBase.Token("Design_SemiHermetic", lang)} },
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.OS), Label = new List<string> {DataBase.Token("Technology_ScrewCompressor", lang), DataBase.Token("Design_OpenDrive", lang)} },
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.CS), Label = new List<string> {DataBase.Token("Technology_ScrewCompressor", lang), DataBase.Token("Design_Compact", lang)} },
                // Scroll Compressor
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.ESC), Label = new List<string> {DataBase.Token("Technology_ScrollCompressor", lang), DataBase.Token("Design_Hermetic", lang)} },
                // CondensingUnit
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.LH), Label = new List<string> {DataBase.Token("Technology_CondensingUnit", lang)} },
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.LSH), Label = new List<string> {DataBase.Token("Technology_CondensingUnit", lang), DataBase.Token("Design_2Stage", lang)} },
                // WaterCondenser
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.WV), Label = new List<string> {DataBase.Token("Technology_WaterCooledCondenser", lang)} },
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.SQD), Label = new List<string> {DataBase.Token("Technology_ST_Evaporator", lang)} },
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.CO2), Label = new List<string> {DataBase.Token("Technology_CO2System", lang)} },
                // Link
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.SMARTUBE), Label = new List<string> {DataBase.Token("modtitle_HEX_SmarTube", lang)}, Link = lang == Tordalio.enLanguage.DE ? "https://www.vendor.example/de/tools/software/smartube.jsp" : "https://www.vendor.example/en/tools/software/smartube.jsp" },
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.AWA), Label = new List<string> {DataBase.Token("modtitle_AWA", lang)}, Link = lang == Tordalio.enLanguage.DE ? "https://products.awa-armaturenwerk.de/?lg=de" : "https://products.awa-armaturenwerk.de/?lg=en" },
                new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.CO2GasCooler), Label = new List<string> {DataBase.Token("modtitle_CO2GasCooler", lang)}, Link = $"https://tools.vendor.example/gascooler-tool/"}
            };

            // ACP-specific modules (only if user has ACP access)
            if (UserData.IncludesACP && user.EnableACP)
            {
                // Needs both the static IncludesACP switch and the per-user EnableACP flag; if
                // either is false the tile is left out.
                moduleList.Add(new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.ACP), Label = new List<string> {DataBase.Token("Technology_ACP", lang)} });
            }

            // Check for Helicom
            if (user.EnableTester)
            {
                // Added only when EnableTester is set; its Url is replaced after the loop below.
                moduleList.Add(new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.HELICOM), Label = new List<string> {DataBase.Token("Technology_ScrewCompressor", lang), DataBase.Token("Design_Helicom", lang, "Helicom")} });
            }

            // Reference Report
            string refrReportLink = lang == enLanguage.DE 
                ? $"https://www.refrigerantreport-de.example/" 
                : $"https://www.refrigerantreport.example/";

            // Added after the optional tiles, so it is always the final entry.
            moduleList.Add(new() { Name = Enum.GetName(typeof(Tordalio.enModulID), enModulID.REPORT), Label = new List<string> {DataBase.Token("RefrReport", lang)}, Link = refrReportLink });

            // For the Helicom module, we want to change to a screw image
            string prefix = UrlHelper.BaseUrl + $"img/moduleImages";
            // Maps module ids to full names; a tile with no entry gets the default value as
            // FullName.
            var calcModules = CalculationBase.GetListOfCalcModules(user);

            foreach (var module in moduleList)
            {
                // Example: Name "VELVORA" gives "{BaseUrl}img/moduleImages/start_velvora.png". A
                // null Name would give "start_.png".
                module.Url = $"{prefix}/start_{module.Name?.ToLower()}.png";
                // Link tiles go through the same lookup. FullName is assigned whenever the name
                // parses, even if that value is only the default.
                if (Enum.TryParse(module.Name, out enModulID moduleType))
                {
                    module.FullName = calcModules.GetValueOrDefault(moduleType);
                }
            }

            // This runs after the loop because the loop assigns every Url. Doing it earlier would
            // let the loop replace the override with start_helicom.png.
            var helicomModule = moduleList.FirstOrDefault(m => m.Name == enModulID.HELICOM.ToString());

            if (helicomModule != null)
            {
                // HELICOM reuses the CS image, start_cs.png.
                helicomModule.Url = $"{prefix}/start_cs.png";
            }

            return new ModulesDto
            {
                ModuleList = moduleList,
                ModuleSelectionLabel = DataBase.Token("GLOB_ModuleSelection", lang)
            };
        }
    }
}
