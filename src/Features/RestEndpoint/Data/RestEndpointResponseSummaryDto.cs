/*
 * Summary of one stored endpoint, filled by the repository's projection; Id is the stored row's
 * id.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;

public class RestEndpointResponseSummaryDto
{
    public Guid Id { get; set; }
    public string Path { get; set; }
    public string Method { get; set; }
    public string OperationId{ get; set; }
    public bool RequiresAuth{ get; set; }
}
