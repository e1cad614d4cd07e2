/*
 * Wraps a collection of TransformRequestModel items so several transforms travel together in one
 * request.
 */
using System.Collections.Generic;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform.Data
{
    public class TransformsRequestModel
    {
        public ICollection<TransformRequestModel> Transforms { get; set; }
    }
}
