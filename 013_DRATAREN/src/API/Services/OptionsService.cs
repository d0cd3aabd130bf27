using API.DTOs;
using API.IServices;
using API.Utils;
using Tordalio;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Security.Cryptography;
using static Tordalio.CountryList;

namespace API.Services
{
    public class OptionsService : IOptionsService
    {
        /// <summary>
        /// Each Id emitted here must match a case in SetOptionsForUser so the submitted values
        /// round-trip.
        /// </summary>
        public OptionDataDto GetOptionsForUser(UserData user)
        {
            List<OptionDto> options = new List<OptionDto>();

            var allCountries = user.Options.GetCountryList(user.Options.Lang).Data.ToList();
            List<Option> countries = new List<Option>();
            // The select value is the country's Culture, not its Code; saving maps it back to the
            // first country with that culture.
            allCountries.ForEach(delegate (CountryData country)
            {
                countries.Add(new Option
                {
                    Label = country.Name,
                    Value = country.Culture,
                });
            });

            // The user's CountryCode must be in the list. With no match, FirstOrDefault yields
            // null and reading Culture throws a NullReferenceException.
            var culture = allCountries.FirstOrDefault(x => x.Code == user.Options.CountryCode).Culture;
            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_Country", user.Options.Lang),
                Value = culture,
                Type = InputType.Select,
                SelectOptions = countries,
                Id = "Culture"
            });

            var allLanguages = user.Options.GetLanguageList(user.Options.Lang).ToList();
            List<Option> languages = new List<Option>();
            // Key is the language code stored on save, Value is the display name in the user's
            // current language.
            allLanguages.ForEach(delegate (KeyValuePair<string, string> language)
            {
                languages.Add(new Option
                {
                    Label = language.Value,
                    Value = language.Key,
                });
            });

            // The enLanguage name is the selected value; Converter.Lang turns it back into the
            // enum on save.
            var lang = user.Options.Lang.ToString();
            options.Add(new OptionDto
            {
                Label = DataBase.Token("OPT_Language", user.Options.Lang),
                Value = lang,
                Type = InputType.Select,
                SelectOptions = languages,
                Id = "Lang"
            });

