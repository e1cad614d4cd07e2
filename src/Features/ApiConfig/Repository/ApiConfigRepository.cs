/*
 * Stores and reads API connection records through an Entity Framework data context, with two
 * parallel paths. SOAP records use the entity-style request and response models. REST records use
 * DTOs that carry the schema as text and convert it to bytes on save. Every read filters out
 * soft-deleted rows except the existence check. REST updates run through one private method, where
 * a null endpoint list changes only the connection and its headers, and a non-null list also
 * reconciles the stored endpoints by path and method. Each write stamps Modified in UTC and
 * commits with a single SaveChangesAsync call.
 */
using Microsoft.EntityFrameworkCore;
using Obnonia.ApiConnector.Optimizely.Core.Common;
using Obnonia.ApiConnector.Optimizely.Core.Common.Data;
using Obnonia.ApiConnector.Optimizely.Core.Common.Utility;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Entities.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestConfig.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;
using Obnonia.ApiConnector.Optimizely.Shared.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Repository
{
    /// <summary>
    /// Each instance works on the one injected context, so the changes a method queues are
    /// committed together by that method's own SaveChangesAsync call.
    /// </summary>
    public sealed class ApiConfigRepository(IApiConnectorDataContext context) : IApiConfigRepository
    {
        private readonly IApiConnectorDataContext _context = context;

        public async Task<IEnumerable<ApiConfigResponseModel>> GetAllAsync()
        {
            // The rows and their headers are loaded first and only then filtered and sorted in
            // memory, so every stored config, deleted and REST ones included, is read before the
            // non-deleted SOAP ones are kept. A stored IsEnabled of null reads as enabled, and the
            // request configs come with their headers and mappings.
            return (await _context.ApiConfig
                .Include(ac => ac.Headers)
                .Include(ac => ac.RequestConfigs).ThenInclude(rc => rc.Headers)
                .Include(ac => ac.RequestConfigs).ThenInclude(rc => rc.Mappings).ToListAsync())
                .Where(ac => !ac.IsDeleted && ac.Type == "SOAP").OrderBy(ac => ac.Name)
                .Select(ac => new ApiConfigResponseModel
                {
                    Id = ac.Id,
                    Name = ac.Name,
                    Url = ac.Url,
                    Description = ac.Description,
                    Type = ac.Type,
                    ImportDateTime = ac.ImportDateTime,
                    SchemaData = ac.SchemaData,
                    IsEnabled = ac.IsEnabled ?? true,
                    IsDeleted = ac.IsDeleted,
                    Modified = ac.Modified,
                    ModifiedBy = ac.ModifiedBy,
                    AuthenticationMethod = ac.AuthenticationMethod,
                    DefaultContentType = ac.DefaultContentType,
                    DefaultAcceptType = ac.DefaultAcceptType,
                    TimeoutSeconds = ac.TimeoutSeconds,
                    FollowRedirects = ac.FollowRedirects,
                    UserAgent = ac.UserAgent,
                    JsonSettings = ac.JsonSettings,
                    RateLimitRequestsPerMinute = ac.RateLimitRequestsPerMinute,
                    IgnoreSSLErrors = ac.IgnoreSSLErrors,
                    Headers = ac.Headers?.Select(h => new HeadersResponseModel
                    {
                        Id = h.Id,
                        ApiConfigId = h.ApiConfigId,
                        RequestConfigId = h.RequestConfigId,
                        Type = h.Type,
                        Key = h.Key,
                        Value = h.Value
                    }).ToList(),
                    RequestConfigs = ac.RequestConfigs?.Select(rc => new RequestConfigResponseModel
                    {
                        Id = rc.Id,
                        Name = rc.Name,
                        HttpVerb = rc.HttpVerb,
                        Description = rc.Description,
                        IsDeleted = rc.IsDeleted,
                        ApiConfigId = rc.ApiConfigId,
                        Headers = rc.Headers?.Select(h => new HeadersResponseModel
                        {
                            Id = h.Id,
                            ApiConfigId = h.ApiConfigId,
                            RequestConfigId = h.RequestConfigId,
                            Type = h.Type,
                            Key = h.Key,
                            Value = h.Value
                        }).ToList(),
                        RequestConfigRequestSchemaMappings = rc.Mappings?.Select(m =>
                        new RequestConfigRequestSchemaMappingResponseModel
                        {
                            Id = m.Id,
                            BodyPlaceholders = m.BodyPlaceholders,
                            BodyTestValues = m.BodyTestValues,
                            RequestConfigId = m.RequestConfigId,
                            RequestSchemaId = m.RequestSchemaId,
                            FailureResponseBody = m.FailureResponseBody,
                            SuccessResponseBody = m.SuccessResponseBody
                        }).ToList()
                    }).ToList()
                }).ToList();
        }

        public async Task<ApiConfigResponseModel> GetByIdAsync(string id)
        {
            // Matches by comparing the Guid converted to text with the given id string; a missing
            // or soft-deleted record gives null rather than an exception.
            var record = await _context.ApiConfig.Include(r => r.RequestConfigs)
                .Where(r => r.Id.ToString() == id && !r.IsDeleted).FirstOrDefaultAsync();

            if (record != null)
            {
                // Headers are not loaded here and stay unset in the result, and request configs
                // are mapped whether or not they are marked deleted, with only their own fields
                // copied, unlike in GetAllAsync.
                return new ApiConfigResponseModel
                {
                    Id = record.Id,
                    Name = record.Name,
                    Type = record.Type,
                    Url = record.Url,
                    Description = record.Description,
                    ImportDateTime = record.ImportDateTime,
                    SchemaData = record.SchemaData,
                    IsEnabled = record.IsEnabled ?? true,
                    IsDeleted = record.IsDeleted,
                    Modified = record.Modified,
                    ModifiedBy = record.ModifiedBy,
                    AuthenticationMethod = record.AuthenticationMethod,
                    DefaultContentType = record.DefaultContentType,
                    DefaultAcceptType = record.DefaultAcceptType,
                    TimeoutSeconds = record.TimeoutSeconds,
                    FollowRedirects = record.FollowRedirects,
                    UserAgent = record.UserAgent,
                    JsonSettings = record.JsonSettings,
                    RateLimitRequestsPerMinute = record.RateLimitRequestsPerMinute,
                    IgnoreSSLErrors = record.IgnoreSSLErrors,
                    RequestConfigs = record.RequestConfigs.Select(rc => new RequestConfigResponseModel
                    {
                        Id = rc.Id,
                        Name = rc.Name,
                        HttpVerb = rc.HttpVerb,
                        IsDeleted = rc.IsDeleted,
                        Description = rc.Description,
                        ApiConfigId = rc.ApiConfigId
                    }).ToList()
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Upserts a SOAP-style record: a record with the model's Id is updated whatever its
        /// deleted flag, otherwise a new one is added and tracked before the same assignments fill
        /// it. IsDeleted is copied from the model, so a save can also mark a record deleted or
        /// restore it.
        /// </summary>
        public async Task<string> SaveAsync(ApiConfigRequestModel model, string modifiedBy)
        {
            var recordToSave = await _context.ApiConfig.Include(ac => ac.Headers).FirstOrDefaultAsync(r => r.Id == model.Id);
            if (recordToSave == null)
            {
                recordToSave = new Entities.ApiConfig();
                _context.ApiConfig.Add(recordToSave);
            }
            recordToSave.Name = model.Name;
            recordToSave.Description = model.Description;
            recordToSave.Url = model.Url;
            recordToSave.ImportDateTime = model.ImportDateTime;
            recordToSave.IsEnabled = model.IsEnabled;
            recordToSave.SchemaData = model.SchemaData;
            recordToSave.IsDeleted = model.IsDeleted;
            recordToSave.Modified = DateTime.UtcNow;
            recordToSave.ModifiedBy = modifiedBy;
            // The request-config collection is replaced by the model's one as given, not merged
            // with the stored one.
            recordToSave.RequestConfigs = model.RequestConfigs;
            recordToSave.Type = model.Type;
            recordToSave.AuthenticationMethod = model.AuthenticationMethod;
            recordToSave.DefaultContentType = model.DefaultContentType;
            recordToSave.DefaultAcceptType = model.DefaultAcceptType;
            recordToSave.TimeoutSeconds = model.TimeoutSeconds;
            recordToSave.FollowRedirects = model.FollowRedirects;
            recordToSave.UserAgent = model.UserAgent;
            recordToSave.JsonSettings = model.JsonSettings;
            recordToSave.RateLimitRequestsPerMinute = model.RateLimitRequestsPerMinute;
            recordToSave.IgnoreSSLErrors = model.IgnoreSSLErrors;

            _context.Headers.RemoveRange(recordToSave.Headers.ToList()); //Remove any existing headers for the config, since we do not store these in a differing list

            // Every header is rebuilt from the model with the config's Modified and ModifiedBy
            // values, so all headers of one save share one timestamp, and both the navigation and
            // the foreign key point at the config.
            var headersToSave = model.Headers?.Select(h => new Header
            {
                Value = h.Value,
                Key = h.Key,
                Type = h.Type,
                Modified = recordToSave.Modified,
                ModifiedBy = recordToSave.ModifiedBy,
                ApiConfig = recordToSave,
                ApiConfigId = recordToSave.Id
            }).ToList();

            if (headersToSave != null)
            {
                _context.Headers.AddRange(headersToSave);
            }

            // The header removals, the new headers and the config's field changes reach the
            // database in this one call, and the Id is read after it.
            await _context.SaveChangesAsync();

            return recordToSave.Id.ToString();
        }

        /// <summary>
        /// The filter, sort and projection run in the database, and only Id and Name come back,
        /// ordered by name.
        /// </summary>
        public async Task<IEnumerable<IdNameDto>> GetAllRestAsync() =>
            await _context.ApiConfig
                .Where(ac => !ac.IsDeleted && ac.Type == "REST")
                .OrderBy(ac => ac.Name)
                .Select(ac => new IdNameDto
                {
                    Id = ac.Id,
                    Name = ac.Name
                })
                .ToListAsync();

        public async Task<ApiConfigResponseDto> GetByIdRestAsync(Guid id)
        {
            // Projects straight to the DTO, turning the stored schema bytes into UTF-8 text
            // through the shared extension, with the headers as a list.
            var record = await _context.ApiConfig
                .Where(ac => !ac.IsDeleted && ac.Id == id)
                .Select(ac => new ApiConfigResponseDto
                {
                    Id = ac.Id,
                    Name = ac.Name,
                    Url = ac.Url,
                    Description = ac.Description,
                    SchemaData = ac.SchemaData.ToUtf8String(),
                    AuthenticationMethod = ac.AuthenticationMethod,
                    DefaultContentType = ac.DefaultContentType,
                    DefaultAcceptType = ac.DefaultAcceptType,
                    TimeoutSeconds = ac.TimeoutSeconds,
                    FollowRedirects = ac.FollowRedirects,
                    JsonSettings = ac.JsonSettings,
                    RateLimitRequestsPerMinute = ac.RateLimitRequestsPerMinute,
                    IgnoreSSLErrors = ac.IgnoreSSLErrors,
                    Headers = ac.Headers
                        .Select(h => new HeaderResponseDto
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

            // A missing or soft-deleted id ends in NotFoundException, whereas GetByIdAsync returns
            // null for the same case.
            if (record == null)
            {
                throw new NotFoundException($"ApiConfig with ID {id} does not exist.");
            }

            return record;
        }

        /// <summary>
        /// Passing null endpoints makes UpdateRestAsync skip reconciliation, so the stored
        /// endpoints stay exactly as they are.
        /// </summary>
        public async Task<string> SaveRestAsync(ApiConfigRequestDto model, string modifiedBy) =>
            await UpdateRestAsync(model, null, modifiedBy);

        public async Task<string> UpdateWithEndpointsRestAsync(ApiConfigRequestDto model, List<RestEndpointRequestSummaryDto> endpoints, string modifiedBy)
        {
            // Null is refused because inside UpdateRestAsync it means to leave endpoints alone; an
            // empty list is accepted and soft-deletes every active endpoint of the config.
            if (endpoints == null)
            {
                throw new ArgumentNullException(nameof(endpoints), "Use SaveRestAsync to update a connection without reconciling its endpoints.");
            }
            return await UpdateRestAsync(model, endpoints, modifiedBy);
        }

        /// <summary>
        /// Shared body of both REST update calls. One UTC time is taken first, so the config, any
        /// new headers and every touched endpoint carry the same Modified value.
        /// </summary>
        private async Task<string> UpdateRestAsync(ApiConfigRequestDto model, List<RestEndpointRequestSummaryDto> endpoints, string modifiedBy)
        {
            var now = DateTime.UtcNow;
            // Headers and endpoints are loaded with the record because the header diff and the
            // endpoint reconciliation both work on these tracked collections.
            var recordToSave = await _context.ApiConfig
                .Include(ac => ac.Headers)
                .Include(ac => ac.RestEndpoints)!
                .SingleOrDefaultAsync(r => r.Id == model.Id);

            // Type, ImportDateTime, IsEnabled, IsDeleted and UserAgent are not set on this path,
            // so they keep their stored values.
            recordToSave.Name = model.Name;
            recordToSave.Description = model.Description;
            recordToSave.Url = model.Url;
            recordToSave.SchemaData = model.SchemaData.ToBytes();
            recordToSave.Modified = now;
            recordToSave.ModifiedBy = modifiedBy;
            recordToSave.AuthenticationMethod = model.AuthenticationMethod;
            recordToSave.DefaultContentType = model.DefaultContentType;
            recordToSave.DefaultAcceptType = model.DefaultAcceptType;
            recordToSave.TimeoutSeconds = model.TimeoutSeconds;
            recordToSave.FollowRedirects = model.FollowRedirects;
            recordToSave.JsonSettings = model.JsonSettings;
            recordToSave.RateLimitRequestsPerMinute = model.RateLimitRequestsPerMinute;
            recordToSave.IgnoreSSLErrors = model.IgnoreSSLErrors;

            var currentHeaders = recordToSave.Headers ?? [];
            var incomingHeaders = model.Headers;

            // Headers are rewritten only when HeadersUtilityService.HeadersDiffer returns true, so
            // an unchanged header set keeps its existing rows and timestamps.
            var needsHeaderUpdate = HeadersUtilityService.HeadersDiffer(currentHeaders, incomingHeaders);

            if (needsHeaderUpdate)
            {
                // The old rows are removed through the context and a fresh list is assigned, so
                // after the save the stored headers match the incoming ones.
                _context.Headers.RemoveRange(currentHeaders);
                recordToSave.Headers = incomingHeaders.Select(h => new Header
                {
                    Key = h.Key,
                    Value = h.Value,
                    Type = h.Type,
                    Modified = now,
                    ModifiedBy = modifiedBy,
                    ApiConfigId = recordToSave.Id
                }).ToList();
            }

            if (endpoints != null)
            {
                ReconcileRestEndpoints(recordToSave, endpoints, now, modifiedBy);
            }

            // The field changes, the header swap and the endpoint changes are committed together.
            await _context.SaveChangesAsync();

            return recordToSave.Id.ToString();
        }

        /// <summary>
        /// Each incoming endpoint is matched by path and method ignoring case, preferring an active
        /// row and then a soft-deleted one, so an endpoint that comes back is revived rather than
        /// duplicated. Matched rows leave a working copy, so each stored row is matched at most
        /// once, and whatever is left over is soft-deleted.
        /// </summary>
        private static void ReconcileRestEndpoints(Entities.ApiConfig apiConfig, List<RestEndpointRequestSummaryDto> endpoints, DateTime now, string modifiedBy)
        {
            // A null collection becomes an empty one so that new endpoints can be added to it.
            apiConfig.RestEndpoints ??= [];
            // This is a separate list: removing matches from it leaves the config's collection
            // intact, and endpoints added below never enter it, so they cannot be matched again or
            // soft-deleted in this pass.
            var currentEntities = apiConfig.RestEndpoints.ToList();

            foreach (var endpoint in endpoints)
            {
                // Match first against non-deleted rows, then fall back to any row
                var entity = currentEntities.FirstOrDefault(e => !e.IsDeleted && IsSameEndpoint(e, endpoint))
                    ?? currentEntities.FirstOrDefault(e => IsSameEndpoint(e, endpoint));

                // No stored row shares this path and method, so a new row is added; this is the
                // only place RequiresAuth is taken from the import.
                if (entity == null)
                {
                    // New endpoint
                    apiConfig.RestEndpoints.Add(new Entities.REST.RestEndpoint
                    {
                        ApiConfigId = apiConfig.Id,
                        Path = endpoint.Path,
                        Method = endpoint.Method,
                        OperationId = endpoint.OperationId,
                        RequiresAuth = endpoint.RequiresAuth,
                        Modified = now,
                        ModifiedBy = modifiedBy
                    });
                }
                else
                {
                    // Removing the match keeps it from being soft-deleted below and from being
                    // matched by a later entry with the same path and method.
                    currentEntities.Remove(entity);

                    // Case-only differences count as changes because this check is ordinal while
                    // matching ignored case. Example: stored GET /pets and incoming get /Pets
                    // match, then the row is rewritten to get and /Pets. A soft-deleted match is
                    // always rewritten and revived, and unchanged rows keep their Modified stamp.
                    if (HasEndpointChanged(entity, endpoint))
                    {
                        entity.Path = endpoint.Path;
                        entity.Method = endpoint.Method;
                        entity.OperationId = endpoint.OperationId;
                        entity.IsDeleted = false;
                        entity.Modified = now;
                        entity.ModifiedBy = modifiedBy;
                    }
                }
            }

            // Everything still in currentEntities was removed by re-import - soft delete
            foreach (var entity in currentEntities.Where(e => !e.IsDeleted).ToList())
            {
                // Rows that were already soft-deleted are skipped by the filter above, so they
                // keep the Modified and ModifiedBy values from when they were deleted.
                entity.IsDeleted = true;
                entity.Modified = now;
                entity.ModifiedBy = modifiedBy;
            }
        }

        /// <summary>
        /// Identity used for matching: path and method compared ignoring case, with OperationId
        /// playing no part.
        /// </summary>
        private static bool IsSameEndpoint(Entities.REST.RestEndpoint entity, RestEndpointRequestSummaryDto endpoint) =>
            string.Equals(entity.Path, endpoint.Path, StringComparison.OrdinalIgnoreCase) &&
            string.Equals(entity.Method, endpoint.Method, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// True when the row is soft-deleted or its path, method or operation id differs by ordinal
        /// comparison; RequiresAuth is not compared, so it never changes on an existing row.
        /// </summary>
        private static bool HasEndpointChanged(Entities.REST.RestEndpoint entity, RestEndpointRequestSummaryDto endpoint) =>
            entity.IsDeleted ||
            !string.Equals(entity.Path, endpoint.Path, StringComparison.Ordinal) ||
            !string.Equals(entity.Method, endpoint.Method, StringComparison.Ordinal) ||
            !string.Equals(entity.OperationId, endpoint.OperationId, StringComparison.Ordinal);
        /// <summary>
        /// Creates a new REST config with its headers and endpoints in one commit; unlike the
        /// update path it never looks for an existing row.
        /// </summary>
        public async Task<string> SaveWithEndpointsRestAsync(ApiConfigRequestDto model, List<RestEndpointRequestSummaryDto> endpoints, string modifiedBy)
        {
            var now = DateTime.UtcNow;

            // A non-empty Guid in the model is kept as the new Id, and a missing or empty one is
            // replaced by Guid.NewGuid(), so the Id is known before saving and serves as the
            // foreign key for headers and endpoints.
            var apiConfig = new Entities.ApiConfig
            {
                Id = model.Id is Guid suppliedId && suppliedId != Guid.Empty ? suppliedId : Guid.NewGuid(),
                Modified = now,
                ModifiedBy = modifiedBy,
                ImportDateTime = now,
                Type = "REST"
            };

            // The config is tracked before its fields and children are set, and the later changes
            // are picked up when SaveChangesAsync runs.
            _context.ApiConfig.Add(apiConfig);

            apiConfig.Name = model.Name;
            apiConfig.Description = model.Description;
            apiConfig.Url = model.Url;
            apiConfig.SchemaData = model.SchemaData.ToBytes();
            apiConfig.Modified = now;
            apiConfig.ModifiedBy = modifiedBy;
            apiConfig.AuthenticationMethod = model.AuthenticationMethod;
            apiConfig.DefaultContentType = model.DefaultContentType;
            apiConfig.DefaultAcceptType = model.DefaultAcceptType;
            apiConfig.TimeoutSeconds = model.TimeoutSeconds;
            apiConfig.FollowRedirects = model.FollowRedirects;
            apiConfig.JsonSettings = model.JsonSettings;
            apiConfig.RateLimitRequestsPerMinute = model.RateLimitRequestsPerMinute;
            apiConfig.IgnoreSSLErrors = model.IgnoreSSLErrors;

            // On a freshly created entity the current header set is whatever the new entity starts
            // with, so the diff runs against that and the removal has no rows loaded from the
            // database to delete.
            var currentHeaders = apiConfig.Headers ?? [];
            var incomingHeaders = model.Headers;

            var needsHeaderUpdate = HeadersUtilityService.HeadersDiffer(currentHeaders, incomingHeaders);

            if (needsHeaderUpdate)
            {
                _context.Headers.RemoveRange(currentHeaders);
                apiConfig.Headers = incomingHeaders.Select(h => new Header
                {
                    Key = h.Key,
                    Value = h.Value,
                    Type = h.Type,
                    Modified = now,
                    ModifiedBy = modifiedBy,
                    ApiConfigId = apiConfig.Id
                }).ToList();
            }

            // Pass-through: persist the user-selected endpoints as new RestEndpoint
            // entries against this ApiConfig - no reconciliation needed because
            // the configuration is new and has no endpoints yet.
            apiConfig.RestEndpoints = endpoints.Select(e => new Entities.REST.RestEndpoint
            {
                ApiConfigId = apiConfig.Id,
                Path = e.Path,
                Method = e.Method,
                OperationId = e.OperationId,
                RequiresAuth = e.RequiresAuth,
                Modified = now,
                ModifiedBy = modifiedBy
            }).ToList();

            // The config, its headers and its endpoints are inserted in this single call.
            await _context.SaveChangesAsync();

            return apiConfig.Id.ToString();
        }

        /// <summary>
        /// Marks a config deleted whatever its type. Modified is stamped but ModifiedBy is left as
        /// it was, and headers and endpoints are not touched. A missing or already deleted id
        /// returns false, so deleting the same id twice gives false the second time.
        /// </summary>
        public async Task<bool> SoftDeleteRestAsync(Guid id)
        {
            var record = await _context.ApiConfig.SingleOrDefaultAsync(a => a.Id == id && !a.IsDeleted);

            if (record == null)
            {
                return false;
            }

            record.IsDeleted = true;
            record.Modified = DateTime.UtcNow;

            await _context.SaveChangesAsync();

            return true;
        }

        /// <summary>
        /// Checks, based on the Id of the config, if it exists or not
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<bool> ExistsAsync(Guid? id)
        {
            // Null or empty ids return false without querying the database.
            if (id is null || id == Guid.Empty)
            {
                return false;
            }

            // Soft-deleted rows count here, so a deleted config still exists by this check.
            return await _context.ApiConfig.AnyAsync(ac => ac.Id == id);
        }

        /// <summary>
        /// Reads only the schema column as UTF-8 text without tracking the entity, whatever its
        /// type; a missing or soft-deleted id gives null.
        /// </summary>
        public async Task<string?> GetSchemaDataRestAsync(Guid id)
        {
            var schemaData = await _context.ApiConfig
                .AsNoTracking()
                .Where(ac => !ac.IsDeleted && ac.Id == id)
                .Select(ac => ac.SchemaData.ToUtf8String())
                .SingleOrDefaultAsync();

            return schemaData;
        }
    }
}
