/*
 * Flat request DTO for saving a REST API config without nested request configurations. ApiProtocol
 * and ApiType are plain strings, and RestEndpointId optionally links an endpoint.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data.REST
{
    public class ApiConfigRequestDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = default!;
        public string ApiProtocol { get; set; } = default!;
        public string? Urn { get; set; }
        public Guid? RestEndpointId { get; set; }
        public string? ResponseDataType { get; set; }
        public string? ApiType { get; set; }
        public int RetryCount { get; set; }
    }
}
