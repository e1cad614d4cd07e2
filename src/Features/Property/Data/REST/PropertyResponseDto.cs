/*
 * REST view of one stored placeholder field, filled by GetPropertiesByMappingIdRestAsync with
 * ParameterLocation and IsEditable and without XmlNamespace.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;

public class PropertyResponseDto
{
    public Guid Id { get; set; }

    public string? Name { get; set; }

    public string? Placeholder { get; set; }

    public string? TestValue { get; set; }

    public string? Type { get; set; }

    public bool IsNullable { get; set; }

    public bool IsIncluded { get; set; }

    public bool IsCollection { get; set; }

    public bool IsCollectionItem { get; set; }

    public int? OrderId { get; set; }
    
    public string? ParameterLocation { get; set; }
    public bool IsEditable { get; set; } = true;
}
