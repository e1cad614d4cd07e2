/*
 * Wrapper holding the list of placeholder fields that SaveAsync walks.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data;

public class PropertiesRequestModel
{
    public ICollection<PropertyRequestModel> Properties { get; set; }
}
