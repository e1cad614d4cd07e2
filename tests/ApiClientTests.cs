using Microsoft.EntityFrameworkCore;
using Obnonia.ApiConnector.Optimizely.Core.Common;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.License;
using Obnonia.ApiConnector.Optimizely.Core.Features.License.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Service;
using Obnonia.ApiConnector.Optimizely.Core.Models;

namespace Obnonia.ApiConnector.Optimizely.Core.Tests;

public class ApiClientTests : Connector
{
    private readonly LocalServer _server = new() { Body = """{"id":7}""" };

    /// <summary>An API config pointing at the local server with one POST endpoint and its request config.</summary>
    protected async Task<Guid> CreateRequestConfigAsync()
    {
        var apiConfigId = Guid.Parse(await Get<IApiConfigService>().SaveWithEndpointsRestAsync(
            new ApiConfigRequestDto { Name = "Shop", Url = _server.Url, ApiProtocol = "REST", Headers = [] },
            [new RestEndpointRequestSummaryDto { Path = "/orders", Method = "POST", OperationId = "addOrder" }], "editor"));
        var endpoint = Assert.Single(await Get<IRestEndpointService>().GetAllRestAsync(apiConfigId));
        return await Get<IRequestConfigService>().CreateRequestConfigWithChildrenRestAsync(apiConfigId, endpoint.Id,
            [new PropertyRequestDto { Name = "sku", Placeholder = "sku", TestValue = "A1", Type = "string", IsIncluded = true }],
            """{"sku":"[sku]"}""", "editor");
    }

    [Fact]
    public async Task SendsThroughTheLicenceGateAndLogsTheRequest()
    {
        await Get<IGlobalSettingsService>().SaveAsync(new GlobalSettingsRequest { IsRequestLoggingEnabled = true }, "editor");
        var requestConfigId = await CreateRequestConfigAsync();

        var response = await Get<IApiClientService>().CallApiAsync(requestConfigId, [new RequestProperty { Placeholder = "sku", Value = "B2" }]);

        Assert.Equal("""{"id":7}""", response.Data);
        var request = Assert.Single(_server.Requests);
        Assert.Equal("POST", request.Method);
        Assert.Contains("B2", request.Body);
        Assert.Equal(1, (await Get<ILicenseGate>().GetStatusAsync()).RequestsUsed);
        Assert.Single(await Get<ApiConnectorDataContext>().ApiRequestLogs.ToListAsync());
    }

    [Fact]
    public async Task FreeLimitRefusesTheRequestAfterFifty()
    {
        var requestConfigId = await CreateRequestConfigAsync();
        var client = Get<IApiClientService>();
        for (var i = 0; i < LicenseConstants.FreeRequestLimit; i++)
            await client.CallApiAsync(requestConfigId);

        await Assert.ThrowsAsync<LicenseLimitReachedException>(() => client.CallApiAsync(requestConfigId));
        Assert.Equal(LicenseConstants.FreeRequestLimit, _server.Requests.Count);
        var status = await Get<ILicenseGate>().GetStatusAsync();
        Assert.False(status.IsActivated);
        Assert.Equal(0, status.RequestsRemaining);
    }

    [Fact]
    public async Task TamperedCounterCountsAsExhausted()
    {
        var requestConfigId = await CreateRequestConfigAsync();
        await Get<ApiConnectorDataContext>().Database.ExecuteSqlRawAsync("UPDATE AC_LicenseUsage SET RequestCount = 3");

        await Assert.ThrowsAsync<LicenseLimitReachedException>(() => Get<IApiClientService>().CallApiAsync(requestConfigId));
        Assert.Empty(_server.Requests);
    }

    [Fact]
    public async Task UnknownRequestConfigFails()
    {
        await Assert.ThrowsAnyAsync<Exception>(() => Get<IApiClientService>().CallApiAsync(Guid.NewGuid()));
    }

    public override void Dispose()
    {
        _server.Dispose();
        base.Dispose();
    }
}
