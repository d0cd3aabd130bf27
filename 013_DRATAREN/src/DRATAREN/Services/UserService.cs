/*
 * Handles server-side user and release tasks. It reads and writes desktop-update version records
 * in WinUpdateInfo and ApplicationUpdateInfo, publishes the newest desktop release as static.json
 * to blob storage, and writes monthly update rows. It also queues and polls Azure DevOps
 * pipelines, downloads a database-differences blob, revokes and refreshes OpenID Connect tokens,
 * and stores feedback. The SqlDataBase instance created in the constructor serves every SQL call
 * here. For the winsw product, UpdateProjectVersion stamps a release as desktop-published and only
 * then rewrites static.json, which always takes the newest desktop-published row, so that stamp
 * must come first.
 */
using Azure.Storage.Blobs;
using System.Net.NetworkInformation;
using DRATAREN.IServices;
using Tordalio;
using System.Text;
using DRATAREN.DTOs;
using DRATAREN.Utils;
using System.Data;
using System.Linq;
using Azure;
using Microsoft.AspNetCore.Mvc;
using TordalioTypes;
using Microsoft.Extensions.Configuration;
using Azure.Storage.Blobs.Models;
using System;
using Microsoft.TeamFoundation.Build.WebApi;
using Microsoft.VisualStudio.Services.Common;

using TeamProject = Microsoft.TeamFoundation.Core.WebApi.TeamProject;
using Build = Microsoft.TeamFoundation.Build.WebApi.Build;
using BuildDefinition = Microsoft.TeamFoundation.Build.WebApi.BuildDefinition;
using DRATAREN.Services.Queries;
using System.Formats.Asn1;
using System.Globalization;
using CommandLine;
using System.Net.Http;
using System.Text.Json;

namespace DRATAREN.Services
{
    public partial class UserService : IUserService
    {
        /// <summary>
        /// Created once in the constructor and shared by every query method of this instance.
        /// </summary>
        private SqlDataBase _sqlDB;
        private readonly IConfiguration _configuration;
        private readonly IBlobService _blobService;
        private readonly ISessionService _sessionService;

        private readonly string _projectUrl;
        /// <summary>
        /// Passed as the password of a VssBasicCredential with an empty user name each time a
        /// BuildHttpClient is built.
        /// </summary>
        private readonly string _personalAccessToken;
        private readonly string _projectName;

        private readonly IHttpClientFactory _httpClientFactory;


