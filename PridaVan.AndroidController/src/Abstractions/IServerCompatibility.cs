/*
 * Decides from a version string whether a server can be used.
 */
namespace PridaVan.AndroidController.Abstractions
{
    public interface IServerCompatibility
    {
        bool CheckServerCompatibility(string versionText);
    }
}
