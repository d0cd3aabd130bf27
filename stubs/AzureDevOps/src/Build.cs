// Stand-in for the Azure DevOps build types that DRATAREN reads and queues: a build (id, state,
// finish time, project, definition), a definition with its variables, and the build state enums
// in the wire names of the build REST routes.
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.TeamFoundation.Core.WebApi;

namespace Microsoft.TeamFoundation.Build.WebApi
{
    public enum BuildResult
    {
        None,
        Succeeded,
        PartiallySucceeded,
        Failed,
        Canceled
    }

    public enum BuildStatus
    {
        None,
        InProgress,
        Completed,
        Cancelling,
        Postponed,
        NotStarted,
        All
    }

    public enum BuildQueryOrder
    {
        FinishTimeAscending,
        FinishTimeDescending,
        QueueTimeDescending,
        QueueTimeAscending,
        StartTimeDescending,
        StartTimeAscending
    }

    public class DefinitionReference
    {
        public int Id { get; set; }

        public string? Name { get; set; }

        public TeamProject? Project { get; set; }

        /// <summary>Fields the caller does not read, kept so an updated definition is sent back whole.</summary>
        [JsonExtensionData]
        public Dictionary<string, JsonElement>? Other { get; set; }
    }

    public class BuildDefinitionVariable
    {
        public bool AllowOverride { get; set; }

        public string? Value { get; set; }

        [JsonExtensionData]
        public Dictionary<string, JsonElement>? Other { get; set; }
    }

    public class BuildDefinition : DefinitionReference
    {
        public Dictionary<string, BuildDefinitionVariable> Variables { get; set; } = new();
    }

    public class Build
    {
        public int Id { get; set; }

        public DateTime? FinishTime { get; set; }

        public BuildResult? Result { get; set; }

        public BuildStatus? Status { get; set; }

        public TeamProject? Project { get; set; }

        public DefinitionReference? Definition { get; set; }
    }
}
