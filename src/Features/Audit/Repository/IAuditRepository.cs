/*
 * Reads audit entries one page at a time, filtered by date range, author, record type and
 * operation type. The from and take arguments give the offset and page size, and the optional
 * excludedApiType leaves out one API type, for both entries and the user list.
 */
using Obnonia.ApiConnector.Optimizely.Core.Common.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.Audit.Models;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Audit.Repository
{
    public interface IAuditRepository
    {
        Task<PaginatedResponseDto<AuditEntryModel>> GetAsync(DateTime dateFrom, DateTime dateTo, string author, string recordType, string operationType, int from, int take, string excludedApiType = null);
        Task<IEnumerable<string>> GetUsersAsync(string excludedApiType = null);
    }
}
