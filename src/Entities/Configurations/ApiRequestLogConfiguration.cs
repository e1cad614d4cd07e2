/*
 * Gives ApiRequestLog.RequestConfigId a database default of Guid.Empty, so a row inserted without
 * that column gets the empty GUID.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities.Configurations
{
    public class ApiRequestLogConfiguration : IEntityTypeConfiguration<ApiRequestLog>
    {
        public void Configure(EntityTypeBuilder<ApiRequestLog> builder)
        {
            builder.Property(x => x.RequestConfigId)
                .HasDefaultValue(Guid.Empty);
        }
    }
}
