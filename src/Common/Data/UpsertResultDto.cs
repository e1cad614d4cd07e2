/*
 * Carries upsert result data together with an IsNew flag.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Common.Data
{
    public class UpsertResultDto<T>
    {
        public T? Data { get; set; }
        public bool IsNew { get; set; }
    }
}
