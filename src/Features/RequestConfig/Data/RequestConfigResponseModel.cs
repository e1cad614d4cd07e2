/*
 * Returned view of one stored request configuration. It carries the owning ApiConfig entity itself
 * rather than a response model, and its mappings and headers as response models.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data;
using System.ComponentModel.DataAnnotations;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data;

public class RequestConfigResponseModel
{
    public Guid Id { get; set; }

    public string? Name { get; set; }
    public string? HttpVerb { get; set; }
    public string? Description { get; set; }
    public string? Action { get; set; }
    public bool IsDeleted { get; set; }

    public Guid ApiConfigId { get; set; }
    public Entities.ApiConfig? ApiConfig { get; set; }

    public ICollection<RequestConfigRequestSchemaMappingResponseModel>? RequestConfigRequestSchemaMappings { get; set; }

    public ICollection<HeadersResponseModel>? Headers { get; set; }

    public string? RequestTemplate { get; set; }
    /// <summary>
    /// RequiresAuthentication and CacheTimeoutMinutes can be null, which is kept distinct from
    /// false or zero.
    /// </summary>
    public bool? RequiresAuthentication { get; set; }
    public int? CacheTimeoutMinutes { get; set; }
    public string? ContentEncoding { get; set; }
}
