/*
 * Input shape for one request schema mapping. It holds body placeholders, test values and sample
 * success and failure bodies as raw bytes, the linked request config and schema ids, an optional
 * content reference and the placeholder fields to save.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data;

public class RequestConfigRequestSchemaMappingRequestModel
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
