/*
 * Loads the headers stored for one API configuration and projects each into a DTO inside the
 * query, so only those six columns are read.
 */
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Data.REST;
using Microsoft.EntityFrameworkCore;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Headers.Repository;

public class HeaderRepository : IHeaderRepository
{
    private readonly IApiConnectorDataContext _context;

    public HeaderRepository(IApiConnectorDataContext context)
    {
        _context = context;
    }

    public async Task<IEnumerable<HeaderResponseDto>> GetAllRestAsync(Guid apiConfigId)
    {
        // The list is materialised before returning, and an id with no headers gives an empty list
        // rather than null.
        return await _context.Headers
            .Where(h => h.ApiConfigId == apiConfigId)
            .Select(h => new HeaderResponseDto
            {
                Id = h.Id,
                ApiConfigId = h.ApiConfigId,
                RequestConfigId = h.RequestConfigId,
                Key = h.Key,
                Value = h.Value,
                Type = h.Type,
            })
            .ToListAsync();
    }
}
