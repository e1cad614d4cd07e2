/*
 * Protocols an API config can use. Numbering starts at 1, so the default 0 matches neither.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Common.Enums
{
    using System.ComponentModel;

    public enum ApiProtocol
    {
        [Description("SOAP")] SOAP = 1,

        [Description("REST")] REST = 2,
    }
}
