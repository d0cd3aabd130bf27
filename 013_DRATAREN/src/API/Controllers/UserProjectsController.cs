/*
 * Manages a user's saved projects: listing, opening, saving, deleting, importing and exporting
 * them. Opening and importing write the user and the calculation input into the session under the
 * keys "User" and "CalcInput", which GetUserProjectData later reads back. Opening also builds a
 * new calculation from the project file and runs it through the calculation handler, then returns
 * the controls response. Listing and saving use the UI logic that the calculation service returns
 * for the current session.
 */
using API.CustomAttributes;
using API.DTOs;
using API.IServices;
using Tordalio;
using Calculation;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Globalization;

namespace API.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public class UserProjectsController : ControllerBase
    {
        private readonly ICalculationService _calculationService;
        private readonly ISessionService _sessionService;
        private readonly IProjectService _projectService;

        public UserProjectsController(
            ICalculationService calculationService, ISessionService sessionService,
            IProjectService projectService)
        {
            _calculationService = calculationService;
            _projectService = projectService;
            _sessionService = sessionService;
        }

        [HttpGet]
        [Route("UserProjects")]
        [AuthenticatedSession]
        public async Task<IActionResult> GetUserProjects()
        {
            // The UI logic is fetched outside the try, so a failure here is not turned into a 400
            // with the message.
            UILogicBase uiLogic = await _calculationService.GetUILogic();
            UserData userData = uiLogic.Calculation.User;
            try
            {
                GetListOfMyProjectsResult projectLists = _projectService.GetUserProjects(userData);
                List<UserProjectInformationDto> projectConfigurations = new();

                // A null list gives 200 with no body, while an empty list gives an empty JSON
                // array.
                if (null == projectLists)
                    return Ok();

                // Each listed project is fully loaded, one awaited LoadProject call at a time, so
                // the response time grows with the number of projects.
                foreach (GetListOfMyProjectsResult.datastruct project in projectLists.Data)
                {
                    var currentProject =
                        await _projectService.LoadProject(new ProjectBodyDto
                        {
                            ProjectId = project.value,
                            Options = userData.Options
                        });
                    // Projects that fail to load are left out of the result without any error.
                    if (null != currentProject)
                    {
                        var projectInformation = new ProjectInformationDto
                        {
                            Date = project.chgdate,
                            Text = project.text,
                            Value = project.value,
                            Module = currentProject.Input.ModulID.ToString()
                        };

                        var userPproject = new UserProjectInformationDto
                        {
                            Inputs = currentProject.Input,
                            Options = currentProject.Options,
                            ProjectInformation = projectInformation
                        };
                        projectConfigurations.Add(userPproject);
                    }
                }

                return Ok(projectConfigurations);
            }
            catch (Exception e)
            {
                // Any exception from listing or loading returns its message as the 400 body.
                return BadRequest(e.Message);
            }
        }

        [HttpGet]
        [Route("GetUserProjectData")]
        [AuthenticatedSession]
        public async Task<ProjectBodyDto> GetUserProjectData()
        {
            // "CalcInput" is the key written by OpenUserProject and ImportProject; the user's
            // options come from the separate "User" entry.
            var calcInput = await _sessionService.GetSessionDataAsync<CalculationInput>("CalcInput");
            var user = await _sessionService.GetUserFromSessionAsync();
            return new ProjectBodyDto { Inputs = calcInput, Options = user.Options };
        }

        [HttpPost]
        [Route("OpenUserProject")]
        [AuthenticatedSession]
        public async Task<IActionResult> OpenUserProject([FromBody] ProjectBodyDto projectBodyDto)
        {
            UserData user = await _sessionService.GetUserFromSessionAsync();
            try
            {
                TordalioProjectFile projectFile = await _projectService.LoadProject(projectBodyDto);

                CalculationBase newCalc;
                if (null != projectFile)
                {
                    // When the project file has no options, the user's current options are kept.
                    user.Options = projectFile.Options ?? user.Options;

                    // The clock ticks at the time of opening serve as the calculation id passed to
                    // CreateCalc.
                    var cid = DateTime.Now.Ticks;
                    newCalc = _calculationService.CreateCalc(
                        user,
                        projectFile.Input.ModulID,
                        cid
                    );
                    // intiliaztion...
                    newCalc.SetInputDataObject(projectFile.Input);
                }
                else
                    return NotFound();

                // Change events are subscribed before the input is stored and the handler runs.
                newCalc.UILogic.SubscribeToChangeEvents();
                //update session context
                await _sessionService.SetSessionDataAsync("User", user);
                await _sessionService.SetSessionDataAsync("CalcInput", newCalc.Input);
                // Removing "CalcOutput" clears any output stored for an earlier calculation, so no
                // stale output stays under that key next to the new input.
                await _sessionService.RemoveSessionDataAsync("CalcOutput");

                using UILogicBase uiLogic = newCalc.UILogic;
                CalculationHandlerDto calculationHandlerDto = await _calculationService.CalculationHandler(uiLogic);
                CalculationDto controlsResponse = await _calculationService.CreateControlsResponse(calculationHandlerDto);
                return Ok(controlsResponse);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpPost]
        [Route("SaveUserProject")]
        [AuthenticatedSession]
        public async Task<IActionResult> SaveUserProject([FromQuery] string projectTitle, [FromQuery] string clientDate, [FromBody] ProjectBodyDto projectBodyDto)
        {
            // An empty or missing title gives 400 before any session lookup.
            if (string.IsNullOrEmpty(projectTitle))
                return BadRequest();

            UILogicBase uiLogic = await _calculationService.GetUILogic();
            var userData = uiLogic.Calculation.User;
            // The title is written into the session calculation's input, which is the input saved
            // below unless the body supplies its own.
            uiLogic.Calculation.Input.Project_Title = projectTitle;

            // With RoundtripKind, a timestamp ending in "Z" is kept as UTC; a missing or
            // unparsable clientDate falls back to DateTime.UtcNow.
            bool status = DateTime.TryParse(clientDate, null, DateTimeStyles.RoundtripKind, out DateTime clientTime);
            // Options and inputs from the body take priority; each falls back on its own to the
            // session calculation's values when null.
            var options = projectBodyDto.Options ?? uiLogic.Calculation.Options;
            var inputs = projectBodyDto.Inputs ?? uiLogic.Calculation.Input;

            var saveProjectInformationDto = new SaveProjectInformationDto(options)
            {
                Inputs = inputs,                
                ProjectTitle = projectTitle,
                Date = status ? clientTime : DateTime.UtcNow,
                ModuleId = inputs.ModulID
            };
            ProjectResponseDto saveProjectResponse = await _projectService.SaveProject(
                userData, saveProjectInformationDto);

            if (saveProjectResponse.Success)
                return Ok(saveProjectResponse.UserProjectInformation);

            // The error text is the "PAR_error" token looked up for the calculation's language,
            // then ": " and the service's error.
            return BadRequest(DataBase.Token("PAR_error", uiLogic.Calculation.Options.Lang) + ": " + saveProjectResponse.Error);
        }

        [HttpDelete]
        [Route("DeleteUserProject")]
        [AuthenticatedSession]
        public async Task<IActionResult> DeleteUserProject(int? projectId)
        {
            // A missing or non-numeric projectId binds to null and gives 400.
            if (null == projectId)
                return BadRequest();

            UserData user = await _sessionService.GetUserFromSessionAsync();
            var response = await _projectService.Delete(user, projectId.Value);
            // The service returns an error text; a null or empty string means success, and
            // anything else is sent back as the 400 body.
            return string.IsNullOrEmpty(response) ? Ok() : BadRequest(response);
        }

        [HttpPost]
        [Route("ImportProject")]
        [AuthenticatedSession]
        public async Task<IActionResult> ImportProject()
        {
            // Only the first uploaded file is imported, and any further files are ignored.
            if (Request.Form.Files.Count == 0)
            {
                return BadRequest();
            }
            IFormFile file = Request.Form.Files[0];
            TordalioProjectFile result = _projectService.ImportProject(file);
            if (result is null)
            {
                return BadRequest();
            }

            UserData user = await _sessionService.GetUserFromSessionAsync();
            // The session user's options are replaced by the imported ones, and the imported input
            // becomes "CalcInput".
            user.Options = result.Options;
            await _sessionService.SetSessionDataAsync("User", user);
            await _sessionService.SetSessionDataAsync("CalcInput", result.Input);

            return Ok(result);
        }

        [HttpGet]
        [Route("ExportProject")]
        [AuthenticatedSession]
        public async Task<IActionResult> ExportProject(string projectName)
        {
            // Only a null name is rejected; an empty string is passed on to the service.
            if (null == projectName)
                return BadRequest();

            using UILogicBase uiLogic = await _calculationService.GetUILogic();
            return _projectService.ExportProject(uiLogic.Calculation, projectName);
        }
    }
}
