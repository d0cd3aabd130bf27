using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRATAREN.DTOs;

namespace DRATAREN.IServices
{
    /// <summary>
    /// Covers version rights, database differences, build pipelines, feedback and sign-in tokens
    /// for a user.
    /// </summary>
    public interface IUserService
    {
        /// <summary>
        /// Gets the corresponding version authorizations for the user for the given project type
        /// </summary>
        /// <param name="projectType">The application version</param>
        ///  <returns>The VersionInformationDto holding the user's authorization for the given project type</returns>
        VersionInformationDto GetVersionInformation(enProjectTypes projectType);

        /// <summary>
        /// The userId must be the Guid of the user whose version data is changed.
        /// </summary>
        Task<bool> UpdateProjectVersion(VersionInformationDto updateVersionDto, Guid userId);

        /// <summary>
        /// Save the UI response for a given WIN update.
        /// </summary>
        /// <param name="userID">The user.</param>
        /// <param name="param50">0 element will contain the UI response</param>
        void SaveWinUpdate(Guid userID, List<string> param50);

        /// <summary>
        /// Gets the current dbBackup and the current access db db and builds the url with the differences
        /// </summary>
        Task<string> GetDbDifferences();

        /// <summary>
        /// Triggers a build pipeline ina azure devops using the id folder
        /// </summary>
        /// <param name="pipelineDefinitionId">Id of the folder</param>
        /// <param name="releaseVersion">Version information about the release</param>
        Task<PipelineDataDto> TriggerAzureDevOpsPipeline(int pipelineDefinitionId, ReleaseVersion? releaseVersion = null);

        /// <summary>
        /// Reads the newest run of the given pipeline definition without starting a new one.
        /// </summary>
        Task<PipelineDataDto> GetLatestPipelineBuildData(int pipelineDefinitionId);

        (bool success, string message) SaveFeedback(string userId, string userEmail, SendFeedbackDto feedback);

        // OAuth2/OIDC Token Management methods
        Task LogoutAsync(string refreshToken);
        /// <summary>
        /// Gives back a new access token and a new refresh token; the caller should store both.
        /// </summary>
        Task<(string accessToken, string refreshToken)> RefreshTokenAsync(string refreshToken);
    }
}
