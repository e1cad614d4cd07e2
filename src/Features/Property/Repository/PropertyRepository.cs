/*
 * Reads and writes the placeholder fields of a request mapping through the data context. Reads
 * project rows into response models or REST DTOs. Both save methods walk the incoming list, insert
 * a row for each item whose Id matches no stored row, and otherwise overwrite only TestValue and
 * IsIncluded. Neither save method removes stored rows missing from the input, and each commits all
 * its changes in one SaveChangesAsync call at the end. SaveRestAsync first compares stored and
 * incoming lists and writes nothing when they match.
 */
using Obnonia.ApiConnector.Optimizely.Core.Common.Utility;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data;
using Microsoft.EntityFrameworkCore;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Property.Repository;

public class PropertyRepository : IPropertyRepository
{
    /// <summary>
    /// Entities loaded or added through this context are tracked, so the final SaveChangesAsync
    /// writes every change made during a call.
    /// </summary>
    private readonly IApiConnectorDataContext _context;

    public PropertyRepository(IApiConnectorDataContext context)
    {
        _context = context;
    }

    public async Task SaveAsync(PropertiesRequestModel model, Guid requestConfigRequestSchemaMappingId,
        string modifiedBy)
    {
        foreach (var propertyModel in model.Properties)
        {
            // The lookup is by Id among this mapping's properties, and runs one database query per
            // incoming item.
            var p = await _context.Properties.FirstOrDefaultAsync(p => p.Id == propertyModel.Id && p.RequestConfigRequestSchemaMappingId == requestConfigRequestSchemaMappingId);
            // An Id that matches none of them, such as Guid.Empty on a new field, creates a row
            // linked to the given mapping; its Id is not set here.
            if (p == null)
            {
                var property = new Entities.Property
                {
                    Placeholder = propertyModel.Placeholder,
                    Name = propertyModel.Name,
                    TestValue = propertyModel.TestValue,
                    Type = propertyModel.Type,
                    IsNullable = propertyModel.IsNullable,
                    IsCollection = propertyModel.IsCollection,
                    IsIncluded = propertyModel.IsIncluded,
                    IsCollectionItem = propertyModel.IsCollectionItem,
                    XmlNamespace = propertyModel.XmlNamespace,
                    RequestConfigRequestSchemaMappingId = requestConfigRequestSchemaMappingId,
                    OrderId = propertyModel.OrderId
                };
                await _context.Properties.AddAsync(property);
            }
            else
            {
                // The row is tracked, so only these two fields change; name, placeholder, type and
                // the other stored fields keep their values.
                p.TestValue = propertyModel.TestValue;
                p.IsIncluded = propertyModel.IsIncluded;
            }
        }

        await _context.SaveChangesAsync();
    }

    public async Task<IEnumerable<PropertyResponseModel>> GetAllByMappingIdAsync(Guid requestConfigRequestSchemaMappingId)
    {
        var properties = await _context.Properties
            .Where(p => p.RequestConfigRequestSchemaMappingId == requestConfigRequestSchemaMappingId).ToListAsync();
        // Loads tracked rows and maps them in memory with no ordering; no match gives an empty
        // list.
        return properties.Select(p => MapPropertyToPropertyResponseModel(p)).ToList();
    }

    private PropertyResponseModel MapPropertyToPropertyResponseModel(Entities.Property property)
    {
        return new PropertyResponseModel
        {
            Id = property.Id,
            Name = property.Name,
            Placeholder = property.Placeholder,
            TestValue = property.TestValue,
            Type = property.Type,
            IsNullable = property.IsNullable,
            IsIncluded = property.IsIncluded,
            IsCollection = property.IsCollection,
            IsCollectionItem = property.IsCollectionItem,
            XmlNamespace = property.XmlNamespace,
            OrderId = property.OrderId
        };
    }

