/*
 * Outgoing REST shape with the same settings as the incoming DTO, but with a non-nullable Id and
 * headers as HeaderResponseDto from the Headers feature. It leaves out the audit fields, flags,
 * Type, UserAgent and request configurations that the internal response model holds.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data.REST;

public class ApiConfigResponseDto
{
    public Guid Id { get; set; }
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
    public ICollection<HeaderResponseDto>? Headers { get; set; }
}
