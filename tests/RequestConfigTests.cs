/*
 * Tests of request configs and what hangs off them, each starting from CreateRequestConfigAsync:
 * create, list, update and soft delete, the cached selection query, properties split by mapping,
 * headers and endpoints per API config, outbound header resolution, model validation, and lookups
 * by ids that do not exist. The selection query keeps a cache, so the first test checks which
 * changes it shows at once and which need ClearCache.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Service;
using System.ComponentModel.DataAnnotations;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Service;
using Obnonia.ApiConnector.Optimizely.Core.Services.Abstract;
using Entities = Obnonia.ApiConnector.Optimizely.Core.Entities;

namespace Obnonia.ApiConnector.Optimizely.Core.Tests;

public class RequestConfigTests : Connector
{
    [Fact]
    public async Task CreatesListsUpdatesAndDeletesWithTheCachedSelectionQuery()
    {
        var service = Get<IRequestConfigService>();
        var (apiConfigId, id) = await CreateRequestConfigAsync("http://localhost/api");

        // The request config takes its verb from the endpoint, which was created as POST.
        var created = await service.GetByIdRestAsync(id);
        Assert.Equal("POST", created.HttpVerb);
        Assert.Equal(id, Assert.Single(await service.GetAllRestAsync(apiConfigId)).Id);

        await service.UpdateRestAsync(new RequestConfigUpdateRequestDto { Id = id, Name = "Add order", Headers = [] }, "editor");
        Assert.Equal("Add order", (await service.GetByIdRestAsync(id)).Name);

        var selection = Get<IRequestConfigSelectionQueryService>();
        Assert.Equal("Add order", Assert.Single(await selection.GetRequestConfigsAsync()).Name);
        var labelId = await service.SaveAsync(new Features.RequestConfig.Data.RequestConfigRequestModel { Name = "Print label", HttpVerb = "GET", ApiConfigId = apiConfigId, Headers = [] }, "editor");
        // The save shows up in the selection at once, giving two entries.
        Assert.Equal(2, (await selection.GetRequestConfigsAsync()).Count());
        // The lower-case name still finds Print label, so the lookup ignores case.
        Assert.Equal(labelId, (await service.GetByNameAsync("print label")).Id);

        Assert.True(await service.SoftDeleteRestAsync(id));
        // After the soft delete the selection still returns both configs until ClearCache, while
        // GetAllAsync and GetAll already leave the deleted one out.
        Assert.Equal(2, (await selection.GetRequestConfigsAsync()).Count());
        selection.ClearCache();
        Assert.Equal("Print label", Assert.Single(await selection.GetRequestConfigsAsync()).Name);
        Assert.Equal("Print label", Assert.Single(await service.GetAllAsync()).Name);
        Assert.Single(service.GetAll());
    }

    [Fact]
    public async Task PropertiesHeadersAndEndpointsBelongToTheirConfigs()
    {
        var (apiConfigId, id) = await CreateRequestConfigAsync("http://localhost/api", new HeadersRequestModel { Key = "X-Api-Key", Value = "k1", Type = "REST" });

        Assert.Equal("sku", Assert.Single(await Get<IPropertyService>().GetPropertiesByRequestConfigIdAsync(id)).Name);
        var mappingId = await Get<IRequestConfigService>().GetMappingIdRestAsync(id);
        // Saving under the mapping id adds a page property next to sku and keeps its QUERY
        // location.
        await Get<IPropertyService>().SaveRestAsync([new PropertyUpdateRequestDto { Name = "page", Placeholder = "page", ParameterLocation = "QUERY" }], mappingId, "editor");
        Assert.Equal("QUERY", Assert.Single(await Get<IPropertyService>().GetPropertiesByMappingIdRestAsync(mappingId), p => p.Name == "page").ParameterLocation);
        // A second call makes a new API config at another URL with its own request config and
        // mapping.
        var otherMappingId = await Get<IRequestConfigService>().GetMappingIdRestAsync((await CreateRequestConfigAsync("http://localhost/other")).RequestConfigId);
        var sku = Assert.Single(await Get<IPropertyService>().GetAllByMappingIdAsync(mappingId), p => p.Name == "sku");
        // The sku id from the first mapping is saved under the other mapping: the original keeps
        // test value A1, and the other mapping ends with two properties, its own sku and this one.
        await Get<IPropertyService>().SaveAsync(new PropertiesRequestModel { Properties = [new() { Id = sku.Id, Name = "sku", Placeholder = "sku", TestValue = "B2" }] }, otherMappingId, "editor");
        Assert.Equal("A1", Assert.Single(await Get<IPropertyService>().GetAllByMappingIdAsync(mappingId), p => p.Name == "sku").TestValue);
        Assert.Equal(2, (await Get<IPropertyService>().GetAllByMappingIdAsync(otherMappingId)).Count());
        Assert.Equal("k1", Assert.Single(await Get<IHeaderService>().GetAllRestAsync(apiConfigId)).Value);
        var endpoint = Assert.Single(await Get<IRestEndpointService>().GetAllRestAsync(apiConfigId));
        Assert.Equal("/orders", (await Get<IRestEndpointService>().GetByIdRestAsync(endpoint.Id)).Path);
    }

    [Fact]
    public void OutboundHeadersJoinConfigAndRequestHeaders()
    {
        // The request header x-api-key replaces the config header X-Api-Key, matched without
        // regard to case, so only k2 remains.
        var headers = Get<IOutboundHeaderResolver>().Resolve(
            new Entities.ApiConfig { Type = "REST", AuthenticationMethod = "Bearer", Headers = [new() { Key = "X-Api-Key", Value = "k1", Type = "REST" }, new() { Key = "Token", Value = "secret", Type = "REST" }] },
            [new Entities.Header { Key = "x-api-key", Value = "k2", Type = "REQUEST" }]);

        Assert.Equal("k2", Assert.Single(headers, h => h.Key.Equals("X-Api-Key", StringComparison.OrdinalIgnoreCase)).Value);
        // With AuthenticationMethod Bearer, the Token header value becomes the Authorization
        // header, and a User-Agent is added.
        Assert.Contains(headers, h => h.Key == "Authorization" && h.Value == "Bearer secret");
        Assert.Contains(headers, h => h.Key == "User-Agent");
        // A SOAP config yields only its SOAPAction header, with no User-Agent added.
        var soapHeader = Assert.Single(Get<IOutboundHeaderResolver>().Resolve(new Entities.ApiConfig { Type = "SOAP", Headers = [new() { Key = "SOAPAction", Value = "Print", Type = "SOAP" }] }, []));
        Assert.Equal(("SOAPAction", "Print"), (soapHeader.Key, soapHeader.Value));
    }

    [Fact]
    public void RequestModelsAreValidated()
    {
        // The last argument validates all properties, so attributes other than Required are
        // checked too.
        static bool IsValid(object model) => Validator.TryValidateObject(model, new ValidationContext(model), null, true);

        Assert.False(IsValid(new Features.RequestConfig.Data.RequestConfigRequestModel { Name = "Print", HttpVerb = "POST", Action = "Print" }));
        Assert.True(IsValid(new RequestSchemaRequestModel { Name = "Order", Xml = "<schema>\n  <element name=\"Order\"/>\n</schema>" }));
    }

    [Fact]
    public async Task UnknownIdsFail()
    {
        Assert.Null(await Get<IRestEndpointService>().GetByIdRestAsync(Guid.NewGuid()));
        Assert.False(await Get<IRequestConfigService>().SoftDeleteRestAsync(Guid.NewGuid()));
        // Unlike the lookups above, an unknown id here throws rather than returning null or false.
        await Assert.ThrowsAnyAsync<Exception>(() => Get<IRequestConfigService>().GetSuccessResponseAsync(Guid.NewGuid().ToString()));
    }
}
