/*
 * REST input for editing a request configuration, limited to name, description, authentication,
 * cache timeout, encoding and headers, with the name required. Verb, action and owning API cannot
 * be changed through it.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;
using System.ComponentModel.DataAnnotations;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data.REST;

public class RequestConfigUpdateRequestDto
{
    public Guid Id { get; set; }

    [Required(ErrorMessage = "The name is a required parameter")]
    public string? Name { get; set; }

    public string? Description { get; set; }
    
    public bool? RequiresAuthentication { get; set; }
    public int? CacheTimeoutMinutes { get; set; }
    public string? ContentEncoding { get; set; }
    
    public ICollection<HeadersRequestModel>? Headers { get; set; }

}
