/*
 * Stores, lists, deletes, imports and exports binary .tordalio project files, each a
 * TordalioProjectFile. A project is saved as a row in the UserProjects SQL table plus a blob named
 * after that row's ProjectID, zero-padded to nine digits. Loading and importing deserialize
 * through the shared type binder and clear Input.ModeACC. Status from saving and deleting comes
 * back as a string, where an empty string means success.
 */
using Tordalio;
using DRATAREN.DTOs;
using DRATAREN.IServices;
using DRATAREN.Utils;
using Microsoft.ApplicationInsights;
using Microsoft.AspNetCore.Mvc;
using System.Runtime.Serialization.Formatters.Binary;
using Azure.Storage.Blobs;
using Azure.Storage.Sas;

namespace DRATAREN.Services
{
    public class ProjectService : IProjectService
    {
        /// <summary>
        /// Name of the blob container, read from configuration section
        /// StorageContainers:UserProjects; every blob call in this class uses it.
        /// </summary>
        private readonly string _userProjects;
        private readonly string _blobStorageConnString;
        private readonly TelemetryClient _telemetryClient;
        // The types a .tordalio file may hold: the project file, its input and its options.
        private static readonly GalreVel.AllowedTypesBinder _projectFileBinder =
            new(typeof(TordalioProjectFile).Assembly, typeof(CalculationInput).Assembly);

        public ProjectService(IConfiguration configuration, TelemetryClient telemetryClient)
        {
            // Missing keys give null here; nothing is checked until a blob client is built.
            _userProjects = configuration.GetSection("StorageContainers").GetSection("UserProjects").Value;
            _blobStorageConnString = configuration.GetConnectionString("BlobStorage");
            _telemetryClient = telemetryClient;
        }

        /// <summary>
        /// Falls back to a project built from the request's Inputs and Options when the blob lookup
        /// gives null. It also gives null when ProjectId is null, the download fails, or the blob
        /// holds another type. Returns null only if both paths fail.
        /// </summary>
        public async Task<TordalioProjectFile?> LoadProject(ProjectBodyDto projectBodyDto)
        {
            return await LoadProjectById(projectBodyDto?.ProjectId) ??
                   (projectBodyDto?.Inputs != null
                            ? new TordalioProjectFile(projectBodyDto.Inputs.ModulID, projectBodyDto.Inputs, projectBodyDto.Options) 
                            : null);
        }

        private async Task<TordalioProjectFile?> LoadProjectById(int? id)
        {
            var blobServiceClient = CreateBlobClient();
            var containerClient = blobServiceClient.GetBlobContainerClient(_userProjects);
            // Pads to nine digits, so id 42 becomes "000000042.tordalio". A null id gives just
            // ".tordalio", which normally fails to download and ends in the catch below.
            var filename = id?.ToString("000000000") + ".tordalio";
            var blobClient = containerClient.GetBlobClient(filename);

            // Create service sas url
            var serviceSasUrl = blobClient.GenerateSasUri(Azure.Storage.Sas.BlobSasPermissions.Read, DateTimeOffset.Now + TimeSpan.FromMinutes(1000));
            var httpClient = new HttpClient();
            TordalioProjectFile? data = null;

            try
            {
                await using var stream = await httpClient.GetStreamAsync(serviceSasUrl);

                var bf = new BinaryFormatter();
                // Deserialization goes through the shared binder, the same one ImportProject uses.
                bf.Binder = _projectFileBinder;
                data = bf.Deserialize(stream) as TordalioProjectFile;
                if (data != null)
                    data.Input.ModeACC = false; 
            }
            catch (Exception ex)
            {
                // Failures are only logged, so callers see null rather than an exception.
                _telemetryClient.TrackEvent($"Project with id: {id}");
                _telemetryClient.TrackException(ex);
            }

           
            return data;
        }



        public async Task<string> SaveProject(UserData user, SaveProjectInformationDto saveProjectInformation)
        {
            if (string.IsNullOrEmpty(user.MyTordalioAzID)) { return "Not logged in to MyTORDALIO "; }
            var isDeleted  = 0;
            var title      = saveProjectInformation.ProjectTitle;
            // The 'T' and 'Z' are literal characters, so the stored text ends in Z whatever the
            // DateTime's Kind.
            var changeDate = saveProjectInformation.Date.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");

            title = Converter.CleanString(title);

            var sqlInsert = new List<KeyValuePair<string, string>> {
                new("MyTordalioID", "0"),
                new("MyTordalioAzID", user.MyTordalioAzID),
                new("Title", title),
                new("IsDeleted", isDeleted.ToString()),
                new("ChangeDate", changeDate),
            };

            var sql = new SqlDataBase();
            // The returned ProjectID also names the blob, so the insert must come before the
            // upload.
            var projectId = sql.InsertQuery_WEB("UserProjects", sqlInsert, true);

            // Zero or a negative value is treated as a failed insert, and no blob is written.
            if (projectId <= 0)
            {
                return "Insert into projects database failed";
            }

            // On success this is the empty string from SaveProjectAsBlob.
            var saveAsBlobResult = await SaveProjectAsBlob(user, projectId, saveProjectInformation);

            return saveAsBlobResult;
        }

