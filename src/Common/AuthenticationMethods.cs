/*
 * Names three authentication schemes and matches configured text against them.
 */
using System;

namespace Obnonia.ApiConnector.Optimizely.Core.Common
{
    public static class AuthenticationMethods
    {
        public const string Bearer = "Bearer";
        public const string ApiKey = "ApiKey";
        public const string Basic = "Basic";

        /// <summary>
        /// Removes all spaces, trims and ignores case, so " api key" matches ApiKey. Null or blank
        /// configured text returns false, and a null expected throws.
        /// </summary>
        public static bool Is(string configured, string expected)
        {
            if (string.IsNullOrWhiteSpace(configured))
                return false;

            var normalizedConfigured = configured.Replace(" ", string.Empty).Trim();
            var normalizedExpected = expected.Replace(" ", string.Empty).Trim();

            return string.Equals(
                normalizedConfigured,
                normalizedExpected,
                StringComparison.OrdinalIgnoreCase);
        }
    }
}
