/*
 * Provides two EF Core select expressions that load a RequestConfig with only the fields an
 * outbound send reads. ForSnapshotPath also copies identity, audit and descriptive fields for the
 * request configuration, its API configuration and each mapping, and rebuilds every property and
 * transform field by field. ForSendPath keeps the verb, the action, the API type, URL,
 * authentication method, user agent and headers, the request headers, and each mapping's body,
 * properties, transforms and endpoint. Both flatten each mapping's schema endpoint into
 * RestEndpointPath and RestEndpointMethod, so no schema entity is placed on the result.
 */
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Service;
using ApiConfig = Obnonia.ApiConnector.Optimizely.Core.Entities.ApiConfig;
using RequestConfig = Obnonia.ApiConnector.Optimizely.Core.Entities.RequestConfig;
using Property = Obnonia.ApiConnector.Optimizely.Core.Entities.Property;
using Transform = Obnonia.ApiConnector.Optimizely.Core.Entities.Transform;

/// <summary>
/// The projections an outbound send uses to load a request configuration.
/// </summary>
public static class RequestConfigSendProjection
{
    /// <summary>
    /// The projection used when a send records a snapshot. It carries every field the snapshot
    /// records, including the API configuration, headers, mappings, properties and transforms.
    /// </summary>
    /// <returns>The projection.</returns>
    public static Expression<Func<RequestConfig, RequestConfig>> ForSnapshotPath()
    {
        // The result is a new RequestConfig built from the selected columns, and any field not
        // listed keeps its default. The API configuration's Id comes from the foreign key
        // x.ApiConfigId, and properties and transforms are copied field by field into new objects,
        // so the snapshot records exactly these values.
        return x => new RequestConfig
        {
            Id = x.Id,
            HttpVerb = x.HttpVerb,
            Name = x.Name,
            Description = x.Description,
            Modified = x.Modified,
            ModifiedBy = x.ModifiedBy,
            IsDeleted = x.IsDeleted,
            Action = x.Action,
            ApiConfig = new ApiConfig
            {
                Id = x.ApiConfigId,
                Name = x.ApiConfig.Name,
                Url = x.ApiConfig.Url,
                Description = x.ApiConfig.Description,
                Type = x.ApiConfig.Type,
                ImportDateTime = x.ApiConfig.ImportDateTime,
                SchemaData = x.ApiConfig.SchemaData,
                IsEnabled = x.ApiConfig.IsEnabled,
                IsDeleted = x.ApiConfig.IsDeleted,
                Modified = x.ApiConfig.Modified,
                ModifiedBy = x.ApiConfig.ModifiedBy,
                AuthenticationMethod = x.ApiConfig.AuthenticationMethod,
                UserAgent = x.ApiConfig.UserAgent,
                Headers = x.ApiConfig.Headers.ToArray()
            },
            Headers = x.Headers.ToArray(),
            Mappings = x.Mappings.Select(y => new RequestConfigRequestSchemaMapping
            {
                Id = y.Id,
                BodyTestValues = y.BodyTestValues,
                BodyPlaceholders = y.BodyPlaceholders,
                Modified = y.Modified,
                ModifiedBy = y.ModifiedBy,
                RequestConfigId = y.RequestConfigId,
                RequestSchemaId = y.RequestSchemaId,
                ApiRequestConfigurationBlockContentReference = y.ApiRequestConfigurationBlockContentReference,
                FailureResponseBody = y.FailureResponseBody,
                SuccessResponseBody = y.SuccessResponseBody,
                RestEndpointPath = y.RequestSchema.RestEndpoint.Path,
                RestEndpointMethod = y.RequestSchema.RestEndpoint.Method,
                Properties = y.Properties.Select(p => new Property
                {
                    Id = p.Id,
                    Name = p.Name,
                    Placeholder = p.Placeholder,
                    TestValue = p.TestValue,
                    Type = p.Type,
                    ParameterLocation = p.ParameterLocation,
                    IsNullable = p.IsNullable,
                    IsIncluded = p.IsIncluded,
                    IsCollection = p.IsCollection,
                    IsCollectionItem = p.IsCollectionItem,
                    IsEditable = p.IsEditable,
                    XmlNamespace = p.XmlNamespace,
                    OrderId = p.OrderId,
                    RequestConfigRequestSchemaMappingId = p.RequestConfigRequestSchemaMappingId
                }).ToList(),
                Transforms = y.Transforms.Select(t => new Transform
                {
                    Id = t.Id,
                    TransformId = t.TransformId,
                    Name = t.Name,
                    Type = t.Type,
                    RequestConfigRequestSchemaMappingId = t.RequestConfigRequestSchemaMappingId,
                    OldValue = t.OldValue
                }).ToList()
            }).ToArray()
        };
    }

    /// <summary>
    /// The projection used when no snapshot is recorded. It carries only what endpoint resolution,
    /// header resolution and URL assembly read.
    /// </summary>
    /// <returns>The projection.</returns>
    public static Expression<Func<RequestConfig, RequestConfig>> ForSendPath()
    {
        // Ids, names and audit fields are not selected on this path, apart from each mapping's Id
        // and Modified, so code that receives this result must not rely on them. Unlike the
        // snapshot projection, Properties and Transforms are assigned directly from the navigation
        // collections rather than rebuilt field by field.
        return x => new RequestConfig
        {
            HttpVerb = x.HttpVerb,
            Action = x.Action,
            ApiConfig = new ApiConfig
            {
                Type = x.ApiConfig.Type,
                Url = x.ApiConfig.Url,
                AuthenticationMethod = x.ApiConfig.AuthenticationMethod,
                UserAgent = x.ApiConfig.UserAgent,
                Headers = x.ApiConfig.Headers.ToArray()
            },
            Headers = x.Headers.ToArray(),
            Mappings = x.Mappings.Select(y => new RequestConfigRequestSchemaMapping
            {
                Id = y.Id,
                BodyTestValues = y.BodyTestValues,
                BodyPlaceholders = y.BodyPlaceholders,
                Properties = y.Properties,
                Modified = y.Modified,
                Transforms = y.Transforms,
                RestEndpointPath = y.RequestSchema.RestEndpoint.Path,
                RestEndpointMethod = y.RequestSchema.RestEndpoint.Method
            }).ToArray()
        };
    }
}
