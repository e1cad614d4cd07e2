/*
 * REST view of a full request configuration with headers as REST header DTOs, without the schema
 * mappings and deletion flag of the internal response model.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data.REST;

public class RequestConfigResponseDto
{
    public Guid Id { get; set; }
    public string? Name { get; set; }
    public string? HttpVerb { get; set; }
    public string? Description { get; set; }
    public string? Action { get; set; }
    public Guid ApiConfigId { get; set; }
    
    public ICollection<HeaderResponseDto>? Headers { get; set; }
    
    public string? RequestTemplate { get; set; }
    public bool? RequiresAuthentication { get; set; }
    public int? CacheTimeoutMinutes { get; set; }
    public string? ContentEncoding { get; set; }
}
