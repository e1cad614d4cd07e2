/*
 * Names a schema, an endpoint and a method, plus the response text to check against them.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class ValidateResponseRequest
{
    public string SchemaId { get; set; }

    public string Endpoint { get; set; }

    public string Method { get; set; }

    public string ResponseContent { get; set; }
}