            List<Option> unitSystems = new List<Option>();
            // Every enUnitSystem member is offered, labelled with its raw enum name and not
            // localized.
            foreach (var type in Enum.GetValues(typeof(enUnitSystem)))
            {
                unitSystems.Add(new Option
                {
                    Label = type.ToString(),
                    Value = type.ToString(),
                });
            }
            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_Einh", user.Options.Lang),
                Value = user.Options.UnitSystem.ToString(),
                Type = InputType.Select,
                SelectOptions = unitSystems,
                Id = "UnitSystem"
            });

            // TORDALIO is always offered; the other groups appear only when the matching
            // permission flag is set. Values are enum names that the setter parses back.
            var userGroups = new List<Option>
            {
                new Option
                {
                    Label = enUserGroup.TORDALIO.ToString(),
                    Value = enUserGroup.TORDALIO.ToString()
                }
            };

            // The BIM permission unlocks the Fensara group.
            if (user.Usergroup_BIM)
            {
                userGroups.Add(
                    new Option
                    {
                        Label = enUserGroup.Fensara.ToString(),
                        Value = enUserGroup.Fensara.ToString()
                    });
            }

            if (user.Usergroup_OEM)
            {
                userGroups.Add(
                    new Option
                    {
                        Label = enUserGroup.OEM.ToString(),
                        Value = enUserGroup.OEM.ToString()
                    });
            }

            if (user.Usergroup_ACP)
            {
                userGroups.Add(
                    new Option
                    {
                        Label = enUserGroup.ACP.ToString(),
                        Value = enUserGroup.ACP.ToString()
                    });
            }

            options.Add(new OptionDto
            {
                Label = DataBase.Token("OPT_UserMode", user.Options.Lang),
                Value = user.Options.UserGroup.ToString(),
                Type = InputType.Select,
                SelectOptions = userGroups,
                Id = "UserGroup"
            });

            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_Kz1", user.Options.Lang),
                Value = user.Options.OutputHeadLine1,
                Type = InputType.Text,
                Id = "OutputHeadLine1"
            });

            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_Kz2", user.Options.Lang),
                Value = user.Options.OutputHeadLine2,
                Type = InputType.Text,
                Id = "OutputHeadLine2"
            });

            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_Kz3", user.Options.Lang),
                Value = user.Options.OutputHeadLine3,
                Type = InputType.Text,
                Id = "OutputHeadLine3"
            });

            // bool.ToString gives "True"/"False"; bool.Parse in the setter accepts these
            // regardless of case.
            options.Add(new OptionDto
            {
                Label = DataBase.Token("OPT_HeatLoss", user.Options.Lang),
                Value = user.Options.CalcWithHeatLoss.ToString(),
                Type = InputType.CheckBox,
                Id = "CalcWithHeatLoss"
            });

            options.Add(new OptionDto
            {
                Label = DataBase.Token("OPT_CoolCapInclExtSubcool", user.Options.Lang),
                Value = user.Options.IncludeSubcooler.ToString(),
                Type = InputType.CheckBox,
                Id = "IncludeSubcooler"
            });

            List<Option> charModeOptions = new List<Option>();
            var decimalCharMode = DictionaryConstants.DecimalCharModeDict;
            // The dictionary key is the shown label; the dictionary value is what gets stored.
            decimalCharMode.ToList().ForEach(delegate (KeyValuePair<string, string> charMode)
            {
                charModeOptions.Add(new Option
                {
                    Label = charMode.Key,
                    Value = charMode.Value,
                });
            });

            // A null or empty setting is shown as "A", the same default the setter applies for a
            // null value.
            var decimalCharModeValue = string.IsNullOrEmpty(user.Options.DecimalCharMode) ? "A" : user.Options.DecimalCharMode;

            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_DecimalChar", user.Options.Lang),
                Value = decimalCharModeValue,
                Type = InputType.Select,
                SelectOptions = charModeOptions,
                Id = "DecimalCharMode"
            });

            List<Option> csvSeparatorOptions = new List<Option>();
            var csvSeparator = DictionaryConstants.CsvSeparatorDict;
            csvSeparator.ToList().ForEach(delegate (KeyValuePair<string, string> separator)
            {
                csvSeparatorOptions.Add(new Option
                {
                    Label = separator.Key,
                    Value = separator.Value,
                });
            });

            // ";" mirrors the setter's default for a null value.
            var csvSeparatorValue = string.IsNullOrEmpty(user.Options.CSVSeparator) ? ";" : user.Options.CSVSeparator;

            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_CSVSep", user.Options.Lang),
                Value = csvSeparatorValue,
                Type = InputType.Select,
                SelectOptions = csvSeparatorOptions,
                Id = "CSVSeparator"
            });

            var version = $"v{GlobalOptions.ProjectVersion.Major}.{GlobalOptions.ProjectVersion.Minor}.{GlobalOptions.ProjectVersion.Build}.{GlobalOptions.ProjectVersion.Revision}";
            var culture_ = Helpers.GetCulture(user.Options.Culture);

            var userPermissions = new UserPermissionsObjectDto
            {
                Usergroup_ACP = user.Usergroup_ACP,
                Usergroup_Admin = user.Usergroup_Admin,
                Usergroup_BIM = user.Usergroup_BIM,
                Usergroup_OEM = user.Usergroup_OEM,
                Usergroup_SQD = user.Usergroup_SQD,
                Usergroup_Warr = user.Usergroup_Warr,
            };

            // Permissions are only sent for users with a MyTordalioAzID; otherwise the field is
            // null.
            var optionState = new OptionDataDto
            {
                Options = options,
                Version = version,
                Culture = culture_.Name,
                DecimalSeparatorChar = user.Options.GetDecimalChar(culture_),
                UserPermissions = string.IsNullOrEmpty(user.MyTordalioAzID) ? null : userPermissions
            };

            return optionState;
        }

        /// <summary>
        /// Applies options in list order, so a repeated Id is decided by its last occurrence, and
        /// unknown Ids are ignored. Mutates and returns the same user object.
        /// </summary>
        public UserData SetOptionsForUser(UserData user, List<OptionDto> options, UserPermissionsObjectDto? userPermissions)
        {
            options.ForEach(delegate (OptionDto option)
            {
                switch (option.Id)
                {
                    case "Culture":
                        List<CountryData> availableCountries = user.Options.GetCountryList(user.Options.Lang).Data.ToList();
                        // A culture matching no country gives null here and throws, which ends the
                        // update before anything is saved.
                        user.Options.CountryCode = availableCountries.FirstOrDefault(x => x.Culture == option.Value).Code;
                        break;
                    case "Lang":
                        user.Options.Lang = Converter.Lang(option.Value);
                        break;
                    case "UnitSystem":
                        // Unparseable values leave the setting unchanged. Enum.TryParse also
                        // accepts numeric strings, including ones outside the defined members.
                        if (Enum.TryParse<enUnitSystem>(option.Value, out enUnitSystem unitSystem)) user.Options.UnitSystem = unitSystem;
                        break;
                    case "UserGroup":
                        if (Enum.TryParse<enUserGroup>(option.Value, out enUserGroup userGroup)) user.Options.UserGroup = userGroup;
                        break;
                    case "OutputHeadLine1":
                        user.Options.OutputHeadLine1 = option.Value;
                        break;
                    case "OutputHeadLine2":
                        user.Options.OutputHeadLine2 = option.Value;
                        break;
                    case "OutputHeadLine3":
                        user.Options.OutputHeadLine3 = option.Value;
                        break;
                    case "CalcWithHeatLoss":
                        // Null counts as false. Any text other than true/false (case-insensitive)
                        // throws FormatException and stops the whole update.
                        user.Options.CalcWithHeatLoss = bool.Parse(option.Value ?? "false");
                        break;
                    case "IncludeSubcooler":
                        user.Options.IncludeSubcooler = bool.Parse(option.Value ?? "false");
                        break;
                    case "DecimalCharMode":
                        user.Options.DecimalCharMode = option.Value ?? "A";
                        break;
                    case "CSVSeparator":
                        user.Options.CSVSeparator = option.Value ?? ";";
                        break;
                    default:
                        break;
                }
            });

            // Permission flags are overwritten only when a permissions object is supplied; null
            // leaves them as they are.
            if (userPermissions != null)
            {
                user.Options.Usergroup_ACP = userPermissions.Usergroup_ACP;
                user.Options.Usergroup_Admin = userPermissions.Usergroup_Admin;
                user.Options.Usergroup_BIM = userPermissions.Usergroup_BIM;
                user.Options.Usergroup_OEM = userPermissions.Usergroup_OEM;
                user.Options.Usergroup_SQD = userPermissions.Usergroup_SQD;
                user.Options.UserGroup_Warr = userPermissions.Usergroup_Warr;
            }

            // Settings are persisted only after every option has been applied. If an exception is
            // thrown above, nothing is saved, but the in-memory user keeps the changes applied
            // before it.
            user.SaveUserSettings();
            user.SetUserHeadlines();

            return user;
        }
    }
}
