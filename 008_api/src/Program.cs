/*
 * Builds and runs an ASP.NET Core web API that exposes calculation and tech-data POST endpoints
 * for three modules. Configuration decides whether the app runs in desktop mode, bound to a
 * localhost port, and whether Azure Monitor telemetry is switched on. Each module config registers
 * its services on the builder before the host is built. The database connection factory returns a
 * setup action from the builder stage, and that action is applied to the built app after the
 * routes are mapped and before it starts serving.
 */
using System.Text.Json.Serialization;

using api;
using api.Middlewares;
using Tordalio.FluidData;
using Tordalio.Selection.Platform;
using Tordalio.Selection.Platform.Abstractions;
using Tordalio.Selection.Platform.Abstractions.FluidData;
using Tordalio.Selection.Platform.Abstractions.Inputs;
using Tordalio.Selection.Platform.Abstractions.Operator;
using Tordalio.Selection.Platform.Abstractions.Pipeline;
using Tordalio.Selection.Platform.CS;
using Tordalio.Selection.Platform.CS.Inputs;
using Tordalio.Selection.Platform.Data.DbContexts.DbFilters;
using Tordalio.Selection.Platform.HELICOM;
using Tordalio.Selection.Platform.HELICOM.Inputs;
using Tordalio.Selection.Platform.VELVORA;
using Tordalio.Selection.Platform.VELVORA.Inputs;
using Azure.Monitor.OpenTelemetry.AspNetCore;
using Microsoft.AspNetCore.HttpLogging;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.ObjectPool;





WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
// Copies the config flag into a process environment variable, which the next lines read back; a
// missing config value is passed as null, which removes the variable, so desktop mode is off.
Environment.SetEnvironmentVariable("IsDesktopAppBuild", builder.Configuration.GetSection("Configuration")["IsDesktopAppBuild"]);

var port = builder.Configuration["port"];
var isinDesktopApp = Environment.GetEnvironmentVariable("IsDesktopAppBuild") == "true";
if (isinDesktopApp && !string.IsNullOrEmpty(port))
{
    builder.WebHost.UseUrls($"http://localhost:{port}");
}

builder.Services.AddEndpointsApiExplorer()
    .AddSingleton<IDbFilterStrategy, DbFilterStrategy>()
    .ConfigureHttpJsonOptions(o =>
    {
        // Lets JSON carry NaN and Infinity as string literals in place of numbers.
        o.SerializerOptions.NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals;
    })
    .AddScoped<IFluidData, AserepFluidData>((_) => new AserepFluidData("FluidData"))
    .AddHttpLogging(logOptions =>
    {
        // Logs only request and response bodies, not headers or paths.
        logOptions.LoggingFields = HttpLoggingFields.RequestBody | HttpLoggingFields.ResponseBody;
    })
    .AddSwaggerGen();

string? connectionString = builder.Configuration["AzureMonitor:ConnectionString"];

// OpenTelemetry klasik builder pattern'ı (Azure.Monitor.OpenTelemetry.AspNetCore)
if (!string.IsNullOrWhiteSpace(connectionString))
{
    builder.Services.AddOpenTelemetry().UseAzureMonitor();
}

// Bootstrap logger for DI setup using Microsoft.Extensions.Logging (console)
using ILoggerFactory loggerFactory = LoggerFactory.Create(logging =>
{
    logging.AddConfiguration(builder.Configuration.GetSection("Logging"));
    logging.AddConsole();
});
ILogger<DbConnectionFactory> bootstrapLogger = loggerFactory.CreateLogger<DbConnectionFactory>();

List<IModuleConfig> baseModuleConfigs = new List<IModuleConfig>() { new VELVORAModuleConfig(), new CSModuleConfig(), new HelicomModuleConfig() };
// Must run before Build, because services cannot be added once the app is built.
baseModuleConfigs.ForEach(moduleConfig => moduleConfig.RegisterServices(builder.Services));

DbConnectionFactory connectionFactory = DbConnectionFactory.Create(isinDesktopApp, builder.Environment.IsDevelopment(), bootstrapLogger);
// Only prepares the database setup here; the returned action needs the built app, so it runs
// later.
Action<WebApplication> dbSetup = connectionFactory.SetupDb(builder);
WebApplication app = builder.Build();
app.UseHttpLogging();

if (app.Environment.IsDevelopment())
{
    app.UseSwagger();
    app.UseSwaggerUI();
}

app.UseMiddleware<ExceptionHandlerMiddleware>();

app.MapPost($"/{VELVORAModuleConfig.ModuleId}", VELVORAModuleConfig.Calculation);
app.MapPost($"/{CSModuleConfig.ModuleId}", CSModuleConfig.Calculation);
app.MapPost($"/{HelicomModuleConfig.ModuleId}", HelicomModuleConfig.Calculation);

// The tech-data service is resolved by its "VELVORA" key, so each route gets its own module's
// implementation.
app.MapPost("/VELVORA_TechData", async (TechDataInputDto techDataInput, [FromKeyedServices("VELVORA")] ITechDataService techData) =>
{
    return await techData.GetTechData(techDataInput);
});

app.MapPost("/CS_TechData", async (CSTechDataInputDto techDataInput, [FromKeyedServices("CS")] ITechDataService techData) =>
{
    return await techData.GetTechData(techDataInput);
});

// Applies the database setup after routing is configured and before Run starts handling requests.
dbSetup.Invoke(app);

app.Run();
