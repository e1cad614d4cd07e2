using Obnonia.ApiConnector.Optimizely.Core.Models;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestTransform
{
    /// <summary>
    /// A delegate that transforms a sequence of <see cref="RequestProperty"/> objects into a modified sequence.
    /// Use this to apply cross-cutting property manipulations (e.g. injecting computed values,
    /// masking sensitive fields) before sending a gateway request.
    /// </summary>
    /// <param name="properties">The input properties to transform.</param>
    /// <returns>The transformed properties.</returns>
    public delegate IEnumerable<RequestProperty> RequestTransformDelegate(IEnumerable<RequestProperty> properties);
}
