/*
 * Describes a SOAP response property; its four non-nullable members start as null through null!
 * and must be set before they are read.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Data.Soap;

public class SoapApiResponseProperty
{
    public string Placeholder { get; set; } = null!;
    public string XmlNamespacePath { get; set; } = null!;
    public List<MappedResponsePropertyValue> Values { get; set; } = null!;
    public string Type { get; set; } = null!;
}
