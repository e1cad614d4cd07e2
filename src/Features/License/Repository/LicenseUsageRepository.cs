/*
 * Reads and updates the single usage row, found by a fixed id, that counts free requests. A
 * snapshot reports the count and whether its checksum matches, and an absent row counts as zero
 * and valid. Increments use an optimistic update that succeeds only if the row still holds the
 * values just read, retried a few times when another writer wins.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.License.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.License.Repository;

public sealed class LicenseUsageRepository : ILicenseUsageRepository
{
    private const int MaxIncrementAttempts = 5;

    private readonly IApiConnectorDataContext _context;

    public LicenseUsageRepository(IApiConnectorDataContext context)
    {
        _context = context;
    }

    public async Task<LicenseUsageSnapshot> GetSnapshotAsync()
    {
        var row = await ReadRowAsync();
        if (row is null)
        {
            return new LicenseUsageSnapshot { RequestCount = 0, IsValid = true };
        }

        return new LicenseUsageSnapshot
        {
            RequestCount = row.RequestCount,
            IsValid = LicenseUsageChecksum.Verify(row.RequestCount, row.Checksum),
        };
    }

    public async Task<bool> TryIncrementAsync(int limit)
    {
        // Each attempt rereads the row so a concurrent increment is seen; after five lost races
        // false is returned.
        for (var attempt = 0; attempt < MaxIncrementAttempts; attempt++)
        {
            var row = await ReadRowAsync();
            // With no row there is nothing to update, so nothing is written.
            if (row is null)
            {
                return false;
            }

            if (!LicenseUsageChecksum.Verify(row.RequestCount, row.Checksum))
            {
                return false;
            }

            if (row.RequestCount >= limit)
            {
                return false;
            }

            var newCount = row.RequestCount + 1;
            var newChecksum = LicenseUsageChecksum.Compute(newCount);

            // Matching on the old count and checksum makes this a compare-and-swap: if another
            // request already moved 7 to 8, this 7-to-8 update matches zero rows and the next
            // attempt starts from 8.
            var rows = await _context.ExecuteSqlAsync(
                "UPDATE almetor.AC_LicenseUsage " +
                "SET RequestCount = @newCount, Checksum = @newChecksum " +
                "WHERE Id = @id AND RequestCount = @oldCount AND Checksum = @oldChecksum",
                new SqlParameter("@newCount", newCount),
                new SqlParameter("@newChecksum", newChecksum),
                new SqlParameter("@id", LicenseConstants.UsageRowId),
                new SqlParameter("@oldCount", row.RequestCount),
                new SqlParameter("@oldChecksum", row.Checksum));

            if (rows > 0)
            {
                return true;
            }
        }

        return false;
    }

    private async Task<UsageRow?> ReadRowAsync()
    {
        return await _context.LicenseUsage.AsNoTracking()
            .Where(x => x.Id == LicenseConstants.UsageRowId)
            .Select(x => new UsageRow(x.RequestCount, x.Checksum))
            .FirstOrDefaultAsync();
    }

    private sealed record UsageRow(int RequestCount, string? Checksum);
}
