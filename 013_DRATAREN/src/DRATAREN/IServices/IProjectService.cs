/*
 * Declares user project handling: loading, saving and deleting are asynchronous, while listing,
 * importing an uploaded IFormFile and exporting a calculation as a FileStreamResult under a
 * project name run synchronously.
 */
using DRATAREN.DTOs;
using Tordalio;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace DRATAREN.IServices
{
    public interface IProjectService
    {
        GetListOfMyProjectsResult GetUserProjects(UserData user);

        Task<TordalioProjectFile> LoadProject(ProjectBodyDto projectBodyDto);

        Task<string> SaveProject(UserData user, SaveProjectInformationDto saveProjectInformation);

        Task<string> Delete(UserData user, int projid);

        TordalioProjectFile ImportProject(IFormFile file);

        FileStreamResult ExportProject(CalculationBase calc, string projectName);
    }
}
