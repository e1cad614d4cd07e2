/*
 * One endpoint of an imported schema. The schema repository counts its Parameters and Responses,
 * checks RequestBody for null, merges its Tags into the schema's tags and copies the other fields
 * into a summary. Each of these collections may be null.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.RestSchema.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;

public class RestEndpointModel
{
    public string Path             { get; set; }
    public string Method           { get; set; }
    public string OperationId      { get; set; }
    public string Summary          { get; set; }
    public string Description      { get; set; }
    public List<RestParameterModel> Parameters   { get; set; }
    public RestRequestBodyModel RequestBody   { get; set; }
    public Dictionary<string, RestResponseModel> Responses { get; set; }
    public List<string>             Tags       { get; set; }
    public bool                   RequiresAuth { get; set; }
}
