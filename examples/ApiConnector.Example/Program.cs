// Does the CMS host's part, and no more: registers the add-on as the CMS would, hands in the
// stand-ins of the CMS services, runs the data context on SQLite in place of SQL Server, and then
// runs one job. Usage: dotnet run --project examples/ApiConnector.Example [-- <OpenAPI schema URL>]
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.Configuration;
using Obnonia.ApiConnector.Optimizely.Core.Features.License.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Service;

// Setting the content root to the build output directory makes the host look for configuration
// files such as appsettings.json next to the built binaries, not in the working directory.
var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings
{
    Args = args,
    ContentRootPath = AppContext.BaseDirectory
});
// ValidateOnBuild makes Build throw if any registration has an unresolvable dependency.
// ValidateScopes makes resolving a scoped service from the root provider throw, which is why every
// service below is taken from a created scope.
builder.ConfigureContainer(new DefaultServiceProviderFactory(new ServiceProviderOptions { ValidateOnBuild = true, ValidateScopes = true }));

builder.Services.AddCmsHostStubs();
// The add-on is given the connection string name "EPiServerDB", the same name the next line reads,
// so both point at one database.
builder.Services.AddApiConnectorCoreServices(options => options.ConnectionStringName = "EPiServerDB");
builder.Services.UseSqliteInPlaceOfSqlServer<ApiConnectorDataContext>(builder.Configuration.GetConnectionString("EPiServerDB")!);

using var host = builder.Build();
using var scope = host.Services.CreateScope();
var services = scope.ServiceProvider;
// EnsureCreatedAsync builds the tables straight from the model rather than through migrations such
// as InitialCreate, and it has to run before the first query below. On a database that already has
// tables it changes nothing.
await services.GetRequiredService<ApiConnectorDataContext>().Database.EnsureCreatedAsync();

var apiConfigs = services.GetRequiredService<IApiConfigService>();
// A name stamped to the second keeps repeated runs from sharing one name. The endpoint list is
// empty and "example" is recorded as the modifier.
var id = await apiConfigs.SaveWithEndpointsRestAsync(new ApiConfigRequestDto
{
    Name = $"Example API {DateTime.UtcNow:yyyyMMddHHmmss}",
    Url = "https://api.example.invalid",
    ApiProtocol = "REST",
    ApiType = "REST",
    Headers = []
}, [], "example");
Console.WriteLine($"Saved API config {id}. API configs:");
foreach (var config in await apiConfigs.GetAllRestAsync())
{
    Console.WriteLine($"  {config.Id} {config.Name}");
}

var status = await services.GetRequiredService<ILicenseGate>().GetStatusAsync();
Console.WriteLine($"Licence activated: {status.IsActivated}; requests used {status.RequestsUsed} of {status.RequestLimit}");

// A command-line argument takes precedence over the Example:SchemaUrl setting. If both are absent
// or blank, the schema step is skipped.
var schemaUrl = args.FirstOrDefault() ?? builder.Configuration["Example:SchemaUrl"];
if (!string.IsNullOrWhiteSpace(schemaUrl))
{
    var restSchemas = services.GetRequiredService<IRestSchemaService>();
    var schema = await restSchemas.LoadFromUrlAsync(schemaUrl);
    // A null schema is passed on as an empty string.
    foreach (var endpoint in await restSchemas.GetRestApiSchemaEndpointsAsync(schema ?? string.Empty))
    {
        Console.WriteLine($"  {endpoint.Method} {endpoint.Path}");
    }
}
