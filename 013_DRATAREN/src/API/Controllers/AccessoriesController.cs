/*
 * Serves the accessory panel for the current session's calculation. The GET action can toggle
 * accessory mode, then resets the accessory defaults. The PUT action merges a client change into
 * the session's cached updates. Both actions load the calculation through the calculation service,
 * build a fresh DTO from it with the accessory service, apply the session's pending updates, and
 * persist it with SaveCalcIOAsync before returning.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using API.CustomAttributes;
using API.DTOs;
using API.IServices;
using API.Services;
using Tordalio;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public class AccessoriesController : ControllerBase
    {
        private readonly ICalculationService _calculationService;
        private readonly IAccessoryService _accessoryService;
        private readonly ISessionService _sessionService;

        public AccessoriesController(ICalculationService calculationService, IAccessoryService accessoryService, ISessionService sessionService)
        {
            _calculationService = calculationService;
            _accessoryService = accessoryService;
            _sessionService = sessionService;
        }

        [HttpGet]
        [AuthenticatedSession]
        public async Task<AccessoryInputsDto?> GetAccessories(bool shouldToggle = false)
        {
            // The using declaration disposes the UI logic at method exit, which is after the
            // calculation has been saved.
            using var uiLogic = await _calculationService.GetUILogic();
            var calc = uiLogic.Calculation;

            // A toggle also moves the view to the graph tab, whichever way the mode flips.
            if (shouldToggle)
            {
                calc.Input.ModeACC = !calc.Input.ModeACC;
                calc.Input.CurrTabView = enTabView.Tab_Graph;
            }

            calc.Input.Acc_CapaVol = true;
            
            // Accessory capacity is seeded from the first result's capacity when any result
            // exists; with an empty result list it falls back to the fixed value 10.
            if (calc.Output.CalcResList.Count > 0)
            {
                calc.Input.Acc_Capa = calc.Output.CalcResList[0].Capacity;
            }
            else
            {
                calc.Input.Acc_Capa = 10;
            }

            calc.Input.Acc_Vol = 100;

            // A DTO is returned only in accessory mode. Otherwise the result matrix is recomputed
            // and saved, and null is returned, so the response has no body.
            if (calc.Input.ModeACC)
            {
                var updates = await _sessionService.GetAccessoryUpdatesAsync();
                var updatedAccessoriesDto = await _accessoryService.GenerateAccessoryInputsDto(calc);
                // The cached updates are applied on top of the freshly generated DTO, so values
                // changed earlier in the session survive the reset above.
                var updatedAccessories = await _accessoryService.UpdateAccessoryInput(calc, updatedAccessoriesDto, updates);
                await _sessionService.SaveCalcIOAsync(calc);
                return updatedAccessories;
            }
            calc.GetResultMatrix();
            await _sessionService.SaveCalcIOAsync(calc);

            return null;
        }

        [HttpPut]
        [AuthenticatedSession]
        public async Task<AccessoryInputsDto?> UpdateAccessory(UpdatedAccessoryInputDto updatedAccessoryInputDto)
        {
            using var uiLogic = await _calculationService.GetUILogic();
            var calc = uiLogic.Calculation;
            
            // The incoming change is merged with the session's cached updates, and the merged set
            // is what gets applied below.
            var updates = await _sessionService.MergeCachedUpdatesAsync(updatedAccessoryInputDto, true);
            var updatedAccessoriesDto = await _accessoryService.GenerateAccessoryInputsDto(calc);

            var updatedAccessories = await _accessoryService.UpdateAccessoryInput(calc, updatedAccessoriesDto, updates);
            await _sessionService.SaveCalcIOAsync(calc);

            return updatedAccessories;
        }
    }
}
