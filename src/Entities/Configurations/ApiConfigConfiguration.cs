/*
 * Fluent rules for ApiConfig, applied by the data context's OnModelCreating: length limits on the
 * content type, auth and agent strings, and database defaults for the enabled, timeout, redirect
 * and SSL settings.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities.Configurations
{
    public class ApiConfigConfiguration : IEntityTypeConfiguration<ApiConfig>
    {
        public void Configure(EntityTypeBuilder<ApiConfig> builder)
        {
            // When a database default exists, EF leaves a CLR default out of the insert, so a new
            // row with IsEnabled false or TimeoutSeconds 0 is stored as true or 30.
            builder.Property(x => x.IsEnabled)
                .HasDefaultValue(true);

            builder.Property(x => x.DefaultContentType)
                .HasMaxLength(100);

            builder.Property(x => x.DefaultAcceptType)
                .HasMaxLength(100);

            builder.Property(x => x.AuthenticationMethod)
                .HasMaxLength(50);

            builder.Property(x => x.UserAgent)
                .HasMaxLength(200);

            builder.Property(x => x.TimeoutSeconds)
                .HasDefaultValue(30);

            builder.Property(x => x.FollowRedirects)
                .HasDefaultValue(true);

            builder.Property(x => x.IgnoreSSLErrors)
                .HasDefaultValue(false);
        }
    }
}
