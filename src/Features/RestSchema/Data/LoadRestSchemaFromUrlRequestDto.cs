/*
 * Holds an address to load a schema from, with an auth method and token.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class LoadRestSchemaFromUrlRequestDto
{
    public string SchemaUrl { get; set; }
    public string AuthMethod { get; set; }
    public string AuthToken { get; set; }
}
