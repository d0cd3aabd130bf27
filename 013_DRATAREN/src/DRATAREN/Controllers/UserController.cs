/*
 * Exposes the v1 user API: permission management for the session user, version lookup and update,
 * desktop-app usage logging, Access database upload with an Azure DevOps pipeline trigger,
 * pipeline status, OpenID Connect login with token refresh and logout, and feedback. Most actions
 * first load the current user through the session service, then delegate to that user object or to
 * the user service, and turn a boolean or error result into 200, 400 or 500. The constructor reads
 * the API base URL and both pipeline ids from configuration once, and every later request reuses
 * them. SendDesktopAppLogs posts through the REST client to this controller's own
 * LogDesktopAppUpdate, so the two must agree on the URL, the body shape and the Guid reply.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authentication;
using System.Security.Claims;
using System.Security.Principal;
using Swashbuckle.AspNetCore.Filters;
using Tordalio;
using Microsoft.Extensions.Hosting;
using DRATAREN.CustomAttributes;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.TeamFoundation.Build.WebApi;
// <CUSTOM_USING for: UserController.cs>
using Microsoft.Extensions.Configuration;
// </CUSTOM_USING for: UserController.cs>

namespace DRATAREN.Controllers
{
    /// <summary>
    /// Controls user's actions.
    /// </summary>
    /// <seealso cref="Controller" />
    [ApiController]
    [Route("api/v1/[controller]")]
    public class UserController : ControllerBase
    {
        private readonly IUserService _userService;
        private readonly IBlobService _blobService;
        private readonly ISessionService _sessionService;
        private readonly IHostApplicationLifetime _applicationLifetime;
        private readonly IRestClient _httpClient;
        private readonly IUserPermissionsService _userPermissionsService;
        private readonly TelemetryClient _telemetryClient;
        /// <summary>
        /// Prefix for calls this controller makes back to the API; it is taken from
        /// Environments:ApiBaseUrl.
        /// </summary>
        private readonly string _apiBaseUrl;
        private readonly int _updateDatabasePipelineId;
        private readonly int _releasePipelineId;
        private readonly IConfigurationSection _keycloakOptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserController"/> class.
        /// </summary>
        /// <param name="userService">The user service.</param>
        /// <param name="blobService">The blob service.</param>
        /// <param name="sessionService">The session service.</param>
        /// <param name="userPermissionsService">The user permissions service.</param>
        /// <param name="applicationLifetime"></param>
        /// <param name="httpClient"></param>
        /// <param name="configuration"></param>
        public UserController(IUserService userService, IBlobService blobService, ISessionService sessionService, IUserPermissionsService userPermissionsService, IHostApplicationLifetime applicationLifetime, IRestClient httpClient, IConfiguration configuration, TelemetryClient telemetryClient)
        {
            _userService = userService;
            _blobService = blobService;
            _sessionService = sessionService;
            _applicationLifetime = applicationLifetime;
            _userPermissionsService = userPermissionsService;
            _httpClient = httpClient;
            _telemetryClient = telemetryClient;

            // GetSection returns an empty section rather than null for a missing key, so this
            // chain does not throw; Value is simply null when Environments:ApiBaseUrl is absent.
            _apiBaseUrl = configuration.GetSection("Environments").GetSection("ApiBaseUrl").Value;
            // The TryParse result is discarded, so a missing or non-numeric setting such as "abc"
            // leaves the id at 0 instead of throwing, and the pipeline calls later receive 0.
            _ = int.TryParse(configuration.GetSection("AzureDevops").GetSection("UpdateDatabasePipelineId").Value, out _updateDatabasePipelineId);
            _ = int.TryParse(configuration.GetSection("AzureDevops").GetSection("ReleasePipelineId").Value, out _releasePipelineId);

            _keycloakOptions = configuration.GetSection("Keycloak");
        }

        /// <summary>
        /// Gets all users.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">session</exception>
        [HttpGet]
        [Route("GetUsers")]
        [Admin]
        [AuthenticatedSession]
        public async Task<UserData.UserDto> GetUsers()
        {
            // The permission list is read from the session user object and paired with the static
            // permission list on UserData.
            var userDefault = await _sessionService.GetUserFromSessionAsync();
            var userDto = new UserData.UserDto
            {
                UsersPermDetails = userDefault.ReadUserPermList(),
                UserPermissions = UserData.UserPermissions
            };

            return userDto;
        }
        /// <summary>
        /// Adds the user permissions.
        /// </summary>
        /// <param name="userPermDto">The user perm dto.</param>
        /// <returns></returns>
        [HttpPost]
        [Route("AddUserPermissions")]
        [Admin]
        [AuthenticatedSession]
        public async Task<IActionResult> AddUserPermissions(UserData.UserPermDto userPermDto)
        {
            var user = await _sessionService.GetUserFromSessionAsync();
            // The user object reports the outcome as a boolean; false maps to a bare 400 with no
            // reason in the body, and update and delete below follow the same pattern.
            var recordInserted = user.AddUserPermissions(userPermDto);

            if (recordInserted)
            {
                return Ok();
            }
            else
            {
                return BadRequest();
            }
        }
        /// <summary>
        /// Updates the user permissions.
        /// </summary>
        /// <param name="userPermDto">The user perm dto.</param>
        /// <returns></returns>
        [HttpPut]
        [Route("UpdateUserPermissions")]
        [Admin]
        [AuthenticatedSession]
        public async Task<IActionResult> UpdateUserPermissions(UserData.UserPermDto userPermDto)
        {
            var user = await _sessionService.GetUserFromSessionAsync();
            var recordUpdated = user.UpdateUserPermissions(userPermDto);
            if (recordUpdated)
            {
                return Ok();
            }
            else
            {
                return BadRequest();
            }
        }
        /// <summary>
        /// Gets a tordalio user.
        /// </summary>
        /// <param name="id">The tordalio user identifier.</param>
        /// <param name="name">The user name.</param>
        /// <param name="oem">if set to <c>true</c> [oem].</param>
        /// <param name="userID"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("GetTordalioUser")]
        public async Task<UserData> GetTordalioUser(string? id, string? name, bool oem, Guid userID)
        {
            // A placeholder carrying only userID, four empty strings and a null last argument is
            // handed to the service; the caller receives the service's return value, not this
            // object.
            var userData = new UserData(userID, "", "", "", "", null);
            var bitzeruser = await _userPermissionsService.GetTordalioUser(id, name, oem, userData);
            return bitzeruser;
        }
        /// <summary>
        /// Deletes the user permissions.
        /// </summary>
        /// <returns></returns>
        [HttpDelete]
        [Route("DeleteUserPermissions/{permId}")]
        [Admin]
        [AuthenticatedSession]
        public async Task<IActionResult> DeleteUserPermissions(int permId)
        {
            var user = await _sessionService.GetUserFromSessionAsync();
            var recordDeleted = user.DeleteUserPermissions(permId);
            if (recordDeleted)
            {
                return Ok();
            }
            else
            {
                return BadRequest();
            }
        }
        /// <summary>
        /// Gets the version information for WINSW and BEST from the API.
        /// </summary>
        /// <param name="projectType"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("GetVersionInformation")]
        public IActionResult GetVersionInformation(enProjectTypes projectType = enProjectTypes.winsw)
        {
            // A query without projectType uses winsw. A null result becomes 400; otherwise every
            // field is copied one-to-one into the DTO.
            var data = _userService.GetVersionInformation(projectType);
            return data is null
                ? BadRequest()
                : Ok(new VersionInformationDto
                {
                    Version = data.Version,
                    Download = data.Download,
                    Type = data.Type,
                    Languages = data.Languages,
                    NewVersion = data.NewVersion,
                    ZipFileUrl = data.ZipFileUrl,
                    NewZipFileUrl = data.NewZipFileUrl,
                    ExeFileUrl = data.ExeFileUrl,
                    NewExeFileUrl = data.NewExeFileUrl,
                });
        }
        /// <summary>
        /// Updates the version.
        /// </summary>
        /// <param name="userVersionDto">The user version dto.</param>
        /// <returns></returns>
        [HttpPut]
        [Route("UpdateVersion")]
        [Admin]
        public async Task<IActionResult> UpdateVersion(VersionInformationDto userVersionDto)
        {
            var user = await _sessionService.GetUserFromSessionAsync();
            // The session user's id is passed with the DTO, and the service's boolean decides
            // between 200 and 400.
            var versionUpdated = await _userService.UpdateProjectVersion(userVersionDto, user.UserID);

            return versionUpdated ? Ok() : BadRequest();
        }
        /// <summary>
        /// Logs the desktop application update.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="param50"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("LogDesktopAppUpdate")]
        public Guid LogDesktopAppUpdate([FromQuery] Guid userId, [FromBody] List<string> param50)
        {
            // The userId is echoed back because SendDesktopAppLogs deserializes the reply of this
            // endpoint as a Guid.
            _userService.SaveWinUpdate(userId, param50);
            return userId;
        }
        /// <summary>
        /// Sends the desktop application logs.
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("SendDesktopAppLogs")]
        public async Task<IActionResult> SendDesktopAppLogs()
        {
            var user = await _sessionService.GetUserFromSessionAsync();
            // The eight values are sent as a plain list with no keys, so the receiver can tell
            // them apart only by position; adding, removing or reordering an entry shifts every
            // later field. The OS version, bitness and culture are those of the process and thread
            // running this action.
            var userLogInformationDto = new List<string>
            {
                enProjectTypes.winsw.ToString(),
                GlobalOptions.ProjectVersion.ToString(),
                user.Options.CountryCode.ToString(),
                user.Options.Lang.ToString(),
                user.Options.UnitSystem.ToString(),
                Environment.OSVersion.Version.ToString(),
                Environment.Is64BitOperatingSystem ? "64" : "32",
                Thread.CurrentThread.CurrentCulture.ToString()
            };
            // If ApiBaseUrl is missing, the null prefix concatenates as an empty string, which
            // leaves only the relative path.
            var url = _apiBaseUrl + $"/api/v1/User/LogDesktopAppUpdate?userId={user.UserID}";
            // The Guid reply is awaited but not used; the action returns 200 whenever the post
            // completes without throwing.
            await _httpClient.Post<List<string>, Guid>(url, userLogInformationDto);
            return Ok();
        }
        /// <summary>
        /// Uploads the ms access database file to blob.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.UnauthorizedAccessException"></exception>
        // the max allowable size is 70 MB
        [HttpPost]
        [Route("UploadMsAccessDbFile")]
        [RequestSizeLimit(73400320)]
        [RequestFormLimits(MultipartBodyLengthLimit = 73400320)]
        [Admin]
        public async Task<IActionResult> UploadMsAccessDbFile()
        {
            // The operation holder groups the events below under one telemetry operation. The
            // finally disposes it, so the operation ends on every exit, including the early 400
            // returns.
            var operationHolder = _telemetryClient.StartOperation<DependencyTelemetry>("UploadMsAccessDbFile");
            try
            {
                _telemetryClient.TrackEvent($"file count {Request.Form.Files.Count}");
                try
                {
                    // Exactly one file is accepted; zero or several files return 400 before
                    // anything is uploaded. The attributes above cap the body at 73400320 bytes,
                    // which is 70 × 1024 × 1024.
                    if (Request.Form.Files.Count != 1)
                    {
                        return BadRequest();
                    }

                    var fileFromClient = Request.Form.Files[0];

                    var isBlobUploaded = await _blobService.UploadMsAccessDbFileToBlobAsync(fileFromClient);

                    _telemetryClient.TrackEvent($"Blob upload status {isBlobUploaded}");
                    // A false upload result skips the pipeline trigger and falls through to the
                    // 400 below. Any exception caught here, after it is sent to telemetry, ends
                    // the same way.
                    if (isBlobUploaded)
                    {
                        // trigger azure devops pipeline to update access file
                        var pipelineDataDto = await _userService.TriggerAzureDevOpsPipeline(_updateDatabasePipelineId, null);
                        _telemetryClient.TrackEvent("TriggerAzureDevOpsPipeline");

                        // The pipeline data returned by the trigger call becomes the 200 body; the
                        // pipeline id is the one read from AzureDevops:UpdateDatabasePipelineId.
                        return Ok(pipelineDataDto);
                    }
                }
                catch (Exception e)
                {
                    _telemetryClient.TrackException(e);
                }

                return BadRequest();
            }
            finally
            {
                operationHolder?.Dispose();
            }
        }
        /// <summary>
        /// Gets database inconsistencies/differences
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.UnauthorizedAccessException"></exception>
        [HttpGet]
        [Route("GetDbDifferences")]
        [Admin]
        public async Task<IActionResult> GetDbDifferences()
        {
            var latestDatabaseScriptData = await _userService.GetDbDifferences();
            return Ok(latestDatabaseScriptData);
        }
        /// <summary>
        /// Trigger DevOps release pipelines
        /// </summary>
        /// <param name="releaseVersion"></param>
        /// <returns></returns>
        /// <exception cref="System.UnauthorizedAccessException"></exception>
        [HttpPost]
        [Route("TriggerDeploymentPipeline")]
        [Admin]
        public async Task<IActionResult> TriggerDeploymentPipeline([FromBody] ReleaseVersion releaseVersion)
        {
            // The posted releaseVersion is forwarded to the release pipeline, whereas the database
            // upload passes null in the same position.
            var pipelineDataDto = await _userService.TriggerAzureDevOpsPipeline(_releasePipelineId, releaseVersion);
            return Ok(pipelineDataDto);
        }
        /// <summary>
        /// Get the latest release of a pipeline build or deploy
        /// </summary>
        /// <param name="pipelinePurpose">wsweb-access-database-deploy | wsweb-static-files-deploy</param>
        /// <returns></returns>
        /// <exception cref="System.UnauthorizedAccessException"></exception>
        [HttpGet]
        [Route("GetLatestPipelineStatus")]
        [Admin]
        public async Task<PipelineDataDto> GetLatestPipelineStatus([FromQuery] string pipelinePurpose)
        {
            // Only the exact string "deployment" selects the release pipeline id. Any other value,
            // including null or "Deployment", selects the database update pipeline id.
            var pipelineDataDto = await _userService.GetLatestPipelineBuildData(pipelinePurpose == "deployment" ? _releasePipelineId : _updateDatabasePipelineId);
            return pipelineDataDto;
        }

        // <CUSTOM_CODE decorator="Authentication-Controller">

        [HttpGet("Login")]
        public IActionResult Login([FromQuery] string frontendRedirectUrl = "/")
        {
            // Items travel in the authentication properties through the sign-in round trip, so
            // frontendRedirectUrl can be read back after the callback. Parameters are added to the
            // OpenID Connect authorization request, where prompt=select_account asks the provider
            // to show its account chooser.
            var props = new AuthenticationProperties
            {
                Items = { ["frontendRedirectUrl"] = frontendRedirectUrl },
                Parameters = { ["prompt"] = "select_account" }
            };

            // No return home URL, since we are using a custom handler.
            // We are using OpenIdConnect as the default authentication scheme here.
            return Challenge(props, "OpenIdConnect");
        }

        [HttpPost("Logout")]
        public async Task<IActionResult> Logout([FromBody] RefreshToken request)
        {            
            // Only the refresh token string from the body reaches the service; a body without
            // refreshToken yields an empty string because of the default on the RefreshToken
            // class.
            await _userService.LogoutAsync(request.refreshToken);
            return Ok();
        }

        [HttpGet("Profile")]
        [AuthenticatedSession]
        public IActionResult Profile()
        {
            // Claims are read only for an authenticated identity, and a missing name or email
            // claim becomes an empty string, so both branches return the same shape. The name is
            // matched on the literal claim type "name", while the email uses the ClaimTypes URI.
            if (User?.Identity is IIdentity identity && identity.IsAuthenticated)
            {
                return Ok(new
                {
                    isLogin = true,
                    userName = User.Claims.FirstOrDefault(c => c.Type == "name")?.Value ?? "",
                    email = User.Claims.FirstOrDefault(c => c.Type == ClaimTypes.Email)?.Value ?? ""
                });
            }
            return Ok(new { isLogin = false, userName = "", email = "" });
        }

        [HttpPost("Refresh")]
        public async Task<IActionResult> RefreshToken([FromBody] RefreshToken request)
        {
            try
            {
                // The service returns both new tokens as a tuple, and both go back to the client
                // together.
                var (accessToken, refreshToken) = await _userService.RefreshTokenAsync(request.refreshToken);
                return Ok(new { accessToken, refreshToken });
            }
            catch (UnauthorizedAccessException)
            {
                return Unauthorized(new { error = "Refresh failed" });
            }
            catch (ArgumentException ex)
            {
                // This catch also takes subclasses such as ArgumentNullException and returns their
                // message to the client. The bare catch below turns every other failure into the
                // same 401 body used for UnauthorizedAccessException.
                return BadRequest(new { error = ex.Message });
            }
            catch
            {
                return Unauthorized(new { error = "Refresh failed" });
            }
        }

        // </CUSTOM_CODE>

        /// <summary>
        /// Saves a feedback message.
        /// </summary>
        /// <param name="feedbackDto">The message content and sender details.</param>
        /// <returns></returns>
        [HttpPost]
        [Route("SendFeedback")]
        [AuthenticatedSession]
        public async Task<IActionResult> SendFeedback([FromBody] SendFeedbackDto feedbackDto)
        {
            // IsNullOrWhiteSpace rejects null, empty and whitespace-only values, so a Name of
            // three spaces also gets 400 before the session is touched.
            if (string.IsNullOrWhiteSpace(feedbackDto.Name) || string.IsNullOrWhiteSpace(feedbackDto.FeedbackMessage))
            {
                return BadRequest("Name and FeedbackMessage are required.");
            }

            var user = await _sessionService.GetUserFromSessionAsync();

            var userIdentifier = user.UserID.ToString();

            // The user's MyTordalioAzID is what the service receives in its project-type position.
            var projectType = user.MyTordalioAzID;

            // SaveFeedback is synchronous and reports failure through the tuple rather than by
            // throwing; its error text is echoed in the 500 body.
            var (success, errorMessage) = _userService.SaveFeedback(userIdentifier, projectType, feedbackDto);

            if (success)
            {
                return Ok();
            }

            return StatusCode(StatusCodes.Status500InternalServerError, $"Failed to save feedback: {errorMessage}");
        }
    }
    // <CUSTOM_CODE decorator="Authentication-Controller">
    public class RefreshToken
    {
        /// <summary>
        /// Defaults to an empty string so that a JSON body lacking the property binds to "" rather
        /// than null.
        /// </summary>
        public string refreshToken { get; set; } = string.Empty;
    }
    // </CUSTOM_CODE>
}
