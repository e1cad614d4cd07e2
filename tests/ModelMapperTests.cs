using EPiServer.Core;
using EPiServer.Core.PropertySettings;
using EPiServer.DataAbstraction;
using EPiServer.SpecializedProperties.PropertySettings;
using Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Service;
using Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Service.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Service;
using Obnonia.ApiConnector.Optimizely.Core.Models;

namespace Obnonia.ApiConnector.Optimizely.Core.Tests;

public class ModelMapperTests : Connector
{
    [Fact]
    public void MapsXmlPlaceholdersAndDropsEmptyNodes()
    {
        // Note has no matching property, so its element is dropped from the result.
        var xml = Get<IModelMapperService>().MapRequest("<Order><Sku>[Sku]</Sku><Note>[Note]</Note></Order>",
            [new RequestProperty { Placeholder = "Sku", Value = "A1" }]);

        Assert.Equal("<Order><Sku>A1</Sku></Order>", xml);
        // With Sku given twice, the expected output fills the first Line with A1 and Qty 2 and
        // removes the Line nested in Box, leaving Box empty.
        Assert.Equal("<Order><Line><Sku>A1</Sku><Qty>2</Qty></Line><Box></Box></Order>", Get<IModelMapperService>().MapRequest(
            "<Order><Line><Sku>[Sku]</Sku><Qty>[Qty]</Qty></Line><Box><Line><Sku>[Sku]</Sku></Line></Box></Order>",
            [new RequestProperty { Placeholder = "Sku", Value = "A1" }, new RequestProperty { Placeholder = "Sku", Value = "B1" }, new RequestProperty { Placeholder = "Qty", Value = "2" }]));
        // The cast reaches the overload taking a PropertyDataCollection and a prefix, used as
        // [Order.Name]; a property without a value keeps its element, empty, unlike the first
        // case.
        Assert.Equal("<Order><Sku>A1</Sku><Note></Note></Order>", ((ModelMapperService)Get<IModelMapperService>()).MapRequest("<Order><Sku>[Order.Sku]</Sku><Note>[Order.Note]</Note></Order>",
            new PropertyDataCollection { new() { Name = "Sku", Value = "A1" }, new() { Name = "Note" } }, "Order"));
    }

    [Fact]
    public void MalformedBodiesFail()
    {
        Assert.ThrowsAny<System.Xml.XmlException>(() => Get<IModelMapperService>().MapRequest("<Order><Sku>", []));
        // Malformed XML must raise XmlException or a subtype; truncated JSON may raise any
        // exception.
        Assert.ThrowsAny<Exception>(() => Get<IRestModelMapperService>().BuildJsonRequestBody("{\"sku\":", []));
    }

    [Fact]
    public void MapsJsonBodiesAndUrls()
    {
        var mapper = Get<IRestModelMapperService>();
        RequestProperty[] properties =
        [
            new() { Placeholder = "sku", Value = "A1", Type = "string" },
            new() { Placeholder = "id", Value = "7", ParameterLocation = "PATH" },
            new() { Placeholder = "page", Value = "2", ParameterLocation = "QUERY" }
        ];

        // A quoted placeholder becomes the quoted value, and a body that is only a quoted
        // placeholder maps to exactly the JSON string A1.
        Assert.Contains("\"A1\"", mapper.BuildJsonRequestBody("""{"sku":"[sku]"}""", properties));
        Assert.Equal("\"A1\"", mapper.BuildJsonRequestBody("\"[sku]\"", properties));
        // The PATH property fills {id} and the QUERY property adds page=2; the exact query format
        // is not checked.
        var url = mapper.BuildUrlWithParameters("http://localhost/orders/{id}", properties);
        Assert.StartsWith("http://localhost/orders/7", url);
        Assert.Contains("page=2", url);
    }

    [Fact]
    public async Task SeedsTheMappingBlocksIntoTheContentRepository()
    {
        var (_, requestConfigId) = await CreateRequestConfigAsync("http://localhost/api");
        Get<IContentTypeRepository>().Save(new ContentType { Name = "OrderModel" });

        var blockGuid = await Get<IModelMapperService>().SeedApiConfigBlockInstance(requestConfigId.ToString(), Guid.NewGuid().ToString(), "OrderModel");

        Assert.NotEqual(Guid.Empty, Guid.Parse(blockGuid));
        await Assert.ThrowsAnyAsync<Exception>(() => Get<IModelMapperService>().SeedApiConfigBlockInstance(requestConfigId.ToString(), "m", "MissingModel"));
    }

    [Fact]
    public void AddsDropdownOptionsToAPropertyDefinition()
    {
        var property = new PropertyDefinition { Name = "Country" };

        Get<IPropertySettingsService>().AddDropdownNameLabelsToPropertyDefinition(new() { ["NO"] = "Norway" }, property);

        Assert.Same(property, Get<IPropertyDefinitionRepository>().Load(property.ID));
        Assert.True(Get<IPropertySettingsRepository>().TryGetContainer(property.SettingsID, out var container));
        Assert.Equal("Norway", ((MultipleOptionsListSettings)Assert.Single(container.Settings).PropertySettings).ListOptions["NO"]);
    }

    [Fact]
    public async Task SavesRequestSchemasByActionAndSource()
    {
        var service = Get<IRequestSchemaService>();
        var (apiConfigId, _) = await CreateRequestConfigAsync("http://localhost/api");
        // Same Action and Source update the first row, so the ids match and the body becomes [2];
        // the first save passes a null user.
        var first = await service.SaveAsync(new RequestSchemaRequestModel { Action = "/orders", Source = "editor", Body = [1], ApiConfigId = apiConfigId }, null);
        var second = await service.SaveAsync(new RequestSchemaRequestModel { Action = "/orders", Source = "editor", Body = [2], ApiConfigId = apiConfigId }, "editor");

        Assert.Equal(first.Id, second.Id);
        Assert.Equal([2], second.Body);
    }
}
