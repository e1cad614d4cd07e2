/*
 * EF Core context over the connector's SQL Server tables that also writes an audit trail.
 * SaveChangesAsync first calls AuditRecords, which turns each added, modified or deleted
 * IAuditableEntity into one AuditHeader plus one AuditProperty per audited field and adds them to
 * the tracker. The base save then inserts them together with the changes they describe. If
 * building the audit rows throws, the error is logged and the save still runs.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.Logging;
using Obnonia.ApiConnector.Optimizely.Core.Common;
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Entities.Configurations;
using Obnonia.ApiConnector.Optimizely.Core.Entities.REST;
using Obnonia.ApiConnector.Optimizely.Core.Features.Audit;
using Obnonia.ApiConnector.Optimizely.Core.Features.License;

namespace Obnonia.ApiConnector.Optimizely.Core.Data
{
    public class ApiConnectorDataContext : DbContext, IApiConnectorDataContext
    {
        private readonly ILogger<ApiConnectorDataContext> _logger;

        public ApiConnectorDataContext(
            DbContextOptions<ApiConnectorDataContext> options,
            ILogger<ApiConnectorDataContext> logger) : base(options)
        {
            _logger = logger;
        }

        public new DatabaseFacade Database => base.Database;

        public DbSet<ApiConfig> ApiConfig { get; set; }

        public DbSet<ApiRequestLog> ApiRequestLogs { get; set; }

        public DbSet<AuditHeader> AuditHeaders { get; set; }

        public DbSet<AuditProperty> AuditProperties { get; set; }

        public DbSet<GlobalSettings> GlobalSettings { get; set; }
        
        public DbSet<Header> Headers { get; set; }

        public DbSet<LicenseUsage> LicenseUsage { get; set; }
        
        public DbSet<Property> Properties { get; set; }
        
        public DbSet<RequestSchema> RequestSchema { get; set; }
        
        public DbSet<RequestConfig> RequestConfig { get; set; }
        
        public DbSet<RequestConfigRequestSchemaMapping> RequestConfigRequestSchemaMapping { get; set; }

        public DbSet<RestEndpoint> RestEndpoints { get; set; }

        public DbSet<Transform> Transforms { get; set; }

        protected ApiConnectorDataContext(
            DbContextOptions options,
            ILogger<ApiConnectorDataContext> logger) : base(options)
        {
            _logger = logger;
        }

        protected ApiConnectorDataContext(DbContextOptions options) : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            modelBuilder.ApplyConfiguration(new ApiConfigConfiguration());
            modelBuilder.ApplyConfiguration(new ApiRequestLogConfiguration());
            modelBuilder.ApplyConfiguration(new AuditHeaderConfiguration());
            modelBuilder.ApplyConfiguration(new AuditPropertyConfiguration());
            modelBuilder.ApplyConfiguration(new RequestConfigRequestSchemaMappingConfiguration());
            modelBuilder.ApplyConfiguration(new RestEndpointConfiguration());
            // The single usage row that the licence gate's free-request count updates.
            modelBuilder.Entity<LicenseUsage>().HasData(new LicenseUsage
            {
                Id = LicenseConstants.UsageRowId,
                RequestCount = 0,
                Checksum = LicenseUsageChecksum.Compute(0)
            });
        }

        /// <summary>
        /// Returns the row count that SQL Server reports. Values should go in the SqlParameter
        /// array and be referenced by name in the command, rather than being joined into the
        /// string.
        /// </summary>
        public async Task<int> ExecuteSqlAsync(string sqlCommand, params SqlParameter[] sqlParameters)
        {
            return await Database.ExecuteSqlRawAsync(sqlCommand, sqlParameters);
        }

        public override Task<int> SaveChangesAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            // HasChanges runs change detection, so edits to tracked entities already show in the
            // entry states that AuditRecords reads.
            if (ChangeTracker.HasChanges())
            {
                try
                {
                    AuditRecords();
                }
                catch (Exception ex)
                {
                    // Not rethrown, so the entity changes still save; any audit rows added before
                    // the failure stay tracked and are saved too.
                    _logger.LogError(ex, $"{ApiConnectorCoreConstants.LogPrefix} Failed to create audit entry records");
                }
            }
            
            return base.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Only SaveChangesAsync calls this here; a synchronous SaveChanges builds no audit rows
        /// unless this is called first.
        /// </summary>
        public void AuditRecords()
        {
            // ToList takes a snapshot, so the loop doesn't enumerate the tracker while the Add
            // calls below change it.
            var list = ChangeTracker.Entries<IAuditableEntity>().ToList();
            
            foreach (var entity in list)
            {
                // Only Added, Modified and Deleted entries get a header. Its OperationType is the
                // state name, such as "Modified", and its time and user come from the entity's own
                // Modified and ModifiedBy as the caller last set them.
                if (entity.State is not EntityState.Unchanged and not EntityState.Detached)
                {
                    // Create an audit header entry
                    var auditHeader = new AuditHeader()
                    {
                        RecordType = GetRecordType(entity.Entity),
                        OperationType = entity.State.ToString(),
                        Actioned = entity.Entity.Modified,
                        ActionedBy = entity.Entity.ModifiedBy,
                        Identifier = GetIdentifier(entity.Entity)
                    };
                    // The property rows link to this header by navigation, so EF fills in their
                    // header key when it inserts the header.
                    AuditHeaders.Add(auditHeader);
                    
                    foreach(var property in entity.Properties)
                    {
                        // Example: a Modified endpoint whose only edit is Path gives one property
                        // row, with Field "Path" and the old and new path.
                        if (!CanAuditProperty(entity.State, property)) continue;
                        
                        AuditProperties.Add(new AuditProperty()
                        {
                            Header = auditHeader,
                            Field = property.Metadata.Name,
                            OldValue = GetOriginalValue(entity.State, property),
                            NewValue = GetUpdatedValue(entity.State, property)
                        });
                    }
                }
            }
        }

        /// <summary>
        /// The types are qualified with Entities. because DbSet properties here share their names.
        /// Auditable types not listed, such as RestEndpoint, get an empty RecordType.
        /// </summary>
        private static string GetRecordType(IAuditableEntity entity)
        {
            return entity switch
            {
                Entities.ApiConfig => ApiConnectorCoreConstants.ApiConfigAuditTitle,
                Entities.RequestConfig => ApiConnectorCoreConstants.RequestConfigAuditTitle,
                Entities.RequestSchema => ApiConnectorCoreConstants.RequestSchemaAuditTitle,
                Header => ApiConnectorCoreConstants.RequestHeaderAuditTitle,
                Entities.RequestConfigRequestSchemaMapping => ApiConnectorCoreConstants.RequestMappingAuditTitle,
                _ => string.Empty
            };
        }

        private static string GetIdentifier(IAuditableEntity entity)
        {
            return entity.Id.ToString();
        }

        /// <summary>
        /// Names are matched ignoring case. Id is left out, and Modified and ModifiedBy already sit
        /// on the header. Added and Deleted entries record every other property; Modified entries
        /// record only those EF flags as changed.
        /// </summary>
        private static bool CanAuditProperty(EntityState state, PropertyEntry property)
        {
            if (string.Equals("Id", property.Metadata.Name, StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals("Modified", property.Metadata.Name, StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals("ModifiedBy", property.Metadata.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            
            return state == EntityState.Added ||
                   state == EntityState.Deleted ||
                   state == EntityState.Modified && property.IsModified;
        }

        /// <summary>
        /// An added entity has no prior value, so this returns empty rather than null. In other
        /// states a null value stays null, and non-string values use their culture-dependent
        /// ToString text.
        /// </summary>
        private static string GetOriginalValue(EntityState state, PropertyEntry property)
        {
            if (state == EntityState.Added)
                return string.Empty;
            
            return property.OriginalValue?.ToString();
        }

        /// <summary>
        /// Mirrors GetOriginalValue: a deleted entity's new value is empty, so its row shows only
        /// what was removed.
        /// </summary>
        private static string GetUpdatedValue(EntityState state, PropertyEntry property)
        {
            if (state == EntityState.Deleted)
                return string.Empty;
                
            return property.CurrentValue?.ToString();
        }
    }
}
