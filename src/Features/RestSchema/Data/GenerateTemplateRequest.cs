/*
 * Names a schema by string id, along with an endpoint and a method, all as strings.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class GenerateTemplateRequest
{
    public string SchemaId { get; set; }

    public string Endpoint { get; set; }

    public string Method { get; set; }
}
