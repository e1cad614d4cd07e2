/*
 * Pairs a Guid identifier with an optional display name.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Common.Data
{
    public class IdNameDto
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
    }
}
