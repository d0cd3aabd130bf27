using API.DTOs;
using API.IServices;
using API.Utils;
using Tordalio;
using System;
using System.Collections.Generic;
using static Tordalio.CalculationBase;

namespace API.Services
{
    public class ModuleService : IModuleService
    {
        /// <summary>
        /// Builds the start-page module list in a fixed display order, with labels localized into
        /// the user's language.
        /// </summary>
        public ModulesDto GetModules(UserData user)
        {
            enLanguage lng = user.Options.Lang;

            // Each Name is an exact enModulID name. It is reused below to build the image file
            // name and is parsed back to look up FullName, so it must stay an enum name.
            List<ModuleDto> moduleList = new List<ModuleDto>()
            {
                new ModuleDto
                {
                    Name = enModulID.CalcHalfHermetic.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("Technology_ReciprocatingCompressor", lng),
                        DataBase.Token("Design_SemiHermetic", lng)
                    }
                },
                new ModuleDto
                {
                    Name = enModulID.CalcHalfHermetic2Stage.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("Technology_ReciprocatingCompressor", lng),
                        DataBase.Token("Design_SemiHermetic2Stage", lng)
                    }
                },
                new ModuleDto
                {
                    Name = enModulID.CalcOpen.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("Technology_ReciprocatingCompressor", lng),
                        DataBase.Token("Design_OpenDrive", lng)
                    }
                },
                new ModuleDto
                {
                    Name = enModulID.CalcOpenCO2.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("Technology_ReciprocatingCompressor", lng),
                        DataBase.Token("Design_OpenDriveTransport", lng)
                    }
                },
                new ModuleDto
                {
                    Name = enModulID.CalcScrew.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("Technology_ScrewCompressor", lng),
                        DataBase.Token("Design_SemiHermetic", lng)
                    }
                },
                new ModuleDto
                {
                    Name = enModulID.CalcScrewOpen.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("Technology_ScrewCompressor", lng),
                        DataBase.Token("Design_OpenDrive", lng)
                    }
                },
                new ModuleDto
                {
                    Name = enModulID.CalcScrewCompact.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("Technology_ScrewCompressor", lng),
                        DataBase.Token("Design_Compact", lng)
                    }
                },
                new ModuleDto
                {
                    Name = enModulID.CalcScrollHermetic.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("Technology_ScrollCompressor", lng),
                        DataBase.Token("Design_Hermetic", lng)
                    }
                },
                new ModuleDto
                {
                    Name = enModulID.CalcCondensingUnit.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("Technology_CondensingUnit", lng)
                    }
                },
                new ModuleDto
                {
                    Name = enModulID.CalcCondensingUnit2Stage.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("Technology_CondensingUnit", lng),
                        DataBase.Token("Design_2Stage", lng)
                    }
                },
                new ModuleDto
                {
                    Name = enModulID.CalcWaterCooledCondenser.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("Technology_WaterCooledCondenser", lng)
                    }
                },
                new ModuleDto
                {
                    Name = enModulID.CalcEvaporator.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("Technology_ST_Evaporator", lng)
                    }
                },
                new ModuleDto
                {
                    Name = enModulID.CalcCO2System.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("Technology_CO2System", lng)
                    }
                },
            };

            // ACP is added only when the build includes it (static flag) and this user has it
            // enabled. It comes after the calculation modules and before the report entry.
            if (UserData.IncludesACP && user.EnableACP)
            {
                //ACP last element
                moduleList.Add(
                    new ModuleDto
                    {
                        Name = enModulID.CalcACP.ToString(),
                        Label = new List<string>()
                    {
                        DataBase.Token("Technology_ACP", lng)
                    }
                    });
            }

            // Only DE gets the German report link; every other language gets the English one.
            var link = lng == enLanguage.DE ? @"https://www.report-de.example/" : @"https://www.report-en.example/";
            // The report entry is always appended last and is the only entry that sets Link.
            moduleList.Add(
                new ModuleDto
                {
                    Name = enModulID.RefrigeatReport.ToString(),
                    Label = new List<string>()
                    {
                        DataBase.Token("RefrReport", lng),
                    },
                    Link = link
                });

            var url = UrlHelper.BaseUrl + "img/moduleImages";
            var modules = CalculationBase.GetListOfCalcModules(user);
            foreach (var module in moduleList)
            {
                // Image names are lowercased, e.g. CalcScrew gives url + "/start_calcscrew.png",
                // so the image files must use lowercase names.
                module.Url = url + "/start_" + module.Name?.ToLower() + ".png";
                // FullName stays at its default when the name does not parse as enModulID or the
                // id is absent from the module dictionary.
                if (Enum.TryParse<enModulID>(module.Name, out enModulID myModuleID)) module.FullName = modules.GetValueOrDefault(myModuleID);
            }


            var response = new ModulesDto
            {
                ModuleList = moduleList,
                ModuleSelectionLabel = DataBase.Token("GLOB_ModuleSelection", lng)
            };

            return response;
        }
    }
}
