/*
 * Translates a user's stored options to and from a list of generic form fields. GetOptionsForUser
 * builds eleven OptionDto entries in a fixed order, each with an Id taken from nameof on the
 * matching user.Options member. It adds the version, culture and decimal separator, and for users
 * with a MyTordalioAzID, their permission flags. SetOptionsForUser takes such a list back,
 * dispatches on the same Id strings to write each value into user.Options, optionally copies
 * permission flags, and then persists everything. Keeping the Id strings equal on both sides is
 * what makes the round trip work.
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
    public class OptionsService : IOptionsService
    {
        /// <summary>
        /// Each select field carries its choices in SelectOptions and the current choice in Value,
        /// as a string that has to equal one choice's Value to match it.
        /// </summary>
        public OptionDataDto GetOptionsForUser(UserData user)
        {

            List<OptionDto> options = new List<OptionDto>();

            // The country list is fetched in the user's language, so each Label is a localized
            // name while each Value holds the culture string.
            var countryList = user.Options.GetCountryList(user.Options.Lang).Data.ToList();
            var countries = new List<DTOs.Option>();

            countryList.ForEach(country =>
            {
                countries.Add(new DTOs.Option { Label = country.Name, Value = country.Culture });
            });

            // The selected value is the country's culture, not its code, and the field's Id is
            // "Culture" although the stored setting is CountryCode. SetOptionsForUser maps the
            // culture back to a code.
            var countryForUser = countryList.FirstOrDefault(x => x.Code == user.Options.CountryCode).Culture;

            // Country option
            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_Country", user.Options.Lang),
                Value = countryForUser,
                Type = InputType.Select,
                SelectOptions = countries,
                Id = nameof(user.Options.Culture)
            });

            // Language option
            var langList = user.Options.GetLanguageList(user.Options.Lang).ToList();
            var languages = new List<DTOs.Option>();
            langList.ForEach(language =>
            {
                // Key is the value submitted back and Value the shown name; the setter turns the
                // key into a language with Converter.Lang.
                languages.Add(new DTOs.Option { Label = language.Value, Value = language.Key });
            });

            // The enum name of the current language, compared against the keys above.
            var langForUser = user.Options.Lang.ToString();

            options.Add(new OptionDto
            {
                Label = DataBase.Token("OPT_Language", user.Options.Lang),
                Value = langForUser,
                Type = InputType.Select,
                SelectOptions = languages,
                Id = nameof(user.Options.Lang)
            });

            // UnitSystem
            var unitSystems = new List<DTOs.Option>();
            // Every enUnitSystem member is offered with its enum name as both label and value,
            // which Enum.TryParse in the setter reads back.
            foreach (enUnitSystem unitSystem in Enum.GetValues(typeof(enUnitSystem)))
            {
                unitSystems.Add(new DTOs.Option { Label = unitSystem.ToString(), Value = unitSystem.ToString() });
            }
            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_Einh", user.Options.Lang),
                Value = user.Options.UnitSystem.ToString(),
                Type = InputType.Select,
                SelectOptions = unitSystems,
                Id = nameof(user.Options.UnitSystem)
            });

            // UserGroup
            var userGroups = new List<DTOs.Option>()
            {
                new DTOs.Option { Label = Enum.GetName(typeof(enUserGroup), enUserGroup.Standard), Value = Enum.GetName(typeof(enUserGroup), enUserGroup.Standard) },
            };

            // Standard is always offered, and BIM, OEM and ACP are added in that order only when
            // the matching Usergroup_ flag is true. The Value is the user's current group even if
            // it is not among the choices.
            if (user.Usergroup_BIM)
            {
                userGroups.Add(new DTOs.Option { Label = Enum.GetName(typeof(enUserGroup), enUserGroup.BIM), Value = Enum.GetName(typeof(enUserGroup), enUserGroup.BIM) });

            }
            if (user.Usergroup_OEM)
            {
                userGroups.Add(new DTOs.Option { Label = Enum.GetName(typeof(enUserGroup), enUserGroup.OEM), Value = Enum.GetName(typeof(enUserGroup), enUserGroup.OEM) });
            }
            if (user.Usergroup_ACP)
            {
                userGroups.Add(new DTOs.Option { Label = Enum.GetName(typeof(enUserGroup), enUserGroup.ACP), Value = Enum.GetName(typeof(enUserGroup), enUserGroup.ACP) });
            }

            options.Add(new OptionDto
            {
                Label = DataBase.Token("OPT_UserMode", user.Options.Lang),
                Value = user.Options.UserGroup.ToString(),
                Type = InputType.Select,
                SelectOptions = userGroups,
                Id = nameof(user.Options.UserGroup)
            });

            // OutputHeadline1
            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_Kz1", user.Options.Lang),
                Value = user.Options.OutputHeadLine1,
                Type = InputType.Text,
                Id = nameof(user.Options.OutputHeadLine1)
            });

            // OutputHeadline2 
            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_Kz2", user.Options.Lang),
                Value = user.Options.OutputHeadLine2,
                Type = InputType.Text,
                Id = nameof(user.Options.OutputHeadLine2)
            });

            // OutputHeadline3
            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_Kz3", user.Options.Lang),
                Value = user.Options.OutputHeadLine3,
                Type = InputType.Text,
                Id = nameof(user.Options.OutputHeadLine3)
            });

            // CalcWithHeatLoss
            options.Add(new OptionDto
            {
                Label = DataBase.Token("OPT_HeatLoss", user.Options.Lang),
                Value = user.Options.CalcWithHeatLoss.ToString(),
                Type = InputType.CheckBox,
                Id = nameof(user.Options.CalcWithHeatLoss)
            });

            // IncludeSubcooler
            options.Add(new OptionDto
            {
                Label = DataBase.Token("OPT_CoolCapInclExtSubcool", user.Options.Lang),
                Value = user.Options.IncludeSubcooler.ToString(),
                Type = InputType.CheckBox,
                Id = nameof(user.Options.IncludeSubcooler)
            });

            // DecimalCharMode
            var charModeOptions = new List<DTOs.Option>();

            // Each dictionary Key becomes the label and its Value the submitted value, in
            // dictionary enumeration order.
            var decimalCharMode = DictionaryConstants.DecimalCharModeDict;
            decimalCharMode.ToList().ForEach(charMode =>
            {
                charModeOptions.Add(new DTOs.Option { Label = charMode.Key, Value = charMode.Value });
            });

            // An unset mode is shown as "A", the same default the setter uses when the submitted
            // value is null.
            var decimalMode = string.IsNullOrEmpty(user.Options.DecimalCharMode) ? "A" : user.Options.DecimalCharMode;

            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_DecimalChar", user.Options.Lang),
                Value = decimalMode,
                Type = InputType.Select,
                SelectOptions = charModeOptions,
                Id = nameof(user.Options.DecimalCharMode)
            });

            // CSVSeparator
            var csvSeparatorOptions = new List<DTOs.Option>();

            var csvSeparatorMode = DictionaryConstants.CsvSeparatorDict;
            csvSeparatorMode.ToList().ForEach(separator =>
            {
                csvSeparatorOptions.Add(new DTOs.Option { Label = separator.Key, Value = separator.Value });
            });
            // Same pattern: an empty separator is shown as ";", matching the setter's default for
            // null.
            var csvSeparator = string.IsNullOrEmpty(user.Options.CSVSeparator) ? ";" : user.Options.CSVSeparator;
            options.Add(new OptionDto
            {
                Label = DataBase.Token("Opt_CSVSep", user.Options.Lang),
                Value = csvSeparator,
                Type = InputType.Select,
                SelectOptions = csvSeparatorOptions,
                Id = nameof(user.Options.CSVSeparator)
            });

            // Expected dto format (response)
            var version = $"v{GlobalOptions.ProjectVersion.Major}.{GlobalOptions.ProjectVersion.Minor}.{GlobalOptions.ProjectVersion.Build}.{GlobalOptions.ProjectVersion.Revision}";
            // The culture from user.Options.Culture drives both the reported culture name and the
            // decimal separator, so the two agree.
            var culture = DRATAREN.Utils.Helpers.GetCulture(user.Options.Culture);
            var DecimalSeparatorChar = user.Options.GetDecimalChar(culture);

            // The flags are copied from the user object itself, not from user.Options.
            var userPermissions = new UserPermissionsObjectDto
            {
                Usergroup_ACP = user.Usergroup_ACP,
                Usergroup_Admin = user.Usergroup_Admin,
                Usergroup_BIM = user.Usergroup_BIM,
                Usergroup_OEM = user.Usergroup_OEM,
                Usergroup_SQD = user.Usergroup_SQD,
                Usergroup_Warr = user.Usergroup_Warr,
                Usergroup_Tester = user.Usergroup_Tester
            };

            return new OptionDataDto
            {
                Options = options,
                Version = version,
                Culture = culture.Name,
                DecimalSeparatorChar = DecimalSeparatorChar,
                UserPermissions = string.IsNullOrEmpty(user.MyTordalioAzID) ? null : userPermissions
            };
        }

        /// <summary>
        /// Applies the submitted options to the given user in list order and returns the same
        /// instance after saving. Settings whose Id is absent from the list keep their values.
        /// </summary>
        public UserData SetOptionsForUser(UserData user, List<OptionDto> options, UserPermissionsObjectDto userPermissions)
        {
            // Set user options
            options.ForEach(option =>
            {
                // The case labels use nameof like the getter, so each one compares against the
                // bare member name, such as "Culture" or "Lang".
                switch (option.Id)
                {
                    case nameof(user.Options.Culture):
                        var countryList = user.Options.GetCountryList(user.Options.Lang).Data.ToList();
                        // Finds the country whose culture equals the submitted value and stores
                        // its code. The list is fetched in the current Lang, which an earlier Lang
                        // entry in the same call may already have changed.
                        user.Options.CountryCode = countryList.FirstOrDefault(x => x.Culture == option.Value).Code;
                        break;
                    case nameof(user.Options.Lang):
                        user.Options.Lang = Converter.Lang(option.Value);
                        break;
                    case nameof(user.Options.UnitSystem):
                        // This TryParse overload is case-sensitive and leaves the setting
                        // unchanged on failure. A numeric string also parses, giving the enum
                        // value with that number.
                        if (Enum.TryParse(option.Value, out enUnitSystem newUnitSystem))
                        {
                            user.Options.UnitSystem = newUnitSystem;
                        }
                        break;
                    case nameof(user.Options.UserGroup):
                        if (Enum.TryParse(option.Value, out enUserGroup newUserGroup))
                        {
                            user.Options.UserGroup = newUserGroup;
                        }
                        break;
                    case nameof(user.Options.OutputHeadLine1):
                        user.Options.OutputHeadLine1 = option.Value;
                        break;
                    case nameof(user.Options.OutputHeadLine2):
                        user.Options.OutputHeadLine2 = option.Value;
                        break;
                    case nameof(user.Options.OutputHeadLine3):
                        user.Options.OutputHeadLine3 = option.Value;
                        break;
                    // The getter sends bool.ToString(), "True" or "False", and Boolean.Parse
                    // accepts either casing, so the round trip holds. Null counts as false, but
                    // any other text throws FormatException out of ForEach, which leaves the
                    // earlier options applied and skips the save below.
                    case nameof(user.Options.CalcWithHeatLoss):
                        user.Options.CalcWithHeatLoss = Boolean.Parse(option.Value ?? "false");
                        break;
                    case nameof(user.Options.IncludeSubcooler):
                        user.Options.IncludeSubcooler = Boolean.Parse(option.Value ?? "false");
                        break;
                    case nameof(user.Options.DecimalCharMode):
                        // Null falls back to "A", but an empty string is stored as it is; the
                        // getter still shows "A" for it.
                        user.Options.DecimalCharMode = option.Value ?? "A";
                        break;
                    case nameof(user.Options.CSVSeparator):
                        user.Options.CSVSeparator = option.Value ?? ";";
                        break;
                    // Unknown Ids are skipped without error.
                    default:
                        break;
                }
            });

            // Overwrite user permissions, just for testing purposes or to take real user permissions from our API response to the database
            if (userPermissions != null)
            {
                // These flags are written into user.Options, while GetOptionsForUser reads them
                // from user directly. When userPermissions is null, no flag changes.
                user.Options.Usergroup_ACP = userPermissions.Usergroup_ACP;
                user.Options.Usergroup_Admin = userPermissions.Usergroup_Admin;
                user.Options.Usergroup_BIM = userPermissions.Usergroup_BIM;
                user.Options.Usergroup_OEM = userPermissions.Usergroup_OEM;
                user.Options.Usergroup_SQD = userPermissions.Usergroup_SQD;
                user.Options.Usergroup_Warr = userPermissions.Usergroup_Warr;
                user.Options.Usergroup_Tester = userPermissions.Usergroup_Tester;
            }

            // Runs once after all options and flags are set, so a single save covers the whole
            // list, and the headlines are refreshed after it.
            user.SaveUserSettings();
            user.SetUserHeadlines();

            return user;
        }
    }
}
