/*
 * Defines the result envelope returned by operations: a status number, a short code, a message,
 * the payload and an optional error list. DataResponseFactory builds common outcomes with fixed
 * statuses and default codes, leaving the payload at its default for error statuses. Error
 * describes one error entry, and OutboundHeader is an immutable key and value pair.
 */
using System.Collections.Generic;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Data
{
    /// <summary>
    /// Generic envelope carrying a payload of type T with status information.
    /// </summary>
    public class DataResponse<T>
    {
        public int Status { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
        public IList<Error> Errors { get; set; }

        /// <summary>
        /// Defaults describe a success: status 200 and an empty code. An empty message becomes
        /// Success whatever the status, while null stays null.
        /// </summary>
        public DataResponse(T data = default(T), int status = 200, string code = "", string message = "", IList<Error> errors = null)
        {
            Status = status;
            Code = code;
            Message = message == string.Empty ? "Success" : message;
            Data = data;
            Errors = errors;
        }
    }

    /// <summary>
    /// The non-generic DataResponse is used for operations that do not return data.
    /// </summary>
    public class DataResponse : DataResponse<object>
    {
        /// <summary>
        /// Creates a new instance of the class DataResponse.
        /// </summary>
        /// <param name="status">The HTTP status code.</param>
        /// <param name="code">An optional specific operation code. Typically not required unless you are describing a specific error or error flow such as DAMBLOCKED, INVALIDPASSWORD, ITEMNOTFOUND.</param>
        /// <param name="message">An optional message for describing the error</param>
        /// <param name="errors">An optional list of errors. Typically used for validation errors.</param>
        public DataResponse(object data = null, int status = 200, string code = "", string message = "", object dictionaries = null, IList<Error> errors = null)
            : base(data, status, code, message, errors)
        {
        }
    }

    /// <summary>
    /// Provides methods to create standardized <see cref="DataResponse{T}"/> instances
    /// for common HTTP status codes and operation results.
    /// </summary>
    public static class DataResponseFactory
    {
        /// <summary>
        /// Ok passes an empty code, so with the default message the response reads status 200, code
        /// empty, message Success.
        /// </summary>
        public static DataResponse<T> Ok<T>(T data, string message = "Success")
        {
            return new DataResponse<T>(data, 200, "", message);
        }

        /// <summary>
        /// Error factories set the payload to default(T), which is null for reference types, and
        /// pass the errors list through, which may be null.
        /// </summary>
        public static DataResponse<T> BadRequest<T>(string message = "Bad Request", string code = "BAD_REQUEST", IList<Error> errors = null)
        {
            return new DataResponse<T>(data: default, status: 400, code: code, message: message, errors: errors);
        }

        public static DataResponse<T> NotFound<T>(string message = "Not Found", string code = "NOT_FOUND", IList<Error> errors = null)
        {
            return new DataResponse<T>(data: default, status: 404, code: code, message: message, errors: errors);
        }

        public static DataResponse<T> Unauthorized<T>(string message = "Unauthorized", string code = "UNAUTHORIZED", IList<Error> errors = null)
        {
            return new DataResponse<T>(data: default, status: 401, code: code, message: message, errors: errors);
        }

        public static DataResponse<T> InternalServerError<T>(string message = "An unexpected error occurred.", string code = "INTERNAL_ERROR", IList<Error> errors = null)
        {
            return new DataResponse<T>(data: default, status: 500, code: code, message: message, errors: errors);
        }
    }

    /// <summary>
    /// One error entry with a code, a title and detail text.
    /// </summary>
    public class Error
    {
        public string Code { get; set; }
        public string Title { get; set; }
        public string Detail { get; set; }
    }

    /// <summary>
    /// Both members are set only by the constructor, so a header cannot change after creation.
    /// </summary>
    public sealed class OutboundHeader
    {
        public string Key { get; }
        public string Value { get; }
        public OutboundHeader(string key, string value) { Key = key; Value = value; }
    }
}
