/*
 * Reads and writes request configurations through the injected data context and turns entities
 * into response models or DTOs for callers. Read methods either load tracked entities with Include
 * chains or project straight into models inside the query. Most of them leave out soft-deleted
 * rows. The write methods follow one pattern: load or create the root entity, copy the incoming
 * fields, replace child rows such as headers or properties as a whole set, then commit with one
 * SaveChangesAsync call. The REST import paths also copy the HTTP method and path from a stored
 * REST endpoint and attach a request schema and one schema mapping, reusing the endpoint's schema
 * when one exists.
 */
using Microsoft.EntityFrameworkCore;
using Obnonia.ApiConnector.Optimizely.Core.Common.Utility;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Entities.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Services.Abstract;
using Obnonia.ApiConnector.Optimizely.Shared.Extensions;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Repository
{
    using RequestConfigRequestModel = Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data.RequestConfigRequestModel;
    using RequestSchema = Obnonia.ApiConnector.Optimizely.Core.Entities.RequestSchema;

    /// <summary>
    /// Implements IRequestConfigRepository over the API connector data context; each public method
    /// runs its own queries and, for writes, its own SaveChangesAsync call.
    /// </summary>
    public class RequestConfigRepository : IRequestConfigRepository
    {
        /// <summary>
        /// Shared unit of work for every query and save in this class; the write methods rely on
        /// its change tracking to persist edits made to loaded entities.
        /// </summary>
        private readonly IApiConnectorDataContext _context;
        /// <summary>
        /// Only SaveAsync uses this, and only to clear its cache after a successful save.
        /// </summary>
        private readonly IRequestConfigSelectionQueryService _requestConfigSelectionQueryService;

        public RequestConfigRepository(IApiConnectorDataContext context, IRequestConfigSelectionQueryService requestConfigSelectionQueryService)
        {
            _context = context;
            _requestConfigSelectionQueryService = requestConfigSelectionQueryService;
        }

        // Retrieves all RequestConfig records asynchronously
        public async Task<IEnumerable<RequestConfigResponseModel>> GetAllAsync()
        {
            // Soft-deleted rows are left out, and with no Include call ApiConfig is not eagerly
            // loaded here.
            var activeRequestConfigs = await _context.RequestConfig
                .Where(rc => !rc.IsDeleted)
                .ToListAsync();

            return GetAllModelMap(activeRequestConfigs);
        }

        public IEnumerable<RequestConfigResponseModel> GetAll()
        {
            // Unlike GetAllAsync, this eagerly loads ApiConfig so the mapped model carries the
            // parent configuration; soft-deleted rows are left out here too.
            var activeRequestConfigs = _context.RequestConfig
                .Include(rc => rc.ApiConfig) 
                .Where(rc => !rc.IsDeleted)
                .ToList();

            return GetAllModelMap(activeRequestConfigs);
        }

        /// <summary>
        /// Shared mapping for both GetAll variants; it runs in memory over already materialised
        /// entities, so each nested value only reflects what the query loaded.
        /// </summary>
        private IEnumerable<RequestConfigResponseModel> GetAllModelMap(List<Entities.RequestConfig> requestConfigs)
        {
            // IsDeleted is copied as-is, so callers that need only active configurations must
            // filter on it themselves.
            return requestConfigs.Select(rc => new RequestConfigResponseModel
            {
                Id = rc.Id,
                Name = rc.Name,
                HttpVerb = rc.HttpVerb,
                Description = rc.Description,
                ApiConfigId = rc.ApiConfigId,
                IsDeleted = rc.IsDeleted,
                ApiConfig = rc.ApiConfig, // Include the ApiConfig if needed
                Action = rc.Action, // Include the Action if needed
                RequestTemplate = rc.RequestTemplate, // Mapped: REST request template JSON
                RequiresAuthentication = rc.RequiresAuthentication, // Mapped: Authentication requirement flag
                CacheTimeoutMinutes = rc.CacheTimeoutMinutes, // Mapped: Cache timeout setting
                ContentEncoding = rc.ContentEncoding, // Mapped: UTF-8 or UTF-16 encoding

                RequestConfigRequestSchemaMappings = rc.Mappings?.Select(m => new RequestConfigRequestSchemaMappingResponseModel
                {
                    Id = m.Id,
                    BodyPlaceholders = m.BodyPlaceholders,
                    BodyTestValues = m.BodyTestValues,
                    FailureResponseBody = m.FailureResponseBody,
                    SuccessResponseBody = m.SuccessResponseBody,
                    RequestConfigId = m.RequestConfigId,
                    RequestSchemaId = m.RequestSchemaId,
                    ApiRequestConfigurationBlockContentReference = m.ApiRequestConfigurationBlockContentReference
                }).ToList()
            }).ToList();
        }

        /// <summary>
        /// Returns the tracked entity itself rather than a model, so changes a caller makes to it
        /// can be saved through the same context.
        /// </summary>
        public async Task<Entities.RequestConfig?> GetByIdAsync(string id)
        {
            // Mappings is included twice because each ThenInclude branch loads one child
            // collection, Transforms on the first pass and Properties on the second. Headers comes
            // along too, and no IsDeleted filter is applied.
            var activeRequestConfig = await _context.RequestConfig
                .Include(rc => rc.Headers)
                .Include(rc => rc.Mappings)
                    .ThenInclude(rcrsm => rcrsm.Transforms)
                .Include(rc => rc.Mappings)
                    .ThenInclude(rcrsm => rcrsm.Properties)
                .FirstOrDefaultAsync(r => r.Id.ToString() == id);

            // Returns the match if found; otherwise falls through to null.
            if (activeRequestConfig != null)
            {
                return activeRequestConfig;
            }

            return null;
        }

        /// <summary>
        /// Projected query, so no Include calls are needed: EF builds the joins for Headers and
        /// Mappings from the Select itself. Soft-deleted rows are not filtered out.
        /// </summary>
        public async Task<RequestConfigResponseModel?> GetRequestConfigByIdAsync(string id)
        {
            // A malformed id throws ArgumentException here before any database call, whereas an
            // unknown but well-formed id returns null.
            if (!Guid.TryParse(id, out Guid requestConfigGuid))
            {
                throw new ArgumentException("Invalid RequestConfig ID: " + id);
            }

            return await _context.RequestConfig
                .Where(r => r.Id == requestConfigGuid)
                .Select(r => new RequestConfigResponseModel
                {
                    Id = r.Id,
                    Name = r.Name,
                    HttpVerb = r.HttpVerb,
                    Description = r.Description,
                    Action= r.Action,
                    IsDeleted = r.IsDeleted,
                    ApiConfigId = r.ApiConfigId,
                    ApiConfig = r.ApiConfig,
                    Headers = r.Headers.Select(header => new HeadersResponseModel()
                    {
                        Id = header.Id,
                        ApiConfigId = header.ApiConfigId,
                        RequestConfigId = header.RequestConfigId,
                        Key = header.Key,
                        Value = header.Value,
                        Type = header.Type
                    }).ToList(),
                    RequestConfigRequestSchemaMappings = r.Mappings.Select(mapping => new RequestConfigRequestSchemaMappingResponseModel
                    {
                        Id = mapping.Id,
                        BodyPlaceholders = mapping.BodyPlaceholders,
                        BodyTestValues = mapping.BodyTestValues,
                        FailureResponseBody = mapping.FailureResponseBody,
                        SuccessResponseBody = mapping.SuccessResponseBody,
                        RequestConfigId = mapping.RequestConfigId,
                        RequestSchemaId = mapping.RequestSchemaId
                    }).ToList()
                })
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Despite the name, the Guid is an ApiConfig id: the method returns every active request
        /// configuration under that API config, with mappings and headers but without the ApiConfig
        /// object itself.
        /// </summary>
        public async Task<IEnumerable<RequestConfigResponseModel>> GetAllByIdAsync(Guid apiConfigId)
        {
            return await _context.RequestConfig
                .Where(rc => !rc.IsDeleted && rc.ApiConfigId == apiConfigId)
                .Select(rc => new RequestConfigResponseModel
                {
                    Id = rc.Id,
                    Name = rc.Name,
                    HttpVerb = rc.HttpVerb,
                    Description = rc.Description,
                    ApiConfigId = rc.ApiConfigId,
                    IsDeleted = rc.IsDeleted,
                    Action = rc.Action, // Include the Action if needed

                    RequestConfigRequestSchemaMappings = rc.Mappings.Select(m => new RequestConfigRequestSchemaMappingResponseModel
                    {
                        Id = m.Id,
                        BodyPlaceholders = m.BodyPlaceholders,
                        BodyTestValues = m.BodyTestValues,
                        RequestConfigId = m.RequestConfigId,
                        FailureResponseBody = m.FailureResponseBody,
                        SuccessResponseBody = m.SuccessResponseBody,
                        RequestSchemaId = m.RequestSchemaId,
                        ApiRequestConfigurationBlockContentReference = m.ApiRequestConfigurationBlockContentReference
                    }).ToList(),

                    Headers = rc.Headers.Select(h => new HeadersResponseModel()
                    {
                        Id = h.Id,
                        ApiConfigId = h.ApiConfigId,
                        RequestConfigId = h.RequestConfigId,
                        Type = h.Type,
                        Key = h.Key,
                        Value = h.Value
                    }).ToList()
                })
                .ToListAsync();
        }

        /// <summary>
        /// Upsert keyed on model.Id: an existing record is updated in place, and when none matches
        /// a new entity is added instead. The method returns the Id the record has after the save.
        /// </summary>
        public async Task<Guid> SaveAsync(RequestConfigRequestModel model, string modifiedBy)
        {
            // Headers must be loaded here so the existing set can be removed before the new one is
            // added.
            var record = await _context.RequestConfig
                    .Include(ac => ac.Headers)
                    .FirstOrDefaultAsync(r => r.Id == model.Id);
            
            var recordToSave = record;
            var isNewRecord = false;

            // A missing record is not an error: a new entity is created and registered with the
            // context, and the flag records this for the relationship step below.
            if (recordToSave is null)
            {
                recordToSave = new Entities.RequestConfig();
                _context.RequestConfig.Add(recordToSave);
                isNewRecord = true;
            }

            // Every scalar field is overwritten from the model, including IsDeleted, so this path
            // can also restore or soft-delete a record.
            recordToSave.Name = model.Name;
            recordToSave.IsDeleted = model.IsDeleted;
            recordToSave.Description = model.Description;
            recordToSave.HttpVerb = model.HttpVerb;
            recordToSave.ApiConfigId = model.ApiConfigId.Value;
            recordToSave.Modified = DateTime.UtcNow;
            recordToSave.ModifiedBy = modifiedBy;
            recordToSave.Action = model.Action;
            recordToSave.RequestTemplate = model.RequestTemplate;
            recordToSave.RequiresAuthentication = model.RequiresAuthentication;
            recordToSave.CacheTimeoutMinutes = model.CacheTimeoutMinutes;
            recordToSave.ContentEncoding = model.ContentEncoding;


            // Looked up so the navigation can be wired for new records below; it is null when no
            // ApiConfig has that id.
            var apiConfig = await _context.ApiConfig
                    .FirstOrDefaultAsync(r => r.Id == model.ApiConfigId);

            // Remove existing headers
            _context.Headers.RemoveRange(recordToSave.Headers.ToList());

            // Add new headers
            var headersToSave = model.Headers?.Select(h => new Entities.Header()
            {
                Value = h.Value,
                Key = h.Key,
                Type = h.Type,
                Modified = recordToSave.Modified,
                ModifiedBy = recordToSave.ModifiedBy,
                RequestConfig = recordToSave,
                RequestConfigId = recordToSave.Id
            }).ToList();

            if (headersToSave != null)
            {
                _context.Headers.AddRange(headersToSave);
            }

            // Handle relationships only when necessary
            if (isNewRecord || recordToSave.ApiConfigId != model.ApiConfigId)
            {
                recordToSave.ApiConfig = apiConfig;
                if (isNewRecord)
                {
                    // For a new record the entity is also added to the loaded ApiConfig's
                    // RequestConfigs collection; the null-conditional skips this when no ApiConfig
                    // was found.
                    apiConfig?.RequestConfigs.Add(recordToSave);
                }
            }

            // Save changes
            await _context.SaveChangesAsync();

            // Clear service cache after save operation
            _requestConfigSelectionQueryService.ClearCache();

            return recordToSave.Id;
        }

        /// <summary>
        /// Upsert for a schema mapping; returns the saved mapping's Id as a string.
        /// </summary>
        public async Task<string> SaveMappingAsync(RequestConfigRequestSchemaMappingRequestModel model, string modifiedBy)
        {
            RequestConfigRequestSchemaMapping recordToSave;
            // Guid.Empty marks a brand-new mapping; any other id is first looked up.
            bool isNewRecord = model.Id == Guid.Empty;

            if (isNewRecord)
            {
                recordToSave = new RequestConfigRequestSchemaMapping();
                _context.RequestConfigRequestSchemaMapping.Add(recordToSave);
            }
            else
            {
                recordToSave = await _context.RequestConfigRequestSchemaMapping.FirstOrDefaultAsync(r => r.Id == model.Id);
                // An id that matches nothing also gets a new entity, but isNewRecord stays false
                // for it, which matters for the Properties step below.
                if (recordToSave is null)
                {
                    recordToSave = new RequestConfigRequestSchemaMapping();
                    _context.RequestConfigRequestSchemaMapping.Add(recordToSave);
                }
            }

            recordToSave.BodyPlaceholders = model.BodyPlaceholders;
            recordToSave.BodyTestValues = model.BodyTestValues;
            recordToSave.SuccessResponseBody = model.SuccessResponseBody;
            recordToSave.FailureResponseBody = model.FailureResponseBody;
            recordToSave.RequestSchemaId = model.RequestSchemaId;
            recordToSave.RequestConfigId = model.RequestConfigId;
            recordToSave.Modified = DateTime.UtcNow;
            recordToSave.ModifiedBy = modifiedBy;
            recordToSave.ApiRequestConfigurationBlockContentReference = model.ApiRequestConfigurationBlockContentReference;

            // Properties are attached only when the model's Id was Guid.Empty. Updates to an
            // existing mapping, and the not-found case above, leave the Properties collection as
            // it was.
            if (model.Properties is not null && isNewRecord)
            {
                // Each property takes OrderId from the request, so the caller controls the order;
                // nothing here renumbers them.
                recordToSave.Properties = model.Properties.Select(prop => new Entities.Property
                {
                    Name = prop.Name,
                    Placeholder = prop.Placeholder,
                    TestValue = prop.TestValue,
                    Type = prop.Type,
                    IsNullable = prop.IsNullable,
                    IsIncluded = prop.IsIncluded,
                    IsCollection = prop.IsCollection,
                    IsCollectionItem = prop.IsCollectionItem,
                    XmlNamespace = prop.XmlNamespace,
                    RequestConfigRequestSchemaMappingId = recordToSave.Id,
                    OrderId = prop.OrderId,
                }).ToList();
            }

            await _context.SaveChangesAsync();
            return recordToSave.Id.ToString();
        }

        /// <summary>
        /// Finds the schema mapping that owns the given property and projects that mapping's parent
        /// RequestConfig with its headers and all its mappings; returns null when no mapping holds
        /// the property.
        /// </summary>
        public async Task<RequestConfigResponseModel?> GetRequestConfigByPropertyId(Guid propertyId)
        {
            var record = await _context.RequestConfigRequestSchemaMapping
                                        .Where(r => r.Properties.Any(p => p.Id == propertyId))
                                        .Select(r => new RequestConfigResponseModel
                                        {
                                            Id = r.RequestConfig.Id,
                                            Name = r.RequestConfig.Name,
                                            HttpVerb = r.RequestConfig.HttpVerb,
                                            Description = r.RequestConfig.Description,
                                            Action = r.RequestConfig.Action,
                                            IsDeleted = r.RequestConfig.IsDeleted,
                                            ApiConfigId = r.RequestConfig.ApiConfigId,
                                            ApiConfig = r.RequestConfig.ApiConfig,
                                            Headers = r.RequestConfig.Headers.Select(header => new HeadersResponseModel()
                                            {
                                                Id = header.Id,
                                                ApiConfigId = header.ApiConfigId,
                                                RequestConfigId = header.RequestConfigId,
                                                Key = header.Key,
                                                Value = header.Value,
                                                Type = header.Type
                                            }).ToList(),
                                            RequestConfigRequestSchemaMappings = r.RequestConfig.Mappings.Select(mapping => new RequestConfigRequestSchemaMappingResponseModel
                                            {
                                                Id = mapping.Id,
                                                BodyPlaceholders = mapping.BodyPlaceholders,
                                                BodyTestValues = mapping.BodyTestValues,
                                                FailureResponseBody = mapping.FailureResponseBody,
                                                SuccessResponseBody = mapping.SuccessResponseBody,
                                                RequestConfigId = mapping.RequestConfigId,
                                                RequestSchemaId = mapping.RequestSchemaId
                                            }).ToList()
                                        })
                                        .FirstOrDefaultAsync();

            return record;
        }

        /// <summary>
        /// Returns the success body of the most recently modified mapping for the configuration, or
        /// null when it has no mappings.
        /// </summary>
        public async Task<byte[]?> GetSuccessResponseAsync(string requestConfigId)
        {
            var record = await _context.RequestConfigRequestSchemaMapping
                                        .Where(x => x.RequestConfigId == Guid.Parse(requestConfigId))
                                        .OrderByDescending(x => x.Modified)
                                        .Select(x => x.SuccessResponseBody)
                                        .FirstOrDefaultAsync();

            return record;
        }

        /// <summary>
        /// Same lookup as GetSuccessResponseAsync but returns the failure body of the newest
        /// mapping, with the same FormatException on a non-GUID id.
        /// </summary>
        public async Task<byte[]?> GetFailureResponseAsync(string requestConfigId)
        {
            var record = await _context.RequestConfigRequestSchemaMapping
                                        .Where(x => x.RequestConfigId == Guid.Parse(requestConfigId))
                                        .OrderByDescending(x => x.Modified)
                                        .Select(x => x.FailureResponseBody)
                                       .FirstOrDefaultAsync();

            return record;
        }

        /// <summary>
        /// Gets all RequestConfigs for a REST ApiConfig, returns DTO directly
        /// </summary>
        public async Task<IEnumerable<RequestConfigResponseDto>> GetAllRestAsync(Guid apiConfigId)
        {
            // Filtered to active rows of one API config; the DTO carries the REST-specific fields
            // but no headers or mappings.
            return await _context.RequestConfig
                .Where(rc => !rc.IsDeleted && rc.ApiConfigId == apiConfigId)
                .Select(rc => new RequestConfigResponseDto
                {
                    Id = rc.Id,
                    Name = rc.Name,
                    HttpVerb = rc.HttpVerb,
                    Description = rc.Description,
                    Action = rc.Action,
                    ApiConfigId = rc.ApiConfigId,
                    RequestTemplate = rc.RequestTemplate, // Mapped: REST request template JSON
                    RequiresAuthentication = rc.RequiresAuthentication, // Mapped: Authentication requirement flag
                    CacheTimeoutMinutes = rc.CacheTimeoutMinutes, // Mapped: Cache timeout setting
                    ContentEncoding = rc.ContentEncoding // Mapped: UTF-8 or UTF-16 encoding
                })
                .ToListAsync();
        }

        /// <summary>
        /// Gets basic REST RequestConfigs without heavy nested data - optimized for performance
        /// </summary>
        public async Task<IEnumerable<RequestConfigBasicResponseDto>> GetAllBasicRestAsync(Guid apiConfigId)
        {
            // Projects only five columns per row, so list screens avoid loading templates, headers
            // or mappings.
            return await _context.RequestConfig
                .Where(rc => !rc.IsDeleted && rc.ApiConfigId == apiConfigId)
                .Select(rc => new RequestConfigBasicResponseDto
                {
                    Id = rc.Id,
                    Name = rc.Name, 
                    HttpVerb = rc.HttpVerb,
                    Action = rc.Action,
                    ApiConfigId = rc.ApiConfigId
                })
                .ToListAsync();
        }

        /// <summary>
        /// Creates RequestConfig with REST children and required parent entities
        /// </summary>
        public async Task<Guid> CreateRequestConfigWithChildrenRestAsync(Guid apiConfigId, Guid restEndpointId, List<PropertyRequestDto> properties, string? placeholderBody, string modifiedBy)
        {
            // One timestamp is captured so the config, schema and mapping created below all share
            // the same Modified value.
            var now = DateTime.UtcNow;

            // Fetch RestEndpoint fields that we need for denormalization
            var restEndpoint = await _context.RestEndpoints
                .SingleOrDefaultAsync(re => re.Id == restEndpointId);

            if (restEndpoint == null)
            {
                throw new InvalidOperationException($"RestEndpoint {restEndpointId} not found.");
            }

            // Create RequestConfig with child entities using navigation properties
            var requestConfig = new Entities.RequestConfig
            {
                Id = Guid.NewGuid(),
                Modified = now,
                ModifiedBy = modifiedBy,
                ApiConfigId = apiConfigId,
                // Use RestEndpoint directly for denormalization
                HttpVerb = restEndpoint.Method,
                Action = restEndpoint.Path,
            };

            // Add base entity first
            _context.RequestConfig.Add(requestConfig);
            
            // Initialize mappings collection
            requestConfig.Mappings = new List<RequestConfigRequestSchemaMapping>();

            // An existing schema for the endpoint is reused; SingleOrDefaultAsync throws if the
            // endpoint has more than one schema.
            var requestSchema = await _context.RequestSchema
                .SingleOrDefaultAsync(rs => rs.RestEndpointId == restEndpointId);

            if (requestSchema == null)
            {
                // A schema created here is marked with Source "import" and takes the placeholder
                // body as its Body, or an empty byte array when placeholderBody is null.
                requestSchema = new RequestSchema
                {
                    Id = Guid.NewGuid(),
                    Modified = now,
                    ModifiedBy = modifiedBy,
                    ApiConfigId = apiConfigId,
                    Source = "import",
                    Body = placeholderBody?.ToBytes() ?? Array.Empty<byte>(),
                    RestEndpointId = restEndpointId
                };
                _context.RequestSchema.Add(requestSchema);
            }

            // Exactly one mapping is created per configuration;
            // UpdateRequestConfigWithChildrenRestAsync and GetMappingIdRestAsync depend on that by
            // using SingleOrDefaultAsync.
            var mapping = new RequestConfigRequestSchemaMapping
            {
                Id = Guid.NewGuid(),
                RequestConfigId = requestConfig.Id,
                RequestSchemaId = requestSchema.Id,
                BodyPlaceholders = placeholderBody?.ToBytes() ?? Array.Empty<byte>(), // Placeholder body
                Modified = now,
                ModifiedBy = modifiedBy,
                RequestSchema = requestSchema
            };

            requestConfig.Mappings.Add(mapping);

            // Create Property entities directly
            mapping.Properties = properties.Select((property, index) => new Entities.Property
            {
                Id = Guid.NewGuid(),
                Name = property.Name,
                Placeholder = property.Placeholder,
                TestValue = property.TestValue,
                Type = property.Type,
                ParameterLocation = property.ParameterLocation ?? "BODY",
                IsNullable = property.IsNullable,
                IsIncluded = property.IsIncluded,
                IsCollection = property.IsCollection,
                IsCollectionItem = property.IsCollectionItem,
                IsEditable = property.IsEditable,
                XmlNamespace = string.Empty
            }).ToList();

            // A single SaveChangesAsync inserts the config, any new schema, the mapping and its
            // properties together.
            await _context.SaveChangesAsync();
            
            Guid id = requestConfig.Id;

            return id;
        }

        /// <summary>
        /// Updates RequestConfig and handles child rebuild
        /// </summary>
        public async Task<Guid> UpdateRequestConfigWithChildrenRestAsync(
            Guid requestConfigId, 
            Guid apiConfigId, 
            Guid restEndpointId, 
            List<PropertyRequestDto> properties, 
            string? placeholderBody, 
            string modifiedBy)
        {
            var now = DateTime.UtcNow;

            // Fetch the main entity without loading navigation properties
            var requestConfig = await _context.RequestConfig
                .Where(rc => rc.Id == requestConfigId)
                .SingleOrDefaultAsync();

            if (requestConfig == null)
            {
                throw new InvalidOperationException($"RequestConfig {requestConfigId} not found.");
            }

            var restEndpoint = await _context.RestEndpoints
                .SingleOrDefaultAsync(re => re.Id == restEndpointId);

            if (restEndpoint == null)
            {
                throw new InvalidOperationException($"RestEndpoint {restEndpointId} not found.");
            }

            // Assumes a single mapping per configuration: none throws InvalidOperationException,
            // and more than one makes SingleOrDefaultAsync throw.
            var mapping = await _context.RequestConfigRequestSchemaMapping
                .SingleOrDefaultAsync(m => m.RequestConfigId == requestConfigId);

            if (mapping == null)
            {
                throw new InvalidOperationException($"No RequestSchemaMapping found for RequestConfig {requestConfigId}.");
            }
            // Update placeholder body bytes on mapping
            mapping.BodyPlaceholders = placeholderBody?.ToBytes() ?? Array.Empty<byte>(); // Placeholder body
            mapping.Modified = now;
            mapping.ModifiedBy = modifiedBy;

            // Ensure RequestSchema exists (create placeholder if needed)
            var requestSchema = await _context.RequestSchema
                .SingleOrDefaultAsync(rs => rs.RestEndpointId == restEndpointId);

            if (requestSchema == null)
            {
                requestSchema = new RequestSchema
                {
                    Id = Guid.NewGuid(),
                    Modified = now,
                    ModifiedBy = modifiedBy,
                    // Explicitly set ApiConfigId to associate with the correct ApiConfig
                    ApiConfigId = apiConfigId,
                    Source = "import",
                    Body = placeholderBody?.ToBytes() ?? Array.Empty<byte>(),
                    RestEndpointId = restEndpointId
                };
                _context.RequestSchema.Add(requestSchema);
            }

            // Remove existing properties and replace with new set, and rebind schema
            var existingProperties = await _context.Properties
                .Where(p => p.RequestConfigRequestSchemaMappingId == mapping.Id)
                .ToListAsync();

            // Rebinding is needed because restEndpointId may name a different endpoint than
            // before, and so a different schema.
            mapping.RequestSchemaId = requestSchema.Id;

            // Properties are replaced, not merged: all old rows for the mapping are deleted and
            // the new list is inserted with fresh Ids, so property Ids change on every update.
            if (existingProperties != null && existingProperties.Any())
            {
                _context.Properties.RemoveRange(existingProperties);
            }

            // An empty list leaves the mapping with no properties after the save.
            if (properties.Any())
            {
                await _context.Properties.AddRangeAsync(
                    properties.Select(property => new Entities.Property
                    {
                        Id = Guid.NewGuid(),
                        RequestConfigRequestSchemaMappingId = mapping.Id,
                        Name = property.Name,
                        Placeholder = property.Placeholder,
                        TestValue = property.TestValue,
                        Type = property.Type,
                        ParameterLocation = property.ParameterLocation ?? "BODY",
                        IsNullable = property.IsNullable,
                        IsIncluded = property.IsIncluded,
                        IsCollection = property.IsCollection,
                        IsCollectionItem = property.IsCollectionItem,
                        IsEditable = property.IsEditable,
                        XmlNamespace = string.Empty
                    }));
            }

            // Update RequestConfig core fields and denormalized fields
            requestConfig.Modified = now;
            requestConfig.ModifiedBy = modifiedBy;
            // Overwriting ApiConfigId can move the configuration to another API config, and the
            // verb and Action are refreshed from the endpoint each time.
            requestConfig.ApiConfigId = apiConfigId;
            requestConfig.HttpVerb = restEndpoint.Method;
            requestConfig.Action = restEndpoint.Path;

            // Mark explicit tracked updates (helps when graph isn’t fully tracked)
            _context.RequestConfigRequestSchemaMapping.Update(mapping);
            // Update marks the whole entity modified, so every column is written, not just the
            // ones changed above.
            _context.RequestConfig.Update(requestConfig);

            // The mapping, schema, property removals and inserts, and config changes are committed
            // together.
            await _context.SaveChangesAsync();

            return requestConfig.Id;
        }

        /// <summary>
        /// Soft deletes a RequestConfig for REST API
        /// </summary>
        public async Task<bool> SoftDeleteRestAsync(Guid id)
        {
            // Matching only non-deleted rows means a second call for the same id returns false
            // instead of saving again.
            var requestConfig = await _context.RequestConfig
                .SingleOrDefaultAsync(rc => rc.Id == id && !rc.IsDeleted);

            if (requestConfig == null)
                return false;

            // The row stays in the table; the list, lookup and REST read queries exclude it
            // through their IsDeleted filters.
            requestConfig.IsDeleted = true;
            requestConfig.Modified = DateTime.UtcNow;

            await _context.SaveChangesAsync();

            return true;
        }

        /// <summary>
        /// Gets the RequestConfigMapping ID for a given RequestConfig ID
        /// </summary>
        public async Task<Guid> GetMappingIdRestAsync(Guid id)
        {
            var mapping = await _context.RequestConfigRequestSchemaMapping
                .Where(m => m.RequestConfigId == id)
                .Select(m => m.Id)
                .SingleOrDefaultAsync();

            return mapping;
        }

        /// <summary>
        /// Updates REST RequestConfig properties (name, headers) without rebuilding children
        /// </summary>
        public async Task<Guid> UpdateRestAsync(RequestConfigUpdateRequestDto model, string modifiedBy)
        {
            var now = DateTime.UtcNow;

            // Fetch RequestConfig with headers for rebuild
            var recordToUpdate = await _context.RequestConfig
                .Include(rc => rc.Headers)
                .SingleOrDefaultAsync(r => r.Id == model.Id);

            if (recordToUpdate is null)
            {
                throw new InvalidOperationException($"RequestConfig with ID {model.Id} not found.");
            }

            // Update core fields only
            recordToUpdate.Name = model.Name;
            recordToUpdate.Description = model.Description;
            recordToUpdate.RequiresAuthentication = model.RequiresAuthentication;
            recordToUpdate.CacheTimeoutMinutes = model.CacheTimeoutMinutes;
            recordToUpdate.ContentEncoding = model.ContentEncoding; // Update UTF-8/UTF-16 encoding
            recordToUpdate.Modified = now;
            recordToUpdate.ModifiedBy = modifiedBy;

            // Check if headers actually differ before updating
            var existingHeaders = recordToUpdate.Headers ?? new List<Entities.Header>();
            var newHeaders = model.Headers ?? new List<HeadersRequestModel>();
            
            // Headers are rewritten only when HeadersUtilityService.HeadersDiffer reports a
            // difference, so an unchanged set keeps its rows and Ids.
            if (HeadersUtilityService.HeadersDiffer(existingHeaders, newHeaders))
            {
                // Remove existing headers
                _context.Headers.RemoveRange(existingHeaders);
                
                // Add new headers
                recordToUpdate.Headers = newHeaders.Select(h => new Entities.Header
                {
                    Key = h.Key,
                    Value = h.Value,
                    Type = h.Type,
                    Modified = now,
                    ModifiedBy = modifiedBy,
                    RequestConfigId = recordToUpdate.Id
                }).ToList();
            }

            // Update marks the record and its reachable graph, so the core fields and any new
            // headers go out in the one save.
            _context.RequestConfig.Update(recordToUpdate);
            await _context.SaveChangesAsync();
            
            return recordToUpdate.Id;
        }

        /// <summary>
        /// Gets a RequestConfig by ID for REST API
        /// </summary>
        public async Task<RequestConfigResponseDto?> GetByIdRestAsync(Guid id)
        {
            // Read-only lookup that returns null for a missing or soft-deleted id;
            // SingleOrDefaultAsync would throw only if the id matched more than one row.
            return await _context.RequestConfig
                .AsNoTracking() // Performance: no change tracking for read-only data
                .Where(rc => !rc.IsDeleted && rc.Id == id)
                .Select(rc => new RequestConfigResponseDto
                {
                    Id = rc.Id,
                    Name = rc.Name,
                    HttpVerb = rc.HttpVerb,
                    Description = rc.Description,
                    Action = rc.Action, 
                    ApiConfigId = rc.ApiConfigId,
                    RequestTemplate = rc.RequestTemplate, // Mapped: REST request template JSON
                    RequiresAuthentication = rc.RequiresAuthentication, // Mapped: Authentication requirement flag
                    CacheTimeoutMinutes = rc.CacheTimeoutMinutes, // Mapped: Cache timeout setting
                    ContentEncoding = rc.ContentEncoding, // Mapped: UTF-8 or UTF-16 encoding
                    Headers = rc.Headers.Select(h => new HeaderResponseDto
                    {
                        Id = h.Id,
                        ApiConfigId = h.ApiConfigId,
                        RequestConfigId = h.RequestConfigId,
                        Type = h.Type,
                        Key = h.Key,
                        Value = h.Value
                    }).ToList()
                })
                .SingleOrDefaultAsync();
        }

        /// <summary>
        /// Gets a RequestConfig by name for virtual endpoint execution
        /// </summary>
        public async Task<RequestConfigResponseModel?> GetByNameAsync(string name)
        {
            // Only Id is populated, so callers must load the full configuration separately. With
            // no OrderBy, which row is returned when several active configurations share a name is
            // not fixed.
            return await _context.RequestConfig
                .AsNoTracking()
                .Where(rc => rc.Name == name && !rc.IsDeleted && !rc.ApiConfig.IsDeleted && rc.ApiConfig.IsEnabled != false)
                .Select(rc => new RequestConfigResponseModel
                {
                    Id = rc.Id
                })
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Gets available virtual functions for the Zoom modal
        /// </summary>
        public async Task<IEnumerable<RequestConfigSummaryDto>> GetAvailableRequestsAsync()
        {
            // Uses the same availability rule as GetByNameAsync and returns name, description and
            // verb sorted by name, so each entry here can be resolved by GetByNameAsync.
            return await _context.RequestConfig
                .AsNoTracking()
                .Where(rc => !rc.IsDeleted && !rc.ApiConfig.IsDeleted && rc.ApiConfig.IsEnabled != false)
                .Select(rc => new RequestConfigSummaryDto
                {
                    Name = rc.Name,
                    Description = rc.Description,
                    HttpVerb = rc.HttpVerb,
                })
                .OrderBy(rc => rc.Name)
                .ToListAsync();
        }
    }
}
