/*
 * Names for extra values: the REST and sink server addresses and the controller id.
 */
namespace PridaVan.AndroidController.Enums
{
    internal enum ExtrasNames
    {
        RestServerAddress,
        SinkServerAddress,
        ControllerId
    }
}
