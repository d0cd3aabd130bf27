/*
 * Serves the saved-project endpoints for the current session: listing a user's projects, opening
 * one into a fresh calculation, reading one without changing state, and saving, deleting,
 * importing and exporting projects. Depending on the action, the user comes either from the
 * session service or from the calculation held by the calculation service's UI logic. The session
 * keys "User", "CalcInput" and "CalcOutput" are the shared state. OpenUserProject and
 * ImportProject overwrite User and CalcInput, OpenUserProject also removes CalcOutput, and
 * GetUserProjectData reads CalcInput back. Service results follow two conventions: null means
 * nothing was loaded, and a non-empty string is an error message.
 */
using DRATAREN.CustomAttributes;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using Tordalio;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace DRATAREN.Controllers
{
    /// <summary>
    /// calls the My projects component
    /// </summary>
    /// <seealso cref="ControllerBase" />
    [ApiController]
    [Route("api/v1/[controller]")]
    public class UserProjectsController : ControllerBase
    {

        private readonly ICalculationService _calculationService;
        private readonly ISessionService _sessionService;
        private readonly IProjectService _projectService;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserProjectsController"/> class.
        /// </summary>
        /// <param name="calculationService">The calculation service.</param>
        /// <param name="sessionService">The session service.</param>
        /// <param name="projectService"></param>
        public UserProjectsController(ICalculationService calculationService, ISessionService sessionService, IProjectService projectService)
        {
            _calculationService = calculationService;
            _projectService = projectService;
            _sessionService = sessionService;
        }

        /// <summary>
        /// Gets the user projects from the cookie.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("Information")]
        [AuthenticatedSession]
        public async Task<IActionResult> GetUserProjectsInformation()
        {
            // The UI logic is loaded before the try, so a failure there does not become the 400
            // below.
            var uiLogic = await _calculationService.GetUILogic();
            var user = uiLogic.Calculation.User;
            try
            {
                var list = _projectService.GetUserProjects(user);
                var userProjectsInformationDtos = new List<ProjectInformationDto>();

                // A null list is answered with 200 and an empty body rather than an empty array.
                if (list is null)
                {
                    return Ok();
                }

                // Only chgdate, text and value are copied for each entry; any exception while
                // listing or mapping becomes a 400 carrying its message.
                foreach (var item in list.Data)
                {
                    var userProjectInformationDto = new ProjectInformationDto
                    {
                        Date = item.chgdate,
                        Text = item.text,
                        Value = item.value,
                    };

                    userProjectsInformationDtos.Add(userProjectInformationDto);
                }

                return Ok(userProjectsInformationDtos);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Gets the user project data.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("GetUserProjectData")]
        [AuthenticatedSession]
        public async Task<ProjectBodyDto> GetUserProjectData()
        {
            // Input and options come from two separate session reads; CalcInput is whatever was
            // last stored under that key, for example by OpenUserProject or ImportProject.
            var calcInput = await _sessionService.GetSessionDataAsync<CalculationInput>("CalcInput");
            var user = await _sessionService.GetUserFromSessionAsync();

            var projectBodyDto = new ProjectBodyDto
            {
                Inputs = calcInput,
                Options = user.Options,
            };

            return projectBodyDto;
        }

        /// <summary>
        /// Read once when the type is first used. Only the exact value "true" enables desktop
        /// behaviour, so "True" or an unset variable leave it false, and later changes to the
        /// variable have no effect.
        /// </summary>
        private static readonly bool isDesktop = Environment.GetEnvironmentVariable("IsDesktopAppBuild") == "true";

        /// <summary>
        /// Opens the user project.
        /// </summary>
        /// <param name="projectBodyDto">The project body dto.</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OpenUserProject")]
        [AuthenticatedSession]
        public async Task<IActionResult> OpenUserProject([FromBody] ProjectBodyDto projectBodyDto)
        {
            // The user is loaded outside the try, so a session failure does not become a 400.
            var user = await _sessionService.GetUserFromSessionAsync();
            try
            {
                var projectFile = await _projectService.LoadProject(projectBodyDto);
                CalculationBase newCalc;
                if (projectFile != null)
                {
                    // Options saved with the project replace the user's current ones; when the
                    // file has none, the user keeps their own.
                    user.Options = projectFile.Options ?? user.Options;
                    var moduleID = projectFile.Input.ModulID;
                    // The new calculation is built for the module stored in the file and then
                    // receives the file's input.
                    newCalc = _calculationService.CreateCalc(user, moduleID, DateTime.Now.Ticks);
                    newCalc.SetInputDataObject(projectFile.Input);
                }
                else
                {
                    return NotFound();
                }

                if (isDesktop)
                {
                    // Change events are subscribed only in desktop builds.
                    newCalc.UILogic.SubscribeToChangeEvents();
                }

                // The session is written before calculating. If the calculation below throws and a
                // 400 is returned, the session already holds the opened project's user and input
                // and no CalcOutput.
                await _sessionService.SetSessionDataAsync("User", user);
                await _sessionService.SetSessionDataAsync("CalcInput", newCalc.Input);
                await _sessionService.RemoveSessionDataAsync("CalcOutput");

                // The UI logic is disposed as the method exits, after the controls response has
                // been built from it.
                using var uiLogic = newCalc.UILogic;
                var calculationHandlerDto = await _calculationService.CalculationHandler(uiLogic);
                var controlsResponse = await _calculationService.CreateControlsResponse(calculationHandlerDto);

                return Ok(controlsResponse);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }


        /// <summary>
        /// Gets a user project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        [HttpGet]
        [Route("{projectId}")]
        [AuthenticatedSession]
        public async Task<IActionResult> OpenUserProject(int projectId)
        {
            var uiLogic = await _calculationService.GetUILogic();
            var user = uiLogic.Calculation.User;
            try
            {
                // Unlike the POST overload, this GET overload only reads: it loads the project
                // with the current user's options, returns it and leaves the session unchanged.
                var projectFile = await _projectService.LoadProject(new ProjectBodyDto()
                {
                    ProjectId = projectId,
                    Options = user.Options,
                });

                if (projectFile == null)
                {
                    return NotFound();
                }

                // The module id is sent as a string next to the project id.
                var projectInformationDto = new ProjectInformationDto
                {
                    Value = projectId,
                    Module = projectFile.Input.ModulID.ToString()
                };
                var userProjectInformationDto = new UserProjectInformationDto
                {
                    Inputs = projectFile.Input,
                    Options = projectFile.Options,
                    ProjectInformation = projectInformationDto
                };
                return Ok(userProjectInformationDto);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Saves the user project.
        /// </summary>
        /// <param name="projectTitle">The project title.</param>
        /// <param name="clientDate">The client date of the calculation</param>
        /// <param name="projectBodyDto">The project body dto.</param>
        /// <returns></returns>
        [HttpPost]
        [Route("SaveUserProject")]
        [AuthenticatedSession]
        public async Task<IActionResult> SaveUserProject([FromQuery] string projectTitle, [FromQuery] string clientDate, [FromBody] ProjectBodyDto projectBodyDto)
        {
            // Only null or empty titles are rejected; a whitespace-only title is accepted.
            if (string.IsNullOrEmpty(projectTitle))
            {
                return BadRequest();
            }

            var uiLogic = await _calculationService.GetUILogic();
            var user = uiLogic.Calculation.User;
            // The title is also written into the live calculation's input, so it reaches the save
            // through that input whenever the body carries no Inputs.
            uiLogic.Calculation.Input.Project_Title = projectTitle;

            // RoundtripKind keeps the kind an ISO 8601 string states, so a trailing Z gives a UTC
            // value. A missing or unparseable date falls back to the server's UtcNow.
            var parseResult = DateTime.TryParse(clientDate, null, System.Globalization.DateTimeStyles.RoundtripKind, out var parsedClientDate);

            // Values from the body take precedence over the session calculation. Options and
            // Inputs each fall back independently, and ModuleId follows whichever input was
            // chosen.
            var projectOptions = projectBodyDto.Options ?? uiLogic.Calculation.Options;
            var projectInput = projectBodyDto.Inputs ?? uiLogic.Calculation.Input;

            var saveProjectInformationDto = new SaveProjectInformationDto(projectOptions)
            {
                Inputs = projectInput,
                ProjectTitle = projectTitle,
                Date = parseResult ? parsedClientDate : DateTime.UtcNow,
                ModuleId = projectInput.ModulID
            };

            var saveProjectResult = await _projectService.SaveProject(user, saveProjectInformationDto);
            if (!string.IsNullOrEmpty(saveProjectResult))// if there is an error
            {
                // The error text is prefixed with the "PAR_error" token in the calculation's
                // language.
                return BadRequest(DataBase.Token("PAR_error", uiLogic.Calculation.Options.Lang) + ": " + saveProjectResult);
            }
            else
            {
                return Ok();
            }
        }

        /// <summary>
        /// Deletes the user project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        [HttpDelete]
        [Route("DeleteUserProject")]
        [AuthenticatedSession]
        public async Task<IActionResult> DeleteUserProject(int? projectId)
        {
            // A missing projectId binds to null and is answered with 400 before any service call.
            if (!projectId.HasValue)
            {
                return BadRequest();
            }

            var user = await _sessionService.GetUserFromSessionAsync();

            // Delete returns a null or empty string on success and otherwise an error message,
            // which becomes the 400 body.
            var deleteProject = await _projectService.Delete(user, projectId.Value);

            if (string.IsNullOrEmpty(deleteProject)) // if no error
            {
                return Ok();
            }
            else
            {
                return BadRequest(deleteProject);
            }
        }

        /// <summary>
        /// Imports the user project.
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("ImportProject")]
        [AuthenticatedSession]
        public async Task<IActionResult> ImportProject()
        {
            // Only the first uploaded file is read; any further files are ignored.
            if (Request.Form.Files.Count == 0)
            {
                return BadRequest();
            }
            var fileFromClient = Request.Form.Files[0];
            // The service's import is synchronous, and a null result gives 400 before the session
            // is touched.
            var result = _projectService.ImportProject(fileFromClient);
            if (result == null)
            {
                return BadRequest();
            }

            var user = await _sessionService.GetUserFromSessionAsync();
            // The imported options replace the user's, and the imported input becomes CalcInput.
            // Unlike OpenUserProject, this neither removes CalcOutput nor builds a new
            // calculation.
            user.Options = result.Options;

            await _sessionService.SetSessionDataAsync("User", user);
            await _sessionService.SetSessionDataAsync("CalcInput", result.Input);
            return Ok(result);
        }

        /// <summary>
        /// Exports the user project.
        /// </summary>
        /// <param name="projectName"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("ExportProject")]
        [AuthenticatedSession]
        public async Task<IActionResult> ExportProject(string projectName)
        {
            // Only null is rejected; an empty name is passed on to the service.
            if (projectName == null)
            {
                return BadRequest();
            }

            // The UI logic is disposed as the method exits, after ExportProject has produced its
            // result from the calculation.
            using var uiLogic = await _calculationService.GetUILogic();

            return _projectService.ExportProject(uiLogic.Calculation, projectName);
        }
    }
}
