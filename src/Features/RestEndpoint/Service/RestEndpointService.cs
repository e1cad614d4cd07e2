/*
 * Passes endpoint queries straight to the injected repository and adds no filtering or mapping of
 * its own. Results, including null for an id with no match, come back exactly as the repository
 * returns them.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Repository;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Service;

public class RestEndpointService : IRestEndpointService
{
    private readonly IRestEndpointRepository _restEndpointRepository;
    
    public RestEndpointService(IRestEndpointRepository repository)
    {
        _restEndpointRepository = repository;
    }
    
    public async Task<IEnumerable<RestEndpointResponseSummaryDto>> GetAllRestAsync(
        Guid apiConfigId)
    {
        return await _restEndpointRepository.GetAllRestAsync(apiConfigId);
    }

    /// <summary>
    /// Null is passed through unchanged when the repository finds nothing.
    /// </summary>
    public async Task<RestEndpointResponseSummaryDto?> GetByIdRestAsync(Guid id)
    {
        return await _restEndpointRepository.GetByIdRestAsync(id);
    }
}
