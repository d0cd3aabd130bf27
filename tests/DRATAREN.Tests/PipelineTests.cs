using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using static DRATAREN.Tests.DratarenAppTests;

namespace DRATAREN.Tests;

/// <summary>
/// DRATAREN's admin pipeline routes against the Azure DevOps server stand-in (the built
/// stubs/azure-devops-server), which the shared start runs as a child process on a free port and
/// names to DRATAREN in AzureDevops__ProjectUrl; it is stopped when the test process ends.
/// </summary>
public class PipelineTests
{
    private static Uri? _azureDevOpsServer;

    internal static void StartAzureDevOpsServer()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var dll = typeof(PipelineTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .Single(a => a.Key == "AzureDevOpsServerStub").Value!;
        var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        {
            WorkingDirectory = Path.GetDirectoryName(dll)!,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        foreach (var arg in new[] { dll, "--urls", $"http://127.0.0.1:{port}" }) start.ArgumentList.Add(arg);
        var server = Process.Start(start)!;
        server.OutputDataReceived += (_, _) => { };
        server.ErrorDataReceived += (_, _) => { };
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        AppDomain.CurrentDomain.ProcessExit += (_, _) => server.Kill(entireProcessTree: true);

        for (var i = 0; !PortAnswers(port); i++)
        {
            if (server.HasExited || i > 150)
                throw new InvalidOperationException("The Azure DevOps server stand-in did not start");
            Thread.Sleep(200);
        }
        _azureDevOpsServer = new Uri($"http://127.0.0.1:{port}");
        Environment.SetEnvironmentVariable("AzureDevops__ProjectUrl", _azureDevOpsServer.ToString());
    }

    private static bool PortAnswers(int port)
    {
        try
        {
            using var client = new TcpClient();
            client.Connect("127.0.0.1", port);
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    private static StringContent Body(string json) => new(json, Encoding.UTF8, "application/json");

    [Fact]
    public async Task Admin_triggers_the_release_pipeline_with_a_version_and_reads_its_newest_build()
    {
        _ = App.Value;
        var settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json")))
            .RootElement.GetProperty("AzureDevops");
        var project = settings.GetProperty("ProjectName").GetString();
        var devOps = new HttpClient { BaseAddress = new Uri(_azureDevOpsServer!, $"{project}/_apis/build/") };
        // The pipelines as an administrator sets them up: the database update (id 1), then the release (id 2).
        await DratarenAppTests.Json(await devOps.PostAsync("definitions", Body("""{"name":"database-update"}""")));
        var release = await DratarenAppTests.Json(await devOps.PostAsync("definitions", Body("""{"name":"release"}""")));
        Assert.Equal(settings.GetProperty("ReleasePipelineId").GetString(), release.GetProperty("id").ToString());

        var admin = Client("pipeline-admin");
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
