/*
 * Exercises the API config service over its REST and SOAP saves and the audit trail they leave.
 * SaveAsync saves a REST config with no endpoints as editor and parses the returned string id as a
 * Guid for later calls and audit lookups.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Service;
using Microsoft.Extensions.DependencyInjection;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Audit.Repository;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Service;

namespace Obnonia.ApiConnector.Optimizely.Core.Tests;

public class ApiConfigTests : Connector
{
    private async Task<Guid> SaveAsync(string name, params HeadersRequestModel[] headers) =>
        Guid.Parse(await Get<IApiConfigService>().SaveWithEndpointsRestAsync(
            new ApiConfigRequestDto { Name = name, Url = "http://localhost/api", ApiProtocol = "REST", Headers = headers },
            [], "editor"));

    [Fact]
    public async Task SavesListsGetsUpdatesAndDeletes()
    {
        var service = Get<IApiConfigService>();
        var id = await SaveAsync("Orders", new HeadersRequestModel { Key = "X-Key", Value = "1", Type = "Custom" });

        Assert.Equal("Orders", Assert.Single(await service.GetAllRestAsync()).Name);
        Assert.Equal("http://localhost/api", (await service.GetByIdRestAsync(id)).Url);
        var context = Get<ApiConnectorDataContext>();
        // The endpoint row is written straight through the data context, which the config service
        // doesn't do.
        context.RestEndpoints.Add(new Entities.REST.RestEndpoint { ApiConfigId = id, Path = "/orders", Method = "GET" });
        await context.SaveChangesAsync();
        Assert.Single(await Get<IRestEndpointService>().GetAllRestAsync(id));

        // Passing the existing Id makes this save an update that renames the config.
        await service.SaveRestAsync(new ApiConfigRequestDto { Id = id, Name = "Sales", Url = "http://localhost/v2", ApiProtocol = "REST", Headers = [] }, "editor");
        Assert.Equal("Sales", (await service.GetByIdRestAsync(id)).Name);

        // The first soft delete reports true and removes the config from the list; deleting it
        // again reports false.
        Assert.True(await service.SoftDeleteRestAsync(id));
        Assert.Empty(await service.GetAllRestAsync());
        Assert.False(await service.SoftDeleteRestAsync(id));
    }

    [Fact]
    public async Task SavingWritesAnAuditTrail()
    {
        var id = await SaveAsync("Orders");
        var soap = new ApiConfigRequestModel { Name = "Legacy", Url = "http://localhost/soap", Type = "SOAP", Headers = [] };
        soap.Id = Guid.Parse(await Get<IApiConfigService>().SaveAsync(soap, "editor"));
        (soap.Name, soap.Headers) = ("Legacy v2", null);
        // soap-editor makes the change, so its Modified entry can be found by that user.
        await Get<IApiConfigService>().SaveAsync(soap, "soap-editor");
        await Get<IRequestConfigService>().SaveAsync(new() { Name = "Print", HttpVerb = "POST", Action = "Print", ApiConfigId = soap.Id, Headers = [] }, "editor");
        // A new scope gives the service fresh scoped dependencies; the one listed config must hold
        // Print as its only request config.
        using (var scope = Get<IServiceScopeFactory>().CreateScope())
            Assert.Equal("Print", Assert.Single(Assert.Single(await scope.ServiceProvider.GetRequiredService<IApiConfigService>().GetAllAsync()).RequestConfigs).Name);

        var audit = Get<IAuditRepository>();
        var (from, to) = (DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
        // editor's Added entry for the REST config must record Name with the new value Orders.
        var entry = Assert.Single((await audit.GetAsync(from, to, "editor", null, "Added", 0, 10)).Items, e => e.Identifier == id.ToString());
        Assert.Contains(entry.Properties, p => p.Field == "Name" && p.NewValue == "Orders");
        Assert.Single((await audit.GetAsync(from, to, "soap-editor", null, "Modified", 0, 10)).Items);
        // With SOAP passed, soap-editor's Modified entry is left out, and only editor is listed.
        Assert.Empty((await audit.GetAsync(from, to, "soap-editor", null, "Modified", 0, 10, "SOAP")).Items);
        Assert.Contains("soap-editor", await audit.GetUsersAsync());
        Assert.Equal(["editor"], await audit.GetUsersAsync("SOAP"));
    }

    [Fact]
    public async Task UnknownIdIsNotFound()
    {
        // Loading a random id must fail, and that id must not exist.
        await Assert.ThrowsAnyAsync<Exception>(() => Get<IApiConfigService>().GetByIdRestAsync(Guid.NewGuid()));
        Assert.False(await Get<IApiConfigService>().ExistsRestAsync(Guid.NewGuid()));
    }
}
