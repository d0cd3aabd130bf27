/*
 * Builds and runs the ASP.NET Core web host: it registers controllers with a shared JSON setup and
 * the application services, then picks Redis-backed session and permission services or in-memory
 * desktop ones from the Configuration:IsDesktopAppBuild setting. It sets up OpenID Connect sign-in
 * and JWT bearer authentication from the Keycloak section, and assembles the middleware pipeline
 * in a fixed order. Command-line arguments then set the SQLite password and optional port before
 * the host starts serving. Any exception thrown during startup or while the host runs is written
 * to LastCrashReport.txt next to the binary and not rethrown.
 */
using System.Reflection;
using GalreVel;
using Tordalio;
using DRATAREN.IServices;
using DRATAREN.Services;
using DRATAREN.Utils;
using DRATAREN.Filters;
using CommandLine;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.CookiePolicy;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.FileProviders;
using Microsoft.IdentityModel.Tokens;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.Filters;
using Swashbuckle.AspNetCore.SwaggerGen;
using Swashbuckle.AspNetCore.SwaggerUI;
using Encoding = System.Text.Encoding;
using UrlHelper = DRATAREN.Utils.UrlHelper;
using Microsoft.AspNetCore.Authentication;
using System.Text.Json.Serialization;

namespace DRATAREN;

