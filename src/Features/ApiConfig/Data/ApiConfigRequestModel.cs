/*
 * Carries a connection's settings inward for internal use. Nullable settings let a caller leave a
 * default unset instead of sending zero or false. Headers come as nested request models, while
 * request configurations come as entity objects. Data annotations make Name required and limit it
 * to 100 characters. ApiProtocol is free text here rather than the ApiProtocol enum.
 */
using System.ComponentModel.DataAnnotations;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;

public partial class ApiConfigRequestModel
{
    public Guid Id { get; set; }
    [Required]
    [StringLength(100)]
    public string? Name { get; set; }
    public string? Type { get; set; }
    public string? Url { get; set; }
    public string? Description { get; set; }
    public bool IsDeleted { get; set; }
    public DateTime ImportDateTime { get; set; }
    public byte[]? SchemaData { get; set; }
    public bool IsEnabled { get; set; }
    public string? AuthenticationMethod { get; set; }
    public string? DefaultContentType { get; set; }
    public string? DefaultAcceptType { get; set; }
    public int? TimeoutSeconds { get; set; }
    public bool? FollowRedirects { get; set; }
    public string? UserAgent { get; set; }
    public string? JsonSettings { get; set; }
    public int? RateLimitRequestsPerMinute { get; set; }
    public bool? IgnoreSSLErrors { get; set; }
    /// <summary>
    /// This holds entity instances directly, unlike the response model, which uses
    /// RequestConfigResponseModel.
    /// </summary>
    public ICollection<global::Obnonia.ApiConnector.Optimizely.Core.Entities.RequestConfig>? RequestConfigs { get; set; }

    public ICollection<HeadersRequestModel>? Headers { get; set; }

    public string ApiProtocol { get; set; } = default!;

    public string? ApiType { get; set; }

    public bool IsNew { get; set; }

    public int RetryCount { get; set; }

    public IEnumerable<RequestConfigRequestModel>? RequestConfig { get; set; }

    public Guid? RestEndpointId { get; set; }

    public string? Urn { get; set; }
}
