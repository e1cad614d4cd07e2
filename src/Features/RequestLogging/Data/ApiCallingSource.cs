/*
 * Lists where a logged API request can come from; numbering starts at one, so a default zero value
 * matches no named source.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.RequestLogging.Data
{
    /// <summary>
    /// Identifies where an API request was issued from.
    /// </summary>
    public enum ApiCallingSource
    {
        ApiConnectorAdmin = 1,
        CMSEditor = 2,
        WebPage = 3
    }
}
