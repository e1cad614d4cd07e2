/*
 * REST verbs numbered from 1. HttpMethodExtensions.ToHttpMethod maps each member and throws for
 * any other value, including the default 0.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Common.Enums
{
    using System.ComponentModel;

    public enum RestHttpVerb
    {
        [Description("GET")] GET = 1,

        [Description("POST")] POST = 2,

        [Description("DELETE")] DELETE = 3,

        [Description("PUT")] PUT = 4,

        [Description("PATCH")] PATCH = 5,
    }
}
