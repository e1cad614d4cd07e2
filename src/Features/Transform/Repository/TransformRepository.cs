/*
 * Stores, lists and deletes the transform settings attached to a request schema mapping through
 * the Entity Framework data context. Saving upserts each submitted transform by its Id, and the
 * returned models echo the entity values as they stand after each upsert. Deleting looks the row
 * up by primary key and fails with NotFoundException when it is absent.
 */
using Microsoft.EntityFrameworkCore;
using Obnonia.ApiConnector.Optimizely.Core.Common;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.Caching;
using Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Repository
{
    public class TransformRepository :  ITransformRepository
    {
        private readonly IApiConnectorDataContext _context;

        public TransformRepository(IApiConnectorDataContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns one response model per submitted transform, in input order.
        /// </summary>
        public async Task<IEnumerable<TransformResponseModel>> SaveAsync(TransformsRequestModel model,  Guid RequestConfigRequestSchemaMappingId, string modifiedBy)
        {
            List< TransformResponseModel> transformResponseModel = new List<TransformResponseModel>();
            // Changes are saved after each item, so items handled before a failing one stay
            // persisted.
            foreach (var transformModel in model.Transforms)
            {
                // A model Id with no matching row leads to a new entity; the model Id itself is
                // not copied into it.
                var transform = await _context.Transforms.SingleOrDefaultAsync(p => p.Id == transformModel.Id);
                if (transform == null)
                {
                    transform = new global::Obnonia.ApiConnector.Optimizely.Core.Entities.Transform
                    {
                        TransformId = transformModel.TransformId,
                        Name = transformModel.Name,
                        Type = transformModel.Type,
                        RequestConfigRequestSchemaMappingId = RequestConfigRequestSchemaMappingId,
                        OldValue = transformModel.OldValue
                    };
                    await _context.Transforms.AddAsync(transform);
                }
                else
                {
                    transform.TransformId = transformModel.TransformId;
                    transform.Name = transformModel.Name;
                    transform.Type = transformModel.Type;
                    // Reassigning the mapping id on update moves an existing transform to the
                    // mapping passed in, whatever mapping it had before.
                    transform.RequestConfigRequestSchemaMappingId = RequestConfigRequestSchemaMappingId;
                    transform.OldValue = transformModel.OldValue;
                }
                transformResponseModel.Add(new TransformResponseModel
                {
                    Id = transform.Id,
                    TransformId = transform.TransformId,
                    Name = transform.Name,
                    Type = transform.Type,
                    RequestConfigRequestSchemaMappingId = transform.RequestConfigRequestSchemaMappingId,
                    OldValue = transform.OldValue

                });
                await _context.SaveChangesAsync();
            }
            return transformResponseModel;
        }
        public async Task<IEnumerable<TransformResponseModel>>  GetTransformsByMappingId(Guid RequestConfigRequestSchemaMappingId)
        {
            // The query runs when the foreach below enumerates it; no match gives an empty list.
            var transforms =  _context.Transforms.Where(t => t.RequestConfigRequestSchemaMappingId == RequestConfigRequestSchemaMappingId);
            if (transforms is null)
            {
                return null;
            }
            List< TransformResponseModel> transformResponseModel = new List<TransformResponseModel>();
            foreach (var transform in transforms)
            {

                transformResponseModel.Add(new TransformResponseModel
                {
                    Id = transform.Id,
                    TransformId = transform.TransformId,
                    Name = transform.Name,
                    Type = transform.Type,
                    RequestConfigRequestSchemaMappingId = transform.RequestConfigRequestSchemaMappingId,
                    OldValue = transform.OldValue

                });
            }
            return transformResponseModel;

        }
        public async Task DeleteTransform(Guid transformId, string modifiedBy)
        {
            // FindAsync searches by primary key, so transformId is the row Id, not the TransformId
            // column.
            var transform = await _context.Transforms.FindAsync(transformId);
            if (transform == null) throw new NotFoundException($"Transform : {transformId}");
            _context.Transforms.Remove(transform);
            await _context.SaveChangesAsync();
        }
    }
    
}
