/*
 * Slim REST view of a request configuration: its id, name, verb, action and owning API id.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data.REST;

public class RequestConfigBasicResponseDto
{
    public Guid Id { get; set; }
    public string? Name { get; set; }
    public string? HttpVerb { get; set; }
    public string? Action { get; set; }
    public Guid ApiConfigId { get; set; }
}
