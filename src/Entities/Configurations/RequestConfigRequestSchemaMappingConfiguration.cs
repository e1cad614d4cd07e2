/*
 * Makes the mapping entity the link between RequestConfig and RequestSchema, with each side
 * listing its mappings. With NoAction on both foreign keys the database does no cascade, so it
 * rejects deleting a config or schema that mappings still reference until those mappings are
 * removed.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities.Configurations
{
    public class RequestConfigRequestSchemaMappingConfiguration : IEntityTypeConfiguration<RequestConfigRequestSchemaMapping>
    {
        public void Configure(EntityTypeBuilder<RequestConfigRequestSchemaMapping> builder)
        {
            // Foreign Key to RequestConfig
            builder.HasOne(rcrsm => rcrsm.RequestConfig)
                .WithMany(ac => ac.Mappings)
                .HasForeignKey(rcrsm => rcrsm.RequestConfigId)
                .OnDelete(DeleteBehavior.NoAction);

            // Foreign Key to RequestSchema
            builder.HasOne(rcrsm => rcrsm.RequestSchema)
                .WithMany(ac => ac.RequestConfigRequestSchemaMappings)
                .HasForeignKey(rcrsm => rcrsm.RequestSchemaId)
                .OnDelete(DeleteBehavior.NoAction);
        }
    }
}
