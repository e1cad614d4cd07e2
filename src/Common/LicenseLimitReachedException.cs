/*
 * Plain exception that carries only the caller's message and no extra data.
 */
using System;

namespace Obnonia.ApiConnector.Optimizely.Core.Common
{
    public class LicenseLimitReachedException : Exception
    {
        public LicenseLimitReachedException(string message) : base(message)
        {
        }
    }
}
