/*
 * Drives the API client end to end against _server, which records each request and answers with
 * the Status and Body set on it. Each test checks what reaches the server, what comes back, what
 * is logged and how the licence counter moves. Every test first creates a request config aimed at
 * _server's Url and then calls the client by that config's id.
 */
using Microsoft.EntityFrameworkCore;
using Obnonia.ApiConnector.Optimizely.Core.Common;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.License;
using Obnonia.ApiConnector.Optimizely.Core.Features.License.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Models;

using Entities = Obnonia.ApiConnector.Optimizely.Core.Entities;

namespace Obnonia.ApiConnector.Optimizely.Core.Tests;

public class ApiClientTests : Connector
{
    private readonly LocalServer _server = new() { Body = """{"id":7}""" };

    [Fact]
    public async Task SendsThroughTheLicenceGateAndLogsTheRequest()
    {
        // Logging is switched on and read back first, so the log row checked at the end must come
        // from this call.
        await Get<IGlobalSettingsService>().SaveAsync(new GlobalSettingsRequest { IsRequestLoggingEnabled = true }, "editor");
        Assert.True((await Get<IGlobalSettingsService>().GetAsync()).IsRequestLoggingEnabled);
        var (_, requestConfigId) = await CreateRequestConfigAsync(_server.Url, new HeadersRequestModel { Key = "X-Api-Key", Value = "k1", Type = "REST" });

        // B2 must appear in the POST body, and the header saved with the config must be sent as
        // X-Api-Key: k1, with one request counted.
        var response = await Get<IApiClientService>().CallApiAsync(requestConfigId, [new RequestProperty { Placeholder = "sku", Value = "B2" }]);

        Assert.Equal("""{"id":7}""", response.Data);
        var request = Assert.Single(_server.Requests);
        Assert.Equal("POST", request.Method);
        Assert.Contains("B2", request.Body);
        Assert.Equal("k1", request.Headers["X-Api-Key"]);
        Assert.Equal(1, (await Get<ILicenseGate>().GetStatusAsync()).RequestsUsed);
        var context = Get<ApiConnectorDataContext>();
        Assert.Equal(requestConfigId, Assert.Single(await context.ApiRequestLogs.ToListAsync()).RequestConfigId);
        // The model must also give RequestConfigId a default of Guid.Empty.
        Assert.True(context.Model.FindEntityType(typeof(Entities.ApiRequestLog)).FindProperty("RequestConfigId").TryGetDefaultValue(out var defaultValue));
        Assert.Equal(Guid.Empty, defaultValue);
    }

    [Fact]
    public async Task FreeLimitRefusesTheRequestAfterFifty()
    {
        var (_, requestConfigId) = await CreateRequestConfigAsync(_server.Url);
        var client = Get<IApiClientService>();
        // Each call within the free limit reaches the server; the next throws without a request,
        // leaving none remaining and the licence not activated.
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
        var (_, requestConfigId) = await CreateRequestConfigAsync(_server.Url);
        // The counter is written straight to the table, not through the licence gate, and the next
        // call must then throw before anything is sent.
        await Get<ApiConnectorDataContext>().Database.ExecuteSqlRawAsync("UPDATE AC_LicenseUsage SET RequestCount = 3");

        await Assert.ThrowsAsync<LicenseLimitReachedException>(() => Get<IApiClientService>().CallApiAsync(requestConfigId));
        Assert.Empty(_server.Requests);
    }

    [Fact]
    public async Task FailingRemoteCallIsNotCountedAndKeepsTheFailureBody()
    {
        var (_, requestConfigId) = await CreateRequestConfigAsync(_server.Url);
        var client = Get<IApiClientService>();
        // A 500 answer comes back as a status rather than an exception, isn't counted, and its
        // body is kept as the config's failure response, looked up by the id as a string.
        _server.Status = 500;
        _server.Body = "{\"error\":\"down\"}";

        Assert.Equal(500, (await client.CallApiAsync(requestConfigId, [])).Status);
        Assert.Equal(0, (await Get<ILicenseGate>().GetStatusAsync()).RequestsUsed);
        Assert.Equal(_server.Body, await Get<IRequestConfigService>().GetFailureResponseAsync(requestConfigId.ToString()));

        // A 200 answer whose body is a Fault element still counts as failed: it becomes 500
        // INTERNAL_ERROR with the single error Error in response, and it isn't counted.
        _server.Status = 200;
        _server.Body = "<Fault>denied</Fault>";
        var flagged = await client.CallApiAsync(requestConfigId, []);
        Assert.Equal((500, "INTERNAL_ERROR"), (flagged.Status, flagged.Code));
        Assert.Equal("Error in response", Assert.Single(flagged.Errors).Detail);
        Assert.Equal(0, (await Get<ILicenseGate>().GetStatusAsync()).RequestsUsed);
    }

    [Fact]
    public async Task RequestBuilderEscapesTemplateValuesAndEncodesPathsAndNumbers()
    {
        var builder = Get<IRestRequestBuilderService>();

        // The value holds quotes and a backslash, and parsing the built body proves they were
        // escaped inside the name slot.
        var body = await builder.BuildJsonRequestFromTemplateAsync("""{"customer":{"name":"{{name}}"},"source":"web"}""",
            [new RequestProperty { Placeholder = "name", Value = "Ann \"A\" \\ Co", IsIncluded = true }]);
        Assert.Equal("Ann \"A\" \\ Co", Newtonsoft.Json.Linq.JObject.Parse(body)["customer"]["name"].ToString());
        // path.id fills {id}, and its space is percent-encoded.
        Assert.Equal("http://localhost/orders/a%20b", builder.BuildUrlWithPathParameters("http://localhost/orders/{id}", [new RequestProperty { Placeholder = "path.id", Value = "a b", IsIncluded = true }]));

        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE writes 1.5 as 1,5, so the number must keep its dot whatever the culture; finally
        // restores the culture for later tests.
        System.Globalization.CultureInfo.CurrentCulture = new("de-DE");
        try
        {
            Assert.Equal("""{"price":1.5}""", await builder.BuildJsonRequestAsync([new RequestProperty { Placeholder = "price", Value = "1.5", Type = "number", IsIncluded = true }]));
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public async Task UnknownRequestConfigFails()
    {
        // An id that matches no saved config must fail with any exception.
        await Assert.ThrowsAnyAsync<Exception>(() => Get<IApiClientService>().CallApiAsync(Guid.NewGuid()));
    }

    public override void Dispose()
    {
        _server.Dispose();
        base.Dispose();
    }
}
