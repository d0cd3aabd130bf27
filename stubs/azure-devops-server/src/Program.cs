// Stand-in for the Azure DevOps server that DRATAREN's admin pipeline routes drive through the
// client stand-in stubs/AzureDevOps (AzureDevops:ProjectUrl + /{project}/_apis/build/...). It
// listens on 127.0.0.1 (Urls in appsettings.json, or --urls) and answers the build REST calls that
// BuildHttpClient sends: get and update a definition, queue a build, get a build, list builds; and
// the call that creates a definition, which an administrator makes once to set the pipelines up.
// Everything is kept in memory (BuildStore) as it was given; the credentials are not checked. A
// refused request gets its status code with a problem body.

using System.Text.Json.Nodes;
using AzureDevOpsServerStub;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddProblemDetails();
builder.Services.AddSingleton<BuildStore>();
var app = builder.Build();

var routes = app.MapGroup("/{project}/_apis/build");

routes.MapPost("/definitions", (string project, JsonObject definition, BuildStore store) =>
    Answer(() => store.CreateDefinition(project, definition)));

routes.MapGet("/definitions/{definitionId:int}", (string project, int definitionId, BuildStore store) =>
    Answer(() => store.GetDefinition(project, definitionId)));

routes.MapPut("/definitions/{definitionId:int}", (string project, int definitionId, JsonObject definition, BuildStore store) =>
    Answer(() => store.UpdateDefinition(project, definitionId, definition)));

routes.MapPost("/builds", (string project, JsonObject build, BuildStore store, ILogger<BuildStore> logger) =>
    Answer(() =>
    {
        var queued = store.QueueBuild(project, build);
        logger.LogInformation("Build {Id} queued in {Project} from definition {Definition} revision {Revision}",
            queued["id"], project, queued["definition"]!["id"], queued["definition"]!["revision"]);
        return queued;
    }));

routes.MapGet("/builds/{buildId:int}", (string project, int buildId, BuildStore store) =>
    Answer(() => store.GetBuild(project, buildId)));

// definitions: comma-separated ids; $top: the most builds to return; queryOrder: e.g. startTimeDescending.
routes.MapGet("/builds", (string project, string? definitions, HttpRequest request, string? queryOrder, BuildStore store) =>
    Answer(() =>
    {
        var ids = (definitions ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        int? top = int.TryParse(request.Query["$top"], out var count) ? count : null;
        var builds = store.ListBuilds(project, ids, top, queryOrder);
        return new JsonObject { ["count"] = builds.Count, ["value"] = new JsonArray(builds.ToArray<JsonNode?>()) };
    }));

app.Run();

static IResult Answer(Func<JsonObject> action)
{
    try
    {
        return Results.Ok(action());
    }
    catch (BuildRequestException ex)
    {
        return Results.Problem(detail: ex.Message, statusCode: ex.StatusCode);
    }
}
