/*
 * Outcome kinds stored in Maybe<TResult, TError, TWarning>.State. Success has the value 0, so an
 * unset ResultState reads as Success.
 */
namespace PridaVan.Common
{
    public enum ResultState
    {
        Success,
        
        /// This state means the result is success but with non-fatal error that
        /// the caller should be reminded of.
        Warning,
        
        /// This state means the result is failure with fatal error.
        Error,
    }
}
