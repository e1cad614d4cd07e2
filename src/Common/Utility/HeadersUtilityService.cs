/*
 * Decides whether stored headers and incoming header models differ, treating both as unordered
 * collections. HeadersDiffer settles the null and count cases first, then AreEqual requires that
 * each header on either side has a HeaderEquals match on the other side.
 */
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiConfig.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Common.Utility
{
    public static class HeadersUtilityService
    {
        public static bool HeadersDiffer(
            IEnumerable<Header>? existingHeaders,
            IEnumerable<HeadersRequestModel>? incomingHeaders)
        {
            // Both null counts as unchanged; exactly one null counts as changed, even when the
            // other side is an empty list.
            if (existingHeaders == null && incomingHeaders == null)
                return false;

            if (existingHeaders == null || incomingHeaders == null)
                return true;

            var existing = existingHeaders.ToList();
            var incoming = incomingHeaders.ToList();

            // Differing counts return true at once, without running the pairwise matching in
            // AreEqual.
            if (existing.Count != incoming.Count)
                return true;

            return !AreEqual(existing, incoming);
        }

        private static bool AreEqual(
            IEnumerable<Header> existing,
            IEnumerable<HeadersRequestModel> incoming)
        {
            return
                existing.All(e => incoming.Any(i => HeaderEquals(e, i))) &&
                incoming.All(i => existing.Any(e => HeaderEquals(e, i)));
        }

        private static bool HeaderEquals(Header e, HeadersRequestModel i)
        {
            // Key and Type ignore case while Value is exact, so "content-type" matches
            // "Content-Type", but "Bearer x" does not match "bearer x".
            return
                string.Equals(e.Key, i.Key, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(e.Value, i.Value, StringComparison.Ordinal) &&
                string.Equals(e.Type, i.Type, StringComparison.OrdinalIgnoreCase);
        }
    }

}