        public UserService(IConfiguration configuration, IBlobService blobService, ISessionService sessionService, IHttpClientFactory httpClientFactory, IConfiguration config)
        {
            _configuration = configuration;
            _blobService = blobService;
            _sessionService = sessionService;

            _projectUrl = _configuration.GetSection("AzureDevops").GetSection("ProjectUrl").Value;
            _personalAccessToken = _configuration.GetSection("AzureDevops").GetSection("DbUpdatePersonalAccessToken").Value;
            _projectName = _configuration.GetSection("AzureDevops").GetSection("ProjectName").Value;
            _sqlDB = new SqlDataBase();
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// Every WinUpdateInfo row for the product with infoClass 'UPDATE' is copied into the DTO;
        /// if several match, the last one read wins, and if none match, Type and the other fields
        /// are not assigned here.
        /// </summary>
        public VersionInformationDto GetVersionInformation(enProjectTypes projectType)
        {
            var versionInformationDto = new VersionInformationDto();
            string sql = " SELECT    *" +
                    " FROM      WinUpdateInfo" +
                    " WHERE     WinProduct = @projectType AND infoClass = 'UPDATE'";

            var paramList = new Dictionary<string, object>
                {
                    { "@projectType", projectType.ToString()}
                };
            SqlDBResult result = _sqlDB.SqlQuery(sql, paramList);
            if (result.Success)
            {
                foreach (var data in result.Data)
                {
                    versionInformationDto.Type = projectType;
                    versionInformationDto.Version = data["WinVersion"].s;
                    versionInformationDto.Download = data["WinDownload"].s;
                    versionInformationDto.Languages.DE = data["DE"].s;
                    versionInformationDto.Languages.EN = data["EN"].s;
                    versionInformationDto.Languages.FR = data["FR"].s;
                    versionInformationDto.Languages.IT = data["IT"].s;
                    versionInformationDto.Languages.ES = data["ES"].s;
                    versionInformationDto.Languages.PT = data["PT"].s;
                    versionInformationDto.Languages.RU = data["RU"].s;
                    versionInformationDto.Languages.CN = data["CN"].s;
                    versionInformationDto.Languages.JP = data["JP"].s;
                    versionInformationDto.Languages.KO = data["KO"].s;
                    versionInformationDto.Languages.VN = data["VN"].s;
                }
            }

            // Only winsw goes on to read release data from ApplicationUpdateInfo; every other
            // product returns the WinUpdateInfo values.
            if(!projectType.Equals(enProjectTypes.winsw))
            {
                return versionInformationDto;
            }

            string webSql = " SELECT    Version, ZipFileUrl, ExeFileUrl" +
                    " FROM      ApplicationUpdateInfo" +
                    " WHERE      WebPublishDate IS NOT NULL AND ApplicationName = 'winsw'" +
                    " ORDER BY     WebPublishDate DESC";

            string desktopSql = " SELECT    Version, ZipFileUrl, ExeFileUrl" +
                    " FROM      ApplicationUpdateInfo" +
                    " WHERE      DesktopPublishDate IS NOT NULL AND ApplicationName = 'winsw'" +
                    " ORDER BY     DesktopPublishDate DESC";

            // The newest desktop-published row replaces the Version read above; when there is
            // none, Version and both URLs are blanked instead of keeping the WinUpdateInfo value.
            var desktopResult = _sqlDB.SqlQuery(desktopSql, null);
            
            if (desktopResult.Success && desktopResult.Data.Count > 0)
            {
                versionInformationDto.Version = desktopResult.Data[0]["Version"].s;
                versionInformationDto.ZipFileUrl = desktopResult.Data[0]["ZipFileUrl"].s;
                versionInformationDto.ExeFileUrl = desktopResult.Data[0]["ExeFileUrl"].s;
            }
            else
            {
                versionInformationDto.Version = "";
                versionInformationDto.ZipFileUrl = "";
                versionInformationDto.ExeFileUrl = "";
            }

            var result2 = _sqlDB.SqlQuery(webSql, null);
            if (result2.Success && result2.Data.Count > 0)
            {
                var webVersion = result2.Data[0]["Version"].s;
                var webZipFileUrl = result2.Data[0]["ZipFileUrl"].s;
                var webExeFileUrl = result2.Data[0]["ExeFileUrl"].s;

                // When the newest web-published release has the same Version and ZipFileUrl as the
                // desktop one, no update is pending and the New* fields stay unset. For example,
                // desktop "1.2.0" against web "1.3.0" sets NewVersion to "1.3.0". The comparison
                // is case-sensitive, and ExeFileUrl is not compared.
                if (webVersion.Equals(versionInformationDto.Version) && webZipFileUrl.Equals(versionInformationDto.ZipFileUrl))
                {
                    return versionInformationDto;
                }

                versionInformationDto.NewVersion = webVersion;
                versionInformationDto.NewZipFileUrl = webZipFileUrl;
                versionInformationDto.NewExeFileUrl = webExeFileUrl;
            }

            return versionInformationDto;
        }

        /// <summary>
        /// Parameters for the WinUpdateInfo update, including the download link and the product
        /// name used in its WHERE clause.
        /// </summary>
        private Dictionary<string, object> GetUpdateVersionInfoParams(VersionInformationDto updateVersionDto)
        {
            return new Dictionary<string, object>
            {
                { "@version", updateVersionDto.Version},
                { "@download", updateVersionDto.Download},
                { "@langDE", updateVersionDto.Languages.DE},
                { "@langEN", updateVersionDto.Languages.EN},
                { "@langFR", updateVersionDto.Languages.FR},
                { "@langIT", updateVersionDto.Languages.IT},
                { "@langES", updateVersionDto.Languages.ES},
                { "@langPT", updateVersionDto.Languages.PT},
                { "@langRU", updateVersionDto.Languages.RU},
                { "@langCN", updateVersionDto.Languages.CN},
                { "@langJP", updateVersionDto.Languages.JP},
                { "@langKO", updateVersionDto.Languages.KO},
                { "@langVN", updateVersionDto.Languages.VN},
                { "@projectType", updateVersionDto.Type.ToString() }
            };
        }


        /// <summary>
        /// Parameters for the ApplicationUpdateInfo update: the same language texts plus the acting
        /// user id, without download or product.
        /// </summary>
        private Dictionary<string, object> GetApplicationUpdateInfoParams(VersionInformationDto updateVersionDto, Guid userId)
        {
            return new Dictionary<string, object>
            {
                { "@userId", userId},
                { "@version", updateVersionDto.Version},
                { "@langDE", updateVersionDto.Languages.DE},
                { "@langEN", updateVersionDto.Languages.EN},
                { "@langFR", updateVersionDto.Languages.FR},
                { "@langIT", updateVersionDto.Languages.IT},
                { "@langES", updateVersionDto.Languages.ES},
                { "@langPT", updateVersionDto.Languages.PT},
                { "@langRU", updateVersionDto.Languages.RU},
                { "@langCN", updateVersionDto.Languages.CN},
                { "@langJP", updateVersionDto.Languages.JP},
                { "@langKO", updateVersionDto.Languages.KO},
                { "@langVN", updateVersionDto.Languages.VN}
            };
        }

        /// <summary>
        /// Updates WinUpdateInfo first. For winsw only, it then stamps the matching
        /// ApplicationUpdateInfo row as desktop-published and regenerates static.json; the result
        /// is true only if all three steps succeed.
        /// </summary>
        public async Task<bool> UpdateProjectVersion(VersionInformationDto updateVersionDto, Guid userId)
        {
            string sql = " UPDATE    WinUpdateInfo" +
                    " SET       WinVersion = @version," +
                        " WinDownload = @download," +
                        " DE = @langDE," +
                        " EN = @langEN," +
                        " FR = @langFR," +
                        " IT = @langIT," +
                        " ES = @langES," +
                        " PT = @langPT," +
                        " RU = @langRU," +
                        " CN = @langCN," +
                        " JP = @langJP," +
                        " KO = @langKO," +
                        " VN = @langVN," +
                        " LastChange = getdate()" +
                    " WHERE     InfoClass = 'UPDATE'  AND       WinProduct = @projectType ";

            var res = _sqlDB.SqlQuery(sql, GetUpdateVersionInfoParams(updateVersionDto));
            // Other products, or a failed first update, stop here with that result, leaving
            // ApplicationUpdateInfo and static.json untouched.
            if (!updateVersionDto.Type.Equals(enProjectTypes.winsw) || !res.Success)
            {
                return res.Success;
            }

            // Setting DesktopPublishDate to now makes this row the newest desktop release, which
            // is the row UpdateStaticJsonFile then reads; Version is matched with LIKE, which acts
            // as equality when the version holds no wildcard characters.
            string secondSql = "UPDATE ApplicationUpdateInfo " +
                "SET DesktopPublishDate = getdate(), " +
                " UserID = @userId, " +
                " DE = @langDE, " +
                "  EN = @langEN, " +
                "  FR = @langFR, " +
                "  IT = @langIT, " +
                "  ES = @langES, " +
                "  PT = @langPT, " +
                "  CN = @langCN, " +
                "  JP = @langJP, " +
                "  KO = @langKO, " +
                "  VN = @langVN, " +
                "  RU = @langRU " +
                "  Where Version LIKE @version AND ApplicationName = 'winsw'";

            var res2 = _sqlDB.SqlQuery(secondSql, GetApplicationUpdateInfoParams(updateVersionDto, userId));

            // static.json is regenerated even if the second update failed, but the method then
            // returns false; any exception from the regeneration also ends in false.
            try
            {
                var success = await UpdateStaticJsonFile();
                return (res.Success && res2.Success) && success;
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Reads the newest desktop-published winsw row and uploads it as static.json, replacing
        /// the previous file.
        /// </summary>
        private async Task<bool> UpdateStaticJsonFile()
        {
            const string sql = "SELECT TOP(1)" +
            "  Version, Signature, DesktopPublishDate, ZipFileUrl, EN" +
            " FROM ApplicationUpdateInfo" +
            " Where DesktopPublishDate IS NOT NULL" +
            " AND ApplicationName = 'winsw'" +
            " Order By DesktopPublishDate DESC";

            var result = _sqlDB.SqlQuery(sql, null);
            if (!result.Success)
            {
                return false;
            }

            // The stored date must have exactly the form "yyyy-MM-dd HH:mm:ss", or ParseExact
            // throws. It is read as UTC, so no local offset shifts it, and it is written back in
            // ISO form with a 'Z' suffix.
            var dateTimeString = result.Data[0]["DesktopPublishDate"].s;

            var parsedDate = DateTime.ParseExact(dateTimeString, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);

            // The release notes come from the EN column only.
            var staticJsonContent = new StaticJsonFileDto
            {
                version = result.Data[0]["Version"].s,
                signature = result.Data[0]["Signature"].s,
                notes = result.Data[0]["EN"].s,
                url = result.Data[0]["ZipFileUrl"].s,
                pub_date = parsedDate.ToString("yyyy-MM-ddTHH:mm:ss'Z'")
            };

            var str = JsonUtils.ToJson(staticJsonContent);
            var blob = GetBlobContainerClient().GetBlobClient("static.json");
            try
            {
                using MemoryStream stream = new(Encoding.UTF8.GetBytes(str));
                // Only storage request failures are caught here; other exceptions reach the catch
                // in UpdateProjectVersion.
                await blob.UploadAsync(stream, overwrite: true);
            }
            catch (RequestFailedException e)
            {
                Console.WriteLine(e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// An empty user id writes nothing. The table name is "WinUpdate_" plus the year and a
        /// two-digit month (month 3 gives "03"), so each month gets its own table. The table is
        /// created or updated before the insert, and the results of both queries are ignored.
        /// </summary>
        public void SaveWinUpdate(Guid userID, List<string> param50)
        {

            if (userID == Guid.Empty) { return; }

            string tbName = "WinUpdate_" + DateTime.Now.Year.ToString("####") + DateTime.Now.Month.ToString("00");

            _sqlDB.SqlQuery(UserQueries.GetCreateOrUpdateVersionTableQuery(tbName));

            _sqlDB.SqlQuery(UserQueries.GetInsertVersionQuery(tbName, userID, param50));
        }

        /// <summary>
        /// Builds a new BlobServiceClient on each call from the configured connection string and
        /// container name.
        /// </summary>
        private BlobContainerClient GetBlobContainerClient()
        {
            var containerName = _configuration.GetSection("StorageContainers").GetSection("TauriUpdater").Value;
            var connectionString = _configuration.GetConnectionString("TauriBlobStorage");
            var blobServiceClient = new BlobServiceClient(connectionString);
            return blobServiceClient.GetBlobContainerClient(containerName);
        }

        /// <summary>
        /// Fetches the build again by project name and id, so the returned status and result are
        /// current rather than those of the passed object.
        /// </summary>
        public async Task<PipelineDataDto> GetPipelineBuildData(BuildHttpClient buildClient, Build build)
        {
          var currentBuild = await buildClient.GetBuildAsync(build.Project.Name, build.Id);

          return new PipelineDataDto 
          {
            Id = currentBuild.Id,
            FinishTime = currentBuild.FinishTime,
            Result = currentBuild.Result,
            Status = currentBuild.Status,
          };
        }
        
        /// <summary>
        /// With a releaseVersion, the Major, Minor, Patch and revisionNumber variables are written
        /// into the pipeline definition and saved before the build is queued, so the queued run
        /// reads them and later runs keep them. Any exception returns an empty PipelineDataDto
        /// instead of throwing.
        /// </summary>
        public async Task<PipelineDataDto> TriggerAzureDevOpsPipeline(
            int pipelineDefinitionId,
            ReleaseVersion? releaseVersion = null)
        {
            var credentials = new VssBasicCredential(string.Empty, _personalAccessToken);
            var buildClient = new BuildHttpClient(new Uri(_projectUrl), credentials);

            var buildRequest = new Build
            {
                Definition = new DefinitionReference { Id = pipelineDefinitionId }
            };

            try
            {
                if (releaseVersion != null)
                {
                    var buildDefinition = await buildClient.GetDefinitionAsync(_projectName, pipelineDefinitionId);

                    // The indexer adds the variable or replaces an existing one of the same name.
                    buildDefinition.Variables["Major"] = new BuildDefinitionVariable
                    {
                        AllowOverride = true,
                        Value = releaseVersion.Major.ToString()
                    };

                    buildDefinition.Variables["Minor"] = new BuildDefinitionVariable
                    {
                        AllowOverride = true,
                        Value = releaseVersion.Minor.ToString()
                    };

                    buildDefinition.Variables["Patch"] = new BuildDefinitionVariable
                    {
                        AllowOverride = true,
                        Value = releaseVersion.Patch.ToString()
                    };

                    buildDefinition.Variables["revisionNumber"] = new BuildDefinitionVariable
                    {
                        AllowOverride = true,
                        Value = releaseVersion.Revision.ToString()
                    };

                    await buildClient.UpdateDefinitionAsync(buildDefinition);
                }

                var build = await buildClient.QueueBuildAsync(buildRequest, _projectName);

                return new PipelineDataDto
                {
                    Id = build.Id,
                    FinishTime = build.FinishTime,
                    Result = build.Result,
                    Status = build.Status,
                };
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);

                return new PipelineDataDto();
            }
        }

        public async Task<PipelineDataDto?> GetLatestPipelineBuildData(int pipelineDefinitionId)
        {
            var credentials = new VssBasicCredential(string.Empty, _personalAccessToken);
            var buildClient = new BuildHttpClient(new Uri(_projectUrl), credentials);

            // Requests only the single build that started most recently for this definition.
            var build = (await buildClient.GetBuildsAsync(_projectName, new[] { pipelineDefinitionId }, top: 1, queryOrder: BuildQueryOrder.StartTimeDescending))
                .FirstOrDefault();

            if (build != null)
            {
                // Returns null when the definition has no builds; otherwise the build is
                // re-fetched for its current state.
                return await GetPipelineBuildData(buildClient, build);
            }

            return null;
        }

        public async Task<string> GetDbDifferences()
        {
            var container = _blobService.GetBlobContainerClient();
            var response = await container.GetBlobClient("all_differences.json").DownloadContentAsync();
            // Appending "" turns the downloaded BinaryData into text through its ToString, which
            // decodes UTF-8.
            return response.Value.Content + "";
        }

        /// <summary>
        /// An empty token does nothing and keeps the session.
        /// </summary>
        public async Task LogoutAsync(string refreshToken)
        {
          if (!string.IsNullOrEmpty(refreshToken))
          {
            var httpClient = _httpClientFactory.CreateClient();

            var keycloakConfig = _configuration.GetSection("Keycloak");

            var revokeEndpoint = keycloakConfig["Authority"] + "/protocol/openid-connect/revoke";

            var requestBody = new Dictionary<string, string>
              {
                { "client_id", keycloakConfig["ClientId"] },
                { "client_secret", keycloakConfig["ClientSecret"] },
                { "token", refreshToken }
              };

            var response = await httpClient.PostAsync(revokeEndpoint, new FormUrlEncodedContent(requestBody));

            // Throws on a non-success status before the session keys are removed, so a failed
            // revocation leaves the User, CalcInput and CalcOutput data in place.
            response.EnsureSuccessStatusCode();

            await _sessionService.RemoveSessionDataAsync("User");
            await _sessionService.RemoveSessionDataAsync("CalcInput");
            await _sessionService.RemoveSessionDataAsync("CalcOutput");
          }
        }

        /// <summary>
        /// Exchanges a refresh token for a new token pair at the token endpoint. An empty input
        /// throws ArgumentException; a non-success response, or a reply missing either token,
        /// throws UnauthorizedAccessException.
        /// </summary>
        public async Task<(string accessToken, string refreshToken)> RefreshTokenAsync(string refreshToken)
        {
          if (string.IsNullOrEmpty(refreshToken))
          {
            throw new ArgumentException("Missing refresh token");
          }

          var httpClient = _httpClientFactory.CreateClient();

          var keycloakConfig = _configuration.GetSection("Keycloak");

          var tokenEndpoint = keycloakConfig["Authority"] + "/protocol/openid-connect/token";

          var requestBody = new Dictionary<string, string>
            {
              { "client_id", keycloakConfig["ClientId"] },
              { "client_secret", keycloakConfig["ClientSecret"] },
              { "refresh_token", refreshToken },
              { "grant_type", "refresh_token" }
            };

          var response = await httpClient.PostAsync(tokenEndpoint, new FormUrlEncodedContent(requestBody));
          if (!response.IsSuccessStatusCode)
          {
            throw new UnauthorizedAccessException("Refresh failed");
          }

          var json = await response.Content.ReadAsStringAsync();
          var root = JsonDocument.Parse(json).RootElement;

          // TryGetProperty yields null for a missing property; GetString returns null for a JSON
          // null and throws on a non-string value.
          var newAccessToken = root.TryGetProperty("access_token", out var accessProp) ? accessProp.GetString() : null;
          var newRefreshToken = root.TryGetProperty("refresh_token", out var refreshProp) ? refreshProp.GetString() : null;

          if (newAccessToken == null || newRefreshToken == null)
          {
            throw new UnauthorizedAccessException("Refresh failed");
          }

          return (accessToken: newAccessToken, refreshToken: newRefreshToken);
        }

        public (bool success, string message) SaveFeedback(string userId, string userEmail, SendFeedbackDto feedback)
        {
          var query = UserQueries.GetInsertFeedbackQuery();

          // The date is stored as a UTC string. A blank email or subject becomes DBNull, so the
          // column gets NULL rather than an empty string.
          var paramList = new Dictionary<string, object?>
          {
              { "@UserID", userId },
              { "@Date", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") },
              { "@Name", feedback.Name },
              { "@Email", !string.IsNullOrWhiteSpace(userEmail) ? userEmail : DBNull.Value },
              { "@Subject", !string.IsNullOrWhiteSpace(feedback.Subject) ? feedback.Subject : DBNull.Value },
              { "@FeedbackMessage", feedback.FeedbackMessage }
          };

          var result = _sqlDB.SqlQuery(query, paramList);

          // Returns the query's Success flag and its ErrorMsg as the message.
          return (success: result.Success, errorMsg: result.ErrorMsg);
        }
    }
}
