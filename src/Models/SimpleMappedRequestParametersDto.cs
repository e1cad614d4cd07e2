/*
 * Pairs a placeholder body with its property list; both are nullable and start as null despite
 * their default! initializers.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Models
{
    public class SimpleMappedRequestParametersDto
    {
        public string? PlaceholderBody { get; set; } = default!;
        public IEnumerable<SimpleRequestPropertyDto>? Properties { get; set; } = default!;
    }
}