internal class Program
{
    static void Main(string[] args)
    {
        try
        {
            var builder = WebApplication.CreateBuilder(args);
            // Controller request and response bodies go through the shared serializer setup, the
            // same one other code can apply to its own options.
            builder.Services.AddControllers().AddJsonOptions(options =>
            {
                Helpers.SetupJsonSerializer(options.JsonSerializerOptions);
            });

            // Add services to the container.
            builder.Services.AddApplicationInsightsTelemetry();
            builder.Services.AddHttpContextAccessor();
            builder.Services.AddDistributedMemoryCache();
            // Transient services get a new instance on each resolution, so they keep no state
            // between requests.
            builder.Services.AddTransient<ICalculationService, CalculationService>();
            builder.Services.AddTransient<IDiagramService, DiagramService>();
            builder.Services.AddTransient<ICalculationTabsService, CalculationTabsService>();
            builder.Services.AddTransient<IDownloadService, DownloadService>();
            builder.Services.AddTransient<ITordalioWebService, TordalioWebService>();
            builder.Services.AddTransient<IActionButtonsService, ActionButtonsService>();
            builder.Services.AddTransient<IAccessoryService, AccessoryService>();
            builder.Services.AddTransient<IOptionsService, OptionsService>();
            builder.Services.AddTransient<IModuleService, ModuleService>();
            builder.Services.AddTransient<IFooterService, FooterService>();
            builder.Services.AddTransient<IUserService, UserService>();
            builder.Services.AddTransient<IProjectService, ProjectService>();
            builder.Services.AddTransient<IRestClient, RestClient>();
            // These singletons are one instance for the whole process, so any state they hold is
            // shared by all requests.
            builder.Services.AddSingleton<ISessionService, SessionService>();
            builder.Services.AddSingleton<IBlobService, BlobService>();
            builder.Services.AddHttpClient();
            // The setting is copied into a process environment variable and read back on the next
            // line; if the key is missing, a null value removes the variable, and the build counts
            // as a server build.
            Environment.SetEnvironmentVariable("IsDesktopAppBuild", builder.Configuration.GetSection("Configuration")["IsDesktopAppBuild"]);


            // The comparison is exact and case-sensitive: "true" selects the desktop build, while
            // "True" or "1" selects the server build.
            var isDesktopAppBuild = Environment.GetEnvironmentVariable("IsDesktopAppBuild") == "true";

            // A server build gets the Swagger generator, the server permission service and a
            // Redis-backed base session store using ConnectionStrings:RedisCache.
            if (!isDesktopAppBuild)
            {
                builder.Services.AddEndpointsApiExplorer();
                builder.Services.AddSwaggerGen(c =>
                {
                    c.SwaggerDoc("v1", new OpenApiInfo {Title = "My API", Version = "v1"});
                    c.ExampleFilters();
                    c.OperationFilter<AddRequiredHeaderParameter>();
                });
                builder.Services.AddSwaggerExamplesFromAssemblies(Assembly.GetEntryAssembly());

                builder.Services.AddTransient<IUserPermissionsService, UserPermissionsService>();
                builder.Services.AddSingleton<IBaseSessionService, RedisService>();
                builder.Services.AddStackExchangeRedisCache(opts =>
                {
                    opts.Configuration = builder.Configuration.GetConnectionString("RedisCache");
                });
            }
            else
            {
                // A desktop build registers no Swagger and no Redis and keeps base session data in
                // memory.
                builder.Services.AddTransient<IUserPermissionsService, UserPermissinsDesktopService>();
                builder.Services.AddSingleton<IBaseSessionService, InMemoryService>();
            }
            // A source added later wins for the same key, so from here on environment variables
            // override appsettings.json for the values read below.
            builder.Configuration.AddJsonFile("appsettings.json").AddEnvironmentVariables();
            Environment.SetEnvironmentVariable("PlatformAppUrl", builder.Configuration.GetSection("Platform")["AppServiceUrl"]);

            Environment.SetEnvironmentVariable("PipelineId", builder.Configuration.GetSection("AzureDevops")["ReleasePipelineId"]);
            var keycloakOptions = builder.Configuration.GetSection("Keycloak");
            // Requests are authenticated from the bearer token by default, and a challenge (an
            // unauthenticated call to a protected endpoint) redirects through OpenID Connect.
            builder.Services.AddAuthentication(options =>
                {
                    options.DefaultAuthenticateScheme = "Bearer";
                    options.DefaultChallengeScheme = "OpenIdConnect";
                })
                .AddCookie().AddOpenIdConnect("OpenIdConnect", options =>
                {
                    options.Authority = keycloakOptions["Authority"];
                    options.ClientId = keycloakOptions["ClientId"];
                    options.ClientSecret = keycloakOptions["ClientSecret"];
                    // This is the authorization code flow; SaveTokens keeps the returned tokens in
                    // the authentication properties so that OnTicketReceived can read them.
                    options.ResponseType = "code";
                    options.SaveTokens = true;
                    options.Events = new OpenIdConnectEvents
                    {
                        OnRedirectToIdentityProvider = ctx =>
                        {
                            // The callback path is appended to the configured base, so a
                            // RedirectUrl of B sends the provider back to B/signin-oidc.
                            ctx.ProtocolMessage.RedirectUri = keycloakOptions["RedirectUrl"] + "/signin-oidc";
                            return Task.CompletedTask;
                        },
                        OnRedirectToIdentityProviderForSignOut = ctx =>
                        {
                            ctx.ProtocolMessage.PostLogoutRedirectUri = keycloakOptions["RedirectUrl"] + "/signout-callback-oidc";
                            return Task.CompletedTask;
                        },
                        OnTicketReceived = async ctx =>
                        {
                            // Either token is null if Properties is null or the token was not
                            // saved.
                            var accessToken = ctx.Properties?.GetTokenValue("access_token");
                            var refreshToken = ctx.Properties?.GetTokenValue("refresh_token");
                            
                            string? frontendRedirectUrl = null;
                            // frontendRedirectUrl stays null when the item is missing or Items is
                            // null.
                            ctx.Properties?.Items?.TryGetValue("frontendRedirectUrl", out frontendRedirectUrl);

                            // Without a frontend URL the result is
                            // "/#access_token=…&refresh_token=…". The tokens go in the fragment,
                            // which the browser keeps on the client.
                            var redirectUrl = $"{frontendRedirectUrl ?? "/"}#access_token={accessToken}&refresh_token={refreshToken}";
                            ctx.Response.Redirect(redirectUrl);
                            // HandleResponse ends the handler here, so the redirect above becomes
                            // the final response and the default sign-in step is skipped.
                            ctx.HandleResponse();
                        }
                    };
                }).AddJwtBearer(options =>
                {
                    // base-address of your identityserver
                    options.Authority = keycloakOptions["Authority"];

                    // name of the API resource
                    options.Audience = keycloakOptions["ClientId"];

                    // The discovery metadata at Authority has to be fetched over HTTPS.
                    options.RequireHttpsMetadata = true;
                    
                    // The issuer, audience, lifetime (with the default clock skew) and signing key
                    // are all checked against the metadata from Authority.
                    options.TokenValidationParameters = new TokenValidationParameters()
                    {
                        ValidateIssuer = true,
                        ValidateAudience = true,
                        ValidateLifetime = true,
                        ClockSkew = TokenValidationParameters.DefaultClockSkew,
                        ValidateIssuerSigningKey = true
                    };
                });

            builder.Services.AddAuthorization();

            
            //https://stackoverflow.com/a/50859460
            Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var app = builder.Build();

            // This runs first so that every later stage, including the OpenID Connect redirect
            // building and UrlHelper, sees the original https scheme behind a proxy; only the
            // exact header value "https" matches.
            app.Use((context, next) =>
            {
                if (context.Request.Headers["X-Forwarded-Proto"] == "https")
                {
                    context.Request.Scheme = "https"; // Replace http with https
                }
                return next.Invoke();
            });

            // In Production the generator is registered but the Swagger endpoints and UI are not
            // exposed.
            if (!isDesktopAppBuild && !app.Environment.IsProduction())
            {
                app.UseSwagger();
                app.UseSwaggerUI(c => { c.DocumentTitle = "Tordalio selection software API"; });
            }

            
            // The exception middleware comes before the culture middleware and everything after
            // it, so failures in those stages become the JSON 500 response.
            app.UseMiddleware<ExceptionMiddleware>();
            app.UseMiddleware<CultureMiddleware>();
            
            // UrlHelper is static, so it gets the accessor once here and resolves the current
            // request through it.
            var httpContextAccessor = app.Services.GetService<IHttpContextAccessor>();
            UrlHelper.Configure(httpContextAccessor);

            // Every origin is accepted with credentials, and Content-Disposition is exposed so
            // browser script can read download file names.
            app.UseCors(options => options.SetIsOriginAllowed(_ => true)
                .AllowAnyMethod().AllowAnyHeader().AllowCredentials()
                .
                WithExposedHeaders("Content-Disposition"));
            
            // Files under App_Data/img, relative to the current working directory, are served at
            // /img, and each response gets a wildcard CORS header.
            app.UseStaticFiles(new StaticFileOptions
            {
                FileProvider = new PhysicalFileProvider(Path.Combine(Directory.GetCurrentDirectory(), "App_Data/img")),
                RequestPath = new PathString("/img"),
                OnPrepareResponse = ctx =>
                {
                    ctx.Context.Response.Headers.Append("Access-Control-Allow-Origin", "*");
                }
            });
            
            // Authentication must come before authorization. Both come after static files, so /img
            // needs no login.
            app.UseAuthentication();
            app.UseAuthorization();

            app.MapControllers();

            Tordalio.GlobalOptions.ProjectVersion = Assembly.GetExecutingAssembly().GetName().Version;
            // If parsing fails, WithParsed does not run, so the host never starts and Main returns
            // without serving.
            Parser.Default.ParseArguments<ProgramArgs>(args).WithParsed(o =>
            {
                GlobalOptions.SQLitePass = o.SqliteEncryptionPass;


                if (o.Port == null)
                {
                    app.Run();
                    
                }
                else
                {
                    app.Run($"http://localhost:{o.Port}");
                    
                }
            });
        }
        catch (Exception ex)
        {
            // The report overwrites any earlier one in the application base directory.
            File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "/LastCrashReport.txt",  ex.ToString());
        }
    }
}
