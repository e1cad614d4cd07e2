/*
 * Reads the audit trail that ApiConnectorDataContext writes on save. An entry about a record of an
 * API config of the excluded type, or whose "Type" field holds that type, is left out of both the
 * entries and the user list.
 */
using Microsoft.EntityFrameworkCore;
using Obnonia.ApiConnector.Optimizely.Core.Common.Data;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.Audit.Models;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Audit.Repository
{
    public sealed class AuditRepository(IApiConnectorDataContext context) : IAuditRepository
    {
        /// <summary>
        /// Holds no state besides the context, so each call builds fresh queries.
        /// </summary>
        private readonly IApiConnectorDataContext _context = context;

        /// <summary>
        /// dateFrom and dateTo are both inclusive, and blank author, record type or operation
        /// filters are ignored. from is how many entries to skip and take is the page size, both
        /// applied after newest-first ordering. For example, from 20 and take 10 return the 21st to
        /// 30th newest matching entries.
        /// </summary>
        public async Task<PaginatedResponseDto<AuditEntryModel>> GetAsync(DateTime dateFrom, DateTime dateTo, string author, string recordType, string operationType, int from, int take, string excludedApiType = null)
        {
            var query = Headers(excludedApiType).Where(h => h.Actioned >= dateFrom && h.Actioned <= dateTo);
            if (!string.IsNullOrWhiteSpace(author)) query = query.Where(h => h.ActionedBy == author);
            if (!string.IsNullOrWhiteSpace(recordType)) query = query.Where(h => h.RecordType == recordType);
            if (!string.IsNullOrWhiteSpace(operationType)) query = query.Where(h => h.OperationType == operationType);

            // TotalCount counts every match before paging, so it can exceed the number of Items.
            // Properties are projected inside the same query, so nothing is tracked or lazily
            // loaded.
            return new PaginatedResponseDto<AuditEntryModel>
            {
                TotalCount = await query.CountAsync(),
                Items = await query.OrderByDescending(h => h.Actioned).Skip(from).Take(take)
                    .Select(h => new AuditEntryModel
                    {
                        Id = h.Id,
                        RecordType = h.RecordType,
                        OperationType = h.OperationType,
                        Actioned = h.Actioned,
                        ActionedBy = h.ActionedBy,
                        Identifier = h.Identifier,
                        Properties = h.Properties.Select(p => new AuditPropertyModel { Field = p.Field, OldValue = p.OldValue, NewValue = p.NewValue }).ToList()
                    }).ToListAsync()
            };
        }

        public async Task<IEnumerable<string>> GetUsersAsync(string excludedApiType = null)
        {
            // Returns each distinct author once, sorted ascending, under the same exclusion as
            // GetAsync.
            return await Headers(excludedApiType).Select(h => h.ActionedBy).Distinct().OrderBy(u => u).ToListAsync();
        }

        /// <summary>
        /// Shared starting query for both public methods, so entries and users are filtered by the
        /// same exclusion rule.
        /// </summary>
        private IQueryable<AuditHeader> Headers(string excludedApiType)
        {
            // AsNoTracking, because these results are only read and never saved back.
            var query = _context.AuditHeaders.AsNoTracking();
            // A null or blank excluded type returns every header.
            if (string.IsNullOrWhiteSpace(excludedApiType)) return query;
            // Records that still exist are matched through the API config they belong to.
            var excludedIds = _context.ApiConfig.Where(a => a.Type == excludedApiType).Select(a => a.Id)
                .Concat(_context.Headers.Where(x => x.ApiConfig.Type == excludedApiType || x.RequestConfig.ApiConfig.Type == excludedApiType).Select(x => x.Id))
                .Concat(_context.RequestConfig.Where(x => x.ApiConfig.Type == excludedApiType).Select(x => x.Id))
                .Concat(_context.RequestSchema.Where(x => x.ApiConfig.Type == excludedApiType).Select(x => x.Id))
                .Concat(_context.RestEndpoints.Where(x => x.ApiConfig.Type == excludedApiType).Select(x => x.Id))
                .Concat(_context.RequestConfigRequestSchemaMapping.Where(x => x.RequestConfig.ApiConfig.Type == excludedApiType).Select(x => x.Id))
                .Select(id => id.ToString());
            // An entry is dropped if its Identifier equals the id, as text, of any row tied to the
            // excluded type. It is also dropped if any of its properties changed "Type" to or from
            // that type, which catches entries that no id match finds. Because ids are turned into
            // strings for this comparison, Identifier has to hold the id in the same text form.
            return query.Where(h => !excludedIds.Contains(h.Identifier)
                && !h.Properties.Any(p => p.Field == "Type" && (p.NewValue == excludedApiType || p.OldValue == excludedApiType)));
        }
    }
}
