/*
 * Carries the editable settings of one outgoing request (verb, action, owning API, headers,
 * template, authentication, cache timeout and encoding) together with its schema mappings.
 * Data-annotation validation rejects a missing or blank Name, HttpVerb or Action, and a missing
 * owning API id.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;
using System.ComponentModel.DataAnnotations;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data;

public class RequestConfigRequestModel
{
    /// <summary>
    /// Stays Guid.Empty unless the caller sends an id.
    /// </summary>
    public Guid Id { get; set; } = Guid.Empty;

    [Required(ErrorMessage = "Name is a required parameter.")]
    public string? Name { get; set; }

    public ICollection<RequestConfigRequestSchemaMappingRequestModel>? RequestConfigRequestSchemaMappings { get; set; }

    [Required(ErrorMessage = "HttpVerb is a required parameter.")]
    public string? HttpVerb { get; set; }

    public string? Description { get; set; }
    public bool IsDeleted { get; set; }

    [Required(ErrorMessage = "Action is a required parameter.")]
    public string? Action { get; set; }

    [Required(ErrorMessage = "Api id is a required parameter.")]
    public Guid? ApiConfigId { get; set; }

    public ICollection<HeadersRequestModel>? Headers { get; set; }

    public string? RequestTemplate { get; set; }
    public bool? RequiresAuthentication { get; set; }
    public int? CacheTimeoutMinutes { get; set; }
    public string? ContentEncoding { get; set; }
}
