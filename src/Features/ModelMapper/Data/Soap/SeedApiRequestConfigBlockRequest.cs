/*
 * Request data shape carrying two optional identifiers and a parent model name, all nullable
 * strings.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Data.Soap;

public class SeedApiRequestConfigBlockRequest
{
    public string? RequestConfigId { get; set; }
    
    public string? RequestMappingId { get; set; }
    
    public string? RequestMessageParentModelName { get; set; }
}
