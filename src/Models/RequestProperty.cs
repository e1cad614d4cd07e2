/*
 * Describes one request placeholder with its value, type, location and test value; a new instance
 * is included and not nullable by default, and IsNilIncludedByDefault starts as false rather than
 * null.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Models
{
    public class RequestProperty
    {
        public string Placeholder { get; set; } = default!;
        public string? Value { get; set; }
        public bool IsCollection { get; set; }
        public int? OrderId { get; set; }
        public string? Type { get; set; }
        public string? ParameterLocation { get; set; }
        public string? TestValue { get; set; }
        public bool IsIncluded { get; set; } = true;
        public bool IsNullable { get; set; } = false;
        public bool? IsNilIncludedByDefault { get; set; } = false;
    }
}
