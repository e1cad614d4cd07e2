/*
 * Abstracts the Entity Framework Core context behind the add-on's tables. It exposes one DbSet per
 * entity, covering API configs, request configs and schemas with their mapping, headers,
 * properties, transforms, audit rows, global settings, license usage and request logs. It also
 * exposes the change tracker, the database facade, raw SQL execution and both save methods.
 * Changes made through the sets reach the database only when SaveChanges or SaveChangesAsync runs.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Entities.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Data;

public interface IApiConnectorDataContext
{
    ChangeTracker ChangeTracker { get; }
    DatabaseFacade Database { get; }
    DbSet<ApiConfig> ApiConfig { get; set; }
    DbSet<ApiRequestLog> ApiRequestLogs { get; set; }
    DbSet<AuditHeader> AuditHeaders { get; set; }
    DbSet<AuditProperty> AuditProperties { get; set; }
    DbSet<GlobalSettings> GlobalSettings { get; set; }
    DbSet<Header> Headers { get; set; }
    DbSet<LicenseUsage> LicenseUsage { get; set; }
    DbSet<RequestConfig> RequestConfig { get; set; }
    DbSet<RequestSchema> RequestSchema { get; set; }
    DbSet<RequestConfigRequestSchemaMapping> RequestConfigRequestSchemaMapping { get; set; }
    DbSet<RestEndpoint> RestEndpoints { get; set; }
    DbSet<Entities.Property> Properties { get; set; }
    DbSet<Transform> Transforms { get; set; }
        
    /// <summary>
    /// Takes SqlParameter values so inputs can be bound as parameters rather than written into the
    /// command text.
    /// </summary>
    Task<int> ExecuteSqlAsync(string sqlCommand, params SqlParameter[] sqlParameters);
    Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
    int SaveChanges();
}
