/*
 * Pairs a transform's display name with its string identifier.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Data
{
    public class TransformResponse
    {
        public string DisplayName { get; set; }
        public string Id { get; set; }
    }
}
