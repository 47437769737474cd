/*
 * Describes one gamepad layout: its type and the resource id of its preview image.
 */
using PridaVan.AndroidController.Fragments.GamePads.Enums;

namespace PridaVan.AndroidController.Abstractions
{
    public interface IGamePadData
    {
        GamePadType GamePadType { get; }

        int GamePadPreviewImageResource { get; }
    }
}
