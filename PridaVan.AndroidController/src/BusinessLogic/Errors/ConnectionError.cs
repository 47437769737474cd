/*
 * Holds one connection failure as a message and its category. Both are set once in the constructor
 * and are read-only afterwards.
 */
using PridaVan.AndroidController.Enums;

namespace PridaVan.AndroidController.BusinessLogic.Errors
{
    public class ConnectionError
    {
        public ConnectionError(string errorMessage, ConnectionErrorEnum errorType)
        {
            ErrorMessage = errorMessage;
            ErrorType = errorType;
        }

        public string ErrorMessage { get; private set; }

        public ConnectionErrorEnum ErrorType { get; private set; }
    }
}
