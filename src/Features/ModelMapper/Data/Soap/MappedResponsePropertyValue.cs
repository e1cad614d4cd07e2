/*
 * Holds one mapped SOAP response value paired with the XPath string it belongs to.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Data.Soap;

public class MappedResponsePropertyValue
{
    public string? Value { get; set; }
    
    public string? Xpath { get; set; }
}
