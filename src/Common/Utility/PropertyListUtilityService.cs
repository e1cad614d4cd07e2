/*
 * Decides whether stored property rows and incoming update DTOs differ as unordered collections.
 * PropertiesDiffer settles the null and count cases first, then AreEqual requires that each item
 * on either side has a PropertyEquals match on the other.
 */
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.Property.Data.REST;

namespace Obnonia.ApiConnector.Optimizely.Core.Common.Utility
{
    public static class PropertyListUtilityService
    {
        public static bool PropertiesDiffer(
            IEnumerable<Entities.Property>? existingProperties, 
            IEnumerable<PropertyUpdateRequestDto>? incomingProperties)
        {
            // Both null counts as unchanged; exactly one null counts as changed, even when the
            // other side is empty.
            if (existingProperties == null && incomingProperties == null)
                return false;

            if (existingProperties == null || incomingProperties == null)
                return true;

            var existing = existingProperties.ToList();
            var incoming = incomingProperties.ToList();

            if (existing.Count != incoming.Count)
                return true;

            return !AreEqual(existing, incoming);
        }

        private static bool AreEqual(
            IEnumerable<Entities.Property> existing,
            IEnumerable<PropertyUpdateRequestDto> incoming)
        {
            return 
                existing.All(e => incoming.Any(i => PropertyEquals(e, i))) &&
                incoming.All(i => existing.Any(e => PropertyEquals(e, i)));
        }

        private static bool PropertyEquals(Entities.Property e, PropertyUpdateRequestDto i)
        {
            // Id and IsIncluded must be equal. TestValue compares exactly with null treated as
            // empty, so a stored null matches an incoming "" but not " ".
            return 
                e.Id == i.Id &&
                string.Equals(e.TestValue ?? string.Empty, i.TestValue ?? string.Empty, StringComparison.Ordinal) &&
                e.IsIncluded == i.IsIncluded;
        }
    }
}
