// Stand-in for the Azure DevOps team project reference that a build names (its name is the
// project part of the build routes).
namespace Microsoft.TeamFoundation.Core.WebApi
{
    public class TeamProject
    {
        public string? Name { get; set; }
    }
}
