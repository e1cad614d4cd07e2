/*
 * Carries just the placeholder, value and parameter location of a request property.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Models
{
    public class SimpleRequestPropertyDto
    {
        public string Placeholder { get; set; } = default!;
        public string? Value { get; set; }
        public string? ParameterLocation { get; set; }
    }
}
