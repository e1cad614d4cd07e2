/*
 * Request body with an XML string, a model name and an optional array of content type names.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Data.Soap;

public class UpdateSoapApiContentTypeAllowedTypesRequest
{
    public string? XmlString { get; set; }
    
    public string? ModelName { get; set; }
    
    public string[]? AllContentTypes { get; set; }
}
