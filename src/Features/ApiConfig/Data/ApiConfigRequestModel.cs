/*
 * Carries a connection's settings inward for internal use. Nullable settings let a caller leave a
 * default unset instead of sending zero or false. Headers come as nested request models, while
 * request configurations come as entity objects.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;

public class ApiConfigRequestModel
{
    public Guid Id { get; set; }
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
}
