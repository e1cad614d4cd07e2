/*
 * Puts the foreign key of the endpoint-to-schema one-to-one on RequestSchema.RestEndpointId. The
 * link is optional, so a schema may have no endpoint, and Restrict blocks deleting an endpoint
 * while a schema still points to it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Obnonia.ApiConnector.Optimizely.Core.Entities.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities.Configurations
{
    public class RestEndpointConfiguration : IEntityTypeConfiguration<RestEndpoint>
    {
        public void Configure(EntityTypeBuilder<RestEndpoint> builder)
        {
            builder.HasOne(e => e.RequestSchema)
                .WithOne(rs => rs.RestEndpoint)
                .HasForeignKey<RequestSchema>(rs => rs.RestEndpointId)
                .IsRequired(false)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }
}
