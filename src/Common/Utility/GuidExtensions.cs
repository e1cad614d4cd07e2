/*
 * Treats Guid.Empty like null, so callers get null for either and the id itself otherwise.
 */
using System;

namespace Obnonia.ApiConnector.Optimizely.Core.Common.Utility
{
    public static class GuidExtensions
    {
        public static Guid? NormalizeGuid(this Guid? incomingId)
        {
            return (incomingId == null || incomingId == Guid.Empty) ? null : incomingId;
        }
    }
}
