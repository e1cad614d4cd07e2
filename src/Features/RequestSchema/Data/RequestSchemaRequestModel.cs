/*
 * Input for saving a request body template: the Action and Source key, the raw body bytes and the
 * owning API configuration.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Data;

public class RequestSchemaRequestModel
{
    public Guid Id { get; set; }
    public string Action { get; set; }
    public string Source { get; set; }
    public byte[]? Body { get; set; }
    public Guid ApiConfigId { get; set; }
}
