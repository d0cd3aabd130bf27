/*
 * Exposes two session-guarded endpoints under api/v1/Accessories that work on the calculation
 * loaded by the calculation service. The GET sets the accessory capacity and volume inputs and can
 * flip accessory mode. In accessory mode it builds and updates the accessory input data; otherwise
 * it recomputes the result matrix. The PUT merges a client change into the cached updates and
 * rebuilds the accessory inputs. Both save the calculation through the session service before
 * returning, and dispose the UI logic object when the method ends.
 */
using DRATAREN.CustomAttributes;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers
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
        public async Task<AccessoryInputsDto> GetAccessories(bool shouldToggle = false)
        {
            using var uiLogic = await _calculationService.GetUILogic();
            var calc = uiLogic.Calculation;

            // Toggling accessory mode also moves the current tab view to RES.
            if (shouldToggle)
            {
                calc.Input.ModeACC = !calc.Input.ModeACC;
                calc.Input.CurrTabView = Tordalio.enTabView.RES;
            }

            calc.Input.Acc_CapaVol = true;

            // Capacity comes from the first calculated result; with an empty result list it falls
            // back to 10. Volume is set to 100 in both cases.
            if (calc.Output.CalcResList.Count > 0)
            {
                calc.Input.Acc_Capa = calc.Output.CalcResList[0].Capacity;
            }
            else
            {
                calc.Input.Acc_Capa = 10;
            }
            calc.Input.Acc_Vol = 100;
            
            if (calc.Input.ModeACC)
            {
                // Cached updates and freshly generated inputs must both exist before
                // UpdateAccessoryInput applies one to the other, and saving afterwards keeps the
                // changes to calc in the session.
                var updates = await _sessionService.GetAccessoryUpdatesAsync();
                var accInputs = await _accessoryService.GenerateAccessoryInputsDto(calc);
                var updatedAccessories = await _accessoryService.UpdateAccessoryInput(calc, accInputs, updates);
                await _sessionService.SaveCalcIOAsync(calc);
                return updatedAccessories;
            }
            else
            {
                // With accessory mode off, the result matrix is rebuilt and saved, and the
                // response body is null.
                calc.GetResultMatrix();
                await _sessionService.SaveCalcIOAsync(calc);
                return null;
            }
        }

        [HttpPut]
        [AuthenticatedSession]
        public async Task<AccessoryInputsDto> UpdateAccessory(UpdatedAccessoryInputDto updatedAccessoryInputDto)
        {
            using var uiLogic = await _calculationService.GetUILogic();
            var calc = uiLogic.Calculation;

            // The incoming change is merged with earlier cached updates, so the full set is
            // applied to inputs regenerated from the current calculation.
            var updates = await _sessionService.MergeCachedUpdatesAsync(updatedAccessoryInputDto, true);
            var accInputs = await _accessoryService.GenerateAccessoryInputsDto(calc);
            var updatedAccessories = await _accessoryService.UpdateAccessoryInput(calc, accInputs, updates);
            await _sessionService.SaveCalcIOAsync(calc);

            return updatedAccessories;
        }
    }
}
