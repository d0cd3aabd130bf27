/*
 * Backs product version management: it reads and writes the per-product update row in
 * WinUpdateInfo. For the winsw product it also tracks desktop and web publication in
 * ApplicationUpdateInfo and republishes a static.json blob describing the latest desktop release.
 * It further queues and polls Azure DevOps build pipelines with a personal access token and
 * downloads a database differences file from blob storage. Settings are read from configuration
 * once, at construction, and a single SqlDataBase instance serves every query of a service
 * instance.
 */
using API.DTOs;
using API.IServices;
using API.Utils;

using Azure;
using Azure.Core;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Blobs.Specialized;

using Tordalio;
using TordalioTypes.Queries;
using DRATAREN.DTOs;

using Microsoft.TeamFoundation.Build.WebApi;
using Microsoft.Extensions.Configuration;
using Microsoft.VisualStudio.Services.Common;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading.Tasks;

namespace API.Services
{
    public class UserService : IUserService
    {
        private readonly IConfiguration _configuration;
        private readonly IBlobService _blobService;
        private readonly string _projectUrl;
        /// <summary>
        /// Used as the basic-auth password, with an empty user name, when talking to Azure DevOps.
        /// </summary>
        private readonly string _personalAccessToken;
        private readonly string _projectName;
        /// <summary>
        /// Created once and shared by every query this instance runs.
        /// </summary>
        private SqlDataBase _sqlDB;

        public UserService(
            IConfiguration configuration,
            IBlobService blobService)
        {
            _configuration = configuration;
            _blobService = blobService;
            _projectUrl = _configuration.GetSection("AzureDevops").GetSection("ProjectUrl").Value;
            _personalAccessToken = _configuration.GetSection("AzureDevops").GetSection("DbUpdatePersonalAccessToken").Value;
            _projectName = _configuration.GetSection("AzureDevops").GetSection("ProjectName").Value;
            _sqlDB = new SqlDataBase();
        }

        public VersionInformationDto GetVersionInformation(enProjectTypes projectType)
        {
            VersionInformationDto dto = new VersionInformationDto();
            string query = @" SELECT    *
                              FROM      WinUpdateInfo
                              WHERE     WinProduct = @projectType AND infoClass = 'UPDATE'";
            Dictionary<string, object> queryParams = new Dictionary<string, object>()
            {
                { "@projectType", projectType.ToString() }
            };

            SqlDBResult res = _sqlDB.SqlQuery(query, queryParams);
            if (res.Success)
            {
                // Every matching row overwrites the DTO, so with several rows the last one read
                // wins; with none, the DTO keeps its defaults and Type is not set here.
                foreach (Dictionary<string, SqlDBResult.value> row in res.Data)
                {
                    dto.Type = projectType;
                    dto.Version = row["WinVersion"].s;
                    dto.Download = row["WinDownload"].s;
                    dto.Languages.DE = row["DE"].s;
                    dto.Languages.EN = row["EN"].s;
                    dto.Languages.FR = row["FR"].s;
                    dto.Languages.IT = row["IT"].s;
                    dto.Languages.ES = row["ES"].s;
                    dto.Languages.PT = row["PT"].s;
                    dto.Languages.RU = row["RU"].s;
                    dto.Languages.CN = row["CN"].s;
                    dto.Languages.JP = row["JP"].s;
                    dto.Languages.KO = row["KO"].s;
                    dto.Languages.VN = row["VN"].s;
                }
            }
            // Other products stop here, while winsw replaces the version with
            // ApplicationUpdateInfo data below.
            if (!projectType.Equals(enProjectTypes.winsw))
            {
                return dto;
            }

            string getVersionQuery = @" SELECT    Version, ZipFileUrl
                                        FROM      ApplicationUpdateInfo
                                        WHERE      WebPublishDate IS NOT NULL AND ApplicationName = 'winsw'
                                        ORDER BY     WebPublishDate DESC";


            string getVersionQueryDesktop = @" SELECT    Version, ZipFileUrl
                                        FROM      ApplicationUpdateInfo
                                        WHERE      DesktopPublishDate IS NOT NULL AND ApplicationName = 'winsw'
                                        ORDER BY     DesktopPublishDate DESC";

            // The newest desktop-published row becomes the current Version and ZipFileUrl,
            // overwriting the WinUpdateInfo value; with no such row, both become empty strings.
            SqlDBResult webResBefore = _sqlDB.SqlQuery(getVersionQueryDesktop, null);

            if (webResBefore.Success && webResBefore.Data.Count > 0)
            {
                dto.Version = webResBefore.Data[0]["Version"].s;
                dto.ZipFileUrl = webResBefore.Data[0]["ZipFileUrl"].s;
            }
            else
            {
                dto.Version = "";
                dto.ZipFileUrl = "";
            }

            // The newest web-published row is compared with that current desktop release.
            SqlDBResult webRes = _sqlDB.SqlQuery(getVersionQuery, null);

            // Set New Version
            if (webRes.Success && webRes.Data.Count > 0)
            {
                string newVersion = webRes.Data[0]["Version"].s;
                string newZipFileUrl = webRes.Data[0]["ZipFileUrl"].s;

                // Check if version and zip file url published on website are the same as the current version
                if (newVersion.Equals(dto.Version) && newZipFileUrl.Equals(dto.ZipFileUrl))
                {
                    return dto;
                }

                // Set only when the web release differs in version or zip URL: desktop 1.2 and web
                // 1.3 give NewVersion 1.3, and otherwise both stay at their defaults.
                dto.NewVersion = newVersion;
                dto.NewZipFileUrl = newZipFileUrl;

            }

            return dto;
        }

