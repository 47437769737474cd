/*
 * Three outcome wrappers of decreasing detail. The first holds a three-state outcome with a
 * result, error and warning, the second a success-or-failure outcome with a result or error, and
 * the third only a result. Constructors and setters are private, so instances come only from the
 * static factories and cannot change after creation. Any property a factory does not set keeps its
 * type's default, so a failure's Result is null or zero.
 */
namespace PridaVan.Common
{
    /// <summary>
    /// A Warning outcome carries a usable Result together with the Warning. Code that tests only
    /// State == Success will therefore skip results that succeeded with a warning.
    /// </summary>
    public class Maybe<TResult, TError, TWarning>
    {
        // Property getter is public to be used for serialization/deserialization.
        public ResultState State { get; private set; }
        public TResult Result { get; private set; }
        public TError Error { get; private set; }
        public TWarning Warning { get; private set; }

        private Maybe() {}

        public static Maybe<TResult, TError, TWarning> CreateSuccess(TResult result)
        {
            return new Maybe<TResult, TError, TWarning>
            {
                State = ResultState.Success,
                Result = result,
            };
        }

        public static Maybe<TResult, TError, TWarning> CreateFailure(TError ex)
        {
            return new Maybe<TResult, TError, TWarning>
            {
                State = ResultState.Error,
                Error = ex,
            };
        }

        /// <summary>
        /// The Error property is left at default(TError), so a warning never carries an error.
        /// </summary>
        public static Maybe<TResult, TError, TWarning> CreateWarning(TResult result, TWarning warning)
        {
            return new Maybe<TResult, TError, TWarning>
            {
                State = ResultState.Warning,
                Result = result,
                Warning = warning,
            };
        }
    }

    public class Maybe<TResult, TError>
    {
        // Property getter is public to be used for serialization/deserialization.
        public bool Success { get; private set; }
        public TResult Result { get; private set; }
        public TError Error { get; private set; }
        
        private Maybe() {}

        public static Maybe<TResult, TError> CreateSuccess(TResult result)
        {
            return new Maybe<TResult, TError>
            {
                Success = true,
                Result = result,
            };
        }

        public static Maybe<TResult, TError> CreateFailure(TError ex)
        {
            return new Maybe<TResult, TError>
            {
                Success = false,
                Error = ex,
            };
        }
    }

    /// <summary>
    /// Failure here carries no error detail, so Success is the only way to tell the two cases
    /// apart.
    /// </summary>
    public class Maybe<TResult>
    {
        // Property getter is public to be used for serialization/deserialization.
        public bool Success { get; private set; }
        public TResult Result { get; private set; }
        
        private Maybe() {}

        public static Maybe<TResult> CreateSuccess(TResult result)
        {
            return new Maybe<TResult>
            {
                Success = true,
                Result = result,
            };
        }

        public static Maybe<TResult> CreateFailure()
        {
            return new Maybe<TResult>
            {
                Success = false,
            };
        }
    }
}
