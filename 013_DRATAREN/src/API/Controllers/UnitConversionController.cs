/*
 * Provides the unit converter's texts and its list of conversions, and converts a value with the
 * conversion the client picked. Each option's Value is an enum member name, and ConvertUnit maps a
 * posted name back to the enum by comparing names.
 */
using API.CustomAttributes;
using API.DTOs;
using API.IServices;
using Tordalio;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class UnitConversionController : ControllerBase
{
    private readonly ICalculationService _calculationService;

    public UnitConversionController(ICalculationService calculationService)
    {
        _calculationService = calculationService;
    }

    [HttpGet]
    [AuthenticatedSession]
    public async Task<UnitConverterDto> GetUnitConversionData()
    {
        using UILogicBase uiLogic = await _calculationService.GetUILogic();
        
        UserData user = uiLogic.Calculation.User;

        // The header and note texts are looked up by token in the language set in the calculation
        // user's options.
        var unitConverterDto = new UnitConverterDto()
        {
            Header = DataBase.Token("Einh_Titel", user.Options.Lang),
            ExtraText = DataBase.Token("Einh_Um", user.Options.Lang),
            ExtraNote = DataBase.Token("Dat_Gew", user.Options.Lang),
        };
        var unitOptions = new List<UnitsDto>();

        Dictionary<enUnitConversion, string> unitConversionList = Converter.UnitConvsList();
        
        foreach (KeyValuePair<enUnitConversion, string> unitConvs in unitConversionList)
        {
            // The enum name becomes the option value that the client later posts back to
            // ConvertUnit.
            string value = unitConvs.Key.ToString();
            string label = unitConvs.Value;
            
            unitOptions.Add(new UnitsDto()
            {
                Value = value,
                Label = label
            });
        }
        
        unitConverterDto.UnitOptions = unitOptions;

        return unitConverterDto;
    }

    [HttpPost]
    public double? ConvertUnit(ConvertUnitDto? convertUnitDto)
    {
        // A missing body returns null instead of a converted number.
        if (convertUnitDto == null)
        {
            return null;
        }
        
        // Stays 0 when no name matches, so an unknown Value converts with the enum's zero value.
        enUnitConversion parseUnit = 0;
        
        Dictionary<enUnitConversion, string> unitConversionList = Converter.UnitConvsList();
        foreach (var unitConvs in unitConversionList)
        {
            // Enum names are unique, so at most one key can match.
            if (unitConvs.Key.ToString() == convertUnitDto.Value)
            {
                parseUnit = unitConvs.Key;
            }
        }
        
        double calculationResult = Converter.UnitConversion(convertUnitDto.From, parseUnit);

        return calculationResult;
    }
}
