// Builds the services the way the example host does: the add-on's registrations, the CMS
// stand-ins, and a fresh SQLite file in place of SQL Server with the schema created.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.Configuration;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Service;

namespace Obnonia.ApiConnector.Optimizely.Core.Tests;

/// <summary>
/// xUnit makes a new instance per test, so each test gets its own host and an empty database file
/// of its own.
/// </summary>
public abstract class Connector : IDisposable
{
    /// <summary>
    /// The GUID, formatted as 32 hex digits without hyphens, keeps the files of parallel test
    /// instances apart.
    /// </summary>
    private readonly string _file = Path.Combine(Path.GetTempPath(), $"apiconnector-{Guid.NewGuid():N}.db");
    private readonly IHost _host;

    protected Connector()
    {
        var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings { ContentRootPath = AppContext.BaseDirectory });
        // With pooling off, closed connections release the file so Dispose can delete it.
        builder.Configuration["ConnectionStrings:EPiServerDB"] = $"Data Source={_file};Pooling=False";
        // ValidateOnBuild makes Build throw if any registered service cannot be constructed,
        // failing every test at setup rather than at first use.
        builder.ConfigureContainer(new DefaultServiceProviderFactory(new ServiceProviderOptions { ValidateOnBuild = true }));
        builder.Services.AddCmsHostStubs();
        builder.Services.AddApiConnectorCoreServices(options => options.ErrorResponseIdentifiers = ["<Fault"]);
        builder.Services.UseSqliteInPlaceOfSqlServer<ApiConnectorDataContext>(builder.Configuration.GetConnectionString("EPiServerDB"));
        _host = builder.Build();
        // Must follow Build because the context comes from the container; EnsureCreated creates
        // the schema on the new file.
        Get<ApiConnectorDataContext>().Database.EnsureCreated();
    }

    protected T Get<T>() => _host.Services.GetRequiredService<T>();

    /// <summary>An API config at the given URL with one POST endpoint, and a request config for it.</summary>
    protected async Task<(Guid ApiConfigId, Guid RequestConfigId)> CreateRequestConfigAsync(string url, params HeadersRequestModel[] headers)
    {
        // Each call adds a separate API config; the save returns its id as a string.
        var apiConfigId = Guid.Parse(await Get<IApiConfigService>().SaveWithEndpointsRestAsync(
            new ApiConfigRequestDto { Name = "Shop", Url = url, ApiProtocol = "REST", Headers = headers },
            [new RestEndpointRequestSummaryDto { Path = "/orders", Method = "POST", OperationId = "addOrder" }], "editor"));
        // Single also checks that exactly one endpoint was stored.
        var endpoint = Assert.Single(await Get<IRestEndpointService>().GetAllRestAsync(apiConfigId));
        // The request config gets one included property whose placeholder [sku] fills the body
        // template, with test value A1.
        return (apiConfigId, await Get<IRequestConfigService>().CreateRequestConfigWithChildrenRestAsync(apiConfigId, endpoint.Id,
            [new PropertyRequestDto { Name = "sku", Placeholder = "sku", TestValue = "A1", Type = "string", IsIncluded = true }],
            """{"sku":"[sku]"}""", "editor"));
    }

    public virtual void Dispose()
    {
        // The host goes first so its connections are closed before the file is deleted.
        _host.Dispose();
        File.Delete(_file);
    }
}
