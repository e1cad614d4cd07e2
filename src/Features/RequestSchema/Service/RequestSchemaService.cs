/*
 * Saves request body templates by making sure the editor name is never null and then handing the
 * model to the repository, which does the insert-or-update.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Caching;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Repository;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestSchema.Service;

public class RequestSchemaService : IRequestSchemaService
{
    private readonly IRequestSchemaRepository _requestSchemaRepository;
    private readonly ICacheWrapper _cacheWrapper;

    public RequestSchemaService(
        IRequestSchemaRepository repository,
        ICacheWrapper cacheWrapper)
    {
        _requestSchemaRepository = repository
                                    ?? throw new ArgumentNullException(nameof(repository));
        _cacheWrapper = cacheWrapper
                                    ?? throw new ArgumentNullException(nameof(cacheWrapper));
    }

    public async Task<RequestSchemaResponseModel> SaveAsync(RequestSchemaRequestModel model, string modifiedBy)
    {
        // A null, empty or whitespace-only editor name is stored as an empty string, so the
        // repository never receives null; for example "  " becomes "".
        if(string.IsNullOrWhiteSpace(modifiedBy))
        {
            modifiedBy = string.Empty;
        }

        return await _requestSchemaRepository.SaveAsync(model, modifiedBy);
    }
}
