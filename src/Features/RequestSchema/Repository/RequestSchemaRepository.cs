/*
 * Upserts a request schema row keyed by its Action and Source pair. It loads an existing match or
 * adds a new entity, copies the model's fields onto it, and attaches the referenced API
 * configuration. It then commits everything in one SaveChangesAsync call and builds the returned
 * model from the saved entity.
 */
using Microsoft.EntityFrameworkCore;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Repository
{
    internal sealed class RequestSchemaRepository : IRequestSchemaRepository
    {
        private readonly IApiConnectorDataContext _context;

        public RequestSchemaRepository(IApiConnectorDataContext context)
        {
            _context = context;
        }
        public async Task<RequestSchemaResponseModel> SaveAsync(RequestSchemaRequestModel? model, string? modifiedBy)
        {
            // The lookup uses Action plus Source, not model.Id, so two saves with the same pair
            // update one row even if their Ids differ.
            Entities.RequestSchema? recordToSave = await _context.RequestSchema.FirstOrDefaultAsync(r => 
                                    r.Action == model.Action && r.Source == model.Source);

            if(recordToSave == null)
            {
                // The new entity is added to the context before its fields are set; since the
                // context tracks it, the assignments below are persisted by the single save.
                recordToSave = new();
                _context.RequestSchema.Add(recordToSave);
            }

            recordToSave.Body = model.Body;
            recordToSave.Action = model.Action;
            recordToSave.Source = model.Source;
            recordToSave.ApiConfigId = model.ApiConfigId;
            // Modified is stamped in UTC on every save, whether the row is new or updated.
            recordToSave.Modified = DateTime.UtcNow;
            recordToSave.ModifiedBy = modifiedBy;

            // The navigation comes from a lookup by Id; if no API configuration has that Id, c is
            // null.
            Entities.ApiConfig? c = await _context.ApiConfig.FirstOrDefaultAsync(r => r.Id == model.ApiConfigId);
            recordToSave.ApiConfig = c;

            await _context.SaveChangesAsync();

            // The response is built after SaveChangesAsync, so a new row's Id is the key the
            // context assigned to it.
            return new RequestSchemaResponseModel 
            {
                Body = recordToSave.Body,
                Action = recordToSave.Action,
                Source = recordToSave.Source,
                ApiConfigId = recordToSave.ApiConfigId,
                Id = recordToSave.Id,
            };
        }
    }
}