    public async Task<IEnumerable<PropertyResponseModel>> GetPropertiesByRequestConfigIdAsync(Guid requestConfigId)
    {
        // Picks this request config's mapping with the latest Modified value and returns only that
        // mapping's properties, projected in the query without tracking.
        var properties = await _context.RequestConfigRequestSchemaMapping.AsNoTracking()
            .Where(x => x.RequestConfigId == requestConfigId)
            .OrderByDescending(x => x.Modified)
            .Select(x => x.Properties
                .Select(p => new PropertyResponseModel
                {
                    Id = p.Id,
                    Name = p.Name,
                    Placeholder = p.Placeholder,
                    TestValue = p.TestValue,
                    Type = p.Type,
                    IsNullable = p.IsNullable,
                    IsIncluded = p.IsIncluded,
                    IsCollection = p.IsCollection,
                    IsCollectionItem = p.IsCollectionItem,
                    XmlNamespace = p.XmlNamespace,
                    OrderId = p.OrderId
                }))
            .FirstOrDefaultAsync();
        // With no mapping for the config, FirstOrDefaultAsync yields null, so the result is null
        // rather than an empty list.
        return properties;
    }

    public async Task<IEnumerable<PropertyResponseDto>> GetPropertiesByMappingIdRestAsync(Guid mappingId)
    {
        // The REST projection adds ParameterLocation and IsEditable and leaves out XmlNamespace.
        // Results are sorted by Placeholder, and no match gives an empty list.
        var properties = await _context.Properties
            .AsNoTracking()
            .Where(property => property.RequestConfigRequestSchemaMappingId == mappingId)
            .Select(property => new PropertyResponseDto
            {
                Id = property.Id,
                Name = property.Name,
                Placeholder = property.Placeholder,
                TestValue = property.TestValue,
                Type = property.Type,
                ParameterLocation = property.ParameterLocation,
                IsNullable = property.IsNullable,
                IsIncluded = property.IsIncluded,
                IsCollection = property.IsCollection,
                IsCollectionItem = property.IsCollectionItem,
                IsEditable = property.IsEditable,
                OrderId = property.OrderId
            })
            .OrderBy(property => property.Placeholder)
            .ToListAsync();

        return properties;
    }

    public async Task SaveRestAsync(ICollection<PropertyUpdateRequestDto> properties, Guid requestConfigRequestSchemaMappingId, string modifiedBy)
    {
        // Loaded once and tracked, so later matches are found in memory and edits to them are
        // picked up by SaveChangesAsync.
        var existingProperties = await _context.Properties
            .Where(p => p.RequestConfigRequestSchemaMappingId == requestConfigRequestSchemaMappingId)
            .ToListAsync();
    
        // A null list is treated as empty, so the comparison below still runs.
        var incomingProperties = properties ?? new List<PropertyUpdateRequestDto>();
        // When PropertyListUtilityService reports no difference, the method returns before
        // SaveChangesAsync and nothing is written.
        if (!PropertyListUtilityService.PropertiesDiffer(existingProperties, incomingProperties))
            return;
        
        foreach (var propertyModel in incomingProperties)
        {
            // Matching is limited to this mapping's loaded rows; an Id that normalizes to no value
            // skips the lookup, and the item is inserted as new.
            var normalizedId = propertyModel.Id.NormalizeGuid();
            var p = normalizedId.HasValue
                ? existingProperties.FirstOrDefault(p => p.Id == normalizedId.Value)
                : null;
            if (p == null)
            {
                // Unlike SaveAsync, a new row takes IsEditable and ParameterLocation from the input
                // and gets an empty XmlNamespace.
                var property = new Entities.Property
                {
                    Placeholder = propertyModel.Placeholder,
                    Name = propertyModel.Name,
                    TestValue = propertyModel.TestValue,
                    Type = propertyModel.Type,
                    IsNullable = propertyModel.IsNullable,
                    IsCollection = propertyModel.IsCollection,
                    IsIncluded = propertyModel.IsIncluded,
                            IsEditable = propertyModel.IsEditable,
                    IsCollectionItem = propertyModel.IsCollectionItem,
                    XmlNamespace = string.Empty,
                    RequestConfigRequestSchemaMappingId = requestConfigRequestSchemaMappingId,
                    OrderId = propertyModel.OrderId,
                    ParameterLocation = propertyModel.ParameterLocation ?? "BODY"
                };
                await _context.Properties.AddAsync(property);
            }
            else
            {
                // As in SaveAsync, a matched row changes only TestValue and IsIncluded.
                p.TestValue = propertyModel.TestValue;
                p.IsIncluded = propertyModel.IsIncluded;
            }
        }
    
        await _context.SaveChangesAsync();
    }
}
