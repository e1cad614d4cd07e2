/*
 * REST input naming the API and REST endpoint for a new request configuration; RequestConfigId
 * stays Guid.Empty unless set.
 */
using System.ComponentModel.DataAnnotations;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data.REST;

public class RequestConfigCreateRequestDto
{
    public Guid RequestConfigId { get; set; } = Guid.Empty;
    public Guid ApiConfigId { get; set; }
    public Guid RestEndpointId { get; set; }
}
