/*
 * Has the same endpoint fields as the response summary, minus Id.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;

public class RestEndpointRequestSummaryDto
{
    public string Path { get; set; }
    public string Method { get; set; }
    public string OperationId{ get; set; }
    public bool RequiresAuth{ get; set; }
}
