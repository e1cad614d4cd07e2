/*
 * Carries a transformed body as a string together with a list of errors.
 */
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Data
{
    public class TransformDataResponse
    {
        public string Body { get; set; }
        public IList<Error> Errors { get; set; }
    }
}
