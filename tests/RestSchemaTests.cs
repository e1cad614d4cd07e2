/*
 * Tests of OpenAPI schema handling: loading a schema over HTTP from a LocalServer, parsing JSON
 * and YAML into endpoint lists, validation, building endpoint details with placeholders, saving
 * schemas, and failure cases. OpenApiJson has a GET path with a path parameter and a POST with a
 * JSON body; OpenApiYaml has one GET.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Service;

namespace Obnonia.ApiConnector.Optimizely.Core.Tests;

public class RestSchemaTests : Connector
{
    public const string OpenApiJson = """
        {"openapi":"3.0.1","info":{"title":"Shop","version":"1"},"paths":{
          "/orders/{id}":{"get":{"operationId":"getOrder","parameters":[{"name":"id","in":"path","required":true,"schema":{"type":"string"}}]}},
          "/orders":{"post":{"operationId":"addOrder","requestBody":{"content":{"application/json":{"schema":{"type":"object","properties":{"sku":{"type":"string"},"qty":{"type":"integer"}}}}}}}}}}
        """;

    private const string OpenApiYaml = """
        openapi: 3.0.1
        info:
          title: Shop
          version: "1"
        paths:
          /orders:
            get:
              operationId: listOrders
        """;

    [Fact]
    public async Task LoadsFromUrlAndTextParsesJsonAndYamlListsEndpointsAndValidates()
    {
        var service = Get<IRestSchemaService>();
        using var server = new LocalServer { Body = OpenApiJson };

        // The auth type is passed in lower case but the expected header reads Bearer token, and
        // Single checks that exactly one request reached the server.
        var loaded = await service.LoadFromUrlAsync(server.Url + "openapi.json", "bearer", "token");
        Assert.Equal("Bearer token", server.Requests.Single().Headers["Authorization"]);

        var endpoints = await service.GetRestApiSchemaEndpointsAsync(loaded);
        // Order sorts the strings so the check does not depend on the order the service returns
        // endpoints in.
        Assert.Equal(["GET /orders/{id}", "POST /orders"], endpoints.Select(e => $"{e.Method.ToUpperInvariant()} {e.Path}").Order());
        Assert.Equal("listOrders", Assert.Single(await service.GetRestApiSchemaEndpointsAsync(OpenApiYaml)).OperationId);
        Assert.True((await service.ValidateSchemaAsync(OpenApiYaml)).IsValid);

        var details = await service.FetchEndpointDetailsFromSchema(OpenApiJson, "/orders", "POST", false);
        Assert.NotNull(details);

        var id = await service.SaveAsync(new RestSchemaRequestModel { Name = "Shop", SchemaContent = OpenApiJson, SchemaType = "OpenApi" }, "editor");
        Assert.Equal("Shop", (await service.GetByIdAsync(id)).Name);
    }

    [Fact]
    public async Task SelfReferencingSchemasAndSharedParametersResolve()
    {
        const string tree = """
            {"openapi":"3.0.1","info":{"title":"Tree","version":"1"},
             "paths":{"/nodes/{id}":{"put":{"parameters":[{"$ref":"#/components/parameters/Id"}],
               "requestBody":{"content":{"application/json":{"schema":{"$ref":"#/components/schemas/Node"}}}}}}},
             "components":{"parameters":{"Id":{"name":"id","in":"path","required":true,"schema":{"type":"string"}}},
               "schemas":{"Node":{"type":"object","properties":{"name":{"type":"string"},"parent":{"$ref":"#/components/schemas/Node"},
                 "children":{"type":"array","items":{"$ref":"#/components/schemas/Node"}}}}}}}
            """;

        // Node refers to itself through parent and children, and the Id parameter is a $ref, so
        // this only finishes if those references are resolved without expanding Node forever.
        var details = await Get<IRestSchemaService>().FetchEndpointDetailsFromSchema(tree, "/nodes/{id}", "PUT", false);

        Assert.Equal("PATH", Assert.Single(details.Properties, p => p.Name == "id").ParameterLocation);
        // Placeholders take the lower-cased schema name as prefix, and the children array stays
        // one quoted placeholder in the body.
        Assert.Contains(details.Properties, p => p.Placeholder == "node.name");
        Assert.Contains("\"[node.children]\"", details.PlaceholderBody);
    }

    [Fact]
    public async Task ConcurrentSavesKeepEverySchema()
    {
        var service = Get<IRestSchemaService>();
        // Twenty thousand saves through one service instance in parallel must all be stored, so
        // none may be lost to shared state.
        await Task.WhenAll(Enumerable.Range(0, 20000).Select(i => Task.Run(() => service.SaveAsync(new RestSchemaRequestModel { Id = Guid.NewGuid(), Name = $"Schema {i}" }, "editor"))));
        Assert.Equal(20000, (await service.GetAllAsync()).Count());
    }

    [Fact]
    public async Task InvalidSchemasReportErrors()
    {
        var service = Get<IRestSchemaService>();

        var (valid, errors) = await service.ValidateSchemaAsync("""{"openapi":"3.0.1"}""");
        Assert.False(valid);
        // A document without paths is reported invalid with that message in the errors.
        Assert.Contains("Missing paths section", errors);

        // Unparseable JSON or YAML is reported as invalid rather than thrown.
        Assert.False((await service.ValidateSchemaAsync("{ not json")).IsValid);
        Assert.False((await service.ValidateSchemaAsync("openapi: [unclosed")).IsValid);
        // A path missing from the schema throws.
        await Assert.ThrowsAnyAsync<Exception>(() => service.FetchEndpointDetailsFromSchema(OpenApiJson, "/missing", "get", false));
    }

    [Fact]
    public async Task FailingRemoteCallThrows()
    {
        using var server = new LocalServer { Status = 500 };
        // A 500 response makes the load throw instead of returning the body.
        await Assert.ThrowsAnyAsync<Exception>(() => Get<IRestSchemaService>().LoadFromUrlAsync(server.Url));
    }
}
