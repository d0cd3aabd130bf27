// Stand-in for the Azure DevOps server: the build definitions and builds of its team projects, kept
// in memory as the JSON they were given. Ids are handed out in order from 1; a definition's
// revision counts its saves; a queued build waits in the queue (status notStarted), since no build
// agent is attached to this server.

using System.Text.Json.Nodes;

namespace AzureDevOpsServerStub;

/// <summary>A request the server refuses: answered with the status code and the message.</summary>
public class BuildRequestException(int statusCode, string message) : Exception(message)
{
    public int StatusCode { get; } = statusCode;
}

public class BuildStore
{
    private readonly object _lock = new();
    private readonly Dictionary<int, JsonObject> _definitions = new();
    private readonly List<JsonObject> _builds = new();
    private int _lastDefinitionId;
    private int _lastBuildId;

    /// <summary>Creates a definition from the given one, with a new id, revision 1 and the project of the route.</summary>
    public JsonObject CreateDefinition(string project, JsonObject definition)
    {
        lock (_lock)
        {
            var stored = (JsonObject)definition.DeepClone();
            stored["id"] = ++_lastDefinitionId;
            stored["revision"] = 1;
            stored["project"] = new JsonObject { ["name"] = project };
            stored["variables"] ??= new JsonObject();
            _definitions[_lastDefinitionId] = stored;
            return (JsonObject)stored.DeepClone();
        }
    }

    public JsonObject GetDefinition(string project, int definitionId)
    {
        lock (_lock)
        {
            return (JsonObject)FindDefinition(project, definitionId).DeepClone();
        }
    }

    /// <summary>
    /// Replaces a definition with the given one, which must be the latest revision of it (as read
    /// by GET); the saved definition gets the next revision.
    /// </summary>
    public JsonObject UpdateDefinition(string project, int definitionId, JsonObject definition)
    {
        lock (_lock)
        {
            var current = FindDefinition(project, definitionId);
            var id = definition["id"]?.GetValue<int>();
            if (id != null && id != definitionId)
                throw new BuildRequestException(400, $"The definition id {id} in the body does not match the route's {definitionId}.");
            var revision = current["revision"]!.GetValue<int>();
            var givenRevision = definition["revision"]?.GetValue<int>();
            if (givenRevision != null && givenRevision != revision)
                throw new BuildRequestException(409, $"Definition {definitionId} is at revision {revision}; the update was made from revision {givenRevision}.");

            var stored = (JsonObject)definition.DeepClone();
            stored["id"] = definitionId;
            stored["revision"] = revision + 1;
            stored["project"] = current["project"]!.DeepClone();
            stored["variables"] ??= new JsonObject();
            _definitions[definitionId] = stored;
            return (JsonObject)stored.DeepClone();
        }
    }

    /// <summary>
    /// Queues a build of the definition the request names: the request as given, with a new id, the
    /// queue time, status notStarted, the project and a reference to the definition's current revision.
    /// </summary>
    public JsonObject QueueBuild(string project, JsonObject build)
    {
        lock (_lock)
        {
            var definitionId = build["definition"]?["id"]?.GetValue<int>()
                ?? throw new BuildRequestException(400, "The build names no definition id.");
            var definition = FindDefinition(project, definitionId);

            var stored = (JsonObject)build.DeepClone();
            stored["id"] = ++_lastBuildId;
            stored["status"] = "notStarted";
            stored["queueTime"] = DateTime.UtcNow;
            stored["project"] = definition["project"]!.DeepClone();
            stored["definition"] = new JsonObject
            {
                ["id"] = definitionId,
                ["name"] = definition["name"]?.DeepClone(),
                ["revision"] = definition["revision"]!.DeepClone(),
                ["project"] = definition["project"]!.DeepClone()
            };
            _builds.Add(stored);
            return (JsonObject)stored.DeepClone();
        }
    }

    public JsonObject GetBuild(string project, int buildId)
    {
        lock (_lock)
        {
            var build = _builds.FirstOrDefault(b => b["id"]!.GetValue<int>() == buildId && InProject(b, project))
                ?? throw new BuildRequestException(404, $"Build {buildId} does not exist in project {project}.");
            return (JsonObject)build.DeepClone();
        }
    }

    /// <summary>
    /// The builds of the project, of the given definitions when any are named, in the asked order
    /// (queryOrder as the build REST routes name it; newest queued first by default), at most top of them.
    /// A build that has not started sorts by its queue time in the start-time orders.
    /// </summary>
    public List<JsonObject> ListBuilds(string project, IReadOnlyCollection<int> definitions, int? top, string? queryOrder)
    {
        lock (_lock)
        {
            var builds = _builds.Where(b => InProject(b, project)
                && (definitions.Count == 0 || definitions.Contains(b["definition"]!["id"]!.GetValue<int>())));

            Func<JsonObject, DateTime?> time = (queryOrder ?? "queueTimeDescending").ToLowerInvariant() switch
            {
                "finishtimeascending" or "finishtimedescending" => b => Time(b, "finishTime"),
                "queuetimeascending" or "queuetimedescending" => b => Time(b, "queueTime"),
                "starttimeascending" or "starttimedescending" => b => Time(b, "startTime") ?? Time(b, "queueTime"),
                _ => throw new BuildRequestException(400, $"Unknown queryOrder '{queryOrder}'.")
            };
            var ordered = queryOrder != null && queryOrder.EndsWith("Ascending", StringComparison.OrdinalIgnoreCase)
                ? builds.OrderBy(time).ThenBy(b => b["id"]!.GetValue<int>())
                : builds.OrderByDescending(time).ThenByDescending(b => b["id"]!.GetValue<int>());

            return ordered.Take(top ?? int.MaxValue).Select(b => (JsonObject)b.DeepClone()).ToList();
        }
    }

    private JsonObject FindDefinition(string project, int definitionId)
    {
        if (_definitions.TryGetValue(definitionId, out var definition) && InProject(definition, project))
            return definition;
        throw new BuildRequestException(404, $"Definition {definitionId} does not exist in project {project}.");
    }

    // Project names are matched as Azure DevOps matches them, ignoring case.
    private static bool InProject(JsonObject item, string project) =>
        string.Equals(item["project"]?["name"]?.GetValue<string>(), project, StringComparison.OrdinalIgnoreCase);

    private static DateTime? Time(JsonObject build, string name) => build[name]?.GetValue<DateTime>();
}
