/*
 * Outcome wrappers that carry no success value, built only through their static factories. Result
 * describes a failure with a string, while Result<T> uses T as the error type. On success,
 * ErrorInfo or Error stays at its default.
 */
namespace PridaVan.Common
{
    public class Result
    {
        public bool Success { get; private set; }
        public string ErrorInfo { get; private set; }
        
        private Result() {}

        public static Result CreateSuccess()
        {
            return new Result
            {
                Success = true,
            };
        }
        
        public static Result CreateFailure(string errorInfo)
        {
            return new Result
            {
                Success = false,
                ErrorInfo = errorInfo,
            };
        }
    }
    
    /// <summary>
    /// Unlike Maybe&lt;TResult, TError&gt;, the single type argument is the error type, not the
    /// result type.
    /// </summary>
    public class Result<T>
    {
        // Property getter is public to be used for serialization/deserialization.
        public bool Success { get; private set; }
        public T Error { get; private set; }
        
        private Result() {}

        public static Result<T> CreateSuccess()
        {
            return new Result<T>
            {
                Success = true,
            };
        }
        
        public static Result<T> CreateFailure(T error)
        {
            return new Result<T>
            {
                Success = false,
                Error = error,
            };
        }
    }
}
