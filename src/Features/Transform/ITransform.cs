namespace Obnonia.ApiConnector.Optimizely.Core.Features.Transform
{
    /// <summary>
    /// Represents a discoverable transform that can convert or extract data from a raw JSON response body.
    /// Implementations are loaded at runtime and matched by <see cref="ValidateType"/> to apply
    /// the correct transformation to response content.
    /// </summary>
    public interface ITransform
    {
        /// <summary>
        /// Returns <c>true</c> if this transform is capable of handling the given body format
        /// (e.g. JSON, XML). Used to select the correct transform implementation at runtime.
        /// </summary>
        /// <param name="body">The raw response body to inspect.</param>
        /// <returns></returns>
        bool ValidateType(string body);

        /// <summary>
        /// Executes the transform against a pre-extracted node path value and returns the result as a string.
        /// The node path is extracted by the caller using JSONPath before this method is invoked.
        /// </summary>
        /// <param name="nodePath">The raw string value at the specified JSON node path.</param>
        /// <returns></returns>
        string Execute(string nodePath);
    }
}
