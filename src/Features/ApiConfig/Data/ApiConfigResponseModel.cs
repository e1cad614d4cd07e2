/*
 * Carries a connection's settings outward for internal use, adding the audit fields Modified and
 * ModifiedBy to the fields of the request shape. Nested request configurations and headers use
 * their own response models from the RequestConfig and Headers features, so this shape exposes no
 * entity objects.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;

public class ApiConfigResponseModel
{
    public Guid Id { get; set; }
    public string? Name { get; set; }
    public string? Url { get; set; }
    public string? Description { get; set; }
    public DateTime ImportDateTime { get; set; }
    /// <summary>
    /// The schema is held here as raw bytes, while both REST DTOs carry it as a string.
    /// </summary>
    public byte[]? SchemaData { get; set; }
    public bool IsEnabled { get; set; }
    public bool IsDeleted { get; set; }
    public DateTime Modified { get; set; }
    public string? Type { get; set; }
    public string? ModifiedBy { get; set; }
    public string? AuthenticationMethod { get; set; }
    public string? DefaultContentType { get; set; }
    public string? DefaultAcceptType { get; set; }
    public int? TimeoutSeconds { get; set; }
    public bool? FollowRedirects { get; set; }
    public string? UserAgent { get; set; }
    public string? JsonSettings { get; set; }
    public int? RateLimitRequestsPerMinute { get; set; }
    public bool? IgnoreSSLErrors { get; set; }
    public ICollection<RequestConfigResponseModel>? RequestConfigs { get; set; }

    public ICollection<HeadersResponseModel>? Headers { get; set; }
}
