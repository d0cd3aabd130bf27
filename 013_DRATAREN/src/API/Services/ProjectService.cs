/*
 * Stores, lists, deletes, imports and exports user projects. Each project is a row in the
 * UserProjects table plus a binary-serialized blob in the configured container. The row's numeric
 * ID, zero-padded to nine digits with a ".tordalio" suffix, is the blob name, so load, save and
 * delete must all format it the same way. Saving first counts the user's projects through
 * GetUserProjects, then inserts the row, then uploads the blob under the new ID. Loading and
 * importing deserialize through the shared binder and force Input.ModeACC to false before
 * returning the project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using API.DTOs;
using API.IServices;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Specialized;
using Azure.Storage.Sas;
using Tordalio;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.ApplicationInsights;
using Microsoft.Extensions.Configuration;

namespace API.Services
{
    public class ProjectService : IProjectService
    {
        /// <summary>
        /// Container name from the StorageContainers:UserProjects setting, shared by load, save and
        /// delete; it is not checked for null here.
        /// </summary>
        private readonly string _userProjects;
        /// <summary>
        /// Each blob operation builds a fresh BlobServiceClient from this connection string in
        /// CreateBlobClient.
        /// </summary>
        private readonly string _blobStorageConnString;
        private readonly TelemetryClient _telemetryClient;
        // The types a .tordalio file may hold: the project file, its input and its options.
        private static readonly GalreVel.AllowedTypesBinder _projectFileBinder =
            new(typeof(TordalioProjectFile).Assembly, typeof(CalculationInput).Assembly);

        public ProjectService(IConfiguration configuration, TelemetryClient telemetryClient)
        {
            _userProjects = configuration.GetSection("StorageContainers").GetSection("UserProjects").Value;
            _blobStorageConnString = configuration.GetConnectionString("BlobStorage");
            _telemetryClient = telemetryClient;
        }

        public async Task<TordalioProjectFile> LoadProject(ProjectBodyDto projectBodyDto)
        {
            // ProjectId wins over Inputs: a body carrying both loads the stored blob and ignores
            // the inputs. A null body, or one with neither value, yields null.
            var projectFile = projectBodyDto?.ProjectId != null
                ? await LoadProjectById(projectBodyDto.ProjectId)
                : projectBodyDto?.Inputs != null ? new TordalioProjectFile(projectBodyDto.Inputs.ModulID, projectBodyDto.Inputs, projectBodyDto.Options) : null;
            return projectFile;
        }

        /// <summary>
        /// Returns null when the download, the deserialization or the cast fails, and logs the
        /// failure to telemetry instead of throwing.
        /// </summary>
        private async Task<TordalioProjectFile> LoadProjectById(int? id)
        {
            var blobServiceClient = CreateBlobClient();

            var containerName = _userProjects;
            var blobContainerClient = blobServiceClient.GetBlobContainerClient(containerName);

            // For id 42 the name is "000000042.tordalio"; a null id gives just ".tordalio", though
            // LoadProject only calls this with a non-null ID.
            var blobName = $"{id?.ToString("000000000")}.tordalio";
            var blobClient = blobContainerClient.GetBlobClient(blobName);
            // A read-only SAS URI valid for 1000 minutes, fetched with a plain HTTP GET below
            // rather than through the blob client. It is generated outside the try, so a failure
            // here reaches the caller instead of telemetry.
            var secureUri = blobClient.GenerateSasUri(BlobSasPermissions.Read, DateTimeOffset.Now + TimeSpan.FromMinutes(1000));
            var httpClient = new HttpClient();

            TordalioProjectFile data = null;
            try
            {
                await using var stream = await httpClient.GetStreamAsync(secureUri);
                var bf = new BinaryFormatter();
                // The binder has to be set before Deserialize. The as-cast then turns any other
                // root type into null.
                bf.Binder = _projectFileBinder;
                data = bf.Deserialize(stream) as TordalioProjectFile;
                // If Input is null this line throws after data is already set, so the catch logs
                // it and the partly usable file is still returned.
                if (data != null)
                    data.Input.ModeACC = false;
            }
            catch (Exception e)
            {
                _telemetryClient.TrackEvent($"Project with id: {id}");
                _telemetryClient.TrackException(e);
            }

            return data;
        }

        /// <summary>
        /// An empty msg means success. Every path still returns the submitted inputs and options,
        /// with Value 0 when no row was inserted.
        /// </summary>
        public async Task<ProjectResponseDto> SaveProject(UserData user, SaveProjectInformationDto saveProjectInformation)
        {
            var title = saveProjectInformation.ProjectTitle;
            var options = saveProjectInformation.Options;
            var date = saveProjectInformation.Date;
            // T and Z are copied as literal characters. The date is not converted to UTC here, so
            // the Z only reflects how the caller filled Date.
            var modDateString = date.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            var projID = 0;

            string msg;
            if (!string.IsNullOrEmpty(user.MyTordalioAzID))
            {
                var nprojs = GetUserProjects(user);
                // A null list from a failed query makes the lifted comparison false, so the save
                // is refused with the max-count message. With 99 projects a save goes ahead; with
                // 100 it is refused.
                if (nprojs?.Data.Count < 100)
                {
                    title = Converter.CleanString(title);
                    // Column name and value pairs for the new row. IsDeleted "0" is what makes the
                    // row show up in GetUserProjects.
                    var keyValueList = new List<KeyValuePair<string, string>>
                    {
                        new ("MyTordalioID", "0"),
                        new ("MyTordalioAzID", user.MyTordalioAzID),
                        new ("Title", title),
                        new ("IsDeleted", "0"),
                        new ("ChangeDate", modDateString)
                    };
                    var insert = new SqlDataBase();
                    projID = insert.InsertQuery_WEB("UserProjects", keyValueList);
                    // The returned ID becomes the blob name. If the upload then fails, the
                    // inserted row stays and the response carries both the error and the ID.
                    if (projID > 0)
                        msg = await SaveProjectAsBlob(user, projID, saveProjectInformation);
                    else
                        msg = "Insert into projects database failed";
                }
                else
                    msg = DataBase.Token("WEB_MaxCountOfProj", options.Lang);
            }
            else
                msg = "Not logged in to MyTORDALIO ";

            // Module comes from Inputs.ModulID, while the blob is built from ModuleId, so the two
            // values can differ.
            return new ProjectResponseDto()
            {
                Error = msg, 
                Success = string.IsNullOrEmpty(msg), 
                UserProjectInformation = new UserProjectInformationDto()
                {
                    Inputs = saveProjectInformation.Inputs,
                    Options = saveProjectInformation.Options,
                    ProjectInformation = new ProjectInformationDto() { 
                        Value = projID, 
                        Text = title, 
                        Module = saveProjectInformation.Inputs?.ModulID.ToString(),
                        Date = saveProjectInformation.Date
                    }
                }
            };
        }

        /// <summary>
        /// Returns "" on success. Only storage request failures are turned into a message;
        /// serialization exceptions reach SaveProject's caller.
        /// </summary>
        private async Task<string> SaveProjectAsBlob(UserData user, int projectId, SaveProjectInformationDto saveProjectInformation)
        {
            var input = saveProjectInformation.Inputs;
            var modul = saveProjectInformation.ModuleId;
            var options = saveProjectInformation.Options;
            string msg = "";

            // Same naming rule as loading and deleting: 1234 becomes "000001234.tordalio".
            var blobName = $"{projectId.ToString("000000000")}.tordalio";
            var blobServiceClient = CreateBlobClient();

            var containerName = _userProjects;
            var blobContainerClient = blobServiceClient.GetBlobContainerClient(containerName);

            var blobClient = blobContainerClient.GetBlobClient(blobName);
            try
            {
                await using Stream stream = new MemoryStream();
                var file = new TordalioProjectFile(modul, input, options); 
                var bin = new BinaryFormatter();
                bin.Serialize(stream, file);
                // Serialize leaves the position at the end, so without this rewind UploadAsync
                // would send zero bytes.
                stream.Seek(0, SeekOrigin.Begin);
                // Overwrite is true, so an existing blob with the same ID is replaced.
                await blobClient.UploadAsync(stream, true);
            }
            catch (Azure.RequestFailedException)
            {
                msg = user != null ? user.GetToken("WIN_ErrSaveFile") : "Save error";
            }
            return msg;
        }

        /// <summary>
        /// Returns null when the user has no MyTordalioAzID or the query fails. Otherwise it
        /// returns the rows not marked deleted, in ascending ProjectID order, so an empty list is
        /// still non-null.
        /// </summary>
        public GetListOfMyProjectsResult GetUserProjects(UserData user)
        {
            GetListOfMyProjectsResult list = null;
            if (!string.IsNullOrEmpty(user.MyTordalioAzID))
            {
                var sqlQuery = " SELECT   [ProjectID],[MyTordalioAzID],[Title],[IsDeleted],[ChangeDate]" +
                               "          FROM     [UserProjects]" +
                               "          WHERE    [MyTordalioAzID] LIKE @MyTordalioAzID" +
                               "          AND      [IsDeleted] = 0" +
                               "          ORDER BY [ProjectID] ";

                var db = new SqlDataBase();
                var dbr = db.SqlQuery(sqlQuery, new Dictionary<string, object> { { "@MyTordalioAzID", user.MyTordalioAzID } });
                if (dbr.Success)
                {
                    list = new GetListOfMyProjectsResult();
                    list.ErrorCode = 0;
                    list.ErrorText = "";
                    list.WarningAutoChange = false;
                    list.NewItemIndex = 0;
                    foreach (var irow in dbr.Data)
                    {

                        var val = new GetListOfMyProjectsResult.datastruct();
                        val.text = irow["Title"].s;
                        val.chgdate = irow["ChangeDate"].dt;
                        // ProjectID becomes value, the ID that Delete and the blob name use.
                        val.value = irow["ProjectID"].i;
                        list.Data.Add(val);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns "" on success or an error text. The blob is removed only when the DELETE
        /// succeeded and the ownership check found the row.
        /// </summary>
        public async Task<string> Delete(UserData user, int projid)
        {
            var err = "";
            var blobServiceClient = CreateBlobClient();

            var containerName = _userProjects;
            var blobContainerClient = blobServiceClient.GetBlobContainerClient(containerName);
            if (!string.IsNullOrEmpty(user.MyTordalioAzID))
            {
                // IDs of zero or below are rejected before any database call.
                if (projid > 0)
                {
                    var sqlQuery = " DELETE " +
                                   "          FROM     [UserProjects]" +
                                   "          WHERE    [MyTordalioAzID] LIKE @MyTordalioAzID" +
                                   "          AND      [ProjectID] = '" + projid.ToString() + "' ";
                    var db = new SqlDataBase();
                    // This lookup must come before the DELETE, because afterwards the row can no
                    // longer be found to prove ownership.
                    var owned = db.SqlQuery(" SELECT   [ProjectID]" +
                                            "          FROM     [UserProjects]" +
                                            "          WHERE    [MyTordalioAzID] LIKE @MyTordalioAzID" +
                                            "          AND      [ProjectID] = @ProjectID ",
                                            new Dictionary<string, object> { { "@MyTordalioAzID", user.MyTordalioAzID }, { "@ProjectID", projid } });
                    var isOwner = owned.Success && owned.Data.Count > 0;
                    // The DELETE runs whatever the lookup found; its WHERE clause limits it to the
                    // user's own row.
                    var dbr = db.SqlQuery(sqlQuery, new Dictionary<string, object> { { "@MyTordalioAzID", user.MyTordalioAzID } });
                    if (dbr.Success && isOwner)
                    {
                        var blobName = $"{projid.ToString("000000000")}.tordalio";
                        // The Azure SDK throws when the blob does not exist, and nothing here
                        // catches that.
                        await blobContainerClient.DeleteBlobAsync(blobName);
                    }
                    else
                    {
                        err = "Error with deleting project #" + projid.ToString();
                    }
                }
                else
                {
                    err = "Error: invalid project ID";
                }
            }
            else
            {
                err = "Error: not logged in to MyTORDALIO ";
            }

            return err;
        }

        /// <summary>
        /// Unlike LoadProjectById there is no catch, so a malformed upload throws to the caller. A
        /// valid file of another root type yields null.
        /// </summary>
        public TordalioProjectFile ImportProject(IFormFile file)
        {
            TordalioProjectFile data;
            using (var stream = file.OpenReadStream())
            {
                var bf = new BinaryFormatter();
                bf.Binder = _projectFileBinder;
                stream.Seek(0, SeekOrigin.Begin);
                data = bf.Deserialize(stream) as TordalioProjectFile;
                if (data != null)
                    data.Input.ModeACC = false;
            }

            return data;
        }

        /// <summary>
        /// The file is built from the calculation and serialized into memory, then sent as a
        /// download named projectName plus ".tordalio". The MemoryStream stays open here;
        /// FileStreamResult disposes it after the response is written.
        /// </summary>
        public FileStreamResult ExportProject(CalculationBase calc, string projectName)
        {
            var stream = new MemoryStream();
            var file = new TordalioProjectFile(calc);
            var bin = new BinaryFormatter();
            bin.Serialize(stream,file);
            stream.Seek(0, SeekOrigin.Begin);
            var fileResponse = new FileStreamResult(stream, "application/octet-stream")
                {FileDownloadName = projectName + ".tordalio"};
            return fileResponse;
        }

        private BlobServiceClient CreateBlobClient()
        {
            return new BlobServiceClient(_blobStorageConnString);
        }
    }
}
