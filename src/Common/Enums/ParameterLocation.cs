/*
 * Places a request parameter can go: body, path or query. Numbering starts at 1.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Common.Enums
{
    using System.ComponentModel;

    public enum ParameterLocation
    {
        [Description("BODY")] BODY = 1,

        [Description("PATH")] PATH = 2,

        [Description("QUERY")] QUERY = 3,
    }
}
