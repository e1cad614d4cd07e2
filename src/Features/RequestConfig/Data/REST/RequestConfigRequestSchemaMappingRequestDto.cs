/*
 * REST input for one request schema mapping, matching the non-REST mapping request model field for
 * field, including its placeholder properties.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data.REST;

public class RequestConfigRequestSchemaMappingRequestDto
{
    public Guid Id { get; set; } = Guid.Empty;
    public byte[]? BodyPlaceholders { get; set; }

    public byte[]? BodyTestValues { get; set; }

    public byte[]? SuccessResponseBody { get; set; }

    public byte[]? FailureResponseBody { get; set; }

    public Guid RequestConfigId { get; set; }

    public Guid RequestSchemaId { get; set; }

    public Guid? ApiRequestConfigurationBlockContentReference { get; set; }
    public ICollection<PropertyRequestModel>? Properties { get; set; }
}
