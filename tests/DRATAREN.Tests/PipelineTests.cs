using System.Net;
using System.Text.Json;
using static DRATAREN.Tests.DratarenAppTests;

namespace DRATAREN.Tests;

/// <summary>
/// DRATAREN's admin pipeline routes against the Azure DevOps server stand-in (the built
/// stubs/azure-devops-server), which the shared start runs and names to DRATAREN in
/// AzureDevops__ProjectUrl.
/// </summary>
public class PipelineTests
{
    [Fact]
    public async Task Admin_triggers_the_release_pipeline_with_a_version_and_reads_its_newest_build()
    {
        _ = App.Value;
        var settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json")))
            .RootElement.GetProperty("AzureDevops");
        var project = settings.GetProperty("ProjectName").GetString();
        // The relative base ends in a slash, so paths such as definitions resolve under
        // {project}/_apis/build/ rather than replacing its last segment.
        var devOps = new HttpClient { BaseAddress = new Uri(new Uri(Environment.GetEnvironmentVariable("AzureDevops__ProjectUrl")!), $"{project}/_apis/build/") };
        // The pipelines as an administrator sets them up: the database update (id 1), then the release (id 2).
        await DratarenAppTests.Json(await devOps.PostAsync("definitions", Body("""{"name":"database-update"}""")));
        var release = await DratarenAppTests.Json(await devOps.PostAsync("definitions", Body("""{"name":"release"}""")));
        // The id is compared through ToString because ReleasePipelineId is read from the settings
        // as a string.
        Assert.Equal(settings.GetProperty("ReleasePipelineId").GetString(), release.GetProperty("id").ToString());

        var admin = Client("pipeline-admin");
        // Posting Usergroup_Admin true gives this session admin permissions; the pipeline-user
        // session below never posts options and gets 401.
        await DratarenAppTests.Json(await admin.PostAsync("/api/v1/Options", Body("""{"Options":[],"UserPermissions":{"Usergroup_Admin":true}}""")));
        var first = await DratarenAppTests.Json(await admin.PostAsync("/api/v1/User/TriggerDeploymentPipeline", Body("""{"Major":2,"Minor":1,"Patch":0,"Revision":7}""")));
        var second = await DratarenAppTests.Json(await admin.PostAsync("/api/v1/User/TriggerDeploymentPipeline", Body("""{"Major":3,"Minor":0,"Patch":1,"Revision":9}""")));
        var latest = await DratarenAppTests.Json(await admin.GetAsync("/api/v1/User/GetLatestPipelineStatus?pipelinePurpose=deployment"));
        var variables = (await DratarenAppTests.Json(await devOps.GetAsync($"definitions/{release.GetProperty("id")}"))).GetProperty("variables");

        Assert.True(first.GetProperty("Id").GetInt32() > 0);
        Assert.NotEqual(first.GetProperty("Id").GetInt32(), second.GetProperty("Id").GetInt32());
        Assert.Equal(second.GetProperty("Id").GetInt32(), latest.GetProperty("Id").GetInt32());
        Assert.Equal("NotStarted", latest.GetProperty("Status").GetString());
        Assert.Equal(new[] { "3", "0", "1", "9" }, new[] { "Major", "Minor", "Patch", "revisionNumber" }.Select(v => variables.GetProperty(v).GetProperty("value").GetString()));
        var user = await Client("pipeline-user").PostAsync("/api/v1/User/TriggerDeploymentPipeline", Body("""{"Major":4,"Minor":0,"Patch":0,"Revision":1}"""));
        Assert.Equal(HttpStatusCode.Unauthorized, user.StatusCode);
    }
}
