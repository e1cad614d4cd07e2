/*
 * Decodes a byte array as UTF-8 text, returning null rather than an empty string for null or empty
 * input.
 */
using System.Text;

namespace Obnonia.ApiConnector.Optimizely.Core.Common.Utility
{
    public static class BinaryDataExtensions
    {
        public static string ToUtf8String(this byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;

            return Encoding.UTF8.GetString(data);
        }
    }
}
