/*
 * Incoming REST shape for a connection, narrower than the internal request model: it has no Type,
 * UserAgent, ImportDateTime, or enabled or deleted flags. ApiProtocol and ApiType are plain
 * strings, and RestEndpointId optionally links an endpoint.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data.REST;

public partial class ApiConfigRequestDto
{
    /// <summary>
    /// This starts as Guid.Empty, so it stays Empty unless it is set, including to null.
    /// </summary>
    public Guid? Id { get; set; } = Guid.Empty;
    public string? Name { get; set; }
    public string? Url { get; set; }
    public string? Description { get; set; }
    public string? SchemaData { get; set; }
    public string? AuthenticationMethod { get; set; }
    public string? DefaultContentType { get; set; }
    public string? DefaultAcceptType { get; set; }
    public int? TimeoutSeconds { get; set; }
    public bool? FollowRedirects { get; set; }
    public string? JsonSettings { get; set; }
    public int? RateLimitRequestsPerMinute { get; set; }
    public bool? IgnoreSSLErrors { get; set; }
    public ICollection<HeadersRequestModel>? Headers { get; set; }
    public string ApiProtocol { get; set; } = default!;
    public string? Urn { get; set; }
    public Guid? RestEndpointId { get; set; }
    public string? ResponseDataType { get; set; }
    public string? ApiType { get; set; }
    public int RetryCount { get; set; }
}
