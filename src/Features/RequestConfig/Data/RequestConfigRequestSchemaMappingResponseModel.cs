/*
 * Read-side counterpart of the mapping request model, with the same byte-array bodies and linking
 * ids but no placeholder field list.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data;

public class RequestConfigRequestSchemaMappingResponseModel
{
    public Guid Id { get; set; }
    public byte[]? BodyPlaceholders { get; set; }

    public byte[]? BodyTestValues { get; set; }

    public byte[]? SuccessResponseBody { get; set; }

    public byte[]? FailureResponseBody { get; set; }

    public Guid RequestConfigId { get; set; }

    public Guid RequestSchemaId { get; set; }

    public Guid? ApiRequestConfigurationBlockContentReference { get; set; }
}
