using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.Audit.Repository;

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

        await service.SaveRestAsync(new ApiConfigRequestDto { Id = id, Name = "Sales", Url = "http://localhost/v2", ApiProtocol = "REST", Headers = [] }, "editor");
        Assert.Equal("Sales", (await service.GetByIdRestAsync(id)).Name);

        Assert.True(await service.SoftDeleteRestAsync(id));
        Assert.Empty(await service.GetAllRestAsync());
        Assert.False(await service.SoftDeleteRestAsync(id));
    }

    [Fact]
    public async Task SavingWritesAnAuditTrail()
    {
        await SaveAsync("Orders");

        var audit = await Get<IAuditRepository>().GetAsync(DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1), "editor", null, "Added", 0, 10);

        var entry = Assert.Single(audit.Items, e => e.RecordType != string.Empty);
        Assert.Contains(entry.Properties, p => p.Field == "Name" && p.NewValue == "Orders");
        Assert.Contains("editor", await Get<IAuditRepository>().GetUsersAsync());
    }

    [Fact]
    public async Task UnknownIdIsNotFound()
    {
        await Assert.ThrowsAnyAsync<Exception>(() => Get<IApiConfigService>().GetByIdRestAsync(Guid.NewGuid()));
        Assert.False(await Get<IApiConfigService>().ExistsRestAsync(Guid.NewGuid()));
    }
}
