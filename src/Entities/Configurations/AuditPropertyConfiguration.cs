/*
 * Adds a non-unique index on AuditProperty.AuditHeaderId, because each audit header owns one
 * property row per recorded field.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities.Configurations
{
    public class AuditPropertyConfiguration : IEntityTypeConfiguration<AuditProperty>
    {
        public void Configure(EntityTypeBuilder<AuditProperty> builder)
        {
            builder.HasIndex(ap => ap.AuditHeaderId)
                .IsUnique(false)
                .HasDatabaseName("idx_ApiConnectorAuditProperty_LookUp");
        }
    }
}
