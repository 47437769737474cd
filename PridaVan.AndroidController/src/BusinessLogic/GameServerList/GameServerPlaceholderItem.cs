/*
 * Declares an empty class that carries no data or behavior.
 */
namespace PridaVan.AndroidController.BusinessLogic.GameServerList
{
    public class GameServerPlaceholderItem
    {
        public GameServerPlaceholderItem()
        {
        }
    }
}