        /// <summary>
        /// Parameter names match the placeholders of the WinUpdateInfo UPDATE in
        /// UpdateProjectVersion.
        /// </summary>
        private Dictionary<string, object> GetUpdateVersionInfoParams(VersionInformationDto updateVersionDto)
        {
            return new Dictionary<string, object>()
            {
                { "@version", updateVersionDto.Version },
                { "@download", updateVersionDto.Download },
                { "@langDE", updateVersionDto.Languages.DE },
                { "@langEN", updateVersionDto.Languages.EN },
                { "@langFR", updateVersionDto.Languages.FR },
                { "@langIT", updateVersionDto.Languages.IT },
                { "@langES", updateVersionDto.Languages.ES },
                { "@langPT", updateVersionDto.Languages.PT },
                { "@langRU", updateVersionDto.Languages.RU },
                { "@langCN", updateVersionDto.Languages.CN },
                { "@langJP", updateVersionDto.Languages.JP },
                { "@langKO", updateVersionDto.Languages.KO },
                { "@langVN", updateVersionDto.Languages.VN },
                { "@projectType", updateVersionDto.Type.ToString() }
            };
        }

         private Dictionary<string, object> GetApplicationUpdateInfoParams(VersionInformationDto updateVersionDto, Guid userId)
        {
            return new Dictionary<string, object>()
            {
                { "@userId", userId },
                { "@version", updateVersionDto.Version },
                { "@langDE", updateVersionDto.Languages.DE },
                { "@langEN", updateVersionDto.Languages.EN },
                { "@langFR", updateVersionDto.Languages.FR },
                { "@langIT", updateVersionDto.Languages.IT },
                { "@langES", updateVersionDto.Languages.ES },
                { "@langPT", updateVersionDto.Languages.PT },
                { "@langRU", updateVersionDto.Languages.RU },
                { "@langCN", updateVersionDto.Languages.CN },
                { "@langJP", updateVersionDto.Languages.JP },
                { "@langKO", updateVersionDto.Languages.KO },
                { "@langVN", updateVersionDto.Languages.VN }
            };
        }

