/*
 * Feeds the unit converter dialog: GET returns localized texts and the list of conversions, and
 * POST converts one value. Both walk Converter.UnitConvsList(). Each entry's key name is sent as
 * an option Value, and ConvertUnit maps that same name back to the key, so the client must post a
 * Value it received from GET.
 */
using DRATAREN.CustomAttributes;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using Tordalio;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers;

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
        using var uiLogic = await _calculationService.GetUILogic();
        var user = uiLogic.Calculation.User; 
        
        // The three texts are looked up by token key in the language from the user's options.
        var unitConverterDto = new UnitConverterDto
        {
            Header = DataBase.Token("Einh_Titel", user.Options.Lang),
            ExtraText = DataBase.Token("Einh_Um", user.Options.Lang),
            ExtraNote = DataBase.Token("Dat_Gew", user.Options.Lang)
        };
        
        var unitOptions = new List<UnitsDto>();
        var unitConversionDataSet = Converter.UnitConvsList();
        foreach (var unitConversionData in unitConversionDataSet)
        {
            var unit = unitConversionData.Key.ToString();
            var name = unitConversionData.Value;

            unitOptions.Add(new UnitsDto()
            {
                Value = unit,
                Label = name
            });
        }
        unitConverterDto.UnitOptions = unitOptions;

        return unitConverterDto;
    }

    [HttpPost] 
    public double? ConvertUnit(ConvertUnitDto convertUnitDto)
    {
        // A body that binds to null yields a null result instead of an exception.
        if(convertUnitDto == null)
            return null;
        var convertUnitType = enUnitConversion.UmNil;
        var convertUnitDataSet = Converter.UnitConvsList();
        foreach (var convertUnitData in convertUnitDataSet)
        {
            // With no matching name the type stays UmNil, which is still passed to the conversion.
            if (convertUnitData.Key.ToString() == convertUnitDto.Value)
            {
                convertUnitType = convertUnitData.Key;
            }
        }

        var convertedValue = Converter.UnitConversion(convertUnitDto.From, convertUnitType);
        return convertedValue;
    }
}
