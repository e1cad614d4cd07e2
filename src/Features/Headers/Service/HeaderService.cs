/*
 * Passes REST header lookups for one API configuration straight to the repository, with no
 * filtering or caching of its own.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Repository;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Service;

public class HeaderService : IHeaderService
{
    private readonly IHeaderRepository _headerRepository;

    public HeaderService(IHeaderRepository repository)
    {
        // A null repository fails at construction rather than on the first lookup.
        _headerRepository = repository ?? throw new ArgumentNullException(nameof(repository));
    }

    public async Task<IEnumerable<HeaderResponseDto>> GetAllRestAsync(Guid apiConfigId)
    {
        return await _headerRepository.GetAllRestAsync(apiConfigId);
    }
}
