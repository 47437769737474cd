/*
 * Kinds of connection failure reported to analytics through TrackConnectionProblem.
 */
namespace PridaVan.AndroidController.Enums
{
    public enum ConnectionErrorEnum
    {
        CantFindServer,
        ServerIsNotresponding,
        ServerSideError,
        ServerNotCompatible,
        UnhandledAppError
    }
}
