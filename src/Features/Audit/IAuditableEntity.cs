/*
 * Lets an entity expose its Id, modification time and modifying user for auditing.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.Audit;

public interface IAuditableEntity
{
    Guid Id { get; set; }
    DateTime Modified { get; set; }
    string ModifiedBy { get; set; }
}
