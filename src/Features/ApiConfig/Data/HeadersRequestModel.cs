/*
 * Describes one header; both parent ids are strings rather than Guids, and Id may be null.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;

public class HeadersRequestModel
{
    public Guid? Id { get; set; }
    public string? Key { get; set; }
    public string? Value { get; set; }
    public string? Type { get; set; }
    public string? ApiConfigId { get; set; }
    public string? RequestConfigId { get; set; }
}
