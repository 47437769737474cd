/*
 * Preview entry for the joysticks pad: pairs GamePadType.JoysticksGamePad with the drawable
 * resource id shown as its preview image.
 */
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Fragments.GamePads.Enums;

namespace PridaVan.AndroidController.Fragments.GamePads.Data
{
    /// <summary>
    /// JoysticksGamePadData
    /// </summary>
    class JoysticksGamePadData : IGamePadData
    {
        public GamePadType GamePadType => GamePadType.JoysticksGamePad;
        public int GamePadPreviewImageResource => Resource.Drawable.HpgJoysticksControllerPreview;
    }
}
