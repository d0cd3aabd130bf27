/*
 * Returns either tutorial-video HTML or help text for an info modal, depending on which kind of
 * button the client reports.
 */
using API.CustomAttributes;
using API.IServices;
using Tordalio;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers;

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
        using UILogicBase uiLogic = await _calculationService.GetUILogic();

        // buttonType is compared with the enum member's name, so the client must send the exact
        // text butTutorialVideo. Any other value, including null, takes the help-text branch.
        if (buttonType == Enum.GetName(typeof(UILogicButtonType), UILogicButtonType.butTutorialVideo))
        {
            return uiLogic.Calculation.GetTutorialVideoHtml(buttonAction);
        }
        else
        {
            // The raw action is first mapped to a button name through the loaded UI logic, and
            // that name is the key for the help text.
            string actionButtonName = _calculationService.GetActionButtonName(buttonAction, uiLogic);

            return uiLogic.Calculation.GetHelpInfoText(actionButtonName);
        }
    }
}
