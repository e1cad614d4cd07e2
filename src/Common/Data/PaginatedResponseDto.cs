/*
 * Holds one page of items plus the total count across all pages. Items defaults to empty.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Common.Data
{
    public class PaginatedResponseDto<T>
    {
        public int TotalCount { get; set; }
        public IEnumerable<T> Items { get; set; } = Enumerable.Empty<T>();
    }
}
