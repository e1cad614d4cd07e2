/*
 * Adds a non-unique index on AuditHeader over Actioned, ActionedBy and RecordType. It can't be
 * unique, because one save can stamp several headers with the same time, user and type.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities.Configurations
{
    public class AuditHeaderConfiguration : IEntityTypeConfiguration<AuditHeader>
    {
        public void Configure(EntityTypeBuilder<AuditHeader> builder)
        {
            builder.HasIndex(a => new
                {
                    a.Actioned,
                    a.ActionedBy,
                    a.RecordType
                })
                .IsUnique(false)
                .HasDatabaseName("idx_ApiConnectorAuditHeader_LookUp");
        }
    }
}
