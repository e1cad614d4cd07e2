/*
 * Result of saving a request body template, copied from the stored entity after the save,
 * including its Id.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Data;

public class RequestSchemaResponseModel
{
    public Guid Id { get; set; }
    public string Action { get; set; }  
    public string Source { get; set; }  
    public byte[]? Body { get; set; }  
    public Guid ApiConfigId { get; set; }  
}