        public async Task<bool> UpdateProjectVersion(VersionInformationDto updateVersionDto, Guid userId)
        {
            string queryDesktopOrWinsw = @" UPDATE    WinUpdateInfo
                                SET       WinVersion = @version,
                                          WinDownload = @download,
                                          DE = @langDE,
                                          EN = @langEN,
                                          FR = @langFR,
                                          IT = @langIT,
                                          ES = @langES,
                                          PT = @langPT,
                                          RU = @langRU,
                                          CN = @langCN,
                                          JP = @langJP,
                                          KO = @langKO,
                                          VN = @langVN,
                                          LastChange = getdate()
                                WHERE     InfoClass = 'UPDATE'
                                AND       WinProduct = @projectType ";

            // The product row is updated first, and its result decides whether the winsw steps run
            // at all.
            SqlDBResult res = _sqlDB.SqlQuery(queryDesktopOrWinsw, GetUpdateVersionInfoParams(updateVersionDto));

            // If new version isn't 'winsw' => it is not an winsw update.
            if (!updateVersionDto.Type.Equals(enProjectTypes.winsw) || !res.Success)
            {
                // Non-winsw products, or a failed first update, end here with that update's
                // result.
                return res.Success;
            }

            // Update DB with user
            string queryWinsw = $"UPDATE ApplicationUpdateInfo SET DesktopPublishDate = getdate(), " +
                                $" UserID = @userId, " +
                                $" DE = @langDE,  " +
                                $" EN = @langEN,  " +
                                $" FR = @langFR,  " +
                                $" IT = @langIT,  " +
                                $" ES = @langES,  " +
                                $" PT = @langPT,  " +
                                $" CN = @langCN,  " +
                                $" JP = @langJP,  " +
                                $" KO = @langKO,  " +
                                $" VN = @langVN,  " +
                                $" RU = @langRU " +
                                $"Where Version LIKE @version AND ApplicationName = 'winsw'";

            // Marks the release whose Version matches @version through LIKE as desktop-published
            // now, by this user, with the new notes. Its result is only checked at the end, so
            // static.json is rebuilt either way.
            SqlDBResult res2 = _sqlDB.SqlQuery(queryWinsw, GetApplicationUpdateInfoParams(updateVersionDto, userId));

            try
            {
                // Any exception from the rebuild, such as an empty query result or an unparsable
                // date, is logged and becomes false, and the UPDATEs already run are not rolled
                // back here.
                bool updateJsonFileResult = await UpdateStaticJsonFile();
                // True only when both updates and the upload succeed.
                return res.Success && res2.Success && updateJsonFileResult;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        private async Task<bool> UpdateStaticJsonFile()
        {

            // TOP(1) with the descending DesktopPublishDate order picks the latest desktop
            // release, the same row GetVersionInformation reports as current.
            string query = @"SELECT TOP(1)
                                Version,
                                Signature,
                                DesktopPublishDate,
                                ZipFileUrl,
                                EN
                            FROM ApplicationUpdateInfo
                            Where DesktopPublishDate IS NOT NULL AND ApplicationName = 'winsw'
                            Order By DesktopPublishDate DESC";

            SqlDBResult resDbResult = _sqlDB.SqlQuery(query, null);

            if (!resDbResult.Success)
            {
                return false;
            }

            // The date must arrive as yyyy-MM-dd HH:mm:ss; it is read as UTC and written below in
            // ISO form with a Z suffix. Data[0] throws when no row matches, and the caller catches
            // that.
            DateTime versionDate = DateTime.ParseExact(resDbResult.Data[0]["DesktopPublishDate"].s, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);

            string content = JsonUtils.ToJson(new StaticJsonFileDto
            {
                version = resDbResult.Data[0]["Version"].s,
                signature = resDbResult.Data[0]["Signature"].s,
                notes = resDbResult.Data[0]["EN"].s,
                url = resDbResult.Data[0]["ZipFileUrl"].s,
                pub_date = versionDate.ToString("yyyy-MM-ddTHH:mm:ss'Z'")
            });

            // The blob name never changes and the upload below overwrites, so each publish
            // replaces the previous file.
            BlobClient blobClient = GetBlobContainerClient().GetBlobClient("static.json");

            try
            {
                using (MemoryStream ms = new(Encoding.UTF8.GetBytes(content)))
                {
                    await blobClient.UploadAsync(ms, true);
                }
            }
            catch (Azure.RequestFailedException e)
            {
                // Only storage request failures are handled here, and other exceptions reach
                // UpdateProjectVersion.
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        public void SaveWinUpdate(Guid userID, List<string> param50)
        {
            // An empty user id means nothing is recorded.
            if (userID == Guid.Empty)
                return;
            // The name is WinUpdate_ plus the local year and a two-digit month (month 3 ends in
            // 03), so each month gets its own table.
            string versionTableName = $"WinUpdate_{DateTime.Now.Year:####}{DateTime.Now.Month:00}";
            // The table is created or updated before the insert, and neither query's result is
            // checked.
            _sqlDB.SqlQuery(UserQueries.GetCreateOrUpdateVersionTableQuery(versionTableName), null);
            _sqlDB.SqlQuery(UserQueries.GetInsertVersionQuery(versionTableName, userID, param50), null);
        }
        
        
        private BlobContainerClient GetBlobContainerClient()
        {
            // A new BlobServiceClient is built on each call from the TauriBlobStorage connection
            // string and the configured container name.
            string containerName = _configuration.GetSection("StorageContainers").GetSection("TauriUpdater").Value;
            var connectionString = _configuration.GetConnectionString("TauriBlobStorage");
            BlobContainerClient tauriBlobContainerClient = new BlobServiceClient(connectionString).GetBlobContainerClient(containerName);
            return tauriBlobContainerClient;
        }
    

        public async Task<PipelineDataDto> GetPipelineBuildData(BuildHttpClient buildClient, Build build)
        {
            // Fetches the build again by project and id, so the returned status and result are
            // current rather than those of the passed object.
            Build pipelineBuild = await buildClient.GetBuildAsync(build.Project.Name, build.Id);
                
            return new PipelineDataDto
            {
                Id = pipelineBuild.Id,
                FinishTime = pipelineBuild.FinishTime,
                Result = pipelineBuild.Result,
                Status = pipelineBuild.Status
            };
        }

        public async Task<PipelineDataDto> TriggerAzureDevOpsPipeline(int pipelineDefinitionId, ReleaseVersion releaseVersion)
        {
           
            // Credentials and client are built anew on each call from the stored settings.
            VssBasicCredential credentials = new VssBasicCredential(string.Empty, _personalAccessToken);

            BuildHttpClient buildClient = new BuildHttpClient(new Uri(_projectUrl), credentials);

        
            var buildRequest = new Build
            {
                Definition = new DefinitionReference { Id = pipelineDefinitionId }
            };

            try
            {
                
                // With a release version, Major, Minor, Patch and revisionNumber are written into
                // the definition as overridable variables and the definition is saved, so the
                // values persist on the definition and not just for this run.
                if (releaseVersion != null)
                {
                    // Make version Variables mutable
                    var definition = await buildClient.GetDefinitionAsync(project: _projectName, definitionId: pipelineDefinitionId);
                    definition.Variables["Major"] = new BuildDefinitionVariable { AllowOverride = true, Value = releaseVersion.Major.ToString() };
                    definition.Variables["Minor"] = new BuildDefinitionVariable { AllowOverride = true, Value = releaseVersion.Minor.ToString() };
                    definition.Variables["Patch"] = new BuildDefinitionVariable { AllowOverride = true, Value = releaseVersion.Patch.ToString() };
                    definition.Variables["revisionNumber"] = new BuildDefinitionVariable { AllowOverride = true, Value = releaseVersion.Revision.ToString() };
                    await buildClient.UpdateDefinitionAsync(definition);
                }
                // Start the pipeline
                Build result = await buildClient.QueueBuildAsync(buildRequest, project: _projectName);

               
                // Reports the state at queue time, and GetLatestPipelineBuildData reads it again
                // later.
                return new PipelineDataDto
                {
                    Id = result.Id,
                    FinishTime = result.FinishTime,
                    Result = result.Result,
                    Status = result.Status
                };
            }
            catch (Exception ex)
            {

                Console.WriteLine(ex.Message);

                // Any failure, whether in the definition update or in the queueing, is logged and
                // yields an empty PipelineDataDto instead of an exception.
                return new PipelineDataDto();
            }
           

        }

        public async Task<PipelineDataDto> GetLatestPipelineBuildData(int pipelineDefinitionId)
        {
        
            VssBasicCredential credentials = new VssBasicCredential(string.Empty, _personalAccessToken);

            BuildHttpClient buildClient = new BuildHttpClient(new Uri(_projectUrl), credentials);

            // Only the newest build by start time is requested, and errors here are not caught.
            List<Build> builds = await buildClient.GetBuildsAsync(project: _projectName, definitions: new[] { pipelineDefinitionId }, top: 1, queryOrder: BuildQueryOrder.StartTimeDescending);
            
            Build build = builds.FirstOrDefault();

            if (build != null)
            {
                PipelineDataDto pipelineBuild = await GetPipelineBuildData(buildClient, build);
                return pipelineBuild;
            }

         
            // null when the definition has no builds yet.
            return null;
        }

        public async Task<string> GetDbDifferences()
        {
            BlobContainerClient bitzerplusStorage = _blobService.GetBlobContainerClient();

            // Downloads the whole blob into memory, and a missing blob raises the storage
            // exception to the caller.
            Response<BlobDownloadResult> d = await bitzerplusStorage.GetBlobClient("all_differences.json").DownloadContentAsync();

            // Content is BinaryData, whose ToString decodes the bytes as UTF-8 text.
            return d.Value.Content.ToString();
        }
    }
}
