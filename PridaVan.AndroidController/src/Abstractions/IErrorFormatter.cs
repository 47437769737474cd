/*
 * Turns a server's error text or a numeric error code into a message string.
 */
namespace PridaVan.AndroidController.Abstractions
{
    public interface IErrorFormatter
    {
        string FormatServerError(string serverError);

        string FormatError(int errorCode);
    }
}
