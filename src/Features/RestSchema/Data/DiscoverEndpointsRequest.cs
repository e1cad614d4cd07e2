/*
 * Carries a base address plus an auth method and token, all as strings.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

public class DiscoverEndpointsRequest
{
    public string BaseUrl { get; set; }
    public string AuthMethod { get; set; }
    public string AuthToken { get; set; }
}
