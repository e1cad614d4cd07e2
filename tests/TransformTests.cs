/*
 * Tests of the transform service, which runs a registered transform chosen by an id string on an
 * input body with one argument: the five registered transforms, behaviour under heavy parallel
 * load, and the exceptions for an unknown id or input in the wrong format.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Transform;
using Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Service;
using Obnonia.ApiConnector.Optimizely.Core.Services;

namespace Obnonia.ApiConnector.Optimizely.Core.Tests;

public class TransformTests : Connector
{
    private const string XmlToJson = "82ca4cc8-01d2-498d-8cf6-f221ff94554a";
    private const string StringToJsonToXml = "22485e34-8e21-45e3-aa97-008ce034f3cb";
    private const string Json = "a1b2c3d4-5e6f-7890-abcd-ef1234567890";
    private const string JsonPath = "b2c3d4e5-6f78-9012-bcde-f23456789abc";
    private const string JsonValidation = "c3d4e5f6-7890-1234-cdef-456789abcdef";

    [Fact]
    public async Task EachRegisteredTransformRuns()
    {
        var service = Get<ITransformService>();
        // Both the container and the service's list must hold exactly five transforms.
        Assert.Equal(5, Get<IEnumerable<ITransform>>().Count());
        Assert.Equal(5, (await service.GetTransformsListAsync()).Count());

        // The namespace prefix o is dropped in the JSON output.
        Assert.Contains("\"Sku\": \"A1\"", await service.Transform(XmlToJson, "<o:Order xmlns:o=\"urn:o\"><o:Sku>A1</o:Sku></o:Order>", "Order"));
        Assert.Contains("<Sku>A1</Sku>", await service.Transform(StringToJsonToXml, "<Reply><Data>{\"Sku\":\"A1\"}</Data></Reply>", "Data"));
        // With All Nodes, JSON text directly inside Reply is turned into child elements of Reply.
        Assert.Equal("<Reply><Sku>A1</Sku></Reply>", await service.Transform(StringToJsonToXml, "<Reply>{\"Sku\":\"A1\"}</Reply>", "All Nodes"));
        Assert.Equal("A1", await service.Transform(Json, """{"order":{"sku":"A1"}}""", "order.sku"));
        Assert.Contains("2", await service.Transform(JsonPath, """{"lines":[{"qty":2}]}""", "$.lines[0].qty"));
        // A required qty missing from the body gives a result with isValid false, not an
        // exception.
        Assert.Contains("\"isValid\": false", await service.Transform(JsonValidation, """{"sku":"A1"}""", "required:qty"));
        Assert.Contains("\"Sku\": \"A1\"", Get<DataConverterService>().ConvertXmlToJson("<Sku>A1</Sku>"));
    }

    [Fact]
    public async Task ConcurrentRunsKeepTheirOwnBodies()
    {
        var service = Get<ITransformService>();
        var results = await Task.WhenAll(Enumerable.Range(0, 20000).Select(i => Task.Run(() => service.Transform(StringToJsonToXml, $$"""<Reply Id="{{i}}"><Data>{"Sku":"{{i}}"}</Data></Reply>""", "Data"))));
        // Task.WhenAll keeps input order, so each result must match its own index; a result
        // carrying another run's body would fail.
        Assert.Equal(Enumerable.Range(0, 20000).Select(i => $"""<Reply Id="{i}"><Data><Sku>{i}</Sku></Data></Reply>"""), results);
    }

    [Fact]
    public async Task UnknownTransformOrWrongFormatFails()
    {
        var service = Get<ITransformService>();
        await Assert.ThrowsAsync<InvalidOperationException>(() => service.Transform("missing", "{}", null));
        // Input in the wrong format raises InvalidCastException, while an unknown id raises
        // InvalidOperationException.
        await Assert.ThrowsAsync<InvalidCastException>(() => service.Transform(Json, "<not-json/>", null));
        await Assert.ThrowsAsync<InvalidCastException>(() => service.Transform(XmlToJson, "{\"not\":\"xml\"}", null));
        await Assert.ThrowsAsync<InvalidCastException>(() => service.Transform(StringToJsonToXml, "<Reply><Data>not json</Data></Reply>", "Data"));
    }
}
