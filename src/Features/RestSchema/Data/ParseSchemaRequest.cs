/*
 * Carries raw schema text together with a base address.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class ParseSchemaRequest
{
    public string SchemaContent { get; set; }
    public string BaseUrl { get; set; }
}
