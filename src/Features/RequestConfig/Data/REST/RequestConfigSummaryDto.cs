/*
 * Short listing view of a request configuration; Name starts as an empty string rather than null.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data.REST;

public class RequestConfigSummaryDto
{
    public string Name { get; set; } = string.Empty;

    public string? Description { get; set; }

    public string? HttpVerb { get; set; }
}
