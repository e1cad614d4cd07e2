/*
 * Adds a nullable Id so SaveRestAsync can tell an existing field from a new one.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;

public class PropertyUpdateRequestDto : PropertyRequestDto
{
    public Guid? Id { get; set; }
}
