/*
 * REST input for one placeholder field, with Name and Placeholder required by validation. It adds
 * ParameterLocation and IsEditable and has no Id or XmlNamespace.
 */
using System.ComponentModel.DataAnnotations;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;

public class PropertyRequestDto
{
    [Required(ErrorMessage = "The name is a required parameter")]
    public string Name { get; set; }

    [Required(ErrorMessage = "The placeholder is a required parameter")]
    public string Placeholder { get; set; }

    public string? TestValue { get; set; }

    public string? Type { get; set; }

    public bool IsNullable { get; set; }

    public bool IsIncluded { get; set; }

    public bool IsCollection { get; set; }

    public bool IsCollectionItem { get; set; }
    
    public int? OrderId { get; set; }
    
    public string? ParameterLocation { get; set; }
    /// <summary>
    /// Defaults to true, so a field sent without IsEditable is stored as editable when
    /// SaveRestAsync inserts it.
    /// </summary>
    public bool IsEditable { get; set; } = true;
}
