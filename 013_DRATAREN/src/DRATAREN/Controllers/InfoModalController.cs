/*
 * Answers the info modal's request for help content about a button of the current calculation.
 */
using DRATAREN.CustomAttributes;
using DRATAREN.IServices;
using Tordalio;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class InfoModalController : ControllerBase
{
    private readonly ICalculationService _calculationService;

    public InfoModalController(ICalculationService calculationService)
    {
        _calculationService = calculationService;
    }

    [HttpGet]
    [Route("GetInfo")]
    [AuthenticatedSession]
    public async Task<string> GetModalInfo(string buttonAction, string buttonType)
    {
        using var uiLogic = await _calculationService.GetUILogic();
        // buttonType is compared case-sensitively with the enum member name. A play button returns
        // tutorial video HTML keyed by buttonAction. Any other value, null included, first
        // resolves the action button name and then returns its help text.
        if (buttonType == UILogicButtonType.PlayButton.ToString())
        {
            return uiLogic.Calculation.GetTutorialVideoHtml(buttonAction);
        }

        var actionButtonName = _calculationService.GetActionButtonName(buttonAction, uiLogic);
        return uiLogic.Calculation.GetHelpInfoText(actionButtonName);
    }
}
