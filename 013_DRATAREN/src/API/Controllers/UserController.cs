/*
 * Exposes admin and desktop-client endpoints for user permissions, project version data,
 * desktop-app update logging, database upload and Azure DevOps pipelines. Most handlers get the
 * current user from ISessionService, pass the request to a user, blob or permissions service, and
 * turn the returned bool into 200 or 400. Two pipeline IDs are read from configuration once in the
 * constructor. The database-upload endpoint and the status endpoint pick one of them.
 * SendDesktopAppLogs collects environment and user-option values and posts them over HTTP to this
 * controller's own LogDesktopAppUpdate route at the configured base URL.
 */
using API.CustomAttributes;
using API.DTOs;
using API.IServices;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Specialized;
using DRATAREN.DTOs;
using Tordalio;
using static Tordalio.UserData;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Primitives;
using Microsoft.TeamFoundation.Build.WebApi;
using Microsoft.VisualStudio.Services.Common;
using System.Net.Http.Headers;
using System.Threading;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;

namespace API.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public class UserController : ControllerBase
    {
        private readonly IUserService _userService;
        private readonly IBlobService _blobService;
        private readonly ISessionService _sessionService;
        private readonly IHostApplicationLifetime _applicationLifetime;
        private readonly IUserPermissionsService _userPermissionsService;
        private readonly IRestClient _httpClient;
        private readonly TelemetryClient _telemetryClient;

        /// <summary>
        /// Base address of this API, used only to build the LogDesktopAppUpdate URL in
        /// SendDesktopAppLogs.
        /// </summary>
        private readonly string _apiBaseUrl;
        /// <summary>
        /// int.TryParse writes 0 into these fields when the setting is missing or not a number, so
        /// a bad configuration gives pipeline ID 0 rather than an exception.
        /// </summary>
        private readonly int _updateDatabasePipelineId;
        private readonly int _releasePipelineId;

        public UserController(
            IUserService userService,
            IBlobService blobService,
            ISessionService sessionService,
            IUserPermissionsService userPermissionsService,
            IHostApplicationLifetime applicationLifetime,
            IRestClient httpClient,
            IConfiguration configuration, TelemetryClient telemetryClient)
        {
            _userService = userService;
            _blobService = blobService;
            _sessionService = sessionService;
            _applicationLifetime = applicationLifetime;
            _userPermissionsService = userPermissionsService;
            _httpClient = httpClient;
            _telemetryClient = telemetryClient;
            _apiBaseUrl = configuration.GetSection("Environments").GetSection("ApiBaseUrl").Value;
            int.TryParse(configuration.GetSection("AzureDevops").GetSection("UpdateDatabasePipelineId").Value,
                out _updateDatabasePipelineId);
            int.TryParse(configuration.GetSection("AzureDevops").GetSection("ReleasePipelineId").Value,
                out _releasePipelineId);
        }

        [HttpGet]
        [Route("GetUsers")]
        [Admin]
        [AuthenticatedSession]
        public async Task<UserDto> GetUsers()
        {
            var o = await _sessionService.GetUserFromSessionAsync();
            // UserPermissions comes from the static import of Tordalio.UserData, not from the
            // session user.
            var response = new UserDto() { UsersPermDetails = o.ReadUserPermList(), UserPermissions = UserPermissions };
            return response;
        }

        /// <summary>
        /// Get user roles.
        /// </summary>
        [HttpGet]
        [Route("GetUserRoles")]
        [AuthenticatedSession]
        public async Task<List<string>> GetUserRoles()
        {
            var user = await _sessionService.GetUserFromSessionAsync();
            return user.UserRoleList; 
        }

        [HttpPost]
        [Route("AddUserPermissions")]
        [Admin]
        [AuthenticatedSession]
        public async Task<IActionResult> AddUserPermissions(UserPermDto userPermDto)
        {
            var o = await _sessionService.GetUserFromSessionAsync();
            // The permission change is made through the session user object; its bool result maps
            // to 200 or 400, the same as in the update and delete handlers.
            bool status = o.AddUserPermissions(userPermDto);
            return status ? Ok() : BadRequest();
        }

        /// <summary>
        /// Shut down the API process
        /// </summary>
        [HttpGet]
        [Route("KillApiProcess")]
        [Admin]
        [AuthenticatedSession]
        public IActionResult Shutdown()
        {
            // StopApplication only signals shutdown and returns, so this response is still written
            // while the host begins stopping.
            _applicationLifetime.StopApplication();
            return Ok("Shutdown request received. Application will be stopped gracefully.");
        }

        [HttpPut]
        [Route("UpdateUserPermissions")]
        [Admin]
        [AuthenticatedSession]
        public async Task<IActionResult> UpdateUserPermissions(UserPermDto userPermDto)
        {
            var o = await _sessionService.GetUserFromSessionAsync();
            bool status = o.UpdateUserPermissions(userPermDto);
            return status ? Ok() : BadRequest();
        }

        /// <summary>
        /// Get further information about the logged-in user.
        /// </summary>
        [HttpGet]
        [Route("GetTordalioUser")]
        public async Task<UserData> GetTordalioUser(string id, string name, bool oem, Guid userID)
        {
            // A new UserData is built from the query userID, and the service returns the user that
            // is sent back.
            UserData user = new(userID);
            UserData user1 = await _userPermissionsService.GetTordalioUser(id, name, oem, user);
            return user1;
        }

        [HttpDelete]
        [Route("DeleteUserPermissions/{permId}")]
        [Admin]
        [AuthenticatedSession]
        public async Task<IActionResult> DeleteUserPermissions(int permId)
        {
            var o = await _sessionService.GetUserFromSessionAsync();
            bool status = o.DeleteUserPermissions(permId);
            return status ? Ok() : BadRequest();
        }

        /// <summary>
        /// Get stamdard and new installation path for selected project type.
        /// </summary>
        [HttpGet]
        [Route("GetVersionInformation")]
        public IActionResult GetVersionInformation(enProjectTypes projectType = enProjectTypes.winsw)
        {
            VersionInformationDto currentProjVersion = _userService.GetVersionInformation(projectType);

            // The fields are copied into a new DTO, so only these seven are set and any other
            // properties keep their defaults; a null result from the service gives 400.
            return null != currentProjVersion
                ? Ok(new VersionInformationDto
                {
                    Version = currentProjVersion.Version,
                    Download = currentProjVersion.Download,
                    Type = currentProjVersion.Type,
                    Languages = currentProjVersion.Languages,
                    NewVersion = currentProjVersion.NewVersion,
                    ZipFileUrl = currentProjVersion.ZipFileUrl,
                    NewZipFileUrl = currentProjVersion.NewZipFileUrl
                })
                : BadRequest();
        }

        [HttpPut]
        [Route("UpdateVersion")]
        [Admin]
        public async Task<IActionResult> UpdateVersion(VersionInformationDto userVersionDto)
        {
            var user = await _sessionService.GetUserFromSessionAsync();
            // The version change is recorded with the session user's ID.
            bool status = await _userService.UpdateProjectVersion(userVersionDto, user.UserID);
            return status ? Ok() : BadRequest();
        }

        [HttpPost]
        [Route("LogDesktopAppUpdate")]
        public Guid LogDesktopAppUpdate([FromQuery] Guid userId, [FromBody] List<string> log)
        {
            // The userId is echoed back because SendDesktopAppLogs posts here and expects a Guid
            // in reply.
            _userService.SaveWinUpdate(userId, log);
            return userId;
        }

        [HttpPost]
        [Route("SendDesktopAppLogs")]
        public async Task<IActionResult> SendDesktopAppLogs()
        {
            var user = await _sessionService.GetUserFromSessionAsync();
            // The entries are positional strings with no labels, in this order: project type,
            // project version, country code, language, unit system, OS version, "64" or "32", and
            // the thread culture.
            var log = new List<string>
            {
                enProjectTypes.winsw.ToString(), GlobalOptions.ProjectVersion.ToString(),
                user.Options.CountryCode.ToString(), user.Options.Lang.ToString(), user.Options.UnitSystem.ToString(),
                Environment.OSVersion.Version.ToString(), (Environment.Is64BitOperatingSystem ? "64" : "32"),
                Thread.CurrentThread.CurrentCulture.ToString()
            };

            // The userId goes in the query string and the log list in the body, matching
            // LogDesktopAppUpdate's FromQuery and FromBody parameters; the Guid that comes back is
            // discarded.
            var apiUrl = $"{_apiBaseUrl}/api/v1/User/LogDesktopAppUpdate?userId={user.UserID}";
            await _httpClient.Post<List<string>, Guid>(apiUrl, log);

            return Ok();
        }

        /// <summary>
        /// Upload the database file and trigger the database update pipeline.
        /// The request size limit is 70MB and matches MultipartBodyLengthLimit in the RequestFormLimits attribute.
        /// </summary>
        [HttpPost]
        [Route("UploadMsAccessDbFile")]
        [RequestSizeLimit(73400320)]
        [RequestFormLimits(MultipartBodyLengthLimit = 73400320)]
        [Admin]
        public async Task<IActionResult> UploadMsAccessDbFile()
        {
            // The dependency operation is disposed in the finally block, so it is closed on every
            // return path, including early 400s and exceptions.
            var operation = _telemetryClient.StartOperation<DependencyTelemetry>("UploadMsAccessDbFile");
            try
            {
                // Request.Form is read here, outside the inner try, so an exception while reading
                // the form skips the catch and leaves the method, with the finally block still
                // running.
                _telemetryClient.TrackEvent($"file count {Request.Form.Files.Count}");
                try
                {
                    // Exactly one file is accepted: zero files or two files both give 400.
                    if (Request.Form.Files.Count != 1)
                        return BadRequest();

                    var file = Request.Form.Files[0];
                    var uploadStatus = await _blobService.UploadMsAccessDbFileToBlobAsync(file);
                    _telemetryClient.TrackEvent($"Blob upload status {uploadStatus}");
                    // A failed upload falls through to the 400 below without starting the
                    // pipeline.
                    if (uploadStatus)
                    {
                        var buildData = await _userService.TriggerAzureDevOpsPipeline(_updateDatabasePipelineId);
                        _telemetryClient.TrackEvent("TriggerAzureDevOpsPipeline");
                        return Ok(buildData);
                    }
                }
                catch (Exception ex)
                {
                    // The exception is only recorded in telemetry; the client then receives a
                    // plain 400.
                    _telemetryClient.TrackException(ex);
                }



                return BadRequest();
            }
            finally
            {
                operation?.Dispose();
            }           
        }

        [HttpGet]
        [Route("GetDbDifferences")]
        [Admin]
        public async Task<IActionResult> GetDbDifferences()
        {
            string settingsDifferences = await _userService.GetDbDifferences();            
            return Ok(settingsDifferences);
        }

        [HttpPost]
        [Route("TriggerDeploymentPipeline")]
        [Admin]
        public async Task<IActionResult> TriggerDeploymentPipeline([FromBody] ReleaseVersion releaseVersion)
        {            
            // The release pipeline is started with the version taken from the body, and the build
            // data it returns is sent back as is.
            var pipelineBuildData = await _userService.TriggerAzureDevOpsPipeline(_releasePipelineId, releaseVersion);            
            return Ok(pipelineBuildData);
        }

        [HttpGet]
        [Route("GetLatestPipelineStatus")]
        [Admin]
        public async Task<PipelineDataDto> GetLatestPipelineStatus([FromQuery] string pipelinePurpose)
        {            
            // Only the exact string "deployment" selects the release pipeline; any other value,
            // including null or "Deployment", queries the update-database pipeline.
            var lastPipelineBuildData = await _userService.GetLatestPipelineBuildData(
               pipelinePurpose == "deployment" ? _releasePipelineId : _updateDatabasePipelineId);
            return lastPipelineBuildData;
        }
    }
}