        private async Task<string> SaveProjectAsBlob(UserData user, int projectId, SaveProjectInformationDto saveProjectInformation)
        {
            var input = saveProjectInformation.Inputs;
            var moduleId = saveProjectInformation.ModuleId;
            var options = saveProjectInformation.Options;
            var msg = "";

            //save input as binary file
            var filename = projectId.ToString("000000000") + ".tordalio";
            var blobServiceClient = CreateBlobClient();
            var containerClient = blobServiceClient.GetBlobContainerClient(_userProjects);
            var blobClient = containerClient.GetBlobClient(filename);

            try
            {
                // The stream is created inside the try, so it is disposed whether or not the
                // upload throws.
                await using Stream stream = new MemoryStream();
                var project = new TordalioProjectFile(moduleId, input, options);

                var bf = new BinaryFormatter();
                // Serializing leaves the position at the end of the stream.
                bf.Serialize(stream, project);

                // Rewinding lets UploadAsync read the whole serialized project instead of zero
                // bytes.
                stream.Seek(0, SeekOrigin.Begin);
                // With overwrite, saving again under an existing ProjectID replaces the blob.
                await blobClient.UploadAsync(stream, overwrite: true);
            }
            catch (Azure.RequestFailedException)
            {
                // Only storage request failures are caught; a serialization exception still
                // reaches the caller.
                msg = user != null ? user.GetToken("WIN_ErrSaveFile") : "Save error";
            }

            return msg;
        }

        public GetListOfMyProjectsResult GetUserProjects(UserData user)
        {
            // Stays null when the user has no MyTordalioAzID or the query fails, so callers must
            // check for null.
            GetListOfMyProjectsResult erg = null!;


            if (!string.IsNullOrEmpty(user.MyTordalioAzID))
            {
                // Only rows not flagged IsDeleted are listed, ordered by ProjectID.
                var sql = " SELECT   [ProjectID],[MyTordalioAzID],[Title],[IsDeleted],[ChangeDate]          FROM     [UserProjects]          WHERE    [MyTordalioAzID] LIKE @MyTordalioAzID          AND      [IsDeleted] = 0          ORDER BY [ProjectID] ";
                var db = new SqlDataBase();
                var res = db.SqlQuery(sql, new Dictionary<string, object> { { "@MyTordalioAzID", user.MyTordalioAzID } });
                if (res.Success)
                {
                    erg = new GetListOfMyProjectsResult
                    {
                        ErrorCode = 0,
                        ErrorText = "",
                        WarningAutoChange = false,
                        NewItemIndex = 0
                    };
                    foreach (var r in res.Data)
                    {
                        // Each row maps Title, ChangeDate and ProjectID onto one list entry.
                        var text = r["Title"].s;
                        var chgdate = r["ChangeDate"].dt;
                        var value = r["ProjectID"].i;
                        erg.Data.Add(new GetListOfMyProjectsResult.datastruct { text = text, chgdate = chgdate, value = value });
                    }
                }
            }

            return erg;
        }

        public async Task<string> Delete(UserData user, int projid)
        {
            var err = "";
            var blobServiceClient = CreateBlobClient();
            var containerClient = blobServiceClient.GetBlobContainerClient(_userProjects);

            // Checks run in order: logged in, then a positive id, then the database steps; the
            // first failure picks the message.
            if (!string.IsNullOrEmpty(user.MyTordalioAzID))
            {
                if (projid > 0)
                {
                    var sql = " DELETE             FROM     [UserProjects]          WHERE    [MyTordalioAzID] LIKE @MyTordalioAzID          AND      [ProjectID] = '" +
                              projid + "' ";
                    var db = new SqlDataBase();
                    // The ownership query runs before the DELETE, so isOwner reflects the row as
                    // it was before removal.
                    var owned = db.SqlQuery(" SELECT   [ProjectID]          FROM     [UserProjects]          WHERE    [MyTordalioAzID] LIKE @MyTordalioAzID          AND      [ProjectID] = @ProjectID ",
                                            new Dictionary<string, object> { { "@MyTordalioAzID", user.MyTordalioAzID }, { "@ProjectID", projid } });
                    var isOwner = owned.Success && owned.Data.Any();
                    var res = db.SqlQuery(sql, new Dictionary<string, object> { { "@MyTordalioAzID", user.MyTordalioAzID } });
                    // The blob is removed only if the DELETE query succeeded and the row belonged
                    // to this user. Otherwise the method returns an error string.
                    if (res.Success && isOwner)
                    {
                        var filename = projid.ToString("000000000") + ".tordalio";

                        // Any exception from the blob delete is not caught here and reaches the
                        // caller.
                        await containerClient.DeleteBlobAsync(filename);
                    }
                    else
                    {
                        err = "Error with deleting project #" + projid;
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

        public TordalioProjectFile? ImportProject(IFormFile file)
        {
            TordalioProjectFile? project;
            using (var reader = file.OpenReadStream())
            {
                var bf = new BinaryFormatter();
                bf.Binder = _projectFileBinder;
                // Rewinding assumes the upload stream can seek. Exceptions here are not caught,
                // unlike in LoadProjectById.
                reader.Seek(0, SeekOrigin.Begin);
                project = bf.Deserialize(reader) as TordalioProjectFile;
                if (project != null)
                    project.Input.ModeACC = false;
            }
            return project;
        }

        public FileStreamResult ExportProject(CalculationBase calc, string projectName)
        {
            // Create a blob of the file
            MemoryStream stream = new();

            // The project is built from the calculation object itself, not from separate input and
            // options as on save.
            var project = new TordalioProjectFile(calc);

            var bf = new BinaryFormatter();
            bf.Serialize(stream, project);
            // Rewinding lets the response body start at the first serialized byte.
            stream.Seek(0, SeekOrigin.Begin);

            return new FileStreamResult(stream, "application/octet-stream")
            {
                FileDownloadName = projectName + ".tordalio",
            };
        }


        /// <summary>
        /// Builds a new client from the connection string on each call; no client is shared between
        /// methods.
        /// </summary>
        private BlobServiceClient CreateBlobClient()
        {
            return new BlobServiceClient(_blobStorageConnString);
        }
    }
}
