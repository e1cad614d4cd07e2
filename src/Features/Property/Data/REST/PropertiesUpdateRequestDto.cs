/*
 * Wrapper for the REST list of placeholder fields passed to SaveRestAsync.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;

public class PropertiesUpdateRequestDto
{
    public ICollection<PropertyUpdateRequestDto> Properties { get; set; }
}
