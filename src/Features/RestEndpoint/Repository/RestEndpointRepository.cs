/*
 * Reads stored endpoints through the data context, leaving out rows flagged deleted. Each row is
 * projected to a summary of id, path, method, operation id and auth flag. Entity Framework
 * translates the filter and projection into one query, so only those columns are read.
 */
using Microsoft.EntityFrameworkCore;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RestEndpoint.Repository;

internal sealed class RestEndpointRepository : IRestEndpointRepository
{
    private readonly IApiConnectorDataContext _context;

    public RestEndpointRepository(IApiConnectorDataContext context)
    {
        _context = context;
    }

    public async Task<IEnumerable<RestEndpointResponseSummaryDto>> GetAllRestAsync(
        Guid apiConfigId)
    {
        // Gives an empty list when the configuration has no endpoints that are not deleted.
        return await _context.RestEndpoints
            .Where(re => !re.IsDeleted && re.ApiConfigId == apiConfigId)
            .Select(rc => new RestEndpointResponseSummaryDto
            {
                Id = rc.Id,
                Path = rc.Path,
                Method = rc.Method,
                OperationId = rc.OperationId,
                RequiresAuth = rc.RequiresAuth
            })
            .ToListAsync();
    }

    public async Task<RestEndpointResponseSummaryDto?> GetByIdRestAsync(Guid id)
    {
        // Returns null when no row matches. SingleOrDefaultAsync throws InvalidOperationException
        // if more than one row does.
        return await _context.RestEndpoints
            .Where(re => !re.IsDeleted && re.Id == id)
            .Select(rc => new RestEndpointResponseSummaryDto
            {
                Id = rc.Id,
                Path = rc.Path,
                Method = rc.Method,
                OperationId = rc.OperationId,
                RequiresAuth = rc.RequiresAuth
            })
            .SingleOrDefaultAsync();
    }
}
